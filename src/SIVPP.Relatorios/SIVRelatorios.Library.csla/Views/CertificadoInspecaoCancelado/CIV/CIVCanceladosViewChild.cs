/*
 * Holds one read-only row of a cancelled CIV: certificate number, emission and cancellation dates,
 * reason and state. Instances are made only through the internal GetCIVCanceladosViewChild while a
 * reader is positioned on a row. The constructor copies every column through FetchObject, and
 * nothing changes the fields afterwards.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using SIVPP.Library.Properties;
using SIVRelatorios.Library.Resources;
using SIVRelatorios.Library.Facade;
using Otimiza.Utilities.Validate;
using Otimiza;
using SIVRelatorios.Library.Exceptions;
using SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV;
using SIVRelatorios.Library.Business;


namespace SIVRelatorios.Library.Views.CertificadoInspecaoCancelado.CIV
{
    public class CIVCanceladosViewChild : ReadOnlyBase<CIVCanceladosViewChild>
    {
        #region Variaveis
        private String _numeroCIV = string.Empty;
        private DateTime _dataEmissao = DateTime.MinValue;
        private DateTime _dataCancelamento = DateTime.MinValue;
        private String _motivo = string.Empty;
        private String _estado = string.Empty;
        #endregion

        #region Propriedades
        public String NumeroCIV
        {
            get { return _numeroCIV; }
        }
        public DateTime DataEmissao
        {
            get { return _dataEmissao; }
        }
        public DateTime DataCancelamento
        {
            get { return _dataCancelamento; }
        }
        public String Motivo
        {
            get { return _motivo; }
        }
        public String Estado
        {
            get { return _estado; }
        }
        #endregion

        #region ValoresPadrao
        /// <summary>
        /// The certificate number is the identity value the base class uses for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroCIV;
        }
        #endregion

        #region Factory Methods
        internal static CIVCanceladosViewChild GetCIVCanceladosViewChild(SafeDataReader dr)
        {
            return new CIVCanceladosViewChild(dr);
        }

        private CIVCanceladosViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // The number is read as text, so NumeroCIV must be a character column. Null columns
            // come back as empty strings or DateTime.MinValue.
            _numeroCIV = dr.GetString("NumeroCIV");
            _dataEmissao = dr.GetDateTime("DataEmissao");
            _dataCancelamento = dr.GetDateTime("DataCancelamento");
            _motivo = dr.GetString("Motivo");
            _estado = dr.GetString("Estado");
        }
        #endregion
    }
}
