/*
 * Holds one read-only nota fiscal row, loaded once from the current SafeDataReader row through
 * Get, the private constructor and FetchObject. Besides identification and customer fields, it
 * carries the service value, ISS, the IR, PIS, COFINS and CS retentions, the total, and the print
 * and cancellation flags, all exactly as stored. Nothing here computes one amount from another.
 * The two dates are kept as SmartDate, so each can be read both as a DateTime and as display text.
 * A null date column gives DateTime.MinValue as a DateTime and an empty string as text.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.NotaFiscal
{
    [Serializable()]
    public class NotaFiscalViewChildInfo : ReadOnlyBase<NotaFiscalViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private int _numero = 0;
        public int Numero
        {
            get { return _numero; }
        }

        private string _serie = string.Empty;
        public string Serie
        {
            get { return _serie; }
        }

        /// <summary>
        /// Created empty, with empty meaning MinValue, which matches what GetSmartDate with true
        /// produces for a null column.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(true);
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        /// <summary>
        /// Returns SmartDate's text: an empty string when the date is empty, otherwise the date
        /// formatted by SmartDate's format string in the current culture.
        /// </summary>
        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        private SmartDate _dataVencimento = new SmartDate(true);
        public DateTime DataVencimento
        {
            get { return _dataVencimento.Date; }
        }

        /// <summary>
        /// Follows the same rule as DataEmissaoString: a null DataVencimento column gives "" here
        /// and DateTime.MinValue from DataVencimento.
        /// </summary>
        public string DataVencimentoString
        {
            get { return _dataVencimento.Text; }
        }

        /// <summary>
        /// Guid.Empty when the column is null, because SafeDataReader maps a null Guid to the empty
        /// value.
        /// </summary>
        private Guid _principal_ContatosContratanteId = Guid.Empty;
        public Guid Principal_ContatosContratanteId
        {
            get { return _principal_ContatosContratanteId; }
        }

        private string _nomeRazaoSocial = string.Empty;
        public string NomeRazaoSocial
        {
            get { return _nomeRazaoSocial; }
        }

        private string _cpfCnpj = string.Empty;
        public string CpfCnpj
        {
            get { return _cpfCnpj; }
        }

        private string _numeroOs = string.Empty;
        public string NumeroOs
        {
            get { return _numeroOs; }
        }

        private string _numeroOsRelacionadas = string.Empty;
        public string NumeroOsRelacionadas
        {
            get { return _numeroOsRelacionadas; }
        }

        private string _condicoesPagamento = string.Empty;
        public string CondicoesPagamento
        {
            get { return _condicoesPagamento; }
        }

        private decimal _valorServicos = 0;
        public decimal ValorServicos
        {
            get { return _valorServicos; }
        }

        private bool _iSSRetido = false;
        public bool ISSRetido
        {
            get { return _iSSRetido; }
        }

        private decimal _valorISS = 0;
        public decimal ValorISS
        {
            get { return _valorISS; }
        }

        private decimal _retencaoIR = 0;
        public decimal RetencaoIR
        {
            get { return _retencaoIR; }
        }

        private decimal _retencaoPIS = 0;
        public decimal RetencaoPIS
        {
            get { return _retencaoPIS; }
        }

        private decimal _retencaoCOFINS = 0;
        public decimal RetencaoCOFINS
        {
            get { return _retencaoCOFINS; }
        }

        private decimal _retencaoCS = 0;
        public decimal RetencaoCS
        {
            get { return _retencaoCS; }
        }

        private bool _retencaoConforme459 = false;
        public bool RetencaoConforme459
        {
            get { return _retencaoConforme459; }
        }

        /// <summary>
        /// Read as stored and not recalculated from ValorServicos, ValorISS or the retentions, so
        /// whatever the row holds is what callers see.
        /// </summary>
        private decimal _valorTotal = 0;
        public decimal ValorTotal
        {
            get { return _valorTotal; }
        }

        private bool _imprimirDadosBancario = false;
        public bool ImprimirDadosBancario
        {
            get { return _imprimirDadosBancario; }
        }

        private bool _notaFiscalImpressa = false;
        public bool NotaFiscalImpressa
        {
            get { return _notaFiscalImpressa; }
        }

        private bool _notaFiscalCancelada = false;
        public bool NotaFiscalCancelada
        {
            get { return _notaFiscalCancelada; }
        }

        private string _motivoCancelamento = string.Empty;
        public string MotivoCancelamento
        {
            get { return _motivoCancelamento; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        internal static NotaFiscalViewChildInfo Get(SafeDataReader dr)
        {
            return new NotaFiscalViewChildInfo(dr);
        }

        private NotaFiscalViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Copies all 24 columns by name from the row the caller has already read. A column absent
        /// from the result or of an incompatible type raises an exception, which is rethrown as
        /// DataReaderException, so a partly filled instance is never returned.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _numero = dr.GetInt32("Numero");
                _serie = dr.GetString("Serie");
                _dataEmissao = dr.GetSmartDate("DataEmissao", true);
                _dataVencimento = dr.GetSmartDate("DataVencimento", true);
                _principal_ContatosContratanteId = dr.GetGuid("Principal_ContatosContratanteId");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _numeroOs = dr.GetString("NumeroOs");
                _numeroOsRelacionadas = dr.GetString("NumeroOsRelacionadas");
                _condicoesPagamento = dr.GetString("CondicoesPagamento");
                _valorServicos = dr.GetDecimal("ValorServicos");
                _iSSRetido = dr.GetBoolean("ISSRetido");
                _valorISS = dr.GetDecimal("ValorISS");
                _retencaoIR = dr.GetDecimal("RetencaoIR");
                _retencaoPIS = dr.GetDecimal("RetencaoPIS");
                _retencaoCOFINS = dr.GetDecimal("RetencaoCOFINS");
                _retencaoCS = dr.GetDecimal("RetencaoCS");
                _retencaoConforme459 = dr.GetBoolean("RetencaoConforme459");
                _valorTotal = dr.GetDecimal("ValorTotal");
                _imprimirDadosBancario = dr.GetBoolean("ImprimirDadosBancario");
                _notaFiscalImpressa = dr.GetBoolean("NotaFiscalImpressa");
                _notaFiscalCancelada = dr.GetBoolean("NotaFiscalCancelada");
                _motivoCancelamento = dr.GetString("MotivoCancelamento");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
