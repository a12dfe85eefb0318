/*
 * Loads the rows of the cash-closing-by-payment-method view into a read-only list and exposes each
 * row as a display-ready record. A public static query on the list builds a WHERE text from a date
 * range plus a caller fragment. The data portal then opens a connection, runs SELECT DISTINCT over
 * the view and passes each reader row to the child's factory. The factory copies the columns into
 * fields, applying fallbacks and normalizations. Several getters replace empty text with a
 * placeholder and store it back in the field, so later reads and AlterarItemCancelado see the
 * substituted value.
 */
using System;
using System.Collections.Generic;

using Csla;
using Csla.Data;

using Otimiza.Data.SqlClient;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento
{
    /// <summary>
    /// One row of the view, built only through the internal factory from a positioned
    /// SafeDataReader. Apart from the payment method and the two received amounts, its values
    /// cannot be changed from outside.
    /// </summary>
    [Serializable()]
    public class FechamentoCaixaPorFormaPagamentoSivWinViewChild : BusinessBase<FechamentoCaixaPorFormaPagamentoSivWinViewChild>
    {        
        /// <summary>
        /// Service order number. The reader yields 0 when the column is null, and GetIdValue
        /// returns this value as the row's identity.
        /// </summary>
        int _numeroOrdemServico = 0;
        string _tipoServico = String.Empty;
        /// <summary>
        /// Status code, read from a byte column and widened to int. Cancelado compares it with 2.
        /// </summary>
        int _situacao;
        string _marcaModelo = String.Empty;
        DateTime _aberturaDataHora;
        /// <summary>
        /// Launch date. A null column leaves DateTime.MinValue, which LancamentoData replaces with
        /// the opening date.
        /// </summary>
        DateTime _lancamentoData;
        string _formaPagamento = String.Empty;
        string _placa = String.Empty;
        string _chassi = String.Empty;
        decimal _valorServico;
        decimal _valorBrutoRecebimento;
        decimal _valorLiquidoRecebimento;
        string _indicacao = String.Empty;
        string _ordemServicoEmitidoUsuarioNome = String.Empty;
        bool _lancamentoExcluido;
        string _numeroNFSE = String.Empty;
        int _notaFiscalNumero;
        string _contratante = String.Empty;
        string _portariaInmetro = String.Empty;
        int _lancamentoSequencia;
        string _tipoCsvNome = String.Empty;

        public int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public string NumeroOrdemServicoString
        {
            // Zero-pads to at least six digits, so order 42 gives "000042". Numbers of six or more
            // digits come back unchanged.
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        public string TipoServico
        {
            get 
            {
                // An empty type becomes "-" and is written back to the field, so a later
                // AlterarItemCancelado appends to "-" rather than to an empty string.
                if (_tipoServico.Equals(String.Empty))
                {
                    _tipoServico = "-";
                }
                return _tipoServico; 
            }
        }

        public int Situacao
        {
            get { return _situacao; }
        }

        public bool Cancelado
        {
            get
            {
                // True only for status 2. Any other code, including 0 from a null column, gives
                // false.
                if (_situacao == 2)
                    return true;
                else
                    return false;
            }
        }

        public string DataAbertura
        {
            // A null opening date arrives as DateTime.MinValue and is shown formatted as such.
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public string LancamentoData
        {
            get 
            {
                // MinValue marks a null launch date. The opening date is stored in its place, so
                // every later read also returns the opening date.
                if (_lancamentoData == DateTime.MinValue)
                {
                    _lancamentoData = _aberturaDataHora;
                }

                return _lancamentoData.ToString("dd/MM/yyyy"); 
            }
        }

        public string MarcaModelo
        {
            get 
            {
                // Same placeholder rule as TipoServico: "-" is stored back. The fetch has already
                // tried MarcaModeloSerpro before reaching this point.
                if (_marcaModelo.Equals(String.Empty))
                {
                    _marcaModelo = "-";
                }
                return _marcaModelo;
            }
        }

        public string FormaPagamento
        {
            get { return _formaPagamento; }
            set { _formaPagamento = value; }
        }

        public string Placa
        {
            get 
            {
                // Returns "-" without storing it, so _placa stays empty and PlacaOuChassi can
                // still fall back to the chassis.
                if (_placa.Equals(String.Empty))
                {
                    return "-";
                }
                return _placa; 
            }
        }

        public string Chassi
        {
            get 
            {
                if (_chassi.Equals(String.Empty))
                {
                    // Stores "-" back into _chassi. Once this getter has run on an empty chassis,
                    // PlacaOuChassi returns "-" instead of an empty string.
                    _chassi = "-";
                }
                return _chassi; 
            }
        }

        /// <summary>
        /// Se placa esta vazia retorna Chassi, do contrario retorna Placa.
        /// Usado para ordem de serviço. Laudo e serviços avulsos usar outra propriedade.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                // Tests the raw field, not the Placa getter, so the plate placeholder never hides
                // the chassis here.
                if (String.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }

                return _placa;
            }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
        }
         
        /// <summary>
        /// Settable from outside, so callers can replace the fetched gross amount after loading.
        /// </summary>
        public decimal ValorBrutoRecebimento
        {
            get 
            {
                return _valorBrutoRecebimento; 
            }
            set 
            {
                _valorBrutoRecebimento = value;
            }
        }

        /// <summary>
        /// Also settable from outside, independently of the gross amount; nothing here keeps the
        /// two consistent.
        /// </summary>
        public decimal ValorLiquidoRecebimento
        {
            get 
            {
                return _valorLiquidoRecebimento;
            }
            set 
            {
                _valorLiquidoRecebimento = value;
            }
        }
        
        public string Indicacao
        {
            get 
            {
                // An empty referral is shown as "SEM INDICAÇÃO" and kept in the field for later
                // reads.
                if (_indicacao.Equals(String.Empty))
                {
                    _indicacao = "SEM INDICAÇÃO";
                }
                return _indicacao;
            }
        }
                         
        public string OrdemServicoEmitidoUsuarioNome
        {
            get 
            {
                // Reached only when both the user name column and the login column were empty at
                // fetch time. In that case "-" is stored.
                if (_ordemServicoEmitidoUsuarioNome.Equals(String.Empty))
                {
                    _ordemServicoEmitidoUsuarioNome = "-";
                } 
                return _ordemServicoEmitidoUsuarioNome;
            }
        }

        public bool LancamentoExcluido
        {
            get { return _lancamentoExcluido; }
        }
    
        public string NumeroNFSE
        {
            get { return _numeroNFSE; }
        }

        public int NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }

        public string Contratante
        {
            get
            {
                if (_contratante.Equals(String.Empty))
                {
                    _contratante = "-";
                }
                return _contratante;
            }
        }

        public string PortariaInmetro
        {
            get
            {
                // Already resolved at fetch time from PortariaInmetro, then SubGrupo, then
                // ProjetoSisLitIdentificacao. It is empty only if all three columns were empty.
                return _portariaInmetro;
            }
        }

        public int LancamentoSequencia
        {
            get { return _lancamentoSequencia; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }
 
        /// <summary>
        /// Identity is the service order number alone.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        #region Factory Methods

        /// <summary>
        /// The only way to build a row. The caller must already have moved the reader onto a row
        /// with Read, as ExecuteFetch does.
        /// </summary>
        internal static FechamentoCaixaPorFormaPagamentoSivWinViewChild GetFechamentoCaixaPorFormaPagamentoSivWinViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorFormaPagamentoSivWinViewChild(dr);
        }

        private FechamentoCaixaPorFormaPagamentoSivWinViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion
        #region Data Access
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Copies the current reader row into the fields by column name. SafeDataReader gives empty
        /// strings, zeros and DateTime.MinValue for nulls, and the Equals(string.Empty) and
        /// IsNullOrEmpty checks below rely on that.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");
            _situacao = dr.GetByte("Situacao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _lancamentoData = dr.GetDateTime("LancamentoData");
            _marcaModelo = dr.GetString("MarcaModelo");
            // Falls back to the MarcaModeloSerpro column when the primary make/model column is
            // empty.
            if (string.IsNullOrEmpty(_marcaModelo))
            {
                _marcaModelo = dr.GetString("MarcaModeloSerpro");
            }
            _formaPagamento = dr.GetString("FormaPagamento");
            _chassi = dr.GetString("Chassi");

            // Upper-cases before comparing, so any casing of "a vista" or "à vista" matches. For
            // example, "à vista" becomes "À VISTA" and the field is set to "DINHEIRO". This runs
            // before the empty check, which then turns an empty method into "-".
            if (_formaPagamento.ToUpper().Equals("A VISTA") || _formaPagamento.ToUpper().Equals("À VISTA"))
            {
                _formaPagamento = "DINHEIRO";
            }
            if (String.IsNullOrEmpty(_formaPagamento))
            {
                _formaPagamento = "-";
            }

            _indicacao = dr.GetString("Indicacao");
            _placa = dr.GetString("Placa");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoRecebimento = dr.GetDecimal("ValorBrutoRecebimento");
            _valorLiquidoRecebimento = dr.GetDecimal("ValorLiquidoRecebimento");
            _ordemServicoEmitidoUsuarioNome = dr.GetString("OrdemServicoEmitidoUsuarioNome");

            // Shows the login when the user name column is empty.
            if (string.IsNullOrEmpty(_ordemServicoEmitidoUsuarioNome))
            {
                _ordemServicoEmitidoUsuarioNome = dr.GetString("OrdemServicoEmitidoUsuarioLogin");
            }

            _lancamentoExcluido = dr.GetBoolean("LancamentoExcluido");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
            _contratante = dr.GetString("Contratante");
            _portariaInmetro = dr.GetString("PortariaInmetro");

            // First empty check falls back to SubGrupo. The second falls back to
            // ProjetoSisLitIdentificacao, so the first non-empty of the three columns wins.
            if (_portariaInmetro.Equals(string.Empty))
            {
                _portariaInmetro = dr.GetString("SubGrupo");
            }

            if (_portariaInmetro.Equals(string.Empty))
            {
                _portariaInmetro = dr.GetString("ProjetoSisLitIdentificacao");
            }

            _lancamentoSequencia = dr.GetInt32("LancamentoSequencia");

            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // Falls back to the TipoCsvSerproNome column when TipoCsvNome is empty.
            if (string.IsNullOrEmpty(_tipoCsvNome))
            {
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            }
        }

        #endregion

        /// <summary>
        /// Appends " - SERVIÇO CANCELADO" to the service type, so "X" becomes "X - SERVIÇO
        /// CANCELADO". Each call appends again. If the type was empty and its getter was never
        /// read, the result is " - SERVIÇO CANCELADO".
        /// </summary>
        public void AlterarItemCancelado()
        {
            _tipoServico = string.Format("{0} - {1}", _tipoServico, "SERVIÇO CANCELADO");
        }
    }

    #region List

    /// <summary>
    /// Read-only list of rows, created only through the two public static queries, which go through
    /// the data portal.
    /// </summary>
    [Serializable()]
    public class FechamentoCaixaPorFormaPagamentoSivWinViewList : ReadOnlyListBase<FechamentoCaixaPorFormaPagamentoSivWinViewList, FechamentoCaixaPorFormaPagamentoSivWinViewChild>
    {
        #region Factory Methods

        private FechamentoCaixaPorFormaPagamentoSivWinViewList()
        { 
            /* require use of factory method */
        }

        /// <summary>
        /// Private entry to the data portal. The filter must already hold the whole text that
        /// follows WHERE, including any ORDER BY clause.
        /// </summary>
        private static FechamentoCaixaPorFormaPagamentoSivWinViewList GetFechamentoCaixaPorFormaPagamentoSivWinViewList(string filter)
        {
            return DataPortal.Fetch<FechamentoCaixaPorFormaPagamentoSivWinViewList>(new FilterCriteria(filter));
        }
        #endregion

        #region Data Access
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Turns off list-change notifications and lifts read-only so that Add works while
            // loading. Both are restored only after the connection is disposed.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new System.Data.SqlClient.SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(System.Data.SqlClient.SqlConnection cn, FilterCriteria criteria)
        {
            // DISTINCT drops rows that repeat in every column of the view. With an empty filter no
            // WHERE is added, and therefore no ORDER BY either.
            string strSql = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_FechamentoCaixaPorFormaPagamento_View ";
            if (criteria.Filter != string.Empty)
            {
                strSql = strSql + "WHERE " + criteria.Filter;
            }
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = strSql;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // Each reader row becomes one child, in the order the query returns them.
                    while (dr.Read())
                    {
                        this.Add(FechamentoCaixaPorFormaPagamentoSivWinViewChild.GetFechamentoCaixaPorFormaPagamentoSivWinViewChild(dr));
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// Keeps rows opened within the period that have ValorRecebimento present, or
        /// ValorDinheiroRecebimento present and above zero. BETWEEN includes both ends. Dates use
        /// the "s" pattern yyyy-MM-ddTHH:mm:ss, so a final date at midnight leaves out later times
        /// that day. sqlTipoServico is inserted verbatim between the date range and ORDER BY, so it
        /// must be empty or begin with a connective such as AND.
        /// </summary>
        public static FechamentoCaixaPorFormaPagamentoSivWinViewList GetSomenteComRecebimentoPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string sqlTipoServico)
        {
            return GetFechamentoCaixaPorFormaPagamentoSivWinViewList(string.Format
                (
                    "(ValorRecebimento IS NOT NULL OR (ValorDinheiroRecebimento IS NOT NULL AND ValorDinheiroRecebimento > 0)) " +
                    "AND " +
                    "AberturaDataHora between '{0}' and '{1}' {2} " +
                    "ORDER BY NumeroOrdemServico ASC, TipoServico, FormaPagamento",
                    dataInicial.ToString("s"),
                    dataFinal.ToString("s"),
                    sqlTipoServico
                ));
        }

        public static FechamentoCaixaPorFormaPagamentoSivWinViewList GetTodasPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string sqlTipoServico)
        {
            // Same period and type filter without the received-amount condition. The ORDER BY
            // columns come in as the fourth format argument and give the same sort as the other
            // query.
            return GetFechamentoCaixaPorFormaPagamentoSivWinViewList(string.Format
                (
                    " AberturaDataHora between '{0}' and '{1}' {2} " +
                    "ORDER BY {3}",
                    dataInicial.ToString("s"),
                    dataFinal.ToString("s"),
                    sqlTipoServico,
                    "NumeroOrdemServico ASC, TipoServico, FormaPagamento"
                ));
        }

        #region Nested Class

        /// <summary>
        /// Carries the filter text to DataPortal_Fetch; Serializable lets the data portal serialize
        /// it.
        /// </summary>
        [Serializable()]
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

    #endregion
}
