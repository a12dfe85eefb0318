/*
 * Holds one report line built from either of two view row types, copying order, vehicle,
 * indicacao, attendant, value and invoice data into fields that are exposed only through getters.
 * Both constructors follow the same rules. When the numeric invoice number is not positive, the
 * NFSE number is used instead. A cancelled row gets a cancellation suffix on its portaria text.
 * ConcatenarPortariaInmetro can then be called on an existing row to add more service types to
 * that same text, keeping the suffix last.
 */
using System;
using System.Linq;
using Otimiza.Csla;
using SIVRelatorios.Library.Views.FechamentoCaixaPorServico;
using SIVPP.Library.Principal.Cliente;

namespace SIVRelatorios.Library.FechamentoCaixaPorServico
{
    [Serializable]
    public class ItensFechamentoCaixaPorServico
    {
        #region Propriedades

        /// <summary>
        /// Composite format with the C specifier, so money strings follow the current culture's
        /// currency symbol and decimal places.
        /// </summary>
        private const string FORMATAR_MOEDA = "{0:C}";

        private decimal _valorLiquidoServico;

        public string NumeroOrdemServico
        {
            get { return _numeroOrdemServico; }
        }
        public string NumeroOrdemServicoString
        {
            // Pads the order number on the left with zeros to six characters, so "123" becomes
            // "000123". A value already six or more characters long comes back unchanged. ToString
            // on a string returns the same text.
            get { return _numeroOrdemServico.ToString().PadLeft(6, '0'); }
        }
        public string PortariaSubGrupoProjetoTipoServico
        {
            get { return _portariaSubGrupoProjetoTipoServico; }
        }
        public string TipoCsvTipoLaudoProjeto
        {
            get { return _tipoCsvTipoLaudoProjeto; }
        }
        public string PortariaInmetro
        {
            get { return _portariaInmetro; }
        }
        public string TipoCsvNome
        {
            get { return _tipoCsvNome; }
        }
        public string SubGrupo
        {
            get { return _subGrupo; }
        }
        public string TipoLaudoNome
        {
            get { return _tipoLaudoNome; }
        }
        public string NomeProjeto
        {
            get { return _nomeProjeto; }
        }
        public string ProjetoSisLitIdentificacao
        {
            get { return _projetoSisLitIdentificacao; }
        }
        public string MarcaModelo
        {
            get { return _marcaModelo; }
        }
        public string Placa
        {
            get { return _placa; }
        }
        public string Chassi
        {
            get { return _chassi; }
        }
        public string PlacaOuChassi
        {
            // A null or empty plate falls back to the chassis, which may itself be empty.
            get { return (string.IsNullOrEmpty(_placa)) ? _chassi : _placa; }
        }
        public string PlacaEChassi
        {
            // The escaped format puts a single backslash between the parts: plate "P1" and chassis
            // "C1" give "P1 \ C1". With no plate, only the chassis is returned.
            get { return (string.IsNullOrEmpty(_placa)) ? _chassi : string.Format("{0} \\ {1}", _placa, _chassi); }
        }
        public string Indicacao
        {
            get { return _indicacao; }
        }
        public string OrdemServicoEmitidoUsuarioNome
        {
            get { return _ordemServicoEmitidoUsuarioNome; }
        }
        public decimal ValorLiquidoServico
        {
            get { return _valorLiquidoServico; }
        }
        public string ValorLiquidoServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorLiquidoServico); }
        }
        private decimal _valorBrutoServico;
        
        public decimal ValorBrutoServico
        {
            get { return _valorBrutoServico; }
        }
        public string ValorBrutoServicoString
        {
            get { return string.Format(FORMATAR_MOEDA, _valorBrutoServico); }
        }
        public string TipoServico
        {
            get { return _tipoServico; }
        }

        private bool _cancelado;

        public bool Cancelado
        {
            get { return _cancelado; }
        }

        public string AberturaDataHora
        {
            get { return _aberturaDataHora; }
        }

        public int Sequencial
        {
            get { return _sequencial; }
        }

        public string TipoVeiculo
        {
            get { return _tipoVeiculo; }
        }

        public string NumeroNotaFiscal
        {
            get { return _numeroNotaFiscal; }
        }

        /// <summary>
        /// Defaults to empty so the getters return text before the constructor assigns anything;
        /// the constructors then overwrite these from the view row.
        /// </summary>
        private string _numeroOrdemServico = string.Empty;
        private string _portariaSubGrupoProjetoTipoServico = string.Empty;
        private string _tipoCsvTipoLaudoProjeto = string.Empty;
        private string _portariaInmetro = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _subGrupo = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _nomeProjeto = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _marcaModelo = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _indicacao = string.Empty;
        private string _ordemServicoEmitidoUsuarioNome = string.Empty;
        private string _tipoServico = string.Empty;
        private string _aberturaDataHora = string.Empty;
        /// <summary>
        /// Starts at 1, but each constructor replaces it with the caller's sequential number.
        /// </summary>
        private int _sequencial = 1;
        private string _tipoVeiculo = string.Empty;
        private string _numeroNotaFiscal = string.Empty;
        #endregion

        #region Construtor

        /// <summary>
        /// Copies a row of the first view type. The same item.TipoServico feeds both
        /// TipoCsvTipoLaudoProjeto and TipoServico. The Inmetro portaria, CSV name, subgroup, laudo
        /// type, project and SisLit fields are set to empty here.
        /// </summary>
        public ItensFechamentoCaixaPorServico(FechamentoCaixaPorServicoSIVPPViewChild item, int sequencial)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _tipoCsvTipoLaudoProjeto = item.TipoServico;
            _portariaInmetro = string.Empty;
            _tipoCsvNome = string.Empty;
            _subGrupo = string.Empty;
            _tipoLaudoNome = string.Empty;
            _nomeProjeto = string.Empty;
            _projetoSisLitIdentificacao = string.Empty;
            _marcaModelo = item.MarcaModelo;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _indicacao = item.Indicacao;
            _ordemServicoEmitidoUsuarioNome = item.OrdemServicoEmitidoUsuarioNome;
            _valorLiquidoServico = item.ValorLiquidoServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _tipoServico = item.TipoServico;
            _aberturaDataHora = item.DataAbertura;
            _cancelado = item.Cancelado;

            _sequencial = sequencial;
            _tipoVeiculo = item.TipoVeiculo;

            // A positive numeric invoice number is turned into text. Otherwise the NFSE number
            // text is taken as is, so 0 with NumeroNFSE "55" yields "55".
            if (item.NumeroNotaFiscal > 0)
            {
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            }
            else
            {
                _numeroNotaFiscal = item.NumeroNFSE;
            }

            // The grouping text starts as the Inmetro portaria and is the only field
            // ConcatenarPortariaInmetro later changes.
            _portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;

            if (item.Cancelado)
            {
                // Cancelled rows carry the marker as a suffix, so "P1" becomes "P1 - SERVIÇO
                // CANCELADO". ConcatenarPortariaInmetro relies on this exact text to strip the
                // marker and add it back.
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", _portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            }
        }

        /// <summary>
        /// The body matches the other constructor line for line, so any change to the mapping has
        /// to be made in both for rows from either source to come out alike.
        /// </summary>
        public ItensFechamentoCaixaPorServico(FechamentoCaixaPorServicoSivWinViewChild item, int sequencial)
        {
            _numeroOrdemServico = item.NumeroOrdemServicoString;
            _tipoCsvTipoLaudoProjeto = item.TipoServico;
            _portariaInmetro = string.Empty;
            _tipoCsvNome = string.Empty;
            _subGrupo = string.Empty;
            _tipoLaudoNome = string.Empty;
            _nomeProjeto = string.Empty;
            _projetoSisLitIdentificacao = string.Empty;
            _marcaModelo = item.MarcaModelo;
            _placa = item.Placa;
            _chassi = item.Chassi;
            _indicacao = item.Indicacao;
            _ordemServicoEmitidoUsuarioNome = item.OrdemServicoEmitidoUsuarioNome;
            _valorLiquidoServico = item.ValorLiquidoServico;
            _valorBrutoServico = item.ValorBrutoServico;
            _tipoServico = item.TipoServico;
            _aberturaDataHora = item.DataAbertura;
            _cancelado = item.Cancelado;

            _sequencial = sequencial;
            _tipoVeiculo = item.TipoVeiculo;

            if (item.NumeroNotaFiscal > 0)
            {
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            }
            else
            {
                _numeroNotaFiscal = item.NumeroNFSE;
            }

            _portariaSubGrupoProjetoTipoServico = item.PortariaInmetro;

            if (item.Cancelado)
            {
                _portariaSubGrupoProjetoTipoServico = string.Format("{0} - {1}", _portariaSubGrupoProjetoTipoServico, "SERVIÇO CANCELADO");
            }
        }
        

        /// <summary>
        /// Appends another service type to the grouping text with a slash separator, so one row can
        /// list several types.
        /// </summary>
        public void ConcatenarPortariaInmetro(string tipoServico)
        {
            // This is a substring check, so a type already present anywhere in the text, even
            // inside a longer entry, is not added again. tipoServico must not be null, because
            // string.Contains throws on null.
            if (_portariaSubGrupoProjetoTipoServico.Contains(tipoServico))
                return;

            if (!_cancelado)
            {
                // "P1" plus "P2" gives "P1/P2".
                _portariaSubGrupoProjetoTipoServico = string.Format("{0}/{1}", _portariaSubGrupoProjetoTipoServico, tipoServico);
            }
            else
            {
                // Strips the cancellation suffix, appends the type and adds the suffix back so it
                // stays last: "P1 - SERVIÇO CANCELADO" plus "P2" gives "P1/P2 - SERVIÇO
                // CANCELADO".
                _portariaSubGrupoProjetoTipoServico = string.Format("{0}/{1} - {2}", _portariaSubGrupoProjetoTipoServico.Replace(" - SERVIÇO CANCELADO", string.Empty), tipoServico, "SERVIÇO CANCELADO");
            }
        }



        #endregion
        
    }
}
