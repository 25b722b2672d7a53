/*
 * Loads the stored VAT rates into an editable grid and writes the edited list back to the
 * database. The constructor reads the rows through Api.Zselect under a logical name that an
 * optional customizer may rewrite. It binds the rows to the grid and adds a rate column limited to
 * 0..100 plus a hidden ordering column. Add, insert and remove work on the bound DataTable. Their
 * effects, shown by the rowsDeleted flag and the row states, decide whether closing asks for
 * confirmation. Saving replaces the whole table inside one transaction, refreshes
 * Globals.VatRatesTable and sets saved before closing.
 */
namespace RennoRio.Forms.Param {
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data;
    using System.Data.SqlClient;
    using MercatorApi;
    using RennoRio.ICustomizers;
    using RennoRio.GridPro;
    using RennoRio.BoutonsPro;
    using Dialogs2;

    public class ParamVatRatesForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm {
        /// <summary>
        /// Set only after a successful commit, so the Close that follows passes HasChanges without
        /// prompting.
        /// </summary>
        private bool saved = false;
        /// <summary>
        /// DataRowCollection.Remove takes a row out of the table instead of marking it Deleted, so
        /// no row state records a removal; this flag does.
        /// </summary>
        private bool rowsDeleted = false;
        private System.ComponentModel.IContainer components;

        private RennoRio.BoutonsPro.BleuPro panelButtons;
        private RennoRio.BoutonsPro.ButtonXPro buttonActions;
        private RennoRio.BoutonsPro.ButtonItemPro itemAdd;

        private RennoRio.BoutonsPro.ButtonItemPro itemRemove;
        private RennoRio.BoutonsPro.ButtonXPro buttonSaveClose;
        private RennoRio.BoutonsPro.ButtonXPro buttonCancel;
        private RennoRio.GridPro.DataGridViewXPro grid;

        private RennoRio.BoutonsPro.ButtonItemPro itemInsert;

        /// <summary>
        /// May be null; every use below first tests it for the interface it needs.
        /// </summary>
        private object customizer = _Divers.InstanciateObjectWithReflection("Torlevik.Customizers.CustomTvaEntreparse", "Torlevik.Customizers");

        public ParamVatRatesForm() {
            // Mandatory - Initialize the components
            this.InitializeComponent();

            if (!Globals.DesignModeFlag) {
                this.MinimumSize = new Size(433, 410);
            }

            this.Text = _Divers.Iif_langue(Globals.Langue, "TVA", "VAT", "MWST");

            string logicalName = "TORLEVIK_TVA_RATES";

            if (this.customizer != null && this.customizer is IStringUpdater) {
                IStringUpdater comp = (IStringUpdater)this.customizer;
                logicalName = comp.StringUpdate(logicalName);
            }

            // On a null result the buttons and grid are disabled and the grid gets no DataSource,
            // so HasChanges reports nothing and closing never prompts.
            DataSet ds = Api.Zselect(Globals.RepData, logicalName);
            if (ds == null) {
                this.panelButtons.Enabled = false;
                this.grid.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(ds);
            // Accepting after the trim resets every loaded row to Unchanged, so HasChanges sees
            // only the user's edits and not the trimming.
            ds.Tables[0].AcceptChanges();

            this.grid.AutoGenerateColumns = false;
            // Overrides the designer's false so the user can also type into a new-row line.
            this.grid.AllowUserToAddRows = true;
            this.grid.AllowFilter = false;
            this.grid.DataSource = ds.Tables[0];

            // Sorting is disabled so grid row order matches tb.Rows order; insert and remove use
            // the grid's RowIndex directly as an index into tb.Rows.
            DataGridViewDoubleTextBoxColumn cl = new DataGridViewDoubleTextBoxColumn();
            cl.Name = "TVA_RATE";
            cl.HeaderText = "Taux";
            cl.Width = 350;
            cl.DataPropertyName = "TVA_RATE";
            cl.MaxValue = 100.0;
            cl.MinValue = 0.0;
            cl.SortMode = DataGridViewColumnSortMode.NotSortable;
            cl.Increment = 0;
            this.grid.Columns.Add(cl);

            // Bound but hidden; on save its stored value is replaced by the row's running
            // position.
            int idx = this.grid.Columns.Add("SYSTEM_CREATE_TVA_RATES_DATE", "SYSTEM_CREATE_TVA_RATES_DATE");
            this.grid.Columns["SYSTEM_CREATE_TVA_RATES_DATE"].DataPropertyName = "SYSTEM_CREATE_TVA_RATES_DATE";
            this.grid.Columns["SYSTEM_CREATE_TVA_RATES_DATE"].Visible = false;
        }

        public DataGridViewXPro Grid {
            get { return this.grid; }
        }

        private void ParamVatRatesForm_Resize(object sender, EventArgs e) {
            // Keeps both buttons at a fixed distance from the right edge, e.g. width 433 puts
            // cancel at 148 and save at 280.
            this.buttonCancel.Left = this.Width - 285;
            this.buttonSaveClose.Left = this.Width - 153;
        }

        private void itemAdd_Execute(object sender, EventArgs e) {
            DataTable tb = (DataTable)this.grid.DataSource;
            // The new row's TVA_RATE stays DBNull until edited, and such rows are skipped on save,
            // but its Added state still counts in HasChanges.
            tb.Rows.Add(tb.NewRow());
        }

        private void itemInsert_Execute(object sender, EventArgs e) {
            DataTable tb = (DataTable)this.grid.DataSource;

            // With no rows there is no selection to insert before, so it appends instead.
            if (tb.Rows.Count == 0) {
                this.itemAdd_Execute(null, null);
                return;
            }

            if (this.grid.SelectedCells != null) {
                if (this.grid.SelectedCells.Count > 0) {
                    // The guard skips the grid's new-row placeholder, whose index equals
                    // tb.Rows.Count; otherwise the blank row goes before the selected one, e.g.
                    // selecting index 1 of 3 pushes that row to index 2.
                    if (this.grid.SelectedCells[0].RowIndex < tb.Rows.Count) {
                        tb.Rows.InsertAt(tb.NewRow(), this.grid.SelectedCells[0].RowIndex);
                    }
                }
            }
        }

        private void itemRemove_Execute(object sender, EventArgs e) {
            DataTable tb = (DataTable)this.grid.DataSource;

            if (this.grid.SelectedCells != null) {
                if (this.grid.SelectedCells.Count > 0) {
                    // Same placeholder guard as insert; the flag is set only when a real row is
                    // removed.
                    if (this.grid.SelectedCells[0].RowIndex < tb.Rows.Count) {
                        this.rowsDeleted = true;
                        tb.Rows.Remove(tb.Rows[this.grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Checks run in order: already saved, disabled save button, or no data source mean nothing
        /// to save; any removal means changes; otherwise any Added or Modified row does.
        /// </summary>
        private bool HasChanges() {
            if (this.saved) { 
                return false;
            }

            if (!this.buttonSaveClose.Enabled) {
                return false;
            }

            if (this.grid.DataSource == null) {
                return false;
            }

            if (this.rowsDeleted) {
                return true;
            }

            DataTable tb = (DataTable)this.grid.DataSource;
            foreach (DataRow r in tb.Rows) {
                if (r.RowState == System.Data.DataRowState.Added || r.RowState == System.Data.DataRowState.Modified) {
                    return true;
                }
            }

            return false;
        }

        private void buttonCancel_Click(object sender, EventArgs e) {
            this.Close();
        }

        private void buttonSaveClose_Click(object sender, EventArgs e) {
            // Commits the cell and row being edited so that their values count in HasChanges.
            if (this.grid.DataSource != null) {
                this.grid.EndEdit();
                this.BindingContext[this.grid.DataSource].EndCurrentEdit();
            }

            // Unchanged data closes without opening a connection.
            if (!this.HasChanges()) {
                this.Close();
                return; 
            }

            DataTable tb = (DataTable)this.grid.DataSource;
            MercatorSqlConnection sqlco = new MercatorSqlConnection(Globals.RepDataValue, true);
            // On a null connection the form stays open with its edits.
            if (sqlco.Connection == null) {
                return;
            }

            using (SqlTransaction t = sqlco.Connection.BeginTransaction()) {

                // Saving is a full replacement: every stored rate is deleted and the non-empty
                // rows are reinserted, and any failure rolls back so the previous rates remain.
                using (SqlCommand delcm = new SqlCommand("DELETE FROM TORLEVIK_TVA_RATES", sqlco.Connection, t)) {
                    if (!Api.SqlExec(delcm)) {
                        Api.SafeRollback(t);
                        sqlco.Connection.Close();
                        sqlco.Connection.Dispose();
                        return;
                    }
                }
            
                string cmd = "INSERT INTO TORLEVIK_TVA_RATES (TVA_RATE, SYSTEM_CREATE_TVA_RATES_DATE) " +
                             " VALUES (@TVA_RATE, @SYSTEM_CREATE_TVA_RATES_DATE)";

                using (SqlCommand cm = new SqlCommand(cmd, sqlco.Connection, t)) {

                    // Numbers only the inserted rows, e.g. rows 6, blank, 21 are stored with 1 and
                    // 2.
                    int idx = 1;
                    foreach (DataRow row in tb.Rows) {
                        if (row["TVA_RATE"] != DBNull.Value) {
                            cm.Parameters.Add("@TVA_RATE", SqlDbType.Decimal).Value = row["TVA_RATE"];
                            cm.Parameters.Add("@SYSTEM_CREATE_TVA_RATES_DATE", SqlDbType.Int).Value = idx;

                            // The customizer sees the command after its parameters are set and
                            // before it runs.
                            if (this.customizer != null && this.customizer is ISqlCommandUpdater) {
                                ISqlCommandUpdater up = (ISqlCommandUpdater)this.customizer;
                                up.SqlCommandUpdate(cm, this);
                            }

                            Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Erreur Tva=", "Error Vat=", "Fehler Mwst-Satz=") + row["TVA_RATE"].ToString();
                            if (!Api.SqlExec(cm)) {
                                Api.SafeRollback(t);
                                sqlco.Connection.Close();
                                sqlco.Connection.Dispose();
                                return;
                            }

                            // The same command is reused for every row, so its parameters must be
                            // cleared before the next row adds them again.
                            cm.Parameters.Clear();
                            idx++;
                        }
                    }
                }

                // Reached only when the delete and every insert succeeded.
                t.Commit();

                sqlco.Connection.Close();
                sqlco.Connection.Dispose();

                if (Globals.TunnelInstance != null) {
                    Globals.TunnelInstance.DoCmd("RefreshTvaRates", true);
                }

                DataSet ds;
                // Reloads the shared rates table from one of two logical names chosen by these
                // conditions; if the reload returns null, the previous table stays in Globals.
                if (Globals.VersionNumber >= 850 &&
                    Globals.MercatorComptaAvailable && 
                    Globals.OptionsValue.Contains("RIDENT") &&
                    (Globals.ParamsMap["f_latmg"] == "True" || Globals.ParamsMap["f_latmg"] == "Yes")) {

                    ds = Api.Zselect(Globals.RepDataValue, "TVA_RATES_RIDENT");
                } else {
                    ds = Api.Zselect(Globals.RepDataValue, "TVA_RATES");
                }
                if (ds != null) {
                    Globals.VatRatesTable = ds.Tables[0];
                }

                // Must precede Close, since FormClosing calls HasChanges.
                this.saved = true;
                this.Close();
            }
        }

        /// <summary>
        /// Runs for every close, including the cancel button; answering no keeps the form open.
        /// </summary>
        private void ParamVatRatesForm_FormClosing(object sender, FormClosingEventArgs e) {
            if (this.HasChanges()) {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, StringsMessages.ConfirmChangesOnCurrentFile))) {
                    e.Cancel = true;
                }
            }
        }

        private void ParamVatRatesForm_Load(object sender, EventArgs e) {
            if (this.customizer != null) {
                if (this.customizer is IFormLoadCustomizer) {
                    IFormLoadCustomizer comp = (IFormLoadCustomizer)this.customizer;
                    comp.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Runs only once closing has gone ahead, after any confirmation.
        /// </summary>
        private void ParamVatRatesForm_FormClosed(object sender, FormClosedEventArgs e) {
            if (this.customizer != null && this.customizer is IFormClosedCustomizer) {
                IFormClosedCustomizer comp = (IFormClosedCustomizer)this.customizer;
                comp.FormClosedCustomize(this);
            }
        }

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle cellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle cellStyle2 = new DataGridViewCellStyle();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ParamVatRatesForm));
            this.panelButtons = new RennoRio.BoutonsPro.BleuPro();
            this.buttonSaveClose = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.buttonActions = new RennoRio.BoutonsPro.ButtonXPro();
            this.itemRemove = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemInsert = new RennoRio.BoutonsPro.ButtonItemPro();
            this.itemAdd = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panelButtons.SuspendLayout();
            ((ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panelButtons
            // 
            this.panelButtons.Controls.Add(this.buttonSaveClose);
            this.panelButtons.Controls.Add(this.buttonCancel);
            this.panelButtons.Controls.Add(this.buttonActions);
            this.panelButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panelButtons.Location = new System.Drawing.Point(0, 316);
            this.panelButtons.MaximumSize = new System.Drawing.Size(0, 0);
            this.panelButtons.MinimumSize = new System.Drawing.Size(0, 0);
            this.panelButtons.Name = "panelButtons";
            this.panelButtons.PrefUserName = null;
            this.panelButtons.Size = new System.Drawing.Size(417, 58);
            this.panelButtons.TabIndex = 1;
            // 
            // buttonSaveClose
            // 
            this.buttonSaveClose.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonSaveClose.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonSaveClose.Image = ((System.Drawing.Image)(Resources2.saveclose32));
            this.buttonSaveClose.Location = new System.Drawing.Point(278, 5);
            this.buttonSaveClose.Name = "buttonSaveClose";
            this.buttonSaveClose.Size = new System.Drawing.Size(120, 48);
            this.buttonSaveClose.SubItemsExpandWidth = 16;
            this.buttonSaveClose.TabIndex = 4;
            this.buttonSaveClose.Text = "GLOBAL_SAVE";
            this.buttonSaveClose.TextE = "SAVE AND CLOSE";
            this.buttonSaveClose.TextN = "SPEICHERN UND SCHLIESSEN";
            this.buttonSaveClose.Click += new System.EventHandler(this.buttonSaveClose_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonCancel.Image = ((System.Drawing.Image)(Resources2.cancelclose32));
            this.buttonCancel.Location = new System.Drawing.Point(144, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(120, 48);
            this.buttonCancel.SubItemsExpandWidth = 16;
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = "Quitter";
            this.buttonCancel.TextE = "EXIT";
            this.buttonCancel.TextN = "BEENDEN";
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonActions
            // 
            this.buttonActions.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonActions.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.buttonActions.Image = ((System.Drawing.Image)(Resources2.wrem32));
            this.buttonActions.Location = new System.Drawing.Point(12, 5);
            this.buttonActions.Name = "buttonActions";
            this.buttonActions.Size = new System.Drawing.Size(120, 48);
            this.buttonActions.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.itemRemove,
            this.itemInsert,
            this.itemAdd});
            this.buttonActions.SubItemsExpandWidth = 16;
            this.buttonActions.TabIndex = 1;
            this.buttonActions.Text = "Action";
            this.buttonActions.TextE = "ACTIONS";
            this.buttonActions.TextN = "AKTIONEN";
            // 
            // itemRemove
            // 
            this.itemRemove.GlobalItem = false;
            this.itemRemove.Image = ((System.Drawing.Image)(Resources2.wrem16));
            this.itemRemove.Image32 = ((System.Drawing.Image)(Resources2.wrem32));
            this.itemRemove.Name = "itemContainerRemove";
            this.itemRemove.Text = "Supprimer";
            this.itemRemove.TextE = "DELETE";
            this.itemRemove.TextN = "LÖSCHEN";
            this.itemRemove.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.itemRemove_Execute);
            // 
            // itemInsert
            // 
            this.itemInsert.GlobalItem = false;
            this.itemInsert.Image = ((System.Drawing.Image)(Resources2.wins16));
            this.itemInsert.Image32 = ((System.Drawing.Image)(Resources2.wins32));
            this.itemInsert.Name = "buttonItemPro1";
            this.itemInsert.Text = "INSERT";
            this.itemInsert.TextE = "INSERT";
            this.itemInsert.TextN = "INSERT";
            this.itemInsert.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.itemInsert_Execute);
            // 
            // itemAdd
            // 
            this.itemAdd.GlobalItem = false;
            this.itemAdd.Image = ((System.Drawing.Image)(Resources2.wadd16));
            this.itemAdd.Image32 = ((System.Drawing.Image)(Resources2.wadd32));
            this.itemAdd.Name = "itemContainerAdd";
            this.itemAdd.Text = "Nouveau";
            this.itemAdd.TextE = "CREATE";
            this.itemAdd.TextN = "NEUES";
            this.itemAdd.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.itemAdd_Execute);
            // 
            // grid
            // 
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            cellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            cellStyle1.BackColor = System.Drawing.SystemColors.Control;
            cellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            cellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            cellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = cellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle2.BackColor = System.Drawing.SystemColors.Window;
            cellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = cellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(417, 316);
            this.grid.TabIndex = 0;
            // 
            // ParamVatRatesForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panelButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$Icon")));
            this.Name = "ParamVatRatesForm";
            this.Text = "Types de TVA";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamVatRatesForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamVatRatesForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamVatRatesForm_Load);
            this.Resize += new System.EventHandler(this.ParamVatRatesForm_Resize);
            this.panelButtons.ResumeLayout(false);
            ((ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }
        

        /// <summary>
        /// Both explicit interface members forward to the form's own Close and Name.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close() {
            this.Close();
        }

        string RennoRio.Interfaces.IExternalForm.Name {
            get {
                return this.Name;
            }
            set {
                this.Name = value;
            }
        }

    }
}
