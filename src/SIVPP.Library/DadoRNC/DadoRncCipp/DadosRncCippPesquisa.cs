/*
 * Holds search parameters for DadoRncCipp lookups and turns them into SQL condition text through
 * GetFilter. New creates an empty instance, and SIVPP_OrdensServicoItensId is the only parameter.
 */
using System;
using System.Text;
using Csla;
using OtimizaCsla;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class DadosRncCippPesquisa : Csla.Core.BusinessBase, ISearchBase
    {
        #region Propriedades

        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;
        public Guid SIVPP_OrdensServicoItensId
        {
            get { return _sIVPP_OrdensServicoItensId; }
            set
            {
                // Only a different value updates the field and calls PropertyHasChanged. Assigning
                // the same Guid raises no change.
                if (!_sIVPP_OrdensServicoItensId.Equals(value))
                {
                    _sIVPP_OrdensServicoItensId = value;
                    PropertyHasChanged("SIVPP_OrdensServicoItensId");
                }
            }
        }

        #endregion

        #region Critérios

        private DadosRncCippPesquisa()
        { /* require use of factory methods */ }

        public static DadosRncCippPesquisa New()
        {
            return new DadosRncCippPesquisa();
        }

        /// <summary>
        /// Each parameter that is set appends "condition AND ", and the final five characters ("
        /// AND ") are then cut off. Example: a non-empty Guid gives "SIVPP_OrdensServicoItensId =
        /// '&lt;guid in hyphenated form&gt;'", while Guid.Empty gives "", meaning no condition.
        /// </summary>
        public string GetFilter()
        {
            StringBuilder sb = new StringBuilder();
            if (_sIVPP_OrdensServicoItensId != Guid.Empty) { sb.Append(string.Format("SIVPP_OrdensServicoItensId = '{0}' AND ", _sIVPP_OrdensServicoItensId)); }

            string returnValue = sb.ToString();
            if (returnValue != string.Empty)
                returnValue = returnValue.Remove(returnValue.Length - 5, 5);
            return returnValue;
        }

        #endregion
    }
}
