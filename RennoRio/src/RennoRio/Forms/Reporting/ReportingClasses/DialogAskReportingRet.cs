namespace RennoRio.Forms.Reporting.ReportingClasses
{
	using System;
	using System.Collections.Generic;
	using System.Data;
	using RennoRio.Forms.Sig;
	using RennoRio.Sig;

	/// <summary>
	/// The reports chosen to run (rows of DOCUM) with the open record forms they draw from. The
	/// legacy and all-documents kinds and the queries come from the rows' IS_LEGACY, IS_ALLDOCS and
	/// REQSQL columns; the first row decides the kind.
	/// </summary>
	public class DialogAskReportingRet
	{
		public DialogAskReportingRet(bool preview, bool isFixed, DataRow[] docum, Dictionary<_SigEnum, SigForm> dicoSigForms)
		{
			Preview = preview;
			IsFixed = isFixed;
			Docum = docum;
			DicoSigForms = dicoSigForms ?? new Dictionary<_SigEnum, SigForm>();
			ReqSqls = new string[docum.Length];
			for (int i = 0; i < docum.Length; i++)
				ReqSqls[i] = Column(docum[i], "REQSQL");
			if (docum.Length > 0)
			{
				IsLegacy = Flag(docum[0], "IS_LEGACY");
				AllDocuments = Flag(docum[0], "IS_ALLDOCS");
			}
		}

		public bool Preview { get; }
		public bool IsFixed { get; }
		public DataRow[] Docum { get; }
		public Dictionary<_SigEnum, SigForm> DicoSigForms { get; }
		public string[] ReqSqls { get; }
		public bool IsLegacy { get; }
		public bool AllDocuments { get; }

		private static string Column(DataRow row, string name)
		{
			return row.Table.Columns.Contains(name) ? row[name].ToString() : "";
		}

		private static bool Flag(DataRow row, string name)
		{
			return row.Table.Columns.Contains(name) && row[name] != DBNull.Value && Convert.ToBoolean(row[name]);
		}
	}
}
