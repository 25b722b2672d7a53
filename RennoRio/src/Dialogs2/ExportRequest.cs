/*
 * Holds a DataTable, an ExporterFormats value and a file name as one object; the constructor sets
 * all three internal fields.
 */
using System.Data;
using MercatorExporter;

namespace Dialogs2
{
    internal class ExportRequest
    {
        internal DataTable Table;
        internal ExporterFormats Format;
        internal string FileName;

        public ExportRequest(DataTable table, ExporterFormats format, string fileName)
        {
            this.Table = table;
            this.Format = format;
            this.FileName = fileName;
        }
    }
}
