/*
 * Defines three serializable row types that the Top10 report uses as data sources, for Bairro,
 * Municipio and contact names. Each type copies a name and a count from either a SivWin or a SivPP
 * view row, so results from both sources share one shape. The count stays settable so
 * RelatorioTop10 can add a SivPP count onto a row first built from SivWin.
 */
using System;

using SIVRelatorios.Library.Views.Top10;


namespace SIVRelatorios.Library.Top10
{
    /// <summary>
    /// Classe com a lista traduzida do top 10 de Bairros para ser passado como fonte de dados para o relatório Top10
    /// </summary>
    [Serializable()]
    public class ItensTop10Bairros
    {
        #region Campos

        private string _bairro = string.Empty;
        /// <summary>
        /// Settable, unlike the name, so counts from a second source can be summed in place.
        /// </summary>
        private int _qtde;

        #endregion

        #region Propriedades

        public string Bairro
        {
            get { return _bairro; }
        }

        public int Qtde
        {
            get { return _qtde; }
            set { _qtde = value; }
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Private parameterless constructor; instances come only from the view-row constructors
        /// below.
        /// </summary>
        private ItensTop10Bairros()
        { }

        /// <summary>
        /// Copies the values at construction, so later changes to the view row do not reach this
        /// object.
        /// </summary>
        public ItensTop10Bairros(Top10BairrosSivWinChild item)
        {
            _bairro = item.Bairro;
            _qtde = item.Qtde;
        }

        public ItensTop10Bairros(Top10BairrosSivPPChild item)
        {
            _bairro = item.Bairro;
            _qtde = item.Qtde;
        }

        #endregion
    }

    /// <summary>
    /// Classe para armazenar os itens do top 10 de cidades
    /// </summary>
    [Serializable()]
    public class ItensTop10Cidades
    {
        #region Campos

        private string _municipio = string.Empty;
        private int _qtde;

        #endregion

        #region Propriedades

        public string Municipio
        {
            get { return _municipio; }
        }

        public int Qtde
        {
            get { return _qtde; }
            set { _qtde = value; }
        }

        #endregion

        #region Construtores

        private ItensTop10Cidades()
        { }

        public ItensTop10Cidades(Top10CidadesSivWinChild item)
        {
            _municipio = item.Municipio;
            _qtde = item.Qtde;
        }

        public ItensTop10Cidades(Top10CidadesSivPPChild item)
        {
            _municipio = item.Municipio;
            _qtde = item.Qtde;
        }

        #endregion
    }

    /// <summary>
    /// Classe para armazenar os itens do top 10 de contatos
    /// </summary>
    [Serializable()]
    public class ItensTop10Contatos
    {
        #region Campos

        /// <summary>
        /// Declared without an access modifier, which makes it private like the other fields.
        /// </summary>
        string _nome_RazaoSocial = string.Empty;
        private int _qtde;

        #endregion

        #region Propriedades

        public int Qtde
        {
            get { return _qtde; }
            set { _qtde = value; }
        }

        public string Nome_RazaoSocial
        {
            get { return _nome_RazaoSocial; }
        }

        #endregion

        #region Construtores

        private ItensTop10Contatos()
        { }

        public ItensTop10Contatos(Top10ContatosSivWinChild item)
        {
            _nome_RazaoSocial = item.Nome_RazaoSocial;
            _qtde = item.Qtde;
        }

        public ItensTop10Contatos(Top10ContatosSivPPChild item)
        {
            _nome_RazaoSocial = item.Nome_RazaoSocial;
            _qtde = item.Qtde;
        }

        #endregion
    }
}
