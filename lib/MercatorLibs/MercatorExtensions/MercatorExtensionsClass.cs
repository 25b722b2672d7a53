using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace MercatorExtensions
{
    public static class MercatorExtensionsClass
    {
        public static IEnumerable<DataRow> RowsEnumerable(this DataTable table)
        {
            return table.Rows.Cast<DataRow>();
        }

        /// <summary>Compares two amounts rounded to nDec decimals: -1, 0 or 1.</summary>
        public static int CompareTo(double a, double b, int nDec)
        {
            return Math.Round(a, nDec, MidpointRounding.AwayFromZero).CompareTo(Math.Round(b, nDec, MidpointRounding.AwayFromZero));
        }

        /// <summary>Removes from every line the indentation common to all non-blank lines, and the blank first and last lines.</summary>
        public static string UnIndent(string text)
        {
            List<string> lines = text.Replace("\r\n", "\n").Split('\n').ToList();
            while (lines.Count > 0 && lines[0].Trim() == "") lines.RemoveAt(0);
            while (lines.Count > 0 && lines[lines.Count - 1].Trim() == "") lines.RemoveAt(lines.Count - 1);
            int indent = lines.Where(l => l.Trim() != "").Select(l => l.Length - l.TrimStart().Length).DefaultIfEmpty(0).Min();
            return string.Join(Environment.NewLine, lines.Select(l => l.Length >= indent ? l.Substring(indent) : l.TrimStart()));
        }

        /// <summary>Same, the tabs first expanded to columns of tabSize characters.</summary>
        public static string UnIndent(string text, int tabSize)
        {
            var lines = text.Replace("\r\n", "\n").Split('\n').Select(l =>
            {
                var b = new System.Text.StringBuilder();
                foreach (char c in l)
                    if (c == '\t') b.Append(' ', tabSize - b.Length % tabSize); else b.Append(c);
                return b.ToString();
            });
            return UnIndent(string.Join("\n", lines));
        }
    }
}
