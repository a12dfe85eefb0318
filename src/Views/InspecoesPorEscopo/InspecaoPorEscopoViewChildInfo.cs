/*
 * Holds one read-only row of the inspections-by-scope view: a description, an inspection status, a
 * portaria and a type label. The internal Get factory runs the constructor and Fetch. FetchObject
 * takes each text from the first non-empty of several columns. The properties then turn the status
 * number into a label and split a combined GNV type by portaria.
 */
using System;
using System.Text;
using Csla;
using Csla.Data;
using System.Data;

namespace SIVRelatorios.Library.Views.InspecoesPorEscopo
{
    [Serializable]
    public class InspecaoPorEscopoViewChildInfo : ReadOnlyBase<InspecaoPorEscopoViewChildInfo>
    {
        #region Attributes
        private String _portariaDescricao = string.Empty;
        private int _statusInspecao = 0;
        private String _tipoCsvLaudoProjeto = String.Empty;
        private String _portariaInmetro = String.Empty;
        private String _projetoSisLitIdentificacao = String.Empty;
        #endregion

        #region Business Properties and Methods
        /// <summary>
        /// Gets the portaria description.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public String PortariaDescricao
        {
            get
            {
                return _portariaDescricao;
            }
        }

        public String StatusInspecaoString
        {
            get
            {
                // Values 1 to 4 map to fixed labels; any other value, including 0 from a null
                // column, gives "ND".
                switch (_statusInspecao)
                {
                    case 1:
                        return "Aprovada";
                    case 2:
                        return "Reprovada";
                    case 3:
                        return "Cancelada";
                    case 4:
                        return "Vencida";
                    default:
                        return "ND";
                }
            }
        }

        public int StatusInspecao
        {
            get
            {
                return _statusInspecao;
            }
        }

        public String TipoCsvLaudoProjeto
        {
            get
            {
                // The combined label is split by PortariaInmetro: either of the two listed
                // portarias yields "GNV - INICIAL". Any other value, empty included, yields "GNV -
                // RETIRADA". Every other label is returned unchanged.
                if (_tipoCsvLaudoProjeto == "GNV - INICIAL OU RETIRADA")
                {
                    if (_portariaInmetro.Equals("203/2002") || _portariaInmetro.Equals("49/2010"))
                        return "GNV - INICIAL";
                    else
                        return "GNV - RETIRADA";
                }
                return _tipoCsvLaudoProjeto;
            }
        }
        public String PortariaInmetro
        {
            get
            {
                return _portariaInmetro;
            }
        }
        public String ProjetoSisLitIdentificacao
        {
            get
            {
                return _projetoSisLitIdentificacao;
            }
        }

        /// <summary>
        /// Gets the value of the business object
        /// key property.
        /// </summary>
        protected override object GetIdValue()
        {
            // The description is the identity value, so rows sharing a description share it too.
            return _portariaDescricao;
        }
        #endregion

        #region Factory Methods

        internal static InspecaoPorEscopoViewChildInfo Get(SafeDataReader dr)
        {
            return new InspecaoPorEscopoViewChildInfo(dr);
        }

        private InspecaoPorEscopoViewChildInfo(SafeDataReader dr)
        {
            Fetch(dr);
        }
        #endregion

        #region Data Access

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        private void Fetch(SafeDataReader dr)
        {
            FetchObject(dr);
            FetchChildren(dr);
        }
        #endregion

        #region Object Data

        /// <summary>
        /// Loads an object from the database.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            // The description falls back from PortariaDescricao to SubGrupoDescricao and then to
            // NomeProjeto. Each is tried only when the previous one is empty, so it stays empty
            // only if all three are.
            _portariaDescricao = dr.GetString("PortariaDescricao");
            if (_portariaDescricao.Equals(string.Empty))
                _portariaDescricao = dr.GetString("SubGrupoDescricao");
            if (_portariaDescricao.Equals(string.Empty))
                _portariaDescricao = dr.GetString("NomeProjeto");
            // Read with GetByte, so StatusInspecao must be a single-byte column.
            _statusInspecao = dr.GetByte("StatusInspecao");
            _portariaInmetro = dr.GetString("PortariaInmetro");
            _projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");
            // The type label tries TipoCsvNome, then TipoLaudoNome, then
            // ProjetoSisLitIdentificacao, which is also kept in its own field.
            _tipoCsvLaudoProjeto = dr.GetString("TipoCsvNome");
            if (_tipoCsvLaudoProjeto.Equals(string.Empty))
                _tipoCsvLaudoProjeto = dr.GetString("TipoLaudoNome");
            if (_tipoCsvLaudoProjeto.Equals(string.Empty))
                _tipoCsvLaudoProjeto = dr.GetString("ProjetoSisLitIdentificacao");
        }

        private void FetchChildren(SafeDataReader dr)
        {
            
        }
        #endregion
    }
}
