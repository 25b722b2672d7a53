/*
 * Edits the currency-unit rows of GbCode (family 'DEVISE') in a grid bound to a DataTable that the
 * constructor loads. The add and remove actions only change that table in memory, and removed rows
 * that carry an Ident are queued in _codesToDelete. On OK, Validate decides whether anything
 * changed. If so, the queued deletes and then inserts or updates for Added or Modified rows run in
 * one SQL transaction, which is rolled back at the first failure. Closing with pending changes
 * asks for confirmation, and an optional customizer object can rewrite the select, adjust each
 * write command and hook load and close.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Also implements IExternalForm, so callers can close and rename it through that interface.
    /// </summary>
    public class ParamUnitsForm : BaseForm, IExternalForm
    {
        /// <summary>
        /// Set only after a successful save, so that the Close() which follows makes Validate
        /// return false and FormClosing does not prompt.
        /// </summary>
        private bool _blnIgnoreValidation;
        private IContainer components;
        private RennoRio.BoutonsPro.BleuPro barButtons;
        private RennoRio.BoutonsPro.ButtonXPro butAjouter;
        private RennoRio.BoutonsPro.ButtonItemPro ajoutApres;
        private RennoRio.BoutonsPro.ButtonItemPro ajoutAvant;
        private RennoRio.BoutonsPro.ButtonXPro butOk;
        private RennoRio.BoutonsPro.ButtonXPro butSupr;
        private RennoRio.GridPro.DataGridViewXPro gridChoix;
        /// <summary>
        /// Needed because DataRowCollection.Remove drops a row entirely instead of leaving it in
        /// the Deleted state, so the table alone cannot tell the save which stored rows to delete.
        /// </summary>
        private readonly List<string> _codesToDelete = new List<string>();
        /// <summary>
        /// May be null; each hook below checks for its own interface before calling it.
        /// </summary>
        private readonly object _customizer = _Divers.InstanciateObjectWithReflection("CustomFormParamUnitsForm", "Customizer");

        public ParamUnitsForm()
        {
            InitializeComponent();

            if (!Globals.DesignModeFlag)
                MinimumSize = new Size(433, 410);

            Text = _Divers.Iif_langue(Globals.Langue, @"Unités financières (définitions)", @"Currency units", @"Unidades financeiras (definições)");

            // The column setup below reads ds.Tables[1].Rows[0]["CHARACTER_MAXIMUM_LENGTH"], so
            // the returned dataset must carry a second table besides the rows.
            var strCommand = "select Code, Libelle, Ident from GbCode where Famille = 'DEVISE' order by Libelle";

            if (_customizer is ICustomizers.IStringUpdater)
            {
                var stringUpdater = (ICustomizers.IStringUpdater)_customizer;
                strCommand = stringUpdater.StringUpdate(strCommand);
            }

            var ds = MercatorApi.Api.Zselect(Globals.RepData, strCommand);

            // With no dataset the grid stays unbound, so Validate returns false and the form
            // closes without a prompt.
            if (ds == null)
            {
                barButtons.Enabled = false;
                gridChoix.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(ds);
            // Trimming changes cell values; accepting changes afterwards resets every row to
            // Unchanged, so Validate and the save loop react only to the user's edits.
            ds.Tables[0].AcceptChanges();

            // Only Libelle and a hidden IDENT column are shown; Code is loaded but not displayed.
            gridChoix.AutoGenerateColumns = false;
            gridChoix.AllowUserToAddRows = true;
            gridChoix.AllowFilter = false;

            gridChoix.DataSource = ds.Tables[0];

            var col = new DataGridViewTextBoxColumn
            {
                Name = "Libelle",
                HeaderText = _Divers.Iif_langue(Globals.Langue, "Intitulé", "Description", "Descrição"),
                Width = 350,
                DataPropertyName = "Libelle",
                MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["CHARACTER_MAXIMUM_LENGTH"]),
                SortMode = DataGridViewColumnSortMode.NotSortable
            };
            gridChoix.Columns.Add(col);

            // The select names the column Ident; DataTable lookups resolve "IDENT"
            // case-insensitively, so binding and the dr["IDENT"] reads find it.
            gridChoix.Columns.Add("IDENT", "IDENT");
            gridChoix.Columns["IDENT"].DataPropertyName = "IDENT";
            gridChoix.Columns["IDENT"].Visible = false;
        }

        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get { return gridChoix; }
        }

        /// <summary>
        /// Keeps both buttons at fixed distances from the right edge; at width 433, butSupr.Left is
        /// 148 and butOk.Left is 280.
        /// </summary>
        private void ParamUnitsForm_Resize(object sender, EventArgs e)
        {
            butSupr.Left = Width - 285;
            butOk.Left = Width - 153;
        }

        /// <summary>
        /// The new row is in the Added state and is saved only if its label is later filled in.
        /// </summary>
        private void ButAjouter_Execute(object sender, EventArgs e)
        {
            var dt = (DataTable)gridChoix.DataSource;
            dt.Rows.Add(dt.NewRow());
        }

        /// <summary>
        /// Removes the row of the first selected cell; MultiSelect is off, so that is the current
        /// row.
        /// </summary>
        private void ButSupprimer_Execute(object sender, EventArgs e)
        {
            var dt = (DataTable)gridChoix.DataSource;

            if (gridChoix.SelectedCells != null)
            {
                if (gridChoix.SelectedCells.Count > 0)
                {
                    // Excludes the grid's new-row placeholder, whose index equals dt.Rows.Count
                    // because the constructor enables AllowUserToAddRows.
                    if (gridChoix.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        var strActorCode = "";
                        if (dt.Rows[gridChoix.SelectedCells[0].RowIndex]["IDENT"] != DBNull.Value)
                            strActorCode = dt.Rows[gridChoix.SelectedCells[0].RowIndex]["IDENT"].ToString();

                        // Rows added in this session have no Ident yet, so they vanish without any
                        // database delete.
                        if (strActorCode != "")
                            _codesToDelete.Add(strActorCode);

                        dt.Rows.Remove(dt.Rows[gridChoix.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Returns true only when there is something to save. FormClosing calls it to decide
        /// whether to prompt, and ButOk_Execute calls it to decide whether to write.
        /// </summary>
        private bool Validate()
        {
            if (_blnIgnoreValidation)
                return false;

            if (!butOk.Enabled | gridChoix.DataSource == null)
                return false;

            // Deleted rows no longer appear in dt, so the queue is the only sign of a deletion.
            if (_codesToDelete.Count > 0) //Il y a au moins une suppression => c'est forcément modif
                return true;

            var dt = (DataTable)gridChoix.DataSource;

            var blnValidation = false;
            foreach (DataRow dr in dt.Rows)
            {
                // A blank added row also counts here, even though the save loop skips rows with an
                // empty label.
                if (dr.RowState == DataRowState.Added | dr.RowState == DataRowState.Modified)
                {
                    blnValidation = true;
                    break;
                }
            }

            return blnValidation;
        }

        private void butClose_Execute(object sender, EventArgs e)
        {
            Close();
        }

        private void ButOk_Execute(object sender, EventArgs e)
        {
            if (!Validate())
            {
                Close();
                return;
            }

            var dt = (DataTable)gridChoix.DataSource;

            // If no connection is obtained, the method returns and the form stays open with its
            // edits.
            var torlevikSqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
            if (torlevikSqlConnection.Connection == null)
                return;

            // Deletes, inserts and updates share one transaction, so either all of them are
            // committed or none.
            using (var sqlTransaction = torlevikSqlConnection.Connection.BeginTransaction())
            {
                //Suppressions
                var strCommand = "delete GbCode where Famille = 'DEVISE' and Ident = @Ident";
                using (var cmd = new SqlCommand(strCommand, torlevikSqlConnection.Connection, sqlTransaction))
                {
                    foreach (var strActorCode in _codesToDelete)
                    {
                        // The parameter is added again for each code and cleared after execution;
                        // adding it twice to the same command would duplicate the name.
                        cmd.Parameters.Add("@Ident", SqlDbType.Char, 10).Value = strActorCode;
                        MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                            "Erreur à la suppression de l'unité financière dont le code est : ",
                            "Deletion of financial unit, whose code is : ",
                            "Erro na exclusão da Unidade financeira cujo código é : ") + strActorCode;
                        if (!Api.SqlExec(cmd))
                        {
                            // On failure the transaction is rolled back and the form stays open,
                            // so the queue and row states are kept for another attempt.
                            Api.SafeRollback(sqlTransaction);
                            torlevikSqlConnection.Connection.Close();
                            torlevikSqlConnection.Connection.Dispose();
                            return;
                        }
                        cmd.Parameters.Clear();
                    }
                }

                // One command object serves both statements; its CommandText is switched for each
                // row.
                var strUpdateCommand = "update GbCode set Libelle = @Libelle where Famille = 'DEVISE' and Ident = @Ident";
                var strInsertCommand = "insert GbCode (Famille, Libelle, Ident) values ('DEVISE', @Libelle, @Ident)";
                using (var cmd = new SqlCommand(strUpdateCommand, torlevikSqlConnection.Connection, sqlTransaction))
                {
                    try
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows whose label is null or blank are skipped, whatever their state.
                            if (dr["Libelle"] != DBNull.Value)
                                if (dr["Libelle"].ToString().Trim() != "")
                                    if (dr.RowState == DataRowState.Added | dr.RowState == DataRowState.Modified)
                                    {
                                        // A row with no key gets one from Api.Ident() before it is
                                        // written, and the value is stored back into the row.
                                        if (dr["IDENT"] == DBNull.Value || dr["IDENT"].ToString() == "")
                                        {
                                            dr["IDENT"] = Api.Ident();
                                        }
                                        // Added rows are inserted and Modified rows updated,
                                        // matched on family and Ident.
                                        cmd.CommandText = dr.RowState == DataRowState.Added ? strInsertCommand : strUpdateCommand;
                                        cmd.Parameters.Add("@Ident", SqlDbType.Char, 10).Value = dr["IDENT"];

                                        cmd.Parameters.Add("@Libelle", SqlDbType.Char).Value = dr["Libelle"];

                                        // The customizer sees the command after its parameters are
                                        // set and before it runs, so it can change either.
                                        if (_customizer != null && _customizer is ICustomizers.ISqlCommandUpdater)
                                        {
                                            var sqlCommandUpdater = (ICustomizers.ISqlCommandUpdater)_customizer;
                                            sqlCommandUpdater.SqlCommandUpdate(cmd, this);
                                        }

                                        MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue,
                                            "Erreur à l'enregistrement de l'unité financière dont l'intitulé est : ",
                                            "Recording of financial unit whose title is: ",
                                            "Erro na gravação da unidade financeira cuja denominação é: ") + dr["Libelle"].ToString();
                                        if (!Api.SqlExec(cmd))
                                        {
                                            Api.SafeRollback(sqlTransaction);
                                            torlevikSqlConnection.Connection.Close();
                                            torlevikSqlConnection.Connection.Dispose();
                                            return;
                                        }
                                        cmd.Parameters.Clear();
                                    }
                        }
                    }
                    finally
                    {
                        cmd.Dispose();
                    }

                    // The commit is reached only when every write succeeded, because each failure
                    // path has already returned.
                    sqlTransaction.Commit();

                    torlevikSqlConnection.Connection.Close();
                    torlevikSqlConnection.Connection.Dispose();

                    // Notifies the tunnel, if one exists, that parameters changed.
                    Globals.TunnelInstance?.DoCmd("UPDATE_PARAM", true);

                    // Must be set before Close so that FormClosing does not ask about changes that
                    // are already saved.
                    _blnIgnoreValidation = true;

                    Close();
                }
            }
        }

        private void ParamUnitsForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // A "no" answer to the localized yes/no question cancels the close and keeps the
            // edits.
            if (Validate())
            {
                //donc il y a eu des modifications dans le tableau
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void ParamUnitsForm_Load(object sender, EventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is ICustomizers.IFormLoadCustomizer)
                {
                    var formLoadCustomizer = (ICustomizers.IFormLoadCustomizer)_customizer;
                    formLoadCustomizer.FormLoadCustomize(this);
                }
            }
        }

        private void ParamUnitsForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is ICustomizers.IFormClosedCustomizer)
                {
                    var formClosedCustomizer = (ICustomizers.IFormClosedCustomizer)_customizer;
                    formClosedCustomizer.FormClosedCustomize(this);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                components?.Dispose();

            base.Dispose(disposing);
        }

        /// <summary>
        /// Lays out the designer controls and wires the events. The constructor runs afterwards and
        /// overrides the grid's AllowUserToAddRows and AllowFilter.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(RennoRio.Forms.Param.ParamUnitsForm));
            this.barButtons = new RennoRio.BoutonsPro.BleuPro();
            this.butOk = new RennoRio.BoutonsPro.ButtonXPro();
            this.butSupr = new RennoRio.BoutonsPro.ButtonXPro();
            this.butAjouter = new RennoRio.BoutonsPro.ButtonXPro();
            this.ajoutAvant = new RennoRio.BoutonsPro.ButtonItemPro();
            this.ajoutApres = new RennoRio.BoutonsPro.ButtonItemPro();
            this.gridChoix = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.barButtons.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.gridChoix)).BeginInit();
            this.SuspendLayout();
            // 
            // barButtons
            // 
            this.barButtons.Controls.Add(this.butOk);
            this.barButtons.Controls.Add(this.butSupr);
            this.barButtons.Controls.Add(this.butAjouter);
            this.barButtons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.barButtons.Location = new System.Drawing.Point(0, 316);
            this.barButtons.MaximumSize = new System.Drawing.Size(0, 0);
            this.barButtons.MinimumSize = new System.Drawing.Size(0, 0);
            this.barButtons.Name = "barButtons";
            this.barButtons.PrefUserName = null;
            this.barButtons.Size = new System.Drawing.Size(417, 58);
            this.barButtons.TabIndex = 1;
            // 
            // butOk
            // 
            this.butOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.butOk.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butOk.Image = ((System.Drawing.Image)(resources.GetObject("butOk.Image")));
            this.butOk.Location = new System.Drawing.Point(278, 5);
            this.butOk.Name = "butOk";
            this.butOk.Size = new System.Drawing.Size(120, 48);
            this.butOk.SubItemsExpandWidth = 16;
            this.butOk.TabIndex = 4;
            this.butOk.Text = "Ok";
            this.butOk.TextE = "&Ok";
            this.butOk.TextN = "Ok&";
            this.butOk.Click += new System.EventHandler(this.ButOk_Execute);
            // 
            // butSupr
            // 
            this.butSupr.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.butSupr.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.butSupr.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butSupr.Image = ((System.Drawing.Image)(resources.GetObject("butSupr.Image")));
            this.butSupr.Location = new System.Drawing.Point(144, 5);
            this.butSupr.Name = "butSupr";
            this.butSupr.Size = new System.Drawing.Size(120, 48);
            this.butSupr.SubItemsExpandWidth = 16;
            this.butSupr.TabIndex = 3;
            this.butSupr.Text = "Cancel";
            this.butSupr.TextE = "&Cancel";
            this.butSupr.TextN = "Cancel&";
            this.butSupr.Click += new System.EventHandler(this.butClose_Execute);
            // 
            // butAjouter
            // 
            this.butAjouter.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.butAjouter.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.butAjouter.Image = ((System.Drawing.Image)(resources.GetObject("butAjouter.Image")));
            this.butAjouter.Location = new System.Drawing.Point(12, 5);
            this.butAjouter.Name = "butAjouter";
            this.butAjouter.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ajoutAvant,
            this.ajoutApres});
            this.butAjouter.Size = new System.Drawing.Size(120, 48);
            this.butAjouter.SubItemsExpandWidth = 16;
            this.butAjouter.TabIndex = 1;
            this.butAjouter.Text = "Ajouter";
            this.butAjouter.TextE = "Ajout&er";
            this.butAjouter.TextN = "Ajo&uter";
            // 
            // ajoutAvant
            // 
            this.ajoutAvant.GlobalItem = false;
            this.ajoutAvant.Image = ((System.Drawing.Image)(resources.GetObject("ajoutAvant.Image")));
            this.ajoutAvant.Image32 = ((System.Drawing.Image)(resources.GetObject("ajoutAvant.Image32")));
            this.ajoutAvant.Name = "ajoutAvant";
            this.ajoutAvant.Text = "Ajouter";
            this.ajoutAvant.TextE = "Ajouter au-dessus";
            this.ajoutAvant.TextN = "Ajouter au-dessus";
            this.ajoutAvant.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ButSupprimer_Execute);
            // 
            // ajoutApres
            // 
            this.ajoutApres.GlobalItem = false;
            this.ajoutApres.Image = ((System.Drawing.Image)(resources.GetObject("ajoutApres.Image")));
            this.ajoutApres.Image32 = ((System.Drawing.Image)(resources.GetObject("ajoutApres.Image32")));
            this.ajoutApres.Name = "ajoutApres";
            this.ajoutApres.Text = "Ajouter en dessous";
            this.ajoutApres.TextE = "Ajout&er";
            this.ajoutApres.TextN = "Ajo&uter";
            this.ajoutApres.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ButAjouter_Execute);
            // 
            // gridChoix
            // 
            this.gridChoix.AllowFilter = false;
            this.gridChoix.AllowUserToAddRows = false;
            this.gridChoix.AllowUserToDeleteRows = false;
            this.gridChoix.AllowUserToOrderColumns = true;
            this.gridChoix.AutoEnterPressedIgnoredColumns = null;
            this.gridChoix.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.gridChoix.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.gridChoix.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.gridChoix.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.gridChoix.DefaultCellStyle = dataGridViewCellStyle2;
            this.gridChoix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.gridChoix.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.gridChoix.Location = new System.Drawing.Point(0, 0);
            this.gridChoix.MultiSelect = false;
            this.gridChoix.Name = "gridChoix";
            this.gridChoix.PrefUserName = null;
            this.gridChoix.Size = new System.Drawing.Size(417, 316);
            this.gridChoix.TabIndex = 0;
            // 
            // ParamUnitsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.gridChoix);
            this.Controls.Add(this.barButtons);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamUnitsForm";
            this.Text = "ParamUnitsForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.ParamUnitsForm_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ParamUnitsForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamUnitsForm_Load);
            this.Resize += new System.EventHandler(this.ParamUnitsForm_Resize);
            this.barButtons.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.gridChoix)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// Goes through the normal Close, so the unsaved-changes prompt in FormClosing still
        /// applies.
        /// </summary>
        void IExternalForm.Close()
        {
            Close();
        }

        string IExternalForm.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }
    }
}
