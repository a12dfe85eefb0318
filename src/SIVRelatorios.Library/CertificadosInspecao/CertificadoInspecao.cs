/*
 * Builds a read-only report of inspection certificates issued between two dates for one
 * certificate kind: CI, CIV or CIPP. The public factory calls the private constructor, which reads
 * the name of the configured organizational unit, fetches the matching view list for the period
 * and hands it to one of three loaders. Each loader turns view rows into ItensCertificadoInspecao
 * rows. It skips rows with no certificate number and repeated certificates, numbers the kept rows
 * from 1, and counts the total and the cancelled rows. CIV and CIPP are loaded only when
 * RelatorioSIVParametros.PossuiIntegracaoSIVPP is true; otherwise the report has no items and zero
 * totals. ItensCertificadoInspecao maps the three view shapes onto one row shape.
 */
#region Acesso

using System;
using System.Collections.Generic;
using System.Linq;
using SIVPP.Library.Controle;
using PrincipalLibrary.UnidadesOrganizacionais;
using Csla;
using SIV.Library.Servicos;
using SIV.Library.Parametros;
using SIVPP.Library.Controle.Certificados;
using SIV.Library.Servicos.Fichas;
using SIVRelatorios.Library.Views.CI;
using SIVRelatorios.Library.Views.CIV;
using SIVRelatorios.Library.Views.CIPP;
using SIVRelatorios.Library.Enums;

#endregion

namespace SIVRelatorios.Library.CertificadosInspecao
{
    /// <summary>
    /// Representa o relatório de certificados de inspeção emitidos no período.
    /// </summary>
    [Serializable()]
    public class CertificadoInspecao : ReadOnlyBase<CertificadoInspecao>
    {
        #region Variaveis

        /// <summary>
        /// A value outside CI, CIV and CIPP matches no case of the constructor's switch and leaves
        /// the report empty.
        /// </summary>
        private EnumTipoCertificado _tipoCertificado;
        /// <summary>
        /// These defaults are overwritten by the private constructor, which the factory always
        /// calls.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;

        private DateTime _dataFinal = DateTime.MaxValue;

        private string _nomeItl = string.Empty;

        /// <summary>
        /// Rows in the order the view list returned them, after the loader's filtering.
        /// </summary>
        private List<ItensCertificadoInspecao> _itens = new List<ItensCertificadoInspecao>();

        /// <summary>
        /// Number of rows kept. The CI loader counts as it adds, and the CIV and CIPP loaders set
        /// it to _itens.Count at the end, so after loading it equals Itens.Count.
        /// </summary>
        private int _quantidadeTotal;

        /// <summary>
        /// For CI this counts rows flagged TabelaCertificadoCancelado; for CIV and CIPP it counts
        /// rows whose EstadoString is exactly "C".
        /// </summary>
        private int _quantidadeTotalCancelados;

        #endregion

        #region Propriedades

        public DateTime DataInicial
        {
            get
            {
                return _dataInicial;
            }
        }

        public string DataInicialString
        {
            get
            {
                return _dataInicial.ToString( "dd/MM/yyyy" );
            }
        }

        public DateTime DataFinal
        {
            get
            {
                return _dataFinal;
            }
        }

        public string DataFinalString
        {
            get
            {
                return _dataFinal.ToString( "dd/MM/yyyy" );
            }
        }

        public EnumTipoCertificado TipoCertificado
        {
            get { return _tipoCertificado; }
        }

        public string NomeItl 
        {
            get 
            {
                return _nomeItl;
            }
        }

        public int QuantidadeTotal
        {
            get { return _quantidadeTotal; }
        }

        public int QuantidadeTotalCancelados
        {
            get { return _quantidadeTotalCancelados; }
        }

        /// <summary>
        /// The list itself is returned, so a caller that changes it changes the report's rows while
        /// the totals keep their loaded values.
        /// </summary>
        public List<ItensCertificadoInspecao> Itens
        {
            get { return _itens; }
        }
        #endregion

        #region MetodosDaBase

        /// <summary>
        /// The report has no key field, so null is returned as its identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return null;
        }

        #region Autorizacoes

        /// <summary>
        /// Checks the current user's role; neither the factory nor the constructor calls it, so
        /// callers check before loading.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole( "CIGet" );
        }
        #endregion
        #endregion

        #region Factory Methods

        /// <summary>
        /// All data access happens here, during construction, not on later property reads.
        /// </summary>
        public static CertificadoInspecao GetCertificadoInspecao(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
        {
            return new CertificadoInspecao(dataInicial,dataFinal, tipoCertificado);
        }

        #endregion

        #region Construtores

        private CertificadoInspecao(DateTime dataInicial, DateTime dataFinal, EnumTipoCertificado tipoCertificado)
        {
            _dataInicial = dataInicial;

            _dataFinal = dataFinal;

            _tipoCertificado = tipoCertificado;

            // Only the unit's name is kept, for display.
            UnidadeOrganizacional unidadeOrganizacional = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);

            _nomeItl = unidadeOrganizacional.NomeRazaoSocial;

            switch (_tipoCertificado)
            {
                case EnumTipoCertificado.CI:

                    // The upper bound is the day after dataFinal, e.g. dataFinal 31/03 at 00:00 is
                    // passed as 01/04 at 00:00, so certificates issued during the hours of the
                    // last day fall inside the range. dataFinal must be at least a day below
                    // DateTime.MaxValue, or AddDays throws.
                    CiViewList cIItens = CiViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                    ObterItensCI( cIItens );
                    break;

                case EnumTipoCertificado.CIV:
                    // Without SIVPP integration no CIV rows are fetched and the report stays
                    // empty.
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIVViewList cIVItens = CIVViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                        ObterItensCIV(cIVItens);
                    }
                    break;

                case EnumTipoCertificado.CIPP:
                    if (RelatorioSIVParametros.PossuiIntegracaoSIVPP)
                    {
                        CIPPViewList cIPPItens = CIPPViewList.GetPorPeriodo(_dataInicial, _dataFinal.AddDays(1));
                        ObterItensCIPP(cIPPItens);
                    }
                    break;
            }
        }
        #endregion

        #region Métodos
        /// <summary>
        /// Keeps rows with a non-zero NumeroCI and drops a row whose number equals that of the last
        /// item added, so only consecutive repeats are removed. Example: numbers 10, 10, 0, 11, 10
        /// give items 10, 11, 10, numbered 1, 2, 3, because i advances only when a row is added.
        /// </summary>
        private void ObterItensCI( CiViewList cIItens )
        {
            int i = 1;

            foreach( CiViewChild item in cIItens )
            { 
                if(item.NumeroCI != 0)
                {

                    // The first kept row has nothing to compare with, so the else branch adds it
                    // directly; both branches count and add in the same way.
                    if(_itens.Count != 0)
                    { 
                        // Compares as text because the item stores the number as
                        // NumeroCI.ToString().
                        if (!item.NumeroCI.ToString().Equals( _itens[_itens.Count - 1].NumeroCICIVCIPP) )
                        {
                            if (item.TabelaCertificadoCancelado)
                            {
                                _quantidadeTotalCancelados++;
                            }

                            _quantidadeTotal++;

                            ItensCertificadoInspecao itemCertificado = new ItensCertificadoInspecao(item,i++);

                            _itens.Add(itemCertificado);
                        }
                    }
                    else
                    {

                        if (item.TabelaCertificadoCancelado)
                        {
                            _quantidadeTotalCancelados++;
                        }

                        _quantidadeTotal++;

                        ItensCertificadoInspecao itemCertificado = new ItensCertificadoInspecao( item , i++);

                        _itens.Add(itemCertificado);
                    }
                }
            }
        }


        /// <summary>
        /// Keeps rows with a CIV number and drops any row whose order number and CIV number
        /// together match an item already added, anywhere in the list, so repeats need not be
        /// adjacent.
        /// </summary>
        private void ObterItensCIV(CIVViewList cIVItens)
        {
            int i = 1;

            foreach (CIVViewChild item in cIVItens)
            {
                // Scans every item added so far for each row, so the work grows with the square of
                // the row count.
                if (!String.IsNullOrEmpty(item.NumeroCIV) &&
                    (_itens.Where(servicoItem => servicoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && servicoItem.NumeroCICIVCIPP.Equals(item.NumeroCIV)).Count() == 0))
                {
                    // Case-sensitive ordinal comparison; only "C" counts as cancelled.
                    if (item.EstadoString.Equals("C"))
                    {
                        _quantidadeTotalCancelados++;
                    }

                    ItensCertificadoInspecao itensCertificado = new ItensCertificadoInspecao(item, i++);

                    _itens.Add(itensCertificado);
                }
            }

            // Set once after the loop instead of being counted per row.
            _quantidadeTotal = _itens.Count;
        }
        
        /// <summary>
        /// Same filtering as the CIV loader, keyed on order number and CIPP number.
        /// </summary>
        private void ObterItensCIPP(CIPPViewList cIPPItens)
        {
            int i = 1;

            foreach (CIPPViewChild item in cIPPItens)
            {
                if (!String.IsNullOrEmpty(item.NumeroCIPP)
                    && (_itens.Where(servicoItem => servicoItem.NumeroOrdemServico.Equals(item.NumeroOrdemServico) && servicoItem.NumeroCICIVCIPP.Equals(item.NumeroCIPP)).Count() == 0))
                {
                    // Same rule as CIV: a row is cancelled only when EstadoString is exactly "C".
                    if (item.EstadoString.Equals("C"))
                    {
                        _quantidadeTotalCancelados++;
                    }

                    ItensCertificadoInspecao itensCertificado = new ItensCertificadoInspecao(item,i++);

                    _itens.Add(itensCertificado);
                }
            }

            _quantidadeTotal = _itens.Count;
        }
        #endregion
    }


    #region Itens

    /// <summary>
    /// Representa os itens do relatório de certificados de inspeção.
    /// </summary>
    [Serializable()]
    public class ItensCertificadoInspecao
    {
        #region Variaveis

        /// <summary>
        /// Position assigned by the loader, starting at 1 and counting only kept rows.
        /// </summary>
        private int _sequencial;

        /// <summary>
        /// Certificate number as text for all three kinds, or "S/N" when the source is null or
        /// empty; the loaders compare against it to drop repeats.
        /// </summary>
        private string _numeroCICIVCIPP = string.Empty;

        /// <summary>
        /// CI rows take the emission date, while CIV and CIPP rows take the inspection conclusion
        /// date.
        /// </summary>
        private DateTime _emitidoDataHora;

        private string _numeroOrdemServico = string.Empty;

        private int _numeroNotaFiscal;

        private string _placa = string.Empty;

        private string _chassi = string.Empty;

        private string _tipoCsvNome = string.Empty;

        private string _numeroSelo = string.Empty;

        /// <summary>
        /// Only the CI constructor reads this from the view; CIV and CIPP rows always have false.
        /// </summary>
        private bool _tabelaCertificadoCancelado;

        private string _tabelaCertificadoCanceladoMotivo = string.Empty;

        /// <summary>
        /// For CIV and CIPP this holds the type joined with the description, plus a suffix when the
        /// service was cancelled; CI rows leave it empty.
        /// </summary>
        private string _tipoServico = string.Empty;

        private string _descricaoServico = string.Empty;

        private StatusControleEnum _estado;

        private string _estadoString = string.Empty;

        private string _motivo = string.Empty;

        private bool _cancelado;

        private string _situacaoOrdemServico = string.Empty;

        private string _especiesTiposVeiculo = string.Empty;

        private string _veiculoMarcaModeloVersao = string.Empty;

        private string _equipamentoNumero = string.Empty;

        /// <summary>
        /// For CI this is "-" when the source is empty, for CIPP it is copied as is, and for CIV it
        /// is always empty.
        /// </summary>
        private string _placaOuChassiOuEquipamento = string.Empty;

        private int _numeroCsv;

        private string _numeroCsvSerpro = string.Empty;

        private string _portaria = string.Empty;

        private string _marcaModelo = string.Empty;

        private string _nomeProprietario = string.Empty;

        private int _anoFabricacao;

        private int _capacidadePassageiros;

        /// <summary>
        /// Name of the Estado enum value, except that "ND" is shown as "Reprovado" for CIV and
        /// CIPP.
        /// </summary>
        private string _estadoCICIVCIPP = string.Empty;


        #endregion

        #region Propriedades

        public int Sequencial
        {
            get { return _sequencial; }
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }

        public string Placa
        {
            get { return _placa; }
        }

        public string Chassi
        {
            get { return _chassi; }
        }

        public StatusControleEnum Estado
        {
            get { return _estado; }
        }

        public string EstadoString
        {
            get { return _estadoString; }
        }

        public string Motivo
        {
            get { return _motivo; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        public string NumeroCICIVCIPP
        {
            get { return _numeroCICIVCIPP; }
        }

        public string EmitidoDataHoraString
        {
            get { return _emitidoDataHora.ToString("dd/MM/yyyy"); }
        }

        public string NumeroSelo
        {
            get { return _numeroSelo; }
        }

        public bool TabelaCertificadoCancelado
        {
            get { return _tabelaCertificadoCancelado; }
        }

        /// <summary>
        /// Follows the certificate table flag, so CIV and CIPP rows always read "Válido".
        /// </summary>
        public string TabelaCertificadoCanceladoString
        {
            get
            {
                if (_tabelaCertificadoCancelado)
                {
                    return "Cancelado";
                }

                return "Válido";
            }
        }

        public string TabelaCertificadoCanceladoMotivo
        {
            get { return _tabelaCertificadoCanceladoMotivo; }
        }

        public string TipoServico
        {
            get { return _tipoServico; }
        }

        public string DescricaoServico
        {
            get { return _descricaoServico; }
        }

        public bool Cancelado
        {
            get { return _cancelado; }
        }

        public string SituacaoOrdemServico
        {
            get { return _situacaoOrdemServico; }
        }

        public string EspeciesTiposVeiculo
        {
            get { return _especiesTiposVeiculo; }
        }

        public string VeiculoMarcaModeloVersao
        {
            get { return _veiculoMarcaModeloVersao; }
        }

        public string EquipamentoNumero
        {
            get { return _equipamentoNumero; }
        }

        /// <summary>
        /// Reading this writes the chassis into _placa when the plate is null or empty, so after
        /// one read Placa also returns the chassis.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (string.IsNullOrEmpty(_placa))
                {
                    _placa = _chassi;
                }

                return _placa;
            }
        }

        public string PlacaOuChassiOuEquipamento
        {
            get { return _placaOuChassiOuEquipamento; }
        }

      
        public int NumeroCsv
        {
            get
            {
                return _numeroCsv;
            }
        }

        public string Portaria
        {
            get { return _portaria; }
        }

        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }

        public string NomeProprietario
        {
            get { return _nomeProprietario;}
        }

        public int AnoFabricacao
        {
            get { return _anoFabricacao; }
        }

        public int CapacidadePassageiros
        {
            get { return _capacidadePassageiros; }
        }

        public string EstadoCICIVCIPP
        {
            get { return _estadoCICIVCIPP; }
        }

        public string NumeroCsvSerpro
        {
            get { return _numeroCsvSerpro; }
        }
        #endregion

        #region Construtores

        /// <summary>
        /// Construtor CI
        /// </summary>
        public ItensCertificadoInspecao(CiViewChild item, int sequencial)
        {
            // Stored as text so that the same field can also hold the string numbers of CIV and
            // CIPP rows.
            _numeroCICIVCIPP = item.NumeroCI.ToString();

            if (string.IsNullOrEmpty(_numeroCICIVCIPP))
            {
                _numeroCICIVCIPP = "S/N";
            }

            _emitidoDataHora = item.InspecaoEmissaoDataHora;

            _cancelado = item.Cancelado;

            _tipoServico = string.Empty;

            _descricaoServico = string.Empty;
            
            _numeroOrdemServico = item.NumeroOrdemServico.ToString();

            _numeroNotaFiscal = item.NumeroNotaFiscal;

            _placa = item.Placa;

            _chassi = item.Chassi;

            // CI rows are always marked Aprovado, so EstadoCICIVCIPP reads "Aprovado" for every CI
            // row.
            _estado = StatusControleEnum.Aprovado;

            _estadoString = string.Empty;

            _motivo = string.Empty;

            _tipoCsvNome = item.TipoCsvNome;

            // Example: a type name T with a cancelled service becomes "T - SERVIÇO CANCELADO".
            if (_cancelado)
            {
                _tipoCsvNome = _tipoCsvNome + " - SERVIÇO CANCELADO";
            }

            _numeroSelo = item.NumeroSelo;
            
            if (String.IsNullOrEmpty(_numeroSelo))
            {
                _numeroSelo = "-";
            }

            _tabelaCertificadoCancelado = item.TabelaCertificadoCancelado;

            _numeroCsv = item.NumeroCsv;

            _numeroCsvSerpro = item.NumeroCsvSerpro;

            _portaria = item.Portaria;

            // Joined as "especie / tipo"; an empty part leaves the separator next to the other
            // part.
            _especiesTiposVeiculo = string.Format((item.Especie + " / " + item.Tipo));

            _marcaModelo = item.MarcaModelo;

            if (string.IsNullOrEmpty(_marcaModelo))
            {
                _marcaModelo = "-";
            }

            _placaOuChassiOuEquipamento = item.PlacaOuChassi;

            if (string.IsNullOrEmpty(_placaOuChassiOuEquipamento))
            {
                _placaOuChassiOuEquipamento = "-";
            }
            // Case-sensitive replacement of each "corrigido" with "substituído", e.g. "Certificado
            // corrigido" becomes "Certificado substituído".
            if (item.TabelaCertificadoCanceladoMotivo.Contains("corrigido"))
            {
                _tabelaCertificadoCanceladoMotivo = item.TabelaCertificadoCanceladoMotivo.Replace("corrigido", "substituído");
            }
            else
            {
                _tabelaCertificadoCanceladoMotivo = item.TabelaCertificadoCanceladoMotivo;
            }
            // Checked after the replacement, so an empty source motive ends up as "-".
            if (string.IsNullOrEmpty(_tabelaCertificadoCanceladoMotivo))
            {
                _tabelaCertificadoCanceladoMotivo = "-";
            }

            _situacaoOrdemServico = item.StatusServico.ToString();

            _nomeProprietario = item.NomeProprietario;

            _anoFabricacao = item.AnoFabricacao;

            _capacidadePassageiros = item.CapacidadePassageiros;

            _sequencial = sequencial;

            _estadoCICIVCIPP = _estado.ToString();
        }

        /// <summary>
        /// Construtor CIV
        /// </summary>
        public ItensCertificadoInspecao(CIVViewChild item, int sequencial)
        {
            _numeroCICIVCIPP = item.NumeroCIV;

            if (string.IsNullOrEmpty(_numeroCICIVCIPP))
            {
                _numeroCICIVCIPP = "S/N";
            }

            // CIV rows are dated by inspection conclusion, not by emission.
            _emitidoDataHora = item.InspecaoConclusaoDataHora;

            _cancelado = item.Cancelado;

            _descricaoServico = item.DescricaoServico;

            _tipoServico = item.TipoServico;

            _marcaModelo = item.MarcaModelo;

            if (string.IsNullOrEmpty(_marcaModelo))
            {
                _marcaModelo = "-";
            }

            _especiesTiposVeiculo = item.EspecieTipo;

            if (string.IsNullOrEmpty(_especiesTiposVeiculo))
            {
                _especiesTiposVeiculo = "-";
            }

            // With a description the type reads "type - description", e.g. "A" and "B" give "A -
            // B"; the else branch only reassigns the plain type.
            if (!string.IsNullOrEmpty(_descricaoServico))
            {
                _tipoServico = string.Format("{0} - {1}", _tipoServico, _descricaoServico);
            }
            else
            {
                _tipoServico = item.TipoServico;
            }

            // The suffix goes after the description, e.g. "A - B - SERVIÇO CANCELADO".
            if (_cancelado)
            {
                _tipoServico = _tipoServico + " - SERVIÇO CANCELADO";
            }

            _numeroOrdemServico = item.NumeroOrdemServico;

            _numeroNotaFiscal = item.NumeroNotaFiscal;

            _placa = item.Placa;

            _chassi = item.Chassi;

            _estadoString = item.EstadoString;

            _estado = item.EstadoEnum;

            _motivo = item.Motivo;

            if (string.IsNullOrEmpty(_motivo))
            {
                _motivo = "-";
            }

            // Fields that only the CI view supplies are blanked so that every row has the same
            // shape.
            _tipoCsvNome = string.Empty;

            _numeroSelo = string.Empty;

            _tabelaCertificadoCancelado = false;

            _tabelaCertificadoCanceladoMotivo = string.Empty;

            _situacaoOrdemServico = item.SituacaoOrdemServico;

            _placaOuChassiOuEquipamento = string.Empty;

            _nomeProprietario = item.NomeProprietario;

            _anoFabricacao = item.AnoFabricacao;

            _capacidadePassageiros = item.CapacidadePassageiros;

            _sequencial = sequencial;

            // Enum name of the state; the value "ND" is relabelled "Reprovado" just below.
            _estadoCICIVCIPP = _estado.ToString();

            if (_estadoCICIVCIPP.Equals("ND"))
            {
                _estadoCICIVCIPP = "Reprovado";
            }
        }


        /// <summary>
        /// Construtor CIPP
        /// </summary>
        public ItensCertificadoInspecao(CIPPViewChild item, int sequencial)
        {
            _numeroCICIVCIPP = item.NumeroCIPP;

            if (string.IsNullOrEmpty(_numeroCICIVCIPP))
            {
                _numeroCICIVCIPP = "S/N";
            }

            // Same dating rule as CIV: the conclusion date.
            _emitidoDataHora = item.InspecaoConclusaoDataHora;

            _cancelado = item.Cancelado;

            _descricaoServico = item.DescricaoServico;

            _tipoServico = item.TipoServico;

            if (!string.IsNullOrEmpty(_descricaoServico))
            {
                _tipoServico = string.Format("{0} - {1}", _tipoServico, _descricaoServico);
            }
            else
            {
                _tipoServico = item.TipoServico;
            }

            if (_cancelado)
            {
                _tipoServico = _tipoServico + " - SERVIÇO CANCELADO";
            }

            _numeroOrdemServico = item.NumeroOrdemServico;

            _numeroNotaFiscal = item.NumeroNotaFiscal;

            _placa = item.Placa;

            _chassi = item.Chassi;

            _estadoString = item.EstadoString;

            _estado = item.Estado;

            _motivo = item.Motivo;

            if (string.IsNullOrEmpty(_motivo))
            {
                _motivo = "-";
            }

            _tipoCsvNome = string.Empty;

            _numeroSelo = string.Empty;

            _tabelaCertificadoCancelado = false;

            _tabelaCertificadoCanceladoMotivo = string.Empty;

            _situacaoOrdemServico = item.SituacaoOrdemServico;

            // MarcaModelo gets "-" when empty, while VeiculoMarcaModeloVersao below keeps the raw
            // value, which can be empty.
            _marcaModelo = item.VeiculoMarcaModeloVersao;

            if (string.IsNullOrEmpty(_marcaModelo))
            {
                _marcaModelo = "-";
            }

            _especiesTiposVeiculo = item.EspeciesTiposVeiculoDescricao;

            if (string.IsNullOrEmpty(_especiesTiposVeiculo))
            {
                _especiesTiposVeiculo = "-";
            }

            _veiculoMarcaModeloVersao = item.VeiculoMarcaModeloVersao;

            _equipamentoNumero = item.EquipamentoNumero;

            // Copied without the "-" fallback that the CI constructor applies.
            _placaOuChassiOuEquipamento = item.PlacaOuChassiOuEquipamento;

            _nomeProprietario = item.NomeProprietario;

            _anoFabricacao = item.AnoFabricacao;

            _capacidadePassageiros = item.CapacidadePassageiros;

            _sequencial = sequencial;

            _estadoCICIVCIPP = _estado.ToString();

            // Same relabelling of "ND" as in the CIV constructor.
            if (_estadoCICIVCIPP.Equals("ND"))
            {
                _estadoCICIVCIPP = "Reprovado";
            }
        }
        #endregion
    }
    #endregion
}
