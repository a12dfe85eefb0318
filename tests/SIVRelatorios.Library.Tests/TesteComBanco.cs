using System;
using System.Data.SqlClient;
using System.IO;
using SqlServer;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SIVRelatorios.Library.Tests
{
    /// <summary>
    /// Base of the tests that read the database: each test gets the SQL Server stand-in on a free
    /// loopback port with a fresh database made from db/schema.sql, and the library pointed at it.
    /// </summary>
    public abstract class TesteComBanco : IDisposable
    {
        /// <summary>
        /// March 2024 from the first to the last day. The work order in TesteSivpp opens on the
        /// 10th, inside this range.
        /// </summary>
        protected static readonly DateTime Inicio = new DateTime(2024, 3, 1);
        protected static readonly DateTime Fim = new DateTime(2024, 3, 31);

        private readonly string _arquivo;
        private readonly StandInServer _servidor;

        protected TesteComBanco()
        {
            // A new file per test, so no rows carry over between tests. Dispose removes every temp
            // file whose name starts with this one.
            _arquivo = Path.Combine(Path.GetTempPath(), "siv-" + Guid.NewGuid().ToString("N") + ".db");
            _servidor = StandInServer.Start(_arquivo, 0, Path.Combine(Raiz(), "db", "schema.sql"));
            // Main, history and SIVPP connections all point at the same database, so one file
            // holds every table the library reads.
            Database.Connection = _servidor.ConnectionString;
            Database.HistoricoConnection = _servidor.ConnectionString;
            SIVPP.Library.Database.SivppConnection = _servidor.ConnectionString;
            // Runs after the connections are set, so the check sees the fresh database with no
            // SivPP row. ComIntegracaoSIVPP repeats it after inserting the row.
            RelatorioSIVParametros.VerificarIntegracaoSIVPP();
        }

        /// <summary>
        /// Runs a T-SQL batch through SqlClient, as any client of the database would.
        /// </summary>
        protected static void Executar(string sql)
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandText = sql;
                    cm.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// A text value as a T-SQL literal, NULL for null.
        /// </summary>
        protected static string Texto(string valor)
        {
            // The value is pasted in as is, so it must not contain a single quote.
            return valor == null ? "NULL" : "'" + valor + "'";
        }

        /// <summary>
        /// A number as a T-SQL literal, NULL for null.
        /// </summary>
        protected static string Numero(decimal? valor)
        {
            // Invariant culture keeps the decimal point a dot whatever the machine culture. For
            // example, 270.5 stays "270.5".
            return valor == null ? "NULL" : valor.Value.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Records the SIVPP module in the database and lets the library find it.
        /// </summary>
        protected static void ComIntegracaoSIVPP()
        {
            Executar("INSERT INTO Principal_DatabaseVersion (Modulo, Versao) VALUES ('SivPP', '1.0')");
            RelatorioSIVParametros.VerificarIntegracaoSIVPP();
        }

        /// <summary>
        /// Records the ITL that the reports name in their header.
        /// </summary>
        protected static void ComUnidadeOrganizacional(string nome)
        {
            Guid id = Guid.NewGuid();
            Executar(string.Format("INSERT INTO Principal_UnidadesOrganizacionais (Id, NomeRazaoSocial) VALUES ('{0}', '{1}')", id, nome));
            Executar(string.Format("INSERT INTO SivWin_ParametrosOperacionais (IdUnidadeOrganizacional) VALUES ('{0}')", id));
        }

        public void Dispose()
        {
            _servidor.Dispose();
            foreach (string arquivo in Directory.GetFiles(Path.GetTempPath(), Path.GetFileName(_arquivo) + "*"))
                File.Delete(arquivo);
        }

        private static string Raiz()
        {
            DirectoryInfo pasta = new DirectoryInfo(AppContext.BaseDirectory);
            // Climbs from the build output until a folder holds db/schema.sql. If no ancestor has
            // it, Parent becomes null and the loop throws.
            while (!File.Exists(Path.Combine(pasta.FullName, "db", "schema.sql")))
                pasta = pasta.Parent;
            return pasta.FullName;
        }
    }
}
