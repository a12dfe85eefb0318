// Stand-in for the maker's Otimiza framework, written from how src/ calls it.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;

namespace Otimiza.Utils
{
    /// <summary>
    /// Turns an image into the bytes of the given format.
    /// </summary>
    public static class ImageUtil
    {
        public static byte[] GetArrayFrom(Image imagem, ImageFormat formato)
        {
            using (MemoryStream stream = new MemoryStream())
            {
                imagem.Save(stream, formato);
                return stream.ToArray();
            }
        }
    }
}
