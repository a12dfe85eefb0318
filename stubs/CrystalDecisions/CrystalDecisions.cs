// Stand-in for the Crystal Reports renderer: only the types src/ names; it draws nothing.
using System;
using System.ComponentModel;

namespace CrystalDecisions.CrystalReports.Engine
{
    /// <summary>
    /// A report document: holds the site it was created for; rendering is not part of the stand-in.
    /// </summary>
    public class ReportDocument : Component
    {
    }
}

namespace CrystalDecisions.Shared
{
    public class ExportOptions
    {
    }
}

namespace CrystalDecisions.ReportSource
{
    public interface ICachedReport
    {
        bool IsCacheable { get; set; }
        bool ShareDBLogonInfo { get; set; }
        TimeSpan CacheTimeOut { get; set; }
        CrystalDecisions.CrystalReports.Engine.ReportDocument CreateReport();
        string GetCustomizedCacheKey(RequestContext request);
    }

    public class RequestContext
    {
    }

    public static class CachedReportConstants
    {
        public static readonly TimeSpan DEFAULT_TIMEOUT = TimeSpan.FromHours(48);
    }
}
