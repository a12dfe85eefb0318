/*
 * Holds one row of the owner-services report, filled at construction from either of two view
 * records and read-only afterwards. Each constructor maps its source's fields onto the same
 * private fields, so the report treats both sources alike. The getters then substitute
 * placeholders such as "-" or " - " for empty text. A cancelled service gets a suffix on its
 * service description, and ServicoProprietario uses that description as its grouping key for
 * totals.
 */
using System;
using Csla;
using SIVRelatorios.Library.Views.Padrao;
using SIVRelatorios.Library.Views.ServicosProprietarios;

namespace SIVRelatorios.Library.ServicosProprietario
{
    [Serializable()]
    public class ItensServicoProprietario
    {
        #region Contrutores

        /// <summary>
        /// Maps a SivWin view record. The record's PortariaNome goes into _portariaSubGrupoNome,
        /// while _portariaNome keeps its empty default, so PortariaNome reads "-" for rows built
        /// here.
        /// </summary>
        public ItensServicoProprietario(ServicoProprietarioSivWinViewChildInfo item, int sequencial)
        {
            _numeroOrdemServico = item.ServicoNumeroString;
            _aberturaDataHora = item.AberturaDataHora;
            _tipoCsvNome = item.TipoCsvNome;
            _portariaSubGrupoNome = item.PortariaNome;
            _tipoLaudoNome = item.TipoLaudoNome;
            _projetoSisLitIdentificação = item.ProjetoSisLitIdentificacao;
            _nomeProjeto = item.NomeProjeto;
            _nomeRazaoSocial = item.NomeRazaosocial;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _marcaModelo = item.MarcaModelo;
            _tipoServico = item.TipoServico;
            _tipoCSVLaudoProjetoServico = item.TipoCSVLaudoProjeto;
            _portariaSubGrupoNomeDescricaoServico = item.PortariaSubGrupoNomeDescricao;
            _sequencial = sequencial;
            _cancelado = item.Cancelado;
            // Cancelled rows are marked in the description text, so a description "X" becomes "X -
            // SERVIÇO CANCELADO"; the Cancelado flag is kept as well for callers that test it
            // directly.
            if(_cancelado)
            {
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
        }

        /// <summary>
        /// Maps a SIVPP view record, which has no CSV, portaria, laudo or project data; those
        /// fields start empty and fall back to placeholders in the getters. DescricaoServico feeds
        /// both the subgroup name and the description, and TipoServico feeds both the type and the
        /// combined type field.
        /// </summary>
        public ItensServicoProprietario(ServicoProprietarioSIVPPViewChildInfo item, int sequencial)
        {
            _numeroOrdemServico = item.ServicoNumeroString;
            _aberturaDataHora = item.AberturaDataHora;
            _tipoCsvNome = string.Empty;
            _portariaNome = string.Empty;
            _tipoLaudoNome = string.Empty;
            _portariaSubGrupoNome = item.DescricaoServico;
            _projetoSisLitIdentificação = string.Empty;
            _nomeProjeto = string.Empty;
            _nomeRazaoSocial = item.NomeRazaoSocial;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _marcaModelo = item.MarcaModelo;
            _tipoServico = item.TipoServico;
            _tipoCSVLaudoProjetoServico = item.TipoServico;
            _portariaSubGrupoNomeDescricaoServico = item.DescricaoServico;
            _sequencial = sequencial;
            _cancelado = item.Cancelado;
            if (_cancelado)
            {
                _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
        }

        #endregion

        #region Membros

        private string _numeroOrdemServico = string.Empty;
        private DateTime _aberturaDataHora = DateTime.MinValue;
        private string _tipoCsvNome = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _tipoServico = string.Empty;
        private string _portariaSubGrupoNome = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _projetoSisLitIdentificação = string.Empty;
        private string _nomeProjeto = string.Empty;
        private string _portariaNome = string.Empty;
        /// <summary>
        /// 1-based position of the row in the whole report, supplied by the caller rather than
        /// computed here.
        /// </summary>
        private int _sequencial = 0;
        private string _tipoCSVLaudoProjetoServico = string.Empty;
        private string _portariaSubGrupoNomeDescricaoServico = string.Empty;
        private bool _cancelado = false;
        private string _statusServico = string.Empty;

        #endregion

        #region Propriedades

        public bool Cancelado
        {
            get { return _cancelado; }
        }

        public string StatusServico
        {
            get { return _statusServico; }
        }

        public int Sequencial
        {
            get { return _sequencial; }
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        public DateTime AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        public string NomeRazaosocial
        {
            get { return _nomeRazaoSocial; }
        }

        /// <summary>
        /// Replaces an empty value with "-" and stores it back, so the first read changes the field
        /// and later reads return the stored "-".
        /// </summary>
        public string MarcaModelo
        {
            get
            {
                if (_marcaModelo.Equals(string.Empty))
                    _marcaModelo = "-";

                return _marcaModelo;
            }
        }

        public string Placa
        {
            get{return _placa;}
        }

        public string Chassi
        {
            get{return _chassi;}
        }

        /// <summary>
        /// Prefers the plate; the chassis is returned only when the plate is null or empty.
        /// </summary>
        public string PlacaOuChassi
        {
            get
            {
                if (String.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }

                return _placa;
            }
        }

        public string TipoServico
        {
            get{ return _tipoServico; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        /// <summary>
        /// Uses " - " with surrounding spaces as its placeholder, unlike the "-" used by
        /// MarcaModelo and PortariaNome; only an empty string is replaced.
        /// </summary>
        public string PortariaSubGrupoNome
        {
            get 
            { 
                if(_portariaSubGrupoNome == string.Empty)
                    return " - ";

                else return _portariaSubGrupoNome; 
            }
        }

        public string ProjetoSisLitIdentificação
        {
            get { return _projetoSisLitIdentificação; }
        }

        public string NomeProjeto
        {
            get { return _nomeProjeto; }
        }

        /// <summary>
        /// Date part only, day first; an unset value would print the DateTime.MinValue default as
        /// 01/01/0001.
        /// </summary>
        public string AberturaDataHoraString
        {
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        public string PortariaNome
        {
            get 
            { 
                if(_portariaNome.Equals(string.Empty))
                {
                    _portariaNome = "-";
                    return _portariaNome;
                }

                else return _portariaNome;
            }
        }

        public string TipoLaudoProjetoServico
        {
            get 
            {
                if (_tipoCSVLaudoProjetoServico == string.Empty)
                    return " - ";

                return _tipoCSVLaudoProjetoServico;
            }
        }

        /// <summary>
        /// ServicoProprietario reads this as the key for its description totals, so every row with
        /// an empty description is grouped under " - ".
        /// </summary>
        public string PortariaGrupoNomeDescricaoServico
        {
            get 
            { 
                if(_portariaSubGrupoNomeDescricaoServico == string.Empty)
                    return " - ";

                return _portariaSubGrupoNomeDescricaoServico; 
            }
        }

        #endregion
    }
}
