    /*
     * Holds one report tally line for a non-conformity paired with an additional description,
     * keeping a count and that count's share of a total. The factory builds the item and fixes the
     * combined label. Quantidade can change afterwards, so SetPercentual must be called with the
     * grand total before Percentual or PercentualString are read; the percentage is stored, not
     * recomputed on each read.
     */
    using System;

namespace SIVRelatorios.Library.NaoConformidades
{
    [Serializable()]
    public class TotalizadorNaoConformidadeDescricaoAdicionalChild
    {
        #region Campos

        private string _naoConformidade = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private string _naoConformidadeDescricaoAdicional = string.Empty;
        private decimal _percentual;
        /// <summary>
        /// Starts at 1 and the constructor adds to it, so the stored count is one more than the
        /// value passed in.
        /// </summary>
        private int _quantidade = 1;

        #endregion

        #region Propriedades
        
        public string NaoConformidade
        {
            get { return _naoConformidade; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public string NaoConformidadeDescricaoAdicional
        {
            get { return _naoConformidadeDescricaoAdicional; }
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
            // Formats with the current culture's percent pattern, which multiplies by 100, so 0.25
            // shows as 25 with two decimals and a percent sign.
            get { return _percentual.ToString("P"); }
        }

        #endregion

        #region Métodos        

        #region Construtores

        private TotalizadorNaoConformidadeDescricaoAdicionalChild(string naoConformidade, string descricaoAdicional, int quantidade)
        {
            _naoConformidade            = naoConformidade;            
            _descricaoAdicional         = descricaoAdicional;            
            // Combined key that the list's Contains and GetBy compare against; for "A" and "B" it
            // is "A - B".
            _naoConformidadeDescricaoAdicional = string.Format("{0} - {1}", _naoConformidade, _descricaoAdicional);            
            // Adds to the initial 1, so passing 2 leaves Quantidade at 3.
            _quantidade                 += quantidade;
        }

        #endregion

        #region NewTotalizadorDescricaoAdicionalChild

        /// <summary>
        /// Cria um novo objeto TotalizadorNaoConformidadeDescricaoAdicionalChild
        /// </summary>
        /// <returns></returns>
        public static TotalizadorNaoConformidadeDescricaoAdicionalChild NewTotalizadorNaoConformidadeDescricaoAdicionalChild(string naoConformidade, string descricaoAdicional, int quantidade)
        {
            return new TotalizadorNaoConformidadeDescricaoAdicionalChild(naoConformidade, descricaoAdicional, quantidade);
        }

        #endregion
        
        #region Atribuição de Valores de Propriedades

        /// <summary>
        /// Seta o valor da propriedade Percentual (decimal), e conseqüentemente da propriedade PercentualString (string)
        /// </summary>
        public void SetPercentual(int quantidadeTotal)
        {
            // A zero total leaves the previous percentage in place (0 if never set) instead of
            // dividing by zero.
            if (quantidadeTotal != 0)
            {
                // Both sides are cast to decimal before dividing, so 3 of 12 gives 0.25; integer
                // division would give 0.
                _percentual = (decimal) this._quantidade/(decimal) quantidadeTotal;
            }
        }

        #endregion

        #endregion
    }
}
