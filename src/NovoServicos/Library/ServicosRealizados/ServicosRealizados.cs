/*
 * Builds a read-only report of the services performed by the current organizational unit between
 * two dates, filtered by a report type. All the loading happens in the private constructor. It
 * queries the SivWin view and, when SIVPP integration is enabled, the SIVPP view. Rows from both
 * sources go into one item list with continuous sequence numbers. Cancelled and active amounts are
 * summed separately, and each invoice's net value is counted once. The result can be exported as a
 * two-table DataSet or as an XML schema file.
 */
using System;
using System.Collections.Generic;
using Csla;
using SIVPP.Library.CertificadosSivos;
using SIV.Library.Classes;
using SIV.Library.Querys;
using PrincipalLibrary.UnidadesOrganizacionais;
using System.Linq;
using SIVRelatorios.Library.Views.ServicosRealizados;
using System.Data;
using Otimiza.Core.SF.Repository.DataSources;
using SIVRelatorios.Library.Enums;
using System.IO;
using SIV.Library.Parametros;
using OtimizaCsla.Classes;
using SIV.Library.Krypton.Persistencia;

namespace SIVRelatorios.Library.ServicosRealizados
{
    /// <summary>
    /// Classe para obter os Serviços Realizados
    /// </summary>
    [Serializable()]
    public class ServicosRealizados : ReadOnlyBase<ServicosRealizados>
    {
        #region Constantes
        /// <summary>
        /// String formatar um campo no formato de moeda.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";
        #endregion

        #region Variáveis Locais
        /// <summary>
        /// Sum of ValorServico over non-cancelled items from both sources; cancelled items go to
        /// _valorCanceladas instead.
        /// </summary>
        private decimal _valorTotal;
        private decimal _valorBrutoTotal;
        /// <summary>
        /// Net invoice value, added once per distinct invoice number and series pair and only from
        /// non-cancelled items, so invoices with several service lines are not counted twice.
        /// </summary>
        private decimal _valorLiquidoNotaFiscal;
        private decimal _valorCanceladas;
        private decimal _valorBrutoCanceladas;
        /// <summary>
        /// Number of cancelled items from both sources; each cancelled row adds exactly one.
        /// </summary>
        private int _qtdCanceladas;
        /// <summary>
        /// Placeholders only; the constructor always overwrites both dates with the caller's
        /// values.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _nomeItl = string.Empty;
        /// <summary>
        /// Running sequence number shared by both loaders; pre-incremented, so items are numbered
        /// 1, 2, 3... and SIVPP items continue after the last SivWin item.
        /// </summary>
        private int _sequencial;
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        private List<ServicosRealizadosSIVPPViewChildInfo> _itensServicosRealizadosSIVPPList = new List<ServicosRealizadosSIVPPViewChildInfo>();
        /// <summary>
        /// Receives the items from both sources in load order: SivWin rows first, then SIVPP rows.
        /// </summary>
        private List<ItensServicosRealizados> _itensServicosRealizadosList = new List<ItensServicosRealizados>();
        private string _serieNotaFiscal = string.Empty;
        #endregion

        #region Propriedades
        public List<ItensServicosRealizados> ItensServicosRealizadosList
        {
            get { return _itensServicosRealizadosList; }
        }

        public List<ServicosRealizadosSIVPPViewChildInfo> ItensServicosRealizadosSIVPPList
        {
            get { return _itensServicosRealizadosSIVPPList; }
        }

        public DateTime DataInicial
        {
            get { return _dataInicial; }
        }

        public string DataInicialString
        {
            // The "/" in a custom .NET format is replaced by the current culture's date separator,
            // so the output is not always slash-separated.
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }


        public DateTime DataFinal
        {
            get { return _dataFinal; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }


        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        public string ValorTotalString
        {
            // "{0:C}" formats with the current culture's currency symbol and decimals, for example
            // 1234.5 as "R$ 1.234,50" under pt-BR.
            get { return string.Format(FORMATAR_MOEDA, _valorTotal); }
        }

        public decimal ValorBrutoTotal
        {
            get { return _valorBrutoTotal; }
        }

        public string ValorBrutoTotalString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorBrutoTotal); }
        }

        public decimal ValorLiquidoNotaFiscal
        {
            get { return _valorLiquidoNotaFiscal; }
        }

        public string ValorLiquidoNotaFiscalString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorLiquidoNotaFiscal); }
        }

        public decimal ValorCanceladas
        {
            get { return _valorCanceladas; }
        }

        public string ValorCanceladasString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorCanceladas); }
        }

        public decimal ValorBrutoCanceladas
        {
            get { return _valorBrutoCanceladas; }
        }

        public string ValorBrutoCanceladasString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorBrutoCanceladas); }
        }

        public int QtdCanceladas
        {
            get { return _qtdCanceladas; }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }

        public string SerieNotaFiscal
        {
            get { return _serieNotaFiscal; }
        }


        public string TipoRelatorioString
        {
            // Delegates the display text for the selected report type to TipoRelatorioSivWinSIVPP.
            get { return TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio); }
        }

        #endregion

        #region Implementações de Métodos
        /// <summary>
        /// Obter o valor de identificação do objeto.
        /// </summary>
        /// <returns></returns>
        protected override object GetIdValue()
        {
            // The identity is the active total, so two instances with the same ValorTotal report
            // the same id value.
            return _valorTotal;
        }
        #endregion

        #region Factory Methods
        /// <summary>
        /// Verifica a autorização do usuário
        /// </summary>
        /// <returns></returns>
        public static bool CanGetObject()
        {
            // Authorization rests only on the current principal holding the
            // "ServicosRealizadosGet" role.
            return ApplicationContext.User.IsInRole("ServicosRealizadosGet");
        }

        /// <summary>
        /// Obter o ServicosRealizados
        /// </summary>
        /// <returns></returns>
        public static ServicosRealizados GetServicosRealizados(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            // No data-portal call is made; the constructor runs every query synchronously on the
            // calling thread.
            return new ServicosRealizados(dataInicial, dataFinal, tipoRelatorio);
        }

        /// <summary>
        /// Construtor.
        /// </summary>
        private ServicosRealizados(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _tipoRelatorio = tipoRelatorio;

            // The report header name comes from the organizational unit configured in the
            // operational parameters, not from the queried rows.
            UnidadeOrganizacional itlOrigem = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itlOrigem.NomeRazaoSocial;


            #region SIV Win
            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV) ||
                            _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Auditoria))
            {
                string sqlTipoRelatorio = DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);

                // The upper bound passed is the day after _dataFinal. For 01/03 to 31/03, for
                // example, the query receives 01/04.
                ServicosRealizadosSivWinViewListInfo servicosRealizadosItensSivWin = ServicosRealizadosSivWinViewListInfo.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);
                ObterItensServicosRealizadosSivWin(servicosRealizadosItensSivWin);
            }
            #endregion

            #region SIVPP

            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string sqlTipoRelatorio = DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);

                    ServicosRealizadosSIVPPViewListInfo servicosRealizadosItensSIVPP = ServicosRealizadosSIVPPViewListInfo.GetPorPeriodoTipo(_dataInicial, _dataFinal.AddDays(1), sqlTipoRelatorio);

                    ObterItensServicosRealizadosSIVPP(servicosRealizadosItensSIVPP);

                }
            }

            #endregion
        }


        /// <summary>
        /// Walks each SivWin row and routes its amounts to either the cancelled or the active
        /// totals. It adds the invoice net value only on the first sighting of its number and
        /// series. It then wraps the row as an item with the next sequence number.
        /// </summary>
        private void ObterItensServicosRealizadosSivWin(ServicosRealizadosSivWinViewListInfo servicosRealizadosItensSivWin)
        {
            foreach (ServicosRealizadosSivWinViewChildInfo item in servicosRealizadosItensSivWin)
            {
                if (item.Cancelado)
                {
                    _qtdCanceladas++;
                    _valorCanceladas += item.ValorServico;
                    _valorBrutoCanceladas += item.ValorBrutoServico;
                }
                else
                {
                    _valorTotal += item.ValorServico;
                    _valorBrutoTotal += item.ValorBrutoServico;
                }


                //soma os valores liqudios das notas fiscais sem repetir.
                if (_itensServicosRealizadosList.Where(itemExistente => itemExistente.NotaFiscalServicoNumero.Equals(item.NotaFiscalServicoNumero) && itemExistente.SerieNotaFiscal.Equals(item.SerieNotaFiscal)).Count() == 0)
                {
                    if (!item.Cancelado)
                    {
                        _valorLiquidoNotaFiscal += item.ValorLiquidoNotaFiscal;
                    }
                }

                // Pre-increment means the first item gets 1, because _sequencial starts at 0.
                ItensServicosRealizados itemServico = new ItensServicosRealizados(item, ++_sequencial);
                _itensServicosRealizadosList.Add(itemServico);
            }
        }

        /// <summary>
        /// Same accumulation as the SivWin loader, applied to SIVPP rows. It shares the same
        /// totals, duplicate-invoice check and sequence counter, so it must run after the SivWin
        /// loader to keep numbering continuous.
        /// </summary>
        private void ObterItensServicosRealizadosSIVPP(ServicosRealizadosSIVPPViewListInfo servicosRealizadosItensSIVPP)
        {
            foreach (ServicosRealizadosSIVPPViewChildInfo servicosItem in servicosRealizadosItensSIVPP)
            {
                if (servicosItem.Cancelado)
                {
                    _qtdCanceladas++;
                    _valorCanceladas += servicosItem.ValorServico;
                    _valorBrutoCanceladas += servicosItem.ValorBrutoServico;
                }
                else
                {
                    _valorTotal += servicosItem.ValorServico;
                    _valorBrutoTotal += servicosItem.ValorBrutoServico;
                }


                //soma os valores liqudios das notas fiscais sem repetir.
                if (_itensServicosRealizadosList.Where(itemExistente => itemExistente.NotaFiscalServicoNumero.Equals(servicosItem.NotaFiscalServicoNumero) && itemExistente.SerieNotaFiscal.Equals(servicosItem.SerieNotaFiscal)).Count() == 0)
                {
                    if (!servicosItem.Cancelado)
                    {
                        _valorLiquidoNotaFiscal += servicosItem.ValorLiquidoNotaFiscal;
                    }
                }

                ItensServicosRealizados itemServico = new ItensServicosRealizados(servicosItem, ++_sequencial);
                _itensServicosRealizadosList.Add(itemServico);
            }
        }

        /// <summary>
        /// Returns a filter fragment beginning with " AND " for the SivWin query, chosen by report
        /// type.
        /// </summary>
        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string stringSqlTipoRelatorio = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    stringSqlTipoRelatorio += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    stringSqlTipoRelatorio += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    stringSqlTipoRelatorio += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    stringSqlTipoRelatorio += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro and CI produce identical fragments. The fragment covers LD and SR
                    // services whose certificate type name is neither ANTT nor MERCOSUL.
                    stringSqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    stringSqlTipoRelatorio += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    // CVC and CPSV both select certificate services (CD) and differ only by
                    // CertificadoTipo.
                    stringSqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    stringSqlTipoRelatorio += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Auditoria:
                    stringSqlTipoRelatorio += " AND (TipoServico = 'LA' OR TipoServico = 'SA') ";
                    break;
                default:
                    stringSqlTipoRelatorio += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            return stringSqlTipoRelatorio;
        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string stringSqlTipoRelatorio = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    stringSqlTipoRelatorio += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    // Inmetro on SIVPP combines the CIV and CIPP types that the CIV and CIPP
                    // report types select individually.
                    stringSqlTipoRelatorio += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    stringSqlTipoRelatorio += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    stringSqlTipoRelatorio += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    stringSqlTipoRelatorio += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI:
                    // CI, CVC and CPSV never reach this method from the constructor, because they
                    // are absent from the SIVPP condition; they would yield no filter.
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC:
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV:
                    break;
                default:
                    break;
            }

            return stringSqlTipoRelatorio;
        }





        /// <summary>
        /// Obtém uma representação no formato do Dataset retornado pelo método GetDataSetRepresentation.
        /// </summary>
        /// <returns>Uma representação no formato do Dataset retornado pelo método GetDataSetRepresentation.</returns>
        public DataSet GetDataSetRepresentation()
        {
            // The adapter builds one table from this object's public properties and another from
            // the combined item list, for use by the report engine.
            OtimizaCsla.Data.ObjectAdapter objectAdapter = new OtimizaCsla.Data.ObjectAdapter();

            DataSet dataSet = new DataSet("ServicosRealizadosDataSet");

            objectAdapter.Fill(dataSet, "ServicosRealizados", this);
            // Only the combined item list is exported; ItensServicosRealizadosSIVPPList is not
            // part of the DataSet.
            objectAdapter.Fill(dataSet, "ListaServicos", ItensServicosRealizadosList);

            return dataSet;
        }

        /// <summary>
        /// Salva o schema xml do dataset.
        /// </summary>
        /// <param name="fileName">Nome e o caminho do arquivo no disco.</param>
        /// <returns>Retorna o dataset salvo no disco.</returns>
        public DataSet SaveXmlSchema(string fileName)
        {
            // Deleta o arquivo caso já exista
            if (File.Exists(fileName)) File.Delete(fileName);

            // Aqui chama o método que retorna o dataset
            DataSet ds = GetDataSetRepresentation();

            // Escreve um arquivo XML com o schema do dataset
            ds.WriteXmlSchema(fileName);
            // The DataSet is returned already loaded with the current report data, not just the
            // schema that was written.
            return ds;
        }
        #endregion
    }
}
