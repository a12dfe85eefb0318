using System;
using System.Configuration;

namespace SIVPP.Library
{
    /// <summary>
    /// Parâmetros do SIVPP lidos da configuração da aplicação.
    /// </summary>
    public class SIVPPParametros
    {
        /// <summary>
        /// Pasta dos modelos de relatório (configuração 'CaminhoRelatorio').
        /// </summary>
        public static string CaminhoRelatorio
        {
            get { return ConfigurationManager.AppSettings["CaminhoRelatorio"] ?? string.Empty; }
        }
    }
}
