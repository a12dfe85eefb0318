/*
 * Builds the cancelled-seal report for a period. The private constructor stores the two dates and
 * reads the configured organizational unit's name. It then fetches SelosCanceladosViewList rows
 * for the period and wraps each one in an ItensSeloCancelado. Instances come from
 * GetSeloCancelado, and CanGetObject reports whether the current user has the "SeloGet" role.
 * QuantidadeTotalCancelados holds how many rows were built.
 */
using System;
using System.Collections.Generic;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CI;
using SIV.Library.Parametros;
using SIVRelatorios.Library.Views.SelosCancelados;

namespace SIVRelatorios.Library.SeloCancelado
{
    [Serializable]
    public class SeloCancelado : Csla.ReadOnlyBase<SeloCancelado>
    {
        #region Atributos

        /// <summary>
        /// Starts at 1 and is post-incremented once per row, so the first row receives 1. After
        /// loading, the Item property holds the row count plus one.
        /// </summary>
        private int _item = 1;
        private string _seloNumero = string.Empty;
        private DateTime _dataAbertura = DateTime.MinValue;
        private DateTime _dataCancelamento = DateTime.MinValue;
        private string _canceladoMotivo = string.Empty;
        private string _status = string.Empty;

        private List<ItensSeloCancelado> _itens = new List<ItensSeloCancelado>();
        private string _nomeItl = string.Empty;

        private int _quantidadeTotalCancelados = 0;
        #endregion

        #region Propriedades

        public int Item { get { return _item; } }
        public DateTime DataAbertura { get { return _dataAbertura; } }
        public DateTime DataCancelamento { get { return _dataCancelamento; } }
        public string CanceladoMotivo { get { return _canceladoMotivo; } }
        public string Status { get { return _status;  } }

        public List<ItensSeloCancelado> Itens { get { return _itens; } }

        public string NomeItl { get { return _nomeItl; } }

        public int QuantidadeTotalCancelados { get { return _quantidadeTotalCancelados; } }
        #endregion

        #region Comportamentos

        protected override object GetIdValue() { return null; }

        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SeloGet");
        }

        public static SeloCancelado GetSeloCancelado(DateTime dataAbertura, DateTime dataCancelamento)
        {
            // Does not call CanGetObject itself; the query runs as soon as the object is
            // constructed.
            return new SeloCancelado(dataAbertura, dataCancelamento);
        }

        /// <summary>
        /// Constructor Local.
        /// </summary>
        /// <param name="dataAbertura"></param>
        /// <param name="dataCancelamento"></param>
        private SeloCancelado(DateTime dataAbertura, DateTime dataCancelamento)
        {
            // Whatever their names, dataAbertura and dataCancelamento are used only as the start
            // and the end of the query period.
            _dataAbertura = dataAbertura;
            _dataCancelamento = dataCancelamento;

            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itl.NomeRazaoSocial;
            
            // The end date is moved one day later before querying, e.g. 15/05 is sent as 16/05.
            // The start date is passed as received.
            SelosCanceladosViewList cIItens = SelosCanceladosViewList.GetPorPeriodo(_dataAbertura, _dataCancelamento.AddDays(1));
            ObterItensSeloCancelado(cIItens);
        }
        private void ObterItensSeloCancelado(SelosCanceladosViewList cIItens)
        {
            foreach (var item in cIItens)
            {
                ItensSeloCancelado itensSelo = new ItensSeloCancelado(item, _item++);
                _itens.Add(itensSelo);                
            }
            // Taken from the list size after the loop, so an empty result leaves it at 0.
            _quantidadeTotalCancelados = _itens.Count;
        }         
    }
        #endregion
}
