/*
 * Holds one read-only report row: a service order with its vehicle data and the Proprietario,
 * Contratante and Condutor parties, loaded from either of two views that use different column
 * layouts. The list calls the internal Get with a SafeDataReader on a row, a flag that picks the
 * SivWin or SIVPP mapping, and a running row number. The constructor sends the reader to one of
 * two fetch methods, which copy columns into private fields; after that the properties only read
 * those fields. Status, DescricaoServico, PlacaChassi and PlacaOuChassi build display text from
 * the stored values.
 */
using System;
using System.ComponentModel;
using System.Data.SqlClient;
using Csla;
using Csla.Data;
using Otimiza;

namespace SIVRelatorios.Library.Views.ServicosPorContato
{
    /// <summary>
    /// ServicosPorContatoViewChildInfo (read only object).<br/>
    /// This is a generated <see cref="ServicosPorContatoViewChildInfo"/> class which is  used by <see cref="SIVRelatorios.Library.Views.ServicosPorContato.ServicosPorContatoViewListInfo"/>.
    /// </summary>
    /// <remarks>
    /// This class is a read only class and contains no event handling. If you need an editable
    /// version with change tracking, event handling and other capabilities, edit the original "MasterDetail_Child_Absolute" template.
    /// </remarks>
    [Serializable]
    public class ServicosPorContatoViewChildInfo : ReadOnlyBase<ServicosPorContatoViewChildInfo>
    {
        /// <summary>
        /// Numeric fields start at zero and both fetch methods overwrite them. The service number
        /// is also the identity that GetIdValue returns.
        /// </summary>
        private int _servicoNumero;
        private decimal _valorServico;
        private decimal _valorBrutoServico;

        /// <summary>
        /// Vehicle measurements are kept as double. SivWin supplies passenger capacity as an
        /// integer, which is widened when assigned.
        /// </summary>
        private double _capacidadePassageiros;
        private double _capacidadeCarga;
        private double _tara;
        private double _pbt;
        private double _cmt;

        private int _anoFabricacao;
        private int _anoModelo;
        private int _numeroEixos;

        #region Business Methods

        #region Propriedades locais
        /// <summary>
        /// Row position within the owning list. It stays 1 until a fetch completes and replaces it
        /// with the counter the list passes in.
        /// </summary>
        private int _sequencial = 1;

        /// <summary>
        /// Created with emptyIsMin true. The fetch methods pass this flag back to GetSmartDate, so
        /// a null column gives an empty date that counts as the minimum value.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(true);

        /// <summary>
        /// Holds the raw status code as read from the source; the Status property translates it.
        /// </summary>
        private string _tipoServico = string.Empty;
        private string _status = string.Empty;

        /// <summary>
        /// DescricaoServico chooses among these name fields. Only the SivWin fetch fills them, so
        /// on SIVPP rows they stay empty strings.
        /// </summary>
        private string _tipoCsvNome = string.Empty;
        private string _tipoCsvNomeSerpro = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _projetoRQAIdentificacao = string.Empty;
        private string _tipoLaudoNome = string.Empty;

        /// <summary>
        /// String fields default to empty, so PlacaChassi and PlacaOuChassi can call Trim on the
        /// plate without a null check. SafeDataReader also returns empty strings for null columns.
        /// </summary>
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _renavam = string.Empty;
        private string _especieVeiculo = string.Empty;
        private string _tipoVeiculo = string.Empty;
        private string _potencia = string.Empty;
        private string _cilindradas = string.Empty;
        private string _cor = string.Empty;
        private string _combustivel = string.Empty;
        private string _carrocaria = string.Empty;
        private string _uf = string.Empty;
        /// <summary>
        /// Only the SivWin fetch fills this field; SIVPP rows keep the empty default.
        /// </summary>
        private string _regulamento = string.Empty;
        private string _descricao = string.Empty;

        /// <summary>
        /// Each party is stored as a document number, two names and a Guid id. Both views supply
        /// these from columns with the same names.
        /// </summary>
        private string _proprietarioCpfCnpj = string.Empty;
        private string _proprietarioRazaoSocial = string.Empty;
        private string _proprietarioNomeFantasia = string.Empty;
        private Guid _proprietarioId = Guid.Empty;

        private string _contratanteCpfCnpj = string.Empty;
        private string _contratanteRazaoSocial = string.Empty;
        private string _contratanteNomeFantasia = string.Empty;
        private Guid _contratanteId = Guid.Empty;

        private string _condutorCpfCnpj = string.Empty;
        private string _condutorRazaoSocial = string.Empty;
        private string _condutorNomeFantasia = string.Empty;
        private Guid _condutorId = Guid.Empty;
        #endregion

        #region Funções

        /// <summary>
        /// 1-based position assigned by the list in load order. The numbering continues across both
        /// sources.
        /// </summary>
        public int Sequencial
        {
            get { return _sequencial; }
        }

        /// <summary>
        /// Marked as the primary key for data binding. GetIdValue returns the same value.
        /// </summary>
        [DataObjectField(true, false)]
        public int ServicoNumero
        {
            get { return _servicoNumero; }
        }

        /// <summary>
        /// Returns DateTime.MinValue when the column was null, because the SmartDate treats an
        /// empty value as the minimum.
        /// </summary>
        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora.Date; }
        }

        /// <summary>
        /// Formatted text of the opening date. An empty date gives empty text, not a formatted
        /// minimum date.
        /// </summary>
        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.Text; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string Status
        {
            get
            {
                // Maps the codes of both sources onto four labels. Digit codes come from the
                // SivWin status byte; letter codes are matched as read from SIVPP. For example,
                // SivWin byte 1 becomes "1" and maps to Concluida, as do R and AP. A code not
                // listed, including an empty one, is returned unchanged.
                switch (_status)
                {
                    case "0":
                        return "Aberta";
                    case "1":
                        return "Concluida";
                    case "2":
                        return "Cancelada";
                    case "3":
                        return "Vencida";
                    case "A":
                        return "Aberta";
                    case "CA":
                        return "Cancelada";
                    case "R":
                        return "Concluida";
                    case "AP":
                        return "Concluida";
                    default:
                        return _status;
                }
            }
        }

        public decimal ValorServico
        {
            get { return _valorServico; }
        }

        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public string ProjetoRQAIdentificacao
        {
            get { return _projetoRQAIdentificacao; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string Renavam
        {
            get { return _renavam; }
        }

        public string EspecieVeiculo
        {
            get { return _especieVeiculo; }
        }

        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        public string Potencia
        {
            get { return _potencia; }
        }

        public string Cilindradas
        {
            get { return _cilindradas; }
        }

        public string Cor
        {
            get { return _cor; }
        }

        public string Combustivel
        {
            get { return _combustivel; }
        }

        public double CapacidadePassageiros
        {
            get { return _capacidadePassageiros; }
        }

        public double CapacidadeCarga
        {
            get { return _capacidadeCarga; }
        }

        public double Tara
        {
            get { return _tara; }
        }

        public double Pbt
        {
            get { return _pbt; }
        }

        public double Cmt
        {
            get { return _cmt; }
        }

        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }

        public int AnoModelo
        {
            get { return _anoModelo; }
        }

        public int NumeroEixos
        {
            get { return _numeroEixos; }
        }

        public string Carrocaria
        {
            get { return _carrocaria; }
        }

        public string Uf
        {
            get { return _uf; }
        }

        public string Regulamento
        {
            get { return _regulamento; }
        }

        public string Descricao
        {
            get { return _descricao; }
        }

        public string ProprietarioCpfCnpj
        {
            get { return _proprietarioCpfCnpj; }
        }

        public string ProprietarioRazaoSocial
        {
            get { return _proprietarioRazaoSocial; }
        }

        public string ProprietarioNomeFantasia
        {
            get { return _proprietarioNomeFantasia; }
        }

        public Guid ProprietarioId
        {
            get { return _proprietarioId; }
        }

        public string ContratanteCpfCnpj
        {
            get { return _contratanteCpfCnpj; }
        }

        public string ContratanteRazaoSocial
        {
            get { return _contratanteRazaoSocial; }
        }

        public string ContratanteNomeFantasia
        {
            get { return _contratanteNomeFantasia; }
        }

        public Guid ContratanteId
        {
            get { return _contratanteId; }
        }

        public string CondutorCpfCnpj
        {
            get { return _condutorCpfCnpj; }
        }

        public string CondutorRazaoSocial
        {
            get { return _condutorRazaoSocial; }
        }

        public string CondutorNomeFantasia
        {
            get { return _condutorNomeFantasia; }
        }

        public Guid CondutorId
        {
            get { return _condutorId; }
        }

        public string DescricaoServico
        {
            get
            {
                // Picks a descriptive field by service type code. LD uses the CSV type name, SR
                // its Serpro counterpart, LG the report type name, LS and LR the project
                // identifications, CD a fixed label, and OUTROS the free description. An unlisted
                // code is returned as its own description. SIVPP rows leave the name fields empty,
                // so for them LD, SR, LG, LS and LR yield empty text.
                switch (_tipoServico)
                {
                    case "LD":
                        return _tipoCsvNome;
                    case "SR":
                        return _tipoCsvNomeSerpro;
                    case "LG":
                        return _tipoLaudoNome;
                    case "LS":
                        return _projetoSisLitIdentificacao;
                    case "LR":
                        return _projetoRQAIdentificacao;
                    case "CD":
                        return "CERTIFICADO DETRAN";
                    case "OUTROS":
                        return _descricao;
                    default:
                        return _tipoServico;
                }
            }
        }

        public string PlacaChassi
        {
            get
            {
                // The plate counts as missing when it is empty after trimming and
                // MaskedString.RemoveMask; then only the chassis is shown. Otherwise both are
                // joined, so plate ABC1234 and chassis 9BW123 give "ABC1234 / 9BW123". The output
                // uses the plate untrimmed.
                if (MaskedString.RemoveMask(_placa.Trim()).Equals(string.Empty))
                {
                    return _chassi;
                }
                return _placa + " / " + _chassi;
            }
        }

        public string PlacaOuChassi
        {
            get
            {
                // Uses the same missing-plate test as PlacaChassi but returns a single value: the
                // plate when present, otherwise the chassis.
                if (MaskedString.RemoveMask(_placa.Trim()).Equals(string.Empty))
                {
                    return _chassi;
                }
                return _placa;
            }
        }

        #endregion

        #endregion

        #region Factory Methods

        /// <summary>
        /// The list calls this once per reader row. The reader must already sit on a row, and
        /// isSivWin must match the view that produced it, because the two mappings read different
        /// column names.
        /// </summary>
        internal static ServicosPorContatoViewChildInfo Get(SafeDataReader dr, bool isSivWin, int sequencial)
        {
            return new ServicosPorContatoViewChildInfo(dr, isSivWin, sequencial);
        }

        /// <summary>
        /// Private, so instances come only through Get. Exactly one of the two fetch methods runs.
        /// </summary>
        private ServicosPorContatoViewChildInfo(SafeDataReader dr, bool isSivWin, int sequencial)
        {
            if (isSivWin)
            {
                FetchSivWin(dr, sequencial);
            }
            else
            {
                FetchSIVPP(dr, sequencial);
            }
        }

        private void FetchSivWin(SafeDataReader dr, int sequencial)
        {
            FetchObjectSivWin(dr, sequencial);
        }

        private void FetchSIVPP(SafeDataReader dr, int sequencial)
        {
            FetchObjectSIVPP(dr, sequencial);
        }

        #endregion

        #region Data Access

        /// <summary>
        /// Loads a ServicosPorContatoViewChildInfo object from the SIVPP database.
        /// </summary>
        private void FetchObjectSIVPP(SafeDataReader dr, int sequencial)
        {
            // Any failure, such as a missing column or a type mismatch, is rethrown wrapped in
            // DataReaderException and propagates out of the list load.
            try
            {
                // Column names follow the SIVPP view. The service number comes from
                // NumeroSequencialOs, and both vehicle species and type read the same EspecieTipo
                // column.
                _servicoNumero = dr.GetInt32("NumeroSequencialOs");
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _tipoServico = dr.GetString("TipoServico");
                _status = dr.GetString("Situacao");
                _valorServico = dr.GetDecimal("ValorLiquido");
                _valorBrutoServico = dr.GetDecimal("ValorBruto");
                _placa = dr.GetString("Placa");
                _chassi = dr.GetString("Chassi");
                _descricao = dr.GetString("Descricao");
                _marcaModelo = dr.GetString("MarcaModeloVersao");
                _renavam = dr.GetString("Renavam");
                _especieVeiculo = dr.GetString("EspecieTipo");
                _tipoVeiculo = dr.GetString("EspecieTipo");
                _potencia = dr.GetString("Potencia");
                _cilindradas = dr.GetString("Cilindradas");
                _cor = dr.GetString("CorDescricao");
                _combustivel = dr.GetString("CombustivelDescricao");
                _capacidadePassageiros = dr.GetDouble("CapacidadePassageiro");
                _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                _tara = dr.GetDouble("Tara");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _numeroEixos = dr.GetInt32("NumeroEixos");
                _carrocaria = dr.GetString("CarrocariaDescricao");
                _uf = dr.GetString("UF");
                _proprietarioCpfCnpj = dr.GetString("ProprietarioCpfCnpj");
                _proprietarioRazaoSocial = dr.GetString("ProprietarioRazaoSocial");
                _proprietarioNomeFantasia = dr.GetString("ProprietarioNomeFantasia");
                _proprietarioId = dr.GetGuid("ProprietarioId");
                _contratanteCpfCnpj = dr.GetString("ContratanteCpfCnpj");
                _contratanteRazaoSocial = dr.GetString("ContratanteRazaoSocial");
                _contratanteNomeFantasia = dr.GetString("ContratanteNomeFantasia");
                _contratanteId = dr.GetGuid("ContratanteId");
                _condutorCpfCnpj = dr.GetString("CondutorCpfCnpj");
                _condutorRazaoSocial = dr.GetString("CondutorRazaoSocial");
                _condutorNomeFantasia = dr.GetString("CondutorNomeFantasia");
                _condutorId = dr.GetGuid("CondutorId");

                // Assigned last, so the row number changes only when every column read has
                // succeeded.
                _sequencial = sequencial;
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }
        /// <summary>
        /// Loads a ServicosPorContatoViewChildInfo object from the SivWin database.
        /// </summary>
        private void FetchObjectSivWin(SafeDataReader dr, int sequencial)
        {
            try
            {
                _servicoNumero = dr.GetInt32("ServicoNumero");
                _aberturaDataHora = dr.GetSmartDate("AberturaDataHora", _aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                _tipoServico = dr.GetString("TipoServico");
                // Column names here follow the SivWin view. Status is a byte column, converted to
                // a digit string so Status can map it; for example 2 becomes "2" and then
                // Cancelada.
                _status = dr.GetByte("Status").ToString();
                _valorServico = dr.GetDecimal("ValorServico");
                _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
                _tipoCsvNome = dr.GetString("TipoCsvNome");
                _tipoCsvNomeSerpro = dr.GetString("TipoCsvSerproNome");
                _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
                _projetoRQAIdentificacao = dr.GetString("ProjetoRQAIdentificacao");
                _tipoLaudoNome = dr.GetString("TipoLaudoNome");
                _chassi = dr.GetString("Chassi");
                _marcaModelo = dr.GetString("MarcaModelo");

                // An empty or null model falls back to the Serpro column. A non-empty value is
                // kept even when the Serpro value differs.
                if (string.IsNullOrEmpty(_marcaModelo))
                {
                    _marcaModelo = dr.GetString("MarcaModeloSerpro");
                }

                _placa = dr.GetString("Placa");

                // Same fallback for the plate: PlacaSerpro is used only when Placa is empty or
                // null.
                if (string.IsNullOrEmpty(_placa))
                {
                    _placa = dr.GetString("PlacaSerpro");
                }

                _renavam = dr.GetString("Renavam");
                _especieVeiculo = dr.GetString("EspecieVeiculo");
                _tipoVeiculo = dr.GetString("TipoVeiculo");
                // Potencia and Cilindradas are integers in this view but strings in SIVPP, so they
                // are converted here. A null column reads as 0 and becomes "0".
                _potencia = dr.GetInt32("Potencia").ToString();
                _cilindradas = dr.GetInt32("Cilindradas").ToString();
                _cor = dr.GetString("Cor");
                _combustivel = dr.GetString("Combustivel");
                // The integer column is widened to the double field.
                _capacidadePassageiros = dr.GetInt32("CapacidadePassageiros"); ;
                _capacidadeCarga = dr.GetDouble("CapacidadeCarga");
                _tara = dr.GetDouble("Tara");
                _pbt = dr.GetDouble("Pbt");
                _cmt = dr.GetDouble("Cmt");
                _anoFabricacao = dr.GetInt32("AnoFabricacao");
                _anoModelo = dr.GetInt32("AnoModelo");
                _numeroEixos = dr.GetInt32("NumeroEixos");
                _carrocaria = dr.GetString("Carrocaria");
                _uf = dr.GetString("Uf");
                _regulamento = dr.GetString("Regulamento");
                _descricao = dr.GetString("Descricao");
                _proprietarioCpfCnpj = dr.GetString("ProprietarioCpfCnpj");
                _proprietarioRazaoSocial = dr.GetString("ProprietarioRazaoSocial");
                _proprietarioNomeFantasia = dr.GetString("ProprietarioNomeFantasia");
                _proprietarioId = dr.GetGuid("ProprietarioId");
                _contratanteCpfCnpj = dr.GetString("ContratanteCpfCnpj");
                _contratanteRazaoSocial = dr.GetString("ContratanteRazaoSocial");
                _contratanteNomeFantasia = dr.GetString("ContratanteNomeFantasia");
                _contratanteId = dr.GetGuid("ContratanteId");
                _condutorCpfCnpj = dr.GetString("CondutorCpfCnpj");
                _condutorRazaoSocial = dr.GetString("CondutorRazaoSocial");
                _condutorNomeFantasia = dr.GetString("CondutorNomeFantasia");
                _condutorId = dr.GetGuid("CondutorId");

                _sequencial = sequencial;
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        #endregion

        #region Equality Support

        /// <summary>
        /// Gets the unique identifier for this object.
        /// </summary>
        protected override object GetIdValue()
        {
            // Uses the service number as the CSLA identity value.
            return _servicoNumero;
        }

        #endregion
    }
}
