/*
 * Holds one row of the SivWin telemarketing and direct-mail view as an immutable CSLA read-only
 * object, built by the static Get from a SafeDataReader positioned on a row. The private
 * constructor runs Fetch and FetchObject, which copy each named column into a private field. For
 * the CSV type name, plate, make and model, chassis and colour, an empty value is replaced by the
 * matching column with the Serpro suffix. Null columns arrive as the reader's defaults, and the
 * integer order-of-service number is returned as the CSLA identity.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.TeleMarketingMalaDireta
{
	/// <summary>
	/// TeleMarketingMalaDiretaSivWinViewChild (read only object).<br/>
	/// This is a generated <see cref="TeleMarketingMalaDiretaSivWinViewChild"/> business object.
	/// </summary>
	/// <remarks>
	/// This class is an item of <see cref="TeleMarketingMalaDiretaSivWinViewList"/> collection.
	/// </remarks>
    public class TeleMarketingMalaDiretaSivWinViewChild : ReadOnlyBase<TeleMarketingMalaDiretaSivWinViewChild>
	{
		#region Business Properties

        /// <summary>
        /// Integer order number; a null column reads as 0 through SafeDataReader. This value is
        /// also the object's CSLA identity.
        /// </summary>
        private int _numeroOrdemServico;
        /// <summary>
        /// Tells data-binding designers that the field is neither primary key nor identity column;
        /// GetIdValue sets the CSLA identity independently.
        /// </summary>
        [System.ComponentModel.DataObjectField(false, false)]
        public int NumeroOrdemServico { get { return _numeroOrdemServico; } }

        private string _tipoServico = string.Empty;
        public string TipoServico { get { return _tipoServico; } }

        private string _tipoCsvNome = string.Empty;
        public string TipoCsvNome { get { return _tipoCsvNome; } }

        private string _portaria = string.Empty;
        public string Portaria { get { return _portaria; } }

        private string _portariaDescricao = string.Empty;
        public string PortariaDescricao { get { return _portariaDescricao; } }

        private string _tipoLaudoNome = string.Empty;
        public string TipoLaudoNome { get { return _tipoLaudoNome; } }

        private string _subGrupoDescricao = string.Empty;
        public string SubGrupoDescricao { get { return _subGrupoDescricao; } }

        private string _projetoSisLitIdentificacao = string.Empty;
        public string ProjetoSisLitIdentificacao { get { return _projetoSisLitIdentificacao; } }

        private int _tipoCSVId;
        public int TipoCSVId { get { return _tipoCSVId; } }

        private int _tipoLaudoId;
        public int TipoLaudoId { get { return _tipoLaudoId; } }

        private int _portariaId;
        public int PortariaId { get { return _portariaId; } }

        private int _subGrupoId;
        public int SubGrupoId { get { return _subGrupoId; } }

        /// <summary>
        /// Both status fields are read as bytes and widened to int here, so their values lie
        /// between 0 and 255.
        /// </summary>
        private int _statusInspecao;
	    public int StatusInspecao { get { return _statusInspecao; } }

        private int _statusServico;
        public int StatusServico { get { return _statusServico; } }

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial { get { return _nomeRazaoSocial; } }

        private Guid _clienteId = Guid.Empty;
        public Guid ClienteId { get { return _clienteId; } }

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
        /// Returns the plate unless it is null or empty, and the chassis otherwise. FetchObject has
        /// already fallen back to PlacaSerpro, so the chassis is shown only when both plate columns
        /// are empty.
        /// </summary>
        public string PlacaOuChassi { get { return string.IsNullOrEmpty(_placa) ? _chassi : _placa; } }

        private string _marcaModelo = string.Empty;
        public string MarcaModelo { get { return _marcaModelo; } }

        private string _cor = string.Empty;
        public string Cor { get { return _cor; } }

        /// <summary>
        /// SmartDate(true) makes an empty date the smallest date, so ConcluidoDataHora reads
        /// DateTime.MinValue when the completion column is null.
        /// </summary>
        private SmartDate _concluidoDataHora = new SmartDate(true);
        public DateTime ConcluidoDataHora { get { return _concluidoDataHora.Date; } }
        /// <summary>
        /// Counts one year from the completion date, not from InspecaoVencimentoData, and formats
        /// it with the culture's date separator. A completion on 10/07 gives 10/07 of the next
        /// year, and one on 29/02 gives 28/02.
        /// </summary>
        public string VencimentoString { get { return ConcluidoDataHora.AddYears(1).ToString("dd/MM/yyyy"); } }

        private string _uf = string.Empty;
        public string UF { get { return _uf; } }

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
        public string CEP { get { return _cep; } }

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

        private string _telefoneDDD = string.Empty;
        public string TelefoneDDD { get { return _telefoneDDD; } }

        private string _telefone = string.Empty;
        public string Telefone { get { return _telefone; } }

        private string _celularDDD = string.Empty;
        public string CelularDDD { get { return _celularDDD; } }

        private string _celular = string.Empty;
        public string Celular { get { return _celular; } }

        /// <summary>
        /// Proprietário
        /// Email
        /// </summary>
        /// <remarks>Email do Proprietário.</remarks>
        private string _email = string.Empty;
        public string Email { get { return _email; } }

        private string _tipoCsvSerproId = string.Empty;
        public string TipoCsvSerproId { get { return _tipoCsvSerproId; } }

        /// <summary>
        /// Read with minIsEmpty true, so a null inspection due date reads back as
        /// DateTime.MinValue.
        /// </summary>
        private SmartDate _inspecaoVencimentoData = new SmartDate(true);
        public DateTime InspecaoVencimentoData { get { return _inspecaoVencimentoData.Date; } }

		#endregion

		#region Business Methods
		
		/// <summary>
		/// Reads the reader's current row without moving it; the caller must already have called
		/// Read.
		/// </summary>
		public static TeleMarketingMalaDiretaSivWinViewChild Get(SafeDataReader dr)
		{
            return new TeleMarketingMalaDiretaSivWinViewChild(dr);
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Private so that construction goes through Get with a positioned reader.
		/// </summary>
		private TeleMarketingMalaDiretaSivWinViewChild(SafeDataReader dr)
		{
			Fetch(dr);
		}

		#endregion

		#region Key prop

		/// <summary>
		/// Returns the boxed integer, so rows that share an order number share one CSLA identity.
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
		/// Each column is looked up by name and throws if it is absent. A Serpro column is read
		/// only when its primary column is empty, so a missing Serpro column fails only for those
		/// rows.
		/// </summary>
		private void FetchObject(SafeDataReader dr)
		{
			_numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // SafeDataReader turns null into string.Empty, so a null or empty TipoCsvNome falls
            // back to TipoCsvSerproNome. If that column is also empty, the field stays empty.
            if (string.IsNullOrEmpty(_tipoCsvNome))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            _portaria = dr.GetString("Portaria");
            _portariaDescricao = dr.GetString("PortariaDescricao");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _subGrupoDescricao = dr.GetString("SubGrupoDescricao");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _tipoCSVId = dr.GetInt32("TipoCSVId");
            _tipoLaudoId = dr.GetInt32("TipoLaudoId");
            _portariaId = dr.GetInt32("PortariaId");
            _subGrupoId = dr.GetInt32("SubGrupoId");
            // GetByte does not convert types, so these columns must hold a byte-sized type such as
            // SQL tinyint or the read throws InvalidCastException.
            _statusInspecao = dr.GetByte("StatusInspecao");
            _statusServico = dr.GetByte("StatusServico");
            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            _clienteId = dr.GetGuid("ClienteId");
            _proprietarioId = dr.GetGuid("ProprietarioId");
            _condutorId = dr.GetGuid("CondutorId");
            _contatoId = dr.GetGuid("ContatoId");
            _placa = dr.GetString("Placa");
            // The plate uses the same fallback rule, and PlacaOuChassi depends on the result.
            if (string.IsNullOrEmpty(_placa))
                _placa = dr.GetString("PlacaSerpro");

            _marcaModelo = dr.GetString("MarcaModelo");
            // Make and model, chassis and colour follow the same rule, each checked on its own, so
            // a single row can mix primary and Serpro values.
            if (string.IsNullOrEmpty(_marcaModelo))
                _marcaModelo = dr.GetString("MarcaModeloSerpro");

            _chassi = dr.GetString("Chassi");
            if (string.IsNullOrEmpty(_chassi))
                _chassi = dr.GetString("ChassiSerpro");

            _cor = dr.GetString("Cor");
            if (string.IsNullOrEmpty(_cor))
                _cor = dr.GetString("CorSerpro");

            // A null completion date becomes an empty SmartDate counted as the minimum, which
            // VencimentoString then shifts by one year.
            _concluidoDataHora = dr.GetSmartDate("ConcluidoDataHora", true);
            _uf = dr.GetString("UF");
            _municipio = dr.GetString("Municipio");
            _bairro = dr.GetString("Bairro");
            _cep = dr.GetString("CEP");
            _logradouro = dr.GetString("Logradouro");
            _numero = dr.GetString("Numero");
            _complemento = dr.GetString("Complemento");
            _telefoneDDD = dr.GetString("TelefoneDDD");
            _telefone = dr.GetString("Telefone");
            _celularDDD = dr.GetString("CelularDDD");
            _celular = dr.GetString("Celular");
            _email = dr.GetString("Email");
            // Read as text, unlike the integer TipoCSVId, so a null column becomes string.Empty.
            _tipoCsvSerproId = dr.GetString("TipoCsvSerproId");
            _inspecaoVencimentoData = dr.GetSmartDate("InspecaoVencimentoData", true);
		}
		#endregion
	}
}
