using System;
using System.Data.SqlClient;

using Csla.Serialization;
using Csla;

using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CI;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIV;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIPP;

namespace SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro
{
    public class CIPorEngenheiroListValue : NameValueListBase<string, string>
    {
        #region Shared

        /// <summary>
        /// Marked serializable so the data portal can carry it; it keeps both DateTime and string
        /// forms of the range.
        /// </summary>
        [Serializable()]
        private class FilterCriteria
        {
            public EnumTipoCertificado tipo;
            public string inicial = string.Empty;
            public string final = string.Empty;
            public DateTime _dataInicial = DateTime.MinValue;
            public DateTime _dataFinal = DateTime.MinValue;

            public FilterCriteria(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
            {
                _dataInicial = dataInicial;
                // Moves the end to the last second of the final day: a final date at midnight
                // becomes 23:59:59 on that same day, so the whole day is included but the next
                // midnight is not.
                _dataFinal = dataFinal.AddDays(1).AddSeconds(-1);
                // Sortable ISO form yyyy-MM-ddTHH:mm:ss, built from the same inclusive end as
                // _dataFinal.
                inicial = dataInicial.ToString("s");
                final = dataFinal.AddDays(1).AddSeconds(-1).ToString("s");
                tipo = tipoCertificado;
            }

            public FilterCriteria()
            {
                
            }
        }

        public static CIPorEngenheiroListValue GetCIPorEngenheiroListValue(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
        {
            return Csla.DataPortal.Fetch<CIPorEngenheiroListValue>(new FilterCriteria(dataInicial, dataFinal, tipoCertificado));
        }

        #endregion

        #region Construtores

        //Constructors should not be used
        private CIPorEngenheiroListValue() { /* require use of factory methods */ }
        #endregion

        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // Suspends list-change notifications while pairs are added one by one; they are
            // switched back on after the connection is disposed.
            this.RaiseListChangedEvents = false;
            using (var connection = new SqlConnection(Database.Connection))
            {
                connection.Open();
                ExecuteFetch(connection, criteria);
            }
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            CIPorEngenheiroListValue listaAuxiliar = new CIPorEngenheiroListValue();
            // NameValueListBase blocks Add while the list is read-only, so the flag is cleared
            // before any pair is added.
            this.IsReadOnly = false;

            if (criteria.tipo.Equals(EnumTipoCertificado.CI))
            {
                // An empty engineer fragment adds no CPF condition, so every engineer who appears
                // in the period is returned.
                CIPorEngenheiroViewList ciPorEngenheiro = CIPorEngenheiroViewList.GetPorPeriodo(criteria._dataInicial, criteria._dataFinal, string.Empty);
                var item1 = new NameValuePair("TODOS", "TODOS");
                this.Add(item1);
                foreach (var item in ciPorEngenheiro)
	            {
                    // Removes duplicates by name, not by CPF: once a name is present, a later row
                    // with the same name and a different CPF is skipped. A name equal to - or an
                    // empty name is never listed.
                    if (!ContainsValue(item.InspecaoConfirmadoNome) && !item.InspecaoConfirmadoNome.Equals("-") && 
                        !string.IsNullOrEmpty(item.InspecaoConfirmadoNome))
                    {
                        // The key is the CPF, passed back later as the filter, and the shown value
                        // is the name.
                        var item2 = new NameValuePair(item.InspecaoConfirmadoCpf, item.InspecaoConfirmadoNome);
                        this.Add(item2);
                    }
	            }
            }
            else
                if (criteria.tipo.Equals(EnumTipoCertificado.CIV))
                {
                    CIVPorEngenheiroViewList civPorEngenheiro = CIVPorEngenheiroViewList.GetPorPeriodo(criteria._dataInicial, criteria._dataFinal, string.Empty);
                    var item1 = new NameValuePair("TODOS", "TODOS");
                    this.Add(item1);
                    foreach (var item in civPorEngenheiro)
                    {
                        // Same rule as the CI branch, applied to the responsible-inspector fields
                        // of the CIV view; the CIPP branch below repeats it.
                        if (!ContainsValue(item.ResponsavelInspecaoNome) && !item.ResponsavelInspecaoNome.Equals("-") &&
                            !string.IsNullOrEmpty(item.ResponsavelInspecaoNome))
                        {
                            var item2 = new NameValuePair(item.ResponsavelInspecaoCpf, item.ResponsavelInspecaoNome);
                            this.Add(item2);
                        }
                    }
                }
                else
                    if (criteria.tipo.Equals(EnumTipoCertificado.CIPP))
                    {
                        CIPPPorEngenheiroViewList cippPorEngenheiro = CIPPPorEngenheiroViewList.GetPorPeriodo(criteria._dataInicial, criteria._dataFinal, string.Empty);
                        var item1 = new NameValuePair("TODOS", "TODOS");
                        this.Add(item1);
                        foreach (var item in cippPorEngenheiro)
                        {
                            if (!ContainsValue(item.ResponsavelInspecaoNome) && !item.ResponsavelInspecaoNome.Equals("-") &&
                                !string.IsNullOrEmpty(item.ResponsavelInspecaoNome))
                            {
                                var item2 = new NameValuePair(item.ResponsavelInspecaoCpf, item.ResponsavelInspecaoNome);
                                this.Add(item2);
                            }
                        }
                    }
        }
    }
}
