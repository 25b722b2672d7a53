/*
 * Loads the ZGROUPE rows of type 'ST' into an editable grid, lets the user add, edit and remove
 * them, and writes all changes back in one SQL transaction. The constructor picks an optional
 * customizer by running mode and lets it rewrite the select. It then binds the first result table
 * to the grid and reads the description's maximum length from the second. Removed keys are kept in
 * _deletedRows, while additions and edits are tracked through DataRow.RowState. Save runs the
 * deletes before the upserts and then sets _saved, so closing does not ask again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using RennoRio.Interfaces;
using System.Data;
using MercatorApi;
using RennoRio.ICustomizers;
using RennoRio.BoutonsPro;
using System.Data.SqlClient;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Formulaire de paramétrage des groupes d'une zone générale 
    /// </summary>
    public class ParamGroupesForm : _BaseClasses.BaseForm, IExternalForm
    {

        /// <summary>
        /// Set only after a successful commit; it makes HasChanges return false so the following
        /// Close does not prompt.
        /// </summary>
        bool _saved = false;
        /// <summary>
        /// Holds the GROUPE keys of removed rows that had a key. A row removed from the DataTable
        /// no longer shows up in its Rows, so this list is the only record of what to delete.
        /// </summary>
        List<string> _deletedRows = new List<string>();
        /// <summary>
        /// Each hook checks for its interface before use, so a customizer that implements none of
        /// them changes nothing.
        /// </summary>
        private object _customizer;

        private System.ComponentModel.IContainer components = null;
        private RennoRio.BoutonsPro.BleuPro _panelButtons;
        private RennoRio.BoutonsPro.ButtonXPro _btnLines;
        private RennoRio.BoutonsPro.ButtonItemPro _btnAdd;
        private RennoRio.BoutonsPro.ButtonItemPro _btnRemove;
        private RennoRio.BoutonsPro.ButtonXPro _btnSave;
        private RennoRio.BoutonsPro.ButtonXPro _btnCancel;
        private RennoRio.GridPro.DataGridViewXPro _grid;

        public ParamGroupesForm()
        {
            #region InitializeComponent override
            // Multi runs without a customizer; Full, Light and any other value go through default
            // and try to load one by reflection.
            switch (Globals.RunningPart)
            {
                case RunningPartEnum.Full:
                case RunningPartEnum.Light:
                default:
                    this._customizer = _Divers.InstanciateObjectWithReflection("MercatorPub", "MercatorPub.Guis.Custo.ParamGroupesFormCustomizer");
                    this.InitializeComponent();
                    break;
                case RunningPartEnum.Multi:
                    this._customizer = null;
                    this.InitializeComponent();
                    break;
            }
            #endregion
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
            }
            this.Text = _Divers.Iif_langue(Globals.Langue,
                "Groups","Groups","Количество");

            // The select fixes the column names used everywhere else: GROUPE is the key and GRLIB
            // the description. An IStringUpdater customizer may rewrite it before it runs.
            string sql_grid = "select GROUPE,GRLIB,tXref from ZGROUPE where TYPEGR='ST' order by GRLIB,GROUPE";
            if (this._customizer != null && this._customizer is IStringUpdater)
            {
                IStringUpdater updater = (IStringUpdater)this._customizer;
                sql_grid = updater.StringUpdate(sql_grid);
            }
            // A null DataSet leaves the grid unbound and disables the grid and buttons; HasChanges
            // then returns false because DataSource is null.
            DataSet ds = Api.Zselect(Globals.RepData,sql_grid);
            if (ds == null)
            {
                this._panelButtons.Enabled = false;
                this._grid.Enabled = false;
            }
            else
            {
                // AcceptChanges after trimming resets every row to Unchanged, so the trim itself
                // never counts as an edit in HasChanges or in Save.
                Api.TrimEndDataSet(ds);
                ds.Tables[0].AcceptChanges();

                _grid.AutoGenerateColumns = false;
                // Overrides the false set in InitializeComponent, so the grid also shows a new-row
                // line.
                _grid.AllowUserToAddRows = true;
                _grid.AllowFilter = false;

                _grid.DataSource = ds.Tables[0];

                DataGridViewTextBoxColumn colGrLib = new DataGridViewTextBoxColumn();
                colGrLib.Name = "GRLIB";
                colGrLib.HeaderText = _Divers.Iif_langue(Globals.Langue,
                    "Description","Description","Количество");
                colGrLib.Width = 350;
                colGrLib.DataPropertyName = "GRLIB";
                // The select must return a second table whose first row has a "longueur" column;
                // otherwise this indexing throws.
                colGrLib.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["longueur"]);
                colGrLib.SortMode = DataGridViewColumnSortMode.NotSortable;
                
                int colNumber = this._grid.Columns.Add(colGrLib);
                // The key column is bound but hidden, so GROUPE travels with each row without
                // being editable.
                int colNumberKey = _grid.Columns.Add("GROUPE", "GROUPE");
                _grid.Columns["GROUPE"].DataPropertyName = "GROUPE";
                _grid.Columns["GROUPE"].Visible = false;
            }

        }

        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get
            {
                return this._grid;
            }
        }


        private void _btnCancel_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        private void ParamGroupesForm_Resize(object sender, EventArgs e)
        {
            // Keeps both 120-pixel buttons anchored to the right edge; at the 433 minimum width,
            // Cancel sits at 148 and Save at 280.
            this._btnCancel.Left = this.Width - 285;
            this._btnSave.Left = this.Width - 153;
        }

        private void _btnAdd_Execute(object sender, EventArgs eventArgs)
        {
            // A row added to the bound table starts as Added with a null GROUPE, which Save fills
            // in later.
            DataTable tableDatasource = (DataTable)_grid.DataSource;
            tableDatasource.Rows.Add(tableDatasource.NewRow());
        }

        private void _btnRemove_Execute(object sender, EventArgs eventArgs)
        {
            DataTable tableGrid = (DataTable)_grid.DataSource;
            // Only the first selected cell's row is used; a selection on the grid's new-row line
            // has an index equal to Rows.Count and is ignored.
            if (this._grid.SelectedCells != null)
            {
                if (this._grid.SelectedCells.Count > 0)
                {
                    if (this._grid.SelectedCells[0].RowIndex < tableGrid.Rows.Count)
                    {
                        string toDelete = "";
                        if (tableGrid.Rows[this._grid.SelectedCells[0].RowIndex]["GROUPE"] != DBNull.Value)
                        {
                            toDelete = tableGrid.Rows[this._grid.SelectedCells[0].RowIndex]["GROUPE"].ToString();
                        }
                        // A row without a key was never stored, so it is simply removed with
                        // nothing queued for deletion.
                        if (toDelete != "")
                        {
                            this._deletedRows.Add(toDelete);
                        }
                        tableGrid.Rows.Remove(tableGrid.Rows[this._grid.SelectedCells[0].RowIndex]);

                    }
                }
            } // if (this._grid.SelectedCells != null)
                
        }

        /// <summary>
        /// Returns false once saved, when Save is disabled, or when nothing is bound. Otherwise it
        /// returns true if any delete is pending or any row is Added or Modified.
        /// </summary>
        private bool HasChanges()
        {
            if (this._saved
                || !this._btnSave.Enabled
                || this._grid.DataSource == null)
            {
                return false;
            }

            if (this._deletedRows.Count > 0)
            {
                return true;
            }

            DataTable tableGrid = (DataTable)this._grid.DataSource;
            foreach (DataRow row in tableGrid.Rows)
            {
                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }
            return false;
        }


        private void _btnSave_Click(object sender, EventArgs e)
        {
            // With nothing to write the form just closes; FormClosing calls HasChanges again, gets
            // false and does not prompt.
            if (!HasChanges())
            {
                this.Close();
                return;
            }

            DataTable tableGrid = (DataTable)this._grid.DataSource;

            // The save uses its own connection; a null Connection ends the save with the form
            // still open.
            MercatorSqlConnection api = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (api.Connection == null) return;

            // Deletes and upserts share one transaction. When a command fails, everything is
            // rolled back, the connection is closed and the method returns with the form open.
            // _deletedRows and the row states are left as they were, so Save can be tried again.
            using (SqlTransaction trans = api.Connection.BeginTransaction())
            {
                // delete rows
                using (SqlCommand cmdDelete = new SqlCommand("delete from ZGROUPE where GROUPE=@GROUPE", api.Connection, trans))
                {
                    foreach (string deleted in this._deletedRows)
                    {
                        // Parameters are added inside the loop and cleared after each run, so each
                        // execution binds only the current key. The customizer sees the command
                        // after its parameters are set.
                        cmdDelete.Parameters.Add("@GROUPE", SqlDbType.Char, 10).Value = deleted;
                        if (this._customizer != null && this._customizer is ISqlCommandUpdater)
                        {
                            ISqlCommandUpdater updater = (ISqlCommandUpdater)this._customizer;
                            updater.SqlCommandUpdate(cmdDelete, this);
                        }

                        // Before each execution Api.ZstoperrorString2 is set to a localized prefix
                        // plus the key being deleted.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                            "La modification du groupe ","Изменить группу ","Группа изменений ") + deleted;
                        if (!Api.SqlExec(cmdDelete))
                        {
                            Api.SafeRollback(trans);
                            api.Connection.Close();
                            api.Connection.Dispose();
                            return;
                        }
                        cmdDelete.Parameters.Clear();
                    }
                }

                // add or update modified rows

                string strUpdate = "if exists (select 1 from ZGROUPE where GROUPE=@GROUPE) update ZGROUPE set GRLIB=@GRLIB where GROUPE=@GROUPE else insert into ZGROUPE (GROUPE,GRLIB,TYPEGR) values (@GROUPE,@GRLIB,'ST')";
                // The single statement updates GRLIB when the key exists and otherwise inserts it
                // with TYPEGR 'ST', so new and edited rows share one command.
                using (SqlCommand cmd = new SqlCommand(strUpdate, api.Connection, trans))
                {
                    foreach (DataRow row in tableGrid.Rows)
                    {
                        // Rows with a null or blank description are skipped even when Added or
                        // Modified, so they are neither inserted nor updated.
                        if (row["GRLIB"] != DBNull.Value)
                        {
                            if (row["GRLIB"].ToString().Trim() != "")
                            {
                                if (row.RowState == DataRowState.Added || row.RowState == DataRowState.Modified)
                                {
                                    if (row["GROUPE"] == DBNull.Value || row["GROUPE"].ToString() == "")
                                    {
                                        // The new key from Api.Ident is written back into the
                                        // DataRow, so a retry after a rollback reuses the same
                                        // key.
                                        row["GROUPE"] = Api.Ident();
                                    }
                                    cmd.Parameters.Add("@GROUPE", SqlDbType.Char, 10).Value = row["GROUPE"];
                                    cmd.Parameters.Add("@GRLIB", SqlDbType.Char).Value = row["GRLIB"];

                                    if (this._customizer != null && this._customizer is ISqlCommandUpdater)
                                    {
                                        ISqlCommandUpdater updater = (ISqlCommandUpdater)this._customizer;
                                        updater.SqlCommandUpdate(cmd, this);
                                    }

                                    // Before each upsert Api.ZstoperrorString2 is set to a
                                    // localized prefix plus the quoted description of the row.
                                    Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                                        "について '" ,"На ' ", "На ' ") + row["GRLIB"].ToString()+"'";
                                    if (!Api.SqlExec(cmd))
                                    {
                                        Api.SafeRollback(trans);
                                        api.Connection.Close();
                                        api.Connection.Dispose();
                                        return;
                                    }
                                    cmd.Parameters.Clear();
                                }
                            }
                        }
                    }
                }

                // Commit is reached only when every command has succeeded; _saved is set before
                // Close so FormClosing skips the question.
                trans.Commit();
                api.Connection.Close();
                api.Connection.Dispose();

                this._saved = true;
                this.Close();
            }
        }

        private void ParamGroupesForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Any close with unsaved changes, including the Cancel button, asks a yes/no question;
            // answering no cancels the close.
            if (HasChanges())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(
                    Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void ParamGroupesForm_Load(object sender, EventArgs e)
        {
            // Lets an IFormLoadCustomizer adjust the form after it is built and bound but before
            // it is shown.
            if (this._customizer != null)
            {
                if (this._customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer fCustomizer = (IFormLoadCustomizer)this._customizer;
                    fCustomizer.FormLoadCustomize(this);
                }
            }
            
        }

        private void ParamGroupesForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Calls the customizer once the form has closed, whether the changes were saved or
            // dropped.
            if (this._customizer != null && this._customizer is IFormClosedCustomizer)
            {
                IFormClosedCustomizer fCustomizer = (IFormClosedCustomizer)this._customizer;
                fCustomizer.FormClosedCustomize(this);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the button panel with Lines, Cancel and Save, and puts Remove and Add in the
        /// Lines submenu. It also docks the grid. The constructor changes some grid settings
        /// afterwards.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamGroupesForm));
            this._panelButtons = new RennoRio.BoutonsPro.BleuPro();
            this._btnSave = new RennoRio.BoutonsPro.ButtonXPro();
            this._btnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this._btnLines = new RennoRio.BoutonsPro.ButtonXPro();
            this._btnRemove = new RennoRio.BoutonsPro.ButtonItemPro();
            this._btnAdd = new RennoRio.BoutonsPro.ButtonItemPro();
            this._grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this._panelButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _panelButtons
            // 
            this._panelButtons.Controls.Add(this._btnSave);
            this._panelButtons.Controls.Add(this._btnCancel);
            this._panelButtons.Controls.Add(this._btnLines);
            this._panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this._panelButtons.Location = new System.Drawing.Point(0, 316);
            this._panelButtons.MaximumSize = new System.Drawing.Size(0, 0);
            this._panelButtons.MinimumSize = new System.Drawing.Size(0, 0);
            this._panelButtons.Name = "_panelButtons";
            this._panelButtons.PrefUserName = null;
            this._panelButtons.Size = new System.Drawing.Size(417, 58);
            this._panelButtons.TabIndex = 1;
            // 
            // _btnSave
            // 
            this._btnSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnSave.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnSave.Image = Dialogs2.Resources2.saveclose32;
            this._btnSave.Location = new System.Drawing.Point(278, 5);
            this._btnSave.Name = "_btnSave";
            this._btnSave.Size = new System.Drawing.Size(120, 48);
            this._btnSave.SubItemsExpandWidth = 16;
            this._btnSave.TabIndex = 4;
            this._btnSave.Text = "Enregistrer";
            this._btnSave.TextE = "Save";
            this._btnSave.TextN = "Opslaan";
            this._btnSave.Click += new System.EventHandler(this._btnSave_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._btnCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnCancel.Image = Dialogs2.Resources2.cancelclose32;
            this._btnCancel.Location = new System.Drawing.Point(144, 5);
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.Size = new System.Drawing.Size(120, 48);
            this._btnCancel.SubItemsExpandWidth = 16;
            this._btnCancel.TabIndex = 3;
            this._btnCancel.Text = "Annuler";
            this._btnCancel.TextE = "Cancel";
            this._btnCancel.TextN = "Annuleren";
            this._btnCancel.Click += new System.EventHandler(this._btnCancel_Click);
            // 
            // _btnLines
            // 
            this._btnLines.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._btnLines.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this._btnLines.Image = Dialogs2.Resources2.wrem32;
            this._btnLines.Location = new System.Drawing.Point(12, 5);
            this._btnLines.Name = "_btnLines";
            this._btnLines.Size = new System.Drawing.Size(120, 48);
            this._btnLines.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this._btnRemove,
            this._btnAdd});
            this._btnLines.SubItemsExpandWidth = 16;
            this._btnLines.TabIndex = 1;
            this._btnLines.Text = "Supprimer";
            this._btnLines.TextE = "Add";
            this._btnLines.TextN = "Toevoegen";
            // 
            // _btnRemove
            // 
            this._btnRemove.GlobalItem = false;
            this._btnRemove.Image = Dialogs2.Resources2.wrem16;
            this._btnRemove.Image32 = Dialogs2.Resources2.wrem32;
            this._btnRemove.Name = "_btnRemove";
            this._btnRemove.Text = "Supprimer";
            this._btnRemove.TextE = "Remove";
            this._btnRemove.TextN = "Verwijderen";
            this._btnRemove.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this._btnRemove_Execute);
            // 
            // _btnAdd
            // 
            this._btnAdd.GlobalItem = false;
            this._btnAdd.Image = Dialogs2.Resources2.wadd16;
            this._btnAdd.Image32 = Dialogs2.Resources2.wadd32;
            this._btnAdd.Name = "_btnAdd";
            this._btnAdd.Text = "Ajouter";
            this._btnAdd.TextE = "Add";
            this._btnAdd.TextN = "Toevoegen";
            this._btnAdd.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this._btnAdd_Execute);
            // 
            // _grid
            // 
            this._grid.AllowFilter = false;
            this._grid.AllowUserToAddRows = false;
            this._grid.AllowUserToDeleteRows = false;
            this._grid.AllowUserToOrderColumns = true;
            this._grid.AutoEnterPressedIgnoredColumns = null;
            this._grid.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._grid.ColumnHeadersDefaultCellStyle = headerStyle;
            this._grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._grid.DefaultCellStyle = cellStyle;
            this._grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._grid.Location = new System.Drawing.Point(0, 0);
            this._grid.MultiSelect = false;
            this._grid.Name = "_grid";
            this._grid.PrefUserName = null;
            this._grid.Size = new System.Drawing.Size(417, 316);
            this._grid.TabIndex = 0;
            // 
            // ParamGroupesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this._grid);
            this.Controls.Add(this._panelButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamGroupesForm";
            this.Text = "Количество";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamGroupesForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamGroupesForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamGroupesForm_Load);
            this.Resize += new System.EventHandler(this.ParamGroupesForm_Resize);
            this._panelButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this._grid)).EndInit();
            this.ResumeLayout(false);
        }


    }
}
