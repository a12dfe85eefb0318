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
using OtimizaCoreSF;
using Csla;
using Csla.Rules;
using Csla.Validation;
using CoreBusiness = OtimizaCoreSF.BusinessLibrary;

namespace SIVRelatorios.Library.Views.InformativoGeral.Reprovadas
{
    /// <summary>
    /// ReprovadasViewList (somente leitura) de ReprovadasMesViewChild.<br/>
    /// This is a generated base class of <see cref="ReprovadasViewList"/> business object.
    /// </summary>
	/// <remarks>
	/// Este objeto é um dos filhos. Você pode encontrar seu ancestral no caminho a seguir
	/// <list type="bullet">
	/// <item>
	/// <see cref="ReprovadasViewList"/>(<see cref="ReprovadasMesViewList"/>(<see cref="ReprovadasMesViewChild"/>))
	/// </item>
	/// </list>
	/// Gerado por CSLA Generator versão 1.6.0.0 em 16/05/2013 
	/// </remarks>
	[Serializable]
    public class ReprovadasViewList : List<ReprovadasMesViewList>
	{
		#region Business Methods

		#region Constructor
		#pragma warning disable
		/// <summary>
		/// Contrutor
		/// </summary>
		private ReprovadasViewList()
		{}
		#pragma warning restore
		#endregion
		
		#region Factory Methods
		
		
		/// <summary>
		/// This list is separate from the instance's own elements. Contains and GetBy scan the
		/// instance itself, not Itens.
		/// </summary>
		private List<ReprovadasMesViewList> _itens = new List<ReprovadasMesViewList>();
        /// <summary>
        /// Retorna os itens filhos
        /// </summary>
        public List<ReprovadasMesViewList> Itens
        {
            get { return _itens; }
            }

	    /// <summary>
        ///  Cria uma novo instância de <see cref="ReprovadasViewList"/>
        /// </summary>
        ///  <returns>Um objeto de<see cref="ReprovadasViewList"/></returns>	
        internal static ReprovadasViewList NewReprovadasViewList()
        {
            // Internal, so only this library builds the per-portaria collection.
            return new ReprovadasViewList();
        }


        /// <summary>
        /// Verifica se existe um item da lista
        /// </summary>
        /// <returns>True caso exista na lista</returns>
        public bool Contains(string portaria)
        {
            foreach (ReprovadasMesViewList resultList in this)
            {
			   // Portaria is compared with string ==, which is ordinal and case-sensitive. A null
			   // portaria matches only a list created with null.
			   if(resultList.Portaria ==  portaria )
			   {
			     return true;
			   }
			}
			return false;
		}

        /// <summary>
        /// Retorna um item da lista
        /// </summary>
        /// <returns>O item da portaria informada, ou null</returns>
        public ReprovadasMesViewList GetBy(string portaria)
        {
            // Returns the first list with that portaria, so a repeated portaria hides later lists.
            // Null means none matched.
            foreach (ReprovadasMesViewList resultList in this)
            {
			   if(resultList.Portaria ==  portaria )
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
