/*
 * Builds a yearly summary of services for one report type. It takes a year and fetches the opened
 * services and the non-conformity records for that year from the SivWin source, the SivPP source
 * or both, then tallies them into three lists. _listaAnual holds per-month totals of opened and
 * failed services, while _listaAbertasPortaria and _listaNaoConformesPortaria hold one
 * twelve-month breakdown per portaria. The constructor does everything in a fixed order: fill the
 * twelve monthly entries, choose the SQL filter for the type, fetch the source lists, then run the
 * annual and per-portaria tallies over them. When both sources are read, their counts add into the
 * same lists.
 */
using System;
using System.Linq;

using Csla;
using Csla.Data;
using SIV.Library.BusinessClasses;
using SIVRelatorios.Library.Configuracao;
using SIV.Library.Validation;
using SIVRelatorios.Library.Core;
using SIV.Library.Core;
using SIVRelatorios.Library.Views.Servicos;
using System.Xml.Serialization;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.InformativoGeral
{
    /// <summary>
    /// Objeto RelatorioInformativoGeral
    /// </summary>
    [Serializable()]
    public class RelatorioInformativoGeral
    {
        #region Variáveis

        /// <summary>
        /// Receives twelve month entries from InicializarServicosAnual before any tally runs. Both
        /// sources then add their opened and failed counts into it, so for a type that reads both
        /// sources it holds combined totals.
        /// </summary>
        private Views.InformativoGeral.ServicosAnual.ServicosAnualViewList _listaAnual = Views.InformativoGeral.ServicosAnual.ServicosAnualViewList.NewServicosAnualViewList();
        /// <summary>
        /// One ReprovadasMesViewList per portaria, each with twelve month counters of
        /// non-conformity records. It stays empty when no source is queried for the report type.
        /// </summary>
        private Views.InformativoGeral.Reprovadas.ReprovadasViewList _listaNaoConformesPortaria = Views.InformativoGeral.Reprovadas.ReprovadasViewList.NewReprovadasViewList();
        /// <summary>
        /// One AbertasMesViewList per portaria, each with twelve month counters of opened services.
        /// It stays empty when no source is queried for the report type.
        /// </summary>
        private Views.InformativoGeral.Abertas.AbertasPortariaViewList _listaAbertasPortaria = Views.InformativoGeral.Abertas.AbertasPortariaViewList.NewAbertasPortariaViewList();
        /// <summary>
        /// The four source lists below stay null until the constructor fetches them. The SivWin
        /// pair is set only in the first branch, and the SivPP pair only in the second branch when
        /// SIVPP integration is on. The tally methods enumerate them, so they must not run before
        /// the matching fetch.
        /// </summary>
        private Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSivWinViewList _listaNaoConformidadeSivWin;
        private Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewList _listaNaoConformidadeSivPP;
        private Views.Servicos.ServicoSivWinViewListInfo _listaAbertasSivWin;
        private Views.Servicos.ServicoSivPPViewListInfo _listaAbertasSivPP;
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;

        #endregion

        #region Propriedades

        /// <summary>
        /// Serviço Anual
        /// </summary>
        public Views.InformativoGeral.ServicosAnual.ServicosAnualViewList ListaAnual
        {
            get { return _listaAnual; }
        }

        /// <summary>
        /// Reprovadas por Portaria Laudo
        /// </summary>
        public Views.InformativoGeral.Reprovadas.ReprovadasViewList ListaReprovadas
        {
            get { return _listaNaoConformesPortaria; }
        }

        /// <summary>
        /// Abertas por Portaria Laudo
        /// </summary>
        public Views.InformativoGeral.Abertas.AbertasPortariaViewList ListaAbertasPortaria
        {
            get { return _listaAbertasPortaria; }
        }

        /// <summary>
        /// Tipo de relatório, seja ele SIV Windows ou SIVPP
        /// </summary>
        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Verifica se o usuário logado tem permissão para obter o objeto
        /// </summary>
        public static bool CanGetObject()
        {
            // True only when the current Csla ApplicationContext user is in the role InfGeralGet.
            // GetRelatorioInformativoGeral does not call it, so callers have to check it
            // themselves.
            return ApplicationContext.User.IsInRole("InfGeralGet");
        }

        /// <summary>
        /// Obtém relatório Informativo Geral SivWin e Sivpp
        /// </summary>
        /// <param name="ano">Ano do Relatório</param>
        public static RelatorioInformativoGeral GetRelatorioInformativoGeral(String ano, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            // Every call queries the data again, because the whole report is built inside the
            // constructor.
            return new RelatorioInformativoGeral(ano, tipoRelatorio);
        }

        #endregion

        #region Construtores

        private RelatorioInformativoGeral(String ano, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _tipoRelatorio = tipoRelatorio;
            // Keeps only the digits of the year and treats null as empty, so "20a23" becomes
            // "2023". Input with no digits leaves an empty year and gives the date strings
            // "-01-01T00:00:00" and "-12-31T23:59:59".
            ano = new String((ano ?? String.Empty).Where(Char.IsDigit).ToArray());
            // For "2023" the range runs from "2023-01-01T00:00:00" to "2023-12-31T23:59:59". These
            // strings go into the SQL text and, after DateTime.Parse, into the non-conformity
            // queries.
            String dataInicial = String.Format("{0}-01-01T00:00:00", ano);
            String dataFinal = String.Format("{0}-12-31T23:59:59", ano);

            // Must come before the tallies, because they look up each month in _listaAnual.
            InicializarServicosAnual();

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI))
            {
                // The fragment either starts with " AND " or is empty. It is appended after the
                // Status filter and before ORDER BY, and the same fragment also filters the
                // non-conformity query.
                String sqlTipoServico = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);
                // Excludes services of type LA and SA and those with Status '2'. String.Format
                // places the dates and the fragment into the clause as plain text.
                _listaAbertasSivWin = Views.Servicos.ServicoSivWinViewListInfo.GetServicoSivWinViewListInfo(String.Format("(TipoServico <> 'LA' AND TipoServico <> 'SA') AND AberturaDataHora Between '{0}' and '{1}' AND Status<>'2' {2} ORDER BY AberturaDataHora", dataInicial, dataFinal, sqlTipoServico));
                _listaNaoConformidadeSivWin = Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSivWinViewList.GetNaoConformesPorPeriodoTipo(DateTime.Parse(dataInicial), DateTime.Parse(dataFinal), sqlTipoServico);
                // Both tallies only read the two lists fetched just above, so they must stay after
                // those two calls.
                ObterItensServicosAnualSivWin();
                ObterItensPortariaMesSivWin();
            }

            if (tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral))
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    String sqlTipoServico = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);
                    // Only rows with Status 'CA' are excluded here; any TipoServico filter comes
                    // from the fragment alone.
                    _listaAbertasSivPP = Views.Servicos.ServicoSivPPViewListInfo.GetServicoSivPPViewListInfo(String.Format("AberturaDataHora Between '{0}' and '{1}' AND Status<>'CA' {2} ORDER BY AberturaDataHora", dataInicial, dataFinal, sqlTipoServico));
                    _listaNaoConformidadeSivPP = Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewList.GetNaoConformidadesPorPeriodoTipo(DateTime.Parse(dataInicial), DateTime.Parse(dataFinal), sqlTipoServico);
                    ObterItensServicosAnualSIVPP();
                    ObterItensPortariaMesSIVPP();
                }
            }
        }
        #endregion

        #region Métodos Privados

        /// <summary>
        /// Obtém valores de Serviço Anual SivWin
        /// </summary>
        private void ObterItensServicosAnualSivWin()
        {
            // Given to every month entry created here; the SivPP tally uses the same value, 1.
            Int32 numeroBanco = 1;
        

            foreach (Views.Servicos.ServicoSivWinViewChildInfo item in _listaAbertasSivWin)
            {
                // Looks up the entry for the month of AberturaDataHora; a service opened on 15
                // March goes to month 3.
                Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild anualItem = _listaAnual.GetBy(item.AberturaDataHora.Month);

                // When GetBy finds no entry for the month, a new one is created and added. Only an
                // entry that already exists has its counter raised in this loop.
                if (anualItem == null)
                {
                    anualItem = Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild.NewServicosAnualViewChild(item.AberturaDataHora.Month, numeroBanco);
                    _listaAnual.Add(anualItem);
                }
                else
                {
                    anualItem.ServicosAbertas++;
                }
            }

            // Non-conformity records are counted as failures in the month of their own
            // AberturaDataHora.
            foreach (Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSivWinViewChild item in _listaNaoConformidadeSivWin)
            {
                Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild anualItem = _listaAnual.GetBy(item.AberturaDataHora.Month);

                if (anualItem == null)
                {
                    anualItem = Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild.NewServicosAnualViewChild(item.AberturaDataHora.Month, numeroBanco);
                    _listaAnual.Add(anualItem);
                }
                else
                {
                    anualItem.ServicosReprovadas++;
                }
            }
        }

        /// <summary>
        /// Obtém valores de Serviço Anual SivPP
        /// </summary>
        private void ObterItensServicosAnualSIVPP()
        {
            Int32 numeroBanco = 1;
            // Remembers the last counted record, so that a run of records for the same order and
            // portaria is counted once.
            Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewChild smartAprovadas = null;

            foreach (Views.Servicos.ServicoSivPPViewChildInfo item in _listaAbertasSivPP)
            {
                Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild anualItem = _listaAnual.GetBy(item.AberturaDataHora.Month);

                if (anualItem == null)
                {
                    anualItem = Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild.NewServicosAnualViewChild(item.AberturaDataHora.Month, numeroBanco);
                    _listaAnual.Add(anualItem);
                }
                else
                {
                    anualItem.ServicosAbertas++;
                }
            }

            foreach (Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewChild item in _listaNaoConformidadeSivPP)
            {
                // Counts a record only when it differs from the last counted one in
                // NumeroOrdemServico or PortariaInmetro, so only consecutive repeats are merged.
                // For the rows (10, P1), (10, P1), (10, P2), (10, P1), three are counted, which
                // means the order of the list decides the result.
                if (smartAprovadas == null || !smartAprovadas.NumeroOrdemServico.Equals(item.NumeroOrdemServico) || !smartAprovadas.PortariaInmetro.Equals(item.PortariaInmetro))//Retorna apenas a pimeira pendencia do serviço
                {
                    Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild anualItem = _listaAnual.GetBy(DateTime.Parse(item.AberturaDataHora.ToString()).Month);

                    if (anualItem == null)
                    {
                        anualItem = Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild.NewServicosAnualViewChild(DateTime.Parse(item.AberturaDataHora.ToString()).Month, numeroBanco);
                        _listaAnual.Add(anualItem);
                    }
                    else
                    {
                        anualItem.ServicosReprovadas++;
                    }

                    // Set only inside the branch, so it always holds the last record that was
                    // counted.
                    smartAprovadas = item;
                }
            }
        }

        /// <summary>
        /// Obtém valores de Portaria Mês SIV Win
        /// </summary>
        private void ObterItensPortariaMesSivWin()
        {
            foreach (Views.Servicos.ServicoSivWinViewChildInfo item in _listaAbertasSivWin)
            {
                // Portaria names are matched by their upper-case forms, so "abc" and "ABC" share
                // one breakdown. When both sources run, equal names from SivWin and SivPP also
                // share one breakdown.
                Views.InformativoGeral.Abertas.AbertasMesViewList portariaItem = _listaAbertasPortaria.Find(x => x.Portaria.ToUpper().Equals(item.Portaria.ToUpper()));

                if (portariaItem == null)
                {
                    portariaItem = Views.InformativoGeral.Abertas.AbertasMesViewList.NewAbertasMesViewList(item.Portaria);
                    // A new breakdown gets all twelve months, 1 to 12, up front, so GetBy can find
                    // a counter for the service's month.
                    for (Int32 i = 1; i < 13; i++)
                    {
                        portariaItem.Add(new Views.InformativoGeral.Abertas.AbertasMesViewChild(i));
                    }

                    // The service that created the breakdown is counted in its month before the
                    // breakdown is added to the list.
                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                    _listaAbertasPortaria.Add(portariaItem);
                }
                else
                {
                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                }
            }

            foreach (Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSivWinViewChild item in _listaNaoConformidadeSivWin)
            {
                // Non-conformities are grouped the same way into _listaNaoConformesPortaria, keyed
                // by the record's Portaria.
                Views.InformativoGeral.Reprovadas.ReprovadasMesViewList portariaItem = _listaNaoConformesPortaria.Find(x => x.Portaria.ToUpper().Equals(item.Portaria.ToUpper()));

                if (portariaItem == null)
                {
                    portariaItem = Views.InformativoGeral.Reprovadas.ReprovadasMesViewList.NewReprovadasMesViewList(item.Portaria);
                    for (Int32 i = 1; i < 13; i++)
                    {
                        portariaItem.Add(new Views.InformativoGeral.Reprovadas.ReprovadasMesViewChild(i));
                    }

                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                    _listaNaoConformesPortaria.Add(portariaItem);
                }
                else
                {
                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                }
            }
        }

        /// <summary>
        /// Obtém valores Portaria Mês SIVPP
        /// </summary>
        private void ObterItensPortariaMesSIVPP()
        {
            foreach (Views.Servicos.ServicoSivPPViewChildInfo item in _listaAbertasSivPP)
            {
                // For SivPP, the portaria key of an opened service is its Descricao field.
                Views.InformativoGeral.Abertas.AbertasMesViewList portariaItem = _listaAbertasPortaria.Find(x => x.Portaria.ToUpper().Equals(item.Descricao.ToUpper()));

                if (portariaItem == null)
                {
                    portariaItem = Views.InformativoGeral.Abertas.AbertasMesViewList.NewAbertasMesViewList(item.Descricao);
                    for (Int32 i = 1; i < 13; i++)
                    {
                        portariaItem.Add(new Views.InformativoGeral.Abertas.AbertasMesViewChild(i));
                    }

                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                    _listaAbertasPortaria.Add(portariaItem);
                }
                else
                {
                    portariaItem.GetBy(item.AberturaDataHora.Month).Quantidade++;
                }
            }

            // Uses the same consecutive-repeat rule as ObterItensServicosAnualSIVPP, with its own
            // tracker starting at null, so both tallies count the same records.
            Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewChild smartAprovadas = null;
            foreach (Views.OrdensServicoNaoConformidade.OrdemServicoNaoConformidadeSIVPPViewChild item in _listaNaoConformidadeSivPP)
            {
                if (smartAprovadas == null || !smartAprovadas.NumeroOrdemServico.Equals(item.NumeroOrdemServico) || !smartAprovadas.PortariaInmetro.Equals(item.PortariaInmetro))//Retorna apenas a pimeira pendencia do serviço
                {
                    // Keyed by PortariaInmetro, the same field used in the repeat check.
                    Views.InformativoGeral.Reprovadas.ReprovadasMesViewList portariaItem = _listaNaoConformesPortaria.Find(x => x.Portaria.ToUpper().Equals(item.PortariaInmetro.ToUpper()));

                    if (portariaItem == null)
                    {
                        portariaItem = Views.InformativoGeral.Reprovadas.ReprovadasMesViewList.NewReprovadasMesViewList(item.PortariaInmetro);
                        for (Int32 i = 1; i < 13; i++)
                        {
                            portariaItem.Add(new Views.InformativoGeral.Reprovadas.ReprovadasMesViewChild(i));
                        }

                        portariaItem.GetBy(item.AberturaDataHora.Date.Month).Quantidade++;
                        _listaNaoConformesPortaria.Add(portariaItem);
                    }
                    else
                    {
                        portariaItem.GetBy(item.AberturaDataHora.Date.Month).Quantidade++;
                    }

                    smartAprovadas = item;
                }
            }
        }

        /// <summary>
        /// Define a string da cláusula SQL da SIVWin a ser utilizada de acordo com o tipoRelatorio
        /// </summary>
        /// <param name="tipoRelatorio">Tipo de Relatório</param>
        /// <returns>string </returns>
        private String DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            String sqlTipoRelatorio = String.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    sqlTipoRelatorio += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    sqlTipoRelatorio += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro and CI build the same filter: LD services whose TipoCsvNome is
                    // neither ANTT nor MERCOSUL, or SR services whose TipoCsvSerproNome is neither
                    // of those.
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    sqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    sqlTipoRelatorio += " AND TipoServico = 'SR' ";
                    break;
                default:
                    break;
            }

            return sqlTipoRelatorio;
        }

        /// <summary>
        /// Define a string da cláusula SQL da SIVPP a ser utilizada de acordo com o tipoRelatorio
        /// </summary>
        /// <param name="tipoRelatorio">Tipo de Relatório</param>
        /// <returns>string </returns>
        private String DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            String sqlTipoRelatorio = String.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sqlTipoRelatorio += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro covers both CIV and CIPP services.
                    sqlTipoRelatorio += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    sqlTipoRelatorio += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    sqlTipoRelatorio += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    sqlTipoRelatorio += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
                default:
                    break;
            }

            return sqlTipoRelatorio;
        }

        #endregion

        #region Métodos Auxuliares

        private void InicializarServicosAnual()
        {
            // Adds months 1 to 12, which is why the loop runs while i is below 13.
            for (Int32 i = 1; i < 13; i++)
            {
                _listaAnual.Add(new Views.InformativoGeral.ServicosAnual.ServicosAnualViewChild(i));
            }
        }

        #endregion
    }
}
