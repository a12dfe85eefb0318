/*
 * Totals inspections by return status for the report. Each TotalizadorInspecoesChild holds a
 * status text, a count that the caller increments and a percentage set by SetPercentual once the
 * overall total is known. TotalizadorInspecoesList finds children by exact status text. Its Ordena
 * returns a new list containing only the three known statuses, in a fixed order.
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
    public class TotalizadorInspecoesChild : ReadOnlyBase<TotalizadorInspecoesChild>
    {

        #region PropertiesOrAttributes

        private string _statusRetorno = string.Empty;
        private int _qtde;
        private decimal _percentual;

        public string StatusRetorno
        {
            get
            {
                return _statusRetorno;
            }
            set
            {
                _statusRetorno = value;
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
        /// Exactly 0 returns the fixed "0.00". Below 1 the text is padded on the left, so 0.25
        /// formats as ".25" and becomes "0.25". Otherwise '#' drops trailing zeros, so 37.5 gives
        /// "37.5" and 50 gives "50".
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

        /// <summary>
        /// The identity value is the status text; the report keeps one child per status because it
        /// calls GetBy before creating one.
        /// </summary>
        protected override object GetIdValue()
        {
            return _statusRetorno;
        }

        #endregion

        #region Contructor

        private TotalizadorInspecoesChild(string status, int qtde)
        {
            _statusRetorno = status;
            // The field starts at zero, so the count begins at the value passed, which is 1 in the
            // report.
            this._qtde += qtde;
        }

        #endregion

        #region BusinessMethods

        /// <summary>
        /// Stores 100 × count ÷ total as a decimal; for example, 3 of 8 gives 37.5. A total of 0
        /// throws DivideByZeroException, which the empty catch swallows, leaving the previous value
        /// (0 if never set).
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
        /// Método usado para criar novos filhos de totalizadorInspecoes, passando o status e a quantidade, que no caso é um.
        /// </summary>
        /// <param name="status">Informa o status de retorno</param>
        /// <param name="qtde">Quantidade, que no caso é um</param>
        /// <returns></returns>
        public static TotalizadorInspecoesChild NewTotalizadorInspecoesChild(string status, int qtde)
        {
            return new TotalizadorInspecoesChild(status, qtde);
        }

        #endregion
    }

    /// <summary>
    /// The constructor is private, so lists can be created only through the internal factory, from
    /// inside this assembly.
    /// </summary>
    [Serializable()]
    public class TotalizadorInspecoesList : List<TotalizadorInspecoesChild>
    {
        #region PropertyOrAttributes

        private List<TotalizadorInspecoesChild> _itens = new List<TotalizadorInspecoesChild>();

        public List<TotalizadorInspecoesChild> Itens
        {
            get
            {
                return _itens;
            }
        }
        #endregion

        #region Constructor

        private TotalizadorInspecoesList()
        {
        }

        #endregion

        #region BusinessMethods

        /// <summary>
        /// This overload takes the status text and sits beside List's own Contains for a child. It
        /// uses case-sensitive ordinal equality and stops at the first match.
        /// </summary>
        public bool Contains(string status)
        {
            foreach (TotalizadorInspecoesChild item in this)
            {
                if (item.StatusRetorno.Equals(status))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Linear scan returning the first child with exactly this status, or null; the report
        /// treats null as the signal to create a child.
        /// </summary>
        public TotalizadorInspecoesChild GetBy(string status)
        {
            foreach (TotalizadorInspecoesChild item in this)
            {
                if (item.StatusRetorno.Equals(status))
                {
                    return item;
                }
            }
            return null;
        }

        /// <summary>
        /// Builds a new list holding the same child objects in the order "Nova", "Retorno Mesmo
        /// Dia", "Retorno Outro Dia", skipping any that are absent. Children with other statuses
        /// are not carried over, and this list is left unchanged.
        /// </summary>
        public TotalizadorInspecoesList Ordena()
        {
            TotalizadorInspecoesList retorno = NewTotalizadorInspecoesList();
            TotalizadorInspecoesChild itemOrdenado = null;

            itemOrdenado = this.GetBy("Nova");
            if (itemOrdenado != null)
            {
                retorno.Add(itemOrdenado);
            }

            itemOrdenado = null;

            itemOrdenado = this.GetBy("Retorno Mesmo Dia");
            if (itemOrdenado != null)
            {
                retorno.Add(itemOrdenado);
            }

            itemOrdenado = null;

            itemOrdenado = this.GetBy("Retorno Outro Dia");
            if (itemOrdenado != null)
            {
                retorno.Add(itemOrdenado);
            }

            return retorno;
        }
        #endregion

        #region Factory Methods

        /// <summary>
        /// Cria nova lista
        /// </summary>
        /// <returns></returns>
        internal static TotalizadorInspecoesList NewTotalizadorInspecoesList()
        {
            return new TotalizadorInspecoesList();
        }

        #endregion
    }
}
