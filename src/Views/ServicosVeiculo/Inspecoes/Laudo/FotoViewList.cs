/*
 * Loads rows of the SQL view dbo.SIVPP_Fotos_View into a read-only CSLA list of FotoViewChildInfo
 * items, with optional filtering, sorting and row-range paging. Every public Get overload funnels
 * into one DataPortal.Fetch call with a FilterCriteria. That fetch builds a SELECT, adds one child
 * per row, and sets TotalRowCount, using a separate count query when a page is requested. The Try*
 * wrappers turn exceptions into a Mensagem result. The auxiliary methods build photo filters for a
 * given inspection. Two private CSLA commands return a single count or Id for a filter.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Core;
using Csla.Data;
using Otimiza;
using OtimizaCsla;
using OtimizaCoreSF;
using SIVPP_Mensagens;

namespace SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo
{
    /// <summary>
    /// Read-only list of photo view rows; items are added only inside ExecuteFetch, while the fetch
    /// has the list temporarily writable.
    /// </summary>
    [Serializable()]
    public class FotoViewListInfo
        : ReadOnlyListBase<FotoViewListInfo, FotoViewChildInfo>, IReportTotalRowCount
    {
    #region Attributes

        /// <summary>
        /// Set by ExecuteFetch: the full number of rows matching the filter when a page was
        /// requested, otherwise the number of items loaded.
        /// </summary>
        private int _totalRowCount;

    #endregion

    #region Business Properties

public int TotalRowCount
{
	get { return _totalRowCount; }
}

    #endregion

      #region Business Methods

      /// <summary>
      /// Linear scan returning the first item whose Id matches; a missing Id raises
      /// ArgumentException instead of returning null, so callers must be sure the item is in the
      /// list.
      /// </summary>
      public FotoViewChildInfo FindBy(Guid id)
      {
          foreach (FotoViewChildInfo item in this)
          {
              if (item.Id.Equals(id))
                  return item;
          }

          throw new ArgumentException("Elemento não encontrado na lista");
      }

      /// <summary>
      /// Returns true on the first item whose LocalizacaoCodigo equals the argument (case-sensitive
      /// string comparison), false if none match or the list is empty.
      /// </summary>
      public bool FindByLocalizacaoCodigo(String codigoLocalizacao)
      {
          foreach (FotoViewChildInfo item in this)
          {
              if (item.LocalizacaoCodigo.Equals(codigoLocalizacao))
              {
                  return true;
              }
          }

          return false;               
      }

      /// <summary>
      /// Wraps this list in a CSLA SortedBindingList, giving a sortable view over the same items
      /// rather than a reordered list.
      /// </summary>
      public SortedBindingList<FotoViewChildInfo> GetSortedList()
      {
          return new SortedBindingList<FotoViewChildInfo>(this);
      }

    #endregion
   
    #region Factory Methods

    /// <summary>
    /// Private so instances are created only through the DataPortal factory methods below.
    /// </summary>
    private FotoViewListInfo() { }

/// <summary>
/// Empty sort order and row range 0 to 0, which ExecuteFetch treats as "no paging, return all
/// matching rows".
/// </summary>
public static FotoViewListInfo Get(String filter)
{
    return Get(filter, String.Empty);
}

public static FotoViewListInfo Get(String filter, String sortOrder)
{
    return Get(filter, sortOrder, 0, 0);
}

/// <summary>
/// The sort order goes through FilterParser.Parse before reaching the criteria, and total-row-count
/// retrieval is always requested, so a paged call also runs a count query.
/// </summary>
public static FotoViewListInfo Get(String filter, String sortOrder, int rowStart, int rowEnd)
{
    return DataPortal.Fetch<FotoViewListInfo>(new FilterCriteria(filter, FilterParser.Parse(sortOrder), rowStart, rowEnd, true));
}

/// <summary>
/// Returns a list, not a single item, filtered on Id through FilterParser.Format; an unknown Id
/// yields an empty list rather than an error.
/// </summary>
public static FotoViewListInfo GetById(Guid id)
{
    String filter = FilterParser.Format("Id = '{0}'", id.ToString());
    return FotoViewListInfo.Get(filter);
}

/// <summary>
/// Guid.Empty comes back when no row matches the filter.
/// </summary>
public static Guid GetId(String filter)
{
    return DataPortal.Execute<GetIdCommand>(new GetIdCommand(filter)).Id;
}

/// <summary>
/// Runs a separate count(*) query through the data portal, independent of any loaded list.
/// </summary>
public static int GetCount(String filter)
{
    return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
}

#endregion

#region Try Methods

/// <summary>
/// Each Try method sets the out value to null (or 0) first, so on failure the caller gets that
/// default plus a Mensagem filled by ExceptionHandlerBlock.CatchGetBlock; on success the Mensagem
/// is the freshly constructed one.
/// </summary>
public static Mensagem TryGet(String filter, out FotoViewListInfo businessObject)
{
    Mensagem mensagem = new Mensagem();
    businessObject = null;

    try
    {
        businessObject = FotoViewListInfo.Get(filter);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

public static Mensagem TryGet(String filter, String sortOrder, out FotoViewListInfo businessObject)
{
    Mensagem mensagem = new Mensagem();
    businessObject = null;

    try
    {
        businessObject = FotoViewListInfo.Get(filter, sortOrder);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

public static Mensagem TryGet(String filter, String sortOrder, int rowStart, int rowEnd, out FotoViewListInfo businessObject)
{
    Mensagem mensagem = new Mensagem();
    businessObject = null;

    try
    {
        businessObject = FotoViewListInfo.Get(filter, sortOrder, rowStart, rowEnd);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

public static Mensagem TryGetById(Guid id, out FotoViewListInfo businessObject)
{
    Mensagem mensagem = new Mensagem();
    businessObject = null;

    try
    {
        businessObject = FotoViewListInfo.GetById(id);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

/// <summary>
/// count stays 0 if GetCount throws.
/// </summary>
public static Mensagem TryGetCount(String filter, out Int32 count)
{
    Mensagem mensagem = new Mensagem();
    count = 0;

    try
    {
        count = FotoViewListInfo.GetCount(filter);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

#endregion

#region Metodos Auxiliares

/// <summary>
/// Filters on inspection, location code and Corrigida "0" through FotoPesquisa.GetFilter; the
/// search object is built before the try, so an exception while building it is not turned into a
/// Mensagem.
/// </summary>
public static Mensagem TryGetByLocalizacaoId(Guid inspecaoId, String localizacaoCodigo, out FotoViewListInfo fotoList)
{
    Mensagem mensagem = new Mensagem();
    fotoList = null;

    FotoPesquisa fotoPesquisa = FotoPesquisa.New();
    fotoPesquisa.SIVPP_InspecaoId = inspecaoId;
    fotoPesquisa.LocalizacaoCodigo = localizacaoCodigo;
    fotoPesquisa.Corrigida = "0";

    try
    {
        fotoList = Get(fotoPesquisa.GetFilter());
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

/// <summary>
/// Same search as TryGetByLocalizacaoId with the location code fixed to "FEX".
/// </summary>
public static Mensagem TryGetFotosExtra(Guid inspecaoId, out FotoViewListInfo fotoList)
{
    Mensagem mensagem = new Mensagem();
    fotoList = null;

    FotoPesquisa fotoPesquisa = FotoPesquisa.New();
    fotoPesquisa.SIVPP_InspecaoId = inspecaoId;
    fotoPesquisa.LocalizacaoCodigo = "FEX";
    fotoPesquisa.Corrigida = "0";

    try
    {
        fotoList = Get(fotoPesquisa.GetFilter());
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

/// <summary>
/// No location code is set here, so the filter covers every photo of the inspection with Corrigida
/// "0".
/// </summary>
public static Mensagem TryGetByInspecaoId(Guid inspecaoId, out FotoViewListInfo fotoList)
{
    Mensagem mensagem = new Mensagem();
    fotoList = null;

    FotoPesquisa fotoPesquisa = FotoPesquisa.New();
    fotoPesquisa.SIVPP_InspecaoId = inspecaoId;
    fotoPesquisa.Corrigida = "0";

    try
    {
        fotoList = Get(fotoPesquisa.GetFilter());
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

public static Mensagem TryGetFotosParaEnvio(Guid inspecaoId, out FotoViewListInfo businessObject)
{
    Mensagem mensagem = new Mensagem();
    businessObject = null;

    // Filter text is formatted directly rather than through FotoPesquisa, selecting rows of the
    // inspection with Enviada = 0.
    String filter = String.Format("SIVPP_InspecaoId = '{0}' AND Enviada = 0", inspecaoId);

    try
    {
        businessObject = FotoViewListInfo.Get(filter);
    }
    catch (Exception ex)
    {
        ExceptionHandlerBlock.CatchGetBlock(ex, ref mensagem);
    }

    return mensagem;
}

#endregion

#region Data Access

#region Criteria

    /// <summary>
    /// Carries the fetch parameters across the data portal, hence Serializable; RowEnd 0 means
    /// unpaged.
    /// </summary>
    [Serializable()]
    private class FilterCriteria
    {
        public String Filter = String.Empty;
        public String SortOrder = String.Empty;
        public int RowStart;
        public int RowEnd;
        public bool RetrieveTotalRowCount;

        public FilterCriteria(String filter, String sortOrder, int rowStart, int rowEnd, bool retrieveTotalRowCount)
        {
            Filter = filter;
            SortOrder = sortOrder;
            RowStart = rowStart;
            RowEnd = rowEnd;
            RetrieveTotalRowCount = retrieveTotalRowCount;
        }
    }

#endregion

#region Data Access - Fetch (ReadOnlyListBase)


    /// <summary>
    /// Called by DataPortal.Fetch with the criteria from Get; opens one connection for the whole
    /// load.
    /// </summary>
    private void DataPortal_Fetch(FilterCriteria criteria)
        {
                // ReadOnlyListBase rejects Add while IsReadOnly is true, so both flags are lifted
                // for the load and change events are muted so bound UIs are not notified per row.
                RaiseListChangedEvents = false;
                IsReadOnly = false;

                using (SqlConnection cn = new SqlConnection(Database.Connection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        // A connection failure is rethrown as DatabaseConnectionException carrying
                        // the connection and the original error.
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    ExecuteFetch(cn, criteria);
                }

                // Restores the read-only state and list-change events once all rows have been
                // added.
                IsReadOnly = true;
                RaiseListChangedEvents = true;

        }

        /// <summary>
        /// Carrega uma coleção de itens do tipo ChildList.
        /// </summary>
        /// <param name="cn">A conexão a ser utilizada.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            String filter = String.Empty;

            // Filter and sort text are inserted verbatim into the SQL after WHERE and ORDER BY
            // keywords, so they must already be valid SQL fragments.
            if (criteria.Filter != String.Empty)
                filter = " WHERE " + criteria.Filter;

            String orderBy = String.Empty;

            if (criteria.SortOrder != String.Empty)
                orderBy = " ORDER BY " + criteria.SortOrder;

            String selectCommand = String.Empty;

            // Paging is active only when RowEnd is positive; RowStart alone has no effect.
            if (criteria.RowEnd > 0)
            {
                // A page starting at row 1 needs only TOP, e.g. RowStart 1, RowEnd 20 gives SELECT
                // TOP 20 with the filter and order.
                if (criteria.RowStart == 1)
                {
                    selectCommand = String.Format("SELECT TOP {0} * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {1}{2}", criteria.RowEnd, filter, orderBy);
                }
                else
                {
                    // Other pages number rows with ROW_NUMBER in the requested order and keep Row
                    // RowStart..RowEnd, e.g. 21..40; ORDER BY (SELECT NULL) is substituted when no
                    // sort is given because ROW_NUMBER requires an OVER ordering.
                    selectCommand = String.Format
                        ("SELECT TOP {3} * FROM (SELECT ROW_NUMBER() OVER ({0}) AS Row, * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {1}) as Result WHERE Row >= {2} AND Row <= {3} ORDER BY Row",
                    orderBy == String.Empty ? " ORDER BY (SELECT NULL)" : orderBy, filter, criteria.RowStart, criteria.RowEnd);
                }
            }
            else
            {
                // Unpaged query returns all matching rows.
                selectCommand = String.Format("SELECT * FROM dbo.SIVPP_Fotos_View WITH (NOLOCK) {0}{1}", filter, orderBy);
            }

            using (SqlCommand command = cn.CreateCommand())
            {
                command.CommandType = System.Data.CommandType.Text;
                command.CommandText = selectCommand;

                using (SafeDataReader dr = new SafeDataReader(command.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        // Each reader row becomes one child through FotoViewChildInfo.Get.
                        Add(FotoViewChildInfo.Get(dr));
                    }
                }
            }

            // When paging, the loaded count is only the page size, so the total comes from a
            // count(*) with the same filter, run only if the criteria ask for it.
            if (criteria.RowEnd > 0)
            {
                if (criteria.RetrieveTotalRowCount)
                    _totalRowCount = GetCount(criteria.Filter);
            }
            else
            {
                // Unpaged, the loaded items are already the full result.
                _totalRowCount = this.Count;
            }
        }


#endregion

#region Data Access - Count

    /// <summary>
    /// CSLA command that runs count(*) on the view, with the filter appended after WHERE when
    /// non-empty.
    /// </summary>
    [Serializable()]
    private class GetCountCommand : CommandBase
    {
        
        private int _count;

        public int Count
        {
            get { return _count; }
        }
        
        private String _filter = String.Empty;

        public GetCountCommand(String filter)
        {
            _filter = filter;
        }

        protected override void DataPortal_Execute()
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand command = cn.CreateCommand())
                {
                    String selectCommand = "SELECT count(*) FROM dbo.SIVPP_Fotos_View WITH (NOLOCK)";

                    if (_filter != String.Empty)
                        selectCommand = selectCommand + " WHERE " + _filter;

                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = selectCommand;

                        object resultado = command.ExecuteScalar();
                        // If ExecuteScalar returns null, _count keeps its default 0.
                        if (resultado != null)
                        {
                            _count = (int)resultado;
                        }
                }
            }
        }
        
    }

#endregion

#region Data Access - Get Id

    /// <summary>
    /// CSLA command returning the Id column for a filter, or Guid.Empty when nothing matches.
    /// </summary>
    [Serializable()]
    private class GetIdCommand : CommandBase
    {
        private Guid _id = Guid.Empty;

    public Guid Id
    {
        get { return _id; }
    }

        private String _filter;

        public GetIdCommand(String filter)
        {
            _filter = filter;
        }

        protected override void DataPortal_Execute()
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                using (SqlCommand command = cn.CreateCommand())
                {
                    String selectCommand = "SELECT Id FROM dbo.SIVPP_Fotos_View WITH (NOLOCK)";

                    if (_filter != String.Empty)
                        selectCommand = selectCommand + " WHERE " + _filter;

                    command.CommandType = System.Data.CommandType.Text;
                    command.CommandText = selectCommand;

                    // ExecuteScalar reads the first column of the first row; with several matching
                    // rows and no ORDER BY, which Id comes back is not fixed.
                    object resultado = command.ExecuteScalar();
                    if (resultado != null)
                    {
                        _id = (Guid)resultado;
                    }
                }
            }
        }
    }

#endregion

#endregion

}
}
