/*
 * Finds the services linked to one contact by CPF/CNPJ, date range and contact role, for a report.
 * The private constructor, reached through Get, runs one of three ServicosPorContatoViewListInfo
 * searches chosen by the role string and reports the outcome through the out Mensagem. On success
 * it loads the organizational unit and copies the contact's document and names from the first row.
 * GetDataSetRepresentation turns the object, its service list and the company data into DataSet
 * tables.
 */
using System;

using OtimizaCoreSF;
using OtimizaCsla.Data;
using PrincipalLibrary;
using PrincipalLibrary.UnidadesOrganizacionais;

using SIV.Library.Parametros;

using SIVRelatorios.Library.Views.ServicosPorContato;

namespace SIVRelatorios.Library.ServicosPorContato
{
    public class ServicoPorContato
    {
        /// <summary>
        /// Stays null when cpfCnpj is empty, since no search runs.
        /// </summary>
        private ServicosPorContatoViewListInfo _servicoList;
        private UnidadeOrganizacional _dadosEmpresa;
        private int _quantidadeServicos;

        private string _nomeRazaoSocialContato = string.Empty;
        private string _nomeFantasiaContato = string.Empty;
        private string _cpfCnpjContato = string.Empty;
        private string _tipoContatoPesquisa = string.Empty;

        #region Propriedades

        public ServicosPorContatoViewListInfo ServicoList
        {
            get { return _servicoList; }
        }

        public UnidadeOrganizacional DadosEmpresa
        {
            get { return _dadosEmpresa; }
            set { _dadosEmpresa = value; }
        }

        public int QuantidadeServicos
        {
            get { return _quantidadeServicos; }
        }

        public string NomeRazaoSocialContato
        {
            get { return _nomeRazaoSocialContato; }
        }

        public string NomeFantasiaContato
        {
            get { return _nomeFantasiaContato; }
        }

        public string CpfCnpjContato
        {
            get { return _cpfCnpjContato; }
        }

        public string TipoContatoPesquisa
        {
            get { return _tipoContatoPesquisa; }
        }

        #endregion

        /// <summary>
        /// The factory takes cpfCnpj first and the constructor takes tipoContato first; this call
        /// swaps them into the constructor's order.
        /// </summary>
        public static ServicoPorContato Get(string cpfCnpj, string tipoContato, DateTime dataInicio, DateTime dataFim, bool consultarSivWin, bool consultarSivPP, out Mensagem mensagem)
        {
            return new ServicoPorContato(tipoContato, cpfCnpj, dataInicio, dataFim, consultarSivWin, consultarSivPP, out mensagem);
        }

        private ServicoPorContato(string tipoContato, string cpfCnpj, DateTime dataInicio, DateTime dataFim, bool consultarSivWin, bool consultarSivPP, out Mensagem mensagem)
        {

            // Every path must assign the out parameter, so the empty-cpfCnpj return hands back
            // this default Mensagem.
            mensagem = new Mensagem();

            if (string.IsNullOrEmpty(cpfCnpj))
            {
                return;
            }

            _tipoContatoPesquisa = tipoContato;
            _cpfCnpjContato = cpfCnpj;

            // Case-sensitive exact match: only "Proprietario" and "Contratante" are recognized,
            // and any other value, null included, searches by condutor.
            switch (tipoContato)
            {
                case "Proprietario"://Proprietário
                    mensagem = ServicosPorContatoViewListInfo.TryGetPorProprietario(cpfCnpj, dataInicio, dataFim, consultarSivWin, consultarSivPP, out _servicoList);
                    break;
                case "Contratante":
                    mensagem = ServicosPorContatoViewListInfo.TryGetPorContratante(cpfCnpj, dataInicio, dataFim, consultarSivWin, consultarSivPP, out _servicoList);
                    break;
                default://Condutor
                    mensagem = ServicosPorContatoViewListInfo.TryGetPorCondutor(cpfCnpj, dataInicio, dataFim, consultarSivWin, consultarSivPP, out _servicoList);
                    break;
            }

            // After a failed search the searched cpfCnpj and role are kept, but DadosEmpresa stays
            // null and QuantidadeServicos stays 0.
            if (!mensagem.Sucesso)
            {
                return;
            }

            //CARREGA OS DADOS DA ITL
            UnidadeOrganizacional principal = UnidadeOrganizacional.Get(ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _dadosEmpresa = principal;

            _quantidadeServicos = _servicoList.Count;

            // With no rows the searched cpfCnpj is kept and both names stay empty.
            if (_servicoList.Count == 0)
            {
                return;
            }

            // Contact fields come only from the first row, for the searched role, and replace the
            // caller's cpfCnpj text with the value stored in that row.
            switch (tipoContato)
            {
                case "Proprietario":
                    _cpfCnpjContato = _servicoList[0].ProprietarioCpfCnpj;
                    _nomeFantasiaContato = _servicoList[0].ProprietarioNomeFantasia;
                    _nomeRazaoSocialContato = _servicoList[0].ProprietarioRazaoSocial;
                    break;
                case "Contratante":
                    _cpfCnpjContato = _servicoList[0].ContratanteCpfCnpj;
                    _nomeFantasiaContato = _servicoList[0].ContratanteNomeFantasia;
                    _nomeRazaoSocialContato = _servicoList[0].ContratanteRazaoSocial;
                    break;
                default:
                    _cpfCnpjContato = _servicoList[0].CondutorCpfCnpj;
                    _nomeFantasiaContato = _servicoList[0].CondutorNomeFantasia;
                    _nomeRazaoSocialContato = _servicoList[0].CondutorRazaoSocial;
                    break;
            }
        }

        public static bool CanGetObject()
        {
            return Csla.ApplicationContext.User.IsInRole("ServicosPorContatoGet");
        }

        /// <summary>
        /// After an early return in the constructor, ServicoList and DadosEmpresa can still be null
        /// here.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            ObjectAdapter oa = new ObjectAdapter();
            System.Data.DataSet ds = new System.Data.DataSet("ServicosPorContatoDataSet");

            oa.Fill(ds, "ServicosPorContato", this);
            oa.Fill(ds, "ListaServicos", this.ServicoList);
            oa.Fill(ds, "DadosEmpresa", this.DadosEmpresa);

            return ds;
        }

        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            System.Data.DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
    }
}
