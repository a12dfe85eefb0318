/*
 * Holds search criteria for photo parameters and turns them into a WHERE fragment.
 * Principal_EmpresaId is the single criterion. GetFilter emits a clause only when that Guid is
 * set, so an unset search yields an empty string, which the list fetch in this library reads as no
 * WHERE clause.
 */
using System;
using System.Text;
using Csla;
using OtimizaCsla;

namespace SIVPP.Library.ParametrosFotos
{
    [Serializable()]
    public class ParametrosFotosPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades

        private Guid _principal_EmpresaId = Guid.Empty;
        public Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
            set
            {
                // Only a different value is stored and reported through PropertyHasChanged, so
                // assigning the same Guid leaves the object unchanged.
                if (!_principal_EmpresaId.Equals(value))
                {
                    _principal_EmpresaId = value;
                    PropertyHasChanged("Principal_EmpresaId");
                }
            }
        }

        #endregion

        #region Critérios

        private ParametrosFotosPesquisa()
        { /* require use of factory methods */ }

        public static ParametrosFotosPesquisa New()
        {
            return new ParametrosFotosPesquisa();
        }

        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();
            // Each clause ends with " AND " so that more could be chained; the last five
            // characters are then cut off.
            if (_principal_EmpresaId != Guid.Empty) { sb.Append(string.Format("Principal_EmpresaId = '{0}' AND ", _principal_EmpresaId)); }

            string returnValue = sb.ToString();
            // Example: a set Id gives Principal_EmpresaId = '<id>' with the trailing AND removed.
            // Guid.Empty gives an empty string and skips the Remove.
            if (returnValue != string.Empty)
                returnValue = returnValue.Remove(returnValue.Length - 5, 5);
            return returnValue;
        }

        #endregion
    }
}
