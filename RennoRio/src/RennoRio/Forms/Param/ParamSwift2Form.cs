/*
 * Loads a one-column table of codes through a query, binds it to a grid, and lets the user add or
 * remove rows through the Actions sub-items. On save, every non-blank code is checked against a
 * pattern, and then a first command and one parameterized command per non-blank row run in a
 * single SQL transaction. The flags _CodeModifie and _RowsRemoved, together with the row states,
 * feed CtrlCohérence. Both the save button and FormClosing use it to decide whether edits are
 * pending. An optional customizer object, created by reflection, may rewrite the load query,
 * adjust each row command, and run hooks at load and close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using System.Collections.Generic;
using RennoRio;
using RennoRio.ICustomizers;
using System.Text.RegularExpressions;

namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Settings window for a list of bank codes held in one grid column. Saving sends every
    /// non-empty row again in one transaction, not only the rows that changed.
    /// </summary>
    public class ParamSwift2Form :
        RennoRio._BaseClasses.BaseForm,
        RennoRio.Interfaces.IExternalForm
    {
        #region Variables
        bool _CodeModifie = false;
        /// <summary>
        /// Never reset once set. Deleting a non-empty code makes CtrlCohérence report changes for
        /// the rest of the form's life, even if the same code is typed back in.
        /// </summary>
        bool _RowsRemoved = false;
        /// <summary>
        /// May be null. Each use checks for null and then for one specific interface, so an object
        /// that implements none of them changes nothing.
        /// </summary>
        object MyFormCustomizer = _Divers.InstanciateObjectWithReflection(StringTable.StringPool.GetString(704897), StringTable.StringPool.GetString(704908));

        #endregion


        #region Cycle de vie

        #region ParamSwift2Form

        /// <summary>
        /// Data is bound before the column is created. If the load fails, the early return also
        /// skips adding the column, so the disabled grid shows no columns at all.
        /// </summary>
        public ParamSwift2Form()
        {
            #region Init
            InitializeComponent();
            #endregion

            #region Cosmétique
            if (!Globals.DesignModeFlag)
                this.MinimumSize = new System.Drawing.Size(433, 410);
            #endregion

            #region Titre
            // Iif_langue picks one of three texts by Globals.Langue. Every message and the button
            // captions in this form follow the same three-language pattern.
            this.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1557124), StringTable.StringPool.GetString(1557175), StringTable.StringPool.GetString(1557063));
            #endregion

            #region ChargementDonnées
            string _req = StringTable.StringPool.GetString(1557234);
            // A plug-in implementing IStringUpdater may rewrite the load query before it runs.
            if (MyFormCustomizer != null)
                if (MyFormCustomizer is ICustomizers.IStringUpdater)
                    _req = ((RennoRio.ICustomizers.IStringUpdater)(MyFormCustomizer)).StringUpdate(_req);
            // Only Tables[0] of the result is used from here on.
            DataSet _Lst = MercatorApi.Api.Zselect(Globals.RepData, _req);
            // A null result means the query failed. The grid and actions are disabled and
            // DataSource stays null, which CtrlCohérence checks before any save.
            if (_Lst == null)
            {
                BLE_Actions.Enabled = false;
                Gd1.Enabled = false;
                return;
            }
            MercatorApi.Api.TrimEndDataSet(_Lst);
            // Accepting here stops the trimming above from marking every loaded row as Modified.
            // Without it, the window would always report unsaved changes.
            _Lst.Tables[0].AcceptChanges();
            // Only the column added below is shown, even if the query returns more columns.
            Gd1.AutoGenerateColumns = false;
            // Overrides the designer setting, so the grid shows a trailing new-row line. The
            // delete handler has to skip that line.
            Gd1.AllowUserToAddRows = true;
            this.Gd1.AllowFilter = false;
            // The handlers cast DataSource back to DataTable, so it must stay a DataTable and not
            // a view or binding source.
            this.Gd1.DataSource = _Lst.Tables[0];
            #endregion

            #region COLONNE0
            RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn Col0 = new RennoRio.GridPro.DataGridViewUpperCaseTextBoxColumn();
            Col0.Name = "SWIFT_LIB2";
            Col0.HeaderText = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(670383), StringTable.StringPool.GetString(670383), StringTable.StringPool.GetString(670383));
            Col0.Width = 350;
            // The delete and save code read the table column by this same name, so the load query
            // must return a column called SWIFT_LIB2.
            Col0.DataPropertyName = "SWIFT_LIB2";
            Col0.SortMode = DataGridViewColumnSortMode.NotSortable;
            // Limits entry to 11 characters, and the upper-case column feeds the pattern check on
            // save.
            Col0.MaxInputLength = 11;
            int _Col0 = this.Gd1.Columns.Add(Col0);
            #endregion

        }

        #endregion

        #region Grid
        /// <summary>
        /// Exposes the grid to code holding the form, such as the customizer hooks that receive
        /// this form.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get { return Gd1; }
        }
        #endregion

        #endregion


        #region Evènements

        #region Resize
        void control_Events1_Resize(object sender, System.EventArgs e)
        {
            // Fixed offsets from the form width keep both buttons anchored to the right edge. For
            // example, at width 433, Close is at 148 and Save is at 280.
            CloseWithoutSaveButton.Left = this.Width - 285;
            CloseWithSaveButton.Left = this.Width - 153;
        }
        #endregion

        #region BLE_ACTIONS//Add
        private void ButtonItem1_Execute(object sender, EventArgs e)
        {
            // The new row has state Added even while blank, so CtrlCohérence counts it. For
            // example, adding a row and closing at once raises the unsaved-changes prompt,
            // although saving would write no row for it.
            DataTable dt = (DataTable)Gd1.DataSource;
            DataRow data = dt.NewRow();
            dt.Rows.Add(data);
        }
        #endregion

        #region BLE_ACTIONS//Del
        private void ButtonItem3_Execute(object sender, EventArgs e)
        {
            // The grid row index is used directly as a table index. This is valid because the only
            // column is not sortable and filtering is off.
            DataTable dt = (DataTable)Gd1.DataSource;
            // MultiSelect is off, so at most one cell is selected and SelectedCells[0] is that
            // cell.
            if (Gd1.SelectedCells != null)
            {
                if (Gd1.SelectedCells.Count > 0)
                {
                    // Excludes the grid's new-row placeholder, whose index equals dt.Rows.Count
                    // and has no DataRow behind it.
                    if (Gd1.SelectedCells[0].RowIndex < dt.Rows.Count)
                    {
                        string _Val = "";
                        if (dt.Rows[Gd1.SelectedCells[0].RowIndex]["SWIFT_LIB2"] != System.DBNull.Value)
                            _Val = dt.Rows[Gd1.SelectedCells[0].RowIndex]["SWIFT_LIB2"].ToString();
                        // An empty or DBNull code is removed without setting the flag.
                        if (_Val != "")
                            _RowsRemoved = true;
                        // Remove detaches the row instead of marking it Deleted, so RowState can
                        // no longer report it.
                        dt.Rows.Remove(dt.Rows[Gd1.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }
        #endregion

        #endregion


        #region CtrlCohérence
        /// <summary>
        /// Returns true only when there is something worth saving. The close-with-save path and the
        /// closing prompt both depend on this.
        /// </summary>
        bool CtrlCohérence()
        {
            // Set only after a successful commit, so the Close() that follows the save does not
            // raise the unsaved-changes prompt in MyFormClosing.
            if (_CodeModifie)
                return false;
            // A disabled save button comes from a failed load, and then there is nothing to save
            // or prompt about.
            if (!CloseWithSaveButton.Enabled)
                return false;
            if (Gd1.DataSource == null)
                return false;
            // Removed rows leave the table, so the RowState scan below cannot see them. This flag
            // records them, but only when the removed row held a non-empty code, so deleting a
            // blank row is not counted as a change.
            if (_RowsRemoved)
                return true;
            DataTable dt = (DataTable)Gd1.DataSource;
            // Editing a code and typing the old value back still leaves the row Modified, so it
            // counts as a change.
            foreach (DataRow _dr in dt.Rows)
                if (_dr.RowState == DataRowState.Added || _dr.RowState == DataRowState.Modified)
                    return true;
            return false;
        }
        #endregion

        #region BUTTONS

        #region BUTTONS//CloseWhithoutSave
        void CloseWithoutSaveButton_Click(object sender, EventArgs e)
        {
            this.Close();
        }
        #endregion

        #region BUTTONS//CloseWhithSave
        void CloseWithSaveButton_Click(object sender, EventArgs e)
        {
            // When there is nothing to save, the Close call reaches MyFormClosing, which calls
            // CtrlCohérence again, gets false and shows no prompt.
            if (!CtrlCohérence())
            {
                this.Close();
                return;
            }
            DataTable _DT = (DataTable)Gd1.DataSource;

            // Codes must start with a letter and then use only A-Z, 0-9, '_' or '-'. For example
            // "ABCDBEBB" passes, while "1ABC" and "AB C" fail. Lower case fails too, which relies
            // on the upper-case column.
            Regex _rr = new Regex("^[A-Z]+[A-Z0-9_-]*$");
            int _Indice = 0;
            // Values are trimmed before the check, so "ABC  " passes as "ABC". Together with
            // MaxInputLength 11, accepted codes are 1 to 11 characters.
            foreach (DataRow _dr in _DT.Rows)
            {
                if (_dr["SWIFT_LIB2"] != System.DBNull.Value)
                {
                    if (_dr["SWIFT_LIB2"].ToString().Trim() != "")
                    {
                        if (!_rr.IsMatch(_dr["SWIFT_LIB2"].ToString().Trim()))
                        {
                            Dialogs.Stop(_dr["SWIFT_LIB2"].ToString().Trim() + " : " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(525641), StringTable.StringPool.GetString(525684), StringTable.StringPool.GetString(15891)));
                            // _Indice counts every table row, including null or blank ones, so it
                            // matches the grid row index. The column is not sortable, so the grid
                            // order follows the table order.
                            Gd1.CurrentCell = Gd1.Rows[_Indice].Cells[0];
                            // Nothing has been written yet, so the window stays open for
                            // correction.
                            return;
                        }
                    }
                }
                _Indice++;
            }
            // If no connection is available the handler returns silently, and the form stays open
            // with its edits.
            MercatorSqlConnection _sql = new MercatorSqlConnection(Globals.RepDataValue, true);
            if (_sql.Connection == null) return;
            // The commands bind to this transaction, and each failure path rolls it back before
            // closing and disposing the connection.
            using (SqlTransaction tran = _sql.Connection.BeginTransaction())
            {
                // Runs before the per-row commands inside the same transaction. If it fails, the
                // rollback leaves the stored list as it was.
                using (System.Data.SqlClient.SqlCommand _cmd0 = new SqlCommand(StringTable.StringPool.GetString(1556593), _sql.Connection, tran))
                {
                    if (!MercatorApi.Api.SqlExec(_cmd0)) { MercatorApi.Api.SafeRollback(tran); _sql.Connection.Close(); _sql.Connection.Dispose(); return; }
                }
                // One command object is reused for every row. Only its parameter changes between
                // executions.
                string _strSqlCommand = StringTable.StringPool.GetString(1556702);
                using (SqlCommand _cmd = new SqlCommand(_strSqlCommand, _sql.Connection, tran))
                {
                    foreach (DataRow _dr in _DT.Rows)
                    {
                        if (_dr["SWIFT_LIB2"] != System.DBNull.Value)
                        {
                            if (_dr["SWIFT_LIB2"].ToString().Trim() != "")
                            {
                                // The parameter is added again for each row. Clearing it below
                                // keeps the command from holding duplicate names on the next row.
                                _cmd.Parameters.Add(StringTable.StringPool.GetString(30963), System.Data.SqlDbType.Char).Value = _dr["SWIFT_LIB2"];
                                //Customizer

                                if (MyFormCustomizer != null)
                                    if (MyFormCustomizer is ICustomizers.ISqlCommandUpdater)
                                    {
                                        ICustomizers.ISqlCommandUpdater _Me = (RennoRio.ICustomizers.ISqlCommandUpdater)(MyFormCustomizer);
                                        // Called once per row, after the parameter is added and
                                        // before execution, so the customizer sees the command
                                        // ready to run.
                                        _Me.SqlCommandUpdate(_cmd, this);
                                    }
                                // Set before each execution so that an error reported for this
                                // command names the code being written.
                                MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(709814), StringTable.StringPool.GetString(709875), StringTable.StringPool.GetString(709950)) + _dr["SWIFT_LIB2"].ToString(); ;
                                // Any single failure rolls back the whole list, and the form stays
                                // open.
                                if (!MercatorApi.Api.SqlExec(_cmd))
                                {
                                    MercatorApi.Api.SafeRollback(tran);
                                    _sql.Connection.Close();
                                    _sql.Connection.Dispose();
                                    return;

                                }
                                // Must run after each execution, or the next row would add a
                                // second parameter with the same name.
                                _cmd.Parameters.Clear();
                            }
                        }
                    }
                }
                // Reached only when every command succeeded. If every row is blank or removed, the
                // first command still runs and is committed on its own. For example, deleting all
                // codes and saving commits just that command.
                tran.Commit();
                _sql.Connection.Close();
                _sql.Connection.Dispose();
                _CodeModifie = true;
                this.Close();
            }
        }
        #endregion

        #endregion

        #region FormClosing
        private void MyFormClosing(object sender, FormClosingEventArgs e)
        {
            // Runs for every way of closing: the Close button, the window's close box,
            // IExternalForm.Close and the Close after a save.
            if (CtrlCohérence())
            {
                // Answering No cancels the close and keeps the pending edits.
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                    e.Cancel = true;
            }
        }
        #endregion

        #region Load
        void MyFormLoad(object sender, EventArgs e)
        {
            // Runs on Load, after the constructor has bound the data and added the column, so the
            // customizer can change the finished grid.
            if (MyFormCustomizer != null)
                if (MyFormCustomizer is ICustomizers.IFormLoadCustomizer)
                {
                    ICustomizers.IFormLoadCustomizer _Me = (RennoRio.ICustomizers.IFormLoadCustomizer)(MyFormCustomizer);
                    _Me.FormLoadCustomize(this);
                }
        }
        #endregion

        #region FormClosed
        void MyForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Runs after the form has closed, whether the edits were saved or dropped.
            if (MyFormCustomizer != null)
                if (MyFormCustomizer is ICustomizers.IFormClosedCustomizer)
                {
                    ICustomizers.IFormClosedCustomizer _Me = (RennoRio.ICustomizers.IFormClosedCustomizer)(MyFormCustomizer);
                    _Me.FormClosedCustomize(this);
                }
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Disposes the designer container that owns the grid, then lets the base form dispose its
        /// controls.
        /// </summary>
        override protected void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion


        #region Placement de l'interface graphique (généré par Visual C# Express)
        #region InitializeComponent
        /// <summary>
        /// Builds the layout: the grid fills the form above a 58-pixel action bar docked at the
        /// bottom. Add1 and Del1 are sub-items of export_button, and the handlers are wired here.
        /// The constructor runs this first and then overrides some grid settings.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamSwift2Form));
            this.BLE_Actions = new RennoRio.BoutonsPro.BleuPro();
            this.CloseWithSaveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.CloseWithoutSaveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.export_button = new RennoRio.BoutonsPro.ButtonXPro();
            this.Add1 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.Del1 = new RennoRio.BoutonsPro.ButtonItemPro();
            this.Gd1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.BLE_Actions.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.Gd1)).BeginInit();
            this.SuspendLayout();
            // 
            // BLE_Actions
            // 
            this.BLE_Actions.Controls.Add(this.CloseWithSaveButton);
            this.BLE_Actions.Controls.Add(this.CloseWithoutSaveButton);
            this.BLE_Actions.Controls.Add(this.export_button);
            this.BLE_Actions.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.BLE_Actions.Location = new System.Drawing.Point(0, 316);
            this.BLE_Actions.MaximumSize = new System.Drawing.Size(0, 0);
            this.BLE_Actions.MinimumSize = new System.Drawing.Size(0, 0);
            this.BLE_Actions.Name = "BLE_Actions";
            this.BLE_Actions.PrefUserName = null;
            this.BLE_Actions.Size = new System.Drawing.Size(417, 58);
            this.BLE_Actions.TabIndex = 1;
            // 
            // CloseWithSaveButton
            // 
            this.CloseWithSaveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CloseWithSaveButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CloseWithSaveButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.CloseWithSaveButton.Location = new System.Drawing.Point(278, 5);
            this.CloseWithSaveButton.Name = "CloseWithSaveButton";
            this.CloseWithSaveButton.Size = new System.Drawing.Size(120, 48);
            this.CloseWithSaveButton.SubItemsExpandWidth = 16;
            this.CloseWithSaveButton.TabIndex = 4;
            this.CloseWithSaveButton.Text = "<b><font color=\"#000080\">Enregistrer/Fermer</font></b>";
            this.CloseWithSaveButton.TextE = "<b><font color=\"#000080\">Save/Close</font></b>";
            this.CloseWithSaveButton.TextN = "<b><font color=\"#000080\">Opslaan/Sluiten</font></b>";
            this.CloseWithSaveButton.Click += new System.EventHandler(this.CloseWithSaveButton_Click);
            // 
            // CloseWithoutSaveButton
            // 
            this.CloseWithoutSaveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CloseWithoutSaveButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.CloseWithoutSaveButton.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CloseWithoutSaveButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.CloseWithoutSaveButton.Location = new System.Drawing.Point(144, 5);
            this.CloseWithoutSaveButton.Name = "CloseWithoutSaveButton";
            this.CloseWithoutSaveButton.Size = new System.Drawing.Size(120, 48);
            this.CloseWithoutSaveButton.SubItemsExpandWidth = 16;
            this.CloseWithoutSaveButton.TabIndex = 3;
            this.CloseWithoutSaveButton.Text = "<b><font color=\"#000080\">Fermer</font></b>";
            this.CloseWithoutSaveButton.TextE = "<b><font color=\"#000080\">Close</font></b>";
            this.CloseWithoutSaveButton.TextN = "<b><font color=\"#000080\">Sluiten</font></b>";
            this.CloseWithoutSaveButton.Click += new System.EventHandler(this.CloseWithoutSaveButton_Click);
            // 
            // export_button
            // 
            this.export_button.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.export_button.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.export_button.Image = global::Dialogs2.Resources2.wrem32;
            this.export_button.Location = new System.Drawing.Point(12, 5);
            this.export_button.Name = "export_button";
            this.export_button.Size = new System.Drawing.Size(120, 48);
            this.export_button.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.Del1,
            this.Add1});
            this.export_button.SubItemsExpandWidth = 16;
            this.export_button.TabIndex = 1;
            this.export_button.Text = "<b><font color=\"#000080\">Actions</font></b>";
            this.export_button.TextE = "<b><font color=\"#000080\">Actions</font></b>";
            this.export_button.TextN = "<b><font color=\"#000080\">Acties</font></b>";
            // 
            // Add1
            // 
            this.Add1.GlobalItem = false;
            this.Add1.Image = global::Dialogs2.Resources2.wadd16;
            this.Add1.Image32 = global::Dialogs2.Resources2.wadd32;
            this.Add1.Name = "Add1";
            this.Add1.Text = "<b><font color=\"#000080\">Ajouter code</font></b>";
            this.Add1.TextE = "<b><font color=\"#000080\">Actions</font></b>";
            this.Add1.TextN = "<b><font color=\"#000080\">Acties</font></b>";
            this.Add1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ButtonItem1_Execute);
            // 
            // Del1
            // 
            this.Del1.GlobalItem = false;
            this.Del1.Image = global::Dialogs2.Resources2.wrem16;
            this.Del1.Image32 = global::Dialogs2.Resources2.wrem32;
            this.Del1.Name = "Del1";
            this.Del1.Text = "<b><font color=\"#000080\">Actions</font></b>";
            this.Del1.TextE = "<b><font color=\"#000080\">Delete code</font></b>";
            this.Del1.TextN = "<b><font color=\"#000080\">Code verwijderen</font></b>";
            this.Del1.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ButtonItem3_Execute);
            // 
            // Gd1
            // 
            this.Gd1.AllowFilter = false;
            this.Gd1.AllowUserToAddRows = false;
            this.Gd1.AllowUserToDeleteRows = false;
            this.Gd1.AllowUserToOrderColumns = true;
            this.Gd1.AutoEnterPressedIgnoredColumns = null;
            this.Gd1.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.Gd1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.Gd1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.Gd1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.Gd1.DefaultCellStyle = dataGridViewCellStyle2;
            this.Gd1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.Gd1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.Gd1.Location = new System.Drawing.Point(0, 0);
            this.Gd1.MultiSelect = false;
            this.Gd1.Name = "Gd1";
            this.Gd1.PrefUserName = null;
            this.Gd1.Size = new System.Drawing.Size(417, 316);
            this.Gd1.TabIndex = 0;
            // 
            // ParamSwift2Form
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(417, 374);
            this.Controls.Add(this.Gd1);
            this.Controls.Add(this.BLE_Actions);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamSwift2Form";
            this.Text = "ParamSwift2Form";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MyFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MyForm_FormClosed);
            this.Load += new System.EventHandler(this.MyFormLoad);
            this.Resize += new System.EventHandler(this.control_Events1_Resize);
            this.BLE_Actions.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.Gd1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Declarations du Designer
        private System.ComponentModel.IContainer components = null;
        private RennoRio.BoutonsPro.BleuPro BLE_Actions;
        private RennoRio.BoutonsPro.ButtonXPro CloseWithSaveButton;
        private RennoRio.BoutonsPro.ButtonXPro CloseWithoutSaveButton;
        private RennoRio.BoutonsPro.ButtonXPro export_button;
        private RennoRio.BoutonsPro.ButtonItemPro Add1;
        private RennoRio.BoutonsPro.ButtonItemPro Del1;
        private RennoRio.GridPro.DataGridViewXPro Gd1;


        #endregion
        #endregion

        #region internal IExternalForm membres
        /// <summary>
        /// Goes through Form.Close, so the unsaved-changes prompt in MyFormClosing applies here
        /// too.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Reads and writes the control's Name property directly.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }
        #endregion


    }

}
