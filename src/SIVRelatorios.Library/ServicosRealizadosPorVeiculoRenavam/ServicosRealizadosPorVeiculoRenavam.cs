/*
 * Lists the services done for one vehicle, matched by plate and Renavam, drawing on two sources.
 * The private constructor, reached through GetServicosRealizadosPorVeiculoRenavam, loads the
 * company name. Then, by report type, it queries the SIVWIN view, the SIVPP view (only when
 * RelatorioSIVParametros.PossuiIntegracaoSIVPP is true), or both. Each source's rows are reduced
 * to one per service and appended to a shared list while cancelled and non-cancelled counts are
 * kept. The list is finally sorted by service number and numbered from 1.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Csla;
using OtimizaCsla;

using SIVRelatorios.Library.Checklist.Rules;
using SIVRelatorios.Library.Views.ServicosVeiculo;

namespace SIVRelatorios.Library.ServicosRealizadosPorVeiculoRenavam
{
    public class ServicosRealizadosPorVeiculoRenavam : ReadOnlyBase<ServicosRealizadosPorVeiculoRenavam>
    {
        private string _renavam = string.Empty;
        private string _placa = string.Empty;
        private string _nomeItl = string.Empty;

        private Enums.EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;


        /// <summary>
        /// Both source loaders append here; the constructor replaces it with a sorted copy at the
        /// end.
        /// </summary>
        private List<ItensServicosRealizadosPorVeiculoRenavam> _listaItensServicosRealizadosPorVeiculoRenavam = new List<ItensServicosRealizadosPorVeiculoRenavam>();

        /// <summary>
        /// Both counters include every distinct SIVWIN service and SIVPP service/description pair,
        /// whether or not it entered the list.
        /// </summary>
        private int _qtdServicosNaoCancelados;
        private int _qtdCanceladas;
        private int _qtdServicosFinalizados;

        #region Propriedades

        public string Renavam
        {
            get { return _renavam; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
        }

        public Enums.EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }

        public List<ItensServicosRealizadosPorVeiculoRenavam> ListaItensServicosRealizadosPorVeiculoRenavam
        {
            get { return _listaItensServicosRealizadosPorVeiculoRenavam; }
        }

        public int QtdServicosNaoCancelados
        {
            get { return _qtdServicosNaoCancelados; }
        }

        public int QtdCanceladas
        {
            get { return _qtdCanceladas; }
        }

        public int QtdServicosFinalizados
        {
            get { return _qtdServicosFinalizados; }
        }

        public string TipoRelatorioString
        {
            get { return Enums.TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio); }
        }

        #endregion

        /// <summary>
        /// CSLA takes this object's identity from the plate.
        /// </summary>
        protected override object GetIdValue()
        {
            return _placa;
        }

        /// <summary>
        /// Only a role check; the factory below does not call it.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ServicosVeiculoRenavamGet");
        }

        public static ServicosRealizadosPorVeiculoRenavam GetServicosRealizadosPorVeiculoRenavam(string placa, string renavam, Enums.EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new ServicosRealizadosPorVeiculoRenavam(placa, renavam, tipoRelatorio);
        }
        

        /// <summary>
        /// All loading happens here; the organizational unit named in ParametrosOperacionais is
        /// read first, only for its NomeRazaoSocial.
        /// </summary>
        private ServicosRealizadosPorVeiculoRenavam(string placa, string renavam, Enums.EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _placa = placa;
            _renavam = renavam;

            _tipoRelatorio = tipoRelatorio;
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional principal = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = principal.NomeRazaoSocial;

            if (_tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.CI) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.CVC) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                string filtro = ObterFiltroSIVWIN();
                string sql = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio, filtro);
                ServicosPorVeiculoSivWinViewListInfo servicosRealizadosVeiculoList = ServicosPorVeiculoSivWinViewListInfo.GetPorPeriodoTipo(sql);

                ObterItensServicosVeiculosSivWin(servicosRealizadosVeiculoList);
            }


            // CIPP, CIV and Descontaminacao come only from SIVPP, so without the integration flag
            // they give no rows and zero counts.
            if (_tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.CIV) ||
                _tipoRelatorio.Equals(Enums.EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {

                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    //monta o filtro da consulta no sivpp
                    string filtro = ObterFiltroSIVPP();
                    string sqlPp = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio, filtro);
                    ServicosPorVeiculoSIVPPViewListInfo servicosRealizadosVeiculoListPp = ServicosPorVeiculoSIVPPViewListInfo.GetPorPeriodoTipo(sqlPp);

                    ObterItensServicosVeiculosSIVPP(servicosRealizadosVeiculoListPp);
                }
            }

            // Counted before sorting. SIVPP rows without StatusInspecao "FI" are left out of the
            // list but still counted, so this can be lower than QtdCanceladas plus
            // QtdServicosNaoCancelados.
            _qtdServicosFinalizados = _listaItensServicosRealizadosPorVeiculoRenavam.Count;

            // OrderBy is stable, so equal service numbers keep insertion order, SIVWIN rows before
            // SIVPP ones; Sequencial then runs 1, 2, 3 in that order.
            _listaItensServicosRealizadosPorVeiculoRenavam = _listaItensServicosRealizadosPorVeiculoRenavam.OrderBy(x => x.ServicoNumero).ToList();
            int sequencial = 1;
            foreach (ItensServicosRealizadosPorVeiculoRenavam item in _listaItensServicosRealizadosPorVeiculoRenavam)
            {
                item.Sequencial = sequencial++;
            }
        }

        /// <summary>
        /// Keeps only the first row for each ServicoNumero: the number is removed from the pending
        /// list once used, so later rows with it fail Contains. Rows numbered 10, 10, 11 give two
        /// items and two counted services, cancelled or not.
        /// </summary>
        private void ObterItensServicosVeiculosSivWin(ServicosPorVeiculoSivWinViewListInfo servicosRealizadosItens)
        {
            List<string> numeroServicoRealizadoVeiculo = servicosRealizadosItens.Select(x => x.ServicoNumero).Distinct().ToList();
            foreach (ServicosPorVeiculoSivWinViewChildInfo item in servicosRealizadosItens)
            {
                if (numeroServicoRealizadoVeiculo.Contains(item.ServicoNumero))
                {
                    ItensServicosRealizadosPorVeiculoRenavam servicoRealizado = new ItensServicosRealizadosPorVeiculoRenavam(item);

                    _listaItensServicosRealizadosPorVeiculoRenavam.Add(servicoRealizado);

                    if (item.Cancelado)
                    {
                        _qtdCanceladas++;
                    }
                    else
                    {
                        _qtdServicosNaoCancelados++;
                    }
                    numeroServicoRealizadoVeiculo.Remove(item.ServicoNumero);
                }
            }

        }

        /// <summary>
        /// Works like the SIVWIN loader but keys on the pair ServicoNumero and DescricaoServico, so
        /// one number with two descriptions yields two entries. Distinct, Any and Remove rely on
        /// KeyValuePair equality comparing both strings.
        /// </summary>
        private void ObterItensServicosVeiculosSIVPP(ServicosPorVeiculoSIVPPViewListInfo servicosRealizadosItens)
        {
            List<KeyValuePair<string, string>> numeroServicoRealizadoVeiculo = servicosRealizadosItens.Select(x => new KeyValuePair<string, string>(x.ServicoNumero, x.DescricaoServico)).Distinct().ToList();
            foreach (ServicosPorVeiculoSIVPPViewChildInfo item in servicosRealizadosItens)
            {
                if (numeroServicoRealizadoVeiculo.Any(x => x.Key == item.ServicoNumero && x.Value == item.DescricaoServico))
                {
                    // Only StatusInspecao "FI" rows enter the list; the counters below run either
                    // way.
                    if (item.StatusInspecao.Equals("FI"))
                    {
                        ItensServicosRealizadosPorVeiculoRenavam servicoRealizado = new ItensServicosRealizadosPorVeiculoRenavam(item);

                        _listaItensServicosRealizadosPorVeiculoRenavam.Add(servicoRealizado);
                    }

                    if (item.Cancelado)
                    {
                        _qtdCanceladas++;
                    }
                    else
                    {
                        _qtdServicosNaoCancelados++;
                    }
                    numeroServicoRealizadoVeiculo.Remove(new KeyValuePair<string, string>(item.ServicoNumero, item.DescricaoServico));
                }
            }
        }

        /// <summary>
        /// Doubles each single quote so the value stays inside its quoted SQL literal: O'B becomes
        /// O''B. A null input returns null, which string.Format writes as empty text.
        /// </summary>
        private static string EscaparAspas(string valor)
        {
            return valor == null ? null : valor.Replace("'", "''");
        }

        /// <summary>
        /// SIVPP matches Renavam only, while the SIVWIN filter also accepts RenavamSerpro; {1}
        /// appears twice there, so both columns compare with the same value.
        /// </summary>
        private string ObterFiltroSIVPP()
        {
            return string.Format(" Placa = '{0}' AND (Renavam = '{1}')", EscaparAspas(_placa), EscaparAspas(_renavam));
        }
        private string ObterFiltroSIVWIN()
        {
            return string.Format(" Placa = '{0}' AND (Renavam = '{1}' OR RenavamSerpro = '{1}')", EscaparAspas(_placa), EscaparAspas(_renavam));
        }

        private string DefinirSqlTipoRelatorioSivWin(Enums.EnumTipoRelatorioSivWinSIVPP tipoRelatorio, string filtro)
        {
            string sql = string.Empty;

            switch (tipoRelatorio)
            {
                case Enums.EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sql += " AND TipoServico = 'LG' ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.Denatran:
                    sql += " AND TipoServico = 'LD'  ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    sql += " AND TipoServico = 'SR'  ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    sql += " AND TipoServico = 'LS'  ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sql += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CI:
                    sql += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CVC:
                    sql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CPSV:
                    sql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;

                default:
                    sql += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            return string.Format("{0}{1}", filtro, sql);
        }

        private string DefinirSqlTipoRelatorioSivPP(Enums.EnumTipoRelatorioSivWinSIVPP tipoRelatorio, string filtro)
        {
            string sql = string.Empty;

            switch (tipoRelatorio)
            {
                case Enums.EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    sql += " AND TipoServico = 'OUTROS' ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    sql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    sql += " AND TipoServico = 'Descontaminacao' ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CIV:
                    sql += " AND TipoServico = 'CIV' ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CIPP:
                    sql += " AND TipoServico = 'CIPP' ";
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CI:
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;

                case Enums.EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }

            return string.Format("{0}{1}", filtro, sql);
        }
    }
}
