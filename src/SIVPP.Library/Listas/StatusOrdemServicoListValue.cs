/*
 * Keeps one lazily created, read-only list of order-service status pairs with the codes AB, FI and
 * CA. Their positions must match the StatusOrdemServicoEnum values, because both lookups convert
 * between list index and enum.
 */
using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class StatusOrdemServicoListValue : NameValueListBase<string, string>
	{
		#region Atributos
		private static StatusOrdemServicoListValue _instance;
		#endregion

		#region Construtores
		private StatusOrdemServicoListValue()
		{
			this.AddItems();
		}
		#endregion

		#region Métodos
		public static StatusOrdemServicoListValue Get()
		{
			if (_instance == null)
			{
				_instance = new StatusOrdemServicoListValue();
			}
			return _instance;
		}

		public static string GetValor(StatusOrdemServicoEnum status)
		{
			return Get()[(int)status].Value;
		}

		/// <summary>
		/// Translates a code straight to its label, so "CA" gives index 2 and "Cancelada"; an
		/// unknown code falls back to Aberto and returns "Aberta".
		/// </summary>
		public static string GetValorStatus(string codigo)
		{
			return GetValor(GetEnum(codigo));
		}

		public static StatusOrdemServicoEnum GetEnum(string codigo)
		{
			StatusOrdemServicoListValue item = Get();

			for (int i = 0; i < item.Count; i++)
			{
				if (item[i].Key == codigo)
				{
					return (StatusOrdemServicoEnum)i;
				}
			}
			return StatusOrdemServicoEnum.Aberto;
		}

		private void AddItems()
		{
			this.RaiseListChangedEvents = false;
			base.IsReadOnly = false;

			this.Add(new NameValuePair("AB", "Aberta"));
			this.Add(new NameValuePair("FI", "Finalizada"));
			this.Add(new NameValuePair("CA", "Cancelada"));

			base.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
