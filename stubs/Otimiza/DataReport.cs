// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System;

namespace OtimizaCsla.Data
{
    /// <summary>
    /// Base of the printed documents whose data an object gathers on creation and hands over through
    /// <see cref="IDataReport.GetDataSetRepresentation"/>.
    /// </summary>
    [Serializable()]
    public abstract class DataReport
    {
    }
}
