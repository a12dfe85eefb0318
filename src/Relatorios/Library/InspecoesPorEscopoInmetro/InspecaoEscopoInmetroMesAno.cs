/*
 * Holds one report row of monthly approved and rejected figures for twelve months, together with
 * month totals, yearly totals, percentages and optional display texts. It is a plain mutable
 * object: callers assign the month values, and each month or month-total setter rounds to two
 * decimals and raises CanAddToList. Derived getters fill the gaps. A month total falls back to
 * approved plus rejected while its stored value is zero, the yearly totals sum the twelve months
 * rounded to whole numbers, and each String property returns an override text if one was set,
 * otherwise the formatted number.
 */
using System;
using System.Data.SqlClient;
using Csla.Data;
using Csla.Serialization;
using SIV.Library.Global;
using Csla;
using SIVRelatorios.Library.Enums;

namespace SIVRelatorios.Library.InspecoesPorEscopoInmetro
{
    public class InspecaoEscopoInmetroMesAno
    {
        /// <summary>
        /// Both dates default to the moment the object is constructed; this class only stores and
        /// returns them.
        /// </summary>
        DateTime _dataInicial = DateTime.Now;
        DateTime _dataFinal = DateTime.Now;
        string _tipoRelatorio = string.Empty;

        int _portariaId = new int();
        Guid _id = Guid.Empty;
        string _descricao = string.Empty;

        /// <summary>
        /// Starts false and becomes true once any month value or month total is assigned, even to
        /// zero. The identifier, description, date, override-text and percentage setters leave it
        /// unchanged.
        /// </summary>
        bool _canAddToList = new bool();

        /// <summary>
        /// Approved figures per month, kept rounded to two places by their setters and summed by
        /// TotalEscopoInmetroAprovados.
        /// </summary>
        decimal _janeiroAprovados = new decimal();
        decimal _fevereiroAprovados = new decimal();
        decimal _marcoAprovados = new decimal();
        decimal _abrilAprovados = new decimal();
        decimal _maioAprovados = new decimal();
        decimal _junhoAprovados = new decimal();
        decimal _julhoAprovados = new decimal();
        decimal _agostoAprovados = new decimal();
        decimal _setembroAprovados = new decimal();
        decimal _outubroAprovados = new decimal();
        decimal _novembroAprovados = new decimal();
        decimal _dezembroAprovados = new decimal();


        /// <summary>
        /// Rejected figures per month; each pairs with its approved field in the month Total getter
        /// and feeds TotalEscopoInmetroReprovados.
        /// </summary>
        decimal _janeiroReprovados = new decimal();
        decimal _fevereiroReprovados = new decimal();
        decimal _marcoReprovados = new decimal();
        decimal _abrilReprovados = new decimal();
        decimal _maioReprovados = new decimal();
        decimal _junhoReprovados = new decimal();
        decimal _julhoReprovados = new decimal();
        decimal _agostoReprovados = new decimal();
        decimal _setembroReprovados = new decimal();
        decimal _outubroReprovados = new decimal();
        decimal _novembroReprovados = new decimal();
        decimal _dezembroReprovados = new decimal();        

        /// <summary>
        /// Override texts for the String properties; the empty string means no override, so the
        /// matching getter formats the number instead.
        /// </summary>
        string _porcentagemAprovadosTotalString = string.Empty;
        string _porcentagemReprovadosTotalString = string.Empty;
        string _porcentagemTotalString = string.Empty;
        string _totalEscopoInmetroString = string.Empty;
        string _totalEscopoInmetroAprovadosString = string.Empty;
        string _totalEscopoInmetroReprovadosString = string.Empty;

        /// <summary>
        /// Percentages are only stored here; nothing in this class computes them from the monthly
        /// figures.
        /// </summary>
        decimal _porcentagemAprovadosTotal = new decimal();
        decimal _porcentagemReprovadosTotal = new decimal();
        decimal _porcentagemTotal = new decimal();

        /// <summary>
        /// Explicit month totals; zero means not set, and the matching Total getter then returns
        /// approved plus rejected for that month.
        /// </summary>
        decimal _totalJaneiro = new decimal();
        decimal _totalFevereiro = new decimal();
        decimal _totalMarco = new decimal();
        decimal _totalAbril = new decimal();
        decimal _totalMaio = new decimal();
        decimal _totalJunho = new decimal();
        decimal _totalJulho = new decimal();
        decimal _totalAgosto = new decimal();
        decimal _totalSetembro = new decimal();
        decimal _totalOutubro = new decimal();
        decimal _totalNovembro = new decimal();
        decimal _totalDezembro = new decimal();
           
        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set { _dataInicial = value ; }
        }

        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        public string TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }
        public int PortariaId
        {
            get { return _portariaId; }
            set { _portariaId = value; }
        }


        public Guid Id
        {
            get { return _id; }
            set { _id = value; }
        }

        public string Descricao
        {
            get { return _descricao; }
            set { _descricao = value; }
        }

        public decimal JaneiroAprovados
        {
            get { return _janeiroAprovados; }
            // decimal.Round with two digits uses banker's rounding, so 2.345 becomes 2.34 and
            // 2.355 becomes 2.36. The setter then marks the object as holding data.
            set { _janeiroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal FevereiroAprovados
        {
            get { return _fevereiroAprovados; }
            set { _fevereiroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal MarcoAprovados
        {
            get { return _marcoAprovados; }
            set { _marcoAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal AbrilAprovados
        {
            get { return _abrilAprovados; }
            set { _abrilAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }

        public decimal MaioAprovados
        {
            get { return _maioAprovados; }
            set { _maioAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal JunhoAprovados
        {
            get { return _junhoAprovados; }
            set { _junhoAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal JulhoAprovados
        {
            get { return _julhoAprovados; }
            set { _julhoAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal AgostoAprovados
        {
            get { return _agostoAprovados; }
            set { _agostoAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal SetembroAprovados
        {
            get { return _setembroAprovados; }
            set { _setembroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal OutubroAprovados
        {
            get { return _outubroAprovados; }
            set { _outubroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal NovembroAprovados
        {
            get { return _novembroAprovados; }
            set { _novembroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal DezembroAprovados
        {
            get { return _dezembroAprovados; }
            set { _dezembroAprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }

        /// <summary>
        /// Same setter pattern as the approved months: round to two places, then raise
        /// CanAddToList.
        /// </summary>
        public decimal JaneiroReprovados
        {
            get { return _janeiroReprovados; }
            set { _janeiroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal FevereiroReprovados
        {
            get { return _fevereiroReprovados; }
            set { _fevereiroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal MarcoReprovados
        {
            get { return _marcoReprovados; }
            set { _marcoReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal AbrilReprovados
        {
            get { return _abrilReprovados; }
            set { _abrilReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }

        public decimal MaioReprovados
        {
            get { return _maioReprovados; }
            set { _maioReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal JunhoReprovados
        {
            get { return _junhoReprovados; }
            set { _junhoReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal JulhoReprovados
        {
            get { return _julhoReprovados; }
            set { _julhoReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal AgostoReprovados
        {
            get { return _agostoReprovados; }
            set { _agostoReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal SetembroReprovados
        {
            get { return _setembroReprovados; }
            set { _setembroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal OutubroReprovados
        {
            get { return _outubroReprovados; }
            set { _outubroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal NovembroReprovados
        {
            get { return _novembroReprovados; }
            set { _novembroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }
        public decimal DezembroReprovados
        {
            get { return _dezembroReprovados; }
            set { _dezembroReprovados = decimal.Round(value, 2);
                  _canAddToList = true;
            }
        }

        public decimal TotalJaneiro
        {
            get
            {
                // Example: JaneiroAprovados 8 and JaneiroReprovados 2 with no total set give 10;
                // after TotalJaneiro = 12 the getter returns 12. Assigning 0 cannot force a zero
                // total, because zero routes back to the sum.
                if (_totalJaneiro == 0)
                    return _janeiroAprovados + _janeiroReprovados;
                else
                    return _totalJaneiro;
            }
            set
            {
                // Stored rounded to two places and, like the month setters, it raises
                // CanAddToList.
                _totalJaneiro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        /// <summary>
        /// The remaining months repeat the January logic field for field, so a change to one
        /// month's fallback or rounding must be mirrored in the other eleven to keep them
        /// consistent.
        /// </summary>
        public decimal TotalFevereiro
        {
            get
            {
                if (_totalFevereiro == 0)
                    return _fevereiroAprovados + _fevereiroReprovados;
                else
                    return _totalFevereiro;
            }
            set
            {
                _totalFevereiro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalMarco
        {
            get
            {
                if (_totalMarco == 0)
                    return _marcoAprovados + _marcoReprovados;
                else
                    return _totalMarco;
            }
            set
            {
                _totalMarco = decimal.Round(value, 2);
                _canAddToList = true; 
            }
        }
        public decimal TotalAbril
        {
            get
            {
                if (_totalAbril == 0)
                    return _abrilAprovados + _abrilReprovados;
                else
                    return _totalAbril;
            }
            set
            {
                _totalAbril = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalMaio
        {
            get
            {
                if (_totalMaio == 0)
                    return _maioAprovados + _maioReprovados;
                else
                    return _totalMaio;
            }
            set
            {
                _totalMaio = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalJunho
        {
            get
            {
                if (_totalJunho == 0)
                    return _junhoAprovados + _junhoReprovados;
                else
                    return _totalJunho;
            }
            set
            {
                _totalJunho = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalJulho
        {
            get
            {
                if (_totalJulho == 0)
                    return _julhoAprovados + _julhoReprovados;
                else
                    return _totalJulho;
            }
            set
            {
                _totalJulho = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalAgosto
        {
            get
            {
                if (_totalAgosto == 0)
                    return _agostoAprovados + _agostoReprovados;
                else
                    return _totalAgosto;
            }
            set
            {
                _totalAgosto = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalSetembro
        {
            get
            {
                if (_totalSetembro == 0)
                    return _setembroAprovados + _setembroReprovados;
                else
                    return _totalSetembro;
            }
            set
            {
                _totalSetembro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalOutubro
        {
            get
            {
                if (_totalOutubro == 0)
                    return _outubroAprovados + _outubroReprovados;
                else
                    return _totalOutubro;
            }
            set
            {
                _totalOutubro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalNovembro
        {
            get
            {
                if (_totalNovembro == 0)
                    return _novembroAprovados + _novembroReprovados;
                else
                    return _totalNovembro;
            }
            set
            {
                _totalNovembro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }
        public decimal TotalDezembro
        {
            get
            {
                if (_totalDezembro == 0)
                    return _dezembroAprovados + _dezembroReprovados;
                else
                    return _totalDezembro;
            }
            set
            {
                _totalDezembro = decimal.Round(value, 2);
                _canAddToList = true;
            }
        }

        public decimal TotalEscopoInmetroAprovados
        {
            get
            {
                // Sums the twelve approved fields and rounds to zero decimals with banker's
                // rounding, so 10.5 gives 10 and 11.5 gives 12. Explicitly set month totals play
                // no part; only the approved fields do.
                return decimal.Round(_janeiroAprovados + _fevereiroAprovados + _marcoAprovados + _abrilAprovados + _maioAprovados + _junhoAprovados + _julhoAprovados + _agostoAprovados + _setembroAprovados + _outubroAprovados + _novembroAprovados + _dezembroAprovados, 0);
            }
        }

        public string TotalEscopoInmetroAprovadosString
        {
            get
            {
                // Only the empty text falls back to the number, so assigning null as the override
                // makes this getter return null. The fallback uses decimal.ToString and therefore
                // the current culture.
                if (_totalEscopoInmetroAprovadosString == string.Empty)
                    return TotalEscopoInmetroAprovados.ToString();
                else
                    return _totalEscopoInmetroAprovadosString;
            }
            set { _totalEscopoInmetroAprovadosString = value; }
        }

        public decimal TotalEscopoInmetroReprovados
        {
            get
            {
                // Same whole-number banker's rounding as the approved total, applied to the sum of
                // the twelve rejected fields.
                return decimal.Round(_janeiroReprovados + _fevereiroReprovados + _marcoReprovados + _abrilReprovados + _maioReprovados + _junhoReprovados + _julhoReprovados + _agostoReprovados + _setembroReprovados + _outubroReprovados + _novembroReprovados + _dezembroReprovados, 0);
            }
        }

        public string TotalEscopoInmetroReprovadosString
        {
            get
            {
                if (_totalEscopoInmetroReprovadosString == string.Empty)
                    return TotalEscopoInmetroReprovados.ToString();
                else
                    return _totalEscopoInmetroReprovadosString;
            }
            set { _totalEscopoInmetroReprovadosString = value; }
        }

        public decimal TotalEscopoInmetro
        {
            // Adds the two totals after each has been rounded, which can differ from rounding the
            // raw sum: approved 10.5 and rejected 2.5 round to 10 and 2, giving 12 instead of 13.
            get { return TotalEscopoInmetroAprovados + TotalEscopoInmetroReprovados; }
        }

        public string TotalEscopoInmetroString
        {
            get
            {
                // The fallback reads TotalEscopoInmetro, which is recomputed on every access, so
                // it reflects later month changes until an override text is set.
                if (_totalEscopoInmetroString == string.Empty)
                    return TotalEscopoInmetro.ToString();
                else
                    return _totalEscopoInmetroString;
            }
            set { _totalEscopoInmetroString = value; }
        }

        public decimal PorcentagemAprovadosTotal
        {
            get { return _porcentagemAprovadosTotal; }
            // Rounded to two places with banker's rounding; unlike the month setters, this does
            // not raise CanAddToList.
            set { _porcentagemAprovadosTotal = decimal.Round(value, 2);                
            }
        }


        public string PorcentagemAprovadosTotalString
        {
            get
            {
                // Falls back to the stored, already rounded percentage formatted with the current
                // culture; no percent sign is added.
                if (_porcentagemAprovadosTotalString == string.Empty)
                    return _porcentagemAprovadosTotal.ToString();
                else
                    return _porcentagemAprovadosTotalString;
            }
            set { _porcentagemAprovadosTotalString = value; }
        }

        public decimal PorcentagemReprovadosTotal
        {
            get { return _porcentagemReprovadosTotal; }
            // Same two-place rounding as PorcentagemAprovadosTotal, and it also leaves
            // CanAddToList untouched.
            set { _porcentagemReprovadosTotal = decimal.Round(value, 2); }
        }

        public string PorcentagemReprovadosTotalString
        {
            get
            {
                // Empty override text means the stored rejected percentage is formatted instead; a
                // null override is returned as null.
                if (_porcentagemReprovadosTotalString == string.Empty)
                    return _porcentagemReprovadosTotal.ToString();
                else
                    return _porcentagemReprovadosTotalString;
            }
            set { _porcentagemReprovadosTotalString = value; }
        }

        public decimal PorcentagemTotal
        {
            get { return _porcentagemTotal; }
            // Stored rounded to two places; it is not derived from the two partial percentages.
            set { _porcentagemTotal = decimal.Round(value, 2); }
        }

        public string PorcentagemTotalString
        {
            get
            {
                // Same fallback rule as the other String properties: only the empty text switches
                // to the formatted number.
                if (_porcentagemTotalString == string.Empty)
                    return _porcentagemTotal.ToString();
                else
                    return _porcentagemTotalString;
            }
            set { _porcentagemTotalString = value; }
        }

        public bool CanAddToList
        {
            // Has no setter, so only the month and month-total setters can raise it, and nothing
            // in this class resets it to false.
            get { return _canAddToList; }
        }
    }
}
