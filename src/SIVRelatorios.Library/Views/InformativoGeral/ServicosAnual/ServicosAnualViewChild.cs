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

namespace SIVRelatorios.Library.Views.InformativoGeral.ServicosAnual
{
    /// <summary>
    /// ServicosAnualViewChild (somente leitura).<br/>
    /// This is a generated base class of <see cref="ServicosAnualViewChild"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="ServicosAnualViewList"/>(<see cref="ServicosAnualViewChild"/>)
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// </remarks>
	[Serializable]
	public class ServicosAnualViewChild : Csla.ReadOnlyBase<ServicosAnualViewChild>
	{
		#region Business Methods

		#region Properties and Methods

		/// <summary>
		/// Count of open services for the month. The two-argument constructor fills it from qtde.
		/// </summary>
		private int _servicosAbertas;
		/// <summary>
		/// Obtém o valor da propriedade ServicosAbertas.
		/// </summary>		
		public int ServicosAbertas
		{
			get { return _servicosAbertas; }			
			set { _servicosAbertas = value; }
		}

		/// <summary>
		/// No constructor sets this, so it stays 0 until a caller assigns it through the setter.
		/// </summary>
		private int _servicosReprovadas;
		/// <summary>
		/// Obtém o valor da propriedade ServicosReprovadas.
		/// </summary>		
		public int ServicosReprovadas
		{
			get { return _servicosReprovadas; }			
			set { _servicosReprovadas = value; }
		}

		/// <summary>
		/// Month this row belongs to. It has no setter, so it is fixed at construction.
		/// </summary>
		private int _mes;
		/// <summary>
		/// Obtém o valor da propriedade Mes.
		/// </summary>		
		public int Mes
		{
			get { return _mes; }			
		}

		/// <summary>
		/// Sobrescreve o identificador dela classe.
		/// </summary>
		/// <returns>Object</returns>
		protected override object  GetIdValue()
		{
			// Identity is the month alone. ServicosAnualViewList's Contains and GetBy also key on
			// Mes.
			return _mes;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Cria uma nova instância de <see cref="ServicosAnualViewChild"/>
		/// </summary>
		/// <returns>Um objeto de <see cref="ServicosAnualViewChild"/></returns>		
        public static ServicosAnualViewChild NewServicosAnualViewChild(int mes, int qtde)
		{
			return new ServicosAnualViewChild(mes, qtde);
		}
		
		/// <summary>
		/// Carrega um <see cref="ServicosAnualViewChild"/>.
		/// </summary>		
		/// <param name="mes"></param>		
		/// <returns>ServicosAnualViewChild</returns>
        private ServicosAnualViewChild(int mes, int qtde)
		{
            _mes = mes;
		    _servicosAbertas = qtde;
		}
		
		/// <summary>
		/// Carrega um <see cref="ServicosAnualViewChild"/>.
		/// </summary>		
		/// <param name="mes"></param>		
		/// <returns>ServicosAnualViewChild</returns>
        public ServicosAnualViewChild(int mes)
        {
            // Only the month is set, so both counts start at 0.
            _mes = mes;
        }
		#endregion

		#endregion

		#region Datas Accesss & Data Updates

		#endregion

	}
}
