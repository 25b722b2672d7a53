/*
 * Persists a commercial document. It first checks that the dataset holds its three required tables
 * and that the document is open, writable, not already saved and dated after 1900. It then lets
 * BeforeSave handlers cancel, trims trailing blank lines, recomputes amounts and writes the lines
 * through SaveDocumentLines, using the caller's connection and transaction when both are given
 * (the caller then commits or rolls back) and otherwise its own. Accepting changes, the lot lock
 * update and AfterSave follow only a successful write. Each failure returns false with the reason
 * in lastError.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using MercatorApi;
using System.Windows.Forms;
using RennoRio.Forms.Transfer;
using System.Drawing.Imaging;
using System.Data.SqlClient;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Engine.Gescom
{
    public partial class TransferEngine : IEngineGescom
    {
        public bool Save()
        {
            // Changes are accepted into the dataset only when no form is attached; with a form,
            // the rows keep their pending state.
            return Save(Form == null, null, null);
        }

        internal bool Save(bool acceptChanges, MercatorSqlConnection connection, SqlTransaction transaction)
        {
            lastError = null;
            AbortRequested = false;
            if (DocumentData == null
                || !DocumentData.Tables.Contains(Resources2.StringTable.GetString(267708))
                || !DocumentData.Tables.Contains(Resources2.StringTable.GetString(267723))
                || !DocumentData.Tables.Contains(Resources2.StringTable.GetString(26678)))
            {
                lastError = Resources2.StringTable.GetString(281702);
                return false;
            }
            if (isClosed)
            {
                lastError = Resources2.StringTable.GetString(281834);
                return false;
            }
            if (IsReadOnly)
            {
                lastError = Resources2.StringTable.GetString(314130);
                return false;
            }
            if (Form != null && Form.Saved)
            {
                lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(314219), Resources2.StringTable.GetString(314304), Resources2.StringTable.GetString(314387));
                return false;
            }

            // A date at or before 1 January 1900 counts as unset. Unlike the earlier checks, this
            // one sets AbortRequested, re-enables the form and focuses the first control bound to
            // that field.
            if (Convert.ToDateTime(PIEDS_D[Resources2.StringTable.GetString(33195)]) <= new DateTime(1900, 1, 1))
            {
                if (Form != null)
                {
                    Form.Enabled = true;
                    Form.isSaving = false;
                    List<Control> controls = Form.FindMovableControlsBySource(Resources2.StringTable.GetString(33195));
                    if (controls.Count > 0)
                        MovableStatic.SuperFocus((IMovableControl)(object)controls[0], true);
                }
                lastError = _Divers.Iif_langue(Globals.Langue, Resources2.StringTable.GetString(249216), Resources2.StringTable.GetString(249243), Resources2.StringTable.GetString(249276));
                AbortRequested = true;
                return false;
            }

            BeforeSaveEventArgs beforeSaveArgs = new BeforeSaveEventArgs();
            // Handlers run before any row is trimmed or written, so a cancel leaves the lines
            // untouched.
            RaiseBeforeSave(beforeSaveArgs);
            if (beforeSaveArgs.CancelSave)
                return false;

            Api.DataTableForSql(LIGNES_D);
            Api.TrimEndDataTable(LIGNES_D);

            List<DataRow> emptyRows = new List<DataRow>();
            // Walks backwards and stops at the first row holding any value, so only trailing blank
            // rows are removed: for rows [filled, blank, filled, blank, blank] the last two go and
            // the middle blank stays. The quantity is rounded to five decimals, so 0.000001 counts
            // as zero. The two optional columns are tested only when present.
            for (int i = LIGNES_D.Rows.Count - 1; i >= 0; i--)
            {
                DataRow row = LIGNES_D.Rows[i];
                if (row[Resources2.StringTable.GetString(4546)].ToString() != "")
                    break;
                if (row[Resources2.StringTable.GetString(4567)].ToString() != "")
                    break;
                if (Math.Round(Convert.ToDouble(row[Resources2.StringTable.GetString(539)]), 5) != 0d)
                    break;
                if (LIGNES_D.Columns.Contains(Resources2.StringTable.GetString(139967)) && row[Resources2.StringTable.GetString(139967)].ToString() != "")
                    break;
                if (LIGNES_D.Columns.Contains(Resources2.StringTable.GetString(139948)) && row[Resources2.StringTable.GetString(139948)].ToString() != "")
                    break;
                emptyRows.Add(row);
            }
            // Removal happens after the scan so the backward indexes stay valid while looping.
            foreach (DataRow row in emptyRows)
                LIGNES_D.Rows.Remove(row);

            UpdateAmounts();

            string lockIdent = null;
            // Read before the write, and only for a document with no piece number that requires
            // lots; after an accepted save it is passed to SetDocLock with the value DocLockIdent
            // holds then.
            if (Piece == 0L && LotsRequired)
                lockIdent = DocLockIdent;

            // Both must be non-null to reuse the caller's transaction; with only one supplied, a
            // new connection is opened instead.
            if (connection != null && transaction != null)
            {
                if (!SaveDocumentLines(connection, transaction, acceptChanges))
                    return false;
            }
            else
            {
                using (MercatorSqlConnection ownConnection = new MercatorSqlConnection(Globals.RepDataValue))
                {
                    if (ownConnection.Connection == null)
                    {
                        lastError = Resources2.StringTable.GetString(78365);
                        AbortRequested = false;
                        return false;
                    }
                    using (SqlTransaction ownTransaction = ownConnection.Connection.BeginTransaction())
                    {
                        if (!SaveDocumentLines(ownConnection, ownTransaction, acceptChanges))
                        {
                            // ResetDiscountColumns runs only on this path; a failure in the
                            // caller's transaction returns without it.
                            Api.SafeRollback(ownTransaction);
                            ResetDiscountColumns();
                            return false;
                        }
                        ownTransaction.Commit();
                    }
                }
            }

            if (acceptChanges)
            {
                if (lockIdent != null)
                    LotEngine.SetDocLock(lockIdent, DocLockIdent, null, null);
                // Reached only after a successful write, so a failed save leaves the rows pending
                // and IsDirty unchanged.
                InitializeRows(this, PIEDS_D.Table, LIGNES_D);
                Api.SetDateTimeTo01010001(LIGNES_D);
                DataSet.AcceptChanges();
                IsDirty = false;
            }

            // An exception from an AfterSave handler is shown to the user, but the method still
            // returns true.
            try
            {
                RaiseAfterSave();
            }
            catch (Exception ex)
            {
                Dialogs.ShowException(Resources2.StringTable.GetString(314460), ex);
            }

            if (Form != null)
                Form.RefreshOpenForms();
            return true;
        }
    }
}
