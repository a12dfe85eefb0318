// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;
using System.Text;

namespace Otimiza
{
    /// <summary>
    /// Applies and strips display masks such as CPF, CNPJ and CEP; '#' stands for one character of the value.
    /// </summary>
    public static class MaskedString
    {
        public static string RemoveMask(string value)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;
            StringBuilder result = new StringBuilder(value.Length);
            foreach (char c in value)
                if (char.IsLetterOrDigit(c))
                    result.Append(c);
            return result.ToString();
        }

        public static string RenderMask(string value, params string[] masks)
        {
            string plain = RemoveMask(value);
            foreach (string mask in masks)
            {
                if (Placeholders(mask) != plain.Length)
                    continue;
                StringBuilder result = new StringBuilder(mask.Length);
                int next = 0;
                foreach (char c in mask)
                    result.Append(c == '#' ? plain[next++] : c);
                return result.ToString();
            }
            return value ?? string.Empty;
        }

        private static int Placeholders(string mask)
        {
            int count = 0;
            foreach (char c in mask)
                if (c == '#')
                    count++;
            return count;
        }
    }
}
