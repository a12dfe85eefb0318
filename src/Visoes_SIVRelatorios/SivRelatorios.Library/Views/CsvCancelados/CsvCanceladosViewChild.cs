#pragma warning disable 1587

/////////////////////////////////////////////////////////////////////////////
//
//    O Código abaixo foi gerado em 06/08/2011
//    Por Otimiza Csla Generator
//
//    Alterações no código a seguir podem ser sobrescritas
//    Caso o Otimiza Csla Generator seja executado novamente.
//
// ATENÇÂO
// POR SER UM ARQUIVO GERADO PELO OTIMIZA CSLA GENERATOR, CASO ESTE ARQUIVO NECESSITE DE ALTERAÇÕES RECORRENTES O
// SUPORTE DO SIV DEVE SER NOTIFICADO PARA ALTERAÇÃO NO TEMPLATE, ISTO GARANTIR QUE QUANDO O ARQUIVO FOR
// RE-GERADO PELO OTIMIZA CSLA GENERATOR O MESMO NÃO SEJA LIBERADO SEM A ALTERAÇÃO NECESSÁRIA.

/////////////////////////////////////////////////////////////////////////////

#pragma warning restore

using System;
using System.Data.SqlClient;
using OtimizaCoreSF;
using Csla;
using Csla.Rules;
using Csla.Validation;
using CoreBusiness = OtimizaCoreSF.BusinessLibrary;
using SIVRelatorios.Library.Enums;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Listas;

namespace SIVRelatorios.Library.Views.CsvCancelados
{
    /// <summary>
    /// CsvCanceladosViewChild (somente leitura).<br/>
    /// This is a generated base class of <see cref="CsvCanceladosViewChild"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="CsvCanceladosViewList"/>(<see cref="CsvCanceladosViewChild"/>)
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 06/08/2011 
	/// </remarks>
	public class CsvCanceladosViewChild : Csla.ReadOnlyBase<CsvCanceladosViewChild>
	{
		#region Business Methods
		#region Properties and Methods
		private string _motivoCancelamento = string.Empty;
		private int _numeroOrdemservico;
		public int NumeroOrdemServico
		{
			get { return _numeroOrdemservico; }			
		}

		public string MotivoCancelamento
		{
			get { return _motivoCancelamento; }			
		}

		private DateTime _canceladoDataHora;
		public DateTime CanceladoDataHora
		{
			get { return _canceladoDataHora; }			
		}

		private StatusInspecao _statusInspecao ;
		public StatusInspecao StatusInspecao
		{
			get { return _statusInspecao; }			
		}
    
		private string _denatranCsvNumero = string.Empty;
		public string DenatranCsvNumero
		{
		    get{ return _denatranCsvNumero; }
		}

		private string _denatranCsvDigitoVerificador = string.Empty;
		public string DenatranCsvDigitoVerificador
		{
		    get{ return _denatranCsvDigitoVerificador; }
		}

		/// <summary>
		/// There is no Serpro fallback and no "0" check, and the separator has spaces. So 12345 and
		/// 6 give "12345 - 6", and a row without a Denatran number shows "0 - 0".
		/// </summary>
		public string NumeroCSV
		{
		    get { return _denatranCsvNumero + " - " + _denatranCsvDigitoVerificador; }
		}

		private string _canceladoNome = string.Empty;
		public string CanceladoNome
		{
			get { return _canceladoNome; }			
		}

		private SituacaoVeiculoInspecao _situacaoVeiculo;
		public SituacaoVeiculoInspecao SituacaoVeiculo
		{
			get { return _situacaoVeiculo; }			
		}
    
		private EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;
		public EnumTipoRelatorioSivWinSIVPP TipoServico
		{
			get { return _tipoServico; }			
		}
		
		private string _tipoCsvNome = string.Empty;
		public string TipoCsvNome
		{
			get { return _tipoCsvNome; }			
		}
			
		private string _tipoServicoString = string.Empty;
		public string TipoServicoString
		{
			get { return _tipoServicoString; }			
		}

		/// <summary>
		/// Sobrescreve o identificador dela classe.
		/// </summary>
		/// <returns>Object</returns>
		protected override object  GetIdValue()
		{
			// Identity is the service order number.
			return _numeroOrdemservico;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Retorna um novo <see cref="CsvCanceladosViewChild"/> preenchido.
		/// </summary>
		/// <param name="dr">Referencia ao SafeDataReader que contem os dados</param>
		/// <returns>Uma instancia de <see cref="CsvCanceladosViewChild"/></returns>
		internal static CsvCanceladosViewChild GetCsvCanceladosViewChildInfo(Csla.Data.SafeDataReader dr)
		{
			return new CsvCanceladosViewChild(dr);
		}

		private CsvCanceladosViewChild( Csla.Data.SafeDataReader dr)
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
	
	
			// Column names must match the view read by the owning list. SafeDataReader gives 0, an
			// empty string or a default date for NULL columns.
			_numeroOrdemservico = dr.GetInt32("NumeroOrdemServico");
			_motivoCancelamento = dr.GetString("MotivoCancelamento");
			_canceladoDataHora = dr.GetDateTime("CanceladoDataHora");
			// The byte is cast straight to the enum. A value with no matching member is kept as
			// is, since C# enum casts do not validate.
			_statusInspecao = (StatusInspecao)dr.GetByte("StatusInspecao");
			// NULL numbers become "0" here, and NumeroCSV shows them as they are.
			_denatranCsvNumero = dr.GetInt32("DenatranCsvNumero").ToString();
			_denatranCsvDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador").ToString();
			_canceladoNome = dr.GetString("CanceladoNome");
			_situacaoVeiculo = (SituacaoVeiculoInspecao)dr.GetByte("SituacaoVeiculo");
			// The same column is read twice: once mapped to the enum and once kept as raw text.
			_tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
			_tipoServicoString = dr.GetString("TipoServico");
			_tipoCsvNome = dr.GetString("TipoCsvNome");
			// Falls back to the Serpro type name when the Denatran type name is empty.
			if(string.IsNullOrEmpty(_tipoCsvNome)) _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
		}


		#endregion
		#endregion
	
		#region Data Access & Updates

		#endregion

	}
}
