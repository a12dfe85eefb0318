/*
 * One read-only row of a view that yields only the procedure text of an inspection. That text is
 * also the object's identity, so under CSLA's comparison two rows with the same text count as
 * equal.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    /// <summary>
    /// Registro da View: RelatoriosSiv_SIVPP_InspecoesPorPortaria_View.
    /// </summary>
    [Serializable]
    public class InspecaoPorPortariaSivPPViewChildInfo : ReadOnlyBase<InspecaoPorPortariaSivPPViewChildInfo>
    {
        #region Fields

        private string _procedimento = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Procedimentos (portarias) da inspeção SIVPP.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string Procedimento
        {
            get { return _procedimento; }
        }

        /// <summary>
        /// The id is a string here, not a Guid; SafeDataReader makes a null column an empty string,
        /// so the id is never null.
        /// </summary>
        protected override object GetIdValue()
        {
            return _procedimento;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads the current reader row; the caller loops with Read.
        /// </summary>
        internal static InspecaoPorPortariaSivPPViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecaoPorPortariaSivPPViewChildInfo(dr);
        }

        private InspecaoPorPortariaSivPPViewChildInfo(SafeDataReader dr)
        {
            try
            {
                // The column is named Procedimentos, while the property is singular;
                // SafeDataReader turns null into an empty string, and any read error is rethrown
                // as DataReaderException.
                _procedimento = dr.GetString("Procedimentos");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
