/*
 * Holds the per-portaria totals of the report and finds an entry by its portaria text with a
 * linear, case-sensitive scan. Instances come only from the internal factory, since the
 * constructor is private.
 */
using System;
using System.Collections.Generic;

namespace SIVRelatorios.Library.InspecoesRealizadasPorPortaria
{
	[Serializable]
	public class TotalizadorPorPortariaList : List<TotalizadorPorPortariaChild>
	{

		#region Campos Privados

		/// <summary>
		/// A list apart from the entries this class holds as a List; Contains and GetBy search the
		/// class's own entries, not this one.
		/// </summary>
		private List<TotalizadorPorPortariaChild> _itens = new List<TotalizadorPorPortariaChild>();

		#endregion

		#region Campos Públicos

		public List<TotalizadorPorPortariaChild> Itens
		{
			get
			{
				return _itens;
			}
		}

		#endregion

		#region Construtores

		private TotalizadorPorPortariaList()
		{

		}

		#endregion

		#region Métodos

		internal static TotalizadorPorPortariaList NewTotalizadoPorPortariaList()
		{
			return new TotalizadorPorPortariaList();
		}

		public bool Contains(string portaria)
		{
			foreach (TotalizadorPorPortariaChild item in this)
			{
				if (item.Portaria.Equals(portaria))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Returns the first entry whose portaria matches, or null when none does.
		/// </summary>
		public TotalizadorPorPortariaChild GetBy(string portaria)
		{
			foreach (TotalizadorPorPortariaChild item in this)
			{
				if (item.Portaria.Equals(portaria))
				{
					return item;
				}
			}
			return null;
		}

		#endregion

	}
}
