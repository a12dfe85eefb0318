/*
 * Base for editable CSLA objects that write a per-property audit trail to the history database.
 * StoreFields takes a snapshot of the object's simple public properties as invariant strings;
 * NotifyUpdated compares a fresh snapshot with it, writes one history row per changed property,
 * then makes the fresh snapshot the new baseline; NotifyDeleted writes every current value as the
 * old value with no new value. StoreFields is expected to run after loading, because NotifyUpdated
 * with no snapshot treats every property as changed.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using System.Reflection;
using Csla;
using Csla.Data;

namespace PrincipalLibrary.Historicos
{
    /// <summary>
    /// Objeto de negócio editável que registra o histórico de suas alterações e exclusões
    /// no banco de dados de histórico (<see cref="SIVRelatorios.Library.Database.HistoricoConnection"/>).
    /// </summary>
    [Serializable()]
    public abstract class HistoricoBusinessBase<T> : BusinessBase<T> where T : HistoricoBusinessBase<T>
    {
        #region Campos

        /// <summary>
        /// Maps property name to its invariant string value at the last StoreFields or
        /// NotifyUpdated call; empty until one of them runs.
        /// </summary>
        private Dictionary<string, string> _camposArmazenados = new Dictionary<string, string>();

        /// <summary>
        /// Lê o próximo registro do leitor; falso quando não há registro.
        /// </summary>
        protected bool ReadData(SafeDataReader dr)
        {
            return dr.Read();
        }

        /// <summary>
        /// Guarda os valores atuais das propriedades do objeto, base do próximo registro de histórico.
        /// </summary>
        protected void StoreFields()
        {
            _camposArmazenados = LerCampos();
        }

        private Dictionary<string, string> LerCampos()
        {
            Dictionary<string, string> campos = new Dictionary<string, string>();
            // DeclaredOnly limits the scan to public instance properties declared on the concrete
            // type returned by GetType, so properties inherited from intermediate classes or from
            // CSLA are not recorded.
            foreach (PropertyInfo propriedade in GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
            {
                Type tipo = propriedade.PropertyType;
                if (!propriedade.CanRead || propriedade.GetIndexParameters().Length > 0)
                    continue;
                // Only primitive, enum, string, decimal, Guid and DateTime properties are kept;
                // anything else, such as a child collection or a nullable type, is skipped.
                if (!tipo.IsPrimitive && !tipo.IsEnum && tipo != typeof(string) && tipo != typeof(decimal) && tipo != typeof(Guid) && tipo != typeof(DateTime))
                    continue;
                // Convert.ToString with the invariant culture gives, for example, 1234.5m as
                // "1234.5", and a null value as an empty string.
                campos[propriedade.Name] = Convert.ToString(propriedade.GetValue(this, null), CultureInfo.InvariantCulture);
            }
            return campos;
        }

        #endregion

        #region Histórico

        /// <summary>
        /// Registra cada propriedade alterada desde <see cref="StoreFields"/> e guarda os novos valores.
        /// </summary>
        protected void NotifyUpdated()
        {
            Dictionary<string, string> atuais = LerCampos();
            List<string[]> alteracoes = new List<string[]>();
            foreach (KeyValuePair<string, string> campo in atuais)
            {
                string anterior;
                // A property missing from the snapshot leaves anterior null, which differs from
                // any value, so it is logged as changed with a NULL old value.
                _camposArmazenados.TryGetValue(campo.Key, out anterior);
                // Example: Preco going from "10.5" to "12" adds {"Preco", "10.5", "12"}.
                if (anterior != campo.Value)
                    alteracoes.Add(new string[] { campo.Key, anterior, campo.Value });
            }
            Registrar("Alteração", alteracoes);
            _camposArmazenados = atuais;
        }

        /// <summary>
        /// Registra a exclusão do objeto com os valores que ele tinha.
        /// </summary>
        protected void NotifyDeleted()
        {
            List<string[]> valores = new List<string[]>();
            foreach (KeyValuePair<string, string> campo in LerCampos())
                valores.Add(new string[] { campo.Key, campo.Value, null });
            Registrar("Exclusão", valores);
        }

        private void Registrar(string operacao, List<string[]> campos)
        {
            // With nothing to log no connection is opened, so an unchanged object costs no
            // database call.
            if (campos.Count == 0)
                return;

            using (SqlConnection cn = new SqlConnection(SIVRelatorios.Library.Database.HistoricoConnection))
            {
                try
                {
                    cn.Open();
                }
                catch (Exception ex)
                {
                    throw new DatabaseConnectionException(cn, ex);
                }

                foreach (string[] campo in campos)
                {
                    using (SqlCommand cm = cn.CreateCommand())
                    {
                        cm.CommandText = "INSERT INTO dbo.Principal_Historicos (Id, Objeto, ObjetoId, Operacao, Campo, ValorAnterior, ValorNovo, Usuario, DataHora) " +
                                         "VALUES (@Id, @Objeto, @ObjetoId, @Operacao, @Campo, @ValorAnterior, @ValorNovo, @Usuario, @DataHora)";
                        // Each changed property becomes its own row with a new Guid; ObjetoId is
                        // the GetIdValue result as an invariant string, and null old or new values
                        // are stored as NULL.
                        cm.Parameters.AddWithValue("@Id", Guid.NewGuid());
                        cm.Parameters.AddWithValue("@Objeto", GetType().Name);
                        cm.Parameters.AddWithValue("@ObjetoId", Convert.ToString(GetIdValue(), CultureInfo.InvariantCulture));
                        cm.Parameters.AddWithValue("@Operacao", operacao);
                        cm.Parameters.AddWithValue("@Campo", campo[0]);
                        cm.Parameters.AddWithValue("@ValorAnterior", (object)campo[1] ?? DBNull.Value);
                        cm.Parameters.AddWithValue("@ValorNovo", (object)campo[2] ?? DBNull.Value);
                        cm.Parameters.AddWithValue("@Usuario", ApplicationContext.User.Identity.Name ?? string.Empty);
                        cm.Parameters.AddWithValue("@DataHora", DateTime.Now);
                        cm.ExecuteNonQuery();
                    }
                }
            }
        }

        #endregion
    }
}
