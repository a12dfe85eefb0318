/*
 * Wraps one row of an inspections-by-portaria view as a read-only CSLA object, reading it column
 * by column from a SafeDataReader. Getters on the object work out display values from the stored
 * fields. The service type read in FetchObject drives several of them. It picks the label and
 * source field for Portaria and the CSV name that TipoCsvNome returns, and together with the
 * status fields it decides whether IncluirItemRelatorio lets the row into a report. Instances come
 * only from the internal Get factory, which runs FetchObject and then FetchChildren.
 */
using System;
using System.Data.SqlClient;
using System.Text;
using SIV.Library;
using Csla.Data;
using Csla;
using SIVRelatorios.Library;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    /// <summary>
    /// Carrega a view de <i>InspecaoPorPortariaChild</i>..
    /// </summary>
    [Serializable]
    public class InspecaoPorPortariaViewChildInfo : ReadOnlyBase<InspecaoPorPortariaViewChildInfo>
    {
        #region Fields

        private string _portaria = string.Empty;
        private int _portariaId;
        /// <summary>
        /// Holds the raw byte from the SituacaoVeiculo column; the SituacaoVeiculo property maps it
        /// to the enum.
        /// </summary>
        private byte _situacaoVeiculo;
        /// <summary>
        /// Created with emptyIsMin set to true, so an empty date reads as DateTime.MinValue;
        /// FetchObject passes the same flag on when it reads the column.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);
        private SIV.Library.Servicos.TipoServicoEnum _tipoServico;
        private string _tipoCsvNome = string.Empty;
        /// <summary>
        /// Filled from the TipoCsvSerproNome column; TipoCsvNome returns it only for NotaFiscalWeb.
        /// </summary>
        private string _tipoCsvNomeSerpro = string.Empty;
        private string _subGrupo = string.Empty;
        private string _projetoSisLit = string.Empty;
        /// <summary>
        /// Comes from a byte column through a direct cast, so IncluirItemRelatorio tests its
        /// numeric value.
        /// </summary>
        private SIV.Library.Servicos.StatusInspecao _status;
        private string _statusCsvSerpro = string.Empty;
        

        #endregion

        #region Properties

        /// <summary>
        /// Descrição da portaria.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public string Portaria
        {
            get
            {
                // Chooses both the label and the source field by service type. LaudoDeAuditoria
                // prefixes the portaria text. LaudoGeral and CertificadoDetran show the subgroup,
                // and ParecerTecnicoSisLit shows the project. ConsultaCsvHomologacao and
                // NotaFiscalWeb return the portaria text unchanged. Example: LaudoGeral with
                // subgroup "A" gives "(LAUDO GERAL) - A"; any other type gives the fixed
                // not-identified label.
                switch (_tipoServico)
                {
                    case SIV.Library.Servicos.TipoServicoEnum.LaudoDeAuditoria:
                        return string.Format("(LAUDO DE AUDITORIA) - {0}", _portaria);
                    case SIV.Library.Servicos.TipoServicoEnum.ConsultaCsvHomologacao:
                        return _portaria;
                    case SIV.Library.Servicos.TipoServicoEnum.LaudoGeral:
                        return string.Format("(LAUDO GERAL) - {0}", _subGrupo);
                    case SIV.Library.Servicos.TipoServicoEnum.NotaFiscalWeb:
                        return _portaria;
                    case SIV.Library.Servicos.TipoServicoEnum.CertificadoDetran:
                        return string.Format("(CERTIFICADO - DETRAN) - {0}", _subGrupo);
                    case SIV.Library.Servicos.TipoServicoEnum.ParecerTecnicoSisLit:
                        return string.Format("(LAUDO SISLIT) - {0}", _projetoSisLit);
                    default:
                        return "(PORTARIA NÃO IDENTIFICADA)";
                }
            }
        }

        /// <summary>
        /// Id da portaria
        /// </summary>
        public int PortariaId
        {
            get { return _portariaId; }
        }

        /// <summary>
        /// Situação do veículo
        /// </summary>
        public Enums.EnumSituacaoVeiculo SituacaoVeiculo
        {
            // Only the value 1 maps to Aprovado; 0 and every other byte map to Reprovado.
            get
            {
                //foi necessário inverter por conta de um enum redundante em sivpp 
                if (_situacaoVeiculo == 1)
                {
                    return Enums.EnumSituacaoVeiculo.Aprovado;
                }

                return Enums.EnumSituacaoVeiculo.Reprovado;
            }
        }

        /// <summary>
        /// Data da Inspeção
        /// </summary>
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        /// <summary>
        /// Data da Inspeção (text)
        /// </summary>
        public string AberturaDataHoraString
        {
            // For an empty date SmartDate.Text gives empty text, while AberturaDataHora gives
            // DateTime.MinValue.
            get { return _aberturaDataHora.Text; }
        }

        /// <summary>
        /// Tipo do serviço
        /// </summary>
        public SIV.Library.Servicos.TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Tipo do serviço (para preenchimento de string)
        /// </summary>
        public string TipoServicoString
        {
            get 
            {
                // Maps the enum to its display text through TipoServicoListValue; FetchObject uses
                // GetEnum on the same list to go the other way.
                string tiposervico = SIV.Library.Listas.TipoServico.TipoServicoListValue.GetValor(_tipoServico);
                
                return tiposervico; 
            }
        }

        /// <summary>
        /// Tipo do serviço (para preenchimento de código)
        /// </summary>
        public string TipoServicoCodigo
        {
            get
            {
                string tipoServicoCodigo = SIV.Library.Listas.TipoServico.TipoServicoListValue.GetCodigo(_tipoServico);

                return tipoServicoCodigo;

            }
        }

        /// <summary>
        /// Tipo do CSV.
        /// </summary>
        public string TipoCsvNome
        {
            get
            {
                // Picks the CSV name column that fits the service type; every other type gives an
                // empty string even when those columns hold text.
                if (_tipoServico == SIV.Library.Servicos.TipoServicoEnum.ConsultaCsvHomologacao)
                {
                    return _tipoCsvNome;
                }
                else if (_tipoServico == SIV.Library.Servicos.TipoServicoEnum.NotaFiscalWeb)
                {
                    return _tipoCsvNomeSerpro;
                }
                else
                    return string.Empty;
            }
        }

 

        /// <summary>
        /// SubGrupo do CSV do CertificadoDeAutorizacaoDetran
        /// </summary>
        public string SubGrupo
        {
            get
            {
                return _subGrupo;
            }
        }

        /// <summary>
        /// Projeto SISLIT
        /// </summary>
        public string ProjetoSisLit
        {
            get
            {
                return _projetoSisLit;
            }
        }

        /// <summary>
        /// Status da inspeção Serpro
        /// </summary>
        public SIV.Library.Servicos.StatusInspecao Status
        {
            get
            {
                return _status;
            }
        }

        /// <summary>
        /// Status da CSV Serpro
        /// </summary>
        public string StatusCsvSerpro
        {
            get
            {
                return _statusCsvSerpro;
            }
        }

        /// <summary>
        /// Flag para saber se deve incluir ou não a inspeção no relatório.
        /// </summary>
        public bool IncluirItemRelatorio
        {
            // Status must be 1 or 2, and a NotaFiscalWeb row also needs StatusCsvSerpro to equal
            // "EMITIDO" exactly, case included. Example: status 2 with NotaFiscalWeb and "emitido"
            // gives false, while status 1 with LaudoGeral gives true whatever the CSV status.
            get
            {
                // inspeção sendo manipulada ou apenas criada, essa inspeção não deve ser apresentada nos relatórios.
                return ((int)_status == 1 || (int)_status == 2) && (_tipoServico != SIV.Library.Servicos.TipoServicoEnum.NotaFiscalWeb || _statusCsvSerpro.Equals("EMITIDO"));
            }
        }


        #endregion

        #region Business Methods

        /// <summary>
        /// Uses the raw _portaria field, not the Portaria property, so rows that share that text
        /// share the same CSLA identity value.
        /// </summary>
        protected override object GetIdValue()
        {
            return _portaria;
        }

        #endregion


        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this assembly builds instances; the reader must already be on
        /// a row.
        /// </summary>
        internal static InspecaoPorPortariaViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecaoPorPortariaViewChildInfo(dr);
        }

        private InspecaoPorPortariaViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        /// <summary>
        /// Reads this row's columns first and then calls FetchChildren, which reads nothing more.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// SafeDataReader turns database nulls into defaults such as empty strings and 0, so null
        /// columns do not throw here; any other read error, such as a missing column, is wrapped in
        /// DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _portaria = dr.GetString("Portaria");
                _portariaId = dr.GetInt32("PortariaId");
                _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                // The service type arrives as text and TipoServicoListValue.GetEnum turns it into
                // the enum.
                _tipoServico = SIV.Library.Listas.TipoServico.TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _tipoCsvNomeSerpro = dr.GetString("TipoCsvSerproNome");
                _subGrupo = dr.GetString("SubGrupo");
                _projetoSisLit = dr.GetString("ProjetoSisLit");
                _statusCsvSerpro = dr.GetString("StatusCsvSerpro");
                // The byte is cast straight to StatusInspecao, so any value read is kept as it is.
                _status = (SIV.Library.Servicos.StatusInspecao)dr.GetByte("Status");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
