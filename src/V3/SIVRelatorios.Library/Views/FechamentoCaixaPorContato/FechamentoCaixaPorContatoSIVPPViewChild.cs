/*
 * Holds one read-only row of the SIVPP report view, filled once from a SafeDataReader that is
 * positioned on the current row. The list calls the internal factory once per row. The private
 * constructor runs Fetch, which hands off to FetchObject to copy each column into a field and
 * normalise the payment form. The properties then shape those fields for display: they substitute
 * "-" for blanks and derive instalment numbers from Referencia. Only FormaPagamento and the two
 * receipt amounts have setters.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;
using Otimiza.Csla;
using SIVRelatorios.Library;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorContato
{    
    [Serializable()] 
    public class FechamentoCaixaPorContatoSIVPPViewChild : BusinessBase<FechamentoCaixaPorContatoSIVPPViewChild>
    {
        #region Variáveis

        #endregion

        #region Atributos
        
        private DateTime _aberturaDataHora = default(DateTime);        
        private decimal _valorServico = default(decimal);
        private decimal _valorBrutoRecebimento = default(decimal);
        private decimal _valorLiquidoRecebimento = default(decimal);
        private bool _lancamentoExcluido = default(bool);
        private string _numeroOrdemServico = string.Empty;
        private string _tipoServico = string.Empty;
        private string _situacao = string.Empty;
        private string _formaPagamento = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _contatoNomeRazaoSocial = string.Empty;
        private string _portariaInmetro = string.Empty;
        private string _referencia = string.Empty;
        /// <summary>
        /// Defaults to 1, so a Referencia without "/" reports a single instalment; NumeroParcelas
        /// overwrites it whenever it parses one.
        /// </summary>
        private int _numeroParcelas = 1;
        private string _numeroNFSE = string.Empty;
        private int _numeroNotaFiscal = default(int);
        
        #endregion

        #region Propriedades

        #region Propriedades SIVPP
        public string NumeroOrdemServico
        { get { return _numeroOrdemServico; } }

        /// <summary>
        /// The order number is already a string, so PadLeft only adds leading zeros up to six
        /// characters: "123" becomes "000123", and longer values stay as they are.
        /// </summary>
        public string NumeroOrdemServicoString
        { get { return _numeroOrdemServico.ToString().PadLeft(6,'0'); } }

        /// <summary>
        /// Writes "-" back into the field the first time an empty value is read, so later reads
        /// return "-" as well.
        /// </summary>
        public string TipoServico
        { get { if (_tipoServico.Equals(string.Empty)) { _tipoServico = "-"; } return _tipoServico; } }

        public string Situacao
        { get { return _situacao; } }

        /// <summary>
        /// True only for the exact, case-sensitive situation code "CA"; every other code counts as
        /// not cancelled.
        /// </summary>
        public bool Cancelado
        {
            get
            {
                if (_situacao.Equals("CA"))
                {
                    return true;
                }
                return false;
            }
        }

        /// <summary>
        /// Drops the time of day and keeps only the date part, in day, month, year order.
        /// </summary>
        public string DataAbertura
        { get { return _aberturaDataHora.ToString("dd/MM/yyyy"); } }

        public string FormaPagamento
        { get { return _formaPagamento; } set { _formaPagamento = value; } }

        /// <summary>
        /// Unlike Chassi, returns "-" without changing the field, so PlacaOuChassi still sees the
        /// empty placa.
        /// </summary>
        public string Placa
        { get { if (_placa.Equals(string.Empty)) { return "-"; } return _placa; } }

        public string Chassi
        { get { if (_chassi.Equals(string.Empty)) { _chassi = "-"; } return _chassi; } }
        
        /// <summary>
        /// Reads the raw fields, not the properties. An empty placa falls back to _chassi as
        /// stored, which is still empty unless the Chassi getter has already replaced it with "-".
        /// </summary>
        public string PlacaOuChassi
        { get { if (string.IsNullOrEmpty(_placa)) { return _chassi; } return _placa; } }

        public decimal ValorServico
        { get { return _valorServico; } }

        public decimal ValorBrutoRecebimento
        { get { return _valorBrutoRecebimento; } set { _valorBrutoRecebimento = value; } }

        public decimal ValorLiquidoRecebimento
        { get { return _valorLiquidoRecebimento; } set { _valorLiquidoRecebimento = value; } }

        public bool LancamentoExcluido
        { get { return _lancamentoExcluido; } }

        public string ContatoNomeRazaoSocial
        { get { if (_contatoNomeRazaoSocial.Equals(string.Empty)) { _contatoNomeRazaoSocial = "-"; } return _contatoNomeRazaoSocial; } }

        /// <summary>
        /// Substitutes "-" on each read without storing it; the field holds the view's Descricao
        /// column.
        /// </summary>
        public string PortariaInmetro
        { get { if (!string.IsNullOrEmpty(_portariaInmetro)) { return _portariaInmetro; } return "-"; } }

        public int NumeroParcelas
        {
            get
            {
                // Takes the segment after the first "/" as the total: "Parcela 2/3" yields 3.
                // TryParse writes 0 into the field when that segment is not a number, and the
                // field then keeps whatever was last parsed.
                if (_referencia.Contains("/")) { int.TryParse(_referencia.Split('/')[1], out _numeroParcelas); }
                return _numeroParcelas;
            }
        }

        public int OrdemParcelas
        {
            get
            {
                int ordemParcelas = 0;
                // Takes the segment before the first "/" and strips "Parcela " to get the
                // position: "Parcela 2/3" gives "2", hence 2. No "/" or an unparsable segment
                // gives 0.
                if (_referencia.Contains("/")) { int.TryParse(_referencia.Split('/')[0].Replace("Parcela ", string.Empty), out ordemParcelas); }
                return ordemParcelas;
            }
        }

        public string Referencia
        { get { return _referencia; } }

        public string NumeroNFSE
        { get { return _numeroNFSE; } }

        public int NumeroNotaFiscal
        { get { return _numeroNotaFiscal; } }
        #endregion
        #endregion

        #region Métodos auxiliares

        #endregion

        /// <summary>
        /// The order number string is the identity this object reports to the CSLA base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        #region Factory Methods
       
        /// <summary>
        /// Builds a row from the reader's current position; the reader must already have been
        /// advanced with Read.
        /// </summary>
        internal static FechamentoCaixaPorContatoSIVPPViewChild GetFechamentoCaixaPorContatoSIVPPViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorContatoSIVPPViewChild(dr);
        }

        #endregion

        #region Construtor
        
        private FechamentoCaixaPorContatoSIVPPViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Acesso a Dados
        private void Fetch(SafeDataReader dr)
        {            
            FetchObject(dr);
        }
        #endregion

        #region DataAccess

        /// <summary>
        /// Loads all FechamentoCaixaPorContatoSIVPPViewChild fields.
        /// </summary>
        /// <param name="dr">The SafeDataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {

            // SafeDataReader turns database nulls into empty strings, zero or false, so the string
            // fields never hold null and the Equals calls in the getters never see one.
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");
            _situacao = dr.GetString("Situacao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _formaPagamento = dr.GetString("FormaPagamento");
            _chassi = dr.GetString("Chassi");
            // Both spellings of the cash payment text, in any letter case, are shown as
            // "DINHEIRO". This runs after FormaPagamento is read and before the empty check below.
            if (_formaPagamento.ToUpper().Equals("A VISTA") ||
                _formaPagamento.ToUpper().Equals("À VISTA"))
            {
                _formaPagamento = "DINHEIRO";
            }
            // A blank payment form becomes "-" here at load time, so the property itself needs no
            // check.
            if (string.IsNullOrEmpty(_formaPagamento))
            {
                _formaPagamento = "-";
            }


            _placa = dr.GetString("Placa");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoRecebimento = dr.GetDecimal("ValorBrutoRecebimento");
            _valorLiquidoRecebimento = dr.GetDecimal("ValorLiquidoRecebimento");
            _lancamentoExcluido = dr.GetBoolean("LancamentoExcluido");
            // Column names differ from property names here: ContatoNome feeds
            // ContatoNomeRazaoSocial, and Descricao feeds PortariaInmetro.
            _contatoNomeRazaoSocial = dr.GetString("ContatoNome");
            _portariaInmetro = dr.GetString("Descricao");
            _referencia = dr.GetString("Referencia");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
        }

        #endregion

    }
}
