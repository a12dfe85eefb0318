/*
 * Builds a fixed, read-only list of contact kinds with integer keys and maps EnumTipoContato
 * values and code strings to them. Lookups build a list with no initial item, so an enum value
 * indexes Items directly.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Listas
{
	public class ContatoListValue : NameValueListBase<int, string>
	{
		private ContatoListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static ContatoListValue GetContatoListValue()
		{
			return new ContatoListValue(string.Empty);
		}

		public static ContatoListValue GetContatoListValue(string inicial)
		{
			return new ContatoListValue(inicial);
		}

		private void AddItems(string inicial)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			// An empty value adds no item keyed 0, so CLIENTE, keyed 1, sits at position 0.
			if (inicial != string.Empty)
			{
				Add(new NameValuePair(0, inicial));
			}

			Add(new NameValuePair(1, "CLIENTE"));
			Add(new NameValuePair(2, "PROPRIETÁRIO"));
			Add(new NameValuePair(3, "CONDUTOR"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		public static int GetCodigo(EnumTipoContato tipo)
		{
			return GetContatoListValue().Items[(int) tipo].Key;
		}

		public static string GetValor(EnumTipoContato tipoEnum)
		{
			return GetContatoListValue().Items[(int) tipoEnum].Value;
		}

		/// <summary>
		/// Compares the key's text with codigo, so "2" gives PROPRIETÁRIO; unmatched codes,
		/// including "0", give an empty string.
		/// </summary>
		public static string GetValor(string codigo)
		{
			ContatoListValue lista = GetContatoListValue();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key.ToString().Equals(codigo))
					return lista.Items[i].Value;
			}
			return string.Empty;
		}


	}
}
