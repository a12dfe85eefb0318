using System;
using System.Linq;
using System.Text;

using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.CertificadoInspecaoPorEngenheiro.CIPP
{
    /// <summary>
    /// Read-only row of the CIPP per-engineer view, loaded from one reader row.
    /// </summary>
    public class CIPPPorEngenheiroViewChild : ReadOnlyBase<CIPPPorEngenheiroViewChild>
    {
        #region " Business Properties and Methods "

        /// <summary>
        /// The date starts at MinValue and the strings empty until FetchObject runs.
        /// </summary>
        private DateTime _inspecaoConclusaoDataHora = DateTime.MinValue;
        private string _numeroCIPP = string.Empty;
        private string _numeroOrdemServico = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _ispecaoSituacao = string.Empty;
        private bool _ispecaoAprovado = false;
        private string _servicoDescricao = string.Empty;
        private string _tipoServico = string.Empty;
        private string _responsavelInspecaoCpf = string.Empty;
        private string _responsavelInspecaoNome = string.Empty;

        /// <summary>
        /// Maintains metadata about <see cref="InspecaoConclusaoDataHora"/> property.
        /// <para>
        /// Conclusão certificado - data-hora
        /// </para>
        /// </summary>
        public DateTime InspecaoConclusaoDataHora
        {
            get { return _inspecaoConclusaoDataHora; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="NumeroCIPP"/> property.
        /// <para>
        /// Número do CIPP
        /// </para>
        /// </summary>
        public string NumeroCIPP
        {
            get { return _numeroCIPP; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="NumeroOrdemServico"/> property.
        /// <para>
        /// Número da O.S.
        /// </para>
        /// </summary>
        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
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
        /// Maintains metadata about <see cref="IspecaoSituacao"/> property.
        /// <para>
        /// Situação da avaliação
        /// </para>
        /// </summary>
        public string IspecaoSituacao
        {
            get { return _ispecaoSituacao; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="IspecaoAprovado"/> property.
        /// <para>
        /// Aprovado na avalaição?
        /// </para>
        /// </summary>
        public bool IspecaoAprovado
        {
            get { return _ispecaoAprovado; }
        }

        /// <summary>
        /// Text form of the approval flag. A null column reads as false through SafeDataReader, so
        /// it shows "Reprovada".
        /// </summary>
        public string IspecaoAprovadoString
        {
            get
            {
                String aprovado = string.Empty;

                if (_ispecaoAprovado)
                {
                    aprovado = "Aprovada";
                }
                else
                {
                    aprovado = "Reprovada";
                }

                return aprovado;
            }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ServicoDescricao"/> property.
        /// <para>
        /// Tipo do serviço - descrição
        /// </para>
        /// </summary>
        public string ServicoDescricao
        {
            get { return _servicoDescricao; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="TipoServico"/> property.
        /// <para>
        /// Tipo do serviço
        /// </para>
        /// </summary>
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ResponsavelInspecaoCpf"/> property.
        /// <para>
        /// Responsável da avaliação - CPF
        /// </para>
        /// </summary>
        public string ResponsavelInspecaoCpf
        {
            get { return _responsavelInspecaoCpf; }
        }

        /// <summary>
        /// Maintains metadata about <see cref="ResponsavelInspecaoNome"/> property.
        /// <para>
        /// Responsável da avaliação - nome
        /// </para>
        /// </summary>
        public string ResponsavelInspecaoNome
        {
            get { return _responsavelInspecaoNome; }
        }

        /// <summary>
        /// Returns the identifier of the current object.
        /// </summary>
        /// <returns>
        /// The identifier of the current object.
        /// </returns>
        /// <value>The value of the <see cref="InspecaoConclusaoDataHora"/> property.</value>
        protected override object GetIdValue()
        {
            // The identity is the conclusion timestamp, so rows concluded at the same instant
            // share an id value.
            return _inspecaoConclusaoDataHora;
        }

        #endregion

        #region " Factory Methods "

        /// <summary>
        /// Factory method. Loads a <see cref="CIPPPorEngenheiroViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        /// <returns>A CIPPPorEngenheiroViewChild object</returns>
        internal static CIPPPorEngenheiroViewChild GetCIPPPorEngenheiroViewChild(SafeDataReader dr)
        {
            // Only way to create an instance. It must be called with the reader already positioned
            // on a row by Read().
            return new CIPPPorEngenheiroViewChild(dr);
        }

        /// <summary>
        /// Loads a <see cref="CIPPPorEngenheiroViewChild"/> object, based on given parameters.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private CIPPPorEngenheiroViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a <see cref="CIPPPorEngenheiroViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void Fetch(SafeDataReader dr)
        {
            // Value properties
            FetchObject(dr);
            
        }

        /// <summary>
        /// Loads the values of a <see cref="CIPPPorEngenheiroViewChild"/> object from the given SafeDataReader.
        /// </summary>
        /// <param name="dr">The SafeDataReader to use.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // There is no try/catch here, so reader errors reach the caller unwrapped.
            // SafeDataReader turns a null date into DateTime.MinValue.
            _inspecaoConclusaoDataHora = dr.GetDateTime("InspecaoConclusaoDataHora");
            _numeroCIPP = dr.GetString("NumeroCIPP");
            // The service order number is read as a string here, while the CI per-engineer row
            // reads it as an int.
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            // Column names are spelled "Ispecao" and must match the view exactly; renaming one
            // side alone fails at runtime.
            _ispecaoSituacao = dr.GetString("IspecaoSituacao");
            _ispecaoAprovado = dr.GetBoolean("IspecaoAprovado");
            _servicoDescricao = dr.GetString("ServicoDescricao");
            _tipoServico = dr.GetString("TipoServico");
            _responsavelInspecaoCpf = dr.GetString("ResponsavelInspecaoCpf");
            _responsavelInspecaoNome = dr.GetString("ResponsavelInspecaoNome");
            
        }

        #endregion
    }
}
