/*
 * Holds one row of a cash-closing report grouped by payment form, filled from either of two view
 * child types whose constructors copy the same fields. After construction, callers can merge
 * further entries into the row: the increment methods add net and gross amounts and can raise the
 * instalment count, and the concatenation methods append portaria and entry-sequence pieces
 * separated by " / ", skipping ones already present. Most values are read-only properties, and
 * only payment form, the two payment amounts and the instalment count have setters. Money
 * properties also have string forms built with FORMATAR_MOEDA.
 */
using System;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    [Serializable()]
    public class ItensFechamentoCaixaPorFormaPagamento
    {
        #region [1. ATRIBUTOS DE CLASSE]
        /// <summary>
        /// The "C" format follows the current thread culture, so ValorPagamentoString,
        /// ValorPagamentoBrutoString and ValorServicoString change symbol and separators with that
        /// culture.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";
        /// <summary>
        /// Net amount received; it starts from the view's ValorLiquidoRecebimento and grows through
        /// both increment methods.
        /// </summary>
        private decimal _valorPagamento;
        /// <summary>
        /// Gross amount received; it starts from ValorBrutoRecebimento and grows by the gross
        /// argument of either increment method.
        /// </summary>
        private decimal _valorPagamentoBruto;
        /// <summary>
        /// Starts from the view's ValorServico, but IncrementarValorServico adds the net payment
        /// argument to it, not a gross or service value.
        /// </summary>
        private decimal _valorServico;
        private bool _cancelado;
        /// <summary>
        /// Both constructors set this to 1, and IncrementarValorLiquidoRecebimento may raise it;
        /// the public setter can also set it to 0, which changes the DINHEIRO rule there.
        /// </summary>
        private int _numeroParcelas;

        //ITENS DESTE RELATORIO
        private string _numeroOrdemServico = string.Empty;

        //DATA DO LANÇAMENTO
        private string _dataLancamento = string.Empty;

        //NUMERO DA PORTARIA DO PROJETO
        private string _portariaSubGrupoProjetoTipoServico = string.Empty;

        //NUMERO DA PORTARIA INMETRO
        private string _portariaInmetro = string.Empty;

        //NUMERO CSV
        private string _tipoCsvNome = string.Empty;

        //NOME DO SUBGRUPO DO PROJETO
        private string _subGrupo = string.Empty;

        //NOME DA PARTE DO PROJETO
        private string _tipoLaudoNome = string.Empty;

        //NOME DO PROJETO
        private string _nomeProjeto = string.Empty;

        //IDENTIFICAÇÃO INEMTRO
        private string _projetoSisLitIdentificacao = string.Empty;

        //MARCA MODELO DO VEICULO
        private string _marcaModelo = string.Empty;

        //PLACA DO VEICULO
        private string _placa = string.Empty;

        //CHASSI DO VEICULO
        private string _chassi = string.Empty;

        //NOME DO INDICADOR
        private string _indicacao = string.Empty;

        //ITENS DA FORMA DE PAGAMENTO
        private string _formaPagamento = string.Empty;

        //NOME DO USUARIO QUE EMITIU O SERVIÇO    
        private string _ordemServicoEmitidoUsuarioNome = string.Empty;

        //TIPO DO SERVIÇO
        private string _tipoServico = string.Empty;

        //DATA DA ABERTURA DO SERVIÇO
        private string _aberturaDataHora = string.Empty;

        //ITENS DO SEQUENCIAL
        private int _sequencial = 1;

        //ITENS DA NOTA FISCAL
        private string _notaFiscalNumero = string.Empty;

        //ITENS DO FRANQUEADO
        private string _contratante = string.Empty;

        //ITENS DA SEQUENCIA
        private string _lancamentoSequencia = string.Empty;
        #endregion [1. ATRIBUTOS DE CLASSE]

        #region [2. PROPRIEDADES DE LEITURA E ESCRITA]

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        /// <summary>
        /// Left-pads with zeros to six characters, so "42" becomes "000042"; values of six or more
        /// characters come back unchanged.
        /// </summary>
        public string NumeroOrdemServicoString
        {
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        public string DataLancamento
        {
            get { return _dataLancamento; }
        }

        /// <summary>
        /// Returns "-" when the text is null or empty, so the report never shows a blank cell here.
        /// </summary>
        public string PortariaSubGrupoProjetoTipoServico
        {
            get
            {
                if (!string.IsNullOrEmpty(_portariaSubGrupoProjetoTipoServico))
                {
                    return _portariaSubGrupoProjetoTipoServico;
                }
                return "-";

            }
        }

        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public string SubGrupo
        {
            get { return _subGrupo; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public string NomeProjeto
        {
            get { return _nomeProjeto; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// An empty or null plate falls back to the chassis, which may itself be empty.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (string.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }
                return _placa;
            }
        }

        /// <summary>
        /// With both present the result is plate, space, backslash, space, chassis; without a plate
        /// only the chassis is returned, with no separator.
        /// </summary>
        public string PlacaEChassi
        {
            get
            {
                if (string.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }
                return string.Format("{0} \\ {1}", _placa, _chassi);
            }
        }

        public string Indicacao
        {
            get { return _indicacao; }
        }

        /// <summary>
        /// Changing this affects IncrementarValorLiquidoRecebimento, which compares it with
        /// "DINHEIRO" and "-" when deciding whether to count an instalment.
        /// </summary>
        public string FormaPagamento
        {
            get { return _formaPagamento; }
            set { _formaPagamento = value; }
        }

        public string OrdemServicoEmitidoUsuarioNome
        {
            get { return _ordemServicoEmitidoUsuarioNome; }
        }

        public decimal ValorPagamento
        {
            get { return _valorPagamento; }
            set { _valorPagamento = value; }
        }

        public string ValorPagamentoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorPagamento); }
        }

        public decimal ValorPagamentoBruto
        {
            get { return _valorPagamentoBruto; }
            set { _valorPagamentoBruto = value; }
        }

        public string ValorPagamentoBrutoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorPagamentoBruto); }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        public string ValorServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorServico); }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public bool Cancelado
        {
            get { return _cancelado; }
        }

        public string AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        public int NumeroParcelas
        {
            get { return _numeroParcelas; }
            set { _numeroParcelas = value; }
        }

        public int Sequencial
        {
            get { return _sequencial; }
        }

        public string NotaFiscalNumero
        {
            get { return _notaFiscalNumero; }
        }

        public string Contratante
        {
            get { return _contratante; }
        }

        public string LancamentoSequencia
        {
            get { return _lancamentoSequencia; }
        }

        #endregion [2. PROPRIEDADES DE LEITURA E ESCRITA]

        #region [3. CONSTRUTORES]

        /// <summary>
        /// Builds a row from the SIVPP view child; the project, CSV, laudo and Inmetro
        /// identification fields are set to empty, and the portaria text is taken from the item's
        /// PortariaInmetro instead of _portariaInmetro.
        /// </summary>
        public ItensFechamentoCaixaPorFormaPagamento(SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSIVPPViewChild item, int sequencial)
        {
            this._numeroOrdemServico = item.NumeroOrdemServicoString;
            this._dataLancamento = item.LancamentoData;
            this._portariaInmetro = string.Empty;
            this._tipoCsvNome = string.Empty;
            this._subGrupo = string.Empty;
            this._tipoLaudoNome = string.Empty;
            this._nomeProjeto = string.Empty;
            this._projetoSisLitIdentificacao = string.Empty;
            this._marcaModelo = item.MarcaModelo;
            this._placa = item.Placa;
            this._chassi = item.Chassi;
            this._indicacao = item.Indicacao;
            this._formaPagamento = item.FormaPagamento;
            this._ordemServicoEmitidoUsuarioNome = item.OrdemServicoEmitidoUsuarioNome;
            this._valorPagamento = item.ValorLiquidoRecebimento;
            this._valorPagamentoBruto = item.ValorBrutoRecebimento;
            this._valorServico = item.ValorServico;
            this._tipoServico = item.TipoServico;
            this._aberturaDataHora = item.DataAbertura;
            this._cancelado = item.Cancelado;

            // A positive invoice number is preferred; zero or negative falls back to the NFS-e
            // number string.
            if (item.NotaFiscalNumero > 0)
            {
                this._notaFiscalNumero = item.NotaFiscalNumero.ToString();
            }
            else
            {
                this._notaFiscalNumero = item.NumeroNFSE;
            }
            this._contratante = item.Contratante;
            this._portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;
            // A cancelled service gets the suffix here, so a cancelled item with portaria "P1"
            // shows "P1 - SERVIÇO CANCELADO".
            if (item.Cancelado)
            {
                this._portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", this._portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            }
            // The first entry counts as one instalment, before any later increments.
            _numeroParcelas = 1;
            this._sequencial = sequencial;
            // This starts the " / "-separated list that PossuiLancamentoSequencia searches and
            // ConcatenarLancamentoSequencia extends.
            this._lancamentoSequencia = item.LancamentoSequencia.ToString();
        }

        /// <summary>
        /// Same mapping as the SIVPP constructor, applied to the SivWin view child, including the
        /// invoice fallback, cancellation suffix and starting instalment count of 1.
        /// </summary>
        public ItensFechamentoCaixaPorFormaPagamento(SIVRelatorios.Library.Views.FechamentoCaixaPorFormaPagamento.FechamentoCaixaPorFormaPagamentoSivWinViewChild item, int sequencial)
        {
            this._numeroOrdemServico = item.NumeroOrdemServicoString;
            this._dataLancamento = item.LancamentoData;
            this._portariaInmetro = string.Empty;
            this._tipoCsvNome = string.Empty;
            this._subGrupo = string.Empty;
            this._tipoLaudoNome = string.Empty;
            this._nomeProjeto = string.Empty;
            this._projetoSisLitIdentificacao = string.Empty;
            this._marcaModelo = item.MarcaModelo;
            this._placa = item.Placa;
            this._chassi = item.Chassi;
            this._indicacao = item.Indicacao;
            this._formaPagamento = item.FormaPagamento;
            this._ordemServicoEmitidoUsuarioNome = item.OrdemServicoEmitidoUsuarioNome;
            this._valorPagamento = item.ValorLiquidoRecebimento;
            this._valorPagamentoBruto = item.ValorBrutoRecebimento;
            this._valorServico = item.ValorServico;
            this._tipoServico = item.TipoServico;
            this._aberturaDataHora = item.DataAbertura;
            this._cancelado = item.Cancelado;

            if (item.NotaFiscalNumero > 0)
            {
                this._notaFiscalNumero = item.NotaFiscalNumero.ToString();
            }
            else
            {
                this._notaFiscalNumero = item.NumeroNFSE;
            }
            this._contratante = item.Contratante;
            this._portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;
            if (item.Cancelado)
            {
                this._portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", this._portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            }
            _numeroParcelas = 1;
            this._sequencial = sequencial;
            this._lancamentoSequencia = item.LancamentoSequencia.ToString();
        }
        #endregion [3. CONTRUTORES]

        /// <summary>
        /// Worked example: with net 100, gross 110 and service 100, a call with (50, 55) leaves net
        /// 150, gross 165 and service 150, because the service total takes the net argument; the
        /// instalment count is not touched.
        /// </summary>
        public void IncrementarValorServico(decimal valorPagamento, decimal valorPagamentoBruto)
        {
            this._valorPagamento += valorPagamento;
            this._valorPagamentoBruto += valorPagamentoBruto;
            this._valorServico += valorPagamento;
        }

        /// <summary>
        /// Adds both amounts and then decides on the instalment count. With "CARTAO" the count
        /// rises on every call; with "DINHEIRO" it rises only when the count is 0, so a row
        /// starting at 1 stays at 1; with "-" it never rises. _formaPagamento must not be null,
        /// since Equals is called on it.
        /// </summary>
        public void IncrementarValorLiquidoRecebimento(decimal ValorLiquidoRecebimento, decimal ValorBrutoRecebimento)
        {
            this._valorPagamento += ValorLiquidoRecebimento;
            this._valorPagamentoBruto += ValorBrutoRecebimento;
            if (!this._formaPagamento.Equals("DINHEIRO") || this._numeroParcelas == 0)
            {
                if (!this._formaPagamento.Equals("-"))
                {
                    this._numeroParcelas += 1;
                }
            }
        }

        /// <summary>
        /// Duplicate detection is a plain substring test on the whole accumulated text, not a match
        /// on separate " / " pieces. portariaInmetro must not be null, since it is passed to
        /// Contains.
        /// </summary>
        public void ConcatenarPortariaInmetro(string portariaInmetro)
        {
            if (this._portariaSubGrupoProjetoTipoServico.Contains(portariaInmetro))
            {
                return;
            }
            // On a cancelled row the suffix is appended again with each new portaria, so "P1 -
            // SERVIÇO CANCELADO" plus "P2" becomes "P1 - SERVIÇO CANCELADO / P2 - SERVIÇO
            // CANCELADO".
            if (!_cancelado)
            {
                this._portariaSubGrupoProjetoTipoServico = string.Format("{0} / {1}", this._portariaSubGrupoProjetoTipoServico, portariaInmetro);
            }
            else
            {
                this._portariaSubGrupoProjetoTipoServico = string.Format("{0} / {1} - {2}", this._portariaSubGrupoProjetoTipoServico, portariaInmetro, "SERVIÇO CANCELADO");
            }
        }

        /// <summary>
        /// Splits on the exact " / " separator and needs a whole-element match. For "3 / 7", "7" is
        /// found but "1" and "3 / 7" are not.
        /// </summary>
        public bool PossuiLancamentoSequencia(string lancamentoSequencia)
        {
            return Array.IndexOf(this._lancamentoSequencia.Split(new[] { " / " }, StringSplitOptions.None), lancamentoSequencia) >= 0;
        }

        /// <summary>
        /// Relies on PossuiLancamentoSequencia so the same sequence is not listed twice. Appending
        /// "9" to "3 / 7" gives "3 / 7 / 9", and a second "9" leaves the text unchanged.
        /// </summary>
        public void ConcatenarLancamentoSequencia(string lancamentoSequencia)
        {
            if (PossuiLancamentoSequencia(lancamentoSequencia))
            {
                return;
            }
            this._lancamentoSequencia = string.Format("{0} / {1}", this._lancamentoSequencia, lancamentoSequencia);
        }
    }
}
