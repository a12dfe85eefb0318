/*
 * Read-only copy of one row of parameter settings: text values, flags for documents to emit or
 * print, and a logo as raw bytes. The internal Get factory passes a SafeDataReader on the current
 * row to the private constructor. FetchObject fills every field once, and the properties then only
 * return them.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Parametros
{
    [Serializable()]
    public class ParametroViewChildInfo : ReadOnlyBase<ParametroViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _numeroRNCTipo = string.Empty;
        public string NumeroRNCTipo
        {
            get { return _numeroRNCTipo; }
        }

        private bool _usarNumeroOSInspecao = false;
        public bool UsarNumeroOSInspecao
        {
            get { return _usarNumeroOSInspecao; }
        }

        private string _contratoOrdemServico = string.Empty;
        public string ContratoOrdemServico
        {
            get { return _contratoOrdemServico; }
        }

        private string _revisaoDocumentoContrato = string.Empty;
        public string RevisaoDocumentoContrato
        {
            get { return _revisaoDocumentoContrato; }
        }

        private bool _emitirDeclaracaoRecebimento = false;
        public bool EmitirDeclaracaoRecebimento
        {
            get { return _emitirDeclaracaoRecebimento; }
        }

        private bool _emitirNotaFiscalLaudos = false;
        public bool EmitirNotaFiscalLaudos
        {
            get { return _emitirNotaFiscalLaudos; }
        }

        private bool _imprimirDuasViasRecibo = false;
        public bool ImprimirDuasViasRecibo
        {
            get { return _imprimirDuasViasRecibo; }
        }

        /// <summary>
        /// Stays null until FetchObject sets it from the Logomarca column.
        /// </summary>
        private byte[] _logomarca = null;
        public byte[] Logomarca
        {
            // Returns the stored array itself, not a copy, so changes to its elements show in this
            // object as well.
            get { return _logomarca; }
        }

        /// <summary>
        /// CSLA uses the Id as this object's identity for equality.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal factory; the reader must already be positioned on a row by Read.
        /// </summary>
        internal static ParametroViewChildInfo Get(SafeDataReader dr)
        {
            return new ParametroViewChildInfo(dr);
        }

        private ParametroViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _numeroRNCTipo = dr.GetString("NumeroRNCTipo");
                _usarNumeroOSInspecao = dr.GetBoolean("UsarNumeroOSInspecao");
                _contratoOrdemServico = dr.GetString("ContratoOrdemServico");
                _revisaoDocumentoContrato = dr.GetString("RevisaoDocumentoContrato");
                _emitirDeclaracaoRecebimento = dr.GetBoolean("EmitirDeclaracaoRecebimento");
                _emitirNotaFiscalLaudos = dr.GetBoolean("EmitirNotaFiscalLaudos");
                _imprimirDuasViasRecibo = dr.GetBoolean("ImprimirDuasViasRecibo");
                // The binary column is read untyped and cast to byte[]. A value of another type
                // makes the cast throw, and the catch below wraps that error.
                _logomarca = (byte[])dr.GetValue("Logomarca");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
