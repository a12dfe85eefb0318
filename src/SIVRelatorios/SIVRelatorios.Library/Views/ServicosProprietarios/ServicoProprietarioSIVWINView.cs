/*
 * Loads rows of the RelatoriosSiv_SivWin_ServicosProprietario_View database view into a read-only
 * CSLA list for reporting, with one ServicoProprietarioSivWinViewChildInfo per row. A caller asks
 * ServicoProprietarioSivWinViewListInfo.GetPorPeriodo for a date range. That method builds a WHERE
 * fragment, wraps it in FilterCriteria and goes through DataPortal.Fetch, which runs
 * DataPortal_Fetch to open the connection and lets ExecuteFetch read each row into a child via
 * Get. Each child copies its columns once in FetchObject, taking a fallback column where the
 * preferred one comes back empty. After that it only exposes getters, some of which turn empty
 * text into "-".
 */
using Csla;
using Csla.Data;
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using SIV.Library.Servicos;

namespace SIVRelatorios.Library.Views.ServicosProprietarios
{
    /// <summary>
    /// One read-only row of the view. All fields are set once by FetchObject during construction
    /// and never change afterwards, except the "-" substitutions made by the name, plate and
    /// chassis getters.
    /// </summary>
    [Serializable()]
    public class ServicoProprietarioSivWinViewChildInfo : ReadOnlyBase<ServicoProprietarioSivWinViewChildInfo>
    {
        #region Atributos
        private int _numeroOrdemServico = 0;
        /// <summary>
        /// Starts as today's date, but FetchObject always replaces it. The value only matters
        /// because its EmptyIsMin flag is passed on to decide how an empty database date is
        /// treated.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(DateTime.Today);
        private string _tipoCsvNome = String.Empty;
        private string _portariaNome = String.Empty;
        private string _tipoLaudoNome = String.Empty;
        private string _subGrupoNome = String.Empty;
        private string _projetoSisLitIdentificacao = String.Empty;
        private string _nomeProjeto = String.Empty;
        private string _nomeRazaosocial = String.Empty;
        private string _placa = String.Empty;
        private string _chassi = String.Empty;
        private string _marcaModelo = String.Empty;
        private string _tipoServico = String.Empty;
        /// <summary>
        /// Combined display value: the first non-empty of the TipoCsvNome, TipoLaudoNome and
        /// ProjetoSisLitIdentificacao columns, filled in FetchObject.
        /// </summary>
        private string _tipoCSVLaudoProjeto = String.Empty;
        /// <summary>
        /// Combined display value: the first non-empty of the PortariaNome, SubGrupoNome and
        /// NomeProjeto columns.
        /// </summary>
        private string _portariaSubGrupoNomeProjeto = String.Empty;
        /// <summary>
        /// The status is kept twice from the same byte column: as a number here for Status and
        /// Cancelado, and as the StatusServico enum below for StatusString.
        /// </summary>
        private int _status = 0;
        private StatusServico _statusServicoEnum;
        #endregion

        #region Propriedades
        /// <summary>
        /// Get
        /// </summary>
        public int Status
        {
            get { return _status; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public string StatusString
        {
            // Enum.ToString gives the member name, or the number as text when the byte matches no
            // named member of StatusServico.
            get { return _statusServicoEnum.ToString(); }
        }

        /// <summary>
        /// Get
        /// </summary>
        public bool Cancelado
        {
            get
            {
                // Only raw status 2 counts as cancelled; every other value returns false,
                // including 0 when the column was null.
                if (_status == 2)
                    return true;
                return false;
            }
        }

        /// <summary>
        /// Marks the order number as primary key, not identity, for data-binding tools. The
        /// property is private, and callers see the number only through ServicoNumeroString.
        /// </summary>
        [DataObjectField(true, false)]
        private int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public string ServicoNumeroString
        {
            // Pads with zeros on the left to at least five digits, e.g. 42 becomes "00042"; a
            // number of six or more digits is returned unchanged.
            get { return _numeroOrdemServico.ToString().PadLeft(5, '0'); }
        }

        public DateTime AberturaDataHora
        {
            // Date returns the underlying DateTime, which for an empty SmartDate is the minimum or
            // maximum value, depending on EmptyIsMin.
            get { return _aberturaDataHora.Date; }
        }

        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public string PortariaNome
        {
            get { return _portariaNome; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public string SubGrupoNome
        {
            get { return _subGrupoNome; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string NomeProjeto
        {
            get { return _nomeProjeto; }
        }

        public string NomeRazaosocial
        {
            get
            {
                // Writes "-" into the field itself, so the substitution happens on the first read
                // and later reads return the stored "-".
                if (_nomeRazaosocial.Equals(string.Empty))
                    _nomeRazaosocial = "-";
                return _nomeRazaosocial;
            }
        }

        public string Placa
        {
            get
            {
                // Same in-place substitution as NomeRazaosocial: an empty plate becomes "-" and
                // stays so.
                if (_placa.Equals(string.Empty))
                    _placa = "-";
                return _placa;
            }
        }

        public string Chassi
        {
            get
            {
                // Same in-place substitution: an empty chassis becomes "-" and stays so.
                if (_chassi.Equals(string.Empty))
                    _chassi = "-";
                return _chassi;
            }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string TipoCSVLaudoProjeto
        {
            get { return _tipoCSVLaudoProjeto; }
        }

        public string PortariaSubGrupoNomeDescricao
        {
            get { return _portariaSubGrupoNomeProjeto; }
        }
        #endregion

        #region Root/Child

		protected override object GetIdValue()
        {
            // The opening date, not the order number, is what this object reports to CSLA as its
            // identity.
            return _aberturaDataHora;
        }

        /// <summary>
        /// Factory used by the list's ExecuteFetch; the reader must already be positioned on a row
        /// by Read().
        /// </summary>
        internal static ServicoProprietarioSivWinViewChildInfo Get(SafeDataReader dr)
        {
            return new ServicoProprietarioSivWinViewChildInfo(dr);
        }

        #endregion

        #region DataAccess

        private ServicoProprietarioSivWinViewChildInfo(SafeDataReader dr)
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
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            // SafeDataReader yields an empty SmartDate for a null column. The EmptyIsMin flag of
            // the default value decides whether that date counts as the minimum or the maximum.
            _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin);
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // SafeDataReader turns null strings into empty ones, so a null TipoCsvNome falls back
            // to TipoCsvSerproNome.
            if (_tipoCsvNome.Equals(String.Empty))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            _portariaNome = dr.GetString("PortariaNome");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _subGrupoNome = dr.GetString("SubGrupoNome");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _nomeProjeto = dr.GetString("NomeProjeto");
            _nomeRazaosocial = dr.GetString("Nome_RazaoSocial");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _marcaModelo = dr.GetString("MarcaModelo");
            // Brand and model fall back to MarcaModeloSerpro when MarcaModelo is null or empty.
            if (String.IsNullOrEmpty(_marcaModelo))
                _marcaModelo = dr.GetString("MarcaModeloSerpro");
            _tipoServico = dr.GetString("TipoServico");
            // Reads the raw TipoCsvNome column again rather than _tipoCsvNome, so the
            // TipoCsvSerproNome fallback above does not feed this chain. For example, with
            // TipoCsvNome empty, TipoCsvSerproNome "A" and TipoLaudoNome "B", TipoCsvNome shows
            // "A" but TipoCSVLaudoProjeto shows "B".
            _tipoCSVLaudoProjeto = dr.GetString("TipoCsvNome");
            if(String.IsNullOrEmpty(_tipoCSVLaudoProjeto))
                _tipoCSVLaudoProjeto = dr.GetString("TipoLaudoNome");
            if (String.IsNullOrEmpty(_tipoCSVLaudoProjeto))
                _tipoCSVLaudoProjeto = dr.GetString("ProjetoSisLitIdentificacao");
            // Takes the first non-empty of PortariaNome, SubGrupoNome and NomeProjeto; when all
            // three are empty the result stays empty.
            _portariaSubGrupoNomeProjeto = dr.GetString("PortariaNome");
            if (String.IsNullOrEmpty(_portariaSubGrupoNomeProjeto))
                _portariaSubGrupoNomeProjeto = dr.GetString("SubGrupoNome");
            if (String.IsNullOrEmpty(_portariaSubGrupoNomeProjeto))
                _portariaSubGrupoNomeProjeto = dr.GetString("NomeProjeto");
            // Status is read with GetByte, so the view column must be a tinyint for both
            // assignments to work.
            _statusServicoEnum = (StatusServico)dr.GetByte("Status");
            _status = dr.GetByte("Status");
        }
        private void FetchChildren(SafeDataReader dr)
        {
            
        }
        #endregion
    }

    [Serializable]
    public class ServicoProprietarioSivWinViewListInfo : ReadOnlyListBase<ServicoProprietarioSivWinViewListInfo, ServicoProprietarioSivWinViewChildInfo>
    {
        private ServicoProprietarioSivWinViewListInfo()
        {
        }
        #region ParentCreateMethods
        /// <summary>
        /// Its only caller is GetPorPeriodo. DataPortal.Fetch builds the list through the private
        /// constructor and dispatches to the DataPortal_Fetch overload whose parameter is
        /// FilterCriteria.
        /// </summary>
        private static ServicoProprietarioSivWinViewListInfo Get(string filter)
        {
            var criteria = new FilterCriteria(filter);
            return DataPortal.Fetch<ServicoProprietarioSivWinViewListInfo>(criteria);
        }
        #endregion
        #region DataAcess
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are silenced and the read-only lock is lifted so that ExecuteFetch can
            // Add rows. Both are switched back after loading, which hands consumers a locked list.
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            // The using block closes the connection once ExecuteFetch has read every row.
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
            // The filter is appended verbatim after WHERE, so it can also carry an ORDER BY, as
            // GetPorPeriodo's does. With an empty filter the whole view is returned.
            string commandText = " SELECT * FROM RelatoriosSiv_SivWin_ServicosProprietario_View ";

            if (!String.IsNullOrEmpty(criteria.Filter))
                commandText += " WHERE " + criteria.Filter;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.Text;
                cm.CommandText = commandText;

                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // One child per row, kept in the order the query returns them.
                    while (dr.Read())
                    {
                        Add(ServicoProprietarioSivWinViewChildInfo.Get(dr));
                    }
                }
            }
        }
        #endregion

        #region Exposed Methods
        public static ServicoProprietarioSivWinViewListInfo GetPorPeriodo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // Dates use the "s" sortable pattern yyyy-MM-ddTHH:mm:ss, and BETWEEN includes both
            // ends. tipoRelatorio is inserted as raw SQL between the range and ORDER BY, so it
            // must be empty or begin with a connective such as AND.
            string filtro = String.Format("AberturaDataHora Between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico ", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio);

            return Get(filtro);
        } 
        #endregion

        #region DataAccessCriteria
        /// <summary>
        /// Carries the filter text through DataPortal.Fetch; being serializable lets the criteria
        /// cross a remote data portal.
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
