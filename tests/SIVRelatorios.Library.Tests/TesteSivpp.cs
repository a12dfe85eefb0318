/*
 * Adds to the database base class the SIVPP rows that documents and the CIPP read. Inserir turns
 * an anonymous object into a parameterised INSERT, Consultar reads one value back, and
 * CenarioOrdemServico writes one linked work-order scenario. The Guid fields are the keys that tie
 * those rows together. ComParametrosFotos changes the parameters row that CenarioOrdemServico
 * writes, so it must be called after it.
 */
using System;
using System.Data.SqlClient;
using System.Reflection;

namespace SIVRelatorios.Library.Tests
{
    /// <summary>
    /// Rows of the SIVPP side (company, work order, items, service, equipment, contacts) that the
    /// documents and the CIPP read, inserted with plain INSERT statements.
    /// </summary>
    public abstract class TesteSivpp : TesteComBanco
    {
        /// <summary>
        /// Instance fields, so each test instance gets new keys. Empresa links the company to its
        /// parameters; Os links the order, item and equipment; ServicoCipp links the item, the
        /// service and its norms.
        /// </summary>
        protected readonly Guid Empresa = Guid.NewGuid();
        protected readonly Guid Os = Guid.NewGuid();
        protected readonly Guid ItemCipp = Guid.NewGuid();
        protected readonly Guid ServicoCipp = Guid.NewGuid();
        protected readonly Guid Equipamento = Guid.NewGuid();
        protected readonly Guid Proprietario = Guid.NewGuid();
        protected readonly Guid Inspetor = Guid.NewGuid();
        protected readonly Guid Responsavel = Guid.NewGuid();
        protected readonly Guid Inspecao = Guid.NewGuid();

        /// <summary>
        /// Inserts one row; the columns are the properties of <paramref name="valores"/>.
        /// </summary>
        protected static void Inserir(string tabela, object valores)
        {
            // Property names become both the column names and the parameter names, built in the
            // same loop. So the two lists stay aligned whatever order GetProperties returns.
            // Example: new { Id = x, Nome = "A" } gives INSERT INTO t (Id, Nome) VALUES (@Id,
            // @Nome).
            PropertyInfo[] colunas = valores.GetType().GetProperties();
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                using (SqlCommand cm = cn.CreateCommand())
                {
                    string nomes = string.Empty, parametros = string.Empty;
                    foreach (PropertyInfo coluna in colunas)
                    {
                        nomes += (nomes.Length > 0 ? ", " : string.Empty) + coluna.Name;
                        parametros += (parametros.Length > 0 ? ", @" : "@") + coluna.Name;
                        // AddWithValue infers the SQL type from the CLR value, so a byte, bool or
                        // decimal property is sent as that type.
                        cm.Parameters.AddWithValue("@" + coluna.Name, coluna.GetValue(valores, null));
                    }
                    // The table name is placed in the text rather than passed as a parameter,
                    // since SQL parameters can only carry values.
                    cm.CommandText = string.Format("INSERT INTO {0} ({1}) VALUES ({2})", tabela, nomes, parametros);
                    cm.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Returns the first column of the first row, or null when the query returns no rows, as
        /// ExecuteScalar does.
        /// </summary>
        protected static object Consultar(string sql)
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandText = sql;
                    return cm.ExecuteScalar();
                }
            }
        }

        /// <summary>
        /// Company 0012 (ITL Vitória), its parameters, work order 000123 with a CIPP item of a service
        /// with two norms, the tank, its owner, the inspector and the technical manager.
        /// </summary>
        protected void CenarioOrdemServico(string numeroRncTipo = "OS")
        {
            Inserir("SIVPP_EmpresasDadosInmetroComFinanceiro_View", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, NomeRazaoSocial = "ITL VITÓRIA",
                CpfCnpj = "12345678000199", Municipio = "VITÓRIA", UF = "ES", NumeroOiapp = "12", NumeroOiva = "34", NumeroLi = "7",
                CarimboCIV = "CARIMBO CIV", CarimboCIPP = "CARIMBO CIPP" });
            Inserir("SIVPP_Parametros_View", new { Id = Guid.NewGuid(), Principal_EmpresasId = Empresa, NumeroRNCTipo = numeroRncTipo, UsarNumeroOSInspecao = false,
                PastaFotos = "/fotos" });
            // Placa is empty on the order; the plate is on the equipment row instead. NotaFiscal 0
            // leaves the order without an invoice number.
            Inserir("SIVPP_OrdensServico_View", new { Id = Os, Numero = "000123", NumeroSequencialOs = 123, Placa = "", Chassi = "9BWZZZ377VT004251",
                DataAbertura = new DateTime(2024, 3, 10, 8, 0, 0), Principal_ContatosProprietarioId = Proprietario, NotaFiscal = 0 });
            // The net value 270 is 300 minus the 30 discount.
            Inserir("SIVPP_OrdensServicoItens_View", new { Id = ItemCipp, SIVPP_OrdensServicoId = Os, SIVPP_ServicosId = ServicoCipp, Ordem = 1,
                TipoServico = "CIPP", NomeServico = "INSPEÇÃO CIPP", Situacao = (byte)1, Inspecao = true, ValidadeMes = 12, Valor = 300m, ValorDesconto = 30m, ValorLiquido = 270m });
            Inserir("SIVPP_Servicos", new { Id = ServicoCipp, Descricao = "INSPEÇÃO DE TANQUE", TipoServico = "CIPP", Procedimentos = "PO-01,PO-02", InstrucoesTrabalho = "IT-05" });
            // Two norms on the same service, both with NormasDeContrucao false.
            Inserir("SIVPP_ServicosDocumentosInspecao", new { Id = Guid.NewGuid(), SIVPP_ServicosId = ServicoCipp, Norma = "NBR 7503", NormasDeContrucao = false });
            Inserir("SIVPP_ServicosDocumentosInspecao", new { Id = Guid.NewGuid(), SIVPP_ServicosId = ServicoCipp, Norma = "RTQ 5", NormasDeContrucao = false });
            Inserir("SIVPP_Equipamentos_View", new { Id = Equipamento, SIVPP_OrdensServicoId = Os, NumeroEquipamento = "EQ-77", EquipamentoInspecao = "EQ-77",
                TipoEquipamento = "TANQUE", Fabricante = "RANDON", DataConstrucao = new DateTime(2015, 6, 1), Placa = "MTQ1234", Calotas = 4.5m, Costados = 5m });
            Inserir("Principal_Contatos", new { Id = Proprietario, NomeRazaoSocial = "TRANSPORTES ACME", CpfCnpj = "11222333000181" });
            // Inspector and technical manager share one table and differ only by their Guid keys.
            Inserir("SIVPP_ResponsaveisInspecao", new { Id = Inspetor, Nome = "JOÃO INSPETOR", CPF = "11122233344", Crea = "ES-1", Carimbo = "INSP" });
            Inserir("SIVPP_ResponsaveisInspecao", new { Id = Responsavel, Nome = "MARIA ENGENHEIRA", CPF = "55566677788", Crea = "ES-2", Carimbo = "RT" });
        }

        /// <summary>
        /// The company's photo parameters (standard CIV photo: front, "DIA") and photo folder.
        /// </summary>
        protected void ComParametrosFotos(string pastaFotos)
        {
            Inserir("SIVPP_ParametrosFotos", new { Id = Guid.NewGuid(), Principal_EmpresaId = Empresa, TamanhoFoto = 30, AlturaFoto = 480, LarguraFoto = 640,
                FotoPadraoCIV = "DIA", ValidarVideos = false, CopiarVideos = false, TamanhoMinimoVideo = 0, FormatoVideo = "mp4" });
            // The UPDATE has no WHERE, so it sets the folder on every parameters row. Call this
            // after CenarioOrdemServico, or there is no row to change.
            Executar(string.Format("UPDATE SIVPP_Parametros_View SET PastaFotos = '{0}'", pastaFotos));
            // Clears the static Instance, which outlives a single test, so any value left by an
            // earlier test is gone before the new photo parameters are read.
            SIVPP.Library.ParametrosFotos.ParametrosFotoLocal.Instance = null;
        }
    }
}
