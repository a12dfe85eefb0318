// Stand-in for SQL Server used by the tests and the example: T-SQL tokenizer, statement splitter and T-SQL -> SQLite rewriting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal enum TokKind { Word, QuotedId, String, Number, Variable, Symbol, Binary }

    internal sealed class Tok
    {
        public TokKind Kind;
        public string Text;   // Word: as written; QuotedId/String: content; others: as written
        public bool Space = true;

        public bool Is(string kw) => Kind == TokKind.Word && string.Equals(Text, kw, StringComparison.OrdinalIgnoreCase);
        public bool IsAny(params string[] kws) => Kind == TokKind.Word && kws.Any(k => string.Equals(Text, k, StringComparison.OrdinalIgnoreCase));
        public bool IsSym(string s) => Kind == TokKind.Symbol && Text == s;
        public bool IsName => Kind == TokKind.Word || Kind == TokKind.QuotedId;

        public static Tok W(string w) => new Tok { Kind = TokKind.Word, Text = w };
        public static Tok S(string s) => new Tok { Kind = TokKind.Symbol, Text = s };
        public static Tok Num(string s) => new Tok { Kind = TokKind.Number, Text = s };

        public string Sql()
        {
            switch (Kind)
            {
                case TokKind.QuotedId: return "\"" + Text.Replace("\"", "\"\"") + "\"";
                case TokKind.String: return "'" + Text.Replace("'", "''") + "'";
                case TokKind.Binary: return "X'" + Text + "'";
                case TokKind.Word: return Text.IndexOfAny(new[] { '#', '$' }) >= 0 ? "\"" + Text + "\"" : Text;
                default: return Text;
            }
        }
        public override string ToString() => Sql();
    }

    /// <summary>One parsed statement: a plain statement, a BEGIN..END block or an IF.</summary>
    internal sealed class Stmt
    {
        public List<Tok> Toks;          // plain statement, or IF condition
        public List<Stmt> Block;        // BEGIN ... END
        public Stmt Then, Else;         // IF
        public bool IsIf;
    }

    internal static class TSql
    {
        public const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff";
        public const string SqliteDateFmt = "'%Y-%m-%dT%H:%M:%f'";
        public static readonly Regex DateLiteral = new Regex(@"^\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$", RegexOptions.Compiled);
        static readonly Regex GoLine = new Regex(@"^\s*GO\s*(\d+\s*)?;?\s*(--.*)?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        static readonly string[] Hints = { "NOLOCK", "READUNCOMMITTED", "READCOMMITTED", "ROWLOCK", "UPDLOCK", "HOLDLOCK", "NOWAIT", "READPAST", "TABLOCK", "TABLOCKX", "PAGLOCK", "XLOCK", "SERIALIZABLE", "REPEATABLEREAD", "NOEXPAND", "FORCESEEK" };
        static readonly string[] StatementStarts = { "SELECT", "INSERT", "UPDATE", "DELETE", "SET", "EXEC", "EXECUTE", "DECLARE", "IF", "WHILE", "BEGIN", "RETURN", "PRINT", "TRUNCATE", "DROP", "ALTER", "CREATE", "COMMIT", "ROLLBACK", "RAISERROR", "THROW", "USE", "GRANT", "DENY", "REVOKE", "SAVE", "DBCC", "CHECKPOINT", "MERGE" };

        // ---------------------------------------------------------------- tokenizer
        public static List<Tok> Tokenize(string s)
        {
            var list = new List<Tok>();
            int i = 0, n = s.Length;
            bool space = false;
            while (i < n)
            {
                char c = s[i];
                if (char.IsWhiteSpace(c)) { space = true; i++; continue; }
                if (c == '-' && i + 1 < n && s[i + 1] == '-') { while (i < n && s[i] != '\n') i++; space = true; continue; }
                if (c == '/' && i + 1 < n && s[i + 1] == '*')
                {
                    int depth = 0;
                    do
                    {
                        if (i + 1 < n && s[i] == '/' && s[i + 1] == '*') { depth++; i += 2; }
                        else if (i + 1 < n && s[i] == '*' && s[i + 1] == '/') { depth--; i += 2; }
                        else i++;
                    } while (i < n && depth > 0);
                    space = true; continue;
                }
                var t = new Tok { Space = space };
                space = false;
                int st = i;
                if (c == '\'' || ((c == 'N' || c == 'n') && i + 1 < n && s[i + 1] == '\''))
                {
                    if (c != '\'') i++;
                    t.Kind = TokKind.String; t.Text = ReadQuoted(s, ref i, '\'', "Unclosed quotation mark after the character string");
                }
                else if (c == '[') { t.Kind = TokKind.QuotedId; t.Text = ReadQuoted(s, ref i, ']', "Unclosed bracket"); }
                else if (c == '"') { t.Kind = TokKind.QuotedId; t.Text = ReadQuoted(s, ref i, '"', "Unclosed quoted identifier"); }
                else if (c == '0' && i + 1 < n && (s[i + 1] == 'x' || s[i + 1] == 'X'))
                {
                    i += 2; while (i < n && Uri.IsHexDigit(s[i])) i++;
                    t.Kind = TokKind.Binary; t.Text = s.Substring(st + 2, i - st - 2);
                    if (t.Text.Length % 2 == 1) t.Text = "0" + t.Text;
                }
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    if (i < n && (s[i] == 'e' || s[i] == 'E') && i + 1 < n && (char.IsDigit(s[i + 1]) || ((s[i + 1] == '+' || s[i + 1] == '-') && i + 2 < n && char.IsDigit(s[i + 2]))))
                    { i += 2; while (i < n && char.IsDigit(s[i])) i++; }
                    t.Kind = TokKind.Number; t.Text = s.Substring(st, i - st);
                }
                else if (c == '@')
                {
                    i++; if (i < n && s[i] == '@') i++;
                    while (i < n && IsWordChar(s[i])) i++;
                    t.Kind = TokKind.Variable; t.Text = s.Substring(st, i - st);
                }
                else if (char.IsLetter(c) || c == '_' || c == '#')
                {
                    while (i < n && IsWordChar(s[i])) i++;
                    t.Kind = TokKind.Word; t.Text = s.Substring(st, i - st);
                }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    t.Kind = TokKind.Symbol;
                    if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "!<" || two == "!>" || two == "||") { t.Text = two; i += 2; }
                    else { t.Text = c.ToString(); i++; }
                    if (t.Text == "!<") t.Text = ">=";
                    if (t.Text == "!>") t.Text = "<=";
                }
                list.Add(t);
            }
            return list;
        }

        static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_' || c == '#' || c == '$';

        static string ReadQuoted(string s, ref int i, char close, string error)
        {
            var sb = new StringBuilder();
            i++;
            while (true)
            {
                if (i >= s.Length) throw new TdsError(105, error + " '" + sb + "'.");
                if (s[i] == close)
                {
                    if (i + 1 < s.Length && s[i + 1] == close) { sb.Append(close); i += 2; continue; }
                    i++; return sb.ToString();
                }
                sb.Append(s[i++]);
            }
        }

        public static string Render(IEnumerable<Tok> toks)
        {
            var sb = new StringBuilder();
            Tok prev = null;
            foreach (var t in toks)
            {
                if (prev != null && (t.Space || (t.Kind != TokKind.Symbol && prev.Kind != TokKind.Symbol))) sb.Append(' ');
                sb.Append(t.Sql());
                prev = t;
            }
            return sb.ToString();
        }

        /// <summary>Splits a script into batches on lines that are just GO.</summary>
        public static List<string> SplitOnGo(string script)
        {
            var batches = new List<string>();
            var cur = new StringBuilder();
            foreach (var line in script.Replace("\r\n", "\n").Split('\n'))
            {
                if (GoLine.IsMatch(line)) { batches.Add(cur.ToString()); cur.Clear(); }
                else cur.Append(line).Append('\n');
            }
            batches.Add(cur.ToString());
            return batches.Where(b => b.Trim().Length > 0).ToList();
        }

        // ---------------------------------------------------------------- statement parsing
        public static List<Stmt> Parse(List<Tok> t)
        {
            int p = 0;
            var list = new List<Stmt>();
            while (p < t.Count) { var s = ParseOne(t, ref p); if (s != null) list.Add(s); }
            return list;
        }

        static Stmt ParseOne(List<Tok> t, ref int p)
        {
            while (p < t.Count && t[p].IsSym(";")) p++;
            if (p >= t.Count) return null;
            var f = t[p];
            if (f.Is("BEGIN") && !(p + 1 < t.Count && t[p + 1].IsAny("TRAN", "TRANSACTION", "DISTRIBUTED")))
            {
                p++;
                var b = new Stmt { Block = new List<Stmt>() };
                while (true)
                {
                    while (p < t.Count && t[p].IsSym(";")) p++;
                    if (p >= t.Count || t[p].Is("END")) break;
                    var s = ParseOne(t, ref p);
                    if (s != null) b.Block.Add(s);
                }
                p++;
                return b;
            }
            if (f.Is("IF"))
            {
                p++;
                int start = p;
                p = StatementEnd(t, p, true);
                var s = new Stmt { IsIf = true, Toks = t.GetRange(start, p - start) };
                s.Then = ParseOne(t, ref p);
                while (p < t.Count && t[p].IsSym(";")) p++;
                if (p < t.Count && t[p].Is("ELSE")) { p++; s.Else = ParseOne(t, ref p); }
                return s;
            }
            if (f.Is("ELSE") || f.Is("END")) { p++; return null; }
            int s0 = p;
            p = StatementEnd(t, p, false);
            return new Stmt { Toks = t.GetRange(s0, p - s0) };
        }

        /// <summary>Index just past the statement starting at <paramref name="start"/> (or the IF condition).</summary>
        static int StatementEnd(List<Tok> t, int start, bool condition)
        {
            var first = t[start];
            if (!condition && (first.Is("CREATE") || first.Is("ALTER")))
            {
                int k = start + 1;
                if (k + 1 < t.Count && t[k].Is("OR") && t[k + 1].Is("ALTER")) k += 2;
                if (k < t.Count && t[k].IsAny("PROC", "PROCEDURE", "FUNCTION", "TRIGGER"))
                {
                    int depth = 0;
                    for (int i = k; i < t.Count; i++)
                        if (t[i].Is("AS") && depth == 0)
                        {
                            int j = i + 1;
                            if (j < t.Count && t[j].Is("BEGIN"))
                            {
                                int d = 0;
                                for (; j < t.Count; j++)
                                {
                                    if (t[j].Is("BEGIN") || t[j].Is("CASE")) d++;
                                    else if (t[j].Is("END") && --d == 0) return j + 1;
                                }
                            }
                            return t.Count;
                        }
                        else if (t[i].IsSym("(")) depth++;
                        else if (t[i].IsSym(")")) depth--;
                    return t.Count;
                }
                if (k < t.Count && t[k].Is("VIEW"))
                {
                    int i = k;
                    while (i < t.Count && !t[i].IsSym(";")) i++;
                    return i;
                }
            }
            int parens = 0, cases = 0;
            bool setSeen = false, valuesSeen = false, selectSeen = first.Is("SELECT");
            for (int i = start + (condition ? 0 : 1); i < t.Count; i++)
            {
                var k = t[i];
                if (k.IsSym("(")) { parens++; continue; }
                if (k.IsSym(")")) { parens--; continue; }
                if (parens > 0) continue;
                if (k.IsSym(";")) return i;
                if (k.Kind != TokKind.Word) continue;
                if (k.Is("CASE")) { cases++; continue; }
                if (k.Is("END")) { if (cases > 0) { cases--; continue; } return i; }
                if (k.Is("ELSE")) { if (cases > 0) continue; return i; }
                if (k.Is("VALUES")) valuesSeen = true;
                if (i == start) continue;
                var prev = t[i - 1];
                if (prev.IsSym(".") || !k.IsAny(StatementStarts)) continue;
                if (k.Is("SELECT"))
                {
                    if (prev.IsAny("UNION", "ALL", "EXCEPT", "INTERSECT") || first.Is("WITH")) continue;
                    if (first.Is("INSERT") && !valuesSeen && !selectSeen) { selectSeen = true; continue; }
                    return i;
                }
                if (k.Is("SET") && first.Is("UPDATE") && !setSeen) { setSeen = true; continue; }
                if (first.Is("ALTER") && (prev.Is("ON") || k.IsAny("DROP", "ALTER", "SET"))) continue;   // ON DELETE SET NULL, ALTER COLUMN...
                return i;
            }
            return t.Count;
        }

        // ---------------------------------------------------------------- query rewriting
        /// <summary>Rewrites one DML/query statement (T-SQL tokens) into SQLite tokens.</summary>
        public static List<Tok> Rewrite(List<Tok> src)
        {
            var o = new List<Tok>();
            for (int i = 0; i < src.Count; i++)
            {
                var t = src[i];
                Tok next = i + 1 < src.Count ? src[i + 1] : null;
                Tok prev = o.Count > 0 ? o[o.Count - 1] : null;
                // schema prefixes: dbo.X, db.dbo.X, db..X
                if (t.IsName && next != null && next.IsSym("."))
                {
                    if (t.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase))
                    {
                        if (o.Count >= 2 && o[o.Count - 1].IsSym(".") && o[o.Count - 2].IsName) o.RemoveRange(o.Count - 2, 2);
                        i++; continue;
                    }
                    if (i + 2 < src.Count && src[i + 2].IsSym(".")) { i += 2; continue; }
                }
                // table hints
                if (t.Is("WITH") && next != null && next.IsSym("(") && IsHintGroup(src, i + 1, out int hintEnd)) { i = hintEnd; continue; }
                if (t.IsSym("(") && prev != null && prev.IsName && IsHintGroup(src, i, out hintEnd)) { i = hintEnd; continue; }
                if (t.Is("OPTION") && next != null && next.IsSym("(")) { i = Close(src, i + 1); continue; }
                if (t.Kind == TokKind.Variable && t.Text.StartsWith("@@"))
                {
                    string v = t.Text.ToUpperInvariant();
                    var rep = v == "@@IDENTITY" ? "CAST(last_insert_rowid() AS numeric(38,0))" : v == "@@ROWCOUNT" ? "changes()"
                        : v == "@@TRANCOUNT" ? "standin_trancount()" : v == "@@VERSION" ? "'Microsoft SQL Server stand-in (SQLite)'"
                        : v == "@@SPID" ? "51" : v == "@@ERROR" || v == "@@FETCH_STATUS" ? "0" : "NULL";
                    Add(o, Tokenize(rep), t.Space); continue;
                }
                if (t.Kind == TokKind.Word && next != null && next.IsSym("("))
                {
                    string u = t.Text.ToUpperInvariant();
                    bool noArgs = i + 2 < src.Count && src[i + 2].IsSym(")");
                    string fn = u == "ISNULL" ? "IFNULL" : u == "LEN" || u == "DATALENGTH" ? "LENGTH" : u == "SUBSTRING" ? "SUBSTR" : u == "COUNT_BIG" ? "COUNT" : u == "NEWSEQUENTIALID" ? "newid" : null;
                    if (fn != null) { o.Add(new Tok { Kind = TokKind.Word, Text = fn, Space = t.Space }); continue; }
                    if (noArgs && (u == "GETDATE" || u == "SYSDATETIME" || u == "GETUTCDATE" || u == "SYSUTCDATETIME"))
                    {
                        Add(o, Tokenize("strftime(" + SqliteDateFmt + ",'now'" + (u.Contains("UTC") ? "" : ",'localtime'") + ")"), t.Space);
                        i += 2; continue;
                    }
                    if (noArgs && u == "SCOPE_IDENTITY") { Add(o, Tokenize("CAST(last_insert_rowid() AS numeric(38,0))"), t.Space); i += 2; continue; }
                    if ((u == "DATEADD" || u == "DATEDIFF") && i + 2 < src.Count && src[i + 2].IsName)
                    {
                        o.Add(t); o.Add(next); o.Add(new Tok { Kind = TokKind.String, Text = src[i + 2].Text.ToLowerInvariant(), Space = src[i + 2].Space });
                        i += 2; continue;
                    }
                }
                if (t.IsAny("CURRENT_TIMESTAMP")) { Add(o, Tokenize("strftime(" + SqliteDateFmt + ",'now','localtime')"), t.Space); continue; }
                if (t.IsSym("+") && ((prev != null && prev.Kind == TokKind.String) || (next != null && next.Kind == TokKind.String)))
                { o.Add(new Tok { Kind = TokKind.Symbol, Text = "||", Space = t.Space }); continue; }
                o.Add(t);
            }
            if (o.Count > 1 && o[0].Is("DELETE") && !o[1].Is("FROM") && o[1].IsName) o.Insert(1, Tok.W("FROM"));
            if (o.Count > 1 && o[0].Is("INSERT") && !o[1].Is("INTO") && o[1].IsName) o.Insert(1, Tok.W("INTO"));
            RewriteConvertCast(o);
            RewriteTop(o);
            return o;
        }

        static void Add(List<Tok> o, List<Tok> toks, bool space) { if (toks.Count > 0) toks[0].Space = space; o.AddRange(toks); }

        /// <summary>Index of the parenthesis closing the one at <paramref name="open"/>.</summary>
        public static int Close(List<Tok> t, int open)
        {
            int d = 0;
            for (int i = open; i < t.Count; i++)
            {
                if (t[i].IsSym("(")) d++;
                else if (t[i].IsSym(")") && --d == 0) return i;
            }
            return t.Count - 1;
        }

        static bool IsHintGroup(List<Tok> t, int open, out int end)
        {
            end = Close(t, open);
            bool any = false;
            for (int i = open + 1; i < end; i++)
            {
                if (t[i].IsSym(",")) continue;
                if (t[i].IsAny(Hints)) { any = true; continue; }
                if (t[i].Is("INDEX") && i + 1 < end && t[i + 1].IsSym("(")) { i = Close(t, i + 1); continue; }
                if (t[i].Is("INDEX") && i + 2 < end && t[i + 1].IsSym("=")) { i += 2; continue; }
                return false;
            }
            return any;
        }

        public static string NormalizeDate(string s)
        {
            var d = ParseDate(s);
            return d.HasValue ? d.Value.ToString(DateFormat, CultureInfo.InvariantCulture) : s;
        }

        static readonly string[] DateFormats = {
            "yyyy-MM-dd'T'HH:mm:ss.FFFFFFF", "yyyy-MM-dd HH:mm:ss.FFFFFFF", "yyyy-MM-dd'T'HH:mm", "yyyy-MM-dd HH:mm", "yyyy-MM-dd",
            "yyyy-MM-dd'T'HH:mm:ss.FFFFFFFK", "yyyy-MM-dd HH:mm:ss.FFFFFFFK", "yyyyMMdd", "yyyyMMdd HH:mm:ss" };

        public static DateTime? ParseDate(string s)
        {
            if (s == null) return null;
            s = s.Trim();
            if (DateTime.TryParseExact(s, DateFormats, CultureInfo.InvariantCulture, DateTimeStyles.None, out var d)) return d;
            if (DateTime.TryParse(s, CultureInfo.InvariantCulture, DateTimeStyles.None, out d)) return d;
            return null;
        }

        /// <summary>CONVERT(type, expr[, style]) -> CAST/strftime; CAST(x AS datetime) -> strftime; (max) sizes.</summary>
        static void RewriteConvertCast(List<Tok> o)
        {
            for (int i = 0; i < o.Count; i++)
            {
                bool isConvert = o[i].Is("CONVERT") || o[i].Is("TRY_CONVERT");
                bool isCast = o[i].Is("CAST") || o[i].Is("TRY_CAST");
                if (!(isConvert || isCast) || i + 1 >= o.Count || !o[i + 1].IsSym("(")) continue;
                int close = Close(o, i + 1);
                var args = SplitArgs(o, i + 1, close);
                List<Tok> type, expr; string style = null;
                if (isConvert)
                {
                    if (args.Count < 2) continue;
                    type = args[0]; expr = args[1];
                    if (args.Count > 2 && args[2].Count == 1) style = args[2][0].Text;
                }
                else
                {
                    var inner = o.GetRange(i + 2, close - i - 2);
                    int asAt = -1, d = 0;
                    for (int k = 0; k < inner.Count; k++)
                    {
                        if (inner[k].IsSym("(")) d++; else if (inner[k].IsSym(")")) d--;
                        else if (d == 0 && inner[k].Is("AS")) asAt = k;
                    }
                    if (asAt < 0) continue;
                    expr = inner.GetRange(0, asAt); type = inner.GetRange(asAt + 1, inner.Count - asAt - 1);
                }
                string tn = type.Count > 0 ? type[0].Text.ToLowerInvariant() : "";
                var rep = new List<Tok>();
                string fmt = style != null && Styles.TryGetValue(style, out var f) ? f : null;
                if (fmt != null && (tn.Contains("char") || tn == "text"))
                {
                    rep.AddRange(Tokenize("strftime('" + fmt + "',"));
                    rep.AddRange(expr); rep.Add(Tok.S(")"));
                    int len = type.Count >= 4 && type[1].IsSym("(") && type[2].Kind == TokKind.Number ? int.Parse(type[2].Text, CultureInfo.InvariantCulture) : 0;
                    if (len > 0) { rep.InsertRange(0, Tokenize("substr(")); rep.AddRange(Tokenize(",1," + len + ")")); }
                }
                else if (tn == "datetime" || tn == "smalldatetime" || tn == "datetime2" || tn == "date" || tn == "datetimeoffset")
                {
                    rep.AddRange(Tokenize("strftime(" + (tn == "date" ? "'%Y-%m-%dT00:00:00.000'" : SqliteDateFmt) + ","));
                    rep.AddRange(expr); rep.Add(Tok.S(")"));
                }
                else
                {
                    if (tn.Contains("binary") || tn == "image") type = new List<Tok> { Tok.W("BLOB") };
                    rep.Add(Tok.W("CAST")); rep.Add(Tok.S("(")); rep.AddRange(expr); rep.Add(Tok.W("AS"));
                    foreach (var k in type) rep.Add(k.Is("max") ? Tok.Num("2147483647") : k);
                    rep.Add(Tok.S(")"));
                }
                rep[0].Space = o[i].Space;
                o.RemoveRange(i, close - i + 1);
                o.InsertRange(i, rep);
            }
        }

        static readonly Dictionary<string, string> Styles = new Dictionary<string, string> {
            ["103"] = "%d/%m/%Y", ["3"] = "%d/%m/%y", ["104"] = "%d.%m.%Y", ["101"] = "%m/%d/%Y", ["112"] = "%Y%m%d", ["23"] = "%Y-%m-%d", ["20"] = "%Y-%m-%d %H:%M:%S",
            ["120"] = "%Y-%m-%d %H:%M:%S", ["21"] = "%Y-%m-%d %H:%M:%f", ["121"] = "%Y-%m-%d %H:%M:%f", ["8"] = "%H:%M:%S", ["108"] = "%H:%M:%S", ["126"] = "%Y-%m-%dT%H:%M:%f" };

        /// <summary>Arguments between the parenthesis at open and close, split on top-level commas.</summary>
        public static List<List<Tok>> SplitArgs(List<Tok> t, int open, int close)
        {
            var res = new List<List<Tok>>();
            var cur = new List<Tok>();
            int d = 0;
            for (int i = open + 1; i < close; i++)
            {
                if (t[i].IsSym("(")) d++; else if (t[i].IsSym(")")) d--;
                if (d == 0 && t[i].IsSym(",")) { res.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t[i]);
            }
            if (cur.Count > 0 || res.Count > 0) res.Add(cur);
            return res;
        }

        /// <summary>SELECT [DISTINCT] TOP n / TOP (n) ... -> ... LIMIT n at the end of that SELECT.</summary>
        static void RewriteTop(List<Tok> o)
        {
            for (int i = 1; i < o.Count; i++)
            {
                if (!o[i].Is("TOP")) continue;
                int sel = o[i - 1].Is("SELECT") ? i - 1 : (i >= 2 && o[i - 1].IsAny("DISTINCT", "ALL") && o[i - 2].Is("SELECT")) ? i - 2 : -1;
                if (sel < 0) continue;
                int j = i + 1;
                List<Tok> limit;
                if (j < o.Count && o[j].IsSym("(")) { int c = Close(o, j); limit = o.GetRange(j, c - j + 1); j = c + 1; }
                else if (j < o.Count) { limit = new List<Tok> { o[j] }; j++; }
                else break;
                bool percent = j < o.Count && o[j].Is("PERCENT");
                if (percent) j++;
                if (j + 1 < o.Count && o[j].Is("WITH") && o[j + 1].Is("TIES")) j += 2;
                o.RemoveRange(i, j - i);
                int d = 0, end = o.Count;
                for (int k = sel + 1; k < o.Count; k++)
                {
                    if (o[k].IsSym("(")) d++;
                    else if (o[k].IsSym(")")) { if (d == 0) { end = k; break; } d--; }
                    else if (d == 0 && o[k].IsSym(";")) { end = k; break; }
                }
                if (percent) continue;
                limit[0].Space = true;
                var ins = new List<Tok> { Tok.W("LIMIT") };
                ins.AddRange(limit);
                o.InsertRange(end, ins);
                i--;
            }
        }

        /// <summary>Items of the select list of the SELECT at index sel; end = index of the token after the list.</summary>
        public static List<List<Tok>> SelectItems(List<Tok> o, int sel, out int end)
        {
            var items = new List<List<Tok>>();
            var cur = new List<Tok>();
            int d = 0, i = sel + 1;
            while (i < o.Count && o[i].IsAny("DISTINCT", "ALL")) i++;
            for (; i < o.Count; i++)
            {
                var t = o[i];
                if (t.IsSym("(")) d++;
                else if (t.IsSym(")")) { if (d == 0) break; d--; }
                else if (d == 0 && (t.IsSym(";") || t.IsAny("FROM", "INTO", "WHERE", "UNION", "EXCEPT", "INTERSECT", "ORDER", "GROUP", "HAVING", "LIMIT"))) break;
                if (d == 0 && t.IsSym(",")) { items.Add(cur); cur = new List<Tok>(); continue; }
                cur.Add(t);
            }
            if (cur.Count > 0) items.Add(cur);
            end = i;
            return items;
        }

        /// <summary>Index of the outermost SELECT of a statement, or -1.</summary>
        public static int MainSelect(List<Tok> o)
        {
            int d = 0;
            for (int i = 0; i < o.Count; i++)
            {
                if (o[i].IsSym("(")) d++; else if (o[i].IsSym(")")) d--;
                else if (d == 0 && o[i].Is("SELECT")) return i;
            }
            return -1;
        }

        /// <summary>Reads [db.][schema.]name and returns the last part.</summary>
        public static string ObjectName(List<Tok> t, ref int p)
        {
            string name = null;
            while (p < t.Count)
            {
                if (t[p].IsName || t[p].Kind == TokKind.String) { name = t[p].Text; p++; }
                if (p < t.Count && t[p].IsSym(".")) { p++; continue; }
                break;
            }
            return name;
        }

        public static string Quote(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";
    }
}
