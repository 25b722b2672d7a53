using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Security;
using System.Text;
using System.Net;

namespace MercatorExporter
{
    /// <summary>The file formats of an export; None (and its other names) when none was chosen.</summary>
    public enum ExporterFormats
    {
        None = 0, Aucun = None, INCONNU = None, Null = None, Unknown = None, Undefined = None,
        html, txt, xml, rtf, xls, ASCII, CommaSeparated
    }

    /// <summary>Writes a table to a file: HTML table, tab-separated text, XML (with schema), RTF table,
    /// Excel XML spreadsheet, delimited ASCII (AsciiDelimiter) or CSV.</summary>
    public static class Exporter
    {
        /// <summary>Separator of the fields in the ASCII format.</summary>
        public static string AsciiDelimiter = ";";

        public static string DefaultExtension(ExporterFormats format)
        {
            switch (format)
            {
                case ExporterFormats.html: return "html";
                case ExporterFormats.xml: return "xml";
                case ExporterFormats.rtf: return "rtf";
                case ExporterFormats.xls: return "xls";
                case ExporterFormats.CommaSeparated: return "csv";
                default: return "txt";
            }
        }

        public static string MimeType(ExporterFormats format)
        {
            switch (format)
            {
                case ExporterFormats.html: return "text/html";
                case ExporterFormats.xml: return "text/xml";
                case ExporterFormats.rtf: return "application/rtf";
                case ExporterFormats.xls: return "application/vnd.ms-excel";
                case ExporterFormats.CommaSeparated: return "text/csv";
                default: return "text/plain";
            }
        }

        /// <summary>Exports the data set: all its tables in XML, its first table in the other formats.</summary>
        public static bool Export(DataSet data, ExporterFormats format, string fileName)
        {
            if (format == ExporterFormats.xml)
                return Write(fileName, () => { data.WriteXml(fileName, XmlWriteMode.WriteSchema); return null; });
            return data.Tables.Count > 0 && Export(data.Tables[0], format, fileName);
        }

        public static bool Export(DataTable table, ExporterFormats format, string fileName)
        {
            switch (format)
            {
                case ExporterFormats.xml:
                    return Write(fileName, () => { table.WriteXml(fileName, XmlWriteMode.WriteSchema); return null; });
                case ExporterFormats.txt: return Write(fileName, () => Delimited(table, "\t", false, true));
                case ExporterFormats.ASCII: return Write(fileName, () => Delimited(table, AsciiDelimiter, false, false));
                case ExporterFormats.CommaSeparated: return Write(fileName, () => Delimited(table, ",", true, true));
                case ExporterFormats.html: return Write(fileName, () => Html(table));
                case ExporterFormats.rtf: return Write(fileName, () => Rtf(table));
                case ExporterFormats.xls: return Write(fileName, () => Spreadsheet(table));
                default: return false;
            }
        }

        static bool Write(string fileName, Func<string> content)
        {
            try
            {
                string text = content();
                if (text != null) File.WriteAllText(fileName, text, Encoding.UTF8);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        static string Text(object v) => v == null || v is DBNull ? "" : v is DateTime d ? d.ToString("yyyy-MM-dd HH:mm:ss") : Convert.ToString(v, System.Globalization.CultureInfo.InvariantCulture);

        static string Delimited(DataTable t, string separator, bool quote, bool header)
        {
            Func<string, string> field = s => quote && (s.Contains(separator) || s.Contains("\"") || s.Contains("\n")) ? "\"" + s.Replace("\"", "\"\"") + "\"" : s;
            StringBuilder sb = new StringBuilder();
            if (header) sb.AppendLine(string.Join(separator, t.Columns.Cast<DataColumn>().Select(c => field(c.ColumnName))));
            foreach (DataRow r in t.Rows)
                sb.AppendLine(string.Join(separator, r.ItemArray.Select(v => field(Text(v)))));
            return sb.ToString();
        }

        static string Html(DataTable t)
        {
            StringBuilder sb = new StringBuilder("<html><head><meta charset=\"utf-8\"></head><body><table border=\"1\">\r\n<tr>");
            foreach (DataColumn c in t.Columns) sb.Append("<th>").Append(WebUtility.HtmlEncode(c.ColumnName)).Append("</th>");
            sb.Append("</tr>\r\n");
            foreach (DataRow r in t.Rows)
                sb.Append("<tr>").Append(string.Concat(r.ItemArray.Select(v => "<td>" + WebUtility.HtmlEncode(Text(v)) + "</td>"))).Append("</tr>\r\n");
            return sb.Append("</table></body></html>").ToString();
        }

        static string Rtf(DataTable t)
        {
            Func<string, string> esc = s => string.Concat(s.Select(ch => ch == '\\' || ch == '{' || ch == '}' ? "\\" + ch : ch > 127 ? "\\u" + (int)ch + "?" : ch == '\n' ? "\\line " : ch.ToString()));
            StringBuilder sb = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\fs18\r\n");
            string cells = string.Concat(Enumerable.Range(1, Math.Max(1, t.Columns.Count)).Select(i => "\\cellx" + i * 1800));
            Action<string[]> row = v => sb.Append("\\trowd" + cells + " " + string.Concat(v.Select(s => "\\intbl " + esc(s) + "\\cell ")) + "\\row\r\n");
            row(t.Columns.Cast<DataColumn>().Select(c => c.ColumnName).ToArray());
            foreach (DataRow r in t.Rows) row(r.ItemArray.Select(Text).ToArray());
            return sb.Append("}").ToString();
        }

        /// <summary>An Excel 2003 XML spreadsheet, numbers as numbers.</summary>
        static string Spreadsheet(DataTable t)
        {
            StringBuilder sb = new StringBuilder("<?xml version=\"1.0\"?>\r\n<Workbook xmlns=\"urn:schemas-microsoft-com:office:spreadsheet\" xmlns:ss=\"urn:schemas-microsoft-com:office:spreadsheet\">\r\n<Worksheet ss:Name=\"");
            sb.Append(SecurityElement.Escape(string.IsNullOrEmpty(t.TableName) ? "Sheet1" : t.TableName)).Append("\"><Table>\r\n<Row>");
            foreach (DataColumn c in t.Columns) sb.Append("<Cell><Data ss:Type=\"String\">").Append(SecurityElement.Escape(c.ColumnName)).Append("</Data></Cell>");
            sb.Append("</Row>\r\n");
            foreach (DataRow r in t.Rows)
            {
                sb.Append("<Row>");
                foreach (object v in r.ItemArray)
                {
                    bool number = v is int || v is long || v is short || v is byte || v is decimal || v is double || v is float;
                    sb.Append("<Cell><Data ss:Type=\"").Append(number ? "Number" : "String").Append("\">").Append(SecurityElement.Escape(Text(v))).Append("</Data></Cell>");
                }
                sb.Append("</Row>\r\n");
            }
            return sb.Append("</Table></Worksheet></Workbook>").ToString();
        }
    }
}
