/*
 * Materialises one row of the non-conformity view into a fixed set of read-only text and date
 * properties. The list class reads each row through GetNaoConformidadeSivWinViewChild, which
 * passes the reader through the private constructor and Fetch to FetchObject. Only FetchObject
 * assigns the fields, so values do not change after loading. Two derived values, Escopo and
 * TipoCsvTipoLaudoProjetoTipoServico, take the first non-empty of three name columns.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.NaoConformidades
{
    [Serializable]
	public class NaoConformidadeSivWinViewChild : BusinessBase<NaoConformidadeSivWinViewChild>
    {
        #region Atributos
        private string _item = string.Empty;
        private string _naoConformidade = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private string _disposicao = string.Empty;
        private string _numeroOrdemServico = string.Empty;
        private DateTime _dataEmissao;
        private string _tipoServico = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _escopo = string.Empty;
        private string _nomeInspetor = string.Empty;
        /// <summary>
        /// Filled by the same fallback as _escopo, so after loading the two fields always hold the
        /// same text.
        /// </summary>
        private string _tipoCsvTipoLaudoProjetoTipoServico = string.Empty;

        #endregion

        #region Propriedades
        public string Item
        {
            get { return _item; }
        }

        public string NaoConformidade
        {
            get { return _naoConformidade; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public string Disposicao
        {
            get { return _disposicao; }
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public DateTime DataEmissao
        {
            get { return _dataEmissao; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string Escopo
        {
            get { return _escopo; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string TipoCsvTipoLaudoProjetoTipoServico
        {
            get { return _tipoCsvTipoLaudoProjetoTipoServico; }
        }

        public string NomeInspetor
        {
            get { return _nomeInspetor; }
        }
       
        #endregion

        #region Métodos
        /// <summary>
        /// The order-service number is the identity, so several non-conformities from the same
        /// order share one identity value in the Csla base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }
        #endregion

        #region FetchObject        
        /// <summary>
        /// Internal, so only code in this assembly can create items. Each item is built from the
        /// reader's current row.
        /// </summary>
        internal static NaoConformidadeSivWinViewChild GetNaoConformidadeSivWinViewChild(SafeDataReader dr)
        {
            return new NaoConformidadeSivWinViewChild(dr);
        }

        private NaoConformidadeSivWinViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Csla's SafeDataReader returns an empty string from GetString for a database null. This
        /// lets the IsNullOrEmpty fallbacks below treat a null value the same as an empty one.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _item = dr.GetString("Item");
            _naoConformidade = dr.GetString("NaoConformidade");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            _disposicao = dr.GetString("Disposicao");
            // The integer column is stored as text, so NumeroOrdemServico and GetIdValue both
            // return a string.
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico").ToString("");
            _dataEmissao = dr.GetDateTime("DataEmissao");
            _tipoServico = dr.GetString("TipoServico");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            // The fallback order is TipoCsvNome first, then TipoLaudoNome, then
            // ProjetoSisLitIdentificacao. For example, a row with a null TipoCsvNome and a
            // non-empty TipoLaudoNome takes the TipoLaudoNome text. If all three are empty, Escopo
            // stays empty.
            _escopo = dr.GetString("TipoCsvNome");
            
            if (string.IsNullOrEmpty(_escopo))
            {
                _escopo = dr.GetString("TipoLaudoNome");
            }

            if (string.IsNullOrEmpty(_escopo))
            {
                _escopo = dr.GetString("ProjetoSisLitIdentificacao");
            }

            _nomeInspetor = dr.GetString("NomeInspetor");

            // Uses the same three-step fallback as Escopo.
            _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoCsvNome");

            if (string.IsNullOrEmpty(_tipoCsvTipoLaudoProjetoTipoServico))
            {
                _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("TipoLaudoNome");
            }

            if (string.IsNullOrEmpty(_tipoCsvTipoLaudoProjetoTipoServico))
            {
                _tipoCsvTipoLaudoProjetoTipoServico = dr.GetString("ProjetoSisLitIdentificacao");
            }

        }
        #endregion
    }
}
