/*
 * Holds a fixed, read-only list of service-type pairs (two-letter database code, display name) and
 * converts between TipoServicoEnum and those codes by position, using the enum's integer value as
 * the list index. Every static helper builds a fresh list through the factory, so no state is
 * shared between calls.
 */
using System;
using Csla;
using SIV.Library.Servicos;

namespace SIV.Library.Listas.TipoServico
{
    /// <summary>
    /// Códigos do banco (coluna TipoServico) e nomes dos tipos de serviço, na ordem de <see cref="TipoServicoEnum"/>.
    /// </summary>
    [Serializable()]
    public class TipoServicoListValue : NameValueListBase<string, string>
    {
        #region Factory Methods

        private TipoServicoListValue()
        {
            AddItems();
        }

        public static TipoServicoListValue GetTipoServicoListValue()
        {
            return new TipoServicoListValue();
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// Unlocks the list to fill it and locks it again, with change events silenced so the six
        /// Adds raise none. The order of the Adds is what GetCodigo, GetValor and GetEnum rely on.
        /// </summary>
        private void AddItems()
        {
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            Add(new NameValuePair("LD", "Laudo Denatran"));
            Add(new NameValuePair("SR", "SISCSV"));
            Add(new NameValuePair("LG", "Laudo Geral"));
            Add(new NameValuePair("LA", "Laudo de Auditoria"));
            Add(new NameValuePair("LS", "Laudo SisLit"));
            Add(new NameValuePair("CD", "Certificado Detran"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }

        public static string GetCodigo(TipoServicoEnum tipoEnum)
        {
            // Indexes by enum value: LaudoGeral (2) gives "LG". A value outside 0 to 5 fails in
            // the indexer.
            return GetTipoServicoListValue()[(int)tipoEnum].Key;
        }

        public static string GetValor(TipoServicoEnum tipoEnum)
        {
            return GetTipoServicoListValue()[(int)tipoEnum].Value;
        }

        public static TipoServicoEnum GetEnum(string codigo)
        {
            TipoServicoListValue lista = GetTipoServicoListValue();
            for (int i = 0; i < lista.Count; i++)
            {
                // The match is exact and case-sensitive, so "lg" or null finds nothing and reaches
                // the throw.
                if (lista[i].Key == codigo)
                    return (TipoServicoEnum)i;
            }
            throw new Exception(string.Format("Tipo de serviço não definido: {0}", codigo));
        }

        #endregion
    }
}
