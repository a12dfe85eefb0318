/*
 * Builds the seal report for a date range. The private constructor records the period and reads
 * the name of the configured organizational unit. It then queries SeloViewList for the period and
 * wraps each returned row in an ItensSelo numbered from 1. Instances come from GetSelo, and
 * CanGetObject reports whether the current user has the "SeloGet" role. QuantidadeTotal is the
 * number of rows built.
 */
using System;
using System.Collections.Generic;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIVRelatorios.Library.Views.Selos;
using SIV.Library.Parametros;

namespace SIVRelatorios.Library.Selo
{
    [Serializable]
    public class Selo:Csla.ReadOnlyBase<Selo>
    {
        #region Atributos
        
        private DateTime _dataInicial = DateTime.MinValue;
        private string _dataInicialString = string.Empty;

        private DateTime _dataFinal = DateTime.MaxValue;
        private string _dataFinalString = string.Empty;

        private string _nomeItl = string.Empty;

        private int _sequencial = 0;

        List<ItensSelo> _itensSelo = new List<ItensSelo>();
        private decimal _quantidadeTotal;

        #endregion

        #region Propriedades

        public DateTime DataInicial { 
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }
        /// <summary>
        /// Formatted from _dataInicial on every read, so it reflects any later change made through
        /// the DataInicial setter.
        /// </summary>
        public string DataInicialString { get { return _dataInicial.ToString("dd/MM/yyyy"); } }

        public DateTime DataFinal {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }
        public string DataFinalString { get { return _dataFinal.ToString("dd/MM/yyyy"); } }

        public string NomeItl {
            get { return _nomeItl; }
            set { _nomeItl = value; }
        }

        public decimal QuantidadeTotal { get { return _quantidadeTotal; } }

        public List<ItensSelo> ItensCsv { get { return _itensSelo; } }
        #endregion

        #region Comportamentos

        protected override object GetIdValue() { return null; }

        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("SeloGet");
        }

        /// <summary>
        /// Does not call CanGetObject itself; it builds and loads the report directly.
        /// </summary>
        public static Selo GetSelo(DateTime dataInicial, DateTime dataFinal)
        {
            return new Selo(dataInicial, dataFinal);
        }

        /// <summary>
        /// Constructor Local.
        /// </summary>
        /// <param name="dataInicial"></param>
        /// <param name="dataFinal"></param>
        private Selo(DateTime dataInicial, DateTime dataFinal)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;

            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = itl.NomeRazaoSocial;

            // The upper bound sent to the query is one day after dataFinal, at the same time of
            // day, e.g. 31/01 becomes 01/02. The lower bound is dataInicial unchanged.
            SeloViewList _seloItens = SeloViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
            ObterItensSelo(_seloItens);
        }

        private void ObterItensSelo(SeloViewList _seloItens)
        {
            foreach (var item in _seloItens)
            {
                // Pre-increment numbers the first row 1. _sequencial is never reset, so a second
                // call would continue from the last number and append to the same list.
                ItensSelo itensSelo = new ItensSelo(item, ++_sequencial);

                _itensSelo.Add(itensSelo);
            }
            // Stored as a decimal copy of the list size; an empty result gives 0.
            _quantidadeTotal = _itensSelo.Count;
        }
    }
        #endregion
}
