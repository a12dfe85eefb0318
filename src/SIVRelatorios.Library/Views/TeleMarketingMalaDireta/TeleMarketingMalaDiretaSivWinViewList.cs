/*
 * Builds a read-only list of TeleMarketingMalaDiretaSivWinViewChild from
 * RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View. Four period factories each format a SQL tail
 * that aliases the view as vTMMD. Each tail filters by a date window, a service type code and its
 * own keys, then keeps only the latest concluded row per chassi. Get passes the tail through a
 * FilterCriteria to the data portal, where DataPortal_Fetch opens a connection and ExecuteFetch
 * adds one child per row. Quoted text arguments go through EscaparTexto and the contact column
 * name through LimparIdentificador before formatting.
 */
using System;
using System.Text;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using System.Data;

namespace SIVRelatorios.Library.Views.TeleMarketingMalaDireta
    {
    public class TeleMarketingMalaDiretaSivWinViewList : ReadOnlyListBase<TeleMarketingMalaDiretaSivWinViewList, TeleMarketingMalaDiretaSivWinViewChild>
        {

        #region Lista Base

        /// <summary>
        /// No modifier makes this constructor private, so the static factories are the way to build
        /// a list.
        /// </summary>
        TeleMarketingMalaDiretaSivWinViewList() { /* Require use of factory method */ }

        public static TeleMarketingMalaDiretaSivWinViewList Get(string filter)
        {
            return DataPortal.Fetch<TeleMarketingMalaDiretaSivWinViewList>(new FilterCriteria(filter));
        }

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Change events are muted and the read-only flag is lifted so Add works during
            // loading; both are restored afterwards.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                // Unlike the service lists, an open failure here propagates unchanged, without a
                // DatabaseConnectionException wrapper.
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }


            IsReadOnly = true;

            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // The filter goes right after the view name, not after a WHERE, so callers supply the
            // alias, WHERE and ORDER BY themselves. DISTINCT drops rows that repeat in every
            // column.
            string commandText = (String.Format(@"SELECT DISTINCT * FROM RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View {0}", criteria.Filter != String.Empty ? criteria.Filter : String.Empty));

            using (SqlCommand cmd = cn.CreateCommand())
            {
                cmd.CommandType = CommandType.Text;
                cmd.CommandText = commandText;         
                
                using (SafeDataReader dr = new SafeDataReader(cmd.ExecuteReader()))
                    {
                    while (dr.Read())
                    {
                        // Items keep the order set by the ORDER BY inside the factory's filter.
                        this.Add(TeleMarketingMalaDiretaSivWinViewChild.Get(dr));
                    }
                }
            }
        }

        #endregion

        #region Criando Critérios
        /// <summary>
        /// Pega o critério da consulta SQL passada.
        /// </summary>
        private class FilterCriteria
        {
            /// <summary>
            /// Raw SQL tail handed from Get to DataPortal_Fetch.
            /// </summary>
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
        #endregion

        #region Factory Methods

        public static TeleMarketingMalaDiretaSivWinViewList GetPorPeriodoLaudoSisLit(DateTime dataInicial, DateTime dataFinal, string projetoSisLitIdentificacao, string contatoId)
        { 
            // Keeps 'LS' rows for one project where StatusInspecao and StatusServico are 1. NOT
            // EXISTS discards a row when another matching row for the same chassi has a later
            // ConcluidoDataHora. The contact argument, once cleaned, gets "Id" appended to form a
            // column, so "Col" yields ContatoId = ColId. Adding one day to dataFinal makes the
            // inclusive BETWEEN reach midnight after the final day.
            return Get(String.Format(@" AS vTMMD WHERE vTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND vTMMD.TipoServico = 'LS' AND vTMMD.ProjetoSisLitIdentificacao = '{2}' AND vTMMD.StatusInspecao = 1 AND vTMMD.StatusServico = 1 AND vTMMD.ContatoId = {3}Id AND NOT EXISTS ( SELECT * FROM RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View AS subTMMD WHERE subTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND subTMMD.ConcluidoDataHora > vTMMD.ConcluidoDataHora AND subTMMD.StatusInspecao = 1 AND subTMMD.StatusServico = 1 AND subTMMD.ContatoId = {3}Id AND subTMMD.TipoServico = 'LS'  AND subTMMD.ProjetoSisLitIdentificacao = '{2}' AND vTMMD.Chassi = subTMMD.Chassi) ORDER BY vTMMD.InspecaoVencimentoData, NomeRazaoSocial", dataInicial.ToString("s"), dataFinal.AddDays(1).ToString("s"), EscaparTexto(projetoSisLitIdentificacao), LimparIdentificador(contatoId)));
        }

        public static TeleMarketingMalaDiretaSivWinViewList GetPorPeriodoLaudoGeral(DateTime dataInicial, DateTime dataFinal, int tipoLaudoId, int subGrupoId, string contatoId)
        {
            // Same latest-per-chassi rule for 'LG' rows, matched by tipoLaudoId and subGrupoId,
            // which are written unquoted as numbers.
            return Get(String.Format(@" AS vTMMD WHERE vTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND vTMMD.TipoServico = 'LG' AND vTMMD.TipoLaudoId = {2} AND vTMMD.SubGrupoId = {3} AND vTMMD.StatusInspecao = 1 AND vTMMD.StatusServico = 1 AND vTMMD.ContatoId = {4}Id AND NOT EXISTS ( SELECT * FROM RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View AS subTMMD WHERE subTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND subTMMD.ConcluidoDataHora > vTMMD.ConcluidoDataHora AND subTMMD.StatusInspecao = 1 AND subTMMD.StatusServico = 1 AND subTMMD.ContatoId = {4}Id AND subTMMD.TipoServico = 'LG'  AND subTMMD.TipoLaudoId = {2} AND subTMMD.SubGrupoId = {3}  AND vTMMD.Chassi = subTMMD.Chassi) ORDER BY vTMMD.InspecaoVencimentoData, NomeRazaoSocial ", dataInicial.ToString("s"), dataFinal.AddDays(1).ToString("s"), tipoLaudoId, subGrupoId, LimparIdentificador(contatoId)));
        }

        public static TeleMarketingMalaDiretaSivWinViewList GetPorPeriodoLaudoDenatran(DateTime dataInicial, DateTime dataFinal, int tipoCSVId, int portariaId, string contato)
        {
            // Same rule for 'LD' rows, keyed by the numeric TipoCSVId and PortariaId.
            return Get(String.Format(@" AS vTMMD WHERE vTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND vTMMD.TipoServico = 'LD' AND vTMMD.TipoCSVId = {2} AND vTMMD.PortariaId = {3} AND vTMMD.StatusInspecao = 1 AND vTMMD.StatusServico = 1 AND vTMMD.ContatoId = {4}Id AND NOT EXISTS ( SELECT * FROM RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View AS subTMMD WHERE subTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND subTMMD.ConcluidoDataHora > vTMMD.ConcluidoDataHora AND subTMMD.StatusInspecao = 1 AND subTMMD.StatusServico = 1 AND subTMMD.ContatoId = {4}Id AND subTMMD.TipoServico = 'LD'  AND subTMMD.TipoCSVId = {2} AND subTMMD.PortariaId = {3}  AND vTMMD.Chassi = subTMMD.Chassi) ORDER BY vTMMD.InspecaoVencimentoData, NomeRazaoSocial", dataInicial.ToString("s"), dataFinal.AddDays(1).ToString("s"), tipoCSVId, portariaId, LimparIdentificador(contato)));
        }

        public static TeleMarketingMalaDiretaSivWinViewList GetPorPeriodoLaudoSISCSV(DateTime dataInicial, DateTime dataFinal, string tipoCSVSerproId, int portariaId, string contato)
        {
            // Same rule for 'SR' rows; TipoCSVSerproId is compared as quoted text, so its value
            // goes through EscaparTexto first.
            return Get(String.Format(@" AS vTMMD WHERE vTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND vTMMD.TipoServico = 'SR' AND vTMMD.TipoCSVSerproId = '{2}' AND vTMMD.PortariaId = {3} AND vTMMD.StatusInspecao = 1 AND vTMMD.StatusServico = 1 AND vTMMD.ContatoId = {4}Id AND NOT EXISTS ( SELECT * FROM RelatoriosSiv_SivWin_TeleMarketingMalaDireta_View AS subTMMD WHERE subTMMD.InspecaoVencimentoData BETWEEN '{0}' AND '{1}' AND subTMMD.ConcluidoDataHora > vTMMD.ConcluidoDataHora AND subTMMD.StatusInspecao = 1 AND subTMMD.StatusServico = 1 AND subTMMD.ContatoId = {4}Id AND subTMMD.TipoServico = 'SR'  AND subTMMD.TipoCSVSerproId = '{2}' AND subTMMD.PortariaId = {3}  AND vTMMD.Chassi = subTMMD.Chassi) ORDER BY vTMMD.InspecaoVencimentoData, NomeRazaoSocial", dataInicial.ToString("s"), dataFinal.AddDays(1).ToString("s"), EscaparTexto(tipoCSVSerproId), portariaId, LimparIdentificador(contato)));
        }

        /// <summary>
        /// Escapa aspas simples de um valor usado como texto na consulta SQL.
        /// </summary>
        private static string EscaparTexto(string valor)
        {
            // Doubling each single quote keeps the value inside its SQL literal, so a'b becomes
            // a''b. A null value stays null and String.Format renders it as nothing.
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// Mantém apenas os caracteres válidos de um nome de coluna.
        /// </summary>
        private static string LimparIdentificador(string valor)
        {
            // A null value is rendered as nothing by String.Format, so only the "Id" suffix
            // remains in the query.
            if (valor == null)
                return null;

            StringBuilder sb = new StringBuilder();
            foreach (char c in valor)
            {
                // Only letters, digits, underscore and dot survive, so "vTMMD.Col A;" becomes
                // "vTMMD.ColA".
                if (char.IsLetterOrDigit(c) || c == '_' || c == '.')
                    sb.Append(c);
            }
            return sb.ToString();
        }

        #endregion
        }
    }
