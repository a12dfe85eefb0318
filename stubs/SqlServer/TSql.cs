// Stand-in for SQL Server used by the tests and the example: T-SQL tokenizer, statement splitter and T-SQL -> SQLite rewriting.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace SqlServer
{
    internal enum TokKind { Word, QuotedId, String, Number, Variable, Symbol }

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

        public string Sql()
        {
            switch (Kind)
            {
                case TokKind.QuotedId: return "\"" + Text.Replace("\"", "\"\"") + "\"";
                case TokKind.String: return "'" + Text.Replace("'", "''") + "'";
                default: return Text;
            }
        }
        public override string ToString() => Sql();
    }

    /// <summary>One parsed statement.</summary>
    internal sealed class Stmt
    {
        public List<Tok> Toks;
    }

    internal static class TSql
    {
        /// <summary>
        /// Dates are kept to whole milliseconds, whereas SQL Server's datetime rounds to steps of
        /// .000, .003 or .007 seconds and datetime2 keeps up to seven fraction digits.
        /// </summary>
        public const string DateFormat = "yyyy-MM-dd'T'HH:mm:ss.fff";
        public const string SqliteDateFmt = "'%Y-%m-%dT%H:%M:%f'";
        public static readonly Regex DateLiteral = new Regex(@"^\d{4}-\d{2}-\d{2}([ T]\d{2}:\d{2}(:\d{2}(\.\d{1,7})?)?)?$", RegexOptions.Compiled);
        /// <summary>
        /// A line reading GO followed by a count is not taken as a separator here, unlike sqlcmd,
        /// which runs the batch that many times.
        /// </summary>
        static readonly Regex GoLine = new Regex(@"^\s*GO\s*;?\s*(--.*)?$", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        /// <summary>
        /// Only a WITH group made up entirely of NOLOCK is removed; any other table hint stays in
        /// the SQL given to SQLite, whereas SQL Server accepts such hints.
        /// </summary>
        static readonly string[] Hints = { "NOLOCK" };
        static readonly string[] StatementStarts = { "SELECT", "INSERT", "UPDATE", "DELETE", "BEGIN", "CREATE", "COMMIT", "ROLLBACK" };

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
                    int close = s.IndexOf("*/", i + 2, StringComparison.Ordinal);
                    i = close < 0 ? n : close + 2;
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
                else if (char.IsDigit(c) || (c == '.' && i + 1 < n && char.IsDigit(s[i + 1])))
                {
                    while (i < n && (char.IsDigit(s[i]) || s[i] == '.')) i++;
                    // Only digits and dots form a number, so exponent forms such as 1e5 and binary
                    // literals such as 0x1F split into a number and a word, unlike SQL Server,
                    // which reads each as one literal.
                    t.Kind = TokKind.Number; t.Text = s.Substring(st, i - st);
                }
                else if (c == '@')
                {
                    i++; if (i < n && s[i] == '@') i++;
                    while (i < n && IsWordChar(s[i])) i++;
                    t.Kind = TokKind.Variable; t.Text = s.Substring(st, i - st);
                }
                else if (char.IsLetter(c) || c == '_')
                {
                    while (i < n && IsWordChar(s[i])) i++;
                    t.Kind = TokKind.Word; t.Text = s.Substring(st, i - st);
                }
                else
                {
                    string two = i + 1 < n ? s.Substring(i, 2) : "";
                    t.Kind = TokKind.Symbol;
                    if (two == "<>" || two == "!=" || two == "<=" || two == ">=" || two == "||") { t.Text = two; i += 2; }
                    else { t.Text = c.ToString(); i++; }
                }
                list.Add(t);
            }
            return list;
        }

        static bool IsWordChar(char c) => char.IsLetterOrDigit(c) || c == '_';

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
            int s0 = p;
            p = StatementEnd(t, p);
            return new Stmt { Toks = t.GetRange(s0, p - s0) };
        }

        /// <summary>Index just past the statement starting at <paramref name="start"/>.</summary>
        static int StatementEnd(List<Tok> t, int start)
        {
            var first = t[start];
            if (first.Is("CREATE"))
            {
                int k = start + 1;
                if (k < t.Count && t[k].IsAny("PROC", "PROCEDURE")) return t.Count;   // the body runs to the end of the batch
                if (k < t.Count && t[k].Is("VIEW"))
                {
                    int i = k;
                    while (i < t.Count && !t[i].IsSym(";")) i++;
                    return i;
                }
            }
            int parens = 0;
            for (int i = start + 1; i < t.Count; i++)
            {
                var k = t[i];
                if (k.IsSym("(")) { parens++; continue; }
                if (k.IsSym(")")) { parens--; continue; }
                if (parens > 0) continue;
                if (k.IsSym(";")) return i;
                if (k.Kind != TokKind.Word) continue;
                if (t[i - 1].IsSym(".") || !k.IsAny(StatementStarts)) continue;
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
                // schema prefix: dbo.X
                if (t.IsName && next != null && next.IsSym(".") && t.Text.Equals("dbo", StringComparison.OrdinalIgnoreCase)) { i++; continue; }
                // table hints
                if (t.Is("WITH") && next != null && next.IsSym("(") && IsHintGroup(src, i + 1, out int hintEnd)) { i = hintEnd; continue; }
                o.Add(t);
            }
            RewriteTop(o);
            return o;
        }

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

        /// <summary>SELECT TOP n ... -> ... LIMIT n at the end of that SELECT.</summary>
        static void RewriteTop(List<Tok> o)
        {
            for (int i = 1; i < o.Count; i++)
            {
                if (!o[i].Is("TOP")) continue;
                int sel = o[i - 1].Is("SELECT") ? i - 1 : -1;
                if (sel < 0) continue;
                int j = i + 1;
                List<Tok> limit;
                // Only the single token after TOP becomes the LIMIT, so just the plain TOP n form
                // carries over; SQL Server also accepts TOP (expression), TOP n PERCENT and WITH
                // TIES.
                if (j < o.Count) { limit = new List<Tok> { o[j] }; j++; }
                else break;
                o.RemoveRange(i, j - i);
                int d = 0, end = o.Count;
                for (int k = sel + 1; k < o.Count; k++)
                {
                    if (o[k].IsSym("(")) d++;
                    else if (o[k].IsSym(")")) { if (d == 0) { end = k; break; } d--; }
                    else if (d == 0 && o[k].IsSym(";")) { end = k; break; }
                }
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
