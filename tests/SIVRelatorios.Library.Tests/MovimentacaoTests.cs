/*
 * Builds per-month, per-hour and per-weekday counts of opened services in memory, with no
 * database, for the SivWin and SIVPP lists, then turns each child into a report item. Both systems
 * are filled by the same loop shape and look up keys with Contains and GetBy. Items from the two
 * lists are concatenated, never merged, so a key present in both yields two items.
 */
using System;
using System.Linq;
using SIVRelatorios.Library.Movimentacao;
using SIVRelatorios.Library.Views.Movimentacao;
using Xunit;

namespace SIVRelatorios.Library.Tests
{
    public class MovimentacaoTests
    {
        /// <summary>
        /// As weekdays, 5 January is a Friday, 4 March a Monday and 10 March a Sunday; two openings
        /// fall in hour 8 and two in March.
        /// </summary>
        private static readonly DateTime[] AberturasSivWin =
        {
            new DateTime(2024, 1, 5, 8, 10, 0), new DateTime(2024, 3, 4, 8, 50, 0), new DateTime(2024, 3, 10, 14, 0, 0)
        };

        /// <summary>
        /// 6 March is a Wednesday and 7 July a Sunday.
        /// </summary>
        private static readonly DateTime[] AberturasSivPP =
        {
            new DateTime(2024, 3, 6, 14, 30, 0), new DateTime(2024, 7, 7, 9, 0, 0)
        };

        [Fact]
        public void MesesContadosNasListasViramItensDoAno()
        {
            MovimentacaoAnualSivWinViewList sivWin = MovimentacaoAnualSivWinViewList.NewMovimentacaoAnualSivWinViewList();
            foreach (DateTime abertura in AberturasSivWin)
            {
                // The SivWin factory takes the first count, so a new month starts at 1 and later
                // openings add to it.
                if (sivWin.Contains(abertura.Month))
                    sivWin.GetBy(abertura.Month).ServicosAbertas++;
                else
                    sivWin.Add(MovimentacaoAnualSivWinViewChild.NewMovimentacaoAnualSivWinViewChild(abertura.Month, 1));
            }
            MovimentacaoAnualSivPPViewList sivPP = MovimentacaoAnualSivPPViewList.NewMovimentacaoAnualSivPPViewList();
            foreach (DateTime abertura in AberturasSivPP)
            {
                // The SIVPP constructor takes only the key, and the increment that follows gives
                // the first count, so a new child has to start at zero for the totals to match.
                if (!sivPP.Contains(abertura.Month))
                    sivPP.Add(new MovimentacaoAnualSivPPViewChild(abertura.Month));
                sivPP.GetBy(abertura.Month).ServicosAbertas++;
            }

            ItensMovimentacaoAnual[] itens = sivWin.Select(c => new ItensMovimentacaoAnual(c)).Concat(sivPP.Select(c => new ItensMovimentacaoAnual(c))).ToArray();

            // March appears twice, 2 from SivWin and 1 from SIVPP, because the lists are
            // concatenated rather than summed.
            Assert.Equal(new[] { "1:1", "3:2", "3:1", "7:1" }, itens.Select(i => i.Mes + ":" + i.ServicosAbertas));
            // GetBy returns null for a key that was never added.
            Assert.Null(sivWin.GetBy(7));
            Assert.False(sivPP.Contains(1));
        }

        [Fact]
        public void HorasContadasNasListasViramItensDoDia()
        {
            MovimentacaoDataHoraSivWinViewList sivWin = MovimentacaoDataHoraSivWinViewList.NewMovimentacaoDataHoraSivWinViewList();
            foreach (DateTime abertura in AberturasSivWin)
            {
                if (sivWin.Contains(abertura.Hour))
                    sivWin.GetBy(abertura.Hour).ServicosAbertas++;
                else
                    sivWin.Add(MovimentacaoDataHoraSivWinViewChild.NewMovimentacaoDataHoraSivWinViewChild(abertura.Hour, 1));
            }
            MovimentacaoDataHoraSivPPViewList sivPP = MovimentacaoDataHoraSivPPViewList.NewMovimentacaoDataHoraSivPPViewList();
            foreach (DateTime abertura in AberturasSivPP)
            {
                if (!sivPP.Contains(abertura.Hour))
                    sivPP.Add(new MovimentacaoDataHoraSivPPViewChild(abertura.Hour));
                sivPP.GetBy(abertura.Hour).ServicosAbertas++;
            }

            ItensMovimentacaoDataHora[] itens = sivWin.Select(c => new ItensMovimentacaoDataHora(c)).Concat(sivPP.Select(c => new ItensMovimentacaoDataHora(c))).ToArray();

            // Hour 8 holds both 08:10 and 08:50; hour 14 shows once for each system.
            Assert.Equal(new[] { "8:2", "14:1", "14:1", "9:1" }, itens.Select(i => i.Hora + ":" + i.ServicosAbertas));
            Assert.Null(sivPP.GetBy(8));
            Assert.False(sivWin.Contains(9));
        }

        [Fact]
        public void DiasDaSemanaViramItensNaOrdemDeSegundaADomingo()
        {
            MovimentacaoDiaSemanaSivWinViewList sivWin = MovimentacaoDiaSemanaSivWinViewList.NewMovimentacaoDiaSemanaSivWinViewList();
            foreach (DateTime abertura in AberturasSivWin)
            {
                // Keys are the English DayOfWeek names, so GetBy must be given that same form.
                string dia = abertura.DayOfWeek.ToString();
                if (sivWin.Contains(dia))
                    sivWin.GetBy(dia).ServicosAbertas++;
                else
                    sivWin.Add(MovimentacaoDiaSemanaSivWinViewChild.NewMovimentacaoDiaSemanaSivWinViewChild(dia, 1));
            }
            MovimentacaoDiaSemanaSivPPViewList sivPP = MovimentacaoDiaSemanaSivPPViewList.NewMovimentacaoDiaSemanaSivPPViewList();
            foreach (DateTime abertura in AberturasSivPP)
            {
                string dia = abertura.DayOfWeek.ToString();
                if (!sivPP.Contains(dia))
                    sivPP.Add(new MovimentacaoDiaSemanaSivPPViewChild(dia));
                sivPP.GetBy(dia).ServicosAbertas++;
            }

            // DiaToInt numbers Monday 1 through Sunday 7, unlike DayOfWeek where Sunday is 0, so
            // Sunday ends last. OrderBy is stable, so the SivWin Sunday stays ahead of the SIVPP
            // one.
            ItensMovimentacaoDiaSemana[] itens = sivWin.Select(c => new ItensMovimentacaoDiaSemana(c)).Concat(sivPP.Select(c => new ItensMovimentacaoDiaSemana(c)))
                .OrderBy(i => i.DiaToInt).ToArray();

            Assert.Equal(new[] { "Monday:1", "Wednesday:1", "Friday:1", "Sunday:1", "Sunday:1" }, itens.Select(i => i.Dia + ":" + i.ServicosAbertas));
            Assert.Equal(new[] { 1, 3, 5, 7, 7 }, itens.Select(i => i.DiaToInt));
            Assert.Null(sivWin.GetBy("Saturday"));
        }
    }
}
