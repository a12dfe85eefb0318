/*
 * Loads read-only seal report rows from the RelatoriosSiv_SivWin_Selos_View view into a CSLA list.
 * GetPorPeriodo builds a WHERE fragment and calls DataPortal.Fetch, which runs DataPortal_Fetch;
 * that opens a connection and lets ExecuteFetch turn each row into a SeloViewChild. Each child
 * fills its fields once in FetchObject, taking a Serpro column when the main column is empty, and
 * then only exposes them through getters, some combined for display.
 */
using System;
using Csla;
using Csla.Data;
using System.Data.SqlClient;

namespace SIVRelatorios.Library.Views.Selos
{
    /// <summary>
    /// One row of the seals view, built only from an open SafeDataReader through
    /// GetSeloViewChildInfo; its fields are set once in FetchObject and only read afterwards.
    /// </summary>
    public class SeloViewChild : ReadOnlyBase<SeloViewChild>
    {
        #region Atributos
        private  string _numeroSelo = string.Empty;
        private int _numeroOrdemServico;
        private int _numeroNotaFiscal;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private int _numeroCI;
        private DateTime _emitidoDataHora;
        private int _denatranCsvNumero;
        private int _denatranCsvDigitoVerificador;
        private string _marcaModelo = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _especieVeiculo = string.Empty;
        private string _portaria = string.Empty;
        private int _portariaId;
        #endregion

        #region Propriedades
        public  string NumeroSelo
        {
            get { return _numeroSelo; }
        }

        public int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public  int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }

        public  string Placa
        {
            get { return _placa; }
        }

        public  string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// A non-empty plate always wins; when the plate is null or empty the chassis is returned,
        /// e.g. plate "" and chassis "X1" give "X1".
        /// </summary>
        public string PlacaOuChassi
        {
            get 
            {
                if (string.IsNullOrEmpty(_placa))
                    return _chassi;
                else
                    return _placa;               
            }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public int NumeroCI
        {
            get { return _numeroCI; }
        }

        public DateTime EmitidoDataHora
        {
            get { return _emitidoDataHora; }
        }

        public int DenatranCsvNumero
        {
            get { return _denatranCsvNumero; }
        }

        public int DenatranCsvDigitoVerificador
        {
            get { return _denatranCsvDigitoVerificador; }
        }

        /// <summary>
        /// No padding: number 123 and digit 4 give "123 - 4", and a row with neither part gives "0
        /// - 0".
        /// </summary>
        public string CSV
        {
            get { return _denatranCsvNumero.ToString() + " - " + _denatranCsvDigitoVerificador.ToString(); }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        public string EspecieVeiculo
        {
            get { return _especieVeiculo; }
        }

        /// <summary>
        /// Species comes first, then type; with both empty the result is " - ".
        /// </summary>
        public string EspecieTipoVeiculo
        {
            get { return _especieVeiculo + " - " + _tipoVeiculo; }
        }

        public string Portaria
        {
            get { return _portaria; }
        }

        public int PortariaId
        {
            get { return _portariaId; }
        } 
        #endregion

        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        internal static SeloViewChild GetSeloViewChildInfo(SafeDataReader dr)
        {
            return new SeloViewChild(dr);
        }

        private SeloViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Column names must match the view. SafeDataReader gives empty strings and zeros for
        /// database nulls, and the IsNullOrEmpty and == 0 fallbacks below depend on that.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroSelo = dr.GetString("NumeroSelo");
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
           
            // An empty CSV type name is replaced by the Serpro column; species, brand/model and
            // vehicle type use the same fallback.
            if (string.IsNullOrEmpty(_tipoCsvNome))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            
            _emitidoDataHora = dr.GetDateTime("EmitidoDataHora");
            _especieVeiculo = dr.GetString("EspecieVeiculo");

            if (string.IsNullOrEmpty(_especieVeiculo))
                _especieVeiculo = dr.GetString("EspecieVeiculoSerpro");

            _marcaModelo = dr.GetString("MarcaModelo");

            if (string.IsNullOrEmpty(_marcaModelo))
                _marcaModelo = dr.GetString("MarcaModeloSerpro");

            
            _portaria = dr.GetString("Portaria");
            _portariaId = dr.GetInt32("PortariaId");

            _tipoVeiculo = dr.GetString("TipoVeiculo");
            if (string.IsNullOrEmpty(_tipoVeiculo))
                _tipoVeiculo = dr.GetString("TipoVeiculoSerpro");

            _especieVeiculo = dr.GetString("EspecieVeiculo");
            if (string.IsNullOrEmpty(_especieVeiculo))
                _especieVeiculo = dr.GetString("EspecieVeiculoSerpro");

            _numeroCI = dr.GetInt32("NumeroCI"); 
            _denatranCsvNumero = dr.GetInt32("DenatranCsvNumero");
            _denatranCsvDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador");
            string numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");

            // When both Denatran parts are zero, the digit comes from the Serpro CSV text. This
            // must run before the number is filled below, because it tests _denatranCsvNumero ==
            // 0. For a 15-character Serpro string, characters 9 to 14 become the digit and 0 to 8
            // the number; a 9 to 14 character string fills only the number. int.Parse throws on
            // non-numeric characters, which ends the whole fetch.
            if (_denatranCsvDigitoVerificador == 0 && _denatranCsvNumero == 0 && numeroCsvSerpro.Length >= 15)
                _denatranCsvDigitoVerificador = int.Parse(numeroCsvSerpro.Substring(9, 6));

            if (_denatranCsvNumero == 0 && numeroCsvSerpro.Length >= 9)
                _denatranCsvNumero = int.Parse(numeroCsvSerpro.Substring(0, 9));
        }
    }

    [Serializable()]
    public class SeloViewList : ReadOnlyListBase<SeloViewList, SeloViewChild>
    {
        private SeloViewList() { }

        private static SeloViewList GetSeloViewListInfo(string filter)
        {
            return DataPortal.Fetch<SeloViewList>(new FilterCriteria(filter));
        }

        /// <summary>
        /// Called by the CSLA data portal. Change events are silenced and IsReadOnly is cleared so
        /// Add works while loading; both are set back once the connection block ends.
        /// </summary>
        private void DataPortal_Fetch(FilterCriteria criteria)
        {
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;
            using (var cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                ExecuteFetch(cn, criteria);
            }

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }

        private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
        {
            // With an empty filter every row is read. Otherwise the filter is appended after WHERE
            // as raw SQL, so it may carry its own ORDER BY.
            string commandText = "SELECT * FROM RelatoriosSiv_SivWin_Selos_View";

            if (criteria.Filter != string.Empty)
                commandText += " WHERE " + criteria.Filter;

            using (var cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.Text;
                cm.CommandText = commandText;
                using (var dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    while (dr.Read())
                    {
                        this.Add(SeloViewChild.GetSeloViewChildInfo(dr));
                    }
                }
            }
        }

        public static SeloViewList GetPorPeriodo(DateTime dataInicial, DateTime dataFinal)
        {
            // Keeps rows whose TipoServico is neither 'LA' nor 'SA' and whose StatusInspecao is 1,
            // with EmitidoDataHora in the range, sorted by NumeroSelo. BETWEEN includes both ends,
            // so the time of day on dataFinal limits the last rows.
            return GetSeloViewListInfo(string.Format(" (TipoServico <> 'LA' AND TipoServico <> 'SA') AND EmitidoDataHora Between '{0}' and '{1}' AND StatusInspecao = 1 ORDER BY {2} ", dataInicial.ToString("s"), dataFinal.ToString("s"), "NumeroSelo"));
        }

        [Serializable()]
        private class FilterCriteria
        {
            public string Filter = string.Empty;

            public FilterCriteria(string filter)
            {
                Filter = filter;
            }
        }
    }
}
