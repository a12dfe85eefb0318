/*
 * Represents one line of the per-contact cash closing report, built from either a SIVPP or a
 * SivWin view row. The two constructors have identical copying steps, so a change to one must be
 * repeated in the other. After construction, callers can add further amounts to a line through
 * IncrementarValorServico and IncrementarValorLiquidoRecebimento, the latter also counting
 * installments. ConcatenarPortariaInmetro adds further portaria labels to the same line. The
 * string getters format values for display and show "-" where the portaria label is missing.
 */
using System;
using SIVRelatorios.Library.Views.FechamentoCaixaPorContato;

namespace SIVRelatorios.Library.FechamentoCaixaPorContato
{
    public class ItensFechamentoCaixaPorContato
    {
        private String _numeroOrdemServico = string.Empty;
        public String NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public String NumeroOrdemServicoString
        {
            // Left-pads with zeros to six characters; for example, "123" becomes "000123". Longer
            // numbers are left as they are.
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        private String _portariaSubGrupoProjetoTipoServico = string.Empty;
        public String PortariaSubGrupoProjetoTipoServico
        {
            get
            {
                if (!string.IsNullOrEmpty(_portariaSubGrupoProjetoTipoServico))
                    return _portariaSubGrupoProjetoTipoServico;
                else
                    return "-";
            }
        }

        private String _placa = string.Empty;
        public String Placa
        {
            get { return _placa; }
        }

        private String _chassi = string.Empty;
        public String Chassi
        {
            get { return _chassi; }
        }

        public String PlacaOuChassi
        {
            get
            {
                if (string.IsNullOrEmpty(_placa))
                    return _chassi;
                else
                    return _placa;
            }
        }

        public String PlacaEChassi
        {
            get
            {
                // The format yields the plate, a space, one backslash, a space and then the
                // chassis. With no plate, only the chassis is shown.
                if (string.IsNullOrEmpty(_placa))
                    return _chassi;
                else
                    return string.Format("{0} \\ {1}", _placa, _chassi);
            }
        }

        private String _indicacao = string.Empty;
        public String Indicacao
        {
            get { return _indicacao; }
        }

        private String _formaPagamento = string.Empty;
        public String FormaPagamento
        {
            get { return _formaPagamento; }
            set { _formaPagamento = value; }
        }

        /// <summary>
        /// {0:C} formats with the currency symbol and rules of the current culture.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";
        private decimal _valorPagamento = 0;
        public decimal ValorPagamento
        {
            get { return _valorPagamento; }
            set { _valorPagamento = value; }
        }

        public String ValorPagamentoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorPagamento); }
        }

        private decimal _valorPagamentoBruto = 0;
        public decimal ValorPagamentoBruto
        {
            get { return _valorPagamentoBruto; }
            set { _valorPagamentoBruto = value; }
        }

        public String ValorPagamentoBrutoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorPagamentoBruto); }
        }

        private decimal _valorServico = 0;
        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        public String ValorServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServico); }
        }

        private String _tipoServico = string.Empty;
        public String TipoServico
        {
            get { return _tipoServico; }
        }

        private Boolean _cancelado = false;
        public Boolean Cancelado
        {
            get { return _cancelado; }
        }

        private String _aberturaDataHora = string.Empty;
        public String AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        private int _numeroParcelas = 0;
        public int NumeroParcelas
        {
            get { return _numeroParcelas; }
            set { _numeroParcelas = value; }
        }

        private int _sequencial = 1;
        public int Sequencial
        {
            get { return _sequencial; }
        }

        private string _contatoNomeRazaoSocial = string.Empty;
        public string ContatoNomeRazaoSocial
        {
            get { return _contatoNomeRazaoSocial; }
        }

        private String _numeroNotaFiscal = string.Empty;
        public String NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }
        
        public ItensFechamentoCaixaPorContato(FechamentoCaixaPorContatoSIVPPViewChild item, int sequencial)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _formaPagamento = item.FormaPagamento;
            _valorPagamento = item.ValorLiquidoRecebimento;
            _valorPagamentoBruto = item.ValorBrutoRecebimento;
            _valorServico = item.ValorServico;
            _tipoServico = item.TipoServico;
            _aberturaDataHora = item.DataAbertura;
            _cancelado = item.Cancelado;
            _contatoNomeRazaoSocial = item.ContatoNomeRazaoSocial;

            // A positive invoice number is used. Zero or less falls back to the NumeroNFSE text
            // from the view.
            if (item.NumeroNotaFiscal > 0)
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            else
                _numeroNotaFiscal = item.NumeroNFSE;

            _portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;
            // A cancelled row gets the suffix at once; for example, a portaria P1 becomes "P1 -
            // SERVIÇO CANCELADO".
            if (item.Cancelado)
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", _portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            
            // Each line starts with one installment. IncrementarValorLiquidoRecebimento relies on
            // this count when it decides whether to add more.
            _numeroParcelas = 1;
            
            _sequencial = sequencial;
        }

        public ItensFechamentoCaixaPorContato(FechamentoCaixaPorContatoSivWinViewChild item, int sequencial)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _formaPagamento = item.FormaPagamento;
            _valorPagamento = item.ValorLiquidoRecebimento;
            _valorPagamentoBruto = item.ValorBrutoRecebimento;
            _valorServico = item.ValorServico;
            _tipoServico = item.TipoServico;
            _aberturaDataHora = item.DataAbertura;
            _cancelado = item.Cancelado;
            _contatoNomeRazaoSocial = item.ContatoNomeRazaoSocial;

            if (item.NumeroNotaFiscal > 0)
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            else
                _numeroNotaFiscal = item.NumeroNFSE;

            _portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;
            if (item.Cancelado)
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", _portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            
            _numeroParcelas = 1;
            
            _sequencial = sequencial;
        }

        /// <summary>
        /// Adds the net amount to both the payment and the service value, and the gross amount to
        /// the gross payment only, so ValorServico grows by net values, not gross. The installment
        /// count is left unchanged.
        /// </summary>
        public void IncrementarValorServico(decimal valorPagamento, decimal valorPagamentoBruto)
        {
            this._valorPagamento += valorPagamento;
            this._valorPagamentoBruto += valorPagamentoBruto;
            this._valorServico += valorPagamento;
        }

        public void IncrementarValorLiquidoRecebimento(decimal ValorLiquidoRecebimento, decimal ValorBrutoRecebimento)
        {
            this._valorPagamento += ValorLiquidoRecebimento;
            this._valorPagamentoBruto += ValorBrutoRecebimento;

            // Counts another installment unless the form of payment is "-", or is "DINHEIRO" with
            // a nonzero count. Because the constructors start at 1, a DINHEIRO line stays at 1
            // however many amounts are added, while a line with any other form goes 1, 2, 3. The
            // comparisons are exact and case-sensitive, and a null FormaPagamento set through the
            // public setter would throw here.
            if (!_formaPagamento.Equals("DINHEIRO") || _numeroParcelas == 0)
                if (!_formaPagamento.Equals("-"))
                    _numeroParcelas++;
        }

        public void ConcatenarPortariaInmetro(String portariaInmetro)
        {
            // Skips a portaria already present anywhere in the text. This is a substring test, so
            // a label contained in a longer one already listed is also skipped.
            if (_portariaSubGrupoProjetoTipoServico.Contains(portariaInmetro))
                return;
            
            // For a cancelled line the suffix is added again with each new label. For example, "P1
            // - SERVIÇO CANCELADO" plus P2 becomes "P1 - SERVIÇO CANCELADO / P2 - SERVIÇO
            // CANCELADO".
            if (!_cancelado)
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} / {1}", _portariaSubGrupoProjetoTipoServico, portariaInmetro);
            else
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} / {1} - {2}", _portariaSubGrupoProjetoTipoServico, portariaInmetro, "SERVIÇO CANCELADO");
        }
    }
}
