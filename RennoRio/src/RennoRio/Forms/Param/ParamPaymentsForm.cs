/*
 * Shows a table of payment entries in an editable grid and lets the user add, insert and remove
 * rows. On OK it rewrites the whole table inside one SQL transaction. The constructor builds a
 * SELECT text from string-pool fragments, adding fields for each ApiLangues value, binds the first
 * result table to the grid, and builds the columns by hand, taking per-language text limits from
 * the second result table. Edits are tracked through DataRow states plus the deletedRow flag, and
 * HasDataToSave reads both for the OK path and for the closing prompt. A customizer object loaded
 * by reflection may rewrite the query text and the SQL commands, and is called on load and after
 * close.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using DevComponents.DotNetBar.Controls;
using RennoRio.ICustomizers;
using Dialogs2;

namespace RennoRio.Forms.Param
{
    public class ParamPaymentsForm : RennoRio._BaseClasses.BaseForm, Interfaces.IExternalForm
    {
        /// <summary>
        /// Set to true only after a successful commit, so that HasDataToSave returns false and the
        /// Close that follows skips the unsaved-changes prompt.
        /// </summary>
        private bool _okToClose = false;
        /// <summary>
        /// Rows.Remove takes a row out of the table entirely instead of leaving it in the Deleted
        /// state, so HasDataToSave cannot see a deletion from row states; this flag records it
        /// instead.
        /// </summary>
        private bool deletedRow = false;

        private RennoRio.GridPro.DataGridViewXPro grid;

        private RennoRio.BoutonsPro.ButtonItemPro btnMore;
        private RennoRio.BoutonsPro.ButtonItemPro btnLess;
        private RennoRio.BoutonsPro.ButtonItemPro btnInce;

        private RennoRio.BoutonsPro.BleuPro panel2;
        private RennoRio.BoutonsPro.ButtonXPro btnWrem;
        private RennoRio.BoutonsPro.ButtonXPro btnCancel;
        private RennoRio.BoutonsPro.ButtonXPro btnOk;

        /// <summary>
        /// May be null. Every use checks it against a specific customizer interface before casting,
        /// so an object that implements only some of them is called only for those.
        /// </summary>
        private object _customizer = _Divers.InstanciateObjectWithReflection(StringPool.GetString(704897), StringPool.GetString(704908));

        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Gives outside code, such as the customizers that receive this form, access to the grid.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get { return grid; }
        }

        /// <summary>
        /// Grid row indexes are used directly as table row indexes. This holds because all columns
        /// are not sortable and filtering is off, so the grid shows the table in its own order.
        /// </summary>
        void btnLess_Execute(object sender, EventArgs e)
        {
            DataTable dataTable = (DataTable)grid.DataSource;

            if (grid.SelectedCells == null)
                return;

            if (grid.SelectedCells.Count == 0)
                return;

            // The grid's new-row placeholder has an index equal to the table's row count, so
            // selecting it removes nothing.
            if (grid.SelectedCells[0].RowIndex >= dataTable.Rows.Count)
                return;

            // Set before the removal so the deletion counts as a change even if the table ends up
            // empty.
            deletedRow = true;

            dataTable.Rows.Remove(dataTable.Rows[grid.SelectedCells[0].RowIndex]);
        }

        public ParamPaymentsForm()
        {
            InitializeComponent();

            // The minimum size is applied only at run time, so the designer surface is not
            // constrained.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
            }

            this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1526253), StringPool.GetString(1526296), StringPool.GetString(1526210));

            // The query text is built from pooled fragments, with one formatted fragment appended
            // for each ApiLangues value in each of the two loops, so adding a language extends the
            // query automatically.
            System.Text.StringBuilder stb = new System.Text.StringBuilder(StringPool.GetString(1526339));

            if (Globals.OptionsValue.Contains(@"aspnet:zselfacles"))
            {
                stb.Append(StringPool.GetString(177135));
            }

            foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
                stb.AppendFormat(StringPool.GetString(1485999), iLangue);

            stb.Append(StringPool.GetString(1526434));
            stb.Append(StringPool.GetString(34756));

            foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
                stb.AppendFormat(StringPool.GetString(1486485), iLangue);

            // Drops the final character written by the last per-language fragment. The text must
            // therefore end with exactly one character to discard.
            stb.Remove(stb.Length - 1, 1);
            string selectString = stb.ToString();

            // The customizer can replace the whole query text before it runs.
            if (_customizer != null && _customizer is IStringUpdater)
            {
                IStringUpdater customizer = (IStringUpdater)_customizer;
                selectString = customizer.StringUpdate(selectString);
            }

            DataSet dataSet = Api.Zselect(Globals.RepData, selectString);

            // If the query fails, the button panel and grid are disabled and the columns are never
            // built. Because OK sits inside the disabled panel, its Enabled reports false and
            // HasDataToSave returns false, so closing does not prompt.
            if (dataSet == null)
            {
                panel2.Enabled = false;
                grid.Enabled = false;
                return;
            }

            Api.TrimEndDataSet(dataSet);

            // Marks every loaded row as Unchanged after trimming, so only later user edits show up
            // as Added or Modified rows in HasDataToSave.
            dataSet.Tables[0].AcceptChanges();

            // Only the hand-built columns below are shown. Allowing user-added rows overrides the
            // designer's false setting and provides the placeholder row that raises
            // DefaultValuesNeeded.
            grid.AutoGenerateColumns = false;
            grid.AllowUserToAddRows = true;

            grid.AllowFilter = false;

            grid.DataSource = dataSet.Tables[0];

            DataGridViewIntegerInputColumn dataGridViewIntegerInputColumnType = new DataGridViewIntegerInputColumn();

            dataGridViewIntegerInputColumnType.Name = @"_type";
            dataGridViewIntegerInputColumnType.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185));
            dataGridViewIntegerInputColumnType.Width = 35;
            dataGridViewIntegerInputColumnType.DataPropertyName = @"_type";
            dataGridViewIntegerInputColumnType.MinValue = 0;
            dataGridViewIntegerInputColumnType.MaxValue = 99;
            dataGridViewIntegerInputColumnType.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            grid.Columns.Add(dataGridViewIntegerInputColumnType);

            // One text column per language, named and bound to "_mess" plus the enum name. Its
            // maximum length is read from the first row of the second result table, so the query
            // must return that table with at least one row.
            foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
            {
                DataGridViewTextBoxColumn dataGridViewTextBoxColumnTpLangue = new DataGridViewTextBoxColumn();

                dataGridViewTextBoxColumnTpLangue.Name = @"_mess" + iLangue.ToString();
                dataGridViewTextBoxColumnTpLangue.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984)) + @" " + iLangue.ToString();
                dataGridViewTextBoxColumnTpLangue.Width = 150;
                dataGridViewTextBoxColumnTpLangue.DataPropertyName = @"_mess" + iLangue.ToString();
                dataGridViewTextBoxColumnTpLangue.MaxInputLength = Convert.ToInt32(dataSet.Tables[1].Rows[0][StringPool.GetString(1486588) + iLangue.ToString()]);
                dataGridViewTextBoxColumnTpLangue.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

                grid.Columns.Add(dataGridViewTextBoxColumnTpLangue);
            }

            // The check column maps checked and unchecked directly to true and false, matching the
            // Bit parameters used when saving.
            CheckBoxColumn dataGridViewCheckBoxColumnPayGet = new CheckBoxColumn();

            dataGridViewCheckBoxColumnPayGet.Name = @"_pget";
            dataGridViewCheckBoxColumnPayGet.HeaderText = @"Pg";
            dataGridViewCheckBoxColumnPayGet.CheckValueChecked = true;
            dataGridViewCheckBoxColumnPayGet.CheckValueUnchecked = false;
            dataGridViewCheckBoxColumnPayGet.DataPropertyName = @"_pget";
            dataGridViewCheckBoxColumnPayGet.Width = 30;
            dataGridViewCheckBoxColumnPayGet.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCheckBoxColumnPayGet.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            grid.Columns.Add(dataGridViewCheckBoxColumnPayGet);

            CheckBoxColumn dataGridViewCheckBoxColumnVirt = new CheckBoxColumn();

            dataGridViewCheckBoxColumnVirt.Name = @"_virt";
            dataGridViewCheckBoxColumnVirt.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(29574), StringPool.GetString(909757), StringPool.GetString(741726));
            dataGridViewCheckBoxColumnVirt.CheckValueChecked = true;
            dataGridViewCheckBoxColumnVirt.CheckValueUnchecked = false;
            dataGridViewCheckBoxColumnVirt.DataPropertyName = @"_virt";
            dataGridViewCheckBoxColumnVirt.Width = 30;
            dataGridViewCheckBoxColumnVirt.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCheckBoxColumnVirt.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

            grid.Columns.Add(dataGridViewCheckBoxColumnVirt);

            // The "_exo" column exists only when this option is set. Without it, the form is made
            // narrower by 140, which is the width the column would have taken.
            if (Globals.MercatorOptions.Contains(StringPool.GetString(530)))
            {
                DataGridViewComboBoxExColumn dataGridViewComboBoxExColumnExo = new DataGridViewComboBoxExColumn();

                dataGridViewComboBoxExColumnExo.DropDownStyle = ComboBoxStyle.DropDownList;
                dataGridViewComboBoxExColumnExo.Name = @"_exo";
                dataGridViewComboBoxExColumnExo.HeaderText = StringPool.GetString(1526509);
                dataGridViewComboBoxExColumnExo.DataPropertyName = @"_exo";
                dataGridViewComboBoxExColumnExo.DataSource = MercatorPayTerm.PayTermCzam.ListTypes(_Divers.IsModuleSelnora(StringPool.GetString(811452)));
                dataGridViewComboBoxExColumnExo.DisplayMember = @"Text";
                dataGridViewComboBoxExColumnExo.ValueMember = @"Value";
                dataGridViewComboBoxExColumnExo.Width = 140;
                dataGridViewComboBoxExColumnExo.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

                grid.Columns.Add(dataGridViewComboBoxExColumnExo);
            }
            else
            {
                this.Width -= 140;
            }

            // This combo uses Text as both the display member and the value member, so the stored
            // value is the displayed text itself. The form grows by the column's 140 width.
            if (Globals.MercatorOptions.Contains(@"aspnet:zselfacles"))
            {
                DataGridViewComboBoxExColumn dataGridViewComboBoxExColumnExoAsp = new DataGridViewComboBoxExColumn();

                dataGridViewComboBoxExColumnExoAsp.DropDownStyle = ComboBoxStyle.DropDownList;
                dataGridViewComboBoxExColumnExoAsp.Name = @"_exoaspnet";
                dataGridViewComboBoxExColumnExoAsp.HeaderText = StringPool.GetString(1526518);
                dataGridViewComboBoxExColumnExoAsp.DataPropertyName = @"_exoaspnet";
                dataGridViewComboBoxExColumnExoAsp.DataSource = MercatorPayTerm.PayTermCetrel.ListTypes();
                dataGridViewComboBoxExColumnExoAsp.DisplayMember = @"Text";
                dataGridViewComboBoxExColumnExoAsp.ValueMember = @"Text";
                dataGridViewComboBoxExColumnExoAsp.Width = 140;
                dataGridViewComboBoxExColumnExoAsp.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;

                grid.Columns.Add(dataGridViewComboBoxExColumnExoAsp);

                this.Width += 140;
            }

            // A hidden column bound to "_rowSavedFA" keeps that field in the grid's column set
            // without showing it.
            grid.Columns.Add(@"_rowSavedFA", @"_rowSavedFA");
            grid.Columns[@"_rowSavedFA"].DataPropertyName = @"_rowSavedFA";
            grid.Columns[@"_rowSavedFA"].Visible = false;

            // Both handlers are attached only after the columns exist, because DefaultValuesNeeded
            // writes to cells by column name.
            grid.DataError += new DataGridViewDataErrorEventHandler(grid_DataError);
            grid.DefaultValuesNeeded += new DataGridViewRowEventHandler(grid_DefaultValuesNeeded);
        }

        /// <summary>
        /// Runs when the user starts typing in the placeholder row. It sets both checkboxes to
        /// false, sets "_exo" to empty when that column exists, and sets "_type" to one more than
        /// the current maximum. For example, with types 1, 2 and 5 the new row gets 6.
        /// </summary>
        void grid_DefaultValuesNeeded(object sender, DataGridViewRowEventArgs e)
        {
            e.Row.Cells[@"_pget"].Value = false;
            e.Row.Cells[@"_virt"].Value = false;

                if (grid.Columns.Contains(@"_exo"))
                {
                    e.Row.Cells[@"_exo"].Value = "";
                }

            DataTable dataTable = (DataTable)grid.DataSource;
            object maxValue = dataTable.Compute(@"MAX(_type)", "");

            int maxType = 0;

            // On an empty table, Compute returns DBNull, so maxType stays 0 and the first row gets
            // type 1.
            if (maxValue != DBNull.Value)
                maxType = Convert.ToInt32(maxValue);

            e.Row.Cells[@"_type"].Value = maxType + 1;
        }

        /// <summary>
        /// Handling the event and leaving it empty suppresses the grid's default error dialog, so
        /// invalid cell values are dropped silently.
        /// </summary>
        void grid_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Keeps the two buttons at fixed distances from the right edge. With a Width of 914,
        /// Cancel moves to 629 and OK to 761.
        /// </summary>
        void frmParamsTP_Resize(object sender, EventArgs e)
        {
            btnCancel.Left = this.Width - 285;
            btnOk.Left = this.Width - 153;
        }

        /// <summary>
        /// Builds a detached row with defaults for the Add and Insert buttons. Unlike
        /// DefaultValuesNeeded, it sets "_type" to 0 rather than to the next free number. The
        /// caller decides where the row goes.
        /// </summary>
        DataRow NewRow(DataTable dataTable)
        {
            DataRow dataRow = dataTable.NewRow();

            dataRow[@"_type"] = 0;
            dataRow[@"_pget"] = false;
            dataRow[@"_virt"] = false;

                if (grid.Columns.Contains(@"_exo"))
                {
                    dataRow[@"_exo"] = "";
                }

            return dataRow;
        }

        private void btnAdd_Execute(object sender, EventArgs e)
        {
            DataTable dataTable = (DataTable)grid.DataSource;

            dataTable.Rows.Add(NewRow(dataTable));
        }

        /// <summary>
        /// On an empty table this falls back to appending. Otherwise the new row is placed before
        /// the selected row, and nothing happens when the placeholder row is selected.
        /// </summary>
        private void btnInse_Execute(object sender, EventArgs e)
        {
            DataTable dataTable = (DataTable)grid.DataSource;

            if (dataTable.Rows.Count == 0)
            {
                btnAdd_Execute(null, null);
                return;
            }

            if (grid.SelectedCells == null)
                return;

            if (grid.SelectedCells.Count == 0)
                return;

            if (grid.SelectedCells[0].RowIndex >= dataTable.Rows.Count)
                return;

            dataTable.Rows.InsertAt(NewRow(dataTable), grid.SelectedCells[0].RowIndex);
        }

        /// <summary>
        /// The order of checks matters. A successful save, a failed load (OK disabled) or an
        /// unbound grid means there is nothing to save. A deletion means there is. Otherwise, any
        /// row that was added, inserted or edited since AcceptChanges counts.
        /// </summary>
        bool HasDataToSave()
        {
            if (_okToClose)
                return false;

            if (!btnOk.Enabled)
                return false;
            
            if (grid.DataSource == null)
                return false;

            if (deletedRow)
                return true;

            DataTable dataTable = (DataTable)grid.DataSource;

            foreach (DataRow currentRow in dataTable.Rows)
            {
                if (currentRow.RowState == DataRowState.Added || currentRow.RowState == DataRowState.Modified)
                    return true;
            }

            return false;
        }

        private void BtnAnnul_Execute(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// With no pending changes, OK simply closes without touching the database.
        /// </summary>
        void BtnOk_Execute(object sender, EventArgs e)
        {
            if (!HasDataToSave())
            {
                Close();
                return;
            }

            DataTable dataTable = (DataTable)grid.DataSource;

            MercatorSqlConnection zsqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true);

            // If no connection is obtained, the method returns and the form stays open with its
            // edits intact.
            if (zsqlConnection.Connection == null)
                return;

            SqlTransaction sqlTransaction;

            using (sqlTransaction = zsqlConnection.Connection.BeginTransaction())
            {
                // Every row of payterm is deleted inside the transaction, then all grid rows are
                // re-inserted, so the saved table exactly mirrors the grid. The customizer may
                // alter this command first.
                using (SqlCommand sqlCommand = new SqlCommand(@"Delete from payterm", zsqlConnection.Connection, sqlTransaction))
                {
                    if (_customizer != null && _customizer is ISqlCommandUpdater)
                    {
                        ISqlCommandUpdater customizer = (ISqlCommandUpdater)_customizer;
                        customizer.SqlCommandUpdate(sqlCommand, this);
                    }

                    // On failure the transaction is rolled back and the connection released, and
                    // the form stays open.
                    if (!Api.SqlExec(sqlCommand))
                    {
                        Api.SafeRollback(sqlTransaction);

                        zsqlConnection.Connection.Close();
                        zsqlConnection.Connection.Dispose();
                        return;
                    }
                }

                // The INSERT text is built in two halves, a column list and a value list. Each
                // option-dependent or per-language fragment is added to both halves, so the two
                // lists stay aligned.
                StringBuilder Insert = new StringBuilder(StringPool.GetString(1525790));

            if (Globals.OptionsValue.Contains(@"aspnet:zselfacles"))
            {
                Insert.Append(StringPool.GetString(177135));
            }

            foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
                Insert.AppendFormat(StringPool.GetString(1485999), iLangue);

            Insert.Append(StringPool.GetString(1525877));

            if (Globals.OptionsValue.Contains(@"aspnet:zselfacles"))
            {
                Insert.Append(StringPool.GetString(1525984));
            }

            foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
                Insert.AppendFormat(StringPool.GetString(1486095), iLangue);

            Insert.Append(@")");

                // A single command is reused for every row. Parameters are added per row and
                // cleared after each execution, so names do not repeat on the next row.
                using (SqlCommand sqlCommand = new SqlCommand(Insert.ToString(), zsqlConnection.Connection, sqlTransaction))
                {
                    int currentRank = 1;

                    foreach (DataRow currentRow in dataTable.Rows)
                    {
                        sqlCommand.Parameters.Add(StringPool.GetString(1439), SqlDbType.Char).Value = currentRow[@"_type"];
                        sqlCommand.Parameters.Add(StringPool.GetString(1526001), SqlDbType.Bit).Value = currentRow[@"_pget"];
                        sqlCommand.Parameters.Add(StringPool.GetString(245678), SqlDbType.Bit).Value = currentRow[@"_virt"];

                            // DBNull values are sent as empty strings, here and for the optional
                            // and per-language text fields below.
                            sqlCommand.Parameters.Add(StringPool.GetString(1526012), SqlDbType.Char).Value = currentRow[@"_exo"] == DBNull.Value ? "" : currentRow[@"_exo"];

                        if (Globals.OptionsValue.Contains(@"aspnet:zselfacles"))
                        {
                            // "_exoaspnet" is read only when the option is set. The row must carry
                            // that column whenever the option holds.
                            sqlCommand.Parameters.Add(StringPool.GetString(1526023), SqlDbType.Char).Value = currentRow[@"_exoaspnet"] == DBNull.Value ? "" : currentRow[@"_exoaspnet"];
                        }

                        foreach (ApiLangues iLangue in Enum.GetValues(typeof(ApiLangues)))
                            sqlCommand.Parameters.Add(StringPool.GetString(1486122) + iLangue.ToString(), SqlDbType.Char).Value = currentRow[@"_mess" + iLangue.ToString()] == DBNull.Value ? "" : currentRow[@"_mess" + iLangue.ToString()];

                        // The customizer sees the command with the current row's parameters
                        // already in place, once per row.
                        if (_customizer != null && _customizer is ISqlCommandUpdater)
                        {
                            ISqlCommandUpdater customizer = (ISqlCommandUpdater)_customizer;
                            customizer.SqlCommandUpdate(sqlCommand, this);
                        }

                        // Refreshed before each execution, so the stored error text always names
                        // the message, in the current UI language, of the row about to be
                        // inserted.
                        Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(709814), StringPool.GetString(1526051), StringPool.GetString(709950)) + currentRow[@"_mess" + Globals.Langue.ToString()].ToString();

                        // A failed insert rolls back the earlier delete as well, leaving the table
                        // as it was before OK.
                        if (!Api.SqlExec(sqlCommand))
                        {
                            Api.SafeRollback(sqlTransaction);
                            zsqlConnection.Connection.Close();
                            zsqlConnection.Connection.Dispose();
                            return;
                        }

                        sqlCommand.Parameters.Clear();

                        currentRank++;
                    }

                    // The commit happens only after every row has been inserted, so the database
                    // never keeps a partial set.
                    sqlTransaction.Commit();

                    zsqlConnection.Connection.Close();
                    zsqlConnection.Connection.Dispose();

                    if (Globals.TunnelInstance != null)
                        Globals.TunnelInstance.DoCmd(StringPool.GetString(1526128), true);

                    // Setting the flag before Close makes HasDataToSave return false, so
                    // FormClosing does not ask for confirmation.
                    _okToClose = true;
                    Close();
                }
            }
        }

        /// <summary>
        /// Covers Cancel, the window's close box and the interface Close alike. If unsaved changes
        /// exist and the user does not confirm, the close is cancelled.
        /// </summary>
        private void frmParamsTP_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasDataToSave())
            {
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// Gives a load customizer the chance to adjust the form after construction, once the grid
        /// and its columns already exist.
        /// </summary>
        private void ParamPaymentsForm_Load(object sender, EventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is IFormLoadCustomizer)
                {
                    IFormLoadCustomizer customizer = (IFormLoadCustomizer)_customizer;
                    customizer.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// Runs after the form has closed, whether or not anything was saved.
        /// </summary>
        private void localForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is IFormClosedCustomizer)
                {
                    IFormClosedCustomizer customizer = (IFormClosedCustomizer)_customizer;
                    customizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if (components != null) 
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamPaymentsForm));
            this.panel2 = new RennoRio.BoutonsPro.BleuPro();
            this.btnOk = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnCancel = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnWrem = new RennoRio.BoutonsPro.ButtonXPro();
            this.btnLess = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btnInce = new RennoRio.BoutonsPro.ButtonItemPro();
            this.btnMore = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.btnOk);
            this.panel2.Controls.Add(this.btnCancel);
            this.panel2.Controls.Add(this.btnWrem);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel2.Location = new System.Drawing.Point(0, 316);
            this.panel2.MaximumSize = new System.Drawing.Size(0, 0);
            this.panel2.MinimumSize = new System.Drawing.Size(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.PrefUserName = null;
            this.panel2.Size = new System.Drawing.Size(914, 58);
            this.panel2.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnCancel.Image = global::Dialogs2.Resources2.cancelclose32;
            this.btnCancel.Location = new System.Drawing.Point(647, 5);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(120, 48);
            this.btnCancel.SubItemsExpandWidth = 16;
            this.btnCancel.TabIndex = 3;
            this.btnCancel.Text = "Annuler";
            this.btnCancel.TextE = "Cancel";
            this.btnCancel.TextN = "Cancelar";
            this.btnCancel.Click += new System.EventHandler(this.BtnAnnul_Execute);
            // 
            // btnOk
            // 
            this.btnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnOk.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnOk.Image = global::Dialogs2.Resources2.saveclose32;
            this.btnOk.Location = new System.Drawing.Point(781, 5);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(120, 48);
            this.btnOk.SubItemsExpandWidth = 16;
            this.btnOk.TabIndex = 4;
            this.btnOk.Text = "OK";
            this.btnOk.TextE = "OK";
            this.btnOk.TextN = "OK";
            this.btnOk.Click += new System.EventHandler(this.BtnOk_Execute);
            // 
            // btnWrem
            // 
            this.btnWrem.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnWrem.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.btnWrem.Image = global::Dialogs2.Resources2.wrem32;
            this.btnWrem.Location = new System.Drawing.Point(12, 5);
            this.btnWrem.Name = "btnWrem";
            this.btnWrem.Size = new System.Drawing.Size(120, 48);
            this.btnWrem.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.btnLess,
            this.btnInce,
            this.btnMore});
            this.btnWrem.SubItemsExpandWidth = 16;
            this.btnWrem.TabIndex = 1;
            this.btnWrem.Text = "Ajout";
            this.btnWrem.TextE = "Add";
            this.btnWrem.TextN = "Añadir";
            // 
            // btnMore
            // 
            this.btnMore.GlobalItem = false;
            this.btnMore.Image = global::Dialogs2.Resources2.wadd16;
            this.btnMore.Image32 = global::Dialogs2.Resources2.wadd32;
            this.btnMore.Name = "btnMore";
            this.btnMore.Text = "Ajout";
            this.btnMore.TextE = "Add";
            this.btnMore.TextN = "Añadir";
            this.btnMore.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btnAdd_Execute);
            // 
            // btnLess
            // 
            this.btnLess.GlobalItem = false;
            this.btnLess.Image = global::Dialogs2.Resources2.wrem16;
            this.btnLess.Image32 = global::Dialogs2.Resources2.wrem32;
            this.btnLess.Name = "btnLess";
            this.btnLess.Text = "Abandon";
            this.btnLess.TextE = "Cancel";
            this.btnLess.TextN = "Abandono";
            this.btnLess.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btnLess_Execute);
            // 
            // btnInce
            // 
            this.btnInce.GlobalItem = false;
            this.btnInce.Image = global::Dialogs2.Resources2.wins16;
            this.btnInce.Image32 = global::Dialogs2.Resources2.wins32;
            this.btnInce.Name = "btnInce";
            this.btnInce.Text = "Insérer";
            this.btnInce.TextE = "Insert";
            this.btnInce.TextN = "Insertar";
            this.btnInce.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.btnInse_Execute);
            // 
            // grid
            // 
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Arial", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = "grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(914, 316);
            this.grid.TabIndex = 0;
            // 
            // ParamPaymentsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(914, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel2);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamPaymentsForm";
            this.Text = "ParamPaymentsForm";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.frmParamsTP_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.localForm_FormClosed);
            this.Load += new System.EventHandler(this.ParamPaymentsForm_Load);
            this.Resize += new System.EventHandler(this.frmParamsTP_Resize);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        #region Interface iExternalForm

        /// <summary>
        /// Forwards to Form.Close, so external callers also go through the unsaved-changes prompt.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Maps the interface name directly onto the control's Name property.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get { return this.Name; }
            set { this.Name = value; }
        }
        #endregion
    }
}
