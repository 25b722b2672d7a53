/*
 * Drives a PT600 barcode reader by running an external communication program, not by talking to
 * the device directly. Setup values come from pt600.ini when it exists, and a stored port setting
 * is applied over them. LaunchPtComm builds a command file and starts the program with the port
 * and that file as arguments. ImportDataFromTerminal calls LaunchPtComm in GetData mode so the
 * program writes an export file, then loads that file as comma-separated CSV. The setup table is
 * loaded only when it is null and is then reused by later calls.
 */
using System;
using System.Data;
using System.Diagnostics;
using System.Text;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio._BaseClasses;

namespace RennoRio.BarcodeTerm {
	public class BarcodeTermPT600 : BarcodeTerm {
		public BarcodeTermPT600() : base(BarcodeTermClasses.BarcodeTermEnum.PT600) {
		}

		#region Reading Settings
		// Programme de communication à lancer
		protected override DataTable SetupDataDefault() {
			// Builds a single-row table named MAIN holding the program path, COM port, reader data
			// file and timeout in seconds.
			var d = new DataTable("MAIN");

			var col01 = d.Columns.Add("progcom", typeof(string));
			var col02 = d.Columns.Add("port", typeof(int));

			var col03 = d.Columns.Add("file", typeof(string));
			var col04 = d.Columns.Add("wait", typeof(int));

			d.Rows.Add(d.NewRow());

			Api.DataRowResetContent(d.Rows[0]);
			// With pt600.ini present, only prog and file are read from it. Without it, port
			// becomes 1 and progcom is not set here.
			if (Api.FileExists(Globals.RepDataValue + "pt600.ini")) {
				d.Rows[0]["progcom"] = Api.MemFileReadString(Globals.RepDataValue + "pt600.ini", "prog");
				d.Rows[0]["file"] = Api.MemFileReadString(Globals.RepDataValue + "pt600.ini", "file");
			}
			else {
				d.Rows[0]["port"] = 1;

				d.Rows[0]["file"] = "\\pt600torlevik\\minidis.ini";
			}
			d.Rows[0]["wait"] = 60; // 60 secondes

			// Runs last so a stored port overrides both the default of 1 and whatever the reset
			// left.
			ApplyStoredSetting(d);

			return d;
		}

		protected override BarcodeTermClasses.BarcodeTermSetupEnum PreSetup(bool ask) {
			return BarcodeTermClasses.BarcodeTermSetupEnum.Normal;
		}
		#endregion

		#region Specific
		// pour attraper les erreurs faites sur le port 
		internal void ApplyStoredSetting(DataTable d) {
			// Only a value that parses above zero replaces the port. For example "3" sets port 3,
			// while "0" leaves the current port in place.
			if (Globals.ParamPosMap.ContainsKey("pt600")) {
				int port = Api.ValSafeInt(Globals.ParamPosMap["pt600"]);
				if (port > 0) {
					d.Rows[0]["port"] = port;
				}
			}
		}
		#endregion


		protected override Type SetupDialogType => typeof(Dialogs2.BarcodeTermSetupForm2);

		public override void FillMenu(MenuElement meGun) {
			var miTestDevice = new MenuElement(_Divers.Iif_langue(Globals.Langue, "Test de communication avec lecteur PT20x", "PT20x reader communication test", "Test de comunicação com o leitor PT20x"), "", null, OnRunToolClick);

			var miInfo = new MenuElement(_Divers.Iif_langue(Globals.Langue, "Effacer la pile des caractères reçues on battery charge", "Clear battery for scanned codes", "Limpar pilha de códigos digitalizados com bateria"), "", null, OnInfoClick);

			var miEraseDevice = new MenuElement(_Divers.Iif_langue(Globals.Langue, "Effacer la mémoire du lecteur PT20x", "PT20x reader - Erase memory", "Apagar memória do leitor PT20x"), "", null, OnEraseClick);

			var miSetup = new MenuElement(_Divers.Iif_langue(Globals.Langue, "Settings", "Settings", "Configurações"), "", null, meSetup_Click) { BeginGroup = true };

			// The items appear in this order, and the Settings entry opens a separate group.
			meGun.SubItems.AddRange(new BaseItem[] { miTestDevice, miInfo, miEraseDevice, miSetup });
		}

		internal void OnRunToolClick(object sender, EventArgs e) {
			var res = LaunchPtComm(LaunchPtCommEnum.Nothing, null);
		}

		/// <summary>
		/// Only shows a success message; no program is launched and the reader is not contacted.
		/// </summary>
		internal void OnInfoClick(object sender, EventArgs e) {
			Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Succès", "Success", "Sucesso"));
		}

		internal void OnEraseClick(object sender, EventArgs e) {
			var res = LaunchPtComm(LaunchPtCommEnum.Erase, null);
		}

		/// <summary>
		/// Starts the external communication tool; Nothing launches it with no arguments, GetData
		/// and Erase pass a generated command file. Returns false when the tool path is empty,
		/// missing, the process fails to start, or the tool does not exit within the wait.
		/// </summary>
		bool LaunchPtComm(LaunchPtCommEnum cmdLine = LaunchPtCommEnum.Nothing, string fileExport = null) {
			#region Get Setup Data for pt600.ini

			// Loads setup only on first use; later calls reuse the same table.
			if (null == setupTable) {
				setupTable = SetupDataRead(true);
			}

			// patch parfois le port n'est plus respecté, on le réapplique ici
			ApplyStoredSetting(setupTable);

			var progcom = setupTable.Rows[0]["progcom"].ToString();
			var port = Convert.ToInt32(setupTable.Rows[0]["port"]);
			var file = setupTable.Rows[0]["file"].ToString();
			var wait = Convert.ToInt32(setupTable.Rows[0]["wait"]);

			if (progcom == "") {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Le programme de communication a son chemin vide", @"The communication program has its path empty", "O programa de comunicação está com seu caminho vazio"));
				return false;
			}

			if (!Api.FileExists(progcom)) {
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, @"Le programme de communication n'est pas au chemin: ", @"The communication program is not in path: ", "O programa de comunicação não está no caminho: ") + progcom);
				return false;
			}
			#endregion

			var p = new Process();

			string filetmp = null;
			// The command file is written only for GetData and Erase. Erase writes "#erase=1#",
			// "#file=…" and "#erase#". GetData writes "#erase=0#", "#file=…", "#read#", "#export#"
			// and "#output=" plus the export path.
			if (cmdLine != LaunchPtCommEnum.Nothing) {

				var ret = new StringBuilder();

				if (cmdLine == LaunchPtCommEnum.Erase) {
					ret.AppendLine("#erase=1#");
				}
				else {
					ret.AppendLine("#erase=0#");
				}
				ret.AppendLine("#file=" + file);
				if (cmdLine == LaunchPtCommEnum.Erase) {
					ret.AppendLine("#erase#");
				}
				else {
					ret.AppendLine("#read#");
					ret.AppendLine("#export#");
					ret.AppendLine("#output=" + fileExport);
				}
				filetmp = Api.TmpFilename();
				Api.StrToFile(ret.ToString(), filetmp);

				// With port 1 this gives -l -pt600 "1" -cmd "<temp file>". In Nothing mode no
				// arguments are set, so the program simply opens.
				p.StartInfo.Arguments = string.Format(@"-l -pt600 ""{0}"" -cmd ""{1}""", port, filetmp);
			}

			p.StartInfo.FileName = progcom;
			p.StartInfo.ErrorDialog = true;
			p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;

			// The wait window is shown only for GetData, yet it is cleared after exit for both
			// GetData and Erase.
			if (cmdLine == LaunchPtCommEnum.GetData) {
				Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Communication avec le code barre...", "Communicating with barcode...", "Comunicando com código de barras ..."));
			}

			// If the start fails, the wait window is cleared and the command file removed before
			// returning false.
			if (!p.Start()) {
				if (cmdLine == LaunchPtCommEnum.GetData) {
					Wait.WaitStatic.WaitClear();
				}

				if (filetmp != null) {
					bool res = Api.FileDelete(filetmp);
				}

				return false;
			}

			// Wait is in seconds, so the default of 60 gives a 60000 ms limit. After a timeout the
			// tool may still be running, so its command file is kept and false is returned.
			bool res1 = p.WaitForExit(wait * 1000);

			if (cmdLine == LaunchPtCommEnum.GetData || cmdLine == LaunchPtCommEnum.Erase) {
				Wait.WaitStatic.WaitClear();
			}

			if (!res1) {
				return false;
			}

			if (filetmp != null) {
				bool res = Api.FileDelete(filetmp);
			}

			// Stores the export path; it is null for Nothing and Erase.
			_file = fileExport;

			return true;
		}

		public override DataTable ImportDataFromTerminal(
			BarcodeTerm.ImportDataFromTerminalEnum importDataFromTerminalEnum,
			System.Windows.Forms.Form contextForm
		) {
			#region Confirm Operation
			// Declining the prompt returns null before any setup is loaded or any process started.
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous récupérer les données du lecteur?", "Do you want to retrieve data from the reader?", "Você quer puxar os dados do leitor?")))
                return null;
			#endregion

			#region Get Setup Data for pt600.ini
			if (null == setupTable) {
				// If setup still cannot be read, the user is told and null is returned, so no
				// program is launched.
				setupTable = SetupDataRead(false);
				if (null == setupTable) {
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Les paramètres du code barre ne peuvent pas être adressé", "Barcode settings cannot be addressed", "As configurações do código de barras não podem ser abordadas") + " (PT600)<br>" +
					_Divers.Iif_langue(Globals.Langue, "La configuration n'a pas été contrôllée", "Setup has not been treated", "A configuração não foi tratada"));
					return null;
				}
			}
			#endregion

			#region Launch PG
			// The same temp path is passed as the #output target and is later read back and
			// deleted here.
			string filetmp = Api.TmpFilename();

			var res = LaunchPtComm(LaunchPtCommEnum.GetData, filetmp);
			// A false result covers an empty or missing program path, a failed start, and a
			// timeout; each of these returns null.
			if (!res) return null;
			#endregion

			#region Check if file exists
			// The tool may exit without writing the export, so the file is checked
			// before import.
			if (!Api.FileExists(filetmp)) {
				Dialogs.Stop(Api.Iif_langue(Globals.Langue, 34));
				return null;
			}
			#endregion

			var dt = new DataTable();

			// Both layouts start with barcode and quantite; the serials layout adds serial so the
			// CSV columns line up during import.
			if (importDataFromTerminalEnum == ImportDataFromTerminalEnum.Items) {
				dt.Columns.Add("barcode", typeof(string));
				dt.Columns.Add("quantite", typeof(double));
			}
			else {
				dt.Columns.Add("barcode", typeof(string));
				dt.Columns.Add("quantite", typeof(double));
				var colSerial = dt.Columns.Add("serial", typeof(string));
			}

			Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Communication avec le code barre...", "Communicating with barcode...", "Comunicando com código de barras ..."));

			// Importer reads the export as Unix-style CSV with a comma separator into the prepared
			// columns.
			var res2 = MercatorImporter.Importer.Import(MercatorImporter.ImporterFormats.UnixCsv, filetmp, ',', dt);

			Wait.WaitStatic.WaitClear();

			// The export file is deleted right after import, whatever the import returned.
			bool fd = Api.FileDelete(filetmp);

			// For serials, only the serial column is kept in the returned table.
			if (importDataFromTerminalEnum == ImportDataFromTerminalEnum.Serials) {
				dt.Columns.Remove("barcode");
				dt.Columns.Remove("quantite");
			}

			return dt;
		}

		protected override void AfterImportDataFromTerminal(System.Windows.Forms.Form contextForm) {
			// Raises the imported-data event, passing along the form that requested the import.
			OnDataImportedFromTerminal(new DataImportedFromTerminalEventArgs(contextForm));
		}

		/// <summary>
		/// Nothing is 0 and is the default mode of LaunchPtComm.
		/// </summary>
		private enum LaunchPtCommEnum {
			Nothing = 0,
			GetData,
			Erase,
		}

	}
}
