/*
 * Holds one read-only row of the SivPP indication view, filled once from a SafeDataReader and
 * exposed through get-only properties. The internal GetInspecoesIndicacaoViewChildInfo factory
 * runs the private constructor, Fetch and FetchObject in turn. IndicacaoListValue reads
 * NomeRazaoSocial and IndicacaoId from the resulting items. The Chassi and NomeRazaoSocial getters
 * replace empty text with "-" and keep the replacement.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.InspecoesIndicacao
{
    [Serializable]
    public class InspecoesIndicacaoSivPPViewChildInfo : ReadOnlyBase<InspecoesIndicacaoSivWinViewChildInfo>
    {
        #region Attributes
        private String _chassi = String.Empty;
        private String _nomeRazaoSocial = String.Empty;
        private String _numeroOS = String.Empty;
        private String _tipoServico = String.Empty;
        private String _marcaModelo = String.Empty;
        private String _placa = String.Empty;
        private DateTime _dataAbertura = DateTime.MinValue;
        private decimal _valorServico = 0m;
        private decimal _valorBrutoServico = 0;
        private String _cpfCnpj = String.Empty;
        private String _statusServico = String.Empty;
        private String _descricaoServico = string.Empty;
        private Guid _indicacaoId = Guid.Empty;
        #endregion

        #region Business Properties and Methods

        public String StatusServico
        {
            get
            {
                return _statusServico;
            }
        }

        public Boolean Cancelado
        {
            get
            {
                // Only the exact text "CA" counts as cancelled. The comparison is case-sensitive,
                // so "ca" or padded values return false.
                if (_statusServico.Equals("CA"))
                    return true;
                else
                    return false;
            }
        }

        public String CpfCnpj
        {
            get
            {
                return _cpfCnpj;
            }
        }

        public decimal ValorServico
        {
            get
            {
                return _valorServico;
            }
        }
        public decimal ValorBrutoServico
        {
            get
            {
                return _valorBrutoServico;
            }
        }
        public String Chassi
        {
            get
            {
                // An empty chassi is replaced by "-" and the replacement is stored, so later reads
                // return "-" too. A null column reaches this getter as an empty string from
                // SafeDataReader.
                if (_chassi.Equals(string.Empty))
                    _chassi = "-";
                return _chassi;
            }
        }

        public String Placa
        {
            get
            {
                return _placa;
            }
        }
        public String MarcaModelo
        {
            get
            {
                return _marcaModelo;
            }
        }

        public String TipoServico
        {
            get
            {
                return _tipoServico;
            }
        }
        public DateTime DataAbertura
        {
            get
            {
                return _dataAbertura;
            }
        }

        public String NumeroOS
        {
            get
            {
                return _numeroOS;
            }
        }

        public String NomeRazaoSocial
        {
            get
            {
                // The same "-" substitution applies here. IndicacaoListValue skips names equal to
                // "-", so rows without a name never reach that list.
                if (_nomeRazaoSocial.Equals(string.Empty))
                    _nomeRazaoSocial = "-";
                return _nomeRazaoSocial;
            }
        }

        public String DescricaoServico
        {
            get
            {
                return _descricaoServico;
            }
        }

        public Guid IndicacaoId
        {
            get
            {
                return _indicacaoId;
            }
        }

        protected override object GetIdValue()
        {
            // The service order number text is this object's identity value.
            return _numeroOS;
        }

        #endregion

        #region Factory Methods

        internal static InspecoesIndicacaoSivPPViewChildInfo GetInspecoesIndicacaoViewChildInfo(SafeDataReader dr)
        {
            return new InspecoesIndicacaoSivPPViewChildInfo(dr);
        }

        #endregion

        #region Constructors

        private InspecoesIndicacaoSivPPViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
        }
        #endregion

        #region Object Data

        private void FetchObject(SafeDataReader dr)
        {
            // Some column names differ from the property names: ValorServico comes from
            // ValorLiquidoServico, MarcaModelo from MarcaModeloVersao, CpfCnpj from CPF_CNPJ, and
            // NumeroOS from NumeroOs.
            _chassi = dr.GetString("Chassi");
            _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
            _numeroOS = dr.GetString("NumeroOs");
            _dataAbertura = dr.GetDateTime("DataAbertura");
            _tipoServico = dr.GetString("TipoServico");
            _marcaModelo = dr.GetString("MarcaModeloVersao");
            _placa = dr.GetString("Placa");
            // Both amounts are read as decimals; a null column gives 0.
            _valorServico = dr.GetDecimal("ValorLiquidoServico");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            _cpfCnpj = dr.GetString("CPF_CNPJ");
            _statusServico = dr.GetString("StatusServico");
            _descricaoServico = dr.GetString("DescricaoServico");
            _indicacaoId = dr.GetGuid("IndicacaoId");
        }
        
        #endregion
    }
}
