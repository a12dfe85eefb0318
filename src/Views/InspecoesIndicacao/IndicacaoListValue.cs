using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Views.InspecoesIndicacao
{
    public class IndicacaoListValue : NameValueListBase<String, String>
    {

        private IndicacaoListValue()
        { /* require use of factory methods */ }


        /// <summary>
        /// Factory method. Loads a <see cref="IndicacaoListValue"/> collection.
        /// </summary>
        /// <returns>A reference to the fetched <see cref="IndicacaoListValue"/> collection.</returns>
        public static IndicacaoListValue GetIndicacaoListValue(DateTime dataInicial, DateTime dataFinal,EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return DataPortal.Fetch<IndicacaoListValue>(new FilterCriteria(dataInicial, dataFinal,tipoRelatorio));
        }


        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;

            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            IsReadOnly = false;

            String tipoScriptSivWin = DefinirSqlTipoRelatorioSivWin(criteria.tipo);
            InspecoesIndicacaoSivWinViewListInfo listaIndicacoesSivWin =
                InspecoesIndicacaoSivWinViewListInfo.GetPorPeriodoTipoIndicacao(
                criteria.dataInicial, criteria.dataFinal, tipoScriptSivWin, string.Empty);

            NameValuePair nvl1 = new NameValuePair("TODOS", "TODOS");
            this.Add(nvl1);
            foreach (InspecoesIndicacaoSivWinViewChildInfo listaSivWin in listaIndicacoesSivWin)
            {
                // Duplicates are checked by name, not by id, so a second IndicacaoId with an
                // already listed name is dropped. Entries named "-" are never listed.
                if (!this.ContainsValue(listaSivWin.NomeRazaoSocial) &&
                    !listaSivWin.NomeRazaoSocial.Equals("-"))
                    this.Add(new NameValuePair(listaSivWin.IndicacaoId.ToString(), listaSivWin.NomeRazaoSocial));
            }

            // The SivPP source is read only for these six report types. Denatran, LaudoOnline, CI
            // and every other type list SivWin names only.
            if (criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)||
                criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                criteria.tipo.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    String tipoScriptSivPP = string.Empty;
                    tipoScriptSivPP = DefinirSqlTipoRelatorioSivPP(criteria.tipo);

                    // Here the type condition goes in the fourth argument and the third is empty,
                    // the reverse of the SivWin call above.
                    InspecoesIndicacaoSivPPViewListInfo listaIndicacoesSivPP =
                        InspecoesIndicacaoSivPPViewListInfo.GetPorPeriodo(
                        criteria.dataInicial, criteria.dataFinal, string.Empty, tipoScriptSivPP);

                    foreach (InspecoesIndicacaoSivPPViewChildInfo listaSivPP in listaIndicacoesSivPP)
                    {
                        // Names already taken from SivWin are skipped here, so when both sources
                        // share a name the key stays the SivWin IndicacaoId. New SivPP keys are
                        // the Guid in its standard text form.
                        if (!this.ContainsValue(listaSivPP.NomeRazaoSocial) &&
                            !listaSivPP.NomeRazaoSocial.Equals("-"))
                            this.Add(new NameValuePair(listaSivPP.IndicacaoId.ToString(), listaSivPP.NomeRazaoSocial));
                    }
                }
            }
        }
        private String DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            String strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    strSql += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    strSql += " AND (TipoServico = 'LD' OR TipoServico = 'SR') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    strSql += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro and CI share the same text. In SQL, <> against a NULL name is not
                    // true, so LD or SR rows with no TipoCsvNome or TipoCsvSerproNome are also
                    // left out.
                    strSql += " AND ((TipoServico = 'LD' and TipoCsvNome<> 'ANTT' and TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    strSql += " AND ((TipoServico = 'LD' and TipoCsvNome<> 'ANTT' and TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
            }
            return strSql;
        }

        private String DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            String strSql = string.Empty;
            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    strSql += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    strSql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    strSql += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    strSql += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    strSql += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }
            return strSql;
        }

        #region Criteria

        [Serializable]
        private class FilterCriteria
        {
            public String inicial = string.Empty;
            public String final = string.Empty;
            public EnumTipoRelatorioSivWinSIVPP tipo = EnumTipoRelatorioSivWinSIVPP.TODOS;
            public DateTime dataInicial = DateTime.MinValue;
            public DateTime dataFinal = DateTime.MinValue;

            public FilterCriteria(DateTime Inicial, DateTime Final, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
            {
                dataInicial = Inicial;
                // The end moves to one second before the following midnight: a Final at 00:00:00
                // becomes 23:59:59 of the same day, so the inclusive range covers the whole last
                // day. A Final with a time part is shifted by the same 24 hours minus one second.
                dataFinal = Final.AddDays(1).AddSeconds(-1);
                this.inicial = Inicial.ToString("s");
                this.final = Final.AddDays(1).AddSeconds(-1).ToString("s");
                this.tipo = tipoRelatorio;
            }
            public FilterCriteria()
            { }
        }

        #endregion


    }
}
