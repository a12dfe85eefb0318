/*
 * Builds a fixed, read-only list of service or report types and maps between
 * EnumTipoRelatorioSivWinSIVPP, short codes and display texts. The lookup methods build the list
 * without an initial item. An enum value is therefore the position of its code among the twelve
 * fixed items, from "LG" at 0 to "TO" at 11.
 */
using System;
using Csla;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Listas
{
	public class TipoServicoListValue : NameValueListBase<string, string>
	{
		private TipoServicoListValue(string inicial)
		{
			this.AddItems(inicial);
		}

		public static TipoServicoListValue GetTipoServicoListValue()
		{
			return new TipoServicoListValue(string.Empty);
		}

		public static TipoServicoListValue GetTipoServicoListValue(string inicial)
		{
			return new TipoServicoListValue(inicial);
		}

		private void AddItems(string inicial)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			// A non-empty initial text adds a first item with an empty key, pushing every fixed
			// item down one place.
			if (inicial != string.Empty)
			{
				Add(new NameValuePair(string.Empty, inicial));
			}

			// The order of these adds is the order the enum lookups index into, so inserting or
			// moving an item shifts every later mapping.
			Add(new NameValuePair("LG", "Laudo Geral"));
			Add(new NameValuePair("LD", "Laudo Denatran"));

			Add(new NameValuePair("SR", "SISCSV"));

			Add(new NameValuePair("LS", "Laudo SisLit"));
			Add(new NameValuePair("IN", "Inmetro"));
			Add(new NameValuePair("CI", "CI"));

			Add(new NameValuePair("CIV", "CIV"));
			Add(new NameValuePair("CIPP", "CIPP"));
			Add(new NameValuePair("CVC", "CVC"));
			Add(new NameValuePair("CPSV", "CPSV"));
			Add(new NameValuePair("DESCONTAMINACAO", "Descontaminacao"));
			Add(new NameValuePair("TO", "Todos"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		public static string GetCodigo(EnumTipoRelatorioSivWinSIVPP tipoEnum)
		{
			return GetTipoServicoListValue().Items[(int) tipoEnum].Key;
		}

		public static string GetValor(EnumTipoRelatorioSivWinSIVPP tipoEnum)
		{
			return GetTipoServicoListValue().Items[(int) tipoEnum].Value;
		}

		/// <summary>
		/// Matches the code exactly, so "LS" gives "Laudo SisLit"; unknown or empty codes return an
		/// empty string.
		/// </summary>
		public static string GetValor(string codigo)
		{
			TipoServicoListValue lista = GetTipoServicoListValue();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key.Equals(codigo))
					return lista.Items[i].Value;
			}
			return string.Empty;
		}

		/// <summary>
		/// Returns the matched position, so "CIV" at position 6 gives enum value 6; unknown codes
		/// fall back to LaudoGeral.
		/// </summary>
		public static EnumTipoRelatorioSivWinSIVPP GetEnum(string codigo)
		{
			TipoServicoListValue lista = GetTipoServicoListValue();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key.Equals(codigo))
					return (EnumTipoRelatorioSivWinSIVPP) i;
			}
			return EnumTipoRelatorioSivWinSIVPP.LaudoGeral;
		}

	}
}
