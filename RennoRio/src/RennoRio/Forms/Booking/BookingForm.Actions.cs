/*
 * Handles the user actions of a booking window: discarding edits, warning about and locking
 * existing lines, moving to the neighbouring booking, switching the lines editor between its
 * views, deleting the booking, refreshing other open windows and starting an exchange emit. All
 * methods work on the shared bookingEngine and its LIGNES_C, PIEDS_C and SEQUENC data, and check
 * linesEditor for null before using it. Navigation builds a new BookingForm, shows it, runs its
 * CheckLockedLines and then closes this one. Deletion closes the form first, then deletes inside a
 * SQL transaction, and calls RefreshOpenForms only after a commit.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using MercatorApi;

using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Accounting.AccountingProcedures;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Widgets;
using RennoRio.Widgets.Interfaces;

namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
    {
        /// <summary>
        /// Does nothing unless there are edits and the user confirms. It then reverts the engine
        /// data's unaccepted changes and calls OnAfterRead on every movable control, so each one
        /// can redisplay the reverted values.
        /// </summary>
        private void CancelChanges(object sender, EventArgs e)
        {
            if (!IsModified)
                return;
            if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                return;
            bookingEngine.Data.RejectChanges();
            foreach (Control control in MovableControls.Values)
            {
                // The cast assumes every value in MovableControls implements IMovableControl; any
                // other control throws InvalidCastException here.
                IMovableControl movableControl = (IMovableControl)control;
                movableControl.OnAfterRead(new EventArgs());
            }
        }

        /// <summary>
        /// Two independent stop messages come first, one for each of blockRegul and blockReeval,
        /// when lines exist. After that, a read-only engine or missing lines ends the check.
        /// </summary>
        internal void CheckLockedLines()
        {
            if (bookingEngine.LIGNES_C != null && bookingEngine.blockRegul)
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1414886), StringTable.StringPool.GetString(1415052), StringTable.StringPool.GetString(1415224)), this);
            if (bookingEngine.LIGNES_C != null && bookingEngine.blockReeval)
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1415418), StringTable.StringPool.GetString(1415531), StringTable.StringPool.GetString(1415658)), this);
            if (bookingEngine.ReadOnly || bookingEngine.LIGNES_C == null)
                return;

            // Compute evaluates a pooled aggregate over the rows matching a pooled filter. A
            // result of zero or less means there is nothing to ask about.
            int count = Convert.ToInt32(bookingEngine.LIGNES_C.Compute(StringTable.StringPool.GetString(1415783), StringTable.StringPool.GetString(1415808)));
            if (count <= 0)
                return;

            string message = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1415833), StringTable.StringPool.GetString(1416003), StringTable.StringPool.GetString(1416205));
            // A reply of 3 closes the whole form. A reply of 2 goes on to lock the lines. Any
            // other reply leaves the form editable.
            int answer = Dialogs.AnswerYesNoCancel(message, this);
            if (answer == 3)
            {
                Close();
                return;
            }
            if (answer != 2)
                return;

            // isLoading is set before the linesEditor check, so it stays true even when there is
            // no editor. EditMenuDelete refuses to delete while isLoading is true.
            isLoading = true;
            if (linesEditor == null)
                return;
            DataGridView grid = linesEditor.GridGen;
            string columnName = StringTable.StringPool.GetString(1416435);
            if (!grid.Columns.Contains(columnName))
                return;
            // The column is invalidated so it repaints with the new state. The close menu item is
            // disabled, and from now on every row entered recomputes the add button and the column
            // locks.
            grid.InvalidateColumn(grid.Columns[columnName].Index);
            closeMenuItem.Enabled = false;
            grid.RowEnter += new DataGridViewCellEventHandler(OnLineRowEnter);
            // Only movable controls bound to this source that support the ReadOnly/ReadOnlyOri
            // interface are set read-only; other controls are left unchanged.
            List<Control> controls = FindMovableControlsBySource(StringTable.StringPool.GetString(152082));
            foreach (Control control in controls)
            {
                if (control is IMovableControlReadOnlyReadOnlyOri)
                    ((IMovableControlReadOnlyReadOnlyOri)control).ReadOnly = true;
            }
        }

        /// <summary>
        /// Reads one numeric cell of the entered row. A zero value enables addLineButton and makes
        /// the seven listed columns editable. A non-zero value, for example 5, disables the button
        /// and locks those columns. Column states are left alone when the whole grid is read-only.
        /// </summary>
        private void OnLineRowEnter(object sender, DataGridViewCellEventArgs e)
        {
            DataGridViewXPro grid = (DataGridViewXPro)sender;
            long lineValue = Convert.ToInt64(grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(27796)].Value);
            addLineButton.Enabled = lineValue == 0L;
            if (grid.ReadOnly)
                return;

            string[] columnNames = new string[]
            {
                StringTable.StringPool.GetString(30352),
                StringTable.StringPool.GetString(27826),
                StringTable.StringPool.GetString(60286),
                StringTable.StringPool.GetString(30338),
                StringTable.StringPool.GetString(60733),
                StringTable.StringPool.GetString(60746),
                StringTable.StringPool.GetString(61836)
            };
            foreach (string columnName in columnNames)
            {
                // Columns that the grid does not contain are skipped rather than failing.
                if (grid.Columns.Contains(columnName))
                    grid.Columns[columnName].ReadOnly = lineValue != 0L;
            }
        }

        private void OnPreviousClicked(object sender, EventArgs e)
        {
            NavigateRecord(NextPrevDir.Prev);
        }

        private void OnNextClicked(object sender, EventArgs e)
        {
            NavigateRecord(NextPrevDir.Next);
        }

        /// <summary>
        /// Does nothing without a currentKey. With pending edits, a reply of 3 cancels the move. A
        /// reply of 1 first validates the lines and writes the document, and stops if either fails.
        /// Any other reply moves on, and the edits are lost when this form closes.
        /// </summary>
        private void NavigateRecord(NextPrevDir direction)
        {
            if (string.IsNullOrEmpty(currentKey))
                return;
            if (IsModified)
            {
                int answer = Dialogs.AnswerYesNoCancel(Api.Iif_langue(Globals.Langue, 9));
                if (answer == 3)
                    return;
                if (answer == 1)
                {
                    if (!ValidateLines())
                        return;
                    if (!WriteDocument(false))
                        return;
                }
            }
            bleuButton.save_config();

            string result;
            // The key's prefix chooses which main-window lookup finds the neighbour. An empty
            // result means there is no neighbour.
            if (currentKey.StartsWith(StringTable.StringPool.GetString(773342)))
                result = Globals.MainInstance.FindNextPrevControl(currentKey, direction, StringTable.StringPool.GetString(1416452));
            else
                result = Globals.MainInstance.FindNextPrevInOpenForm(currentKey, direction, StringTable.StringPool.GetString(1416452));
            if (result == "")
                return;

            // The result must have exactly six pipe-separated fields, and only fields 1 to 4 are
            // used. For example, "a|3|2|J|42|b" gives docType 3, numEx 2, journal "J" and piece
            // 42. A non-numeric field in positions 1, 2 or 4 makes Parse throw.
            string[] parts = result.Split(new char[] { '|' });
            if (parts.Length != 6)
                return;
            int docType = int.Parse(parts[1]);
            int numEx = int.Parse(parts[2]);
            string journal = parts[3];
            long piece = long.Parse(parts[4]);
            // If that booking is already open in another window, this form stays as it is.
            if (Globals.MainInstance.IsBookingAlreadyOpen(numEx, journal, piece, null))
                return;

            BookingEngine engine = BookingEngine.LoadBooking(docType, numEx, journal, piece, OpenModeEnum.Undefined, "", BookingEngine.ContextEnum.UserInterface);
            // A null Data means the load produced nothing, so this form stays open.
            if (engine.Data == null)
                return;

            // The form name is docType followed by journal, for example 3 and "J" give "3J".
            // currentKey is passed on so the new form can keep navigating. AcceptChanges then
            // clears pending row states once construction is done.
            BookingForm form = new BookingForm(string.Concat(docType, journal), BookingFormMode.Normal, engine, currentKey, true);
            engine.Data.AcceptChanges();
            form.Size = Size;
            if (!Globals.HostedInVfpFlag)
            {
                form.Location = Location;
            }
            else
            {
                // When hosted, the position is made relative to the host screen window. For
                // example, Location (500,300) with a window origin of (100,50) gives (400,250).
                Rectangle screenRectangle = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                form.Location = new Point(Location.X - screenRectangle.X, Location.Y - screenRectangle.Y);
            }
            form.Show(Globals.iw);
            // CheckLockedLines runs only after Show, so its dialogs are parented to the new window
            // and its Close call acts on a visible form.
            form.CheckLockedLines();
            // Saved is set before Close. The choice about keeping edits was already made at the
            // top of this method.
            Saved = true;
            Close();
        }

        /// <summary>
        /// Returns the lines editor from its Ana or Istat view to the general view first, then
        /// calls ShowAnalysis with -1, empty strings, null, zero and the engine's Conversion.
        /// </summary>
        private void RefreshLinesEditor(object sender, EventArgs e)
        {
            if (linesEditor == null)
                return;
            if (linesEditor.editorVisible == LinesEditor.EditorVisible.Ana)
                linesEditor.HandleAnaBackToGen(anaButton, new EventArgs());
            else if (linesEditor.editorVisible == LinesEditor.EditorVisible.Istat)
                linesEditor.HandleIstatBackToGen(emitMenuItem, new EventArgs());
            linesEditor.ShowAnalysis(-1, "", "", null, 0d, bookingEngine.Conversion);
        }

        private void OnLinesEditorValidated(object sender, EventArgs e)
        {
            if (linesEditor == null)
                return;
            // Both footer fields must be non-empty before the Istat view can open. Otherwise a
            // stop message is shown and the view stays unchanged.
            if (bookingEngine.PIEDS_C[StringTable.StringPool.GetString(548296)].ToString() == "" || bookingEngine.PIEDS_C[StringTable.StringPool.GetString(548285)].ToString() == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1413993), StringTable.StringPool.GetString(1414072), StringTable.StringPool.GetString(1414151)));
                return;
            }
            // Leaves whichever secondary view is showing before ShowIstat, the same
            // back-to-general step that RefreshLinesEditor uses.
            if (linesEditor.editorVisible == LinesEditor.EditorVisible.Istat)
                linesEditor.HandleIstatBackToGen(emitMenuItem, new EventArgs());
            else if (linesEditor.editorVisible == LinesEditor.EditorVisible.Ana)
                linesEditor.HandleAnaBackToGen(anaButton, new EventArgs());
            linesEditor.ShowIstat();
        }

        public void EditMenuDelete()
        {
            bool isNew = false;
            // A Piece of 0 counts as new: there is no final confirmation and no SQL delete, only
            // the form closes.
            if (bookingEngine.Piece == 0L)
            {
                isNew = true;
            }
            else if (bookingEngine.DataLocked || bookingEngine.MultiUserLockFlag || isLoading
                || (!Convert.ToBoolean(bookingEngine.SEQUENC[StringTable.StringPool.GetString(70142)]) && bookingEngine.Piece != Convert.ToInt64(bookingEngine.SEQUENC[StringTable.StringPool.GetString(62046)])))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1416503), StringTable.StringPool.GetString(1416576), StringTable.StringPool.GetString(1416657)));
                return;
            }

            // A non-empty trimmed name from the lookup on the footer field adds a warning naming
            // it, which the user must accept with OK.
            string linkedName = MercatorController.xFunctions.xLookUpString(StringTable.StringPool.GetString(131163), StringTable.StringPool.GetString(372091), bookingEngine.PIEDS_C[StringTable.StringPool.GetString(23601)].ToString(), StringTable.StringPool.GetString(23601)).TrimEnd();
            if (linkedName != "")
            {
                string question = string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(69284), StringTable.StringPool.GetString(69428), StringTable.StringPool.GetString(69584)), linkedName)
                    + StringTable.StringPool.GetString(5503)
                    + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(413470), StringTable.StringPool.GetString(413563), StringTable.StringPool.GetString(413662));
                if (!Dialogs.AnswerOkCancel(question))
                    return;
            }

            // Runs the form's own closing handler with user-closing arguments. If that handler
            // cancels, nothing is closed or deleted.
            FormClosingEventArgs closingArgs = new FormClosingEventArgs(CloseReason.UserClosing, false);
            HandleFormClosing(this, closingArgs);
            if (closingArgs.Cancel)
                return;
            if (!isNew)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1416738), StringTable.StringPool.GetString(1416795), StringTable.StringPool.GetString(1416870))))
                    return;
            }
            // The form is closed before the delete runs. The SQL uses the identifier, NumEx,
            // Journal and Piece still held by bookingEngine.
            Saved = true;
            Close();
            if (isNew)
                return;

            MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true);
            // Without a connection, nothing is deleted and no other window is refreshed.
            if (connection.Connection == null)
                return;
            bool deleted = false;
            using (SqlTransaction transaction = connection.Connection.BeginTransaction())
            {
                StringBuilder sql = new StringBuilder();
                sql.AppendLine(StringTable.StringPool.GetString(415096));
                sql.AppendLine(StringTable.StringPool.GetString(415250));
                sql.AppendLine(StringTable.StringPool.GetString(415325));
                sql.AppendLine("");
                // The statement is built from pooled lines, with the database name formatted into
                // the last one. The four key values are passed as typed parameters.
                sql.AppendFormat(StringTable.StringPool.GetString(1416953), Globals.DatabaseNameValue);
                using (SqlCommand command = new SqlCommand(sql.ToString(), connection.Connection, transaction))
                {
                    command.Parameters.Add(StringTable.StringPool.GetString(30963), SqlDbType.Char).Value = bookingEngine.EngineIdentifier;
                    command.Parameters.Add(StringTable.StringPool.GetString(58931), SqlDbType.TinyInt).Value = bookingEngine.NumEx;
                    command.Parameters.Add(StringTable.StringPool.GetString(58946), SqlDbType.Char).Value = bookingEngine.Journal;
                    command.Parameters.Add(StringTable.StringPool.GetString(58963), SqlDbType.Decimal).Value = bookingEngine.Piece;
                    // A failed execution is rolled back. Only a commit sets deleted, which in turn
                    // triggers RefreshOpenForms.
                    if (!Api.SqlExec(command))
                    {
                        Api.SafeRollback(transaction);
                    }
                    else
                    {
                        transaction.Commit();
                        deleted = true;
                    }
                }
                connection.Connection.Close();
                connection.Connection.Dispose();
            }
            if (deleted)
                RefreshOpenForms();
        }

        internal void RefreshOpenForms()
        {
            // OpenForms is copied into an array first, so that forms opened or closed during a
            // refresh cannot change the collection while the loop runs over it.
            Form[] openForms = new Form[Application.OpenForms.Count];
            int index = 0;
            foreach (Form openForm in Application.OpenForms)
            {
                openForms[index] = openForm;
                index++;
            }

            foreach (Form form in openForms)
            {
                // Hidden and disposed forms are skipped.
                if (!form.Visible || form.IsDisposed)
                    continue;
                if (form is HistForm)
                {
                    HistForm histForm = (HistForm)form;
                    if (histForm.formType == HistFormTypes.C)
                        histForm.RefreshContentAndMaintainRecord();
                }
                else if (form is SigForm)
                {
                    SigForm sigForm = (SigForm)form;
                    // Only SigForms in Normal mode are refreshed. Inside them, a Ledger or Balance
                    // refreshes only when its _lastIdFilled equals the id column of the form's
                    // current row, whose name is Letter1 plus a pooled suffix.
                    if (sigForm.Mode != SigFormMode.Normal)
                        continue;
                    foreach (Control control in sigForm.MovableControls.Values)
                    {
                        if (control is Ledger)
                        {
                            Ledger ledger = (Ledger)control;
                            if (ledger._lastIdFilled == sigForm.DataSourceRow[sigForm.SigData.Letter1 + StringTable.StringPool.GetString(716470)].ToString())
                                ledger.RefreshSnapshot();
                        }
                        else if (control is Forms.Sig.SigGrids.Balance)
                        {
                            var balance = (Forms.Sig.SigGrids.Balance)control;
                            if (balance._lastIdFilled == sigForm.DataSourceRow[sigForm.SigData.Letter1 + StringTable.StringPool.GetString(716470)].ToString())
                                balance.RefreshContent();
                        }
                    }
                }
            }

            // Dashboard widgets are refreshed only when VersionNumber is at least 850 and the
            // starter main form exists. Within Hublot, only direct children of WidgetContainers
            // that implement IRefreshBookings are refreshed.
            if (Globals.VersionNumber >= 850 && Globals.StarterMainFormInstance != null)
            {
                foreach (Control container in Globals.StarterMainFormInstance.Hublot.Controls)
                {
                    if (!(container is WidgetContainer))
                        continue;
                    foreach (Control widget in container.Controls)
                    {
                        if (widget is IRefreshBookings)
                            ((IRefreshBookings)widget).RefreshContent();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing without an engine. A zero value in the checked footer field stops with a
        /// message.
        /// </summary>
        public void ExchangeEmit()
        {
            if (bookingEngine == null)
                return;
            if (Convert.ToInt64(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)]) == 0L)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1417060), StringTable.StringPool.GetString(1417115), StringTable.StringPool.GetString(1417176)));
                return;
            }
            // The filter is built from three footer values, with the middle one passed through
            // Api.UnquoteSql, and is then handed to Procedures.ExchangeEmit.
            string filter = string.Format(StringTable.StringPool.GetString(1417245),
                bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26547)],
                Api.UnquoteSql(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(23601)].ToString()),
                bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)]);
            Procedures.ExchangeEmit(filter);
        }
    }
}
