/*
 * Rows and totals for a cash-closing report grouped by invoice. A row is built from one of two
 * view child types, and the sequence number and invoice fields are copied in. Service values start
 * at zero and grow only through Concatenar, which also appends further service numbers, portarias
 * and plate/chassis pairs to the same row. Display properties turn empty values, cancellations,
 * dates and amounts into report text. Separate totalizer types hold tax withholding totals and
 * per-contratante counts and shares, with name lookups on the contratante list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal;
using SIV.Library.SIV.Misc;

namespace SIVRelatorios.Library.FechamentoCaixaPorNotaFiscal
{
    /// <summary>
    /// One report line per invoice. Each string property with a "String" suffix formats the
    /// matching decimal as currency.
    /// </summary>
    [Serializable]
    public class ItensFechamentoCaixaPorNotaFiscal
    {
        private int _sequencial;
        private string _servicoNumero = string.Empty;
        private string _dataAbertura = string.Empty;
        private string _portaria = string.Empty;
        private string _tipoCsvNome = string.Empty;
        private string _subGrupoDescricao = string.Empty;
        private string _tipoLaudoNome = string.Empty;
        private string _nomeProjeto = string.Empty;
        private string _projetoSisLitIdentificacao = string.Empty;
        private string _portariaSubGrupoProjetoTipoServico = string.Empty;
        private string _tipoCSVLaudoProjeto = string.Empty;
        private string _placa = string.Empty;
        private string _chassi = string.Empty;
        private string _numeroNotaFiscal = string.Empty;
        private const string FORMATAR_MOEDA = "{0:C}";
        private decimal _valorBrutoNotaFiscal = 0;
        private decimal _valorLiquidoNotaFiscal = 0;
        private decimal _valorBrutoServico = 0;
        private decimal _valorLiquidoServico = 0;
        private bool _iSSRetido = false;
        private decimal _valorISS = 0;
        private decimal _valorIR = 0;
        private decimal _valorPIS = 0;
        private decimal _valorCOFINS = 0;
        private decimal _valorCS = 0;
        private bool _cancelado = false;
        private string _cpfCnpj = string.Empty;
        private string _nomeRazaoSocial = string.Empty;
        private bool _notaFiscalCancelada = false;
        private string _placaEChassi = string.Empty;
        private DateTime _dataEmissao = DateTime.MinValue;
        private DateTime _dataVencimento = DateTime.MinValue;
        /// <summary>
        /// A fresh Guid is drawn for each instance, so two rows built from the same view item still
        /// get different ids.
        /// </summary>
        private Guid _registroId = Guid.NewGuid();

        public int Sequencial => _sequencial;

        /// <summary>
        /// Null or empty service numbers display as "-". Otherwise the text is returned as stored,
        /// including any " / " parts appended by Concatenar.
        /// </summary>
        public string ServicoNumeroString
        {
            get
            {
                if ( string.IsNullOrEmpty( _servicoNumero ) )
                {
                    return "-";
                }

                return _servicoNumero.ToString();
            }
        }
        public string DataAbertura => _dataAbertura;
        public string Portaria => _portaria;
        public string TipoCsvNome => _tipoCsvNome;
        public string SubGrupoDescricao => _subGrupoDescricao;
        public string TipoLaudoNome => _tipoLaudoNome;
        public string ProjetoSisLitIdentificacao => _projetoSisLitIdentificacao;
        public string NomeProjeto => _nomeProjeto;
        /// <summary>
        /// Four cases. Non-empty text with the invoice not canceled returns the text. Non-empty
        /// text with the invoice canceled returns the text plus " - Nota Fiscal Cancelada". Empty
        /// text with the invoice canceled returns just "Nota Fiscal Cancelada", because that format
        /// string has no placeholder. Empty text with the invoice not canceled returns " - ". A
        /// canceled service has already had " - SERVIÇO CANCELADO" appended in the constructor, so
        /// the text is non-empty.
        /// </summary>
        public string PortariaSubGrupoProjetoTipoServico
        {
            get
            {
                if ( !string.IsNullOrEmpty( _portariaSubGrupoProjetoTipoServico ) )
                {
                    if ( !NotaFiscalCancelada )
                    {
                        return _portariaSubGrupoProjetoTipoServico;
                    }
                    else
                    {
                        return string.Format( "{0} - Nota Fiscal Cancelada", _portariaSubGrupoProjetoTipoServico );
                    }
                }
                else
                {
                    if ( NotaFiscalCancelada )
                    {
                        return string.Format( "Nota Fiscal Cancelada", _portariaSubGrupoProjetoTipoServico );
                    }
                }

                return " - ";
            }
        }

        public string TipoCSVLaudoProjeto => _tipoCSVLaudoProjeto;
        public string Placa => _placa;
        public string Chassi => _chassi;
        /// <summary>
        /// The arguments are swapped against the placeholders, so the plate prints first, then " /
        /// ", then the chassis.
        /// </summary>
        public string PlacaOuChassi => string.Format( "{1} / {0}", _chassi, _placa );
        public string NumeroNotaFiscal { get => _numeroNotaFiscal; set => _numeroNotaFiscal = value; }
        public decimal ValorBrutoNotaFiscal { get => _valorBrutoNotaFiscal; set => _valorBrutoNotaFiscal = value; }
        public string ValorBrutoNotaFiscalString => string.Format( FORMATAR_MOEDA, _valorBrutoNotaFiscal );
        public decimal ValorBrutoServico { get => _valorBrutoServico; set => _valorBrutoServico = value; }
        public string ValorBrutoServicoString => string.Format( FORMATAR_MOEDA, _valorBrutoServico );
        public decimal ValorLiquidoServico { get => _valorLiquidoServico; set => _valorLiquidoServico = value; }
        public decimal ValorLiquidoNotaFiscal { get => _valorLiquidoNotaFiscal; set => _valorLiquidoNotaFiscal = value; }
        public string ValorLiquidoNotaFiscalString => string.Format( FORMATAR_MOEDA, _valorLiquidoNotaFiscal );
        public bool IssRetido => _iSSRetido;
        public string ValorLiquidoServicoString => string.Format( FORMATAR_MOEDA, _valorLiquidoServico );
        public string IssRetidoString
        {
            get
            {
                if ( _iSSRetido == false )
                {
                    return "Não";
                }

                return "Sim";
            }
        }
        public decimal ValorIss { get => _valorISS; set => _valorISS = value; }
        public string ValorIssString => string.Format( FORMATAR_MOEDA, _valorISS );
        public decimal ValorIR { get => _valorIR; set => _valorIR = value; }
        public string ValorIRString => string.Format( FORMATAR_MOEDA, _valorIR );
        public decimal ValorPIS { get => _valorPIS; set => _valorPIS = value; }
        public string ValorPISString => string.Format( FORMATAR_MOEDA, _valorPIS );
        public decimal ValorCOFINS { get => _valorCOFINS; set => _valorCOFINS = value; }
        public string ValorCOFINSString => string.Format( FORMATAR_MOEDA, _valorCOFINS );
        public decimal ValorCS { get => _valorCS; set => _valorCS = value; }
        public string ValorCSString => string.Format( FORMATAR_MOEDA, _valorCS );
        public bool Cancelado => _cancelado;
        /// <summary>
        /// Only an exact empty string is replaced by " - "; a null value is returned as null.
        /// </summary>
        public string CpfCnpj
        {
            get
            {
                if ( _cpfCnpj == string.Empty )
                {
                    return " - ";
                }

                return _cpfCnpj;
            }
        }
        public string NomeRazaoSocial
        {
            get
            {
                if ( _nomeRazaoSocial == string.Empty )
                {
                    return " - ";
                }

                return _nomeRazaoSocial;
            }
        }
        public bool NotaFiscalCancelada => _notaFiscalCancelada;
        public string PlacaEChassi => _placaEChassi;
        public DateTime DataEmissao => _dataEmissao;
        public DateTime DataVencimento => _dataVencimento;
        /// <summary>
        /// A date left at DateTime.MinValue prints as 01/01/0001. The "/" in the pattern is
        /// replaced by the current culture's date separator.
        /// </summary>
        public string DataEmissaoString => _dataEmissao.ToString( "dd/MM/yyyy" );
        public string DataVencimentoString => _dataVencimento.ToString( "dd/MM/yyyy" );
        public Guid RegistroId => _registroId;

        /// <summary>
        /// Builds a row from the SIVPP view. Portaria, subgroup, laudo and project fields stay
        /// empty, and the view's Portaria alone fills the combined portaria text. The service
        /// number is copied as is.
        /// </summary>
        public ItensFechamentoCaixaPorNotaFiscal( SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal.FechamentoCaixaPorNotaFiscalSIVPPViewChild item, int sequencial )
        {
            _sequencial = sequencial;
            _servicoNumero = item.NumeroOrdemServico;
            _dataAbertura = item.DataAbertura;
            _portaria = string.Empty;
            _tipoCsvNome = string.Empty;
            _subGrupoDescricao = string.Empty;
            _tipoLaudoNome = string.Empty;
            _nomeProjeto = string.Empty;
            _projetoSisLitIdentificacao = string.Empty;
            _tipoCSVLaudoProjeto = string.Empty;
            _portariaSubGrupoProjetoTipoServico = item.Portaria;
            _placa = item.Placa;
            _chassi = item.Chassi;

            // A positive invoice number wins; otherwise the row shows the NFSE number text, so
            // zero or a negative number falls back to NFSE.
            if ( item.NumeroNotaFiscal > 0 )
            {
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            }
            else
            {
                _numeroNotaFiscal = item.NumeroNFSE;
            }

            _valorBrutoNotaFiscal = item.ValorBrutoNotaFiscal;
            _valorLiquidoNotaFiscal = item.ValorLiquidoNotaFiscal;
            // Service amounts start at zero and are built up only through Concatenar, so a row
            // never passed to Concatenar reports zero service value.
            _valorBrutoServico = 0;
            _valorLiquidoServico = 0;
            _iSSRetido = item.IssRetido;
            _valorISS = item.ValorIss;
            _valorCS = item.RetencaoCS;
            _valorCOFINS = item.RetencaoCOFINS;
            _valorIR = item.RetencaoIR;
            _valorPIS = item.RetencaoPIS;
            _cancelado = item.Cancelado;
            _cpfCnpj = item.CpfCnpj;
            _nomeRazaoSocial = item.NomeRazaoSocial;
            _notaFiscalCancelada = item.NotaFiscalCancelada;
            // Stored as "placa/chassi" with no spaces; Concatenar later joins further pairs with "
            // / ".
            _placaEChassi = string.Format( "{0}/{1}", item.Placa, item.Chassi );
            _dataEmissao = item.DataEmissao;
            _dataVencimento = item.DataVencimento;

            // Appended after the portaria text is set. A canceled service with empty portaria text
            // ends up as just " - SERVIÇO CANCELADO".
            if ( item.Cancelado )
            {
                _portariaSubGrupoProjetoTipoServico += " - SERVIÇO CANCELADO";
            }
        }

        /// <summary>
        /// Builds a row from the SivWin view. This path fills portaria, subgroup, laudo type and
        /// project name, uses the combined portaria/subgroup/project text, and converts the numeric
        /// service number with ToString.
        /// </summary>
        public ItensFechamentoCaixaPorNotaFiscal( SIVRelatorios.Library.Views.FechamentoCaixaPorNotaFiscal.FechamentoCaixaPorNotaFiscalSivWinViewChild item, int sequencial )
        {
            _sequencial = sequencial;
            _servicoNumero = item.NumeroOrdemServico.ToString();
            _dataAbertura = item.DataAbertura;
            _portaria = item.Portaria;
            _tipoCsvNome = string.Empty;
            _subGrupoDescricao = item.DescricaoSubGrupo;
            _tipoLaudoNome = item.TipoLaudoNome;
            _nomeProjeto = item.NomeProjetoSisLit;
            _projetoSisLitIdentificacao = string.Empty;
            _tipoCSVLaudoProjeto = string.Empty;
            _portariaSubGrupoProjetoTipoServico = item.PortariaSubGrupoNomeProjeto;
            _placa = item.Placa;
            _chassi = item.Chassi;

            if ( item.NumeroNotaFiscal > 0 )
            {
                _numeroNotaFiscal = item.NumeroNotaFiscal.ToString();
            }
            else
            {
                _numeroNotaFiscal = item.NumeroNFSE;
            }

            _valorBrutoNotaFiscal = item.ValorBrutoNotaFiscal;
            _valorLiquidoNotaFiscal = item.ValorLiquidoNotaFiscal;
            _valorBrutoServico = 0;
            _valorLiquidoServico = 0;
            _iSSRetido = item.IssRetido;
            _valorISS = item.ValorIss;
            _valorCS = item.RetencaoCS;
            _valorCOFINS = item.RetencaoCOFINS;
            _valorIR = item.RetencaoIR;
            _valorPIS = item.RetencaoPIS;
            _cancelado = item.Cancelado;
            _cpfCnpj = item.CpfCnpj;
            _nomeRazaoSocial = item.NomeRazaoSocial;
            _notaFiscalCancelada = item.NotaFiscalCancelada;
            _placaEChassi = string.Format( "{0}/{1}", item.Placa, item.Chassi );
            _dataEmissao = item.DataEmissao;
            _dataVencimento = item.DataVencimento;

            if ( item.Cancelado )
            {
                _portariaSubGrupoProjetoTipoServico += " - SERVIÇO CANCELADO";
            }
        }

        /// <summary>
        /// Merges another service into this invoice's row. Each text part is appended with " / "
        /// only when it is not already present. Both service amounts are always added, so calling
        /// it twice for the same service doubles the amounts. For example, a row with service
        /// number "100" given OS "101", net 50 and gross 60 becomes "100 / 101" with those amounts
        /// added.
        /// </summary>
        public void Concatenar( string OS, string Portaria, string PlacaChassi, decimal ValorLiquidoServico, decimal ValorBrutoServico )
        {
            // Contains is a substring test: OS "12" counts as present when the text is "123" and
            // is not appended.
            if ( !_servicoNumero.Contains( OS ) )
            {
                _servicoNumero += string.Format( " / {0}", OS );
            }

            if ( !_portariaSubGrupoProjetoTipoServico.Contains( Portaria ) )
            {
                _portariaSubGrupoProjetoTipoServico += string.Format( " / {0}", Portaria );
            }

            if ( !_placaEChassi.Contains( PlacaChassi ) )
            {
                _placaEChassi += string.Format( " / {0}", PlacaChassi );
            }

            // Amounts add up even when every text part was already present.
            _valorLiquidoServico += ValorLiquidoServico;
            _valorBrutoServico += ValorBrutoServico;
        }


    }

    /// <summary>
    /// Name and withheld amount for one tax. Unlike the totalizers in the payment-method report, it
    /// is a plain serializable class, not a CSLA object.
    /// </summary>
    [Serializable]
    public class TotalizadorImpostoChild
    {
        private string _nomeImposto = string.Empty;
        private const string FORMATAR_MOEDA = "{0:C}";
        private decimal _valorTotalRetencao = 0;

        private TotalizadorImpostoChild( string nomeImposto, decimal valotTotalRetencao )
        {
            _nomeImposto = nomeImposto;
            _valorTotalRetencao += valotTotalRetencao;
        }

        public static TotalizadorImpostoChild NewTotalizadorImpostoChild( string nomeImposto, decimal valotTotalRetencao )
        {
            return new TotalizadorImpostoChild( nomeImposto, valotTotalRetencao );
        }

        public string NomeImposto { get => _nomeImposto; set => _nomeImposto = value; }
        public decimal ValorTotalRetencao { get => _valorTotalRetencao; set => _valorTotalRetencao = value; }
        public string ValorTotalRetencaoString => string.Format( FORMATAR_MOEDA, _valorTotalRetencao );

    }

    /// <summary>
    /// List of tax totals with no lookup helpers; the separate Itens list is not used by this type.
    /// </summary>
    [Serializable]
    public class TotalizadorImpostoList : List<TotalizadorImpostoChild>
    {
        private List<TotalizadorImpostoChild> _itens = new List<TotalizadorImpostoChild>();

        public List<TotalizadorImpostoChild> Itens => _itens;

        private TotalizadorImpostoList() { }

        internal static TotalizadorImpostoList NewTotalizadorImpostoList()
        {
            return new TotalizadorImpostoList();
        }
    }

    /// <summary>
    /// Per-contratante count, net service value, net invoice value and share of a total. The share
    /// stays 0 until SetPercentual is called with a non-zero total.
    /// </summary>
    [Serializable]
    public class TotalizadorPorContratanteChild
    {
        private string _nomeContratante = string.Empty;
        private const string FORMATAR_MOEDA = "{0:C}";
        private int _quantidade = 1;
        private decimal _valorLiquidoServico = 0;
        private decimal _percentualServico = 0;
        private decimal _valorLiquidoNotaFiscal = 0;
        private TotalizadorPorContratanteChild( string nomeContratante, int quantidade, decimal valorLiquidoServico, decimal ValorLiquidoNotaFiscal )
        {
            _nomeContratante = nomeContratante;
            _quantidade += quantidade;
            _valorLiquidoServico += valorLiquidoServico;
            _valorLiquidoNotaFiscal += ValorLiquidoNotaFiscal;
        }

        /// <summary>
        /// Explicitly skips a zero total instead of catching the exception, leaving the earlier
        /// share in place. For example, 300 against 1200 gives 0.25.
        /// </summary>
        public void SetPercentual( decimal valorTotal )
        {
            if ( valorTotal != 0 )
            {
                _percentualServico = _valorLiquidoServico / valorTotal;
            }
        }

        public static TotalizadorPorContratanteChild NewTotalizadorContratanteChild( string nomeContratante, int quantidade, decimal valorLiquidoServico, decimal ValorLiquidoNotaFiscal )
        {
            return new TotalizadorPorContratanteChild( nomeContratante, quantidade, valorLiquidoServico, ValorLiquidoNotaFiscal );
        }

        public string NomeContratante { get => _nomeContratante; set => _nomeContratante = value; }
        public int Quantidade { get => _quantidade; set => _quantidade = value; }
        public decimal ValorLiquidoServico { get => _valorLiquidoServico; set => _valorLiquidoServico = value; }
        public string ValorLiquidoServicoString => string.Format( FORMATAR_MOEDA, _valorLiquidoServico );
        public string ValorLiquidoNotaFiscalString => string.Format( FORMATAR_MOEDA, _valorLiquidoNotaFiscal );
        public string PercentualServicoString => _percentualServico.ToString( "P" );
        public decimal PercentualServico => _percentualServico;
        public decimal ValorLiquidoNotaFiscal { get => _valorLiquidoNotaFiscal; set => _valorLiquidoNotaFiscal = value; }
    }

    /// <summary>
    /// Contratante rows with stored totals that callers set. The totals are not recomputed from the
    /// children, and lookups run over the inherited list.
    /// </summary>
    [Serializable]
    public class TotalizadorPorContratanteList : List<TotalizadorPorContratanteChild>
    {
        private decimal _valorTotal;
        private decimal _valorLiquidoNotaFiscal;
        private List<TotalizadorPorContratanteChild> _itens = new List<TotalizadorPorContratanteChild>();

        public List<TotalizadorPorContratanteChild> Itens => _itens;

        public decimal ValorTotal { get => _valorTotal; set => _valorTotal = value; }
        public decimal ValorLiquidoTotalNotaFiscal { get => _valorLiquidoNotaFiscal; set => _valorLiquidoNotaFiscal = value; }

        private TotalizadorPorContratanteList() { }

        internal static TotalizadorPorContratanteList NewTotalizadorPorContratanteList()
        {
            return new TotalizadorPorContratanteList();
        }

        /// <summary>
        /// Exact, case-sensitive match of the argument against NomeContratante, scanned linearly.
        /// </summary>
        public bool Contains( string portaria )
        {
            foreach ( TotalizadorPorContratanteChild child in this )
            {
                if ( child.NomeContratante.Equals( portaria ) )
                    return true;
            }
            return false;
        }

        /// <summary>
        /// First child whose NomeContratante equals the argument, or null when none matches.
        /// </summary>
        public TotalizadorPorContratanteChild GetBy( string portaria )
        {
            foreach ( TotalizadorPorContratanteChild child in this )
            {
                if ( child.NomeContratante.Equals( portaria ) )
                    return child;
            }
            return null;
        }
    }
}
