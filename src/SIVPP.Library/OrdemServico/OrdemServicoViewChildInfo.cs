/*
 * Read-only copy of one row describing a service order, filled by a single FetchObject pass run
 * from the private constructor. Library code gets instances through the internal Get factory while
 * reading a query. Nothing changes the fields afterwards, and the properties only return them. The
 * three dates are kept as SmartDate, so each has both a DateTime and a text form. HasData tells a
 * loaded order from a blank one by its Id.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.OrdemServico
{
    [Serializable()]
    public class OrdemServicoViewChildInfo : ReadOnlyBase<OrdemServicoViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _numero = string.Empty;
        public string Numero
        {
            get { return _numero; }
        }

        private int _numeroSequencialOs = 0;
        public int NumeroSequencialOs
        {
            get { return _numeroSequencialOs; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        private int _prisma = 0;
        public int Prisma
        {
            get { return _prisma; }
        }

        /// <summary>
        /// SmartDate(true) treats the empty date as DateTime.MinValue. Before a fetch, DataAbertura
        /// returns MinValue and DataAberturaString returns an empty string.
        /// </summary>
        private SmartDate _dataAbertura = new SmartDate(true);
        public DateTime DataAbertura
        {
            get { return _dataAbertura.Date; }
        }

        /// <summary>
        /// The text form is empty when the date is empty, so a display can show a blank instead of
        /// the minimum date.
        /// </summary>
        public string DataAberturaString
        {
            get { return _dataAbertura.Text; }
        }

        /// <summary>
        /// The return and due dates follow the same empty-date rule: a null column gives MinValue
        /// from the DateTime property and an empty string from the String property.
        /// </summary>
        private SmartDate _dataRetorno = new SmartDate(true);
        public DateTime DataRetorno
        {
            get { return _dataRetorno.Date; }
        }

        public string DataRetornoString
        {
            get { return _dataRetorno.Text; }
        }

        private SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        private string _observacao = string.Empty;
        public string Observacao
        {
            get { return _observacao; }
        }

        private decimal _recebimentoValor = 0;
        public decimal RecebimentoValor
        {
            get { return _recebimentoValor; }
        }

        private string _situacaoValor = string.Empty;
        public string SituacaoValor
        {
            get { return _situacaoValor; }
        }

        private bool _cancelado = false;
        public bool Cancelado
        {
            get { return _cancelado; }
        }

        private string _canceladoMotivo = string.Empty;
        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        private string _canceladoPor = string.Empty;
        public string CanceladoPor
        {
            get { return _canceladoPor; }
        }

        private string _contratanteReferencia = string.Empty;
        public string ContratanteReferencia
        {
            get { return _contratanteReferencia; }
        }

        private bool _emitirNotaFiscal = false;
        public bool EmitirNotaFiscal
        {
            get { return _emitirNotaFiscal; }
        }

        /// <summary>
        /// NotaFiscal reads as 0 when the column is null, because SafeDataReader maps null integers
        /// to zero.
        /// </summary>
        private int _notaFiscal = 0;
        public int NotaFiscal
        {
            get { return _notaFiscal; }
        }

        private string _fiscal_NfseNumero = string.Empty;
        public string Fiscal_NfseNumero
        {
            get { return _fiscal_NfseNumero; }
        }

        private Guid _sIVPP_UsuariosId = Guid.Empty;
        public Guid SIVPP_UsuariosId
        {
            get { return _sIVPP_UsuariosId; }
        }

        private Guid _sIVPP_NotasFiscaisId = Guid.Empty;
        public Guid SIVPP_NotasFiscaisId
        {
            get { return _sIVPP_NotasFiscaisId; }
        }

        private Guid _sIVPP_IndicacoesId = Guid.Empty;
        public Guid SIVPP_IndicacoesId
        {
            get { return _sIVPP_IndicacoesId; }
        }

        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }

        private Guid _principal_ContatosContratanteId = Guid.Empty;
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
        }

        private Guid _principal_ContatosCondutorId = Guid.Empty;
        public Guid Principal_ContatosCondutorId
        {
            get { return _principal_ContatosCondutorId; }
        }

        /// <summary>
        /// True only when Id is not Guid.Empty. A null Id column is read as Guid.Empty, so such a
        /// row reports no data.
        /// </summary>
        public bool HasData
        {
            get { return !_id.Equals(Guid.Empty); }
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
        internal static OrdemServicoViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoViewChildInfo(dr);
        }

        private OrdemServicoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                // Null columns become defaults through SafeDataReader instead of failing: strings
                // become empty, numbers zero, flags false and Guids Guid.Empty.
                _id = dr.GetGuid("Id");
                _numero = dr.GetString("Numero");
                _numeroSequencialOs = dr.GetInt32("NumeroSequencialOs");
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _prisma = dr.GetInt32("Prisma");
                // The true argument maps a null date to the empty SmartDate, matching the field
                // initialisers above.
                _dataAbertura = dr.GetSmartDate("DataAbertura", true);
                _dataRetorno = dr.GetSmartDate("DataRetorno", true);
                _dataVencimento = dr.GetSmartDate("DataVencimento", true);
                _observacao = dr.GetString("Observacao");
                _recebimentoValor = dr.GetDecimal("RecebimentoValor");
                _situacaoValor = dr.GetString("SituacaoValor");
                _cancelado = dr.GetBoolean("Cancelado");
                _canceladoMotivo = dr.GetString("CanceladoMotivo");
                _canceladoPor = dr.GetString("CanceladoPor");
                _contratanteReferencia = dr.GetString("ContratanteReferencia");
                _emitirNotaFiscal = dr.GetBoolean("EmitirNotaFiscal");
                _notaFiscal = dr.GetInt32("NotaFiscal");
                _fiscal_NfseNumero = dr.GetString("Fiscal_NfseNumero");
                _sIVPP_UsuariosId = dr.GetGuid("SIVPP_UsuariosId");
                _sIVPP_NotasFiscaisId = dr.GetGuid("SIVPP_NotasFiscaisId");
                _sIVPP_IndicacoesId = dr.GetGuid("SIVPP_IndicacoesId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
                _principal_ContatosCondutorId = dr.GetGuid("Principal_ContatosCondutorId");
            }
            catch (Exception ex)
            {
                // A missing column or a value of the wrong type is rethrown as a
                // DataReaderException. The constructor does not complete, so no partly filled
                // order escapes.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
