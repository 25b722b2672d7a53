/*
 * Implements a barcode terminal that takes its scans from a file on disk rather than from a
 * device. SetupDataDefault builds a one-row settings table holding the file name, the import
 * format, the CSV separator and a Quantity2 flag. ImportDataFromTerminal loads those settings once
 * and caches them in setupTable, maps the format text to an importer format, and picks a file,
 * first from BeforeSelectFile handlers and then from a file dialog. It then runs the importer and
 * checks and renames columns so callers get MvtCode and Quantity, plus Quantity2 only when
 * enabled. Every failure shows a stop message and returns null, and on success the chosen path is
 * kept in the _file field.
 */
using MercatorApi;
using MercatorImporter;
using RennoRio._BaseClasses;
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio.BarcodeTerm.BarcodeTermClasses; //quick ref to classes

namespace RennoRio.BarcodeTerm
{
	/// <summary>
	/// Represents a barcode terminal.
	/// </summary>
	public class BarcodeTermPTFILE : BarcodeTerm
	{
		/// <summary>
		/// Initializes a new instance.
		/// </summary>
		public BarcodeTermPTFILE()
			: base(BarcodeTermEnum.PTFILE)
		{
		}

		/// <summary>
		/// Override for derived class setup default data.
		/// </summary>
		/// <returns>
		/// Datatable.
		/// </returns>
		protected override System.Data.DataTable SetupDataDefault()
		{
			System.Data.DataTable dt = new System.Data.DataTable("PTFILE");
			System.Data.DataColumn col_Name = dt.Columns.Add("FileName", typeof(string));
			System.Data.DataColumn col_ImportFormat = dt.Columns.Add("ImportFormat", typeof(string));
			System.Data.DataColumn col_ColumnSeparator = dt.Columns.Add("CsvColumnSeparator", typeof(string));
			System.Data.DataColumn col_DoubleTicks = dt.Columns.Add("Quantity2", typeof(System.Boolean));
			// Exactly one row is added, and every later read of these settings goes through
			// Rows[0].
			dt.Rows.Add(dt.NewRow());
			Api.DataRowResetContent(dt.Rows[0]);
			// An empty separator is later read as tab in ImportDataFromTerminal.
			dt.Rows[0]["CsvColumnSeparator"] = "";
			// If Scan.txt exists in the data folder, its content becomes the default file name;
			// otherwise FileName keeps the value set by DataRowResetContent.
			if (Api.FileExists(Globals.RepDataValue + @"\Scan.txt"))
			{
				dt.Rows[0]["FileName"] = Api.MemFileReadString(Globals.RepDataValue + @"\Scan.txt", "");
			}
			return dt;
		}

		/// <summary>
		/// Override.
		/// </summary>
		/// <param name="ask">
		/// If true, prompt the user.
		/// </param>
		/// <returns>
		/// As enum.
		/// </returns>
		protected override BarcodeTermSetupEnum PreSetup(bool ask)
		{
			// No pre-setup step is needed for a file source, so Normal is returned whatever ask
			// is.
			return BarcodeTermSetupEnum.Normal;
		}

		/// <summary>
		/// Gets the type of the setup dialog.
		/// </summary>
		/// <value>
		/// The type of the setup dialog.
		/// </value>
		protected override System.Type SetupDialogType
		{
			get
			{
				// The settings of this terminal are edited through this form type.
				return typeof(Dialogs2.BarcodeTermSetupForm3);
			}
		}

		/// <summary>
		/// Adds the specific menu(s).
		/// </summary>
		/// <param name="meGun">
		/// Me, as a meGun.
		/// </param>
		public override void FillMenu(RennoRio._BaseClasses.MenuElement meGun)
		{
			RennoRio._BaseClasses.MenuElement me = new RennoRio._BaseClasses.MenuElement(_Divers.Iif_langue(Globals.Langue, "Paramètres", "Paramètres", "Parámetros"), "", null, new System.EventHandler(meSetup_Click));
			int ix = meGun.SubItems.Add(me);
		}

		/// <summary>
		/// Imports data from terminal.
		/// </summary>
		/// <param name="importDataFromTerminalEnum">
		/// The import data from terminal enum.
		/// </param>
		/// <param name="contextForm">
		/// The form.
		/// </param>
		/// <returns>
		/// A DataTable
		/// </returns>
		public override System.Data.DataTable ImportDataFromTerminal(BarcodeTerm.ImportDataFromTerminalEnum importDataFromTerminalEnum, System.Windows.Forms.Form contextForm)
		{
			// Settings are read without prompting (ask is false) and cached, so later imports
			// reuse the same table until setupTable is reset.
			if (setupTable == null)
			{
				DataTable dt = SetupDataRead(false);
				if (dt == null)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le terminal " + _text + " n'est pas correctement configuré", "Terminal " + _text + " is not correctly set up", "El terminal " + _text + " no está correctamente configurado") + "\r\n" + _Divers.Iif_langue(Globals.Langue, "Les paramètres ne peuvent pas être lus.", "The settings cannot be read.", "Los parámetros no pueden ser leídos."));
					return null;
				}
				setupTable = dt;
			}
			string fileName = setupTable.Rows[0]["FileName"].ToString();
			string importFormat = setupTable.Rows[0]["ImportFormat"].ToString();
			bool doubleTicks = System.Convert.ToBoolean(setupTable.Rows[0]["Quantity2"]);
			DataTable dtCsvColumns = null;
			// Stays '\0' for every format except CSV, which is the only one that uses a separator.
			char _csvColumnSeparator = '\0';
			ImporterFormats format;
			// The comparison is exact and case-sensitive, so "csv" falls through to the
			// unknown-format branch.
			if (importFormat == "PTH")
			{
				format = MercatorImporter.ImporterFormats.PTH;
			}
			else if (importFormat == "PTHEX")
			{
				format = MercatorImporter.ImporterFormats.PTHEX;
			}
			else if (importFormat == "PTCOM")
			{
				format = MercatorImporter.ImporterFormats.PTCOM;
			}
			else if (importFormat == "CSV")
			{
				format = MercatorImporter.ImporterFormats.CSV;
				// This table only describes the expected CSV columns: items imports expect
				// ProductCode, Quantity and Quantity2, and counting imports expect MvtCode.
				dtCsvColumns = new DataTable();
				if (importDataFromTerminalEnum == BarcodeTerm.ImportDataFromTerminalEnum.Items)
				{
					dtCsvColumns.Columns.Add("ProductCode", typeof(string));
					System.Data.DataColumn col_Quantity = dtCsvColumns.Columns.Add("Quantity", typeof(double));
					System.Data.DataColumn col_Quantity2 = dtCsvColumns.Columns.Add("Quantity2", typeof(double));
				}
				else
				{
					//Counting
					dtCsvColumns.Columns.Add("MvtCode", typeof(string));
				}
				// An empty setting means tab; a value such as "," gives ','. Convert.ToChar on a
				// string accepts only a single character and throws on anything longer.
				if (setupTable.Rows[0]["CsvColumnSeparator"].ToString() == "")
				{
					_csvColumnSeparator = '\t';
				}
				else
				{
					_csvColumnSeparator = System.Convert.ToChar(setupTable.Rows[0]["CsvColumnSeparator"]);
				}
			}
			else
			{
				// An unknown format stops the import before any file is selected.
				Dialogs.Stop("A remplacer!" + importFormat + "\r\n" + _Divers.Iif_langue(Globals.Langue, "La méthode d'importation est encore inconnue.", "Import method is unknown.", "El método de importación sigue desconocido."));
				return null;
			}
			BeforeSelectFileEventArgs e1 = new BarcodeTerm.BeforeSelectFileEventArgs(fileName, contextForm);
			// Handlers may set FileToSelect; it is used only if it names an existing file, and
			// otherwise the user is asked.
			OnBeforeSelectFile(e1);
			string _file = null;
			if (!string.IsNullOrEmpty(e1.FileToSelect))
			{
				if (Api.FileExists(e1.FileToSelect))
				{
					_file = e1.FileToSelect;
				}
			}
			if (_file == null)
			{
				string defaultExtension = MercatorImporter.Importer.DefaultExtension(format);
				// The "*.ext*" pattern also matches names whose extension continues, so "*.csv*"
				// matches both a.csv and a.csv.bak.
				string filter = Api.Proper(defaultExtension) + " (*." + defaultExtension.ToLower() + "*)|*." + defaultExtension.ToLower() + "*";
				_file = Dialogs.GetFile(filter, _Divers.Iif_langue(Globals.Langue, "Sélectionnez un fichier", "Select a file", "Seleccione un archivo"), fileName, false, Globals.Langue, Globals.MercatorVersion, Globals.RepData);
                // An empty result is treated as the user cancelling the dialog.
                if (_file == "")
                {
                    return null;
                }
            }
			RennoRio.Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Lecture du fichier en cours", "Reading file", "Lectura del archivo de curso"));
			// The CSV separator and column table are passed for every format; for non-CSV formats
			// they are '\0' and null.
			MercatorImporter.ImporterResults importerResults = MercatorImporter.Importer.Import(format, _file, _csvColumnSeparator, dtCsvColumns);
			RennoRio.Wait.WaitStatic.WaitClear();
			// A null result and a non-empty LastError are separate failure cases, and each one is
			// reported before any columns are read.
			if (importerResults == null)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les données n'ont pas pu être lues avec le protocole sélectionné", "The data could not be read with the selected protocol", "Los datos no se han podido leer con el protocolo seleccionado"));
				return null;
			}
			if (importerResults.LastError != "")
			{
				Dialogs.Stop(importerResults.LastError);
				return null;
			}
			if (importDataFromTerminalEnum == BarcodeTerm.ImportDataFromTerminalEnum.Items)
			{
				// PTCOM files may already contain MvtCode; in that case ProductCode is neither
				// required nor renamed.
				bool hasMvtCode = (format == ImporterFormats.PTCOM) && (importerResults.Result.Columns.Contains("MvtCode"));
				if (!hasMvtCode)
				{
					if (importerResults.Result.Columns.Contains("ProductCode") == false || importerResults.Result.Columns["ProductCode"].DataType != typeof(string))
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les données importées sont incorrectes." + "\r\n" + "Colonnes nécessaires:", "Incorrect imported data." + "\r\n" + "Necessary columns:", "Los datos importados son incorrectos." + "\r\n" + "Columnas necesarias:") + "\r\n" + "   ProductCode: string");
						return null;
					}
				}
				// Quantity is required for every items import and may be of any numeric type.
				if (importerResults.Result.Columns.Contains("Quantity") == false || MercatorApi.Api.TypeIsNumeric(importerResults.Result.Columns["Quantity"].DataType) == false)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les données importées sont incorrectes." + "\r\n" + "Colonnes nécessaires:", "Incorrect imported data." + "\r\n" + "Necessary columns:", "Los datos importados son incorrectos." + "\r\n" + "Columnas necesarias:") + "\r\n" + "   Quantity: numeric (int, decimal,...)");
					return null;
				}
				// Quantity2 is checked only when the Quantity2 setting is on.
				if (doubleTicks)
				{
					if (importerResults.Result.Columns.Contains("Quantity2") == false || MercatorApi.Api.TypeIsNumeric(importerResults.Result.Columns["Quantity2"].DataType) == false)
					{
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les données importées sont incorrectes." + "\r\n" + "Colonnes nécessaires:", "Incorrect imported data." + "\r\n" + "Necessary columns:", "Los datos importados son incorrectos." + "\r\n" + "Columnas necesarias:") + "\r\n" + "   Quantity2: numeric (int, decimal, ...)");
						return null;
					}
				}
				if (!hasMvtCode)
				{
					// Renaming ProductCode gives items and counting imports the same key column,
					// MvtCode.
					importerResults.Result.Columns["ProductCode"].ColumnName = "MvtCode";
				}
				// With the flag off, any Quantity2 column the file happens to contain is dropped,
				// so the result never carries it.
				if (doubleTicks == false)
				{
					if (importerResults.Result.Columns.Contains("Quantity2"))
					{
						importerResults.Result.Columns.Remove("Quantity2");
					}
				}
			}
			else
			{
				// A counting import needs only a string MvtCode column, and its other columns are
				// passed through unchanged.
				if (importerResults.Result.Columns.Contains("MvtCode") == false || importerResults.Result.Columns["MvtCode"].DataType != typeof(string))
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les données importées sont incorrectes." + "\r\n" + "Colonnes nécessaires:", "Incorrect imported data." + "\r\n" + "Necessary columns:", "Los datos importados son incorrectos." + "\r\n" + "Columnas necesarias:") + "\r\n" + "   MvtCode: string");
					return null;
				}
			}
			// The local _file hides the field, so this assignment is the only place the chosen
			// path is stored, and it happens only after every check has passed.
			this._file = _file;
			return importerResults.Result;
		}

		protected override void AfterImportDataFromTerminal(System.Windows.Forms.Form contextForm)
		{
			// Raises DataImportedFromTerminal and passes the same context form given to the
			// import.
			OnDataImportedFromTerminal(new BarcodeTerm.DataImportedFromTerminalEventArgs(contextForm));
		}
	}
}
