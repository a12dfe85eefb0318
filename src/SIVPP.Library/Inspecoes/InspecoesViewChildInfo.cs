/*
 * Holds one read-only inspection row tied to the SIVPP_OrdemServicoItemId it references, loaded
 * once from the current SafeDataReader row through Get and FetchObject. The Situacao column
 * arrives as a short text code and is translated to SituacaoInspecaoEnum by
 * SituacaoInspecaoListValue. Because of that, this class depends on the order of that list's items
 * matching the enum values. Null date columns come back as DateTime.MinValue, the same value the
 * date fields start with.
 */
using System;
using Csla;
using Csla.Data;
using SIVPP.Library.Listas;

namespace SIVPP.Library.Inspecoes
{
    [Serializable()]
    public class InspecoesViewChildInfo : ReadOnlyBase<InspecoesViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _sIVPP_OrdemServicoItemId = Guid.Empty;
        public Guid SIVPP_OrdemServicoItemId
        {
            get { return _sIVPP_OrdemServicoItemId; }
        }

        /// <summary>
        /// Defaults to AguardandoInspecao, which is also what GetEnum returns for an unknown or
        /// empty code, so a null Situacao column reads as a waiting inspection.
        /// </summary>
        private SituacaoInspecaoEnum _situacao = SituacaoInspecaoEnum.AguardandoInspecao;
        public SituacaoInspecaoEnum Situacao
        {
            get { return _situacao; }
        }

        private bool _aprovado = false;
        public bool Aprovado
        {
            get { return _aprovado; }
        }

        private DateTime _aberturaDataHora = DateTime.MinValue;
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        private DateTime _conclusaoDataHora = DateTime.MinValue;
        public DateTime ConclusaoDataHora
        {
            get { return _conclusaoDataHora; }
        }

        private bool _documentoEmitidoWS = false;
        public bool DocumentoEmitidoWS
        {
            get { return _documentoEmitidoWS; }
        }

        private DateTime _documentoEmitidoDataHora = DateTime.MinValue;
        public DateTime DocumentoEmitidoDataHora
        {
            get { return _documentoEmitidoDataHora; }
        }

        private int _laudoNumero = 0;
        public int LaudoNumero
        {
            get { return _laudoNumero; }
        }

        private int _laudoDigitoVerificador = 0;
        public int LaudoDigitoVerificador
        {
            get { return _laudoDigitoVerificador; }
        }

        private string _motivoCancelamento = string.Empty;
        public string MotivoCancelamento
        {
            get { return _motivoCancelamento; }
        }

        private bool _pendenteCancelamentoWS = false;
        public bool PendenteCancelamentoWS
        {
            get { return _pendenteCancelamentoWS; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static InspecoesViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecoesViewChildInfo(dr);
        }

        private InspecoesViewChildInfo(SafeDataReader dr)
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
                _sIVPP_OrdemServicoItemId = dr.GetGuid("SIVPP_OrdemServicoItemId");
                // Codes map by list position: "AP" is item 1 and becomes Aprovado, and "CA"
                // becomes Cancelado. Matching is exact and case-sensitive, so "ap" falls back to
                // AguardandoInspecao.
                _situacao = SituacaoInspecaoListValue.GetEnum(dr.GetString("Situacao"));
                _aprovado = dr.GetBoolean("Aprovado");
                _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
                _conclusaoDataHora = dr.GetDateTime("ConclusaoDataHora");
                _documentoEmitidoWS = dr.GetBoolean("DocumentoEmitidoWS");
                _documentoEmitidoDataHora = dr.GetDateTime("DocumentoEmitidoDataHora");
                _laudoNumero = dr.GetInt32("LaudoNumero");
                _laudoDigitoVerificador = dr.GetInt32("LaudoDigitoVerificador");
                _motivoCancelamento = dr.GetString("MotivoCancelamento");
                _pendenteCancelamentoWS = dr.GetBoolean("PendenteCancelamentoWS");
            }
            catch (Exception ex)
            {
                // Wraps any read or status-mapping failure in DataReaderException, so the list
                // fetch that calls Get sees one exception type.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
