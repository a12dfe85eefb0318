using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Servicos
{
    [Serializable()]
    public class ServicoSivWinViewListInfo : ReadOnlyListBase<ServicoSivWinViewListInfo, ServicoSivWinViewChildInfo>
    {
        #region Construtores

        /// <summary>
        /// Construtor da Classe.
        /// </summary>
        private ServicoSivWinViewListInfo() { /* Require use of factory method */ }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Recupera a lista de Serviços a partir do banco de dados.
        /// </summary>
        /// <param name="filter">Filtro executado na sela SQL</param>
        /// <returns>Retorna um objeto da classe ServicoSivWinViewListInfo</returns>
        public static ServicoSivWinViewListInfo GetServicoSivWinViewListInfo(string filter)
        {
            // The filter is raw SQL placed after WHERE. string.Empty reads the whole view, while
            // null leaves a bare WHERE and the query fails.
            return DataPortal.Fetch<ServicoSivWinViewListInfo>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Recupera a quantidade de serviços a partir da view.
        /// </summary>
        /// <param name="filter">Filtro executado na sela SQL</param>
        /// <returns></returns>
        public static int GetCountServicoSivWinViewListInfo(string filter)
        {
            // Counts the same view with the same filter rule, so for an equal filter the result
            // matches the number of rows the list would load.
            return DataPortal.Execute<GetCountCommand>(new GetCountCommand(filter)).Count;
        }

        #endregion

        #region Criando Critérios

        /// <summary>
        /// Pega o critério da consulta SQL passada.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            /// <summary>
            /// Construtor do atributo FilterCriteria.
            /// </summary>
            /// <param name="filter">Filtro a ser executado na consulta SQL.</param>
            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Busca os dados referente aos serviços no banco de dados.
        /// </summary>
        /// <param name="criteria">Criterio a ser pesquisado.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Notifications are off and the read-only lock is lifted while Add runs. Both are
            // restored after the connection closes.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    // Only failures to open are wrapped. Errors from the query itself reach the
                    // caller unchanged.
                    throw new DatabaseConnectionException(cn, ex);
                }
                this.ExecuteFetch(cn, criteria);
            }
            

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Executa o SQL
        /// </summary>
        /// <param name="cn">SqlConnection</param>
        /// <param name="criteria">Filtro passado.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            string commandText = "SELECT * FROM RelatoriosSiv_SivWin_Servicos_View";
            // The filter text is appended verbatim and must be a complete condition over the
            // view's columns.
            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;
            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = System.Data.CommandType.Text;
                cmd.CommandText = commandText;
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(ServicoSivWinViewChildInfo.GetServicoSivWinViewChildInfo(dr));
                    }
                }
            }
        }
        #endregion

        #region GetCount

        /// <summary>
        /// Command para executar Count de serviços
        /// </summary>
        [Serializable()]
        private class GetCountCommand : CommandBase
        {

            private int _count;
            private string _filter;

            /// <summary>
            /// Contador da quantidade de serviços
            /// </summary>
            public int Count
            {
                get { return _count; }
            }

            /// <summary>
            /// Construtor do GetCountCommand.
            /// </summary>
            /// <param name="filter">Filtro a ser usado na pesquisa SQL.</param>
            public GetCountCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// Executa a contagem de serviços a partir do critério informado no banco de dados da 
            /// View de Serviços.
            /// </summary>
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
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        string commandText = "SELECT count(*) FROM RelatoriosSiv_SivWin_Servicos_View";
                        if (_filter != string.Empty)
                            commandText += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = commandText;
                        // Any failure of the count query, such as an invalid filter, gives 0. A
                        // zero result can therefore also mean the query failed.
                        try
                        {
                            // count(*) returns an int in SQL Server, which is what lets the direct
                            // cast hold.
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
        #endregion

        #region Factory Methods

        /// <summary>
        /// Busca o serviço pelo campo de busca passado pelo parametro
        /// </summary>
        /// <param name="id">Número do identificador passado.</param>
        /// <returns></returns>
        public static ServicoSivWinViewListInfo GetServicosPorId(int id)
        {
            // The id is written as a quoted literal: 5 gives Id = '5', and SQL Server converts it
            // to the column type.
            return GetServicoSivWinViewListInfo(string.Format("Id = '{0}'", id));
        }

        /// <summary>
        /// Busca o serviço pelo subgrupoId passado pelo parametro
        /// </summary>
        /// <param name="subGrupoId"></param>
        /// <returns></returns>
        public static ServicoSivWinViewListInfo GetServicosPorSubGrupoId(int subGrupoId)
        {
            // The leading space is harmless, since the text follows WHERE.
            return GetServicoSivWinViewListInfo(string.Format(" SubGrupoId='{0}'", subGrupoId));
        }

        /// <summary>
        /// Busca o serviço pelo tipoLaudoId passado pelo parametro
        /// </summary>
        /// <param name="tipoLaudoId"></param>
        /// <returns></returns>
        public static ServicoSivWinViewListInfo GetServicosPorTipoLaudoId(string tipoLaudoId)
        {
            // Single quotes are doubled, so a'b becomes 'a''b'. A null id formats as an empty
            // literal, TipoLaudoId=''.
            return GetServicoSivWinViewListInfo(string.Format(" TipoLaudoId='{0}'", tipoLaudoId == null ? null : tipoLaudoId.Replace("'", "''")));
        }

        /// <summary>
        /// Busca o serviço pelo servicoNumero passado pelo parametro
        /// </summary>
        /// <param name="servicoNumero"></param>
        /// <returns></returns>
        public static ServicoSivWinViewListInfo GetServicosPorServicoNumero(int servicoNumero)
        {
            // Written as an unquoted number: 42 gives ServicoNumero = 42.
            return GetServicoSivWinViewListInfo(string.Format("ServicoNumero = {0}", servicoNumero));
        }
        #endregion
    }
}
