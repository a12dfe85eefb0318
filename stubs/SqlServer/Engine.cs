// Stand-in for SQL Server used by the tests and the example: runs T-SQL batches and procedures on one SQLite connection.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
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
        void Transaction(int envType);   // 8 begin, 9 commit, 10 rollback
    }

    internal sealed class NullSink : ISink
    {
        public static readonly NullSink Instance = new NullSink();
        public void Rows(ResultSet rs) { }
        public void Done(ushort curCmd, long count, bool hasCount) { }
        public void Transaction(int envType) { }
    }

    internal sealed class Scope { public readonly Dictionary<string, object> Vars = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase); }

    internal sealed class Engine : IDisposable
    {
        public const ushort CmdSelect = 0xC1, CmdInsert = 0xC3, CmdDelete = 0xC4, CmdUpdate = 0xC5;
        readonly Catalog cat;
        public readonly SqliteConnection Conn;
        readonly sqlite3 db;
        public bool ScriptMode;
        int tranCount;

        public Engine(Catalog catalog, string file)
        {
            cat = catalog;
            Conn = new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = file, Pooling = false, DefaultTimeout = 30 }.ToString());
            Conn.Open();
            db = Conn.Handle;
            Raw("PRAGMA busy_timeout = 10000");
            Raw("PRAGMA foreign_keys = OFF");   // foreign keys are enforced by triggers (see Ddl.FkTriggers)
        }

        public void Dispose() { try { Conn.Dispose(); } catch { } }

        // ------------------------------------------------------------------ batches and statements
        public void RunBatch(string sql, Scope scope, ISink sink) => Run(TSql.Parse(TSql.Tokenize(sql)), scope, sink);

        public void Run(List<Stmt> stmts, Scope scope, ISink sink) { foreach (var s in stmts) Exec(s, scope, sink); }

        void Exec(Stmt s, Scope scope, ISink sink)
        {
            var t = s.Toks;
            string k = t[0].Kind == TokKind.Word ? t[0].Text.ToUpperInvariant() : "";
            switch (k)
            {
                case "BEGIN": if (BeginTran()) sink.Transaction(8); return;
                case "COMMIT": if (CommitTran(false)) sink.Transaction(9); return;
                // Tokens after COMMIT or ROLLBACK are not read. So ROLLBACK TRANSACTION with a
                // savepoint name ends the whole transaction here, while SQL Server rolls back only
                // to the savepoint and keeps the transaction open.
                case "ROLLBACK": if (RollbackTran()) sink.Transaction(10); return;
                case "CREATE": ExecDdl(t); sink.Done(0, 0, false); return;
            }
            RunSql(t, scope, sink);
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
            tranCount = 0;
            Raw("COMMIT");
            return true;
        }

        /// <summary>Rolls back the transaction; true when it ended.</summary>
        public bool RollbackTran()
        {
            if (!InTransaction) { tranCount = 0; throw new TdsError(3903, "The ROLLBACK TRANSACTION request has no corresponding BEGIN TRANSACTION."); }
            tranCount = 0;
            Raw("ROLLBACK");
            return true;
        }

        /// <summary>Connection reset (pooled connection reused): roll back.</summary>
        public void Reset()
        {
            if (InTransaction) try { Raw("ROLLBACK"); } catch (TdsError) { }
            tranCount = 0;
        }

        // ------------------------------------------------------------------ procedures
        public bool TryGetProc(string name, out Procedure proc) => cat.Procs.TryGetValue(name, out proc);

        /// <summary>Runs a stored procedure.</summary>
        public void CallProc(Procedure proc, List<(string Name, object Value)> args, ISink sink)
        {
            var scope = new Scope();
            // A parameter with no default starts as NULL, and the call still runs when no argument
            // is given for it. SQL Server instead fails with error 201 when such a parameter is
            // not supplied.
            foreach (var pp in proc.Params) scope.Vars[pp.Name] = pp.Default == null ? null : Coerce(Eval(pp.Default, new Scope()), pp.Type);
            for (int i = 0; i < args.Count; i++)
            {
                var pp = args[i].Name == null ? (i < proc.Params.Count ? proc.Params[i] : null)
                    : proc.Params.FirstOrDefault(x => x.Name.Equals(args[i].Name.StartsWith("@") ? args[i].Name : "@" + args[i].Name, StringComparison.OrdinalIgnoreCase));
                // A surplus positional argument and an unknown parameter name both give error 8144
                // here. SQL Server reports an unknown parameter name as error 8145.
                if (pp == null) throw new TdsError(8144, $"Procedure or function {proc.Name} has too many arguments specified, or '{args[i].Name}' is not a parameter for procedure '{proc.Name}'.");
                scope.Vars[pp.Name] = Coerce(args[i].Value, pp.Type);
            }
            Run(proc.Body, scope, sink);
        }

        /// <summary>Implicit conversion of a value to a declared type, in storage form.</summary>
        static object Coerce(object v, string type)
        {
            var ct = ColType.FromDecl(type);
            if (v == null || ct == null) return v;
            // When a value cannot be converted to int, bit or uniqueidentifier, it is kept
            // unchanged and the call goes on. SQL Server stops with a conversion error in that
            // case.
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
            bool unique = false;
            if (k < t.Count && t[k].Is("UNIQUE")) { unique = true; k++; }
            string verb = t[0].Text.ToUpperInvariant(), what = k < t.Count ? t[k].Text.ToUpperInvariant() : "";
            if (verb == "CREATE" && (what == "PROC" || what == "PROCEDURE"))
            {
                var proc = Ddl.ParseProcedure(t);
                // A procedure of the same name is replaced without error. SQL Server rejects
                // CREATE PROCEDURE for an existing name with error 2714.
                cat.Procs[proc.Name] = proc;
                return;
            }
            if (verb == "CREATE" && what == "TABLE")
            {
                foreach (var sql in Ddl.CreateTable(t, ScriptMode)) Raw(sql);
                return;
            }
            if (verb == "CREATE" && what == "VIEW")
            {
                int p = k + 1;
                string name = TSql.ObjectName(t, ref p);
                int asAt = t.FindIndex(p, x => x.Is("AS"));
                if (ScriptMode) Raw($"DROP VIEW IF EXISTS {TSql.Quote(name)}");
                var body = t.GetRange(asAt + 1, t.Count - asAt - 1);
                var vt = Translate(body);
                Raw($"CREATE VIEW {TSql.Quote(name)} AS {TSql.Render(vt)}");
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
                string filter = where < 0 ? "" : " WHERE " + TSql.Render(TSql.Rewrite(t.GetRange(where + 1, t.Count - where - 1)));
                Raw($"CREATE {(unique ? "UNIQUE " : "")}INDEX {(ScriptMode ? "IF NOT EXISTS " : "")}{TSql.Quote(name)} ON {TSql.Quote(table)} ({string.Join(", ", cols)}){filter}");
                return;
            }
            // Other CREATE statements that SQL Server accepts, such as CREATE TRIGGER or CREATE
            // FUNCTION, end here with error 50000. CREATE CLUSTERED INDEX and CREATE NONCLUSTERED
            // INDEX end here too, because the word after CREATE or UNIQUE has to be INDEX.
            throw new TdsError(50000, $"'{verb} {what}' is not supported by the stand-in server.");
        }

        // ------------------------------------------------------------------ running SQL on SQLite
        object Eval(List<Tok> expr, Scope scope)
        {
            if (expr.Count == 1)
            {
                var t = expr[0];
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
            string sql = TSql.Render(toks);
            ForEachStatement(sql, scope, stmt =>
            {
                if (raw.sqlite3_column_count(stmt) > 0)
                {
                    var rs = ReadResult(stmt, toks, sql);
                    sink.Rows(rs);
                    sink.Done(CmdSelect, rs.Rows.Count, true);
                    return;
                }
                Step(stmt, sql);
                sink.Done(cmd, cmd != 0 ? raw.sqlite3_changes(db) : 0, cmd != 0);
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
            return e[0].Is("COUNT") ? ColType.Of(Kind.Int, 4) : null;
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
                        return ColType.FromDecl(r[2] as string);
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

        /// <summary>The current SQLite error as a SQL Server error (a foreign-key trigger's message names the constraint).</summary>
        TdsError Fail(string sql)
        {
            string msg = raw.sqlite3_errmsg(db).utf8_to_string() ?? "unknown SQLite error";
            // Every SQLite failure, unique and foreign-key violations included, is reported as
            // error 50000 with the SQLite message and the statement text. SQL Server uses its own
            // numbers instead, such as 2627 for a primary key or unique constraint and 547 for a
            // foreign key.
            return new TdsError(50000, $"{msg} Statement: {sql}");
        }
    }
}
