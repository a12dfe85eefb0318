/*
 * Builds a flat, serializable report row for a non-conformity service order from either of two
 * view-child types. The constructors copy the source values into private fields, and read-only
 * properties expose them. The SIVWin source maps its fields one to one. The SIVPP source fills the
 * same slots from its own fields and picks the inspector by service type. Blank vehicle and
 * inspector values are replaced with "-" when first read.
 */
using System;

using SIVRelatorios.Library.Views.OrdensServicoNaoConformidade;

namespace SIVRelatorios.Library.OrdensServicoNaoConformidade
{
    [Serializable]
    public class ItensOrdemServicoNaoConformidade
    {
        private string _numeroOrdemServico = string.Empty;
        private string _aberturaDataHora = string.Empty;

        private string _portariaSubGrupoNomeProjetoTipoServico = string.Empty;
        private string _tipoCsvTipoLaudoProjetoTipoServico = string.Empty;

        private string _especieVeiculo = string.Empty;
        private string _tipoVeiculo = string.Empty;

        private int _sequencial = 0;

        private string _inspetor = string.Empty;

        private int _numeroInspecoes = 0;

        public int Sequencial
        { get { return _sequencial; } }

        public string NumeroOrdemServicoString
        { get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); } }

        public string AberturaDataHoraString
        { get { return _aberturaDataHora; } }

        public string PortariaSubGrupoNomeProjetoTipoServico
        { get { return _portariaSubGrupoNomeProjetoTipoServico; } }

        public string TipoCsvTipoLaudoProjetoTipoServico
        { get { return _tipoCsvTipoLaudoProjetoTipoServico; } }

        public string EspecieVeiculo
        {
            get 
            {
                // Null and empty are both replaced, and the "-" is written back to the field, so
                // later reads return it without checking again.
                if (string.IsNullOrEmpty(_especieVeiculo))
                {
                    _especieVeiculo = "-";
                }

                return _especieVeiculo; 
            }
        }

        public string TipoVeiculo
        {
            get
            {
                if (string.IsNullOrEmpty(_tipoVeiculo))
                {
                    _tipoVeiculo = "-";
                }

                return _tipoVeiculo;
            }
        }

        public string Inspetor
        {
            get
            {
                if (string.IsNullOrEmpty(_inspetor))
                {
                    _inspetor = "-";
                }
                 return _inspetor;
            }
        }

        public int NumeroInspecoes
        { get { return _numeroInspecoes; } }

        /// <summary>
        /// When the caller omits sequencial, the row's Sequencial is 0.
        /// </summary>
        public ItensOrdemServicoNaoConformidade(OrdemServicoNaoConformidadeSivWinViewChild item, int sequencial = 0)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _aberturaDataHora = item.AberturaDataHoraString;
            _portariaSubGrupoNomeProjetoTipoServico = item.PortariaSubGrupoNomeProjetoTipoServico;
            _tipoCsvTipoLaudoProjetoTipoServico = item.TipoCsvTipoLaudoProjetoTipoServico;

            _especieVeiculo = item.EspecieVeiculo;
            _tipoVeiculo = item.TipoVeiculo;

            _sequencial = sequencial;

            _inspetor = item.Inspetor;

            _numeroInspecoes = item.NumeroInspecoes;
        }

        /// <summary>
        /// This overload never sets _numeroInspecoes, so NumeroInspecoes reads 0 for rows built
        /// from this source.
        /// </summary>
        public ItensOrdemServicoNaoConformidade(OrdemServicoNaoConformidadeSIVPPViewChild item, int sequencial = 0)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _aberturaDataHora = item.AberturaDataHoraString;
            // PortariaInmetro and TipoServico fill the same slots the SIVWin overload fills, so
            // both sources feed the same report columns.
            _portariaSubGrupoNomeProjetoTipoServico = item.PortariaInmetro;
            _especieVeiculo = item.EspecieVeiculo;
            _tipoVeiculo = item.TipoVeiculo;
            _sequencial = sequencial;
            _tipoCsvTipoLaudoProjetoTipoServico = item.TipoServico;

            // The match is exact and case-sensitive: "CIV" takes InspetorCiv, but "civ" or an
            // unknown type falls to "-". A matched inspector that is null or empty still shows "-"
            // through the Inspetor getter.
            switch (item.TipoServico)
            {
            case "Descontaminacao":
                _inspetor = item.InspetorDescontaminacao;
                break;
            case "CIV":
                _inspetor = item.InspetorCiv;
                break;
            case "CIPP":
                _inspetor = item.InspetorCipp;
                break;
            default:
                _inspetor = "-";
                break;
            }
        }
    }
}
