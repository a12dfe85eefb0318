/*
 * Builds the Top10 report of Bairro, Municipio and contact counts for a date range, a contact role
 * and a report type. All the work happens in the private constructor reached through
 * GetRelatorioTop10. Depending on the report type, it loads the SivWin views, the SivPP views or
 * both, converts their rows into ItensTop10 objects in three shared lists, and trims each list to
 * at most ten entries. SivPP rows are merged into entries with the same name, and the lists are
 * sorted by count only when the SivPP branch runs. The raw view lists stay exposed alongside the
 * merged lists.
 */
using System;
using System.Collections.Generic;

using Csla;

using Otimiza.Csla;

using SIVRelatorios.Library.Views.Top10;

using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Top10
{
    /// <summary>
    /// Business object para o relatório Top10
    /// </summary>
    [Serializable()]
    public class RelatorioTop10 : ReadOnlyBase<RelatorioTop10>
    {
        #region Métodos de Autorização

        /// <summary>
        /// Role check against the current CSLA user principal; the factory method does not call it.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("Top10Get");
        }

        #endregion

        #region Propriedades SIV Win

        /// <summary>
        /// Raw SivWin view results; these stay null unless the constructor ran ObterListasSivWin.
        /// </summary>
        private Top10BairrosSivWinViewListInfo _bairrosSivWin;

        private Top10ContatosSivWinViewListInfo _contatosSivWin;

        private Top10CidadesSivWinViewListInfo _cidadesSivWin;

        #endregion

        #region Propriedades SIVPP - atenção, a coluna Status no SIV Win tem padrão numérico, já no SIVPP, com strings.

        /// <summary>
        /// Raw SivPP view results; these stay null unless the SivPP branch ran with integration
        /// enabled.
        /// </summary>
        private Top10BairrosSivPPViewListInfo _bairrosSivPP;

        private Top10ContatosSivPPViewListInfo _contatosSivPP;

        private Top10CidadesSivPPViewListInfo _cidadesSivPP;

        #endregion

        #region Campos e propriedades

        private DateTime _dataInicial;
        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        private DateTime _dataFinal;
        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        private string _contatoString = string.Empty;
        public string ContatoString
        {
            get { return _contatoString; }
            set { _contatoString = value; }
        }

        public Top10BairrosSivWinViewListInfo BairrosSivWin
        {
            get { return _bairrosSivWin; }
        }

        public Top10ContatosSivWinViewListInfo ContatosSivWin
        {
            get { return _contatosSivWin; }
        }

        public Top10CidadesSivWinViewListInfo CidadesSivWin
        {
            get { return _cidadesSivWin; }
        }

        /// <summary>
        /// CSLA uses this value to identify the object; only the contact role feeds it, not the
        /// dates or the report type.
        /// </summary>
        protected override object GetIdValue()
        {
            return _contatoString;
        }
       
        private EnumTipoRelatorioSivWinSIVPP _tipoRelatorio;
        public EnumTipoRelatorioSivWinSIVPP TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        #endregion

        #region Campos

        /// <summary>
        /// Merged lists that the report reads. They start empty, so they are never null even when
        /// neither branch adds rows.
        /// </summary>
        private List<ItensTop10Bairros> _bairros = new List<ItensTop10Bairros>();
        private List<ItensTop10Cidades> _cidades = new List<ItensTop10Cidades>();
        private List<ItensTop10Contatos> _contatos = new List<ItensTop10Contatos>();

        #endregion

        #region Propriedades

        public List<ItensTop10Bairros> Bairros
        {
            get { return _bairros; }
        }

        public List<ItensTop10Cidades> Cidades
        {
            get { return _cidades; }
        }

        public List<ItensTop10Contatos> Contatos
        {
            get { return _contatos; }
        }

        public Top10BairrosSivPPViewListInfo BairrosSivPP
        {
            get { return _bairrosSivPP; }
        }

        public Top10ContatosSivPPViewListInfo ContatosSivPP
        {
            get { return _contatosSivPP; }
        }

        public Top10CidadesSivPPViewListInfo CidadesSivPP
        {
            get { return _cidadesSivPP; }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Obtém o relatório do Top10 conforme o período selecionado.
        /// </summary>
        /// <param name="dataInicial">Data inicial do filtro do relatório</param>
        /// <param name="dataFinal">Data final do filtro do relatório</param>
        /// <param name="contatoString">Tipo de contato do Top10</param>
        public static RelatorioTop10 GetRelatorioTop10(DateTime dataInicial, DateTime dataFinal, string contatoString, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            // Returns a fully loaded report, because the constructor runs every query before
            // returning.
            return new RelatorioTop10(dataInicial, dataFinal, contatoString, tipoRelatorio);
        }
        #endregion

        private RelatorioTop10(DateTime dataInicial, DateTime dataFinal, string contatoString, EnumTipoRelatorioSivWinSIVPP tipoRelatorio)
        {
            _dataInicial = dataInicial;
            _dataFinal = dataFinal;
            _contatoString = contatoString;
            _tipoRelatorio = tipoRelatorio;

            if
            (
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Denatran) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.SISCSV) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoOnline) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||
                tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CI)
               )
            {
                //SIV Win
                ObterListasSivWin();
            }
            
            if
            (
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIPP) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.CIV) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Descontaminacao) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.Inmetro) ||
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.TODOS) ||   
                   tipoRelatorio.Equals(EnumTipoRelatorioSivWinSIVPP.LaudoGeral)
            )
	        {
                
                // The sorting sits inside this block. For types that reach only the SivWin branch,
                // or when integration is off, the lists keep the order the views returned, and the
                // trim below keeps the first ten of that order.
                if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                {
                    ObterListasSivPP();
                    // Sorts in descending Qtde order by comparing b to a. List.Sort is not stable,
                    // so entries with equal counts may come out in any order.
                    _cidades.Sort(delegate(ItensTop10Cidades a, ItensTop10Cidades b) { return b.Qtde.CompareTo(a.Qtde); });
                    _contatos.Sort(delegate(ItensTop10Contatos a, ItensTop10Contatos b) { return b.Qtde.CompareTo(a.Qtde); });
                    _bairros.Sort(delegate(ItensTop10Bairros a, ItensTop10Bairros b) { return b.Qtde.CompareTo(a.Qtde); });
                }
	        }

            // Keeps the first ten entries: with 15 entries, RemoveRange(10, 5) drops indexes 10 to
            // 14; with exactly 10, it removes nothing.
            if (_cidades.Count >= 10)
                _cidades.RemoveRange(10, _cidades.Count - 10);

            if (_bairros.Count >= 10)
                _bairros.RemoveRange(10, _bairros.Count - 10);

            if (_contatos.Count >= 10)
                _contatos.RemoveRange(10, _contatos.Count - 10);
        }

        /// <summary>
        /// Builds one WHERE text for SivWin and runs the three SivWin view queries, each with its
        /// own extra conditions. Every row is appended as a new entry to the shared lists, without
        /// merging.
        /// </summary>
        private void ObterListasSivWin()
        {

            string commandTextAND = string.Empty;
            // The final bound is dataFinal plus one day minus one second, so a dataFinal at
            // midnight covers its whole day.
            string filtro = string.Format("AberturaDataHora Between '{0}' and '{1}'", _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s"));

            // Maps the contact role text to the name passed as the second argument of each view
            // query. The match is exact and case-sensitive, and any other text leaves the name
            // empty.
            switch (_contatoString)
            {
                case "CONTRATANTE":
                    commandTextAND = "Clientes";
                    break;

                case "PROPRIETÁRIO":
                    commandTextAND = "Proprietarios";
                    break;

                case "CONDUTOR":
                    commandTextAND = "Condutores";
                    break;

                case "INDICAÇÃO":
                    commandTextAND = "Indicacoes";
                    break;
            }

            switch (_tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                     filtro += " AND TipoServico = 'LG' ";
                    break;
                
                case EnumTipoRelatorioSivWinSIVPP.Denatran:
                    filtro += " AND TipoServico = 'LD'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.SISCSV:
                    filtro += " AND TipoServico = 'SR'  ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.LaudoOnline:
                    filtro += " AND TipoServico = 'LS'  ";
                    break;

                // Inmetro and CI add the identical condition.
                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    filtro += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CI:
                    filtro += " AND ((TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL') OR (TipoServico = 'SR' and TipoCsvSerproNome<> 'ANTT' and TipoCsvSerproNome<> 'MERCOSUL')) ";
                    break;

                default:
                    filtro += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            // filtro already holds the formatted dates, so the date arguments to string.Format
            // fill no placeholder here. The extra text drops empty Bairro values, the literal
            // values 'N/D' and 'ND', and rows with Status 2.
            _bairrosSivWin = Top10BairrosSivWinViewListInfo.GetTop10BairrosViewSivWinListInfo(string.Format(
               filtro +
                "AND Bairro != '' and Bairro != 'N/D' and Bairro != 'ND' and Status<>2 ",
               _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);

            _contatosSivWin = Top10ContatosSivWinViewListInfo.GetTop10ContatosSivWinViewListInfo(string.Format(
               filtro +
                " and Status<>2 ",
               _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);

            _cidadesSivWin = Top10CidadesSivWinViewListInfo.GetTop10CidadesSivWinViewListInfo(string.Format(
               filtro +
               " AND (Municipio != '' and Municipio != 'ND' and Municipio != 'N/D') AND Status<>2 ",
              _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);

            // Rows are appended as they arrive; SivWin entries that share a name are not combined
            // with each other here.
            foreach (Top10BairrosSivWinChild item in _bairrosSivWin)
            {
                _bairros.Add(new ItensTop10Bairros(item));
            }

            foreach (Top10CidadesSivWinChild item in _cidadesSivWin)
            {
                _cidades.Add(new ItensTop10Cidades(item));
            }

            foreach (Top10ContatosSivWinChild item in _contatosSivWin)
            {
                _contatos.Add(new ItensTop10Contatos(item));
            }
        }

        /// <summary>
        /// Builds the SivPP WHERE text, runs the three SivPP view queries and merges each row into
        /// the shared lists by name, so a name found in both systems ends up with one summed count.
        /// </summary>
        private void ObterListasSivPP()
        {
            string commandTextAND = string.Empty;
            string filtro = string.Format("AberturaDataHora Between '{0}' and '{1}' ",
                                             _dataInicial.ToString("s"), 
                                             _dataFinal.AddDays(1).AddSeconds(-1).ToString("s"));

            switch (_tipoRelatorio)
            {
                case EnumTipoRelatorioSivWinSIVPP.LaudoGeral:
                    filtro += " AND TipoServico = 'OUTROS' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.Inmetro:
                    filtro += " AND (TipoServico = 'CIV' or TipoServico = 'CIPP') ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.Descontaminacao:
                    filtro += " AND TipoServico = 'Descontaminacao' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CIV:
                    filtro += " AND TipoServico = 'CIV' ";
                    break;

                case EnumTipoRelatorioSivWinSIVPP.CIPP:
                    filtro += " AND TipoServico = 'CIPP' ";
                    break;
            }
        
            switch (_contatoString)
            {
                case "CONTRATANTE":
                    commandTextAND = "Clientes";
                    break;

                case "PROPRIETÁRIO":
                    commandTextAND = "Proprietarios";
                    break;

                case "CONDUTOR":
                    commandTextAND = "Condutores";
                    break;

                case "INDICAÇÃO":
                    commandTextAND = "Indicacoes";
                    break;
            }

            _bairrosSivPP = Top10BairrosSivPPViewListInfo.GetTop10BairrosViewSivPPListInfo(
                                                        string.Format(filtro +
                                                        "AND Bairro != '' and Bairro != 'N/D' and Bairro != 'ND' and Status <> 'CA' ",
                                                        _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);
            
            _contatosSivPP = Top10ContatosSivPPViewListInfo.GetTop10ContatosSivPPViewListInfo(
                                                        string.Format(filtro +
                                                        " and Status <> 'CA' ",
                                                        _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);

            _cidadesSivPP = Top10CidadesSivPPViewListInfo.GetTop10CidadesSivPPViewListInfo(
                                                        string.Format(filtro +
                                                        "AND (Municipio != '' and Municipio != 'ND' and Municipio != 'N/D') AND Status != 'CA' ",
                                                        _dataInicial.ToString("s"), _dataFinal.AddDays(1).AddSeconds(-1).ToString("s")), commandTextAND);

            // Merges by an exact, case-sensitive name match. Every matching entry gets the count
            // added, not only the first, and a new entry is created only when none matched.
            // Example: if SivWin left Bairro A with 7, a SivPP row for A with 5 raises it to 12,
            // and a SivPP row for B with 3 is appended as a new entry.
            foreach (Top10BairrosSivPPChild item in _bairrosSivPP)
            {
                bool gravar = true;
                for (int i = 0; i < _bairros.Count; i++)
                {
                    if (_bairros[i].Bairro.Equals(item.Bairro))
                    {
                        _bairros[i].Qtde += item.Qtde;
                        gravar = false;
                    }
                }
                if (gravar)
                    _bairros.Add(new ItensTop10Bairros(item));
            }

            foreach (Top10CidadesSivPPChild item in _cidadesSivPP)
            {
                bool gravar = true;
                for (int i = 0; i < _cidades.Count; i++)
                {
                    if (_cidades[i].Municipio.Equals(item.Municipio))
                    {
                        _cidades[i].Qtde += item.Qtde;
                        gravar = false;
                    }
                }
                if(gravar)
                    _cidades.Add(new ItensTop10Cidades(item));
            }

            foreach (Top10ContatosSivPPChild item in _contatosSivPP)
            {
                bool gravar = true;
                for (int i = 0; i < _contatos.Count; i++)
                {
                    if (_contatos[i].Nome_RazaoSocial.Equals(item.Nome_RazaoSocial))
                    {
                        _contatos[i].Qtde += item.Qtde;
                        gravar = false;
                    }
                }
                if (gravar)
                    _contatos.Add(new ItensTop10Contatos(item));
            }
        }
    }
}
