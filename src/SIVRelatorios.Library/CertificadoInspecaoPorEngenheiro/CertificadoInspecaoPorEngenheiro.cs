/*
 * Builds a read-only report of inspection certificates issued by one engineer, or by all
 * engineers, over a date range for CI, CIV or CIPP. The Get factory calls the private constructor.
 * The constructor stores the filter, builds a CPF condition in DefinirSqlEngenheiro, queries the
 * matching per-engineer view, and filters its rows into ItensCertificadoInspecaoPorEngenheiro
 * through one ObterItens method per type. All three methods append to one shared item list, which
 * the constructor then sorts by EmitidoDataHora. CIV and CIPP are read only when the SIVPP
 * integration flag is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Csla;
using System.Data.SqlClient;

using SIV.Library.Servicos;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CI;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIV;
using SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIPP;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro
{
    [Serializable()]
    public class CertificadoInspecaoPorEngenheiro : ReadOnlyBase<CertificadoInspecaoPorEngenheiro>
    {
        #region Propriedades

        private DateTime _dataInicial = DateTime.MinValue;
        /// <summary>
        /// The setter changes only the stored value; rows are loaded once in the constructor, so a
        /// new DataInicial, DataFinal or TipoCertificado set later does not reload them.
        /// </summary>
        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        public string DataInicialString
        {
            get { return _dataInicial.ToString("dd/MM/yyyy"); }
        }

        private DateTime _dataFinal = DateTime.MaxValue;
        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string DataFinalString
        {
            get { return _dataFinal.ToString("dd/MM/yyyy"); }
        }

        private string _engenheiroCpf = string.Empty;
        public string EngenheiroCpf
        {
            get { return _engenheiroCpf; }
        }

        /// <summary>
        /// Kept for display; the shown filtering uses only the CPF.
        /// </summary>
        private string _engenheiroNome = string.Empty;
        public string EngenheiroNome
        {
            get { return _engenheiroNome; }
        }

        private List<ItensCertificadoInspecaoPorEngenheiro> _listItensCertificadoInspecaoPorEngenheiro = new List<ItensCertificadoInspecaoPorEngenheiro>();
        public List<ItensCertificadoInspecaoPorEngenheiro> ListItensCertificadoInspecaoPorEngenheiro
        {
            get { return _listItensCertificadoInspecaoPorEngenheiro; }      
        }

        private EnumTipoCertificado _tipoCertificado;
        public EnumTipoCertificado TipoCertificado
        {
            get { return _tipoCertificado; }
            set { _tipoCertificado = value; }
        }

        #endregion

        #region Shared

        protected override object GetIdValue()
        {
            return null;
        }

        /// <summary>
        /// Determina se objetos deste tipo podem ser úteis, para o usuário como um todo
        /// </summary>
        /// <returns>
        /// Um valor true indica que a autorização existe.
        /// Um valor false indica que o usuário não esta autorizado para utilizar a funçào.
        /// </returns>
        public static bool CanGetObject()
        {
            // Role check on the current CSLA principal; neither Get nor the constructor calls it.
            return Csla.ApplicationContext.User.IsInRole("CICIVCIPPPorEngenheiroGet");
        }

        #endregion

        #region Construtores

        private CertificadoInspecaoPorEngenheiro() { }

        /// <summary>
        /// Retorna a quantidade de certificados de inspeção de um determinado CPF de engenheiro
        /// </summary>
        public static CertificadoInspecaoPorEngenheiro Get(DateTime dataInicial, DateTime dataFinal, string engenheiroCpf, string engenheiroNome, EnumTipoCertificado tipoCertificado)
        {
            return new CertificadoInspecaoPorEngenheiro(dataInicial, dataFinal, engenheiroCpf, engenheiroNome, tipoCertificado);
        }        

        /// <summary>
        /// Retorna a quantidade de certificados de inspeção de um determinado CPF de engenheiro
        /// </summary>
        private CertificadoInspecaoPorEngenheiro(DateTime dataInicial, DateTime dataFinal, string engenheiroCpf, string engenheiroNome, EnumTipoCertificado tipoCertificado)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _engenheiroCpf = engenheiroCpf;
            _engenheiroNome = engenheiroNome;
            _tipoCertificado = tipoCertificado;

            string sqlEngenheiro = DefinirSqlEngenheiro(_tipoCertificado);

            switch (_tipoCertificado)
            {
                case EnumTipoCertificado.CI:
                    // The end bound passed is one day after DataFinal, as in the
                    // cancelled-certificate report.
                    CIPorEngenheiroViewList ciPorEngenheiro = CIPorEngenheiroViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), sqlEngenheiro);
                    ObterItensCI(ciPorEngenheiro);
                    break;
                case EnumTipoCertificado.CIV:
                    // Without the SIVPP integration, the CIV and CIPP branches load nothing and
                    // the report has no rows.
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIVPorEngenheiroViewList civPorEngenheiro = CIVPorEngenheiroViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), sqlEngenheiro);
                        ObterItensCIV(civPorEngenheiro);   
                    }
                    break;
                case EnumTipoCertificado.CIPP:
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIPPPorEngenheiroViewList cippPorEngenheiro = CIPPPorEngenheiroViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), sqlEngenheiro);
                        ObterItensCIPP(cippPorEngenheiro);   
                    }
                    break;
            }

            // OrderBy is stable, so rows with equal EmitidoDataHora keep the order in which the
            // ObterItens method added them; the sorted copy replaces the field.
            _listItensCertificadoInspecaoPorEngenheiro = _listItensCertificadoInspecaoPorEngenheiro.OrderBy(x => x.EmitidoDataHora).ToList();
        }

        /// <summary>
        /// A CI row qualifies when NumeroCI is not 0 and its inspection status is Selecionado or
        /// Iniciado.
        /// </summary>
        private void ObterItensCI(CIPorEngenheiroViewList ciPorEngenheiroList)
        {
            foreach (var item in ciPorEngenheiroList)
            {
                if (item.NumeroCI != 0)
                {
                    if (item.InspecaoStatus.Equals(StatusInspecao.Selecionado) || item.InspecaoStatus.Equals(StatusInspecao.Iniciado))
                    {
                        // Duplicates are checked only against the last row added, so only adjacent
                        // repeats merge. View rows 10, 10, 11 give 10, 11, while 10, 11, 10 give
                        // all three.
                        if (_listItensCertificadoInspecaoPorEngenheiro.Count != 0)
                        {
                            // Compared as strings because the item stores the CI number through
                            // ToString.
                            if (!item.NumeroCI.ToString().Equals(_listItensCertificadoInspecaoPorEngenheiro[_listItensCertificadoInspecaoPorEngenheiro.Count - 1].NumeroCICIVCIPP))
                            {
                                ItensCertificadoInspecaoPorEngenheiro itensCILocal = new ItensCertificadoInspecaoPorEngenheiro(item);
                                _listItensCertificadoInspecaoPorEngenheiro.Add(itensCILocal);
                            }
                        }
                        else
                        {
                            ItensCertificadoInspecaoPorEngenheiro itensCILocal = new ItensCertificadoInspecaoPorEngenheiro(item);
                            _listItensCertificadoInspecaoPorEngenheiro.Add(itensCILocal);
                        }   
                    }
                }
            }
        }

        private void ObterItensCIV(CIVPorEngenheiroViewList civPorEngenheiroList)
        {
            foreach (var item in civPorEngenheiroList)
            {
                // Only rows that have a certificate number and the situation FI are kept.
                if (!String.IsNullOrEmpty(item.NumeroCIV) && item.IspecaoSituacao.Equals("FI"))
                {
                    // A row is skipped when any item in the list already has the same
                    // service-order number and certificate number; the whole list is scanned for
                    // each row.
                    if (_listItensCertificadoInspecaoPorEngenheiro.Where(servicoItem => servicoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico) 
                                                                                    && servicoItem.NumeroCICIVCIPP.Equals(item.NumeroCIV)).Count() == 0)
                    {
                        ItensCertificadoInspecaoPorEngenheiro itensCILocal = new ItensCertificadoInspecaoPorEngenheiro(item);
                        _listItensCertificadoInspecaoPorEngenheiro.Add(itensCILocal);
                    } 
                }                
            }
        }

        private void ObterItensCIPP(CIPPPorEngenheiroViewList cippPorEngenheiroList)
        {
            foreach (var item in cippPorEngenheiroList)
            {
                if (!String.IsNullOrEmpty(item.NumeroCIPP) && item.IspecaoSituacao.Equals("FI"))
                {
                    if (_listItensCertificadoInspecaoPorEngenheiro.Where(servicoItem => servicoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico)
                                                                                   && servicoItem.NumeroCICIVCIPP.Equals(item.NumeroCIPP)).Count() == 0)
                    {
                        ItensCertificadoInspecaoPorEngenheiro itensCILocal = new ItensCertificadoInspecaoPorEngenheiro(item);
                        _listItensCertificadoInspecaoPorEngenheiro.Add(itensCILocal);
                    }
                }                
            }
        }

        private string DefinirSqlEngenheiro(EnumTipoCertificado tipoCertificado)
        {
            string sqlEngenheiro = string.Empty;

            if (!_engenheiroCpf.Equals("TODOS"))
            {
                // Single quotes are doubled before the CPF is placed inside the quoted literal, so
                // a'b becomes a''b.
                string cpfEscapado = _engenheiroCpf.Replace("'", "''");

                if (tipoCertificado.Equals(EnumTipoCertificado.CI))
                {
                    // CI views name the engineer column InspecaoConfirmadoCpf, while CIV and CIPP
                    // use ResponsavelInspecaoCpf. For example, CPF 123 on CI gives
                    // InspecaoConfirmadoCpf = '123' AND .
                    sqlEngenheiro = string.Format("InspecaoConfirmadoCpf = '{0}' AND ", cpfEscapado);
                }
                else
                {
                    sqlEngenheiro = string.Format("ResponsavelInspecaoCpf = '{0}' AND ", cpfEscapado);
                }
            }

            return sqlEngenheiro;
        }
        #endregion
    }
}
