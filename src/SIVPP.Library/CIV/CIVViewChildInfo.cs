/*
 * Read-only snapshot of one CIV row from SIVPP_CIV_View: its identifiers, number, three dates,
 * fleet number, reference document, notes, and the inspector and technical-manager names.
 * CIVViewListInfo creates one per reader row through the internal Get. FetchObject copies every
 * column in one pass, and the fields are set nowhere else, so the object does not change after
 * construction.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.CIV
{
    [Serializable()]
    public class CIVViewChildInfo : ReadOnlyBase<CIVViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key, not an identity column, for data-binding designers.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
        }

        private Guid _principal_ContatosProprietarioId = Guid.Empty;
        public Guid Principal_ContatosProprietarioId
        {
            get { return _principal_ContatosProprietarioId; }
        }

        private string _numeroCIV = string.Empty;
        public string NumeroCIV
        {
            get { return _numeroCIV; }
        }

        /// <summary>
        /// A SmartDate created with true treats empty as the minimum date. Without a value,
        /// DataInspecao is DateTime.MinValue and DataInspecaoString is an empty string.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(true);
        public DateTime DataInspecao
        {
            get { return _dataInspecao.Date; }
        }

        /// <summary>
        /// Text form of the same date for display; it stays empty when the column was null instead
        /// of showing the minimum date.
        /// </summary>
        public string DataInspecaoString
        {
            get { return _dataInspecao.Text; }
        }

        private SmartDate _dataEmissao = new SmartDate(true);
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        /// <summary>
        /// Follows the same empty-as-minimum rule as the other two dates.
        /// </summary>
        private SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        private string _frotaNumero = string.Empty;
        public string FrotaNumero
        {
            get { return _frotaNumero; }
        }

        private string _documentoReferenciaNome = string.Empty;
        public string DocumentoReferenciaNome
        {
            get { return _documentoReferenciaNome; }
        }

        private string _observacao = string.Empty;
        public string Observacao
        {
            get { return _observacao; }
        }

        private string _inspetorNome = string.Empty;
        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        private string _responsavelTecnicoNome = string.Empty;
        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }

        /// <summary>
        /// CSLA takes the row Id as this object's identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static CIVViewChildInfo Get(SafeDataReader dr)
        {
            return new CIVViewChildInfo(dr);
        }

        private CIVViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Columns are read by name, so the view must expose each of them. The true passed to
        /// GetSmartDate keeps a null date empty at the minimum value, matching the field defaults.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                _numeroCIV = dr.GetString("NumeroCIV");
                _dataInspecao = dr.GetSmartDate("DataInspecao", true);
                _dataEmissao = dr.GetSmartDate("DataEmissao", true);
                _dataVencimento = dr.GetSmartDate("DataVencimento", true);
                _frotaNumero = dr.GetString("FrotaNumero");
                _documentoReferenciaNome = dr.GetString("DocumentoReferenciaNome");
                _observacao = dr.GetString("Observacao");
                _inspetorNome = dr.GetString("InspetorNome");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
            }
            catch (Exception ex)
            {
                // Wraps any failure so callers see one exception type for reader errors, with the
                // original exception passed in.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
