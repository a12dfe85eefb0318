/*
 * Counts inspections by inspection status for the report. Each TotalizadorStatusChild holds a
 * status text, a count that the caller increments and a percentage set once the total is known.
 * TotalizadorStatusList finds children by exact status text, so the caller can increment an
 * existing child or add a new one.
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
    public class TotalizadorStatusChild : ReadOnlyBase<TotalizadorStatusChild>
    {
        #region PropertiesOrAttributes

        private string _status = string.Empty;
        private int _qtde;
        private decimal _percentual;

        public string Status
        {
            get
            {
                return _status;
            }
            set
            {
                _status = value;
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

        /// <summary>
        /// Exactly 0 gives "0.00". Below 1 the text is left-padded, so 0.25 becomes "0.25".
        /// Otherwise the value has up to two decimals, with trailing zeros dropped, so 40 gives
        /// "40".
        /// </summary>
        public string Percentual
        {
            get
            {
                if (_percentual == 0)
                {
                    return "0.00";
                }
                if (_percentual < 1)
                {
                    return _percentual.ToString("###.##").PadLeft(4, '0');
                }
                return _percentual.ToString("###.##");
            }
        }

        #endregion

        #region IdentityValue

        protected override object GetIdValue()
        {
            // The status text is the identity value; the report keeps one child per status by
            // calling GetBy before adding.
            return this._status;
        }

        #endregion

        #region Contructor

        private TotalizadorStatusChild(string status, int qtde)
        {
            _status = status;
            // The count begins at the qtde passed, which is 1 from the report.
            this._qtde += qtde;
        }

        #endregion

        #region BusinessMethods

        /// <summary>
        /// Example: 2 cancelled out of 10 inspections gives 20. A total of 0 throws an exception
        /// that the empty catch swallows, so the stored value stays unchanged.
        /// </summary>
        public void SetPercentual(int qtdeTotal)
        {
            try
            {
                _percentual = (100 * (decimal)_qtde) / qtdeTotal;
            } 
            catch { }
        }

        #endregion

        #region Factory Methods

        /// <summary>
        /// Método usado para criar novos filhos de totalizadorStatus, passando o status e a quantidade, que no caso é um.
        /// </summary>
        /// <param name="status">Informa o status da inspeção</param>
        /// <param name="qtde">Quantidade, que no caso é um</param>
        /// <returns></returns>
        public static TotalizadorStatusChild NewTotalizadorStatusChild(string status, int qtde)
        {
            return new TotalizadorStatusChild(status, qtde);
        }

        #endregion
    }

    /// <summary>
    /// The constructor is private, so lists come only from the internal factory.
    /// </summary>
    [Serializable()]
    public class TotalizadorStatusList : List<TotalizadorStatusChild>
    {
        #region PropertyOrAttributes

        private List<TotalizadorStatusChild> _itens = new List<TotalizadorStatusChild>();

        public List<TotalizadorStatusChild> Itens
        {
            get
            {
                return _itens;
            }
        }
        #endregion

        #region Constructor

        private TotalizadorStatusList()
        {
        }
        
        #endregion

        #region BusinessMethods

        /// <summary>
        /// Overload taking the status text; it uses case-sensitive ordinal equality and stops at
        /// the first match.
        /// </summary>
        public bool Contains(string status)
        {
            foreach (TotalizadorStatusChild item in this)
            {
                if (item.Status.Equals(status))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first child whose status matches exactly, or null, which tells the report to
        /// create a new child.
        /// </summary>
        public TotalizadorStatusChild GetBy(string status)
        {
            foreach (TotalizadorStatusChild item in this)
            {
                if (item.Status.Equals(status))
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
        internal static TotalizadorStatusList NewTotalizadorStatusList()
        {
            return new TotalizadorStatusList();
        }

        #endregion
    }
}
