/*
 * A Crystal Reports cached-report component that creates the csv report and gives fixed cache
 * settings. It is cacheable, does not share database logon info, and uses the default timeout. The
 * property setters discard any value assigned.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using CrystalDecisions.Shared;
using CrystalDecisions.ReportSource;
using CrystalDecisions.CrystalReports.Engine;

namespace SIVRelatorios.Library.ModeloRPT
{
	[ToolboxBitmap(typeof(CrystalDecisions.Shared.ExportOptions), "report.bmp")]
	public class Cachedcsv : Component, ICachedReport
	{
		public Cachedcsv()
		{
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool IsCacheable
		{
			get { return true; }
			set { }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool ShareDBLogonInfo
		{
			get { return false; }
			set { }
		}

		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual TimeSpan CacheTimeOut
		{
			get { return CachedReportConstants.DEFAULT_TIMEOUT; }
			set { }
		}

		/// <summary>
		/// Passes this component's Site to the new report, so the report shares the container it is
		/// hosted in.
		/// </summary>
		public virtual ReportDocument CreateReport()
		{
			csv rptcsv = new csv();
			rptcsv.Site = Site;
			return rptcsv;
		}

		/// <summary>
		/// Always returns null.
		/// </summary>
		public virtual string GetCustomizedCacheKey(RequestContext request)
		{
			String key = null;

			return key;
		}

	}
}
