using System.IO;
using System.IO.Compression;

namespace MercatorApi
{
    public static partial class Api
    {
        /// <summary>The bytes gzip-compressed (the envelope of the data-centre exchanges).</summary>
        public static byte[] CompressBytesToBytes(byte[] bytes)
        {
            using (MemoryStream ms = new MemoryStream())
            {
                using (GZipStream gz = new GZipStream(ms, CompressionMode.Compress))
                    gz.Write(bytes, 0, bytes.Length);
                return ms.ToArray();
            }
        }

        /// <summary>The bytes of a gzip envelope, expanded; throws when they are not one.</summary>
        public static byte[] DecompressBytesToBytes(byte[] bytes)
        {
            using (GZipStream gz = new GZipStream(new MemoryStream(bytes), CompressionMode.Decompress))
            using (MemoryStream ms = new MemoryStream())
            {
                gz.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
