/*
 * Static builders that return SQL Server DDL and utility statements as plain strings, bracketing
 * index and column names but inserting them as given. Every builder that takes a table name treats
 * one containing a dot as already qualified and inserts it raw, while any other table name is
 * wrapped in brackets.
 */
using System;

namespace NorleRio {
    public static class SqlCommands {

        /// <summary>
        /// Example: CreateIndex("ix_a", "orders", "a, b") gives CREATE INDEX [ix_a] ON [orders] (a,
        /// b); fields go in unbracketed, so several columns and sort orders can be listed.
        /// </summary>
        public static string CreateIndex(string name, string table, string fields) {
            string sql = "CREATE INDEX [" + name + "] ON ";
            if (table.Contains(".")) {
                sql += table; // assume databse.schema
            } else {
                sql += "[" + table + "]";
            }
            sql += " (" + fields + ")";
            return sql;
        }

        public static string DropIndex(string name, string table) {
            string sql = "DROP INDEX ";
            if (table.Contains(".")) {
                sql += table; // assume databse.schema
            } else {
                sql += "[" + table + "]";
            }
            // Produces the table.[index] form of DROP INDEX, e.g. DROP INDEX [orders].[ix_a].
            sql += ".[" + name + "]";
            return sql;
        }

        /// <summary>
        /// Shared by AddColumn and AlterColumn; colDesc is raw type text such as int NULL, appended
        /// after the bracketed column name.
        /// </summary>
        private static string ModifyColumn(string table, string column, string colDesc, bool Alter) {
            string sql = "ALTER TABLE ";
            if (table.Contains(".")) {
                sql += table; // assume databse.schema
            } else {
                sql += "[" + table + "]";
            }
            if (Alter) {
                sql += " ALTER COLUMN ";
            } else {
                sql += " ADD ";
            }
            sql += "[" + column + "] " + colDesc;
            return sql;
        }

        public static string AddColumn(string table, string column, string colDesc) {
            return ModifyColumn(table, column, colDesc, false);
        }

        public static string AlterColumn(string table, string column, string colDesc) {
            return ModifyColumn(table, column, colDesc, true);
        }

        public static string GetMaxID(string table, string IDColumn) {
            // The single result column is named last.
            string sql = "SELECT MAX([" + IDColumn + "]) AS last FROM ";
            if (table.Contains(".")) {
                sql += table; // assume databse.schema
            } else {
                sql += "[" + table + "]";
            }
            return sql;
        }

        /// <summary>
        /// Builds SET IDENTITY_INSERT for the table with ON or OFF.
        /// </summary>
        public static string SetIdentityInsert(string table, bool on) {
            string sql = "SET IDENTITY_INSERT ";
            if (table.Contains(".")) {
                sql += table; // assume databse.schema
            } else {
                sql += "[" + table + "]";
            }
            if (on) {
                sql += " ON";
            } else {
                sql += " OFF";
            }
            return sql;
        }

    }
}
