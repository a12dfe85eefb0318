/*
 * Holds one record of mail-sending parameters (schedule, weekday, flags, sender, recipient, SMTP
 * server, user and password) as a CSLA business object that is loaded, inserted and updated
 * through stored procedures. A static cached instance is shared by all callers: Instance fetches
 * it lazily, NewMailSenderInfo and Save replace it, and InvalidateInstance clears it so the next
 * read goes back to the database. The password field always holds Base64 DES ciphertext. The Senha
 * property decrypts on read and encrypts on write, while the data access methods move the
 * ciphertext to and from the database unchanged.
 */
using System;
using System.Text;

using SIV.Library;

using System.Net.Mail;
using System.IO;
using System.Security.Cryptography;

using Csla;
using Csla.Data;
using System.Data.SqlClient;
using System.Data;

namespace SIVRelatorios.Library
{
    [Serializable()]
    public class MailSenderInfo : BusinessBase<MailSenderInfo>
    {
        /// <summary>
        /// Process-wide cache behind Instance. A null value means the next Instance read will run a
        /// database fetch.
        /// </summary>
        static private MailSenderInfo _instance = null;

        #region Properties

        private int _id = new int();
        public int Id
        {
            get { return _id; }
            set { _id = value; }
        }

        private DateTime _horarioEnvio = new DateTime();
        public DateTime HorarioEnvio
        {
            get
            {
                return _horarioEnvio;
            }
            set
            {
                _horarioEnvio = value;
                // PropertyHasChanged marks the object dirty, and DataPortal_Update only writes
                // when IsDirty is true. The Id setter skips this call, so changing Id alone does
                // not trigger an update.
                PropertyHasChanged("HorarioEnvio");
            }
        }

        /// <summary>
        /// Loaded from a byte column and widened to int, so values read back from the database fall
        /// in 0 to 255.
        /// </summary>
        private int _diaSemana = new int();
        public int DiaSemana
        {
            get
            {
                return _diaSemana;
            }
            set
            {
                _diaSemana = value;
                PropertyHasChanged("DiaSemana");
            }
        }

        private bool _diariaSemanalmente = new bool();
        public bool DiariaSemanalmente
        {
            get
            {
                return _diariaSemanalmente;
            }
            set
            {
                _diariaSemanalmente = value;
                PropertyHasChanged("DiariaSemanalmente");
            }
        }

        private bool _enviarSabado = new bool();
        public bool EnviarSabado
        {
            get
            {
                return _enviarSabado;
            }
            set
            {
                _enviarSabado = value;
                PropertyHasChanged("EnviarSabado");
            }
        }

        private bool _ativado = new bool();
        public bool Ativado
        {
            get
            {
                return _ativado;
            }
            set
            {
                _ativado = value;
                PropertyHasChanged("Ativado");
            }
        }

        private string _remetente = string.Empty;
        public string Remetente
        {
            get
            {
                return _remetente;
            }
            set
            {
                // Null is stored as an empty string, so the string fields are never null when they
                // are passed as SQL parameters.
                if (value == null) value = string.Empty;
                _remetente = value;
                PropertyHasChanged("Remetente");
            }
        }

        private string _destinatario = string.Empty;
        public string Destinatario
        {
            get
            {
                return _destinatario;
            }
            set
            {
                if (value == null) value = string.Empty;
                _destinatario = value;
                PropertyHasChanged("Destinatario");
            }
        }

        private string _servidorSMTP = string.Empty;
        public string ServidorSMTP
        {
            get
            {
                return _servidorSMTP;
            }
            set
            {
                if (value == null) value = string.Empty;
                _servidorSMTP = value;
                PropertyHasChanged("ServidorSMTP");
            }
        }

        private string _usuario = string.Empty;
        public string Usuario
        {
            get
            {
                return _usuario;
            }
            set
            {
                if (value == null) value = string.Empty;
                _usuario = value;
                PropertyHasChanged("Usuario");
            }
        }

        /// <summary>
        /// The getter decrypts on every read and the setter encrypts before storing. An empty
        /// password stays an empty string in both directions, because both crypto helpers return ""
        /// for empty input.
        /// </summary>
        private string _senha = string.Empty;
        public string Senha
        {
            get
            {
                return Descriptografar(_senha);
            }
            set
            {
                if (value == null) value = string.Empty;
                _senha = Criptografar(value);
                PropertyHasChanged("Senha");
            }
        }


        #endregion

        #region Overides

        /// <summary>
        /// The base class uses the recipient string as the object's identity value, not _id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _destinatario;
        }

        #endregion

        #region Business Properties and Methods

        // Retorna o MailSenderInfo atual
        public static MailSenderInfo Instance
        {
            get
            {
                // The first read after the cache is cleared fetches from the database. Later reads
                // return the same object until Save, NewMailSenderInfo, InvalidateInstance or the
                // setter replaces it.
                if (_instance == null)
                {
                    _instance = MailSenderInfo.GetMailSenderInfo();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        [Serializable()]
        private class Criteria
        {
            public int Id;

            public Criteria(int Id)
            {
                this.Id = Id;
            }
        }

        // Recupera um MailSenderInfo
        static public MailSenderInfo GetMailSenderInfo()
        {
            // A fetch with no criteria is routed to the parameterless DataPortal_Fetch. This
            // method does not update the cache itself.
            return DataPortal.Fetch<MailSenderInfo>();
        }

        public static void InvalidateInstance()
        {
            _instance = null;
        }

        // Cria um MailSenderInfo
        static public MailSenderInfo NewMailSenderInfo()
        {
            InvalidateInstance();
            // DataPortal_Create only runs the validation rules, so the new object keeps the field
            // defaults (zeros, false, empty strings) until its properties are set.
            _instance = DataPortal.Create<MailSenderInfo>();
            return _instance;
        }

        // Salva as alterações
        public override MailSenderInfo Save()
        {
            // The object returned by base.Save is cached so that later Instance reads see the
            // saved state. Callers should keep using the returned object.
            _instance = base.Save();
            return _instance;
        }

        #endregion

        #region Data Access

        protected override void DataPortal_Create()
        {
            this.ValidationRules.CheckRules();
        }

        private void DataPortal_Fetch()
        {
            // The using block disposes the connection after the single fetch, even if the reader
            // throws.
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                {
                    ExecuteFetch(cn);
                }
            }
        }

        private void ExecuteFetch(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "GetParametrosMailSenderRSW";
                using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                {
                    FetchObject(dr);
                    // Rules are checked even when FetchObject found no row, so a missing record
                    // yields a default object with its rules evaluated.
                    this.ValidationRules.CheckRules();
                }
            }
        }

        private void FetchObject(SafeDataReader dr)
        {
            // Only the first row is read. When the procedure returns no rows, every field keeps
            // its default value.
            if (dr.Read() == false) { return; }
            _ativado = dr.GetBoolean("Ativado");
            _enviarSabado = dr.GetBoolean("Sabado");
            _diariaSemanalmente = dr.GetBoolean("DiariaSemanalmente");
            _destinatario = dr.GetString("Destinatario");
            _remetente = dr.GetString("Remetente");
            _servidorSMTP = dr.GetString("ServidorSMTP");
            _horarioEnvio = dr.GetDateTime("Horario");
            _diaSemana = Convert.ToInt32(dr.GetByte("DiaSemana"));
            _usuario = dr.GetString("Usuario");
            // The ciphertext is copied directly into the field, without going through the Senha
            // setter, so it is not encrypted a second time.
            _senha = dr.GetString("Senha");
        }

        /// <summary>
        /// Per CSLA convention, Save calls this for an object that is still new. For example, an
        /// object from NewMailSenderInfo goes through this insert on its first save.
        /// </summary>
        protected override void DataPortal_Insert()
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                {
                    ExecuteInsert(cn);
                }
            }
        }

        private void ExecuteInsert(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "AddParametrosMailSenderRSW";
                AddInsertParameters(cm);
                cm.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// These are the same ten parameters as AddUpdateParameters. A field added to one list must
        /// be added to the other and to both stored procedures.
        /// </summary>
        private void AddInsertParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Ativado", _ativado);
            cm.Parameters.AddWithValue("@Sabado", _enviarSabado);
            cm.Parameters.AddWithValue("@DiariaSemanalmente", _diariaSemanalmente);
            cm.Parameters.AddWithValue("@Horario", _horarioEnvio);
            cm.Parameters.AddWithValue("@DiaSemana", _diaSemana);
            cm.Parameters.AddWithValue("@Remetente", _remetente);
            cm.Parameters.AddWithValue("@Destinatario", _destinatario);
            cm.Parameters.AddWithValue("@ServidorSMTP", _servidorSMTP);
            cm.Parameters.AddWithValue("@Usuario", _usuario);
            // The encrypted form is sent, so the database never receives the plain password.
            cm.Parameters.AddWithValue("@Senha", _senha);
        }

        protected override void DataPortal_Update()
        {
            using (SqlConnection cn = new SqlConnection(Database.Connection))
            {
                cn.Open();
                {
                    // When nothing has changed, no command is executed, although the connection is
                    // still opened and closed.
                    if (this.IsDirty)
                    {
                        ExecuteUpdate(cn);
                    }
                }
            }
        }

        private void ExecuteUpdate(SqlConnection cn)
        {
            using (SqlCommand cm = cn.CreateCommand())
            {
                cm.CommandType = CommandType.StoredProcedure;
                cm.CommandText = "UpdateParametrosMailSenderRSW";
                AddUpdateParameters(cm);
                cm.ExecuteNonQuery();
            }
        }

        private void AddUpdateParameters(SqlCommand cm)
        {
            cm.Parameters.AddWithValue("@Ativado", _ativado);
            cm.Parameters.AddWithValue("@Sabado", _enviarSabado);
            cm.Parameters.AddWithValue("@DiariaSemanalmente", _diariaSemanalmente);
            cm.Parameters.AddWithValue("@Horario", _horarioEnvio);
            cm.Parameters.AddWithValue("@DiaSemana", _diaSemana);
            cm.Parameters.AddWithValue("@Remetente", _remetente);
            cm.Parameters.AddWithValue("@Destinatario", _destinatario);
            cm.Parameters.AddWithValue("@ServidorSMTP", _servidorSMTP);
            cm.Parameters.AddWithValue("@Usuario", _usuario);
            cm.Parameters.AddWithValue("@Senha", _senha);
        }

        #endregion

        #region Criptografia
        /// <summary>
        /// The same array serves as both the DES key and the IV. DES requires both to be 8 bytes
        /// long. Changing this value makes any stored password impossible to decrypt.
        /// </summary>
        private static byte[] bytes = Encoding.ASCII.GetBytes("CHANGEME");

        public static string Criptografar(string originalString)
        {
            // Returning "" here keeps an empty password empty rather than turning it into
            // ciphertext of zero bytes.
            if (String.IsNullOrEmpty(originalString))
            {
                return "";
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            MemoryStream memoryStream = new MemoryStream();
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                 cryptoProvider.CreateEncryptor(bytes, bytes), CryptoStreamMode.Write);
            // StreamWriter encodes text as UTF-8 by default. Descriptografar's StreamReader uses
            // the same default, so both sides must keep matching encodings.
            StreamWriter writer = new StreamWriter(cryptoStream);
            writer.Write(originalString);
            writer.Flush();
            // The writer is flushed first so every character reaches the crypto stream.
            // FlushFinalBlock then writes the final padded block, using the provider's default
            // PKCS7 padding. For example, a 5-byte password is padded to 8 bytes, which gives 12
            // Base64 characters, and a 10-byte password is padded to 16 bytes, which gives 24
            // characters.
            cryptoStream.FlushFinalBlock();
            writer.Flush();
            // GetBuffer can be longer than the data written, so only the first Length bytes are
            // encoded.
            return Convert.ToBase64String(memoryStream.GetBuffer(), 0, (int)memoryStream.Length);
        }

        public static string Descriptografar(string cryptedString)
        {
            if (String.IsNullOrEmpty(cryptedString))
            {
                return "";
            }
            DESCryptoServiceProvider cryptoProvider = new DESCryptoServiceProvider();
            // A stored value that is not valid Base64 makes FromBase64String throw
            // FormatException. Ciphertext made with a different key or IV typically fails with a
            // CryptographicException during the read.
            MemoryStream memoryStream = new MemoryStream(Convert.FromBase64String(cryptedString));
            CryptoStream cryptoStream = new CryptoStream(memoryStream,
                 cryptoProvider.CreateDecryptor(bytes, bytes), CryptoStreamMode.Read);
            StreamReader reader = new StreamReader(cryptoStream);
            // ReadToEnd drives the decryption and strips the padding, returning the original text.
            return reader.ReadToEnd();

        }

        #endregion  
    }
}
