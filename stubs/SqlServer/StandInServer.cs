// Stand-in for SQL Server used by the tests and the example: listens on loopback, speaks TDS, runs everything on SQLite.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;

namespace SqlServer
{
    /// <summary>A SQL Server stand-in for System.Data.SqlClient: TDS 7.4 on 127.0.0.1, SQLite underneath.</summary>
    public sealed class StandInServer : IDisposable
    {
        readonly string file;
        readonly Catalog catalog = new Catalog();
        readonly TcpListener listener;
        readonly Thread acceptThread;
        readonly ConcurrentDictionary<Session, byte> sessions = new ConcurrentDictionary<Session, byte>();
        int nextSpid = 51;
        volatile bool stopping;

        public int Port { get; }

        /// <summary>A System.Data.SqlClient connection string for this server.</summary>
        public string ConnectionString => $"Data Source=127.0.0.1,{Port};Initial Catalog=SIV;User ID=sa;Password=sa;Encrypt=False;Pooling=false";

        StandInServer(string databaseFile, int port, string[] scripts)
        {
            file = Path.GetFullPath(databaseFile);
            foreach (var s in scripts ?? new string[0]) ExecuteScript(s);
            listener = new TcpListener(IPAddress.Loopback, port);
            listener.Start();
            Port = ((IPEndPoint)listener.LocalEndpoint).Port;
            acceptThread = new Thread(AcceptLoop) { IsBackground = true, Name = "SqlServer stand-in accept" };
            acceptThread.Start();
        }

        /// <summary>Opens (or creates) the SQLite database file, runs the T-SQL scripts and starts listening; port 0 picks a free port.</summary>
        public static StandInServer Start(string databaseFile, int port, params string[] scriptFiles) => new StandInServer(databaseFile, port, scriptFiles);

        /// <summary>Runs a T-SQL script (batches separated by GO lines, or statements ended by ';').</summary>
        public void ExecuteScript(string path)
        {
            using var engine = new Engine(catalog, file) { ScriptMode = true };
            engine.BeginTran();   // one transaction for the whole script (much faster); nested BEGIN/COMMIT in the script only count
            foreach (var batch in TSql.SplitOnGo(File.ReadAllText(path)))
            {
                try { engine.RunBatch(batch, new Scope(), NullSink.Instance); }
                catch (TdsError e) { throw new InvalidOperationException($"{Path.GetFileName(path)}: {e.Message}\nBatch:\n{batch}", e); }
            }
            if (engine.InTransaction) engine.CommitTran(true);
        }

        void AcceptLoop()
        {
            while (!stopping)
            {
                Socket s;
                try { s = listener.AcceptSocket(); }
                catch (Exception) { if (stopping) return; continue; }
                try
                {
                    var session = new Session(s, new Engine(catalog, file), Interlocked.Increment(ref nextSpid));
                    sessions[session] = 0;
                    new Thread(() => { try { session.Run(); } finally { sessions.TryRemove(session, out _); } }) { IsBackground = true, Name = "SqlServer stand-in session" }.Start();
                }
                catch (Exception e) { Console.Error.WriteLine("stand-in: cannot serve a connection: " + e.Message); try { s.Dispose(); } catch { } }
            }
        }

        /// <summary>Stops listening and closes all client connections.</summary>
        public void Dispose()
        {
            stopping = true;
            try { listener.Stop(); } catch { }
            foreach (var s in sessions.Keys) s.Close();
            acceptThread.Join(2000);
        }
    }
}
