/*
 * Reads the RelatoriosSiv_SIVPP_ServicoProprietario_View view into a read-only CSLA list of
 * ServicoProprietarioSIVPPViewChildInfo objects for reporting. GetPorPeriodo builds a date-range
 * WHERE fragment, and DataPortal.Fetch routes it to DataPortal_Fetch. ExecuteFetch then turns each
 * row into a child through Get and FetchObject. The order number and status are kept as text, and
 * each column is copied straight across with no fallback columns. Only the display getters replace
 * empty names, plates and chassis with "-".
 */
using Csla;
using Csla.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.ServicosProprietarios
{
    [Serializable()]
    public class ServicoProprietarioSIVPPViewChildInfo : ReadOnlyBase<ServicoProprietarioSIVPPViewChildInfo>
    {
        #region Atributos
        /// <summary>
        /// The order number is text here, and both ServicoNumeroString and GetIdValue work on this
        /// string.
        /// </summary>
        private string _numeroOrdemServico = String.Empty;
        private SmartDate _aberturaDataHora = new SmartDate(DateTime.Today);
        private string _tipoServico = String.Empty;
        private string _descricaoServico = String.Empty;
        private string _nomeRazaoSocial = String.Empty;
        private string _placa = String.Empty;
        private string _chassi = String.Empty;
        private string _marcaModelo = String.Empty;
        /// <summary>
        /// The status arrives as a text code; Cancelado checks it for "CA".
        /// </summary>
        private string _statusServico = String.Empty;
        #endregion

        #region Propriedades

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
                // string.Equals is an exact ordinal match, so "ca" or "CA " with a trailing space
                // return false.
                if (_statusServico.Equals("CA"))
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Marks the order number as primary key, not identity, for data-binding tools; callers
        /// read it through ServicoNumeroString.
        /// </summary>
        [DataObjectField(true, false)]
        private string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string DescricaoServico
        {
            get { return _descricaoServico; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public string NomeRazaoSocial
        {
            get
            {
                // Stores "-" in the field on the first read of an empty name, so later reads
                // return "-" directly.
                if (_nomeRazaoSocial.Equals(string.Empty))
                    _nomeRazaoSocial = "-";
                return _nomeRazaoSocial;
            }
        }

        public string Placa
        {
            get
            {
                // Same in-place substitution for an empty plate.
                if (_placa.Equals(string.Empty))
                    _placa = "-";
                return _placa;
            }
        }

        public string Chassi
        {
            get
            {
                // Same in-place substitution for an empty chassis.
                if (_chassi.Equals(string.Empty))
                    _chassi = "-";
                return _chassi;
            }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string ServicoNumeroString
        {
            // ToString on a string returns the same text, so this only pads with zeros on the left
            // to five characters: "42" becomes "00042". Longer text is returned unchanged, and
            // nothing checks that the text is numeric.
            get { return _numeroOrdemServico.ToString().PadLeft(5, '0'); }
        }

        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }
        #endregion

        #region Root/Child

		protected override object GetIdValue()
        {
            // The order-number text is what this object reports to CSLA as its identity.
            return _numeroOrdemServico;
        }

        /// <summary>
        /// Factory used by the list's ExecuteFetch; the reader must already be positioned on a row.
        /// </summary>
        internal static ServicoProprietarioSIVPPViewChildInfo Get(SafeDataReader dr)
        {
            return new ServicoProprietarioSIVPPViewChildInfo(dr);
        }

        #endregion

        #region DataAccess

        private ServicoProprietarioSIVPPViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        /// <summary>
        /// Carrega elementos do filho
        /// </summary>
        /// <param name="dr"></param>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader gives an empty string for a null order number, which
            // ServicoNumeroString then shows as "00000".
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            // A null date becomes an empty SmartDate, treated according to the EmptyIsMin flag of
            // the default value.
            _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin);
            _tipoServico = dr.GetString("TipoServico");
            _descricaoServico = dr.GetString("DescricaoServico");
            _nomeRazaoSocial = dr.GetString("Nome_RazaoSocial");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _marcaModelo = dr.GetString("MarcaModelo");
            _statusServico = dr.GetString("StatusServico");
        }
        private void FetchChildren(SafeDataReader dr)
        {
            
        }
        #endregion
    }

    [Serializable]
    public class ServicoProprietarioSIVPPViewListInfo : ReadOnlyListBase<ServicoProprietarioSIVPPViewListInfo, ServicoProprietarioSIVPPViewChildInfo>
    {
        private ServicoProprietarioSIVPPViewListInfo()
        {
        }
        #region ParentCreateMethods
        /// <summary>
        /// Its only caller is GetPorPeriodo. DataPortal.Fetch creates the list through the private
        /// constructor and calls DataPortal_Fetch with this criteria.
        /// </summary>
        private static ServicoProprietarioSIVPPViewListInfo Get(string filter)
        {
            var criteria = new FilterCriteria(filter);
            return DataPortal.Fetch<ServicoProprietarioSIVPPViewListInfo>(criteria);
        }
        #endregion
        #region DataAcess
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Lifts the read-only lock and silences notifications while rows are added, then
            // restores both so consumers receive a locked list.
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
            // The filter is appended verbatim after WHERE and may include an ORDER BY; an empty
            // filter returns every row of the view.
            string commandText = " SELECT * FROM RelatoriosSiv_SIVPP_ServicoProprietario_View ";

            if (!String.IsNullOrEmpty(criteria.Filter))
                commandText += " WHERE " + criteria.Filter;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        Add(ServicoProprietarioSIVPPViewChildInfo.Get(dr));
                    }
                }
            }
        }
        #endregion

        #region Exposed Methods

        public static ServicoProprietarioSIVPPViewListInfo GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // Dates use the "s" pattern yyyy-MM-ddTHH:mm:ss, and BETWEEN includes both ends.
            // tipoRelatorio is spliced in as raw SQL before ORDER BY, so it must be empty or start
            // with a connective such as AND.
            string filtro = String.Format("AberturaDataHora Between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio);

            return Get(filtro);
        }
        #endregion

        #region DataAccessCriteria
        /// <summary>
        /// Serializable holder for the filter text passed through DataPortal.Fetch.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public string Filter = String.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion
    }
}
