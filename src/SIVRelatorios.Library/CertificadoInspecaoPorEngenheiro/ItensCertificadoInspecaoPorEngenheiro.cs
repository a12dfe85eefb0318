/*
 * Holds one row of the per-engineer certificate report, built from a CI, CIV or CIPP view child
 * through the matching constructor. Each constructor copies its source fields into the same
 * private fields, so the three certificate kinds share one shape and can be compared with the same
 * string checks. Two getters fill gaps when read: CsvNumero and PlacaOuChassi substitute fallback
 * values and write them back into their fields.
 */
using System;

namespace SIVRelatorios.Library.CertificadoInspecaoPorEngenheiro
{
    [Serializable()]
    public class ItensCertificadoInspecaoPorEngenheiro
    {
        #region Propiedades

        private DateTime _emitidoDataHora;
        public DateTime EmitidoDataHora
        {
            get { return _emitidoDataHora; }
        }

        /// <summary>
        /// Date only; the time that drives the report's sort is dropped from the text.
        /// </summary>
        public string EmitidoDataHoraString
        {
            get { return _emitidoDataHora.ToString("dd/MM/yyyy"); }
        }

        private string _numeroCICIVCIPP = string.Empty;
        public string NumeroCICIVCIPP
        {
            get { return _numeroCICIVCIPP; }            
        }

        private string _numeroOrdemServico = string.Empty;
        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        private string _csvNumero = string.Empty;
        public string CsvNumero
        {
            get 
            {
                // Null or empty becomes - and is stored, so later reads return - directly. CIV and
                // CIPP rows never set this field, so for them it always reads -.
                if (string.IsNullOrEmpty(_csvNumero))
                {
                    _csvNumero = "-";
                }

                return _csvNumero; 
            }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// Falls back from plate to chassis to -. The result is written into _placa, so after the
        /// first read Placa also returns it: with an empty plate and chassis X, both PlacaOuChassi
        /// and Placa then give X.
        /// </summary>
        public string PlacaOuChassi
        {
            get 
            {
                if (string.IsNullOrEmpty(_placa))
                {
                    if (string.IsNullOrEmpty(_chassi))
                    {
                        _placa = "-";
                    }
                    else
                    {
                        _placa = _chassi;
                    }
                }
                
                return _placa; 
            }
        }

        private string _responsavelInspecaoNome = string.Empty;
        public string ResponsavelInspecaoNome
        {
            get { return _responsavelInspecaoNome; }
        }

        private string _responsavelInspecaoCpf = string.Empty;
        public string ResponsavelInspecaoCpf
        {
            get { return _responsavelInspecaoCpf; }
        }

        /// <summary>
        /// For CI this holds the ToString text of the view's status; for CIV and CIPP it holds the
        /// view's approval text, so its values differ by certificate kind.
        /// </summary>
        private string _inspecaoStatus = string.Empty;
        public string InspecaoStatus
        {
            get { return _inspecaoStatus; }            
        }

        private string _servicoDescricao = string.Empty;
        public string ServicoDescricao
        {
            get { return _servicoDescricao; }
        }

        private string _servicoTipo = string.Empty;
        public string ServicoTipo
        {
            get { return _servicoTipo; }
        }
        #endregion

        #region Construtores

        public ItensCertificadoInspecaoPorEngenheiro(Views.CertificadoInspecaoPorEngenheiro.CI.CIPorEngenheiroViewChild item)
        {
            // CI rows are dated by emission, while CIV and CIPP rows are dated by inspection
            // conclusion; this value is what the report sorts on.
            _emitidoDataHora = item.InspecaoEmissaoDataHora;
            _csvNumero = item.CsvNumero;
            _chassi = item.Chassi;
            _responsavelInspecaoCpf = item.InspecaoConfirmadoCpf;
            _responsavelInspecaoNome = item.InspecaoConfirmadoNome;
            // The numeric CI and service-order numbers are stored as strings, so every kind shares
            // string fields and the report's string comparisons.
            _numeroCICIVCIPP = item.NumeroCI.ToString();
            _numeroOrdemServico = item.NumeroOrdemServico.ToString();
            _placa = item.Placa;
            _inspecaoStatus = item.InspecaoStatus.ToString();
            _servicoDescricao = item.TipoCsvNome;
            _servicoTipo = item.ServicoTipo;
        } 

        public ItensCertificadoInspecaoPorEngenheiro(Views.CertificadoInspecaoPorEngenheiro.CIV.CIVPorEngenheiroViewChild item)
        {
            _emitidoDataHora = item.InspecaoConclusaoDataHora;
            _chassi = item.Chassi;
            _responsavelInspecaoCpf = item.ResponsavelInspecaoCpf;
            _responsavelInspecaoNome = item.ResponsavelInspecaoNome;
            _numeroCICIVCIPP = item.NumeroCIV;
            _numeroOrdemServico = item.NumeroOrdemServico;
            _placa = item.Placa;
            _servicoDescricao = item.ServicoDescricao;
            _servicoTipo = item.TipoServico;
            // No CSV number is mapped for CIV, or for CIPP below, so _csvNumero stays empty until
            // CsvNumero reads it.
            _inspecaoStatus = item.IspecaoAprovadoString;
        } 

        public ItensCertificadoInspecaoPorEngenheiro(Views.CertificadoInspecaoPorEngenheiro.CIPP.CIPPPorEngenheiroViewChild item)
        {
            _emitidoDataHora = item.InspecaoConclusaoDataHora;
            _chassi = item.Chassi;
            _responsavelInspecaoCpf = item.ResponsavelInspecaoCpf;
            _responsavelInspecaoNome = item.ResponsavelInspecaoNome;
            _numeroCICIVCIPP = item.NumeroCIPP;
            _numeroOrdemServico = item.NumeroOrdemServico;
            _placa = item.Placa;
            _servicoDescricao = item.ServicoDescricao;
            _servicoTipo = item.TipoServico;
            _inspecaoStatus = item.IspecaoAprovadoString;
        } 
        #endregion
    }
}
