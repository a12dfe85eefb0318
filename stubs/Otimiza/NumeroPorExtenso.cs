// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;
using System.Collections.Generic;

namespace Otimiza
{
    /// <summary>
    /// Writes an amount of money in Portuguese words ("cento e vinte reais e cinquenta centavos").
    /// </summary>
    public class NumeroPorExtenso
    {
        private static readonly string[] Unidades = { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove",
            "dez", "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] Dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] Centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        private static readonly string[,] Escalas = { { "", "" }, { "mil", "mil" }, { "milhão", "milhões" }, { "bilhão", "bilhões" } };

        private readonly decimal _valor;

        public NumeroPorExtenso(decimal valor)
        {
            _valor = Math.Round(Math.Abs(valor), 2);
        }

        public override string ToString()
        {
            long reais = (long)Math.Truncate(_valor);
            int centavos = (int)((_valor - reais) * 100);
            if (reais == 0 && centavos == 0)
                return "zero real";

            string texto = string.Empty;
            if (reais > 0)
            {
                texto = Inteiro(reais);
                if (reais % 1000000 == 0 && reais >= 1000000)
                    texto += " de";
                texto += reais == 1 ? " real" : " reais";
            }
            if (centavos > 0)
            {
                if (texto.Length > 0)
                    texto += " e ";
                texto += Inteiro(centavos) + (centavos == 1 ? " centavo" : " centavos");
            }
            return texto;
        }

        private static string Inteiro(long numero)
        {
            List<int> grupos = new List<int>();
            for (long resto = numero; resto > 0; resto /= 1000)
                grupos.Add((int)(resto % 1000));

            string texto = string.Empty;
            for (int escala = grupos.Count - 1; escala >= 0; escala--)
            {
                int grupo = grupos[escala];
                if (grupo == 0)
                    continue;
                string parte = escala == 1 && grupo == 1 ? string.Empty : Centena(grupo);
                if (escala > 0)
                    parte = (parte + " " + Escalas[escala, grupo == 1 ? 0 : 1]).Trim();
                if (texto.Length > 0)
                    texto += UltimoGrupo(grupos, escala) && (grupo < 100 || grupo % 100 == 0) ? " e " : " ";
                texto += parte;
            }
            return texto;
        }

        private static bool UltimoGrupo(List<int> grupos, int escala)
        {
            for (int menor = escala - 1; menor >= 0; menor--)
                if (grupos[menor] != 0)
                    return false;
            return true;
        }

        private static string Centena(int numero)
        {
            if (numero == 100)
                return "cem";
            int centena = numero / 100;
            int resto = numero % 100;
            string texto = Centenas[centena];
            if (resto == 0)
                return texto;
            string dezena = resto < 20 ? Unidades[resto] : Dezenas[resto / 10] + (resto % 10 > 0 ? " e " + Unidades[resto % 10] : string.Empty);
            return texto.Length > 0 ? texto + " e " + dezena : dezena;
        }
    }
}
