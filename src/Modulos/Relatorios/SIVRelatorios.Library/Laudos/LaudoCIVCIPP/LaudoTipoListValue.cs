/*
 * Builds a fixed, read-only list of report types and maps between LaudoTipoEnum, item codes and
 * display texts. Every lookup builds a fresh list through Get(), which adds no initial item, so an
 * enum value indexes Items directly.
 */
using System;
using Csla;


namespace SIVRelatorios.Library.Laudos.LaudoCIVCIPP
{
	[Serializable()]
	public class LaudoTipoListValue : NameValueListBase<string, string>
	{
		private LaudoTipoListValue(string valorInicial)
		{
			AddItem(valorInicial);
		}

		public static LaudoTipoListValue Get()
		{
			return new LaudoTipoListValue(string.Empty);
		}

		public static LaudoTipoListValue Get(string valorInicial)
		{
			return new LaudoTipoListValue(valorInicial);
		}

		private void AddItem(string valorInicial)
		{
			RaiseListChangedEvents = false;
			IsReadOnly = false;

			// valorInicial must not be null, since Equals is called on it; an empty value adds no
			// leading item, so CIV sits at position 0.
			if (!valorInicial.Equals(string.Empty))
			{
				Add(new NameValuePair("0", valorInicial));
			}
			Add(new NameValuePair("1", "CIV"));
			Add(new NameValuePair("2", "CIPP"));
			Add(new NameValuePair("3", "OUTROS"));

			IsReadOnly = true;
			RaiseListChangedEvents = true;
		}

		public static string GetCodigo(LaudoTipoEnum tipo)
		{
			return Get().Items[(int) tipo].Key;
		}

		public static string GetValor(LaudoTipoEnum tipo)
		{
			return Get().Items[(int) tipo].Value;
		}

		/// <summary>
		/// Returns the position of the matching code cast to the enum, so "2" at position 1 yields
		/// (LaudoTipoEnum)1; unknown codes fall back to CIV.
		/// </summary>
		public static LaudoTipoEnum GetEnum(string codigo)
		{
			LaudoTipoListValue lista = Get();
			for (int i = 0; i < lista.Count; i++)
			{
				if (lista.Items[i].Key == codigo)
					return (LaudoTipoEnum) i;
			}
			return LaudoTipoEnum.CIV;
		}
	}
}
