/*
 * Reads the RelatoriosSiv_SivWin_ServicosRealizados_View view into a read-only CSLA list, one
 * ServicosRealizadosSivWinViewChildInfo per row, with the service's date, values, status, vehicle,
 * invoice and classification fields. GetPorPeriodoTipo builds a filter on ServicoAberturaDataHora,
 * and DataPortal.Fetch routes it to DataPortal_Fetch. ExecuteFetch then turns each row into a
 * child, whose constructor copies the columns once. Where a preferred column is empty, FecthObject
 * takes a fallback column, and it merges the ordinance, subgroup and project columns into one
 * display value. SQL errors raised while reading reach the caller unchanged.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;

namespace SIVRelatorios.Library.Views.ServicosRealizados
{
    /// <summary>
    /// Derives from no CSLA base; it serves only as a read-only item of the list below.
    /// </summary>
    public class ServicosRealizadosSivWinViewChildInfo
    {
        #region Atributos
        /// <summary>
        /// emptyIsMin false: a null opening date becomes an empty SmartDate that counts as the
        /// maximum date.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);
        private int _numeroOrdemServico;
        private decimal _valorServico;
        private decimal _valorBrutoServico;
        /// <summary>
        /// The status is stored twice from one byte column: as a number for StatusServico and
        /// Cancelado, and as the enum for StatusServicoString.
        /// </summary>
        private int _statusServico;
        private StatusServico _statusServicoEnum;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _marcaModelo = string.Empty;
        private int _notaFiscalServicoNumero;
        private decimal _valorLiquidoNotaFiscal;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// A null TipoCsvId reads as 0 through SafeDataReader.
        /// </summary>
        private int _tipoCsvId;
        private string _portariaInmetro = string.Empty;
        private string _subGrupoDescricao = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        /// <summary>
        /// Combined display value: the first non-empty of PortariaInmetro, SubGrupoDescricao and
        /// NomeProjeto.
        /// </summary>
        private string _portariaSubGrupoProjeto = string.Empty;
        private string _serieNotaFiscal = string.Empty;
        #endregion
        #region Propriedades
        /// <summary>
        /// Get
        /// </summary>
        public SmartDate AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public decimal ValorServico
        {
            get { return _valorServico; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public int StatusServico
        {
            get { return _statusServico; }
        }

        /// <summary>
        /// Get
        /// </summary>
        public string StatusServicoString
        {
            // Enum.ToString gives the member name, or the number as text when the byte matches no
            // named member.
            get { return _statusServicoEnum.ToString(); }
        }
        /// <summary>
        /// Get
        /// </summary>
        public bool Cancelado
        {
            get
            {
                // Only raw status 2 counts as cancelled; a null status reads as 0 and returns
                // false.
                if (_statusServico == 2)
                    return true;
                return false;
            }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string Placa
        {
            get { return _placa; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string PlacaOuChassi
        {
            // The plate when present, otherwise the chassis; when both are empty the result is
            // empty.
            get { return (String.IsNullOrEmpty(_placa)) ? _chassi : _placa; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }
        /// <summary>
        /// Get
        /// </summary>
        public int NotaFiscalServicoNumero
        {
            get { return _notaFiscalServicoNumero; }
        }
        public decimal ValorLiquidoNotaFiscal
        {
            get { return _valorLiquidoNotaFiscal; }
        }
        public string TipoServico
        {
            get { return _tipoServico; }
        }
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }
        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
        }
        public string SubGrupoDescricao
        {
            get { return _subGrupoDescricao; }
        }
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }
        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }
        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }
        public string PortariaSubGrupoProjeto
        {
            get { return _portariaSubGrupoProjeto; }
        }
        public string SerieNotaFiscal
        {
            get { return _serieNotaFiscal; }
        } 
        #endregion
        /// <summary>
        /// Public factory called by the list's ExecuteFetch; the reader must already be positioned
        /// on a row.
        /// </summary>
        public static ServicosRealizadosSivWinViewChildInfo NewServicosRealizadosViewChildInfo(SafeDataReader dr)
        {
            return new ServicosRealizadosSivWinViewChildInfo(dr);
        }
        #region DataAcess-ChildLoadDataAfterReader
        private ServicosRealizadosSivWinViewChildInfo(SafeDataReader dr)
        {
            FecthObject(dr);
        }
        private void FecthObject(SafeDataReader dr)
        {
            // DateTimeKind.Local tags the value as local time; a null column gives an empty
            // SmartDate under the field's emptyIsMin false setting.
            _aberturaDataHora = dr.GetSmartDate("ServicoAberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            // Values come from the ValorServico and ValorBrutoServico columns of this view.
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            // Both reads use GetByte on the same column, so the number and the enum always agree;
            // a column that is not a tinyint would make GetByte throw.
            _statusServico = dr.GetByte("StatusServico");
            _statusServicoEnum = (StatusServico)dr.GetByte("StatusServico");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _marcaModelo = dr.GetString("MarcaModelo");
            // Brand and model fall back to MarcaModeloSerpro when MarcaModelo is null or empty.
            if (string.IsNullOrEmpty(_marcaModelo))
                _marcaModelo = dr.GetString("MarcaModeloSerpro");
            _notaFiscalServicoNumero = dr.GetInt32("NotaFiscalServicoNumero");
            _valorLiquidoNotaFiscal = dr.GetDecimal("ValorLiquidoNotaFiscal");
            _tipoServico = dr.GetString("TipoServico");
            _tipoCsvId = dr.GetInt32("TipoCsvId");
            _portariaInmetro = dr.GetString("PortariaInmetro");
            _subGrupoDescricao = dr.GetString("SubGrupoDescricao");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // Equals(String.Empty) is enough here because SafeDataReader returns empty rather than
            // null strings; an empty name falls back to TipoCsvSerproNome.
            if(_tipoCsvNome.Equals(String.Empty))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            // Rereads PortariaInmetro, then SubGrupoDescricao, then NomeProjeto, keeping the first
            // non-empty. For example, PortariaInmetro empty and SubGrupoDescricao "S" give "S".
            // NomeProjeto is read only for this fallback.
            _portariaSubGrupoProjeto = dr.GetString("PortariaInmetro");
            if (_portariaSubGrupoProjeto.Equals(String.Empty))
                _portariaSubGrupoProjeto = dr.GetString("SubGrupoDescricao");
            if (_portariaSubGrupoProjeto.Equals(String.Empty))
                _portariaSubGrupoProjeto = dr.GetString("NomeProjeto");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _serieNotaFiscal = dr.GetString("SerieNotaFiscal");
        } 
        #endregion
    }
    public class ServicosRealizadosSivWinViewListInfo : ReadOnlyListBase<ServicosRealizadosSivWinViewListInfo, ServicosRealizadosSivWinViewChildInfo>
    {
        private ServicosRealizadosSivWinViewListInfo()
        {
        }
        #region ParentCreateMethods
        /// <summary>
        /// Its only caller is GetPorPeriodoTipo. DataPortal.Fetch creates the list privately and
        /// calls DataPortal_Fetch with this criteria.
        /// </summary>
        private static ServicosRealizadosSivWinViewListInfo GetServicosRealizadosViewListInfo(string filter)
        {
            var criteria = new FilterCriteria(filter);
            return DataPortal.Fetch<ServicosRealizadosSivWinViewListInfo>(criteria);
        }
        #endregion
        #region DataAcess
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Lifts the read-only lock and silences notifications while rows are added, then
            // restores both so consumers receive a locked list.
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
            // The filter is appended verbatim after WHERE, including the ORDER BY that
            // GetPorPeriodoTipo adds; an empty filter returns the whole view.
            String commandText = "SELECT * FROM RelatoriosSiv_SivWin_ServicosRealizados_View";

            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;

            // The catch rethrows with throw;, keeping the original SqlException and its stack
            // trace, so callers see the same error as without the handler.
            try
            {
                using (var cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = commandText;

                    using (var dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        while (dr.Read())
                        {
                            Add(ServicosRealizadosSivWinViewChildInfo.NewServicosRealizadosViewChildInfo(dr));
                        }
                    }
                }
            }
            catch (SqlException)
            {

                throw;
            }
        }
        #endregion
        #region Exposed Methods
        public static ServicosRealizadosSivWinViewListInfo GetPorPeriodoTipo(DateTime dataInicial, DateTime dataFinal, string tipoRelatorio)
        {
            // Dates use the "s" pattern yyyy-MM-ddTHH:mm:ss, and BETWEEN includes both ends.
            // tipoRelatorio is raw SQL before ORDER BY, so it must be empty or begin with a
            // connective such as AND.
            string filter = string.Format("ServicoAberturaDataHora between '{0}' and '{1}' {2} ORDER BY NumeroOrdemServico", dataInicial.ToString("s"), dataFinal.ToString("s"), tipoRelatorio);
            return GetServicosRealizadosViewListInfo(filter);
        }
        #endregion
        #region Data Access Criteria
        /// <summary>
        /// Holder for the filter text passed through DataPortal.Fetch.
        /// </summary>
        private class FilterCriteria
        {
            public string Filter = string.Empty;
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        } 
        #endregion
    }
}
