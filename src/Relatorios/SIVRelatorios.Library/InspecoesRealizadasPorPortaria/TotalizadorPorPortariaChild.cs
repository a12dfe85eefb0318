/*
 * Accumulates counts and time for one portaria in the report totals. Callers set the approved,
 * failed and total counts and the summed time, then call SetPercentual. The failure rate is
 * stored, while the average time and its text are worked out on each read from the total time and
 * the inspection count.
 */
using System;

namespace SIVRelatorios.Library.InspecoesRealizadasPorPortaria
{
	[Serializable]
	public class TotalizadorPorPortariaChild
	{
		#region Campos Privados

		private string _portaria = String.Empty;
		private int _quantidadeInspecoesAprovadasPorPortaria;
		private int _quantidadeInspecoesReprovadasPorPortaria;
		private decimal _percentualReprovacaoPorPortaria;
		private int _quantidadeTotalInspecoesPorPortaria;
		/// <summary>
		/// Summed time in hours, since the average is built with TimeSpan.FromHours.
		/// </summary>
		private double _tempoTotalPorPortaria;

		#endregion

		#region Campos Públicos

		public string Portaria
		{
			get
			{
				return _portaria;
			}
		}

		public int QuantidadeInspecoesAprovadasPorPortaria
		{
			get
			{
				return _quantidadeInspecoesAprovadasPorPortaria;
			}
			set
			{
				_quantidadeInspecoesAprovadasPorPortaria = value;
			}
		}

		public int QuantidadeInspecoesReprovadasPorPortaria
		{
			get
			{
				return _quantidadeInspecoesReprovadasPorPortaria;
			}
			set
			{
				_quantidadeInspecoesReprovadasPorPortaria = value;
			}
		}
		
		public decimal PercentualReprovacaoPorPortaria
		{
			get
			{
				return _percentualReprovacaoPorPortaria;
			}
			set
			{
				_percentualReprovacaoPorPortaria = value;
			}
		}

		public string PercentualReprovacaoPorPortariaString
		{
			get
			{
				// Standard percent format, scaled by 100 with the current culture's decimals and
				// symbol, so 0.25 shows as about 25.00 %.
				return _percentualReprovacaoPorPortaria.ToString("P");
			}
		}

		public int QuantidadeTotalInspecoesPorPortaria
		{
			get
			{
				return _quantidadeTotalInspecoesPorPortaria;
			}
			set
			{
				_quantidadeTotalInspecoesPorPortaria = value;
			}
		}

		public double TempoTotalPorPortaria
		{
			get
			{
				return _tempoTotalPorPortaria;
			}
			set
			{
				_tempoTotalPorPortaria = value;
			}
		}

		public TimeSpan TempoMedioPorPortaria
		{
			get
			{
				if (_quantidadeTotalInspecoesPorPortaria != 0) // Evita NaN na soma.
				{
					// For 7.5 hours over 3 inspections this is 2.5 hours, shown as 02:30:00.
					return TimeSpan.FromHours(_tempoTotalPorPortaria / _quantidadeTotalInspecoesPorPortaria);
				}
				else
				{
					return TimeSpan.Zero;
				}
			}
		}

		public string TempoMedioPorPortariaString
		{
			get
			{
				// Same layout as the time text of a single report line; the average is recomputed
				// for each part read here.
				return
					String.Format("{0}{1}:{2}:{3}",
					(TempoMedioPorPortaria.Duration().Days > 0
						? String.Format("{0:0} dia{1}, ",
										TempoMedioPorPortaria.Days,
										(TempoMedioPorPortaria.Days == 1 ? String.Empty : "s"))
						: String.Empty),
					TempoMedioPorPortaria.Hours.ToString().PadLeft(2, '0'),
					TempoMedioPorPortaria.Minutes.ToString().PadLeft(2, '0'),
					TempoMedioPorPortaria.Seconds.ToString().PadLeft(2, '0'));
			}
		}

		#endregion

		#region Construtores

		private TotalizadorPorPortariaChild(string portaria)
		{
			_portaria = portaria;
		}

		#endregion

		#region Métodos

		public static TotalizadorPorPortariaChild NewTotalizadorPorPortariaChild(string portaria)
		{
			return new TotalizadorPorPortariaChild(portaria);
		}

		public void SetPercentual()
		{
			// The rate is not updated by the setters, so this must run after the counts are final;
			// with a zero total the earlier value stays, 0 by default.
			if (_quantidadeTotalInspecoesPorPortaria != 0) // Evita divisão por zero.
			{
				// The total is set on its own and not summed from approved and failed counts; 3
				// failed of 12 gives 0.25.
				_percentualReprovacaoPorPortaria = (decimal)_quantidadeInspecoesReprovadasPorPortaria /
													(decimal)_quantidadeTotalInspecoesPorPortaria;
			}
		}

		#endregion

	}
}
