/*
 * Builds a read-only report of cancelled CSVs in a date range, with the organizational unit's name
 * and three kinds of totals. The private constructor, reached through GetCsvCancelados, builds a
 * filter from fluxo, loads CsvCanceladosViewList for the period and hands it to
 * ObterItensCSVCancelado. That method makes one pass: it numbers each row into an
 * ItensCSVCancelado, counts approved and rejected vehicles, and tallies cancellations per
 * CanceladoNome. After the pass it adds the two situation totals and the overall count. The
 * totalizer classes below are small holders that this pass fills, and the list types add name
 * lookup over List<T>.
 */
using System;
using System.Collections.Generic;
using Csla;
using PrincipalLibrary.UnidadesOrganizacionais;
using SIV.Library.Parametros;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Views.CsvCancelados;

namespace SIVRelatorios.Library.CsvCancelados
{
    [Serializable]
    public class CsvCancelados : ReadOnlyBase<CsvCancelados>
    {
        private DateTime _dataInicial = DateTime.MinValue;
        public DateTime DataInicial
        {
            get { return this._dataInicial; }
            set { this._dataInicial = value; }
        }

        public String DataInicialString
        {
            get { return this._dataInicial.ToString("dd/MM/yyyy"); }
        }

        private DateTime _dataFinal = DateTime.MaxValue;
        public DateTime DataFinal
        {
            get { return this._dataFinal; }
            set { this._dataFinal = value; }
        }

        public String DataFinalString
        {
            get { return this._dataFinal.ToString("dd/MM/yyyy"); }
        }

        private string _tipoCSV = string.Empty;
        public String TipoCSV
        {
            get { return this._tipoCSV; }
        }

        private string _nomeItl = string.Empty;
        public String NomeItl
        {
            get { return this._nomeItl; }
            set { this._nomeItl = value; }
        }

        private int _quantidadeTotalVeiculosAprovados;
        public int QuantidadeTotalVeiculosAprovados
        {
            get { return this._quantidadeTotalVeiculosAprovados; }
            set { this._quantidadeTotalVeiculosAprovados = value; }
        }

        private int _quantidadeTotalVeiculosReprovados;
        public int QuantidadeTotalVeiculosReprovados
        {
            get { return this._quantidadeTotalVeiculosReprovados; }
            set { this._quantidadeTotalVeiculosReprovados = value; }
        }

        private int _totalCanceladas;
        public int TotalCanceladas
        {
            get { return this._totalCanceladas; }
            set { this._totalCanceladas = value; }
        }

        private TotalizadorUsuarioList _totalizadorUsuarioList = TotalizadorUsuarioList.NewTotalizadorUsuarioList();
        public TotalizadorUsuarioList TotalizadorUsuarioList
        {
            get { return this._totalizadorUsuarioList; }
        }

        private TotalizadorSituacaoVeiculoList _totalizadorSituacaoVeiculoList = TotalizadorSituacaoVeiculoList.NewTotalizadorSituacaoVeiculoList();
        public TotalizadorSituacaoVeiculoList TotalizadorSituacaoVeiculo
        {
            get { return this._totalizadorSituacaoVeiculoList; }
        }


        private List<ItensCSVCancelado> _itensCSVCanceladoList = new List<ItensCSVCancelado>();
        public List<ItensCSVCancelado> ItensCSVCanceladoList
        {
            get { return this._itensCSVCanceladoList; }
            set { this._itensCSVCanceladoList = value; }
        }

        private int _sequencial;

        #region Propriedades Base

        protected override object GetIdValue()
        {
            return null;
        }

        #endregion

        #region Factory method

        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("CsvCanceladosGet");
        }

        public static CsvCancelados GetCsvCancelados(DateTime DataInicial, DateTime DataFinal, string tipoCSV, string fluxo)
        {
            return new CsvCancelados(DataInicial, DataFinal, tipoCSV, fluxo);
        }

        #endregion

        private CsvCancelados(DateTime DataInicial, DateTime DataFinal, string tipoCSV, string fluxo)
        {
            this._dataInicial = DataInicial;
            this._dataFinal = DataFinal;
            this._tipoCSV = tipoCSV;

            UnidadeOrganizacional itl = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            this._nomeItl = itl.NomeRazaoSocial;

            string tipoCSVFiltro = string.Empty;

            if (fluxo == "DENATRAN")
                tipoCSVFiltro = DefinirTipoCSV();
            else if (fluxo == "SISCSV")
                tipoCSVFiltro = DefinirTipoCSVSerpro();
            
            // The final date is pushed one day later so records from that day are included. A
            // final date of DateTime.MaxValue makes AddDays throw.
            CsvCanceladosViewList cSVCancelado = CsvCanceladosViewList.GetPorPeriodoTipoCSV(this._dataInicial, this._dataFinal.AddDays(1), tipoCSVFiltro);
            this.ObterItensCSVCancelado(cSVCancelado);
        }

        private void ObterItensCSVCancelado(CsvCanceladosViewList _cSVCancelado)
        {
            foreach (CsvCanceladosViewChild item in _cSVCancelado)
            {
                TotalizadorUsuarioChild totalizadorUsuarioChild = null;

                this._itensCSVCanceladoList.Add(new ItensCSVCancelado(item, ++this._sequencial));

                // Rows whose situation is neither Aprovado nor Reprovado still count in
                // TotalCanceladas but in neither vehicle total. For example, rows Aprovado,
                // Reprovado and one other situation give 1, 1 and 3.
                if (item.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Aprovado))
                    this._quantidadeTotalVeiculosAprovados += 1;

                if (item.SituacaoVeiculo.Equals(SituacaoVeiculoInspecao.Reprovado))
                    this._quantidadeTotalVeiculosReprovados += 1;                      

                // Tallies cancellations by exact, case-sensitive name. Names A, B, A give entry A
                // with 2 and entry B with 1, in order of first appearance. Each lookup scans the
                // list, so the cost grows with rows times distinct names.
                if (!this._totalizadorUsuarioList.Contains(item.CanceladoNome))
                {
                    totalizadorUsuarioChild = TotalizadorUsuarioChild.NewTotalizadorUsuarioChild(item.CanceladoNome, 1);
                    this._totalizadorUsuarioList.Add(totalizadorUsuarioChild);
                }
                else
                {
                    // GetBy uses the same comparison as Contains, so it finds the entry just
                    // confirmed and does not return null here.
                    TotalizadorUsuarioChild _totalizadorUsuarioChild = this._totalizadorUsuarioList.GetBy(item.CanceladoNome);
                    int quantidade = _totalizadorUsuarioChild.Quantidade;
                    _totalizadorUsuarioChild.Quantidade = quantidade + 1;
                }
            }

            // The situation list always receives two entries, Aprovado then Reprovado, even when a
            // count is zero. A second call would append another pair and keep adding to the
            // counters, so the constructor calls this method once.
            TotalizadorSituacaoVeiculoChild totalizadorSituacaoVeiculoChild = null;
            totalizadorSituacaoVeiculoChild = TotalizadorSituacaoVeiculoChild.NewTotalizadorSituacaoVeiculoChild("Aprovado", this._quantidadeTotalVeiculosAprovados);
            this._totalizadorSituacaoVeiculoList.Add(totalizadorSituacaoVeiculoChild);

            totalizadorSituacaoVeiculoChild = TotalizadorSituacaoVeiculoChild.NewTotalizadorSituacaoVeiculoChild("Reprovado", this._quantidadeTotalVeiculosReprovados);
            this._totalizadorSituacaoVeiculoList.Add(totalizadorSituacaoVeiculoChild);

            this._totalCanceladas = this._itensCSVCanceladoList.Count;
        }

        /// <summary>
        /// Unlike the CSV report's DENATRAN filter, no StatusInspecao condition is added here.
        /// </summary>
        private string DefinirTipoCSV()
        {
            string TipoCSV = string.Empty;

            if (!_tipoCSV.Equals("TODOS"))
                TipoCSV = string.Format(" AND TipoCsvNome = '{0}' AND TipoServico = 'LD'", _tipoCSV.Replace("'", "''"));
            else
                TipoCSV = " AND TipoServico = 'LD'";
            
            return TipoCSV;
        }

        /// <summary>
        /// Adds only the type name and service code, with no CsvAssinadoSerpro or EnviadoOtimiza
        /// condition.
        /// </summary>
        private string DefinirTipoCSVSerpro()
        {
            string TipoCSV = string.Empty;

            if (!_tipoCSV.Equals("TODOS"))
                TipoCSV = string.Format(" AND TipoCsvSerproNome = '{0}' AND TipoServico = 'SR'", _tipoCSV.Replace("'", "''"));
            else
                TipoCSV = " AND TipoServico = 'SR'";
            
            return TipoCSV;
        }
    }

    /// <summary>
    /// Pairs a vehicle situation label with a count, both settable. ObterItensCSVCancelado creates
    /// one for Aprovado and one for Reprovado.
    /// </summary>
    [Serializable]
    public class TotalizadorSituacaoVeiculoChild
    {
        private string _situacaoVeiculo = string.Empty;
        public string SituacaoVeiculo
        {
            get { return this._situacaoVeiculo; }
            set { this._situacaoVeiculo = value; }
        }

        private int _quantidade;
        public int Quantidade
        {
            get { return this._quantidade; }
            set { this._quantidade = value; }
        }

        public TotalizadorSituacaoVeiculoChild(string situacaoVeiculo, int quantidade)
        {
            this._situacaoVeiculo = situacaoVeiculo;
            this._quantidade = quantidade;
        }

        public static TotalizadorSituacaoVeiculoChild NewTotalizadorSituacaoVeiculoChild(string situacaoVeiculo, int quantidade)
        {
            return new TotalizadorSituacaoVeiculoChild(situacaoVeiculo, quantidade);
        }
    }

    [Serializable]
    public class TotalizadorSituacaoVeiculoList : List<TotalizadorSituacaoVeiculoChild>
    {
        /// <summary>
        /// Itens is a separate list from the entries this object holds as a List&lt;T&gt;. The Add
        /// calls in CsvCancelados go to the object itself, not to Itens.
        /// </summary>
        private List<TotalizadorSituacaoVeiculoChild> _itens = new List<TotalizadorSituacaoVeiculoChild>();
        public List<TotalizadorSituacaoVeiculoChild> Itens
        {
            get { return this._itens; }
        }

        private TotalizadorSituacaoVeiculoList()
        {

        }

        internal static TotalizadorSituacaoVeiculoList NewTotalizadorSituacaoVeiculoList()
        {
            return new TotalizadorSituacaoVeiculoList();
        }
    }

    /// <summary>
    /// Counts cancellations for one CanceladoNome. Although it derives from CSLA's ReadOnlyBase,
    /// Quantidade has a public setter, and that setter is how repeat names get incremented.
    /// </summary>
    [Serializable]
    public class TotalizadorUsuarioChild : ReadOnlyBase<TotalizadorUsuarioChild>
    {
        private string _canceladoNome = string.Empty;
        public string CanceladoNome
        {
            get { return this._canceladoNome; }
            set { this._canceladoNome = value; }
        }

        private int _quantidade;
        public int Quantidade
        {
            get { return this._quantidade; }
            set { this._quantidade = value; }
        }

        /// <summary>
        /// The name is the identity value, matching how TotalizadorUsuarioList looks entries up.
        /// </summary>
        protected override object GetIdValue()
        {
            return this._canceladoNome;
        }

        private TotalizadorUsuarioChild(string Nome, int quantidade)
        {
            this._canceladoNome = Nome;
            // The field starts at zero, so += has the same effect as assigning quantidade.
            this._quantidade += quantidade;
        }

        public static TotalizadorUsuarioChild NewTotalizadorUsuarioChild(string Nome, int quantidade)
        {
            return new TotalizadorUsuarioChild(Nome, quantidade);
        }
    }

    [Serializable]
    public class TotalizadorUsuarioList : List<TotalizadorUsuarioChild>
    {
        /// <summary>
        /// As in TotalizadorSituacaoVeiculoList, Itens is separate from the entries held by the
        /// list itself.
        /// </summary>
        private List<TotalizadorUsuarioChild> _itens = new List<TotalizadorUsuarioChild>();
        public List<TotalizadorUsuarioChild> Itens
        {
            get { return this._itens; }
        }

        private TotalizadorUsuarioList()
        {

        }

        internal static TotalizadorUsuarioList NewTotalizadorUsuarioList()
        {
            return new TotalizadorUsuarioList();
        }

        /// <summary>
        /// Overloads List&lt;T&gt;.Contains with a string argument. It scans entries in order and
        /// calls Equals on each entry's name, so matching is exact and case-sensitive, and an entry
        /// with a null name would throw.
        /// </summary>
        public Boolean Contains(string CanceladoNome)
        {
            foreach (TotalizadorUsuarioChild item in this)
            {
                if (item.CanceladoNome.Equals(CanceladoNome))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry whose name matches exactly, or null when none does.
        /// CsvCancelados checks Contains before calling it.
        /// </summary>
        public TotalizadorUsuarioChild GetBy(String Nome)
        {
            foreach (TotalizadorUsuarioChild item in this)
            {
                if (item.CanceladoNome.Equals(Nome))
                    return item;
            }
            return null;
        }
    }
}
