/*
 * Provides a fixed, lazily created list of seven code/text pairs and maps between
 * NaoConformidade_Tipos values and list positions. Get builds the single shared instance on first
 * use. GetCodigo and GetValor index the list by the enum's integer value, while GetEnum searches
 * the keys for a position. The enum's numeric values must therefore follow the order used in
 * AddItems.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.Views.NaoConformidades
{
	[Serializable()]
	public class NaoConformidadeListValue : NameValueListBase<string, string>
	{
		#region Atributos
		private static NaoConformidadeListValue _instance; 
		#endregion

		#region Construtores
		private NaoConformidadeListValue()
		{
			this.AddItems();
		}
		#endregion

		#region Métodos
		public static NaoConformidadeListValue Get()
		{
			if (_instance == null)
			{
				_instance = new NaoConformidadeListValue();
			}
			return _instance;
		}

		public static string GetCodigo(NaoConformidade_Tipos statusTipo)
		{
			// An enum value outside 0 to 6 makes the list indexer throw.
			return Get()[(int)statusTipo].Key;
		}

		public static string GetValor(NaoConformidade_Tipos statusTipo)
		{
			return Get()[(int)statusTipo].Value;
		}

		/// <summary>
		/// Performs a linear, case-sensitive search over the keys. For example, "CIPP" is at
		/// position 2 and returns the enum value 2. An unknown key throws.
		/// </summary>
		public static NaoConformidade_Tipos GetEnum(string chave)
		{
			NaoConformidadeListValue item = Get();

			for (int i = 0; i < item.Count; i++)
			{
				if (item[i].Key == chave)
				{
					return (NaoConformidade_Tipos)i;
				}
			}
			throw new Exception("Tipo ART não definido!");
		}

		private void AddItems()
		{
            // Adding is allowed only while the read-only flag is lifted. The flag is set again at
            // the end so callers cannot change the list.
            this.RaiseListChangedEvents = false;
            base.IsReadOnly = false;

			this.Add(new NameValuePair("TODOS", "TODOS"));
			this.Add(new NameValuePair("CIV", "CIV"));
			this.Add(new NameValuePair("CIPP", "CIPP"));
			this.Add(new NameValuePair("DENATRAN", "DENATRAN"));
			this.Add(new NameValuePair("SISLIT", "SISLIT"));
			this.Add(new NameValuePair("GERAL", "GERAL"));
			this.Add(new NameValuePair("INMETRO", "INMETRO"));

            base.IsReadOnly = true;
            this.RaiseListChangedEvents = true;
		} 
		#endregion
	}
}
