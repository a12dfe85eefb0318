/*
 * Provides a fixed, read-only list of report-type code and description pairs, plus static helpers
 * that translate between those codes, their descriptions and EnumTipoRelatorio. Each helper builds
 * a fresh list through Get() and works by position. Entry 0 is the "Selecione" placeholder and
 * entries 1 to 3 are LD, LG and LS, so an enum value is used directly as a list index.
 */
using System;
using Csla;

namespace SIVRelatorios.Library.TipoRelatorio
{
    public class TipoRelatorioListValue : NameValueListBase<String, String>
    {
        #region Construtores

        private TipoRelatorioListValue()
        {
            AddItems(String.Empty);
        }

        private TipoRelatorioListValue(String inicial)
        {
            AddItems(inicial);
        }

        #endregion

        #region Métodos

        /// <summary>
        /// Obtém a lista de tipos de relatório
        /// </summary>
        public static TipoRelatorioListValue Get()
        {
            return new TipoRelatorioListValue(String.Empty);
        }

        public static TipoRelatorioListValue Get(String valorInicial)
        {
            return new TipoRelatorioListValue(valorInicial);
        }

        private void AddItems(String valorInicial)
        {
            // Csla rejects changes while IsReadOnly is true, so the list is unlocked for the Adds
            // and locked again afterwards. List-change events stay off during the fill and are
            // switched back on at the end.
            RaiseListChangedEvents = false;
            IsReadOnly = false;

            // The placeholder's value is the caller's valorInicial; Get() passes an empty string.
            Add(new NameValuePair("Selecione", valorInicial));
            Add(new NameValuePair("LD", "Laudo Denatran"));
            Add(new NameValuePair("LG", "Laudo Geral"));
            Add(new NameValuePair("LS", "Laudo SisLit"));

            IsReadOnly = true;
            RaiseListChangedEvents = true;
        }


        public static String GetCodigo(EnumTipoRelatorio tipoEnum)
        {
            TipoRelatorioListValue listaTipoRelatorio = Get();
            // Uses the enum's numeric value as the position, so a value of 2 reads the LG pair and
            // returns "LG".
            return listaTipoRelatorio[(Int32)tipoEnum].Key;
        }

        public static String GetValor(EnumTipoRelatorio tipoEnum)
        {
            TipoRelatorioListValue listaTipoRelatorio = Get();
            return listaTipoRelatorio[(Int32)tipoEnum].Value;
        }

        /// <summary>
        /// Searches the keys one by one; an unknown code returns an empty string.
        /// </summary>
        public static String GetValor(String codigo)
        {
            TipoRelatorioListValue listaTipoRelatorio = Get();

            for (Int32 i = 0; i < listaTipoRelatorio.Count; i++)
            {
                if (listaTipoRelatorio[i].Key == codigo)
                {
                    return listaTipoRelatorio[i].Value;
                }
            }
            return String.Empty;
        }

        public static EnumTipoRelatorio GetEnum(String codigo)
        {
            TipoRelatorioListValue listaTipoRelatorio = Get();
            for (Int32 i = 0; i < listaTipoRelatorio.Count; i++)
            {
                if (listaTipoRelatorio[i].Key == codigo)
                {
                    // Returns the position as the enum, so "LS" gives (EnumTipoRelatorio)3 and
                    // "Selecione" gives 0. Codes that are not found fall back to LaudoGeral.
                    return (EnumTipoRelatorio)i;
                }
            }
            return EnumTipoRelatorio.LaudoGeral;
        }

        #endregion
    }
}
