/*
 * Turns inspection-by-referral records into report rows and builds a picker list of client names.
 * ItensInspecoesIndicacao copies fields from either of two view child records into read-only
 * properties. It numbers each row with a sequence the caller supplies and marks cancelled services
 * in the description text. IndicacaoListValueAux is a read-only Id-to-name list loaded through the
 * CSLA data portal: the factory wraps the date range in FilterCriteria, DataPortal_Fetch opens the
 * connection, and ExecuteFetch runs the query and fills the list, starting with a catch-all entry.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Csla;
using Csla.Data;
using SIVRelatorios.Library.Util;
using OtimizaCoreSF;
using System.Data.SqlClient;
using SIVRelatorios.Library.Views.InspecoesIndicacao;
using SIVRelatorios.Library.InspecoesIndicacao;
using System.Data;
using SIVPP.Library;

namespace SIVRelatorios.Library.InspecoesIndicacao
{
		/// <summary>
		/// ItensInspecoesIndicacao! Nao utilizada para salvar
		/// </summary>
		public class ItensInspecoesIndicacao
		{
            /// <summary>
            /// Set only by the constructors; it also decides whether the cancellation suffix is
            /// added to the description.
            /// </summary>
            bool _cancelado;
            public bool Cancelado
            {
                get { return _cancelado; }
            }
            public string StatusServico
            {
                get { return _statusServico; }
            }
            /// <summary>
            /// Position given by whoever builds the rows, not read from the source record.
            /// </summary>
            public int Sequencial
            {
                get { return this._sequencial; }
            }
            public string Nomerazaosocial
            {
				get { return this._nomeRazaoSocial; }
                set { this._nomeRazaoSocial = value; }
			}
            
            /// <summary>
            /// An empty plate is replaced by "-" and that value is written back to the field, so
            /// later reads return "-" directly.
            /// </summary>
            public string Placa
            {
                get { if (_placa.Equals(string.Empty)) _placa = "-"; return _placa; }
            }
            /// <summary>
            /// Same "-" substitution and write-back as Placa.
            /// </summary>
            public string Chassi
            {
                get { if (_chassi.Equals(string.Empty)) _chassi = "-"; return _chassi; }
            }
            /// <summary>
            /// Same "-" substitution and write-back as Placa.
            /// </summary>
            public string MarcaModelo
            {
                get { if (_marcaModelo.Equals(string.Empty)) _marcaModelo = "-"; return _marcaModelo; }
            }
            public string TipoCsvNome
            {
                get { return _tipoServico; }
            }
            public string TipoLaudoNome
            {
                get { return _tipoLaudoNome; }
            }
            public decimal ValorServico
            {
                get { return this._valorServico; }
            }
            /// <summary>
            /// Prefixes the decimal's text with "R$ ". The number is formatted by decimal.ToString
            /// with the current culture, so 1500.5 gives "R$ 1500,5" under a Brazilian culture or
            /// "R$ 1500.5" under an invariant one.
            /// </summary>
            public string ValorServicoString
            {
                get { return string.Format("R$ {0}", _valorServico.ToString()); }
            }

            public decimal ValorBrutoServico
            {
                get { return this._valorBrutoServico; }
            }
            public string ValorBrutoServicoString
            {
                get { return string.Format("R$ {0}", _valorBrutoServico.ToString()); }
            }
            public DateTime AberturaDataHora
            {
                get { return _aberturaDataHora; }
            }
            public string AberturaDataHoraString
            {
                get { return _aberturaDataHora.ToString("dd/MM/yyy  HH:mm"); }
            }
            /// <summary>
            /// Left-pads the stored number with zeros to six characters: "42" becomes "000042".
            /// Values already six or more characters long are returned unchanged.
            /// </summary>
            public string ServicoNumeroString
            {
                get { return this._servicoNumero.ToString().PadLeft(6,'0'); }
            }

            /// <summary>
            /// Unlike Placa, the "-" here is returned without being stored. For any cancelled
            /// service this is never empty, because the constructor has already appended the
            /// suffix.
            /// </summary>
            public string PortariaSubGrupoNomeDescricaoServico
            {
                get 
                {
                    if (_portariaSubGrupoNomeDescricaoServico.Equals(string.Empty))
                        return "-".ToString();
                    else
                        return _portariaSubGrupoNomeDescricaoServico; 
                }
            }

            private string _chassi = string.Empty;
            private string _placa = string.Empty;
            private string _marcaModelo  = string.Empty;
            private string _tipoServico = string.Empty;
            private string _tipoLaudoNome = string.Empty;
            private string _servicoNumero = string.Empty;
            private string _nomeRazaoSocial = string.Empty;
            private string _statusServico = string.Empty;
            private decimal _valorServico;
            private decimal _valorBrutoServico;
            private DateTime _aberturaDataHora;
            private string _portariaSubGrupoNomeDescricaoServico = string.Empty;
            private int _sequencial;

            /// <summary>
            /// Builds a row from a SivWin view record. The numeric service number is turned into
            /// text so both constructors store it the same way, and StatusString becomes the
            /// status.
            /// </summary>
            public ItensInspecoesIndicacao(SIVRelatorios.Library.Views.InspecoesIndicacao.InspecoesIndicacaoSivWinViewChildInfo obj, int sequencial)
            {
                this._chassi = obj.Chassi;
                this._placa = obj.Placa;
                this._marcaModelo = obj.MarcaModelo;
                this._nomeRazaoSocial = obj.NomeRazaoSocial;
                this._servicoNumero = obj.ServicoNumero.ToString();
                this._tipoServico = obj.TipoCsvNome;
                this._valorServico = obj.ValorServico;
                this._valorBrutoServico = obj.ValorBrutoServico;
                this._tipoLaudoNome = obj.TipoLaudoNome;
                this._aberturaDataHora = obj.AberturaDataHora;
                this._sequencial = sequencial;
                this._statusServico = obj.StatusString;
                this._cancelado = obj.Cancelado;
                this._portariaSubGrupoNomeDescricaoServico = obj.PortariaSubGrupoNomeDescricao;

                // The suffix goes on the description rather than the status, so a report shows the
                // cancellation beside the service text. An empty description becomes just " -
                // SERVIÇO CANCELADO" and no longer falls back to "-".
                if(_cancelado)
                    _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";

            }

            /// <summary>
            /// Builds a row from a SivPP view record, whose fields have other names. NumeroOS is
            /// stored as given, DataAbertura becomes the opening time, and TipoServico fills both
            /// the service type and the report-type name.
            /// </summary>
            public ItensInspecoesIndicacao(SIVRelatorios.Library.Views.InspecoesIndicacao.InspecoesIndicacaoSivPPViewChildInfo obj, int sequencial)
            {
                this._chassi = obj.Chassi;
                this._placa = obj.Placa;
                this._marcaModelo = obj.MarcaModelo;
                this._nomeRazaoSocial = obj.NomeRazaoSocial;
                this._servicoNumero = obj.NumeroOS; 
                this._tipoServico = obj.TipoServico;
                this._valorServico = obj.ValorServico;
                this._valorBrutoServico = obj.ValorBrutoServico;
                this._tipoLaudoNome = obj.TipoServico;
                this._aberturaDataHora = obj.DataAbertura;
                this._sequencial = sequencial;
                this._statusServico = obj.StatusServico;
                this._cancelado = obj.Cancelado;
                this._portariaSubGrupoNomeDescricaoServico = obj.DescricaoServico;

                if (_cancelado)
                    _portariaSubGrupoNomeDescricaoServico += " - SERVIÇO CANCELADO";
            }
		}

        /// <summary>
        /// Id-to-name list of clients with inspections opened in a date range, used to choose one
        /// client or all of them.
        /// </summary>
        public class IndicacaoListValueAux : NameValueListBase<int, string>
        {
            /// <summary>
            /// Holds the range as text in the sortable "s" format (yyyy-MM-ddTHH:mm:ss), ready to
            /// be placed in the query string.
            /// </summary>
            [Serializable()]
            private class FilterCriteria
            {
                public string inicial = string.Empty;
                public string final = string.Empty;
                public FilterCriteria(DateTime Inicial, DateTime Final)
                {
                    this.inicial = Inicial.ToString("s");
                    // Moves the end to the last second of the final day so BETWEEN covers that
                    // whole day: a final value at midnight becomes 23:59:59 of the same day. A
                    // final value with a time part spills into the next day; 14:00 becomes
                    // 13:59:59 of the following day.
                    this.final = Final.AddDays(1).AddSeconds(-1).ToString("s");
                }

                public FilterCriteria()
                {
                }

            }

            #region Business Methods

            private IndicacaoListValueAux()
            {
                /* require use of factory method */
            }

            #endregion

            #region Factory Methods
           
            /// <summary>
            /// The CSLA data portal creates the instance through the private constructor and calls
            /// DataPortal_Fetch with these criteria.
            /// </summary>
            public static IndicacaoListValueAux GetIndicacaoListValue(DateTime inicial, DateTime final)
            {
                return Csla.DataPortal.Fetch<IndicacaoListValueAux>(new FilterCriteria(inicial,final));
            }
            #endregion

            #region Csla.Data.DataReader Methods

            /// <summary>
            /// List-changed events are switched off while rows are added, so bound controls are not
            /// notified once per item. They are switched back on after the connection is closed.
            /// </summary>
            private void DataPortal_Fetch(FilterCriteria criteria)
            {
                this.RaiseListChangedEvents = false;
                using (SqlConnection cn = new SqlConnection(Database.Connection))
                {
                    cn.Open();
                    ExecuteFetch(cn, criteria);
                }
                this.RaiseListChangedEvents = true;
            }


            private void ExecuteFetch(SqlConnection cn, FilterCriteria criteria)
            {
                string strFilter = string.Empty;

                // Excludes the LA and SA service types and sorts by name. That order also decides
                // which Id is kept when a name appears more than once.
                strFilter = string.Format(" WHERE (TipoServico <> 'LA' AND TipoServico <> 'SA') AND AberturaDataHora between '{0}' and '{1}' ORDER BY NomeRazaoSocial",
                    criteria.inicial, criteria.final);
                

                string strSql = strSql = string.Format("SELECT Id,NomeRazaoSocial FROM RelatoriosSivWinViewInspecoesIndicacao {0}", strFilter);

                using (SqlCommand cm = cn.CreateCommand())
                {
                    cm.CommandType = CommandType.Text;
                    cm.CommandText = strSql;
                    using (SafeDataReader dr = new SafeDataReader(cm.ExecuteReader()))
                    {
                        // The list is open for writing only while it is filled and is locked again
                        // afterwards.
                        base.IsReadOnly = false;
                        NameValuePair aux = new NameValuePair( 0, "TODOS" );
                        Add(aux);
                        while (dr.Read())
                        {
                            aux = new NameValuePair(dr.GetInt32("Id"), dr.GetString("NomeRazaoSocial"));
                            ContainsValue(dr.GetString("NomeRazaoSocial"));
                            // Names are kept unique: only the first Id read for each name is
                            // added, and later rows with the same name are dropped.
                            if (!ContainsValue(dr.GetString("NomeRazaoSocial")))
                            {
                                Add(aux);
                            }
                        }
                        base.IsReadOnly = true;
                    }
                }
            }

            private static bool Contains(string nome, List<string> list)
            {
                foreach (string aux in list)
                {
                    if (aux.Equals(nome))
                        return true;
                }
                return false;
            }

            #endregion


        }

}
