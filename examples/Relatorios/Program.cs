/*
 * Parses two yyyy-MM-dd dates from the command line, runs the SIVPP integration check, fetches the
 * Top 10 report for that period and prints its three rankings (contractors, neighbourhoods,
 * cities) as count and name pairs.
 */
using System;
using System.Globalization;
using SIVRelatorios.Library;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Top10;

namespace Relatorios
{
    /// <summary>
    /// Prints the Top 10 of contractors, neighbourhoods and cities for a period: Relatorios 2024-03-01 2024-03-31
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            // Exactly two arguments are required; any other count prints the usage line and exits
            // with code 1.
            if (args.Length != 2)
            {
                Console.WriteLine("uso: Relatorios <data inicial> <data final>   (ex.: 2024-03-01 2024-03-31)");
                return 1;
            }
            // ParseExact with the invariant culture accepts only the literal yyyy-MM-dd shape, so
            // an input such as 2024-3-1 throws a FormatException instead of returning.
            DateTime inicio = DateTime.ParseExact(args[0], "yyyy-MM-dd", CultureInfo.InvariantCulture);
            DateTime fim = DateTime.ParseExact(args[1], "yyyy-MM-dd", CultureInfo.InvariantCulture);

            // Runs before the report is built; the header below reads PossuiIntegracaoSIVPP after
            // this call.
            RelatorioSIVParametros.VerificarIntegracaoSIVPP();
            RelatorioTop10 top = RelatorioTop10.GetRelatorioTop10(inicio, fim, "CONTRATANTE", EnumTipoRelatorioSivWinSIVPP.TODOS);

            Console.WriteLine("Top 10 de {0:dd/MM/yyyy} a {1:dd/MM/yyyy} (integração SIVPP: {2})", inicio, fim, RelatorioSIVParametros.PossuiIntegracaoSIVPP ? "sim" : "não");
            Console.WriteLine("Contratantes:");
            // {0,5} right-aligns the count in a five-character column so the names line up.
            foreach (ItensTop10Contatos item in top.Contatos)
                Console.WriteLine("  {0,5}  {1}", item.Qtde, item.Nome_RazaoSocial);
            Console.WriteLine("Bairros:");
            foreach (ItensTop10Bairros item in top.Bairros)
                Console.WriteLine("  {0,5}  {1}", item.Qtde, item.Bairro);
            Console.WriteLine("Cidades:");
            foreach (ItensTop10Cidades item in top.Cidades)
                Console.WriteLine("  {0,5}  {1}", item.Qtde, item.Municipio);
            return 0;
        }
    }
}
