/*
 * Holds one read-only row of the inspection-by-scope data, loaded from a CSLA SafeDataReader
 * through the internal Get factory, which runs the private constructor, Fetch and FetchObject to
 * copy each column into a private field. After that load nothing changes the fields. The public
 * properties either return a field directly or derive text and flags from the service type and
 * status read from the same row. PortariaDescricao, Descricao and TipoCsvNome each pick among
 * several loaded fields by TipoServico, and IncluirItemRelatorio combines the inspection status
 * with the SERPRO CSV status text.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.ComponentModel;
using SIV.Library.Servicos;
using SIV.Library.Global;
using SIV.Library.Listas.TipoServico;
using SIVRelatorios.Library.Enums;
using SIVPP.Library.Global;

namespace SIVRelatorios.Library.InspecoesPorEscopoInmetro
{
    [Serializable]
    public class InspecaoPorEscopoInmetroViewChildInfo : ReadOnlyBase<InspecaoPorEscopoInmetroViewChildInfo>
    {
        private int _portariaId = new int();
        private string _portariaDescricao = string.Empty;
        /// <summary>
        /// Raw byte from the SituacaoVeiculo column; the SituacaoVeiculo property maps only the
        /// value 1 to Aprovado and every other value, including 0, to Reprovado.
        /// </summary>
        private byte _situacaoVeiculo = new byte();
        private string _portaria = string.Empty;
        /// <summary>
        /// Created with emptyIsMin true, and FetchObject passes this same EmptyIsMin flag back to
        /// GetSmartDate, so a row with an empty date keeps the behaviour of the default value.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);
        private TipoServicoEnum _tipoServico = new TipoServicoEnum();
        private string _tipoCsvNome = string.Empty;
        private string _tipoCsvNomeSerpro = string.Empty;
        private string _subGrupo = string.Empty;
        private string _projetoSisLit = string.Empty;
        private StatusInspecao _status = new StatusInspecao();
        private string _statusCsvSerpro = string.Empty;
        private string _descricao = string.Empty;
        private Guid _id = Guid.Empty;

        /// <summary>
        /// Marked as the key field for data-binding designers; GetIdValue also keys on the portaria
        /// description, but on the raw field rather than this formatted text.
        /// </summary>
        [DataObjectField(true, false)] 
        public string PortariaDescricao
        {
            get 
            {
                // Example: for Laudo_LA with description "X" the result is "(LAUDO DE AUDITORIA) -
                // X". Laudo_LG and Laudo_SD show the subgroup instead of the description, Laudo_LS
                // shows the SisLit project, Inspecao_SR and Laudo_LD return the description
                // unchanged, and any other type gets the fixed fallback text.
                switch (_tipoServico) 
                {
                    case TipoServicoEnum.Laudo_LA:
                        return string.Format("(LAUDO DE AUDITORIA) - {0}",_portariaDescricao);
                    case TipoServicoEnum.Inspecao_SR:
                        return _portariaDescricao;
                    case TipoServicoEnum.Laudo_LG:
                        return string.Format("(LAUDO GERAL) - {0}", _subGrupo);
                    case TipoServicoEnum.Laudo_LD:
                        return _portariaDescricao;
                    case TipoServicoEnum.Laudo_SD:
                        return string.Format("(CERTIFICADO - DETRAN) - {0}", _subGrupo);                        
                    case TipoServicoEnum.Laudo_LS:
                        return string.Format("(LAUDO SISLIT) - {0}", _projetoSisLit);
                    default:
                        return "(PORTARIA NÃO IDENTIFICADA)";
                }
            }
        }

        public int PortariaId
        {
            get { return _portariaId; }
        }

        public Guid Id
        {
            get { return _id; }
        }
        public EnumSituacaoVeiculo SituacaoVeiculo
        {
            get 
            {
                if(_situacaoVeiculo == 1)
                    return EnumSituacaoVeiculo.Aprovado;
                else
                    return EnumSituacaoVeiculo.Reprovado;
            }
        }

        public DateTime AberturaDataHora
        {
            // For an empty SmartDate created with EmptyIsMin, Date yields DateTime.MinValue, while
            // AberturaDataHoraString yields empty text.
            get { return _aberturaDataHora.Date; }
        }

        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }

        public string Portaria
        {
            get { return _portaria; }
        }

        public TipoServicoEnum TipoServico
        {
            get { return _tipoServico; }
        }

        public string TipoServicoString
        {
            // Both this and TipoServicoCodigo convert the enum through TipoServicoListValue, the
            // same helper that FetchObject uses to turn the column text into the enum.
            get { return TipoServicoListValue.GetValor(_tipoServico); }
        }

        public string TipoServicoCodigo
        {
            get { return TipoServicoListValue.GetCodigo(_tipoServico); }
        }

        public string TipoCsvNome
        {
            get 
            {
                // Only Inspecao_SR and Laudo_LD expose a CSV name, and each reads its own column;
                // every other service type gets an empty string.
                if (_tipoServico == TipoServicoEnum.Inspecao_SR)
                    return _tipoCsvNome;
                else if (_tipoServico == TipoServicoEnum.Laudo_LD)
                    return _tipoCsvNomeSerpro;
                else
                    return string.Empty; 
            }
        }

        public string SubGrupo
        {
            get { return _subGrupo; }
        }

        public string ProjetoSisLit
        {
            get { return _projetoSisLit; }
        }

        public StatusInspecao Status
        {
            get { return _status; }
        }

        public string StatusCsvSerpro
        {
            get { return _statusCsvSerpro; }
        }

        public bool IncluirItemRelatorio
        {
            get
            {
                // Example: a Finalizado Laudo_LD row counts only when StatusCsvSerpro is exactly
                // "EMITIDO" (case-sensitive). A Finalizado Inspecao_SR row counts whatever its
                // SERPRO status is. Any row whose status is neither Finalizado nor
                // AprovadoRessalva is excluded.
                return ((_status == StatusInspecao.Finalizado || _status == StatusInspecao.AprovadoRessalva) && 
                       (_tipoServico != TipoServicoEnum.Laudo_LD || _statusCsvSerpro.Equals("EMITIDO")));
            }
        }

        public string Descricao
        {
            get 
            {
                // Example: Laudo_LA with portaria "P" gives "Portaria P - Laudo Auditoria", and
                // Laudo_LG returns only the subgroup. Every other type gives "Portaria P - "
                // followed by the Descricao column.
                if (_tipoServico == TipoServicoEnum.Laudo_LA)
                    return string.Format("Portaria {0} - Laudo Auditoria", _portaria);
                else if (_tipoServico == TipoServicoEnum.Laudo_LG)
                    return _subGrupo;
                else
                    return string.Format("Portaria {0} - {1}", _portaria, _descricao);
                
            }
        }

        /// <summary>
        /// The identity value handed to CSLA is the raw portaria description, so two rows with the
        /// same description text share an identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _portariaDescricao;
        }

        /// <summary>
        /// The constructor is private, so this factory is the only way to build an instance, and it
        /// always loads from the reader at its current row.
        /// </summary>
        internal static InspecaoPorEscopoInmetroViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecaoPorEscopoInmetroViewChildInfo(dr);
        }

        private InspecaoPorEscopoInmetroViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
             // Field loading runs first, so any later step sees a fully populated object.
             FetchObject(dr);
             FetchChildren(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _portariaDescricao = dr.GetString("PortariaDescricao");
                _portariaId = dr.GetInt32("PortariaId");
                _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                // The service type arrives as text and is converted to the enum here; every
                // TipoServico-based switch in this class depends on that conversion.
                _tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _tipoCsvNomeSerpro = dr.GetString("TipoCsvSerproNome");
                _subGrupo = dr.GetString("SubGrupo");
                _projetoSisLit = dr.GetString("ProjetoSisLit");
                _statusCsvSerpro = dr.GetString("StatusCsvSerpro");
                // The byte is cast directly to StatusInspecao, so a value outside the named
                // members still loads and simply fails the Finalizado/AprovadoRessalva test.
                _status = (StatusInspecao)dr.GetByte("Status");
                _descricao = dr.GetString("Descricao");
                _id = dr.GetGuid("Id");
                _portaria = dr.GetString("Portaria");
            }
            catch (Exception ex)
            {
                // A failure reading any column, such as a missing name or an incompatible type,
                // surfaces as a DataReaderException built from the original exception.
                throw new DataReaderException(ex);
            }
        }

        private void FetchChildren(SafeDataReader dr)
        {
         
        }
    }
}
