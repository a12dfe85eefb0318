/*
 * Holds one read-only row of the SivWin report view, loaded from a SafeDataReader through the
 * internal factory, the private constructor, Fetch and then FetchObject. Compared with the SIVPP
 * row, the order number is an int, and the situation is a byte code checked against
 * StatusServico.Cancelada. FetchObject fills PortariaInmetro and TipoCsvNome from fallback columns
 * when the first choice is empty, and it normalises the payment form. The properties format fields
 * for display, and some of them write "-" into their field on the first read.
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
    public class FechamentoCaixaPorContatoSivWinViewChild : BusinessBase<FechamentoCaixaPorContatoSivWinViewChild>
    {
        #region Variáveis

        #endregion

        #region Atributos

        private int _numeroOrdemServico = default(int);        
        /// <summary>
        /// Stored as an int but loaded from a byte column, so it only ever holds 0 to 255.
        /// </summary>
        private int _situacao = default (int);
        private DateTime _aberturaDataHora = default(DateTime);        
        private decimal _valorServico = default(decimal);
        private decimal _valorBrutoRecebimento = default(decimal);
        private decimal _valorLiquidoRecebimento = default(decimal);
        private bool _lancamentoExcluido = default(bool);
        private string _tipoServico = string.Empty;
        private string _formaPagamento = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _contatoNomeRazaoSocial = string.Empty;
        private string _portariaInmetro = string.Empty;
        /// <summary>
        /// Holds TipoCsvNome, or TipoCsvSerproNome when that column is empty.
        /// </summary>
        private string _tipoCsvNome = string.Empty;
        private string _numeroNFSE = string.Empty;
        private int _numeroNotaFiscal = default(int);

        #endregion

        #region Propriedades
        public int NumeroOrdemServico
        { get { return _numeroOrdemServico; } }

        /// <summary>
        /// Zero-pads the integer to six digits: 42 becomes "000042", and numbers with more digits
        /// are unchanged.
        /// </summary>
        public string NumeroOrdemServicoString
        { get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); } }
        
        /// <summary>
        /// Replaces an empty value with "-" in the field itself, so later reads return "-"
        /// directly.
        /// </summary>
        public string TipoServico
        { get { if (_tipoServico.Equals(string.Empty)) { _tipoServico = "-"; } return _tipoServico; } }

        public int Situacao
        { get { return _situacao; } }

        public bool Cancelado
        {
            get
            {
                // Compares the raw byte code with the enum value; any other code, including
                // undefined ones, counts as not cancelled.
                if (_situacao == (int)StatusServico.Cancelada)
                {
                    return true;
                }
                return false;
            }
        }

        public string DataAbertura
        { get { return _aberturaDataHora.ToString("dd/MM/yyyy"); } }

        public string FormaPagamento
        { get { return _formaPagamento; } set { _formaPagamento = value; } }

        /// <summary>
        /// Returns "-" without changing the field, so PlacaOuChassi still sees the empty placa and
        /// falls back to _chassi as stored.
        /// </summary>
        public string Placa
        { get { if (_placa.Equals(string.Empty)) { return "-"; } return _placa; } }

        public string Chassi
        { get { if (_chassi.Equals(string.Empty)) { _chassi = "-"; } return _chassi; } }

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
        /// No "-" substitution here, so an empty result means all three candidate columns were
        /// empty.
        /// </summary>
        public string PortariaInmetro
        { get {return _portariaInmetro; } }

        public string TipoCsvNome
        { get { return _tipoCsvNome; } }

        public string NumeroNFSE
        { get { return _numeroNFSE; } }

        public int NumeroNotaFiscal
        { get { return _numeroNotaFiscal; } }
        #endregion

        #region Métodos auxiliares

        #endregion

        /// <summary>
        /// The integer order number is the identity this object reports to the CSLA base class.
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
        internal static FechamentoCaixaPorContatoSivWinViewChild GetFechamentoCaixaPorContatoSivWinViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorContatoSivWinViewChild(dr);
        }

        #endregion

        #region Construtor
        
        private FechamentoCaixaPorContatoSivWinViewChild(SafeDataReader dr)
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
        /// Loads all FechamentoCaixaPorContatoSivWinViewChild fields.
        /// </summary>
        /// <param name="dr">The SafeDataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");                        
            // GetByte requires a byte-sized column value, which widens into the int field.
            _situacao = dr.GetByte("Situacao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _formaPagamento = dr.GetString("FormaPagamento");     
            _chassi = dr.GetString("Chassi");
            // Both spellings of cash payment, in any letter case, become "DINHEIRO", and then an
            // empty form becomes "-".
            if (_formaPagamento.ToUpper().Equals("A VISTA") || 
                _formaPagamento.ToUpper().Equals("À VISTA"))
            {
                _formaPagamento = "DINHEIRO";
            }
            if (string.IsNullOrEmpty(_formaPagamento))
            {
                _formaPagamento = "-";
            }


            _placa = dr.GetString("Placa");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoRecebimento = dr.GetDecimal("ValorBrutoRecebimento");
            _valorLiquidoRecebimento = dr.GetDecimal("ValorLiquidoRecebimento");
            _lancamentoExcluido = dr.GetBoolean("LancamentoExcluido");
            _contatoNomeRazaoSocial = dr.GetString("ContatoNome");
            // Falls back first to SubGrupo and then to ProjetoSisLitIdentificacao, keeping the
            // first non-empty value. SafeDataReader returns empty strings for nulls, so Equals
            // never sees null here.
            _portariaInmetro = dr.GetString("PortariaInmetro");
            if (_portariaInmetro.Equals(string.Empty)) { _portariaInmetro = dr.GetString("SubGrupo"); }
            if (_portariaInmetro.Equals(string.Empty)) { _portariaInmetro = dr.GetString("ProjetoSisLitIdentificacao"); }
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // The CSV type name uses the same empty-then-fallback rule, with TipoCsvSerproNome as
            // the alternative.
            if (string.IsNullOrEmpty(_tipoCsvNome)) { _tipoCsvNome = dr.GetString("TipoCsvSerproNome"); }
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
        }

        #endregion

    }
}
