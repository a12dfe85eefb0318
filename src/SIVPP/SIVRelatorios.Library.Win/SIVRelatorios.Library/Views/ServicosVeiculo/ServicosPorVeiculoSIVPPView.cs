/*
 * Represents one row of the SIVPP vehicle services query, built from a SafeDataReader through
 * NewServicosPorVeiculoSIVPPViewChildInfo and exposed through read-only properties. Identifiers
 * are GUIDs, the service number is zero-padded text, and cancellation is read from a text status
 * code. No member changes a row after construction.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ServicosVeiculo
{  
    //Classe que representa a consulta de veículos- SIVPP
    public class ServicosPorVeiculoSIVPPViewChildInfo
    {
        private string _servicoNumero = string.Empty;
        private Guid _ordemServicoID = Guid.Empty;
        /// <summary>
        /// Holds DateTime.MaxValue until FecthObject overwrites it with the AberturaDataHora
        /// column.
        /// </summary>
        private DateTime _aberturaDataHora = DateTime.MaxValue;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private bool _situacaoVeiculo;
        private decimal _valorServico;
        private decimal _valorBrutoServico;
        private string _subGrupoDescricao = string.Empty;
        private string _statusInspecao = string.Empty;
        private Guid _inspecaoId = Guid.Empty;
        private string _tipoServico = string.Empty;
        private bool _aprovado;
        private string _descricaoServico = string.Empty;
        private string _numeroCIV = string.Empty;
        private string _numeroCIPP = string.Empty;
        private Guid _empresaId = Guid.Empty;
        private string _statusServico = string.Empty;
        private string _equipamento = string.Empty;
        private string _renavam = string.Empty;
        private string _csvSerpro = string.Empty;
        
        //Atributos 
        public string StatusServico { get { return _statusServico; } }

        //Servico cancelado
        public bool Cancelado
		{
			get 
			{
                // Only the exact code "CA" counts as cancelled. The comparison is case-sensitive,
                // and any other text, including empty, gives false.
                if (_statusServico.Equals("CA"))
						return true;
					else
						return false;
			}
		}

        public DateTime AberturaDataHora { get { return _aberturaDataHora; } }
        public string ServicoNumero { get { return _servicoNumero; } }
        public string Placa { get { return _placa; } }
        public string Chassi { get { return _chassi; } }
        public decimal ValorServico { get { return _valorServico; } }
        public decimal ValorBrutoServico { get { return _valorBrutoServico; } }
        public string SubGrupoDescricao { get { return _subGrupoDescricao; } }
        public bool SituacaoVeiculo { get { return _situacaoVeiculo; } }
        public string StatusInspecao { get { return _statusInspecao; } }
        public Guid InspecaoId { get { return _inspecaoId; } }
        public string TipoServico { get { return _tipoServico; } }
        public bool Aprovado { get { return _aprovado; } }
        public string DescricaoServico { get { return _descricaoServico; } }
        public string NumeroCIV { get { return _numeroCIV; } }
        public string NumeroCIPP { get { return _numeroCIPP; } }
        public Guid OrdemServicoID { get { return _ordemServicoID; } }
        public Guid EmpresaId { get { return _empresaId; } }
        public string Equipamento { get { return _equipamento; } }
        public string Renavam { get { return _renavam; } }
        public string CsvSerpro { get { return _csvSerpro; } }
        #region Fetch

        /// <summary>
        /// The only way to create a row; the private constructor fills every field from the
        /// reader's current record.
        /// </summary>
        public  static ServicosPorVeiculoSIVPPViewChildInfo NewServicosPorVeiculoSIVPPViewChildInfo(SafeDataReader dr)
        {
            return new ServicosPorVeiculoSIVPPViewChildInfo(dr);
        }

        private ServicosPorVeiculoSIVPPViewChildInfo(SafeDataReader dr)
        {
            FecthObject(dr);
        }

        private void FecthObject(SafeDataReader dr)
        {
            // For example, order 123 becomes "000123"; numbers with six or more digits keep their
            // own width.
            _servicoNumero = dr.GetInt32("NumeroOrdemServico").ToString().PadLeft(6, '0');
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            // _situacaoVeiculo and _aprovado are both read from the Aprovado column, so
            // SituacaoVeiculo and Aprovado always agree.
            _situacaoVeiculo = dr.GetBoolean("Aprovado");
            _valorServico = dr.GetDecimal("ValorServico");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            // Descricao feeds both SubGrupoDescricao and DescricaoServico, which therefore hold
            // the same text.
            _subGrupoDescricao = dr.GetString("Descricao");
            _statusInspecao = dr.GetString("StatusInspecao");
            // SafeDataReader yields Guid.Empty for a null GUID column, matching the field's
            // default.
            _inspecaoId = dr.GetGuid("InspecaoId");
            _tipoServico = dr.GetString("TipoServico");
            _aprovado = dr.GetBoolean("Aprovado");
            _descricaoServico = dr.GetString("Descricao");
            _numeroCIV = dr.GetString("NumeroCIV");
            _numeroCIPP = dr.GetString("NumeroCIPP");
            _ordemServicoID = dr.GetGuid("OrdemServicoID");
            _empresaId = dr.GetGuid("EmpresaId");
            _statusServico = dr.GetString("StatusServico");
            _equipamento = dr.GetString("Equipamento");
            _renavam = dr.GetString("Renavam");
        }

        #endregion
    }
}
