// A stand-in for Microsoft SQL Server for this project's runs and tests (not a product): runs translated
// T-SQL statements on one SQLite database and describes their results in SQL Server's types.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServerStub {
    enum CT { Int, Bit, Float, Decimal, DateTime, VarChar, NVarChar }

    class Col {
        public string Name;
        public CT Type;
        public int Len;          // bytes: 1/2/4/8 for Int, max length for the character types (-1 = MAX)
        public byte Prec, Scale; // Decimal
    }

    /// One statement's outcome: a result set (Cols != null) or a row count (Count >= 0).
    class Result {
        public List<Col> Cols;
        public List<object[]> Rows;
        public long Count = -1;
        public ushort CurCmd;
        public bool InProc;  // ran inside a stored procedure: DONEINPROC
        public bool ProcEnd; // the end of an EXEC in a batch: RETURNSTATUS + DONEPROC
    }

    class Engine {
        public const string Catalog = "DalsaRa";
        public const ushort SELECT = 0xC1, INSERT = 0xC3, DELETE = 0xC4, UPDATE = 0xC5;
        readonly object gate = new object();
        readonly SqliteConnection conn;
        readonly sqlite3 db;

        public Engine(string path) {
            conn = new SqliteConnection("Data Source=" + path);
            conn.Open();
            db = conn.Handle;
            conn.CreateFunction("getdate", () => FormatDate(DateTime.Now));
            Run("CREATE TABLE IF NOT EXISTS __procs (name TEXT PRIMARY KEY COLLATE NOCASE, body TEXT)", null, 0);
        }

        public static string FormatDate(DateTime d) =>
            d.ToString(d.Millisecond != 0 ? "yyyy-MM-dd HH:mm:ss.fff" : "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);

        /// Stored datetime text back to a DateTime; '' is 1900-01-01, as SQL Server converts it.
        public static bool TryParseDate(string s, out DateTime d) {
            if (s.Trim().Length == 0) { d = Tds.Base1900; return true; }
            return DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.AllowWhiteSpaces, out d);
        }

        /// Runs a batch; stops at the first error, which comes back in err after the results of
        /// the statements before it.
        public List<Result> ExecuteBatch(string sql, Dictionary<string, object> prms, out SqlErr err) {
            var results = new List<Result>();
            err = null;
            lock (gate) {
                try {
                    var toks = Translator.Tokenize(sql);
                    if (toks.Count > 1 && (toks[0].Is("CREATE") || toks[0].Is("ALTER")) && (toks[1].Is("PROC") || toks[1].Is("PROCEDURE"))) {
                        StoreProc(sql, toks);
                        results.Add(new Result());
                    } else {
                        // Any error ends the batch in this stub, unlike SQL Server, which goes on
                        // to the next statement after statement-level errors such as a duplicate
                        // key.
                        foreach (var st in Translator.SplitStatements(toks)) RunStatement(st, prms, results, false);
                    }
                } catch (SqlErr e) {
                    err = e;
                }
            }
            return results;
        }

        void RunStatement(List<Tok> t, Dictionary<string, object> prms, List<Result> results, bool inProc) {
            t = InfoSchema(t);
            string k = t[0].Kind == K.Word ? t[0].T.ToUpperInvariant() : "";
            Result r;
            switch (k) {
                case "SELECT": {
                        int from = Translator.FindTop(t, 1, t.Count, "FROM");
                        int into = Translator.FindTop(t, 1, from < 0 ? t.Count : from, "INTO");
                        r = into > 0 ? SelectInto(t, into, prms) : Run(Translator.RenderSelect(t), prms, SELECT);
                        break;
                    }
                case "INSERT": r = Run(Translator.Render(t), prms, INSERT); break;
                case "DELETE": r = Run(Translator.Render(t), prms, DELETE); break;
                case "UPDATE": r = Run(Translator.TranslateUpdate(t), prms, UPDATE); break;
                case "CREATE": r = Create(t); break;
                case "ALTER": r = Alter(t); break;
                case "DROP": r = Drop(t); break;
                case "TRUNCATE": {
                        int i = 2;
                        r = Run("DELETE FROM " + Translator.Q(Translator.ReadName(t, ref i)), null, 0);
                        break;
                    }
                case "EXEC":
                case "EXECUTE": ExecProc(t, prms, results, inProc); return;
                case "SET": case "USE": case "PRINT": case "BEGIN": case "COMMIT": case "ROLLBACK":
                    // Transactions have no effect in this stub, so ROLLBACK keeps the changes made
                    // before it, unlike SQL Server, which undoes them.
                    r = new Result(); // session options and transactions: accepted, no effect
                    break;
                default: r = Run(Translator.Render(t), prms, 0); break;
            }
            r.InProc = inProc;
            results.Add(r);
        }

        // ---- statements ----

        Result SelectInto(List<Tok> t, int into, Dictionary<string, object> prms) {
            int i = into + 1;
            string name = Translator.ReadName(t, ref i);
            var src = new List<Tok>(t);
            src.RemoveRange(into, i - into);
            if (Exists("table", name)) throw new SqlErr(2714, "There is already an object named '" + name + "' in the database.");
            string srcSql = Translator.RenderSelect(src);
            var defs = new List<string>();
            var stmt = Prepare(srcSql);
            try {
                int n = raw.sqlite3_column_count(stmt);
                for (int c = 0; c < n; c++) {
                    defs.Add(Translator.ColumnDef(raw.sqlite3_column_name(stmt, c).utf8_to_string(),
                                                  raw.sqlite3_column_decltype(stmt, c).utf8_to_string() ?? "", ""));
                }
            } finally {
                raw.sqlite3_finalize(stmt);
            }
            Run("CREATE TABLE " + Translator.Q(name) + " (" + string.Join(", ", defs) + ")", null, 0);
            return Run("INSERT INTO " + Translator.Q(name) + " " + srcSql, prms, INSERT);
        }

        Result Create(List<Tok> t) {
            int i = 1;
            if (t.Count > 2 && t[1].Is("TABLE")) {
                i = 2;
                string name = Translator.ReadName(t, ref i);
                if (i >= t.Count || !t[i].IsOp("(")) throw new SqlErr(102, "Incorrect syntax near '" + name + "'.");
                int close = Translator.MatchParen(t, i);
                if (Exists("table", name)) throw new SqlErr(2714, "There is already an object named '" + name + "' in the database.");
                var defs = Translator.SplitTop(t, i + 1, close).ConvertAll(Translator.TranslateColumn);
                return Run("CREATE TABLE " + Translator.Q(name) + " (" + string.Join(", ", defs) + ")", null, 0);
            }
            bool unique = false;
            for (; i < t.Count && !t[i].Is("INDEX"); i++) {
                if (t[i].Is("UNIQUE")) unique = true;
                else if (!t[i].Is("CLUSTERED") && !t[i].Is("NONCLUSTERED")) return Run(Translator.Render(t), null, 0); // e.g. CREATE VIEW
            }
            if (i >= t.Count) throw new SqlErr(102, "Incorrect syntax near 'CREATE'.");
            i++;
            string index = Translator.ReadName(t, ref i);
            if (i >= t.Count || !t[i].Is("ON")) throw new SqlErr(102, "Incorrect syntax near '" + index + "'.");
            i++;
            string table = Translator.ReadName(t, ref i);
            if (i >= t.Count || !t[i].IsOp("(")) throw new SqlErr(102, "Incorrect syntax near '" + table + "'.");
            int end = Translator.MatchParen(t, i);
            // SQLite's index names are database-wide, SQL Server's are per table.
            return Run("CREATE " + (unique ? "UNIQUE " : "") + "INDEX " + Translator.Q(table + "." + index) + " ON "
                       + Translator.Q(table) + " " + Translator.Render(t, i, end + 1), null, 0);
        }

        Result Alter(List<Tok> t) {
            int i = 2;
            if (t.Count < 4 || !t[1].Is("TABLE")) return Run(Translator.Render(t), null, 0);
            string name = Translator.ReadName(t, ref i);
            if (i < t.Count && t[i].Is("ADD")) {
                if (!Exists("table", name)) throw new SqlErr(4902, "Cannot find the object \"" + name + "\" because it does not exist or you do not have permissions.");
                foreach (var e in Translator.SplitTop(t, i + 1, t.Count)) {
                    if (e.Count > 0 && e[0].Is("COLUMN")) e.RemoveAt(0);
                    Run("ALTER TABLE " + Translator.Q(name) + " ADD COLUMN " + Translator.TranslateColumn(e), null, 0);
                }
                return new Result();
            }
            return Run(Translator.Render(t), null, 0); // DROP COLUMN, RENAME: SQLite's own forms
        }

        Result Drop(List<Tok> t) {
            if (t.Count < 3) throw new SqlErr(102, "Incorrect syntax near '" + t[t.Count - 1].T + "'.");
            string what = t[1].T.ToUpperInvariant();
            int i = 2;
            bool ifExists = false;
            if (t.Count > 4 && t[2].Is("IF") && t[3].Is("EXISTS")) { ifExists = true; i = 4; }
            if (what == "TABLE") {
                foreach (var part in Translator.SplitTop(t, i, t.Count)) {
                    int j = 0;
                    string name = Translator.ReadName(part, ref j);
                    if (!Exists("table", name)) {
                        if (ifExists) continue;
                        throw new SqlErr(3701, "Cannot drop the table '" + name + "', because it does not exist or you do not have permission.");
                    }
                    Run("DROP TABLE " + Translator.Q(name), null, 0);
                }
                return new Result();
            }
            if (what == "INDEX") {
                // DROP INDEX table.index, or DROP INDEX index ON table
                string first = t[i].T, table, index;
                if (i + 2 < t.Count && t[i + 1].IsOp(".")) { table = first; index = t[i + 2].T; } else if (i + 2 < t.Count && t[i + 1].Is("ON")) { index = first; table = t[i + 2].T; } else throw new SqlErr(159, "Must specify the table name and index name for the DROP INDEX statement.");
                if (!Exists("index", table + "." + index)) {
                    if (ifExists) return new Result();
                    throw new SqlErr(3701, "Cannot drop the index '" + table + "." + index + "', because it does not exist or you do not have permission.");
                }
                return Run("DROP INDEX " + Translator.Q(table + "." + index), null, 0);
            }
            if (what == "PROC" || what == "PROCEDURE") {
                string name = Translator.ReadName(t, ref i);
                var r = Run("DELETE FROM __procs WHERE name = @n", new Dictionary<string, object> { ["@n"] = name }, DELETE);
                if (r.Count == 0 && !ifExists) throw new SqlErr(3701, "Cannot drop the procedure '" + name + "', because it does not exist or you do not have permission.");
                return new Result();
            }
            return Run(Translator.Render(t), null, 0);
        }

        void StoreProc(string sql, List<Tok> toks) {
            int i = 2;
            string name = Translator.ReadName(toks, ref i);
            int asAt = Translator.FindTop(toks, i, toks.Count, "AS");
            if (asAt < 0 || asAt + 1 >= toks.Count) throw new SqlErr(102, "Incorrect syntax near '" + name + "'.");
            var p = new Dictionary<string, object> { ["@n"] = name, ["@b"] = sql.Substring(toks[asAt + 1].Pos) };
            if (toks[0].Is("CREATE") && Run("SELECT 1 FROM __procs WHERE name = @n", p, SELECT).Rows.Count > 0) {
                throw new SqlErr(2714, "There is already an object named '" + name + "' in the database.");
            }
            // ALTER PROCEDURE on a name not yet stored creates it in this stub, unlike SQL Server,
            // which fails because there is no object to alter.
            Run("INSERT OR REPLACE INTO __procs (name, body) VALUES (@n, @b)", p, INSERT);
        }

        void ExecProc(List<Tok> t, Dictionary<string, object> prms, List<Result> results, bool inProc) {
            int i = 1;
            string name = Translator.ReadName(t, ref i);
            var found = Run("SELECT body FROM __procs WHERE name = @n", new Dictionary<string, object> { ["@n"] = name }, SELECT);
            if (found.Rows.Count == 0) throw new SqlErr(2812, "Could not find stored procedure '" + name + "'.");
            var body = Translator.Tokenize((string)found.Rows[0][0]);
            if (body.Count >= 2 && body[0].Is("BEGIN") && body[body.Count - 1].Is("END")) body = body.GetRange(1, body.Count - 2);
            // The arguments written after the procedure name are never read in this stub: the body
            // sees only the batch's own parameters. SQL Server binds EXEC arguments to the
            // procedure's declared parameters.
            foreach (var st in Translator.SplitStatements(body)) RunStatement(st, prms, results, true);
            results.Add(new Result { InProc = inProc, ProcEnd = !inProc });
        }

        // ---- INFORMATION_SCHEMA ----

        /// Replaces INFORMATION_SCHEMA.COLUMNS / .TABLES by temp tables filled from the catalog now.
        List<Tok> InfoSchema(List<Tok> t) {
            List<Tok> result = null;
            for (int i = 0; i + 2 < t.Count; i++) {
                if (t[i].Is("INFORMATION_SCHEMA") && t[i + 1].IsOp(".") && (t[i + 2].Is("COLUMNS") || t[i + 2].Is("TABLES"))) {
                    if (result == null) { result = new List<Tok>(t); RefreshInfo(); }
                    int at = result.IndexOf(t[i]);
                    result.RemoveRange(at, 3);
                    result.Insert(at, new Tok(K.QName, "__info_" + t[i + 2].T.ToLowerInvariant(), t[i].Pos));
                }
            }
            return result ?? t;
        }

        static readonly string[] InfoColumns = {
            "TABLE_CATALOG", "TABLE_SCHEMA", "TABLE_NAME", "COLUMN_NAME", "ORDINAL_POSITION", "COLUMN_DEFAULT",
            "IS_NULLABLE", "DATA_TYPE", "CHARACTER_MAXIMUM_LENGTH", "CHARACTER_OCTET_LENGTH", "NUMERIC_PRECISION",
            "NUMERIC_PRECISION_RADIX", "NUMERIC_SCALE", "DATETIME_PRECISION", "CHARACTER_SET_CATALOG",
            "CHARACTER_SET_SCHEMA", "CHARACTER_SET_NAME", "COLLATION_CATALOG", "COLLATION_SCHEMA", "COLLATION_NAME",
            "DOMAIN_CATALOG", "DOMAIN_SCHEMA", "DOMAIN_NAME" };

        void RefreshInfo() {
            const string n = " NVARCHAR(128) COLLATE NOCASE";
            Run("CREATE TEMP TABLE IF NOT EXISTS __info_tables (TABLE_CATALOG" + n + ", TABLE_SCHEMA" + n + ", TABLE_NAME" + n + ", TABLE_TYPE VARCHAR(10))", null, 0);
            Run("CREATE TEMP TABLE IF NOT EXISTS __info_columns (TABLE_CATALOG" + n + ", TABLE_SCHEMA" + n + ", TABLE_NAME" + n
                + ", COLUMN_NAME" + n + ", ORDINAL_POSITION INT, COLUMN_DEFAULT NVARCHAR(4000), IS_NULLABLE VARCHAR(3), DATA_TYPE" + n
                + ", CHARACTER_MAXIMUM_LENGTH INT, CHARACTER_OCTET_LENGTH INT, NUMERIC_PRECISION TINYINT, NUMERIC_PRECISION_RADIX SMALLINT"
                + ", NUMERIC_SCALE INT, DATETIME_PRECISION SMALLINT, CHARACTER_SET_CATALOG" + n + ", CHARACTER_SET_SCHEMA" + n
                + ", CHARACTER_SET_NAME" + n + ", COLLATION_CATALOG" + n + ", COLLATION_SCHEMA" + n + ", COLLATION_NAME" + n
                + ", DOMAIN_CATALOG" + n + ", DOMAIN_SCHEMA" + n + ", DOMAIN_NAME" + n + ")", null, 0);
            Run("DELETE FROM temp.__info_tables", null, 0);
            Run("DELETE FROM temp.__info_columns", null, 0);
            string insert = "INSERT INTO temp.__info_columns (" + string.Join(", ", InfoColumns) + ") VALUES (@"
                            + string.Join(", @", InfoColumns).ToLowerInvariant() + ")";
            // Tables whose names begin with two underscores are left out of INFORMATION_SCHEMA in
            // this stub, unlike SQL Server, which lists every user table.
            var tables = Run("SELECT name FROM main.sqlite_master WHERE type = 'table' AND name NOT LIKE 'sqlite%' AND name NOT LIKE '\\_\\_%' ESCAPE '\\'", null, SELECT);
            foreach (var tr in tables.Rows) {
                string table = (string)tr[0];
                Run("INSERT INTO temp.__info_tables VALUES (@c, 'dbo', @t, 'BASE TABLE')", new Dictionary<string, object> { ["@c"] = Catalog, ["@t"] = table }, INSERT);
                // table_info rows: cid, name, type, notnull, dflt_value, pk
                foreach (var c in Run("PRAGMA main.table_info(" + Translator.Q(table) + ")", null, SELECT).Rows) {
                    var p = new Dictionary<string, object>();
                    foreach (var col in InfoColumns) p["@" + col.ToLowerInvariant()] = null;
                    p["@table_catalog"] = Catalog; p["@table_schema"] = "dbo"; p["@table_name"] = table;
                    p["@column_name"] = c[1];
                    p["@ordinal_position"] = (long)c[0] + 1;
                    p["@column_default"] = c[4] == null ? null : "(" + c[4] + ")";
                    p["@is_nullable"] = ((long)c[3] != 0 || (long)c[5] != 0) ? "NO" : "YES";
                    var m = Regex.Match(((string)c[2] ?? "").ToLowerInvariant(), @"^\s*(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?");
                    string type = m.Groups[1].Value, a1 = m.Groups[2].Value, a2 = m.Groups[3].Value;
                    if (type == "integer") type = "int";
                    if (type == "") type = "sql_variant";
                    p["@data_type"] = type;
                    switch (type) {
                        case "varchar": case "char": case "nvarchar": case "nchar": {
                                // A varchar or nvarchar declared without a length reports -1 here,
                                // as if MAX, unlike SQL Server, which gives such a column a length
                                // of 1.
                                long len = a1 == "max" || a1 == "" ? -1 : long.Parse(a1);
                                p["@character_maximum_length"] = len;
                                p["@character_octet_length"] = len < 0 ? -1 : type.StartsWith("n") ? 2 * len : len;
                                p["@character_set_name"] = type.StartsWith("n") ? "UNICODE" : "iso_1";
                                p["@collation_name"] = "SQL_Latin1_General_CP1_CI_AS";
                                break;
                            }
                        case "decimal": case "numeric":
                            p["@numeric_precision"] = a1 == "" ? 18L : long.Parse(a1);
                            p["@numeric_precision_radix"] = 10L;
                            p["@numeric_scale"] = a2 == "" ? 0L : long.Parse(a2);
                            break;
                        case "int": case "bigint": case "smallint": case "tinyint":
                            p["@numeric_precision"] = type == "int" ? 10L : type == "bigint" ? 19L : type == "smallint" ? 5L : 3L;
                            p["@numeric_precision_radix"] = 10L;
                            p["@numeric_scale"] = 0L;
                            break;
                        case "float": case "real":
                            p["@numeric_precision"] = type == "float" ? 53L : 24L;
                            p["@numeric_precision_radix"] = 2L;
                            break;
                        case "datetime": case "smalldatetime": case "date": case "datetime2":
                            p["@datetime_precision"] = type == "datetime" ? 3L : type == "datetime2" ? 7L : 0L;
                            break;
                    }
                    Run(insert, p, INSERT);
                }
            }
        }

        // ---- SQLite ----

        bool Exists(string type, string name) =>
            Run("SELECT 1 FROM main.sqlite_master WHERE type = @t AND name = @n COLLATE NOCASE",
                new Dictionary<string, object> { ["@t"] = type, ["@n"] = name }, SELECT).Rows.Count > 0;

        sqlite3_stmt Prepare(string sql) {
            if (raw.sqlite3_prepare_v2(db, sql, out sqlite3_stmt stmt) != raw.SQLITE_OK) throw Error(sql);
            return stmt;
        }

        /// Runs one SQLite statement: a result set if it returns columns, else the count of
        /// changed rows for INSERT/UPDATE/DELETE (curcmd), else nothing.
        Result Run(string sql, Dictionary<string, object> prms, ushort curcmd) {
            var stmt = Prepare(sql);
            try {
                if (stmt == null || stmt.IsInvalid) return new Result();
                for (int i = 1, n = raw.sqlite3_bind_parameter_count(stmt); i <= n; i++) {
                    string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string() ?? "?";
                    if (prms == null || !prms.TryGetValue(name.ToLowerInvariant(), out object v)) {
                        throw new SqlErr(137, "Must declare the scalar variable \"" + name + "\".");
                    }
                    Bind(stmt, i, v);
                }
                int ncol = raw.sqlite3_column_count(stmt);
                var names = new string[ncol];
                var decls = new string[ncol];
                for (int c = 0; c < ncol; c++) {
                    names[c] = raw.sqlite3_column_name(stmt, c).utf8_to_string();
                    decls[c] = raw.sqlite3_column_decltype(stmt, c).utf8_to_string();
                }
                var rows = new List<object[]>();
                int rc;
                while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW) {
                    var row = new object[ncol];
                    for (int c = 0; c < ncol; c++) {
                        switch (raw.sqlite3_column_type(stmt, c)) {
                            case raw.SQLITE_INTEGER: row[c] = raw.sqlite3_column_int64(stmt, c); break;
                            case raw.SQLITE_FLOAT: row[c] = raw.sqlite3_column_double(stmt, c); break;
                            case raw.SQLITE_TEXT: row[c] = raw.sqlite3_column_text(stmt, c).utf8_to_string(); break;
                            // A blob comes back as hex text beginning with 0x in this stub, unlike
                            // SQL Server, which returns varbinary columns as bytes.
                            case raw.SQLITE_BLOB: row[c] = "0x" + Convert.ToHexString(raw.sqlite3_column_blob(stmt, c).ToArray()); break;
                            default: row[c] = null; break;
                        }
                    }
                    rows.Add(row);
                }
                if (rc != raw.SQLITE_DONE) throw Error(sql);
                if (ncol > 0) {
                    var cols = new List<Col>();
                    for (int c = 0; c < ncol; c++) cols.Add(Describe(names[c], decls[c], rows, c));
                    return new Result { Cols = cols, Rows = rows, Count = rows.Count, CurCmd = SELECT };
                }
                bool dml = curcmd == INSERT || curcmd == UPDATE || curcmd == DELETE;
                return new Result { Count = dml ? raw.sqlite3_changes(db) : -1, CurCmd = curcmd };
            } finally {
                if (stmt != null) raw.sqlite3_finalize(stmt);
            }
        }

        static void Bind(sqlite3_stmt stmt, int i, object v) {
            switch (v) {
                case null: raw.sqlite3_bind_null(stmt, i); break;
                case DBNull _: raw.sqlite3_bind_null(stmt, i); break;
                case string s: raw.sqlite3_bind_text(stmt, i, s); break;
                case bool b: raw.sqlite3_bind_int64(stmt, i, b ? 1 : 0); break;
                case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                case int n: raw.sqlite3_bind_int64(stmt, i, n); break;
                case double d: raw.sqlite3_bind_double(stmt, i, d); break;
                case decimal m:
                    if (decimal.Truncate(m) == m && m >= long.MinValue && m <= long.MaxValue) raw.sqlite3_bind_int64(stmt, i, (long)m);
                    else raw.sqlite3_bind_double(stmt, i, (double)m);
                    break;
                case DateTime dt: raw.sqlite3_bind_text(stmt, i, FormatDate(dt)); break;
                case byte[] bytes: raw.sqlite3_bind_blob(stmt, i, bytes); break;
                default: raw.sqlite3_bind_text(stmt, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
            }
        }

        /// SQLite's message as the SQL Server error a client would see for the same fault.
        SqlErr Error(string sql) {
            string msg = raw.sqlite3_errmsg(db).utf8_to_string() ?? "error";
            Match m;
            if ((m = Regex.Match(msg, @"^no such table: (?:\w+\.)?(.+)$")).Success) return new SqlErr(208, "Invalid object name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(msg, @"^no such column: (.+)$")).Success) return new SqlErr(207, "Invalid column name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(msg, @"^ambiguous column name: (.+)$")).Success) return new SqlErr(209, "Ambiguous column name '" + m.Groups[1].Value + "'.");
            if ((m = Regex.Match(msg, "^near \"(.*)\": syntax error")).Success) return new SqlErr(102, "Incorrect syntax near '" + m.Groups[1].Value + "'.");
            if (msg.Contains("incomplete input")) return new SqlErr(102, "Incorrect syntax near the end of the statement.");
            if (msg.Contains("CHECK constraint failed: trunc_")) return new SqlErr(8152, "String or binary data would be truncated.");
            if ((m = Regex.Match(msg, @"^NOT NULL constraint failed: (\w+)\.(\w+)")).Success) {
                return new SqlErr(515, "Cannot insert the value NULL into column '" + m.Groups[2].Value + "', table '" + Catalog + ".dbo." + m.Groups[1].Value + "'; column does not allow nulls.");
            }
            // Every unique violation gives 2627 with SQLite's message in this stub, unlike SQL
            // Server, which raises 2601 for a unique index and names the object and duplicate key
            // in its own wording.
            if (msg.StartsWith("UNIQUE constraint failed")) return new SqlErr(2627, "Violation of PRIMARY KEY or UNIQUE constraint: cannot insert duplicate key (" + msg + ").");
            if ((m = Regex.Match(msg, @"^(?:table|index) ""?([^""]+)""? already exists")).Success) return new SqlErr(2714, "There is already an object named '" + m.Groups[1].Value + "' in the database.");
            return new SqlErr(50000, msg + " (in: " + sql + ")");
        }

        // ---- result column types ----

        /// The SQL Server type of a result column: from its declared type when the values fit it,
        /// else from the values themselves.
        static Col Describe(string name, string decl, List<object[]> rows, int c) {
            var col = new Col { Name = name, Type = CT.Int, Len = 4 };
            var m = Regex.Match((decl ?? "").ToUpperInvariant(), @"^\s*(\w+)\s*(?:\(\s*(\w+)\s*(?:,\s*(\d+)\s*)?\))?");
            string type = m.Groups[1].Value, a1 = m.Groups[2].Value, a2 = m.Groups[3].Value;
            bool ok = true;
            switch (type) {
                case "INT": case "INTEGER": case "BIGINT": case "SMALLINT": case "TINYINT":
                    col.Len = type == "BIGINT" ? 8 : type == "SMALLINT" ? 2 : type == "TINYINT" ? 1 : 4;
                    foreach (var r in rows) {
                        if (r[c] == null) continue;
                        if (!(r[c] is long || r[c] is double)) { ok = false; break; } // a real is truncated, as SQL Server stores it
                        double x = Convert.ToDouble(r[c]);
                        if (x < int.MinValue || x > int.MaxValue) col.Len = 8;
                        if (x < long.MinValue || x > long.MaxValue) { ok = false; break; }
                    }
                    break;
                case "BIT":
                    col.Type = CT.Bit;
                    ok = rows.TrueForAll(r => r[c] == null || r[c] is long || r[c] is double);
                    break;
                case "DECIMAL": case "NUMERIC":
                    col.Type = CT.Decimal;
                    col.Prec = (byte)(a1 == "" ? 18 : Math.Min(38, int.Parse(a1)));
                    col.Scale = (byte)(a2 == "" ? 0 : int.Parse(a2));
                    foreach (var r in rows) {
                        if (r[c] == null) continue;
                        if (!(r[c] is long || r[c] is double) || !TryDecimal(r[c], out decimal d)) { ok = false; break; }
                        d = Math.Round(d, col.Scale, MidpointRounding.AwayFromZero);
                        int digits = decimal.Truncate(Math.Abs(d)).ToString(CultureInfo.InvariantCulture).Length + col.Scale;
                        if (digits > col.Prec) col.Prec = (byte)Math.Min(38, digits);
                    }
                    break;
                case "FLOAT": case "REAL": case "DOUBLE":
                    col.Type = CT.Float; col.Len = 8;
                    ok = rows.TrueForAll(r => r[c] == null || r[c] is long || r[c] is double);
                    break;
                case "DATETIME": case "DATE": case "SMALLDATETIME": case "DATETIME2":
                    col.Type = CT.DateTime; col.Len = 8;
                    ok = rows.TrueForAll(r => r[c] == null || (r[c] is string s && TryParseDate(s, out _)));
                    break;
                case "VARCHAR": case "CHAR":
                    col.Type = CT.VarChar;
                    col.Len = int.TryParse(a1, out int n) ? n : 8000;
                    foreach (var r in rows) {
                        if (r[c] != null) col.Len = Math.Max(col.Len, Tds.Latin.GetByteCount(Text(r[c])));
                    }
                    // A VARCHAR result wider than 8000 bytes is described as NVARCHAR(MAX) in this
                    // stub, unlike SQL Server, which keeps it as VARCHAR(MAX).
                    if (col.Len > 8000) { col.Type = CT.NVarChar; col.Len = -1; }
                    break;
                case "NVARCHAR": case "NCHAR":
                    col.Type = CT.NVarChar;
                    col.Len = int.TryParse(a1, out int nn) ? nn * 2 : -1;
                    foreach (var r in rows) {
                        if (r[c] != null && col.Len >= 0) col.Len = Math.Max(col.Len, Text(r[c]).Length * 2);
                    }
                    if (col.Len > 8000) col.Len = -1;
                    break;
                default: ok = false; break;
            }
            return ok ? col : Infer(name, rows, c);
        }

        static readonly Regex DateText = new Regex(@"^\d{4}-\d{2}-\d{2} \d{2}:\d{2}:\d{2}(\.\d{1,3})?$");

        static Col Infer(string name, List<object[]> rows, int c) {
            bool anyText = false, anyReal = false, big = false;
            int maxChars = 0;
            foreach (var r in rows) {
                switch (r[c]) {
                    case null: break;
                    case long l: if (l < int.MinValue || l > int.MaxValue) big = true; break;
                    case double _: anyReal = true; break;
                    default: anyText = true; maxChars = Math.Max(maxChars, Text(r[c]).Length); break;
                }
            }
            if (anyText) {
                // An expression giving datetimes in the stored text form, e.g. GETDATE() or MAX(date)
                bool dates = rows.TrueForAll(r => r[c] == null || (r[c] is string s && DateText.IsMatch(s)));
                if (dates) return new Col { Name = name, Type = CT.DateTime, Len = 8 };
                return new Col { Name = name, Type = CT.NVarChar, Len = maxChars > 4000 ? -1 : 8000 };
            }
            if (anyReal) return new Col { Name = name, Type = CT.Float, Len = 8 };
            return new Col { Name = name, Type = CT.Int, Len = big ? 8 : 4 };
        }

        public static bool TryDecimal(object v, out decimal d) {
            d = 0;
            try {
                d = v is double x ? (decimal)x : Convert.ToDecimal(v, CultureInfo.InvariantCulture);
                return true;
            } catch (Exception) {
                return false;
            }
        }

        public static string Text(object v) =>
            v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : Convert.ToString(v, CultureInfo.InvariantCulture);
    }
}
