/*
 * One read-only vehicle row of a view, with its registration, body, make, capacity, owner and
 * place data. Get is internal and reads the current reader row; the caller does the Read loop.
 * FetchObject copies each column by name into a field, and the object has no way to change them
 * afterwards. GetIdValue returns Id, so CSLA compares two instances by Id alone.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.Veiculo
{
    [Serializable()]
    public class VeiculoViewChildInfo : ReadOnlyBase<VeiculoViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _placa = string.Empty;
        public string Placa
        {
            get { return _placa; }
        }

        private string _renavam = string.Empty;
        public string Renavam
        {
            get { return _renavam; }
        }

        private string _chassi = string.Empty;
        public string Chassi
        {
            get { return _chassi; }
        }

        /// <summary>
        /// False both when the column is false and when it is null, because SafeDataReader maps
        /// null to false.
        /// </summary>
        private bool _chassiRemarcado = false;
        public bool ChassiRemarcado
        {
            get { return _chassiRemarcado; }
        }

        /// <summary>
        /// Zero when the column is null; the code gives no meaning to its values.
        /// </summary>
        private int _chassiTipoRemarcacao = 0;
        public int ChassiTipoRemarcacao
        {
            get { return _chassiTipoRemarcacao; }
        }

        private string _especieTipoVeiculo = string.Empty;
        public string EspecieTipoVeiculo
        {
            get { return _especieTipoVeiculo; }
        }

        private string _especieTipoCarricaria = string.Empty;
        public string EspecieTipoCarricaria
        {
            get { return _especieTipoCarricaria; }
        }

        private string _carrocariaDescricao = string.Empty;
        public string CarrocariaDescricao
        {
            get { return _carrocariaDescricao; }
        }

        private string _marcaModeloVersao = string.Empty;
        public string MarcaModeloVersao
        {
            get { return _marcaModeloVersao; }
        }

        private string _corDescricao = string.Empty;
        public string CorDescricao
        {
            get { return _corDescricao; }
        }

        private string _combustivelDescricao = string.Empty;
        public string CombustivelDescricao
        {
            get { return _combustivelDescricao; }
        }

        /// <summary>
        /// Both years are zero when the column is null, so 0 cannot be told apart from a missing
        /// year.
        /// </summary>
        private int _anoFabricacao = 0;
        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }

        private int _anoModelo = 0;
        public int AnoModelo
        {
            get { return _anoModelo; }
        }

        private string _potencia = string.Empty;
        public string Potencia
        {
            get { return _potencia; }
        }

        private string _cilindradas = string.Empty;
        public string Cilindradas
        {
            get { return _cilindradas; }
        }

        /// <summary>
        /// These five are read with GetDouble, so the view's columns must have a type that the
        /// reader returns as a double; otherwise the cast fails and the row is rejected through
        /// DataReaderException. Null gives 0.
        /// </summary>
        private double _tara = 0;
        public double Tara
        {
            get { return _tara; }
        }

        private double _pbt = 0;
        public double Pbt
        {
            get { return _pbt; }
        }

        private double _cmt = 0;
        public double Cmt
        {
            get { return _cmt; }
        }

        private double _capacidadePassageiro = 0;
        public double CapacidadePassageiro
        {
            get { return _capacidadePassageiro; }
        }

        private double _capacidadeCarga = 0;
        public double CapacidadeCarga
        {
            get { return _capacidadeCarga; }
        }

        /// <summary>
        /// Read with GetInt32; null gives 0.
        /// </summary>
        private int _numeroEixos = 0;
        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }

        /// <summary>
        /// Kept as text, unlike NumeroEixos, because it is read with GetString.
        /// </summary>
        private string _numeroEixosAuxiliar = string.Empty;
        public string NumeroEixosAuxiliar
        {
            get { return _numeroEixosAuxiliar; }
        }

        private string _tipoMontagem = string.Empty;
        public string TipoMontagem
        {
            get { return _tipoMontagem; }
        }

        private string _cronotacografo = string.Empty;
        public string Cronotacografo
        {
            get { return _cronotacografo; }
        }

        private string _notaFiscalVeiculoNumero = string.Empty;
        public string NotaFiscalVeiculoNumero
        {
            get { return _notaFiscalVeiculoNumero; }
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

        private string _municipio = string.Empty;
        public string Municipio
        {
            get { return _municipio; }
        }

        private string _uF = string.Empty;
        public string UF
        {
            get { return _uF; }
        }

        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Reads the row the reader is on; calling it before Read has returned true fails inside
        /// FetchObject.
        /// </summary>
        internal static VeiculoViewChildInfo Get(SafeDataReader dr)
        {
            return new VeiculoViewChildInfo(dr);
        }

        private VeiculoViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Columns are looked up by the exact names written below, including EspecieTipoCarricaria
        /// and CarrocariaDescricao, so they must match the view's column names letter for letter. A
        /// name the reader lacks, or a column whose type does not fit its Get method, throws. The
        /// exception is wrapped in DataReaderException, and because the constructor then throws,
        /// the caller never gets the partly filled object.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _placa = dr.GetString("Placa");
                _renavam = dr.GetString("Renavam");
                _chassi = dr.GetString("Chassi");
                // A null here gives false, not an error, through SafeDataReader.
                _chassiRemarcado = dr.GetBoolean("ChassiRemarcado");
                _chassiTipoRemarcacao = dr.GetInt32("ChassiTipoRemarcacao");
                _especieTipoVeiculo = dr.GetString("EspecieTipoVeiculo");
                _especieTipoCarricaria = dr.GetString("EspecieTipoCarricaria");
                _carrocariaDescricao = dr.GetString("CarrocariaDescricao");
                _marcaModeloVersao = dr.GetString("MarcaModeloVersao");
                _corDescricao = dr.GetString("CorDescricao");
                _combustivelDescricao = dr.GetString("CombustivelDescricao");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _potencia = dr.GetString("Potencia");
                _cilindradas = dr.GetString("Cilindradas");
                // The weights and capacities are doubles; for example, a null Cmt yields 0.0.
                _tara = dr.GetDouble("Tara");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _capacidadePassageiro = dr.GetDouble("CapacidadePassageiro");
                _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                _numeroEixos = dr.GetInt32("NumeroEixos");
                _numeroEixosAuxiliar = dr.GetString("NumeroEixosAuxiliar");
                _tipoMontagem = dr.GetString("TipoMontagem");
                _cronotacografo = dr.GetString("Cronotacografo");
                _notaFiscalVeiculoNumero = dr.GetString("NotaFiscalVeiculoNumero");
                _nomeRazaoSocial = dr.GetString("NomeRazaoSocial");
                _cpfCnpj = dr.GetString("CpfCnpj");
                _municipio = dr.GetString("Municipio");
                // UF is the last column read; a failure on any earlier column skips it along with
                // the rest.
                _uF = dr.GetString("UF");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
