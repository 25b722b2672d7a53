/*
 * Handles the detail grid of the sequence parameter form and a set of smaller UI event handlers.
 * Rows in gridTable belong to the sequence row in sequenceTable that is current in bindingSource's
 * currency manager, and they are matched on SEQ_ID. Every removed row adds its SEQ_ID to
 * deletedKeys. Entering a SEQ_REF cell sets codeCellEntered, and the next validation checks the
 * typed code. It checks through the GEN signature search or through Globals.ExternalGenTable with
 * a pick-list dialog, then either fills SEQ_REF and SEQ_LIB or clears both. The remaining handlers
 * deal with layout, option-driven enabling, key flags, opening help and dropping text onto text
 * boxes.
 */
using MercatorApi;
using MercatorHtml;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Validators;
using MercatorWM;
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

namespace RennoRio.Forms.Param
{
    public partial class ParamSequencesForm : BaseForm, IExternalForm, IDisposable, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {
        private void AddRow(object sender, EventArgs e)
        {
            // With a current grid row, the new row is inserted at that row's gridTable index, so
            // it lands before it. The grid row is translated to its gridTable position rather than
            // using the grid index directly. Without a current row, the new row is appended at the
            // end.
            if (dataGrid.CurrentRow != null)
            {
                gridTable.Rows.InsertAt(CreateNewRow(), Api.DataGridViewRowToDataTableRowIndex(dataGrid.CurrentRow, gridTable));
             }
            else
            {
                gridTable.Rows.Add(CreateNewRow());
             }
         }

        private void RemoveCurrentRow(object sender, EventArgs e)
        {
            // The currency manager position is the index of the current row in sequenceTable. A
            // position of -1 means no sequence is current, so nothing is removed.
            CurrencyManager currencyManager = (CurrencyManager)base.BindingContext[bindingSource];
            int position = currencyManager.Position;
            if (position == -1)
            {
                return;
            }
            if (dataGrid.SelectedCells != null)
            {
                if (dataGrid.SelectedCells.Count > 0)
                {
                    // The removal only goes ahead when the first selected cell's row index is
                    // below the number of gridTable rows carrying the current SEQ_ID. For example,
                    // with 3 matching rows, row indexes 0 to 2 pass and index 3 does not.
                    if (dataGrid.SelectedCells[0].RowIndex < gridTable.Select($"SEQ_ID = '{Api.UnquoteSql(sequenceTable.Rows[position]["SEQ_ID"].ToString())}'").Length)
                    {
                        // The key is recorded before the row is removed, while the current row
                        // still exists.
                        deletedKeys.Add(dataGrid.CurrentRow.Cells["SEQ_ID"].Value.ToString());
                        gridTable.Rows.RemoveAt(Api.DataGridViewRowToDataTableRowIndex(dataGrid.CurrentRow, gridTable));
                        dataGrid.Invalidate();
                    }
                }
            }
        }

        private void RemoveSelectedRows(object sender, EventArgs e)
        {
            // Confirmation is only asked when gridTable holds rows. Answering no leaves everything
            // untouched.
            if (gridTable.Rows.Count > 0 && Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Suppression de toutes les données...\n\nDupliquez d'abord les donées dans un autre journal.", "Data will be removed...\n\nFirst : duplicate the datas in another journal.", "Los datos se eliminarán ...\n\nEn primer lugar: para duplicar los datos en otro periodico.")))
            {
                CurrencyManager currencyManager = (CurrencyManager)base.BindingContext[bindingSource];
                int position = currencyManager.Position;
                if (position != -1)
                {
                    // The current cell is cleared before its rows are removed from under the grid.
                    dataGrid.CurrentCell = null;
                    // Select returns a separate array, so removing rows inside the loop does not
                    // disturb the iteration. Every removed row shares the same SEQ_ID, so that key
                    // is added to deletedKeys once per row.
                    DataRow[] array = gridTable.Select($"SEQ_ID = '{Api.UnquoteSql(sequenceTable.Rows[position]["SEQ_ID"].ToString())}'");
                    DataRow[] array2 = array;
                    foreach (DataRow dataRow in array2)
                    {
                        deletedKeys.Add(dataRow["SEQ_ID"].ToString());
                        gridTable.Rows.Remove(dataRow);
                    }
                    dataGrid.Invalidate();
                }
            }
        }

        /// <summary>
        /// Returns false for a null search result, and the caller then clears the row. Otherwise it
        /// copies the code and a label and returns true.
        /// </summary>
        private bool FillGridRow(DataRow crow, int iRowIndex)
        {
            if (crow != null)
            {
                dataGrid.Rows[iRowIndex].Cells["SEQ_REF"].Value = crow["Code"];
                SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                string text = Globals.Langue.ToString();
                // A translated label column LIB_<language> is used only when the current language
                // differs from the LEGACY_LANGUAGE_1_NM parameter and the GEN signature defines
                // that column. An empty translated value falls back to LIB.
                if (text != Globals.Params["LEGACY_LANGUAGE_1_NM"] && sig.FieldList.ContainsKey("LIB_" + text))
                {
                    dataGrid.Rows[iRowIndex].Cells["SEQ_LIB"].Value = ((crow["LIB_" + text].ToString() != "") ? crow["LIB_" + text] : crow["LIB"]);
                }
                else
                {
                    dataGrid.Rows[iRowIndex].Cells["SEQ_LIB"].Value = crow["LIB"];
                }
                return true;
            }
            return false;
        }

        private bool BrowseForRow(string pCode, int iRowIndex)
        {
            // A blank or whitespace-only code returns false without any lookup.
            if (pCode.Trim() != "")
            {
                DataRow[] array = Globals.ExternalGenTable.Select($"Code='{Api.UnquoteSql(pCode)}'");
                if (array.Length == 0)
                {
                    return false;
                }
                // An exact single match fills the row directly. Several matches are copied into a
                // clone of ExternalGenTable that has the same columns, so the user can choose one.
                if (array.Length == 1)
                {
                    dataGrid.Rows[iRowIndex].Cells["SEQ_REF"].Value = array[0]["Code"];
                    dataGrid.Rows[iRowIndex].Cells["SEQ_LIB"].Value = array[0]["LIB"];
                    return true;
                }
                DataTable dataTable = Globals.ExternalGenTable.Clone();
                DataRow[] array2 = array;
                foreach (DataRow dataRow in array2)
                {
                    dataTable.ImportRow(dataRow);
                }
                // The pick-list shows two columns, Code at 80 px and the label bound to LIB at 360
                // px.
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn.Width = 80;
                dataGridViewTextBoxColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                dataGridViewTextBoxColumn.DataPropertyName = "Code";
                dataGridViewTextBoxColumn.Name = "Code";
                DataGridViewTextBoxColumn dataGridViewTextBoxColumn2 = new DataGridViewTextBoxColumn();
                dataGridViewTextBoxColumn2.Width = 360;
                dataGridViewTextBoxColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Title", "Detalle");
                dataGridViewTextBoxColumn2.DataPropertyName = "LIB";
                dataGridViewTextBoxColumn2.Name = "LIB";
                using FormSeekBrowse formSeekBrowse = new FormSeekBrowse(dataTable, dataGridViewTextBoxColumn, dataGridViewTextBoxColumn2);
                formSeekBrowse.ShowDialog(Globals.ScreenWindow);
                // A null result means the dialog closed without a choice, and the method falls
                // through to return false.
                if (formSeekBrowse.result != null)
                {
                    dataGrid.Rows[iRowIndex].Cells["SEQ_REF"].Value = formSeekBrowse.result.Code;
                    dataGrid.Rows[iRowIndex].Cells["SEQ_LIB"].Value = formSeekBrowse.result.Lib;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Only marks entry into a SEQ_REF cell. Header cells (-1 indexes) are ignored. The flag
        /// limits ValidateCellValue to edits of that column.
        /// </summary>
        private void OnGridCellEnter(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1)
            {
                return;
            }
            if (e.RowIndex > -1 && ((DataGridView)dataGrid).Columns[e.ColumnIndex].Name == "SEQ_REF")
            {
                codeCellEntered = true;
            }
        }

        private void ValidateCellValue(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex <= -1)
            {
                return;
            }
            // Runs only after OnGridCellEnter set codeCellEntered, and resets it at the end, so
            // each entry into the cell is checked once.
            if (e.RowIndex > -1 && ((DataGridView)dataGrid).Columns[e.ColumnIndex].Name == "SEQ_REF" && codeCellEntered)
            {
                string text = ((DataGridView)dataGrid).Rows[e.RowIndex].Cells["SEQ_REF"].Value.ToString().TrimEnd();
                // flag starts true, so an empty code clears both cells. It stays true only when
                // the lookup fails.
                bool flag = true;
                if (text != "")
                {
                    // When MercatorComptaAvailable is set, the code goes through the GEN signature
                    // search. Otherwise it is looked up in Globals.ExternalGenTable by
                    // BrowseForRow.
                    if (Globals.MercatorComptaAvailable)
                    {
                        SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
                        flag = !FillGridRow(sig.SearchInSelnoraOrLegacy(text, sig.SearchDefaultWhereClause, base.Handle), e.RowIndex);
                    }
                    else
                    {
                        flag = !BrowseForRow(text, e.RowIndex);
                    }
                }
                if (flag)
                {
                    ((DataGridView)dataGrid).Rows[e.RowIndex].Cells["SEQ_REF"].Value = "";
                    ((DataGridView)dataGrid).Rows[e.RowIndex].Cells["SEQ_LIB"].Value = "";
                }
                codeCellEntered = false;
            }
        }

        /// <summary>
        /// Returns the SEQ_ID of the sequence row at the currency manager position, or "" when none
        /// is current. That position is used as a direct index into sequenceTable.Rows.
        /// </summary>
        internal string GetCurrentCode()
        {
            CurrencyManager currencyManager = (CurrencyManager)base.BindingContext[bindingSource];
            int position = currencyManager.Position;
            if (position == -1)
            {
                return "";
            }
            return sequenceTable.Rows[position]["SEQ_ID"].ToString();
        }

        private void PositionBadgeLabel(object sender, EventArgs e)
        {
            // Keeps the subtitle right-aligned with a 28 px margin. For example, a width of 800
            // and a label width of 120 give Left = 652.
            subtitleLabel.Left = base.Width - subtitleLabel.Width - 28;
        }

        private void OnResizeLayout(object sender, EventArgs e)
        {
            PositionBadgeLabel(null, null);
        }

        private void CascadeFormPosition(object sender, EventArgs e)
        {
            // Any other open form of this type at exactly the same location moves this form by 10
            // px both ways. Location changes inside the loop, so later forms are compared with the
            // shifted position.
            List<Form> list = _Divers.OpenFormsByType(typeof(ParamSequencesForm));
            foreach (Form item in list)
            {
                if (item != this && item.Location == base.Location)
                {
                    if (Globals.IsMajuroFlag)
                    {
                        base.Location = new Point(base.Location.X + 10, base.Location.Y + 10);
                    }
                    else
                    {
                        // Outside both the Majuro and VFP-hosted modes, an overlap is left as it
                        // is.
                        if (!Globals.HostedInVfpFlag)
                        {
                            continue;
                        }
                        base.StartPosition = FormStartPosition.Manual;
                        Rectangle windowRectangle = WMdll.GetWindowRectangle(Globals.ScreenHandle);
                        // The screen window's origin is subtracted, which offsets relative to that
                        // window. For example, a window X of 100 and a Left of 150 give 150 - 100
                        // + 10 = 60.
                        base.Location = new Point(-windowRectangle.X + base.Left + 10, -windowRectangle.Y + base.Top + 10);
                    }
                }
            }
        }

        private void SyncRadioBackColors(object sender, EventArgs e)
        {
            // Sequences of kind C keep their own radio colours. Every other kind copies the
            // schedule tab's background onto the three radio buttons.
            if (sequenceKind != SequencesEnum.C)
            {
                dailyRadioButton.BackColor = scheduleTab.BackColor;
                radioButtonSecond.BackColor = scheduleTab.BackColor;
                amountRadioButton.BackColor = scheduleTab.BackColor;
            }
        }

        private void OnOptionCheckedChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
        {
            // The directory box is enabled only when the option is checked and OptionsValue
            // contains MERCATOR_ADMIN. Unchecking also empties it.
            directoryTextBox.Enabled = (e.NewChecked.Checked ? (Globals.OptionsValue.Contains("MERCATOR_ADMIN")) : false);
            if (!e.NewChecked.Checked && directoryTextBox.Text != "")
            {
                directoryTextBox.Text = "";
            }
            // The index input additionally needs allowSubfolders. Whenever it ends up disabled, it
            // is reset to 0.
            indexInput.Enabled = (e.NewChecked.Checked && Globals.OptionsValue.Contains("MERCATOR_ADMIN") ? allowSubfolders : false);
            if (!indexInput.Enabled && indexInput.Value != 0)
            {
                indexInput.Value = 0;
            }
        }

        private void MarkKeyDown(object sender, KeyEventArgs e)
        {
            // Keys pressed with Alt or Control are ignored. Any other key sets the force flag.
            if (!e.Alt && !e.Control)
            {
                forceCodeUpdate = true;
            }
        }

        private void MarkKeyUp(object sender, KeyEventArgs e)
        {
            if (!e.Alt && !e.Control)
            {
                forceLabelUpdate = true;
            }
        }

        private void MarkKeyPress(object sender, KeyEventArgs e)
        {
            if (!e.Alt && !e.Control)
            {
                forceDescriptionUpdate = true;
            }
        }

        private void OpenExternalForm(object sender, EventArgs e)
        {
            // The help directory is the HtmlHelp folder next to the running assembly.
            string dir = Api.AddBS(Api.JustPath(Assembly.GetExecutingAssembly().Location)) + "HtmlHelp";
            // Seq_Type is A only for sequences of kind A. Every other kind sends C.
            Globals.Main.ShowExternalForm(dir, "mercatorhelp://forms/param_seq", "mercatorhelp://forms/param_seq", "arg=1&Seq_Type=" + ((sequenceKind != SequencesEnum.A) ? "C" : "A"));
        }

        private void OnDragEnterText(object sender, DragEventArgs e)
        {
            // Only text payloads are accepted, and they are shown as a move. Anything else is
            // refused.
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                e.Effect = DragDropEffects.Move;
            }
            else
            {
                e.Effect = DragDropEffects.None;
            }
        }

        private void OnDragDropText(object sender, DragEventArgs e)
        {
            BindableTextBox bindableTextBox = (BindableTextBox)sender;
            if (e.Data.GetDataPresent(DataFormats.Text))
            {
                // Dropped text is appended after a " ; " separator. For example, "abc" plus a
                // dropped "def" gives "abc ; def". An empty box gets " ; def".
                bindableTextBox.Text = bindableTextBox.Text + " ; " + e.Data.GetData(DataFormats.Text).ToString();
            }
        }

        protected override void Dispose(bool disposing)
        {
            // The designer components container is disposed only on an explicit Dispose, not
            // during finalization.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
