using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;

using Dialogs2;
using MercatorImporter;
using RennoRio.Forms.Sig;

namespace RennoRio.Sig {
	public abstract partial class SigBase {
		///<summary>
		///occurs when the importer has already selected a patient resource and prior to executing the import task
		///</summary>
		public event SigClasses.ImportingEventHandler Importing {
			// Custom accessors route subscriptions to importingHandler, which raises this event.
			add {
				importingHandler += value;
			}
			remove {
				importingHandler -= value;
			}
		}

		/// <summary>
		/// Dialog-started imports always pass false for the second argument; callers needing the
		/// other mode must call the two-argument overload.
		/// </summary>
		internal void Import(SigForm oSigForm) {
			Import(oSigForm, false);
		}

		/// <summary>
		/// Reads the chosen file into a table and merges its rows into the module, keyed on the
		/// record id column when the file carries it; the form, when given, shows its record again
		/// afterwards. An external file ends with the stock update of the external entries.
		/// </summary>
		internal void Import(SigForm oSigForm, bool forExternalFile) {
			ImporterFormats format = ImporterFormats.Unknown;
			_Divers.ImportTableWithMercatorImporterRet imported = _Divers.ImportTableWithMercatorImporter(ref format);
			if (imported == null) {
				return;
			}
			DataTable dt = imported.ImportedTable;
			if (importingHandler != null) {
				SigClasses.ImportingEventArgs e = new SigClasses.ImportingEventArgs(dt, oSigForm, forExternalFile);
				importingHandler(this, e);
				if (e.CancelImport) return;
			}
			string key = Letter1 + StringPool.GetString(716470);
			string id = oSigForm != null ? oSigForm.DataSourceRow[key].ToString() : null;
			ImportTable(dt, new List<SqlParameter>(), dt.Columns.Contains(key) ? key : "", false, id, oSigForm, forExternalFile, "", Path.GetFileName(imported.SourceFileName), null);
		}
	}
}
