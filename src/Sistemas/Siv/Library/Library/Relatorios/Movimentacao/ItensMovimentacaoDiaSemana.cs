/*
 * Copies a weekday open-services count from either of two view row types into one shape for the
 * day-of-week movement service, keeping the day as text. DiaToInt turns that text into a
 * Monday-first number that can be used for ordering.
 */
using SIVRelatorios.Library.Operacao;
using SIVRelatorios.Library.Util;
using SIVRelatorios.Library.Views.Movimentacao;
using Csla;

namespace SIVRelatorios.Library.Movimentacao
{
    /// <summary>
    /// Classe que, preenche dados para o  Ws Movimentacao DIASEMANA
    /// </summary>
    public class ItensMovimentacaoDiaSemana
    {
        #region Atributos

        private int _servicosAbertas;
        private string _dia = string.Empty;

        #endregion

        #region Propriedades Públicas

        public int ServicosAbertas
        {
            get { return _servicosAbertas; }
            set { _servicosAbertas = value; }
        }

        public string Dia
        {
            get { return _dia; }
        }

        public int DiaToInt
        {
            get
            {
                // Exact, case-sensitive match on English day names; "monday" or a name in another
                // language falls through to the default.
                switch (_dia)
                {
                    case "Sunday":
                        // Sunday comes last as 7, unlike System.DayOfWeek where it is 0, so
                        // sorting by this value puts Monday first.
                        return 7;
                    case "Monday":
                        return 1;
                    case "Tuesday":
                        return 2;
                    case "Wednesday":
                        return 3;
                    case "Thursday":
                        return 4;
                    case "Friday":
                        return 5;
                    case "Saturday":
                        return 6;
                    default:
                        // Unrecognized or empty text yields 0, which sorts ahead of every real
                        // day.
                        return 0;
                }
            }
        }

        #endregion

        #region Construtores

        private ItensMovimentacaoDiaSemana()
        { }

        public ItensMovimentacaoDiaSemana(MovimentacaoDiaSemanaSivWinViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            // Stored unchanged, so DiaToInt depends on the source row supplying English day names.
            _dia = item.Dia;
        }
        public ItensMovimentacaoDiaSemana(MovimentacaoDiaSemanaSivPPViewChild item)
        {
            _servicosAbertas = item.ServicosAbertas;
            _dia = item.Dia;
        }
        #endregion



    }
}
