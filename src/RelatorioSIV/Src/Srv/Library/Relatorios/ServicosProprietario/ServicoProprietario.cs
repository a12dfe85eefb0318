/*
 * Builds the owner-services report for a date range and report type. The private constructor,
 * reached through Get, looks up the unit's name. It then loads rows from the SivWin view, the
 * SIVPP view, or both, depending on the type, each query narrowed by an extra SQL condition chosen
 * by a switch. Both loaders append to one list under a shared running sequence number. They count
 * cancelled rows, and for each non-cancelled row they add to two totals, one keyed by service
 * description and one by owner name. All loading happens in the constructor; afterwards the object
 * is read through its properties or exported as a DataSet, whose XML schema can be saved to a
 * file.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Csla;
using Csla.Data;
using SIV.Library;
using SIV.Library.DenatranRules;
using SIV.Library.Managers;
using SIVRelatorios.Library.Extensoes;
using SIVRelatorios.Library.Views.Padrao;
using SIVRelatorios.Library.Views.ServicosProprietarios;
using SIVRelatorios.Library.Enums;
using OtimizaCsla;
using Otimiza.Csla;
using SIVRelatorios.Library.ServicosProprietario;

namespace SIVRelatorios.Library.ServicosProprietarios
{
    public class ServicoProprietario
    {
        #region Membros

        /// <summary>
        /// Running counter shared by both loaders and pre-incremented, so rows are numbered from 1;
        /// with 3 SivWin rows, the first SIVPP row gets 4.
        /// </summary>
        private int _sequencial = 0;
        private string _nomeItl = string.Empty;
        private DateTime _dataInicial = DateTime.MinValue;
        private string _dataInicialString = string.Empty;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _dataFinalString = string.Empty;
        private List<ItensServicoProprietario> _itensServicoProprietarioList = new List<ItensServicoProprietario>();
        private TotalizadorPortariaSubGrupoProjetoServicoList _totalizadorList = TotalizadorPortariaSubGrupoProjetoServicoList.NewTotalizadorPortariaSubGrupoProjetoServicoList();
        private TotalizadorProprietarioServicoList _totalizadorProprietarioList = TotalizadorProprietarioServicoList.NewTotalizadorProrpietarioServicoList();
        /// <summary>
        /// Set once, after both loaders, to the row count, so it includes cancelled rows. With 10
        /// rows of which 2 are cancelled, it is 10 while QtdCanceladas is 2 and each set of totals
        /// sums to 8.
        /// </summary>
        private int _quantidadeTotal = 0;
        private int _qtdCanceladas = 0;
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio = EnumTipoRelatorioSivWinSIVPP.TODOS;

        #endregion

        #region Propriedades

        public int QtdCanceladas
        {
            get { return _qtdCanceladas; }
        }

        public DateTime DataInicial
        {
            get { return _dataInicial; }
        }

        public string DataInicialString
        {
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

        public string NomeItl
        {
            get { return _nomeItl; }
        }

        public List<ItensServicoProprietario> ListItem
        {
            get { return _itensServicoProprietarioList; }
        }

        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
        }

        public TotalizadorPortariaSubGrupoProjetoServicoList TotalizadorList
        {
            get { return _totalizadorList; }
        }

        public TotalizadorProprietarioServicoList TotalizadorProprietarioList
        {
            get { return _totalizadorProprietarioList; }
        }

        public int QuantidadeTotal
        {
            get { return _quantidadeTotal; }
        }

        public string TipoRelatorioString
        {
            get { return Enums.TipoRelatorioSivWinSIVPP.ObterTipoRelatorioString(_tipoRelatorio); }
        }

        #endregion

        #region Autorizacao

        /// <summary>
        /// Checks the current CSLA user's role. Get does not call this check, so callers have to
        /// test it themselves before building the report.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("ServicosProprietarioGet");
        }

        #endregion

        #region Criacao

        /// <summary>
        /// Factory for the private constructor; the returned object is already fully loaded.
        /// </summary>
        public static ServicoProprietario Get(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            return new ServicoProprietario(dataInicial, dataFinal, tipoRelatorio);
        }

        #endregion

        #region Construtor

        private ServicoProprietario(DateTime dataInicial, DateTime dataFinal, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _tipoRelatorio = tipoRelatorio;

            _dataInicial = dataInicial;
            _dataFinal = dataFinal;

            //Pegando Nome do Itl para Relatorio
            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional umaUnidadeOrganizacional = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            // The unit comes from the operational parameters, so the name describes the configured
            // unit and not anything read from the report rows.
            _nomeItl = umaUnidadeOrganizacional.NomeRazaoSocial;

            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro)
                || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CVC) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CPSV))
            {
                string whereSivWin = this.DefinirSqlTipoRelatorioSivWin(_tipoRelatorio);
                // The upper bound passed to the query is one day past the chosen final date. For
                // example, a final date of 31/01 passes 01/02, while DataFinal still reports
                // 31/01.
                var servicoProprietarioItensSivWin = ServicoProprietarioSivWinViewListInfo.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), whereSivWin);
                this.ObterItensSivWin(servicoProprietarioItensSivWin);
            }

            if (_tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) || _tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao))
            {
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    string whereSivPP = this.DefinirSqlTipoRelatorioSivPP(_tipoRelatorio);
                    var servicoProprietarioItensSIVPP = ServicoProprietarioSIVPPViewListInfo.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), whereSivPP);
                    this.ObterItensSIVPP(servicoProprietarioItensSIVPP);
                }
            }

            _quantidadeTotal = _itensServicoProprietarioList.Count;
        }

        #endregion

        #region Metodos

        /// <summary>
        /// Each row is built and listed before the cancel check. Cancelled services are therefore
        /// numbered and shown, but they add only to _qtdCanceladas and to neither total.
        /// </summary>
        private void ObterItensSivWin(ServicoProprietarioSivWinViewListInfo servicoProprietarioItensSivWin)
        {
            //Servicos SivWin
            foreach (ServicoProprietarioSivWinViewChildInfo umItemSivWin in servicoProprietarioItensSivWin)
            {
                ItensServicoProprietario umaLinhaResultado = new ItensServicoProprietario(umItemSivWin, ++_sequencial);
                _itensServicoProprietarioList.Add(umaLinhaResultado);

                if (umItemSivWin.Cancelado)
                {
                    _qtdCanceladas++;
                }
                else
                {
                    //Totaliza por Portaria e Grupo e SubGrupo e Nome do Laudo/Projeto/Servico
                    var subGrupoProjeto = _totalizadorList.GetBy(umaLinhaResultado.PortariaGrupoNomeDescricaoServico);
                    // A first occurrence of a description creates an entry with quantity 1, and
                    // later ones add 1; for example, three rows with the same description end as
                    // one entry of 3.
                    if (subGrupoProjeto == null)
                    {
                        subGrupoProjeto = TotalizadorPortariaSubGrupoProjetoServicoChild.NewTotalizadorUsuarioChild(umaLinhaResultado.PortariaGrupoNomeDescricaoServico, 1);
                        _totalizadorList.Add(subGrupoProjeto);
                    }
                    else
                        subGrupoProjeto.Quantidade += 1;

                    //Totaliza por Proprietario
                    CalcularTotalizadorProrpietario(umItemSivWin.NomeRazaosocial, 1);
                }
            }
        }

        /// <summary>
        /// Follows the same flow as ObterItensSivWin for SIVPP rows. Both loaders key the same
        /// totals list by description text, so a SIVPP row and a SivWin row with identical text
        /// share one entry.
        /// </summary>
        private void ObterItensSIVPP(ServicoProprietarioSIVPPViewListInfo servicoProprietarioItensSIVPP)
        {
            //Servicos SivPP
            foreach (var umItemSivPP in servicoProprietarioItensSIVPP)
            {
                ItensServicoProprietario umaLinhaResultado = new ItensServicoProprietario(umItemSivPP, ++_sequencial);
                _itensServicoProprietarioList.Add(umaLinhaResultado);

                if (umItemSivPP.Cancelado)
                {
                    _qtdCanceladas++;
                }
                else
                {
                    //Totaliza por DescricaoServico
                    var subGrupoProjeto = _totalizadorList.GetBy(umaLinhaResultado.PortariaGrupoNomeDescricaoServico);
                    if (subGrupoProjeto == null)
                    {
                        subGrupoProjeto = TotalizadorPortariaSubGrupoProjetoServicoChild.NewTotalizadorUsuarioChild(umaLinhaResultado.PortariaGrupoNomeDescricaoServico, 1);
                        _totalizadorList.Add(subGrupoProjeto);
                    }
                    else
                        subGrupoProjeto.Quantidade += 1;

                    //Totaliza por Proprietario
                    CalcularTotalizadorProrpietario(umItemSivPP.NomeRazaoSocial, 1);
                }

            }
        }

        /// <summary>
        /// Adds quantidade to the owner's entry, creating the entry with that quantity the first
        /// time the name appears; both loaders pass 1 per non-cancelled row.
        /// </summary>
        private void CalcularTotalizadorProrpietario(string proprietarioNome, int quantidade)
        {
            //Totaliza por Proprietario
            var proprietario = _totalizadorProprietarioList.GetBy(proprietarioNome);
            if (proprietario == null)
            {
                proprietario = TotalizadorProprietarioServicoChild.NewTotalizadorUsuarioChild(proprietarioNome, quantidade);
                _totalizadorProprietarioList.Add(proprietario);
            }
            else
                proprietario.Quantidade += quantidade;
        }

        private string DefinirSqlTipoRelatorioSivWin(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string resultado = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral: resultado += " AND TipoServico = 'LG' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Denatran: resultado += " AND TipoServico = 'LD'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.SISCSV: resultado += " AND TipoServico = 'SR'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline: resultado += " AND TipoServico = 'LS'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro: resultado += @" AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI: resultado += @" AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CVC: resultado += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV: resultado += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;
                default: resultado += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";

                    break;
            }

            return resultado;
        }

        private string DefinirSqlTipoRelatorioSivPP(EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            string resultado = string.Empty;

            switch (tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral: resultado += " AND TipoServico = 'OUTROS' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Inmetro: resultado += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao: resultado += " AND TipoServico = 'Descontaminacao' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIV: resultado += " AND TipoServico = 'CIV' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CIPP: resultado += " AND TipoServico = 'CIPP' ";
                    break;
                case EnumTipoRelatorioSivWinSIVPP.CI: break;
                case EnumTipoRelatorioSivWinSIVPP.CVC: break;
                case EnumTipoRelatorioSivWinSIVPP.CPSV: break;
            }

            return resultado;
        }

        #endregion

        /// <summary>
        /// Obtem o <see cref="DataSet"/> representativo do objeto.
        /// </summary>
        /// <returns>O dataset representativo do objeto.</returns>
        public DataSet GetDataSetRepresentation()
        {
            // Fills three tables: one from this object's own properties, one from the row list,
            // and one from the description totals.
            OtimizaCsla.Data.ObjectAdapter adapter = new OtimizaCsla.Data.ObjectAdapter();
            DataSet ds = new DataSet("ServicoProprietarioDataSet");
            adapter.Fill(ds, "ServicoProprietario", this);
            adapter.Fill(ds, "ListaServicos", this.ListItem);
            adapter.Fill(ds, "TotalizadorPortariaSubGrupoProjetoServico", this.TotalizadorList);
            return ds;
        }

        /// <summary>
        /// Grava esquema XML do <see cref="DataSet"/> associado ao <see cref="ServicoProprietario"/>.
        /// </summary>
        /// <param name="fileName">Nome do arquivo onde o esquema deve ser gravado.</param>
        /// <returns>Instancia do <see cref="DataSet"/> gerado.</returns>
        public DataSet SaveXmlSchema(string fileName)
        {
            // An existing file is deleted first, so the schema goes to a fresh file. The full
            // DataSet is built from the current object's data even though only its schema is
            // written, and it is returned for further use.
            if (System.IO.File.Exists(fileName))
            {
                System.IO.File.Delete(fileName);
            }
            DataSet ds = this.GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);

            return ds;
        }
    }
}
