using System;
using System.Linq;
using System.Text;

using Csla;
using Csla.Data;

using SIV.Library.Servicos;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CI
{
    /// <summary>
    /// Read-only row of the CI per-engineer view, loaded from one reader row.
    /// </summary>
    public class CIPorEngenheiroViewChild : ReadOnlyBase<CIPorEngenheiroViewChild>
    {
        #region " Business Properties and Methods "

        /// <summary>
        /// The dates start at MinValue and the numbers at 0 until FetchObject runs.
        /// </summary>
        private DateTime _csvEmitidoDataHora = DateTime.MinValue;
        private int _numeroCI = 0;
        private int _numeroOrdemServico = 0;
        private string _csvNumero = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _inspecaoConfirmadoNome = string.Empty;
        private string _inspecaoConfirmadoCpf = string.Empty;
        private DateTime _inspecaoEmissaoDataHora = DateTime.MinValue;
        /// <summary>
        /// Holds whatever byte the column carries. The cast does not check that the byte is a
        /// defined StatusInspecao member.
        /// </summary>
        private StatusInspecao _inspecaoStatus;
        private string _tipoCsvNome = string.Empty;
        private string _servicoTipo = string.Empty;

        /// <summary>
        /// Maintains metadata about <see cref="CsvEmitidoDataHora"/> property.
        /// <para>
        /// Emissão certificado - data-hora
        /// </para>
        /// </summary>
        public DateTime CsvEmitidoDataHora
        {
            get { return _csvEmitidoDataHora; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="NumeroCI"/> property.
        /// <para>
        /// Número da CI
        /// </para>
        /// </summary>
        public int NumeroCI
        {
            get { return _numeroCI; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="NumeroOrdemServico"/> property.
        /// <para>
        /// Número da Ordem de Serviço
        /// </para>
        /// </summary>
        public int NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="CsvNumero"/> property.
        /// <para>
        /// Número CSV
        /// </para>
        /// </summary>
        public string CsvNumero
        {
            get { return _csvNumero; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Placa"/> property.
        /// <para>
        /// Placa do veículo
        /// </para>
        /// </summary>
        public string Placa
        {
            get { return _placa; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="Chassi"/> property.
        /// <para>
        /// Chassi do veículo
        /// </para>
        /// </summary>
        public string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="InspecaoConfirmadoNome"/> property.
        /// <para>
        /// Nome do Inspetor da avaliação
        /// </para>
        /// </summary>
        public string InspecaoConfirmadoNome
        {
            get { return _inspecaoConfirmadoNome; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="InspecaoConfirmadoCpf"/> property.
        /// <para>
        /// CPF do Inspetor da avaliação
        /// </para>
        /// </summary>
        public string InspecaoConfirmadoCpf
        {
            get { return _inspecaoConfirmadoCpf; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="InspecaoEmissaoDataHora"/> property.
        /// <para>
        /// Data-hora inicio da avaliação
        /// </para>
        /// </summary>
        public DateTime InspecaoEmissaoDataHora
        {
            get { return _inspecaoEmissaoDataHora; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="InspecaoStatus"/> property.
        /// <para>
        /// Status da avaliação
        /// </para>
        /// </summary>
        public StatusInspecao InspecaoStatus
        {
            get { return _inspecaoStatus; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="TipoCsvNome"/> property.
        /// </summary>
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ServicoTipo"/> property.
        /// <para>
        /// Tipo de serviço
        /// </para>
        /// </summary>
        public string ServicoTipo
        {
            get { return _servicoTipo; }
        }

        /// <summary>
        /// Returns the identifier of the current object.
        /// </summary>
        /// <returns>
        /// The identifier of the current object.
        /// </returns>
        /// <value>The value of the <see cref="CsvEmitidoDataHora"/> property.</value>
        protected override object GetIdValue()
        {
            // The identity is the certificate emission timestamp, so rows emitted at the same
            // instant share an id value.
            return _csvEmitidoDataHora;
        }

        #endregion

        #region " Factory Methods "

        /// <summary>
        /// Factory method. Loads a <see cref="CIPorEngenheiroViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A CIPorEngenheiroViewChild object</returns>
        internal static CIPorEngenheiroViewChild GetCIPorEngenheiroViewChild(SafeDataReader dr)
        {
            // Only way to create an instance. It must be called with the reader already positioned
            // on a row by Read().
            return new CIPorEngenheiroViewChild(dr);
        }

        /// <summary>
        /// Loads a <see cref="CIPorEngenheiroViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private CIPorEngenheiroViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="CIPorEngenheiroViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            
        }

        /// <summary>
        /// Loads the values of a <see cref="CIPorEngenheiroViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // There is no try/catch here, so reader errors reach the caller unwrapped, unlike the
            // non-conformity rows. SafeDataReader turns a null date into DateTime.MinValue.
            _csvEmitidoDataHora = dr.GetDateTime("CsvEmitidoDataHora");
            _numeroCI = dr.GetInt32("NumeroCI");
            // The service order number is an int here, while the CIPP and CIV per-engineer rows
            // read it as a string.
            _numeroOrdemServico = dr.GetInt32("NumeroOrdemServico");
            _csvNumero = dr.GetString("CsvNumero");
            // Only the exact string "0-0" switches to the NumeroCsvSerpro column, so the view must
            // expose that column as well.
            if (_csvNumero == "0-0")
                _csvNumero = dr.GetString("NumeroCsvSerpro");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _inspecaoConfirmadoNome = dr.GetString("InspecaoConfirmadoNome");
            _inspecaoConfirmadoCpf = dr.GetString("InspecaoConfirmadoCpf");
            _inspecaoEmissaoDataHora = dr.GetDateTime("InspecaoEmissaoDataHora");
            // The column must hold a byte-typed value for GetByte to succeed.
            _inspecaoStatus = (StatusInspecao)dr.GetByte("InspecaoStatus");
            _tipoCsvNome = dr.GetString("TipoCsvNome");
            _servicoTipo = dr.GetString("ServicoTipo");
            
        }

        #endregion
    }
}
