/*
 * Gives static access to two connection strings stored in the AppSettings section under
 * ConnectionString and HistoricoConnectionString. RelatorioSIVParametros.VerificarIntegracaoSIVPP
 * reads Connection.
 */
using System;
using System.Configuration;
using Principal;
using OtimizaCsla;
using Otimiza.Windows;

namespace SIVRelatorios.Library
{
    [Serializable()]
    public class Database
    {
        public static string Connection
        {
            get
            {
                return ConfigurationManager.AppSettings["ConnectionString"];
            }
            set
            {
                // Writes through the same AppSettings key that the getter reads. Nothing here
                // saves the value to the configuration file.
                ConfigurationManager.AppSettings["ConnectionString"] = value;
            }
        }

        public static string HistoricoConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["HistoricoConnectionString"];
            }
            set
            {
                ConfigurationManager.AppSettings["HistoricoConnectionString"] = value;
            }
        }
    }
}
