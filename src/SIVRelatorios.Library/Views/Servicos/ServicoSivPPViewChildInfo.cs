/*
 * Holds one read-only row of RelatoriosSiv_SIVPP_Servicos_View for reporting.
 * ServicoSivPPViewListInfo calls the internal factory while its SafeDataReader is positioned on a
 * row. The private constructor then runs Fetch, which copies six columns into private fields, and
 * the fields are exposed only through getters.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.Servicos
{
    /// <summary>
    /// Classe que representa um servico da View
    /// para Relatorios da Crystal Edição PP
    /// </summary>
    [Serializable()]
    public class ServicoSivPPViewChildInfo : ReadOnlyBase<ServicoSivPPViewChildInfo>
    {
        #region Atributos

        /// <summary>
        /// The service number also serves as the identity returned by GetIdValue, so CSLA
        /// identifies rows that share a service number as the same object.
        /// </summary>
        private string _numeroOS = string.Empty;
        private string _tipoServico = string.Empty;
        private DateTime _aberturaDataHora = DateTime.MinValue;
        private string _status = string.Empty;
        private string _descricao = string.Empty;
        private string _canceladoMotivo = string.Empty;
        
        #endregion

        #region Propriedades

            #region Propriedade ID

        protected override object GetIdValue()
        {
            return _numeroOS;
        }

            #endregion

        public string CanceladoMotivo
        {
            get { return _canceladoMotivo; }
        }

        public string NumeroOS
        {
            get { return _numeroOS; }
        }

        public string TipoServico
        {
            // A null or empty type from the view is shown as "-", so a report cell is never blank;
            // Descricao follows the same rule.
            get { return String.IsNullOrEmpty(_tipoServico) ? "-" : _tipoServico; }
        }

        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        public string Status
        {
            get { return _status; }
        }

        public string Descricao
        {
            get { return String.IsNullOrEmpty(_descricao) ? "-" : _descricao; }
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Private, so instances come only from the factory below.
        /// </summary>
        private ServicoSivPPViewChildInfo(SafeDataReader dr)
        {
            this.Fetch(dr);
        }

        /// <summary>
        /// The reader must already be advanced with Read(); the list's ExecuteFetch calls this once
        /// per row.
        /// </summary>
        internal static ServicoSivPPViewChildInfo GetServicoSivPPViewChildInfo(SafeDataReader dr)
        {
            return new ServicoSivPPViewChildInfo(dr);
        }

        #endregion

        #region DataAccess

        /// <summary>
        /// Lê os valores dos atributos do objeto a partir do DataReader.
        /// </summary>
        /// <param name="dr"></param>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
        }

        /// <summary>
        /// Lê os valores dos atributos do objeto a partir do DataReader.
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into empty strings and DateTime.MinValue, so
            // these fields do not hold null. A column name missing from the view throws here.
            this._numeroOS = dr.GetString("ServicoNumero");
            this._aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            this._status = dr.GetString("Status");
            this._tipoServico = dr.GetString("TipoServico");
            this._descricao = dr.GetString("Descricao");
            this._canceladoMotivo = dr.GetString("CanceladoMotivo");

        }
        #endregion
    }
}
