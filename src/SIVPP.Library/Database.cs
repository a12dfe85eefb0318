/*
 * Exposes the SivppConnectionString application setting, which the fetches shown use to open their
 * SqlConnection. An absent key reads as null.
 */
using System;
using System.Configuration;

namespace SIVPP.Library
{
    [Serializable()]
    public class Database
    {
        public static string SivppConnection
        {
            get
            {
                return ConfigurationManager.AppSettings["SivppConnectionString"];
            }
            set
            {
                ConfigurationManager.AppSettings["SivppConnectionString"] = value;
            }
        }
    }
}
