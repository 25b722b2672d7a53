/*
 * Form that hands its report DataSet, parameters, standard form type and Text to standard
 * printing.
 */
using System.Collections.Generic;
using System.Data;
using RennoRio.Interfaces;

namespace RennoRio.Interfaces {
	public interface IStandardPrintableForm {
	DataSet DataSourceForReport { get; }
	Dictionary<string, object> ParametersForReport { get; }
	RennoRio.Reporting.StandardPrintableFormEnum StandardPrintableFormType { get; }
	string Text { get; }
}
}
