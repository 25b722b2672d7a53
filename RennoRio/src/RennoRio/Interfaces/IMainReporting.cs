/*
 * Reporting service contract: Init takes a Sha1 string, and the rest edits layouts, runs reports
 * to a list of output descriptors, installs or checks report resources and signs PDFs. Overloads
 * that take extraParameters pass a dictionary of named values along with the DataSet. The array
 * RunReport overloads take arrays of titles, layouts and DataSets so that one call covers several
 * reports.
 */
using System;

namespace RennoRio.Interfaces {
	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Windows.Forms;

	public interface IMainReporting : IDisposable {
	void Init(string Sha1);
	string EditLayout(string title, string layout, DataSet dataSource);
	string EditLayout(string title, string layout, DataSet dataSource, Dictionary<string, object> extraParameters);
	/// <summary>
	/// Opens the editor on a file name, not on a layout string.
	/// </summary>
	string EditLayoutInNewFile(string title, string fileName, DataSet dataSource);
	string EditLayoutInNewFile(string title, string fileName, DataSet dataSource, Dictionary<string, object> extraParameters);
	bool RunReport(string title, string layout, DataSet dataSource, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors);
	bool RunReport(string title, string layout, DataSet dataSource, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors, Dictionary<string, object> extraParameters);
	bool RunReport(string[] title, string[] layout, DataSet[] dataSource, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors);
	bool RunReport(string[] title, string[] layout, DataSet[] dataSource, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors, Dictionary<string, object> extraParameters);
	/// <summary>
	/// Takes an array of parameter dictionaries, not one shared dictionary.
	/// </summary>
	bool RunReport(string[] arrTitle, string[] arrLayout, DataSet[] arrDataSource, List<RennoRio.Reporting.OutputDescriptor> listOutputDescriptors, Dictionary<string, object>[] arrExtraParameters);
	bool InstallReadWriteReport(string reportResourceName);
	/// <summary>
	/// C# requires the out value modele to be assigned before any normal return.
	/// </summary>
	bool InstallReadWriteReportInMainLocalOrSqlIfNeeded(string repxFileNameWithoutPath, out string modele);
	bool IsReportReadOnly(string reportResourceName);
	void ResetSettings();
	bool SignPdf(string pdfFile);
	/// <summary>
	/// Same as the one-argument form, but with explicit IPdfSigning settings.
	/// </summary>
	bool SignPdf(string pdfFile, IPdfSigning pdfSigning);
}
}
