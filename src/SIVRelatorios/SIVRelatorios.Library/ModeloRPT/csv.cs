using CrystalDecisions.CrystalReports.Engine;

namespace SIVRelatorios.Library.ModeloRPT
{
	/// <summary>
	/// Modelo do relatório 'csv', criado por <see cref="Cachedcsv"/>.
	/// </summary>
	public class csv : ReportDocument
	{
	}
}
