/*
 * Builds, on creation, a read-only report of the services done for one vehicle, picked by plate or
 * chassis and optionally by service number, equipment and report type. The private constructor
 * does all the work: it stores the inputs, reads the organizational unit's name, builds one WHERE
 * fragment from plate, chassis and equipment, then queries the SivWin view, the SIVPP view, or
 * both, depending on the report type. Both loaders append to the same item list and increment the
 * same cancelled and not-cancelled counters, after which the constructor counts, sorts and numbers
 * the items. Nothing changes the object after construction; GetServicosRealizadosPorVeiculo is the
 * only way to get one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIV.Library.Parametros;
using SIVRelatorios.Library.Enums;
using SIVRelatorios.Library.Views.ServicosVeiculo;

namespace SIVRelatorios.Library.ServicosRealizadosPorVeiculo
{
    public class ServicosRealizadosPorVeiculo: Csla.ReadOnlyBase<ServicosRealizadosPorVeiculo>
    {
        #region Propriedades
        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        /// <summary>
        /// Plate when it is non-null and non-empty, otherwise the chassis; e.g. plate "" and
        /// chassis "X1" yields "X1".
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (string.IsNullOrEmpty(_placa))
                    return _chassi;
                return _placa;
            }
        }

        private string _equipamento = string.Empty;
        private string _servicoNumero = string.Empty;
        public string ServicoNumero
        {
            get { return _servicoNumero; }
        }

        private string _nomeItl = string.Empty;
        public string NomeItl
        {
            get { return _nomeItl; }
        }

        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }
        
        private DateTime _dataInicial = DateTime.MinValue;
        public DateTime DataInicial
        {
            get { return _dataInicial; }
        }

        /// <summary>
        /// The '/' in the pattern is the current culture's date separator, so output can differ by
        /// culture; nothing in this class assigns the date, so it formats DateTime.MinValue.
        /// </summary>
        public string DataInicialString
        {
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }
        private DateTime _dataFinal = DateTime.MaxValue;
        public DateTime DataFinal
        {
            get { return _dataFinal; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        private List<ItensServicosRealizadosPorVeiculo> 
            _listaItensServicosRealizadosPorVeiculo = new List<ItensServicosRealizadosPorVeiculo>();

        public List<ItensServicosRealizadosPorVeiculo> ListaItensServicosRealizadosPorVeiculo
        {
            get { return _listaItensServicosRealizadosPorVeiculo; }
        }

        private int _qtdServicosNaoCancelados;
        public int QtdServicosNaoCancelados
        {
            get { return _qtdServicosNaoCancelados; }
        }

        private int _qtdCanceladas;
        public int QtdCanceladas
        {
            get { return _qtdCanceladas; }
        }

        private int _qtdServicosFinalizados;
        public int QtdServicosFinalizados
        {
            get { return _qtdServicosFinalizados; }
        }

        public string TipoRelatorioString
        {
            get { return TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio); }
        }


        public string Equipamento
        {
            get { return _equipamento; }
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// The CSLA identity is the service number as passed in, which may be empty when the report
        /// covers every service.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        /// <summary>
        /// Role check only; GetServicosRealizadosPorVeiculo does not call it, so checking
        /// permission before loading is up to the caller.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicosVeiculoGet");
        }

        public static ServicosRealizadosPorVeiculo GetServicosRealizadosPorVeiculo(string placa, string chassi, string servicoNumero, 
            string equipamento, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new ServicosRealizadosPorVeiculo(placa, chassi, servicoNumero, equipamento, tipoRelatorio);
        }

        #endregion

        #region Construtores
        /// <summary>
        /// Plate, chassis and equipment must be non-null, because ObterFiltro and the equipment
        /// test call methods on them; the fields are assigned first because ObterFiltro and both
        /// loaders read them.
        /// </summary>
        private ServicosRealizadosPorVeiculo(string placa, string chassi, string servicoNumero, 
            string equipamento, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _placa = placa;
            _chassi = chassi;
            _equipamento = equipamento;
            _servicoNumero = servicoNumero;
            _tipoRelatorio = tipoRelatorio;

            // NomeItl comes from the organizational unit configured in ParametrosOperacionais, not
            // from the query results.
            var unidadeOrganizacional =
                PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(
                    ParametrosOperacionais.Instance.IdUnidadeOrganizacional);

            _nomeItl = unidadeOrganizacional.NomeRazaoSocial;

            var filtro = ObterFiltro();

            if (
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                // Any equipment value skips SivWin entirely; the equipment condition exists only
                // for SIVPP, since ObterFiltro adds it only when SIVPP integration is on.
                if (_equipamento.Equals(string.Empty))
                {
                    var servicosRealizadosItens =
                        ServicosPorVeiculoSivWinViewListInfo.GetPorPeriodoTipo(
                            DefinirSqlTipoRelatorioSivWin(_tipoRelatorio, _servicoNumero, filtro));


                    ObterItensServicosVeiculosSivWin(servicosRealizadosItens);
                }
            }

            // SIVPP source: CIPP, CIV and Descontaminacao read only this view, so without SIVPP
            // integration these types give an empty report.
            if (
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao)
                )
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    var servicosRealizadosItens =
                        ServicosPorVeiculoSIVPPViewListInfo.GetPorPeriodoTipo(
                            DefinirSqlTipoRelatorioSivPP(_servicoNumero, filtro, _tipoRelatorio));

                    ObterItensServicosVeiculosSIVPP(servicosRealizadosItens);
                }
            }

            // Taken after both loaders, so it counts only kept items: SivWin rows matching the
            // service number, plus SIVPP rows that also have status FI, one per service for SivWin
            // and one per service and description for SIVPP.
            _qtdServicosFinalizados = _listaItensServicosRealizadosPorVeiculo.Count;

            // OrderBy is stable, so items with equal service numbers keep their load order, with
            // SivWin items before SIVPP ones.
            _listaItensServicosRealizadosPorVeiculo =
                _listaItensServicosRealizadosPorVeiculo.OrderBy(x => x.ServicoNumero).ToList();

            // Sequence numbers follow the sorted order, starting at 1; e.g. three items get 1, 2
            // and 3.
            var sequencial = 1;

            foreach (var item in _listaItensServicosRealizadosPorVeiculo)
                item.Sequencial = sequencial++;
        }

        private void ObterItensServicosVeiculosSivWin(ServicosPorVeiculoSivWinViewListInfo servicosRealizadosItens)
        {
            // Pending set of numbers; a number is removed once its first row is handled, so later
            // rows with that number are skipped. E.g. rows 10, 10, 11 handle the first 10 and the
            // 11 only.
            var listaServicosNumero =
                servicosRealizadosItens.Select(x => x.ServicoNumero).Distinct().ToList();

            foreach (var servico in servicosRealizadosItens)
            {
                var servicoNumeroExistente = listaServicosNumero.Contains(servico.ServicoNumero);

                if (servicoNumeroExistente)
                {
                    var item = new ItensServicosRealizadosPorVeiculo(servico);

                    // Matches when the strings are equal, when the filter is empty, or when both
                    // parse to the same int, so "007" matches "7"; the int test is reached only
                    // after the first two fail, and a non-numeric number there throws
                    // FormatException.
                    if (servico.ServicoNumero.Equals(_servicoNumero) ||
                        _servicoNumero == string.Empty ||
                        Convert.ToInt32(servico.ServicoNumero) == Convert.ToInt32(_servicoNumero))
                    {
                        _listaItensServicosRealizadosPorVeiculo.Add(item);
                    }

                    // The counters take the first row of every service, including rows the service
                    // number test kept out of the list.
                    if (servico.Cancelado)
                        _qtdCanceladas++;
                    else
                        _qtdServicosNaoCancelados++;

                    listaServicosNumero.Remove(servico.ServicoNumero);
                }
            }
        }

        /// <summary>
        /// Same first-row-only scheme as the SivWin loader, but keyed by service number and
        /// description together, and only finished inspections become items.
        /// </summary>
        private void ObterItensServicosVeiculosSIVPP(ServicosPorVeiculoSIVPPViewListInfo servicosRealizadosItens)
        {
            // KeyValuePair compares both key and value, so Distinct, Any and Remove treat (5, A)
            // and (5, B) as two services; rows (5,A), (5,A), (5,B) handle the first and third.
            var listaServicosNumero = servicosRealizadosItens.Select(x => new KeyValuePair<string, string>(x.ServicoNumero, x.DescricaoServico)).Distinct().ToList();

            foreach (var servico in servicosRealizadosItens)
            {
                var servicoNumeroExistente = listaServicosNumero.Any(x => x.Key == servico.ServicoNumero && x.Value == servico.DescricaoServico);

                if (servicoNumeroExistente)
                {
                    // Only status FI produces an item; rows with any other status still reach the
                    // counters below.
                    if(servico.StatusInspecao.Equals("FI"))
                    { 
                        var item = new ItensServicosRealizadosPorVeiculo(servico);

                        if (servico.ServicoNumero.Equals(_servicoNumero) ||
                            _servicoNumero == string.Empty ||
                            Convert.ToInt32(servico.ServicoNumero) == Convert.ToInt32(_servicoNumero))
                        {
                            _listaItensServicosRealizadosPorVeiculo.Add(item);
                        }
                    }

                    if (servico.Cancelado)
                        _qtdCanceladas++;
                    else
                        _qtdServicosNaoCancelados++;

                    listaServicosNumero.Remove(new KeyValuePair<string, string>(servico.ServicoNumero, servico.DescricaoServico));
                }
            }
        }

        /// <summary>
        /// Builds the shared WHERE fragment from chassis, plate and equipment, each as a SQL
        /// literal with single quotes doubled, and returns an empty string when none apply.
        /// </summary>
        private string ObterFiltro()
        {
            var filtro = string.Empty;

            if (!_chassi.Equals(string.Empty))
                filtro += string.Format(" Chassi = '{0}' AND\r\n", _chassi.Replace("'", "''"));

            // A whitespace-only plate is skipped, but a non-blank plate goes in untrimmed.
            if (!_placa.Trim().Equals(string.Empty))
                filtro += string.Format(" Placa = '{0}' AND\r\n", _placa.Replace("'", "''"));

            if (!_equipamento.Equals(string.Empty) && RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                filtro += string.Format(" Equipamento = '{0}' AND\r\n", _equipamento.Replace("'", "''"));

            if (filtro != string.Empty)
            {
                // Every fragment ends with " AND\r\n", so this always drops the last "AND\r\n" and
                // keeps the space before it; e.g. chassis ABC alone gives " Chassi = 'ABC' ".
                if (filtro.Substring(filtro.Length - 6, 6) == " AND\r\n")
                    filtro = filtro.Remove(filtro.Length - 5, 5);
            }

            return filtro;
        }

        /// <summary>
        /// Joins the service number condition, the shared filter and a TipoServico clause for the
        /// SivWin view; the type clause always begins with AND, so it goes last.
        /// </summary>
        private string DefinirSqlTipoRelatorioSivWin(
           EnumTipoRelatorioSivWinSIVPP tipoRelatorio, string servicoNumero, string filtro)
        {
            var tipoRelatorioSql = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    tipoRelatorioSql += " AND TipoServico = 'LG' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    tipoRelatorioSql += " AND TipoServico = 'LD'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    tipoRelatorioSql += " AND TipoServico = 'SR'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    tipoRelatorioSql += " AND TipoServico = 'LS'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro and CI get the same clause: LD or SR services whose CSV type is
                    // neither ANTT nor MERCOSUL.
                    tipoRelatorioSql +=
                        " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;            

                case EnumTipoRelatorioSivWinSIVPP.CI:
                    tipoRelatorioSql +=
                        " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;      

                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    tipoRelatorioSql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    tipoRelatorioSql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;

                default:
                    tipoRelatorioSql += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            var servicoNumeroFiltro = string.Empty;

            // Null and empty both mean there is no service number condition.
            if (servicoNumero != string.Empty && servicoNumero != null)
            {
                servicoNumeroFiltro = string.Format("ServicoNumero = '{0}' AND\r\n", servicoNumero.Replace("'", "''"));
            }

            if (servicoNumeroFiltro != string.Empty)
            {
                // The trailing AND is kept only when a filter follows to join with; e.g. number 12
                // with filter " Placa = 'X' " gives "ServicoNumero = '12' AND\r\n Placa = 'X' "
                // and then the type clause, while with no filter it becomes "ServicoNumero = '12'
                // ".
                if (servicoNumeroFiltro.Substring(servicoNumeroFiltro.Length - 6, 6) == " AND\r\n" && filtro.Equals(string.Empty))
                    servicoNumeroFiltro = servicoNumeroFiltro.Remove(servicoNumeroFiltro.Length - 5, 5);
            }

            return string.Format("{0}{1}{2}", servicoNumeroFiltro, filtro, tipoRelatorioSql);

        
        }

        /// <summary>
        /// SIVPP counterpart built the same way, but the number column is NumeroOrdemServico and
        /// the TipoServico values differ.
        /// </summary>
        private string DefinirSqlTipoRelatorioSivPP(
          string servicoNumero, string filtro, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            var tipoRelatorioSql = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    tipoRelatorioSql += " AND TipoServico = 'OUTROS' ";
                    break;            

                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    tipoRelatorioSql += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    tipoRelatorioSql += " AND TipoServico = 'Descontaminacao' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    tipoRelatorioSql += " AND TipoServico = 'CIV' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    tipoRelatorioSql += " AND TipoServico = 'CIPP' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CI:
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
            }

            var servicoNumeroFiltro = string.Empty;

            if (servicoNumero != string.Empty && servicoNumero != null)
            {
                servicoNumeroFiltro = string.Format("NumeroOrdemServico = '{0}' AND\r\n", servicoNumero.Replace("'", "''"));
            }

            if (servicoNumeroFiltro != string.Empty)
            {
                if (servicoNumeroFiltro.Substring(servicoNumeroFiltro.Length - 6, 6) == " AND\r\n" && filtro.Equals(string.Empty))
                    servicoNumeroFiltro = servicoNumeroFiltro.Remove(servicoNumeroFiltro.Length - 5, 5);
            }

            return string.Format("{0}{1}{2}", servicoNumeroFiltro, filtro, tipoRelatorioSql);
        }
        #endregion
    }
}
