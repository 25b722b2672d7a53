/*
 * Lets the user delete, step through, browse, search and save the rows of an in-memory table of
 * action parameters whose tab-page controls are bound through the form's CurrencyManager. A delete
 * only removes the row locally and queues its ref in deletedKeys. Saving applies the queued
 * deletes and then every added or modified row in one SQL transaction, using titleText as the
 * update command. RefreshCurrentRow runs after each move to set enabled states, the browse image
 * and the colour from the current row. Closing asks for confirmation while changes are pending,
 * and after the close a customizer hook runs and admins trigger a tunnel command.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Forms.Action;
using RennoRio.Interfaces;
using DevComponents.DotNetBar;
using System.Data.SqlClient;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Param
{
    public partial class ParamActionsForm : BaseForm, IExternalForm,IEditMenuNew,IEditMenuDuplicate,IEditMenuDelete,IEditMenuNewDuplicateDelete
    {
        /// <summary>
        /// The database is not touched here; the DELETE runs only in SaveChanges. Nothing happens
        /// on an empty table or when the user answers no.
        /// </summary>
        public void EditMenuDelete()
        {
             if (dataTable.Rows.Count == 0)
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Do you realy want to delete this record ?", "Voulez vous réellement supprimer cet enregistrement ?", "Willst Du den Datensatz wirklich löschen ?")))
                return;

            string theIdToDelete = "";
            // With a single row, bindings are cleared before removal so no control keeps pointing
            // at a row that is gone, and newButton is disabled.
            if (dataTable.Rows.Count == 1)
            {
                ClearBindings();
                newButton.Enabled = false;
                theIdToDelete = dataTable.Rows[0]["ref"].ToString();
                dataTable.Rows.RemoveAt(0);
            }
            else
            {
                // Position is moved before RemoveAt so the manager lands on a neighbour: the
                // previous row if there is one, otherwise the next. Example: deleting position 0
                // of 3 rows moves to 1; after removal that row becomes index 0.
                CurrencyManager cm = (CurrencyManager) BindingContext[dataTable];
                int _pos = cm.Position;
                theIdToDelete = dataTable.Rows[_pos]["ref"].ToString();
                if (cm.Position > 0)
                    cm.Position -= 1;
                else
                    cm.Position += 1;
                dataTable.Rows.RemoveAt(_pos);
            }
            // A row with an empty ref queues no DELETE.
            if (theIdToDelete != "")
                deletedKeys.Add(theIdToDelete);
            RefreshCurrentRow();
        }

        /// <summary>
        /// statusLabel shows the "lib" column whose suffix is the current language value. Only
        /// controls placed directly on a tab page and implementing IBindableControl get a binding;
        /// controls nested in other containers are not visited.
        /// </summary>
        private void BindControls()
        {
            statusLabel.DataBindings.Add("Text", dataTable, "lib" + Globals.Langue.ToString(), false, DataSourceUpdateMode.Never);
            foreach (TabPage myPage in tabControl.TabPages)
            {
                foreach (Control myControl in myPage.Controls)
                {
                    if (myControl is IBindableControl)
                        ((IBindableControl)myControl).CreateBinding(dataTable);
                }
            }
            // The notes box is usable only when multi-folder data exists and the combo's value is
            // "AU".
            seventhComboBox.Enabled = Globals.MultiDossiersTable != null;
            notesTextBox.Enabled = (Globals.MultiDossiersTable != null && seventhComboBox.SelectedValue != null && seventhComboBox.SelectedValue.ToString() == "AU");
            if (seventhComboBox.Enabled)
            {
                // Removing the handler before adding it keeps exactly one subscription if
                // BindControls runs more than once.
                this.seventhComboBox.SelectedValueChanged -= new System.EventHandler(this.OnValueComboSelectedChanged);
                this.seventhComboBox.SelectedValueChanged += new System.EventHandler(this.OnValueComboSelectedChanged);
            }
        }

        #region couleurs

        /// <summary>
        /// Whenever the value is not "AU", the notes text is emptied, so notes are not kept for
        /// other values.
        /// </summary>
        private void OnValueComboSelectedChanged(object sender, EventArgs e)
        {
            notesTextBox.Enabled = (seventhComboBox.SelectedValue != null && seventhComboBox.SelectedValue.ToString() == "AU");
            if (!notesTextBox.Enabled)
            {
                if (notesTextBox.Text != "")
                    notesTextBox.Text = "";
            }
        }
        #endregion
        /// <summary>
        /// Walks the same controls as BindControls, so the two must stay in step.
        /// </summary>
        private void ClearBindings()
        {
            statusLabel.Text = "";
            statusLabel.DataBindings.Clear();
            foreach (TabPage myPage in tabControl.TabPages)
            {
                foreach (Control myControl in myPage.Controls)
                {
                    if (myControl is IBindableControl)
                        ((IBindableControl)myControl).ClearBinding();
                }
            }
        }

        /// <summary>
        /// EndCurrentEdit pushes any pending control edit into the row first. BrowseForm gets this
        /// form's CurrencyManager, so picking a row there moves the position here, and
        /// RefreshCurrentRow then syncs the controls on OK.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            BindingContext[dataTable].EndCurrentEdit();
            DataGridViewColumn[] dgvColumns = BuildBrowseColumns();
            using (BrowseForm browseForm = new BrowseForm(null, cm, dgvColumns))
            {
                var dgResult = browseForm.ShowDialog(Globals.iw);
                if (browseForm.DialogResult == DialogResult.OK)
                {
                    RefreshCurrentRow();
                }
            }
        }

        /// <summary>
        /// One column, 300 wide, showing the current-language name; search reuses it.
        /// </summary>
        private DataGridViewColumn[] BuildBrowseColumns()
        {
            BindingContext[dataTable].EndCurrentEdit();
            DataGridViewTextBoxColumn libColumn = new DataGridViewTextBoxColumn();
            libColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Name", "désignation", "Bezeichnung");
            libColumn.Width = 300;
            libColumn.DataPropertyName = "lib" + Globals.Langue.ToString();
            return new DataGridViewColumn[] { libColumn };
        }
        /// <summary>
        /// Each navigation handler keeps the position within 0..Count-1 and then refreshes the
        /// controls.
        /// </summary>
        private void OnFirstClick(object sender, EventArgs e)
        {
            if (!HasCurrentRow())
                return;
            CurrencyManager cm = (CurrencyManager) BindingContext[dataTable];
            if (cm.Count != 0)
                cm.Position = 0;
            RefreshCurrentRow();
        }

        private void OnPreviousClick(object sender, EventArgs e)
        {
            if (!HasCurrentRow())
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            if (cm.Position > 0)
                cm.Position -= 1;
            RefreshCurrentRow();
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            if (!HasCurrentRow())
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            // Example: with Count 5 and position 4, the position stays at 4.
            if (cm.Position < cm.Count - 1)
                cm.Position += 1;
            RefreshCurrentRow();
        }

        private void OnLastClick(object sender, EventArgs e)
        {
            if (!HasCurrentRow())
                return;
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            if (cm.Count != 0)
                cm.Position = cm.Count - 1;
            RefreshCurrentRow();
        }

        /// <summary>
        /// Position -1 means the manager has no row. The row is read from dataTable.Rows at the
        /// manager's position, so the table order and the bound list order have to match.
        /// </summary>
        private void RefreshCurrentRow()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            int _pos = cm.Position;
            if (_pos == -1)
                return;
            // An inactive row disables the choice combo, the active checkbox and the browse
            // button.
            bool _valid = Convert.ToBoolean(dataTable.Rows[cm.Position]["actif"]);
            choiceComboBox.Enabled = _valid;
            activeCheckBox.Enabled = _valid;
            browseButton.Enabled = _valid;
            // An empty typfich selects one image, any other value the second.
            if (dataTable.Rows[cm.Position]["typfich"].ToString() == "")
                browseButton.Image = Dialogs2.Resources2.recurr;
            else
                browseButton.Image = Dialogs2.Resources2.recurr2;
            // The couleur column is optional; its text is parsed as an HTML colour.
            if(dataTable.Columns.Contains("couleur"))
                colorPicker.SelectedColor = ColorTranslator.FromHtml(dataTable.Rows[cm.Position]["couleur"].ToString());
        }

        /// <summary>
        /// Returns true in every case; the manager lookup does not affect the result.
        /// </summary>
        private bool HasCurrentRow()
        {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataTable];
            return true;
        }

        /// <summary>
        /// Returns false once isModified is set (OnSaveClick sets it after a successful save) or
        /// when duplicateButton is disabled. Otherwise any queued delete, or any Added or Modified
        /// row, counts as pending.
        /// </summary>
        private bool HasPendingChanges()
        {
            if (isModified)
                return false;
            if(!duplicateButton.Enabled)
                return false;

            if (deletedKeys.Count > 0)
                return true;
            bool _mod = false;

            if (dataTable == null)
                return false;
            // Commits an in-progress control edit so it shows in RowState.
            BindingContext[dataTable].EndCurrentEdit();
            foreach (DataRow row in dataTable.Rows)
            {
                if ((row.RowState == DataRowState.Modified) || (row.RowState == DataRowState.Added))
                {
                    _mod = true;
                    break;
                }
            }
            return _mod;
        }

        /// <summary>
        /// Answering no to message 8 cancels the close.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasPendingChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }
        private void HandleFormClosed(object sender, FormClosedEventArgs e)
        {
            // The customizer runs only if it implements IFormClosedCustomizer.
            if (customizer != null)
            {
                if (customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer iFormClosedCustomizer = (IFormClosedCustomizer)customizer;
                    iFormClosedCustomizer.FormClosedCustomize(this);
                }
            }
            // ACTIONREF_CHANGED is sent only when a tunnel exists, an application kind is set and
            // the current user is admin.
            if (Globals.TunnelInstance != null && Globals.ApplicationKind != default(MercatorAppl))
            { 
                if (Convert.ToBoolean(Globals.CurrentUser["admin"]))
                {
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd("ACTIONREF_CHANGED");
                }
            }
        }

        private void OnCloseClick(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// Deletes and updates share one transaction. Any failure rolls back, closes the connection
        /// and returns false, leaving dataTable and deletedKeys as they were so the save can be
        /// retried.
        /// </summary>
        private bool SaveChanges()
        {
            MercatorSqlConnection theConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (theConnection.Connection == null)
                return false;

            using (SqlTransaction theTransaction = theConnection.Connection.BeginTransaction())
            {
                string stoQw = "DELETE FROM act WHERE ref = @stoqw";
                using (SqlCommand deleteCommd = new SqlCommand(stoQw, theConnection.Connection, theTransaction))
                {
                    foreach (string sto in deletedKeys)
                    {
                        // The parameter is added for each key and cleared after the run, so the
                        // command never holds two @stoqw. The error text, with the ref appended,
                        // is set before each execution.
                        deleteCommd.Parameters.Add("@stoqw", SqlDbType.Char).Value = sto;
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Error Deleting in actions  ","erreur suppression action  ", "Fehler in Löschen von actions ") + sto;
                    if(!Api.SqlExec(deleteCommd))
                        {
                            Api.SafeRollback(theTransaction); 
                            theConnection.Connection.Close();
                            theConnection.Connection.Dispose();
                            return false;
                        }
                        deleteCommd.Parameters.Clear();
                    }
                }
                // titleText is the update statement; parameters are built per row and cleared
                // after each execution.
                using (SqlCommand updateCommand = new SqlCommand(titleText, theConnection.Connection, theTransaction))
                {
                    foreach (DataRow dr in dataTable.Rows)
                    {

                        if ((dr.RowState == DataRowState.Added) || (dr.RowState == DataRowState.Modified))
                        {
                            foreach (DataColumn dc in dataTable.Columns)
                            {
                                // ref, lib1 and lib2 never become parameters.
                                if (dc.ColumnName.ToLower() == "ref")
                                {
                                    continue;
                                }
                                if (dc.ColumnName.ToLower() == "lib1")
                                {
                                    continue;
                                }
                                if (dc.ColumnName.ToLower() == "lib2")
                                {
                                    continue;
                                }
                                if (dc.ColumnName.ToLower() == "actif")
                                {
                                    updateCommand.Parameters.AddWithValue("@actif", dr["actif"]).SqlDbType = SqlDbType.Char;
                                }
                                else if (dc.ColumnName.ToLower() == "partlect")
                                {
                                    // DBNull or false is stored as "N", true as "O".
                                    updateCommand.Parameters.AddWithValue("@partlect", (dr["partlect"] != DBNull.Value && Convert.ToBoolean(dr["partlect"])) ? "O" : "N").SqlDbType = SqlDbType.Char;
                                }
                                else if (dc.ColumnName.ToLower() == "defaultvalue")
                                {
                                    updateCommand.Parameters.AddWithValue("@defaultvalue", dr["defaultvalue"]).SqlDbType = SqlDbType.Char;
                                }
                                else
                                {
                                    // Any other column is sent only if titleText contains "@" +
                                    // its name + "]", compared in upper case. Example: a couleur
                                    // column needs "@COULEUR]" (in any case) in the text.
                                    if ((titleText.ToUpper().IndexOf("@" + dc.ColumnName.ToUpper() + "]")<=-1)
                                        && (titleText.ToUpper().IndexOf("@" + dc.ColumnName.ToUpper() + "]")<=-1))
                                    {
                                        continue;
                                    }
                                    SqlParameter sqlParameter = updateCommand.Parameters.Add(new SqlParameter("@" + dc.ColumnName, dr[dc.ColumnName]));
                                }
                            }

                            // The customizer can change the command after the parameters are built
                            // and before it runs.
                            if(customizer != null)
                            {
                                if (customizer is ISqlCommandUpdater)
                                {
                                    ISqlCommandUpdater iSqlCommandUpdater = (ISqlCommandUpdater)customizer;
                                    iSqlCommandUpdater.SqlCommandUpdate(updateCommand,this);
                                }
                            }   

                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Error Updating Perimeters ", "erreur modification Paramètres", "Fehler beim Hochstufen der Perimeters ") + dr["ref"].ToString();
                            if (!Api.SqlExec(updateCommand))
                            {
                                Api.SafeRollback(theTransaction);
                                theConnection.Connection.Close();
                                theConnection.Connection.Dispose();
                                return false;
                            }
                            updateCommand.Parameters.Clear();
                        } 
                    }
                }
                // The commit happens only after every delete and every update has succeeded.
                theTransaction.Commit();

                theConnection.Connection.Close();
                theConnection.Connection.Dispose();
                // AcceptChanges returns the rows to Unchanged and a new list empties the delete
                // queue, so nothing is counted as pending afterwards.
                dataTable.AcceptChanges();
                deletedKeys = new List<string>();
                return true;
            }
        }
        /// <summary>
        /// With nothing pending the form just closes. A failed save keeps it open. Setting
        /// isModified before Close makes HasPendingChanges return false, so the closing prompt is
        /// skipped.
        /// </summary>
        private void OnSaveClick(object sender, EventArgs e)
        {
            if (!HasCurrentRow())
                return;
            if (!HasPendingChanges())
            {
                this.Close();
                return;
            }

            if (SaveChanges())
            {
                isModified = true;
                this.Close();
            }
        }

        private void OnActionFormClosed(object sender, FormClosedEventArgs e)
        {
            // Unsubscribes from the closed ActionForm, then re-enables the action button and lets
            // this form close again.
            ActionForm c = (ActionForm)sender;
            c.FormClosed -= new System.Windows.Forms.FormClosedEventHandler(OnActionFormClosed);
            c = null;
            this.actionButton.Enabled = true;
            this.FormClosable = true;
        }

        private void OnSearchClick(object sender, EventArgs e)
        {
            // An empty answer cancels the search.
            string abtTitle = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Name", "désignation", "Bezeichnung") + @":", "");
            if (abtTitle == "")
                return;
            // Matches rows whose current-language name contains the text or whose ref equals it;
            // the trimmed text goes through UnquoteSql before it is put into the filter.
            DataRow[] rowParams = dataTable.Select(string.Format("(lib{1} LIKE '%{0}%') OR (ref = '{0}')", Api.UnquoteSql(abtTitle.Trim()), Globals.Langue));
            if (rowParams.Length == 0)
            {
                // Message 7 is shown when no row matches.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            // The browse list holds only the matching rows but still moves this form's position.
            using (BrowseForm abtBrowseForm = new BrowseForm(null, (CurrencyManager)this.BindingContext[dataTable], BuildBrowseColumns(),rowParams))
            {
                var abtResult = abtBrowseForm.ShowDialog(Globals.iw);
                if (abtBrowseForm.DialogResult == DialogResult.OK)
                {
                    RefreshCurrentRow();
                }
            }
        }

    }
}
