/*
 * Exposes application settings as static properties, most of them read from the AppSettings
 * section of the configuration on every access, with nothing cached. The folder and URL properties
 * drop one trailing backslash from the configured value, while UsuarioPadrao, the Nome* properties
 * and InstaladorExe return the raw value. Two record-count properties fall back to fixed defaults
 * when their setting is not an integer. Two values live only in memory: PastaFotos, which callers
 * set, and PossuiIntegracaoSIVPP, which stays false until VerificarIntegracaoSIVPP checks the
 * database.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using Otimiza.Windows;
using Otimiza.Core;
using Principal.Windows.Library;
using Principal.Windows.Library.Security;
using Principal;

namespace SIVRelatorios.Library
{
    public class RelatorioSIVParametros
    {
        public static string UsuarioPadrao
        {
            // Returns the raw setting. A missing key yields null.
            get { return ConfigurationManager.AppSettings["UsuarioPadraoId"]; }
        }

        public static string DiretorioAspNet
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioAspNet"];
                // The key must be present: AppSettings returns null for a missing key, and
                // EndsWith would then throw. Only one backslash is removed, so "C:\Inetpub\"
                // becomes "C:\Inetpub".
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string DiretorioSystem32
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioSystem32"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }
        public static string UrlAjax
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["UrlAjax"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string UrlAtualizadorRSW
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["UrlAtualizadorRSW"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string UrlInstaladorMsi
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["UrlInstaladorMsi"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string UrlSetup
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["UrlSetup"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string NomeLog
        {
            // Returned as configured, with no trimming, and null when the key is missing.
            get { return ConfigurationManager.AppSettings["NomeLog"]; }
        }

        public static string NomeAspNet
        {
            get { return ConfigurationManager.AppSettings["NomeAspNet"]; }
        }

        public static string NomeAspNetRegistrado
        {
            get { return ConfigurationManager.AppSettings["NomeAspNetRegistrado"]; }
        }

        public static string NomeSetup
        {
            get { return ConfigurationManager.AppSettings["NomeSetup"]; }
        }

        public static string NomeInstaladorMsi
        {
            get { return ConfigurationManager.AppSettings["NomeInstaladorMsi"]; }
        }

        public static string NomeAtualizadorRSW
        {
            get { return ConfigurationManager.AppSettings["NomeAtualizadorRSW"]; }
        }

        public static string NomeAjax
        {
            get { return ConfigurationManager.AppSettings["NomeAjax"]; }
        }

        public static string NomeAjaxInstalado
        {
            get { return ConfigurationManager.AppSettings["NomeAjaxInstalado"]; }
        }

        public static string InstaladorExe
        {
            get { return ConfigurationManager.AppSettings["InstaladorExe"]; }
        }

        public static string PastaRelatorioSIV
        {
            get
            {
                string pasta = ConfigurationManager.AppSettings["PastaRelatorioSIV"];
                if (pasta.EndsWith(@"\"))
                { pasta = pasta.Remove(pasta.Length - 1, 1); }
                return pasta;
            }
        }

        public static string PastaRelatorioSIVTemp
        {
            get
            {
                string pasta = ConfigurationManager.AppSettings["PastaRelatorioSIVTemp"];
                if (pasta.EndsWith(@"\"))
                { pasta = pasta.Remove(pasta.Length - 1, 1); }
                return pasta;
            }
        }

        public static string PastaTemp
        {
            get
            {
                string pasta = ConfigurationManager.AppSettings["PastaTemp"];
                if (pasta.EndsWith(@"\"))
                { pasta = pasta.Remove(pasta.Length - 1, 1); }
                return pasta;
            }
        }

        public static string DiretorioLog
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioLog"];
                if (diretorio.EndsWith(@"\"))
                {
                    diretorio = diretorio.Remove(diretorio.Length - 1, 1);
                }
                return diretorio;
            }
        }

        /// <summary>
        /// False until VerificarIntegracaoSIVPP runs successfully and finds the module.
        /// </summary>
        static bool _possuiIntegracaoSIVPP = false;
        public static bool PossuiIntegracaoSIVPP
        {
            get
            {
                return _possuiIntegracaoSIVPP;
            }
        }

        // Quantidade de registros do ART lidos por vez; padrão de 100 quando não configurada.
        public static int QuantidadeRegistrosPorArquivoART
        {
            get
            {
                int quantidadeRegistrosPorArquivoART = 0;

                // TryParse fails for a missing key (null), a blank value, non-numeric text or a
                // number outside the Int32 range, and the default is used instead. For example,
                // "250" gives 250 and "abc" gives 100.
                if (Int32.TryParse(ConfigurationManager.AppSettings["QuantidadeRegistrosPorArquivoART"], out quantidadeRegistrosPorArquivoART))
                {
                    return Convert.ToInt32(ConfigurationManager.AppSettings["QuantidadeRegistrosPorArquivoART"]);
                }
                else
                {
                    return 100;
                }
            }
        }

        // Quantidade de registros do ART lidos por vez; padrão de 300 quando não configurada.
        public static int QuantidadeRegistrosPorArquivoARTSP
        {
            get
            {
                int quantidadeRegistrosPorArquivoARTSP = 0;

                // Follows the same parsing rule, so "abc" or a missing key gives 300.
                if (Int32.TryParse(ConfigurationManager.AppSettings["QuantidadeRegistrosPorArquivoARTSP"], out quantidadeRegistrosPorArquivoARTSP))
                {
                    return Convert.ToInt32(ConfigurationManager.AppSettings["QuantidadeRegistrosPorArquivoARTSP"]);
                }
                else
                {
                    return 300;
                }
            }
        }

        public static void VerificarIntegracaoSIVPP()
        {
            try
            {
                // Must be called before PossuiIntegracaoSIVPP is read. It checks the "SivPP"
                // module using Database.Connection.
                _possuiIntegracaoSIVPP = DatabaseVersion.GetDatabaseVersion("SivPP", Database.Connection).ModuloExistente;
            }
            catch (Exception)
            {
                // Any error, including a connection failure, is swallowed and leaves the flag
                // false, so callers never see an exception from this check.
                _possuiIntegracaoSIVPP = false;
            }
        }

        /// <summary>
        /// Not read from configuration. It holds whatever a caller last assigned and is empty until
        /// then.
        /// </summary>
        static string _pastaFotos = string.Empty;
        public static string PastaFotos
        {
            get
            {
                return _pastaFotos;
            }
            set
            {
                _pastaFotos = value;
            }
        }

        public static string DiretorioVersaoAtual
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioVersaoAtual"];
                // Trimmed the same way as the other folder settings, and the key must be present.
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string DiretorioVersaoNova
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioVersaoNova"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string DiretorioPreRequisitos
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioPreRequisitos"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }

        public static string DiretorioAtualizadorRSW
        {
            get
            {
                string diretorio = ConfigurationManager.AppSettings["DiretorioAtualizadorRSW"];
                if (diretorio.EndsWith(@"\"))
                { diretorio = diretorio.Remove(diretorio.Length - 1, 1); }
                return diretorio;
            }
        }
    }
}
