/*
 * Holds one company's photo and video settings as a CSLA editable business object and keeps a
 * single shared copy of it for the whole process. The static Instance property searches for the
 * settings row of the static EmpresaId. It either fetches that row by Id or creates an unsaved
 * default object, and RenovarInstancia repeats the same lookup on demand. The static factories go
 * through the CSLA data portal, which calls the DataPortal_ methods here to run the
 * SIVPP_ParametrosFotos stored procedures on a new connection each time. Validation rules bound
 * the photo sizes and string lengths, and the Try methods wrap the factories and Save so that
 * failures come back as a Mensagem instead of an exception.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Security.Principal;
using System.Security.Permissions;
using SIVPP.Library;
using SIVPP.Library.Security;
using Csla;
using Csla.Validation;
using Csla.Data;
using Csla.DataPortalClient;
using OtimizaCoreSF;
using PrincipalLibrary.Historicos;

namespace SIVPP.Library.ParametrosFotos
{
    /// <summary>
    /// Business object
    /// </summary>
    /// <exclude/>
    [Serializable()]
    public class ParametrosFotoLocal : HistoricoBusinessBase<ParametrosFotoLocal>
    {
        #region Singleton

        /// <summary>
        /// Cached settings object shared by every caller in the AppDomain, not kept per company. It
        /// is filled on the first read of Instance and stays until Instance is assigned or
        /// RenovarInstancia runs.
        /// </summary>
        private static ParametrosFotoLocal _instance = null;
        /// <summary>
        /// Pega a instancia do objeto.
        /// </summary>
        public static ParametrosFotoLocal Instance
        {
            get
            {
                // Once something is cached it is returned even if EmpresaId has changed since
                // then. After changing EmpresaId, set Instance to null or call RenovarInstancia.
                if (_instance != null)
                {
                    return _instance;
                }
                else
                {
                    // The search filter is restricted to the company held in the static EmpresaId
                    // field.
                    ParametrosFotosPesquisa parametros = ParametrosFotosPesquisa.New();
                    parametros.Principal_EmpresaId = _empresaId;

                    ParametrosFotosViewListInfo lista = ParametrosFotosViewListInfo.Get(parametros.GetFilter());
                    // Only the first match is used. With no match, New builds a default object
                    // that is not written to the database until Save, and every later read returns
                    // that same unsaved object.
                    if (lista.Count > 0)
                        _instance = ParametrosFotoLocal.Get(lista[0].Id);
                    else
                        _instance = ParametrosFotoLocal.New(_empresaId);

                    return _instance;
                }
            }
            set
            {
                // Assigning null makes the next read of Instance query the database again.
                _instance = value;
            }
        }
        /// <summary>
        /// Renova a instancia do objeto. Usar caso ocorra alguma alteração em suas propriedades.
        /// </summary>
        public static void RenovarInstancia()
        {
            // Runs the same lookup as the Instance getter, but unconditionally, and replaces
            // whatever was cached. Call it after settings were saved elsewhere so that readers of
            // Instance see the new values.
            ParametrosFotosPesquisa parametros = ParametrosFotosPesquisa.New();
            parametros.Principal_EmpresaId = _empresaId;

            ParametrosFotosViewListInfo lista = ParametrosFotosViewListInfo.Get(parametros.GetFilter());
            if (lista.Count > 0)
                _instance = ParametrosFotoLocal.Get(lista[0].Id);
            else
                _instance = ParametrosFotoLocal.New(_empresaId);
        }

        #endregion

        #region Busines Methods

        private System.Guid _id = System.Guid.NewGuid();
        /// <summary>
        /// Static, so it is shared by all callers in the process. It only steers the Instance
        /// lookup and is never persisted, unlike _principal_EmpresaId.
        /// </summary>
        private static System.Guid _empresaId = System.Guid.Empty;
        private System.Guid _principal_EmpresaId = System.Guid.Empty;
        /// <summary>
        /// These defaults sit exactly on the lower bounds checked in AddCommonRules (30, 480 and
        /// 640), so a new object passes the size rules.
        /// </summary>
        private int _tamanhoFoto = 30;
        private int _alturaFoto = 480;
        private int _larguraFoto = 640;
        /// <summary>
        /// Starts empty, and both FotoPadraoCIV and FormatoVideo are required, so a freshly created
        /// object is invalid until both are set.
        /// </summary>
        private string _fotoPadraoCIV = string.Empty;
        private bool _validarVideos = true;
        private string _pastaCopiaVideos = string.Empty;
        private bool _copiarVideos;
        private int _tamanhoMinimoVideo;
        private string _formatoPastaDiaria = string.Empty;
        private string _formatoVideo = string.Empty;
        private string _tamanhoMaximoPastaVideos = string.Empty;
        private string _porcentagemOcupacaoMaximaVideosAlerta = string.Empty;

		/// <summary>
		/// Pega ou configura o Id da empresa usada na pesquisa da instância.
		/// </summary>
		public static System.Guid EmpresaId
		{
            get { return _empresaId; }
            set { _empresaId = value; }
		}

        /// <summary>
        /// Pega o Id do Objeto de Negócio.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public System.Guid Id
        {
            get { return _id; }
        }
        /// <summary>
        /// Pega ou configura o valor da propriedade Principal_EmpresaId.
        /// </summary>
        public System.Guid Principal_EmpresaId
        {
            get { return _principal_EmpresaId; }
            set
            {
                // Every setter follows this pattern: assign and call PropertyHasChanged only when
                // the value differs. Setting the current value again therefore neither marks the
                // object dirty nor reruns its rules.
                if (!_principal_EmpresaId.Equals(value))
                {
                    _principal_EmpresaId = value;
                    PropertyHasChanged("Principal_EmpresaId");
                }
            }
        }
        /// <summary>
        /// Pega ou configura o valor da propriedade TamanhoFoto.
        /// </summary>
        public int TamanhoFoto
        {
            get { return _tamanhoFoto; }
            set
            {
                if (!_tamanhoFoto.Equals(value))
                {
                    _tamanhoFoto = value;
                    PropertyHasChanged("TamanhoFoto");
                }
            }
        }
        /// <summary>
        /// Pega ou configura o valor da propriedade AlturaFoto.
        /// </summary>
        public int AlturaFoto
        {
            get { return _alturaFoto; }
            set
            {
                if (!_alturaFoto.Equals(value))
                {
                    _alturaFoto = value;
                    PropertyHasChanged("AlturaFoto");
                }
            }
        }
        /// <summary>
        /// Pega ou configura o valor da propriedade LarguraFoto.
        /// </summary>
        public int LarguraFoto
        {
            get { return _larguraFoto; }
            set
            {
                if (!_larguraFoto.Equals(value))
                {
                    _larguraFoto = value;
                    PropertyHasChanged("LarguraFoto");
                }
            }
        }
        /// <summary>
        /// Pega ou configura o valor da propriedade FotoPadraoCIV.
        /// </summary>
        public string FotoPadraoCIV
        {
            get { return _fotoPadraoCIV; }
            set
            {
                // Null becomes empty and the value is trimmed before the comparison. Setting " AB
                // " while "AB" is stored changes nothing and raises no event.
                if (value == null)
                    value = string.Empty;

                if (!_fotoPadraoCIV.Equals(value.Trim()))
                {
                    _fotoPadraoCIV = value.Trim();
                    PropertyHasChanged("FotoPadraoCIV");
                }
            }
        }

        public bool ValidarVideos
        {
            get { return _validarVideos; }
            set
            {
                if (!_validarVideos.Equals(value))
                {
                    _validarVideos = value;
                    PropertyHasChanged("ValidarVideos");
                }
            }
        }
        public string PastaCopiaVideos
        {
            get { return _pastaCopiaVideos; }
            set
            {
                if (value == null)
                    value = string.Empty;

                // A value made only of spaces trims to empty, and PastaCopiaVideosRule treats that
                // as a missing folder whenever CopiarVideos is true.
                if (!_pastaCopiaVideos.Equals(value.Trim()))
                {
                    _pastaCopiaVideos = value.Trim();
                    PropertyHasChanged("PastaCopiaVideos");
                }
            }
        }
        public bool CopiarVideos
        {
            get { return _copiarVideos; }
            set
            {
                if (!_copiarVideos.Equals(value))
                {
                    _copiarVideos = value;
                    PropertyHasChanged("CopiarVideos");
                }
            }
        }
        public int TamanhoMinimoVideo
        {
            get { return _tamanhoMinimoVideo; }
            set
            {
                if (!_tamanhoMinimoVideo.Equals(value))
                {
                    _tamanhoMinimoVideo = value;
                    PropertyHasChanged("TamanhoMinimoVideo");
                }
            }
        }
        public string FormatoPastaDiaria
        {
            get { return _formatoPastaDiaria; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_formatoPastaDiaria.Equals(value.Trim()))
                {
                    _formatoPastaDiaria = value.Trim();
                    PropertyHasChanged("FormatoPastaDiaria");
                }
            }
        }
        public string FormatoVideo
        {
            get { return _formatoVideo; }
            set
            {
                if (value == null)
                    value = string.Empty;

                if (!_formatoVideo.Equals(value.Trim()))
                {
                    _formatoVideo = value.Trim();
                    PropertyHasChanged("FormatoVideo");
                }
            }
        }
        public string TamanhoMaximoPastaVideos
        {
            get { return _tamanhoMaximoPastaVideos; }
            set
            {
                // This setter and the one for PorcentagemOcupacaoMaximaVideosAlerta store the
                // value as given. Unlike the other string setters, they neither trim it nor turn
                // null into empty.
                if (!_tamanhoMaximoPastaVideos.Equals(value))
                {
                    _tamanhoMaximoPastaVideos = value;
                    PropertyHasChanged("TamanhoMaximoPastaVideos");
                }
            }
        }
        public string PorcentagemOcupacaoMaximaVideosAlerta
        {
            get { return _porcentagemOcupacaoMaximaVideosAlerta; }
            set
            {
                if (!_porcentagemOcupacaoMaximaVideosAlerta.Equals(value))
                {
                    _porcentagemOcupacaoMaximaVideosAlerta = value;
                    PropertyHasChanged("PorcentagemOcupacaoMaximaVideosAlerta");
                }
            }
        }

		/// <summary>
		/// Retorna o valor a ser utilizado como chave primária.
		/// </summary>
		protected override object GetIdValue()
		{
			// CSLA takes this as the object's identity value. It is the Id field, which
			// FetchObject replaces with the stored key.
			return _id;
		}

		#endregion

        #region Validation Rules

        /// <summary>
        /// Adiciona regras de instância.
        /// </summary>
        protected override void AddInstanceBusinessRules()
        {
			// Instance rules are registered per object, which PastaCopiaVideosRule needs because
			// it reads this object's private fields instead of its target argument.
			base.AddInstanceBusinessRules();

            ValidationRules.AddInstanceRule(new RuleHandler(PastaCopiaVideosRule), "PastaCopiaVideos");
        }

        /// <summary>
        /// Adiciona as regras de validação.
        /// </summary>
        private void AddCustomRules()
		{            
		}

		/// <summary>
		/// Adiciona regras de validação comuns.
		/// </summary>
		private void AddCommonRules()
		{            
            // These rules are registered per type and run on CheckRules and on each property
            // change. The bounds are inclusive: for example, TamanhoFoto 29 breaks the minimum
            // while 30 and 300 both pass.
            ValidationRules.AddRule(CommonRules.StringRequired, "FotoPadraoCIV");
            // FotoPadraoCIV must be non-empty and at most three characters long, so "ABCD" breaks
            // the length rule.
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("FotoPadraoCIV", 3));

            ValidationRules.AddRule(CommonRules.IntegerMinValue,
                new CommonRules.IntegerMinValueRuleArgs("TamanhoFoto", 30, "A foto não pode ser menor que 30kb"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue,
                new CommonRules.IntegerMaxValueRuleArgs("TamanhoFoto", 300, "A foto não pode ser maior que 300kb"));

            ValidationRules.AddRule(CommonRules.IntegerMinValue,
                new CommonRules.IntegerMinValueRuleArgs("AlturaFoto", 480, "A altura da foto não pode ser menor que 480px"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue,
                new CommonRules.IntegerMaxValueRuleArgs("AlturaFoto", 768, "A altura da foto não pode ser maior que 768px"));

            ValidationRules.AddRule(CommonRules.IntegerMinValue,
                new CommonRules.IntegerMinValueRuleArgs("LarguraFoto", 640, "A largura da foto não pode ser menor que 640px"));
            ValidationRules.AddRule(CommonRules.IntegerMaxValue,
                new CommonRules.IntegerMaxValueRuleArgs("LarguraFoto", 1024, "A largura da foto não pode ser maior que 1024px"));

            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("PastaCopiaVideos", 255));

            // Links PastaCopiaVideos and CopiarVideos in both directions. Toggling CopiarVideos
            // therefore reruns the PastaCopiaVideos rules, including PastaCopiaVideosRule, and the
            // reverse also holds.
            ValidationRules.AddDependantProperty("PastaCopiaVideos", "CopiarVideos", true);

            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("FormatoPastaDiaria", 12));
            ValidationRules.AddRule(CommonRules.StringRequired, "FormatoVideo");
            ValidationRules.AddRule(CommonRules.StringMaxLength,
                new CommonRules.MaxLengthRuleArgs("FormatoVideo", 5));
		}

        /// <summary>
        /// Breaks only when copying is on and the folder is empty: CopiarVideos true with
        /// PastaCopiaVideos "" fails, while CopiarVideos false with an empty folder passes. Because
        /// the rule is attached to PastaCopiaVideos, the message shows against that property.
        /// </summary>
        private bool PastaCopiaVideosRule(object target, RuleArgs e)
        {
            if (_copiarVideos && string.IsNullOrEmpty(_pastaCopiaVideos))
            {
                e.Description = "A pasta de destino dos vídeos deve ser informada!";
                return false;
            }
            return true;
        }

        /// <summary>
        /// Adiciona as regras de validação do objeto.
        /// </summary>
		protected override void AddBusinessRules()
		{
            // Common rules are added first and custom ones after, both into the same type-level
            // rule list.
            AddCommonRules();
            AddCustomRules();
		}

        #endregion

        #region Factory Methods

        /// <summary>
        /// Checa se o usuário possui a permissão 'ParametrosFotoGet'.
        /// </summary>
        /// <returns>Verdadeiro: Acesso liberado | Falso: Acesso negado</returns>
        public static bool CanGetObject()
        {
            // The role checks read ApplicationContext.User, so they reflect whichever principal
            // CSLA holds for the current call.
            return ApplicationContext.User.IsInRole("ParametrosFotoGet");
        }
        /// <summary>
        /// Checa se o usuário possui a permissão 'ParametrosFotoAdd'.
        /// </summary>
        /// <returns>Verdadeiro: Acesso liberado | Falso: Acesso negado</returns>
        public static bool CanAddObject()
        {
            return ApplicationContext.User.IsInRole("ParametrosFotoAdd");
        }
        /// <summary>
        /// Checa se o usuário possui a permissão 'ParametrosFotoUpdate'.
        /// </summary>
        /// <returns>Verdadeiro: Acesso liberado | Falso: Acesso negado</returns>
        public static bool CanUpdateObject()
        {
            return ApplicationContext.User.IsInRole("ParametrosFotoUpdate");
        }
        /// <summary>
        /// Checa se o usuário possui a permissão 'ParametrosFotoDelete'.
        /// </summary>
        /// <returns>Verdadeiro: Acesso liberado | Falso: Acesso negado</returns>
        public static bool CanDeleteObject()
        {
            return ApplicationContext.User.IsInRole("ParametrosFotoDelete");
        }

        /// <summary>
        /// Construtor protegido.
        /// </summary>
        protected ParametrosFotoLocal()
        { /* Require use of factory methods */ }
        /// <summary>
        /// Cria uma nova instância do objeto para a empresa informada.
        /// </summary>
        public static ParametrosFotoLocal New(System.Guid empresaId)
        {
            // The data portal passes this criteria to DataPortal_Create. Nothing reaches the
            // database until the returned object is saved.
            return DataPortal.Create<ParametrosFotoLocal>(new CreateCriteria(empresaId));
        }
        /// <summary>
        /// Retorna o objeto carregado com suas informações.
        /// </summary>
        /// <param name="id">Id do Objeto de Negócio.</param>
        public static ParametrosFotoLocal Get(System.Guid id)
        {
            // Loads through DataPortal_Fetch. If ReadData returns false there, the returned object
            // keeps its default values instead of being null.
            return DataPortal.Fetch<ParametrosFotoLocal>(new Criteria(id));
        }
        /// <summary>
        /// Exclui o objeto do banco de dados.
        /// </summary>
        /// <param name="id">Id do Objeto de Negócio.</param>
        public static void Delete(System.Guid id)
        {
            // Deletes by Id through DataPortal_Delete without loading the object first.
            DataPortal.Delete(new ParametrosFotoLocal.Criteria(id));
        }

        #endregion

        #region Create Business_Object

        /// <summary>
        /// RunLocal keeps creation on the calling side. The method only copies the company Id, so
        /// it needs no database access.
        /// </summary>
        [RunLocal()]
        protected void DataPortal_Create(CreateCriteria criteria)
        {
            _principal_EmpresaId = criteria.EmpresaId;

            // ApplyEdit commits the edit level, then CheckRules records the broken rules right
            // away. For example, the required FotoPadraoCIV and FormatoVideo are listed as broken
            // on a new object.
            ApplyEdit();
            ValidationRules.CheckRules(); 
        }

        #endregion

        #region Fetch Business_Object

        /// <summary>
        /// Carrega as informações do objeto através de critérios de pesquisa.
        /// </summary>
        /// <param name="criteria">Critéri.</param>
        private void DataPortal_Fetch(Criteria criteria)
		{
            // Opens one connection per call, disposed when the using block ends. An open failure
            // is wrapped in a DatabaseConnectionException that carries the connection.
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
	                throw new Csla.DatabaseConnectionException(cn, ex);
                }
            
                ExecuteFetch(cn, criteria);
            }
        }

        private void ExecuteFetch(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ParametrosFotos_Get";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    // When ReadData returns false the fields keep their defaults and only the
                    // rules are rechecked, so the caller still receives an object rather than an
                    // exception.
                    if (!ReadData(dr))
                    {
		    	        ValidationRules.CheckRules();
                        return;
                    }
				    
                    // The object fields are loaded before the children, and both reads use the
                    // same reader while it is still open.
                    FetchObject(dr);
		    	    FetchChildren(dr);
                }
            }
        }
        /// <summary>
        /// Método usado para preencher as propriedades do objeto através do acesso ao banco de dados.
        /// </summary>
        /// <param name="dr">SafeDataReader de onde são resgatadas as informações.</param>
        private void FetchObject(SafeDataReader dr)
        {
            // SafeDataReader turns database nulls into empty strings, zero or false, so null
            // columns load without failing. Any other read error, such as a missing column,
            // becomes a DataReaderException.
            try
            {
                _id = dr.GetGuid("Id");
                _principal_EmpresaId = dr.GetGuid("Principal_EmpresaId");
                _tamanhoFoto = dr.GetInt32("TamanhoFoto");
                _alturaFoto = dr.GetInt32("AlturaFoto");
                _larguraFoto = dr.GetInt32("LarguraFoto");
                _fotoPadraoCIV = dr.GetString("FotoPadraoCIV");
                _validarVideos = dr.GetBoolean("ValidarVideos");
                _pastaCopiaVideos = dr.GetString("PastaCopiaVideos");
                _copiarVideos = dr.GetBoolean("CopiarVideos");
                _tamanhoMinimoVideo = dr.GetInt32("TamanhoMinimoVideo");
                _formatoPastaDiaria = dr.GetString("FormatoPastaDiaria");
                _formatoVideo = dr.GetString("FormatoVideo");
                _tamanhoMaximoPastaVideos = dr.GetString("TamanhoMaximoPastaVideos");
                _porcentagemOcupacaoMaximaVideosAlerta = dr.GetString("PorcentagemOcupacaoMaximaVideosAlerta");
			}
			catch (Exception ex)
			{
				throw new Csla.DataReaderException(ex);
			}

			// Rules run after loading so that stored values outside the allowed ranges appear as
			// broken rules. For example, a stored AlturaFoto of 900 loads fine but makes IsValid
			// false.
			ValidationRules.CheckRules();
		}
        /// <summary>
        /// Carrega as propriedades do filho através do acesso ao banco de dados.
        /// </summary>
        /// <param name="dr">SafeDataReader de onde são resgatadas as informações.</param>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion

		#region Insert

		/// <summary>
		/// Insira as propriedades do objeto no banco de dados.
		/// </summary>
		protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
	                throw new Csla.DatabaseConnectionException(cn, ex);
                }
            
                // The insert and the child updates share the one open connection.
                ExecuteInsert(cn);
			    UpdateChildren(cn);
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ParametrosFotos_Add";

                AddInsertParameters(cm);

	            try
	            {
                    // CheckDataBaseRules always throws, so a SQL error still fails the insert,
                    // only with a different exception type for RAISERROR messages.
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        /// <summary>
        /// Adiciona os campos à stored procedure.
        /// </summary>
        /// <param name="cm">SqlCommand com a stored procedure de Insert.</param>
        private void AddInsertParameters(SqlCommand cm)
        {
	        // Parameter names must match the SIVPP_ParametrosFotos_Add procedure. The fourteen
	        // values are the same list as in AddUpdateParameters, so a new column has to be added
	        // here, there and in FetchObject.
	        cm.Parameters.AddWithValue("@Id", _id);
	        cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
	        cm.Parameters.AddWithValue("@TamanhoFoto", _tamanhoFoto);
	        cm.Parameters.AddWithValue("@AlturaFoto", _alturaFoto);
	        cm.Parameters.AddWithValue("@LarguraFoto", _larguraFoto);
	        cm.Parameters.AddWithValue("@FotoPadraoCIV", _fotoPadraoCIV);
            cm.Parameters.AddWithValue("@ValidarVideos", _validarVideos);
            cm.Parameters.AddWithValue("@PastaCopiaVideos", _pastaCopiaVideos);
            cm.Parameters.AddWithValue("@CopiarVideos", _copiarVideos);
            cm.Parameters.AddWithValue("@TamanhoMinimoVideo", _tamanhoMinimoVideo);
            cm.Parameters.AddWithValue("@FormatoPastaDiaria", _formatoPastaDiaria);
            cm.Parameters.AddWithValue("@FormatoVideo", _formatoVideo);
            cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
            cm.Parameters.AddWithValue("@PorcentagemOcupacaoMaximaVideosAlerta", _porcentagemOcupacaoMaximaVideosAlerta);
        }

		#endregion

		#region Update

		/// <summary>
		/// Atualize as propriedades do objeto no banco de dados.
		/// </summary>
		protected override void DataPortal_Update()
        {
			using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
	                throw new Csla.DatabaseConnectionException(cn, ex);
                }
				
				// A clean object skips the update procedure, while UpdateChildren still runs.
				// IsDirty is set through PropertyHasChanged in the setters.
				if (base.IsDirty)
				{
					ExecuteUpdate(cn);
				}

				UpdateChildren(cn);
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ParametrosFotos_Update";

                AddUpdateParameters(cm);

	            try
	            {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    CheckDataBaseRules(ex);
                }
            }
        }
        /// <summary>
        /// Adiciona os campos à stored procedure.
        /// </summary>
        /// <param name="cm">SqlCommand com a stored procedure de Update.</param>
        private void AddUpdateParameters(SqlCommand cm)
        {
	        // Sends the same fourteen values as the insert, with @Id naming the row to change.
	        cm.Parameters.AddWithValue("@Id", _id);
	        cm.Parameters.AddWithValue("@Principal_EmpresaId", _principal_EmpresaId);
	        cm.Parameters.AddWithValue("@TamanhoFoto", _tamanhoFoto);
	        cm.Parameters.AddWithValue("@AlturaFoto", _alturaFoto);
	        cm.Parameters.AddWithValue("@LarguraFoto", _larguraFoto);
	        cm.Parameters.AddWithValue("@FotoPadraoCIV", _fotoPadraoCIV);
            cm.Parameters.AddWithValue("@ValidarVideos", _validarVideos);
            cm.Parameters.AddWithValue("@PastaCopiaVideos", _pastaCopiaVideos);
            cm.Parameters.AddWithValue("@CopiarVideos", _copiarVideos);
            cm.Parameters.AddWithValue("@TamanhoMinimoVideo", _tamanhoMinimoVideo);
            cm.Parameters.AddWithValue("@FormatoPastaDiaria", _formatoPastaDiaria);
            cm.Parameters.AddWithValue("@FormatoVideo", _formatoVideo);
            cm.Parameters.AddWithValue("@TamanhoMaximoPastaVideos", _tamanhoMaximoPastaVideos);
            cm.Parameters.AddWithValue("@PorcentagemOcupacaoMaximaVideosAlerta", _porcentagemOcupacaoMaximaVideosAlerta);
        }
        /// <summary>
        /// Atualiza as informações das todas as propriedades-filho do objeto, no banco de dados.
        /// </summary>
        /// <param name="cn">SqlConnection, aberta para associar a transação ao objeto.</param>
        private void UpdateChildren(SqlConnection cn)
        {
        }

		#endregion

		#region Delete

		
		/// <summary>
		/// Exclui o objeto do banco de dados.
		/// </summary>
		protected override void DataPortal_DeleteSelf()
		{
			// Deletes by the current _id, reusing the same criteria path as the static Delete.
			DataPortal_Delete(new Criteria(_id));
		}
		/// <summary>
		/// Exclui o objeto do banco de dados.
		/// </summary>
        /// <param name="criteria">Chave para exclusão.</param>
		private void DataPortal_Delete(Criteria criteria)
        {
            using (SqlConnection cn = new SqlConnection(Database.SivppConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
	                throw new Csla.DatabaseConnectionException(cn, ex);
                }
				
				ExecuteDelete(cn, criteria);
            }
        }

        private void ExecuteDelete(SqlConnection cn, Criteria criteria)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "SIVPP_ParametrosFotos_Delete";

                cm.Parameters.AddWithValue("@Id", criteria.Id);

	            try
	            {
                    cm.ExecuteNonQuery();
                }
                catch (SqlException ex)
                {
                    // RAISERROR messages from the delete procedure surface as
                    // DatabaseValidationException; every other SQL error is rethrown.
                    CheckDataBaseRules(ex);
                }
            }
        }

		#endregion

		#region Save Override

		/// <summary>
		/// Salva o objeto.
		/// </summary>
		public override ParametrosFotoLocal Save()
		{
			// Delegates to CSLA Save, which returns the saved object. Callers must keep the
			// returned reference, as TrySave does through its ref parameter.
			return base.Save();
		}

		#endregion

		#region Tratamento de Exceção

		private void CheckDataBaseRules(SqlException ex)
		{
            // SQL Server gives a RAISERROR issued with a message text the number 50000, so such
            // errors become a DatabaseValidationException carrying the procedure's message. Every
            // other SqlException is rethrown.
            if (ex.Number == 50000) //OUTPUT: RAISERROR
            {
                throw new Csla.DatabaseValidationException(ex.Message);
            }
            else
            {
                throw ex;
            }
		}

		#endregion
        
        #region TryCatch

        public static Mensagem TryGet(System.Guid id, out ParametrosFotoLocal businessObject)
        {
            // The out value stays null when Get throws. The handler fills msg, so callers inspect
            // the message instead of catching.
            Mensagem msg = new Mensagem();
            businessObject = null;
            
	        try
	        {
		        businessObject = ParametrosFotoLocal.Get(id);
	        }
	        catch (Exception ex)
	        {
                ExceptionHandlerBlock.CatchGetBlock(ex, ref msg);
	        }
	        return msg;
        }

        public static Mensagem TryNew(System.Guid empresaId, out ParametrosFotoLocal businessObject)
        {
            Mensagem msg = new Mensagem();

            // Same contract as TryGet: a null object plus a filled message on failure.
            businessObject = null;
            
	        try
	        {
                businessObject = ParametrosFotoLocal.New(empresaId);
	        }
	        catch (Exception ex)
	        {
                ExceptionHandlerBlock.CatchNewBlock(ex, ref msg);
	        }
	        return msg;
        }

		public static Mensagem TryDelete(System.Guid id)
		{
			Mensagem msg = new Mensagem();
            
	        try
	        {
		        ParametrosFotoLocal.Delete(id);
	        }
	        catch (Exception ex)
	        {
                // Delete failures are reported only through the returned message.
                ExceptionHandlerBlock.CatchDeleteBlock(ex, ref msg);
	        }
            return msg;
        }
        
		public static Mensagem TrySave(ref ParametrosFotoLocal businessObject)
        {
			Mensagem msg = new Mensagem();
            
            try
            {
                // A null argument is reported with its stack trace in the message, and the method
                // returns before any save is attempted.
                if (businessObject == null)
                    throw new ArgumentNullException("businessObject");
            }
            catch (Exception ex)
            {
                msg = new Mensagem(string.Format(MensagemDefeitoSF.ArgumentoNulo, ex.StackTrace));
                return msg;
            }

	        try
	        {
		        // An invalid object is never saved. The message lists its broken rules, for
		        // example an empty required FormatoVideo.
		        if (!businessObject.IsValid)
		        {
                    msg = new Mensagem(string.Format(MensagemErroSF.ObjetoNaoValido, businessObject.BrokenRulesCollection.ToString()));
		        	return msg;
		        }

				// Commits any edit level opened with BeginEdit, because CSLA refuses to save a
				// root object that is still being edited.
				businessObject.ApplyEdit();

                // On success the caller's variable is replaced with the object returned by Save.
                // On failure it still points at the unsaved object, and msg holds the error.
                businessObject = businessObject.Save();
	        }
	        catch (Exception ex)
	        {
                ExceptionHandlerBlock.CatchSaveBlock(ex, ref msg);
	        }

            return msg;
        }

        #endregion

        #region Criteria

        /// <summary>
        /// Critério usado para criar uma nova instância.
        /// </summary>
        [Serializable()]
        protected class CreateCriteria
        {
            /// <summary>
            /// Serializable so it can cross the data portal. It carries only the company Id that
            /// DataPortal_Create copies into the new object.
            /// </summary>
            public System.Guid EmpresaId;
            public CreateCriteria(System.Guid empresaId)
            {
                EmpresaId = empresaId;
            }
        }
        /// <summary>
        /// Critérios para uso como parâmetro de pesquisa ou exclusão do objeto.
        /// </summary>
        [Serializable()]
        protected class Criteria
        {
            /// <summary>
            /// Carries the row Id used by both the fetch and the delete procedures.
            /// </summary>
            public System.Guid Id;
            public Criteria(System.Guid id)
            {
                Id = id;
            }
        }

        #endregion
    }
}
