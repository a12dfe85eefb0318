/*
 * Builds a read-only list of non-conformity items per service from the
 * RelatoriosSiv_SivWin_ServicosItensNaoConformidade_View view. GetServicoNaoConformidadeListInfo
 * runs DataPortal_Fetch with a raw SQL filter, and each distinct row becomes a
 * ServicosItensNaoConformidadeChildInfo. That child takes fallback Serpro columns when main ones
 * are empty and formats the CSV number from whichever source is filled.
 * GetCountServicoNaoConformidadeListInfo runs a separate count query with the same filter through
 * GetCountCommand.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza;
using SIVRelatorios.Library.Listas;
using Otimiza.Csla.Library;
using Otimiza.Core.SF.Library;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Views.ServicosItensNaoConformidade
{
    [Serializable()]
    public class ServicosItensNaoConformidadeChildInfo : ReadOnlyBase<ServicosItensNaoConformidadeChildInfo>
    {
        private int _servicoNumero;
        /// <summary>
        /// Created with emptyIsMin false, so an empty date counts as the latest possible date. The
        /// same setting is passed to GetSmartDate while loading.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(false);

        private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;

        private string _descricao = string.Empty;
        private string _elementoDescricao = string.Empty;
        private string _grupoDescricao = string.Empty;
        private int _qtde;
        private int _csvNumeroDenatran;
        private byte _csvDigitoVerificadorDenatran;
        private string _csvNumeroSerpro;
        
        public string ServicoNumeroString
        {
            get 
            {
                return _servicoNumero.ToString().PadLeft(6, '0');
            }
        }

        public DateTime DataAbertura
        {
            // Returns the underlying DateTime; an empty SmartDate with this setting gives
            // DateTime.MaxValue.
            get { return _dataAbertura.Date; }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoServico
        {
            get { return _tipoServico; }
        } 
       
        public string Descricao
        {
            get { return _descricao; }
        }

        public int Qtde
	    {
		    get { return _qtde;}
	    }

        public string ElementoDescricao 
        { 
            get { return _elementoDescricao; } 
        }

        public string GrupoDescricao 
        { 
            get { return _grupoDescricao; } 
        }

        public string CsvNumero
        {
            // The Serpro text wins when present; it is stripped of its mask and re-rendered with
            // the "#########-##/####" pattern. Otherwise the Denatran parts are zero-padded, e.g.
            // number 1234 and digit 5 give "000001234-05". With no Serpro text and a zero number
            // the result is "-".
            get
            {
                if (string.IsNullOrEmpty(_csvNumeroSerpro) && _csvNumeroDenatran == 0)
                    return "-";
                else if (string.IsNullOrEmpty(_csvNumeroSerpro))
                    return string.Format("{0}-{1}", _csvNumeroDenatran.ToString().PadLeft(9, '0'), _csvDigitoVerificadorDenatran.ToString().PadLeft(2, '0'));
                else
                    return MaskedString.RenderMask(MaskedString.RemoveMask(_csvNumeroSerpro), "#########-##/####");
            }
        } 

        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        internal static ServicosItensNaoConformidadeChildInfo GetServicoNaoConformidadeChildInfo(SafeDataReader dr)
        {
            return new ServicosItensNaoConformidadeChildInfo(dr);
        }

        private ServicosItensNaoConformidadeChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _servicoNumero = dr.GetInt32("ServicoNumero");
            _dataAbertura = dr.GetSmartDate("AberturaDataHora", _dataAbertura.EmptyIsMin);
            // The service type text is turned into the enum by TipoServicoListValue.GetEnum.
            _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
            _descricao = dr.GetString("NaoConformidadeDescricao");
            // Descriptions fall back in turn: defect description, then the Serpro element and
            // group columns, when the main column is empty.
            if (string.IsNullOrEmpty(_descricao))
                _descricao = dr.GetString("DefeitoDescricao");

            _elementoDescricao = dr.GetString("ElementoDescricao");

            if (string.IsNullOrEmpty(_elementoDescricao))
                _elementoDescricao = dr.GetString("ElementoDescricaoSerpro");

            _grupoDescricao = dr.GetString("GrupoDescricao");
            
            if (string.IsNullOrEmpty(_grupoDescricao))
                _grupoDescricao = dr.GetString("GrupoDescricaoSerpro");

            _csvNumeroDenatran = dr.GetInt32("DenatranCsvNumero");
            _csvDigitoVerificadorDenatran = dr.GetByte("DenatranCsvDigitoVerificador");
            _csvNumeroSerpro = dr.GetString("NumeroCsvSerpro");
        }
    }

    [Serializable()]
    public class ServicosItensNaoConformidadeListInfo : ReadOnlyListBase<ServicosItensNaoConformidadeListInfo, ServicosItensNaoConformidadeChildInfo>
    {
        private ServicosItensNaoConformidadeListInfo() { }

        public static ServicosItensNaoConformidadeListInfo GetServicoNaoConformidadeListInfo(string filter)
        {
            return DataPortal.Fetch<ServicosItensNaoConformidadeListInfo>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Runs GetCountCommand through the data portal and returns its Count without fetching any
        /// rows.
        /// </summary>
        public static int GetCountServicoNaoConformidadeListInfo(string filter)
        {
            var command = DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter));
            return command.Count;
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // DISTINCT removes rows repeated across all columns; a non-empty filter follows WHERE
            // as raw SQL.
            string commandText = "SELECT DISTINCT * FROM RelatoriosSiv_SivWin_ServicosItensNaoConformidade_View"; 
            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;
            
            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ServicosItensNaoConformidadeChildInfo.GetServicoNaoConformidadeChildInfo(dr));
                    }
                }
            }
        }

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }

        [Serializable()]
        private class GetCountCommand : CommandBase
        {
            private int _count;
            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetCountCommand(string filter)
            {
                _filter = filter;                
            }

            /// <summary>
            /// Opens its own connection and counts rows of the view matching the filter; an empty
            /// filter counts the whole view.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (var cn = new SqlConnection(Database.Connection))
                {
                    cn.Open();

                    using (var cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM RelatoriosSiv_SivWin_ServicosItensNaoConformidade_View";
                        if (_filter != string.Empty)
                        {
                            commandText += " WHERE " + _filter;
                        }
                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;

                        // ExecuteScalar returns an object unboxed to int. Any exception, including
                        // a bad filter, leaves the count at 0, so a failed query and an empty
                        // result look the same to callers.
                        try
                        {
                            _count = (int)cm.ExecuteScalar();
                        }
                        catch
                        {
                            _count = 0;
                        }
                    }
                }
            }
        }
    }
}
