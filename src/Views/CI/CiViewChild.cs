/*
 * Holds one read-only row of the CI view, filled once from a SafeDataReader and then exposed
 * through get-only properties. CiViewList calls the internal GetCiViewChild for each row, which
 * runs the private constructor, Fetch and FetchObject in that order. After that, only the
 * NumeroCsvSerpro getter changes a field. Several values fall back to a second column when the
 * first is empty or below 1. Some properties derive display values, such as PlacaOuChassi,
 * Cancelado and the formatted return date.
 */
using System;
using Csla;
using Csla.Data;
using System.Data;

namespace SIVRelatorios.Library.Views.CI
{
    public class CiViewChild : ReadOnlyBase<CiViewChild>
    {
        #region Attributes

        private int _numeroOrdemServico = 0;
        private String _portaria = String.Empty;
        private String _placa = String.Empty;
        private String _chassi = String.Empty;
        private int _numeroNotaFiscal = 0;
        private String _tipoCsvNome = String.Empty;
        private int _numeroCsv = 0;
        private String _marcaModelo = String.Empty;
        private String _numeroCsvSerpro = String.Empty;
        private String _especie = String.Empty;
        private String _tipo = String.Empty;
        /// <summary>
        /// The field is built with SmartDate(false), so an empty date counts as the largest date
        /// rather than the smallest. FetchObject passes this EmptyIsMin setting on to GetSmartDate,
        /// so a missing column keeps the same behaviour.
        /// </summary>
        private SmartDate _dataLimiteRetorno = new SmartDate(false);
        private bool _tabelaCertificadoCancelado = false;
        private String _tabelaCertificadoCanceladoMotivo = String.Empty;
        private String _numeroSelo = String.Empty;
        private int _statusServico = 0;
        private int _statusInspecao = 0;
        private int _numeroCI = 0;
        private DateTime _emitidoDataHora = DateTime.MinValue;
        private DateTime _aberturaDataHora = DateTime.MinValue;
        private int _anoFabricacao = 0;
        private int _capacidadePassageiros = 0;
        private String _nomeProprietario = String.Empty;
        private DateTime _inspecaoEmissaoDataHora = DateTime.MinValue;
        private String _denatranCsvDigitoVerificador = String.Empty;

        #endregion
        
        public String NumeroSelo
        {
            get
            {
                return _numeroSelo;
            }
        }
        
        public String TabelaCertificadoCanceladoMotivo
        {
            get
            {
                return _tabelaCertificadoCanceladoMotivo;
            }
        }
        
        public int NumeroOrdemServico
        {
            get
            {
                return _numeroOrdemServico;
            }
        }
        
        public int NumeroNotaFiscal
        {
            get
            {
                return _numeroNotaFiscal;
            }
        }
        
        public int NumeroCsv
        {
            get
            {
                return _numeroCsv;
            }
        }
        
        public String NumeroCsvSerpro
        {
            get
            {
                // With a nonzero NumeroCsv the value is built as number, hyphen and check digit.
                // For example, NumeroCsv 123 with digit byte 4 gives "123-4". Because the digit
                // comes from a SafeDataReader byte, a null digit column shows as "123-0".
                if (_numeroCsv!=0)
                {
                    return string.Format("{0}-{1}", _numeroCsv.ToString(), _denatranCsvDigitoVerificador.ToString());
                }
                // Otherwise the stored NumeroCsvSerpro is passed through RemoveMask and then
                // RenderMask with the pattern below. The result is written back to the field, so
                // every later read runs the same two calls on the already rendered text.
                _numeroCsvSerpro = Otimiza.MaskedString.RemoveMask(_numeroCsvSerpro);
                _numeroCsvSerpro = Otimiza.MaskedString.RenderMask(_numeroCsvSerpro, "#########-##/####");
                return _numeroCsvSerpro;
            }
        }
        
        public int StatusServico
        {
            get
            {
                return _statusServico;
            }
        }
        
        public String MarcaModelo
        {
            get
            {
                return _marcaModelo;
            }
        }
        
        public bool TabelaCertificadoCancelado
        {
            get
            {
                return _tabelaCertificadoCancelado;
            }
        }
        
        public String Portaria
        {
            get
            {
                return _portaria;
            }
        }
        
        public String Especie
        {
            get
            {
                return _especie;
            }
        }
        
        public String Tipo
        {
            get
            {
                return _tipo;
            }
        }
        
        public String Placa
        {
            get
            {
                return _placa;
            }
        }

        public String Chassi
        {
            get
            {
                return _chassi;
            }
        }
        
        public String PlacaOuChassi
        {
            get
            {
                // The chassi is returned only when the plate is null or empty.
                if (String.IsNullOrEmpty(_placa))
                    return _chassi;
                return _placa;
            }
        }
        
        public String TipoCsvNome
        {
            get
            {
                return _tipoCsvNome;
            }
        }
        
        public int NumeroCI
        {
            get
            {
                return _numeroCI;
            }
        }
        
        public DateTime EmitidoDataHora
        {
            get
            {
                return _emitidoDataHora;
            }
        }
        
        public Boolean Cancelado
        {
            get
            {
                // Only StatusServico 2 counts as cancelled; every other value, including the
                // default 0, returns false.
                if (_statusServico == 2)
                    return true;
                else
                    return false;
            }
        }

        public DateTime DataLimiteRetorno
        {
            get
            {
                // Date of an empty SmartDate follows the empty-is-max setting chosen for the
                // field. A row without a return limit therefore yields the largest date here and
                // in DataLimiteRetornoString.
                return _dataLimiteRetorno.Date;
            }
        }

        public String DataLimiteRetornoString
        {
            get
            {
                return _dataLimiteRetorno.Date.ToString("dd/MM/yyyy");
            }
        }

        public DateTime AberturaDataHora
        {
            get
            {
                return _aberturaDataHora;
            }
        }
        
        public String NomeProprietario
        {
            get
            {
                return _nomeProprietario;
            }
        }
        
        public int AnoFabricacao
        {
            get
            {
                return _anoFabricacao;
            }
        }
        
        public int CapacidadePassageiros
        {
            get
            {
                return _capacidadePassageiros;
            }
        }

        /// <summary>
        /// Gets the value of the business object
        /// key property.
        /// </summary>
        protected override object GetIdValue()
        {
            // The service order number is the identity value the framework reads through
            // GetIdValue for this object.
            return _numeroOrdemServico;
        }

        public DateTime InspecaoEmissaoDataHora
        {
            get
            {
                return _inspecaoEmissaoDataHora;
            }
        }

        public String DenatranCsvDigitoVerificador
        {
            get
            {
                return _denatranCsvDigitoVerificador;
            }
        }

        #region Factory Methods

        /// <summary>
        /// The reader must already be positioned on a row, because FetchObject reads columns by
        /// name and never calls Read.
        /// </summary>
        internal static CiViewChild GetCiViewChild(SafeDataReader dr)
        {
            return new CiViewChild(dr);
        }

        private CiViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
        }
        #endregion

        #region Object Data
        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into empty strings and zeros, and the fallback
            // checks below rely on this. An empty text column, or a number below 1, makes the code
            // read the matching Serpro-suffixed column instead.
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _numeroCsv = dr.GetInt32("NumeroCsv");
            _numeroCsvSerpro = dr.GetString("NumeroCsvSerpro");
            _portaria = dr.GetString("Portaria");

            _marcaModelo = dr.GetString("MarcaModelo");
            if (String.IsNullOrEmpty(_marcaModelo))
                _marcaModelo = dr.GetString("MarcaModeloSerpro");

            _especie = dr.GetString("EspecieVeiculo");
            if (String.IsNullOrEmpty(_especie))
                _especie = dr.GetString("EspecieVeiculoSerpro");

            _tipo = dr.GetString("TipoVeiculo");
            if (String.IsNullOrEmpty(_tipo))
                _tipo = dr.GetString("TipoVeiculoSerpro");

            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            if (String.IsNullOrEmpty(_tipoCsvNome))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");

            _numeroCI = dr.GetInt32("NumeroCI");

            _emitidoDataHora = dr.GetDateTime("EmitidoDataHora");

            // StatusServico and StatusInspecao are read with GetByte, so those columns must be
            // single-byte values; each byte is widened into the int field.
            _statusServico = dr.GetByte("StatusServico");
            _dataLimiteRetorno = dr.GetSmartDate("DataLimiteRetorno", _dataLimiteRetorno.EmptyIsMin, System.DateTimeKind.Local);
            _tabelaCertificadoCancelado = dr.GetBoolean("TabelaCertificadoCancelado");
            _tabelaCertificadoCanceladoMotivo = dr.GetString("TabelaCertificadoCanceladoMotivo");
            _numeroSelo = dr.GetString("NumeroSelo");
            _statusInspecao = dr.GetByte("StatusInspecao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _capacidadePassageiros = dr.GetInt32("CapacidadePassageiros");
            // A zero or negative capacity, including a null read as 0, is treated as missing and
            // replaced from CapacidadePassageirosSerpro. The manufacturing year below follows the
            // same rule.
            if (_capacidadePassageiros < 1)
                _capacidadePassageiros = dr.GetInt32("CapacidadePassageirosSerpro");

            _anoFabricacao = dr.GetInt32("AnoFabricacao");
            if (_anoFabricacao < 1)
                _anoFabricacao = dr.GetInt32("AnoFabricacaoSerpro");

            _nomeProprietario = dr.GetString("NomeProprietario");
            _inspecaoEmissaoDataHora = dr.GetDateTime("InspecaoEmissaoDataHora");
            // The check digit is read as a byte and turned into its decimal text, so 7 becomes
            // "7". NumeroCsvSerpro joins it to NumeroCsv.
            _denatranCsvDigitoVerificador = dr.GetByte("DenatranCsvDigitoVerificador").ToString();
        }
        #endregion

    }
}
