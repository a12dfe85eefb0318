/*
 * Represents one row of cash-closing-by-invoice data for SIVPP, copied from a SafeDataReader that
 * the caller has positioned, and exposes it through read-only display getters. The internal
 * factory calls the private constructor, which runs FetchObject to fill every field by column
 * name. The getters then format the opening date, pad the order number and substitute "-" for
 * empty text. Unlike the SivWin row, the order number and status are strings here: status "CA"
 * makes Cancelado true, and an empty order number marks the invoice as cancelled.
 */
using System;

using Csla;
using Csla.Data;

using Otimiza.Data.SqlClient;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal
{
    [Serializable()]
    public class FechamentoCaixaPorNotaFiscalSIVPPViewChild : BusinessBase<FechamentoCaixaPorNotaFiscalSIVPPViewChild>
    {        
        /// <summary>
        /// Order number kept as text. When it is empty the row has no service order, and
        /// FetchObject then forces NotaFiscalCancelada to true.
        /// </summary>
        string _numeroOrdemServico = String.Empty;
        DateTime _dataAbertura;
        string _tipoServico = String.Empty;
        string _placa = String.Empty;
        string _chassi = String.Empty;
        string _numeroNFSE = String.Empty;
        int _numeroNotaFiscal;
        decimal _valorBrutoNotaFiscal;
        decimal _valorLiquidoNotaFiscal;
        decimal _valorBrutoServico;
        decimal _valorLiquidoServico;
        bool _iSSRetido;
        decimal _valorISS;
        decimal _retencaoIR;
        decimal _retencaoPIS;
        decimal _retencaoCOFINS;
        decimal _retencaoCS;
        /// <summary>
        /// Status as text. Cancelado is true only for the exact value "CA".
        /// </summary>
        string _situacao = String.Empty;
        string _cpfCnpj = String.Empty;
        string _nomeRazaoSocial = String.Empty;
        /// <summary>
        /// Filled from the Descricao column, with no fallback column.
        /// </summary>
        string _portaria = String.Empty;
        /// <summary>
        /// Stays DateTime.MinValue until FetchObject reads it; a null column also leaves MinValue.
        /// </summary>
        DateTime _dataEmissao = DateTime.MinValue;
        DateTime _dataVencimento = DateTime.MinValue;
        bool _notaFiscalCancelada;

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public string NumeroOrdemServicoString
        {
            // Pads the text to six characters with leading zeros, so "42" gives "000042" and an
            // empty number gives "000000".
            get { return _numeroOrdemServico.ToString().PadLeft(6,'0'); }
        }

        public string DataAbertura
        {
            get { return _dataAbertura.ToString("dd/MM/yyyy"); }
        }

        public string TipoServico
        {
            get 
            {
                // An empty type becomes "-" and is stored, so a later AlterarItemCancelado appends
                // to "-".
                if (_tipoServico.Equals(String.Empty))
                {
                    _tipoServico = "-";
                }
                return _tipoServico; 
            }
        }

        public string Placa
        {
            get 
            {
                if (_placa.Equals(String.Empty))
                {
                    // Returns "-" without storing it, so PlacaOuChassi still sees the empty plate
                    // and falls back to the chassis.
                    return "-";
                }
                return _placa; 
            }
        }

        public string Chassi
        {
            get 
            {
                if (_chassi.Equals(String.Empty))
                {
                    // Stores "-" in _chassi. Once this getter has run on an empty chassis,
                    // PlacaOuChassi returns "-".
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

        public string Situacao
        {
            get { return _situacao; }
        }

        public bool Cancelado
        { 
        	get 
            {
                // String Equals is ordinal and case-sensitive, so "ca" or " CA" give false.
                if (_situacao.Equals("CA"))
                {
                    return true;
                }

                return false;
        	}
    	}

        /// <summary>
        /// Identity is the order number text, which is empty for rows without a service order.
        /// </summary>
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
        /// The caller must already have moved the reader onto a row with Read before calling.
        /// </summary>
        internal static FechamentoCaixaPorNotaFiscalSIVPPViewChild NewFechamentoCaixaPorNotaFiscalSIVPPViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorNotaFiscalSIVPPViewChild(dr);
        }

        private FechamentoCaixaPorNotaFiscalSIVPPViewChild(SafeDataReader dr)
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
        /// Reads every column by name from the current row. SafeDataReader supplies empty strings,
        /// zeros and DateTime.MinValue for nulls.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _dataAbertura = dr.GetDateTime("DataAbertura");
            _tipoServico = dr.GetString("TipoServico");
            _placa = dr.GetString("Placa");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _valorBrutoNotaFiscal = dr.GetDecimal("ValorBrutoNotaFiscal");
            _valorLiquidoNotaFiscal = dr.GetDecimal("ValorLiquidoNotaFiscal");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            _valorLiquidoServico = dr.GetDecimal("ValorLiquidoServico");
            _iSSRetido = dr.GetBoolean("ISSRetido");
            _valorISS = dr.GetDecimal("ValorISS");
            _retencaoIR = dr.GetDecimal("RetencaoIR");
            _retencaoPIS = dr.GetDecimal("RetencaoPIS");
            _retencaoCOFINS = dr.GetDecimal("RetencaoCOFINS");
            _retencaoCS = dr.GetDecimal("RetencaoCS");
            _situacao = dr.GetString("Situacao");
            _cpfCnpj = dr.GetString("CpfCnpj");
            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            _chassi = dr.GetString("Chassi");
            _portaria = dr.GetString("Descricao");
            _notaFiscalCancelada = dr.GetBoolean("NotaFiscalCancelada");
            _dataVencimento = dr.GetDateTime("DataVencimento");

            // Runs after NotaFiscalCancelada is read, so the override wins: a row with no service
            // order always counts as a cancelled invoice, whatever the column holds.
            if (string.IsNullOrEmpty(_numeroOrdemServico))
            {
                _notaFiscalCancelada = true;
            }

            _dataEmissao = dr.GetDateTime("DataEmissao");
        }

        #endregion

        /// <summary>
        /// Appends " - SERVIÇO CANCELADO" to the service type, so "X" becomes "X - SERVIÇO
        /// CANCELADO". Each call appends again.
        /// </summary>
        public void AlterarItemCancelado()
        {
            _tipoServico = string.Format("{0} - {1}", _tipoServico, "SERVIÇO CANCELADO");
        }
    }
}
