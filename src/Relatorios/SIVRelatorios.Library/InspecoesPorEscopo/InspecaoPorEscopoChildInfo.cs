/*
 * Holds one row of a per-scope inspection report: a portaria description, a project, counts of
 * approved, failed, cancelled and expired inspections, their total and the matching percentages.
 * Nothing here computes the percentages or the total; callers set them, and nothing ties the
 * counts, Total and percentages together. Each percentage can be read two ways: as a decimal
 * rounded to two places, or as display text built from the unrounded value.
 */
using System;
using Csla;
using SIV.Library.Core;
using System.Data.SqlClient;
using SIVRelatorios.Library.InformativoGeral;
using SIV.Library.BusinessClasses;
using SIVRelatorios.Library.Core;
using SIVRelatorios.Library.Enums;
using SIV.Library;

namespace SIVRelatorios.Library.InspecoesPorEscopo
{
    /// <summary>
    /// Objeto InspecaoPorEscopo CHILD 
    /// </summary>
    public class InspecaoPorEscopoChildInfo
    {
        #region Variavéis

        /// <summary>
        /// Both text fields start as empty strings rather than null.
        /// </summary>
        private string _portariaLaudoDescricao = string.Empty;
        private string _cSVLaudoProjeto = string.Empty;
        private int _aprovadas;
        private int _reprovadas;
        private int _canceladas;
        private int _vencidas;
        /// <summary>
        /// The percentages are stored as given; rounding happens only in the decimal getters.
        /// </summary>
        private decimal _percentualAprovadas;
        private decimal _percentualReprovadas;
        private decimal _percentualCanceladas;
        private decimal _percentualVencidas;
        private int _total;

        #endregion

        #region Propriedades

        /// <summary>
        /// Portaria Laudo
        /// </summary>
        public string PortariaLaudoDescricao
        {
            get { return _portariaLaudoDescricao; }
            set { _portariaLaudoDescricao = value; }
        }

        /// <summary>
        /// Csv Laudo Projeto
        /// </summary>
        public string CSVLaudoProjeto
        {
            get { return _cSVLaudoProjeto; }
            set { _cSVLaudoProjeto = value; }
        }

        /// <summary>
        /// Aprovadas
        /// </summary>
        public int Aprovadas
        {
            get { return _aprovadas; }
            set { _aprovadas = value; }
        }

        /// <summary>
        /// Reprovadas
        /// </summary>
        public int Reprovadas
        {
            get { return _reprovadas; }
            set { _reprovadas = value; }
        }

        /// <summary>
        /// Canceladas
        /// </summary>
        public int Canceladas
        {
            get { return _canceladas; }
            set { _canceladas = value; }
        }

        /// <summary>
        /// Vencidas
        /// </summary>
        public int Vencidas
        {
            get { return _vencidas; }
            set { _vencidas = value; }
        }

        /// <summary>
        /// Percentual Aprovadas
        /// </summary>
        public decimal PercentualAprovadas
        {
            // Math.Round on a decimal with two digits rounds midpoints to even, so 12.345 reads as
            // 12.34 and 12.355 as 12.36.
            get { return Math.Round(_percentualAprovadas, 2); }
            set { _percentualAprovadas = value; }
        }

        /// <summary>
        /// Percentual Aprovadas String
        /// </summary>
        public string PercentualAprovadasString
        {
            get 
            {
                // A nonzero count with a share under 1 shows "<1 %" instead of a small figure. For
                // example, 1 approval set as 0.4 gives "<1 %", while a zero count with 0 gives
                // "0%".
                if(_aprovadas > 0 && _percentualAprovadas < 1)
                    return "<1 %";

                // Built from the unrounded field in the current culture's number format, so
                // 33.3333 gives "33.3333%" while PercentualAprovadas returns 33.33.
                return _percentualAprovadas.ToString() + "%"; 
            }
        }

        /// <summary>
        /// Percentual Reprovadas
        /// </summary>
        public decimal PercentualReprovadas
        {
            get { return Math.Round(_percentualReprovadas, 2); }
            set { _percentualReprovadas = value; }
        }

        /// <summary>
        /// Percentual Reprovadas String
        /// </summary>
        public string PercentualReprovadasString
        {
            get 
            {
                // Same rule as PercentualAprovadasString, applied to the failed count and
                // percentage.
                if(_reprovadas > 0 && _percentualReprovadas < 1)
                    return "<1 %";

               return _percentualReprovadas.ToString() + "%"; 
            }
        }

        /// <summary>
        /// Percentual Canceladas
        /// </summary>
        public decimal PercentualCanceladas
        {
            get { return Math.Round(_percentualCanceladas, 2); }
            set { _percentualCanceladas = value; }
        }

        /// <summary>
        /// Percentual Canceladas String
        /// </summary>
        public string PercentualCanceladasString
        {
            get 
            {
                // Same rule, applied to the cancelled count and percentage.
                if(_canceladas > 0 && _percentualCanceladas < 1)
                    return "<1 %";

               return _percentualCanceladas.ToString() + "%"; 
            }
        }

        /// <summary>
        /// Percentual Vencidas
        /// </summary>
        public decimal PercentualVencidas
        {
            get { return Math.Round(_percentualVencidas, 2); }
            set { _percentualVencidas = value; }
        }

        /// <summary>
        /// Percentual Vencidas String
        /// </summary>
        public string PercentualVencidasString
        {
            get 
            {
                // Same rule, applied to the expired count and percentage.
                if (_vencidas > 0 && _percentualVencidas < 1)
                    return "<1 %";

                return _percentualVencidas.ToString() + "%"; 
            }
        }

        /// <summary>
        /// Total
        /// </summary>
        public int Total
        {
            get { return _total; }
            set { _total = value; }
        }

        #endregion
    }

}
