/*
 * Tally types for report totals: each child pairs a name (a sub-group or an owner) with a count,
 * and the two list types gather those children and look them up by name. Both kinds of tally child
 * are built only through static factories that set the name and starting count. The list instances
 * come only from internal factories. Lookups walk the list in insertion order with a
 * case-sensitive ordinal comparison, so with duplicate names the first entry added is the one
 * found.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace SIVRelatorios.Library.ServicosProprietarios
{
    /// <summary>
    /// Plain holder of a sub-group name and a count; unlike the other tally types it has a public
    /// default constructor and no factory.
    /// </summary>
    public class TotalizadorGrupoChild
    {
        private string _portariaSubGrupoNome = string.Empty;
        private int _qtd;

        public int Qtd
        {
            get { return _qtd; }
            set { _qtd = value; }
        }

        public string PortariaSubGrupoNome
        {
            get { return _portariaSubGrupoNome; }
            set { _portariaSubGrupoNome = value; }
        }
    }

    public class TotalizadorPortariaSubGrupoProjetoServicoChild
    {
        private string _portariaSubGrupoProjetoServico = string.Empty;
        private int _quantidade;

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public string PortariaSubGrupoNome
        {
            get { return _portariaSubGrupoProjetoServico; }
            set { _portariaSubGrupoProjetoServico = value; }
        }

        /// <summary>
        /// The count field is still zero here, so it ends up equal to quantidade; e.g. a call with
        /// 3 gives Quantidade 3.
        /// </summary>
        private TotalizadorPortariaSubGrupoProjetoServicoChild(string portariaSubGrupoProjetoServico, int quantidade)
        {
            _portariaSubGrupoProjetoServico = portariaSubGrupoProjetoServico;
            _quantidade = _quantidade + quantidade;
        }

        /// <summary>
        /// Only way to create an entry, since the constructor is private; the name and starting
        /// count go in unchanged.
        /// </summary>
        public static TotalizadorPortariaSubGrupoProjetoServicoChild
            NewTotalizadorUsuarioChild(string portariaSubGrupoProjetoServico, int quantidade)
        {
            return new TotalizadorPortariaSubGrupoProjetoServicoChild(portariaSubGrupoProjetoServico, quantidade);
        }
    }

    [Serializable]
    public class TotalizadorPortariaSubGrupoProjetoServicoList : List<TotalizadorPortariaSubGrupoProjetoServicoChild>
    {
        private TotalizadorPortariaSubGrupoProjetoServicoList()
        { }

        /// <summary>
        /// Itens returns this separate inner list, which starts empty; Contains and GetBy search
        /// the entries of the list object itself, not this one.
        /// </summary>
        private List<TotalizadorPortariaSubGrupoProjetoServicoChild> _itens = new List<TotalizadorPortariaSubGrupoProjetoServicoChild>();

        public List<TotalizadorPortariaSubGrupoProjetoServicoChild> Itens
        {
            get { return _itens; }
        }

        internal static TotalizadorPortariaSubGrupoProjetoServicoList NewTotalizadorPortariaSubGrupoProjetoServicoList()
        {
            return new TotalizadorPortariaSubGrupoProjetoServicoList();
        }

        /// <summary>
        /// Case-sensitive ordinal match on PortariaSubGrupoNome; stops at the first hit, so it
        /// returns true once any entry has the name and false on an empty list.
        /// </summary>
        public bool Contains(string portariaSubGrupoNome)
        {
            foreach (var t in this.Where(t => t.PortariaSubGrupoNome.Equals(portariaSubGrupoNome)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Linear scan in insertion order; with duplicate names the first entry added wins, and
        /// null comes back when none match.
        /// </summary>
        public TotalizadorPortariaSubGrupoProjetoServicoChild GetBy(string Nome)
        {
            foreach (var t in this)
            {
                if (t.PortariaSubGrupoNome.Equals(Nome))
                {
                    return t;
                }
            }
            return null;
        }
    }

    public class TotalizadorProprietarioServicoChild
    {
        private string _proprietario = string.Empty;
        private int _quantidade;

        public int Quantidade
        {
            get { return _quantidade; }
            set { _quantidade = value; }
        }

        public string Proprietario
        {
            get { return _proprietario; }
            set { _proprietario = value; }
        }

        /// <summary>
        /// Same pattern as the sub-group child: the field starts at zero, so Quantidade equals the
        /// value passed to the factory.
        /// </summary>
        private TotalizadorProprietarioServicoChild(string proprietario, int quantidade)
        {
            _proprietario = proprietario;
            _quantidade = _quantidade + quantidade;
        }

        public static TotalizadorProprietarioServicoChild
            NewTotalizadorUsuarioChild(string proprietario, int quantidade)
        {
            return new TotalizadorProprietarioServicoChild(proprietario, quantidade);
        }
    }

    [Serializable]
    public class TotalizadorProprietarioServicoList : List<TotalizadorProprietarioServicoChild>
    {
        private TotalizadorProprietarioServicoList()
        { }

        /// <summary>
        /// Separate inner list exposed by Itens; it is not the set of entries that Contains and
        /// GetBy search.
        /// </summary>
        private List<TotalizadorProprietarioServicoChild> _itens = new List<TotalizadorProprietarioServicoChild>();

        public List<TotalizadorProprietarioServicoChild> Itens
        {
            get { return _itens; }
        }

        internal static TotalizadorProprietarioServicoList NewTotalizadorProrpietarioServicoList()
        {
            return new TotalizadorProprietarioServicoList();
        }

        /// <summary>
        /// Same ordinal, case-sensitive test as the sub-group list, applied to Proprietario; false
        /// on an empty list.
        /// </summary>
        public bool Contains(string proprietario)
        {
            foreach (var t in this.Where(t => t.Proprietario.Equals(proprietario)))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Returns the first entry whose owner equals Nome exactly, or null when none does.
        /// </summary>
        public TotalizadorProprietarioServicoChild GetBy(string Nome)
        {
            foreach (var t in this)
            {
                if (t.Proprietario.Equals(Nome))
                {
                    return t;
                }
            }
            return null;
        }
    }
}
