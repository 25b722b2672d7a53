using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace MercatorApi
{
    public static partial class Api
    {
        #region names

        /// <summary>The path with a trailing backslash.</summary>
        public static string AddBS(this string path)
        {
            path = (path ?? "").Trim();
            return path == "" || path.EndsWith("\\") || path.EndsWith("/") ? path : path + "\\";
        }

        static int NameStart(string path) => Math.Max(path.LastIndexOf('\\'), Math.Max(path.LastIndexOf('/'), path.LastIndexOf(':'))) + 1;

        /// <summary>The file name with its extension.</summary>
        public static string JustFName(string path)
        {
            path = path ?? "";
            return path.Substring(NameStart(path));
        }

        /// <summary>The folder, without the trailing backslash.</summary>
        public static string JustPath(string path)
        {
            path = path ?? "";
            int i = NameStart(path);
            return i == 0 ? "" : path.Substring(0, i).TrimEnd('\\', '/');
        }

        /// <summary>The file name without its extension.</summary>
        public static string JustStem(string path)
        {
            string name = JustFName(path);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? name : name.Substring(0, dot);
        }

        /// <summary>The extension, with its dot when withDot.</summary>
        public static string JustExt(string path, bool withDot = false)
        {
            string name = JustFName(path);
            int dot = name.LastIndexOf('.');
            return dot < 0 ? "" : name.Substring(withDot ? dot : dot + 1);
        }

        /// <summary>The path with the extension replaced (given with or without its dot).</summary>
        public static string ForceExt(string path, string extension)
        {
            path = path ?? "";
            string name = JustFName(path);
            int dot = name.LastIndexOf('.');
            string stem = dot < 0 ? path : path.Substring(0, path.Length - name.Length + dot);
            extension = (extension ?? "").TrimStart('.');
            return extension == "" ? stem : stem + "." + extension;
        }

        #endregion

        #region files and folders

        public static bool FileExists(string path) => !string.IsNullOrEmpty(path) && File.Exists(path);

        public static bool DirectoryExists(string path) => !string.IsNullOrEmpty(path) && Directory.Exists(path);

        /// <summary>Creates the folder; false (and LastError) when it cannot.</summary>
        public static bool DirectoryCreate(string path)
        {
            try
            {
                Directory.CreateDirectory(path);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>The file's text ("" when it cannot be read); the encoding comes from its byte order mark.</summary>
        public static string FileToStr(string path)
        {
            try { return File.ReadAllText(path, Encoding.Default); }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return "";
            }
        }

        /// <summary>Writes the text to the file; false (and LastError) when it cannot.</summary>
        public static bool StrToFile(string text, string path, Encoding encoding = null)
        {
            try
            {
                File.WriteAllText(path, text ?? "", encoding ?? Encoding.Default);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        public static bool FileCopy(string source, string target)
        {
            try
            {
                File.Copy(source, target, true);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>Deletes the file (a missing file is no error).</summary>
        public static bool FileDelete(string path)
        {
            try
            {
                if (File.Exists(path))
                {
                    File.SetAttributes(path, FileAttributes.Normal);
                    File.Delete(path);
                }
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        public static bool FileMove(string source, string target)
        {
            try
            {
                if (File.Exists(target)) File.Delete(target);
                File.Move(source, target);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>Copies the folder and all it holds (files already there are replaced when overwrite).</summary>
        public static bool CopyFolder(string source, string target, bool overwrite = true)
        {
            try
            {
                Directory.CreateDirectory(target);
                foreach (string file in Directory.GetFiles(source))
                {
                    string to = Path.Combine(target, Path.GetFileName(file));
                    if (overwrite || !File.Exists(to)) File.Copy(file, to, true);
                }
                foreach (string dir in Directory.GetDirectories(source))
                    if (!CopyFolder(dir, Path.Combine(target, Path.GetFileName(dir)), overwrite)) return false;
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>Moves the folder (merging into the target when it exists).</summary>
        public static bool MoveFolder(string source, string target)
        {
            try
            {
                if (!Directory.Exists(target))
                {
                    string parent = Path.GetDirectoryName(target.TrimEnd('\\', '/'));
                    if (!string.IsNullOrEmpty(parent)) Directory.CreateDirectory(parent);
                    Directory.Move(source, target);
                    return true;
                }
                return MergeFolder(source, target);
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>Moves what the source folder holds into the target (files there are replaced), then removes the source.</summary>
        public static bool MergeFolder(string source, string target)
        {
            try
            {
                Directory.CreateDirectory(target);
                foreach (string file in Directory.GetFiles(source))
                {
                    string to = Path.Combine(target, Path.GetFileName(file));
                    if (File.Exists(to)) File.Delete(to);
                    File.Move(file, to);
                }
                foreach (string dir in Directory.GetDirectories(source))
                    if (!MergeFolder(dir, Path.Combine(target, Path.GetFileName(dir)))) return false;
                Directory.Delete(source, false);
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        /// <summary>The files of the folder matching the mask (none when the folder is missing).</summary>
        public static string[] GetFiles(string folder, string mask = "*.*")
        {
            return Directory.Exists(folder) ? Directory.GetFiles(folder, mask) : new string[0];
        }

        /// <summary>The files of the folder and its subfolders: full path (FILENAME) and SHA-1 of the content (SHA1).</summary>
        public static System.Data.DataTable DirectoryContentSha1(string folder)
        {
            var table = new System.Data.DataTable("FILES");
            table.Columns.Add("FILENAME", typeof(string));
            table.Columns.Add("SHA1", typeof(string));
            using (var sha = SHA1.Create())
                foreach (string file in Directory.GetFiles(folder, "*", SearchOption.AllDirectories).OrderBy(f => f, StringComparer.OrdinalIgnoreCase))
                    using (FileStream stream = File.OpenRead(file))
                        table.Rows.Add(file, Hex(sha.ComputeHash(stream)));
            return table;
        }

        /// <summary>The temporary folder, with its trailing backslash.</summary>
        public static string TmpDirectory() => AddBS(Path.GetTempPath());

        /// <summary>A new file name in the temporary folder, with the extension.</summary>
        public static string TmpFilename(string extension = "")
        {
            extension = extension ?? "";
            if (extension != "" && !extension.StartsWith(".")) extension = "." + extension;
            return TmpDirectory() + NewId() + extension;
        }

        /// <summary>True when the file holds no byte sequence that is invalid UTF-8.</summary>
        public static bool IsFileUtf8(string path)
        {
            try
            {
                new UTF8Encoding(false, true).GetString(File.ReadAllBytes(path));
                return true;
            }
            catch (DecoderFallbackException) { return false; }
        }

        /// <summary>Line n (1-based) of the file ("" when it has fewer lines).</summary>
        public static string ReadLine(string path, int n)
        {
            return File.ReadLines(path).Skip(n - 1).FirstOrDefault() ?? "";
        }

        /// <summary>Opens the file (or address) with the program the system gives it.</summary>
        public static bool FileStart(string path)
        {
            try
            {
                Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
                return true;
            }
            catch (Exception ex)
            {
                LastError = ex.Message;
                return false;
            }
        }

        public static void WebNavigate(string url) => FileStart(url);

        #endregion
    }
}
