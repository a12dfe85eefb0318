/*
 * Holds, for one portaria, the approved and rejected inspection counts for each month, plus the
 * report's period and type, and works out monthly and yearly totals on read. Every monthly setter
 * marks the object through CanAddToList. A consumer can then tell an object that got any monthly
 * value, even zero, from one that only has header data. No total is stored; each total getter adds
 * the backing fields when it is read.
 */
using System;

namespace SIVRelatorios.Library.InspecoesPorPortaria
{
    public class InspecaoPortariaMesAno
    {
        /// <summary>
        /// Defaults to the moment the object is created, as DataFinal does; this class only stores
        /// the value.
        /// </summary>
        private DateTime _dataInicial = System.DateTime.Now;
        public DateTime DataInicial
        {
            get { return _dataInicial; }
            set{_dataInicial = value;}
        }

        private DateTime _dataFinal = System.DateTime.Now;
        public DateTime DataFinal
        {
            get { return _dataFinal; }
            set { _dataFinal = value; }
        }

        /// <summary>
        /// Stored as given; no member of this class reads it.
        /// </summary>
        private string _tipoRelatorio = string.Empty;
        public string TipoRelatorio
        {
            get { return _tipoRelatorio; }
            set { _tipoRelatorio = value; }
        }

        /// <summary>
        /// Starts false and turns true on the first call to any of the 24 monthly setters; no
        /// member sets it back to false.
        /// </summary>
        private bool _canAddToList = false;

        /// <summary>
        /// PortariaId and Portaria are stored independently, and setting them does not change
        /// CanAddToList.
        /// </summary>
        private int _portariaId = 0;
        public int PortariaId
        {
            get { return _portariaId; }
            set { _portariaId = value; }
        }

        private string _portaria = string.Empty;
        public string Portaria
        {
            get { return _portaria; }
            set { _portaria = value; }
        }

        #region Aprovados

        /// <summary>
        /// Approved counts per month, January first. Each field starts at 0 and takes any int as
        /// given.
        /// </summary>
        private int _janeiroAprovados;
        public int JaneiroAprovados
        {
            get { return _janeiroAprovados; }
            // Writing a value marks CanAddToList even when the value is 0 or unchanged; every
            // monthly setter below does the same.
            set { _janeiroAprovados = value; _canAddToList = true; }
        }

        private int _fevereiroAprovados;
        public int FevereiroAprovados
        {
            get { return _fevereiroAprovados; }
            set { _fevereiroAprovados = value; _canAddToList = true; }
        }

        private int _marcoAprovados;
        public int MarcoAprovados
        {
            get { return _marcoAprovados; }
            set { _marcoAprovados = value; _canAddToList = true; }
        }

        private int _abrilAprovados;
        public int AbrilAprovados
        {
            get { return _abrilAprovados; }
            set { _abrilAprovados = value; _canAddToList = true; }
        }

        private int _maioAprovados;
        public int MaioAprovados
        {
            get { return _maioAprovados; }
            set { _maioAprovados = value; _canAddToList = true; }
        }

        private int _junhoAprovados;
        public int JunhoAprovados
        {
            get { return _junhoAprovados; }
            set { _junhoAprovados = value; _canAddToList = true; }
        }

        private int _julhoAprovados;
        public int JulhoAprovados
        {
            get { return _julhoAprovados; }
            set { _julhoAprovados = value; _canAddToList = true; }
        }

        private int _agostoAprovados;
        public int AgostoAprovados
        {
            get { return _agostoAprovados; }
            set { _agostoAprovados = value; _canAddToList = true; }
        }

        private int _setembroAprovados;
        public int SetembroAprovados
        {
            get { return _setembroAprovados; }
            set { _setembroAprovados = value; _canAddToList = true; }
        }

        private int _outubroAprovados;
        public int OutubroAprovados
        {
            get { return _outubroAprovados; }
            set { _outubroAprovados = value; _canAddToList = true; }
        }

        private int _novembroAprovados;
        public int NovembroAprovados
        {
            get { return _novembroAprovados; }
            set { _novembroAprovados = value; _canAddToList = true; }
        }

        private int _dezembroAprovados;
        public int DezembroAprovados
        {
            get { return _dezembroAprovados; }
            set { _dezembroAprovados = value; _canAddToList = true; }
        }

        #endregion

        #region Reprovados

        /// <summary>
        /// Rejected counts mirror the approved block field for field, and the Total properties pair
        /// each with its approved month.
        /// </summary>
        private int _janeiroReprovados;
        public int JaneiroReprovados
        {
            get { return _janeiroReprovados; }
            // As with approved values, writing a rejected count marks the object for the list.
            set { _janeiroReprovados = value; _canAddToList = true; }
        }

        private int _fevereiroReprovados;
        public int FevereiroReprovados
        {
            get { return _fevereiroReprovados; }
            set { _fevereiroReprovados = value; _canAddToList = true; }
        }

        private int _marcoReprovados;
        public int MarcoReprovados
        {
            get { return _marcoReprovados; }
            set { _marcoReprovados = value; _canAddToList = true; }
        }

        private int _abrilReprovados;
        public int AbrilReprovados
        {
            get { return _abrilReprovados; }
            set { _abrilReprovados = value; _canAddToList = true; }
        }

        private int _maioReprovados;
        public int MaioReprovados
        {
            get { return _maioReprovados; }
            set { _maioReprovados = value; _canAddToList = true; }
        }

        private int _junhoReprovados;
        public int JunhoReprovados
        {
            get { return _junhoReprovados; }
            set { _junhoReprovados = value; _canAddToList = true; }
        }

        private int _julhoReprovados;
        public int JulhoReprovados
        {
            get { return _julhoReprovados; }
            set { _julhoReprovados = value; _canAddToList = true; }
        }

        private int _agostoReprovados;
        public int AgostoReprovados
        {
            get { return _agostoReprovados; }
            set { _agostoReprovados = value; _canAddToList = true; }
        }

        private int _setembroReprovados;
        public int SetembroReprovados
        {
            get { return _setembroReprovados; }
            set { _setembroReprovados = value; _canAddToList = true; }
        }

        private int _outubroReprovados;
        public int OutubroReprovados
        {
            get { return _outubroReprovados; }
            set { _outubroReprovados = value; _canAddToList = true; }
        }

        private int _novembroReprovados;
        public int NovembroReprovados
        {
            get { return _novembroReprovados; }
            set { _novembroReprovados = value; _canAddToList = true; }
        }

        private int _dezembroReprovados;
        public int DezembroReprovados
        {
            get { return _dezembroReprovados; }
            set { _dezembroReprovados = value; _canAddToList = true; }
        }

        #endregion

        #region Totais

        /// <summary>
        /// Monthly totals add the approved and rejected counts of the same month: 7 approved and 3
        /// rejected in January give TotalJaneiro 10.
        /// </summary>
        public int TotalJaneiro
        {
            get { return _janeiroAprovados + _janeiroReprovados; }
        }

        public int TotalFevereiro
        {
            get { return _fevereiroAprovados + _fevereiroReprovados; }
        }

        public int TotalMarco
        {
            get { return _marcoAprovados + _marcoReprovados; }
        }

        public int TotalAbril
        {
            get { return _abrilAprovados + _abrilReprovados; }
        }

        public int TotalMaio
        {
            get { return _maioAprovados + _maioReprovados; }
        }

        public int TotalJunho
        {
            get { return _junhoAprovados + _junhoReprovados; }
        }

        public int TotalJulho
        {
            get { return _julhoAprovados + _julhoReprovados; }
        }

        public int TotalAgosto
        {
            get { return _agostoAprovados + _agostoReprovados; }
        }

        public int TotalSetembro
        {
            get { return _setembroAprovados + _setembroReprovados; }
        }

        public int TotalOutubro
        {
            get { return _outubroAprovados + _outubroReprovados; }
        }

        public int TotalNovembro
        {
            get { return _novembroAprovados + _novembroReprovados; }
        }

        /// <summary>
        /// A month whose counts were never set reports 0, since both fields keep their default.
        /// </summary>
        public int TotalDezembro
        {
            get { return _dezembroAprovados + _dezembroReprovados; }
        }

        #endregion

        #region Totais Portaria

        /// <summary>
        /// Sum of the twelve approved fields with plain int addition; in the default unchecked
        /// context a sum past int range wraps instead of throwing.
        /// </summary>
        public int TotalPortariaAprovados
        {
            get { return (_janeiroAprovados + _fevereiroAprovados + _marcoAprovados + _abrilAprovados + _maioAprovados + _junhoAprovados + _julhoAprovados + _agostoAprovados + _setembroAprovados + _outubroAprovados + _novembroAprovados + _dezembroAprovados); }
        }

        /// <summary>
        /// Sum of the twelve rejected fields, computed the same way.
        /// </summary>
        public int TotalPortariaReprovados
        {
            get { return (_janeiroReprovados + _fevereiroReprovados + _marcoReprovados + _abrilReprovados + _maioReprovados + _junhoReprovados + _julhoReprovados + _agostoReprovados + _setembroReprovados + _outubroReprovados + _novembroReprovados + _dezembroReprovados); }
        }

        /// <summary>
        /// Equals the sum of the twelve monthly totals: 50 approved and 5 rejected over the year
        /// give 55.
        /// </summary>
        public int TotalPortaria
        {
            get {return TotalPortariaAprovados + TotalPortariaReprovados;}
        }

        /// <summary>
        /// Read-only view of the flag set by the monthly setters; header values such as Portaria,
        /// TipoRelatorio or the dates never affect it.
        /// </summary>
        public bool CanAddToList
        {
            get { return _canAddToList; }
        }
        #endregion
    }
}
