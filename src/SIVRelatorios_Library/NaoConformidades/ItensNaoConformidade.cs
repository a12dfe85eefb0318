/*
 * Turns one non-conformity row from any of three view sources into a flat, read-only record for a
 * report. Each of the three constructors copies the same core fields from its view row and derives
 * a combined label. It formats the issue date as text and replaces a blank disposition or
 * inspector name with "-". The sequence number comes from the caller, so the record never numbers
 * itself. Only the SivWin source fills the CSV type, report type and project identification
 * fields. Records built from the other two sources keep empty strings there.
 */
using System;
using Views = SIVRelatorios.Library.Views.NaoConformidades;

namespace SIVRelatorios.Library.NaoConformidades
{
    /// <summary>
    /// One report line, exposed only through getters. After construction nothing can change its
    /// values.
    /// </summary>
    [Serializable]
    public class ItensNaoConformidade
    {
        private string _item = string.Empty;
        private string _naoConformidade = string.Empty;
        private string _itemNaoConformidade = string.Empty;
        private string _descricaoAdicional = string.Empty;
        private string _disposicao = string.Empty;

        private string _numeroOrdemServico = string.Empty;
        private string _dataEmissao = string.Empty;
        private string _tipoServico = string.Empty;
        /// <summary>
        /// These three fields start as empty strings and are assigned only by the SivWin
        /// constructor. Records built from CIV or CIPP rows keep them empty, never null.
        /// </summary>
        private string _tipoCsvNome = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _escopo = string.Empty;
        /// <summary>
        /// The default of 1 is always replaced, because every constructor stores the sequencial
        /// argument it receives.
        /// </summary>
        private int _sequencial = 1;
        private string _nomeInspetor = string.Empty;
        private string _tipoCsvTipoLaudoProjetoTipoServico = String.Empty;

        public string Item
        {
            get { return _item;}
        }

        public string NaoConformidade
        {
            get { return _naoConformidade;}
        }

        public string ItemNaoConformidade
        {
            get { return _itemNaoConformidade;}
        }

        public string DescricaoAdicional
        {
            get { return _descricaoAdicional;}
        }

        public string Disposicao
        {
            get { return _disposicao;}
        }

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico;}            
        }

        public string DataEmissao
        {
            get { return _dataEmissao;}
        }

        public string TipoServico
        {
            get { return _tipoServico;}
        }

        public string Escopo
        {
            get { return _escopo;}
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome;}
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome;}
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao;}
        }

        public int Sequencial
        {
            get { return _sequencial;}
        }

        public string NomeInspetor
        {
            get { return _nomeInspetor; }
        }

        public string TipoCsvTipoLaudoProjetoTipoServico
        {
            get { return _tipoCsvTipoLaudoProjetoTipoServico; }
        }

        /// <summary>
        /// Builds a record from a CIV view row, using the position number the caller passes in. The
        /// CSV type, report type and project identification fields are left at their empty
        /// defaults.
        /// </summary>
        public ItensNaoConformidade(Views::NaoConformidadeCIVViewChild itemNaoConformidadeCIV, int sequencial)
        {
            _item = itemNaoConformidadeCIV.Item;
            _naoConformidade = itemNaoConformidadeCIV.NaoConformidade;
            // The label is Item, two spaces, then NaoConformidade. For example, Item "3.1" and
            // NaoConformidade "Pneu" give "3.1  Pneu".
            _itemNaoConformidade = string.Format("{0}  {1}",_item,_naoConformidade);
                                                                  
            _descricaoAdicional = itemNaoConformidadeCIV.DescricaoAdicional;
            _disposicao = itemNaoConformidadeCIV.Disposicao;

            // A null or empty disposition is stored as "-", so the report shows a dash rather than
            // a blank cell. The inspector name below follows the same rule.
            if(string.IsNullOrEmpty(_disposicao))
            {
                _disposicao = "-";
            }

            _numeroOrdemServico = itemNaoConformidadeCIV.NumeroOrdemServico;
            // The date is kept only as text, with a two-digit day and month and a four-digit year
            // joined by slashes, so later code cannot sort it as a date.
            _dataEmissao = itemNaoConformidadeCIV.DataEmissao.ToString("dd/MM/yyyy");
            _tipoServico = itemNaoConformidadeCIV.TipoServico;
            _escopo = itemNaoConformidadeCIV.Escopo;
            _sequencial = sequencial;
            _nomeInspetor = itemNaoConformidadeCIV.NomeInspetor;
                
            if(string.IsNullOrEmpty(_nomeInspetor))
            {
                _nomeInspetor = "-";
            }

           _tipoCsvTipoLaudoProjetoTipoServico = itemNaoConformidadeCIV.TipoCsvTipoLaudoProjetoTipoServico;
        }

        /// <summary>
        /// Builds a record from a CIPP view row, field for field like the CIV constructor. It
        /// applies the same "-" replacement and date format and leaves the same three fields empty.
        /// </summary>
        public ItensNaoConformidade(Views::NaoConformidadeCIPPViewChild itemNaoConformidadeCIPP, int sequencial)
        {
            _item = itemNaoConformidadeCIPP.Item;
            _naoConformidade = itemNaoConformidadeCIPP.NaoConformidade;
            _itemNaoConformidade = string.Format("{0}  {1}",_item,_naoConformidade);
                                            
            _descricaoAdicional = itemNaoConformidadeCIPP.DescricaoAdicional;
            _disposicao = itemNaoConformidadeCIPP.Disposicao;

            if(string.IsNullOrEmpty(_disposicao))
            {
                _disposicao = "-";
            }

            _numeroOrdemServico = itemNaoConformidadeCIPP.NumeroOrdemServico;
            _dataEmissao = itemNaoConformidadeCIPP.DataEmissao.ToString("dd/MM/yyyy");
            _tipoServico = itemNaoConformidadeCIPP.TipoServico;
            _escopo = itemNaoConformidadeCIPP.Escopo;
            _sequencial = sequencial;
            _nomeInspetor = itemNaoConformidadeCIPP.NomeInspetor;
            
            if(string.IsNullOrEmpty(_nomeInspetor))
            {
                _nomeInspetor = "-";
            }

            _tipoCsvTipoLaudoProjetoTipoServico = itemNaoConformidadeCIPP.TipoCsvTipoLaudoProjetoTipoServico;
        }

        /// <summary>
        /// Builds a record from a SivWin view row. It is the only constructor that also copies
        /// TipoCsvNome, TipoLaudoNome and ProjetoSisLitIdentificacao.
        /// </summary>
        public ItensNaoConformidade(Views::NaoConformidadeSivWinViewChild itemNaoConformidadeSivWin, int sequencial)
        {
            _item = itemNaoConformidadeSivWin.Item;
            _naoConformidade = itemNaoConformidadeSivWin.NaoConformidade;
            _itemNaoConformidade = string.Format("{0}  {1}",_item,_naoConformidade);     
            
            _descricaoAdicional = itemNaoConformidadeSivWin.DescricaoAdicional;
            _disposicao = itemNaoConformidadeSivWin.Disposicao;

            if(string.IsNullOrEmpty(_disposicao))
            {
                _disposicao = "-";
            }

            _numeroOrdemServico = itemNaoConformidadeSivWin.NumeroOrdemServico;
            _dataEmissao = itemNaoConformidadeSivWin.DataEmissao.ToString("dd/MM/yyyy");
            _tipoServico = itemNaoConformidadeSivWin.TipoServico;
            // These three assignments are what set SivWin records apart from CIV and CIPP ones.
            _tipoCsvNome = itemNaoConformidadeSivWin.TipoCsvNome;
            _tipoLaudoNome = itemNaoConformidadeSivWin.TipoLaudoNome;
            _projetoSisLitIdentificacao = itemNaoConformidadeSivWin.ProjetoSisLitIdentificacao;
            _escopo = itemNaoConformidadeSivWin.Escopo;
            _sequencial = sequencial;
            _nomeInspetor = itemNaoConformidadeSivWin.NomeInspetor;

            if(string.IsNullOrEmpty(_nomeInspetor))
            {
                _nomeInspetor = "-";
            }

            _tipoCsvTipoLaudoProjetoTipoServico = itemNaoConformidadeSivWin.TipoCsvTipoLaudoProjetoTipoServico;
        }
    }
}
