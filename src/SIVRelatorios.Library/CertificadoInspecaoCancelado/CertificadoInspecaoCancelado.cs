/*
 * Builds a read-only report of cancelled inspection certificates of one kind (CI, CIPP or CIV)
 * over a date range. The static GetCertificadoInspecao factory calls the private constructor. The
 * constructor stores the filter, looks up the organizational unit name, fetches the matching
 * cancelled-certificate view list and turns each row into an ItensCertificadoInspecaoCancelado.
 * The three ObterItens methods share the _item counter and the _itens list, number rows from 1,
 * and set the total count after their loop. ItensCertificadoInspecaoCancelado is a flat row with
 * one constructor per view-child type, which maps each source's fields onto a common number, dates
 * and reason.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla;
using System.Security.Principal;

using SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CI;
using SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CIPP;
using SIVRelatorios.Library.Views.CIVCancelados;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.CertificadoInspecaoCancelado
{
    /// <summary>
    /// All data is loaded during construction, and the public surface is getters only, so a report
    /// cannot be changed after it is built.
    /// </summary>
    [Serializable()]
    public class CertificadoInspecaoCancelado : ReadOnlyBase<CertificadoInspecaoCancelado>
    {
        private DateTime _dataInicial = DateTime.MinValue;
        private DateTime _dataFinal = DateTime.MaxValue;
        private DateTime _dataEmissão = DateTime.MinValue;
        private DateTime _dataCancelamento = DateTime.MinValue;
        private string _motivo = string.Empty;
        private List<ItensCertificadoInspecaoCancelado> _itens = new List<ItensCertificadoInspecaoCancelado>();
        private string _nomeItl = string.Empty;
        /// <summary>
        /// Next sequence number to hand to a row. It starts at 1 and is post-incremented per row,
        /// so after n rows it equals n + 1 while QuantidadeTotalCancelados equals n.
        /// </summary>
        private int _item = 1;
        /// <summary>
        /// Stays 0 when no branch loads rows, for example CIPP or CIV without the SIVPP
        /// integration, or an enum value the switch does not list.
        /// </summary>
        private int _quantidadeTotalCancelados = 0;
        private EnumTipoCertificado _tipoCertificado;

        #region Propriedades
        
        public int Item 
        {
            get { return _item; }
        }
        
        public DateTime DataInicial
        {
            get { return _dataInicial; }            
        }

        /// <summary>
        /// Day/month/year only; the time part of DataInicial is dropped from the text.
        /// </summary>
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

        public DateTime DataEmissão
        {
            get { return _dataEmissão; }
        }

        public DateTime DataCancelamento
        {
            get { return _dataCancelamento; }
        }

        public string Motivo
        {
            get { return _motivo; }
        }

        public EnumTipoCertificado TipoCertificado
        {
            get { return _tipoCertificado; }
        }

        public List<ItensCertificadoInspecaoCancelado> Itens
        {
            get { return _itens; }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
        }

        public int QuantidadeTotalCancelados
        {
            get { return _quantidadeTotalCancelados; }
        }
        #endregion

        #region Shared

        /// <summary>
        /// Returns null, so the object carries no id value for the CSLA base class to use.
        /// </summary>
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
            // Role check against the current CSLA principal. The shown factory and constructor do
            // not call it, so the check is up to the caller.
            return Csla.ApplicationContext.User.IsInRole("CIGet");
        }
        #endregion

        #region Construtores
        
        /// <summary>
        /// Constructs the object directly rather than through the data portal, so the view queries
        /// run where this factory is called.
        /// </summary>
        public static CertificadoInspecaoCancelado GetCertificadoInspecao(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
        {
            return new CertificadoInspecaoCancelado(dataInicial, dataFinal, tipoCertificado);
        }

        private CertificadoInspecaoCancelado(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _tipoCertificado = tipoCertificado;
            // Resolved before the switch for every certificate type, so NomeItl is set even when
            // no rows load. If this lookup throws, construction stops.
            var mUnidadeOrganizacional = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = mUnidadeOrganizacional.NomeRazaoSocial;

            switch (_tipoCertificado)
            { 
                case EnumTipoCertificado.CI:
                    // The upper bound passed is one day past DataFinal: a final date of the 10th
                    // at midnight becomes the 11th at midnight, which lets rows from the final day
                    // fall inside the range. AddDays throws ArgumentOutOfRangeException if
                    // dataFinal is DateTime.MaxValue.
                    CICanceladoViewList ciItens = CICanceladoViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
			        ObterItensCI(ciItens);
                    break;
                case EnumTipoCertificado.CIPP:
                    // CIPP rows, and CIV rows below, are read only when the SIVPP integration flag
                    // is on; otherwise Itens stays empty and the total stays 0.
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIPPCanceladoViewList cippItens = CIPPCanceladoViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                        ObterItensCIPP(cippItens);   
                    }
			        break;
                case EnumTipoCertificado.CIV:
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIVCanceladosViewList civItens = CIVCanceladosViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                        ObterItensCIV(civItens);   
                    }
		            break;
            }
        }

        /// <summary>
        /// Appends one row per view child in enumeration order, numbering each with _item++, then
        /// sets the total to the list size. The CIPP and CIV variants below follow the same steps
        /// for their view types.
        /// </summary>
        private void ObterItensCI(CICanceladoViewList cIItens)
        {
            foreach (var item in cIItens)
            {
                ItensCertificadoInspecaoCancelado itens = new ItensCertificadoInspecaoCancelado(item, _item++);
                _itens.Add(itens);
            }

            _quantidadeTotalCancelados = _itens.Count;
        }

        private void ObterItensCIPP(CIPPCanceladoViewList cIPPItens)
        {
            foreach (var item in cIPPItens)
            {
                ItensCertificadoInspecaoCancelado itens = new ItensCertificadoInspecaoCancelado(item, _item++);
                _itens.Add(itens);
            }

            _quantidadeTotalCancelados = _itens.Count;
        }

        /// <summary>
        /// Same numbering and counting as ObterItensCI, applied to CIV view children.
        /// </summary>
        private void ObterItensCIV(CIVCanceladosViewList cIVItens)
        {
            foreach (var item in cIVItens)
            {
                ItensCertificadoInspecaoCancelado itens = new ItensCertificadoInspecaoCancelado(item, _item++);
                _itens.Add(itens);
            }

            _quantidadeTotalCancelados = _itens.Count;
        }

        #endregion
    }

    /// <summary>
    /// Flat report row whose fields are set once, by whichever constructor matches the source view,
    /// and are then exposed read-only.
    /// </summary>
    [Serializable()]
    public class ItensCertificadoInspecaoCancelado
    {
        private int _item;
        #region Propriedades

        public int Item 
        {
            get { return _item; }
        }


        /// <summary>
        /// Holds the CI, CIPP or CIV number, depending on which constructor ran.
        /// </summary>
        private string _numeroCICIVCIPP = string.Empty;
        public string NumeroCICIVCIPP
        {
            get { return _numeroCICIVCIPP; }
        }

        private DateTime _dataEmissão = DateTime.MinValue;
        public DateTime DataEmissao
        {
            get { return _dataEmissão; }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissão.ToString("dd/MM/yyyy"); }
        }

        private DateTime _dataCancelamento = DateTime.MinValue;
        public DateTime DataCancelamento
        {
            get { return _dataCancelamento; }
        }

        /// <summary>
        /// A CI row keeps DateTime.MinValue here, which formats as 01/01/0001.
        /// </summary>
        public string DataCancelamentoString
        {
            get { return _dataCancelamento.ToString("dd/MM/yyyy"); }
        }

        private string _motivo = string.Empty;
        
        public string Motivo
        {
            get { return _motivo; }
        }
        #endregion

        #region Construtores

        public ItensCertificadoInspecaoCancelado(CICanceladoViewChild item, int sequencial)
        {

            _numeroCICIVCIPP = item.NumeroCI;
            _dataEmissão = item.DataEmissão;
            // This mapping takes no cancellation date from the CI view child, so the date is set
            // to DateTime.MinValue explicitly.
            _dataCancelamento = DateTime.MinValue;
            _motivo = item.CanceladoMotivo; 
            // The sequence number comes from the caller's running counter, not from the view.
            _item = sequencial;
        }

        public ItensCertificadoInspecaoCancelado(CIPPCanceladoViewChild item, int sequencial)
        {
            _numeroCICIVCIPP = item.numeroCIPP;
            _dataEmissão = item.DataEmissão;
            _dataCancelamento = item.DataCancelamento;
            _motivo = item.Motivo;
            _item = sequencial;
        }

        /// <summary>
        /// The child type lives in Views.CertificadoInspecaoCancelado.CIV, a namespace that is not
        /// imported here, hence the qualified name.
        /// </summary>
        public ItensCertificadoInspecaoCancelado(Views.CertificadoInspecaoCancelado.CIV.CIVCanceladosViewChild item, int sequencial)
        {
            _numeroCICIVCIPP = item.NumeroCIV;
            _dataEmissão = item.DataEmissao;
            _dataCancelamento = item.DataCancelamento;  
            _motivo = item.Motivo;
            _item = sequencial;
        }
        #endregion
    }
}
