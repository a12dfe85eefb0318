/*
 * Reads the RelatoriosSiv_SIVPP_ServicosRealizados_View view into a read-only CSLA list with one
 * ServicosRealizadosSIVPPViewChildInfo per row, holding the service's date, values, status,
 * vehicle and invoice data. GetPorPeriodoTipo builds a filter on ServicoAberturaDataHora, and
 * DataPortal.Fetch routes it to DataPortal_Fetch. ExecuteFetch then creates each child through
 * NewServicosRealizadosViewChildInfo, whose constructor copies every column once. The child is a
 * plain class rather than a CSLA business object. Its properties are getters over those copied
 * fields, and PlacaOuChassi and StatusOrdemServicoValor are computed on each read.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVPP.Library.Listas;

namespace SIVRelatorios.Library.Views.ServicosRealizados
{
    /// <summary>
    /// Derives from no CSLA base, so it has no CSLA identity; it serves only as an item of the list
    /// below.
    /// </summary>
    public class ServicosRealizadosSIVPPViewChildInfo
    {
        #region Atributos
        /// <summary>
        /// Created with emptyIsMin false, so a null opening date read in FecthObject becomes an
        /// empty SmartDate that counts as the maximum date.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);
        private string _numeroOrdemServico = string.Empty;
        /// <summary>
        /// Net value, loaded from the ValorLiquido column; the field below holds the gross value
        /// from ValorBruto.
        /// </summary>
        private decimal _valorServico;
        private decimal _valorBrutoServico;
        private string _statusServico = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _marcaModelo = string.Empty;
        /// <summary>
        /// A null invoice number or net invoice value reads as 0 through SafeDataReader.
        /// </summary>
        private int _notaFiscalServicoNumero;
        private decimal _valorLiquidoNotaFiscal;
        private string _tipoServico = string.Empty;
        private string _servico = string.Empty;
        private string _serieNotaFiscal = string.Empty; 
        #endregion
        #region Propriedades
        /// <summary>
        /// Get
        /// </summary>
        public SmartDate AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public decimal ValorServico
        {
            get { return _valorServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string StatusOrdemServicoValor
        {
            // Passes the raw status code to StatusOrdemServicoListValue.GetValorStatus for its
            // display text; the code itself stays available through StatusServico.
            get { return StatusOrdemServicoListValue.GetValorStatus(_statusServico); }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string StatusServico
        {
            get { return _statusServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public bool Cancelado
        {
            get
            {
                // Exact ordinal match against "CA"; any other code, including an empty one,
                // returns false.
                if (_statusServico.Equals("CA"))
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string Placa
        {
            get { return _placa; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string PlacaOuChassi
        {
            // The plate when present, otherwise the chassis; when both are empty the result is
            // empty.
            get { return (String.IsNullOrEmpty(_placa)) ? _chassi : _placa; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }
        public decimal ValorLiquidoNotaFiscal
        {
            get { return _valorLiquidoNotaFiscal; }
        }
        /// <summary>
        /// Get 
        /// </summary>
        public int NotaFiscalServicoNumero
        {
            get { return _notaFiscalServicoNumero; }
        }
        public string TipoServico
        {
            get { return _tipoServico; }
        }
        public string Servico
        {
            get { return _servico; }
        }
        public string SerieNotaFiscal
        {
            get { return _serieNotaFiscal; }
        } 
        #endregion
        #region ChildCreateMethods
        /// <summary>
        /// Public factory used by the list's ExecuteFetch; the reader must already be positioned on
        /// a row.
        /// </summary>
        public static ServicosRealizadosSIVPPViewChildInfo NewServicosRealizadosViewChildInfo(SafeDataReader dr)
        {
            return new ServicosRealizadosSIVPPViewChildInfo(dr);
        }
        #endregion
        #region DataAcess-ChildLoadDataAfterReader
        private ServicosRealizadosSIVPPViewChildInfo(SafeDataReader dr)
        {
            FecthObject(dr);
        }
        private void FecthObject(SafeDataReader dr)
        {
            // DateTimeKind.Local tags the loaded value as local time. A null column yields an
            // empty SmartDate under the emptyIsMin false setting of the field's initial value.
            _aberturaDataHora = dr.GetSmartDate("ServicoAberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            // ValorServico is the net value from the ValorLiquido column, and ValorBrutoServico
            // comes from ValorBruto.
            _valorServico = dr.GetDecimal("ValorLiquido");
            _valorBrutoServico = dr.GetDecimal("ValorBruto");
            _statusServico = dr.GetString("StatusServico");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _marcaModelo = dr.GetString("MarcaModelo");
            // A service with no invoice shows number 0 here, because SafeDataReader maps the null
            // to 0.
            _notaFiscalServicoNumero = dr.GetInt32("NotaFiscalServicoNumero");
            _valorLiquidoNotaFiscal = dr.GetDecimal("ValorLiquidoNotaFiscal");
            _tipoServico = dr.GetString("TipoServico");
            _servico = dr.GetString("Servico");
            _serieNotaFiscal = dr.GetString("SerieNotaFiscal");
        } 
        #endregion
    }
    public class ServicosRealizadosSIVPPViewListInfo : ReadOnlyListBase<ServicosRealizadosSIVPPViewListInfo, ServicosRealizadosSIVPPViewChildInfo>
    {
		private ServicosRealizadosSIVPPViewListInfo()
		{
		}
		#region ParentCreateMethods
		/// <summary>
		/// Its only caller is GetPorPeriodoTipo. DataPortal.Fetch constructs the list privately and
		/// calls DataPortal_Fetch with this criteria.
		/// </summary>
		private static ServicosRealizadosSIVPPViewListInfo GetServicosRealizadosViewListInfo(string filter)
        {
            var criteria = new FilterCriteria(filter);
            return DataPortal.Fetch<ServicosRealizadosSIVPPViewListInfo>(criteria);
        }
		#endregion
        #region DataAcess
		private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Lifts the read-only lock and silences notifications while rows are added, then
            // restores both so consumers get a locked list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }
		private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // The view name has no trailing space, but the appended text starts with " WHERE ", so
            // the statement stays well formed.
            var commandText = "SELECT * FROM RelatoriosSiv_SIVPP_ServicosRealizados_View";

            // Compared with string.Empty rather than IsNullOrEmpty; GetPorPeriodoTipo always
            // supplies a non-empty filter.
            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // One child per row, in query order.
                        Add(ServicosRealizadosSIVPPViewChildInfo.NewServicosRealizadosViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion
        #region Exposed Methods
		public static ServicosRealizadosSIVPPViewListInfo GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // Dates use the "s" pattern yyyy-MM-ddTHH:mm:ss, and BETWEEN includes both ends.
            // tipoRelatorio is raw SQL placed before ORDER BY, so it must be empty or start with a
            // connective such as AND.
            var filter = string.Format("ServicoAberturaDataHora between '{0}' and '{1}' {2}  ORDER BY NumeroOrdemServico ", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio);
            return GetServicosRealizadosViewListInfo(filter);
        } 
        #endregion
		#region Data Access Criteria
		/// <summary>
		/// Holder for the filter text handed to DataPortal.Fetch.
		/// </summary>
		private class FilterCriteria
        {
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
		#endregion
    }
}
