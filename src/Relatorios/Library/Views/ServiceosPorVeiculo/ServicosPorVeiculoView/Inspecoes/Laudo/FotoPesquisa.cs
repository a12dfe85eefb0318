/*
 * Holds search criteria for inspection photos and turns them into a SQL WHERE fragment. Each
 * string setter turns null into an empty string, and every setter calls PropertyHasChanged only
 * when the value really changes. GetFilter adds one condition for each filled-in field, joined by
 * AND. It then appends an optional OR group for the free-text GenericFilter, trims the trailing
 * connector and stores the result, which Filter returns. An empty Guid or empty string means the
 * field adds no condition.
 */
using System;
using System.ComponentModel;
using Csla;
using Csla.Data;
using System.Text;
using OtimizaCsla;
using Otimiza.Validacao;

namespace SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo
{
  [Serializable()]
  public class FotoPesquisa : Csla.Core.BusinessBase, ISearchBase
  {
    /// <summary>
    /// Holds the last result of GetFilter and stays empty until GetFilter has been called.
    /// </summary>
    private string _filter = string.Empty;
    public string Filter
    {
      get { return _filter; }
    }

          #region Propriedades

    private Guid _id = Guid.Empty;
    /// <summary>
    /// Marks Id as the primary key for data-binding tools.
    /// </summary>
    [DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
      set
      {
        if (!_id.Equals(value))
        {
          _id = value;
          PropertyHasChanged("Id");
        }
      }
    }
    private Guid _sIVPP_InspecaoId = Guid.Empty;
    public Guid SIVPP_InspecaoId
    {
      get { return _sIVPP_InspecaoId; }
      set
      {
        if (!_sIVPP_InspecaoId.Equals(value))
        {
          _sIVPP_InspecaoId = value;
          PropertyHasChanged("SIVPP_InspecaoId");
        }
      }
    }
    private Guid _sIVPP_IncluidoUsuarioId = Guid.Empty;
    public Guid SIVPP_IncluidoUsuarioId
    {
      get { return _sIVPP_IncluidoUsuarioId; }
      set
      {
        if (!_sIVPP_IncluidoUsuarioId.Equals(value))
        {
          _sIVPP_IncluidoUsuarioId = value;
          PropertyHasChanged("SIVPP_IncluidoUsuarioId");
        }
      }
    }
    private string _localizacaoCodigo = string.Empty;
    public string LocalizacaoCodigo
    {
      get { return _localizacaoCodigo; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_localizacaoCodigo.Equals(value))
        {
          _localizacaoCodigo = value;
          PropertyHasChanged("LocalizacaoCodigo");
        }
      }
    }
    private string _imagemNome = string.Empty;
    public string ImagemNome
    {
      get { return _imagemNome; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_imagemNome.Equals(value))
        {
          _imagemNome = value;
          PropertyHasChanged("ImagemNome");
        }
      }
    }
    private string _hash = string.Empty;
    public string Hash
    {
      get { return _hash; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_hash.Equals(value))
        {
          _hash = value;
          PropertyHasChanged("Hash");
        }
      }
    }
    /// <summary>
    /// Any text is accepted here; GetFilter only uses it when DateTime.TryParse succeeds.
    /// </summary>
    private string _incluidoDataHoraDe = string.Empty;
    public string IncluidoDataHoraDe
    {
      get { return _incluidoDataHoraDe; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_incluidoDataHoraDe.Equals(value))
        {
          _incluidoDataHoraDe = value;
          PropertyHasChanged("IncluidoDataHoraDe");
        }
      }
    }
    private string _incluidoDataHoraAte = string.Empty;
    public string IncluidoDataHoraAte
    {
      get { return _incluidoDataHoraAte; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_incluidoDataHoraAte.Equals(value))
        {
          _incluidoDataHoraAte = value;
          PropertyHasChanged("IncluidoDataHoraAte");
        }
      }
    }
    private string _imagem = string.Empty;
    public string Imagem
    {
      get { return _imagem; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_imagem.Equals(value))
        {
          _imagem = value;
          PropertyHasChanged("Imagem");
        }
      }
    }
    private string _corrigida = string.Empty;
    public string Corrigida
    {
      get { return _corrigida; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_corrigida.Equals(value))
        {
          _corrigida = value;
          PropertyHasChanged("Corrigida");
        }
      }
    }
    private string _enviada = string.Empty;
    public string Enviada
    {
      get { return _enviada; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_enviada.Equals(value))
        {
          _enviada = value;
          PropertyHasChanged("Enviada");
        }
      }
    }
    private string _nomeArquivo = string.Empty;
    public string NomeArquivo
    {
      get { return _nomeArquivo; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_nomeArquivo.Equals(value))
        {
          _nomeArquivo = value;
          PropertyHasChanged("NomeArquivo");
        }
      }
    }
    /// <summary>
    /// Free text that GetFilter matches against several columns at once.
    /// </summary>
    private string _genericFilter = string.Empty;
    public string GenericFilter
    {
      get { return _genericFilter; }
      set
      {
        if (value == null) value = string.Empty;
        if (!_genericFilter.Equals(value))
        {
          _genericFilter = value;
          PropertyHasChanged("GenericFilter");
        }
      }
    }

          #endregion

          #region Critérios

    /// <summary>
    /// Private, so instances come from New.
    /// </summary>
    private FotoPesquisa()
    { /* require use of factory methods */ }

    public static FotoPesquisa New()
    {
      return new FotoPesquisa();
    }

    public string GetFilter()
    {
      StringBuilder sb = new StringBuilder();

      // Guid criteria use exact equality. Each clause ends with " AND " so that the next one can
      // follow, and the last connector is trimmed further down.
      if (_id != Guid.Empty) { sb.Append(string.Format("Id = '{0}' AND ", _id)); }
      if (_sIVPP_InspecaoId != Guid.Empty) { sb.Append(string.Format("SIVPP_InspecaoId = '{0}' AND ", _sIVPP_InspecaoId)); }
      if (_sIVPP_IncluidoUsuarioId != Guid.Empty) { sb.Append(string.Format("SIVPP_IncluidoUsuarioId = '{0}' AND ", _sIVPP_IncluidoUsuarioId)); }
      // Text criteria go through FilterParser.Parse and are matched as substrings with %...%
      // wildcards.
      if (!string.IsNullOrEmpty(_localizacaoCodigo)) { sb.Append(string.Format("LocalizacaoCodigo LIKE '%{0}%' AND ", FilterParser.Parse(_localizacaoCodigo))); }
      if (!string.IsNullOrEmpty(_imagemNome)) { sb.Append(string.Format("ImagemNome LIKE '%{0}%' AND ", FilterParser.Parse(_imagemNome))); }
      if (!string.IsNullOrEmpty(_hash)) { sb.Append(string.Format("Hash LIKE '%{0}%' AND ", FilterParser.Parse(_hash))); }
      if (!string.IsNullOrEmpty(_incluidoDataHoraDe))
      {
        System.DateTime Date;
        // TryParse uses the current culture. An unparseable value or DateTime.MinValue adds no
        // lower bound, and a valid bound is written in the "s" form yyyy-MM-ddTHH:mm:ss.
        if (System.DateTime.TryParse(_incluidoDataHoraDe, out Date))
        {
          if (Date != DateTime.MinValue)
          {
            sb.Append(string.Format("IncluidoDataHora >= '{0}' AND ", Date.ToString("s")));
          }
        }
      }

      if (!string.IsNullOrEmpty(_incluidoDataHoraAte))
      {
        System.DateTime Date;
        if (System.DateTime.TryParse(_incluidoDataHoraAte, out Date))
        {
          // Moves the upper bound to the last millisecond of the given day, so a date at midnight
          // becomes 23:59:59.999 of that day and the "s" format writes 23:59:59. When TryParse
          // fails, Date stays at DateTime.MinValue and the check below adds nothing.
          Date = Date.AddDays(1).AddMilliseconds(-1);
        }
        if (Date != DateTime.MinValue)
        {
          sb.Append(string.Format("IncluidoDataHora <= '{0}' AND ", Date.ToString("s")));
        }
      }
      // Imagem, Corrigida and Enviada get no % wildcards. The parsed text must therefore match the
      // whole column value unless it carries wildcards of its own.
      if (!string.IsNullOrEmpty(_imagem)) { sb.Append(string.Format("Imagem LIKE '{0}' AND ", FilterParser.Parse(_imagem))); }
      if (!string.IsNullOrEmpty(_corrigida)) { sb.Append(string.Format("Corrigida LIKE '{0}' AND ", FilterParser.Parse(_corrigida))); }
      if (!string.IsNullOrEmpty(_enviada)) { sb.Append(string.Format("Enviada LIKE '{0}' AND ", FilterParser.Parse(_enviada))); }
      if (!string.IsNullOrEmpty(_nomeArquivo)) { sb.Append(string.Format("NomeArquivo LIKE '%{0}%' AND ", FilterParser.Parse(_nomeArquivo))); }

      if (_genericFilter != string.Empty)
    {
      // The stored value is replaced by its parsed form before it is used in the four LIKE
      // clauses.
      _genericFilter = FilterParser.Parse(_genericFilter);
      // The OR group always comes last, so any AND clause before it is joined to it by that
      // clause's own trailing " AND ".
      sb.Append("(");
      sb.Append(string.Format("LocalizacaoCodigo LIKE '%{0}%' OR ", _genericFilter));
      sb.Append(string.Format("ImagemNome LIKE '%{0}%' OR ", _genericFilter));
      sb.Append(string.Format("Hash LIKE '%{0}%' OR ", _genericFilter));
      sb.Append(string.Format("Imagem LIKE '{0}' OR ", _genericFilter));
      sb.Append(")");
    }

    string returnValue = sb.ToString();
    // Strips the final " AND " when only AND clauses were added. When the OR group is present the
    // text ends in " OR )", so this check does not match.
    if ((returnValue != string.Empty) && (returnValue.Substring(returnValue.Length - 5, 5) == " AND "))
    {
      returnValue = returnValue.Remove(returnValue.Length - 5, 5);
    }

    if ((returnValue != string.Empty) && (returnValue.Substring(returnValue.Length - 5, 5) == " OR )"))
    {
      // Removes the four characters starting five from the end, which is " OR " without the ")".
      // For example, "(A OR B OR )" becomes "(A OR B)".
      returnValue = returnValue.Remove(returnValue.Length - 5, 4);
    }
    // Stored so that Filter returns the same text later.
    _filter = returnValue;

    return _filter;
    }
          #endregion
  }
}
