// Stand-in for SQL Server used by the tests and the example: catalog (procedures, declared types) and T-SQL DDL -> SQLite DDL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;

namespace SqlServer
{
    internal sealed class ProcParam { public string Name, Type; public List<Tok> Default; public bool Output; }

    internal sealed class Procedure
    {
        public string Name, Source;
        public List<ProcParam> Params = new List<ProcParam>();
        public List<Stmt> Body;
    }

    /// <summary>What SQLite cannot keep by itself: stored procedures, declared types of identity columns, key names.
    /// Shared by all connections and mirrored in the table __standin_meta of the database file.</summary>
    internal sealed class Catalog
    {
        public readonly ConcurrentDictionary<string, Procedure> Procs = new ConcurrentDictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
        public readonly ConcurrentDictionary<string, string> Meta = new ConcurrentDictionary<string, string>(StringComparer.OrdinalIgnoreCase);

        public void Load(SqliteConnection c)
        {
            Exec(c, "CREATE TABLE IF NOT EXISTS __standin_meta (kind TEXT NOT NULL, name TEXT NOT NULL COLLATE NOCASE, value TEXT, PRIMARY KEY (kind, name))");
            using var cmd = c.CreateCommand();
            cmd.CommandText = "SELECT kind, name, value FROM __standin_meta";
            using var r = cmd.ExecuteReader();
            while (r.Read())
            {
                if (r.GetString(0) == "proc") Procs[r.GetString(1)] = Ddl.ParseProcedure(TSql.Tokenize(r.GetString(2)));
                else Meta[r.GetString(0) + ":" + r.GetString(1)] = r.GetString(2);
            }
        }

        public void Set(SqliteConnection c, string kind, string name, string value)
        {
            if (kind != "proc") Meta[kind + ":" + name] = value;
            using var cmd = c.CreateCommand();
            cmd.CommandText = value == null ? "DELETE FROM __standin_meta WHERE kind = $k AND name = $n" : "INSERT OR REPLACE INTO __standin_meta VALUES ($k, $n, $v)";
            cmd.Parameters.AddWithValue("$k", kind); cmd.Parameters.AddWithValue("$n", name); cmd.Parameters.AddWithValue("$v", (object)value ?? DBNull.Value);
            cmd.ExecuteNonQuery();
        }

        public string Get(string kind, string name) => Meta.TryGetValue(kind + ":" + name, out var v) ? v : null;

        static void Exec(SqliteConnection c, string sql) { using var cmd = c.CreateCommand(); cmd.CommandText = sql; cmd.ExecuteNonQuery(); }
    }

    /// <summary>Translation of T-SQL DDL statements into SQLite statements.</summary>
    internal static class Ddl
    {
        static string Q(string n) => TSql.Quote(n);
        static readonly string[] TextTypes = { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "xml", "uniqueidentifier" };
        static readonly string[] DateTypes = { "datetime", "smalldatetime", "date", "datetime2", "datetimeoffset" };

        internal sealed class Fk { public string Name, Child, Parent, OnDelete; public List<string> ChildCols, ParentCols; }

        /// <summary>CREATE TABLE; returns the SQLite statements (table, indexes, triggers).</summary>
        public static List<string> CreateTable(List<Tok> t, bool ifNotExists, Catalog cat, SqliteConnection c, Func<string, string, string> parentPk)
        {
            int p = 2;
            string table = TSql.ObjectName(t, ref p);
            if (p >= t.Count || !t[p].IsSym("(")) throw new TdsError(102, "Incorrect syntax near '" + table + "': column list expected.");
            var items = TSql.SplitArgs(t, p, TSql.Close(t, p));
            var cols = new List<(string Name, string Type, string Decl, List<string> Parts, bool Identity, bool Pk, bool NotNull)>();
            var tail = new List<string>(); var post = new List<string>(); var fks = new List<Fk>();
            string pkName = null; List<string> pkCols = null;
            foreach (var item in items)
            {
                if (item.Count == 0) continue;
                int k = 0; string cname = null;
                if (item[0].Is("CONSTRAINT")) { cname = item[1].Text; k = 2; }
                if (item[k].Is("PRIMARY")) { pkName = cname; pkCols = ColumnList(item, k); continue; }
                if (item[k].Is("UNIQUE")) { post.Add(UniqueIndex(cname, table, ColumnList(item, k))); continue; }
                if (item[k].Is("FOREIGN")) { fks.Add(ParseFk(item, k, cname, table, null)); continue; }
                if (item[k].Is("CHECK")) { tail.Add($"CONSTRAINT {Q(cname ?? "CK_" + table + "_" + tail.Count)} CHECK {TSql.Render(TSql.Rewrite(item.GetRange(k + 1, item.Count - k - 1)))}"); continue; }
                if (item[k].Is("INDEX"))
                {
                    bool uq = item.Any(x => x.Is("UNIQUE"));
                    post.Add($"CREATE {(uq ? "UNIQUE " : "")}INDEX IF NOT EXISTS {Q(item[k + 1].Text)} ON {Q(table)} ({string.Join(", ", ColumnList(item, k).Select(Q))})");
                    continue;
                }
                // column definition
                string col = item[0].Text;
                if (item.Count > 1 && item[1].Is("AS"))
                {
                    var expr = item.Skip(2).TakeWhile(x => !x.Is("PERSISTED")).ToList();
                    cols.Add((col, null, null, new List<string> { $"{Q(col)} AS ({TSql.Render(TSql.Rewrite(expr))})" }, false, false, false));
                    continue;
                }
                int i = 1;
                string type = item[i++].Text.ToLowerInvariant(), decl = type;
                if (i < item.Count && item[i].IsSym("("))
                {
                    int cl = TSql.Close(item, i);
                    decl += "(" + string.Join(",", TSql.SplitArgs(item, i, cl).Select(a => a.Count > 0 && a[0].Is("max") ? "2147483647" : TSql.Render(a))) + ")";
                    i = cl + 1;
                }
                var parts = new List<string>();
                bool identity = false, pk = false, notNull = false, caseSensitive = false;
                string constraintName = null;
                for (; i < item.Count; i++)
                {
                    var x = item[i];
                    if (x.Is("NOT") && i + 1 < item.Count && item[i + 1].Is("NULL")) { notNull = true; i++; }
                    else if (x.Is("IDENTITY")) { identity = true; if (i + 1 < item.Count && item[i + 1].IsSym("(")) i = TSql.Close(item, i + 1); }
                    else if (x.Is("PRIMARY")) { pk = true; pkName ??= constraintName; i++; }
                    else if (x.Is("UNIQUE")) post.Add(UniqueIndex(constraintName, table, new List<string> { col }));
                    else if (x.Is("CONSTRAINT")) { constraintName = item[++i].Text; continue; }
                    else if (x.Is("COLLATE")) caseSensitive = item[++i].Text.IndexOf("_CS", StringComparison.OrdinalIgnoreCase) >= 0;
                    else if (x.Is("DEFAULT"))
                    {
                        var e = DefaultExpr(item, ref i);
                        parts.Add("DEFAULT (" + TSql.Render(TSql.Rewrite(e)) + ")");
                    }
                    else if (x.Is("CHECK"))
                    {
                        int cl = TSql.Close(item, i + 1);
                        parts.Add($"CONSTRAINT {Q(constraintName ?? "CK_" + table + "_" + col)} CHECK {TSql.Render(TSql.Rewrite(item.GetRange(i + 1, cl - i)))}");
                        i = cl;
                    }
                    else if (x.Is("REFERENCES") || x.Is("FOREIGN"))
                    {
                        var fk = ParseFk(item, x.Is("FOREIGN") ? i + 2 : i, constraintName, table, new List<string> { col }, out int endAt);
                        fks.Add(fk); i = endAt - 1;
                    }
                    constraintName = null;
                }
                cols.Add((col, type, decl, parts, identity, pk, notNull && !(identity && !pk) ? true : false));
                if (caseSensitive) cols[cols.Count - 1].Parts.Insert(0, "COLLATE BINARY");
                else if (TextTypes.Contains(type)) cols[cols.Count - 1].Parts.Insert(0, "COLLATE NOCASE");
            }
            if (pkCols != null && pkCols.Count == 1)
            {
                int ix = cols.FindIndex(x => x.Name.Equals(pkCols[0], StringComparison.OrdinalIgnoreCase));
                if (ix >= 0 && cols[ix].Identity) { var cc = cols[ix]; cc.Pk = true; cols[ix] = cc; pkCols = null; }
            }
            var lines = new List<string>();
            var normalize = new List<string>();
            foreach (var cdef in cols)
            {
                if (cdef.Type == null) { lines.Add(cdef.Parts[0]); continue; }
                if (cdef.Identity && cdef.Pk)
                {
                    lines.Add($"{Q(cdef.Name)} INTEGER PRIMARY KEY AUTOINCREMENT");
                    cat.Set(c, "type", table + "." + cdef.Name, cdef.Decl);
                    continue;
                }
                lines.Add(string.Join(" ", new[] { Q(cdef.Name), cdef.Decl }.Concat(cdef.Parts).Concat(cdef.Pk ? new[] { "PRIMARY KEY" } : new string[0]).Concat(cdef.NotNull ? new[] { "NOT NULL" } : new string[0])));
                if (cdef.Identity)
                    post.Add($"CREATE TRIGGER IF NOT EXISTS {Q(table + "__identity_" + cdef.Name)} AFTER INSERT ON {Q(table)} WHEN NEW.{Q(cdef.Name)} IS NULL BEGIN " +
                             $"UPDATE {Q(table)} SET {Q(cdef.Name)} = (SELECT IFNULL(MAX({Q(cdef.Name)}), 0) + 1 FROM {Q(table)}) WHERE rowid = NEW.rowid; END");
                string n = Q(cdef.Name);
                if (DateTypes.Contains(cdef.Type))
                    normalize.Add($"{n} = CASE WHEN typeof({n}) = 'text' THEN COALESCE(strftime({(cdef.Type == "date" ? "'%Y-%m-%dT00:00:00.000'" : TSql.SqliteDateFmt)}, {n}), {n}) ELSE {n} END");
                else if (cdef.Type == "bit")
                    normalize.Add($"{n} = CASE WHEN {n} IS NULL THEN NULL WHEN typeof({n}) = 'text' AND lower({n}) = 'true' THEN 1 WHEN typeof({n}) = 'text' AND lower({n}) = 'false' THEN 0 WHEN {n} <> 0 THEN 1 ELSE 0 END");
                else if (cdef.Type == "uniqueidentifier")
                    normalize.Add($"{n} = CASE WHEN typeof({n}) = 'text' THEN upper(trim({n}, '{{}}')) ELSE {n} END");
            }
            if (pkCols != null) lines.Add($"CONSTRAINT {Q(pkName ?? "PK_" + table)} PRIMARY KEY ({string.Join(", ", pkCols.Select(Q))})");
            if (pkName != null) cat.Set(c, "pk", table, pkName);
            lines.AddRange(tail);
            var res = new List<string> { $"CREATE TABLE {(ifNotExists ? "IF NOT EXISTS " : "")}{Q(table)} (\n  {string.Join(",\n  ", lines)}\n)" };
            res.AddRange(post);
            if (normalize.Count > 0)
            {
                string set = string.Join(", ", normalize);
                res.Add($"CREATE TRIGGER IF NOT EXISTS {Q(table + "__normalize_ins")} AFTER INSERT ON {Q(table)} BEGIN UPDATE {Q(table)} SET {set} WHERE rowid = NEW.rowid; END");
                res.Add($"CREATE TRIGGER IF NOT EXISTS {Q(table + "__normalize_upd")} AFTER UPDATE ON {Q(table)} BEGIN UPDATE {Q(table)} SET {set} WHERE rowid = NEW.rowid; END");
            }
            foreach (var fk in fks) res.AddRange(FkTriggers(fk, parentPk));
            return res;
        }

        static List<Tok> DefaultExpr(List<Tok> item, ref int i)
        {
            var e = new List<Tok>();
            if (item[i + 1].IsSym("(")) { int cl = TSql.Close(item, i + 1); e = item.GetRange(i + 2, cl - i - 2); i = cl; }
            else
            {
                i++;
                if (item[i].IsSym("-") || item[i].IsSym("+")) e.Add(item[i++]);
                e.Add(item[i]);
                if (i + 1 < item.Count && item[i + 1].IsSym("(")) { int cl = TSql.Close(item, i + 1); e.AddRange(item.GetRange(i + 1, cl - i)); i = cl; }
            }
            while (e.Count >= 2 && e[0].IsSym("(") && TSql.Close(e, 0) == e.Count - 1) e = e.GetRange(1, e.Count - 2);
            return e;
        }

        static string UniqueIndex(string name, string table, List<string> cols) =>
            $"CREATE UNIQUE INDEX IF NOT EXISTS {Q(name ?? "UQ_" + table + "_" + string.Join("_", cols))} ON {Q(table)} ({string.Join(", ", cols.Select(Q))})";

        /// <summary>Column names of the first parenthesised list after index k (ASC/DESC dropped).</summary>
        static List<string> ColumnList(List<Tok> t, int k)
        {
            int open = k;
            while (open < t.Count && !t[open].IsSym("(")) open++;
            if (open >= t.Count) return new List<string>();
            return TSql.SplitArgs(t, open, TSql.Close(t, open)).Where(a => a.Count > 0).Select(a => a[0].Text).ToList();
        }

        static Fk ParseFk(List<Tok> t, int k, string name, string child, List<string> childCols) => ParseFk(t, k, name, child, childCols, out _);

        static Fk ParseFk(List<Tok> t, int k, string name, string child, List<string> childCols, out int end)
        {
            var fk = new Fk { Name = name, Child = child, ChildCols = childCols, OnDelete = "NO ACTION" };
            int p = k;
            if (t[p].Is("FOREIGN")) { fk.ChildCols = ColumnList(t, p); p = TSql.Close(t, p + 2) + 1; }
            while (p < t.Count && !t[p].Is("REFERENCES")) p++;
            p++;
            fk.Parent = TSql.ObjectName(t, ref p);
            if (p < t.Count && t[p].IsSym("(")) { fk.ParentCols = ColumnList(t, p); p = TSql.Close(t, p) + 1; }
            while (p + 1 < t.Count && t[p].Is("ON"))
            {
                bool del = t[p + 1].Is("DELETE");
                p += 2;
                string action = t[p].Text.ToUpperInvariant();
                if (action == "SET" || action == "NO") { action += " " + t[p + 1].Text.ToUpperInvariant(); p++; }
                p++;
                if (del) fk.OnDelete = action;
            }
            while (p < t.Count && t[p].IsAny("NOT", "FOR", "REPLICATION")) p++;
            fk.Name ??= "FK_" + child + "_" + fk.Parent + "_" + string.Join("_", fk.ChildCols ?? new List<string>());
            end = p;
            return fk;
        }

        /// <summary>Foreign keys are enforced by triggers so that the error names the constraint like SQL Server does.</summary>
        static IEnumerable<string> FkTriggers(Fk fk, Func<string, string, string> parentPk)
        {
            if (fk.ChildCols == null || fk.ChildCols.Count == 0) yield break;
            if (fk.ParentCols == null || fk.ParentCols.Count == 0)
            {
                var pk = parentPk(fk.Parent, fk.Child);
                if (pk == null) yield break;
                fk.ParentCols = new List<string> { pk };
            }
            string Match(string prefixChild, string prefixParent) =>
                string.Join(" AND ", fk.ChildCols.Zip(fk.ParentCols, (cc, pc) => $"{prefixParent}{Q(pc)} = {prefixChild}{Q(cc)}"));
            string notNull = string.Join(" AND ", fk.ChildCols.Select(cc => $"NEW.{Q(cc)} IS NOT NULL"));
            string Msg(string verb) => $"The {verb} statement conflicted with the FOREIGN KEY constraint \"{fk.Name}\". The conflict occurred in database \"SIV\", table \"dbo.{fk.Parent}\", column '{fk.ParentCols[0]}'.".Replace("'", "''");
            yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__ins")} BEFORE INSERT ON {Q(fk.Child)} WHEN {notNull} AND NOT EXISTS (SELECT 1 FROM {Q(fk.Parent)} WHERE {Match("NEW.", "")}) " +
                         $"BEGIN SELECT RAISE(ABORT, '{Msg("INSERT")}'); END";
            yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__upd")} BEFORE UPDATE OF {string.Join(", ", fk.ChildCols.Select(Q))} ON {Q(fk.Child)} WHEN {notNull} AND NOT EXISTS (SELECT 1 FROM {Q(fk.Parent)} WHERE {Match("NEW.", "")}) " +
                         $"BEGIN SELECT RAISE(ABORT, '{Msg("UPDATE")}'); END";
            string childMatch = string.Join(" AND ", fk.ChildCols.Zip(fk.ParentCols, (cc, pc) => $"{Q(cc)} = OLD.{Q(pc)}"));
            if (fk.OnDelete == "CASCADE")
                yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__del")} AFTER DELETE ON {Q(fk.Parent)} BEGIN DELETE FROM {Q(fk.Child)} WHERE {childMatch}; END";
            else if (fk.OnDelete == "SET NULL")
                yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__del")} AFTER DELETE ON {Q(fk.Parent)} BEGIN UPDATE {Q(fk.Child)} SET {string.Join(", ", fk.ChildCols.Select(cc => Q(cc) + " = NULL"))} WHERE {childMatch}; END";
            else
            {
                string msg = $"The DELETE statement conflicted with the REFERENCE constraint \"{fk.Name}\". The conflict occurred in database \"SIV\", table \"dbo.{fk.Child}\", column '{fk.ChildCols[0]}'.".Replace("'", "''");
                yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__del")} BEFORE DELETE ON {Q(fk.Parent)} WHEN EXISTS (SELECT 1 FROM {Q(fk.Child)} WHERE {childMatch}) BEGIN SELECT RAISE(ABORT, '{msg}'); END";
            }
        }

        /// <summary>ALTER TABLE: ADD CONSTRAINT (FOREIGN KEY, UNIQUE, DEFAULT ... FOR col), DROP COLUMN; other forms are ignored.</summary>
        public static List<string> AlterTable(List<Tok> t, Catalog cat, SqliteConnection c, Func<string, string, string> parentPk, Action<string, string, string> setDefault)
        {
            int p = 2;
            string table = TSql.ObjectName(t, ref p);
            var res = new List<string>();
            while (p < t.Count && t[p].IsAny("WITH", "CHECK", "NOCHECK")) p++;
            if (p >= t.Count) return res;
            if (t[p].Is("DROP") && p + 1 < t.Count && t[p + 1].Is("COLUMN"))
            {
                p += 2;
                foreach (var a in TSql.SplitArgs(t, p - 1, t.Count)) if (a.Count > 0) res.Add($"ALTER TABLE {Q(table)} DROP COLUMN {Q(a[0].Text)}");
                return res;
            }
            if (!t[p].Is("ADD")) return res;
            var items = TSql.SplitArgs(t, p, t.Count);
            foreach (var item in items)
            {
                if (item.Count == 0) continue;
                int k = 0; string cname = null;
                if (item[0].Is("CONSTRAINT")) { cname = item[1].Text; k = 2; }
                if (item[k].Is("FOREIGN")) res.AddRange(FkTriggers(ParseFk(item, k, cname, table, null), parentPk));
                else if (item[k].Is("UNIQUE")) res.Add(UniqueIndex(cname, table, ColumnList(item, k)));
                else if (item[k].Is("PRIMARY")) { if (cname != null) cat.Set(c, "pk", table, cname); }
                else if (item[k].Is("DEFAULT"))
                {
                    int i = k;
                    var e = DefaultExpr(item, ref i);
                    int forAt = item.FindIndex(x => x.Is("FOR"));
                    if (forAt > 0) setDefault(table, item[forAt + 1].Text, TSql.Render(TSql.Rewrite(e)));
                }
            }
            return res;
        }

        /// <summary>CREATE/ALTER PROCEDURE name [(] @p type [= default] [OUTPUT], ... [)] AS body.</summary>
        public static Procedure ParseProcedure(List<Tok> t)
        {
            int p = 1;
            if (t[p].Is("OR")) p += 2;
            p++; // PROC / PROCEDURE
            var proc = new Procedure { Name = TSql.ObjectName(t, ref p), Source = TSql.Render(t) };
            if (p < t.Count && t[p].IsSym(";")) p += 2;
            bool paren = p < t.Count && t[p].IsSym("(");
            if (paren) p++;
            while (p < t.Count && t[p].Kind == TokKind.Variable)
            {
                var pp = new ProcParam { Name = t[p++].Text };
                if (t[p].Is("AS")) p++;
                int ts = p; p++;
                if (p < t.Count && t[p].IsSym("(")) p = TSql.Close(t, p) + 1;
                pp.Type = TSql.Render(t.GetRange(ts, p - ts));
                while (p < t.Count && !t[p].IsSym(",") && !t[p].IsSym(")") && !t[p].Is("AS"))
                {
                    if (t[p].IsSym("="))
                    {
                        pp.Default = new List<Tok>();
                        p++;
                        while (p < t.Count && !t[p].IsSym(",") && !t[p].IsSym(")") && !t[p].IsAny("AS", "OUT", "OUTPUT", "READONLY")) pp.Default.Add(t[p++]);
                        continue;
                    }
                    if (t[p].IsAny("OUT", "OUTPUT")) pp.Output = true;
                    p++;
                }
                proc.Params.Add(pp);
                if (p < t.Count && t[p].IsSym(",")) p++;
            }
            while (p < t.Count && !t[p].Is("AS")) p++;
            proc.Body = TSql.Parse(t.GetRange(p + 1, Math.Max(0, t.Count - p - 1)));
            return proc;
        }
    }
}
