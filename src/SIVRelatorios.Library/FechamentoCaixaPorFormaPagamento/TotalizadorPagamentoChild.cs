/*
 * Holds the total for one payment form: a count, net and gross service amounts, and its share of
 * an overall total computed by SetPercentual. Instances are built only through the static factory.
 */
namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    public class TotalizadorPagamentoChild
    {
        #region [1. ATRIBUTOS DE CLASSE]
        private const string FORMATAR_MOEDA = "{0:C}";
        /// <summary>
        /// Starts at 0, unlike the referrer and ordinance totals, so Quantidade equals the count
        /// passed to the factory.
        /// </summary>
        private int _quantidade;
        private decimal _valorServico;
        private decimal _valorServicoBruto;
        private decimal _percentualServico;
        private string _formaPagamento = string.Empty;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]

        public string FormaPagamento
        {
            get { return _formaPagamento; }
            set { _formaPagamento = value; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
            set { _valorServico = value; }
        }

        public string ValorServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServico); }
        }

        public decimal ValorServicoBruto
        {
            get { return _valorServicoBruto; }
            set { _valorServicoBruto = value; }
        }

        public string ValorServicoBrutoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServicoBruto); }
        }

        public string PercentualServico
        {
            // Shows the ratio in the current culture's percent format; PercentualServicoDecimal
            // gives the raw ratio.
            get { return _percentualServico.ToString("P"); }
        }

        public decimal PercentualServicoDecimal
        {
            get { return _percentualServico; }
        }
        #endregion [2. PROPRIEDADES DE LEITURA E ESCRITA]

        #region [3. CONSTRUTORES]

        private TotalizadorPagamentoChild(string formaPagamento, int quantidade, decimal valorServico, decimal valorServicoBruto )
        {
            _formaPagamento = formaPagamento;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoBruto += valorServicoBruto;
        }
        #endregion [3. CONSTRUTORES]

        #region [4. CAMPOS PUBLICOS]
        /// <summary>
        /// Divides ValorServico by the given total, e.g. 300 of 1200 gives 0.25. A zero total
        /// throws, the exception is swallowed, and the earlier ratio stays.
        /// </summary>
        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                _percentualServico = _valorServico / valorTotal;
            }
            catch
            {
            
            }
        }
        #endregion [4. CAMPOS PUBLICOS]

        #region [5. METODOS DE CLASSE]
        public static TotalizadorPagamentoChild NewTotalizadorPagamentoChild(string formaPagamento, int quantidade, decimal valorServico, decimal valorServicoBruto)
        {
            return new TotalizadorPagamentoChild(formaPagamento, quantidade, valorServico, valorServicoBruto);
        }
        #endregion [5. METODOS DE CLASSE]
    }
}
