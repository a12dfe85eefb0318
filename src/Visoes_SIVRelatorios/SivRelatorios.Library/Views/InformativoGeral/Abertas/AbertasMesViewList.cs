#pragma warning disable 1587

/////////////////////////////////////////////////////////////////////////////
//
//    O Código abaixo foi gerado em 16/05/2013
//
//    Alterações no código a seguir podem ser sobrescritas
//    Caso o CSLA Generator seja executado novamente.
//
/////////////////////////////////////////////////////////////////////////////

#pragma warning restore

using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.Views.InformativoGeral.Abertas
{
    /// <summary>
    /// AbertasMesViewList (somente leitura) de AbertasMesViewChild.<br/>
    /// This is a generated base class of <see cref="AbertasMesViewList"/> business object.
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
	[Serializable]
    public class AbertasMesViewList : List<AbertasMesViewChild>
	{
		#region Business Methods

		#region Constructor
		#pragma warning disable
		/// <summary>
		/// Contrutor
		/// </summary>
		/// <returns>Um objeto de <see cref="AbertasMesViewList"/></returns>	
		private AbertasMesViewList(string portaria)
		{ 
		   // Portaria is fixed at construction and is the key AbertasPortariaViewList searches by.
		   _portaria = portaria;
		}
		#pragma warning restore
		#endregion
		
		#region Factory Methods
		
		
		/// <summary>
		/// This list is separate from the instance's own elements. Contains and GetBy scan the
		/// instance itself, not Itens.
		/// </summary>
		private List<AbertasMesViewChild> _itens = new List<AbertasMesViewChild>();
        /// <summary>
        /// Retorna os itens filhos
        /// </summary>
        public List<AbertasMesViewChild> Itens
        {
            get { return _itens; }
            }
			private string _portaria = string.Empty;
        /// <summary>
        /// Retorna a portaria
        /// </summary>
        public string Portaria
        {
            get { return _portaria; }
            }

	    /// <summary>
        ///  Cria uma novo instância de <see cref="AbertasMesViewList"/>
        /// </summary>
        ///  <returns>Um objeto de<see cref="AbertasMesViewList"/></returns>	
        internal static AbertasMesViewList NewAbertasMesViewList(string portaria)
        {
            // Internal, so only this library creates month lists, and each one is tied to a
            // portaria.
            return new AbertasMesViewList(portaria);
        }


        /// <summary>
        /// Verifica se existe um item da lista
        /// </summary>
        /// <returns>True caso exista na lista</returns>
        public bool Contains(int mes)
        {
            // Linear scan over the month children that stops at the first match.
            foreach (AbertasMesViewChild resultList in this)
            {
			   if(resultList.Mes ==  mes )
			   {
			     return true;
			   }
			}
			return false;
		}

        /// <summary>
        /// Retorna um item da lista
        /// </summary>
        /// <returns>O item do mês informado, ou null</returns>
        public AbertasMesViewChild GetBy(int mes)
        {
            // Returns the first child with that month, so a repeated month hides later entries.
            // Null means the month is absent.
            foreach (AbertasMesViewChild resultList in this)
            {
			   if(resultList.Mes ==  mes )
			   {
			     return resultList;
			   }
			}
			return null;
		}
		#endregion
		
		#region Data Access

		#endregion
		
		#endregion
		
	}
}
