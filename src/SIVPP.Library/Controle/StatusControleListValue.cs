/*
 * Holds the fixed code-to-label pairs for StatusControleEnum and converts between the enum, its
 * short code and its label. The conversions depend on each pair's list position matching the
 * enum's numeric value. For that reason, the Add order in AddItems must follow the enum
 * declaration order.
 */
using System;
using Csla;

namespace SIVPP.Library.Controle
{
	[Serializable]
	public class StatusControleListValue : NameValueListBase<string, string>
	{
		private StatusControleListValue()
		{
			AddItems();
		}

		public static StatusControleListValue Get()
		{
			return new StatusControleListValue();
		}

		private void AddItems()
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;
			Add(new NameValuePair("ND", string.Empty));
			Add(new NameValuePair("A", "Aberto"));
			Add(new NameValuePair("U", "Utilizado"));
			Add(new NameValuePair("C", "Cancelado"));
			Add(new NameValuePair("AP", "Aprovado"));
			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		/// <summary>
		/// Example: Utilizado is 2 and Items[2] is ("U","Utilizado"), so the code is "U". Each call
		/// builds a new list.
		/// </summary>
		public static string GetCodigo(StatusControleEnum estado)
		{
			return Get().Items[(int) estado].Key;
		}

		public static string GetValor(StatusControleEnum estado)
		{
			return Get().Items[(int) estado].Value;
		}

		/// <summary>
		/// Searches linearly with case-sensitive equality. For example, "C" matches at index 3 and
		/// gives Cancelado. An unmatched code returns ND, the same result as "ND" itself.
		/// </summary>
		public static StatusControleEnum GetEnum(string codigo)
		{
			StatusControleListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key == codigo)
					return (StatusControleEnum) i;
			}
			return StatusControleEnum.ND;
		}
	}
}
