/*
 * Maps each row of a reader holding cancelled seals into a read-only object with five fields. The
 * object is created only through GetSeloCanceladosViewChild, which runs FetchObject once. After
 * that the values can only be read through getter properties.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.SelosCancelados
{
    public class SelosCanceladosViewChild : ReadOnlyBase<SelosCanceladosViewChild>
    {
        #region Atributos
        private string _seloNumero = string.Empty;
        private DateTime _dataAbertura = DateTime.MinValue;
        private DateTime _dataCancelado = DateTime.MinValue;
        private string _canceladoMotivo = string.Empty;
        private string _status = string.Empty;
        #endregion

        #region Propriedades
        public string SeloNumero
        {
            get { return _seloNumero; }
        }

        public DateTime DataAbertura
        {
            get { return _dataAbertura; }
        }

        public DateTime DataCancelado
        {
            get { return _dataCancelado; }
        }

        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        public string Status
        {
            get { return _status; }
        } 
        #endregion

        /// <summary>
        /// The seal number is the identity CSLA uses when comparing rows.
        /// </summary>
        protected override object GetIdValue()
        {
            return _seloNumero;
        }

        internal static SelosCanceladosViewChild GetSeloCanceladosViewChild(SafeDataReader dr)
        {
            return new SelosCanceladosViewChild(dr);
        }

        private SelosCanceladosViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            _seloNumero = dr.GetString("SeloNumero");
            _dataAbertura = dr.GetDateTime("AberturaDataHora");
            _dataCancelado = dr.GetDateTime("CanceladoDataHora");
            _canceladoMotivo = dr.GetString("CanceladoMotivo");
            // The byte status is turned into its decimal text, e.g. 2 becomes "2", so the property
            // carries no meaning for the number.
            _status = dr.GetByte("Status").ToString();
        }
    }
}
