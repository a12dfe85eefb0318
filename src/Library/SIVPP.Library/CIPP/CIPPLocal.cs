/*
 * Defines the CIPP inspection record as a CSLA editable business object, loaded and saved through
 * stored procedures on the SIVPP connection together with its child list of product groups.
 * Creation copies the owning company, inspection, service order, item, owner and equipment ids
 * from a criteria object, then fills derived fields: equipment number, inspection site, OIAPP
 * number, formatted RNC, owner name and norms. The inspection date, the equipment's construction
 * year and the selected groups drive the expiry and next-inspection dates. Instance rules check
 * CIPP and film numbers against the control registers. After a successful Save, the CIPP, seal,
 * film and equipment-number control records are marked as used.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using PrincipalLibrary.Bases;
using PrincipalLibrary.Historicos;

using Csla;
using Csla.Data;
using Csla.Validation;

using OtimizaCsla;

using SIVPP.Library.Controle;
using SIVPP.Library.Equipamento;
using SIVPP.Library.Listas;
using SIVPP.Library.GrupoProduto;
using SIVPP.Library.OrdemServico.OrdemServicoItem;
using SIVPP.Library.Inspecoes;
using SIVPP.Library.Pessoas;
using SIVPP.Library.Pessoas.PessoaCertificacao;
using SIVPP.Library.Producao;
using SIVPP.Library.Servico;
using PrincipalLibrary.Contatos;
using SIVPP.Library.Empresas.EmpresasDadosInmetro;
using SIVPP.Library.OrdemServico;
using System.Data.SqlClient;
using System.Data;
using SIVPP.Library.Controle.ControleCIPP;
using SIVPP.Library.Controle.ControleFilme;
using SIVPP.Library.Controle.ControleLacre;
using SIVPP.Library.Controle.ControleNumeroEquipamento;
using SIVPP.Library.Parametros;
using SIVPP.Library.GrupoProduto.GrupoProdutoNorma;

namespace SIVPP.Library.CIPP
{
    /// <summary>
    /// Editable root whose dirty and valid state also covers the product-group child list. The list
    /// is created in DataPortal_Create or DataPortal_Fetch, and the IsValid and IsDirty overrides
    /// dereference it, so both paths must assign it.
    /// </summary>
    [Serializable]
    public class CIPPLocal : HistoricoBusinessBase<CIPPLocal>
    {
        #region Properties

        #region Business Methods
        #region ID
        /// <summary>
        /// Gets a fresh Guid when the object is constructed, so a new record already has its key
        /// before insert; FetchObject overwrites it with the stored value.
        /// </summary>
        private Guid _id = Guid.NewGuid();

        /// <summary>
        /// Obtém ou define o valor da coluna 'ID' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        [System.ComponentModel.DataObjectField(true, false)]
        public Guid Id
        {
            get
            {            
                return _id;
            }
        }
        #endregion
        #region Principal_EmpresasLlId
        private Guid _principal_EmpresasLlId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'Principal_EmpresasLlId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid Principal_EmpresasLlId
        {
            get
            {
                return _principal_EmpresasLlId;
            }
        }
        #endregion
        #region SIVPP_InspecaoId
        private Guid _sIVPP_InspecaoId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_InspecaoId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_InspecaoId
        {
            get
            {
                return _sIVPP_InspecaoId;
            }
        }
        #endregion
        #region SIVPP_OrdensServicoId
        private Guid _sIVPP_OrdensServicoId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_OrdensServicoId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_OrdensServicoId
        {
            get
            {
                return _sIVPP_OrdensServicoId;
            }
        }
        #endregion
        #region SIVPP_OrdensServicoItensId
        private Guid _sIVPP_OrdensServicoItensId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_OrdensServicoItensId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_OrdensServicoItensId
        {
            get
            {
                return _sIVPP_OrdensServicoItensId;
            }
        }
        #endregion
        #region Principal_ContatosProprietarioId
        private Guid _principal_ContatosProprietarioId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'Principal_ContatosProprietarioId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid Principal_ContatosProprietarioId
        {
            get
            {
                return _principal_ContatosProprietarioId;
            }
            set
            {
                // Assigns and raises the change notification only when the value differs, so
                // re-binding the same id does not mark the object dirty.
                if (!_principal_ContatosProprietarioId.Equals(value))
                {
                    _principal_ContatosProprietarioId = value;
                    PropertyHasChanged("Principal_ContatosProprietarioId");
                }
            }
        }
        #endregion

        #region NumeroCIPP
        /// <summary>
        /// Holds the number as the user typed it, trimmed and without padding; it is sent to the
        /// database as is, while the public getter pads it.
        /// </summary>
        private string _numeroCIPP = string.Empty;
        /// <summary>
        /// Number as it was when loaded or last saved. AtualizarControlesUtilizados compares it
        /// with the current number to release a control entry that is no longer used.
        /// </summary>
        private string _numeroCIPPOriginal = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroCIPP' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroCIPP
        {
            get 
            {
                // Pads non-empty values to seven digits with leading zeros, for example "123"
                // becomes "0000123"; an empty value is returned unchanged.
                if (!string.IsNullOrEmpty(_numeroCIPP))
                    return _numeroCIPP.PadLeft(7, '0');

                return _numeroCIPP;
            }
            // Setting a different number also rebuilds the formatted RNC, since one RNC mode is
            // derived from the CIPP number. It sets Alterado so NumeroCippRule checks availability
            // again on an existing record.
            set            
            {
                if (value == null)
                    value = string.Empty;

                // Trimming before comparing means " 123 " and "123" count as the same value and do
                // not raise a change.
                value = value.Trim();
                if (!_numeroCIPP.Equals(value))
                {
                    _numeroCIPP = value;
                    FormatarNumeroRNC();
                    _alterado = true;
                    PropertyHasChanged("NumeroCIPP");
                }
            }
        }
        #endregion
        #region NumeroCIPPAnterior
        private string _numeroCIPPAnterior = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroCIPPAnterior' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroCIPPAnterior
        {
            get
            {
                return _numeroCIPPAnterior;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroCIPPAnterior.Equals(value))
                {
                    _numeroCIPPAnterior = value;
                    PropertyHasChanged("NumeroCIPPAnterior");
                }
            }
        }
        #endregion
        #region SIVPP_EquipamentosId
        private Guid _sIVPP_EquipamentosId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_EquipamentosId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_EquipamentosId
        {
            get
            {
                return _sIVPP_EquipamentosId;
            }
        }
        #endregion
        #region EquipamentoNumero
        private string _equipamentoNumero = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'EquipamentoNumero' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string EquipamentoNumero
        {
            get
            {
                return _equipamentoNumero;
            }
        }
        #endregion
        #region SIVPP_ResponsaveisInspecaoInsId
        private Guid _sIVPP_ResponsaveisInspecaoInsId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_ResponsaveisInspecaoInsId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_ResponsaveisInspecaoInsId
        {
            get
            {
                return _sIVPP_ResponsaveisInspecaoInsId;
            }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoInsId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoInsId = value;
                    // The name lookup runs before the change notification, so listeners see the id
                    // and the name together.
                    ObterInspetorNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoInsId");
                }
            }
        }
        #endregion
        #region Inspetor
        private string _inspetor = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'Inspetor' do tipo 'VARCHAR(100)'.
        /// </summary>
        /// <value>opcional.</value>
        public string Inspetor
        {
            get
            {
                return _inspetor;
            }
        }
        #endregion
        #region SIVPP_ResponsaveisInspecaoRTId
        private Guid _sIVPP_ResponsaveisInspecaoRTId = Guid.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'SIVPP_ResponsaveisInspecaoRTId' do tipo 'UNIQUEIDENTIFIER'.
        /// </summary>
        /// <value>opcional.</value>
        [NotNotifyPropertyChange]
        public Guid SIVPP_ResponsaveisInspecaoRTId
        {
            get
            {
                return _sIVPP_ResponsaveisInspecaoRTId;
            }
            set
            {
                if (!_sIVPP_ResponsaveisInspecaoRTId.Equals(value))
                {
                    _sIVPP_ResponsaveisInspecaoRTId = value;
                    ObterResponsavelTecnicoNome();
                    PropertyHasChanged("SIVPP_ResponsaveisInspecaoRTId");
                }
            }
        }
        #endregion
        #region ResponsavelTecnico
        private string _responsavelTecnico = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'ResponsavelTecnico' do tipo 'VARCHAR(100)'.
        /// </summary>
        /// <value>opcional.</value>
        public string ResponsavelTecnico
        {
            get
            {
                return _responsavelTecnico;
            }
        }
        #endregion
        #region DataInspecao
        /// <summary>
        /// Defaults to the current date and time. A new record therefore has an inspection date,
        /// which the expiry calculation and the required DataInspecaoString rule rely on.
        /// </summary>
        private SmartDate _dataInspecao = new SmartDate(DateTime.Now);

        /// <summary>
        /// Obtém ou define o valor da coluna 'DataInspecao' do tipo 'DATETIME'.
        /// </summary>
        /// <value>opcional.</value>
        public DateTime DataInspecao
        {
            get
            {
                return _dataInspecao.Date;
            }
            set
            {
                if (!_dataInspecao.Date.Equals(value))
                {
                    // The new date is stored before CalcularDataVencimento runs, because that
                    // method reads _dataInspecao to work out the equipment age and the expiry
                    // date.
                    _dataInspecao = new SmartDate(value);
                    CalcularDataVencimento();

                    PropertyHasChanged("DataInspecao");
                }
            }
        }

        public string DataInspecaoString
        {
            get
            {
                return _dataInspecao.Text;
            }
            // Sets the SmartDate from text, and SmartDate parses it. Unlike the DateTime setter,
            // this path does not recompute the expiry date.
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_dataInspecao.Equals(value))
                {
                    _dataInspecao.Text = value;
                    PropertyHasChanged("DataInspecaoString");
                }
            }
        }
        #endregion
        #region DataProximaInspecao
        /// <summary>
        /// Created with emptyIsMin false, so while no date is set the CSLA SmartDate reports
        /// DateTime.MaxValue through Date; CalcularDataVencimento later fills it with the computed
        /// expiry.
        /// </summary>
        private SmartDate _dataProximaInspecao = new SmartDate(false);

        /// <summary>
        /// Obtém ou define o valor da coluna 'DataProximaInspecao' do tipo 'DATETIME'.
        /// </summary>
        /// <value>opcional.</value>
        public DateTime DataProximaInspecao
        {
            get
            {
                return _dataProximaInspecao.Date;
            }
            set
            {
                if (!_dataProximaInspecao.Date.Equals(value))
                {
                    _dataProximaInspecao.Date = value;
                    PropertyHasChanged("DataProximaInspecao");
                }
            }
        }

        public string DataProximaInspecaoString
        {
            get
            {
                // Shows only month and year, upper-cased, using the current culture's month
                // abbreviations.
                return _dataProximaInspecao.ToString("MMM/yyyy").ToUpper();
            }
        }
        #endregion
        #region NumeroOiapp
        private string _numeroOiapp = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroOiapp' do tipo 'VARCHAR(10)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroOiapp
        {
            get
            {
                return _numeroOiapp;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroOiapp.Equals(value))
                {
                    _numeroOiapp = value;
                    PropertyHasChanged("NumeroOiapp");
                }
            }
        }
        #endregion
        #region NumeroRNC

        private string _numeroRNC = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroRNC' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroRNC
        {
            get
            {
                // When only the formatted value is known, as after a fetch, the bare number is
                // recovered by removing the "OIAPP-" prefix. For example, with NumeroOiapp "0042"
                // and formatted "0042-1234", the result is "1234".
                if (string.IsNullOrEmpty(_numeroRNC) && !string.IsNullOrEmpty(_numeroRNCFormatado))
                    return _numeroRNCFormatado.Replace(string.Format("{0}-",NumeroOiapp),string.Empty).Trim();

                return _numeroRNC;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroRNC.Equals(value))
                {
                    // The raw value is stored before FormatarNumeroRNC runs, because that method
                    // reads NumeroRNC to build the formatted number in its default mode.
                    _numeroRNC = value;
                    FormatarNumeroRNC();
                    PropertyHasChanged("NumeroRNC");
                }
            }
        }
        #endregion
        #region NumeroRNCFormatado
        /// <summary>
        /// Formatted value written to and read from the database column NumeroRNC; the raw
        /// _numeroRNC itself is never persisted.
        /// </summary>
        private string _numeroRNCFormatado = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroRNCFormatado' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroRNCFormatado
        {
            get
            {
                return _numeroRNCFormatado;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroRNCFormatado.Equals(value))
                {
                    _numeroRNCFormatado = value;
                    PropertyHasChanged("NumeroRNCFormatado");
                }
            }
        }
        #endregion
        #region NumeroLacre
        private string _numeroLacre = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroLacre' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroLacre
        {
            get
            {
                return _numeroLacre;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroLacre.Equals(value))
                {
                    _numeroLacre = value;
                    PropertyHasChanged("NumeroLacre");
                }
            }
        }
        #endregion
        #region FrotaNumero
        private string _frotaNumero = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'FrotaNumero' do tipo 'varchar(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string FrotaNumero
        {
            get
            {
                return _frotaNumero;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_frotaNumero.Equals(value))
                {
                    _frotaNumero = value;
                    PropertyHasChanged("FrotaNumero");
                }
            }
        }
        #endregion
        #region NumeroFilme
        private string _numeroFilme = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroFilme' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroFilme
        {
            get
            {
                return _numeroFilme;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroFilme.Equals(value))
                {
                    _numeroFilme = value;
                    // Marks the film number as changed so NumeroFilmeRule looks it up again, even
                    // for a record that is not new.
                    NumeroFilmeAlterado = true;
                    PropertyHasChanged("NumeroFilme");
                }
            }
        }
        #endregion
        /// <summary>
        /// Public flag read by NumeroFilmeRule; NumeroFilme's setter is the only code here that
        /// sets it.
        /// </summary>
        public bool NumeroFilmeAlterado;
        #region Poses
        private int _poses = 0;
        /// <summary>
        /// Obtém ou define o valor da coluna 'Poses' do tipo 'INT'.
        /// </summary>
        /// <value>opcional.</value>
        public int Poses
        {
            get
            {
                return _poses;
            }
            set
            {
                if (!_poses.Equals(value))
                {
                    _poses = value;
                    PropertyHasChanged("Poses");
                }
            }
        }
        #endregion
        #region CertificadoDescontaminacaoNumero
        private string _certificadoDescontaminacaoNumero = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'CertificadoDescontaminacaoNumero' do tipo 'VARCHAR(50)'.
        /// </summary>
        /// <value>opcional.</value>
        public string CertificadoDescontaminacaoNumero
        {
            get
            {
                return _certificadoDescontaminacaoNumero;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_certificadoDescontaminacaoNumero.Equals(value))
                {
                    _certificadoDescontaminacaoNumero = value;
                    PropertyHasChanged("CertificadoDescontaminacaoNumero");
                }
            }
        }
        #endregion
        #region CertificadoDescontaminacaoDataEmissao
        private SmartDate _certificadoDescontaminacaoDataEmissao = new SmartDate(DateTime.Now);

        /// <summary>
        /// Obtém ou define o valor da coluna 'CertificadoDescontaminacaoDataEmissao' do tipo 'DATETIME'.
        /// </summary>
        /// <value>opcional.</value>
        public DateTime CertificadoDescontaminacaoDataEmissao
        {
            get
            {
                return _certificadoDescontaminacaoDataEmissao.Date;
            }
            set
            {
                if (!_certificadoDescontaminacaoDataEmissao.Date.Equals(value))
                {
                    _certificadoDescontaminacaoDataEmissao = new SmartDate(value);
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissao");
                }
            }
        }

        public string CertificadoDescontaminacaoDataEmissaoString
        {
            get
            {
                return _certificadoDescontaminacaoDataEmissao.Text;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_certificadoDescontaminacaoDataEmissao.Equals(value))
                {
                    _certificadoDescontaminacaoDataEmissao.Text = value;
                    PropertyHasChanged("CertificadoDescontaminacaoDataEmissaoString");
                }
            }
        }
        #endregion
        #region DescontaminadorNome
        private string _descontaminadorNome = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'DescontaminadorNome' do tipo 'VARCHAR(255)'.
        /// </summary>
        /// <value>opcional.</value>
        public string DescontaminadorNome
        {
            get
            {
                return _descontaminadorNome;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_descontaminadorNome.Equals(value))
                {
                    _descontaminadorNome = value;
                    PropertyHasChanged("DescontaminadorNome");
                }
            }
        }
        #endregion
        #region NumeroCIV
        private string _numeroCIV = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'NumeroCIV' do tipo 'VARCHAR(20)'.
        /// </summary>
        /// <value>opcional.</value>
        public string NumeroCIV
        {
            get
            {
                return _numeroCIV;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_numeroCIV.Equals(value))
                {
                    _numeroCIV = value;
                    PropertyHasChanged("NumeroCIV");
                }
            }
        }
        #endregion
        #region Observacao
        private string _observacao = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'Observacao' do tipo 'VARCHAR(1000)'.
        /// </summary>
        /// <value>opcional.</value>
        public string Observacao
        {
            get
            {
                return _observacao;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                value = value.Trim();
                if (!_observacao.Equals(value))
                {
                    _observacao = value;
                    PropertyHasChanged("Observacao");
                }
            }
        }
        #endregion
        #region DataVencimento
        private SmartDate _dataVencimento = new SmartDate(false);

        /// <summary>
        /// Obtém ou define o valor da coluna 'DataVencimento' do tipo 'DATETIME'.
        /// </summary>
        /// <value>opcional.</value>
        public DateTime DataVencimento
        {
            get
            {
                return _dataVencimento.Date;
            }
            set
            {
                if (!_dataVencimento.Date.Equals(value))
                {
                    _dataVencimento.Date = value;
                    PropertyHasChanged("DataVencimento");
                }
            }
        }

        public string DataVencimentoString
        {
            get
            {
                return _dataVencimento.ToString("MMM/yyyy").ToUpper();
            }
        }
        #endregion
        #region Proprietario
        private string _proprietario = string.Empty;
        /// <summary>
        /// Obtém ou define o valor da coluna 'Proprietario' do tipo 'VARCHAR(255)'.
        /// </summary>
        /// <value>opcional.</value>
        public string Proprietario
        {
            get
            {
                return _proprietario;
            }
        }
        #endregion
        #region Normas
        private string _normas = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'Normas' do tipo 'VARCHAR(50)'.
        /// </summary>
        /// <value>opcional.</value>
        public string Normas
        {
            get
            {
                return _normas;
            }
        }
        #endregion
        #region Grupos
        private string _grupos = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'Grupos' do tipo 'VARCHAR(50)'.
        /// </summary>
        /// <value>opcional.</value>
        public string Grupos
        {
            get
            {
                return _grupos;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_grupos.Equals(value))
                {
                    _grupos = value;
                    PropertyHasChanged("Grupos");
                }
            }
        }
        #endregion
        #region Placa
        private string _placa = string.Empty;
        #endregion
        #region Placa
        private string _chassi = string.Empty;
        #endregion
        #region Placa
        private string _renavam = string.Empty;
        #endregion
        #region DataConstrucao
        private string _dataConstrucao = string.Empty;
        #endregion
        #region Fabricante
        private string _fabricante = string.Empty;
        #endregion
        #region TipoEquipamento
        private string _tipoEquipamento = string.Empty;
        #endregion
        #region AplicadorRevestimento
        private string _aplicadorRevestimento = string.Empty;
        #endregion
        #region Revestimento

        private string _revestimento = string.Empty;
        #endregion
        #region LocalInspecao
        private string _localInspecao = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'LocalInspecao' do tipo 'VARCHAR(255)'.
        /// </summary>
        /// <value>opcional.</value>
        public string LocalInspecao
        {
            get
            {
                return _localInspecao;
            }
        }
        #endregion
        #region UtilizaLacre
        /// <summary>
        /// Not persisted: VerificarLacreeDescontaminacao derives it from the selected product
        /// groups, and NumeroLacreRule reads it.
        /// </summary>
        private bool _utilizaLacre = false;
        /// <summary>
        /// Obtém ou define o valor da coluna 'UtilizaLacre' do tipo 'BIT'.
        /// </summary>
        /// <value>opcional.</value>
        public bool UtilizaLacre
        {
            get
            {
                return _utilizaLacre;
            }
            set
            {
                if (!_utilizaLacre.Equals(value))
                {
                    _utilizaLacre = value;
                    // Raises the notification for NumeroLacre instead of its own name, so the rule
                    // that makes the seal number required is re-run as soon as the flag changes.
                    PropertyHasChanged("NumeroLacre");
                }
            }
        }
        #endregion
        #region ExigeDescontaminacao
        private bool _exigeDescontaminacao = false;

        /// <summary>
        /// Obtém ou define o valor da coluna 'ExigeDescontaminacao' do tipo 'BIT'.
        /// </summary>
        /// <value>opcional.</value>
        public bool ExigeDescontaminacao
        {
            get
            {
                return _exigeDescontaminacao;
            }
            // Not persisted: it is derived from the product groups, and a first inspection clears
            // it.
            set
            {
                if (!_exigeDescontaminacao.Equals(value))
                {
                    _exigeDescontaminacao = value;
                    // Notifies both certificate fields so CertificadoDescontaminacaoRule and
                    // DescontaminadorRule re-evaluate whether those fields are now required.
                    PropertyHasChanged("CertificadoDescontaminacaoNumero");
                    PropertyHasChanged("DescontaminadorNome");
                }
            }
        }
        #endregion
        #region Alterado
        /// <summary>
        /// Set by NumeroCIPP's setter and consulted by NumeroCippRule; FetchObject does not load
        /// it, so it starts false after a fetch.
        /// </summary>
        private bool _alterado = false;
        /// <summary>
        /// Obtém ou define o valor da coluna 'Alterado' do tipo 'BIT'.
        /// </summary>
        /// <value>opcional.</value>
        public bool Alterado
        {
            get
            {
                return _alterado;
            }
            set
            {
                if (!_alterado.Equals(value))
                {
                    _alterado = value;
                    PropertyHasChanged("Alterado");
                }
            }
        }
        #endregion
        #region PrimeiraInspecao
        private bool _primeiraInspecao = false;

        /// <summary>
        /// Obtém ou define o valor da coluna 'PrimeiraInspecao' do tipo 'BIT'.
        /// </summary>
        /// <value>opcional.</value>
        public bool PrimeiraInspecao
        {
            get
            {
                return _primeiraInspecao;
            }
            set
            {
                if (!_primeiraInspecao.Equals(value))
                {
                    _primeiraInspecao = value;
                    // Updates NumeroCIPPAnterior before the notification, so a first inspection
                    // gets its placeholder text immediately.
                    AtualizarInspecao();
                    PropertyHasChanged("PrimeiraInspecao");
                }
            }
        }
        #endregion
        #region IsentoCIV
        private bool _isentoCIV = false;

        /// <summary>
        /// Obtém ou define o valor da coluna 'IsentoCIV' do tipo 'BIT'.
        /// </summary>
        /// <value>opcional.</value>
        public bool IsentoCIV
        {
            get
            {
                return _isentoCIV;
            }
            set
            {
                if (!_isentoCIV.Equals(value))
                {
                    _isentoCIV = value;
                    PropertyHasChanged("IsentoCIV");
                }
            }
        }
        #endregion
        #region MotivoTrocaValidade
        private string _motivoTrocaValidade = string.Empty;

        /// <summary>
        /// Obtém ou define o valor da coluna 'MotivoTrocaValidade' do tipo 'varchar(100)'.
        /// </summary>
        /// <value>opcional.</value>
        public string MotivoTrocaValidade
        {
            get
            {
                return _motivoTrocaValidade;
            }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_motivoTrocaValidade.Equals(value))
                {
                    _motivoTrocaValidade = value;
                    PropertyHasChanged("MotivoTrocaValidade");
                }
            }
        }

        /// <summary>
        /// Builds the display sentence only when a reason was entered, for example "Motivo da
        /// alteração da validade: 'x'"; otherwise it returns an empty string.
        /// </summary>
        public string MotivoTrocaValidadeFormatado
        {
            get
            {
                if (!string.IsNullOrEmpty(_motivoTrocaValidade))
                    return string.Format("Motivo da alteração da validade: '{0}'", _motivoTrocaValidade);

                return string.Empty;
            }
        }
        #endregion
        #region CriadoVersaoPonta
        /// <summary>
        /// Defaults to "NI" and is replaced by the value given to New; only the insert procedure
        /// receives it.
        /// </summary>
        private String _criadoVersaoPonta = "NI";
        #endregion
        #region Read Only Properties
        #region EquipamentoChild
        /// <summary>
        /// First equipment row found for the service order, set by ObterEquipamento. Both expiry
        /// calculations and AtualizarControlesUtilizados dereference it, so those calls need the
        /// lookup to have found a row.
        /// </summary>
        private EquipamentoViewChildInfo _equipamentoChild;
        public EquipamentoViewChildInfo EquipamentoChild
        {
            get { return _equipamentoChild; }
        }
        #endregion
        /// <summary>
        /// Inverse of IsentoCIV, exposed as its own read-only property.
        /// </summary>
        public bool VerificarIsentoCIV
        {
            get { return !_isentoCIV; }
        }
        /// <summary>
        /// Number of months from the inspection date to expiry, kept by the expiry calculations;
        /// zero means it has not been computed yet.
        /// </summary>
        private int _mesesInseridosParaVencimento = 0;
        public int MesesInseridosParaVencimento
        {
            get 
            {
                // Computed lazily on first read. If the calculation itself yields 0, each later
                // read runs the lookups again.
                if (_mesesInseridosParaVencimento == 0)
                    AtualizarMesesInseridosParaVencimento();


                return _mesesInseridosParaVencimento; 
            }
        }

        /// <summary>
        /// Inverse of PrimeiraInspecao, exposed as its own read-only property.
        /// </summary>
        public bool VerificarPrimeiraInspecao
        {
            get { return !_primeiraInspecao; }

        }

        #region GruposList
        /// <summary>
        /// Child collection of selected product groups; it drives the expiry calculation, the seal
        /// and decontamination flags and the Grupos text, and it is saved after the parent row.
        /// </summary>
        private CIPPGruposProdutosListLocal _gruposList;
        public CIPPGruposProdutosListLocal GruposList
        {
            get { return _gruposList; }
        }
        #endregion
        #region Original NumeroCippOriginal
        public string NumeroCIPPOriginal
        {
            get { return _numeroCIPPOriginal; }
        }
        #endregion
        #endregion

        /// <summary>
        /// The record is valid only if its own rules and all rules in the child group list pass.
        /// </summary>
        public override bool IsValid
        {
            get { return base.IsValid && _gruposList.IsValid; }
        }

        /// <summary>
        /// A change in the group list alone makes the whole object dirty. DataPortal_Update still
        /// checks base.IsDirty to decide whether the parent row needs writing.
        /// </summary>
        public override bool IsDirty
        {
            get { return base.IsDirty || _gruposList.IsDirty; }
        }

        #region Metodos de Acesso
        /// <summary>
        /// Lets CSLA compare instances by the record's Guid.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }
        #endregion
        #endregion

        #endregion
        #region Validation Rules

        #region Business Rules

        /// <summary>
        /// Per-instance rules, which can use this object's fields and run database lookups; the
        /// static length and required rules come from AddBusinessRules.
        /// </summary>
        protected override void AddInstanceBusinessRules()

        {
            base.AddInstanceBusinessRules();

            // add instance rules
            ValidationRules.AddInstanceRule(NumeroCippRule, "NumeroCIPP");
            ValidationRules.AddInstanceRule(NumeroFilmeRule, "NumeroFilme");
            ValidationRules.AddInstanceRule(NumeroLacreRule, "NumeroLacre");
            ValidationRules.AddInstanceRule(CertificadoDescontaminacaoRule, "CertificadoDescontaminacaoNumero");
            ValidationRules.AddInstanceRule(DescontaminadorRule, "DescontaminadorNome");
        }

        /// <summary>
        /// An empty number passes. Otherwise availability is looked up only for new records or
        /// after NumeroCIPP was changed, so loading an existing record runs no lookup.
        /// </summary>
        private bool NumeroCippRule(object target, RuleArgs e)
        {
            if (string.IsNullOrEmpty(_numeroCIPP))
                return true;

            if (base.IsNew || this.Alterado)
            {
                if (!VerificaNumeroCippDisponivel())
                {
                    e.Description = "Número do CIPP não existe ou já foi utilizado, favor verifique o cadastro de controle de CIPP.";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// For a new record, or after NumeroFilme changed, the number must exist as an available
        /// entry in the film control register. Otherwise the rule fails with a message telling the
        /// user to check that register.
        /// </summary>
        private bool NumeroFilmeRule(object target, RuleArgs e)
        {
            if (base.IsNew || this.NumeroFilmeAlterado)
            {
                if (!VerificaNumeroFilmeExistente(_numeroFilme))
                {
                    e.Description = "Número do Filme não existe ou já foi utilizado, favor verifique o cadastro de controle de Filmes fotográficos.";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The seal number is required only while the selected groups demand a seal.
        /// </summary>
        private bool NumeroLacreRule(object target, RuleArgs e)
        {
            if (_utilizaLacre)
            {
                if (string.IsNullOrEmpty(_numeroLacre))
                {
                    e.Description = "O campo 'Nº do Lacre' é obrigatório";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The certificate number is required only while decontamination is demanded; the flag is
        /// cleared for a first inspection.
        /// </summary>
        private bool CertificadoDescontaminacaoRule(object target, RuleArgs e)
        {
            if (_exigeDescontaminacao)
            {
                if (string.IsNullOrEmpty(_certificadoDescontaminacaoNumero))
                {
                    e.Description = "O campo 'Nº Certificado de Descontaminação' é obrigatório";
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Same condition as the certificate rule, applied to the decontaminator's name.
        /// </summary>
        private bool DescontaminadorRule(object target, RuleArgs e)
        {
            if (_exigeDescontaminacao)
            {
                if (string.IsNullOrEmpty(_descontaminadorNome))
                {
                    e.Description = "O campo 'Descontaminador' é obrigatório";
                    return false;
                }
            }
            return true;
        }

        private bool NumeroCivRule(object target, RuleArgs e)
        {
            if (string.IsNullOrEmpty(_numeroCIV))
                return true;

            if (!_isentoCIV)
            {
                e.Description = "O campo 'Nº do CIV' é obrigatório";
                return false;
            }
            return true;
        }

        private void AddCommonRules()
        {
            // The length limits match the column sizes named in the property docs, such as 20 for
            // NumeroCIPP and 255 for DescontaminadorNome.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroCIPP", 20));
            // Always required; for a first inspection AtualizarInspecao fills the placeholder "1ª
            // INSP" so the rule can pass.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "NumeroCIPPAnterior", "O campo 'Nº CIPP Anterior' é obrigatório");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroCIPPAnterior", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "DataInspecaoString");
            // The true flag makes the dependency two-way, so a change to either the DateTime or
            // the string form re-runs the other's rules.
            ValidationRules.AddDependantProperty("DataInspecao", "DataInspecaoString", true);
            ValidationRules.AddDependantProperty("DataProximaInspecao", "DataProximaInspecaoString", true);
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroRNCFormatado", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroLacre", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("FrotaNumero", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "NumeroFilme", "O campo 'Nº Filme' é obrigatório");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroFilme", 20));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("CertificadoDescontaminacaoNumero", 50));
            ValidationRules.AddDependantProperty("CertificadoDescontaminacaoDataEmissao", "CertificadoDescontaminacaoDataEmissaoString", true);
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("DescontaminadorNome", 255));
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("NumeroCIV", 20));
            ValidationRules.AddDependantProperty("IsentoCIV", "NumeroCIV");
            ValidationRules.AddDependantProperty("DataVencimento", "DataVencimentoString", true);
            // Normas is filled by AtualizarNormas from the service's norms; if none are found it
            // stays empty and this rule fails.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Normas");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Normas", 50));
            // Grupos is built by VerificarLacreeDescontaminacao from the child list, so an empty
            // selection fails with the message asking to select groups.
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringRequired), "Grupos", "Selecione os grupos de produtos");
            ValidationRules.AddRule(new RuleHandler(CommonRules.StringMaxLength), new CommonRules.MaxLengthRuleArgs("Grupos", 50));
            // Guid.Empty counts as missing, so both responsible people must be chosen before the
            // record can be saved.
            ValidationRules.AddRule(new RuleHandler(CommonRules.GuidRequired), "SIVPP_ResponsaveisInspecaoInsId", "O campo 'Inspetor' é obrigatório");
            ValidationRules.AddRule(new RuleHandler(CommonRules.GuidRequired), "SIVPP_ResponsaveisInspecaoRTId", "O campo 'Responsável Técnico' é obrigatório");
            ValidationRules.AddDependantProperty("VerificaLacre", "NumeroLacre", true);
            ValidationRules.AddDependantProperty("ExigeDescontaminacao", "CertificadoDescontaminacaoNumero", true);
            ValidationRules.AddDependantProperty("ExigeDescontaminacao", "DescontaminadorNome", true);
        }

        /// <summary>
        /// CSLA calls this once per type; the common rules are added first, then the per-type
        /// custom rules.
        /// </summary>
        protected override void AddBusinessRules()
        {
            AddCommonRules();
            AddCustomRules();
        }

        #endregion

        #region PartialMethods

        private void AddCustomRules()
        {
        }
        #endregion

        #endregion
        #region Factory Methods
        /// <summary>
        /// Each permission check asks whether the current CSLA user is in one fixed role name.
        /// </summary>
        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPViewGroup");
        }

        public static bool CanAddObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPAddGroup");
        }

        public static bool CanEditObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPEditGroup");
        }

        public static bool CanDeleteObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPDeleteGroup");
        }
        /// <summary>
        /// Separate role for changing the validity date, the change that MotivoTrocaValidade
        /// describes.
        /// </summary>
        public static bool CanMudarValidadeObject()
        {
            return Csla.ApplicationContext.User.IsInRole("CIPPMudarValidadeExecuteGroup");
        }
        
        /// <summary>
        /// Protected so new instances come only from New or Get, which go through the data portal.
        /// </summary>
        protected CIPPLocal() { /* require use of factory methods */ }

        /// <summary>
        /// Calls DataPortal.Create, which runs DataPortal_Create below with these ids. That method
        /// fills every derived field and checks the rules before the object is returned.
        /// </summary>
        public static CIPPLocal New(Guid empresaId, Guid inspecaoId, Guid ordemServicoId, Guid ordemServicoItemId, Guid proprietarioId, Guid equipamentoId, string criadoVersaoPonta)
        {
            return DataPortal.Create<CIPPLocal>(new CreateCriteria(empresaId, inspecaoId, ordemServicoId, ordemServicoItemId, proprietarioId, equipamentoId, criadoVersaoPonta));
        }


        /// <summary>
        /// Loads the record and its groups through DataPortal_Fetch; it throws RowNotFoundException
        /// if the id does not exist.
        /// </summary>
        public static CIPPLocal Get(Guid id)
        {
            return DataPortal.Fetch<CIPPLocal>(new Criteria(id));
        }

        /// <summary>
        /// Loads the record first because CSLA deletes an object by marking it deleted and saving
        /// it, which ends in DataPortal_DeleteSelf.
        /// </summary>
        public static void Delete(Guid id)
        {
            CIPPLocal obj = CIPPLocal.Get(id);
            obj.Delete();
            obj.ApplyEdit();
            obj.Save();
        }

        /// <summary>
        /// RunLocal keeps creation on the calling side, though the Obter helpers still run their
        /// own lookups.
        /// </summary>
        [RunLocal]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            // The child list is created first so IsValid, IsDirty and the expiry code have a
            // collection to use.
            _gruposList = CIPPGruposProdutosListLocal.New();
            _sIVPP_OrdensServicoId = criteria.OrdemServicoId;
            _sIVPP_OrdensServicoItensId = criteria.OrdemServicoItemId;
            _principal_ContatosProprietarioId = criteria.ProprietarioId;
            _principal_EmpresasLlId = criteria.EmpresaId;
            _sIVPP_EquipamentosId = criteria.EquipamentoId;
            _sIVPP_InspecaoId = criteria.InspecaoId;
            _criadoVersaoPonta = criteria.CriadoVersaoPonta;
            // The ids must be set before these calls, since each helper queries by the company,
            // service order, equipment or owner id assigned above.
            FormatarNumeroRNC();
            ObterEquipamento();
            ObterLocalInspecaoNome();
            ObterProprietarioNome();
            
            // Normas also decides PrimeiraInspecao, which in turn fills NumeroCIPPAnterior, so
            // this runs before the rules are checked.
            AtualizarNormas();
            
            
            
            // Commits the edit level opened by the changes above, then checks every rule so the
            // new object reports its broken rules from the start.
            ApplyEdit();
            ValidationRules.CheckRules();
        }

        /// <summary>
        /// Opens a connection and turns any open failure into a DatabaseConnectionException that
        /// carries the connection.
        /// </summary>
        private void DataPortal_Fetch(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
            {
                try
                { 
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteFetch(cn, criteria);
            }

        }

        /// <summary>
        /// SIVPP_CIPP_Get returns two result sets: the CIPP row first, then the product-group rows.
        /// </summary>
        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Get";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // The parent fields must be loaded first, because the lookups that follow use
                    // the owner and service-order ids read here.
                    FetchObject(dr);
                    
                    ObterEquipamento();
                    ObterProprietarioNome();
                    // Rules are checked before the group list is read; for a fetched record
                    // NumeroCippRule and NumeroFilmeRule run no lookup unless the values were
                    // changed.
                    ValidationRules.CheckRules();
                    // The reader is still open here, so the child list can be read from the next
                    // result set.
                    FetchChildren(dr);
                }
            }
        }

        /// <summary>
        /// Reads one row from the first result set. SafeDataReader gives empty strings and default
        /// values for database nulls, and any read or conversion error is wrapped in
        /// DataReaderException.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {

            // Confere se há informações
            if (!dr.Read())
                throw new RowNotFoundException();

            try
            {
                // atribui as variáveis
                _id = dr.GetGuid("Id");
                _principal_EmpresasLlId = dr.GetGuid("Principal_EmpresasLlId");
                _sIVPP_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
                _sIVPP_OrdensServicoId = dr.GetGuid("SIVPP_OrdensServicoId");
                _sIVPP_OrdensServicoItensId = dr.GetGuid("SIVPP_OrdensServicoItensId");
                _principal_ContatosProprietarioId = dr.GetGuid("Principal_ContatosProprietarioId");
                // Loads the original and the working CIPP number together, so they start equal and
                // a later change can be detected at save time.
                _numeroCIPPOriginal = _numeroCIPP = dr.GetString("NumeroCIPP");
                _numeroCIPPAnterior = dr.GetString("NumeroCIPPAnterior");
                _sIVPP_EquipamentosId = dr.GetGuid("SIVPP_EquipamentosId");
                _equipamentoNumero = dr.GetString("EquipamentoNumero");
                _sIVPP_ResponsaveisInspecaoRTId = dr.GetGuid("SIVPP_ResponsaveisInspecaoRTId");
                _sIVPP_ResponsaveisInspecaoInsId = dr.GetGuid("SIVPP_ResponsaveisInspecaoInsId");
                // Each date keeps the empty convention of its current field, so an empty column
                // becomes a min-empty or max-empty SmartDate as before.
                _dataInspecao = dr.GetSmartDate("DataInspecao", _dataInspecao.EmptyIsMin, DateTimeKind.Local);
                _dataProximaInspecao = dr.GetSmartDate("DataProximaInspecao", _dataProximaInspecao.EmptyIsMin, DateTimeKind.Local);
                // The column holds the formatted RNC; the raw number stays empty and the NumeroRNC
                // getter derives it by removing the OIAPP prefix.
                _numeroRNCFormatado = dr.GetString("NumeroRNC");
                _numeroLacre = dr.GetString("NumeroLacre");
                _frotaNumero = dr.GetString("FrotaNumero");
                _numeroFilme = dr.GetString("NumeroFilme");
                _poses = dr.GetInt32("Poses");
                _certificadoDescontaminacaoNumero = dr.GetString("CertificadoDescontaminacaoNumero");
                _certificadoDescontaminacaoDataEmissao = dr.GetSmartDate("CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.EmptyIsMin, DateTimeKind.Local);
                _descontaminadorNome = dr.GetString("DescontaminadorNome");
                _numeroCIV = dr.GetString("NumeroCIV");
                _observacao = dr.GetString("Observacao");
                _dataVencimento = dr.GetSmartDate("DataVencimento", _dataVencimento.EmptyIsMin, DateTimeKind.Local);
                _normas = dr.GetString("Normas");
                _grupos = dr.GetString("Grupos");
                _primeiraInspecao = dr.GetBoolean("PrimeiraInspecao");
                _isentoCIV = dr.GetBoolean("IsentoCIV");
                _motivoTrocaValidade = dr.GetString("MotivoTrocaValidade");
            }
            catch (Exception ex)
            {
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// The names are looked up after the children, so the inspection site and OIAPP number are
        /// filled in after loading as well.
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
            // Moves to the second result set, which holds the group rows for this CIPP.
            dr.NextResult();

            _gruposList = CIPPGruposProdutosListLocal.Get(dr);
            ObterLocalInspecaoNome();
            ObterInspetorNome();
            ObterResponsavelTecnicoNome();
        }

        /// <summary>
        /// Inserts the parent row first and then saves the group list on the same connection, so
        /// children are written after their parent exists.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteInsert(cn);
                UpdateChildren(cn);

            }

        }

        /// <summary>
        /// A SqlException from the procedure goes to CheckDataBaseRules, which converts known
        /// constraint names into readable messages.
        /// </summary>
        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Add";
                AddInsertParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sx)
                {
                    CheckDataBaseRules(sx);
                }
            }
        }

        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasLlId", _principal_EmpresasLlId);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            cm.Parameters.AddWithValue("@NumeroCIPP", _numeroCIPP);
            cm.Parameters.AddWithValue("@NumeroCIPPAnterior", _numeroCIPPAnterior);
            cm.Parameters.AddWithValue("@SIVPP_EquipamentosId", _sIVPP_EquipamentosId);
            cm.Parameters.AddWithValue("@EquipamentoNumero", _equipamentoNumero);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);            
            cm.Parameters.AddWithValue("@DataProximaInspecao", _dataProximaInspecao.DBValue);
            cm.Parameters.AddWithValue("@NumeroRNC", _numeroRNCFormatado);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@NumeroFilme", _numeroFilme);
            cm.Parameters.AddWithValue("@Poses", _poses);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoNumero", _certificadoDescontaminacaoNumero);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DescontaminadorNome", _descontaminadorNome);            
            cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);
            cm.Parameters.AddWithValue("@Normas", _normas);
            cm.Parameters.AddWithValue("@Grupos", _grupos);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", _primeiraInspecao);
            cm.Parameters.AddWithValue("@IsentoCIV", _isentoCIV);
            cm.Parameters.AddWithValue("@MotivoTrocaValidade", _motivoTrocaValidade);
            // Only the insert receives CriadoVersaoPonta; the update parameters leave it out.
            cm.Parameters.AddWithValue("@CriadoVersaoPonta", _criadoVersaoPonta);

        }

        /// <summary>
        /// The parent row is written only if its own fields changed, while the group list is always
        /// passed on; it handles its own insert, update or delete state.
        /// </summary>
        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                if (base.IsDirty)
                    ExecuteUpdate(cn);

                UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Update";
                AddUpdateParameters(cm);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sx)
                {
                    CheckDataBaseRules(sx);
                }
            }
        }

        /// <summary>
        /// Same values as the insert except CriadoVersaoPonta, which is not sent on update.
        /// </summary>
        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Id", _id);
            cm.Parameters.AddWithValue("@Principal_EmpresasLlId", _principal_EmpresasLlId);
            cm.Parameters.AddWithValue("@SIVPP_InspecaoId", _sIVPP_InspecaoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoId", _sIVPP_OrdensServicoId);
            cm.Parameters.AddWithValue("@SIVPP_OrdensServicoItensId", _sIVPP_OrdensServicoItensId);
            cm.Parameters.AddWithValue("@Principal_ContatosProprietarioId", _principal_ContatosProprietarioId);
            cm.Parameters.AddWithValue("@NumeroCIPP", _numeroCIPP);
            cm.Parameters.AddWithValue("@NumeroCIPPAnterior", _numeroCIPPAnterior);
            cm.Parameters.AddWithValue("@SIVPP_EquipamentosId", _sIVPP_EquipamentosId);
            cm.Parameters.AddWithValue("@EquipamentoNumero", _equipamentoNumero);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoRTId", _sIVPP_ResponsaveisInspecaoRTId);
            cm.Parameters.AddWithValue("@SIVPP_ResponsaveisInspecaoInsId", _sIVPP_ResponsaveisInspecaoInsId);
            cm.Parameters.AddWithValue("@DataInspecao", _dataInspecao.DBValue);
            cm.Parameters.AddWithValue("@DataProximaInspecao", _dataProximaInspecao.DBValue);
            cm.Parameters.AddWithValue("@NumeroRNC", _numeroRNCFormatado);
            cm.Parameters.AddWithValue("@NumeroLacre", _numeroLacre);
            cm.Parameters.AddWithValue("@FrotaNumero", _frotaNumero);
            cm.Parameters.AddWithValue("@NumeroFilme", _numeroFilme);
            cm.Parameters.AddWithValue("@Poses", _poses);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoNumero", _certificadoDescontaminacaoNumero);
            cm.Parameters.AddWithValue("@CertificadoDescontaminacaoDataEmissao", _certificadoDescontaminacaoDataEmissao.DBValue);
            cm.Parameters.AddWithValue("@DescontaminadorNome", _descontaminadorNome);
            cm.Parameters.AddWithValue("@NumeroCIV", _numeroCIV);
            cm.Parameters.AddWithValue("@Observacao", _observacao);
            cm.Parameters.AddWithValue("@DataVencimento", _dataVencimento.DBValue);            
            cm.Parameters.AddWithValue("@Normas", _normas);
            cm.Parameters.AddWithValue("@Grupos", _grupos);
            cm.Parameters.AddWithValue("@PrimeiraInspecao", _primeiraInspecao);
            cm.Parameters.AddWithValue("@IsentoCIV", _isentoCIV);
            cm.Parameters.AddWithValue("@MotivoTrocaValidade", _motivoTrocaValidade);
        }

        /// <summary>
        /// Passes the open connection and this parent to the child list, which can read the
        /// parent's id.
        /// </summary>
        private void UpdateChildren(System.Data.SqlClient.SqlConnection cn)
        {
            _gruposList.Update(cn, this);            
        }



        /// <summary>
        /// Reached when a deleted object is saved; it reuses the id-based delete.
        /// </summary>
        protected override void DataPortal_DeleteSelf()
        {
            DataPortal_Delete(new Criteria(_id));
        }

        private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }
                ExecuteDelete(cn, criteria);
            }

        }

        /// <summary>
        /// A foreign-key failure, for example from FK_SIVPP_FotosManual_SIVPP_CIPP when photos
        /// still reference the record, is turned into the matching exclusion message by
        /// CheckDataBaseRules.
        /// </summary>
        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = System.Data.CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_CIPP_Delete";
                cm.Parameters.AddWithValue("@Id", criteria.Id);
                try
                {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException sx)
                {
                    CheckDataBaseRules(sx);
                }
            }
        }
        #endregion
        /// <summary>
        /// Serializable carrier for the ids passed from New to DataPortal_Create through the data
        /// portal.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            public Guid EmpresaId;
            public Guid OrdemServicoId;
            public Guid OrdemServicoItemId;
            public Guid ProprietarioId;
            public Guid EquipamentoId;
            public Guid InspecaoId;
            public string CriadoVersaoPonta;

            public CreateCriteria(Guid empresaId, Guid inspecaoId, Guid ordemServicoId, Guid ordemServicoItemId, Guid proprietarioId, Guid equipamentoId, string criadoVersaoPonta)
            {
                EmpresaId = empresaId;
                InspecaoId = inspecaoId;
                OrdemServicoId = ordemServicoId;
                OrdemServicoItemId = ordemServicoItemId;
                ProprietarioId = proprietarioId;
                EquipamentoId = equipamentoId;
                CriadoVersaoPonta = criadoVersaoPonta;

            }
        }

        /// <summary>
        /// Serializable carrier for the record id used by fetch and delete.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            public Guid Id;

            public Criteria(Guid id)
            {
                Id = id;
            }
        }

        /// <summary>
        /// Runs the normal CSLA save and returns the object the data portal produced.
        /// </summary>
        public override CIPPLocal Save()
        {
            CIPPLocal obj = base.Save();
            // After a successful save the returned object is no longer dirty, so it is not
            // savable, and only then are the control registers updated for the numbers it used.
            if (!obj.IsSavable)
                AtualizarControlesUtilizados(obj);            

            return obj;
            
        }

       /// <summary>
       /// Maps known constraint names found in the SQL message to friendly
       /// DatabaseValidationExceptions, checked in the order written; the unique index message
       /// includes the CIPP number that clashed.
       /// </summary>
       private void CheckDataBaseRules(SqlException ex)
        {
            if (ex.Message.Contains("IX_SIVPP_CIPP_Numero"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.IX_SIVPP_CIPP_Numero, this._numeroCIPP));

            if (ex.Message.Contains("FK_SIVPP_CIPP_Principal_Contatos"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_Principal_Contatos_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServico"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServico_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_FotosManual_SIVPP_CIPP"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_FotosManual_SIVPP_CIPP_Exclusao));
            
            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_Equipamentos"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_Equipamentos_Cadastro));
            
            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoIns_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_CIPP_Principal_Empresas"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_Principal_Empresas_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_OrdensServicoItens"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_OrdensServicoItens_Cadastro));

            if (ex.Message.Contains("FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT"))
                throw new DatabaseValidationException(string.Format(SIVPP_Mensagens.ResourcesFile.MensagemRestricao.FK_SIVPP_CIPP_SIVPP_ResponsaveisInspecaoRT_Cadastro));

            // Error number 50000 is what SQL Server gives to RAISERROR with a custom text, so that
            // text is shown to the user as is.
            if (ex.Number == 50000)
                throw new DatabaseValidationException(ex.Message);

            // Any other SQL error is thrown on unchanged.
            throw ex;
        }

        /// <summary>
        /// Builds Normas from the norms of the service linked to the first item of the service
        /// order. For example, norms "A" and "B" give "A/B/" in the loop and "A/B" after the
        /// trailing slash is removed.
        /// </summary>
        private void AtualizarNormas()
        {
            _normas = string.Empty;

            // Only the first item row and the first service row are used; if either lookup is
            // empty, Normas stays empty.
            OrdemServicoItemViewListInfo lista = OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);
            ServicoViewListInfo obj = null;
            if (lista.Count > 0)
            {
                obj = ServicoViewListInfo.GetById(lista[0].SIVPP_ServicosId);
                if (obj.Count > 0)
                {
                    SIVPP.Library.Servico.Servico servico = SIVPP.Library.Servico.Servico.Get(obj[0].Id);
                    foreach (var i in servico.Normas)
                    {
                        _normas += i.Norma + "/";
                        // Sets PrimeiraInspecao from each norm's construction flag until one is
                        // true; after that it stays true. Setting it through the property also
                        // fills NumeroCIPPAnterior.
                        if (!_primeiraInspecao)
                            PrimeiraInspecao = i.NormasDeContrucao;
                    }
                }
            }

            // Removes the final "/" left by the loop.
            if (_normas.Length > 0)
                _normas = _normas.Trim().Remove(_normas.Length - 1);
        }

        /// <summary>
        /// Takes the first equipment returned for the service order and copies its inspection
        /// number; if none is found, the child and number keep their previous values.
        /// </summary>
        private void ObterEquipamento()
        {
            EquipamentoViewListInfo resultado = EquipamentoViewListInfo.GetByOrdemServicoId(_sIVPP_OrdensServicoId);
            if (resultado.Count > 0)
            {
                _equipamentoChild = resultado[0];
                _equipamentoNumero = _equipamentoChild.EquipamentoInspecao;
            }
        }

        /// <summary>
        /// Uses the first Inmetro data row of the company for the inspection site name and the
        /// OIAPP number.
        /// </summary>
        private void ObterLocalInspecaoNome()
        {
            EmpresaDadoInmetroComFinanceiroViewListInfo lista = SIVPP.Library.Empresas.EmpresasDadosInmetro.EmpresaDadoInmetroComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasLlId);
            if (lista.Count > 0)
            {
                _localInspecao = lista[0].NomeRazaoSocial;
                // OIAPP is padded to four digits, for example "42" becomes "0042", the same width
                // FormatarNumeroRNC uses.
                _numeroOiapp = lista[0].NumeroOiapp.PadLeft(4, '0');
            }
        }

        /// <summary>
        /// Owner name comes from the first contact row matching the owner id; with no match it
        /// stays unchanged.
        /// </summary>
        private void ObterProprietarioNome()
        {
            ContatoViewListInfo lista = ContatoViewListInfo.GetById(_principal_ContatosProprietarioId);
            if (lista.Count > 0)
            {
                _proprietario = lista[0].NomeRazaoSocial;
            }
        }

        /// <summary>
        /// Recomputes the seal and decontamination flags and the Grupos text from the current child
        /// list. Each flag is reset to false and becomes true once any group requires it.
        /// </summary>
        public void VerificarLacreeDescontaminacao()
        {
            UtilizaLacre = false;
            ExigeDescontaminacao = false;
            Grupos = string.Empty;

            // Groups whose name has no product-group row still add their name to Grupos; they just
            // do not affect the flags.
            foreach (CIPPGruposProdutosChildLocal i in _gruposList)
            {
                GrupoProdutoViewListInfo grupo = GrupoProdutoViewListInfo.GetByNome(i.Grupo);
                if (grupo.Count > 0)
                {
                    // Once true, a flag is not read again from later groups, so one requiring
                    // group is enough.
                    if (!_utilizaLacre)
                        UtilizaLacre = grupo[0].UtilizaLacre;

                    if (!_exigeDescontaminacao)
                        ExigeDescontaminacao = grupo[0].ExigeDescontaminacao;
                }

                // Joins names with "/", and Grupos is assigned through its setter at every step,
                // each time raising a change notification.
                if (Grupos != string.Empty)
                    Grupos += "/";

                Grupos += i.Grupo;
            }

            // Sorts names case-insensitively, then puts names of up to two characters before
            // longer ones. For example, "ABC", "b", "a" sort to "a", "ABC", "b" and become
            // "a/b/ABC".
            if (!string.IsNullOrEmpty(Grupos))
            {
                string[] itens = Array.ConvertAll(Grupos.Split('/'), i => Convert.ToString(i));
                StringComparer stringComparer = StringComparer.InvariantCultureIgnoreCase;
                System.Array.Sort(itens, stringComparer);
                Grupos = "";
                string small = "";
                foreach (var item in itens)
                {
                    if (item.Length > 2)
                        small += string.Format("{0}/", item);
                    else
                        Grupos += string.Format("{0}/", item);

                }
                Grupos = string.Format("{0}{1}", Grupos, small);

                
                // Removes the trailing "/" that the rebuild loop adds after the last name.
                Grupos = Grupos.Remove(Grupos.LastIndexOf("/"));
            }

            // A first inspection never requires decontamination, whatever the groups say.
            if (this.PrimeiraInspecao)
                ExigeDescontaminacao = false;
        }

        /// <summary>
        /// Recomputes the expiry date, then drops the last character of Grupos, which assumes the
        /// text ends with a separator. For example, "A/B/" becomes "A/B".
        /// </summary>
        public void AtualizarGruposSelecionados()
        {
            CalcularDataVencimento();

            if (Grupos.Length > 0)
                Grupos = Grupos.Trim().Remove(Grupos.Length - 1);
        }

        /// <summary>
        /// Finds the month count without changing any date. For each group it computes inspection
        /// date plus the group's months and keeps the months whenever the stored expiry is empty or
        /// not earlier than that result; the last group that passes wins.
        /// </summary>
        private void AtualizarMesesInseridosParaVencimento()
        {
            DateTime dataContrucao = _equipamentoChild.DataConstrucao;
            OrdemServicoItemViewListInfo ordemServicoItemLista = OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);
            if (ordemServicoItemLista.Count > 0)
            {
                DateTime dataVencimento = DateTime.MinValue;


                // Age uses calendar years only: an inspection year minus a construction year of 12
                // gives 12, regardless of months.
                int idadeEquipamento = _dataInspecao.Date.Year - dataContrucao.Year;
                int meses = 0;

                foreach (var cippItem in _gruposList)
                {
                    GrupoProdutoViewListInfo grupoProdutoLista = GrupoProdutoViewListInfo.GetByNome(cippItem.Grupo);
                    if (grupoProdutoLista.Count > 0)
                    {
                        #region Calcula o Valor do Custo
                        // Age bands: up to 10 uses T10, 11 to 15 uses T10A15, 16 to 20 uses
                        // T15A20, above 20 uses T20; each field holds a number of months.
                        if (idadeEquipamento <= 10)
                        {

                            meses = grupoProdutoLista[0].T10;

                        }
                        else if (idadeEquipamento > 10 && idadeEquipamento <= 15)
                        {
                            meses = grupoProdutoLista[0].T10A15;

                        }
                        else if (idadeEquipamento > 15 && idadeEquipamento <= 20)
                        {
                            meses = grupoProdutoLista[0].T15A20;
                        }
                        else
                        {
                            meses = grupoProdutoLista[0].T20;
                        }
                        dataVencimento = _dataInspecao.Date.AddMonths(meses);

                        // Uses >= here while CalcularDataVencimento uses >, so a group whose
                        // period equals the stored expiry still sets the month count.
                        if (_dataVencimento.IsEmpty || _dataVencimento.Date >= dataVencimento.Date)
                        {
                            _mesesInseridosParaVencimento = meses;
                        }
                    }


                    #endregion
                }

            }
        }

        /// <summary>
        /// Sets the expiry and next-inspection dates to the earliest date across all selected
        /// groups. Each group gives inspection date plus its months, chosen by equipment age. It
        /// runs only when the service-order item exists and requires EquipamentoChild to be set.
        /// </summary>
        private void CalcularDataVencimento()
        {
            DateTime dataContrucao = _equipamentoChild.DataConstrucao;
            OrdemServicoItemViewListInfo ordemServicoItemLista = OrdemServicoItemViewListInfo.GetById(_sIVPP_OrdensServicoItensId);
            if (ordemServicoItemLista.Count > 0)
            {
                DateTime dataVencimento = DateTime.MinValue;


                int idadeEquipamento = _dataInspecao.Date.Year - dataContrucao.Year;
                int meses = 0;

                // Clears the expiry date before the loop so the minimum is rebuilt from the
                // current groups; with no groups, the previous expiry is kept.
                if (_gruposList.Count > 0)
                { _dataVencimento = new SmartDate(true); }


                foreach (var cippItem in _gruposList)
                {

                    GrupoProdutoViewListInfo grupoProdutoLista = GrupoProdutoViewListInfo.GetByNome(cippItem.Grupo);
                    if (grupoProdutoLista.Count > 0)
                    {
                        #region Calcula o Valor do Custo
                        // The same age bands as AtualizarMesesInseridosParaVencimento. For
                        // example, an age of 12 selects T10A15; with groups giving 12 and 6
                        // months, the result is the inspection date plus 6 months.
                        if (idadeEquipamento <= 10)
                        {

                            meses = grupoProdutoLista[0].T10;

                        }
                        else if (idadeEquipamento > 10 && idadeEquipamento <= 15)
                        {
                            meses = grupoProdutoLista[0].T10A15;

                        }
                        else if (idadeEquipamento > 15 && idadeEquipamento <= 20)
                        {
                            meses = grupoProdutoLista[0].T15A20;
                        }
                        else
                        {
                            meses = grupoProdutoLista[0].T20;
                        }
                        dataVencimento = _dataInspecao.Date.AddMonths(meses);

                        // A strictly earlier date replaces the current one; both dates and the
                        // month count are set together, directly on the fields, without change
                        // notifications.
                        if (_dataVencimento.IsEmpty || _dataVencimento.Date > dataVencimento.Date)
                        {
                            _dataVencimento = new SmartDate(dataVencimento);
                            _dataProximaInspecao = new SmartDate(dataVencimento);
                            _mesesInseridosParaVencimento = meses;
                        }
                    }


                    #endregion
                }

            }
        }

        /// <summary>
        /// Updates the control registers after a save. It marks the CIPP, seal and film entries as
        /// used, with a note naming the inspection date and service order number, and links the
        /// inspector. If the CIPP number changed, it reopens the entry for the original number.
        /// </summary>
        private void AtualizarControlesUtilizados(CIPPLocal obj)
        {
            OrdemServicoViewListInfo os = OrdemServicoViewListInfo.GetById(obj.SIVPP_OrdensServicoId);
            if (os.Count > 0)
            {
                // Both numbers are padded to seven digits, because the control register is queried
                // with the padded form.
                string numeroCIPP = obj.NumeroCIPP.PadLeft(7, '0');
                string numeroCIPPOriginal = obj._numeroCIPPOriginal.PadLeft(7, '0');

                // Looks up the entry for the current number within the company; if none exists,
                // nothing is marked for the CIPP.
                ControleCIPPViewListInfo controleCIPP = ControleCIPPViewListInfo.GetByNumeroCIPP(obj.Principal_EmpresasLlId, numeroCIPP);
                if (controleCIPP.Count > 0)
                {
                    SIVPP.Library.Controle.ControleCIPP.ControleCIPP aux = SIVPP.Library.Controle.ControleCIPP.ControleCIPP.Get(controleCIPP[0].Id);
                    aux.Estado = StatusControleEnum.Utilizado;
                    aux.Motivo = "Utilizado no dia " + this.DataInspecaoString + ", na Os de nº " + os[0].Numero;
                    aux.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                    aux.ApplyEdit();
                    aux.Save();
                }

                // Compares the padded forms, so "123" and "0000123" count as the same number and
                // nothing is reopened.
                if (numeroCIPPOriginal != numeroCIPP)
                {
                    /*  [o ultimo numero nao utilizado, deve ficar em aberto]Caso entrem com o numero de Cipp - 
                      1000 e depois apague e coloque 1010, deve ser retornado o numero 1000 para
                      condições de uso normalmente.*/

                    controleCIPP = ControleCIPPViewListInfo.GetByNumeroCIPP(obj.Principal_EmpresasLlId, numeroCIPPOriginal);
                    if (controleCIPP.Count > 0)
                    {
                        SIVPP.Library.Controle.ControleCIPP.ControleCIPP aux = SIVPP.Library.Controle.ControleCIPP.ControleCIPP.Get(controleCIPP[0].Id);
                        aux.Estado = StatusControleEnum.Aberto;
                        aux.Motivo = string.Empty;
                        aux.SIVPP_ResponsaveisInspecaoId = Guid.Empty;
                        aux.ApplyEdit();
                        aux.Save();
                    }
                }


                // The seal is recorded only when a seal number was entered and the register has it
                // for this company.
                if (!string.IsNullOrEmpty(obj.NumeroLacre))
                {
                    ControleLacreViewListInfo listaLacres = SIVPP.Library.Controle.ControleLacre.ControleLacreViewListInfo.GetByNumeroLacre(obj.Principal_EmpresasLlId, obj.NumeroLacre);
                    if (listaLacres.Count > 0)
                    {
                        SIVPP.Library.Controle.ControleLacre.ControleLacre aux = SIVPP.Library.Controle.ControleLacre.ControleLacre.Get(listaLacres[0].Id);
                        aux.Estado = StatusControleEnum.Utilizado;
                        aux.Motivo = "Utilizado no dia " + this.DataInspecaoString + ", na Os de nº " + os[0].Numero;
                        aux.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        aux.ApplyEdit();
                        aux.Save();
                    }

                }

                // The film entry is looked up by number and pose count, so both are needed to mark
                // it used.
                if (!string.IsNullOrEmpty(obj.NumeroFilme) && obj.Poses > 0)
                {
                    ControleFilmeViewListInfo listaFilmes = ControleFilmeViewListInfo.GetByNumeroFilme(obj.Principal_EmpresasLlId, obj.NumeroFilme, obj.Poses);
                    if (listaFilmes.Count > 0)
                    {
                        SIVPP.Library.Controle.ControleFilme.ControleFilme aux = SIVPP.Library.Controle.ControleFilme.ControleFilme.Get(listaFilmes[0].Id);
                        aux.Estado = StatusControleEnum.Utilizado;
                        aux.Motivo = "Utilizado no dia " + this.DataInspecaoString + ", na Os de nº " + os[0].Numero;
                        aux.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        aux.ApplyEdit();
                        aux.Save();
                    }

                }
                if (os.Count > 0)
                {
                    // The equipment-number entry only gets the inspector id; its state and note
                    // are left as they are.
                    ControleNumeroEquipamentoViewListInfo listaEquipamento = ControleNumeroEquipamentoViewListInfo.GetByNumero(obj.EquipamentoChild.NumeroEquipamento);
                    if (listaEquipamento.Count > 0)
                    {
                        SIVPP.Library.Controle.ControleNumeroEquipamento.ControleNumeroEquipamento aux = SIVPP.Library.Controle.ControleNumeroEquipamento.ControleNumeroEquipamento.Get(listaEquipamento[0].Id);
                        aux.SIVPP_ResponsaveisInspecaoId = obj.SIVPP_ResponsaveisInspecaoInsId;
                        aux.ApplyEdit();
                        aux.Save();
                    }

                }

                // Records the current number as original, so a later save does not reopen the same
                // entry again.
                _numeroCIPPOriginal = _numeroCIPP;

            }


        }

        #region VerificaNumeroCippDisponivel

        /// <summary>
        /// A number is accepted if the company's CIPP register lists it as available. Otherwise it
        /// must be numeric and already belong to a non-cancelled inspection of this same
        /// service-order item that is neither awaiting inspection nor approved.
        /// </summary>
        public bool VerificaNumeroCippDisponivel()
        {
            string numeroCIPP = _numeroCIPP.PadLeft(7, '0');
            ////Buscar no controle se possui a sequencia numerica cadastrada e se esta disponivel
            ControleCIPPViewListInfo controleNumeroCippLista = ControleCIPPViewListInfo.GetByNumeroCIPPDisponivel(_principal_EmpresasLlId, numeroCIPP);

            // An available entry in the register is enough; no inspection check follows.
            if (controleNumeroCippLista.Count > 0)
                return true;

            // Rejects non-numeric text, so only digits reach the filter built on the next line.
            if (!numeroCIPP.All(char.IsDigit))
                return false;

            // Looks for inspections with this number whose Situacao is not 'CA'; with none found,
            // the number is treated as unavailable.
            InspecoesViewListInfo listaInspecao = InspecoesViewListInfo.Get(string.Format("NumeroCIPP = {0} AND Situacao <> 'CA'", numeroCIPP));
            if (listaInspecao.Count == 0 && controleNumeroCippLista.Count == 0)
                return false;

            // The record's own inspection is skipped; any other match decides as below.
            foreach (InspecoesViewChildInfo i in listaInspecao)
            {
                if (i.Id == _sIVPP_InspecaoId)
                    continue;

                // A number used on a different service-order item is rejected.
                if (i.SIVPP_OrdemServicoItemId != _sIVPP_OrdensServicoItensId)
                    return false;

                if (i.Situacao == SituacaoInspecaoEnum.AguardandoInspecao)
                    return false;

                if (i.Aprovado)
                    return false;

            }

            return true;
        }

        /// <summary>
        /// Returns true only when the film register lists the number as available.
        /// </summary>
        private bool VerificaNumeroFilmeExistente(string numeroFilme)
        {
            ControleFilmeViewListInfo lista = ControleFilmeViewListInfo.GetByNumeroFilmeDisponivel(numeroFilme);
            if (lista.Count > 0)
                return true;

            return false;
        }


        #endregion

        #region Factory Methods

        /// <summary>
        /// Takes the next available CIPP number for the company and assigns it through the
        /// property, so the RNC is reformatted and Alterado is set; then the site name and OIAPP
        /// are refreshed.
        /// </summary>
        public void ObterNumeroCIPPDisponivel()
        {


            ControleCIPPViewListInfo lista = ControleCIPPViewListInfo.ObterProximoCippDisponivel(_principal_EmpresasLlId);
            if (lista.Count > 0)
            {
                // The number is padded to seven digits before assignment.
                NumeroCIPP = lista[0].Numero.ToString().PadLeft(7, '0');
                ObterLocalInspecaoNome();
            }
        }

        /// <summary>
        /// Builds NumeroRNCFormatado as OIAPP, a hyphen and a number whose source comes from the
        /// company's NumeroRNCTipo parameter: the service order number, the CIPP number or the raw
        /// RNC. Nothing changes if the company has no Inmetro row or no parameters.
        /// </summary>
        private void FormatarNumeroRNC()
        {
            EmpresaDadoInmetroComFinanceiroViewListInfo lista = SIVPP.Library.Empresas.EmpresasDadosInmetro.EmpresaDadoInmetroComFinanceiroViewListInfo.GetByPrincipal_EmpresasId(_principal_EmpresasLlId);
            if (lista.Count > 0)
            {
                // Assigned through the property, which trims and raises a change.
                NumeroOiapp = lista[0].NumeroOiapp.PadLeft(4, '0');

                ParametroViewListInfo parametroLista = ParametroViewListInfo.GetByEmpresaId(lista[0].Principal_EmpresasId);
                if (parametroLista.Count > 0)
                {
                    // Reads NumeroRNC before clearing the formatted value, because the getter
                    // falls back on the formatted text; clearing first would lose the number
                    // derived from it.
                    string numeroRNC = this.NumeroRNC;
                    NumeroRNCFormatado = string.Empty;
                    // The stored parameter is turned into the mode enum; each branch builds one
                    // format.
                    IdentificacaoNumeroRNCEnum tipoIdentificacaoRNC = IdentificacaoNumeroRNCListValue.GetEnum(parametroLista[0].NumeroRNCTipo);
                    if (tipoIdentificacaoRNC.Equals(IdentificacaoNumeroRNCEnum.OS))
                    {
                        OrdemServico.OrdemServicoViewListInfo os = OrdemServicoViewListInfo.GetById(_sIVPP_OrdensServicoId);
                        // Service-order mode uses the first order row found for the id, for
                        // example "0042-5678".
                        this.NumeroRNCFormatado = string.Format("{0}-{1}", this.NumeroOiapp, os[0].Numero);
                    }
                    else if (tipoIdentificacaoRNC.Equals(IdentificacaoNumeroRNCEnum.CIPP))
                    {
                        // CIPP mode uses the unpadded stored number, for example OIAPP "0042" with
                        // CIPP "123" gives "0042-123"; with no CIPP number the result is empty.
                        this.NumeroRNCFormatado = (string.IsNullOrEmpty(_numeroCIPP)) ? string.Empty : string.Format("{0}-{1}", this.NumeroOiapp, _numeroCIPP);
                    }
                    else
                    {
                        // Default mode keeps the RNC read before clearing, for example
                        // "0042-1234".
                        this.NumeroRNCFormatado = string.Format("{0}-{1}", this.NumeroOiapp, numeroRNC);
                    }
                }
            }
        }

        private void ObterInspetorNome()
        {
        }

        private void ObterResponsavelTecnicoNome()
        {
        }

        /// <summary>
        /// Fills NumeroCIPPAnterior with the text "1ª INSP" for a first inspection and clears it
        /// otherwise. Because that field is required, a record that is not a first inspection needs
        /// the previous number entered by hand.
        /// </summary>
        private void AtualizarInspecao()
        {
            if (_primeiraInspecao)
            {
                this.NumeroCIPPAnterior = "1ª INSP";
            }
            else
            {
                this.NumeroCIPPAnterior = string.Empty;
            }
        }
        #endregion


        #region Criteria
        /// <summary>
        /// Command that runs a text query for one CIPP Id, with the caller's filter text appended
        /// as the WHERE clause.
        /// </summary>
        [Serializable]
        private class GetItemCommand : CommandBase
        {
            private string _filter;
            /// <summary>
            /// Propriedade que retorna o Id localizado
            /// </summary>
            public Guid Id
            {
                get { return _id; }
            }
            private Guid _id = Guid.Empty;

            /// <summary>
            /// Método construtor
            /// </summary>
            /// <param name="filter">Filtro que será aplicado na consulta</param>

            public GetItemCommand(string filter)
            {
                _filter = filter;
            }

            /// <summary>
            /// The filter is placed into the SQL exactly as given, so it must be valid SQL against
            /// the SIVPP_CIPP table; an empty string means no WHERE clause.
            /// </summary>
            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // NOLOCK reads without taking shared locks, so uncommitted rows can be
                        // seen.
                        string comando = "SELECT Id FROM dbo.SIVPP_CIPP WITH (NOLOCK)";


                        if (_filter != string.Empty)
                            comando += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;

                        // ExecuteScalar returns the first column of the first row, so with several
                        // matches one Id is returned and the ordering is not specified; with no
                        // rows, Id stays Guid.Empty.
                        Object objId = cm.ExecuteScalar();
                        if (objId != null)
                            _id = (Guid)objId;
                    }
                }
            }
        }


        /// <summary>
        /// Same filter handling as GetItemCommand, but returns the number of matching rows.
        /// </summary>
        [Serializable]
        private class GetItemCommandCount : CommandBase
        {
            private int _count = 0;
            private string _filter;

            public int Count
            {
                get { return _count; }
            }

            public GetItemCommandCount(string filter)
            {
                _filter = filter;
            }

            protected override void DataPortal_Execute()
            {
                using (SqlConnection cn = new SqlConnection(SIVPP.Library.Database.SivppConnection))
                {
                    try
                    {
                        cn.Open();
                    }
                    catch (Exception ex)
                    {
                        throw new DatabaseConnectionException(cn, ex);
                    }

                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        // count(*) comes back from SQL Server as an int, which is why the cast
                        // below works.
                        string comando = "SELECT count(*) FROM dbo.SIVPP_CIPP WITH (NOLOCK)";

                        if (_filter != string.Empty)
                            comando += " WHERE " + _filter;

                        cm.CommandType = System.Data.CommandType.Text;
                        cm.CommandText = comando;
                        Object objCount = cm.ExecuteScalar();
                        if (objCount != null)
                            _count = (int)objCount;
                    }
                }
            }
        }

        /// <summary>
        /// Runs GetItemCommand through the data portal and returns the first matching Id, or
        /// Guid.Empty when nothing matches.
        /// </summary>
        public static Guid GetScalarIdFilter(string filter)
        {
            return DataPortal.Execute<GetItemCommand>(new GetItemCommand(filter)).Id;
        }

        /// <summary>
        /// Runs GetItemCommandCount through the data portal and returns how many CIPP rows match
        /// the filter.
        /// </summary>
        public static int GetCount(string filter)
        {
            return DataPortal.Execute<GetItemCommandCount>(new GetItemCommandCount(filter)).Count;
        }


        #endregion
    }
}
