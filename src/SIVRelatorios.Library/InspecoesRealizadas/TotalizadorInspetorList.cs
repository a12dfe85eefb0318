/*
 * Counts inspections per inspector for the report. Each TotalizadorInspetorChild holds a name, a
 * count that the caller increments and a percentage set later. TotalizadorInspetorList finds
 * children by exact name. It also carries QtdeNaoVinculada, the count of inspections the caller
 * could not attribute to anyone; the caller subtracts it from the total before setting
 * percentages.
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
    public class TotalizadorInspetorChild : ReadOnlyBase<TotalizadorInspetorChild>
    {
        #region PropertiesOrAttributes

        private string _inspetor = string.Empty;
        private int _qtde;
        private decimal _percentual;

        public string Inspetor
        {
            get
            {
                return _inspetor;
            }
            set
            {
                _inspetor = value;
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
        /// Otherwise the value has up to two decimals with no trailing zeros, so 12.5 gives "12.5"
        /// and 25 gives "25".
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
            return _inspetor;
        }

        #endregion

        #region BusinessMethods

        /// <summary>
        /// Example: an inspector with 4 of 8 linked inspections gets 50. A base of 0 throws
        /// DivideByZeroException, which is swallowed, so the value stays at 0 or at its previous
        /// result.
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

        #region Contructor

        private TotalizadorInspetorChild(string inspetor, int qtde)
        {
            _inspetor = inspetor;
            // The count begins at the qtde passed, which is 1 when the report creates the child
            // for an inspector's first inspection.
            this._qtde += qtde;
        }


        #endregion

        #region Factory Methods

        /// <summary>
        /// Método usado para criar novos filhos de totalizadorInspetor, passando o inspetor e a quantidade, que no caso é um.
        /// </summary>
        /// <param name="inspetor">Informa o inspetor</param>
        /// <param name="qtde">Quantidade, que no caso é um</param>
        /// <returns></returns>
        public static TotalizadorInspetorChild NewTotalizadorInspetorChild(string inspetor, int qtde)
        {
            return new TotalizadorInspetorChild(inspetor, qtde);
        }

        #endregion
    }

    [Serializable()]
    public class TotalizadorInspetorList : List<TotalizadorInspetorChild>
    {
        #region PropertyOrAttributes

        private List<TotalizadorInspetorChild> _itens = new List<TotalizadorInspetorChild>();
        private int _qtdeNaoVinculada;

        public List<TotalizadorInspetorChild> Itens
        {
            get
            {
                return _itens;
            }
        }

        /// <summary>
        /// This counter lives on the list, not on a child. The report increments it for inspections
        /// with an empty inspector name or a "Cancelada" status, and it has no percentage of its
        /// own.
        /// </summary>
        public int QtdeNaoVinculada
        {
            get
            {
                return _qtdeNaoVinculada;
            }
            set
            {
                _qtdeNaoVinculada = value;
            }
        }
        #endregion

        #region Constructor

        private TotalizadorInspetorList()
        {
        }

        #endregion

        #region BusinessMethods

        /// <summary>
        /// Overload taking the name; it compares case-sensitively and returns at the first match.
        /// </summary>
        public bool Contains(string inspetor)
        {
            foreach (TotalizadorInspetorChild item in this)
            {
                if (item.Inspetor.Equals(inspetor))
                {
                    return true;
                }
            }
            return false;
        }
        /// <summary>
        /// Returns the first child with exactly this name, or null. Names that differ only in case
        /// therefore become separate entries.
        /// </summary>
        public TotalizadorInspetorChild GetBy(string inspetor)
        {
            foreach (TotalizadorInspetorChild item in this)
            {
                if (item.Inspetor.Equals(inspetor))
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
        internal static TotalizadorInspetorList NewTotalizadorInspetorList()
        {
            return new TotalizadorInspetorList();
        }

        #endregion
    }
}
