/*
 * Lazily builds one shared list of six code/label pairs and converts between ART_ES_Tipos values
 * and those pairs. GetCodigo and GetValor index the list by the value's integer, so the order of
 * the Add calls in AddItems must match the integer values of ART_ES_Tipos. GetEnum does the
 * reverse by scanning the keys.
 */
using System;
using System.Data.SqlClient;
using Csla;
using Csla.Data;

namespace SIVRelatorios.Library.Views.ART
{
    [Serializable]
    public class ART_ES_ListValue : NameValueListBase<String, String>
    {
        private static ART_ES_ListValue _instance;

        #region Constructors
        private ART_ES_ListValue()
        { AddItems(); }

        #endregion

        #region Lista de Itens
        public static ART_ES_ListValue Get()
        {
            // The list is created on the first call, and the same instance is returned afterwards.
            if (_instance == null)
                _instance = new ART_ES_ListValue();

            return _instance;
        }
        #endregion

        #region Métodos

        public static String GetCodigo(ART_ES_Tipos statusTipo)
        {
            // A value whose integer is 2 reads index 2, which gives the key "CIV".
            return Get()[(int)statusTipo].Key;
        }

        public static String GetValor(ART_ES_Tipos statusTipo)
        {
            return Get()[(int)statusTipo].Value;
        }

        public static ART_ES_Tipos GetEnum(String chave)
        {
            //Retorna enumeração
            ART_ES_ListValue lista = Get();
            for (Int32 pos = 0; pos < lista.Count; pos++)
            {
                // Matching is exact and case-sensitive, and the position found becomes the
                // enumeration value.
                if (lista[pos].Key == chave)
                    return (ART_ES_Tipos)pos;
            }

            // A key that is not in the list ends the search with an exception instead of a default
            // value.
            throw new Exception("Tipo ART não definido!");
        }
        #endregion

        #region Itens
        private void AddItems()
        {
            // Items can only be added while the list is writable, so the lock is lifted here. It
            // is locked again, and notifications resume, once all six pairs are in.
            this.RaiseListChangedEvents = false;
            IsReadOnly = false;

            Add(new NameValuePair("TODOS", "TODOS"));
            Add(new NameValuePair("SegurançaVeicular", "SEGURANÇA VEICULAR"));
            Add(new NameValuePair("CIV", "CIV"));
            Add(new NameValuePair("CIPP", "CIPP"));
            Add(new NameValuePair("DER", "DER"));
            Add(new NameValuePair("SISCSV", "SISCSV"));

            IsReadOnly = true;
            this.RaiseListChangedEvents = true;
        }
        #endregion
    }
}
