/*
 * Holds one row of the SivWin cash-closing-by-invoice view.
 * FechamentoCaixaPorNotaFiscalSivWinViewList fills these by passing each reader row to the
 * internal factory. FetchObject copies the columns by name, derives a single portaria text from up
 * to three columns, and flags rows without a service order as cancelled invoices. The getters then
 * format, pad or replace empty text with "-". AlterarItemCancelado edits that portaria text, which
 * both Portaria and PortariaSubGrupoNomeProjeto return.
 */
using System;

using Csla;
using Csla.Data;

using Otimiza.Data.SqlClient;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal
{
    /// <summary>
    /// Read-only row. Values are set only in FetchObject and AlterarItemCancelado, and the getters
    /// store the "-" placeholders.
    /// </summary>
    [Serializable()]
    public class FechamentoCaixaPorNotaFiscalSivWinViewChild : BusinessBase<FechamentoCaixaPorNotaFiscalSivWinViewChild>
    {        
        /// <summary>
        /// A value of 0, which is also what a null column gives, makes FetchObject force
        /// NotaFiscalCancelada to true.
        /// </summary>
        int _numeroOrdemServico = 0;
        DateTime _dataAbertura;
        string _tipoServico = String.Empty;
        string _placa = String.Empty;
        string _chassi = String.Empty;
        string _numeroNFSE = String.Empty;
        int _numeroNotaFiscal;
        decimal _valorBrutoNotaFiscal;
        decimal _valorLiquidoNotaFiscal;
        /// <summary>
        /// Always copied from the net service value; no separate gross service column is read.
        /// </summary>
        decimal _valorBrutoServico;
        decimal _valorLiquidoServico;
        bool _iSSRetido;
        decimal _valorISS;
        decimal _retencaoIR;
        decimal _retencaoPIS;
        decimal _retencaoCOFINS;
        decimal _retencaoCS;
        /// <summary>
        /// Status code from a byte column, widened to int. Cancelado tests it for 2.
        /// </summary>
        int _situacao;
        string _cpfCnpj = String.Empty;
        string _nomeRazaoSocial = String.Empty;
        /// <summary>
        /// Combined text: Portaria, or else SubGrupo, or else ProjetoSisLitIdentificacao, with the
        /// first non-empty one winning.
        /// </summary>
        string _portaria = String.Empty;
        string _descricaoSubGrupo = String.Empty;
        string _nomeProjetoSisLit = String.Empty;
        string _tipoLaudoNome = String.Empty;
        bool _notaFiscalCancelada;
        DateTime _dataEmissao = DateTime.MinValue;
        DateTime _dataVencimento = DateTime.MinValue;

        public int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public string NumeroOrdemServicoString
        {
            // Zero-pads to at least six digits, so 42 gives "000042" and 0 gives "000000".
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        public string DataAbertura
        {
            get { return _dataAbertura.ToString("dd/MM/yyyy"); }
        }

        public string TipoServico
        {
            get 
            {
                // An empty type becomes "-" and is stored back in the field.
                if (_tipoServico.Equals(String.Empty))
                {
                    _tipoServico = "-";
                }
                return _tipoServico; 
            }
        }

        /// <summary>
        /// Returns the same combined field as Portaria, including any suffix added by
        /// AlterarItemCancelado.
        /// </summary>
        public string PortariaSubGrupoNomeProjeto
        {
            get 
            {
                return _portaria;
            }
        }

        public string Placa
        {
            get 
            {
                // Returns "-" without storing it, so PlacaOuChassi still falls back to the
                // chassis.
                if (_placa.Equals(String.Empty))
                {
                    return "-";
                }
                return _placa; 
            }
        }

        public string Chassi
        {
            get 
            {
                // Stores "-" in _chassi. After this getter has run on an empty chassis,
                // PlacaOuChassi returns "-".
                if (_chassi.Equals(String.Empty))
                {
                    _chassi = "-";
                }
                return _chassi; 
            }
        }

        /// <summary>
        /// Se placa esta vazia retorna Chassi, do contrario retorna Placa.
        /// Usado para ordem de serviço. Laudo e serviços avulsos usar outra propriedade.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                // Tests the raw plate field, not the Placa getter.
                if (String.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }

                return _placa;
            }
        }

        public string NumeroNFSE
        {
            get { return _numeroNFSE; }
        }

        public int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }

        public decimal ValorBrutoNotaFiscal
        {
            get { return _valorBrutoNotaFiscal; }
        }

        public decimal ValorLiquidoNotaFiscal
        {
            get { return _valorLiquidoNotaFiscal; }
        }

        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }

        public decimal ValorLiquidoServico
        {
            get { return _valorLiquidoServico; }
        }

        public bool IssRetido
        {
            get { return _iSSRetido; }
        }

        public decimal ValorIss
        {
            get { return _valorISS; }
        }

        public decimal RetencaoIR
        {
            get { return _retencaoIR; }
        }

        public decimal RetencaoPIS
        {
            get { return _retencaoPIS; }
        }

        public decimal RetencaoCOFINS
        {
            get { return _retencaoCOFINS; }
        }

        public decimal RetencaoCS
        {
            get { return _retencaoCS; }
        }

        public int Situacao
        {
            get { return _situacao; }
        }

        public bool Cancelado
        {
            get
            {
                // True only for status 2. Zero from a null column gives false.
                if (_situacao == 2)
                {
                    return true;
                }

                return false;
            }
        }

        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }

        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        public string Portaria
        {
            get
            {
                return _portaria;
            }
        }

        public string DescricaoSubGrupo
        {
            get { return _descricaoSubGrupo; }
        }

        public string NomeProjetoSisLit
        {
            get { return _nomeProjetoSisLit; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public bool NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
        }

        public DateTime DataEmissao
        {
            get { return _dataEmissao; }
        }

        public DateTime DataVencimento
        {
            get { return _dataVencimento; }
        }

        #region Factory Methods

        /// <summary>
        /// The caller must already have moved the reader onto a row; ExecuteFetch in the list does
        /// this.
        /// </summary>
        internal static FechamentoCaixaPorNotaFiscalSivWinViewChild NewFechamentoCaixaPorNotaFiscalSivWinViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorNotaFiscalSivWinViewChild(dr);
        }

        private FechamentoCaixaPorNotaFiscalSivWinViewChild(SafeDataReader dr)
        { 
            Fetch(dr);
        }

        #endregion

        #region Data Access

        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        /// <summary>
        /// Reads the current row by column name. SafeDataReader gives empty strings, zeros and
        /// DateTime.MinValue for nulls, and the empty checks below depend on that.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _dataAbertura = dr.GetDateTime("DataAbertura");
            _tipoServico = dr.GetString("TipoServico");
            _placa = dr.GetString("Placa");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _valorBrutoNotaFiscal = dr.GetDecimal("ValorBrutoNotaFiscal");
            _valorLiquidoNotaFiscal = dr.GetDecimal("ValorLiquidoNotaFiscal");
            _valorLiquidoServico = dr.GetDecimal("ValorLiquidoServico");
            // The gross service value is the net value, so ValorBrutoServico and
            // ValorLiquidoServico always match for this view.
            _valorBrutoServico = _valorLiquidoServico;
            _iSSRetido = dr.GetBoolean("ISSRetido");
            _valorISS = dr.GetDecimal("ValorISS");
            _retencaoIR = dr.GetDecimal("RetencaoIR");
            _retencaoPIS = dr.GetDecimal("RetencaoPIS");
            _retencaoCOFINS = dr.GetDecimal("RetencaoCOFINS");
            _retencaoCS = dr.GetDecimal("RetencaoCS");
            _situacao = dr.GetByte("Situacao");
            _cpfCnpj = dr.GetString("CpfCnpj");

            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            _descricaoSubGrupo = dr.GetString("SubGrupo");
            _nomeProjetoSisLit = dr.GetString("ProjetoSisLitIdentificacao");
            _tipoLaudoNome = dr.GetString("TipoLaudoNome");
            _chassi = dr.GetString("Chassi");
            _portaria = dr.GetString("Portaria");

            // For example, with Portaria empty, SubGrupo empty and ProjetoSisLitIdentificacao
            // "P1", the field ends as "P1". SubGrupo and ProjetoSisLitIdentificacao are also kept
            // in their own fields above.
            if (_portaria.Equals(string.Empty))
            {
                _portaria = dr.GetString("SubGrupo");
            }
            if (_portaria.Equals(string.Empty))
            {
                _portaria = dr.GetString("ProjetoSisLitIdentificacao");
            }

            _notaFiscalCancelada = dr.GetBoolean("NotaFiscalCancelada");

            // Runs after the column is read, so an order number of 0 overrides it and the invoice
            // counts as cancelled.
            if (_numeroOrdemServico == 0)
            {
                _notaFiscalCancelada = true;
            }            
            
            _dataEmissao = dr.GetDateTime("DataEmissao");
            _dataVencimento = dr.GetDateTime("DataVencimento");
        }

        #endregion

        /// <summary>
        /// Appends " - SERVIÇO CANCELADO" to the portaria text, not to the service type as the
        /// other row classes do. Each call appends again.
        /// </summary>
        public void AlterarItemCancelado()
        {
            _portaria = string.Format("{0} - {1}", _portaria, "SERVIÇO CANCELADO");
        }
    }
}
