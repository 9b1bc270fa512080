/*
 * Builds parameterised UPDATE, INSERT and DELETE SqlCommands from a list of column definitions,
 * reusing SqlHelper's builders by adding each column with its @name as an unquoted value.
 * SqlParamAdapter wires these commands into a SqlDataAdapter: CreateAdapter must run first to set
 * the select query and connection, AddParam calls describe the columns, CreateDataSource builds
 * the commands and fills a DataTable exposed through a BindingSource, and Save writes the bound
 * table's changes back.
 */
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace NorleRio {
    public class SqlParamHelper : SqlHelper {

        /// <summary>
        /// Describes one column: its @-prefixed parameter name, type and size, whether it is the
        /// key, and whether INSERT leaves it out.
        /// </summary>
        public class ParamData {
            public string paramName;
            public SqlDbType dbType;
            public int size;
            public string colName;
            public bool keyFlag;
            public bool ignoreInsert;
            public ParamData(string c, SqlDbType t, int s, bool f, bool ig) {
                paramName = string.Format("@{0}", c);
                dbType = t;
                size = s;
                colName = c;
                keyFlag = f;
                ignoreInsert = ig;
            }
        }

        List<ParamData> paramData = new List<ParamData>();

        private SqlCommand mUpdateCommand;
        private SqlCommand mInsertCommand;
        private SqlCommand mDeleteCommand;

        public SqlCommand GenerateUpdate(SqlConnection conn, string table, string where) {
            Clear();
            foreach (ParamData pd in paramData) {
                if (!pd.keyFlag) {
                    Add(string.Format("[{0}]", pd.colName), pd.paramName, false);
                }
            }
            {
                string sql = BuildUpdate("UPDATE " + table, where);
                mUpdateCommand = new SqlCommand(sql, conn);
                foreach (ParamData pd in paramData) {
                    // Every parameter, key ones included, is added and mapped to its source column
                    // so the adapter fills it from each row.
                    SqlParameter sqlParam = mUpdateCommand.Parameters.Add(pd.paramName,
                                                                          pd.dbType,
                                                                          pd.size,
                                                                          pd.colName);
                    if (pd.keyFlag) {
                        // Key parameters take the row's original value, so a row whose key was
                        // edited is still matched by its stored key.
                        sqlParam.SourceVersion = DataRowVersion.Original;
                    }
                }
                return mUpdateCommand;
            }
        }

        /// <summary>
        /// Columns flagged ignoreInsert are left out of the column and value lists of the INSERT.
        /// </summary>
        public SqlCommand GenerateInsert(SqlConnection conn, string table) {
            Clear();
            foreach (ParamData pd in paramData) {
                if (!pd.ignoreInsert) {
                    Add(string.Format("[{0}]", pd.colName), pd.paramName, false);
                }
            }
            {
                string sql = BuildInsert("INSERT INTO " + table);
                mInsertCommand = new SqlCommand(sql, conn);
                // Parameters are added for every definition, including those left out of the
                // statement.
                foreach (ParamData pd in paramData) {
                    mInsertCommand.Parameters.Add(pd.paramName,
                                                  pd.dbType,
                                                  pd.size,
                                                  pd.colName);
                }
                return mInsertCommand;
            }
        }

        /// <summary>
        /// Uses only the first key column as the condition and leaves the column lists untouched.
        /// If no key is defined, returns whatever an earlier call stored, null if none.
        /// </summary>
        public SqlCommand GenerateDelete(SqlConnection conn, string table) {
            foreach (ParamData pd in paramData) {
                if (pd.keyFlag) {
                    string sql = string.Format("DELETE FROM {0} WHERE {1} = {2}", table, pd.colName, pd.paramName);
                    mDeleteCommand = new SqlCommand(sql, conn);
                    mDeleteCommand.Parameters.Add(pd.paramName,
                                                  pd.dbType,
                                                  pd.size,
                                                  pd.colName);
                    break;
                }
            }
            return mDeleteCommand;
        }

        public SqlCommand UpdateCommand {
            get { return mUpdateCommand; }
            set { mUpdateCommand = value; }
        }

        public SqlParamHelper() {
        }

        /// <summary>
        /// Drops both the column definitions and the built column lists.
        /// </summary>
        public void ClearAll() {
            paramData.Clear();
            Clear();
        }

        public void AddParam(string colName, SqlDbType dbType, int size, bool keyFlag, bool ignoreInsert) {
            paramData.Add(new ParamData(colName, dbType, size, keyFlag, ignoreInsert));
        }
        public void AddParam(string colName, SqlDbType dbType, int size) {
            AddParam(colName, dbType, size, false, false);
        }

    }

    public class SqlParamAdapter : SqlParamHelper {

        private SqlDataAdapter mSqlDataAdapter;

        private BindingSource bSource = new BindingSource();
        private DataTable dTable = new DataTable();
        private SqlConnection mConn;

        /// <summary>
        /// Must be called before CreateDataSource, which relies on the adapter and connection
        /// stored here.
        /// </summary>
        public SqlDataAdapter CreateAdapter(string sqlQuery, SqlConnection conn) {
            mConn = conn;
            mSqlDataAdapter = new SqlDataAdapter(sqlQuery, mConn);
            return mSqlDataAdapter;
        }

        public BindingSource CreateDataSource(string table, string where) {
            mSqlDataAdapter.UpdateCommand = GenerateUpdate(mConn, table, where);
            mSqlDataAdapter.InsertCommand = GenerateInsert(mConn, table);
            mSqlDataAdapter.DeleteCommand = GenerateDelete(mConn, table);

            // Fill adds the query's rows into the same DataTable on every call.
            mSqlDataAdapter.Fill(dTable);
            bSource.DataSource = dTable;

            return bSource;
        }

        public void Save() {
            // Sends inserted, changed and deleted rows of the bound table through the generated
            // commands.
            mSqlDataAdapter.Update((DataTable)bSource.DataSource);
        }

    }
}
