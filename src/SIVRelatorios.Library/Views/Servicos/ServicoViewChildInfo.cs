using System;
using System.Text;
using Csla;
using Csla.Data;
using SIV.Library.Servicos;
using SIVRelatorios.Library.Listas;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.Views.Servicos
{
    /// <summary>
    /// One row of the general services view. Unlike the SivWin row, the CSV name has no
    /// TipoCsvSerproNome fallback, and Portaria has neither a fallback nor a "-" default.
    /// </summary>
    [Serializable()]
    public class ServicoViewChildInfo : ReadOnlyBase<ServicoViewChildInfo>
    {
        #region Atributos

        private int _id;
        private int _servicoNumero;
        /// <summary>
        /// SmartDate(false) treats an empty date as the maximum value. A null DataLimiteRetorno
        /// therefore never counts as overdue in Status.
        /// </summary>
        private SmartDate _aberturaDataHora = new SmartDate(false);
        private SmartDate _dataLimiteRetorno = new SmartDate(false);
        private int _tipoCsvId;
        private string _tipoCsvNome = string.Empty;
        private int _subGrupoId;
        private string _subGrupoDescricao = string.Empty;
        private int _tipoLaudoId;
        private string _tipoLaudoNome = string.Empty;
        private int _portariaId;
        private string _portaria = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private StatusServico _status;
        EnumTipoRelatorioSivWinSIVPP _tipoServico = EnumTipoRelatorioSivWinSIVPP.TODOS;

        #endregion

        #region Propriedades

        /// <summary>
        /// Identificador único do objeto.
        /// </summary>
        [System.ComponentModel.DataObjectField(true, false)]
        public int Id
        {
            get { return this._id; }
        }

        /// <summary>
        /// Id (Número do Serviço) do Serviço.
        /// </summary>
        public int ServicoNumero
        {
            get { return this._servicoNumero; }
        }

        /// <summary>
        /// Retorna em string o Número do Serviço
        /// </summary>
        public string ServicoNumeroString
        {
            // Zero-padded to six digits, so 42 becomes "000042". Numbers of seven or more digits
            // are left unchanged.
            get { return this._servicoNumero.ToString().PadLeft(6, '0'); }
        }

        public DateTime AberturaDataHora
        {
            get { return this._aberturaDataHora.Date; }
        }

        /// <summary>
        /// Retorna a data de abertura no formato string
        /// </summary>
        public string AberturaDataHoraString
        {
            // SmartDate.Text gives an empty string for an empty opening date.
            get { return this._aberturaDataHora.Text; }
        }

        public DateTime DataLimiteRetorno
        {
            get { return this._dataLimiteRetorno.Date; }
        }

        /// <summary>
        /// Retorna a data limite para retorno formatada em string
        /// </summary>
        public string DataLimiteRetornoString
        {
            // Fixed day/month/year format regardless of culture. An empty deadline prints the
            // maximum DateTime day instead of a blank.
            get { return this._dataLimiteRetorno.Date.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Id do tipo de CSV da Portaria de Standard
        /// </summary>
        public int TipoCsvId
        {
            get { return _tipoCsvId; }
        }

        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }

        /// <summary>
        /// Id do SubGrupo da Portaria de Standard
        /// </summary>
        public int SubGrupoId
        {
            get { return _subGrupoId; }
        }

        public string SubGrupoDescricao
        {
            get { return _subGrupoDescricao; }
        }

        public int TipoLaudoId
        {
            get { return _tipoLaudoId; }
        }

        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }

        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }

        public int PortariaId
        {
            get { return _portariaId; }
        }

        /// <summary>
        /// Descrição da Portaria de Standard
        /// </summary>
        public string Portaria
        {
            // Returned exactly as read, so an empty Portaria stays empty.
            get { return _portaria; }
        }

        /// <summary>
        /// Status do item (Pendente, Concluído)
        /// </summary>
        public StatusServico Status
        {
            get
            {
                // A pending service whose deadline is before today's midnight becomes Atrasado.
                // The field is overwritten, so every later read, including StatusString, returns
                // Atrasado. A deadline later today is not late until tomorrow.
                if (this._status == StatusServico.Pendente && _dataLimiteRetorno.Date < DateTime.Today)
                    this._status = StatusServico.Atrasado;
                return this._status;
            }
        }

        /// <summary>
        /// Status em string do item (Pendente, Concluído)
        /// </summary>
        public string StatusString
        {
            get { return this.Status.ToString(); }
        }

        /// <summary>
        /// Serviço pertencente ao controle de cvs do sivwin. CSV, LICENCIAMENTO, STANDARD, SISCSV, SERPRO
        /// </summary>
        public EnumTipoRelatorioSivWinSIVPP TipoServico
        {
            get { return _tipoServico; }
        }

        /// <summary>
        /// Identity is the view's Id, not ServicoNumero.
        /// </summary>
        protected override object GetIdValue()
        {
            return _id;
        }

        #endregion

        #region Construtores

        /// <summary>
        /// Construtor da Classe.
        /// </summary>
        /// <param name="dr">Objeto da classe SafeDataReader.</param>
        private ServicoViewChildInfo(SafeDataReader dr)
        {
            this.Fetch(dr);
        }

        /// <summary>
        /// Método responsável em receber os dados da busca da fábrica do Micro objeto.
        /// </summary>
        /// <param name="dr">Objeto da Classe SafeDataReader.</param>
        /// <returns></returns>
        internal static ServicoViewChildInfo GetServicoViewChildInfo(SafeDataReader dr)
        {
            return new ServicoViewChildInfo(dr);
        }

        #endregion

        #region DataAccess

        /// <summary>
        /// Lê os valores dos atributos do objeto a partir do DataReader.
        /// </summary>
        /// <param name="dr">Objeto da classe SafeDataReader.</param>
        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            FetchChildren(dr);
        }

        /// <summary>
        /// Lê os valores dos atributos do objeto a partir do DataReader.
        /// </summary>
        /// <param name="dr"></param>
        private void FetchObject(SafeDataReader dr)
        {
            try
            {
                this._id = dr.GetInt32("Id");
                this._servicoNumero = dr.GetInt32("ServicoNumero");
                // Passing the field's own EmptyIsMin maps a database null the same way as the
                // initial value, as the maximum date.
                this._aberturaDataHora = dr.GetSmartDate("AberturaDataHora", this._aberturaDataHora.EmptyIsMin, DateTimeKind.Local);
                this._dataLimiteRetorno = dr.GetSmartDate("DataLimiteRetorno", this._dataLimiteRetorno.EmptyIsMin, DateTimeKind.Local);
                this._tipoCsvId = dr.GetInt32("TipoCsvId");
                this._tipoCsvNome = dr.GetString("TipoCsvNome");

                // The first non-empty value among TipoCsvNome, TipoLaudoNome and
                // ProjetoSisLitIdentificacao wins. GetString never returns null, so Equals is
                // always callable.
                if (this._tipoCsvNome.Equals(string.Empty))
                    this._tipoCsvNome = dr.GetString("TipoLaudoNome");

                if (this._tipoCsvNome.Equals(string.Empty))
                    this._tipoCsvNome = dr.GetString("ProjetoSisLitIdentificacao");

                this._subGrupoId = dr.GetInt32("SubGrupoId");
                this._subGrupoDescricao = dr.GetString("SubGrupoDescricao");

                this._tipoLaudoId = dr.GetInt32("TipoLaudoId");
                this._tipoLaudoNome = dr.GetString("TipoLaudoNome");

                this._portariaId = dr.GetInt32("PortariaId");
                this._portaria = dr.GetString("Portaria");

                this._projetoSisLitIdentificacao = dr.GetString("ProjetoSisLitIdentificacao");

                // The Status column is read as a byte. Any value casts to StatusServico without a
                // range check.
                this._status = (StatusServico)dr.GetByte("Status");
                this._tipoServico = TipoServicoListValue.GetEnum(dr.GetString("TipoServico"));
            }
            catch (Exception ex)
            {
                // A missing column or a wrong type in any read above surfaces as
                // DataReaderException, and no object is returned.
                throw new DataReaderException(ex);
            }
        }

        /// <summary>
        /// Método vazio que não faz nada por enquanto
        /// </summary>
        private void FetchChildren(SafeDataReader dr)
        {
        }

        #endregion
    }
}
