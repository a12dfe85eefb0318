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

namespace SIVRelatorios.Library.Views.InformativoGeral.Abertas
{
    /// <summary>
    /// AbertasMesViewChild (somente leitura).<br/>
    /// This is a generated base class of <see cref="AbertasMesViewChild"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="AbertasPortariaViewList"/>(<see cref="AbertasMesViewList"/>(<see cref="AbertasMesViewChild"/>))
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// </remarks>
    public class AbertasMesViewChild : Csla.ReadOnlyBase<AbertasMesViewChild>
	{
		#region Business Methods

		#region Properties and Methods

		/// <summary>
		/// Settable, so the count can be adjusted after the child is created.
		/// </summary>
		private int _quantidade;
		/// <summary>
		/// Obtém o valor da propriedade Quantidade.
		/// </summary>		
		public int Quantidade
		{
			get { return _quantidade; }			
			set { _quantidade = value; }
		}

		/// <summary>
		/// This default of 1 never survives, because every constructor assigns the month.
		/// </summary>
		private int _mes = 1;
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
			// Identity is the month, the same key AbertasMesViewList uses in Contains and GetBy.
			return _mes;
		}

		#endregion

		#region Factory Methods

		/// <summary>
		/// Cria uma nova instância de <see cref="AbertasMesViewChild"/>
		/// </summary>
		/// <returns>Um objeto de <see cref="AbertasMesViewChild"/></returns>		
		public static AbertasMesViewChild NewAbertasMesViewChild(int mes, int qtde)
		{
			return new AbertasMesViewChild( mes, qtde);
		}
		
		/// <summary>
		/// Carrega um <see cref="AbertasMesViewChild"/>.
		/// </summary>		
		/// <returns>AbertasMesViewChild</returns>
        private AbertasMesViewChild(int mes, int qtde)
		{
		    // Both values come straight from the factory arguments without range checks.
		    _mes = mes;
		    _quantidade = qtde;
		}
		
		/// <summary>
		/// Carrega um <see cref="AbertasMesViewChild"/>.
		/// </summary>		
		/// <returns>AbertasMesViewChild</returns>
        public AbertasMesViewChild(int mes)
        {
            // Only the month is set, so Quantidade starts at 0 until assigned.
            _mes = mes;
        }
		#endregion

		#endregion

		#region Datas Accesss & Data Updates

		#endregion

	}
}
