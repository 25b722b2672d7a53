/*
 * Event handlers for a sequence parameter form. When a report file box is validated, the handler
 * normalizes the file name and reads the object type of the current bound row. It then finds an
 * open transfer form (types below 7) or inventory form (type minus 7) whose engine has that type.
 * That engine supplies the print data set, the parameters and the resolved path, and the layout
 * editor opens, offering a new default layout if no file exists. The other handlers set
 * formula-rewrite flags on key presses and accept dropped text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Transfer;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
	public partial class ParamSequencesDForm: BaseForm, IExternalForm
	{
		private void FileBoxValidating(Object sender, EventArgs e)
		{
			BindableTextBoxFile cmp = (BindableTextBoxFile)sender;
			// Empty or whitespace-only text skips all processing.
			if (cmp.Text.Trim() != "")
			{
				// Names already ending in .REPX (any case), or containing £ or |, keep their text;
				// all others go through Api.ForceExt with .REPX.
				if (!cmp.Text.ToUpper().EndsWith(".REPX")) {
					if (!cmp.Text.Contains("\u00A3")) {
						if (!cmp.Text.Contains("|"))
							cmp.Text = Api.ForceExt(cmp.Text, ".REPX");
					}
				}
				CurrencyManager cm = (CurrencyManager)BindingContext[bindingSource];
				int index = cm.Position;
				// Position is -1 when the binding source has no current row.
				if (index == -1)
					return;
				int type = Convert.ToInt32(sequenceTable.Rows[index]["CUSTO08_OBJTYPE"]);
				string path = "";
				DataSet ds;
				Dictionary<string,object> parms;
				// Types 7 and up select an inventory engine after subtracting 7, so type 9 matches
				// InventoryEngine.Type 2.
				if (type < 7) {
					TransferForm transfertugoform = null;
					// The first open form with a matching engine type is used.
					foreach (Form fm in Application.OpenForms) {
						if (
							fm is TransferForm) {
							TransferForm fm2 = (TransferForm)fm;
							if (fm2.TransferEngine != null) {
								if (fm2.TransferEngine.Type == type) {
									transfertugoform = fm2;
									break;
								}
							}
						}
					}
					if (transfertugoform == null) {
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "The display utility for this type of object is not active", "Le programme d'affichage de ce type d'objet n'est pas actif.", "Das Anzeigesprogramm für diese Art von Objekt ist nicht aktiv."));
						return;
					}
					ds = transfertugoform.TransferEngine.PrepareDataSetForPrint();
					parms = transfertugoform.TransferEngine.PrepareParametersForPrint();
					// The same ds and parms prepared here are passed to the layout editor at the
					// end.
					transfertugoform.TransferEngine.OnPrintPrevPrepared(ds, parms);
					path = transfertugoform.TransferEngine.ResolveSourcePath(cmp.Text);
				}
				else {
					InventoryForm inventoryform = null;
					foreach (Form fm in Application.OpenForms) {
						if (
							fm is InventoryForm) {
							InventoryForm fm2 = (InventoryForm)fm;
							if (fm2.InventoryEngine != null) {
								if (fm2.InventoryEngine.Type == type - 7) {
									inventoryform = fm2;
									break;
								}
							}
						}
					}
					if (inventoryform == null) {
						Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "The display utility for this type of object is not active", "Le programme d'affichage de ce type d'objet n'est pas actif.", "Das Anzeigesprogramm für diese Art von Objekt ist nicht aktiv."));
						return;
					}
					ds = inventoryform.InventoryEngine.PrepareDataSetForPrint();
					parms = inventoryform.InventoryEngine.PrepareParametersForPrint();
					inventoryform.InventoryEngine.OnPrintPrevPrepared(ds, parms);
					path = inventoryform.InventoryEngine.ResolveFilePath(cmp.Text);
				}
				// An empty resolved path ends the handler without opening any editor.
				if (string.IsNullOrEmpty(path))
					return;
				// The file counts as found if Api.FileExists accepts the path, or if it exists
				// with the path appended directly to Globals.MainDirectory or to
				// Globals.RepDataValue plus "Reports\".
				if (!(Api.FileExists(path) || (File.Exists(Globals.MainDirectory + path) || File.Exists(Globals.RepDataValue + "Reports" + @"\" + path)))) {
					// Declining leaves the handler without creating or editing anything.
					if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, @"File not found " + '\u00A3' + "path" + @" -> Do you wish to create a default layout report (.REPX extension) ?", @"Fichier non trouvé " + '\u00A3' + "path" + '\u00A3' + @"-> Souhaitez vous créer une mise en page par défaut (extension .REPX) ?", @"Datei nicht gefunden " + '\u00A3' + "path" + '\u00A3' + @"-> Möchten Sie ein Standard-Seitenlayout erstellen (Erweiterung .REPX)?"), path)))
						return;
					// The returned string is not used; the handler returns so EditLayout is not
					// also called.
					string etat = ReportingStatic.MainReportingInstance.EditLayoutInNewFile(headerLabel.Text, path, ds, parms);
					return;
				}
				string etat2 = ReportingStatic.MainReportingInstance.EditLayout(headerLabel.Text, path, ds, parms);
			}
		}


		private void FirstBoxKeyDown(Object sender, KeyEventArgs e)
		{
			// Plain and Shift keys set forceFirstFormulaRewrite; any combination with Alt or Ctrl
			// leaves it unchanged.
			if (!e.Alt) {
				if (!e.Control)
					forceFirstFormulaRewrite = true;
			}
		}


		private void LimitTextBoxKeyDown(Object sender, KeyEventArgs e)
		{
			if (!e.Alt) {
				if (!e.Control)
					forceSecondFormulaRewrite = true;
			}
		}

		private void NoteTextBoxKeyDown(Object sender, KeyEventArgs e)
		{
			if (!e.Alt) {
				if (!e.Control)
					forceThirdFormulaRewrite = true;
			}
		}

		private void OpenExternalFormClick(Object sender, EventArgs e)
		{
			Assembly ass = Assembly.GetExecutingAssembly();
			// MercatorMisc.exe is looked for in the same folder as the running assembly.
			string pathLayoutEditor = Api.AddBS(Api.JustPath(ass.Location)) + "MercatorMisc.exe";
			Globals.Main.ShowExternalForm(pathLayoutEditor, "", "", headerLabel.Text);
		}

		private void DragEnterCheckText(Object sender, DragEventArgs e)
		{
			// Only drags carrying text are accepted, shown with the Move effect.
			if (e.Data.GetDataPresent(DataFormats.Text)) {
				e.Effect = DragDropEffects.Move;
			}
			else {
				e.Effect = DragDropEffects.None;
			}
		}

		private void DragDropAppendText(Object sender, DragEventArgs e)
		{
			BindableTextBox cmp = (BindableTextBox)sender;
			if (e.Data.GetDataPresent(DataFormats.Text)) {
				// A space always precedes the dropped text, so a drop into an empty box leaves a
				// leading space.
				cmp.Text = cmp.Text + " " + e.Data.GetData(DataFormats.Text).ToString();
			}

		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

	}
}
