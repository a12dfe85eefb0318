/*
 * Holds one row of the SIVPP telemarketing and direct-mail view as an immutable CSLA read-only
 * object. The static Get passes a SafeDataReader that is already on a row to the private
 * constructor. The constructor runs Fetch and then FetchObject, which copy each named column into
 * a private field; after that the values are exposed only through getters. Null columns arrive as
 * the reader's defaults: empty strings, Guid.Empty, false, or empty dates. PlacaOuChassi and
 * VencimentoString build display text from the stored fields, and the order-of-service number
 * string is returned as the CSLA identity.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.TeleMarketingMalaDireta
{
	/// <summary>
	/// TeleMarketingMalaDiretaSIVPPViewChild (read only object).<br/>
	/// This is a generated <see cref="TeleMarketingMalaDiretaSIVPPViewChild"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="TeleMarketingMalaDiretaSIVPPViewList"/> collection.
	/// </remarks>
	public class TeleMarketingMalaDiretaSIVPPViewChild : ReadOnlyBase<TeleMarketingMalaDiretaSIVPPViewChild>
	{
		#region Business Properties


        /// <summary>
        /// The Guid fields start as Guid.Empty and stay that way when the column is null, because
        /// SafeDataReader.GetGuid returns Guid.Empty for DBNull.
        /// </summary>
        private Guid _servicoId = Guid.Empty;
        public Guid ServicoId { get { return _servicoId; } }

        private string _numeroOrdemServico = string.Empty;
        /// <summary>
        /// Marks the property for data-binding designers as neither primary key nor identity
        /// column; the CSLA identity is set separately by GetIdValue, which returns this same
        /// field.
        /// </summary>
        [System.ComponentModel.DataObjectField(false, false)]
public string NumeroOrdemServico { get { return _numeroOrdemServico; } }

        private string _descricaoServico = string.Empty;
        public string DescricaoServico { get { return _descricaoServico; } }

        private string _tipoServico = string.Empty;
        public string TipoServico { get { return _tipoServico; } }

        private bool _aprovado;
        public Boolean Aprovado { get { return _aprovado; } }

        private string _situacaoOrdemServico = string.Empty;
        public string SituacaoOrdemServico { get { return _situacaoOrdemServico; } }

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial { get { return _nomeRazaoSocial; } }

        private Guid _contratanteId = Guid.Empty;
        public Guid ContratanteId { get { return _contratanteId; } }

        private Guid _proprietarioId = Guid.Empty;
        public Guid ProprietarioId { get { return _proprietarioId; } }

        private Guid _condutorId = Guid.Empty;
        public Guid CondutorId { get { return _condutorId; } }

        private Guid _contatoId = Guid.Empty;
        public Guid ContatoId { get { return _contatoId; } }

        private string _placa = string.Empty;
        public string Placa { get { return _placa; } }

        private string _chassi = string.Empty;
        public string Chassi { get { return _chassi; } }

        /// <summary>
        /// Prefers the plate and falls back to the chassis only when the plate is null or empty. A
        /// row with an empty Placa and a chassis present shows the chassis; a row with both empty
        /// shows an empty string.
        /// </summary>
        public string PlacaOuChassi
        {
            get 
            {
                return (string.IsNullOrEmpty(_placa) ? _chassi : _placa);
            }
        }
        private string _marcaModeloVersao = string.Empty;
        public string MarcaModeloVersao { get { return _marcaModeloVersao; } }

        private string _corDescricao = string.Empty;
        public string CorDescricao { get { return _corDescricao; } }

        /// <summary>
        /// SmartDate(true) treats an empty date as the smallest date, so ConclusaoDataHora yields
        /// DateTime.MinValue when no completion date was read.
        /// </summary>
        private SmartDate _conclusaoDataHora = new SmartDate(true);
        public DateTime ConclusaoDataHora { get { return _conclusaoDataHora.Date; } }
        /// <summary>
        /// Due date one calendar year after completion, formatted day/month/year. A completion on
        /// 15/03 gives 15/03 of the following year, and a completion on 29/02 gives 28/02 because
        /// AddYears clamps to the last valid day. An empty completion date formats MinValue plus
        /// one year. The slashes in the pattern are replaced by the current culture's date
        /// separator, so the output follows that culture.
        /// </summary>
        public string VencimentoString
        {
            get 
            {
                return this.ConclusaoDataHora.AddYears(1).ToString("dd/MM/yyyy");
            }
        }

        private string _uf = string.Empty;
        public string Uf { get { return _uf; } }

        private string _municipio = string.Empty;
        public string Municipio { get { return _municipio; } }

        /// <summary>
        /// Proprietário
        /// Bairro
        /// </summary>
        /// <remarks>Bairro da rua do Endereço do Proeprietário.</remarks>
        private string _bairro = string.Empty;
        public string Bairro { get { return _bairro; } }

        /// <summary>
        /// Proprietário
        /// CEP
        /// </summary>
        /// <remarks>CEP do endereço do Proeprietário.</remarks>
        private string _cep = string.Empty;
        public string Cep { get { return _cep; } }

        /// <summary>
        /// Proprietário
        /// Endereço
        /// </summary>
        /// <remarks>Rua endereço do Proprietário.</remarks>
        private string _logradouro = string.Empty;
        public string Logradouro { get { return _logradouro; } }

        /// <summary>
        /// Proprietário
        /// Num
        /// </summary>
        /// <remarks>numereo da rua do Endereço do Proeprietário.</remarks>
        private string _numero = string.Empty;
        public string Numero { get { return _numero; } }

        /// <summary>
        /// Proprietário
        /// Complemento
        /// </summary>
        /// <remarks>Complemento do endereço do Proeprietário</remarks>
        private string _complemento = string.Empty;
        public string Complemento { get { return _complemento; } }

        /// <summary>
        /// Proprietário
        /// Telefone - DDD
        /// </summary>
        /// <remarks>Guarda o DDD do telefone Celular ou Residencial do Proprietário.</remarks>
        private string _telefone1DDD = string.Empty;
        public string Telefone1DDD { get { return _telefone1DDD; } }

        /// <summary>
        /// Proprietário
        /// Telefone - Número
        /// </summary>
        /// <remarks>Guarda o número do telefone Celular ou Residencial do Proprietário.</remarks>
        private string _telefone1 = string.Empty;
        public string Telefone1 { get { return _telefone1; } }

        /// <summary>
        /// Proprietário
        /// Celular - DDD
        /// </summary>
        /// <remarks>Guarda o DDD do telefone Celular ou Residencial do Proprietário(Dentro das opções o que não for Telefone1).</remarks>
        private string _telefone2DDD = string.Empty;
        public string Telefone2DDD { get { return _telefone2DDD; } }

        /// <summary>
        /// Proprietário
        /// Celular - Número
        /// </summary>
        /// <remarks>Guarda o número do telefone Celular ou Residencial do Proprietário(Dentro das opções o que não for Telefone1).</remarks>
        private string _telefone2 = string.Empty;
        public string Telefone2 { get { return _telefone2; } }

        /// <summary>
        /// Proprietário
        /// Email
        /// </summary>
        /// <remarks>Email do Proprietário.</remarks>
        private string _email = string.Empty;
        public string Email { get { return _email; } }

        /// <summary>
        /// The three due-date fields have no initializer, but the only constructor assigns them in
        /// FetchObject with minIsEmpty set to true. A null column therefore reads back as
        /// DateTime.MinValue.
        /// </summary>
        private SmartDate _dataVencimentoCIV;
        public DateTime DataVencimentoCIV { get { return _dataVencimentoCIV.Date; } }

        private SmartDate _dataVencimentoCIPP;
        public DateTime DataVencimentoCIPP { get { return _dataVencimentoCIPP.Date; } }

        private SmartDate _dataVencimentoOUTROS;
        public DateTime DataVencimentoOUTROS { get { return _dataVencimentoOUTROS.Date; } }

		#endregion

		#region Business Methods
		
		/// <summary>
		/// Used by the list for each row. It reads the reader's current row without advancing it,
		/// so the caller must call Read first.
		/// </summary>
		public static TeleMarketingMalaDiretaSIVPPViewChild Get(SafeDataReader dr)
		{
            return new TeleMarketingMalaDiretaSIVPPViewChild(dr);
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Private so that instances come only from Get with a reader positioned on a row.
		/// </summary>
		private TeleMarketingMalaDiretaSIVPPViewChild(SafeDataReader dr)
		{
			Fetch(dr);
		}

	    #endregion

		#region Key prop

		/// <summary>
		/// CSLA uses this value as the object's identity, so two rows that share an
		/// order-of-service number share the same identity.
		/// </summary>
		protected override object GetIdValue()
		{
			return _numeroOrdemServico;
		}

		#endregion

		#region Data Access

        private void Fetch(SafeDataReader dr)
		{
			FetchObject(dr);
		}

		/// <summary>
		/// Looks up every column by name, so each name must exist in the result set or the lookup
		/// throws; column order does not matter. Null strings become string.Empty and a null
		/// Aprovado becomes false.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			_numeroOrdemServico = dr.GetString("NumeroOrdemServico");
			_descricaoServico = dr.GetString("DescricaoServico");
			_tipoServico = dr.GetString("TipoServico");
            _servicoId = dr.GetGuid("ServicoId");
			_aprovado = dr.GetBoolean("Aprovado");
			_situacaoOrdemServico = dr.GetString("SituacaoOrdemServico");
			_nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
			_contratanteId = dr.GetGuid("ContratanteId");
			_proprietarioId = dr.GetGuid("ProprietarioId");
			_condutorId = dr.GetGuid("CondutorId");
			_contatoId = dr.GetGuid("ContatoId");
			_placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _marcaModeloVersao = dr.GetString("MarcaModeloVersao");
            _corDescricao = dr.GetString("CorDescricao");
            // Passing true turns a null completion date into an empty SmartDate that counts as the
            // minimum, matching the field's initializer.
            _conclusaoDataHora = dr.GetSmartDate("ConclusaoDataHora", true);
            _uf = dr.GetString("UF");
            _municipio = dr.GetString("Municipio");
            _bairro = dr.GetString("Bairro");
            _cep = dr.GetString("CEP");
            _logradouro = dr.GetString("Logradouro");
            _numero = dr.GetString("Numero");
            _complemento = dr.GetString("Complemento");
            _telefone1DDD = dr.GetString("Telefone1DDD");
            _telefone1 = dr.GetString("Telefone1");
            _telefone2DDD = dr.GetString("Telefone2DDD");
            _telefone2 = dr.GetString("Telefone2");
            _email = dr.GetString("Email");
            // These are the three columns that GetPorPeriodoTipoServico filters on according to
            // the laudo type; they are read the same way as the completion date.
            _dataVencimentoCIV = dr.GetSmartDate("DataVencimentoCIV", true);
            _dataVencimentoCIPP = dr.GetSmartDate("DataVencimentoCIPP", true);
            _dataVencimentoOUTROS = dr.GetSmartDate("DataVencimentoOUTROS", true); 
		}
		#endregion
	}
}
