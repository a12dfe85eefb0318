/*
 * Represents one nonconformity row of a CIPP report as a read-only object.
 * NaoConformidadeCIPPViewList calls the internal factory once per row while it walks a
 * SafeDataReader, and the private constructor copies every column into private fields in a single
 * pass. The properties only return those fields, and nothing in the class changes them after
 * construction, so an instance is a snapshot of the row at fetch time.
 */
namespace SIVRelatorios.Library.Views.NaoConformidades
{
    using System;
    using System.Data.SqlClient;
    using Csla;
    using Csla.Data;

    /// <summary>
    /// GetIdValue returns the service order number, so several nonconformity rows of the same order
    /// carry the same identity value.
    /// </summary>
    [Serializable]
    public class NaoConformidadeCIPPViewChild : BusinessBase<NaoConformidadeCIPPViewChild>
    {
        #region Not Properties

        private String _item = string.Empty;
        private String _naoConformidade = string.Empty;
        private String _descricaoAdicional = string.Empty;
        private String _disposicao = string.Empty;
        private String _numeroOrdemServico = string.Empty;
        /// <summary>
        /// No initializer, so this stays DateTime.MinValue until FetchObject assigns it.
        /// </summary>
        private DateTime _dataEmissao;
        private String _tipoServico = string.Empty;
        private String _escopo = string.Empty;
        private String _nomeInspetor = string.Empty;
        /// <summary>
        /// Filled from the TipoServico column in FetchObject, so it holds the same text as
        /// _tipoServico.
        /// </summary>
        private String _tipoCsvTipoLaudoProjetoTipoServico = string.Empty;

        #endregion

        #region Properties

        public String Item
        {
            get { return _item; }
        }

        public String NaoConformidade
        {
            get { return _naoConformidade; }
        }

        public String DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public String Disposicao
        {
            get { return _disposicao; }
        }

        public String NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public DateTime DataEmissao
        {
            get { return _dataEmissao; }
        }

        public String TipoServico
        {
            get { return _tipoServico; }
        }

        public String Escopo
        {
            get { return _escopo; }
        }

        public String NomeInspetor
        {
            get { return _nomeInspetor; }
        }

        public String TipoCsvTipoLaudoProjetoTipoServico
        {
            get { return _tipoCsvTipoLaudoProjetoTipoServico; }
        }

        #endregion

        #region PrimaryKey

        /// <summary>
        /// Determina a chave primaria para ListaBase
        /// Retorna o Id no caso do Item.
        /// </summary>
        protected override object GetIdValue() { return _numeroOrdemServico; }

        #endregion

        #region Constructor and DataAccess Methods

        /// <summary>
        /// The reader must already be positioned on a row, since the constructor reads its columns
        /// straight away.
        /// </summary>
        internal static NaoConformidadeCIPPViewChild GetNaoConformidadeCIPPViewChild(SafeDataReader dr)
        { return new NaoConformidadeCIPPViewChild(dr); }

        private NaoConformidadeCIPPViewChild(SafeDataReader dr) { this.Fetch(dr); }

        private void Fetch(SafeDataReader dr) { FetchObject(dr); }

        private void FetchObject(SafeDataReader dr)
        {
            _item = dr.GetString("Item");
            _naoConformidade = dr.GetString("NaoConformidade");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            _disposicao = dr.GetString("Disposicao");
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _dataEmissao = dr.GetDateTime("DataEmissao");
            _tipoServico = dr.GetString("TipoServico");
            _escopo = dr.GetString("Escopo");
            _nomeInspetor = dr.GetString("NomeInspetor");
            // Reads TipoServico again rather than a column of its own name, so both properties
            // return the same value for a row.
            _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoServico");
        }

        #endregion
    }
}
