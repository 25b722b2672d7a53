/*
 * Handles the users-parameter form's row editing, control binding, browse and search dialogs,
 * record navigation and the unsaved-changes check on closing. Everything works through the
 * CurrencyManager that BindingContext returns for dataTable, so the current user is the manager's
 * Current row. Navigation and duplication first call CanMoveToRow to save UsersBrowser edits, then
 * change the position, then RefreshBrowser reloads UsersBrowser from the new current row. Logins
 * of deleted rows collect in SelectedLogins, which HasUnsavedChanges counts as pending work.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;
using RennoRio.Forms.Param.ParamClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
    public partial class ParamUsersForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuExport, IFileMenuImport
    {

        #region Public methods

        #region IEditMenuDuplicate Members

        /// <summary>
        /// Builds a new row from the current one via DataRowMerge, then resets LOGIN and
        /// COLLABORATEUR, sets EMP from Api.Ident() and prefixes NOM. Example: a row with NOM
        /// "ADMIN", LOGIN "adm" and an empty Publication becomes NOM "COPIE DE ADMIN", LOGIN "" and
        /// Publication "adm".
        /// </summary>
        public void EditMenuDuplicate()
        {
            // An empty table has no current row to copy, and nothing is copied while IsDataChanged
            // is true.
            if (dataTable.Rows.Count == 0 || IsDataChanged) return;
            // Saves pending UsersBrowser edits before the current row is read, so the copy
            // includes them.
            if (!CanMoveToRow()) return;

            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            DataRow DR;
            DR = dataTable.NewRow();
            MercatorApi.Api.DataRowMerge(DR, ((DataRowView)Manager.Current).Row);

            DR["NOM"] = "COPIE DE " + DR["NOM"].ToString();
            DR["LOGIN"] = "";
            DR["EMP"] = Api.Ident();
            DR["COLLABORATEUR"] = "";
            // The fallback reads LOGIN from the source row through Manager.Current, because the
            // copy's LOGIN was already blanked two lines above.
            if (DR["Publication"].ToString() == "")
                DR["Publication"] = ((DataRowView)Manager.Current).Row["LOGIN"];
            dataTable.Rows.Add(DR);
            // The new row is appended to the table, so the last position selects it as long as the
            // bound view keeps table order.
            Manager.Position = Manager.Count - 1;
            RefreshBrowser();
        }

        #endregion

        #region IEditMenuDelete Members

        /// <summary>
        /// Refuses to run on an empty table or while IsDataChanged is true, and refuses to remove
        /// the only remaining user. It asks for confirmation, then removes the row and records its
        /// login for later handling.
        /// </summary>
        public void EditMenuDelete()
        {
            if (dataTable.Rows.Count == 0 || IsDataChanged) return;
            // Keeping at least one row also guarantees the neighbour that the position step below
            // relies on.
            if (dataTable.Rows.Count == 1)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Il doit y avoir au moins 1 utilisateur dans le paramétrage Mercator. ", 
                                                                 "There must be at least 1 user in the Mercator parameters.",
                                                                 "Es muss mindestens 1 Benutzer in den Mercator-Parameter geben."));
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Etes-vous sûr de vouloir supprimer cet utilisateur ? ",
                                                                           "Are you sure you want to delete this user ?",
                                                                           "Sind Sie sicher, dass Sie diesen Benutzer löschen wollen ?"
                ))) return;

            string Login = "";
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            DataRow Row = ((DataRowView)Manager.Current).Row;

            Login = Row["LOGIN"].ToString();
            // Step to the previous row, or to the next one when deleting the first; after Remove
            // the next row slides down to index 0, so the form ends up on the neighbour either
            // way.
            if (Manager.Position > 0) Manager.Position -= 1;
            else Manager.Position += 1;
            // Remove only after the position has moved off the row: removing the current row first
            // would leave the manager on a shifted or out-of-range index. With one row left
            // deletion is refused above, so a next row always exists when the first is deleted.
            dataTable.Rows.Remove(Row);

            // A row with an empty login, such as an unsaved duplicate, adds nothing. Any recorded
            // entry makes HasUnsavedChanges report pending work.
            if (Login != "")
                SelectedLogins.Add(Login);
            RefreshBrowser();
        }

        #endregion

        #endregion

        #region Private methods

        /// <summary>
        /// Binds the two header labels with DataSourceUpdateMode.Never, so they display NOM and
        /// Publication but never write back. It then walks the direct children of each
        /// MainTabControl page, plus one level of nested TabControl pages, calling
        /// CreateBinding(dataTable) on every IBindableControl. Controls placed inside panels or
        /// group boxes are not reached. When IsDataChanged is true, each bound control is locked
        /// right after binding.
        /// </summary>
        void CreateBindings()
        {
            #region Data

            LoginLabel.DataBindings.Add("Text", dataTable, "NOM", false, DataSourceUpdateMode.Never);
            LanguageLabel.DataBindings.Add("Text", dataTable, "Publication", false, DataSourceUpdateMode.Never);
            

            #endregion

            #region Object

            #region Onglet ParamUser

            #region Tous les controles sur l'onglet

            foreach (TabPage TabElementPage in this.MainTabControl.TabPages)
            {
                foreach (Control CtlTabElement in TabElementPage.Controls)
                {
                    if (CtlTabElement is System.Windows.Forms.TabControl)
                    {
                        foreach (TabPage TabElementOnglet in ((System.Windows.Forms.TabControl)CtlTabElement).TabPages)
                        {

                            foreach (Control CtlOnglet in TabElementOnglet.Controls)
                            {
                                if (CtlOnglet is Interfaces.IBindableControl)
                                {
                                    (CtlOnglet as Interfaces.IBindableControl).CreateBinding(dataTable);
                                    if (IsDataChanged)
                                    {
                                        // Reflection lets any control type with a settable
                                        // ReadOnly property be locked that way. A missing property
                                        // or one without a setter falls back to disabling the
                                        // control.
                                        if (CtlOnglet.GetType().GetProperty("ReadOnly") != null)
                                        {
                                            System.Reflection.MethodInfo method = CtlOnglet.GetType().GetProperty("ReadOnly").GetSetMethod();
                                            if (method != null)
                                                method.Invoke(CtlOnglet, new object[] { true });
                                            else
                                                CtlOnglet.Enabled = false;
                                        }
                                        else CtlOnglet.Enabled = false;
                                    }
                                }
                            }
                        }
                        // A nested TabControl is only descended into; the check below for the
                        // TabControl itself is skipped.
                        continue;
                    }
                    if (CtlTabElement is Interfaces.IBindableControl) 
                    {
                        (CtlTabElement as Interfaces.IBindableControl).CreateBinding(dataTable);
                        if (IsDataChanged) 
                        {
                            if (CtlTabElement.GetType().GetProperty("ReadOnly") != null)
                            {
                                System.Reflection.MethodInfo method = CtlTabElement.GetType().GetProperty("ReadOnly").GetSetMethod();
                                if (method != null)
                                    method.Invoke(CtlTabElement, new object[] { true });
                                else
                                    CtlTabElement.Enabled = false;
                            }
                            else CtlTabElement.Enabled = false;
                        }
                    }
                }
            }
            #endregion

            #endregion

            #endregion
        }

        /// <summary>
        /// Mirrors CreateBindings, blanking each label's text before dropping its binding so no
        /// stale value stays on screen. Unlike CreateBindings, a nested TabControl is also tested
        /// for IBindableControl itself, since there is no continue after its pages.
        /// </summary>
        void ClearBindings()
        {

            #region Data

            LoginLabel.Text = "";
            LoginLabel.DataBindings.Clear();

            LanguageLabel.Text = "";
            LanguageLabel.DataBindings.Clear();

           
            #endregion

            #region Object

            #region Onglet ParamUser
            #region Tous les controles sur l'onglet
            foreach (TabPage TabElementPage in this.MainTabControl.TabPages)
            {
                foreach (Control CtlTabElement in TabElementPage.Controls)
                {
                    if (CtlTabElement is System.Windows.Forms.TabControl)
                    {
                        foreach (TabPage TabElementOnglet in ((System.Windows.Forms.TabControl)CtlTabElement).TabPages)
                        {
                            foreach (Control CtlOnglet in TabElementOnglet.Controls)
                            {
                                if (CtlOnglet is Interfaces.IBindableControl)
                                    (CtlOnglet as Interfaces.IBindableControl).ClearBinding();
                            }
                        }
                    }
                    if (CtlTabElement is Interfaces.IBindableControl)   
                        (CtlTabElement as Interfaces.IBindableControl).ClearBinding();
                }
            }
            #endregion
            #endregion
            #endregion
        }

        #endregion

        #region Handlers

        /// <summary>
        /// EndCurrentEdit commits the edit in progress so the list shows current values. BrowseForm
        /// receives this form's own CurrencyManager, so picking a row there moves this form's
        /// position, and RefreshBrowser on OK loads that row. The strikeout handler is attached and
        /// detached under the same version test that adds the DELETED column in BuildBrowseColumns.
        /// </summary>
        private void OnBrowseClick(object sender, EventArgs e)
        {
            BindingContext[dataTable].EndCurrentEdit();
            using (BrowseForm MyForm = new BrowseForm(null, (CurrencyManager)BindingContext[dataTable], BuildBrowseColumns()))
            {
                if (Globals.VersionNumber >= 860) MyForm.CellFormatting += new DataGridViewCellFormattingEventHandler(OnCellFormatting);
                System.Windows.Forms.DialogResult myResult;
                myResult = MyForm.ShowDialog(Globals.iw);
                if (MyForm.DialogResult == DialogResult.OK)
                    RefreshBrowser();
                if (Globals.VersionNumber >= 860) MyForm.CellFormatting -= OnCellFormatting;
            }
        }

        /// <summary>
        /// Styles only data cells: index -1 denotes header cells and is skipped. Only the
        /// Publication column is styled, and it gets a strikeout font when the row's hidden DELETED
        /// cell is true. It depends on the DELETED column, which exists only when VersionNumber is
        /// at least 860.
        /// </summary>
        private void OnCellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            DataGridView DGV = (DataGridView)sender;
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (DGV.Columns[e.ColumnIndex].Name == "Publication")
                    {
                        if (Convert.ToBoolean(DGV.Rows[e.RowIndex].Cells["DELETED"].Value))
                        {
                            e.CellStyle.Font = new Font(e.CellStyle.Font, FontStyle.Strikeout);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Shows SearchFilterDialog over dataTable and lookupTable. On OK with a non-null
        /// MatchedRows, it opens a BrowseForm limited to those rows. That form shares the same
        /// CurrencyManager, so a choice there moves this form's position. No strikeout formatting
        /// is attached on this path.
        /// </summary>
        private void OnSelectRowClick(object sender, EventArgs e)
        {
            BindingContext[dataTable].EndCurrentEdit();
            using (Dialogs2.SearchFilterDialog MyForm = new Dialogs2.SearchFilterDialog(dataTable, lookupTable))
            {
                System.Windows.Forms.DialogResult myResult = MyForm.ShowDialog(Globals.iw);
                if (MyForm.DialogResult == DialogResult.OK && MyForm.MatchedRows != null)
                {
                    using (BrowseForm Form = new BrowseForm(null, (CurrencyManager)BindingContext[dataTable], BuildBrowseColumns(), MyForm.MatchedRows))
                    {
                        System.Windows.Forms.DialogResult myResult2;
                        myResult2 = Form.ShowDialog(Globals.iw);
                        if (Form.DialogResult == DialogResult.OK)
                            RefreshBrowser();
                    }
                }
            }
        }

        /// <summary>
        /// The menu handlers forward to the interface methods, so menu clicks and callers of the
        /// interfaces take one path.
        /// </summary>
        private void OnNewMenuClick(object sender, EventArgs e)
        {
            EditMenuNew();
        }

        private void OnDuplicateMenuClick(object sender, EventArgs e)
        {
            EditMenuDuplicate();
        }

        private void OnDeleteMenuClick(object sender, EventArgs e)
        {
            EditMenuDelete();
        }

        private void OnExportMenuClick(object sender, EventArgs e)
        {
            FileMenuExport();
        }

        private void OnImportMenuClick(object sender, EventArgs e)
        {
            FileMenuImport();
        }

        #region privates

        /// <summary>
        /// Column Name values matter: OnCellFormatting finds the Publication column and the DELETED
        /// cell by these names, not by header text.
        /// </summary>
        private System.Windows.Forms.DataGridViewColumn[] BuildBrowseColumns()
        {
            List<System.Windows.Forms.DataGridViewColumn> colonnes = new List<System.Windows.Forms.DataGridViewColumn>();

            System.Windows.Forms.DataGridViewTextBoxColumn colLibelle = new System.Windows.Forms.DataGridViewTextBoxColumn();
            colLibelle.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code Nom d'utilisateur", "User name", "Name des Benutzer");
            colLibelle.Width = 250;
            colLibelle.DataPropertyName = "NOM";
            colonnes.Add(colLibelle);

            System.Windows.Forms.DataGridViewTextBoxColumn colPublication = new System.Windows.Forms.DataGridViewTextBoxColumn();
            // The header reuses columnLabel's text without "&", which in a label marks a keyboard
            // mnemonic and would otherwise show literally in the grid header.
            colPublication.HeaderText = columnLabel.Text.Replace("&", "");
            colPublication.Width = 250;
            colPublication.DataPropertyName = "Publication";
            colPublication.Name = "Publication";
            colonnes.Add(colPublication);

            // The hidden DELETED checkbox exists only for this version range and only feeds the
            // strikeout formatting.
            if (Globals.VersionNumber >= 860)
            {
                System.Windows.Forms.DataGridViewCheckBoxColumn colSupprime = new System.Windows.Forms.DataGridViewCheckBoxColumn();
                colSupprime.FalseValue = false;
                colSupprime.TrueValue = true;
                colSupprime.Visible = false;
                colSupprime.DataPropertyName = "DELETED";
                colSupprime.Name = "DELETED";
                colonnes.Add(colSupprime);
            }
            return colonnes.ToArray();
        }

        /// <summary>
        /// Each navigation handler saves browser edits, moves within 0..Count-1, then reloads.
        /// Example: with three rows at position 2, Next leaves the position at 2 and only
        /// refreshes.
        /// </summary>
        private void OnFirstClick(object sender, EventArgs e)
        {
            if (!CanMoveToRow())
                return;
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            if (Manager.Count != 0) Manager.Position = 0;
            RefreshBrowser();
        }

        private void OnPreviousClick(object sender, EventArgs e)
        {
            if (!CanMoveToRow())
                return;
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            // The bound check keeps Position from being set to -1 on the first row.
            if (Manager.Position > 0)
                Manager.Position --;
            RefreshBrowser();
        }

        private void OnNextClick(object sender, EventArgs e)
        {
            if (!CanMoveToRow())
                return;
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            if (Manager.Position < Manager.Count-1)
                Manager.Position ++;
            RefreshBrowser();
        }

        private void OnLastClick(object sender, EventArgs e)
        {
            if (!CanMoveToRow())
                return;
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            if (Manager.Count != 0) Manager.Position = Manager.Count - 1;
            RefreshBrowser();
        }

        /// <summary>
        /// With no rows the browser is disabled and nothing is loaded, because Manager.Current
        /// would have no row to give.
        /// </summary>
        private void RefreshBrowser()
        {
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];
            if (UsersBrowser != null)
            {
                if (dataTable.Rows.Count == 0)
                {
                    UsersBrowser.Enabled = false;
                    return;
                }
                UsersBrowser.Enabled = true;
                // The manager's current row is loaded: its position counts rows in the bound view,
                // which a sort in the browse list reorders, not in dataTable.Rows.
                UsersBrowser.LoadFromRow(((DataRowView)Manager.Current).Row);
            }
        }

        /// <summary>
        /// Returns true on every path, so callers never stop at their early return; its effect is
        /// pushing UsersBrowser edits through SaveChanges.
        /// </summary>
        private bool CanMoveToRow()
        {
            CurrencyManager Manager = (CurrencyManager)BindingContext[dataTable];

            if (UsersBrowser != null)
            {
                UsersBrowser.SaveChanges();
            }
            
            return true;
        }

        /// <summary>
        /// Reports false while IsInitialized is true or SaveButton is disabled. Recorded logins
        /// count as changes first. Otherwise it scans for Modified or Added rows. Rows.Remove takes
        /// a row out of the table rather than marking it Deleted, so deletions show up only through
        /// SelectedLogins.
        /// </summary>
        private bool HasUnsavedChanges()
        {
            if (IsInitialized || !SaveButton.Enabled)
                return false;

            if (SelectedLogins.Count > 0)
                return true;

            bool bResult = false;
            if (dataTable == null)
                return false;
            // Committing the current edit first makes a field still being typed show in RowState.
            BindingContext[dataTable].EndCurrentEdit();
            foreach (DataRow dr in dataTable.Rows)
            {
                if (dr.RowState == System.Data.DataRowState.Modified || dr.RowState == System.Data.DataRowState.Added)
                {
                    bResult = true;
                    break;
                }
            }
            return bResult;
        }

        #endregion

        /// <summary>
        /// Asks the localized question number 8 when HasUnsavedChanges is true; a No answer sets
        /// e.Cancel and keeps the form open.
        /// </summary>
        private void HandleFormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasUnsavedChanges())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }

        #endregion

    }
}
