/*
 * Represents one row of the SivWin vehicle services query, filled from a SafeDataReader through
 * NewServicosPorVeiculoViewChildInfo. Several fields use fallbacks: when a primary column is
 * empty, a secondary column is read instead, so one property can show values from different
 * columns from row to row. The status byte is kept both as text and as a StatusServico enum value.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{  
    public class ServicosPorVeiculoSivWinViewChildInfo
    {
        private string _servicoNumero = string.Empty;
        /// <summary>
        /// Holds DateTime.MaxValue until the fetch reads AberturaDataHora.
        /// </summary>
        private DateTime _aberturaDataHora = DateTime.MaxValue;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoServico = string.Empty;
        private decimal _valorServico;
        private decimal _valorBrutoServico;
        private string _subGrupoDescricao = string.Empty;
        /// <summary>
        /// Read as bytes but stored as int, so the values stay in the 0 to 255 range.
        /// </summary>
        private int _situacaoVeiculo;
        private int _statusInspecao;
        private int _inspecaoId = 0;
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _servicoStatus = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _portariaSubGrupoNomeProjeto = string.Empty;
        private string _renavam = string.Empty;
        private string _csvSerpro = string.Empty;
        private string _csvPdfArquivoNome = string.Empty;
        private bool _csvAssinadoSerpro;
        /// <summary>
        /// Holds the same byte as _servicoStatus, cast to the enum. A code with no matching member
        /// prints as its number in StatusString.
        /// </summary>
        private SIV.Library.Servicos.StatusServico _statusServicoEnum;
        
        public string StatusString
        {
            get { return _statusServicoEnum.ToString(); }
        }

        //Servico cancelado
        public bool Cancelado
		{
			get 
			{
                // _servicoStatus is the decimal text of the status byte, so only code 2 counts as
                // cancelled.
                if (_servicoStatus.Equals("2"))
						return true;
					else
						return false;
			}
		}

        public DateTime AberturaDataHora { get { return _aberturaDataHora; } }
        public string ServicoNumero { get { return _servicoNumero; } }
        public string Placa { get { return _placa; } }
        public string Chassi { get { return _chassi; } }
        public string TipoCsvNome { get { return _tipoCsvNome; } }
        public string TipoLaudoNome { get { return _tipoLaudoNome; } }
        public string ServicoStatus { get { return _servicoStatus; } }
        public decimal ValorServico { get { return _valorServico; } }
        public decimal ValorBrutoServico { get { return _valorBrutoServico; } }
        public string SubGrupoDescricao { get { return _subGrupoDescricao; } }
        public int SituacaoVeiculo { get { return _situacaoVeiculo; } }
        public int StatusInspecao { get { return _statusInspecao; } }
        public int InspecaoId { get { return _inspecaoId; } }
        public string TipoServico { get { return _tipoServico; } }
        public string ProjetoSisLitIdentificacao { get { return _projetoSisLitIdentificacao; } }
        public string PortariaSubGrupoNomeProjeto { get { return _portariaSubGrupoNomeProjeto; } }
        public string Renavam { get { return _renavam; } }
        public string CsvSerpro { get { return _csvSerpro; } }
        public bool CsvAssinadoSerpro { get { return _csvAssinadoSerpro; } }
        public string CsvPdfArquivoNome { get { return _csvPdfArquivoNome; } }

        #region Fetch

        public static ServicosPorVeiculoSivWinViewChildInfo NewServicosPorVeiculoViewChildInfo(SafeDataReader dr)
        {
            return new ServicosPorVeiculoSivWinViewChildInfo(dr);
        }

        private ServicosPorVeiculoSivWinViewChildInfo(SafeDataReader dr)
        {
            FecthObject(dr);
        }

        private void FecthObject(SafeDataReader dr)
        {
            // For example, 42 becomes "000042"; longer numbers are not padded or cut.
            string servicoNumero = dr.GetInt32("ServicoNumero").ToString().PadLeft(6, '0');
            _servicoNumero = servicoNumero;
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            // An empty TipoCsvNome falls back to TipoCsvSerproNome. SafeDataReader turns null into
            // empty text, so a null value triggers the fallback too.
            if (_tipoCsvNome.Equals(string.Empty))
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            // The same byte is read twice: once as text for ServicoStatus and Cancelado, and once
            // as the enum behind StatusString.
            _servicoStatus = dr.GetByte("ServicoStatus").ToString();
             _statusServicoEnum = (SIV.Library.Servicos.StatusServico)dr.GetByte("ServicoStatus");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            _subGrupoDescricao = dr.GetString("SubGrupoDescricao");
            _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
            _statusInspecao = dr.GetByte("StatusInspecao");
            _tipoServico = dr.GetString("TipoServico");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            // Tries PortariaNome, then SubGrupoDescricao, then NomeProjeto, then TipoCsvNome, and
            // keeps the first non-empty value. If all four are empty, the field stays empty. The
            // last step reads the raw TipoCsvNome column, not the fallback value stored above.
            _portariaSubGrupoNomeProjeto = dr.GetString("PortariaNome");

            if (_portariaSubGrupoNomeProjeto.Equals(string.Empty))
                _portariaSubGrupoNomeProjeto = dr.GetString("SubGrupoDescricao");

            if (_portariaSubGrupoNomeProjeto.Equals(string.Empty))
                _portariaSubGrupoNomeProjeto = dr.GetString("NomeProjeto");

            if (_portariaSubGrupoNomeProjeto.Equals(string.Empty))
                _portariaSubGrupoNomeProjeto = dr.GetString("TipoCsvNome");

            _renavam = dr.GetString("Renavam");
            // Falls back to RenavamSerpro when Renavam is null or empty.
            if (string.IsNullOrEmpty(_renavam))
                _renavam = dr.GetString("RenavamSerpro");
            // NumeroCsvSerpro is stored directly, with no fallback column.
            _csvSerpro = dr.GetString("NumeroCsvSerpro");
            _csvAssinadoSerpro = dr.GetBoolean("CsvAssinadoSerpro");
            _csvPdfArquivoNome = dr.GetString("CsvPdfArquivoNome");
        }

        #endregion
    }
}
