/*
 * Turns one inspection row of the report view into a read-only report line. The constructor copies
 * the row's values and works out a few of them once: the combined portaria and CSV type text, a
 * cancelled suffix on the portaria, and a certificate number kept only for approved inspections.
 * The getters then turn stored codes and time spans into display text, so callers read finished
 * strings. NumeroInspecao is the only value that can still be set after construction.
 */
using System;

namespace SIVRelatorios.Library.InspecoesRealizadasPorPortaria
{
	[Serializable]
	public class ItensInspecoesRealizadasPorPortaria
	{
		#region Campos Privados

		private int _inspecaoId;
		private string _numeroOrdemServico = String.Empty;
		private DateTime _aberturaDataHora;
		private DateTime _conclusaoDataHora;
		private TimeSpan _tempoGasto;
		private string _situacao = String.Empty;
		private string _tipoServico = String.Empty;
		private string _portariaInmetro = String.Empty;
		private string _placa = String.Empty;
		private string _numeroCI = String.Empty;
		private string _tipoCsv = String.Empty;
		private string _portariaTipoCsv = String.Empty;
		private int _numeroInspecao;
		private string _numeroCsv = String.Empty;

		#endregion

		#region Campos Públicos

		public int InspecaoId
		{
			get
			{
				return _inspecaoId;
			}
		}

		public string NumeroOrdemServico
		{
			get
			{
				return _numeroOrdemServico;
			}
		}

		public DateTime AberturaDataHora
		{
			get
			{
				return _aberturaDataHora;
			}
		}

		public DateTime ConclusaoDataHora
		{
			get
			{
				return _conclusaoDataHora;
			}
		}

		public string ConclusaoDataHoraString
		{
			get
			{
				// Uses the sortable "s" pattern, yyyy-MM-ddTHH:mm:ss, with no time zone part.
				return _conclusaoDataHora.ToString("s");
			}
		}

		public string TipoServico
		{
			get
			{
				// Only the codes LD and SR have a label; any other code, including an empty one,
				// shows as empty text.
				switch (_tipoServico)
				{
					case "LD":
						return "CSV Denatran";
					case "SR":
						return "CSV Serpro";
					default:
						return String.Empty;
				}
			}
		}

		public string PortariaInmetro
		{
			get
			{
				return _portariaInmetro;
			}
		}

		public string TipoCsv
		{
			get
			{
				return _tipoCsv;
			}
		}

		public string PortariaTipoCsv
		{
			get
			{
				return _portariaTipoCsv;
			}
		}

		public string NumeroCI
		{
			get
			{
				return _numeroCI;
			}
		}

		public string Placa
		{
			get
			{
				return _placa;
			}
		}

		public string TempoGastoString
		{
			get
			{
				// The day prefix appears only when the span holds at least one whole day, and
				// hours stay below 24 because days are split off. For 1 day, 2 h, 3 min and 4 s
				// this gives "1 dia, 02:03:04", for 3 days the prefix reads "3 dias, ", and under
				// a day the result is just "02:03:04".
				return
					String.Format("{0}{1}:{2}:{3}",
						(_tempoGasto.Duration().Days > 0
							? String.Format("{0:0} dia{1}, ",
											_tempoGasto.Days,
											(_tempoGasto.Days == 1 ? String.Empty : "s"))
							: String.Empty),
						_tempoGasto.Hours.ToString().PadLeft(2, '0'),
						_tempoGasto.Minutes.ToString().PadLeft(2, '0'),
						_tempoGasto.Seconds.ToString().PadLeft(2, '0'));
			}
		}

		public TimeSpan TempoGasto
		{
			get
			{
				return _tempoGasto;
			}
		}

		public string Situacao
		{
			get
			{
				// Any code other than CA, RS or AP, including an empty one, is shown as Reprovado.
				if (_situacao.Equals("CA"))
				{
					return "Cancelado";
				}
				else
				{
					if (_situacao.Equals("RS"))
					{
						return "ReprovadaSisCsv";
					}
					else
					{
						if (_situacao.Equals("AP"))
						{
							return "Aprovado";
						}
						else
						{
							return "Reprovado";
						}
					}
				}
			}
		}

		public int NumeroInspecao
		{
			get
			{
				return _numeroInspecao;
			}
			set
			{
				_numeroInspecao = value;
			}
		}

		public string NumeroInspecaoString
		{
			get
			{
				// For 2 this gives "2ª".
				return String.Format("{0}ª", _numeroInspecao);
			}
		}

		public string NumeroCsv
		{
			get
			{
				return _numeroCsv;
			}
		}

		#endregion

		#region Construtores

		public ItensInspecoesRealizadasPorPortaria(SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortariaViewChild item)
		{
			_inspecaoId = item.InspecaoId;
			_numeroOrdemServico = item.ServicoNumero.ToString();
			_aberturaDataHora = item.AberturaDataHora;
			_conclusaoDataHora = item.ConcluidoDataHora;
			_situacao = item.StatusInspecoesString;
			_tipoServico = item.TipoServicoCodigo;
			_portariaInmetro = item.PortariaInmetro;
			_tipoCsv = item.TipoCsvNome;
			// Built before the cancelled suffix below is added, so this text never carries that
			// suffix.
			_portariaTipoCsv = String.Format("{0} {1}", item.PortariaInmetro, item.TipoCsvNome);

			if (item.StatusInspecoes.Equals((byte)StatusInspecoes.Cancelado))
			{
				_portariaInmetro += " - SERVIÇO CANCELADO";
			}

			_numeroCI = item.NumeroCI.ToString();

			// _situacao still holds the raw status code here, not its label, so only rows with
			// code AP keep their certificate number and all others show a dash.
			if (String.IsNullOrEmpty(_numeroCI) || (!_situacao.Equals("AP")))
			{
				_numeroCI = "-";
			}

			_placa = item.Placa;
			_tempoGasto = item.TempoGasto;
			_numeroCsv = item.NumeroCsv;
		}

		#endregion

	}
}
