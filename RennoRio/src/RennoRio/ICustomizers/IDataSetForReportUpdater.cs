/*
 * Hook that may change the DataSet behind a report, given CustomizerInfo as context.
 */
using System.Data;
using RennoRio.Reporting;

namespace RennoRio.ICustomizers {
	public interface IDataSetForReportUpdater {
	void DataSetForReportUpdate(DataSet ds, CustomizerInfo customizerInfo);
}
}
