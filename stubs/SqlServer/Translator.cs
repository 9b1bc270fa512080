// A stand-in for Microsoft SQL Server for this project's runs and tests (not a product): the T-SQL
// tokenizer and the rewrites from the T-SQL the program sends to SQLite's dialect.
using System;
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServerStub {
    enum K { Word, QName, Str, Num, Param, Op }

    class Tok {
        public K Kind;
        public string T;
        public int Pos; // offset in the source text
        public Tok(K k, string t, int pos) { Kind = k; T = t; Pos = pos; }
        public bool Is(string word) => Kind == K.Word && string.Equals(T, word, StringComparison.OrdinalIgnoreCase);
        public bool IsOp(string op) => Kind == K.Op && T == op;
        public bool IsName => Kind == K.Word || Kind == K.QName;
        public override string ToString() => T;
    }

    /// An error reported to the client as SQL Server would: number, class 16, message.
    class SqlErr : Exception {
        public int Number;
        public SqlErr(int number, string msg) : base(msg) { Number = number; }
    }

    static class Translator {
        static readonly string[] TwoCharOps = { "<=", ">=", "<>", "!=", "!<", "!>", "||", "::" };

        public static List<Tok> Tokenize(string s) {
            var toks = new List<Tok>();
            int i = 0, n = s.Length;
            while (i < n) {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*') {
                    int e = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = e < 0 ? n : e + 2; continue;
                }
                int start = i;
                if ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\'') { i++; c = '\''; }
                if (c == '\'') { toks.Add(new Tok(K.Str, ReadQuoted(s, ref i, '\'', '\''), start)); continue; }
                if (c == '[') { toks.Add(new Tok(K.QName, ReadQuoted(s, ref i, '[', ']'), start)); continue; }
                if (c == '"') { toks.Add(new Tok(K.QName, ReadQuoted(s, ref i, '"', '"'), start)); continue; }
                if (char.IsLetter(c) || c == '_' || c == '#') {
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '#' || s[i] == '$')) i++;
                    toks.Add(new Tok(K.Word, s.Substring(start, i - start), start)); continue;
                }
                if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1]))) {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E')) {
                        i++;
                        if (i < n && (s[i] == '+' || s[i] == '-')) i++;
                        while (i < n && char.IsDigit(s[i])) i++;
                    }
                    toks.Add(new Tok(K.Num, s.Substring(start, i - start), start)); continue;
                }
                if (c == '@') {
                    i++;
                    while (i < n && (char.IsLetterOrDigit(s[i]) || s[i] == '_' || s[i] == '@' || s[i] == '#' || s[i] == '$')) i++;
                    toks.Add(new Tok(K.Param, s.Substring(start, i - start), start)); continue;
                }
                if (c == '{') { toks.Add(ReadOdbc(s, ref i)); continue; }
                if (i + 1 < n && Array.IndexOf(TwoCharOps, s.Substring(i, 2)) >= 0) {
                    toks.Add(new Tok(K.Op, s.Substring(i, 2), start)); i += 2; continue;
                }
                toks.Add(new Tok(K.Op, c.ToString(), start)); i++;
            }
            return toks;
        }

        static string ReadQuoted(string s, ref int i, char open, char close) {
            var sb = new StringBuilder();
            int start = i;
            i++; // past the opening character
            while (true) {
                if (i >= s.Length) {
                    throw new SqlErr(105, "Unclosed quotation mark after the character string '" + s.Substring(start + 1) + "'.");
                }
                if (s[i] == close) {
                    if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    i++;
                    return sb.ToString();
                }
                sb.Append(s[i++]);
            }
        }

        /// ODBC escapes {d '...'}, {ts '...'}, {t '...'} become string literals; any other '{' is
        /// the syntax error SQL Server reports.
        static Tok ReadOdbc(string s, ref int i) {
            int start = i;
            // Only the d, t and ts escapes with a plain quoted value are accepted. SQL Server also
            // takes other ODBC escapes, such as {fn ...} function calls.
            var m = Regex.Match(s.Substring(i), @"^\{\s*(d|ts|t)\s*'([^']*)'\s*\}", RegexOptions.IgnoreCase);
            if (!m.Success) throw new SqlErr(102, "Incorrect syntax near '{'.");
            i += m.Length;
            string kind = m.Groups[1].Value.ToLowerInvariant(), v = m.Groups[2].Value.Trim();
            if (kind == "d") v += " 00:00:00";
            else if (kind == "t") v = "1900-01-01 " + v;
            return new Tok(K.Str, v, start);
        }

        static readonly HashSet<string> StatementStarts = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "SELECT", "INSERT", "UPDATE", "DELETE", "EXEC", "EXECUTE", "DROP", "CREATE", "ALTER", "TRUNCATE", "SET" };

        /// Splits at top-level ';' and drops empty statements. A SET statement also ends where
        /// another statement starts, as in the client's "SELECT ... SET NO_BROWSETABLE OFF;".
        public static List<List<Tok>> SplitStatements(List<Tok> toks) {
            var result = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            foreach (var t in toks) {
                if (t.IsOp("(")) depth++;
                else if (t.IsOp(")")) depth--;
                // Without a ';', only SET begins or ends a statement here, so text such as SELECT
                // 1 SELECT 2 stays one statement. SQL Server treats it as two.
                bool startsNew = depth == 0 && cur.Count > 0 && t.Kind == K.Word && StatementStarts.Contains(t.T)
                                 && ((t.Is("SET") && !cur[0].Is("UPDATE")) || cur[0].Is("SET"));
                if (startsNew) {
                    result.Add(cur);
                    cur = new List<Tok>();
                }
                if (depth == 0 && t.IsOp(";")) {
                    if (cur.Count > 0) result.Add(cur);
                    cur = new List<Tok>();
                } else {
                    cur.Add(t);
                }
            }
            if (cur.Count > 0) result.Add(cur);
            return result;
        }

        /// Index of the first word at paren depth 0 in [from, to), or -1.
        public static int FindTop(List<Tok> t, int from, int to, params string[] words) {
            int depth = 0;
            for (int i = from; i < to; i++) {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) depth--;
                else if (depth == 0) {
                    foreach (var w in words) {
                        if (t[i].Is(w) || t[i].IsOp(w)) return i;
                    }
                }
            }
            return -1;
        }

        /// Splits [from, to) at top-level commas.
        public static List<List<Tok>> SplitTop(List<Tok> t, int from, int to) {
            var parts = new List<List<Tok>>();
            var cur = new List<Tok>();
            int depth = 0;
            for (int i = from; i < to; i++) {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")")) depth--;
                if (depth == 0 && t[i].IsOp(",")) { parts.Add(cur); cur = new List<Tok>(); } else cur.Add(t[i]);
            }
            if (cur.Count > 0) parts.Add(cur);
            return parts;
        }

        /// Index of the ')' matching the '(' at open.
        public static int MatchParen(List<Tok> t, int open) {
            int depth = 0;
            for (int i = open; i < t.Count; i++) {
                if (t[i].IsOp("(")) depth++;
                else if (t[i].IsOp(")") && --depth == 0) return i;
            }
            throw new SqlErr(102, "Incorrect syntax near '('.");
        }

        public static string Q(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
        public static string Lit(string s) => "'" + s.Replace("'", "''") + "'";

        /// Reads a possibly dotted name (dbo.t, [x].[y]) at i; returns its last part.
        public static string ReadName(List<Tok> t, ref int i) {
            if (i >= t.Count || !t[i].IsName) throw new SqlErr(102, "Incorrect syntax near '" + (i < t.Count ? t[i].T : "end of statement") + "'.");
            string name = t[i++].T;
            while (i + 1 < t.Count && t[i].IsOp(".") && t[i + 1].IsName) { name = t[i + 1].T; i += 2; }
            return name;
        }

        public static string Render(List<Tok> t) => Render(t, 0, t.Count);

        /// Writes tokens back as SQLite text: [names] quoted, parameters lower-cased, a few
        /// T-SQL functions renamed, WITH (NOLOCK) hints dropped.
        public static string Render(List<Tok> t, int from, int to) {
            var sb = new StringBuilder();
            for (int i = from; i < to; i++) {
                var k = t[i];
                bool call = i + 1 < to && t[i + 1].IsOp("(");
                string s;
                switch (k.Kind) {
                    case K.QName: s = Q(k.T); break;
                    case K.Str: s = Lit(k.T); break;
                    case K.Param:
                        // @@IDENTITY and SCOPE_IDENTITY both become SQLite's last_insert_rowid.
                        // This loses the difference SQL Server keeps between an identity set by a
                        // trigger and one set in the current scope.
                        s = k.T.Equals("@@IDENTITY", StringComparison.OrdinalIgnoreCase) ? "last_insert_rowid()" : k.T.ToLowerInvariant();
                        break;
                    case K.Word:
                        s = k.T;
                        // Only the exact form WITH (NOLOCK) is dropped. Other table hints, which
                        // SQL Server accepts, are passed on unchanged.
                        if (k.Is("WITH") && call && i + 3 < to && t[i + 2].Is("NOLOCK") && t[i + 3].IsOp(")")) { i += 3; continue; }
                        if (call && k.Is("ISNULL")) s = "IFNULL";
                        else if (call && k.Is("LEN")) s = "LENGTH";
                        else if (call && k.Is("SUBSTRING")) s = "SUBSTR";
                        else if (call && k.Is("SCOPE_IDENTITY")) s = "last_insert_rowid";
                        else if (call && k.Is("IDENT_CURRENT") && i + 3 < to && t[i + 2].Kind == K.Str) {
                            s = "(SELECT seq FROM sqlite_sequence WHERE name = " + Lit(t[i + 2].T) + " COLLATE NOCASE)";
                            i += 3;
                        }
                        break;
                    default: s = k.T; break;
                }
                if (sb.Length > 0) sb.Append(' ');
                sb.Append(s);
            }
            return sb.ToString();
        }

        /// SELECT [DISTINCT] TOP n ... becomes SELECT ... LIMIT n.
        public static string RenderSelect(List<Tok> t) {
            int i = 1;
            if (i < t.Count && t[i].Is("DISTINCT")) i++;
            if (i + 1 < t.Count && t[i].Is("TOP")) {
                var rest = new List<Tok>(t);
                int end = i + 1;
                string n;
                if (t[end].IsOp("(")) { int close = MatchParen(t, end); n = Render(t, end, close + 1); end = close + 1; } else { n = t[end].T; end++; }
                rest.RemoveRange(i, end - i);
                return Render(rest) + " LIMIT " + n;
            }
            return Render(t);
        }

        static readonly HashSet<string> FromKeywords = new HashSet<string>(StringComparer.OrdinalIgnoreCase) {
            "INNER", "LEFT", "RIGHT", "FULL", "CROSS", "OUTER", "JOIN", "ON", "WHERE", "AS" };

        class FromItem { public string Source, Name, Alias; public List<Tok> On; }

        /// T-SQL's UPDATE t SET ... FROM t [alias] JOIN x ON c [WHERE w] becomes SQLite's
        /// UPDATE t AS alias SET ... FROM x WHERE c AND w: the target leaves the FROM list, joins
        /// turn into WHERE conditions, and SET's column names lose their qualifier.
        public static string TranslateUpdate(List<Tok> t) {
            int i = 1;
            string target = ReadName(t, ref i);
            if (i >= t.Count || !t[i].Is("SET")) throw new SqlErr(102, "Incorrect syntax near '" + (i < t.Count ? t[i].T : target) + "'.");
            int set = i;
            int from = FindTop(t, set + 1, t.Count, "FROM");
            if (from < 0) return Render(t);
            int where = FindTop(t, from + 1, t.Count, "WHERE");
            int fromEnd = where < 0 ? t.Count : where;

            var assigns = new List<string>();
            foreach (var a in SplitTop(t, set + 1, from)) {
                int skip = (a.Count > 3 && a[0].IsName && a[1].IsOp(".") && a[2].IsName) ? 2 : 0;
                assigns.Add(Render(a, skip, a.Count));
            }

            var items = new List<FromItem>();
            int p = from + 1;
            while (p < fromEnd) {
                var item = new FromItem();
                if (t[p].IsOp("(")) {
                    int close = MatchParen(t, p);
                    item.Source = Render(t, p, close + 1);
                    p = close + 1;
                } else {
                    int s0 = p;
                    item.Name = ReadName(t, ref p);
                    item.Source = Render(t, s0, p);
                }
                if (p < fromEnd && t[p].Is("AS")) p++;
                if (p < fromEnd && t[p].IsName && !(t[p].Kind == K.Word && FromKeywords.Contains(t[p].T))) item.Alias = t[p++].T;
                if (p < fromEnd && t[p].Is("ON")) {
                    int e = FindTop(t, p + 1, fromEnd, ",", "JOIN", "INNER", "LEFT", "RIGHT", "FULL", "CROSS");
                    if (e < 0) e = fromEnd;
                    item.On = t.GetRange(p + 1, e - p - 1);
                    p = e;
                }
                items.Add(item);
                // separator: ',' or [INNER|LEFT|RIGHT|FULL|CROSS] [OUTER] JOIN
                while (p < fromEnd && (t[p].IsOp(",") || t[p].Is("INNER") || t[p].Is("LEFT") || t[p].Is("RIGHT")
                                       || t[p].Is("FULL") || t[p].Is("CROSS") || t[p].Is("OUTER") || t[p].Is("JOIN"))) p++;
            }

            FromItem self = items.Find(x => x.Alias != null && x.Alias.Equals(target, StringComparison.OrdinalIgnoreCase))
                            ?? items.Find(x => x.Name != null && x.Name.Equals(target, StringComparison.OrdinalIgnoreCase));
            var conds = new List<string>();
            var others = new List<string>();
            foreach (var it in items) {
                if (it.On != null) conds.Add("(" + Render(it.On) + ")");
                if (it == self) continue;
                others.Add(it.Source + (it.Alias != null ? " AS " + Q(it.Alias) : ""));
            }
            if (where >= 0) conds.Add("(" + Render(t, where + 1, t.Count) + ")");

            var sb = new StringBuilder("UPDATE ");
            sb.Append(self != null ? Q(self.Name) + (self.Alias != null ? " AS " + Q(self.Alias) : "") : Q(target));
            sb.Append(" SET ").Append(string.Join(", ", assigns));
            if (others.Count > 0) sb.Append(" FROM ").Append(string.Join(", ", others));
            if (conds.Count > 0) sb.Append(" WHERE ").Append(string.Join(" AND ", conds));
            return sb.ToString();
        }

        /// A SQLite column definition for a T-SQL column: character columns compare
        /// case-insensitively (like the default CI_AS collation) and enforce their length.
        public static string ColumnDef(string name, string type, string rest) {
            string def = Q(name) + (type.Length > 0 ? " " + type : "") + (rest.Length > 0 ? " " + rest : "");
            var m = Regex.Match(type, @"^N?(VAR)?CHAR\s*(\(\s*(\d+)\s*\))?$|^N?TEXT$", RegexOptions.IgnoreCase);
            if (m.Success) {
                // SQLite's NOCASE folds only ASCII letters, so accented letters compare
                // case-sensitively here, unlike SQL Server's case-insensitive collations. The
                // length limit becomes a CHECK constraint, so an over-long value fails with a
                // constraint error rather than SQL Server's truncation error.
                def += " COLLATE NOCASE";
                if (m.Groups[3].Success) def += " CONSTRAINT " + Q("trunc_" + name) + " CHECK (length(" + Q(name) + ") <= " + m.Groups[3].Value + ")";
            }
            return def;
        }

        /// Splits a T-SQL column definition into name, type text and the remaining clauses,
        /// noting IDENTITY (its NOT NULL / PRIMARY KEY words are dropped then).
        public static string TranslateColumn(List<Tok> e) {
            if (e.Count == 0) throw new SqlErr(102, "Incorrect syntax near ','.");
            var first = e[0];
            if (first.Is("CONSTRAINT") || first.Is("PRIMARY") || first.Is("UNIQUE") || first.Is("FOREIGN") || first.Is("CHECK")) {
                return Render(e.FindAll(x => !x.Is("CLUSTERED") && !x.Is("NONCLUSTERED")));
            }
            int i = 1;
            string type = "";
            if (i < e.Count && e[i].IsName && !e[i].Is("IDENTITY")) {
                type = e[i++].T.ToUpperInvariant();
                if (i < e.Count && e[i].IsOp("(")) {
                    int close = MatchParen(e, i);
                    var args = new List<string>();
                    for (int j = i + 1; j < close; j++) args.Add(e[j].T);
                    type += "(" + string.Join("", args) + ")";
                    i = close + 1;
                }
            }
            bool identity = false;
            var rest = new List<Tok>();
            for (; i < e.Count; i++) {
                if (e[i].Is("IDENTITY")) {
                    identity = true;
                    if (i + 1 < e.Count && e[i + 1].IsOp("(")) i = MatchParen(e, i + 1);
                } else if (e[i].Is("CLUSTERED") || e[i].Is("NONCLUSTERED")) {
                } else rest.Add(e[i]);
            }
            // The seed and increment in IDENTITY(seed, increment) are skipped, so numbering
            // follows SQLite's rowid. The column also always becomes the primary key, which SQL
            // Server does not require of an identity column.
            if (identity) return Q(first.T) + " INTEGER PRIMARY KEY AUTOINCREMENT";
            return ColumnDef(first.T, type, Render(rest));
        }
    }
}
