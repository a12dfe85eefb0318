/*
 * Builds a fixed, read-only list of states and maps EstadoEnum values and codes to them. Unlike
 * the other fixed lists, it always adds a first item keyed "ND" holding the initial text, even
 * when that text is empty. Every enum lookup therefore shifts by one position. Lookups use Get(),
 * so the "ND" item there has empty text.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Listas
{
	[Serializable]
	public class EstadoListValue : NameValueListBase<string, string>
	{
		private EstadoListValue()
		{
			AddItems(String.Empty);
		}

		private EstadoListValue(string inicial)
		{
			AddItems(inicial);
		}

		public static EstadoListValue Get()
		{
			return new EstadoListValue(string.Empty);
		}

		public static EstadoListValue Get(string valorInicial)
		{
			return new EstadoListValue(valorInicial);
		}

		private void AddItems(string valorInicial)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;
			// Added on every build, so the named states start at position 1.
			Add(new NameValuePair("ND", valorInicial));
			Add(new NameValuePair("Alagoas", "Alagoas"));
			Add(new NameValuePair("EspiritoSanto", "Espírito Santo"));
			Add(new NameValuePair("RiodeJaneiro", "Rio de Janeiro"));
			Add(new NameValuePair("SantaCatarina", "Santa Catarina"));
			Add(new NameValuePair("SaoPaulo", "São Paulo"));
			Add(new NameValuePair("Parana", "Paraná"));
			Add(new NameValuePair("Outros", "Outros"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		public static string GetCodigo(EstadoEnum tipoEnum)
		{
			// The +1 skips the "ND" item; enum value 0 reads position 1, Alagoas.
			return Get().Items[(int) tipoEnum + 1].Key;
		}

		public static string GetValor(EstadoEnum tipoEnum)
		{
			return Get().Items[(int) tipoEnum + 1].Value;
		}

		/// <summary>
		/// Searches every item, "ND" included, so GetValor("ND") returns the empty initial text;
		/// unknown codes also return empty.
		/// </summary>
		public static string GetValor(string codigo)
		{
			EstadoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key == codigo)
					return lista.Items[i].Value;
			}
			return string.Empty;
		}

		public static EstadoEnum GetEnum(string codigo)
		{
			EstadoListValue lista = Get();
			// Starts at 1 to skip "ND", and i - 1 undoes the shift: "SantaCatarina" at position 4
			// gives enum value 3. "ND" and unknown codes fall back to Alagoas.
			for (int i = 1; i < lista.Count; i++)
			{
				if (lista.Items[i].Key == codigo)
					return (EstadoEnum)Enum.ToObject(typeof(EstadoEnum), i - 1);
			}
			return EstadoEnum.Alagoas;
		}
		
	}
}
