/*
 * Holds the row and totalling types for a non-conformity report. ItensItensNaoConformidades
 * flattens one row from any of three view types into string fields. AtualizarDadosCertificado then
 * folds further rows into its two description fields. TotalizadorPorNaoConformidadeChild counts
 * occurrences of one non-conformity and turns the count into a share of a total given by the
 * caller. TotalizadorPorNaoConformidadeList holds these entries and finds one by its
 * NaoConformidade text.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.ItensNaoConformidade
{
	/// <summary>
	/// Values are copied at construction; apart from the merge in AtualizarDadosCertificado, only
	/// Sequencial can change later.
	/// </summary>
	[Serializable]
	public class ItensItensNaoConformidades
	{
		#region Variaveis

        #region Sequencial

        private int _sequencial;

		public int Sequencial
		{
			get { return _sequencial; }
			set { _sequencial = value; }
		}

		#endregion
        #region Descrição
		
		private string _descricao = string.Empty;
		
		public string Descricao
		{
			get
            {
                // This getter, like those of the element, group, code and extra description, shows
                // a null or empty value as "-"; the other getters return the stored text as it is.
                if(!string.IsNullOrEmpty(_descricao))
				    return this._descricao;
                return "-";
            }
		}
        #endregion
        #region ElementoDescricao

        private string _elementoDescricao = string.Empty;

		public string ElementoDescricao
		{
            get
            {
                if (!string.IsNullOrEmpty(_elementoDescricao))
                    return _elementoDescricao;
                return "-";
            }
		}
        #endregion
        #region GrupoDescricao
		
		private string _grupoDescricao = string.Empty;
		
		public string GrupoDescricao
		{
            get
            {
                if (!string.IsNullOrEmpty(_grupoDescricao))
                    return this._grupoDescricao;
                return "-";
            }
		}
        #endregion
        #region ServicoNumero

        private string _servicoNumero = string.Empty;

		public string ServicoNumero
		{
			get { return this._servicoNumero; }
		}
        #endregion
        #region TipoServico

        private string _tipoServico = string.Empty;

        public string TipoServico
		{
			get { return this._tipoServico; }
		}
		#endregion
        #region ServicoAberturaDataHora
		
		private string _servicoAberturaDataHora = string.Empty;

		public string ServicoAberturaDataHora
		{
			get { return this._servicoAberturaDataHora; }
		}
        #endregion
        #region InspecaoStatus
		
		private string _inspecaoStatus = string.Empty;

		public string InspecaoStatus
		{
			get { return this._inspecaoStatus; }
		}
        #endregion
        #region NaoConformidadeCodigo

        private string _naoConformidadeCodigo = string.Empty;

		public string NaoConformidadeCodigo
		{
            get {
                if (!string.IsNullOrEmpty(_naoConformidadeCodigo))
                    return this._naoConformidadeCodigo;
                return "-";
            }
		}
        #endregion
        #region DescricaoAdicional

        private string _descricaoAdicional = string.Empty;

		public string DescricaoAdicional
		{
            get {
                if (!string.IsNullOrEmpty(_descricaoAdicional))
                    return this._descricaoAdicional;                
                return "-";
            }
		}
        #endregion
        #region InspecaoAberturaDataHora

        private string _inspecaoAberturaDataHora = string.Empty;

		public string InspecaoAberturaDataHora
		{
			get { return this._inspecaoAberturaDataHora; }
		}
        #endregion
        #region SituacaoVeiculo
		
		private string _situacaoVeiculo = string.Empty;
		
		public string SituacaoVeiculo
		{
			get { return this._situacaoVeiculo; }
		}
        #endregion
        #region ServicoStatus
		
		private string _servicoStatus = string.Empty;
		
		public string ServicoStatus
		{
			get { return this._servicoStatus; }
		}
        #endregion
        #region InspecaoId
		
		private string _inspecaoId = string.Empty;
		
		public string InspecaoId
		{
			get { return this._inspecaoId; }
		}
        #endregion
        #region TipoLaudoNome

        private string _tipoLaudoNome = string.Empty;

		public string TipoLaudoNome
		{
			get { return _tipoLaudoNome; }
		}
        #endregion
        #region TipoCsvNome

        private string _tipoCsvNome = string.Empty;

		public string TipoCsvNome
		{
			get { return this._tipoCsvNome; }
		}
        #endregion
        #region ProjetoSisLitIdentificacao

        private string _projetoSisLitIdentificacao = string.Empty;

		public string ProjetoSisLitIdentificacao
		{
			get { return this._projetoSisLitIdentificacao; }
		}
        #endregion
        #region CsvNumero

        private string _csvNumero = string.Empty;

        public string NumeroOrdemServicoString
        {
            // Zero-pads the service number to six characters, e.g. "123" becomes "000123"; longer
            // numbers are unchanged and an empty one becomes "000000".
            get { return _servicoNumero.ToString().PadLeft(6, '0'); }
        }

        public string CsvNumero
        {
            get { return _csvNumero; }
        }
        #endregion

		#endregion
		
		/// <summary>
		/// Método responsável por instânciar as informações de não conformidade do objeto(classe) ItensItensNaoConformidades da assembly SIVRelatorios.Library
		/// </summary>
		/// <param name="item">
		/// Objeto(classe) que recebe as informações necessárias paraa povoar a classe ItensItensNaoConformidades da assembly SIVRelatorios.Library.
		/// </param>
		public ItensItensNaoConformidades(SIVRelatorios.Library.Views.ItensNaoConformidades.ItensNaoConformidadesSivWinViewChild item)
		{	
			#region Variaveis
			
			// Builds the row from the SivWin view, taking every field from the source and turning
			// numbers, ids and statuses into strings.
			_servicoAberturaDataHora = item.ServicoAberturaDataHoraString;

			_descricao = item.Descricao;

			_descricaoAdicional = item.DescricaoAdicional;
			
			_elementoDescricao = item.ElementoDescricao;
			
			_grupoDescricao = item.GrupoDescricao;
			
			_inspecaoAberturaDataHora = item.InspecaoAberturaDataHoraString;
			
			_inspecaoId = item.InspecaoId.ToString();
			
			_naoConformidadeCodigo = item.NaoConformidadeCodigo;
			
			_servicoNumero = item.ServicoNumero.ToString();
			
			_situacaoVeiculo = item.SituacaoVeiculo.ToString();
			
			_tipoServico = item.TipoServico;
			
			_inspecaoStatus = item.InspecaoStatus.ToString();
			
			_servicoStatus = item.ServicoStatus.ToString();

            _tipoCsvNome = item.TipoCsvNome;

            _tipoLaudoNome = item.TipoLaudoNome;

            _projetoSisLitIdentificacao = item.ProjetoSisLitIdentificacao;

            _csvNumero = item.CsvNumero;
			
			#endregion
		}

        /// <summary>
        /// Método responsável por efetuar a validação de dados necessários para povoar novamente a classe ItensItensNaoConformidades
        /// </summary>
        /// <param name="item">
        /// Objeto(classe) que recebe as informações necessárias paraa povoar a classe ItensItensNaoConformidades da assembly SIVRelatorios.Library.
        /// </param>
        public void AtualizarDadosCertificado(SIVRelatorios.Library.Views.ItensNaoConformidades.ItensNaoConformidadesSivWinViewChild item)
        {
            // A new Descricao is appended after "; " unless the accumulated text already contains
            // it anywhere, so "Pneu; Freio" plus "Freio" stays as is. DescricaoAdicional is
            // compared with the whole accumulated text instead, so "A" plus "B" gives "A; B".
            if (!string.IsNullOrEmpty(item.Descricao) && !_descricao.Contains(item.Descricao))
                _descricao = String.Format("{0}; {1}", _descricao, item.Descricao);

            if (!string.IsNullOrEmpty(item.DescricaoAdicional) && !_descricaoAdicional.Equals(item.DescricaoAdicional))
                _descricaoAdicional = String.Format("{0}; {1}", _descricaoAdicional, item.DescricaoAdicional);
        }


		/// <summary>
        /// Método responsável por instânciar as informações de não conformidade do objeto(classe) ItensItensNaoConformidades da assembly SIVRelatorios.Library
		/// </summary>
		/// <param name="item">
        /// Objeto(classe) que recebe as informações necessárias paraa povoar a classe ItensItensNaoConformidades da assembly SIVRelatorios.Library.
		/// </param>
		public ItensItensNaoConformidades(SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIPP.CIPPNaoConformeViewChild item)
		{	
			#region Variaveis
			
			// The CIPP view carries no element, group or CSV number, so these are set to "-",
			// while TipoCsvNome, TipoLaudoNome and ProjetoSisLitIdentificacao keep their empty
			// default.
			_servicoAberturaDataHora = item.AberturaDataHoraString;

            _descricao = item.Descricao;

            _descricaoAdicional = item.DescricaoAdicional;

            _elementoDescricao = "-";
			
			_grupoDescricao = "-";
			
			_inspecaoAberturaDataHora = item.InspecaoAberturaDataHoraString;
			
			_inspecaoId = item.InspecaoId.ToString();
			
			_naoConformidadeCodigo = item.Item;
			
			// The service number arrives here already as text, so NumeroOrdemServicoString pads it
			// exactly as given.
			_servicoNumero = item.NumeroOrdemServico;
			
			_situacaoVeiculo = item.Aprovado.ToString();
			
			_tipoServico = item.ServicoTipo;
			
			_inspecaoStatus = item.InspecaoSituacao;
			
			_servicoStatus = item.ServicoSituacao;
            
            _csvNumero = "-";

			#endregion
		}

        /// <summary>
        /// Método responsável por instânciar as informações de não conformidade do objeto(classe) ItensItensNaoConformidades da assembly SIVRelatorios.Library
        /// </summary>
        /// <param name="item">
        /// Objeto(classe) que recebe as informações necessárias paraa povoar a classe ItensItensNaoConformidades da assembly SIVRelatorios.Library.
        /// </param>
        public ItensItensNaoConformidades(SIVRelatorios.Library.Views.CertificadoInspecaoNaoConforme.CIV.CIVNaoConformeViewChild item)
        {	
            #region Variaveis
            
            // Same mapping as the CIPP constructor, reading the same members from the CIV view.
            _servicoAberturaDataHora = item.AberturaDataHoraString;

            _descricao = item.Descricao;

            _descricaoAdicional = item.DescricaoAdicional;

            _elementoDescricao = "-";
			
			_grupoDescricao = "-";
			
			_inspecaoAberturaDataHora = item.InspecaoAberturaDataHoraString;
			
			_inspecaoId = item.InspecaoId.ToString();
			
			_naoConformidadeCodigo = item.Item;
			
			_servicoNumero = item.NumeroOrdemServico;
			
			_situacaoVeiculo = item.Aprovado.ToString();
			
			_tipoServico = item.ServicoTipo;
			
			_inspecaoStatus = item.InspecaoSituacao;
			
			_servicoStatus = item.ServicoSituacao;

            _csvNumero = "-";

            #endregion
        }
	}

    /// <summary>
    /// One entry per non-conformity in a totalling list, created only through
    /// NewTotalizadorNaoConformidade.
    /// </summary>
    [Serializable]
    public class TotalizadorPorNaoConformidadeChild
    {
        #region [ Variaves ]

        #region NaoConformidade
        
        private string _naoConformidade = string.Empty;

        public string NaoConformidade 
        {
            get { return _naoConformidade; }
        }

        #endregion
        #region Quantidade
        
        /// <summary>
        /// Starts at 1 rather than 0, so a freshly created entry already reports one occurrence.
        /// </summary>
        private int _quantidade = 1;

        public int Quantidade
        {
            get { return this._quantidade; }
            set { this._quantidade = value; }
        }
        #endregion
        #region Percentual

        /// <summary>
        /// Share of the total as a fraction set by SetPercentual; PercentualString formats it with
        /// "P" in the current culture.
        /// </summary>
        private decimal _percentual = 0;

        public decimal Percentual
        {
            get { return _percentual; }
        }

        public string PercentualString
        {
            get { return this._percentual.ToString("P"); }
        }
        #endregion

        #region CodigoNaoConformidade
        
        private string _codigoNaoConformidade = string.Empty;

        public string CodigoNaoConformidade
        {
            get { return _codigoNaoConformidade; }
            set { _codigoNaoConformidade = value; }
        }
        #endregion
        #region DecricaoGrupo
        
        private string _decricaoGrupo = string.Empty;

        public string DecricaoGrupo
        {
            get { return _decricaoGrupo; }
            set { _decricaoGrupo = value; }
        }

        #endregion
        #region DescricaoElemento

        private string _descricaoElemento = string.Empty;

        public string DescricaoElemento
        {
            get { return _descricaoElemento; }
            set { _descricaoElemento = value; }
        }

        #endregion
        #endregion

        #region [ Métodos/Funções ]

        private TotalizadorPorNaoConformidadeChild(string naoConformidade)
        {
            this._naoConformidade = naoConformidade;
            this._quantidade = this._quantidade;
        }

        public static TotalizadorPorNaoConformidadeChild NewTotalizadorNaoConformidade(
            string naoConformidade)
        {
            return new TotalizadorPorNaoConformidadeChild(naoConformidade);
        }

        /// <summary>
        /// Example: a quantity of 3 with a total of 12 gives 0.25, about 25%. A zero total leaves
        /// the previous value, which is 0 until a non-zero total is given.
        /// </summary>
        public void SetPercentual(int quantidadeTotal)
        {
            if (quantidadeTotal != 0)
                _percentual = (decimal)((decimal)_quantidade / (decimal)quantidadeTotal);
        }

        #endregion
    }

    
    /// <summary>
    /// Contains and GetBy search this list's own entries; the Itens property returns a separate
    /// list field that these methods never read.
    /// </summary>
    [Serializable]
    public class TotalizadorPorNaoConformidadeList :
        List<TotalizadorPorNaoConformidadeChild>
    {
        #region [ Métodos/Funções ]

        private TotalizadorPorNaoConformidadeList()
		{ 
		}

        public List<TotalizadorPorNaoConformidadeChild> Itens { get { return _itens; } }

        private List<TotalizadorPorNaoConformidadeChild> _itens = new List<TotalizadorPorNaoConformidadeChild>();

        /// <summary>
        /// Internal, so only code in this assembly creates these lists.
        /// </summary>
        internal static TotalizadorPorNaoConformidadeList NewTotalizadorPorNaoConformidadeList()
        {
            return new TotalizadorPorNaoConformidadeList();
        }

        /// <summary>
        /// Método responsável por verificar se na lista atual possui a mesma
        /// não conformidade passado por parãmetro
        /// </summary>
        /// <param name="naoConformidade">uma string</param>
        /// <returns>true/false</returns>
        public bool Contains(string naoConformidade)
        {
            // Linear, case-sensitive ordinal match on NaoConformidade that stops at the first hit.
            foreach (TotalizadorPorNaoConformidadeChild item in this)
                if (item.NaoConformidade.Equals(naoConformidade))
                    return true;
            return false;
        }

        /// <summary>
        /// Método responsável por obter uma não conformidade de uma lista atual com base na 
        /// descrição do parâmetro
        /// </summary>
        /// <param name="naoConformidade">uma string</param>
        /// <returns>o item encontrado ou null</returns>
        public TotalizadorPorNaoConformidadeChild GetBy(string naoConformidade)
        {
            // Returns the first exact match or null; any later duplicate is never returned.
            foreach (TotalizadorPorNaoConformidadeChild item in this)
                if (item.NaoConformidade.Equals(naoConformidade))
                    return item;
            return null;
        }
        #endregion
    }
}
