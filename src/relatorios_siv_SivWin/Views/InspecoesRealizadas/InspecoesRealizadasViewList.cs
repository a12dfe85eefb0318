using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using Csla.Data;
using System.Data.SqlClient;
using Otimiza.Csla;
using Otimiza.Core.SF;
using Otimiza;

namespace SIVRelatorios.Library.Views.InspecoesRealizadas
{
    /// <summary>
    /// Lista de registros da View:
    /// RelatoriosSiv_SivWin_InspecoesRealizadas_View.
    /// </summary>
    [Serializable]
    public class InspecoesRealizadasViewList : ReadOnlyListBase<InspecoesRealizadasViewList, InspecoesRealizadasViewChild>
    {
        #region Construtores
        /// <summary>
        /// Construtor.
        /// </summary>
        private InspecoesRealizadasViewList() { }
        #endregion

        #region Métodos Públicos
        /// <summary>
        /// Recupera a lista com base no filtro.
        /// </summary>
        /// <param name="filter">Filtro para busca no Banco.</param>
        public static InspecoesRealizadasViewList GetInspecoesRealizadasViewList(String filter)
        {
            // DataPortal.Fetch runs DataPortal_Fetch with this criteria object.
            return DataPortal.Fetch<InspecoesRealizadasViewList>(new FilterCriteria(filter));
        }
        #endregion

        #region Métodos de Acesso a Dados
        /// <summary>
        /// Método que preenche a lista com o critério passado.
        /// </summary>
        /// <param name="criteria">Critério de busca.</param>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            // List-changed events stay off and the list stays writable only while rows are being
            // added. Both are restored afterwards.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                this.ExecuteFetch(cn, criteria);
            }
            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        /// <summary>
        /// Método preenche a lista com o critério passado e utilizando a conexão, passada como parâmetro.
        /// </summary>
        /// <param name="cn">Conexão com a base de dados.</param>
        /// <param name="criteria">Critério de busca.</param>
        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // Recupera a view
            String query = "SELECT * FROM RelatoriosSiv_SivWin_InspecoesRealizadas_View ";
            // An empty filter returns the whole view. Otherwise the text is inserted after WHERE
            // as raw SQL, so it must be a complete predicate.
            if (criteria.Filter != "")
                query += " WHERE " + criteria.Filter;

            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = query;
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    while (dr.Read())
                        this.Add(InspecoesRealizadasViewChild.GetInspecoesRealizadasViewChild(dr));
            }
        }

        /// <summary>
        /// Obtém as inspeções de determinado serviço.
        /// </summary>
        /// <param name="servicoNumero">Número do serviço desejado.</param>
        /// <param name="Lista">Lista onde será pesquisado.</param>
        /// <returns>Retorna as inspeções do serviço.</returns>
        public List<InspecoesRealizadasViewChild> ListaReinspecoes(int servicoNumero, InspecoesRealizadasViewList Lista)
        {
            // Collects every entry of Lista with the given service number. SetProperties sorts the
            // result by DataHoraInicio afterwards, so the insert position chosen here does not
            // decide the final order.
            List<InspecoesRealizadasViewChild> lstReinspecoes = new List<InspecoesRealizadasViewChild>();
            foreach (InspecoesRealizadasViewChild item in Lista)
            {
                int key = 0;
                if (item.ServicoNumero == servicoNumero)
                {
                    foreach (InspecoesRealizadasViewChild itemCompare in lstReinspecoes)
                    {
                        if (item.DataHoraInicio < itemCompare.DataHoraInicio)
                        {
                            key = lstReinspecoes.IndexOf(itemCompare) + 1;
                        }
                        if (lstReinspecoes.IndexOf(itemCompare) == lstReinspecoes.Count - 1 && key == 0)
                        {
                            key = lstReinspecoes.Count;
                        }
                    }
                    lstReinspecoes.Insert(key, item);
                }
            }
            return lstReinspecoes;
        }

        /// <summary>
        /// Seta a ordem da inspeção e seu status de retorno.
        /// </summary>
        /// <param name="lista30Dias">Lista da qual será feita a busca.</param>
        public void SetProperties(InspecoesRealizadasViewList lista30Dias)
        {
            // lstOrder holds services already seen, and each first sighting gets ordinal 1.
            // lstReinspecao makes sure a service with several inspections is renumbered only once.
            List<int> lstOrder = new List<int>();
            List<int> lstReinspecao = new List<int>();
            foreach (InspecoesRealizadasViewChild item in lista30Dias)
            {
                if (!lstOrder.Contains(item.ServicoNumero))
                {
                    lstOrder.Add(item.ServicoNumero);
                    item.InspecaoOrdem = "1";
                }
                else if (!lstReinspecao.Contains(item.ServicoNumero))
                {
                    lstReinspecao.Add(item.ServicoNumero);
                    List<InspecoesRealizadasViewChild> listaReinspecoes = ListaReinspecoes(item.ServicoNumero, lista30Dias);
                    // Ordinals follow start time. Inspections starting at 08:00, 10:00 and 09:00
                    // get 1, 3 and 2.
                    listaReinspecoes.Sort((servico, proximoservico) => servico.DataHoraInicio.CompareTo(proximoservico.DataHoraInicio));
                    int number = 1;
                    foreach (InspecoesRealizadasViewChild itemReinspection in listaReinspecoes)
                    {
                        itemReinspection.InspecaoOrdem = number.ToString();
                        number++;
                    }
                }
            }
            // Copies ordinals from lista30Dias onto this list, matching by service number and
            // start time. Items with no match keep their current ordinal.
            foreach (InspecoesRealizadasViewChild item in lista30Dias)
            {
                foreach (InspecoesRealizadasViewChild itemB in this)
                {
                    if (itemB.ServicoNumero == item.ServicoNumero && itemB.DataHoraInicio == item.DataHoraInicio)
                    {
                        itemB._inspecaoOrdem = item._inspecaoOrdem;
                    }
                }
            }
            foreach (InspecoesRealizadasViewChild item in this)
            {
                // Relies on the "Nª" format of the InspecaoOrdem getter. A later inspection counts
                // as same-day when its start date equals the service opening date.
                if (item.InspecaoOrdem == "1ª")
                {
                    item.StatusRetorno = "Nova";
                }
                else
                {
                    if (item.DataHoraInicio.Date == item.DataAbertura.Date)
                    {
                        item.StatusRetorno = "Retorno Mesmo Dia";
                    }
                    else
                    {
                        item.StatusRetorno = "Retorno Outro Dia";
                    }
                }
            }
        }
        #endregion

        #region FilterCriteria
        /// <summary>
        /// Criterio de busca para recuperar as os serviços baseado em um filtro.
        /// </summary>
        [Serializable]
        private class FilterCriteria
        {
            public String Filter = "";
            public FilterCriteria(String filter)
            {
                this.Filter = filter;
            }
        }
        #endregion
    }
}
