/*
 * Wraps one row of inspection photo data as a read-only CSLA object, taking the photo itself from
 * disk rather than from the row. Get calls the private constructor, which first copies the columns
 * into fields. It then reads the image file named by SubPasta and NomeArquivo under
 * RelatorioSIVParametros.PastaFotos and re-encodes it as JPEG bytes. ObterImagem repeats that file
 * read from the stored fields whenever it is called.
 */
using System;

using Csla;
using Csla.Data;
using System.IO;
using System.Drawing;
using Otimiza.Utils;
using System.Drawing.Imaging;

namespace SIVRelatorios.Library.Views.ServicosVeiculo.Inspecoes.Laudo
{
  [Serializable()]
  public class FotoViewChildInfo : ReadOnlyBase<FotoViewChildInfo>
  {
    private Guid _id = Guid.Empty;
    [System.ComponentModel.DataObjectField(true, false)]
    public Guid Id
    {
      get { return _id; }
    }
    private Guid _sivpp_InspecaoId = Guid.Empty;
    public Guid SIVPP_InspecaoId
    {
      get { return _sivpp_InspecaoId; }
    }
    private Guid _sivpp_IncluidoUsuarioId = Guid.Empty;
    public Guid SIVPP_IncluidoUsuarioId
    {
      get { return _sivpp_IncluidoUsuarioId; }
    }
    private string _localizacaoCodigo = string.Empty;
    public string LocalizacaoCodigo
    {
      get { return _localizacaoCodigo; }
    }
    private string _imagemNome = string.Empty;
    public string ImagemNome
    {
      get { return _imagemNome; }
    }
    private string _hash = string.Empty;
    public string Hash
    {
      get { return _hash; }
    }
    /// <summary>
    /// Created with emptyIsMin true, so an empty date counts as DateTime.MinValue. The same flag is
    /// passed to GetSmartDate when the row is read.
    /// </summary>
    private SmartDate _incluidoDataHora = new SmartDate(true);
    public DateTime IncluidoDataHora
    {
      get { return _incluidoDataHora.Date; }
    }
    /// <summary>
    /// The date as text, formatted by SmartDate.
    /// </summary>
    public string IncluidoDataHoraString
    {
      get { return _incluidoDataHora.Text; }
    }
    private byte[] _imagem;
    public byte[] Imagem
    {
      get { return _imagem; }
    }
    private bool _corrigida;
    public bool Corrigida
    {
      get { return _corrigida; }
    }
    private bool _enviada;
    public bool Enviada
    {
      get { return _enviada; }
    }
    private string _subPasta = string.Empty;
    public string SubPasta
    {
      get { return _subPasta; }
    }
    private string _nomeArquivo = string.Empty;
    public string NomeArquivo
    {
      get { return _nomeArquivo; }
    }

    /// <summary>
    /// CSLA uses this value to identify the object.
    /// </summary>
    protected override object GetIdValue()
    {
      return _id;
    }
    internal static FotoViewChildInfo Get(SafeDataReader dr)
    {
      return new FotoViewChildInfo(dr);
    }
    private FotoViewChildInfo(SafeDataReader dr)
    {
      Fetch(dr);
    }
    private void Fetch(SafeDataReader dr)
    {
      FetchObject(dr);
      FetchChildren(dr);
    }
    private void FetchObject(SafeDataReader dr)
    {
      try
      {
        _id = dr.GetGuid("Id");
        _sivpp_InspecaoId = dr.GetGuid("SIVPP_InspecaoId");
        _sivpp_IncluidoUsuarioId = dr.GetGuid("SIVPP_IncluidoUsuarioId");
        _localizacaoCodigo = dr.GetString("LocalizacaoCodigo");
        _imagemNome = dr.GetString("ImagemNome");
        _hash = dr.GetString("Hash");
        _incluidoDataHora = dr.GetSmartDate("IncluidoDataHora", _incluidoDataHora.EmptyIsMin, DateTimeKind.Local);
        _corrigida = dr.GetBoolean("Corrigida");
        _enviada = dr.GetBoolean("Enviada");
        _subPasta = dr.GetString("SubPasta");
        _nomeArquivo = dr.GetString("NomeArquivo");
      }
      catch (Exception ex)
      {
        // Any failure while reading a column, such as a missing column or a wrong type, is
        // rethrown wrapped in DataReaderException.
        throw new DataReaderException(ex);
      }
    }
    /// <summary>
    /// No Imagem column is read from the row; _imagem is filled from the photo file instead.
    /// </summary>
    private void FetchChildren(SafeDataReader dr)
    {
      _imagem = ObterBytesImagemEmArquivo(dr);
    }

    private byte[] ObterBytesImagemEmArquivo(SafeDataReader dr)
    {
      // Obtém o caminho da foto
      string subPasta = dr.GetString("SubPasta");
      string arquivoNome = dr.GetString("NomeArquivo");
      // NomeArquivo is appended directly after the sub-folder with no separator, so the path is
      // PastaFotos, a backslash, SubPasta and then NomeArquivo exactly as stored.
      string arquivoPath = RelatorioSIVParametros.PastaFotos + "\\" + subPasta;

      // Verifica se a foto existe
      if (!File.Exists(arquivoPath + arquivoNome))
      {
        // A missing file leaves Imagem null instead of raising an exception.
        return null;
      }
      FileStream stream = new FileStream(arquivoPath + arquivoNome, FileMode.Open, FileAccess.Read);
      // The file is decoded into a Bitmap and re-encoded as JPEG by ImageUtil.GetArrayFrom, so the
      // bytes returned are not the raw file contents.
      byte[] buffer = ImageUtil.GetArrayFrom(new Bitmap(stream), ImageFormat.Jpeg);
      stream.Close();
      return buffer;
    }

    /// <summary>
    /// Uses the same path and conversion as ObterBytesImagemEmArquivo but reads from the stored
    /// fields. It therefore works after the reader is gone, and it reads the file again on every
    /// call.
    /// </summary>
    public byte[] ObterImagem()
    {
      // Obtém o caminho da foto
      string arquivoPath = RelatorioSIVParametros.PastaFotos + "\\" + _subPasta;

      // Verifica se a foto existe
      if (!File.Exists(arquivoPath + _nomeArquivo))
      {
        return null;
      }
      FileStream stream = new FileStream(arquivoPath + _nomeArquivo, FileMode.Open, FileAccess.Read);
      byte[] buffer = ImageUtil.GetArrayFrom(new Bitmap(stream), ImageFormat.Jpeg);
      stream.Close();
      return buffer;
    }
  }
}
