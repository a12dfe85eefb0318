/*
 * Keeps one lazily created, read-only list of inspection status pairs: the codes AI, AP, FI and CA
 * with Portuguese labels. GetValor and GetEnum both rely on each item's position equalling its
 * enum value. For that reason AddItems must add the pairs in SituacaoInspecaoEnum order.
 */
using System;
using Csla;

namespace SIVPP.Library.Listas
{
	[Serializable()]
	public class SituacaoInspecaoListValue : NameValueListBase<string, string>
	{
		#region Atributos
		private static SituacaoInspecaoListValue _instance;
		#endregion

		#region Construtores
		private SituacaoInspecaoListValue()
		{
			this.AddItems();
		}
		#endregion

		#region Métodos
		public static SituacaoInspecaoListValue Get()
		{
			if (_instance == null)
			{
				_instance = new SituacaoInspecaoListValue();
			}
			return _instance;
		}

		/// <summary>
		/// Indexes by the enum's number, so Finalizado (2) returns "Finalizada"; a value outside 0
		/// to 3 makes the indexer throw.
		/// </summary>
		public static string GetValor(SituacaoInspecaoEnum situacao)
		{
			return Get()[(int)situacao].Value;
		}

		public static SituacaoInspecaoEnum GetEnum(string codigo)
		{
			SituacaoInspecaoListValue item = Get();

			for (int i = 0; i < item.Count; i++)
			{
				if (item[i].Key == codigo)
				{
					return (SituacaoInspecaoEnum)i;
				}
			}
			return SituacaoInspecaoEnum.AguardandoInspecao;
		}

		private void AddItems()
		{
			this.RaiseListChangedEvents = false;
			base.IsReadOnly = false;

			this.Add(new NameValuePair("AI", "Aguardando Inspeção"));
			this.Add(new NameValuePair("AP", "Aprovada"));
			this.Add(new NameValuePair("FI", "Finalizada"));
			this.Add(new NameValuePair("CA", "Cancelada"));

			base.IsReadOnly = true;
			this.RaiseListChangedEvents = true;
		}
		#endregion
	}
}
