/* 
/////////////////////////////////////////////////////////////////////////////////
// UMBRELLA RELATÓRIOS - ARQUITETURA BASEADA NO FRAMEWORK CSLA.NET VERSÃO 4.0. //
/////////////////////////////////////////////////////////////////////////////////
*/

using System;
using System.Data;
using System.Data.SqlClient;
using System.Collections.Generic;
using Csla.Data;
using Csla;

namespace SIVRelatorios.Library.Views.FechamentoCaixaPorServico
{    
	/// <summary>
	/// Item 4.1 do Menu de Relatórios - Filha do List Parent 
    /// FechamentoCaixaPorServico_View da Base do 
    /// Site de Relatórios.
	/// Leiaute = SIVPP/Financeiro/FechamentoCaixaPorServico/FechamentoCaixaPorServico.xml
	/// DataGridView = SIVPP/Financeiro/FechamentoCaixaPorServico/FechamentoCaixaPorServicoRDLC.rdlc
	/// </summary>
    [Serializable]
    public class FechamentoCaixaPorServicoSIVPPViewChild : BusinessBase<FechamentoCaixaPorServicoSIVPPViewChild>
    {
        #region Atributos

        /// <summary>
        /// Every field is set once by FetchObject from one reader row. The string fields start
        /// empty, so the getters' checks against string.Empty never see null. Here the order number
        /// is held as text, so the padded property below pads that text as it came from the view.
        /// </summary>
        private string _numeroOrdemServico = string.Empty;
        private string _tipoServico = string.Empty;
        private string _situacao = string.Empty;
        private DateTime _aberturaDataHora;
        private string _marcaModelo = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _indicacao = string.Empty;
        private string _ordemServicoEmitidoUsuarioNome = string.Empty;
        private decimal _valorLiquidoServico;
        private decimal _valorBrutoServico;
        private string _tipoVeiculo = string.Empty;
        private string _portariaInmetro = string.Empty;
        private string _numeroNFSE = string.Empty;
        private int _numeroNotaFiscal = 0;

        #endregion

        #region Atributos Públicos

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }

        /// <summary>
        /// Retorna a ordem de servico com 6 digitos.
        /// </summary>
        public string NumeroOrdemServicoString
        {
            // PadLeft adds leading zeros until the text is at least six characters long, so "123"
            // becomes "000123". A value that already has six or more characters, such as
            // "1234567", is returned unchanged.
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }

        /// <summary>
        /// Retorna tipo servico - caso seja vazio retorna '-' para o relatorio.
        /// </summary>
        public string TipoServico
        {
            // The first read of an empty value stores "-" back into the field. Later reads, and
            // AlterarItemCancelado, then work with "-" rather than an empty string.
            get 
            {
                if (_tipoServico.Equals(string.Empty))
                {
                    _tipoServico = "-";
                }

                return _tipoServico; 
            }
        }

        public string Situacao
        {
            get { return _situacao; }
        }

        public bool Cancelado
        {
            get 
            {
                // The check is an exact, case-sensitive comparison, so only the status text "CA"
                // marks the row as cancelled; "ca" or "CA " give false.
                if (_situacao.Equals("CA"))
                {
                    return true;
                }

                return false;
            }
        }

        public string DataAbertura
        {
            // Only the date part is kept, in day/month/year order, and the time is dropped. In a
            // .NET custom format the "/" becomes the current culture's date separator.
            get { return _aberturaDataHora.ToString("dd/MM/yyyy"); }
        }

        /// <summary>
        /// Retorna MarcaModelo - caso seja vazio retorna '-' para o relatorio.
        /// </summary>
        public string MarcaModelo
        {
            get 
            {
                // Unlike the other getters, this one also treats null as empty. It stores "-" in
                // the field the first time it is read.
                if (string.IsNullOrEmpty(_marcaModelo))
                {
                    _marcaModelo = "-";
                }

                return _marcaModelo; 
            }
        }

        /// <summary>
        /// Retorna Placa - caso seja vazio retorna '-' para o relatorio.
        /// </summary>
        public string Placa
        {
            get 
            {
                // This getter returns "-" without writing to _placa. PlacaOuChassi can therefore
                // still see an empty plate and fall back to the chassis.
                if (_placa.Equals(string.Empty))
                {
                    return "-";
                }

                return _placa; 
            }
        }

        /// <summary>
        /// Retorna Chassi - caso seja vazio retorna '-' para o relatorio.
        /// </summary>
        public string Chassi
        {
            get 
            {
                // This getter writes "-" into _chassi. On a row with no plate, PlacaOuChassi
                // returns an empty string if Chassi has not been read yet, and "-" if it has.
                if (_chassi.Equals(string.Empty))
                {
                    _chassi = "-";
                }

                return _chassi; 
            }
        }

        /// <summary>
        /// Retorna Placa caso exista, caso contrario retorna Chassi.
        /// </summary>
        public string PlacaOuChassi
        {
            get 
            {
                // The plate wins whenever it has text: plate "ABC1234" gives "ABC1234". An empty
                // plate gives whatever _chassi holds at that moment.
                if (string.IsNullOrEmpty(_placa))
                {
                    return _chassi;
                }
                else
                {
                    return _placa;
                }
            }
        }

        /// <summary>
        /// Retorna Indicacao - caso seja vazio retorna 'Sem Indicação' para o relatorio.
        /// </summary>
        public string Indicacao
        {
            get 
            {
                // "Sem Indicação" is stored into the field on the first read of an empty value, so
                // later reads return it directly.
                if (_indicacao.Equals(string.Empty))
                {
                    _indicacao = "Sem Indicação";
                }

                return _indicacao; 
            }
        }

        /// <summary>
        /// Retorna Usuario - caso seja vazio retorna '-' para o relatorio.
        /// </summary>
        public string OrdemServicoEmitidoUsuarioNome
        {
            get 
            {
                // An empty user name is replaced by "-" and kept in the field.
                if (_ordemServicoEmitidoUsuarioNome.Equals(string.Empty))
                {
                    _ordemServicoEmitidoUsuarioNome = "-";
                }

                return _ordemServicoEmitidoUsuarioNome; 
            }
        }

        public decimal ValorLiquidoServico
        {
            get { return _valorLiquidoServico; }
        }

        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }

        /// <summary>
        /// Retorna tipo veiculo.
        /// </summary>
        public string TipoVeiculo
        {
            get 
            {
                return _tipoVeiculo;
            }
        }

        /// <summary>
        /// Portaria generica para varios projetos.
        /// </summary>
        public string PortariaInmetro
        {
            // This value comes from the view's "Descricao" column, not from a column named
            // PortariaInmetro.
            get { return _portariaInmetro; }
        }

        public string NumeroNFSE
        {
            get { return _numeroNFSE; }
        }

        public int NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }
        #endregion

        #region Fetch

        #region Factory Methods

        /// <summary>
        /// The list calls this once per row after Read returned true. The reader must already be on
        /// the row to copy.
        /// </summary>
        internal static FechamentoCaixaPorServicoSIVPPViewChild GetFechamentoCaixaPorServicoSIVPPViewChild(SafeDataReader dr)
        {
            return new FechamentoCaixaPorServicoSIVPPViewChild(dr);
        }

        #endregion //Factory Methods

        /// <summary>
        /// The constructor is private, so this factory is the only way to build an item, and every
        /// item is filled from a reader.
        /// </summary>
        private FechamentoCaixaPorServicoSIVPPViewChild(SafeDataReader dr)
        {
            Fetch(dr);
        }


        private void Fetch(SafeDataReader dr)
        {
            this.FetchObject(dr);
            
        }

        /// <summary>
        /// Each column is read by name, so every name listed must exist in the view. With
        /// SafeDataReader, null strings come back as empty, null numbers as 0 and null dates as the
        /// default date. Those empty strings are what the placeholder getters test for.
        /// </summary>
        private void FetchObject(SafeDataReader dr)
        {
            _numeroOrdemServico = dr.GetString("NumeroOrdemServico");
            _tipoServico = dr.GetString("TipoServico");            
            _situacao = dr.GetString("Situacao");
            _aberturaDataHora = dr.GetDateTime("AberturaDataHora");
            _marcaModelo = dr.GetString("MarcaModelo");            
            _placa = dr.GetString("Placa");
            _chassi = dr.GetString("Chassi");
            _indicacao = dr.GetString("Indicacao");
            _ordemServicoEmitidoUsuarioNome = dr.GetString("OrdemServicoEmitidoUsuarioNome");            
            _valorLiquidoServico = dr.GetDecimal("ValorLiquidoServico");
            _valorBrutoServico = dr.GetDecimal("ValorBrutoServico");
            _tipoVeiculo = dr.GetString("TipoVeiculo");
            _numeroNFSE = dr.GetString("NumeroNFSE");
            _numeroNotaFiscal = dr.GetInt32("NumeroNotaFiscal");
            _portariaInmetro = dr.GetString("Descricao");
        }
        #endregion //Fetch

        #region Metodos

        /// <summary>
        /// Informa ao usuário se foi cancelado
        /// </summary>
        public void AlterarItemCancelado()
        {
            // The suffix is appended to whatever _tipoServico holds. "Vistoria" becomes "Vistoria
            // - SERVIÇO CANCELADO", and a call after TipoServico replaced an empty value gives "-
            // - SERVIÇO CANCELADO". Each call appends again, and nothing here checks Cancelado
            // first.
            _tipoServico = string.Format("{0} - {1}", _tipoServico, "SERVIÇO CANCELADO");
        }

        #endregion //Metodos

        #region Propriedades Obrigatorias do Csla

        /// <summary>
        /// The identity is the order number text alone. The list is ordered by order number and
        /// then by service type, so several rows may carry the same id.
        /// </summary>
        protected override object GetIdValue()
        {
            return _numeroOrdemServico;
        }

        #endregion //Propriedades Obrigatorias do Csla


    }
}
