/*
 * Holds one cancelled-service row for the cancelled-services report, built from either of two view
 * row types. The SivWin constructor copies the number, both dates, the reason, the portaria and
 * the project data. The SIVPP constructor has no cancellation date or portaria data, so it fills
 * those columns with fixed text or empty strings. Motivo and PortariaSubGrupoProjetoTipoServico
 * show "-" when empty.
 */
using System;
using SIVRelatorios.Library.Views.ServicosCanceladas;

namespace SIVRelatorios.Library.ServicosCanceladas
{
    [Serializable]
    public class ItensServicosCanceladas
    {
        #region Atributos

        private int _sequencial = 0;
        private string _servicoNumero = string.Empty;
        private string _dataCancelamento = string.Empty;
        private string _dataAbertura = string.Empty;
        private string _motivo = string.Empty;
        private string _portariaInmetro = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _portariaSubGrupoProjetoTipoServico = string.Empty;

        #endregion

        #region Propriedades

        public int Sequencial { get { return _sequencial; } }
        public string ServicoNumero { get { return _servicoNumero; } }
        public string DataCancelamento { get { return _dataCancelamento; } }
        public string DataAbertura { get { return _dataAbertura; } }
        public string Motivo
        {
            get
            {
                // Only an exactly empty string is replaced. The getter writes "-" back into the
                // field, so later reads return the stored dash directly.
                if (_motivo.Equals(string.Empty))
                {
                    _motivo = "-";
                }
                return _motivo;
            }
        }
        public string PortariaInmetro { get { return _portariaInmetro; } }
        public string ProjetoSisLitIdentificacao { get { return _projetoSisLitIdentificacao; } }
        public string PortariaSubGrupoProjetoTipoServico
        {
            get
            {
                // Same substitution as Motivo. PortariaInmetro and ProjetoSisLitIdentificacao have
                // no such substitution, so SIVPP rows show them blank.
                if (_portariaSubGrupoProjetoTipoServico.Equals(string.Empty))
                {
                    _portariaSubGrupoProjetoTipoServico = "-";
                }
                return _portariaSubGrupoProjetoTipoServico;
            }
        }

        #endregion

        #region Comportamento

        /// <summary>
        /// Not an override, since the class does not derive from a CSLA base. It returns the
        /// service number text.
        /// </summary>
        protected object GetIdValue()
        {
            return _servicoNumero;
        }

        /// <summary>
        /// Construtor do Child -> Item da Lista.
        /// </summary>
        /// <param name="item">Retornado do Banco de Dados.</param>
        /// <param name="sequencial">Sequencial(incremental) da Qtd. de itens na lista.</param>
        public ItensServicosCanceladas(ServicosCanceladasSivWinViewChild item, int sequencial)
        {
            // The SivWin row's number is converted with ToString, while the SIVPP constructor
            // takes a string the row already formats.
            _servicoNumero = item.ServicoNumero.ToString();
            _dataAbertura = item.DataAbertura;
            _dataCancelamento = item.DataCancelamento;
            _motivo = item.Motivo;
            _sequencial = sequencial;
            _portariaInmetro = item.PortariaInmetro;
            _projetoSisLitIdentificacao = item.ProjetoSisLitIdentificacao;
            _portariaSubGrupoProjetoTipoServico = item.PortariaSubGrupoProjeto;
        }

        /// <summary>
        /// Construtor do Child -> Item da Lista.
        /// </summary>
        /// <param name="item">Retornado do Banco de Dados.</param>
        /// <param name="sequencial">Sequencial(incremental) da Qtd. de itens na lista.</param>
        public ItensServicosCanceladas(ServicosCanceladasSIVPPViewChild item, int sequencial)
        {
            _servicoNumero = item.ServicoNumeroString;
            _dataAbertura = item.DataAbertura;
            // SIVPP rows carry no cancellation date, so that column shows " - ". The service name
            // goes into the portaria sub-group column instead.
            _dataCancelamento = " - ";
            _motivo = item.Motivo;
            _sequencial = sequencial;
            _portariaInmetro = string.Empty;
            _projetoSisLitIdentificacao = string.Empty;
            _portariaSubGrupoProjetoTipoServico = item.Servico;
        }

        #endregion
    }
}
