// Stand-in for SQL Server used by the tests and the example: command-line host.
// Usage: dotnet run --project stubs/SqlServer -- --port 14330 --database <file> --script db/schema.sql [--script more.sql]
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Threading;

namespace SqlServer
{
    internal static class Program
    {
        public static int Main(string[] args)
        {
            int port = 14330;
            string database = "standin.db";
            var scripts = new List<string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                switch (args[i])
                {
                    case "--port": port = int.Parse(args[i + 1]); break;
                    case "--database": database = args[i + 1]; break;
                    case "--script": scripts.Add(args[i + 1]); break;
                    default: Console.Error.WriteLine($"unknown option {args[i]}; usage: --port N --database FILE [--script FILE]..."); return 2;
                }
            }
            using var stop = new ManualResetEventSlim();
            Console.CancelKeyPress += (s, e) => { e.Cancel = true; stop.Set(); };
            using var term = PosixSignalRegistration.Create(PosixSignal.SIGTERM, c => { c.Cancel = true; stop.Set(); });
            using var server = StandInServer.Start(database, port, scripts.ToArray());
            Console.WriteLine($"SQL Server stand-in listening on 127.0.0.1:{server.Port} (database {database}); connection string: {server.ConnectionString}");
            stop.Wait();
            return 0;
        }
    }
}
