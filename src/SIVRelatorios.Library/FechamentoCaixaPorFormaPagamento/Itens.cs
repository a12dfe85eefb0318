/*
 * Per-contact and per-user totals for a cash-closing report by payment method, each holding a
 * name, a count and net and gross service amounts. Each child exposes its amounts as raw decimals
 * and as currency and percentage strings. The owning list keeps a report total that callers set;
 * SetPercentual then divides a child's net amount by that total. Contains and GetBy find a child
 * by exact name, so callers can update an existing child instead of adding a second one.
 */
using System;
using System.Collections.Generic;
using Csla;

namespace SIVRelatorios.Library.FechamentoCaixaPorFormaPagamento
{
    /// <summary>
    /// Read-only CSLA object for one contact's row. Its values can still be changed through the
    /// public setters, and its identity value is the contact name.
    /// </summary>
    [Serializable]
    public class TotalizadorContatoChild : ReadOnlyBase<TotalizadorContatoChild>
    {
        private string _contatoNomeRazaoSocial = string.Empty;
        private const string FORMATAR_MOEDA = "{0:C}";
        private int _quantidade = 0;
        private decimal _valorServico = 0;
        private decimal _valorServicoBruto = 0;
        private decimal _percentualServico = 0;


        /// <summary>
        /// The fields start at zero, so the compound assignments here amount to plain assignment of
        /// the given count and amounts.
        /// </summary>
        private TotalizadorContatoChild( string Nome, int quantidade, decimal valorServico, decimal valorServicoBruto )
        {
            _contatoNomeRazaoSocial = Nome;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoBruto += valorServicoBruto;
        }

        /// <summary>
        /// Only factory entry point, since the constructor is private; it adds nothing beyond the
        /// constructor.
        /// </summary>
        public static TotalizadorContatoChild NewTotalizadorContatoChild( string Nome, int quantidade, decimal valor, decimal valorBruto )
        {
            return new TotalizadorContatoChild( Nome, quantidade, valor, valorBruto );
        }

        public string ContatoNomeRazaoSocial { get => _contatoNomeRazaoSocial; set => _contatoNomeRazaoSocial = value; }
        public int Quantidade { get => _quantidade; set => _quantidade = value; }
        public decimal ValorServico { get => _valorServico; set => _valorServico = value; }
        /// <summary>
        /// The "{0:C}" format uses the current culture's currency symbol and decimal rules.
        /// </summary>
        public string ValorServicoString => string.Format( FORMATAR_MOEDA, _valorServico );
        public decimal ValorServicoBruto { get => _valorServicoBruto; set => _valorServicoBruto = value; }
        public string ValorServicoBrutoString => string.Format( FORMATAR_MOEDA, _valorServicoBruto );
        public string PercentualServico => _percentualServico.ToString( "P" );
        public decimal PercentualServicoDecimal => _percentualServico;

        /// <summary>
        /// Stores this contact's share of the given total, for example 250 net against a total of
        /// 1000 gives 0.25. When the total is zero, decimal division throws, and the empty catch
        /// leaves the percentage at its earlier value, which is 0 if none was ever set.
        /// </summary>
        public void SetPercentual( decimal valorTotal )
        {
            try
            {
                _percentualServico = _valorServico / valorTotal;

            }
            catch { }
        }

        /// <summary>
        /// CSLA uses this value as the object's identity, so two children with the same name share
        /// one identity.
        /// </summary>
        protected override object GetIdValue()
        {
            return _contatoNomeRazaoSocial;
        }
    }

    /// <summary>
    /// Holds contact rows as a List, which lookups and enumeration use, and also a separate Itens
    /// list that this type never fills or reads. ValorTotal and ValorTotalBruto are stored as set
    /// and are never recomputed from the children.
    /// </summary>
    [Serializable]
    public class TotalizadorContatoList : List<TotalizadorContatoChild>
    {
        private decimal _valorTotal;
        private decimal _valorTotalBruto;
        private List<TotalizadorContatoChild> _itens = new List<TotalizadorContatoChild>();

        public List<TotalizadorContatoChild> Itens => _itens;

        public decimal ValorTotal { get => _valorTotal; set => _valorTotal = value; }
        public decimal ValorTotalBruto { get => _valorTotalBruto; set => _valorTotalBruto = value; }

        /// <summary>
        /// Private constructor plus internal factory: only code in this assembly can create the
        /// list.
        /// </summary>
        private TotalizadorContatoList() { }

        internal static TotalizadorContatoList NewTotalizadorContatoList()
        {
            return new TotalizadorContatoList();
        }

        /// <summary>
        /// Overload of List.Contains that takes a name: an exact, case-sensitive string match,
        /// scanned linearly over the inherited list.
        /// </summary>
        public bool Contains( string CanceladoNome )
        {
            foreach ( TotalizadorContatoChild child in this )
            {
                if ( child.ContatoNomeRazaoSocial.Equals( CanceladoNome ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first child with exactly this name, or null when none matches; callers must
        /// check for null.
        /// </summary>
        public TotalizadorContatoChild GetBy( string Nome )
        {
            foreach ( TotalizadorContatoChild child in this )
            {
                if ( child.ContatoNomeRazaoSocial.Equals( Nome ) )
                    return child;
            }
            return null;
        }
    }

    /// <summary>
    /// Same shape as the contact child, keyed by user name; the constructor likewise assigns
    /// through compound addition on zeroed fields.
    /// </summary>
    [Serializable]
    public class TotalizadorUsuarioChild : ReadOnlyBase<TotalizadorUsuarioChild>
    {
        private string _usuarioNome = string.Empty;
        private const string FORMATAR_MOEDA = "{0:C}";
        private int _quantidade = 0;
        private decimal _valorServico = 0;
        private decimal _valorServicoBruto = 0;
        private decimal _percentualServico = 0;


        private TotalizadorUsuarioChild( string Nome, int quantidade, decimal valorServico, decimal valorServicoBruto )
        {
            _usuarioNome = Nome;
            _quantidade += quantidade;
            _valorServico += valorServico;
            _valorServicoBruto += valorServicoBruto;
        }

        public static TotalizadorUsuarioChild NewTotalizadorUsuarioChild( string Nome, int quantidade, decimal valor, decimal valorServicoBruto )
        {
            return new TotalizadorUsuarioChild( Nome, quantidade, valor, valorServicoBruto );
        }

        public string UsuarioNome { get => _usuarioNome; set => _usuarioNome = value; }
        public int Quantidade { get => _quantidade; set => _quantidade = value; }
        public decimal ValorServico { get => _valorServico; set => _valorServico = value; }
        public string ValorServicoString => string.Format( FORMATAR_MOEDA, _valorServico );
        public decimal ValorServicoBruto { get => _valorServicoBruto; set => _valorServicoBruto = value; }
        public string ValorServicoBrutoString => string.Format( FORMATAR_MOEDA, _valorServicoBruto );
        public string PercentualServico => _percentualServico.ToString( "P" );
        public decimal PercentualServicoDecimal => _percentualServico;

        /// <summary>
        /// Divide-by-zero on a zero total is swallowed, so the percentage keeps its earlier value.
        /// </summary>
        public void SetPercentual( decimal valorTotal )
        {
            try
            {
                _percentualServico = _valorServico / valorTotal;

            }
            catch { }
        }

        protected override object GetIdValue()
        {
            return _usuarioNome;
        }
    }

    /// <summary>
    /// User counterpart of the contact list; lookups search the inherited list, not Itens.
    /// </summary>
    [Serializable]
    public class TotalizadorUsuarioList : List<TotalizadorUsuarioChild>
    {
        private decimal _valorTotal;
        private decimal _valorTotalBruto;
        private List<TotalizadorUsuarioChild> _itens = new List<TotalizadorUsuarioChild>();

        public List<TotalizadorUsuarioChild> Itens => _itens;

        public decimal ValorTotal { get => _valorTotal; set => _valorTotal = value; }
        public decimal ValorTotalBruto { get => _valorTotalBruto; set => _valorTotalBruto = value; }

        private TotalizadorUsuarioList() { }

        internal static TotalizadorUsuarioList NewTotalizadorUsuarioList()
        {
            return new TotalizadorUsuarioList();
        }

        public bool Contains( string CanceladoNome )
        {
            foreach ( TotalizadorUsuarioChild child in this )
            {
                if ( child.UsuarioNome.Equals( CanceladoNome ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// First exact, case-sensitive match on UsuarioNome, or null.
        /// </summary>
        public TotalizadorUsuarioChild GetBy( string Nome )
        {
            foreach ( TotalizadorUsuarioChild child in this )
            {
                if ( child.UsuarioNome.Equals( Nome ) )
                    return child;
            }
            return null;
        }
    }
}
