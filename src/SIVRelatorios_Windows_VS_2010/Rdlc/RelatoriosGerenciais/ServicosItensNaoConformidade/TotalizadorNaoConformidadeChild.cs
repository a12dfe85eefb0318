/*
 * One per-service count for the non-conformity totals: a service number and a quantity. It is
 * created only through the static factory and can be changed afterwards through the public
 * setters.
 */
using System;

namespace SIVRelatorios.Library.ServicosItensNaoConformidade
{
	[Serializable]
	public class TotalizadorNaoConformidadeChild: Csla.ReadOnlyBase<TotalizadorNaoConformidadeChild>
	{
		#region Atributos
		private string	_servicoNumero = string.Empty;
		private int		_qtde;

		#endregion

		#region Propriedades

		public string ServicoNumero{get{return _servicoNumero;}set{_servicoNumero = value;}}
		public int Qtde{get{return _qtde;}set{_qtde = value;}}

		#endregion

		#region Comportamentos

		protected override object GetIdValue()
		{
			return _servicoNumero;
		}

		private TotalizadorNaoConformidadeChild(string servicoNumero, int qtde)
		{
			_servicoNumero = servicoNumero;
			// _qtde is 0 on a new instance, so += here simply stores qtde.
			_qtde += qtde;
		}

		public static TotalizadorNaoConformidadeChild NewTotalizadorPortariaChild(string servicoNumero, int qtde)
		{
			return new TotalizadorNaoConformidadeChild(servicoNumero, qtde);
		}

		#endregion
   }
}
