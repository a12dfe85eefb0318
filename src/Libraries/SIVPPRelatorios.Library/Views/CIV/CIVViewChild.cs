/*
 * Holds one read-only row of the CIV report view. CIVViewList calls the internal factory once per
 * reader row, and the private constructor passes the reader through Fetch to FetchObject, which
 * copies the columns into fields in one pass. The properties return those fields, except for two
 * kinds of derived value. The status code and text come from the status enum, and the cancellation
 * flag comes from the service order status.
 */
using Csla.Data;
using System;
using System.Text;

namespace SIVRelatorios.Library.Views.CIV
{
    public class CIVViewChild : Csla.ReadOnlyBase<CIVViewChild>
    {
        #region Atributos

        string _numeroCIV = string.Empty;
        DateTime _inspecaoConclusaoDataHora;
        string _tipoServico = string.Empty;
        string _descricaoServico = string.Empty;
        string _numeroOrdemServico = string.Empty;
        int _numeroNotaFiscal;
        string _placa = string.Empty;
        string _chassi = string.Empty;
        string _estadoString = string.Empty;
        SIVPP.Library.Controle.StatusControleEnum _estadoEnum;
        string _motivo = String.Empty;
        string _situacaoOrdemServico = string.Empty;
        string _marcaModelo = String.Empty;
        string _especieTipo = String.Empty;
        int _anoFabricacao;
        int _capacidadePassageiros;
        string _nomeProprietario = String.Empty;

        #endregion

        #region Propriedades

        public string NumeroCIV
        {
            get { return _numeroCIV; }
        }

        public DateTime InspecaoConclusaoDataHora
        {
            get { return _inspecaoConclusaoDataHora; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string DescricaoServico
        {
            get { return _descricaoServico; }
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public string EstadoString
        {
            get { return _estadoString; }
        }

        public SIVPP.Library.Controle.StatusControleEnum EstadoEnum
        {
            get { return _estadoEnum; }
        }

        /// <summary>
        /// EstadoCodigo and EstadoValor are looked up from _estadoEnum on every read, so they
        /// follow the mapped enum rather than EstadoString.
        /// </summary>
        public string EstadoCodigo
        {
            get { return SIVPP.Library.Controle.StatusControleListValue.GetCodigo(_estadoEnum); }
        }

        public string EstadoValor
        {
            get { return SIVPP.Library.Controle.StatusControleListValue.GetValor(_estadoEnum); }
        }

        public string Motivo
        {
            get { return _motivo; }            
        }

        /// <summary>
        /// True only for a service order status of exactly "CA"; the comparison is ordinal and
        /// case-sensitive.
        /// </summary>
        public bool Cancelado
        {
            get
            {
                if (_situacaoOrdemServico.Equals("CA"))
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }

        public string SituacaoOrdemServico
        {
            get { return _situacaoOrdemServico; }
        }

        /// <summary>
        /// CSLA treats the service order number as this object's identity, not the CIV number.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string EspecieTipo
        {
            get { return _especieTipo; }
        }

        public string NomeProprietario
        {
            get { return _nomeProprietario; }
        }

        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }

        public int CapacidadePassageiros
        {
            get { return _capacidadePassageiros; }
        }
        #endregion

        #region Métodos

        /// <summary>
        /// Invoked by CIVViewList for the row the reader is currently on; the private constructor
        /// leaves this as the only way to create an instance.
        /// </summary>
        internal static CIVViewChild GetCIVViewChild(Csla.Data.SafeDataReader dr)
        {
            return new CIVViewChild(dr);
        }

        private CIVViewChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// SafeDataReader yields an empty string, zero or DateTime.MinValue for null columns, so
        /// none of these fields ends up null.
        /// </summary>
        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            _numeroCIV = dr.GetString("NumeroCIV");
            _inspecaoConclusaoDataHora = dr.GetDateTime("InspecaoConclusaoDataHora");
            _tipoServico = dr.GetString("TipoServico");
            _descricaoServico = dr.GetString("DescricaoServico");
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _estadoString = dr.GetString("Estado");
            // The same Estado column is kept as raw text and also converted to the enum that backs
            // EstadoCodigo and EstadoValor.
            _estadoEnum = SIVPP.Library.Controle.StatusControleListValue.GetEnum(dr.GetString("Estado"));
            _motivo = dr.GetString("Motivo");
            _situacaoOrdemServico = dr.GetString("SituacaoOrdemServico");
            _marcaModelo = dr.GetString("MarcaModelo");
            _especieTipo = dr.GetString("EspecieTipo");
            // Capacity arrives as a double and is converted through its text. A whole value such
            // as 44.0 prints as "44" and becomes 44, while 44.5 fails int.TryParse and leaves 0.
            int.TryParse(dr.GetDouble("CapacidadePassageiros").ToString(), out _capacidadePassageiros);
            _anoFabricacao = dr.GetInt32("AnoFabricacao");
            _nomeProprietario = dr.GetString("NomeProprietario");

        }
        #endregion
    }
}
