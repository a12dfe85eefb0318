/*
 * Holds the total for one referrer in the report: the name, a count, net and gross captured
 * amounts, and a share of an overall total set through SetPercentual. Instances come only from the
 * static factory, which calls the private constructor.
 */
using System;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class TotalizadorIndicacaoChild
    {
        #region [1. ATRIBUTOS DE CLASSE]
        private const string FORMATAR_MOEDA = "{0:C}";
        private decimal _valorCaptacao;
        private decimal _valorCaptacaoBruto;
        private decimal _percentualServico;
        private string _nome = string.Empty;
        /// <summary>
        /// Starts at 1 and the constructor adds the passed count, so NewTotalizadorIndicacaoChild
        /// with quantidade 1 yields Quantidade 2. The decimal fields start at 0, so adding to them
        /// equals assigning.
        /// </summary>
        private int _quantidade = 1;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]

        public string Nome
        {
            get { return _nome; }
            set { _nome = value; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public decimal ValorCaptacao
        {
            get { return _valorCaptacao; }
            set { _valorCaptacao = value; }
        }

        public string ValorCaptacaoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorCaptacao); }
        }

        public decimal ValorCaptacaoBruto
        {
            get { return _valorCaptacaoBruto; }
            set { _valorCaptacaoBruto = value; }
        }

        public string ValorCaptacaoBrutoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorCaptacaoBruto); }
        }

        public string PercentualServico
        {
            // Uses the current culture's percent format, e.g. a ratio of 0.25 is shown as 25
            // percent; Percentual gives the raw ratio.
            get { return _percentualServico.ToString("P"); }
        }

        public decimal Percentual
        {
            get { return _percentualServico; }
        }
        #endregion [2. PROPRIEDADES DE LEITURA E ESCRITA]

        #region [3. CONSTRUTORES]

        private TotalizadorIndicacaoChild(string nome, int quantidade, decimal valorCaptacao, decimal valorCaptacaoBruto)
        {
            _nome = nome;
            _quantidade += quantidade;
            _valorCaptacao += valorCaptacao;
            _valorCaptacaoBruto += valorCaptacaoBruto;
        }
        #endregion [3. CONSTRUTORES]

        #region [4. CAMPOS PUBLICOS]

        /// <summary>
        /// Stores ValorCaptacao divided by the given total, e.g. 250 of 1000 gives 0.25. A zero
        /// total throws inside and the exception is swallowed, so the previous ratio remains (0 if
        /// it was never set).
        /// </summary>
        public void SetPercentual(decimal valorTotal)
        {
            try
            {
                _percentualServico = _valorCaptacao / valorTotal;
            }
            catch
            {
            }
        }
        #endregion [4. CAMPOS PUBLICOS]

        #region [5. METODOS DE CLASSE]

        public static TotalizadorIndicacaoChild NewTotalizadorIndicacaoChild(string nome, int quantidade, decimal valorCaptacao, decimal valorCaptacaoBruto)
        {
            return new TotalizadorIndicacaoChild(nome, quantidade, valorCaptacao, valorCaptacaoBruto);
        }
        #endregion [5. METODOS DE CLASSE]
    }
}
