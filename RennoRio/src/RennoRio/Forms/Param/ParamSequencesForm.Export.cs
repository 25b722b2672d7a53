/*
 * Drives the sequence parameter form's actions: it checks a period entry, links two checkboxes,
 * normalizes year-prefixed codes, and browses records through a lookup dialog. It also opens the
 * selected sequence in a booking or billing editor, deletes it, and exports the sequence table to
 * a file. The open and delete actions read the current row by taking the CurrencyManager position
 * for bindingSource and indexing sequenceTable with it. Both pass a sequence key to
 * MovableStatic.askDevice first and stop if that refuses. Export works on a trimmed copy of the
 * table, so the bound data keeps all its columns.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Diagnostics;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using MercatorApi;
using MercatorExporter;
using RennoRio.MovableControls.Tools;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Wait;

using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, Interfaces.IExternalForm, IDisposable,
        Interfaces.IEditMenuNew,
        Interfaces.IEditMenuDuplicate,
        Interfaces.IEditMenuDelete,
        Interfaces.IEditMenuNewDuplicateDelete,
        Interfaces.IFileMenuExport, Interfaces.IFileMenuImport
    {
        #region ElementsDeLAbstract
        #endregion

        #region CodeFourreTout

        /// <summary>
        /// Accepts either an empty box or "E" followed by one or two characters that parse to a
        /// month from 1 to 12. "E7" and "E12" are kept, while "E", "E0", "E13" and "X5" are
        /// cleared. The text is trimmed first, so surrounding spaces never cause a rejection.
        /// </summary>
        void ValidatePeriodInput(object sender, EventArgs e)
        {
            noteTextBox.Text = noteTextBox.Text.Trim();
            // An empty entry is valid and is left blank.
            if (noteTextBox.Text == "") return;

            if (!noteTextBox.Text.StartsWith("E") || noteTextBox.Text.Length < 2 || noteTextBox.Text.Length > 3)
            {
                noteTextBox.Text = "";
                return;
            }

            // Verification du mois
            int xx = -1;
            if (!int.TryParse(noteTextBox.Text.Substring(1), out xx))
            {
                noteTextBox.Text = "";
                return;
            }

            // A valid month keeps the typed text; every other path clears it.
            if (xx >= 1 && xx <= 12) return;

            noteTextBox.Text = "";
            return;

        }

        /// <summary>
        /// checkBoxVisibleRow is usable only while the sender's new state is checked.
        /// </summary>
        void OnPeriodCheckChanged(object sender, CheckBoxXChangeEventArgs e)
        {
            checkBoxVisibleRow.Enabled = e.NewChecked.Checked;
        }

        /// <summary>
        /// Makes sure a disabled checkBoxVisibleRow is never left checked, so that state can only
        /// stay on while it can be changed.
        /// </summary>
        void ResetPeriodCheck(object sender, EventArgs e)
        {
            if (!checkBoxVisibleRow.Enabled)
                if (checkBoxVisibleRow.Checked)
                    checkBoxVisibleRow.Checked = false;
        }

        /// <summary>
        /// Only codes longer than four digits whose first four digits equal this year, last year or
        /// the year before are changed. Those four digits are kept and the rest is replaced by
        /// Api.Replicate("0", remaining length). For an eight-digit code starting with the current
        /// year, Replicate gets 4. Every other code, including ones starting with an older year,
        /// comes back unchanged.
        /// </summary>
        long NormalizeYearCode(long Code)
        {

            string c = Code.ToString();

            if ((c.Length > 4))
            {
                int Z;
                Z = int.Parse(c.Substring(0, 4));
                if ((Z == DateTime.Today.Year || Z == DateTime.Today.Year - 1
                    || Z == DateTime.Today.Year - 2))
                {
                    return long.Parse((c.Substring(0, 4)) + Api.Replicate("0", 
                        (c.Length - 4)));
                }
            }
            return Code;
        }

        void OnBrowseClicked(object sender, EventArgs e)
        {

            // The lookup dialog is built over both sequenceTable and detailTable and is disposed
            // when the block ends.
            using (var o = new Dialogs2.LookupDialog(sequenceTable, detailTable))
            {

                var dialogResult= o.ShowDialog(Globals.iw);

                // Browsing continues only on OK with a non-null Results; cancelling at either
                // dialog changes nothing.
                if (o.DialogResult == DialogResult.OK)
                {
                    if (o.Results !=null )
                    {
                        // BrowseForm gets the form's own CurrencyManager, the columns from
                        // CreateBrowseColumns and the lookup results. Row state is refreshed only
                        // when it closes with OK.
                        using (BrowseForm XXX = new BrowseForm(
                            null,
                            (CurrencyManager)BindingContext[bindingSource],
                            CreateBrowseColumns(), o.Results))
                        {
                            var XDialog = XXX.ShowDialog(Globals.iw);

                            if (XXX.DialogResult == DialogResult.OK)
                            {
                                RefreshRowState();
                            }
                        }
                    }
                }
            }
           
        }

        void OnOpenSequenceClick(object sender, EventArgs e)
        {
            // An empty table has no current position to index.
            if (sequenceTable.Rows.Count == 0) return;

            // Verifier si ce n'est pas un Movable Form...
            if (MovableStatic.Form != null)
                return;

            // The current row is found through the binding position, not through a grid selection.
            CurrencyManager x = (CurrencyManager)BindingContext[bindingSource];
            int pos = x.Position;

            string C = sequenceTable.Rows[pos]["SeqLib"].ToString();
            int I = System.Convert.ToInt32(sequenceTable.Rows[pos]["CodeIdentifiant"]);

            // A non-positive CodeIdentifiant is treated as having no editable sequence.
            if (I <= 0) return;

            switch (sequenceKind)
            {
                // For kind C the key is the identifier followed by SeqLib, e.g. 3 and "ABC" give
                // "3ABC". The same key is used for askDevice and BookingForm.
                case SequencesEnum.C:
                    if (!MovableStatic.askDevice(I + C, false)) return;
                    bookingForm = new BookingForm(I + C, BookingFormMode.Param, null,  null);
                    bookingForm.bleuButton.Visible = false;
                    bookingForm.Show(Globals.iw);
                    bookingForm.FormClosed += new FormClosedEventHandler(OnBookingFormClosed);
                    break;
                default:
                    // Other kinds use prefix "D" for P and "F" otherwise. askDevice gets the
                    // prefix plus SeqLib, while BillingForm also gets the identifier, e.g. P, 3,
                    // "ABC" give "DABC" and "D3ABC".
                    if (!MovableStatic.askDevice(((sequenceKind == SequencesEnum.P )
                        ? "D" : "F") + C, false)) return;
                    billingForm = new BillingForm(
                                        ((sequenceKind == SequencesEnum.P)
                        ? "D" : "F")+I.ToString() + C,
                                        BillingFormMode.Param, null, null);
                    billingForm.accentButton.Visible = false;
                    billingForm.Show(Globals.iw);
                    billingForm.FormClosed += new FormClosedEventHandler(OnBillingFormClosed);
                    break;
            }

            // Disabling the button stops a second editor being opened from this form.
            openButton.Enabled = false;
        }

        /// <summary>
        /// Three successive Yes/No prompts must all be answered Yes; any No leaves the table and
        /// database untouched.
        /// </summary>
        void OnDeleteClick(object sender, EventArgs e)
        {
            if (sequenceTable.Rows.Count == 0) return;

            CurrencyManager x = (CurrencyManager)BindingContext[bindingSource];
            int pos = x.Position;

            if (!Dialogs.AnswerYesNo(string.Format(
                _Divers.Iif_langue(Globals.Langue,
                "Confirmez _vous la suppression de la séquence?",
                "Esan hutsik utzi nahi duzu sekuentzia?",
                "Vous réellement supprimer la séquence?"),
                "\"" + sequenceTable.Rows[pos]["SeqLib"].ToString().TrimEnd() + "\"")))
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "On confirme?", "Baieztatzen duzu?", "On confirme?")))
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                "Vous êtes vraiment sûr?",
                "Baieztatzen duzu benetan?",
                "Vous êtes vraiment sûr?")))
                return;

            // Verifier si ce n'est pas un Movable Form...
            string Type;
            // Builds the SeqLib value to delete. For kind C it is CodeIdentifiant plus the trimmed
            // SeqLib; otherwise it is the enum name plus the trimmed SeqLib, e.g. P and "ABC" give
            // "PABC".
            if (sequenceKind == SequencesEnum.C)
            {
                Type = sequenceTable.Rows[pos]["CodeIdentifiant"]
                    + sequenceTable.Rows[pos]["SeqLib"].ToString().TrimEnd();
            }
            else
            {
                Type = sequenceKind.ToString()
                    + sequenceTable.Rows[pos]["SeqLib"].ToString().TrimEnd();
            }

            // Unlike opening, askDevice is called here with true, and a refusal cancels the
            // delete.
            if (!MovableStatic.askDevice(Type, true))
                return;

            // The row is matched by SeqLib, with a further clause appended from
            // _Divers.GetDeviceStatus. The key is passed as a Char parameter, not concatenated
            // into the SQL.
            using (SqlCommand o = new SqlCommand(
                "DELETE FROM Sequences WHERE SeqLib=@mLib" +
                _Divers.GetDeviceStatus("", true)))
            {
                o.Parameters.AddWithValue("@mLib",Type).SqlDbType = SqlDbType.Char;
                Api.SqlExec(Globals.RepDataValue, o);
            }

            // Only non-C kinds refresh the row state after deleting.
            if (sequenceKind != SequencesEnum.C)
                RefreshRowState();

            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
        }

        void OnExportMenuClick(object sender, EventArgs e)
        {
            FileMenuExport();
        }

        void OnImportMenuClick(object sender, EventArgs e)
        {
            FileMenuImport();
        }

        #endregion
        #region ElementsPublics
        #region Abstract
        //////////////
        //Exportation
        //////////////
        /// <summary>
        /// Exportation des fiches de paramètres
        /// </summary>
        public void FileMenuExport()
        {
            // Export is abandoned if the current row does not validate.
            if (!ValidateCurrentRow()) return;

            string dialogMessage = _Divers.Iif_langue(Globals.Langue,
                "Exportation des paramètres généraux",
                "Parametro orokorrak sortzen",
                "Paramètres généraux");

            // Aucun means the user chose no format.
            MercatorExporter.ExporterFormats Format = Dialogs.AskExportFormat(dialogMessage);
            if (Format == MercatorExporter.ExporterFormats.Aucun)
                return;

            // Detection Templates
            string DefaultExtension = MercatorExporter.Exporter.DefaultExtension(Format);
            // Builds a save-dialog filter: one entry for the format's default extension in lower
            // case, then an ALL FILES entry.
            string Template = Api.Proper(DefaultExtension) + " files "
                + " *." + DefaultExtension.ToLower() + "|*."
                + DefaultExtension.ToLower() +"|ALL FILES|*.*";
            string TemplateDef = Template;
            string WhereExport = Dialogs.PutFile(TemplateDef, dialogMessage, "untitled", "", Globals.Langue,
                999999, "");
            // An empty path means the save dialog was cancelled.
            if (WhereExport != "")
            {

                RennoRio.Wait.WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Exportation vers",
                    "Esportatzen ...", "Export versふｸ"));
                // Effacer champs dispensables
                DataTable dts = sequenceTable.Copy();
                // These four columns are removed without a check, so they must exist or Remove
                // throws; the ones below are removed only if present.
                dts.Columns.Remove(CtesSql.NomDevise);
                dts.Columns.Remove("AutoCode");
                dts.Columns.Remove("WhereAuj");
                dts.Columns.Remove("FirstLine");
                if (dts.Columns.Contains("CodeIdentifiant"))
                    dts.Columns.Remove("CodeIdentifiant");
                if (dts.Columns.Contains("DateCreat"))
                    dts.Columns.Remove("DateCreat");
                if (dts.Columns.Contains("DateModif"))
                    dts.Columns.Remove("DateModif");
                if (dts.Columns.Contains("CreateurCreat"))
                    dts.Columns.Remove("CreateurCreat");
                if (dts.Columns.Contains("CreateurModif"))
                    dts.Columns.Remove("CreateurModif");
                if (dts.Columns.Contains("AdrLiee"))
                    dts.Columns.Remove("AdrLiee");
                bool OK_Export = MercatorExporter.Exporter.Export(dts, Format, WhereExport);
                // The wait window is cleared whether the export succeeded or not.
                RennoRio.Wait.WaitStatic.WaitClear();

                if (OK_Export)
                {
                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                        "Excellent, cela a fonctionné, est-ce que l'on visualise le fichier?",
                        "Guay, hau funtzionatu du, ikusi nahi al duzu fitxategia?",
                        "Excellent, cela a fonctionné, est-ce que l'on visualise le fichier?")))
                    {
                        try
                        {
                            // Opens the exported file with its associated program; any failure is
                            // shown to the user instead of propagating.
                            System.Diagnostics.Process spr = Process.Start(WhereExport);
                        }
                        catch (Exception E)
                        {
                            Dialogs.Stop(E.Message);
                        }
                    }
                }
            }
        }
        #endregion
        #endregion
    }
}
