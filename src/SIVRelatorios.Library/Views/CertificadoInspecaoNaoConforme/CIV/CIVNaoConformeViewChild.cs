/*
 * Holds one row of the CIV non-conformance view as a read-only CSLA object.
 * CIVNaoConformeViewList.ExecuteFetch calls Get once for each row after dr.Read succeeds. The
 * private constructor then runs Fetch, and FetchObject copies the fifteen columns into private
 * fields that the getters expose unchanged. The list orders rows by order number, service type,
 * Aprovado and inspection opening date, so one order can occupy several consecutive rows.
 */
using System;
using System.Text;

using Csla;
using Csla.Validation;
using Csla.Data;
using System.ComponentModel;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV
{
    /// <summary>
    /// Serializable because the list that contains it is returned through CSLA's DataPortal;
    /// ReadOnlyBase leaves no setter for bound controls to use.
    /// </summary>
    [Serializable]
    public class CIVNaoConformeViewChild : ReadOnlyBase<CIVNaoConformeViewChild>
    {
        #region " Business Properties and Methods "
        private String _numeroOrdemServico = string.Empty;
        /// <summary>
        /// Starts empty with emptyIsMin true, so its Date is DateTime.MinValue until a value is
        /// read.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);
        private String _servicoTipo = string.Empty;
        private String _servicoDescricao = string.Empty;
        private String _checkListNome = string.Empty;
        private String _numeroCIV = string.Empty;
        private bool _aprovado = false;
        private String _item = string.Empty;
        private String _descricao = string.Empty;
        private String _descricaoAdicional = string.Empty;
        private String _disposicao = string.Empty;
        private String _servicoSituacao = string.Empty;
        private String _inspecaoSituacao = string.Empty;
        private Guid _inspecaoId = Guid.Empty;
        private SmartDate _inspecaoAberturaDataHora = new SmartDate(true);

        /// <summary>
        /// Declared as the primary key, not an identity column, for data-binding designers,
        /// matching what GetIdValue returns.
        /// </summary>
        [DataObjectField(true, false)]
        public String NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public DateTime AberturaDataHora
        {
            // A null AberturaDataHora column gives DateTime.MinValue here, because the SmartDate
            // treats empty as the minimum.
            get { return _aberturaDataHora.Date; }
        }

        public String AberturaDataHoraString
        {
            // Always formats as day/month/year with slashes, whatever the SmartDate's own format
            // string is.
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public String ServicoTipo
        {
            get { return _servicoTipo; }
        }

        public String ServicoDescricao
        {
            get { return _servicoDescricao; }
        }

        public String CheckListNome
        {
            get { return _checkListNome; }
        }

        public String NumeroCIV
        {
            get { return _numeroCIV; }
        }

        public bool Aprovado
        {
            get { return _aprovado; }
        }

        public String Item
        {
            get { return _item; }
        }

        public String Descricao
        {
            get { return _descricao; }
        }

        public String DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public String Disposicao
        {
            get { return _disposicao; }
        }

        public String ServicoSituacao
        {
            get { return _servicoSituacao; }
        }

        public String InspecaoSituacao
        {
            get { return _inspecaoSituacao; }
        }

        public Guid InspecaoId
        {
            get { return _inspecaoId; }
        }

        public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora.Date; }
        }

        public String InspecaoAberturaDataHoraString
        {
            // Formats through the SmartDate's format string; an empty date yields an empty string
            // instead of a placeholder value.
            get { return _inspecaoAberturaDataHora.Text; }
        }

        /// <summary>
        /// Returns the identifier of the current object.
        /// </summary>
        /// <returns>
        /// The identifier of the current object.
        /// </returns>
        /// <value>The value of the <see cref="NumeroOrdemServico"/> property.</value>
        protected override object GetIdValue()
        {
            // The order number is not unique per row, because each item of an order comes back as
            // its own row with the same value.
            return _numeroOrdemServico;
        }

        #endregion

        #region " Factory Methods "

        /// <summary>
        /// Factory method. Loads a <see cref="CIVNaoConformeViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A CIVNaoConformeViewChild object</returns>
        internal static CIVNaoConformeViewChild Get(SafeDataReader dr)
        {
            // Does not advance the reader; the list's while (dr.Read()) loop positions it before
            // each call.
            return new CIVNaoConformeViewChild(dr);
        }

        /// <summary>
        /// Loads a <see cref="CIVNaoConformeViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private CIVNaoConformeViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="CIVNaoConformeViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            // load child objects
            FetchChildren(dr);
        }

        /// <summary>
        /// Loads the values of a <see cref="CIVNaoConformeViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // Failures from any column read are wrapped in DataReaderException with the original
            // exception passed in, so callers see one exception type.
            try
            {
                // Column names must match the view's columns exactly; null values become an empty
                // string, false or Guid.Empty through SafeDataReader.
                _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
                // Reuses the field's EmptyIsMin flag so a null date becomes an empty SmartDate
                // that still reports DateTime.MinValue.
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _servicoTipo = dr.GetString("ServicoTipo");
                _servicoDescricao = dr.GetString("ServicoDescricao");
                _checkListNome = dr.GetString("CheckListNome");
                _numeroCIV = dr.GetString("NumeroCIV");
                _aprovado = dr.GetBoolean("Aprovado");
                _item = dr.GetString("Item");
                _descricao = dr.GetString("Descricao");
                _descricaoAdicional =dr.GetString("DescricaoAdicional");
                _disposicao = dr.GetString("Disposicao");
                _servicoSituacao = dr.GetString("ServicoSituacao");
                _inspecaoSituacao = dr.GetString("InspecaoSituacao");
                _inspecaoId = dr.GetGuid("InspecaoId");
                _inspecaoAberturaDataHora = dr.GetSmartDate("InspecaoAberturaDataHora", _inspecaoAberturaDataHora.EmptyIsMin, DateTimeKind.Local);
            }
            catch (Exception ex)
            {
                // wrap it
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Empty body, so Fetch's second step adds nothing to the object.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
