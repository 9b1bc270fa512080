using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.SqlClient;

namespace NorleRio {
    /// <summary>
    /// One open connection to SQL Server; each SqlStmt opens its own.
    /// </summary>
    public class SqlConn {
        public SqlConnection dbConnection;
        public string LastError = string.Empty;

        public SqlConn(string connectionString) {
            dbConnection = new SqlConnection(connectionString);
            try {
                dbConnection.Open();
            } catch (Exception e) {
                LastError = e.Message;
            }
        }

        public bool Connected() {
            return dbConnection.State == ConnectionState.Open;
        }

        /// <summary>
        /// The table's columns (COLUMN_NAME, DATA_TYPE, CHARACTER_MAXIMUM_LENGTH, ...) in the
        /// table's own column order, which the server's "Columns" collection sorts by name.
        /// </summary>
        public DataTable GetSchema(string table) {
            DataTable dt = dbConnection.GetSchema("Columns", new string[] { null, null, table, null });
            dt.DefaultView.Sort = "ORDINAL_POSITION";
            return dt.DefaultView.ToTable();
        }

        public List<string> FieldList(string table) {
            List<string> result = new List<string>();
            foreach (DataRow dr in GetSchema(table).Rows) {
                result.Add((string)dr["COLUMN_NAME"]);
            }
            return result;
        }

        public void Close() {
            dbConnection.Close();
        }
    }

    /// <summary>
    /// Runs a statement and keeps the rows that came back, standing on the first. Errors never
    /// throw: they leave their text in LastError.
    /// </summary>
    public class SqlStmt {
        public SqlConn Conn;
        public string LastError = string.Empty;

        private List<SqlParameter> mParams = new List<SqlParameter>();
        private DataTable mRows = new DataTable();
        private int mPos;
        private myDataRow mRow = new myDataRow();

        /// <summary>
        /// name is the connectionStrings entry, by its whole name or by the part after its last
        /// dot (the settings class names its entries "Namespace.Settings.Name").
        /// </summary>
        public SqlStmt(string name) {
            string connectionString = string.Empty;
            foreach (ConnectionStringSettings cs in ConfigurationManager.ConnectionStrings) {
                if (cs.Name == name || cs.Name.EndsWith("." + name)) {
                    connectionString = cs.ConnectionString;
                    break;
                }
            }
            try {
                Conn = new SqlConn(connectionString);
                LastError = Conn.LastError;
            } catch (Exception e) {
                LastError = e.Message;
            }
        }

        public void Add(string bindName, object value) {
            mParams.Add(new SqlParameter(bindName, value ?? DBNull.Value));
        }

        /// <summary>
        /// True when a row came back or a row was changed.
        /// </summary>
        public bool DoSQL(string sql) {
            LastError = string.Empty;
            mRows = new DataTable();
            int changed = 0;
            try {
                using (SqlCommand cmd = new SqlCommand(sql, Conn.dbConnection)) {
                    cmd.Parameters.AddRange(mParams.ToArray());
                    using (SqlDataReader rd = cmd.ExecuteReader()) {
                        for (int i = 0; i < rd.FieldCount; i++) {
                            mRows.Columns.Add(rd.GetName(i), rd.GetFieldType(i));
                        }
                        object[] values = new object[rd.FieldCount];
                        while (rd.Read()) {
                            rd.GetValues(values);
                            mRows.Rows.Add(values);
                        }
                        rd.Close();
                        changed = rd.RecordsAffected;
                    }
                    cmd.Parameters.Clear();
                }
            } catch (Exception e) {
                LastError = e.Message;
            }
            mParams.Clear();
            mPos = 0;
            SetRow();
            return mRows.Rows.Count > 0 || changed > 0;
        }

        private void SetRow() {
            mRow.DataRow = mPos < mRows.Rows.Count ? mRows.Rows[mPos] : null;
        }

        public bool dbSkip() {
            if (mPos < mRows.Rows.Count) {
                mPos++;
            }
            SetRow();
            return mRow.DataRow != null;
        }

        public string fetch(string col) {
            return mRow.fetch(col);
        }
        public double dfetch(string col) {
            return mRow.dfetch(col);
        }
        public int ifetch(string col) {
            return mRow.ifetch(col);
        }
        public DateTime dtfetch(string col) {
            return mRow.dtfetch(col);
        }

        public void Close() {
            if (Conn != null) {
                Conn.Close();
            }
        }
    }
}
