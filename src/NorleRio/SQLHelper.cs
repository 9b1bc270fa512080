/*
 * Collects column and value pairs in three parallel lists (column name, value, quote flag) and
 * renders them as the SET list of an UPDATE, the column and value lists of an INSERT, a bare value
 * list, or an AND-joined WHERE clause. Values are normalised as they are added: trimmed, turned
 * into an unquoted null when empty or missing, formatted per dialect for dates and timestamps, and
 * cut to the column's character limit once Reset has read the table schema. Quote flags decide at
 * build time whether a value is wrapped in quotes with its single quotes doubled. A typical use is
 * Clear, a series of Add or Change calls, optional SetCompare for WHERE operators, then one Build
 * call; the lists persist until the next Clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;

namespace NorleRio {
    /* SqlHelper - helper class to deal with the messiness of building SQL queries
     * 
     * The purpose of this class is to create SQL queries that are free of hardcoded
     * quotes, robust against the database dealing with quotes, don't have to deal
     * with trailing spaces in string values, don't string off the decimal place on floats,
     * and are flexible/maleable for use elsewhere.
     */
    public class SqlHelper {
        /// <summary>
        /// Selects the SQL dialect used by AddNow, Add(DateTime) and LastAutoInc; the default is
        /// SqlServer.
        /// </summary>
        public enum dbType {
            SqlServer,
            Oracle,
            Access,
            DBF
        }
        /// <summary>
        /// Optional log target; when null, Log discards messages such as the exceptions caught in
        /// Reset and CheckVals.
        /// </summary>
        public MessLog mess;

        /// <summary>
        /// ColumnList, ValueList and QuotedList are parallel: entry i of each describes the same
        /// column, so every add or remove must touch all three. Column names are stored lowercased,
        /// with reserved words bracketed.
        /// </summary>
        List<string> ColumnList = new List<string>();
        /// <summary>
        /// Holds strings, except entries added as an ArrayList, which BuildWhere renders as an IN
        /// list.
        /// </summary>
        List<object> ValueList = new List<object>();
        List<bool> QuotedList = new List<bool>();
        /// <summary>
        /// May be shorter than ColumnList; a column with no entry here compares with = in
        /// BuildWhere.
        /// </summary>
        List<string> CompareList = new List<string>();
        dbType DataSource = dbType.SqlServer;

        /// <summary>
        /// When true, Add appends a column even if it is already present, so a WHERE clause can
        /// test the same column twice, such as a range built with two SetCompare calls. Set by
        /// SetCompare or Clear(true), reset by Clear().
        /// </summary>
        private bool inWhere;
        // used to set widths...
        List<string> FieldList = new List<string>();
        /// <summary>
        /// Parallel to FieldList: the maximum character length for each lowercased column name,
        /// filled by Reset and read by CheckVals.
        /// </summary>
        List<int> LengthList = new List<int>();
        /// <summary>
        /// Without Reset no length limits are known, so CheckVals leaves values untouched.
        /// </summary>
        public SqlHelper() {
        }

        public SqlHelper(dbType typ) {
            DataSource = typ;
        }

        /// <summary>
        /// Reads the column length limits of tableName at construction; the dialect stays
        /// SqlServer.
        /// </summary>
        public SqlHelper(string tableName, SqlConn conn) {
            Reset(tableName, conn);
        }

        // reset field lengths
        public void Reset(string tableName, SqlConn conn) {
            // Limits are rebuilt only for a non-null open connection; otherwise the previous
            // limits stay in place.
            if (conn != null && conn.dbConnection.State == ConnectionState.Open) {
                FieldList.Clear();
                LengthList.Clear();

                DataTable dt = conn.GetSchema(tableName);
                myDataRow r = new myDataRow();
                int len;

                foreach (DataRow dr in dt.Rows) {
                    try {
                        r.DataRow = dr;
                        len = 0;
                        // Only columns reporting a positive maximum length are recorded, so
                        // columns without one are never truncated.
                        if (r.ifetch("CHARACTER_MAXIMUM_LENGTH", out len) && len > 0) {
                            FieldList.Add(r.sfetch("COLUMN_NAME").ToLower());
                            LengthList.Add(len);
                        }
                    }
                    catch (Exception e) {
                        // A failing row is logged and skipped so the remaining columns still get
                        // their limits.
                        Log("Exception! - Reset " + e.Message);
                    }
                }
            }
        }
        /// <summary>
        /// True once at least one column has been added since the last Clear.
        /// </summary>
        public bool AnyQuery() {
            return ColumnList.Count > 0;
        }
        public int FindIndex(string colName) {
            // The name is lowercased and reserved-word bracketed the same way Add stores it, so
            // lookups ignore case; returns -1 when absent.
            return ColumnList.IndexOf(CheckCols(colName.ToLower()));
        }

        /// <summary>
        /// Returns the stored value text, or an empty string when the column has not been added.
        /// </summary>
        public string FindValue(string colName) {
            string result;

            int ndx = FindIndex(colName);
            if (ndx != -1) {
                result = (string)ValueList[ndx];
            } else {
                result = "";
            }
            return result;
        }

        public void Remove(string colName) {
            int ndx = FindIndex(colName);
            if (ndx != -1) {
                ColumnList.RemoveAt(ndx);
                ValueList.RemoveAt(ndx);
                QuotedList.RemoveAt(ndx);
                // CompareList may not reach this index; later compare operators shift down along
                // with their columns.
                if (ndx < CompareList.Count) CompareList.RemoveAt(ndx);
            }
        }

        public int Add(string colName, string value, bool quotes) {
            int ndx = FindIndex(colName);
            // An existing column is left unchanged and its index returned, unless inWhere allows
            // duplicates.
            if (ndx == -1 || inWhere) {
                string val;
                if (value != null) {
                    val = value.Trim();
                    // An empty unquoted value becomes the literal null, while an empty quoted
                    // value stays empty and later renders as ''. Example: Add("qty", " ", false)
                    // stores null; Add("name", " Bob ", true) stores Bob.
                    if (val.Length == 0 && !quotes) {
                        val = "null";
                    }
                } else {
                    val = "null";
                    // A missing value is always written as an unquoted null, whatever quotes was.
                    quotes = false;
                }
                ColumnList.Add(CheckCols(colName.ToLower()));
                // CheckVals may shorten the value to the limit read by Reset; it gets the name
                // before lowercasing and lowercases it itself.
                ValueList.Add(CheckVals(val, colName));
                QuotedList.Add(quotes);
                ndx = ColumnList.Count - 1;
            }
            return ndx;
        }

        /// <summary>
        /// Replaces the value and quote flag of an existing column in place, keeping its position
        /// and compare operator; an absent column is appended through Add. Values are normalised
        /// exactly as in Add.
        /// </summary>
        public int Change(string colName, string value, bool quotes) {
            int ndx = FindIndex(colName);
            if (ndx == -1) {
                ndx = Add(colName, value, quotes);
            } else {
                string val;
                if (value != null) {
                    val = value.Trim();
                    if (val.Length == 0 && !quotes) {
                        val = "null";
                    }
                } else {
                    quotes = false;
                    val = "null";
                }
                ValueList[ndx] = CheckVals(val, colName);
                QuotedList[ndx] = quotes;
            }
            return ndx;
        }
        public int Change(string colName, string value) {
            return Change(colName, value, true);
        }
        /// <summary>
        /// Integers are stored unquoted.
        /// </summary>
        public int Change(string colName, int i) {
            return Change(colName, i.ToString(), false);
        }

        /// <summary>
        /// Passes m to mess.Flush when a log target is set.
        /// </summary>
        private void Log(string m) {
            if (mess != null) {
                mess.Flush(m);
            }
        }
        // adds raw values to be saved
        public int Add(string colName, string value) {
            // Plain strings are quoted.
            return Add(colName, value, true);
        }
        public int Add(string colName, int i) {
            return Add(colName, i.ToString(), false);
        }
        public int Add(string colName, double f) {
            // InvariantCulture keeps a dot as the decimal separator, so 1.5 is written 1.5 rather
            // than a locale form such as 1,5.
            return Add(colName, f.ToString(CultureInfo.InvariantCulture), false);
        }
        public int Add(string colName, bool b) {
            // Booleans are stored as unquoted 1 or 0.
            return b ? Add(colName, 1) : Add(colName, 0);
        }

        /// <summary>
        /// Adds the dialect's current-time expression unquoted, so the database evaluates it rather
        /// than storing the text.
        /// </summary>
        public int AddNow(string colName) {
            string now = "";
            switch (DataSource) {
                case dbType.SqlServer:
                    now = "GETDATE()";
                    break;
                case dbType.Oracle:
                    now = "SYSDATE";
                    break;
                case dbType.Access:
                    now = "GETTIME()";
                    break;
                case dbType.DBF:
                    now = "DATETIME()";
                    break;
                default:
                    // Reached only if DataSource holds a value outside the four named dialects.
                    now = "NOW()";
                    break;
            }
            return Add(colName, now, false);
        }

        public int Add(string colName, DateTime dt) {
            // DateTime.MinValue, the default of an unset DateTime, is written as an unquoted null.
            if (dt <= DateTime.MinValue) {
                return Add(colName, "null", false);
            }
            if (DataSource == dbType.Oracle) {
                // Oracle gets a to_date call wrapping the yyyy-MM-dd HH:mm:ss text with the mask
                // YYYY-MM-DD HH24:MI:SS.
                return Add(colName, dt.ToString("yyyy-MM-dd HH:mm:ss"), "YYYY-MM-DD HH24:MI:SS");
            } else if (DataSource == dbType.DBF) {
                // DBF gets a strict date literal {^yyyy-MM-dd}, which drops the time of day.
                return Add(colName, "{^" + dt.ToString("yyyy-MM-dd") + "}", false);
            } else {
                // Other dialects get a quoted yyyy-MM-dd HH:mm:ss string with 24-hour time.
                return Add(colName, dt.ToString("yyyy-MM-dd HH:mm:ss"));
            }
        }

        /// <summary>
        /// Wraps the text in an unquoted to_date call with the given format mask; dt and format go
        /// into the statement as they are.
        /// </summary>
        public int Add(string colName, string dt, string format) {
            return Add(colName, "to_date('" + dt + "','" + format + "')", false);
        }

        /// <summary>
        /// Writes the bytes as an unquoted hex literal starting with 0x; a null array or a
        /// conversion exception gives an unquoted null.
        /// </summary>
        public int Add(string colName, byte[] bt) {
            string bytes = "null";
            try {
                if (bt != null)
                    bytes = "0x" + myConvert.ByteArrayToString(bt);
            } catch {
                bytes = "null";
            }
            return Add(colName, bytes, false);
        }

        public int Add(string colName, List<string> o, bool quotes) {
            return Add(colName, new ArrayList(o), quotes);
        }

        /// <summary>
        /// Stores the whole list as one value for BuildWhere to render as column in (...); each
        /// item must be a string. Items are not trimmed or length-checked, and unlike the string
        /// Add this ignores inWhere and never adds a column twice.
        /// </summary>
        public int Add(string colName, ArrayList items, bool quotes) {
            int ndx = FindIndex(colName);
            if (ndx == -1) {
                ColumnList.Add(CheckCols(colName.ToLower()));
                ValueList.Add(items);
                QuotedList.Add(quotes);
                ndx = ColumnList.Count - 1;
            }
            return ndx;
        }
        /// <summary>
        /// Sets the operator BuildWhere writes for column ndx, padding CompareList with = as
        /// needed, and switches on inWhere. Example: with an empty CompareList, SetCompare(2,
        /// "&gt;=") yields =, =, &gt;=. An ndx past the last column is ignored.
        /// </summary>
        public void SetCompare(int ndx, string Compare) {
            if (ndx < ColumnList.Count) {
                inWhere = true;
                while (CompareList.Count <= ndx) {
                    CompareList.Add("=");
                }
                CompareList[ndx] = Compare;
            }
        }
        public int Add(string colName, ArrayList items) {
            return Add(colName, items, true);
        }

        // figure it out for me
        public int SafeAdd(string colName, object o) {
            return Add(colName, o);
        }

        /// <summary>
        /// Typed dispatch with nulls allowed: a null or unhandled object adds an unquoted null.
        /// </summary>
        public int Add(string colName, object o) {
            return Add(colName, o, false);
        }

        /// <summary>
        /// Picks the typed Add from the runtime type; other value types, such as decimal or long,
        /// are written unquoted from ToString. With NoNulls, a null or an unhandled reference type
        /// adds nothing and returns -1.
        /// </summary>
        public int Add(string colName, object o, bool NoNulls) {
            if (o != null) {
                if (o is string) {
                    return Add(colName, (string)o);
                } else if (o is DateTime) {
                    return Add(colName, (DateTime)o);
                } else if (o is int) {
                    return Add(colName, (int)o);
                } else if (o is double) {
                    return Add(colName, (double)o);
                } else if (o is bool) {
                    return Add(colName, (bool)o);
                } else if (o is byte[]) {
                    return Add(colName, (byte[])o);
                } else if (o.GetType().IsValueType) {
                    try {
                        return Add(colName, o.ToString(), false);
                    } catch {
                    }
                }
            }
            if (!NoNulls) {
                return Add(colName, "null", false);
            }
            return -1;
        }

        // from table slect..
        public int Add(string colName, DataRow dr, string dn) {
            return Add(colName, dr, dn, false);
        }

        public int Add(string colName, DataRow dr, string dn, bool NoNulls) {
            return Add(colName, new myDataRow(dr), dn, NoNulls);
        }

        public int Add(string colName, myDataRow dr, string dn) {
            return Add(colName, dr, dn, false);
        }

        /// <summary>
        /// Reads field dn through ofetch; when that yields null, nothing is added and -1 is
        /// returned, whatever NoNulls is.
        /// </summary>
        public int Add(string colName, myDataRow dr, string dn, bool NoNulls) {
            int ret = -1;
            object o = dr.ofetch(dn);
            if (o != null) {
                ret = Add(colName, o, NoNulls);
            }
            return ret;
        }

        /// <summary>
        /// Returns a new ArrayList, so changing it does not change the helper's own list.
        /// </summary>
        public ArrayList GetValueList() {
            return new ArrayList(ValueList.ToArray());
        }
        public ArrayList GetQuoteList() {
            return new ArrayList(QuotedList.ToArray());
        }

        public void SetDataType(dbType typ) {
            DataSource = typ;
        }

        /// <summary>
        /// Returns a query for the last generated key: Oracle reads tablename.currval from dual, so
        /// it expects a sequence named like the table, and every other dialect uses SQL Server's
        /// IDENT_CURRENT.
        /// </summary>
        public string LastAutoInc(string field, string tablename) {
            string result;
            switch (DataSource) {
                case dbType.Oracle:
                    result = "select " + tablename + ".currval as " + field + " from dual";
                    break;
                case dbType.SqlServer:
                    result = "SELECT IDENT_CURRENT('" + tablename + "') as " + field;
                    break;
                default:
                    result = "SELECT IDENT_CURRENT('" + tablename + "') as " + field;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Builds a UNION of two tables whose column lists may differ, using conn.FieldList for
        /// each. Columns of table 1 come first in its order, with table 2 supplying the same column
        /// or null; columns only in table 2 follow, with table 1 supplying null as that name.
        /// Example: table 1 (a, b) and table 2 (b, c) give select a,b,null as c,0 as TableNumber
        /// and select null,b,c,1 as TableNumber.
        /// </summary>
        public static string CreateUnion(string tableName1, string tableName2, string whereClause1,
                                         string whereClause2, string orderBy, SqlConn conn) {
            string retString = string.Empty;
            // Returns an empty string when conn is null or not connected.
            if (conn != null && conn.Connected()) {
                string selectFrom1 = "select ";
                string selectFrom2 = "select ";
                List<string> list1 = new List<string>(conn.FieldList(tableName1));
                List<string> list2 = new List<string>(conn.FieldList(tableName2));
                foreach (string s in list1) {
                    selectFrom1 += s + ",";
                    if (list2.Contains(s)) {
                        selectFrom2 += s + ",";
                        list2.Remove(s);
                    } else {
                        selectFrom2 += "null,";
                    }
                }
                foreach (string s in list2) {
                    selectFrom2 += s + ",";
                    selectFrom1 += "null as " + s + ",";
                }
                // TableNumber tags each row with its source table, 0 or 1.
                selectFrom1 += "0 as TableNumber";
                selectFrom2 += "1 as TableNumber";
                // Both where clauses are inserted as raw text and must carry their own WHERE
                // keyword; whereClause1 follows a space, but whereClause2 is appended directly
                // after with (nolock), so it needs its own leading space.
                retString = selectFrom1 + " from " + tableName1 + " with (nolock) " + whereClause1
                       + " union " + selectFrom2 + " from " + tableName2 + " with (nolock)"
                       + whereClause2 + " " + orderBy;
            }
            return retString;
        }

        // fix up quotes
        private string FixUp(string Value) {
            // special SQL quote handling...
            return Value.Replace("'", "''");
        }

        // fix up custom fields
        private string FieldFixUp(string Field) {
            // Only names containing a space are bracketed; reserved words were already bracketed
            // by CheckCols when added.
            if (Field.IndexOf(' ') >= 0) {
                Field = '[' + Field + ']';
            }
            return Field;
        }

        public string BuildCmd(string table, bool insert) {
            return BuildCmd(table, insert, "");
        }
        /// <summary>
        /// The suffix is used only for UPDATE, typically as a WHERE clause; an INSERT ignores it.
        /// </summary>
        public string BuildCmd(string table, bool insert, string suffix) {
            string ret;
            if (insert) {
                ret = BuildInsert("INSERT INTO " + table);
            } else {
                ret = BuildUpdate("UPDATE " + table, suffix);
            }
            return ret;
        }
        public string BuildUpdate(string prefix) {
            return BuildUpdate(prefix, "");
        }

        /// <summary>
        /// Produces prefix SET col=value, ... followed by the suffix. Quoted values have single
        /// quotes doubled, e.g. it's becomes 'it''s'.
        /// </summary>
        public string BuildUpdate(string prefix, string suffix) {
            string final = prefix + " SET ";

            for (int i = 0; i < ColumnList.Count; i++) {
                if (i != 0) {
                    final += ", ";
                }
                final += FieldFixUp(ColumnList[i]) + "=";
                string value = ValueList[i].ToString();
                // An empty value is always quoted, so the statement never contains a bare gap such
                // as col=,.
                if (QuotedList[i] || value.Length == 0) {
                    final += "'" + FixUp(value) + "'";
                } else {
                    final += value;
                }
            }
            if (suffix.Length > 0) {
                final += " " + suffix;
            }
            return (final);
        }

        //INSERT (colName1, colName2) VALUES (val1, val2)
        public string BuildInsert(string prefix) {
            return BuildInsert(prefix, "VALUES", "");
        }

        public string BuildInsert(string prefix, string mid) {
            return BuildInsert(prefix, mid, "");
        }
        /// <summary>
        /// mid replaces the VALUES keyword between the two lists, and suffix is appended right
        /// after the closing parenthesis with no space. Example: columns a and b holding quoted x
        /// and unquoted 5 give INSERT INTO t (a, b) VALUES ('x', 5).
        /// </summary>
        public string BuildInsert(string prefix, string mid, string suffix) {
            string final = prefix + " (";

            for (int i = 0; i < ColumnList.Count; i++) {
                if (i != 0) {
                    final += ", ";
                }
                final += FieldFixUp(ColumnList[i]);
            }
            final += ") " + mid + " (";

            for (int i = 0; i < ValueList.Count; i++) {
                if (i != 0) {
                    final += ", ";
                }
                string value = (string)ValueList[i];
                if (QuotedList[i] || value.Length == 0) {
                    final += "'" + FixUp(value) + "'";
                } else {
                    final += value;
                }
            }
            return final + ")" + suffix;
        }

        //WHERE (colName1=val1 AND colName2 >= val2)
        public string BuildWhere() {
            // default
            return BuildWhere("", "");
        }

        /// <summary>
        /// Estimates the rendered value length: each value's length plus 2 for the quotes around
        /// quoted or empty values; separators and doubled quotes are not counted. Example: quoted
        /// abc and unquoted 5 give 5 + 1 = 6.
        /// </summary>
        public int DataSize() {
            int size = 0;
            for (int i = 0; i < ValueList.Count; i++) {
                int len = ((string)ValueList[i]).Length;
                if (QuotedList[i] || len == 0) {
                    len += 2;
                }
                size += len;
            }
            return size;
        }
        /// <summary>
        /// Renders only the comma-separated values, quoted the same way as BuildInsert.
        /// </summary>
        public string BuildValues() {
            string final = "";

            for (int i = 0; i < ValueList.Count; i++) {
                if (i != 0) {
                    final += ", ";
                }
                string value = (string)ValueList[i];
                if (QuotedList[i] || value.Length == 0) {
                    final += "'" + FixUp(value) + "'";
                } else {
                    final += value;
                }
            }
            return (final);
        }

        public string BuildWhere(string prefix) {
            return BuildWhere(prefix, "");
        }

        /// <summary>
        /// Joins every column with and. Example: a holding quoted x, b holding unquoted null, and c
        /// with compare &gt;= and value 5 render as a='x' and b is null and c&gt;=5; operators are
        /// written with no surrounding spaces.
        /// </summary>
        public string BuildWhere(string prefix, string suffix) {
            string op, comp, value;
            string final = "";
            if (prefix.Length > 0) {
                final += prefix + " ";
            }
            for (int i = 0; i < ColumnList.Count; i++) {
                if (i != 0) {
                    op = "and";
                    final += " " + op + " ";
                }
                // A list value becomes col in (...), quoting each item under the column's quote
                // flag and ignoring any compare operator.
                if (ValueList[i] is ArrayList) {
                    ArrayList list = (ArrayList)ValueList[i];
                    string inList = "", item;
                    int x;
                    for (x = 0; x < list.Count; x++) {
                        item = (string)list[x];
                        if (QuotedList[i] || item.Length == 0) {
                            item = "'" + FixUp(item) + "'";
                        }
                        if (x > 0) {
                            inList += ",";
                        }
                        inList += item;
                    }
                    final += FieldFixUp(ColumnList[i]) + " in (" + inList + ")";
                } else {
                    if (i < CompareList.Count) {
                        comp = CompareList[i];
                    } else {
                        comp = "=";
                    }
                    value = (string)ValueList[i];
                    // An unquoted null under the default = becomes is null, since = null never
                    // matches in SQL.
                    if (comp == "=" && !QuotedList[i] && value.ToLower() == "null") {
                        comp = " is ";
                    }
                    final += FieldFixUp(ColumnList[i]) + comp;
                    if (QuotedList[i] || value.Length == 0) {
                        final += "'" + FixUp(value) + "'";
                    } else {
                        final += value;
                    }
                }
            }
            if (suffix.Length > 0) {
                final += " " + suffix;
            }
            return (final);
        }

        /// <summary>
        /// Empties all column lists and turns off duplicate columns; length limits from Reset are
        /// kept.
        /// </summary>
        public void Clear() {
            ColumnList.Clear();
            ValueList.Clear();
            QuotedList.Clear();
            CompareList.Clear();
            inWhere = false;
        }

        public void Clear(bool where) {
            Clear();
            // Clear(true) starts a WHERE build in which the same column may be added more than
            // once.
            inWhere = where;
        }

        /// <summary>
        /// Loads the three lists directly, for example from GetValueList and GetQuoteList of
        /// another helper; names and values bypass CheckCols and CheckVals. Fields must hold
        /// strings and quotes bools, and the three counts should match.
        /// </summary>
        public void Clear(ArrayList fields, ArrayList values, ArrayList quotes) {
            Clear();
            ColumnList.AddRange((string[])fields.ToArray(typeof(string)));
            ValueList.AddRange((object[])values.ToArray(typeof(object)));
            QuotedList.AddRange((bool[])quotes.ToArray(typeof(bool)));
        }

        // bracket reserved words
        public string CheckCols(string colName) {
            // Matches exactly, so colName must already be lowercase, as every caller in this class
            // makes it.
            string[] RESERVED = { "order", "desc", "key", "user" };
            foreach (string word in RESERVED) {
                if (colName == word) {
                    return "[" + colName + "]";
                }
            }
            return colName;
        }

        // fix undersized fields
        public string CheckVals(string v, string colName) {
            // system might throw 
            string Value = v;
            // no fields are null really
            if (Value.ToLower() != "null") {
                // find the field in the list
                int fndx = FieldList.IndexOf(colName.ToLower());
                // Only columns that Reset found with a length limit are checked.
                if (fndx >= 0) {
                    int padding = Value.Length;
                    try {
                        // A value wrapped in single quotes keeps them, and the limit applies to
                        // the text between. Example: with limit 3, 'abcde' becomes 'abc', while
                        // unwrapped abcde becomes abc.
                        if (Value.StartsWith("'") && Value.EndsWith("'")) {
                            padding -= 2;
                            if (padding > LengthList[fndx]) {
                                Value = Value.Substring(0, LengthList[fndx] + 1) + "'";
                            }
                        } else if (padding > LengthList[fndx]) {
                            Value = Value.Substring(0, LengthList[fndx]);
                        }
                    } catch (Exception e) {
                        // A failure is logged and the value is returned unchanged.
                        Log("Exception! - CheckVals " + e.Message);
                    }
                }
            }
            return Value;
        }
        
        /// <summary>
        /// Lists this helper's columns that qcmp lacks or holds with a different value text,
        /// compared as ordinal strings; a null qcmp returns every column. Columns found only in
        /// qcmp are not reported.
        /// </summary>
        public string[] Compare(SqlHelper qcmp) {
            List<string> data = new List<string>();

            for (int i = 0; i < ColumnList.Count; i++) {
                bool add = true;
                if (qcmp != null) {
                    int ndx = qcmp.FindIndex(ColumnList[i]);
                    if (ndx >= 0) {
                        add = (string)qcmp.ValueList[ndx] != (string)ValueList[i];
                    }
                }
                if (add) {
                    data.Add(ColumnList[i]);
                }
            }
            return data.ToArray();
        }

    }
}
