/*
 * Read-only copy of one row of the service order items view. The internal Get factory passes a
 * SafeDataReader on the current row to the private constructor, which copies each column into a
 * field once through FetchObject; after that the properties only return those fields.
 * OrdemServicoItemViewListInfo builds one instance per row while reading its query, and its
 * Totalizador reads Situacao and the three money fields.
 */
using System;
using Csla;
using Csla.Data;
using SIVPP.Library.Listas;

namespace SIVPP.Library.OrdemServico.OrdemServicoItem
{
    [Serializable()]
    public class OrdemServicoItemViewChildInfo : ReadOnlyBase<OrdemServicoItemViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private Guid _sIVPP_ServicosId = Guid.Empty;
        public Guid SIVPP_ServicosId
        {
            get { return _sIVPP_ServicosId; }
        }

        private string _tipoServico = string.Empty;
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        private string _nomeServico = string.Empty;
        public string NomeServico
        {
            get { return _nomeServico; }
        }

        /// <summary>
        /// Aberto lasts only until FetchObject runs, because the only constructor always calls it
        /// and overwrites the field with the row's value.
        /// </summary>
        private StatusOrdemServicoItemEnum _situacao = StatusOrdemServicoItemEnum.Aberto;
        public StatusOrdemServicoItemEnum Situacao
        {
            get { return _situacao; }
        }

        private bool _inspecao = false;
        public bool Inspecao
        {
            get { return _inspecao; }
        }

        private int _validadeDias = 0;
        public int ValidadeDias
        {
            get { return _validadeDias; }
        }

        private int _validadeMes = 0;
        public int ValidadeMes
        {
            get { return _validadeMes; }
        }

        private decimal _valor = 0;
        public decimal Valor
        {
            get { return _valor; }
        }

        private decimal _valorDesconto = 0;
        public decimal ValorDesconto
        {
            get { return _valorDesconto; }
        }

        private decimal _valorLiquido = 0;
        public decimal ValorLiquido
        {
            get { return _valorLiquido; }
        }

        private bool _emitiuSegundaVia = false;
        public bool EmitiuSegundaVia
        {
            get { return _emitiuSegundaVia; }
        }

        /// <summary>
        /// CSLA uses this value as the object's identity, so two instances with the same Id compare
        /// as equal.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Internal, so only code in this library, such as the list fetch, can build an instance.
        /// The reader must already be advanced to a row with Read.
        /// </summary>
        internal static OrdemServicoItemViewChildInfo Get(SafeDataReader dr)
        {
            return new OrdemServicoItemViewChildInfo(dr);
        }

        private OrdemServicoItemViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into defaults: empty string, zero, false or
            // Guid.Empty. A null column therefore does not fail here, but a missing column or a
            // wrong type does and ends in the catch below.
            try
            {
                _id = dr.GetGuid("Id");
                _sIVPP_ServicosId = dr.GetGuid("SIVPP_ServicosId");
                _tipoServico = dr.GetString("TipoServico");
                _nomeServico = dr.GetString("NomeServico");
                // The column is read as a byte and cast straight to the enum, so the stored number
                // must match a member's numeric value. A C# cast of a number with no matching
                // member does not throw.
                _situacao = (StatusOrdemServicoItemEnum)dr.GetByte("Situacao");
                _inspecao = dr.GetBoolean("Inspecao");
                _validadeDias = dr.GetInt32("ValidadeDias");
                _validadeMes = dr.GetInt32("ValidadeMes");
                _valor = dr.GetDecimal("Valor");
                _valorDesconto = dr.GetDecimal("ValorDesconto");
                _valorLiquido = dr.GetDecimal("ValorLiquido");
                _emitiuSegundaVia = dr.GetBoolean("EmitiuSegundaVia");
            }
            catch (Exception ex)
            {
                // Any read or cast failure is rethrown as a DataReaderException built from the
                // cause. The constructor then does not complete, so no half-filled object is
                // returned.
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
