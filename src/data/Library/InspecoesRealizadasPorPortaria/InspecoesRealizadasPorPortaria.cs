/*
 * Builds a read-only report of the inspections done in a date range, grouped and totalled per
 * PortariaTipoCsv key. All the work happens in the private constructor, which is reached through
 * the static factory. The constructor first reads the organizational unit name and picks a filter
 * text by report type. It then fetches the view rows for the period, turns them into de-duplicated
 * items, and totals them per key and overall. Finally it wraps the items in a list sorted by
 * conclusion time and calls SetPercentual on each totalizer. Each step reads what the step before
 * it filled, and nothing is recalculated after construction.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

using Csla;

namespace SIVRelatorios.Library.InspecoesRealizadasPorPortaria
{
	[Serializable]
	public class InspecoesRealizadasPorPortaria : 
        ReadOnlyBase<InspecoesRealizadasPorPortaria>
	{
		#region [ Variáveis ]
		
		#region DataInicial
		
		private DateTime _dataInicial;
		
		public DateTime DataInicial
		{
			get { return _dataInicial; }
		}
        #endregion
        #region DataFinal

        private DateTime _dataFinal;

        public DateTime DataFinal
        {
			get { return _dataFinal; }
		}
        #endregion
        #region NomeITL
		
		private string _nomeITL = string.Empty;
		
		public string NomeITL
		{
			get { return _nomeITL; }
		}
        #endregion
		#region QuantidadeTotalInspecoesAprovadas
		
		/// <summary>
		/// Overall totals, each the sum of the matching per-key totalizer counts, added as each key
		/// group is closed.
		/// </summary>
		private int _quantidadeTotalInspecoesAprovadas = 0;
		
		public int QuantidadeTotalInspecoesAprovadas
		{
			get { return _quantidadeTotalInspecoesAprovadas; }
		}
        #endregion
        #region QuantidadeTotalInspecoesReprovadas
		
		private int _quantidadeTotalInspecoesReprovadas = 0;
		
		public int QuantidadeTotalInspecoesReprovadas
		{
			get { return _quantidadeTotalInspecoesReprovadas; }
		}
        #endregion
        #region QuantidadeTotalInspecoes
		
		private int _quantidadeTotalInspecoes = 0;
		
		public int QuantidadeTotalInspecoes
		{
			get { return _quantidadeTotalInspecoes; }
		}
        #endregion
        #region PercentualTotalReprovacao
		
		/// <summary>
		/// Stored as a fraction between 0 and 1, e.g. 0.25 for 1 reproved out of 4; the getter
		/// formats it with "P" in the current culture, showing about 25%.
		/// </summary>
		private decimal _percentualTotalReprovacao = 0;
		
		public string PercentualTotalReprovacao
		{
			get { return _percentualTotalReprovacao.ToString("P"); }
		}
        #endregion
        #region MediaTotalTempo

        /// <summary>
        /// Mean time per counted service, derived from _tempoTotal; it stays zero when nothing was
        /// counted.
        /// </summary>
        private TimeSpan _mediaTotalTempo = TimeSpan.Zero;

        public string MediaTotalTempo
        {
            get
            {
                string resultado = string.Empty;

                // Days appear only when the span holds at least one whole day, with an s for
                // anything but 1: 26 h 30 min 5 s gives "1 dia, 02:30:05", 50 h gives "2 dias,
                // 02:00:00" and 45 min gives "00:45:00".
                resultado += (_mediaTotalTempo.Duration().Days > 0) ?
                    String.Format("{0:0} dia{1}, ",
                                  _mediaTotalTempo.Days, _mediaTotalTempo.Days == 1 ? String.Empty : "s") : String.Empty;

                resultado += String.Format("{0}:{1}:{2}",
                    _mediaTotalTempo.Hours.ToString().PadLeft(2, '0'),
                    _mediaTotalTempo.Minutes.ToString().PadLeft(2, '0'),
                    _mediaTotalTempo.Seconds.ToString().PadLeft(2, '0'));
                
                return resultado;
            }
        }
        #endregion
        #region ItensInspecoesRealizadasPorPortaria

        /// <summary>
        /// Holds one entry per distinct InspecaoId, in the order the view rows arrived; the
        /// totalizers and the sorted view are both built from it.
        /// </summary>
        private List<ItensInspecoesRealizadasPorPortaria> _itensInspecoesRealizadasPorPortaria =
            new List<ItensInspecoesRealizadasPorPortaria>();

		public List<ItensInspecoesRealizadasPorPortaria> ItensInspecoesRealizadasPorPortaria
		{
            get { return _itensInspecoesRealizadasPorPortaria; }
        }
        #endregion
        #region TotalizadorPortariaList

        /// <summary>
        /// Gets one TotalizadorPorPortariaChild per PortariaTipoCsv key that has at least one
        /// non-cancelled inspection.
        /// </summary>
        private TotalizadorPorPortariaList _totalizadorPorPortariaList = 
            TotalizadorPorPortariaList.NewTotalizadoPorPortariaList();

        public TotalizadorPorPortariaList TotalizadorPorPortariaList
        {
            get { return _totalizadorPorPortariaList; }
        }
        #endregion
        #region ItensInspecoesRealizadasPorPortariaListOrdenada
        
        /// <summary>
        /// Wraps the item list rather than copying it; the sort key is a string, so the order
        /// follows its text, not a date value.
        /// </summary>
        private SortedBindingList<ItensInspecoesRealizadasPorPortaria> _itensInspecoesRealizadasPorPortariaListOrdenada;
        
        public SortedBindingList<ItensInspecoesRealizadasPorPortaria> ItensInspecoesRealizadasPorPortariaListOrdenada
        {
            get { return _itensInspecoesRealizadasPorPortariaListOrdenada; }
        }
        #endregion
        #region TempoTotal
        
        /// <summary>
        /// Sum of TempoGasto in hours over every non-cancelled inspection of all keys.
        /// </summary>
        double _tempoTotal;

        public double TempoTotal
        {
            get { return _tempoTotal; }
        }
        #endregion

		#endregion

		#region [ Métodos ]

        /// <summary>
        /// Construtor da classe
        /// </summary>
        /// <param name="dataInicial">
        /// Data inicial
        /// </param>
        /// <param name="dataFinal">
        /// Data final
        /// </param>
        private InspecoesRealizadasPorPortaria(DateTime dataInicial, DateTime dataFinal, Enums.EnumTipoRelatorio tipoRelatorio)
		{
			_dataInicial = dataInicial;

            _dataFinal = dataFinal;
			
			// The report header name comes from the organizational unit configured in
			// ParametrosOperacionais, not from the fetched rows.
			PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional unidOrganizacional = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);

			_nomeITL = unidOrganizacional.NomeRazaoSocial;
			
            string filtro = string.Empty;

            switch (tipoRelatorio)
            {
                case Enums.EnumTipoRelatorio.Denatran:
                    filtro = "(StatusServico = 1 " +
                             "AND (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    break;
                case Enums.EnumTipoRelatorio.SISCSV:
                    filtro = "(StatusServico = 1 " +
                             "AND (TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO'))";
                    break;
                case Enums.EnumTipoRelatorio.Todos:
                    filtro = "(StatusServico = 1 " +
                             "AND ((TipoServico = 'SR' AND TipoCsvSerproNome <> 'ANTT' AND TipoCsvSerproNome <> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') " +
                             "OR (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL')))";
                    break;
                default:
                    filtro = "(TipoServico <> 'LA' AND TipoServico <> 'SA')";
                    break;
            }

            // The upper bound passed on is DataFinal plus one day, which widens the period so the
            // whole final day falls before it.
            Views.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortariaViewList InspecoesRealizadasPorPortaria =
                SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortariaViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1), filtro);

			// Items, totals, sorting and percentages must run in this order: totals read the item
			// list, and percentages are set only once every totalizer has its counts.
			ObterItensInspecoesRealizadasPorPortaria(InspecoesRealizadasPorPortaria);
			
			CalcularTotalizadorInspecoesRealizadasPorPortaria();
            
            _itensInspecoesRealizadasPorPortariaListOrdenada =
                new SortedBindingList<ItensInspecoesRealizadasPorPortaria>(
                _itensInspecoesRealizadasPorPortaria);
            _itensInspecoesRealizadasPorPortariaListOrdenada.ApplySort(
                "ConclusaoDataHoraString", ListSortDirection.Ascending);
            
            CalcularPercentualTotalizadores();
		}

        private void CalcularPercentualTotalizadores()
        {
            foreach (TotalizadorPorPortariaChild item in _totalizadorPorPortariaList)
                item.SetPercentual();
        }

		/// <summary>
        /// Método responsável por obter os itens de inspeção a partir da lista passada por parâmetro
		/// </summary>
        /// <param name="InspecoesRealizadasPorPortaria">
        /// Lista de inspeções do período
        /// </param>
		private void ObterItensInspecoesRealizadasPorPortaria(
            SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortariaViewList InspecoesRealizadasPorPortaria
            )
		{
            // Rows whose InspecaoId is already listed are skipped, so only the first row of each
            // inspection becomes an item; the check scans the whole list for every row.
            foreach (SIVRelatorios.Library.Views.InspecoesRealizadasPorPortaria.InspecoesRealizadasPorPortariaViewChild item in InspecoesRealizadasPorPortaria)
            {
                if (_itensInspecoesRealizadasPorPortaria.Where(a => a.InspecaoId == item.InspecaoId).Count() == 0)
				{
					ItensInspecoesRealizadasPorPortaria itensInspecoesRealizadasPorPortaria =
                        new SIVRelatorios.Library.InspecoesRealizadasPorPortaria.ItensInspecoesRealizadasPorPortaria(item);

                    // Numbers inspections of one service order in arrival order: with two items of
                    // order "123" already listed, the next gets 3. The match compares
                    // NumeroOrdemServico with ServicoNumero as text, so both must share one
                    // format.
                    itensInspecoesRealizadasPorPortaria.NumeroInspecao =
                        _itensInspecoesRealizadasPorPortaria.Where(
                        a =>
                        a.NumeroOrdemServico == item.ServicoNumero.ToString()).Count() + 1;

					_itensInspecoesRealizadasPorPortaria.Add(itensInspecoesRealizadasPorPortaria);
				}
			}
		}
		
		/// <summary>
		/// Counts service orders, not inspections, per key, ignoring cancelled items. The flags
		/// gather the results of the current order and are credited when the order number changes,
		/// so one order's items must be adjacent within a key. Example: order 10 reproved then
		/// approved, then order 11 approved, gives 2 approved, 1 reproved, total 3.
		/// </summary>
		private void CalcularTotalizadorInspecoesRealizadasPorPortaria()
		{
			ItensInspecoesRealizadasPorPortaria itemInspecaoAnterior = null;
			
			TotalizadorPorPortariaChild itemTotalizadorAnterior = null;

			bool aprovado = false, reprovado = false;

            // itemTotalizadorAnterior is reset per key, so a key whose items are all cancelled
            // leaves it null and gets no totalizer or totals.
            foreach (string portariaTipoCsvInspecao in _itensInspecoesRealizadasPorPortaria.Select(x => x.PortariaTipoCsv).Distinct())
            {
                itemTotalizadorAnterior = null;

                foreach (ItensInspecoesRealizadasPorPortaria itemInspecao in
                    _itensInspecoesRealizadasPorPortaria.Where(itens => itens.PortariaTipoCsv.Equals(portariaTipoCsvInspecao)))
                {
                    if (!itemInspecao.Situacao.Equals("Cancelado"))
                    {
                        // The key's totalizer is looked up, and created and added on first use.
                        itemTotalizadorAnterior = _totalizadorPorPortariaList.GetBy(itemInspecao.PortariaTipoCsv);

                        if (itemTotalizadorAnterior == null)
                        {
                            itemTotalizadorAnterior = TotalizadorPorPortariaChild.NewTotalizadorPorPortariaChild(itemInspecao.PortariaTipoCsv);
                            _totalizadorPorPortariaList.Add(itemTotalizadorAnterior);
                        }
                        
                        //Calculo se portaria estava reprovada ou aprovada e muda variavel de controle
                        if (itemInspecaoAnterior != null && !itemInspecaoAnterior.NumeroOrdemServico.Equals(itemInspecao.NumeroOrdemServico))
                        {
                            //Só conta 1 se estiver aprovado, estando aprovado o controle aprovado estará = true
                            if (aprovado)
                            {
                                itemTotalizadorAnterior.QuantidadeInspecoesAprovadasPorPortaria++;
                                itemTotalizadorAnterior.QuantidadeTotalInspecoesPorPortaria++;
                            }

                            //Só conta 1 se estiver reprovado, estando reprovado o controle reprovado estará = true
                            if (reprovado)
                            {
                                itemTotalizadorAnterior.QuantidadeInspecoesReprovadasPorPortaria++;
                                itemTotalizadorAnterior.QuantidadeTotalInspecoesPorPortaria++;
                            }

                            //apois atualizar os totalizadores, deve limpar as variaveis de controle para uma nova contagem;
                            aprovado = false;
                            reprovado = false;
                        }

                        //Verifica se atualmente a inspeção foi aprovada, aprovado será igual a true se aprovada
                        if (itemInspecao.Situacao.Equals("Aprovado"))
                            aprovado = true;
                        else
                            reprovado = true;

                        // Time is added for every non-cancelled inspection, even when its order
                        // adds nothing to the counts.
                        itemTotalizadorAnterior.TempoTotalPorPortaria += itemInspecao.TempoGasto.TotalHours;

                        // Not reset between keys; when a new key starts, the order number may
                        // differ from the previous key's last item, but both flags were already
                        // cleared, so nothing is credited.
                        itemInspecaoAnterior = itemInspecao;
                    }
                }

                //Contabiliza o último serviço da portaria e acumula os totais gerais
                if (itemTotalizadorAnterior != null)
                {
                    // The flags still hold the key's last service order, which no order change
                    // credited; the key's counts then go into the overall totals and the flags are
                    // cleared for the next key.
                    if (aprovado)
                    {
                        itemTotalizadorAnterior.QuantidadeInspecoesAprovadasPorPortaria++;
                        itemTotalizadorAnterior.QuantidadeTotalInspecoesPorPortaria++;
                    }

                    if (reprovado)
                    {
                        itemTotalizadorAnterior.QuantidadeInspecoesReprovadasPorPortaria++;
                        itemTotalizadorAnterior.QuantidadeTotalInspecoesPorPortaria++;
                    }

                    _quantidadeTotalInspecoesAprovadas += itemTotalizadorAnterior.QuantidadeInspecoesAprovadasPorPortaria;
                    _quantidadeTotalInspecoesReprovadas += itemTotalizadorAnterior.QuantidadeInspecoesReprovadasPorPortaria;
                    _quantidadeTotalInspecoes += itemTotalizadorAnterior.QuantidadeTotalInspecoesPorPortaria;

                    _tempoTotal += itemTotalizadorAnterior.TempoTotalPorPortaria;

                    aprovado = false;
                    reprovado = false;
                }
            }

			// Example: 6 hours over 4 counted services gives 1.5 h, shown as "01:30:00", and 1
			// reproved of 4 gives 0.25; with nothing counted both stay zero and no division
			// happens.
			if (_quantidadeTotalInspecoes != 0)
			{
				_mediaTotalTempo = TimeSpan.FromHours(_tempoTotal / (double)this.QuantidadeTotalInspecoes);
				_percentualTotalReprovacao = (decimal)((decimal)this._quantidadeTotalInspecoesReprovadas / (decimal)this._quantidadeTotalInspecoes);
			}
			else
			{
				_mediaTotalTempo = TimeSpan.Zero;
				_percentualTotalReprovacao = 0;
			}
        }
		#region Criteria
	   
        /// <summary>
        /// Representa a chave prmária da mesma
        /// </summary>
	    /// <returns>
        /// Retornando nada
	    /// </returns>
	    protected override object GetIdValue()
	    {
		    // No identity value is provided for this report object.
		    return null;
	    }
        /// <summary>
        /// Método que verifica se o usuário tem autorização pra pesquisar a tabela
        /// Criado em 28/12/2010
        /// </summary>
        /// <returns>verdadeiro(true) ou falso(false)</returns>
        public static bool CanGetObject()
        {
            // Checks only the current user's role; the factory below does not call it, so callers
            // decide whether to check it first.
            return ApplicationContext.User.IsInRole("InspecoesGet");
        }

		#endregion

		#endregion
        #region factory methods

        /// <summary>
        /// Builds the report directly through the constructor, without the DataPortal, so the fetch
        /// and all totals run where this is called.
        /// </summary>
        public static InspecoesRealizadasPorPortaria GetInspecoesRealizadasPorPortaria(DateTime dataInicial, DateTime dataFinal, Enums.EnumTipoRelatorio tipoRelatorio)
        {
            return new InspecoesRealizadasPorPortaria(dataInicial, dataFinal, tipoRelatorio);
        }

        #endregion
    }
}
