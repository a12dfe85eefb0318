/*
 * Holds the total for one ordinance: a count, net and gross service amounts, the average per
 * service, and the share of an overall total set through SetPercentual. Instances are made only by
 * the static factory.
 */
using System;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class TotalizadorPortariaChild
    {
        #region [1. ATRIBUTOS DE CLASSE]
        private const string FORMATAR_MOEDA = "{0:C}";
        private decimal _valorServico;
        private decimal _valorServicoBruto;
        private decimal _percentualServico;
        private decimal _valorMedioServico;
        private string _portaria = string.Empty;
        /// <summary>
        /// Starts at 1 and the constructor adds the passed count, so a factory call with quantidade
        /// 2 yields Quantidade 3.
        /// </summary>
        private int _quantidade = 1;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]

        public string Portaria
        {
            get { return _portaria; }
            set { _portaria = value; }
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

        /// <summary>
        /// Net service value per counted service, e.g. 300 over 3 gives 100. A count of 0 returns 0
        /// instead of dividing.
        /// </summary>
        public decimal ValorMedioServico
        {
            get
            {
                if (_quantidade != 0)
                {
                    return _valorServico / _quantidade;
                }
                return 0; 
            }
        }

        /// <summary>
        /// Computes the same average, caches it in _valorMedioServico on each read and formats it
        /// as currency. With a count of 0 it returns the plain text '0' and leaves the cached value
        /// unchanged.
        /// </summary>
        public string ValorMedioServicoString
        {
            get 
            {
                if (_quantidade != 0)
                {
                    _valorMedioServico = _valorServico / _quantidade;
                    return string.Format(FORMATAR_MOEDA, _valorMedioServico);
                }
                return "0";
            }
        }

        public string PercentualString
        {
            get { return _percentualServico.ToString("P"); }
        }

        public decimal Percentual
        {
            get { return _percentualServico; }
        }
        #endregion [2. PROPRIEDADES DE LEITURA E ESCRITA]

        #region [3. CONSTRUTORES]

        private TotalizadorPortariaChild(string portaria, int quantidade, decimal valorServico, decimal valorServicoBruto)
        {
            _portaria = portaria;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoBruto += valorServicoBruto;
        }
        #endregion [3. CONSTRUTORES]

        #region [4. CAMPOS PUBLICOS]

        /// <summary>
        /// Divides ValorServico by the given total, e.g. 150 of 600 gives 0.25. On a zero total the
        /// exception is swallowed and the earlier ratio remains.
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

        public static TotalizadorPortariaChild NewTotalizadorPortariaChild(string portaria, int quantidade, decimal valorServico, decimal valorServicoBruto)
        {
            return new TotalizadorPortariaChild(portaria, quantidade, valorServico, valorServicoBruto);
        }
        #endregion [5. METODOS DE CLASSE]
    }
}
