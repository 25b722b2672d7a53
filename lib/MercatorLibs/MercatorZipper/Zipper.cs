using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;

namespace MercatorZipper
{
    public static class Zipper
    {
        /// <summary>
        /// Puts the file (under its own name) into the zip: a new zip when 'replace' is set, else the
        /// zip is added to (or created). False when it cannot be done.
        /// </summary>
        public static bool ZipFile(string file, string zipFile, bool replace = true)
        {
            try
            {
                if (replace && File.Exists(zipFile)) File.Delete(zipFile);
                bool add = File.Exists(zipFile);
                using (ZipArchive zip = System.IO.Compression.ZipFile.Open(zipFile, add ? ZipArchiveMode.Update : ZipArchiveMode.Create))
                {
                    string name = Path.GetFileName(file);
                    if (add) zip.GetEntry(name)?.Delete();
                    zip.CreateEntryFromFile(file, name, CompressionLevel.Optimal);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }

    /// <summary>Reads zips that hold one document.</summary>
    public static class Unzipper
    {
        /// <summary>Extracts the zip's first file to 'file'; false when it cannot be done.</summary>
        public static bool UnzipToOneFile(string zipFile, string file)
        {
            try
            {
                using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(zipFile))
                {
                    ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Name != "");
                    if (entry == null) return false;
                    entry.ExtractToFile(file, true);
                }
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>The text of the zip's first file; throws when the zip cannot be read.</summary>
        public static string UnzipToString(string zipFile)
        {
            using (ZipArchive zip = System.IO.Compression.ZipFile.OpenRead(zipFile))
            {
                ZipArchiveEntry entry = zip.Entries.FirstOrDefault(e => e.Name != "") ?? throw new InvalidDataException(zipFile + " is empty");
                using (StreamReader r = new StreamReader(entry.Open(), Encoding.UTF8, true))
                    return r.ReadToEnd();
            }
        }
    }
}
