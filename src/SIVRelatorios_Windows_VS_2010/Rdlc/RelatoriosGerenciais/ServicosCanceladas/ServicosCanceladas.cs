/*
 * Builds the cancelled-services report for a period and report type. It combines rows from the
 * SivWin view and, when the SIVPP integration parameter is on, from the SIVPP view. The private
 * constructor chooses the sources from the report type and builds a filter fragment for each
 * source. ObterItensSivWin and ObterItensSIVPP then append cancelled rows to one list while
 * counting every row seen. Both loaders share _sequencial, _totalCanceladas and _totalAbertas, so
 * numbering and totals continue across sources. The percentage is computed last, and
 * GetDataSetRepresentation turns the finished object into a DataSet for the report.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using System.IO;
using System.Data;
using Csla;
using OtimizaCsla.Data;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.Parametros;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.ServicosCanceladas;

namespace SIVRelatorios.Library.ServicosCanceladas
{
    [Serializable]
    public class ServicosCanceladas:ReadOnlyBase<ServicosCanceladas>
    {
        #region Atributos

        private DateTime _dataInicial = DateTime.MinValue;
        private string _dataInicialString = string.Empty;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _dataFinalString = string.Empty;
        private string _nomeItl = string.Empty;

        private int _totalCanceladas = 0;
        private int _totalAbertas = 0;
        private decimal _porcentagem = 0;

        private int _sequencial = 0;

        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        private List<ItensServicosCanceladas> _itens = new List<ItensServicosCanceladas>();

        #endregion

        #region Propriedades

        /// <summary>
        /// Excluded from XML serialization. The list still reaches the report through the
        /// "ListaServicos" table built in GetDataSetRepresentation.
        /// </summary>
        [XmlIgnore]
        public List<ItensServicosCanceladas> Itens { get { return _itens; } }

        public DateTime DataInicial { get { return _dataInicial; } }
        public string DataInicialString { get { return _dataInicialString; } }

        public DateTime DataFinal { get { return _dataFinal; } }
        public string DataFinalString { get { return _dataFinalString; } }

        public int TotalCanceladas { get { return _totalCanceladas; } }
        public int TotalAbertas { get { return _totalAbertas; } }

        public string NomeItl { get { return _nomeItl; } }

        public decimal Porcentagem { get { return _porcentagem; } }

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio { get { return _tipoRelatorio; } }

        public string TipoRelatorioString { get { return TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio); } }

        #endregion

        #region Comportamentos

        /// <summary>
        /// Returns the cancelled count as the CSLA identity value.
        /// </summary>
        protected override object GetIdValue() { return _totalCanceladas; }

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("CanceladasGet");
        }

        /// <summary>
        /// Does not call CanGetObject itself. All loading happens in the constructor it invokes.
        /// </summary>
        public static ServicosCanceladas GetServicosCanceladas(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new ServicosCanceladas(dataInicial, dataFinal, tipoRelatorio);
        }

        /// <summary>
        /// Constructor Local.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        private ServicosCanceladas(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _tipoRelatorio = tipoRelatorio;
            _dataFinal = dataFinal;
            _dataInicial = dataInicial;

            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itl.NomeRazaoSocial;

            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Auditoria))
            {
                string sqlTipoRelatorioSivWin = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);
                // The end date is passed as one day after dataFinal, e.g. 30/06 is sent as 01/07.
                // The fragment from DefinirSqlTipoRelatorioSivWin goes in as the filter argument.
                ServicosCanceladasSivWinViewList servicosCanceladasSivWinViewListItens = ServicosCanceladasSivWinViewList.GetPorPeriodoTipoServico(_dataInicial, _dataFinal.AddDays(1),sqlTipoRelatorioSivWin);
                ObterItensSivWin(servicosCanceladasSivWinViewListItens);
            }

            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {
                //Validar se o Parâmetro Integração SIVPP está habilitado.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string sqlTipoRelatorioSivPP = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);
                    ServicosCanceladasSIVPPViewList servicosCanceladasSIVPPViewListItens = ServicosCanceladasSIVPPViewList.GetPorPeriodoTipoServico(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorioSivPP);
                    // Runs after the SivWin load, so SIVPP rows are appended after the SivWin rows
                    // and continue their numbering. For example, 3 SivWin cancellations make the
                    // first SIVPP item number 4.
                    ObterItensSIVPP(servicosCanceladasSIVPPViewListItens);
                }
            }

            if (_totalAbertas != 0)
            {
                // Multiplying by 100 as a decimal before dividing keeps the fraction, e.g. 5
                // cancelled of 40 read gives 500 / 40 = 12.5. With no rows read, the division is
                // skipped and the value stays 0.
                _porcentagem = (Convert.ToDecimal(100) * _totalCanceladas) / _totalAbertas;
            }
        }
        private void ObterItensSivWin(ServicosCanceladasSivWinViewList servicosCanceladasSivWinViewListItens)
        {
            foreach (var item in servicosCanceladasSivWinViewListItens)
            {
                // Only cancelled rows become report items. Every row read, cancelled or not,
                // counts toward _totalAbertas, which is the denominator of the percentage.
                if (item.Cancelado)
                {
                    ItensServicosCanceladas itensServicosCanceladas = new ItensServicosCanceladas(item, ++_sequencial);
                    _itens.Add(itensServicosCanceladas);
                    _totalCanceladas++;
                }
                _totalAbertas++;
            }

        }
        private void ObterItensSIVPP(ServicosCanceladasSIVPPViewList servicosCanceladasSIVPPViewListItens)
        {
            foreach (var item in servicosCanceladasSIVPPViewListItens)
            {
                // Same rule as the SivWin loader. The SIVPP row goes through the other
                // ItensServicosCanceladas constructor.
                if (item.Cancelado)
                {
                    ItensServicosCanceladas itensServicosCanceladas = new ItensServicosCanceladas(item, ++_sequencial);
                    _itens.Add(itensServicosCanceladas);
                    _totalCanceladas++;
                }
                _totalAbertas++;
            }

        }

        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sqlTipoRelatorio = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    sqlTipoRelatorio += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    sqlTipoRelatorio += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    sqlTipoRelatorio += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    sqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    sqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Auditoria:
                    sqlTipoRelatorio += " AND (TipoServico = 'LA' OR TipoServico = 'SA') ";
                    break;
            }
            return sqlTipoRelatorio;
        }
        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string sqlTipoRelatorio = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sqlTipoRelatorio += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    sqlTipoRelatorio += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    sqlTipoRelatorio += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    sqlTipoRelatorio += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }
            return sqlTipoRelatorio;
        }

        /// <summary>
        /// Método utilizado para Geração do DataSet.
        /// </summary>
        /// <returns></returns>
        public DataSet GetDataSetRepresentation()
        {
            // ObjectAdapter.Fill adds the table "ServicosCanceladas" from this object's
            // properties, then "ListaServicos" from Itens, both into the DataSet named
            // "ServicosCanceladasDataSet".
            DataSet dsServico = new DataSet("ServicosCanceladasDataSet");
            ObjectAdapter objectAdapter = new ObjectAdapter();
            objectAdapter.Fill(dsServico, "ServicosCanceladas", this);
            objectAdapter.Fill(dsServico, "ListaServicos", this.Itens);

            return dsServico;
        }

        /// <summary>
        /// Método para exportar o DataSet.
        /// </summary>
        /// <param name="fileName"></param>
        /// <returns></returns>
        public DataSet SaveXmlSchema(string fileName)
        {
            // Any existing file at the path is deleted first. The schema of a freshly built
            // DataSet is then written there, and that DataSet is returned with its data.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
        #endregion
    }
}
