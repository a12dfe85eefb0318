/*
 * Holds one read-only row of the SivWin indicação report view, built from a SafeDataReader: the
 * internal factory calls the private constructor, which runs Fetch and then FetchObject to copy
 * the columns into fields. FetchObject chooses between paired columns, taking a Serpro or later
 * alternative whenever the first is empty. It reads Status twice, once as an int and once as the
 * StatusServico enum. After loading, only the NomeRazaoSocial getter changes state, by writing "-"
 * into an empty name.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;
using Otimiza.Csla;
using SIVRelatorios.Library;

namespace SIVRelatorios.Library.Views.InspecoesIndicacao
{    
    [Serializable()] 
    public class InspecoesIndicacaoSivWinViewChildInfo : ReadOnlyBase<InspecoesIndicacaoSivWinViewChildInfo>
    {
        #region Variáveis

        #endregion

        #region Atributos

        private decimal _valorServico = default(decimal);
        private decimal _valorBrutoServico = default (decimal);
        private DateTime _aberturaDataHora = default(DateTime);
        private int _servicoNumero = default(int);
        /// <summary>
        /// Kept alongside _statusServicoEnum: Cancelado compares this int, while StatusString
        /// formats the enum.
        /// </summary>
        private int _status = default (int);
        private int _portariaId = default(int);
        private StatusServico _statusServicoEnum = default(StatusServico);
        
        #endregion

        #region Propriedades
        public string CpfCnpj
        { get { return _cpfCnpj; } }
        public string TipoServico
        { get { return _tipoServico; } }
        public string ProjetoSisLitIdentificacao
        { get { return _projetoSisLitIdentificacao; } }
        public int PortariaId
        { get { return _portariaId; } }
        public int Status
        { get { return _status; } }
        /// <summary>
        /// Enum ToString gives the member name, or the number as text when the byte matches no
        /// defined member.
        /// </summary>
        public string StatusString
        { get { return _statusServicoEnum.ToString(); } }
        public bool Cancelado
        {
            get
            {
                // Only the Cancelada status code counts as cancelled.
                if (_status == (int)StatusServico.Cancelada)
                {
                    return true;
                }
                return false;
            }
        }

        public int ServicoNumero
        { get { return _servicoNumero; } }

        /// <summary>
        /// Writes "-" into the field on the first read of an empty name, so later reads return it
        /// directly.
        /// </summary>
        public string NomeRazaoSocial
        { get { if (_nomeRazaoSocial.Equals(string.Empty)) { _nomeRazaoSocial = "-"; } return _nomeRazaoSocial; } }

        public string Chassi
        { get { return _chassi; } }

        public string Placa
        { get { return _placa; } }

        public string MarcaModelo
        { get { return _marcaModelo; } }

        public string TipoCsvNome
        { get { return _tipoCsvNome; } }

        public string TipoLaudoNome
        { get { return _tipoLaudoNome; } }

        public decimal ValorServico
        { get { return _valorServico; } }

        public decimal ValorBrutoServico
        { get { return _valorBrutoServico; } }

        public DateTime AberturaDataHora
        { get { return _aberturaDataHora; } }
        /// <summary>
        /// Holds the first non-empty of PortariaNome, SubGrupoNome and NomeProjeto, whereas
        /// SubGrupoNome and NomeProjeto below keep their own columns unchanged.
        /// </summary>
        public string PortariaSubGrupoNomeDescricao
        { get { return _portariaSubGrupoNomeDescricao; } }

        public string SubGrupoNome
        { get { return _subgrupoNome; } }

        public string NomeProjeto
        { get { return _nomeProjeto; } }

        public Guid IndicacaoId
        { get { return _indicacaoId; } }

        #endregion

        /// <summary>
        /// The service number is the identity this object reports to the CSLA base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _servicoNumero;
        }

        #region Factory Methods
        /// <summary>
        /// Builds a row from the reader's current position; the reader must already have been
        /// advanced with Read.
        /// </summary>
        internal static InspecoesIndicacaoSivWinViewChildInfo GetInspecoesIndicacaoViewChildInfo(SafeDataReader dr)
        {
            return new InspecoesIndicacaoSivWinViewChildInfo(dr);
        }

        #endregion

        #region Construtor
        /// <summary>
        /// Field initialisers run before the constructor body, so these start empty (Guid.Empty for
        /// the id) and FetchObject then overwrites them.
        /// </summary>
        private string _chassi = string.Empty;
        private string _placa = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _tipoServico = string.Empty;
        private string _cpfCnpj = string.Empty;
        private string _portariaSubGrupoNomeDescricao = string.Empty;
        private string _subgrupoNome = string.Empty;
        private string _nomeProjeto = string.Empty;
        private Guid _indicacaoId = Guid.Empty;
        
        private InspecoesIndicacaoSivWinViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Acesso a Dados
        private void Fetch(SafeDataReader dr)
        {            
            FetchObject(dr);
        }
        #endregion

        #region Herança - Sobrescritos

        #endregion

        #region Métodos auxiliares

        #endregion

        #region DataAccess

        /// <summary>
        /// Loads all InspecoesIndicacaoWinViewChildInfo fields.
        /// </summary>
        /// <param name="dr">The SafeDataReader.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader maps database nulls to empty strings, zero or Guid.Empty, so every
            // fallback below tests for empty text rather than null.
            _servicoNumero = dr.GetInt32("ServicoNumero");
            _placa = dr.GetString("Placa");
            // Each Serpro column is read only when the primary one is empty; Placa, MarcaModelo
            // and TipoCsvNome all follow this pattern.
            if (string.IsNullOrEmpty(_placa)) { _placa = dr.GetString("PlacaSerpro"); }
            _chassi = dr.GetString("Chassi");
            _marcaModelo = dr.GetString("MarcaModelo");
            if (string.IsNullOrEmpty(_marcaModelo)) { _marcaModelo = dr.GetString("MarcaModeloSerpro"); }
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            if (string.IsNullOrEmpty(_tipoCsvNome)) { _tipoCsvNome = dr.GetString("TipoCsvSerproNome"); }
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoServico = dr.GetDecimal("ValorServicoBruto");
            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            // Status is read as a byte twice: the cast feeds StatusString, and the int copy feeds
            // Status and Cancelado.
            _statusServicoEnum = (StatusServico)dr.GetByte("Status");
            _status = dr.GetByte("Status");
            _portariaId = dr.GetInt32("PortariaId");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _tipoServico = dr.GetString("TipoServico");
            _cpfCnpj = dr.GetString("CPF_CNPJ");
            // Falls back to SubGrupoNome and then to NomeProjeto, keeping the first non-empty
            // value.
            _portariaSubGrupoNomeDescricao = dr.GetString("PortariaNome");
            if (string.IsNullOrEmpty(_portariaSubGrupoNomeDescricao)) { _portariaSubGrupoNomeDescricao = dr.GetString("SubGrupoNome"); }
            if (string.IsNullOrEmpty(_portariaSubGrupoNomeDescricao)) { _portariaSubGrupoNomeDescricao = dr.GetString("NomeProjeto"); }

            _subgrupoNome = dr.GetString("SubGrupoNome");
            _nomeProjeto = dr.GetString("NomeProjeto");
            _indicacaoId = dr.GetGuid("IndicacaoId");
        }

        #endregion

    }
}
