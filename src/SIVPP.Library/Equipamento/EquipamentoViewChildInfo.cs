/*
 * Holds one read-only equipment row, copied field by field from a CSLA SafeDataReader that is
 * already positioned on that row. The internal Get factory calls the private constructor, which
 * runs FetchObject once. After that no member changes state, because every property is a getter
 * over a private field. SafeDataReader turns database nulls into type defaults, so a null column
 * leaves its property at an empty string, zero, false or Guid.Empty, the same values the field
 * initializers use. Any read failure is rethrown as DataReaderException, so a half-filled instance
 * is never returned.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Equipamento
{
    [Serializable()]
    public class EquipamentoViewChildInfo : ReadOnlyBase<EquipamentoViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        /// <summary>
        /// Marks Id as the primary key and not an identity column for designers and data-bound
        /// controls that inspect DataObjectField.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        private string _numeroEquipamento = string.Empty;
        public string NumeroEquipamento
        {
            get { return _numeroEquipamento; }
        }

        private string _equipamentoInspecao = string.Empty;
        public string EquipamentoInspecao
        {
            get { return _equipamentoInspecao; }
        }

        private string _tipoEquipamento = string.Empty;
        public string TipoEquipamento
        {
            get { return _tipoEquipamento; }
        }

        private string _fabricante = string.Empty;
        public string Fabricante
        {
            get { return _fabricante; }
        }

        /// <summary>
        /// Starts as an empty SmartDate whose empty state means DateTime.MinValue, so
        /// DataConstrucao returns DateTime.MinValue both before a fetch and when the column is
        /// null.
        /// </summary>
        private SmartDate _dataConstrucao = new SmartDate(true);
        public DateTime DataConstrucao
        {
            get { return _dataConstrucao.Date; }
        }

        private int _ano = 0;
        public int Ano
        {
            get { return _ano; }
        }

        private string _mes = string.Empty;
        public string Mes
        {
            get { return _mes; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        private string _renavam = string.Empty;
        public string Renavam
        {
            get { return _renavam; }
        }

        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        private bool _chassiRemarcado = false;
        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
        }

        private int _chassiTipoRemarcacao = 0;
        public int ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
        }

        private bool _verificaCarro0 = false;
        public bool VerificaCarro0
        {
            get { return _verificaCarro0; }
        }

        private string _codigoNiev = string.Empty;
        public string CodigoNiev
        {
            get { return _codigoNiev; }
        }

        private string _cronotacografo = string.Empty;
        public string Cronotacografo
        {
            get { return _cronotacografo; }
        }

        private string _aplicadorRevestimento = string.Empty;
        public string AplicadorRevestimento
        {
            get { return _aplicadorRevestimento; }
        }

        private int _qtdInspecao = 0;
        public int QtdInspecao
        {
            get { return _qtdInspecao; }
        }

        private decimal _calotas = 0;
        public decimal Calotas
        {
            get { return _calotas; }
        }

        private decimal _costados = 0;
        public decimal Costados
        {
            get { return _costados; }
        }

        private decimal _quebraOndas = 0;
        public decimal QuebraOndas
        {
            get { return _quebraOndas; }
        }

        private bool _espessuraMinimaNaoAplicavel = false;
        public bool EspessuraMinimaNaoAplicavel
        {
            get { return _espessuraMinimaNaoAplicavel; }
        }

        /// <summary>
        /// Has no raw getter; the value is only exposed as text through EspessuraMinimaString.
        /// </summary>
        private decimal _espessuraMinima = 0;

        /// <summary>
        /// Formats with the current culture and keeps the decimal's stored scale, so 3.50 under
        /// pt-BR gives "3,50 mm" and a null column gives "0 mm"; EspessuraMinimaNaoAplicavel is not
        /// consulted here.
        /// </summary>
        public string EspessuraMinimaString
        {
            get { return string.Format("{0} mm", _espessuraMinima); }
        }

        private bool _localizarMedidasEspessura = false;
        public bool LocalizarMedidasEspessura
        {
            get { return _localizarMedidasEspessura; }
        }

        /// <summary>
        /// Supplies the identity value the CSLA base class requests, which is the row's Guid, or
        /// Guid.Empty if the column was null.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads only the reader's current row, so the caller must already have called Read() and
        /// moves the reader on itself, once per row.
        /// </summary>
        internal static EquipamentoViewChildInfo Get(SafeDataReader dr)
        {
            return new EquipamentoViewChildInfo(dr);
        }

        private EquipamentoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Columns are looked up by name, so their order in the query does not matter, but each
        /// name must exist in the result set; an absent column or an incompatible type throws and
        /// is wrapped below.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _numeroOs = dr.GetString("NumeroOs");
                _numeroEquipamento = dr.GetString("NumeroEquipamento");
                _equipamentoInspecao = dr.GetString("EquipamentoInspecao");
                _tipoEquipamento = dr.GetString("TipoEquipamento");
                _fabricante = dr.GetString("Fabricante");
                // Passing true turns a null column into an empty SmartDate that reports
                // DateTime.MinValue.
                _dataConstrucao = dr.GetSmartDate("DataConstrucao", true);
                _ano = dr.GetInt32("Ano");
                _mes = dr.GetString("Mes");
                _placa = dr.GetString("Placa");
                _renavam = dr.GetString("Renavam");
                _chassi = dr.GetString("Chassi");
                _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                _verificaCarro0 = dr.GetBoolean("VerificaCarro0");
                _codigoNiev = dr.GetString("CodigoNiev");
                _cronotacografo = dr.GetString("Cronotacografo");
                _aplicadorRevestimento = dr.GetString("AplicadorRevestimento");
                _qtdInspecao = dr.GetInt32("QtdInspecao");
                _calotas = dr.GetDecimal("Calotas");
                _costados = dr.GetDecimal("Costados");
                _quebraOndas = dr.GetDecimal("QuebraOndas");
                _espessuraMinimaNaoAplicavel = dr.GetBoolean("EspessuraMinimaNaoAplicavel");
                _espessuraMinima = dr.GetDecimal("EspessuraMinima");
                _localizarMedidasEspessura = dr.GetBoolean("LocalizarMedidasEspessura");
            }
            catch (Exception ex)
            {
                // Every exception from the reads goes into DataReaderException, so callers see one
                // exception type for any row-mapping failure.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
