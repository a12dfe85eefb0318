/*
 * Represents one service-order payment row of the cash-closing report.
 * FechamentoCaixaPorFormaPagamentoSIVPPViewList builds it through the internal factory, and
 * FetchObject copies the row's columns into fields. While loading, it also turns cash spellings
 * into "DINHEIRO" and an empty payment form into "-". Unlike the other report rows, it derives
 * from BusinessBase and can change after loading. The payment form and both received amounts have
 * setters, and AlterarItemCancelado rewrites the service type. Several getters swap empty text for
 * a placeholder. Some store that placeholder in the field, so what later reads see depends on
 * which getters ran first.
 */
using System;
using System.Text;
using Csla;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class FechamentoCaixaPorFormaPagamentoSIVPPViewChild : BusinessBase<FechamentoCaixaPorFormaPagamentoSIVPPViewChild>
    {
        #region Atributos

        string _numeroOrdemServico = string.Empty;
        string _tipoServico = string.Empty;
        string _situacao = string.Empty;
        DateTime _aberturaDataHora;
        DateTime _lancamentoData;
        string _marcaModelo = string.Empty;
        string _formaPagamento = string.Empty;
        string _placa = string.Empty;
        string _chassi = string.Empty;
        decimal _valorServico;
        decimal _valorBrutoRecebimento;
        decimal _valorLiquidoRecebimento;
        string _indicacao = string.Empty;
        string _ordemServicoEmitidoUsuarioNome = string.Empty;
        bool _lancamentoExcluido;
        string _numeroNFSE = string.Empty;
        int _notaFiscalNumero;
        string _contratante = string.Empty;
        string _portariaInmetro = string.Empty;
        int _lancamentoSequencia;

        #endregion

        #region Propriedades

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        /// <summary>
        /// Left-pads the order number with zeros to six characters, so "123" becomes "000123"; a
        /// value already six or more characters long is returned unchanged.
        /// </summary>
        public string NumeroOrdemServicoString
        {
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// An empty service type is replaced by "-" and stored. After this getter runs,
        /// AlterarItemCancelado builds on "-" instead of an empty string.
        /// </summary>
        public string TipoServico
        {
            get
            {
                if (_tipoServico.Equals(String.Empty))
                {
                    _tipoServico = "-";
                }
                return _tipoServico;
            }
        }

        public string Situacao
        {
            get { return _situacao; }
        }

        public bool Cancelado
        {
            get
            {
                if (_situacao.Equals("CA"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string DataAbertura
        {
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public string LancamentoData
        {
            get {
                // A missing launch date arrives as DateTime.MinValue and is overwritten with the
                // opening date, so from then on the field holds the opening date.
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

        /// <summary>
        /// Returns "-" for an empty plate without changing the field, unlike Chassi, which stores
        /// its placeholder.
        /// </summary>
        public string Placa
        {
            get
            {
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
                    _chassi = "-";
                }
                return _chassi;
            }
        }

        public string PlacaOuChassi
        {
            get 
            {
                // Tests the raw plate field. When the plate is empty, this returns the chassis
                // field as it stands: empty until the Chassi getter has run, "-" afterwards.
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

        public decimal ValorBrutoRecebimento
        {
            get { return _valorBrutoRecebimento; }
            set { _valorBrutoRecebimento = value; }
        }

        public decimal ValorLiquidoRecebimento
        {
            get { return _valorLiquidoRecebimento; }
            set { _valorLiquidoRecebimento = value; }
        }

        public string Indicacao
        {
            get
            {
                // An empty referral is replaced by "SEM INDICAÇÃO", and that text is stored in the
                // field on first read.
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

        /// <summary>
        /// Returns "-" for an empty value without storing it; the field is loaded from the view's
        /// Descricao column.
        /// </summary>
        public string PortariaInmetro
        {
            get 
            {
                if (!String.IsNullOrEmpty(_portariaInmetro))
                {
                    return _portariaInmetro;
                }
                return "-";
            }
        }

        public int LancamentoSequencia
        {
            get { return _lancamentoSequencia; }
        }
        #endregion

        #region Métodos


        /// <summary>
        /// CSLA uses the service order number as this row's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        internal static FechamentoCaixaPorFormaPagamentoSIVPPViewChild GetFechamentoCaixaPorFormaPagamentoSIVPPViewChild(Csla.Data.SafeDataReader dr)
        {
            return new FechamentoCaixaPorFormaPagamentoSIVPPViewChild(dr);
        }

        private FechamentoCaixaPorFormaPagamentoSIVPPViewChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            // SafeDataReader supplies an empty string, zero, false or DateTime.MinValue for null
            // columns, which the placeholder getters and LancamentoData rely on.
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");
            _situacao = dr.GetString("Situacao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _lancamentoData = dr.GetDateTime("LancamentoData");
            _marcaModelo = dr.GetString("MarcaModelo");
            
            _formaPagamento = dr.GetString("FormaPagamento");
            _chassi = dr.GetString("Chassi");
            // The payment form is upper-cased only for this test, so "a vista" or "à vista" in any
            // letter case is stored as "DINHEIRO". The empty check runs afterwards and turns an
            // empty value into "-".
            if (_formaPagamento.ToUpper().Equals("A VISTA") || _formaPagamento.ToUpper().Equals("À VISTA"))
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
            _indicacao = dr.GetString("Indicacao");            
            _ordemServicoEmitidoUsuarioNome = dr.GetString("OrdemServicoEmitidoUsuarioNome");
            _lancamentoExcluido = dr.GetBoolean("LancamentoExcluido");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _notaFiscalNumero = dr.GetInt32("NotaFiscalNumero");
            _contratante = dr.GetString("Contratante");
            // PortariaInmetro takes its value from the view's Descricao column.
            _portariaInmetro = dr.GetString("Descricao");
            _lancamentoSequencia = dr.GetInt32("LancamentoSequencia");

        }

        /// <summary>
        /// Método que adiciona uma string sobre o tipo do último serviço realizado
        /// sob um item na lista que esteja cancelado.
        /// </summary>
        public void AlterarItemCancelado()
        {
            // Appends on every call, so a second call repeats the suffix. If the field is still
            // empty, "" becomes " - SERVIÇO CANCELADO".
            _tipoServico = String.Format("{0} - {1}", _tipoServico, "SERVIÇO CANCELADO");
        }
        #endregion

    }
}
