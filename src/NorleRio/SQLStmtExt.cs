/*
 * Extension methods that pass a bind name and value to a SqlStmt's Add, then record that bind name
 * as an unquoted column value in a SqlHelper.
 */
using System.Data.SqlClient;

namespace NorleRio {
    public static class SqlStmtExt {
        public static int Add(this SqlStmt stmt, SqlHelper query, string colName, string bindName, object value) {
            stmt.Add(bindName, value);
            return query.Add(colName, bindName, false);
        }
        public static int Add(this SqlStmt stmt, SqlHelper query, string colName, object value) {
            return stmt.Add(query, colName, "@" + colName, value);
        }
    }
}
