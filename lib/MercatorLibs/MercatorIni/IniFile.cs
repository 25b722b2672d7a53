using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using MercatorCryptorEngine;

namespace MercatorIni
{
    /// <summary>
    /// Reads and writes a Windows-style ini file ([Section] then key=value lines). Section and key
    /// names match without regard to case; a missing file, section or key reads as "".
    /// </summary>
    public class IniFile
    {
        public string Path { get; }

        public IniFile(string path)
        {
            Path = path;
        }

        public string IniReadValue(string section, string key)
        {
            List<string> lines = ReadLines();
            int i = FindKey(lines, section, key, out _);
            if (i < 0) return "";
            string line = lines[i];
            return line.Substring(line.IndexOf('=') + 1).Trim();
        }

        /// <summary>
        /// Reads a value that may have been written encrypted by CryptorEngine.MercatorEncryptRsaAes;
        /// an encrypted value is returned decrypted and isEncrypted tells which it was.
        /// </summary>
        public string IniReadValue(string section, string key, out bool isEncrypted)
        {
            string value = IniReadValue(section, key);
            isEncrypted = CryptorEngine.IsMercatorEncrypted(value);
            return isEncrypted ? CryptorEngine.MercatorDecryptRsaAes(value) : value;
        }

        /// <summary>Sets key=value in the section, adding the key, the section or the file as needed.</summary>
        public void IniWriteValue(string section, string key, string value)
        {
            List<string> lines = ReadLines();
            int i = FindKey(lines, section, key, out int sectionEnd);
            string line = key + "=" + value;
            if (i >= 0)
                lines[i] = line;
            else if (sectionEnd >= 0)
                lines.Insert(sectionEnd, line);
            else
            {
                if (lines.Count > 0 && lines[lines.Count - 1].Trim() != "") lines.Add("");
                lines.Add("[" + section + "]");
                lines.Add(line);
            }
            File.WriteAllLines(Path, lines, Encoding.Default);
        }

        List<string> ReadLines()
        {
            return File.Exists(Path) ? new List<string>(File.ReadAllLines(Path, Encoding.Default)) : new List<string>();
        }

        /// <summary>
        /// Index of the key's line in the section, or -1. sectionEnd is where a new key of the section
        /// goes (after its last non-blank line), or -1 when the section is absent.
        /// </summary>
        static int FindKey(List<string> lines, string section, string key, out int sectionEnd)
        {
            sectionEnd = -1;
            bool inSection = false;
            for (int i = 0; i < lines.Count; i++)
            {
                string t = lines[i].Trim();
                if (t.StartsWith("[") && t.EndsWith("]"))
                {
                    if (inSection) return -1;
                    inSection = string.Equals(t.Substring(1, t.Length - 2).Trim(), section, StringComparison.OrdinalIgnoreCase);
                    if (inSection) sectionEnd = i + 1;
                    continue;
                }
                if (!inSection || t == "" || t.StartsWith(";")) 
                    continue;
                sectionEnd = i + 1;
                int eq = t.IndexOf('=');
                if (eq > 0 && string.Equals(t.Substring(0, eq).Trim(), key, StringComparison.OrdinalIgnoreCase))
                    return i;
            }
            return -1;
        }
    }
}
