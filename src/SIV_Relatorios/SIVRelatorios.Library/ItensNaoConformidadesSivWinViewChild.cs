/*
 * Materialises one row of an itemised non-conformity query into read-only values and adds
 * formatted text for reports. FetchObject reads every field once. For most descriptive fields it
 * tries a primary column first and falls back to an alternative column when the first is empty.
 * The formatting properties pad the service number, render the two opening dates as
 * day/month/year, and choose between two CSV numbering schemes. Instances come only from
 * GetItensNaoConformidadesViewChild, which must be called with a reader positioned on a row.
 */
using System;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;
using Otimiza;

namespace SIVRelatorios.Library.Views.ItensNaoConformidades
{
    [Serializable]
    public class ItensNaoConformidadesSivWinViewChild : ReadOnlyBase<ItensNaoConformidadesSivWinViewChild>
    {
        #region Atributos
        private string _descricao = string.Empty;
        private string _elementoDescricao = string.Empty;
        private string _grupoDescricao = string.Empty;
        private int _servicoNumero;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// Constructed with false so that an empty date counts as the maximum date. Fetch passes
        /// this same setting to GetSmartDate, so a null database value keeps that meaning.
        /// </summary>
        private SmartDate _servicoAberturaDataHora = new SmartDate(false);
        private StatusInspecao _inspecaoStatus;
        private string _naoConformidadeCodigo = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private StatusServico _servicoStatus;
        private int _inspecaoId;
        private SmartDate _inspecaoAberturaDataHora = new SmartDate(false);
        private int _situacaoVeiculo;
        private string _tipoLaudoNome = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        /// <summary>
        /// Zero here, together with an empty _csvNumeroSerpro, means there is no CSV number, and
        /// CsvNumero shows "-".
        /// </summary>
        private int _csvNumeroDenatran;
        private byte _csvDigitoVerificadorDenatran;
        /// <summary>
        /// Starts as null but is overwritten in Fetch, where SafeDataReader yields an empty string
        /// for a database null.
        /// </summary>
        private string _csvNumeroSerpro;

        #endregion

        #region Propriedades

        public string Descricao
        {
            get { return _descricao; }
        }

        public string ElementoDescricao
        {
            get { return _elementoDescricao; }
        }

        public string GrupoDescricao
        {
            get { return _grupoDescricao; }
        }

        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Left-pads to six digits; for example, 42 becomes "000042". Numbers of seven or more
        /// digits are shown unchanged.
        /// </summary>
        public string NumeroOrdemServicoString
        {
            get { return _servicoNumero.ToString().PadLeft(6,'0'); }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public DateTime ServicoAberturaDataHora
        {
            // For an empty date, SmartDate with emptyIsMin false reports DateTime.MaxValue here.
            get { return _servicoAberturaDataHora.Date; }
        }

        public string ServicoAberturaDataHoraString
        {
            // An empty SmartDate formats as an empty string rather than as a date.
            get { return _servicoAberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public StatusInspecao InspecaoStatus
        {
            get { return _inspecaoStatus; }
        }

        public string NaoConformidadeCodigo
        {
            get { return _naoConformidadeCodigo; }
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional; }
        }

        public StatusServico ServicoStatus
        {
            get { return _servicoStatus; }
        }

        public int InspecaoId
        {
            get { return _inspecaoId; }
        }

        public DateTime InspecaoAberturaDataHora
        {
            get { return _inspecaoAberturaDataHora.Date;}
        }
        public string InspecaoAberturaDataHoraString
        {
            get { return _inspecaoAberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public int SituacaoVeiculo
        {
            get { return _situacaoVeiculo; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }
        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string CsvNumero
        {
            get
            {
                // Handles three cases. With neither number present, the text is "-". With only the
                // Denatran number, it is padded to nine digits and its check digit to two; for
                // example, 12345 and 7 give "000012345-07". Otherwise the Serpro number takes
                // precedence, even when a Denatran number also exists, and is passed through
                // RemoveMask and then RenderMask with the pattern #########-##/####.
                if (string.IsNullOrEmpty(_csvNumeroSerpro) && _csvNumeroDenatran == 0)
                {
                    return "-";
                }
                else if (string.IsNullOrEmpty(_csvNumeroSerpro))
                {
                    return string.Format("{0}-{1}", _csvNumeroDenatran.ToString().PadLeft(9, '0'), _csvDigitoVerificadorDenatran.ToString().PadLeft(2, '0'));
                }
                else
                {
                    return MaskedString.RenderMask(MaskedString.RemoveMask(_csvNumeroSerpro), "#########-##/####");
                }
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Items with the same description share an identity value in the Csla base class.
        /// </summary>
        protected override object GetIdValue()
        {
            return _descricao;
        }
        #endregion

        #region FetchObject
        internal static ItensNaoConformidadesSivWinViewChild GetItensNaoConformidadesViewChild(SafeDataReader dr)
        {
            return new ItensNaoConformidadesSivWinViewChild(dr);
        }

        private ItensNaoConformidadesSivWinViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Each pair below reads the primary column and uses the alternative only when the
            // first is null or empty, so a row that carries both keeps the primary value.
            _descricao = dr.GetString("NaoConformidadeDescricao");
            if (string.IsNullOrEmpty(_descricao))
            {
                _descricao = dr.GetString("DefeitoDescricao");
            }
            _elementoDescricao = dr.GetString("ElementoDescricao");
            if (string.IsNullOrEmpty(_elementoDescricao))
            {
                _elementoDescricao = dr.GetString("ElementoDescricaoSerpro");
            }
            _grupoDescricao = dr.GetString("GrupoDescricao");
            if (string.IsNullOrEmpty(_grupoDescricao))
            {
                _grupoDescricao = dr.GetString("GrupoDescricaoSerpro");
            }
            _naoConformidadeCodigo = dr.GetString("NaoConformidadeCodigo");
            if (string.IsNullOrEmpty(_naoConformidadeCodigo))
            {
                _naoConformidadeCodigo = dr.GetString("DefeitoCodigo");
            }            
            _servicoNumero = dr.GetInt32("NumeroOrdemServico");
            // Passing EmptyIsMin keeps a null column consistent with the field's initial
            // empty-is-max setting.
            _servicoAberturaDataHora = dr.GetSmartDate("ServicoAberturaDataHora", _servicoAberturaDataHora.EmptyIsMin);
            // The stored byte is cast directly to the enum, so the database codes must match the
            // enum's numeric values.
            _servicoStatus = (StatusServico)dr.GetByte("ServicoStatus");
            _inspecaoStatus = (StatusInspecao)dr.GetByte("InspecaoStatus");
            _descricaoAdicional = dr.GetString("DescricaoAdicional");
            if (string.IsNullOrEmpty(_descricaoAdicional))
            {
                _descricaoAdicional = dr.GetString("DescricaoAdicionalSerpro");
            }
            _tipoServico = dr.GetString("ServicoTipo");
            _inspecaoId = dr.GetInt32("InspecaoId");
            _inspecaoAberturaDataHora = dr.GetSmartDate("InspecaoAberturaDataHora", _inspecaoAberturaDataHora.EmptyIsMin);
            // Read as a byte and widened to int.
            _situacaoVeiculo = dr.GetByte("SituacaoVeiculo");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            if (string.IsNullOrEmpty(_tipoCsvNome))
            {
                _tipoCsvNome = dr.GetString("TipoCsvSerproNome");
            }
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            _csvNumeroDenatran = dr.GetInt32("DenatranCsvNumero");
            _csvDigitoVerificadorDenatran = dr.GetByte("DenatranCsvDigitoVerificador");
            // Read without a fallback. CsvNumero uses this value and the two Denatran fields to
            // decide which number to show.
            _csvNumeroSerpro = dr.GetString("NumeroCsvSerpro");
        }
        #endregion
    }
}
