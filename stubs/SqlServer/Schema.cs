// Stand-in for SQL Server used by the tests and the example: catalog (procedures) and T-SQL DDL -> SQLite DDL.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

namespace SqlServer
{
    internal sealed class ProcParam { public string Name, Type; public List<Tok> Default; }

    internal sealed class Procedure
    {
        public string Name;
        public List<ProcParam> Params = new List<ProcParam>();
        public List<Stmt> Body;
    }

    /// <summary>What SQLite cannot keep by itself: stored procedures, shared by all connections.</summary>
    internal sealed class Catalog
    {
        public readonly ConcurrentDictionary<string, Procedure> Procs = new ConcurrentDictionary<string, Procedure>(StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>Translation of T-SQL DDL statements into SQLite statements.</summary>
    internal static class Ddl
    {
        static string Q(string n) => TSql.Quote(n);
        static readonly string[] TextTypes = { "char", "varchar", "nchar", "nvarchar", "text", "ntext", "sysname", "xml", "uniqueidentifier" };
        static readonly string[] DateTypes = { "datetime", "smalldatetime", "date", "datetime2", "datetimeoffset" };

        internal sealed class Fk { public string Name, Child, Parent, OnDelete; public List<string> ChildCols, ParentCols; }

        /// <summary>CREATE TABLE; returns the SQLite statements (table, triggers).</summary>
        public static List<string> CreateTable(List<Tok> t, bool ifNotExists)
        {
            int p = 2;
            string table = TSql.ObjectName(t, ref p);
            if (p >= t.Count || !t[p].IsSym("(")) throw new TdsError(102, "Incorrect syntax near '" + table + "': column list expected.");
            var items = TSql.SplitArgs(t, p, TSql.Close(t, p));
            var cols = new List<(string Name, string Type, string Decl, List<string> Parts, bool Pk, bool NotNull)>();
            var fks = new List<Fk>();
            foreach (var item in items)
            {
                if (item.Count == 0) continue;
                int k = 0; string cname = null;
                if (item[0].Is("CONSTRAINT")) { cname = item[1].Text; k = 2; }
                if (item[k].Is("FOREIGN")) { fks.Add(ParseFk(item, k, cname, table)); continue; }
                // column definition
                string col = item[0].Text;
                int i = 1;
                string type = item[i++].Text.ToLowerInvariant(), decl = type;
                if (i < item.Count && item[i].IsSym("("))
                {
                    int cl = TSql.Close(item, i);
                    decl += "(" + string.Join(",", TSql.SplitArgs(item, i, cl).Select(a => a.Count > 0 && a[0].Is("max") ? "2147483647" : TSql.Render(a))) + ")";
                    i = cl + 1;
                }
                var parts = new List<string>();
                bool pk = false, notNull = false;
                // Only NOT NULL and PRIMARY (KEY) are picked up here; any other column option,
                // such as DEFAULT, IDENTITY, UNIQUE or CHECK, is passed over and has no effect in
                // this stub, unlike SQL Server, which applies it.
                for (; i < item.Count; i++)
                {
                    var x = item[i];
                    if (x.Is("NOT") && i + 1 < item.Count && item[i + 1].Is("NULL")) { notNull = true; i++; }
                    else if (x.Is("PRIMARY")) { pk = true; i++; }
                }
                cols.Add((col, type, decl, parts, pk, notNull));
                if (TextTypes.Contains(type)) cols[cols.Count - 1].Parts.Insert(0, "COLLATE NOCASE");
            }
            var lines = new List<string>();
            var normalize = new List<string>();
            foreach (var cdef in cols)
            {
                lines.Add(string.Join(" ", new[] { Q(cdef.Name), cdef.Decl }.Concat(cdef.Parts).Concat(cdef.Pk ? new[] { "PRIMARY KEY" } : new string[0]).Concat(cdef.NotNull ? new[] { "NOT NULL" } : new string[0])));
                string n = Q(cdef.Name);
                if (DateTypes.Contains(cdef.Type))
                    normalize.Add($"{n} = CASE WHEN typeof({n}) = 'text' THEN COALESCE(strftime({(cdef.Type == "date" ? "'%Y-%m-%dT00:00:00.000'" : TSql.SqliteDateFmt)}, {n}), {n}) ELSE {n} END");
                else if (cdef.Type == "bit")
                    normalize.Add($"{n} = CASE WHEN {n} IS NULL THEN NULL WHEN typeof({n}) = 'text' AND lower({n}) = 'true' THEN 1 WHEN typeof({n}) = 'text' AND lower({n}) = 'false' THEN 0 WHEN {n} <> 0 THEN 1 ELSE 0 END");
                else if (cdef.Type == "uniqueidentifier")
                    normalize.Add($"{n} = CASE WHEN typeof({n}) = 'text' THEN upper(trim({n}, '{{}}')) ELSE {n} END");
            }
            var res = new List<string> { $"CREATE TABLE {(ifNotExists ? "IF NOT EXISTS " : "")}{Q(table)} (\n  {string.Join(",\n  ", lines)}\n)" };
            if (normalize.Count > 0)
            {
                string set = string.Join(", ", normalize);
                res.Add($"CREATE TRIGGER IF NOT EXISTS {Q(table + "__normalize_ins")} AFTER INSERT ON {Q(table)} BEGIN UPDATE {Q(table)} SET {set} WHERE rowid = NEW.rowid; END");
                res.Add($"CREATE TRIGGER IF NOT EXISTS {Q(table + "__normalize_upd")} AFTER UPDATE ON {Q(table)} BEGIN UPDATE {Q(table)} SET {set} WHERE rowid = NEW.rowid; END");
            }
            foreach (var fk in fks) res.AddRange(FkTriggers(fk));
            return res;
        }

        /// <summary>Column names of the first parenthesised list after index k (ASC/DESC dropped).</summary>
        static List<string> ColumnList(List<Tok> t, int k)
        {
            int open = k;
            while (open < t.Count && !t[open].IsSym("(")) open++;
            if (open >= t.Count) return new List<string>();
            return TSql.SplitArgs(t, open, TSql.Close(t, open)).Where(a => a.Count > 0).Select(a => a[0].Text).ToList();
        }

        static Fk ParseFk(List<Tok> t, int k, string name, string child)
        {
            var fk = new Fk { Name = name, Child = child, ChildCols = ColumnList(t, k), OnDelete = "NO ACTION" };
            int p = TSql.Close(t, k + 2) + 1;
            while (p < t.Count && !t[p].Is("REFERENCES")) p++;
            p++;
            fk.Parent = TSql.ObjectName(t, ref p);
            if (p < t.Count && t[p].IsSym("(")) { fk.ParentCols = ColumnList(t, p); p = TSql.Close(t, p) + 1; }
            // ON UPDATE actions are read and dropped, and any ON DELETE action other than CASCADE
            // is enforced as NO ACTION, unlike SQL Server, which also carries out ON UPDATE
            // CASCADE and SET NULL or SET DEFAULT.
            while (p + 1 < t.Count && t[p].Is("ON"))
            {
                bool del = t[p + 1].Is("DELETE");
                p += 2;
                string action = t[p].Text.ToUpperInvariant();
                p++;
                if (del) fk.OnDelete = action;
            }
            fk.Name ??= "FK_" + child + "_" + fk.Parent + "_" + string.Join("_", fk.ChildCols);
            return fk;
        }

        /// <summary>Foreign keys are enforced by triggers so that the error names the constraint like SQL Server does.</summary>
        static IEnumerable<string> FkTriggers(Fk fk)
        {
            // A REFERENCES clause without a parent column list yields no triggers, so the key goes
            // unchecked here, whereas SQL Server would use the parent's primary key.
            if (fk.ChildCols.Count == 0 || fk.ParentCols == null || fk.ParentCols.Count == 0) yield break;
            string Match(string prefixChild, string prefixParent) =>
                string.Join(" AND ", fk.ChildCols.Zip(fk.ParentCols, (cc, pc) => $"{prefixParent}{Q(pc)} = {prefixChild}{Q(cc)}"));
            string notNull = string.Join(" AND ", fk.ChildCols.Select(cc => $"NEW.{Q(cc)} IS NOT NULL"));
            // The message always names database SIV and schema dbo, whatever the connection uses;
            // SQL Server names the actual database and schema.
            string Msg(string verb) => $"The {verb} statement conflicted with the FOREIGN KEY constraint \"{fk.Name}\". The conflict occurred in database \"SIV\", table \"dbo.{fk.Parent}\", column '{fk.ParentCols[0]}'.".Replace("'", "''");
            yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__ins")} BEFORE INSERT ON {Q(fk.Child)} WHEN {notNull} AND NOT EXISTS (SELECT 1 FROM {Q(fk.Parent)} WHERE {Match("NEW.", "")}) " +
                         $"BEGIN SELECT RAISE(ABORT, '{Msg("INSERT")}'); END";
            // Only the child side is checked on update; changing a referenced key in the parent
            // table raises nothing in this stub, while SQL Server rejects it under NO ACTION.
            yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__upd")} BEFORE UPDATE OF {string.Join(", ", fk.ChildCols.Select(Q))} ON {Q(fk.Child)} WHEN {notNull} AND NOT EXISTS (SELECT 1 FROM {Q(fk.Parent)} WHERE {Match("NEW.", "")}) " +
                         $"BEGIN SELECT RAISE(ABORT, '{Msg("UPDATE")}'); END";
            string childMatch = string.Join(" AND ", fk.ChildCols.Zip(fk.ParentCols, (cc, pc) => $"{Q(cc)} = OLD.{Q(pc)}"));
            if (fk.OnDelete == "CASCADE")
                yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__del")} AFTER DELETE ON {Q(fk.Parent)} BEGIN DELETE FROM {Q(fk.Child)} WHERE {childMatch}; END";
            else
            {
                string msg = $"The DELETE statement conflicted with the REFERENCE constraint \"{fk.Name}\". The conflict occurred in database \"SIV\", table \"dbo.{fk.Child}\", column '{fk.ChildCols[0]}'.".Replace("'", "''");
                yield return $"CREATE TRIGGER IF NOT EXISTS {Q(fk.Name + "__del")} BEFORE DELETE ON {Q(fk.Parent)} WHEN EXISTS (SELECT 1 FROM {Q(fk.Child)} WHERE {childMatch}) BEGIN SELECT RAISE(ABORT, '{msg}'); END";
            }
        }

        /// <summary>CREATE PROCEDURE name @p type [= default], ... AS body.</summary>
        public static Procedure ParseProcedure(List<Tok> t)
        {
            int p = 2;   // after CREATE PROC / PROCEDURE
            var proc = new Procedure { Name = TSql.ObjectName(t, ref p) };
            while (p < t.Count && t[p].Kind == TokKind.Variable)
            {
                var pp = new ProcParam { Name = t[p++].Text };
                int ts = p; p++;
                if (p < t.Count && t[p].IsSym("(")) p = TSql.Close(t, p) + 1;
                pp.Type = TSql.Render(t.GetRange(ts, p - ts));
                while (p < t.Count && !t[p].IsSym(",") && !t[p].Is("AS"))
                {
                    if (t[p].IsSym("="))
                    {
                        pp.Default = new List<Tok>();
                        p++;
                        while (p < t.Count && !t[p].IsSym(",") && !t[p].Is("AS")) pp.Default.Add(t[p++]);
                        continue;
                    }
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
