using System;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using ExcelDataReader;

namespace MercatorImporter
{
    /// <summary>The file formats of an import; None (and its other names) when none was chosen.</summary>
    public enum ImporterFormats
    {
        None = 0, Unknown = None, none = None,
        /// <summary>Excel 97-2003 workbook.</summary>
        Xls2003, xls2003 = Xls2003, XlsBiff = Xls2003, EXCEL_2003 = Xls2003, Excel = Xls2003, Xls = Xls2003, _Excel = Xls2003, ExcelImport = Xls2003, Chargez = Xls2003,
        /// <summary>Excel 2007 (OpenXml) workbook.</summary>
        Xls2007, xls2007 = Xls2007, XlsOpenXml = Xls2007, EXCEL_2007 = Xls2007, ExcelExport = Xls2007, ChargezOuVerifiez = Xls2007,
        /// <summary>Delimited text (UTF-8 or ANSI, any line ending).</summary>
        Csv, CSV = Csv, _CSV = Csv, UnixCsv = Csv, XrafUtf8 = Csv, Advanced = Csv,
        /// <summary>Files of barcode terminals.</summary>
        PTH, PTHEX, PTCOM
    }

    public class ImporterResults
    {
        public DataTable Result;
        /// <summary>"" when the file was read.</summary>
        public string LastError = "";
    }

    /// <summary>
    /// Reads a file into a table. Excel: the first sheet, every row as data, columns Column1..n.
    /// Delimited text: with a column table, each line fills its columns in order (converted to their
    /// types); without one, the first line gives the column names (text columns).
    /// </summary>
    public static class Importer
    {
        public static string DefaultExtension(ImporterFormats format)
        {
            switch (format)
            {
                case ImporterFormats.Xls2003: return "xls";
                case ImporterFormats.Xls2007: return "xlsx";
                case ImporterFormats.Csv: return "csv";
                default: return "txt";
            }
        }

        public static ImporterResults Import(ImporterFormats format, string fileName)
        {
            return Import(format, fileName, ';', null);
        }

        public static ImporterResults Import(ImporterFormats format, string fileName, char separator, DataTable columns)
        {
            ImporterResults r = new ImporterResults();
            try
            {
                switch (format)
                {
                    case ImporterFormats.Xls2003:
                    case ImporterFormats.Xls2007:
                        r.Result = ReadExcel(fileName);
                        break;
                    case ImporterFormats.Csv:
                        r.Result = ReadDelimited(fileName, separator == '\0' ? ';' : separator, columns);
                        break;
                    default:
                        r.LastError = "Import format " + format + " is not supported";
                        break;
                }
            }
            catch (Exception err)
            {
                r.LastError = err.Message;
            }
            return r;
        }

        static DataTable ReadExcel(string fileName)
        {
            DataTable t = new DataTable();
            using (FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            using (IExcelDataReader reader = ExcelReaderFactory.CreateReader(stream))
                while (reader.Read())
                {
                    while (t.Columns.Count < reader.FieldCount) t.Columns.Add("Column" + (t.Columns.Count + 1), typeof(object));
                    object[] values = new object[t.Columns.Count];
                    for (int i = 0; i < reader.FieldCount; i++) values[i] = reader.GetValue(i) ?? DBNull.Value;
                    t.Rows.Add(values);
                }
            return t;
        }

        static DataTable ReadDelimited(string fileName, char separator, DataTable columns)
        {
            string[] lines = File.ReadAllLines(fileName, Encoding.Default).Where(l => l.Trim() != "").ToArray();
            DataTable t = columns != null ? columns.Clone() : new DataTable();
            int start = 0;
            if (columns == null && lines.Length > 0)
            {
                foreach (string name in Split(lines[0], separator)) t.Columns.Add(t.Columns.Contains(name) || name == "" ? "Column" + (t.Columns.Count + 1) : name);
                start = 1;
            }
            for (int i = start; i < lines.Length; i++)
            {
                string[] fields = Split(lines[i], separator);
                DataRow row = t.NewRow();
                for (int c = 0; c < t.Columns.Count && c < fields.Length; c++)
                {
                    Type type = t.Columns[c].DataType;
                    string f = fields[c].Trim();
                    row[c] = type == typeof(string) ? fields[c] : f == "" ? (object)DBNull.Value
                        : Convert.ChangeType(type == typeof(DateTime) ? (object)DateTime.Parse(f) : f.Replace(',', '.'), type, CultureInfo.InvariantCulture);
                }
                t.Rows.Add(row);
            }
            return t;
        }

        /// <summary>Splits a line at the separator; a field between double quotes may hold it.</summary>
        static string[] Split(string line, char separator)
        {
            var fields = new System.Collections.Generic.List<string>();
            StringBuilder f = new StringBuilder();
            bool quoted = false;
            for (int i = 0; i < line.Length; i++)
            {
                char ch = line[i];
                if (ch == '"' && quoted && i + 1 < line.Length && line[i + 1] == '"') { f.Append('"'); i++; }
                else if (ch == '"') quoted = !quoted;
                else if (ch == separator && !quoted) { fields.Add(f.ToString()); f.Clear(); }
                else f.Append(ch);
            }
            fields.Add(f.ToString());
            return fields.ToArray();
        }
    }
}
