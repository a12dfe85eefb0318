/*
 * Totals inspection counts and time spent per portaria, or per portaria plus CSV type, for the
 * report. The caller creates a TotalizadorTempoChild for each key's first inspection. For later
 * inspections the caller increments Qtde and, for timed new inspections, also QtdeNovas and
 * TempoTotal. TempoMedio divides the accumulated ticks by QtdeNovas, and TotalizadorTempoList
 * finds children by exact key text.
 */
using System;
using Csla;
using System.Data.SqlClient;
using Csla.Data;
using SIVRelatorios.Library.DataAccess;
using SIVRelatorios.Library.Views.InspecoesRealizadas;
using System.Collections.Generic;

namespace SIVRelatorios.Library.InspecoesRealizadas
{
    [Serializable()]
    public class TotalizadorTempoChild : ReadOnlyBase<TotalizadorStatusChild>
    {
        #region PropertiesOrAttributes

        private string _portariaInmetro = string.Empty;
        private int _qtde;
        private int _qtdeNovas;
        /// <summary>
        /// Sum of TimeSpan ticks (100 ns each) for the inspections counted in QtdeNovas.
        /// </summary>
        private long _tempoTotal = 0;

        public string PortariaInmetro
        {
            get
            {
                return _portariaInmetro;
            }
            set
            {
                _portariaInmetro = value;
            }
        }

        public int Qtde
        {
            get
            {
                return _qtde;
            }
            set
            {
                _qtde = value;
            }
        }
        public int QtdeNovas
        {
            get
            {
                return _qtdeNovas;
            }
            set
            {
                _qtdeNovas = value;
            }
        }

        public long TempoTotal
        {
            get
            {
                return _tempoTotal;
            }
            set
            {
                _tempoTotal = value;
            }
        }

        /// <summary>
        /// Integer division of ticks, so any remainder is dropped; for example, 30 minutes over 2
        /// gives 15 minutes. When QtdeNovas is 0 the getter returns zero instead of dividing.
        /// </summary>
        public TimeSpan TempoMedio
        {
            get
            {
                if (_qtdeNovas != 0)
                {
                    return TimeSpan.FromTicks(_tempoTotal / _qtdeNovas);
                }
                return TimeSpan.Zero;
            }
        }

        public string TempoMedioString
        {
            get
            {
                // TimeSpan text starts with "hh:mm:ss", and the first 8 characters keep exactly
                // that, so 15 minutes gives "00:15:00". An average of a day or more starts with a
                // day count, so "1.02:00:00" is cut to "1.02:00:".
                return this.TempoMedio.ToString().Substring(0, 8);
            }
        }

        #endregion

        #region IdentityValue

        protected override object GetIdValue()
        {
            // The key text is either a bare portaria or a portaria followed by a space and its CSV
            // type.
            return _portariaInmetro;
        }

        #endregion

        #region Contructor

        private TotalizadorTempoChild(string portaria, int qtde, long tempoGasto)
        {
            _portariaInmetro = portaria;
            _qtde += qtde;
            // The count comes from qtde and the time from tempoGasto ticks. QtdeNovas stays 0, and
            // the caller sets it for a new inspection.
            _tempoTotal += tempoGasto;
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Método usado para criar novos filhos de totalizadorTempo, passando a portariaInmetro, quantidade e o tempo gasto
        /// </summary>
        /// <param name="portaria">Informa a portaria Inmetro</param>
        /// <param name="qtde">Quantidade, que no caso é um</param>
        /// <param name="tempoGasto">Informa o tempo gasto da inspeção</param>
        /// <returns></returns>
        public static TotalizadorTempoChild NewTotalizadortempoChild(string portaria, int qtde, long tempoGasto)
        {
            return new TotalizadorTempoChild(portaria, qtde, tempoGasto);
        }

        #endregion
    }

    /// <summary>
    /// The constructor is private, so lists come only from the internal factory.
    /// </summary>
    [Serializable()]
    public class TotalizadorTempoList : List<TotalizadorTempoChild>
    {
        #region PropertyOrAttributes

        private List<TotalizadorTempoChild> _itens = new List<TotalizadorTempoChild>();

        public List<TotalizadorTempoChild> Itens
        {
            get
            {
                return _itens;
            }
        }
        #endregion

        #region Constructor

        private TotalizadorTempoList()
        {
        }
        
        #endregion

        #region BusinessMethods

        /// <summary>
        /// Overload taking the key text; it compares case-sensitively and stops at the first match.
        /// </summary>
        public bool Contains(string portariaInmetro)
        {
            foreach (TotalizadorTempoChild item in this)
            {
                if (item.PortariaInmetro.Equals(portariaInmetro))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first child whose key matches exactly, or null. A portaria-only key and a
        /// portaria-plus-type key never match each other.
        /// </summary>
        public TotalizadorTempoChild GetBy(string portariaInmetro)
        {
            foreach (TotalizadorTempoChild item in this)
            {
                if (item.PortariaInmetro.Equals(portariaInmetro))
                {
                    return item;
                }
            }
            return null;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria nova lista
        /// </summary>
        /// <returns></returns>
        internal static TotalizadorTempoList NewTotalizadorTempoList()
        {
            return new TotalizadorTempoList();
        }

        #endregion
    }
}
