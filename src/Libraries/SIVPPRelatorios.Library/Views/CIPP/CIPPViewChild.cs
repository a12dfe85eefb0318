/*
 * Holds one read-only row of the CIPP report view. CIPPViewList calls the internal factory once
 * per reader row, and the private constructor passes the reader through Fetch to FetchObject,
 * which fills every field in a single pass. Nothing is written after that. The properties either
 * return those fields or derive values from them: the status code and text come from the status
 * enum, the cancellation flag from the service order status, and a plate-or-chassis choice from
 * the plate field. PlacaOuChassiOuEquipamento is fixed at load time by falling back from plate to
 * chassis to equipment number.
 */
using System;
using System.Text;
using Csla;
using SIVPP.Library.Controle;

namespace SIVRelatorios.Library.Views.CIPP
{
    /// <summary>
    /// Read-only CSLA object with no setters; FetchObject is the only place that writes its state.
    /// </summary>
    public class CIPPViewChild : ReadOnlyBase<CIPPViewChild>
    {
        #region Atributos

        string _numeroCIPP = string.Empty;
        DateTime _inspecaoConclusaoDataHora;
        string _tipoServico = string.Empty;
        string _descricaoServico = string.Empty;
        string _numeroOrdemServico = string.Empty;
        int _numeroNotaFiscal;
        string _placa = string.Empty;
        string _chassi = string.Empty;
        string _estadoString = string.Empty;
        StatusControleEnum _estado;
        string _situacaoOrdemServico = string.Empty;
        string _especiesTiposVeiculoDescricao = string.Empty;
        string _veiculoMarcaModeloVersao = string.Empty;
        string _equipamentoNumero = string.Empty;
        string _placaOuChassiOuEquipamento = string.Empty;
        string _motivo = string.Empty;
        string _nomeProprietario = string.Empty;
        int _anoFabricacao;
        int _capacidadePassageiros;
        #endregion

        #region Propriedades

        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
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

        public StatusControleEnum Estado
        {
            get { return _estado; }
        }

        /// <summary>
        /// EstadoCodigo and EstadoValor are computed from _estado through StatusControleListValue
        /// on each read, so they follow the mapped enum rather than the raw EstadoString text.
        /// </summary>
        public string EstadoCodigo
        {
            get { return StatusControleListValue.GetCodigo(_estado); }
        }

        public string EstadoValor
        {
            get { return StatusControleListValue.GetValor(_estado); }
        }

        /// <summary>
        /// True only when the service order status is exactly "CA"; string Equals is ordinal and
        /// case-sensitive, so "ca" or " CA" give false.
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

        public string EspeciesTiposVeiculoDescricao
        {
            get { return _especiesTiposVeiculoDescricao; }
        }

        public string VeiculoMarcaModeloVersao
        {
            get { return _veiculoMarcaModeloVersao; }
        }

        public string EquipamentoNumero
        {
            get { return _equipamentoNumero; }
        }

        public string Motivo
        {
            get { return _motivo; }
        }

        /// <summary>
        /// Falls back to the chassis only when the plate is null or empty; a plate of "-" is
        /// returned as it stands, unlike the load-time fallback in FetchObject that treats "-" as
        /// missing.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (String.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }
                return _placa;
            }
        }

        public string PlacaOuChassiOuEquipamento
        {
            get { return _placaOuChassiOuEquipamento; }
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
        /// CSLA uses this value as the object's identity, and here that is the service order
        /// number, not the CIPP number.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        /// <summary>
        /// Called by CIPPViewList while the reader is positioned on a row; the constructor is
        /// private, so rows can only be built through here.
        /// </summary>
        internal static CIPPViewChild GetCIPPViewChild(Csla.Data.SafeDataReader dr)
        {
            return new CIPPViewChild(dr);
        }

        private CIPPViewChild(Csla.Data.SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(Csla.Data.SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(Csla.Data.SafeDataReader dr)
        {
            // SafeDataReader returns an empty string, zero or DateTime.MinValue for null columns,
            // so these fields are never null after loading.
            _numeroCIPP = dr.GetString("NumeroCIPP");
            _inspecaoConclusaoDataHora = dr.GetDateTime("InspecaoConclusaoDataHora");
            _tipoServico = dr.GetString("TipoServico");
            _descricaoServico = dr.GetString("DescricaoServico");
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _equipamentoNumero = dr.GetString("EquipamentoNumero");
            _placaOuChassiOuEquipamento = dr.GetString("Placa");
            
            // A plate that is "-" (leading blanks ignored) or empty counts as missing, so the
            // chassis is tried, and the same test then moves on to the equipment number. Example:
            // Placa " -", Chassi "", EquipamentoNumero "E7" gives "E7", while Placa "ABC1234"
            // stops at the first step.
            if (_placaOuChassiOuEquipamento.TrimStart().Equals("-") || String.IsNullOrEmpty(_placaOuChassiOuEquipamento))
            {
                _placaOuChassiOuEquipamento = dr.GetString("Chassi");
            }
            if (_placaOuChassiOuEquipamento.TrimStart().Equals("-") || String.IsNullOrEmpty(_placaOuChassiOuEquipamento))
            {
                _placaOuChassiOuEquipamento = dr.GetString("EquipamentoNumero");
            }

            _estadoString = dr.GetString("Estado");
            // The raw text is kept in _estadoString and the same column is also mapped to the
            // enum, so both forms of the status come from one value.
            _estado = StatusControleListValue.GetEnum(dr.GetString("Estado"));
            _motivo = dr.GetString("Motivo");
            _situacaoOrdemServico = dr.GetString("SituacaoOrdemServico");
            _especiesTiposVeiculoDescricao = dr.GetString("EspecieTipoVeiculo");
            _veiculoMarcaModeloVersao = dr.GetString("MarcaModeloVersao");
            // The column is read as a double and converted through its text. 44.0 prints as "44"
            // and parses to 44, but 44.5 prints with a decimal separator, fails int.TryParse and
            // leaves 0.
            int.TryParse(dr.GetDouble("CapacidadePassageiros").ToString(), out _capacidadePassageiros);
            _anoFabricacao = dr.GetInt32("AnoFabricacao");
            _nomeProprietario = dr.GetString("NomeProprietario");
        }
        #endregion
    }
}
