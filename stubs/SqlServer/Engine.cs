// Stand-in for SQL Server used by the tests and the example: runs T-SQL batches and procedures on one SQLite connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Microsoft.Data.Sqlite;
using SQLitePCL;

namespace SqlServer
{
    internal sealed class ResultSet { public string[] Names; public ColType[] Types; public List<object[]> Rows; }

    /// <summary>Receives what a batch produces.</summary>
    internal interface ISink
    {
        void Rows(ResultSet rs);
        void Done(ushort curCmd, long count, bool hasCount);
        void Info(string message);
        void Transaction(int envType);   // 8 begin, 9 commit, 10 rollback
    }

    internal sealed class NullSink : ISink
    {
        public static readonly NullSink Instance = new NullSink();
        public void Rows(ResultSet rs) { }
        public void Done(ushort curCmd, long count, bool hasCount) { }
        public void Info(string message) { }
        public void Transaction(int envType) { }
    }

    internal sealed class Scope { public readonly Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); }

    internal sealed class ReturnSignal : Exception { public int Status; }

    internal sealed class Engine : IDisposable
    {
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
        readonly Catalog cat;
        public readonly SqliteConnection Conn;
        readonly sqlite3 db;
        public bool NoCount, ScriptMode;
        int tranCount;
        readonly HashSet<string> savepoints = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

        public Engine(Catalog catalog, string file)
        {
            cat = catalog;
            Conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
            Conn.Open();
            db = Conn.Handle;
            Raw("PRAGMA busy_timeout = 10000");
            Raw("PRAGMA foreign_keys = OFF");   // foreign keys are enforced by triggers (see Ddl.FkTriggers)
            Raw("PRAGMA synchronous = NORMAL");
            Conn.CreateFunction("newid", () => Guid.NewGuid().ToString("D").ToUpperInvariant(), false);
            Conn.CreateFunction("standin_trancount", () => (long)(raw.sqlite3_get_autocommit(db) == 0 ? Math.Max(1, tranCount) : 0), false);
            Conn.CreateFunction("object_id", (object n) => ObjectId(n as string), false);
            Conn.CreateFunction("object_id", (object n, object type) => ObjectId(n as string), false);
            Conn.CreateFunction("year", (object d) => d is string s && TSql.ParseDate(s) is DateTime v ? v.Year : (long?)null, true);
            Conn.CreateFunction("month", (object d) => d is string s && TSql.ParseDate(s) is DateTime v ? v.Month : (long?)null, true);
            Conn.CreateFunction("day", (object d) => d is string s && TSql.ParseDate(s) is DateTime v ? v.Day : (long?)null, true);
            Conn.CreateFunction("dateadd", (object part, object n, object d) => n == null ? null : DateAdd(part as string, Convert.ToDouble(n, CultureInfo.InvariantCulture), d), true);
            Conn.CreateFunction("datediff", (object part, object a, object b) => DateDiff(part as string, a, b), true);
        }

        bool disposed;
        public void Dispose() { lock (Conn) { disposed = true; try { Conn.Dispose(); } catch { } } }

        /// <summary>Stops the statement running on this connection (attention from the client).</summary>
        public void Interrupt() { lock (Conn) if (!disposed) raw.sqlite3_interrupt(db); }

        // ------------------------------------------------------------------ batches and statements
        public void RunBatch(string sql, Scope scope, ISink sink) => Run(TSql.Parse(TSql.Tokenize(sql)), scope, sink);

        public void Run(List<Stmt> stmts, Scope scope, ISink sink) { foreach (var s in stmts) Exec(s, scope, sink); }

        void Exec(Stmt s, Scope scope, ISink sink)
        {
            if (s.Block != null) { Run(s.Block, scope, sink); return; }
            if (s.IsIf)
            {
                var cond = new List<Tok> { Tok.W("CASE"), Tok.W("WHEN") };
                cond.AddRange(s.Toks); cond.AddRange(TSql.Tokenize("THEN 1 ELSE 0 END"));
                var branch = Convert.ToInt64(Eval(cond, scope) ?? 0L) != 0 ? s.Then : s.Else;
                if (branch != null) Exec(branch, scope, sink);
                return;
            }
            var t = s.Toks;
            string k = t[0].Kind == TokKind.Word ? t[0].Text.ToUpperInvariant() : "";
            switch (k)
            {
                case "SET": ExecSet(t, scope); return;
                case "DECLARE": ExecDeclare(t, scope); return;
                case "BEGIN": if (BeginTran()) sink.Transaction(8); return;
                case "COMMIT": if (CommitTran(false)) sink.Transaction(9); return;
                case "ROLLBACK":
                    string sp = t.Count > 2 && t[1].IsAny("TRAN", "TRANSACTION") ? t[2].Text : null;
                    if (RollbackTran(sp)) sink.Transaction(10);
                    return;
                case "SAVE": Save(t[t.Count - 1].Text); return;
                case "EXEC": case "EXECUTE": ExecExec(t, scope, sink); return;
                case "CREATE": case "ALTER": case "DROP": case "TRUNCATE": ExecDdl(t); sink.Done(0, 0, false); return;
                case "RETURN": throw new ReturnSignal { Status = t.Count > 1 ? (int)Convert.ToInt64(Eval(t.GetRange(1, t.Count - 1), scope) ?? 0L) : 0 };
                case "PRINT": sink.Info(Convert.ToString(Eval(t.GetRange(1, t.Count - 1), scope), CultureInfo.InvariantCulture)); return;
                case "RAISERROR": RaiseError(t, scope, sink); return;
                case "USE": case "GRANT": case "DENY": case "REVOKE": case "CHECKPOINT": case "DBCC": case "GO": return;
                case "WHILE": case "MERGE": case "GOTO": case "OPEN": case "FETCH": case "CLOSE": case "DEALLOCATE":
                    throw new TdsError(50000, $"'{k}' is not supported by the stand-in server. Statement: {TSql.Render(t)}");
            }
            RunSql(t, scope, sink);
        }

        void ExecSet(List<Tok> t, Scope scope)
        {
            int eq = t.FindIndex(x => x.IsSym("="));
            if (t.Count > 2 && t[1].Kind == TokKind.Variable && eq > 0) scope.Vars[t[1].Text] = Eval(t.GetRange(eq + 1, t.Count - eq - 1), scope);
            else if (t.Count > 2 && t[1].Is("NOCOUNT")) NoCount = t[2].Is("ON");
        }

        void ExecDeclare(List<Tok> t, Scope scope)
        {
            foreach (var d in TSql.SplitArgs(t, 0, t.Count))
            {
                var item = d.Count > 0 && d[0].Is("DECLARE") ? d.Skip(1).ToList() : d;
                if (item.Count < 2 || item[0].Kind != TokKind.Variable) continue;
                int ts = item[1].Is("AS") ? 2 : 1;
                if (item[ts].IsAny("TABLE", "CURSOR")) throw new TdsError(50000, "Table variables and cursors are not supported by the stand-in server.");
                int eq = item.FindIndex(x => x.IsSym("="));
                string type = TSql.Render(item.GetRange(ts, (eq < 0 ? item.Count : eq) - ts));
                scope.Vars[item[0].Text] = eq < 0 ? null : Coerce(Eval(item.GetRange(eq + 1, item.Count - eq - 1), scope), type);
            }
        }

        void RaiseError(List<Tok> t, Scope scope, ISink sink)
        {
            int open = t.FindIndex(x => x.IsSym("("));
            var args = TSql.SplitArgs(t, open, TSql.Close(t, open)).Select(a => Eval(a, scope)).ToList();
            string msg = Convert.ToString(args[0], CultureInfo.InvariantCulture);
            int number = 50000;
            if (args[0] is long id) { number = (int)id; msg = "Error " + id; }
            int ai = 3;
            msg = Regex.Replace(msg, @"%[-+ 0#]*\d*(\.\d+)?[sdiuxXo]", m => ai < args.Count ? Convert.ToString(args[ai++], CultureInfo.InvariantCulture) : m.Value);
            int severity = args.Count > 1 ? (int)Convert.ToInt64(args[1]) : 16;
            if (severity <= 10) { sink.Info(msg); return; }
            throw new TdsError(number, msg, (byte)Math.Min(severity, 25), (byte)(args.Count > 2 ? Convert.ToInt64(args[2]) : 1));
        }

        // ------------------------------------------------------------------ transactions
        public bool InTransaction => raw.sqlite3_get_autocommit(db) == 0;

        public bool BeginTran()
        {
            tranCount++;
            if (InTransaction) return false;
            Raw("BEGIN IMMEDIATE");
            tranCount = 1;
            return true;
        }

        public bool CommitTran(bool all)
        {
            if (!InTransaction) { tranCount = 0; throw new TdsError(3902, "The COMMIT TRANSACTION request has no corresponding BEGIN TRANSACTION."); }
            if (!all && --tranCount > 0) return false;
            tranCount = 0; savepoints.Clear();
            Raw("COMMIT");
            return true;
        }

        /// <summary>Rolls back the transaction, or to a savepoint when one of that name exists; true when the transaction ended.</summary>
        public bool RollbackTran(string savepoint)
        {
            if (savepoint != null && savepoints.Contains(savepoint)) { Raw("ROLLBACK TO " + TSql.Quote(savepoint)); return false; }
            if (!InTransaction) { tranCount = 0; throw new TdsError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION."); }
            tranCount = 0; savepoints.Clear();
            Raw("ROLLBACK");
            return true;
        }

        public void Save(string name) { Raw("SAVEPOINT " + TSql.Quote(name)); savepoints.Add(name); }

        /// <summary>Connection reset (pooled connection reused): roll back and restore defaults.</summary>
        public void Reset()
        {
            if (InTransaction) try { Raw("ROLLBACK"); } catch (TdsError) { }
            tranCount = 0; savepoints.Clear(); NoCount = false;
        }

        // ------------------------------------------------------------------ procedures
        void ExecExec(List<Tok> t, Scope scope, ISink sink)
        {
            int p = 1;
            if (p < t.Count && t[p].IsSym("("))
            {
                var code = Convert.ToString(Eval(t.GetRange(p + 1, TSql.Close(t, p) - p - 1), scope), CultureInfo.InvariantCulture);
                RunBatch(code, new Scope(), sink);
                return;
            }
            string retVar = null;
            if (t[p].Kind == TokKind.Variable && p + 1 < t.Count && t[p + 1].IsSym("=")) { retVar = t[p].Text; p += 2; }
            string name = TSql.ObjectName(t, ref p);
            bool isExecSql = name.Equals("sp_executesql", StringComparison.OrdinalIgnoreCase);
            if (!isExecSql && !cat.Procs.ContainsKey(name))
            {
                if (ScriptMode && name.StartsWith("sp_", StringComparison.OrdinalIgnoreCase)) return;   // sp_addextendedproperty and the like
                throw new TdsError(2812, $"Could not find stored procedure '{name}'.");
            }
            var args = new List<(string Name, object Value, string OutVar)>();
            foreach (var a in TSql.SplitArgs(t, p - 1, t.Count))
            {
                if (a.Count == 0) continue;
                var e = a;
                string an = null;
                if (e.Count > 2 && e[0].Kind == TokKind.Variable && e[1].IsSym("=")) { an = e[0].Text; e = e.GetRange(2, e.Count - 2); }
                bool output = e.Count > 1 && e[e.Count - 1].IsAny("OUT", "OUTPUT");
                if (output) e = e.GetRange(0, e.Count - 1);
                args.Add((an, e.Count == 1 && e[0].Is("DEFAULT") ? DefaultMarker : Eval(e, scope), output && e.Count == 1 && e[0].Kind == TokKind.Variable ? e[0].Text : null));
            }
            if (isExecSql)
            {
                var inner = new Scope();
                foreach (var a in args.Skip(2)) if (a.Name != null) inner.Vars[a.Name] = a.Value;
                RunBatch(Convert.ToString(args[0].Value, CultureInfo.InvariantCulture), inner, sink);
                return;
            }
            var proc = cat.Procs[name];
            var (status, ps) = CallProc(proc, args.Select(a => (a.Name, a.Value)).ToList(), sink);
            foreach (var a in args.Where(a => a.OutVar != null))
            {
                string pn = a.Name ?? (args.IndexOf(a) < proc.Params.Count ? proc.Params[args.IndexOf(a)].Name : null);
                if (pn != null && ps.Vars.TryGetValue(pn, out var v)) scope.Vars[a.OutVar] = v;
            }
            if (retVar != null) scope.Vars[retVar] = (long)status;
        }

        public static readonly object DefaultMarker = new object();

        public bool TryGetProc(string name, out Procedure proc) => cat.Procs.TryGetValue(name, out proc);

        /// <summary>Runs a stored procedure; returns its RETURN status and final variables (for OUTPUT parameters).</summary>
        public (int Status, Scope Scope) CallProc(Procedure proc, List<(string Name, object Value)> args, ISink sink)
        {
            var scope = new Scope();
            foreach (var pp in proc.Params) scope.Vars[pp.Name] = pp.Default == null ? null : Coerce(Eval(pp.Default, new Scope()), pp.Type);
            for (int i = 0; i < args.Count; i++)
            {
                var pp = args[i].Name == null ? (i < proc.Params.Count ? proc.Params[i] : null)
                    : proc.Params.FirstOrDefault(x => x.Name.Equals(args[i].Name.StartsWith("@") ? args[i].Name : "@" + args[i].Name, StringComparison.OrdinalIgnoreCase));
                if (pp == null) throw new TdsError(8144, $"Procedure or function {proc.Name} has too many arguments specified, or '{args[i].Name}' is not a parameter for procedure '{proc.Name}'.");
                if (args[i].Value != DefaultMarker) scope.Vars[pp.Name] = Coerce(args[i].Value, pp.Type);
            }
            bool savedNoCount = NoCount;
            try { Run(proc.Body, scope, sink); return (0, scope); }
            catch (ReturnSignal r) { return (r.Status, scope); }
            finally { NoCount = savedNoCount; }
        }

        /// <summary>Implicit conversion of a value to a declared type, in storage form.</summary>
        static object Coerce(object v, string type)
        {
            var ct = ColType.FromDecl(type);
            if (v == null || ct == null || v == DefaultMarker) return v == DefaultMarker ? null : v;
            switch (ct.Kind)
            {
                case Kind.DateTime: return v is string s ? TSql.NormalizeDate(s) : v;
                case Kind.Guid: return v is string g && Guid.TryParse(g, out var gg) ? gg.ToString("D").ToUpperInvariant() : v;
                case Kind.Bit: return ct.TryConvert(v, out var b) && b != null ? (long)((bool)b ? 1 : 0) : v;
                case Kind.Int: return ct.TryConvert(v, out var l) && l != null ? l : v;
                case Kind.NVarChar: return v is byte[] ? v : Convert.ToString(v is double d ? d.ToString("R", CultureInfo.InvariantCulture) : v, CultureInfo.InvariantCulture);
                default: return v;
            }
        }

        // ------------------------------------------------------------------ DDL
        void ExecDdl(List<Tok> t)
        {
            int k = 1;
            bool orAlter = t.Count > 2 && t[1].Is("OR") && t[2].Is("ALTER");
            if (orAlter) k = 3;
            bool unique = false;
            while (k < t.Count && t[k].IsAny("UNIQUE", "CLUSTERED", "NONCLUSTERED")) { unique |= t[k].Is("UNIQUE"); k++; }
            string verb = t[0].Text.ToUpperInvariant(), what = k < t.Count ? t[k].Text.ToUpperInvariant() : "";
            if (verb == "TRUNCATE")
            {
                int p = 2; string tn = TSql.ObjectName(t, ref p);
                Raw($"DELETE FROM {TSql.Quote(tn)}");
                try { Raw($"DELETE FROM sqlite_sequence WHERE name = '{tn.Replace("'", "''")}'"); } catch (TdsError) { }
                return;
            }
            if (what == "PROC" || what == "PROCEDURE")
            {
                if (verb == "DROP")
                {
                    int p = k + 1; if (t[p].Is("IF")) p += 2;
                    foreach (var a in TSql.SplitArgs(t, p - 1, t.Count)) { int q = 0; var n = TSql.ObjectName(a, ref q); cat.Procs.TryRemove(n, out _); cat.Set(Conn, "proc", n, null); }
                    return;
                }
                var proc = Ddl.ParseProcedure(t);
                if (verb == "CREATE" && !orAlter && !ScriptMode && cat.Procs.ContainsKey(proc.Name))
                    throw new TdsError(2714, $"There is already an object named '{proc.Name}' in the database.");
                cat.Procs[proc.Name] = proc;
                cat.Set(Conn, "proc", proc.Name, proc.Source);
                return;
            }
            if (verb == "CREATE" && what == "TABLE")
            {
                foreach (var sql in Ddl.CreateTable(t, ScriptMode, cat, Conn, ParentPk)) Raw(sql);
                return;
            }
            if (what == "VIEW" && verb != "DROP")
            {
                int p = k + 1;
                string name = TSql.ObjectName(t, ref p);
                int asAt = t.FindIndex(p, x => x.Is("AS"));
                var cols = p < asAt && t[p].IsSym("(") ? TSql.Render(t.GetRange(p, TSql.Close(t, p) - p + 1)) + " " : "";
                if (verb == "ALTER" || orAlter || ScriptMode) Raw($"DROP VIEW IF EXISTS {TSql.Quote(name)}");
                var body = t.GetRange(asAt + 1, t.Count - asAt - 1);
                var vt = Translate(body);
                Raw($"CREATE VIEW {TSql.Quote(name)} {cols}AS {TSql.Render(vt)}");
                // remember the SQL Server type of expression columns (SUM(...), CAST(...) ...): SQLite keeps none for them
                var tables = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);
                foreach (var it in TSql.SelectItems(vt, Math.Max(0, TSql.MainSelect(vt)), out _))
                    if (it.Count > 2 && it[it.Count - 2].Is("AS") && TypeOf(StripAlias(it), vt, tables) is ColType ct) cat.Set(Conn, "type", name + "." + it[it.Count - 1].Text, ct.Decl());
                return;
            }
            if (verb == "CREATE" && what == "INDEX")
            {
                int p = k + 1;
                string name = t[p++].Text;
                p++; // ON
                string table = TSql.ObjectName(t, ref p);
                int cl = TSql.Close(t, p);
                var cols = TSql.SplitArgs(t, p, cl).Select(a => TSql.Render(a));
                int where = t.FindIndex(cl, x => x.Is("WHERE"));
                string filter = where < 0 ? "" : " WHERE " + TSql.Render(TSql.Rewrite(t.GetRange(where + 1, t.Count - where - 1).TakeWhile(x => !x.Is("WITH") && !x.Is("ON")).ToList()));
                Raw($"CREATE {(unique ? "UNIQUE " : "")}INDEX {(ScriptMode ? "IF NOT EXISTS " : "")}{TSql.Quote(name)} ON {TSql.Quote(table)} ({string.Join(", ", cols)}){filter}");
                return;
            }
            if (verb == "ALTER" && what == "TABLE")
            {
                foreach (var sql in Ddl.AlterTable(t, cat, Conn, ParentPk, SetDefault)) Raw(sql);
                return;
            }
            if (verb == "DROP" && (what == "TABLE" || what == "VIEW" || what == "INDEX" || what == "TRIGGER"))
            {
                int p = k + 1;
                bool ifExists = p + 1 < t.Count && t[p].Is("IF") && t[p + 1].Is("EXISTS");
                if (ifExists) p += 2;
                foreach (var a in TSql.SplitArgs(t, p - 1, t.Count))
                {
                    int q = 0; var n = TSql.ObjectName(a, ref q);
                    if (n == null) continue;
                    Raw($"DROP {what} {(ifExists || ScriptMode ? "IF EXISTS " : "")}{TSql.Quote(n)}");
                }
                return;
            }
            if (ScriptMode) return;   // functions, triggers, types, schemas, users... are ignored in scripts
            throw new TdsError(50000, $"'{verb} {what}' is not supported by the stand-in server.");
        }

        string ParentPk(string parent, string child)
        {
            var rows = Query($"PRAGMA table_info({TSql.Quote(parent)})");
            var pk = rows.FirstOrDefault(r => Convert.ToInt64(r[5]) == 1);
            return pk == null ? null : (string)pk[1];
        }

        /// <summary>Sets a column default in the stored table definition (SQLite cannot ALTER a default).</summary>
        void SetDefault(string table, string column, string expr)
        {
            var rows = Query($"SELECT sql FROM sqlite_master WHERE type = 'table' AND name = '{table.Replace("'", "''")}' COLLATE NOCASE");
            if (rows.Count == 0) return;
            var lines = ((string)rows[0][0]).Split('\n');
            string q = TSql.Quote(column) + " ";
            for (int i = 0; i < lines.Length; i++)
            {
                var l = lines[i].TrimStart();
                if (!l.StartsWith(q, StringComparison.OrdinalIgnoreCase) || l.Contains(" DEFAULT ")) continue;
                bool comma = lines[i].EndsWith(",");
                lines[i] = (comma ? lines[i].Substring(0, lines[i].Length - 1) : lines[i]) + $" DEFAULT ({expr})" + (comma ? "," : "");
            }
            long version = Convert.ToInt64(Query("PRAGMA schema_version")[0][0]);
            Raw("PRAGMA writable_schema = ON");
            try
            {
                using var cmd = Conn.CreateCommand();
                cmd.CommandText = "UPDATE sqlite_master SET sql = $sql WHERE type = 'table' AND name = $name COLLATE NOCASE";
                cmd.Parameters.AddWithValue("$sql", string.Join("\n", lines));
                cmd.Parameters.AddWithValue("$name", table);
                cmd.ExecuteNonQuery();
                Raw($"PRAGMA schema_version = {version + 1}");
            }
            finally { Raw("PRAGMA writable_schema = OFF"); }
        }

        // ------------------------------------------------------------------ running SQL on SQLite
        object Eval(List<Tok> expr, Scope scope)
        {
            if (expr.Count == 1)
            {
                var t = expr[0];
                if (t.Kind == TokKind.Variable && !t.Text.StartsWith("@@")) return scope.Vars.TryGetValue(t.Text, out var v) ? v : throw UndeclaredVariable(t.Text);
                if (t.Kind == TokKind.String) return t.Text;
                if (t.Is("NULL")) return null;
                if (t.Kind == TokKind.Number && long.TryParse(t.Text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var l)) return l;
            }
            var q = new List<Tok> { Tok.W("SELECT") };
            q.AddRange(expr);
            var rows = Select(Translate(q), scope);
            return rows.Count > 0 ? rows[0][0] : null;
        }

        static TdsError UndeclaredVariable(string name) => new TdsError(137, $"Must declare the scalar variable \"{name}\".");

        void RunSql(List<Tok> tsql, Scope scope, ISink sink)
        {
            var toks = Translate(tsql);
            string first = toks[0].Kind == TokKind.Word ? toks[0].Text.ToUpperInvariant() : "";
            ushort cmd = first == "INSERT" ? CmdInsert : first == "UPDATE" ? CmdUpdate : first == "DELETE" ? CmdDelete : (ushort)0;
            // SELECT @a = x, @b = y ... assigns variables from the last row
            int sel = first == "SELECT" ? 0 : -1;
            if (sel == 0)
            {
                var items = TSql.SelectItems(toks, 0, out int end);
                if (items.Count > 0 && items[0].Count > 2 && items[0][0].Kind == TokKind.Variable && items[0][1].IsSym("="))
                {
                    var q = new List<Tok> { toks[0] };
                    var names = new List<string>();
                    foreach (var it in items)
                    {
                        if (q.Count > 1) q.Add(Tok.S(","));
                        names.Add(it[0].Text); q.AddRange(it.Skip(2));
                    }
                    q.AddRange(toks.Skip(end));
                    var rows = Select(q, scope);
                    if (rows.Count > 0) for (int i = 0; i < names.Count; i++) scope.Vars[names[i]] = rows[rows.Count - 1][i];
                    return;
                }
            }
            string sql = TSql.Render(toks);
            ForEachStatement(sql, scope, stmt =>
            {
                if (raw.sqlite3_column_count(stmt) > 0)
                {
                    var rs = ReadResult(stmt, toks, sql);
                    sink.Rows(rs);
                    sink.Done(CmdSelect, rs.Rows.Count, !NoCount);
                    return;
                }
                Step(stmt, sql);
                sink.Done(cmd, cmd != 0 ? raw.sqlite3_changes(db) : 0, cmd != 0 && !NoCount);
            });
        }

        /// <summary>Runs one (rewritten) query and returns its rows.</summary>
        List<object[]> Select(List<Tok> toks, Scope scope)
        {
            string sql = TSql.Render(toks);
            var rows = new List<object[]>();
            ForEachStatement(sql, scope, stmt => rows = ReadResult(stmt, toks, sql, false).Rows);
            return rows;
        }

        List<object[]> Query(string sql) => Select(TSql.Tokenize(sql), new Scope());

        void Bind(sqlite3_stmt stmt, Scope scope)
        {
            int n = raw.sqlite3_bind_parameter_count(stmt);
            for (int i = 1; i <= n; i++)
            {
                string name = raw.sqlite3_bind_parameter_name(stmt, i).utf8_to_string();
                if (name == null) continue;
                if (!scope.Vars.TryGetValue(name, out var v)) throw UndeclaredVariable(name);
                switch (v)
                {
                    case null: raw.sqlite3_bind_null(stmt, i); break;
                    case long l: raw.sqlite3_bind_int64(stmt, i, l); break;
                    case double d: raw.sqlite3_bind_double(stmt, i, d); break;
                    case byte[] b: if (b.Length == 0) raw.sqlite3_bind_zeroblob(stmt, i, 0); else raw.sqlite3_bind_blob(stmt, i, b); break;
                    default: raw.sqlite3_bind_text(stmt, i, Convert.ToString(v, CultureInfo.InvariantCulture)); break;
                }
            }
        }

        ResultSet ReadResult(sqlite3_stmt stmt, List<Tok> toks, string sql, bool typed = true)
        {
            int cols = raw.sqlite3_column_count(stmt);
            var rs = new ResultSet { Names = new string[cols], Types = new ColType[cols], Rows = new List<object[]>() };
            for (int i = 0; i < cols; i++) rs.Names[i] = raw.sqlite3_column_name(stmt, i).utf8_to_string();
            int rc;
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW)
            {
                var row = new object[cols];
                for (int i = 0; i < cols; i++)
                {
                    switch (raw.sqlite3_column_type(stmt, i))
                    {
                        case raw.SQLITE_INTEGER: row[i] = raw.sqlite3_column_int64(stmt, i); break;
                        case raw.SQLITE_FLOAT: row[i] = raw.sqlite3_column_double(stmt, i); break;
                        case raw.SQLITE_TEXT: row[i] = raw.sqlite3_column_text(stmt, i).utf8_to_string(); break;
                        case raw.SQLITE_BLOB: row[i] = raw.sqlite3_column_blob(stmt, i).ToArray(); break;
                    }
                }
                rs.Rows.Add(row);
            }
            if (rc != raw.SQLITE_DONE) throw Fail(sql);
            if (!typed) return rs;
            var tables = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 0; i < cols; i++)
            {
                string decl = raw.sqlite3_column_decltype(stmt, i).utf8_to_string();
                string table = raw.sqlite3_column_table_name(stmt, i).utf8_to_string(), origin = raw.sqlite3_column_origin_name(stmt, i).utf8_to_string();
                if (table != null && origin != null) decl = cat.Get("type", table + "." + origin) ?? decl;
                var hint = ColType.FromDecl(decl) ?? Hint(toks, i, rs.Names[i], cols, tables);
                rs.Types[i] = ColType.Choose(hint, rs.Rows, i);
            }
            return rs;
        }

        // ------------------------------------------------------------------ types of expression columns
        ColType Hint(List<Tok> toks, int col, string name, int cols, Dictionary<string, List<object[]>> tables)
        {
            int sel = TSql.MainSelect(toks);
            if (sel < 0) return null;
            var items = TSql.SelectItems(toks, sel, out _);
            List<Tok> expr = null;
            bool star = items.Any(it => it.Count > 0 && it[it.Count - 1].IsSym("*"));
            if (items.Count == cols && !star) expr = StripAlias(items[col]);
            else foreach (var it in items) if (it.Count > 2 && it[it.Count - 2].Is("AS") && it[it.Count - 1].Text.Equals(name, StringComparison.OrdinalIgnoreCase)) expr = StripAlias(it);
            return (expr == null ? null : TypeOf(expr, toks, tables)) ?? ColumnType(name, toks, tables);
        }

        static List<Tok> StripAlias(List<Tok> it)
        {
            if (it.Count > 2 && it[it.Count - 2].Is("AS")) return it.GetRange(0, it.Count - 2);
            if (it.Count > 1 && it[it.Count - 1].IsName && !it[it.Count - 2].IsSym(".") && (it[it.Count - 2].IsSym(")") || it[it.Count - 2].IsName || it[it.Count - 2].Kind != TokKind.Symbol))
                return it.GetRange(0, it.Count - 1);
            return it;
        }

        ColType TypeOf(List<Tok> e, List<Tok> toks, Dictionary<string, List<object[]>> tables)
        {
            while (e.Count > 2 && e[0].IsSym("(") && TSql.Close(e, 0) == e.Count - 1) e = e.GetRange(1, e.Count - 2);
            if (e.Count == 1 && e[0].IsName) return ColumnType(e[0].Text, toks, tables);
            if (e.Count == 3 && e[0].IsName && e[1].IsSym(".") && e[2].IsName) return ColumnType(e[2].Text, toks, tables);
            if (e.Count < 3 || e[0].Kind != TokKind.Word || !e[1].IsSym("(") || TSql.Close(e, 1) != e.Count - 1) return null;
            string fn = e[0].Text.ToUpperInvariant();
            var args = TSql.SplitArgs(e, 1, e.Count - 1);
            if (fn == "CAST")
            {
                int asAt = e.FindLastIndex(x => x.Is("AS"));
                return asAt > 0 ? ColType.FromDecl(TSql.Render(e.GetRange(asAt + 1, e.Count - asAt - 2))) : null;
            }
            if (fn == "STRFTIME" && args.Count > 1 && args[0].Count == 1 && args[0][0].Text.StartsWith("%Y-%m-%dT")) return ColType.Of(Kind.DateTime, 8);
            if (fn == "COUNT" || fn == "YEAR" || fn == "MONTH" || fn == "DAY" || fn == "DATEPART" || fn == "DATEDIFF" || fn == "LENGTH") return ColType.Of(Kind.Int, 4);
            if (fn == "DATEADD") return ColType.Of(Kind.DateTime, 8);
            if (args.Count == 0 || !(fn == "SUM" || fn == "MIN" || fn == "MAX" || fn == "AVG" || fn == "IFNULL" || fn == "COALESCE" || fn == "ABS" || fn == "ROUND")) return null;
            var a0 = args[0].Count > 1 && args[0][0].IsAny("DISTINCT", "ALL") ? args[0].Skip(1).ToList() : args[0];
            var t = TypeOf(a0, toks, tables);
            if (t == null) return null;
            if ((fn == "SUM" || fn == "AVG") && t.Kind == Kind.Decimal) { t = t.Copy(); t.Prec = 38; }
            if ((fn == "SUM" || fn == "AVG") && (t.Kind == Kind.Bit || (t.Kind == Kind.Int && t.Size < 4))) t = ColType.Of(Kind.Int, 4);
            return t;
        }

        /// <summary>T-SQL -> SQLite, then literals compared with columns: dates to the stored form, 'true'/'false' to 1/0 for bit columns.</summary>
        List<Tok> Translate(List<Tok> tsql)
        {
            var o = TSql.Rewrite(tsql);
            var tables = new Dictionary<string, List<object[]>>(StringComparer.OrdinalIgnoreCase);
            for (int i = 2; i < o.Count; i++)
            {
                var t = o[i];
                if (t.Kind != TokKind.String) continue;
                bool isBool = t.Text.Equals("true", StringComparison.OrdinalIgnoreCase) || t.Text.Equals("false", StringComparison.OrdinalIgnoreCase);
                if (!isBool && !TSql.DateLiteral.IsMatch(t.Text)) continue;
                int op = o[i - 1].Is("AND") && i >= 4 && o[i - 3].Is("BETWEEN") ? i - 3 : i - 1;
                var opTok = o[op];
                bool eq = opTok.IsSym("=") || opTok.IsSym("<>") || opTok.IsSym("!=");
                if (!(eq || opTok.IsSym("<") || opTok.IsSym(">") || opTok.IsSym("<=") || opTok.IsSym(">=") || opTok.Is("BETWEEN")) || (isBool && !eq)) continue;
                ColType left = null;
                if (o[op - 1].IsName) left = ColumnType(o[op - 1].Text, o, tables);
                else if (o[op - 1].IsSym(")"))
                {
                    int open = op - 1, d = 0;
                    for (; open >= 0; open--) { if (o[open].IsSym(")")) d++; else if (o[open].IsSym("(") && --d == 0) break; }
                    if (open > 0 && o[open - 1].Is("strftime") && o[open + 1].Kind == TokKind.String && o[open + 1].Text.StartsWith("%Y-%m-%dT")) left = ColType.Of(Kind.DateTime, 8);
                }
                if (isBool && (left == null || left.Kind == Kind.Bit))
                    o[i] = new Tok { Kind = TokKind.Number, Text = t.Text.Equals("true", StringComparison.OrdinalIgnoreCase) ? "1" : "0", Space = t.Space };
                else if (!isBool && left?.Kind == Kind.DateTime)
                    o[i] = new Tok { Kind = TokKind.String, Text = TSql.NormalizeDate(t.Text), Space = t.Space };
            }
            return o;
        }

        /// <summary>Declared type of a column of one of the tables or views named after FROM/JOIN/UPDATE/INTO in the statement.</summary>
        ColType ColumnType(string column, List<Tok> toks, Dictionary<string, List<object[]>> tables)
        {
            for (int i = 0; i + 1 < toks.Count; i++)
            {
                if (!toks[i].IsAny("FROM", "JOIN", "UPDATE", "INTO") || !toks[i + 1].IsName) continue;
                string tn = toks[i + 1].Text;
                if (!tables.TryGetValue(tn, out var info)) tables[tn] = info = Query($"PRAGMA table_info({TSql.Quote(tn)})");
                foreach (var r in info)
                    if (string.Equals((string)r[1], column, StringComparison.OrdinalIgnoreCase))
                        return ColType.FromDecl(cat.Get("type", tn + "." + column) ?? r[2] as string);
            }
            return null;
        }

        // ------------------------------------------------------------------ helpers
        void Raw(string sql) => ForEachStatement(sql, null, stmt => Step(stmt, sql));

        void Step(sqlite3_stmt stmt, string sql)
        {
            int rc;
            while ((rc = raw.sqlite3_step(stmt)) == raw.SQLITE_ROW) { }
            if (rc != raw.SQLITE_DONE) throw Fail(sql);
        }

        /// <summary>Prepares each statement of a SQLite text in turn, binds the variables and hands it over.</summary>
        void ForEachStatement(string sql, Scope scope, Action<sqlite3_stmt> body)
        {
            string rest = sql;
            while (rest.Trim().Length > 0)
            {
                if (raw.sqlite3_prepare_v2(db, rest, out sqlite3_stmt stmt, out string tail) != raw.SQLITE_OK) throw Fail(sql);
                using (stmt)
                {
                    rest = tail;
                    if (stmt.IsInvalid) continue;
                    if (scope != null) Bind(stmt, scope);
                    body(stmt);
                }
            }
        }

        object ObjectId(string name)
        {
            if (name == null) return null;
            var toks = TSql.Tokenize(name);
            int p = 0;
            string n = TSql.ObjectName(toks, ref p);
            if (n == null) return null;
            if (cat.Procs.ContainsKey(n)) return 1L;
            var rows = Query($"SELECT 1 FROM sqlite_master WHERE name = '{n.Replace("'", "''")}' COLLATE NOCASE");
            return rows.Count > 0 ? (object)1L : null;
        }

        static readonly Dictionary<string, string> DateParts = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase) {
            ["yy"] = "year", ["yyyy"] = "year", ["qq"] = "quarter", ["q"] = "quarter", ["mm"] = "month", ["m"] = "month", ["dd"] = "day", ["d"] = "day",
            ["wk"] = "week", ["ww"] = "week", ["hh"] = "hour", ["mi"] = "minute", ["n"] = "minute", ["ss"] = "second", ["s"] = "second", ["ms"] = "millisecond" };

        static string Part(string p) => p != null && DateParts.TryGetValue(p, out var n) ? n : p?.ToLowerInvariant();

        static object DateAdd(string part, double n, object d)
        {
            if (!(d is string s && TSql.ParseDate(s) is DateTime v)) return null;
            switch (Part(part))
            {
                case "year": v = v.AddYears((int)n); break;
                case "quarter": v = v.AddMonths(3 * (int)n); break;
                case "month": v = v.AddMonths((int)n); break;
                case "week": v = v.AddDays(7 * n); break;
                case "hour": v = v.AddHours(n); break;
                case "minute": v = v.AddMinutes(n); break;
                case "second": v = v.AddSeconds(n); break;
                case "millisecond": v = v.AddMilliseconds(n); break;
                default: v = v.AddDays(n); break;
            }
            return ColType.Fmt(v);
        }

        /// <summary>DATEDIFF counts boundaries crossed, like SQL Server.</summary>
        static object DateDiff(string part, object a, object b)
        {
            if (!(a is string sa && TSql.ParseDate(sa) is DateTime p && b is string sb && TSql.ParseDate(sb) is DateTime q)) return null;
            switch (Part(part))
            {
                case "year": return (long)(q.Year - p.Year);
                case "month": return (long)((q.Year - p.Year) * 12 + q.Month - p.Month);
                case "hour": return (long)(new DateTime(q.Year, q.Month, q.Day, q.Hour, 0, 0) - new DateTime(p.Year, p.Month, p.Day, p.Hour, 0, 0)).TotalHours;
                case "minute": return (long)(q.AddSeconds(-q.Second).AddMilliseconds(-q.Millisecond) - p.AddSeconds(-p.Second).AddMilliseconds(-p.Millisecond)).TotalMinutes;
                case "second": return (long)(q.AddMilliseconds(-q.Millisecond) - p.AddMilliseconds(-p.Millisecond)).TotalSeconds;
                default: return (long)(q.Date - p.Date).TotalDays;
            }
        }

        /// <summary>Maps the current SQLite error to a SQL Server-like error.</summary>
        TdsError Fail(string sql)
        {
            string msg = raw.sqlite3_errmsg(db).utf8_to_string() ?? "unknown SQLite error";
            string detail = $" [SQLite: {msg}] Statement: {sql}";
            Match m;
            if ((m = Regex.Match(msg, @"^UNIQUE constraint failed: (\w+)\.")).Success)
            {
                string table = m.Groups[1].Value;
                var cols = Regex.Matches(msg, @"\w+\.(\w+)").Select(x => x.Groups[1].Value).ToList();
                string index = null;
                try
                {
                    foreach (var ix in Query($"PRAGMA index_list({TSql.Quote(table)})"))
                    {
                        if (Convert.ToInt64(ix[2]) != 1) continue;
                        var ixCols = Query($"PRAGMA index_info({TSql.Quote((string)ix[1])})").Select(r => (string)r[2]).ToList();
                        if (ixCols.Count == cols.Count && ixCols.Zip(cols).All(z => string.Equals(z.First, z.Second, StringComparison.OrdinalIgnoreCase)) && (string)ix[3] != "pk")
                            index = (string)ix[1];
                    }
                }
                catch (TdsError) { }
                if (index != null && !index.StartsWith("sqlite_autoindex"))
                    return new TdsError(2601, $"Cannot insert duplicate key row in object 'dbo.{table}' with unique index '{index}'.{detail}", 14);
                return new TdsError(2627, $"Violation of PRIMARY KEY constraint '{cat.Get("pk", table) ?? "PK_" + table}'. Cannot insert duplicate key in object 'dbo.{table}'.{detail}", 14);
            }
            if (msg.StartsWith("The ") && msg.Contains(" statement conflicted with ")) return new TdsError(547, msg + detail);
            if ((m = Regex.Match(msg, @"^CHECK constraint failed: (.*)$")).Success)
                return new TdsError(547, $"The statement conflicted with the CHECK constraint \"{m.Groups[1].Value}\".{detail}");
            if ((m = Regex.Match(msg, @"^NOT NULL constraint failed: (\w+)\.(\w+)")).Success)
                return new TdsError(515, $"Cannot insert the value NULL into column '{m.Groups[2].Value}', table 'SIV.dbo.{m.Groups[1].Value}'; column does not allow nulls.{detail}");
            if ((m = Regex.Match(msg, @"^no such table: (.*)$")).Success) return new TdsError(208, $"Invalid object name '{m.Groups[1].Value}'.{detail}");
            if ((m = Regex.Match(msg, @"^no such column: (.*)$")).Success) return new TdsError(207, $"Invalid column name '{m.Groups[1].Value}'.{detail}");
            if ((m = Regex.Match(msg, @"near ""(.*)"": syntax error")).Success) return new TdsError(102, $"Incorrect syntax near '{m.Groups[1].Value}'.{detail}", 15);
            if (msg.Contains("syntax error") || msg.Contains("incomplete input")) return new TdsError(102, $"Incorrect syntax.{detail}", 15);
            if (msg.Contains("database is locked") || msg.Contains("busy")) return new TdsError(1222, $"Lock request time out period exceeded.{detail}");
            return new TdsError(50000, msg + detail);
        }
    }
}
