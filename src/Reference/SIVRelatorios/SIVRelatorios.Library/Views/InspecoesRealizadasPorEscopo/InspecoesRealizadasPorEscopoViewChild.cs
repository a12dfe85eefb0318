/*
 * Holds one read-only row of a report of inspections done per scope: service order, open and close
 * times, status, approval, service type, scope, registration numbers, plate, equipment number and
 * inspection count. The list class creates each instance through the internal factory, passing a
 * reader that already points at a row. The private constructor calls Fetch, which copies every
 * column into the fields once. The properties only return those fields, except TempoGasto, which
 * works out elapsed time from the two timestamps.
 */
using System;
using System.Data.SqlClient;
using System.Data;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.InspecoesRealizadasPorEscopo
{
    [Serializable()]
    public class InspecoesRealizadasPorEscopoViewChild : ReadOnlyBase<InspecoesRealizadasPorEscopoViewChild>
    {
        #region Attributes

        private string _numeroOrdemServico = string.Empty;
        private DateTime _aberturaDataHora;
        /// <summary>
        /// Starts at DateTime.MinValue, so an order with no completion time compares earlier than
        /// its opening time, and TempoGasto treats such an order as still open.
        /// </summary>
        private DateTime _conclusaoDataHora=DateTime.MinValue;
        private string _situacao= string.Empty;
        private bool _aprovado;
        private string _tipoServico=string.Empty;
        private string _escopo=string.Empty;
        private string _numeroCIV= string.Empty;
        private string _numeroCIPP= string.Empty;
        private string _placa= string.Empty;
        private string _numeroEquipamento= string.Empty;
        private int _quantidadeInspecoes;

        #endregion
        #region Properties
        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        public DateTime ConclusaoDataHora
        {
            get { return _conclusaoDataHora; }
        }

        public string Situacao
        {
            get { return _situacao; }
        }

        public bool Aprovado
        {
            get { return _aprovado; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string Escopo
        {
            get { return _escopo; }
        }

        public string NumeroCIV
        {
            get { return _numeroCIV; }
        }

        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
        }

        public int QuantidadeInspecoes
        {
            get { return _quantidadeInspecoes; }
        }

        public TimeSpan TempoGasto
        {
            get 
            {
                // If completion is earlier than opening, as when a missing completion is read as
                // DateTime.MinValue, the order counts as still running and time is measured up to
                // the current local time. Otherwise the result is completion minus opening: opened
                // 08:00 and completed 10:30 gives 2:30.
                if (_aberturaDataHora > _conclusaoDataHora)
                {
                    return DateTime.Now.Subtract(_aberturaDataHora);
                }
                return _conclusaoDataHora.Subtract(_aberturaDataHora); ; 
            }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// The base class uses the service order number as this object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return this._numeroOrdemServico;
        }

        /// <summary>
        /// Called once per reader row by the list's fetch; the reader must already be on the row to
        /// be read.
        /// </summary>
        internal static InspecoesRealizadasPorEscopoViewChild GetInspecoesRealizadasPorEscopoViewChild(SafeDataReader dr)
        {
            return new InspecoesRealizadasPorEscopoViewChild(dr);
        }

        private InspecoesRealizadasPorEscopoViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
        	// Columns are read by name, so the view must expose each of these names.
        	// SafeDataReader returns an empty string, false, zero or DateTime.MinValue for NULL
        	// values instead of throwing.
        	_numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
        	_conclusaoDataHora = dr.GetDateTime("ConclusaoDataHora");
        	_situacao = dr.GetString("Situacao");
        	_aprovado = dr.GetBoolean("Aprovado");
        	_tipoServico = dr.GetString("TipoServico");
        	_escopo = dr.GetString("Escopo");
        	_numeroCIV = dr.GetString("NumeroCIV");
        	_placa = dr.GetString("Placa");
        	_numeroCIPP = dr.GetString("NumeroCIPP");
        	_numeroEquipamento = dr.GetString("NumeroEquipamento");
        	_quantidadeInspecoes = dr.GetInt32("QuantidadeInspecoes");
        }

        #endregion
    }
    
}
