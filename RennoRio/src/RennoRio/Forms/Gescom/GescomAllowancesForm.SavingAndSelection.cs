/*
 * Saves the allowances grid and handles its row-selection commands. TrySave runs the whole save:
 * an optional before-save veto, removal of filtered rows, line numbering, and, in FullMode,
 * merging of the footer row into every line. It then runs a header statement, a bulk load of the
 * lines and a footer update in one SQL transaction, and finally refreshes open footer forms. The
 * save, cancel and close handlers call TrySave only when HasPendingChanges reports edits. The
 * selection handlers flip a checkbox column on visible grid rows. If the form was clean
 * beforehand, they call Dt.AcceptChanges so that selecting rows alone does not leave edits
 * pending.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.ComponentModel;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using static RennoRio.Engine.Gescom.Billing;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomAllowancesForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
    {

        #pragma warning disable 1591

        private bool TrySave()
        {
            // A before-save handler can veto the save. Nothing has been changed on Dt at that
            // point.
            if (beforeSaveHandler != null)
            {
                var arg = new BeforeSaveEventArgs();
                beforeSaveHandler(this, arg);
                if (arg.CancelSave)
                {
                    // A veto returns false, so SaveAndClose keeps the form open and SaveChanges
                    // keeps ChangeSet and IsDirty as they were.
                    return false;
                }
            }

            // Rows matching the filter for the document type are removed from Dt before saving,
            // so they are neither numbered nor written.
            if (vaType == TypeVAEnum.Purchase)
            {
                foreach (DataRow dr in Dt.Select(StringTable.StringPool.GetString(863320)))
                {
                    Dt.Rows.Remove(dr);
                }
            }
            else
            {
                foreach (DataRow dr in Dt.Select(StringTable.StringPool.GetString(863606)))
                {
                    Dt.Rows.Remove(dr);
                }
            }

            // Check sur pied
            int NbHeadSortedCol = 0;
            {
                // Outside FullMode the count stays 0, so clHeadSorted below holds only its first
                // name.
                if (FullMode)
                {
                    bool c = false;
                    if (DtPied.Columns.Contains(vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(863885) : StringTable.StringPool.GetString(863864)))
                    {
                        // Each test reads the first footer row, so DtPied must hold at least one
                        // row in FullMode. The flag c becomes true as soon as one of the three
                        // checked columns has a non-blank or non-zero value.
                        if (!string.IsNullOrEmpty(DtPied.Rows[0][vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(863885) : StringTable.StringPool.GetString(863864)].ToString().TrimEnd())) { c = true; }
                    }
                    if (!c && DtPied.Columns.Contains(StringTable.StringPool.GetString(184027)))
                    {
                        if (Convert.ToInt16(DtPied.Rows[0][StringTable.StringPool.GetString(184027)]) != 0) { c = true; }
                    }
                    if (!c && DtPied.Columns.Contains(vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(78909) : StringTable.StringPool.GetString(78922)))
                    {
                        if (!string.IsNullOrEmpty(DtPied.Rows[0][vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(78909) : StringTable.StringPool.GetString(78922)].ToString().TrimEnd())) { c = true; }
                    }
                    // The count can end as 0, 1, 3 or 4. Example: all three columns are blank and
                    // the fourth column exists and is blank, so the count is 3 then 4, giving a
                    // five-slot array.
                    if (!c) NbHeadSortedCol = 3;
                    if (DtPied.Columns.Contains(StringTable.StringPool.GetString(138604)))
                    {
                        if (string.IsNullOrEmpty(DtPied.Rows[0][StringTable.StringPool.GetString(138604)].ToString().TrimEnd())) NbHeadSortedCol++;
                    }
                }
                // The array always has one more slot than the count: slot 0 is always filled,
                // slots 1 to 3 take the three checked columns when the count is at least 3, and
                // the last slot takes the fourth column when the count is 1 or 4.
                var clHeadSorted = new string[NbHeadSortedCol + 1];
                clHeadSorted[0] = StringTable.StringPool.GetString(33219);
                if (NbHeadSortedCol >= 3)
                {
                    clHeadSorted[1] = vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(863885) : StringTable.StringPool.GetString(863864);
                    clHeadSorted[2] = StringTable.StringPool.GetString(184027);
                    clHeadSorted[3] = vaType == TypeVAEnum.Purchase ? StringTable.StringPool.GetString(78909) : StringTable.StringPool.GetString(78922);
                }
                if ((NbHeadSortedCol == 1) || (NbHeadSortedCol == 4))
                {
                    clHeadSorted[NbHeadSortedCol] = StringTable.StringPool.GetString(138604);
                }
                // fin chack pied

                int NumLig = 1;
                // Line numbers are assigned in the current row order of Dt, counting from 1 and
                // zero-padded to ten digits (the third row gets "0000000003"), so the stored
                // numbering always matches what the grid shows at save time.
                foreach (DataRow dr in Dt.Rows)
                {
                    dr[StringTable.StringPool.GetString(4610)] = NumLig.ToString().PadLeft(10, '0');
                    // Each line gets this column reset to 0 as it is numbered.
                    dr[StringTable.StringPool.GetString(863906)] = 0;
                    NumLig++;
                    if (FullMode)
                    {
                        // Write pied on line
                        Api.DataRowMerge(dr, DtPied.Rows[0], true, clHeadSorted);
                        // Every line is tied to the footer being edited through PiedId.
                        dr[StringTable.StringPool.GetString(863917)] = PiedId;
                        if (vaType == TypeVAEnum.Purchase)
                        {
                            dr[StringTable.StringPool.GetString(139225)] = 0;
                        }
                    }
                    else
                    {
                        if (Dt.Columns.Contains(StringTable.StringPool.GetString(863917)))
                        {
                            // Outside FullMode this column is set only when Dt actually has it,
                            // since the same table can lack it.
                            dr[StringTable.StringPool.GetString(863917)] = StringTable.StringPool.GetString(863932);
                        }
                    }
                }

                // SQL save
                using (MercatorSqlConnection myConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    // Returning here happens after the filtered rows were removed and the lines
                    // renumbered above; those changes to Dt stay in place.
                    if (myConnection.Connection == null) return false;
                    using (SqlTransaction myTransaction = myConnection.Connection.BeginTransaction())
                    {
                        // The same command first runs the header statement, then is reused for the
                        // footer update. The SQL text depends on FullMode and vaType, and outside
                        // FullMode it depends on whether Dt has the footer id column.
                        var strSql = StringTable.StringPool.GetString(863953);
                        if (!FullMode)
                        {
                            strSql += string.Format(StringTable.StringPool.GetString(864117), vaType == TypeVAEnum.Purchase ? "" : StringTable.StringPool.GetString(764030));
                            if (Dt.Columns.Contains(StringTable.StringPool.GetString(863917)))
                            {
                                strSql += string.Format(StringTable.StringPool.GetString(864168), vaType);
                            }
                        }
                        else
                        {
                            // In FullMode the statement text ends with ItemCode appended after the
                            // formatted part.
                            strSql += string.Format(StringTable.StringPool.GetString(864582), (vaType == TypeVAEnum.Purchase ? "" : StringTable.StringPool.GetString(764030))) + ItemCode;
                        }
                        using (SqlCommand myCommand = new SqlCommand(strSql, myConnection.Connection, myTransaction))
                        {
                            if (FullMode)
                            {
                                // Pied
                                foreach (DataColumn col in DtPied.Columns)
                                {
                                    if (col.DataType == typeof(string))
                                    {
                                        // String columns are sent as fixed-length Char parameters.
                                        // Other columns go through the name-and-value constructor,
                                        // so ADO.NET infers their SQL type from the value. Each
                                        // parameter name is the pooled prefix followed by the
                                        // column name.
                                        SqlParameter p = myCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(84286) + col.ColumnName, SqlDbType.Char));
                                        p.Value = DtPied.Rows[0][col];
                                    }
                                    else
                                    {
                                        SqlParameter p = myCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(84286) + col.ColumnName, DtPied.Rows[0][col]));
                                    }
                                }
                            }
                            // Each of the three steps rolls back the shared transaction and
                            // returns false on failure, so either all of header, lines and footer
                            // are written or none are.
                            if (!Api.SqlExec(myCommand))
                            {
                                Api.SafeRollback(myTransaction);
                                return false;
                            }
                            // The footer statement reuses this command, so the header parameters
                            // are cleared before the command text changes.
                            myCommand.Parameters.Clear();
                            // Lines
                            if (!Api.BulkDataTable(Dt, StringTable.StringPool.GetString(864673), myConnection.Connection, myTransaction))
                            {
                                Api.SafeRollback(myTransaction);
                                return false;
                            }
                            // Footer
                            var strWhere = Api.StrExtract(Caption, StringTable.StringPool.GetString(140014), StringTable.StringPool.GetString(16911));
                            myCommand.CommandText = string.Format(StringTable.StringPool.GetString(864698), strWhere, (vaType == TypeVAEnum.Purchase ? "" : StringTable.StringPool.GetString(12802)));
                            // A customizer that implements ISqlCommandUpdater can change the
                            // footer command before it runs. It receives the command and this
                            // form.
                            if (Globals.MainInstance.Customizer != null)
                            {
                                if (Globals.MainInstance.Customizer is ISqlCommandUpdater)
                                {
                                    var scu = (ISqlCommandUpdater)Globals.MainInstance.Customizer;
                                    scu.SqlCommandUpdate(myCommand, this);
                                }
                            }
                            if (!Api.SqlExec(myCommand))
                            {
                                Api.SafeRollback(myTransaction);
                                return false;
                            }
                        } // end using
                        // Commit is reached only after all three steps succeed. Leaving the using
                        // block without it ends the transaction uncommitted.
                        myTransaction.Commit();
                    } // end using
                } // end using

                // update les forms qui ont le meme typeVA
                if (FullMode)
                {
                    // Only forms whose TypeVA equals this form's vaType are refreshed, each with
                    // PiedId and a value read from the first footer row.
                    foreach (var obj in _Divers.OpenFormsByType(typeof(GescomAllowancesFootersForm)))
                    {
                        var frm = (GescomAllowancesFootersForm)obj;
                        if (frm.TypeVA == vaType)
                        {
                            frm.UpdateItemText(PiedId, DtPied.Rows[0][StringTable.StringPool.GetString(675610)].ToString());
                        }
                    }
                }

                return true;
            }
        }

        private void CloseForm(object sender, EventArgs e)
        {
            Close();
        }

        private void CancelChanges(object sender, EventArgs e)
        {
            // The confirmation is skipped when there is nothing to undo. Message 8 is chosen by
            // Api.Iif_langue for Globals.Langue.
            if (!HasPendingChanges()) return;
            if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) return;
            ChangeSet.RejectChanges();
        }

        private void SaveAndClose(object sender, EventArgs e)
        {
            // With nothing pending the form closes without saving, and IsReady is left unchanged.
            if (!HasPendingChanges())
            {
                Close();
                return;
            }
            // On a failed save the form stays open with its edits, and IsReady is set only after a
            // successful save.
            if (TrySave())
            {
                IsReady = true;
                Close();
            }
        }

        private void SaveChanges(object sender, EventArgs e)
        {
            if (!HasPendingChanges()) return;
            // ChangeSet is accepted and IsDirty cleared only on success, so a failed save leaves
            // the changes pending for another try.
            if (TrySave())
            {
                ChangeSet.AcceptChanges();
                IsDirty = false;
            }
        }

        private void OnEndKeyDown(object sender, KeyEventArgs e)
        {
            // Only a plain End key, with no modifier, triggers validation, and only while the
            // valider button is enabled.
            if (e.KeyCode == Keys.End && e.Modifiers == Keys.None && valider.Enabled)
            {
                // The edit is ended first so that a value still being typed in a cell is flushed
                // before the click runs.
                grid.EndEditForFlush(valider);
                valider.PerformClickInButton();
            }
        }

        private void UpdateColumnMenus(object sender, CancelEventArgs e)
        {
            // The item is enabled only for a column that has both a header text and a bound data
            // property; its text is then the Tag plus a separator and the header.
            if (grid.CurrentCell != null
                && !string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText)
                && !string.IsNullOrEmpty(grid.Columns[grid.CurrentCell.ColumnIndex].DataPropertyName))
            {
                ContextMenuItem.Enabled = true;
                ContextMenuItem.Text = ContextMenuItem.Tag.ToString() + StringTable.StringPool.GetString(5243) + grid.Columns[grid.CurrentCell.ColumnIndex].HeaderText;
            }
            else
            {
                ContextMenuItem.Enabled = false;
                ContextMenuItem.Text = ContextMenuItem.Tag.ToString();
            }

            // The second and third items are updated only from version 860 on.
            if (Globals.VersionNumber >= 860)
            {
                if (grid.CurrentCell != null)
                {
                    // The text is picked in one of three languages, depending on whether the
                    // current row's checkbox cell is ticked.
                    if (!Convert.ToBoolean(grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)].Value))
                    {
                        SecondaryMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(864980), StringTable.StringPool.GetString(865025), StringTable.StringPool.GetString(865076));
                    }
                    else
                    {
                        SecondaryMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(865133), StringTable.StringPool.GetString(865182), StringTable.StringPool.GetString(865237));
                    }
                    SecondaryMenuItem.Enabled = true;
                }
                else
                {
                    SecondaryMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(864980), StringTable.StringPool.GetString(865025), StringTable.StringPool.GetString(865076));
                    SecondaryMenuItem.Enabled = false;
                }
                // The range item is enabled only when GetSurroundingCheckedRows finds bounding
                // rows, the same test SelectRowRange relies on.
                TertiaryMenuItem.Enabled = _Divers.GetSurroundingCheckedRows(grid) != null;
            }
        }

        private void ToggleCurrentRow(object sender, EventArgs e)
        {
            if (grid.CurrentCell == null) return;
            // The dirty state is captured before the toggle so the check after it can tell whether
            // the toggle alone made the form dirty.
            bool wasDirty = HasPendingChanges();
            var cell = grid.Rows[grid.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(25986)];
            cell.Value = !Convert.ToBoolean(cell.Value);
            BluePanel.Focus();
            grid.Focus();
            grid.InvalidateRow(grid.CurrentCell.RowIndex);
            // If the form was clean before, the checkbox change is accepted at once on Dt and does
            // not count as an edit to save.
            if (!wasDirty && HasPendingChanges())
            {
                Dt.AcceptChanges();
            }
        }

        private void SelectAllRows(object sender, EventArgs e)
        {
            bool wasDirty = HasPendingChanges();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Hidden rows are left alone, and rows already ticked are not rewritten or
                // repainted.
                if (row.Visible && !Convert.ToBoolean(row.Cells[StringTable.StringPool.GetString(25986)].Value))
                {
                    row.Cells[StringTable.StringPool.GetString(25986)].Value = true;
                    grid.InvalidateRow(row.Index);
                }
            }
            BluePanel.Focus();
            grid.Focus();
            if (!wasDirty && HasPendingChanges())
            {
                Dt.AcceptChanges();
            }
        }

        private void DeselectAllRows(object sender, EventArgs e)
        {
            bool wasDirty = HasPendingChanges();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // This mirrors SelectAllRows: only visible rows that are ticked are cleared, and
                // each is repainted one by one.
                if (row.Visible && Convert.ToBoolean(row.Cells[StringTable.StringPool.GetString(25986)].Value))
                {
                    row.Cells[StringTable.StringPool.GetString(25986)].Value = false;
                    grid.InvalidateRow(row.Index);
                }
            }
            BluePanel.Focus();
            grid.Focus();
            if (!wasDirty && HasPendingChanges())
            {
                Dt.AcceptChanges();
            }
        }

        private void InvertAllRows(object sender, EventArgs e)
        {
            bool wasDirty = HasPendingChanges();
            foreach (DataGridViewRow row in grid.Rows)
            {
                // Every visible row is flipped, whatever its state, and the whole grid is
                // repainted once after the loop.
                if (row.Visible)
                {
                    row.Cells[StringTable.StringPool.GetString(25986)].Value = !Convert.ToBoolean(row.Cells[StringTable.StringPool.GetString(25986)].Value);
                }
            }
            grid.Invalidate();
            if (!wasDirty && HasPendingChanges())
            {
                Dt.AcceptChanges();
            }
        }

        private void SelectRowRange(object sender, EventArgs e)
        {
            // The two bounding rows come from GetSurroundingCheckedRows. Nothing happens when none
            // are found.
            DataGridViewRow[] bounds = _Divers.GetSurroundingCheckedRows(grid);
            if (bounds == null) return;
            bool wasDirty = HasPendingChanges();
            bool inRange = false;
            foreach (DataGridViewRow row in grid.Rows)
            {
                // The bounds themselves are not changed: reaching bounds[0] only opens the range,
                // and reaching bounds[1] ends the loop. Example: bounds at rows 2 and 6 tick rows
                // 3, 4 and 5 if they are visible and unticked. If bounds[0] is never met, no row
                // changes.
                if (!inRange && row == bounds[0])
                {
                    inRange = true;
                }
                else
                {
                    if (inRange && row == bounds[1]) break;
                    if (inRange && row.Visible && !Convert.ToBoolean(row.Cells[StringTable.StringPool.GetString(25986)].Value))
                    {
                        row.Cells[StringTable.StringPool.GetString(25986)].Value = true;
                    }
                }
            }
            grid.Invalidate();
            if (!wasDirty && HasPendingChanges())
            {
                Dt.AcceptChanges();
            }
        }

        private void RefreshGridColumn(object sender, EventArgs e)
        {
            // The row prompt works on the same line-number column that TrySave fills with
            // zero-padded numbers.
            grid.PromptAndSelectRow(Dt, StringTable.StringPool.GetString(4610));
        }
    }
}
