// Stand-in for the report designer and renderer that RennoRio drives through IMainReporting. It renders
// nothing: layouts come back unchanged, runs and signatures report that nothing was produced.
using System.Collections.Generic;
using System.Data;
using RennoRio.Interfaces;
using RennoRio.Reporting;

namespace MercatorReporting
{
    public class Main : IMainReporting
    {
        public void Init(string Sha1) { }
        public string EditLayout(string title, string layout, DataSet dataSource) => layout;
        public string EditLayout(string title, string layout, DataSet dataSource, Dictionary<string, object> extraParameters) => layout;
        public string EditLayoutInNewFile(string title, string fileName, DataSet dataSource) => fileName;
        public string EditLayoutInNewFile(string title, string fileName, DataSet dataSource, Dictionary<string, object> extraParameters) => fileName;
        public bool RunReport(string title, string layout, DataSet dataSource, List<OutputDescriptor> listOutputDescriptors) => false;
        public bool RunReport(string title, string layout, DataSet dataSource, List<OutputDescriptor> listOutputDescriptors, Dictionary<string, object> extraParameters) => false;
        public bool RunReport(string[] title, string[] layout, DataSet[] dataSource, List<OutputDescriptor> listOutputDescriptors) => false;
        public bool RunReport(string[] title, string[] layout, DataSet[] dataSource, List<OutputDescriptor> listOutputDescriptors, Dictionary<string, object> extraParameters) => false;
        public bool RunReport(string[] arrTitle, string[] arrLayout, DataSet[] arrDataSource, List<OutputDescriptor> listOutputDescriptors, Dictionary<string, object>[] arrExtraParameters) => false;
        public bool InstallReadWriteReport(string reportResourceName) => false;
        public bool InstallReadWriteReportInMainLocalOrSqlIfNeeded(string repxFileNameWithoutPath, out string modele)
        {
            modele = null;
            return false;
        }
        public bool IsReportReadOnly(string reportResourceName) => true;
        public void ResetSettings() { }
        public bool SignPdf(string pdfFile) => false;
        public bool SignPdf(string pdfFile, IPdfSigning pdfSigning) => false;
        public void Dispose() { }
    }
}
