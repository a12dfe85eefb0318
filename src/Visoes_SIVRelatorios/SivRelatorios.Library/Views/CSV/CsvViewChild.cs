#pragma warning disable 1587

/////////////////////////////////////////////////////////////////////////////
//
//    O Código abaixo foi gerado em 10/08/2009
//    Por CSFrameworkLT2005
//
//    Alterações no código a seguir podem ser sobrescritas
//    Caso o CSFramework seja executado novamente.
//
/////////////////////////////////////////////////////////////////////////////

#pragma warning restore

using System;
using System.Data.SqlClient;
using SIVRelatorios.Library.Enums;
using SIV.Library.Servicos;
using Otimiza;
using SIVRelatorios.Library.Listas;

namespace SIVRelatorios.Library.Views.CSV
{
    /// <summary>
    /// CsvViewChild (somente leitura).<br/>
    /// This is a generated base class of <see cref="CsvViewChild"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="CsvViewList"/>(<see cref="CsvViewChild"/>)
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// </remarks>
	public class CsvViewChild : Csla.ReadOnlyBase<CsvViewChild>
	{
		#region Business Methods
		#region Properties and Methods

		public string DenatranCsvNumero
		{
		    get{ return _denatranCsvNumero; }
		}

		public string DenatranCsvDigitoVerificador
		{
		    get{ return _denatranCsvDigitoVerificador; }
		}

		/// <summary>
		/// Prefers the Denatran number with its check digit, so 12345 and 6 give "12345-6". A
		/// Denatran value of "0" counts as absent, because a NULL column is read as 0 and then
		/// turned into text. Otherwise the Serpro number has its mask removed and is re-rendered as
		/// #########-##/####. When both are absent, the empty Serpro string is returned.
		/// </summary>
		public string NumeroCSV
		{
		    get {
                if(!string.IsNullOrEmpty(_denatranCsvNumero) && _denatranCsvNumero != "0")
                    return _denatranCsvNumero + "-" + _denatranCsvDigitoVerificador;
                else if(!string.IsNullOrEmpty(_serproCsvNumero))
                    return Otimiza.MaskedString.RenderMask(Otimiza.MaskedString.RemoveMask(_serproCsvNumero), "#########-##/####");
                else
                    return _serproCsvNumero;
            }
		}
		
		private string _denatranCsvNumero = string.Empty;
		private string _denatranCsvDigitoVerificador = string.Empty;
		private int _numeroOrdemServico ;
		public int NumeroOrdemServico
		{
			get { return _numeroOrdemServico ; }			
		}

		private int _numeroNotaFiscal;
		public int NumeroNotaFiscal
		{
			get { return _numeroNotaFiscal; }			
		}

		private string _placa = string.Empty;
		public string Placa
		{
			get { return _placa; }			
		}

		private string _chassi = string.Empty;
		public string Chassi
		{
			get { return _chassi; }			
		}

		private string _tipoCsvNome = string.Empty;
		public string TipoCsvNome
		{
			get { return _tipoCsvNome; }			
		}

		private int _numeroCI;
		public int NumeroCI
		{
			get { return _numeroCI; }			
		}

		private string _numeroSelo = string.Empty;
		public string NumeroSelo
		{
			get { return _numeroSelo; }			
		}

		private DateTime _emitidoDataHora;
		public DateTime EmitidoDataHora
		{
			get { return _emitidoDataHora; }			
		}

		private string _tipoServicoString = string.Empty;
		public string TipoServicoString
		{
			get { return _tipoServicoString; }			
		}
		
		private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
		public EnumTipoRelatorioSivWinSIVPP TipoServico
		{
			get { return _tipoServico; }			
		}

		private int _statusInspecao;
		public int StatusInspecao
		{
			get { return _statusInspecao; }			
		}

		/// <summary>
		/// Sobrescreve o identificador dela classe.
		/// </summary>
		/// <returns>Object</returns>
		protected override object  GetIdValue()
		{
			// Identity is the service order number.
			return _numeroOrdemServico;
		}

		private string _serproCsvNumero = string.Empty;

		private bool _csvAssinadoSerpro = false;

		public bool CsvAssinadoSerpro
		{
			get { return _csvAssinadoSerpro; }
		}

		private bool _enviadoOtimiza = false;

		public bool EnviadoOtimiza
		{
			get { return _enviadoOtimiza; }
		}

		#endregion
	  #region Factory Methods

		/// <summary>
		/// Retorna um novo <see cref="CsvViewChild"/> preenchido.
		/// </summary>
		/// <param name="dr">Referencia ao SafeDataReader que contem os dados</param>
		/// <returns>Uma instancia de <see cref="CsvViewChild"/></returns>
		internal static CsvViewChild GetCsvViewChildInfo(Csla.Data.SafeDataReader dr)
		{
			return new CsvViewChild(dr);
		}

		private CsvViewChild( Csla.Data.SafeDataReader dr)
		{
			Fetch(dr);
		}


		/// <summary>
		/// Carrega a instancia da classe com os valores do safeDataReader .
		/// </summary>
		/// <param name="dr">Referencia ao SafeDataReader que contem os dados</param>		
		private void Fetch(Csla.Data.SafeDataReader dr)
		{
		    FetchObject(dr);
		}

		/// <summary>
		/// Carrega a instancia da classe com os valores do safeDataReader .
		/// </summary>
		/// <param name="dr">Referencia ao SafeDataReader que contem os dados</param>
		private void FetchObject(Csla.Data.SafeDataReader dr)
		{
	
	
			// Column names must match the view read by CsvViewList. SafeDataReader gives 0, an
			// empty string or a default date for NULL columns.
			_numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
			_numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
			_placa = dr.GetString("Placa");
			_chassi = dr.GetString("Chassi");
			_tipoCsvNome = dr.GetString("TipoCsvNome");
			// Falls back to the Serpro type name when the Denatran type name is empty.
			if(string.IsNullOrEmpty(_tipoCsvNome)) _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
			_numeroCI = dr.GetInt32("NumeroCI");
			_numeroSelo = dr.GetString("NumeroSelo");
			_emitidoDataHora = dr.GetDateTime("EmitidoDataHora");
			// The same TipoServico column is kept as raw text and also mapped to the enum through
			// TipoServicoListValue.GetEnum.
			_tipoServicoString = dr.GetString("TipoServico");
			_tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
			// Stored as a byte column and widened to int.
			_statusInspecao = dr.GetByte("StatusInspecao");
			// The numbers are kept as text so NumeroCSV can join them. A NULL column becomes "0".
			_denatranCsvNumero = dr.GetInt32("DenatranCsvNumero").ToString();
			_denatranCsvDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador").ToString();
			_serproCsvNumero = dr.GetString("NumeroCsvSerpro");
			_csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");
			_enviadoOtimiza = dr.GetBoolean("EnviadoOtimiza");
			// Guarantees the Serpro number is never null, which NumeroCSV relies on.
			if(string.IsNullOrEmpty(_serproCsvNumero)) _serproCsvNumero = string.Empty;
		}


		#endregion
		#endregion
	
		#region Data Access & Updates

		#endregion

	}
}
