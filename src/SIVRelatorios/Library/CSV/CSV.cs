/*
 * Builds a read-only CSLA report of the CSV records issued in a date range, along with the name of
 * the organizational unit taken from the operating parameters. GetCSV runs the private
 * constructor, which picks a filter-building method by the fluxo argument. It passes the resulting
 * condition text and the period to CsvViewList.GetPorPeriodoTipoCSV and wraps each returned row in
 * an ItensCSV numbered from 1. The filter methods read _tipoCSV, so it is assigned before they
 * run. CanGetObject is a separate role check that the constructor does not perform itself.
 */
using System;
using System.Collections.Generic;
using Csla;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.Parametros;
using SIVRelatorios.Library.Views.CSV;

namespace SIVRelatorios.Library.CSV
{
    [Serializable]
    public class CSV : ReadOnlyBase<CSV>
    {
        private DateTime _dataInicial = DateTime.MinValue;
        public DateTime DataInicial
        {
            get { return this._dataInicial; }
            set { this._dataInicial = value; }
        }

        public String DataInicialString
        {
            get { return this._dataInicial.ToString("dd/MM/yyyy"); }
        }

        private DateTime _dataFinal = DateTime.MaxValue;
        public DateTime DataFinal
        {
            get { return this._dataFinal; }
            set { this._dataFinal = value; }
        }

        public String DataFinalString
        {
            get { return this._dataFinal.ToString("dd/MM/yyyy"); }
        }

        private string _tipoCSV = string.Empty;
        public String TipoCSV
        {
            get { return this._tipoCSV; }
        }

        private string _nomeItl = string.Empty;
        public String NomeItl
        {
            get { return this._nomeItl; }
        }

        private decimal _quantidadeTotal;
        public decimal QuantidadeTotal
        {
            get { return this._quantidadeTotal; }
        }

        private List<ItensCSV> _itensCsv = new List<ItensCSV>();
        public List<ItensCSV> ItensCsv
        {
            get { return this._itensCsv; }
        }

        private int _sequencia;

        #region Propriedades Base

        protected override object GetIdValue()
        {
            return null;
        }

        #endregion

        #region Factory method

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("CSVGet");
        }

        public static CSV GetCSV(DateTime dataInicial, DateTime dataFinal, string tipoCSV, string fluxo)
        {
            return new CSV(dataInicial, dataFinal, tipoCSV, fluxo);
        }

        #endregion

        private CSV(DateTime dataInicial, DateTime dataFinal, string tipoCSV, string fluxo)
        {
            this._dataInicial = dataInicial;
            this._dataFinal = dataFinal;
            this._tipoCSV = tipoCSV;

            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            this._nomeItl = itl.NomeRazaoSocial;

            string tipoCSVFiltro = string.Empty;

            // The comparison is exact and case-sensitive. Any other fluxo leaves the filter empty,
            // so no type or service condition is added here.
            if (fluxo == "DENATRAN")
                tipoCSVFiltro = DefinirTipoCSV();
            else if (fluxo == "SISCSV")
                tipoCSVFiltro = DefinirTipoCSVSerpro();
            else if (fluxo == "TODOS")            
                tipoCSVFiltro = DefinirTIpoCSVTodos();
            
            
            // The upper bound is moved one day later, so a final date at midnight still takes in
            // records from that whole day. Passing DateTime.MaxValue as the final date makes
            // AddDays throw ArgumentOutOfRangeException.
            CsvViewList cSVItens = CsvViewList.GetPorPeriodoTipoCSV(this._dataInicial, this._dataFinal.AddDays(1), tipoCSVFiltro);

            this.ObterItensCSV(cSVItens);
        }

        /// <summary>
        /// Pre-incrementing the shared _sequencia numbers the items 1, 2, 3 and so on. A second
        /// call would continue from the last number and append to the same list.
        /// </summary>
        private void ObterItensCSV(CsvViewList _cSVItens)
        {
            foreach (CsvViewChild item in _cSVItens)
            {
                this._itensCsv.Add(new ItensCSV(item, ++this._sequencia));
            }

            this._quantidadeTotal = (decimal)this._itensCsv.Count;
        }

        private string DefinirTipoCSV()
        {
            string TipoCSV = string.Empty;

            if (!_tipoCSV.Equals("TODOS"))
                TipoCSV = string.Format(" AND TipoCsvNome = '{0}' AND TipoServico = 'LD'", _tipoCSV.Replace("'", "''"));
            else
                TipoCSV = " AND TipoServico = 'LD'";
            
            TipoCSV = string.Format(" {0} AND {1} ", TipoCSV, "StatusInspecao <> 3");
            return TipoCSV;
        }

        private string DefinirTipoCSVSerpro()
        {
            string TipoCSV = string.Empty;

            if (!_tipoCSV.Equals("TODOS"))
                TipoCSV = string.Format(" AND TipoCsvSerproNome = '{0}' AND TipoServico = 'SR'", _tipoCSV.Replace("'", "''"));
            else
                TipoCSV = " AND TipoServico = 'SR'";

            // SISCSV rows are further limited to those with CsvAssinadoSerpro = 1 and
            // EnviadoOtimiza = 1.
            TipoCSV = string.Format(" {0} AND {1} ", TipoCSV, "CsvAssinadoSerpro = 1 AND EnviadoOtimiza = 1");
            return TipoCSV;
        }

        private string DefinirTIpoCSVTodos()
        {
            String TipoCSV = String.Empty;
            // Ignores _tipoCSV entirely and joins the SR rule and the LD rule of the two methods
            // above with OR, so no type name restriction applies.
            TipoCSV = " AND ((TipoServico = 'SR' AND CsvAssinadoSerpro = 1 AND EnviadoOtimiza = 1) OR (TipoServico = 'LD' AND StatusInspecao <> 3))";
            return TipoCSV;
        }
    }
}
