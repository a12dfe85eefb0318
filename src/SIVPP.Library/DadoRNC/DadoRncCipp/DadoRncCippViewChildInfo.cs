/*
 * Holds one read-only row of DadoRncCipp issue data: numbers, issue date, vehicle plate,
 * inspection and reinspection fields, an observation, and the Inspetor* and ResponsavelTecnico*
 * identification fields. The internal Get is called with a reader already on a row, and
 * FetchObject copies every column into a field once. The two ...CpfFormatado properties derive
 * display text from the stored values each time they are read.
 */
using System;
using Csla;
using Csla.Data;

namespace SIVPP.Library.DadoRNC.DadoRncCipp
{
    [Serializable()]
    public class DadoRncCippViewChildInfo : ReadOnlyBase<DadoRncCippViewChildInfo>
    {
        #region Propriedades

        private Guid _id = Guid.Empty;
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get { return _id; }
        }

        private string _numero = string.Empty;
        public string Numero
        {
            get { return _numero; }
        }

        private string _cippNumero = string.Empty;
        public string CippNumero
        {
            get { return _cippNumero; }
        }

        /// <summary>
        /// SmartDate(true) makes an empty date count as the minimum date. An object loaded with no
        /// issue date therefore reports DateTime.MinValue from DataEmissao and empty text from
        /// DataEmissaoString.
        /// </summary>
        private SmartDate _dataEmissao = new SmartDate(true);
        /// <summary>
        /// Returns the underlying DateTime. For an empty date this is DateTime.MinValue, never
        /// null.
        /// </summary>
        public DateTime DataEmissao
        {
            get { return _dataEmissao.Date; }
        }

        /// <summary>
        /// Returns the text form of the same SmartDate, which is empty when no date was loaded. Its
        /// format follows SmartDate's own formatting.
        /// </summary>
        public string DataEmissaoString
        {
            get { return _dataEmissao.Text; }
        }

        private string _veiculoPlaca = string.Empty;
        public string VeiculoPlaca
        {
            get { return _veiculoPlaca; }
        }

        /// <summary>
        /// Reads as false both when the column is false and when it is null, because SafeDataReader
        /// maps a null bit to false.
        /// </summary>
        private bool _veiculoPlacaAguardando = false;
        public bool VeiculoPlacaAguardando
        {
            get { return _veiculoPlacaAguardando; }
        }

        private string _espessuraMinimaLocalizacao = string.Empty;
        public string EspessuraMinimaLocalizacao
        {
            get { return _espessuraMinimaLocalizacao; }
        }

        /// <summary>
        /// A null column also reads as false here.
        /// </summary>
        private bool _localMedidasNoRelatorio = false;
        public bool LocalMedidasNoRelatorio
        {
            get { return _localMedidasNoRelatorio; }
        }

        /// <summary>
        /// Kept as plain text, not as a date, and exposed exactly as read.
        /// </summary>
        private string _inspecaoLocalidadeData = string.Empty;
        public string InspecaoLocalidadeData
        {
            get { return _inspecaoLocalidadeData; }
        }

        private string _inspecaoRepresentanteNome = string.Empty;
        public string InspecaoRepresentanteNome
        {
            get { return _inspecaoRepresentanteNome; }
        }

        private string _reinspecaoLocalidadeData = string.Empty;
        public string ReinspecaoLocalidadeData
        {
            get { return _reinspecaoLocalidadeData; }
        }

        private string _reinspecaoRepresentanteNome = string.Empty;
        public string ReinspecaoRepresentanteNome
        {
            get { return _reinspecaoRepresentanteNome; }
        }

        private string _observacao = string.Empty;
        public string Observacao
        {
            get { return _observacao; }
        }

        private string _inspetorNome = string.Empty;
        public string InspetorNome
        {
            get { return _inspetorNome; }
        }

        private string _inspetorCpf = string.Empty;
        public string InspetorCpf
        {
            get { return _inspetorCpf; }
        }

        /// <summary>
        /// Computed on every read from the raw InspetorCpf and the pattern "###.###.###-##", which
        /// has 11 digit positions. Otimiza.MaskedString does the rendering, and the stored value is
        /// not changed.
        /// </summary>
        public string InspetorCpfFormatado
        {
            get { return Otimiza.MaskedString.RenderMask(_inspetorCpf, "###.###.###-##"); }
        }

        private string _inspetorCrea = string.Empty;
        public string InspetorCrea
        {
            get { return _inspetorCrea; }
        }

        private string _inspetorCarimbo = string.Empty;
        public string InspetorCarimbo
        {
            get { return _inspetorCarimbo; }
        }

        private string _inspetorEmail = string.Empty;
        public string InspetorEmail
        {
            get { return _inspetorEmail; }
        }

        private string _responsavelTecnicoNome = string.Empty;
        public string ResponsavelTecnicoNome
        {
            get { return _responsavelTecnicoNome; }
        }

        private string _responsavelTecnicoCpf = string.Empty;
        public string ResponsavelTecnicoCpf
        {
            get { return _responsavelTecnicoCpf; }
        }

        /// <summary>
        /// Applies the same mask as InspetorCpfFormatado, this time to ResponsavelTecnicoCpf.
        /// </summary>
        public string ResponsavelTecnicoCpfFormatado
        {
            get { return Otimiza.MaskedString.RenderMask(_responsavelTecnicoCpf, "###.###.###-##"); }
        }

        private string _responsavelTecnicoCrea = string.Empty;
        public string ResponsavelTecnicoCrea
        {
            get { return _responsavelTecnicoCrea; }
        }

        private string _responsavelTecnicoCarimbo = string.Empty;
        public string ResponsavelTecnicoCarimbo
        {
            get { return _responsavelTecnicoCarimbo; }
        }

        private string _responsavelTecnicoEmail = string.Empty;
        public string ResponsavelTecnicoEmail
        {
            get { return _responsavelTecnicoEmail; }
        }

        /// <summary>
        /// CSLA compares and hashes these objects by this Id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Expects a reader already on a row and does not advance it.
        /// </summary>
        internal static DadoRncCippViewChildInfo Get(SafeDataReader dr)
        {
            return new DadoRncCippViewChildInfo(dr);
        }

        private DadoRncCippViewChildInfo(SafeDataReader dr)
        {
            FetchObject(dr);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Reads 23 columns by name from the current row. SafeDataReader turns nulls into empty
        /// text, Guid.Empty or false. Any other read failure, such as a missing column or a type
        /// mismatch, is wrapped in DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                _id = dr.GetGuid("Id");
                _numero = dr.GetString("Numero");
                _cippNumero = dr.GetString("CippNumero");
                // The true argument matches the SmartDate(true) field initializer, so a null date
                // behaves the same as a date that was never set.
                _dataEmissao = dr.GetSmartDate("DataEmissao", true);
                _veiculoPlaca = dr.GetString("VeiculoPlaca");
                _veiculoPlacaAguardando = dr.GetBoolean("VeiculoPlacaAguardando");
                _espessuraMinimaLocalizacao = dr.GetString("EspessuraMinimaLocalizacao");
                _localMedidasNoRelatorio = dr.GetBoolean("LocalMedidasNoRelatorio");
                _inspecaoLocalidadeData = dr.GetString("InspecaoLocalidadeData");
                _inspecaoRepresentanteNome = dr.GetString("InspecaoRepresentanteNome");
                _reinspecaoLocalidadeData = dr.GetString("ReinspecaoLocalidadeData");
                _reinspecaoRepresentanteNome = dr.GetString("ReinspecaoRepresentanteNome");
                _observacao = dr.GetString("Observacao");
                _inspetorNome = dr.GetString("InspetorNome");
                _inspetorCpf = dr.GetString("InspetorCpf");
                _inspetorCrea = dr.GetString("InspetorCrea");
                _inspetorCarimbo = dr.GetString("InspetorCarimbo");
                _inspetorEmail = dr.GetString("InspetorEmail");
                _responsavelTecnicoNome = dr.GetString("ResponsavelTecnicoNome");
                _responsavelTecnicoCpf = dr.GetString("ResponsavelTecnicoCpf");
                _responsavelTecnicoCrea = dr.GetString("ResponsavelTecnicoCrea");
                _responsavelTecnicoCarimbo = dr.GetString("ResponsavelTecnicoCarimbo");
                _responsavelTecnicoEmail = dr.GetString("ResponsavelTecnicoEmail");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion
    }
}
