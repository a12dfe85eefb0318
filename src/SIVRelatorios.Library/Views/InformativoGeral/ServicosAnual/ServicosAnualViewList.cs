using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.Views.InformativoGeral.ServicosAnual
{
    /// <summary>
    /// ServicosAnualViewList (somente leitura) de ServicosAnualViewChild.
    /// </summary>
	[Serializable]
    public class ServicosAnualViewList : List<ServicosAnualViewChild>
	{
		#region Business Methods

		#region Constructor
		#pragma warning disable
		/// <summary>
		/// Contrutor
		/// </summary>
		private ServicosAnualViewList()
		{}
		#pragma warning restore
		#endregion
		
		#region Factory Methods
		
		/// <summary>
		/// This list is separate from the instance's own elements. Contains and GetBy below scan
		/// the instance itself, not Itens.
		/// </summary>
		private List<ServicosAnualViewChild> _itens = new List<ServicosAnualViewChild>();
        /// <summary>
        /// Retorna os itens filhos
        /// </summary>
        public List<ServicosAnualViewChild> Itens
        {
            get { return _itens; }
        }

	    /// <summary>
        ///  Cria uma novo instância de <see cref="ServicosAnualViewList"/>
        /// </summary>
        ///  <returns>Um objeto de<see cref="ServicosAnualViewList"/></returns>	
        internal static ServicosAnualViewList NewServicosAnualViewList()
        {
            return new ServicosAnualViewList();
        }

        /// <summary>
        /// Verifica se existe um item da lista
        /// </summary>
        /// <returns>True caso exista na lista</returns>
        public bool Contains(int mes)
        {
            // Linear scan that stops at the first child whose Mes matches.
            foreach (ServicosAnualViewChild item in this)
            {
			   if(item.Mes == mes)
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
        public ServicosAnualViewChild GetBy(int mes)
        {
            // Returns the first match, so a repeated month hides later entries. Returns null when
            // no child has that month.
            foreach (ServicosAnualViewChild item in this)
            {
			   if(item.Mes == mes)
			   {
			     return item;
			   }
			}
			return null;
		}
		#endregion
		
		#endregion
		
	}
}
