/*
 * Builds a read-only non-conformity report for a date range and report type. Everything runs
 * inside the private constructor, reached through GetServicosItensNaoConformidades. It formats the
 * dates and builds a filter condition from the range and type. It then loads the matching rows,
 * groups them by service number into TotalizadorNaoConformidade while counting, and reads the
 * organizational unit's company name into NomeItl. GetDataSetRepresentation flattens the object
 * and both lists into DataSet tables, and SaveXmlSchema writes that DataSet's schema to a file.
 */
using System;
using System.IO;
using System.Xml.Serialization;

using Csla;
using OtimizaCsla;
using OtimizaCsla.Data;

using SIVRelatorios.Library.Views.ServicosItensNaoConformidade;

namespace SIVRelatorios.Library.ServicosItensNaoConformidade
{
    [Serializable]
    public class ServicosItensNaoConformidade : ReadOnlyBase<ServicosItensNaoConformidade>
    {

        /// <summary>
        /// The constructor sets each DateTime together with its text copy, but the public setters
        /// change either one without updating the other.
        /// </summary>
        private DateTime _dataInicial = DateTime.MinValue;
        private string _dataInicialString = string.Empty;
        private DateTime _dataFinal = DateTime.MaxValue;
        private string _dataFinalString = string.Empty;
        
        private Enums.EnumTipoRelatorio _tipoRelatorio;
        private string _nomeItl = string.Empty;

        /// <summary>
        /// Created in the field initializer so it already exists when the constructor reaches
        /// ManipularItensServicoNaoConformidade, which adds to it.
        /// </summary>
        private TotalizadorNaoConformidadeList _totalizadorNaoConformidadeList = TotalizadorNaoConformidadeList.NewTotalizadorNaoConformidadeList();

        private ServicosItensNaoConformidadeListInfo _servicosItensNaoConformidade;
        /// <summary>
        /// _totalNaoConformidades holds the number of rows loaded, and _totalOSNaoConformidade the
        /// number of distinct service numbers among them.
        /// </summary>
        private int _totalNaoConformidades;
        private int _totalOSNaoConformidade;

        #region Propriedades

        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value; }
        }

        public string DataInicialString
        {
            get { return _dataInicialString; }
            set { _dataInicialString = value; }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string DataFinalString
        {
            get { return _dataFinalString; }
            set { _dataFinalString = value; }
        }

        public Enums.EnumTipoRelatorio TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        public string NomeItl
        {
            get { return _nomeItl; }
            set { _nomeItl = value; }
        }

        public int TotalNaoConformidades
        {
            get { return _totalNaoConformidades; }
            set { _totalNaoConformidades = value; }
        }

        public int TotalOsNaoConformidade
        {
            get { return _totalOSNaoConformidade; }
            set { _totalOSNaoConformidade = value; }
        }

        /// <summary>
        /// XmlIgnore keeps XmlSerializer from writing the two lists; GetDataSetRepresentation still
        /// exports both.
        /// </summary>
        [XmlIgnore]
        public TotalizadorNaoConformidadeList TotalizadorNaoConformidade
        {
            get { return _totalizadorNaoConformidadeList; }
        }

        protected override object GetIdValue()
        {
            return _totalNaoConformidades;
        }

        [XmlIgnore]
        public ServicosItensNaoConformidadeListInfo ServicosItensNaoConformes
        {
            get { return _servicosItensNaoConformidade; }
        }

        #endregion

        /// <summary>
        /// Only a role check; the factory below does not call it.
        /// </summary>
        public static bool CanGetObject()
        {
            return ApplicationContext.User.IsInRole("NaoConfGet");
        }

        public static ServicosItensNaoConformidade GetServicosItensNaoConformidades(DateTime dataInicial, DateTime dataFinal, Enums.EnumTipoRelatorio tipoRelatorio)
        {
            return new ServicosItensNaoConformidade(dataInicial, dataFinal, tipoRelatorio);
        }

        /// <summary>
        /// A returned instance is already fully loaded. In "dd/MM/yyyy" the '/' is replaced by the
        /// current culture's date separator.
        /// </summary>
        private ServicosItensNaoConformidade(DateTime dataInicial, DateTime dataFinal, Enums.EnumTipoRelatorio tipoRelatorio)
        {
            _dataInicial = dataInicial;
            _dataInicialString = dataInicial.ToString("dd/MM/yyyy");

            _dataFinal = dataFinal;
            _dataFinalString = dataFinal.ToString("dd/MM/yyyy");

            _tipoRelatorio = tipoRelatorio;
            ObterItens();
        }

        /// <summary>
        /// The query and totals come first; the organizational unit named in ParametrosOperacionais
        /// is then read only for its NomeRazaoSocial.
        /// </summary>
        private void ObterItens()
        {
            FiltrarServicoItemComNaoConformidade();

            PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional principal = PrincipalLibrary.UnidadesOrganizacionais.UnidadeOrganizacional.Get(SIV.Library.Parametros.ParametrosOperacionais.Instance.IdUnidadeOrganizacional);
            _nomeItl = principal.NomeRazaoSocial;
        }

        private void FiltrarServicoItemComNaoConformidade()
        {
            
            // Condition text with no SELECT; {0} and {1} receive the range bounds, and the two
            // status tests apply to every report type.
            string sql = " AberturaDataHora BETWEEN '{0}' AND '{1}' AND Status <> 2 AND StatusInspecoes = 2";

            // Format "s" gives culture-independent yyyy-MM-ddTHH:mm:ss text.
            string dataInicial = _dataInicial.ToString("s");
            // Moves the upper bound to the last second of the final day, so a final date at
            // midnight becomes 23:59:59 of that day and BETWEEN covers it whole. A final date on
            // DateTime.MaxValue's last day makes AddDays throw ArgumentOutOfRangeException.
            string dataFinal = (_dataFinal.AddDays(1).AddSeconds(-1)).ToString("s");

            sql = string.Format(sql, dataInicial, dataFinal);

            // Each named type adds one TipoServico condition. CI combines SR and LD rows minus
            // some TipoCsvSerproNome/TipoCsvNome values, and CVC and CPSV narrow CD rows by
            // CertificadoTipo. Any other value falls to default, which keeps all but LA and SA.
            switch (_tipoRelatorio)
            {
                case Enums.EnumTipoRelatorio.LaudoGeral:
                    sql += " AND TipoServico = 'LG' ";
                    break;

                case Enums.EnumTipoRelatorio.Denatran:
                    sql += " AND TipoServico = 'LD'  ";
                    break;

                case Enums.EnumTipoRelatorio.SISCSV:
                    sql += " AND TipoServico = 'SR'  ";
                    break;

                case Enums.EnumTipoRelatorio.LaudoOnline:
                    sql += " AND TipoServico = 'LS'  ";
                    break;

                case Enums.EnumTipoRelatorio.CI:
                    sql += "AND ((TipoServico = 'SR' AND TipoCsvSerproNome<> 'ANTT' AND TipoCsvSerproNome<> 'MERCOSUL' AND TipoCsvSerproNome <> 'BASCULANTE PERIÓDICO') OR (TipoServico = 'LD' AND TipoCsvNome<> 'ANTT' AND TipoCsvNome<> 'MERCOSUL'))";
                    break;

                case Enums.EnumTipoRelatorio.CVC:
                    sql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CVC'  ";
                    break;

                case Enums.EnumTipoRelatorio.CPSV:
                    sql += " AND TipoServico = 'CD' AND CertificadoTipo = 'CPSV'  ";
                    break;
                
                default:
                    sql += " AND (TipoServico <> 'LA' AND TipoServico <> 'SA') ";
                    break;
            }

            _servicosItensNaoConformidade = ServicosItensNaoConformidadeListInfo.GetServicoNaoConformidadeListInfo(sql);

            ManipularItensServicoNaoConformidade();
        }

        /// <summary>
        /// Groups rows by ServicoNumeroString. GetBy returns null for a number not yet seen, so one
        /// child is created per distinct number and counted. Rows numbered A, A, B give two
        /// children, _totalOSNaoConformidade 2 and _totalNaoConformidades 3.
        /// </summary>
        private void ManipularItensServicoNaoConformidade()
        {
            TotalizadorNaoConformidadeChild totalizadorNaoConformidadeChild = null;

            foreach (ServicosItensNaoConformidadeChildInfo item in _servicosItensNaoConformidade)
            {
                string servicoNumero = item.ServicoNumeroString;
                totalizadorNaoConformidadeChild = _totalizadorNaoConformidadeList.GetBy(item.ServicoNumeroString);

                if (totalizadorNaoConformidadeChild == null)
                {
                    totalizadorNaoConformidadeChild = TotalizadorNaoConformidadeChild.NewTotalizadorPortariaChild(item.ServicoNumeroString, 0);
                    totalizadorNaoConformidadeChild.ServicoNumero = servicoNumero;
                    
                    _totalizadorNaoConformidadeList.Add(totalizadorNaoConformidadeChild);
                    _totalOSNaoConformidade++;                    
                }
            }

            _totalNaoConformidades = _servicosItensNaoConformidade.Count;
        }

        /// <summary>
        /// Builds one table for this object's own properties, one for the totalizer list and one
        /// for the raw rows.
        /// </summary>
        public System.Data.DataSet GetDataSetRepresentation()
        {
            ObjectAdapter oa = new ObjectAdapter();
            System.Data.DataSet ds = new System.Data.DataSet("ServicosItensNaoConformidadeDataSet");

            oa.Fill(ds, "ServicosItensNaoConformidade", this);
            oa.Fill(ds, "TotalizadorNaoConformidade", this.TotalizadorNaoConformidade);
            oa.Fill(ds, "ListaServicos", this.ServicosItensNaoConformes);

            return ds;
        }

        public System.Data.DataSet SaveXmlSchema(string fileName)
        {
            // An existing file is deleted before the schema of a freshly built DataSet is written;
            // that DataSet is returned.
            if (File.Exists(fileName))
            {
                File.Delete(fileName);
            }

            System.Data.DataSet ds = GetDataSetRepresentation();
            ds.WriteXmlSchema(fileName);
            return ds;
        }
    }
}
