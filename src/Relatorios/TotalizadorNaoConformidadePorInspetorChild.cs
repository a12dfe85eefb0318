    /*
     * Holds one inspector's tally for a non-conformity report: the inspector's name, a count and
     * that count's share of a total. Items come from the static factory. Quantidade may be changed
     * afterwards, so SetPercentual must then be called with the overall total, because Percentual
     * stores the last computed fraction instead of deriving it on each read.
     */
    using System;

namespace SIVRelatorios.Library.NaoConformidades
{
    [Serializable()]
    public class TotalizadorNaoConformidadePorInspetorChild
    {
        #region Campos

        private string _nomeInspetor = string.Empty;
        private decimal _percentual;
        /// <summary>
        /// Starts at 1 and the constructor adds the passed count, so passing 4 stores 5.
        /// </summary>
        private int _quantidade = 1;

        #endregion

        #region Propriedades
        
        public string NomeInspetor
        {
            get { return _nomeInspetor; }
        }

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        /// <summary>
        /// Decimal de percentual
        /// </summary>
        public decimal Percentual
        {
            get { return _percentual; }
        }
        
        /// <summary>
        /// Converte o decimal _percentual em uma string de percentual
        /// </summary>
        public string PercentualString
        {
            // Uses the current culture's percent format, so 0.5 is shown as 50 with two decimals
            // and a percent sign.
            get { return _percentual.ToString("P"); }
        }

        #endregion

        #region Métodos        

        #region Construtores

        private TotalizadorNaoConformidadePorInspetorChild(string nomeInspetor, int quantidade)
        {            
            _nomeInspetor               = nomeInspetor;
            _quantidade                 += quantidade;
        }

        #endregion

        #region NewTotalizadorNaoConformidadePorInspetorChild

        /// <summary>
        /// Cria um novo objeto TotalizadorNaoConformidadePorInspetorChild
        /// </summary>
        /// <returns></returns>
        public static TotalizadorNaoConformidadePorInspetorChild NewTotalizadorNaoConformidadePorInspetorChild(string nomeInspetor, int quantidade)
        {
            return new TotalizadorNaoConformidadePorInspetorChild(nomeInspetor, quantidade);
        }

        #endregion

        #region Atribuição de Valores de Propriedades

        /// <summary>
        /// Seta o valor da propriedade Percentual (decimal), e conseqüentemente da propriedade PercentualString (string)
        /// </summary>
        public void SetPercentual(int quantidadeTotal)
        {
            // A zero total keeps the previous value, 0 by default, so there is no division by
            // zero.
            if (quantidadeTotal != 0)
            {
                // Casts to decimal before dividing, so 1 of 4 gives 0.25 rather than 0.
                _percentual = (decimal) this._quantidade/(decimal) quantidadeTotal;
            }
        }

        #endregion

        #endregion
    }
}
