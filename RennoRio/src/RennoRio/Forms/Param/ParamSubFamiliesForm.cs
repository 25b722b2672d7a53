/*
 * Edits a grid of sub-family rows, each tied to a family picked from a drop-down, with a name and
 * optional per-language names. The constructor runs one query whose result holds several tables:
 * table 0 feeds the grid, table 1 supplies maximum text lengths, and table 2 fills the family
 * drop-down with a blank choice added on top. Adding and removing rows only change the in-memory
 * table, and removed ids that already exist are kept in a list. Saving runs one delete per kept
 * id, then one save command per added or modified named row, all in a single SQL transaction. An
 * optional customizer created by reflection can rewrite the query, adjust the save command and
 * hook load and close.
 */
namespace RennoRio.Forms.Param
{
    public class ParamSubFamiliesForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm, System.IDisposable
    {
        private RennoRio.BoutonsPro.ButtonItemPro removeItem;
        private RennoRio.GridPro.DataGridViewXPro grid;
        /// <summary>
        /// Set only after a successful commit, so HasChanges returns false and the closing prompt
        /// is skipped for the form's own Close call.
        /// </summary>
        private bool saved = false;

        private System.ComponentModel.IContainer components = null;

        private RennoRio.BoutonsPro.ButtonItemPro addItem;

        private RennoRio.BoutonsPro.ButtonXPro actionsButton;

        private RennoRio.BoutonsPro.BleuPro bottomPanel;

        private RennoRio.BoutonsPro.ButtonXPro saveButton;

        private RennoRio.BoutonsPro.ButtonXPro cancelButton;

        /// <summary>
        /// Ids of removed rows that already had an id, to be deleted on save. This list is needed
        /// because RemoveItem_Execute calls Rows.Remove, which drops the row from the table instead
        /// of leaving it in the Deleted state.
        /// </summary>
        private System.Collections.Generic.List<string> deletedIds = new System.Collections.Generic.List<string>();

        /// <summary>
        /// Built by reflection from two pooled strings and may be null. Each use tests it against
        /// one customizer interface and skips the hook when it does not implement it.
        /// </summary>
        private object customizer = RennoRio._Divers.InstanciateObjectWithReflection(Dialogs2.StringPool.GetString(704897), Dialogs2.StringPool.GetString(704908));
        public ParamSubFamiliesForm()
        {
            this.InitializeComponent();
            // The minimum size is applied only at run time, not in the designer.
            if (!RennoRio.Globals.DesignModeFlag)
            {
                this.MinimumSize = new System.Drawing.Size(433, 410);
            }

            this.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(1563200), Dialogs2.StringPool.GetString(1563241), Dialogs2.StringPool.GetString(1563161));
            System.Text.StringBuilder query = new System.Text.StringBuilder(Dialogs2.StringPool.GetString(1563278));
            query.Append(Dialogs2.StringPool.GetString(1563656));
            // One formatted fragment is appended for each language value, so the query covers
            // every language the enum defines.
            foreach (MercatorApi.ApiLangues language in System.Enum.GetValues(typeof(MercatorApi.ApiLangues)))
            {
                query.AppendFormat(Dialogs2.StringPool.GetString(1563753), language);
            }

            query.Append(Dialogs2.StringPool.GetString(5503));
            query.Append(Dialogs2.StringPool.GetString(1563854));
            string sql = query.ToString();
            // A customizer implementing IStringUpdater may replace the whole SQL text before it
            // runs.
            if ((this.customizer != null) && this.customizer is RennoRio.ICustomizers.IStringUpdater)
            {
                RennoRio.ICustomizers.IStringUpdater stringUpdater = (RennoRio.ICustomizers.IStringUpdater)this.customizer;
                sql = stringUpdater.StringUpdate(sql);
            }

            System.Data.DataSet data = MercatorApi.Api.Zselect(RennoRio.Globals.RepData, sql);
            // With no result the grid and bottom panel are disabled and no columns are built. This
            // also leaves saving unreachable.
            if (data == null)
            {
                this.bottomPanel.Enabled = false;
                this.grid.Enabled = false;
                return;
            }

            MercatorApi.Api.TrimEndDataSet(data);
            // A row holding the pooled no-id marker in both the value and display columns is added
            // at the top of table 2. It gives the drop-down a choice matching the default that
            // Grid_DefaultValuesNeeded writes into new rows.
            System.Data.DataRow emptyRow = data.Tables[2].NewRow();
            emptyRow[Dialogs2.StringPool.GetString(4610)] = Dialogs2.StringPool.GetString(1856);
            emptyRow[Dialogs2.StringPool.GetString(17453)] = Dialogs2.StringPool.GetString(1856);
            if (data.Tables[2].Rows.Count > 0)
            {
                data.Tables[2].Rows.InsertAt(emptyRow, 0);
            }
            else
            {
                data.Tables[2].Rows.Add(emptyRow);
            }

            // AcceptChanges marks every loaded row Unchanged, so HasChanges and the save loop only
            // see rows later added or edited in the grid.
            data.Tables[0].AcceptChanges();
            this.grid.AutoGenerateColumns = false;
            // This overrides the designer's false, so the grid shows its new-row line. Columns are
            // built by hand because AutoGenerateColumns is off.
            this.grid.AllowUserToAddRows = true;
            this.grid.AllowFilter = false;
            this.grid.DataSource = data.Tables[0];
            // The family column stores the value member of table 2 in the bound field and shows
            // its display member. A stored value with no match in table 2 would have no entry to
            // display.
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn familyColumn = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            familyColumn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            familyColumn.Name = Dialogs2.StringPool.GetString(893607);
            familyColumn.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(978962), Dialogs2.StringPool.GetString(978962), Dialogs2.StringPool.GetString(978962)) + Dialogs2.StringPool.GetString(30448) + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(1564230), Dialogs2.StringPool.GetString(979009), Dialogs2.StringPool.GetString(979024));
            familyColumn.DataPropertyName = Dialogs2.StringPool.GetString(893607);
            familyColumn.DataSource = data.Tables[2];
            familyColumn.DisplayMember = Dialogs2.StringPool.GetString(17453);
            familyColumn.ValueMember = Dialogs2.StringPool.GetString(4610);
            familyColumn.Width = 300;
            familyColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.grid.Columns.Add(familyColumn);
            System.Windows.Forms.DataGridViewTextBoxColumn textColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
            textColumn.Name = Dialogs2.StringPool.GetString(17453);
            textColumn.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(572000), Dialogs2.StringPool.GetString(571991), Dialogs2.StringPool.GetString(571984));
            textColumn.Width = 150;
            textColumn.DataPropertyName = Dialogs2.StringPool.GetString(17453);
            // The length limit comes from the first row of table 1, so that table must hold at
            // least one row.
            textColumn.MaxInputLength = System.Convert.ToInt32(data.Tables[1].Rows[0][Dialogs2.StringPool.GetString(270835)]);
            textColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
            this.grid.Columns.Add(textColumn);
            // A per-language name column is added only when table 0 returned that language's
            // field. Its length limit is read from table 1 under a matching per-language key.
            foreach (MercatorApi.ApiLangues language in System.Enum.GetValues(typeof(MercatorApi.ApiLangues)))
            {
                if (data.Tables[0].Columns.Contains(Dialogs2.StringPool.GetString(1301868) + language.ToString()))
                {
                    textColumn = new System.Windows.Forms.DataGridViewTextBoxColumn();
                    textColumn.Name = Dialogs2.StringPool.GetString(1301868) + language.ToString();
                    textColumn.HeaderText = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(572000), Dialogs2.StringPool.GetString(571991), Dialogs2.StringPool.GetString(571984)) + Dialogs2.StringPool.GetString(5243) + language.ToString();
                    textColumn.Width = 150;
                    textColumn.DataPropertyName = Dialogs2.StringPool.GetString(1301868) + language.ToString();
                    textColumn.MaxInputLength = System.Convert.ToInt32(data.Tables[1].Rows[0][Dialogs2.StringPool.GetString(1486588) + language.ToString()]);
                    textColumn.SortMode = System.Windows.Forms.DataGridViewColumnSortMode.NotSortable;
                    this.grid.Columns.Add(textColumn);
                }
            }

            // The id column is bound but hidden, so each row keeps its database id for the remove
            // and save steps.
            this.grid.Columns.Add(Dialogs2.StringPool.GetString(4610), Dialogs2.StringPool.GetString(4610));
            this.grid.Columns[Dialogs2.StringPool.GetString(4610)].DataPropertyName = Dialogs2.StringPool.GetString(4610);
            this.grid.Columns[Dialogs2.StringPool.GetString(4610)].Visible = false;
            this.grid.DefaultValuesNeeded += this.Grid_DefaultValuesNeeded;
            RennoRio._Divers.FitFormToGridWidth(this, this.grid);
        }

        /// <summary>
        /// Public accessor for the edited grid.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get
            {
                return this.grid;
            }
        }

        /// <summary>
        /// Fills the family cell of the grid's new-row line with the pooled no-id marker, which
        /// matches the blank drop-down entry.
        /// </summary>
        private void Grid_DefaultValuesNeeded(object sender, System.Windows.Forms.DataGridViewRowEventArgs e)
        {
            e.Row.Cells[Dialogs2.StringPool.GetString(893607)].Value = Dialogs2.StringPool.GetString(1856);
        }

        /// <summary>
        /// Keeps the two buttons at fixed distances from the right edge. For example, at a width of
        /// 467 Cancel sits at 182 and Save at 314.
        /// </summary>
        private void Form_Resize(object sender, System.EventArgs e)
        {
            this.cancelButton.Left = this.Width - 285;
            this.saveButton.Left = this.Width - 153;
        }

        /// <summary>
        /// Adds a blank row straight to the bound table. That row is in the Added state, so
        /// HasChanges reports it, but saving skips it until it has a name.
        /// </summary>
        private void AddItem_Execute(object sender, System.EventArgs e)
        {
            System.Data.DataTable table = (System.Data.DataTable)this.grid.DataSource;
            table.Rows.Add(table.NewRow());
        }

        /// <summary>
        /// Acts on the row of the first selected cell only. The grid allows a single selection
        /// because MultiSelect is off.
        /// </summary>
        private void RemoveItem_Execute(object sender, System.EventArgs e)
        {
            System.Data.DataTable table = (System.Data.DataTable)this.grid.DataSource;
            if (this.grid.SelectedCells != null)
            {
                if (this.grid.SelectedCells.Count > 0)
                {
                    // An index at or past the table's row count, such as the grid's new-row line,
                    // removes nothing.
                    if (this.grid.SelectedCells[0].RowIndex < table.Rows.Count)
                    {
                        string id = Dialogs2.StringPool.GetString(1856);
                        if (table.Rows[this.grid.SelectedCells[0].RowIndex][Dialogs2.StringPool.GetString(4610)] != System.DBNull.Value)
                        {
                            id = table.Rows[this.grid.SelectedCells[0].RowIndex][Dialogs2.StringPool.GetString(4610)].ToString();
                        }

                        // A row without an id was never saved, so it is dropped from the table
                        // without queuing a database delete.
                        if (id != Dialogs2.StringPool.GetString(1856))
                        {
                            this.deletedIds.Add(id);
                        }

                        table.Rows.Remove(table.Rows[this.grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        /// <summary>
        /// Checks in order: already saved, Save disabled, or no data source each mean no changes.
        /// Any queued delete means changes. Otherwise any Added or Modified row means changes.
        /// </summary>
        private bool HasChanges()
        {
            if (this.saved)
            {
                return false;
            }

            if (!this.saveButton.Enabled)
            {
                return false;
            }

            if (this.grid.DataSource == null)
            {
                return false;
            }

            if (this.deletedIds.Count > 0)
            {
                return true;
            }

            System.Data.DataTable table = (System.Data.DataTable)this.grid.DataSource;
            foreach (System.Data.DataRow row in table.Rows)
            {
                if ((row.RowState == System.Data.DataRowState.Added) || (row.RowState == System.Data.DataRowState.Modified))
                {
                    return true;
                }
            }

            return false;
        }

        private void CancelButton_Click(object sender, System.EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// With nothing to save the form just closes. If the connection cannot be opened, the
        /// method returns and leaves the form and its edits as they are.
        /// </summary>
        private void SaveButton_Click(object sender, System.EventArgs e)
        {
            if (!this.HasChanges())
            {
                this.Close();
                return;
            }

            System.Data.DataTable table = (System.Data.DataTable)this.grid.DataSource;
            MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(RennoRio.Globals.RepDataValue, true);
            if (connection.Connection == null)
            {
                return;
            }

            using (System.Data.SqlClient.SqlTransaction transaction = connection.Connection.BeginTransaction())
            {
                // A single command is reused for every delete. Its parameter is added before each
                // run and cleared afterwards, so each id runs with exactly one value.
                using (System.Data.SqlClient.SqlCommand deleteCommand = new System.Data.SqlClient.SqlCommand(Dialogs2.StringPool.GetString(1562457), connection.Connection, transaction))
                {
                    foreach (string id in this.deletedIds)
                    {
                        deleteCommand.Parameters.Add(Dialogs2.StringPool.GetString(30963), System.Data.SqlDbType.Char, 10).Value = id;
                        MercatorApi.Api.ZstoperrorString2 = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(708850), Dialogs2.StringPool.GetString(708917), Dialogs2.StringPool.GetString(708994)) + id;
                        // On the first failed delete the whole transaction is rolled back and the
                        // connection is closed. The method returns with the form still open and
                        // deletedIds unchanged, so the user can try again.
                        if (!MercatorApi.Api.SqlExec(deleteCommand))
                        {
                            MercatorApi.Api.SafeRollback(transaction);
                            connection.Connection.Close();
                            connection.Connection.Dispose();
                            return;
                        }

                        deleteCommand.Parameters.Clear();
                    }
                }

                {
                    // The save SQL starts from a pooled template. For each language column present
                    // in the table, each of three markers is replaced by a per-language fragment
                    // followed by that same marker. This keeps the marker in place for the next
                    // language.
                    System.Text.StringBuilder sql = new System.Text.StringBuilder(Dialogs2.StringPool.GetString(1562524));
                    foreach (MercatorApi.ApiLangues language in System.Enum.GetValues(typeof(MercatorApi.ApiLangues)))
                    {
                        if (table.Columns.Contains(Dialogs2.StringPool.GetString(1301868) + language.ToString()))
                        {
                            sql.Replace(Dialogs2.StringPool.GetString(1562928), Dialogs2.StringPool.GetString(1489141) + language.ToString() + Dialogs2.StringPool.GetString(1489152) + language.ToString() + Dialogs2.StringPool.GetString(1562928));
                            sql.Replace(Dialogs2.StringPool.GetString(1562975), Dialogs2.StringPool.GetString(1489141) + language.ToString() + Dialogs2.StringPool.GetString(1562975));
                            sql.Replace(Dialogs2.StringPool.GetString(1563000), Dialogs2.StringPool.GetString(1489209) + language.ToString() + Dialogs2.StringPool.GetString(1563000));
                        }
                    }

                    using (System.Data.SqlClient.SqlCommand saveCommand = new System.Data.SqlClient.SqlCommand(sql.ToString(), connection.Connection, transaction))
                    {
                        saveCommand.CommandTimeout = RennoRio.Globals.SqlTimeoutSeconds;
                        foreach (System.Data.DataRow row in table.Rows)
                        {
                            // Rows whose name is null or trims to the pooled no-id marker are
                            // skipped, even when they are Added or Modified.
                            if (row[Dialogs2.StringPool.GetString(17453)] != System.DBNull.Value)
                            {
                                if (row[Dialogs2.StringPool.GetString(17453)].ToString().Trim() != Dialogs2.StringPool.GetString(1856))
                                {
                                    if ((row.RowState == System.Data.DataRowState.Added) || (row.RowState == System.Data.DataRowState.Modified))
                                    {
                                        // A row without an id gets a new one from Api.Ident()
                                        // before binding. The id is written back into the row, so
                                        // the grid keeps it after the save.
                                        if ((row[Dialogs2.StringPool.GetString(4610)] == System.DBNull.Value) || row[Dialogs2.StringPool.GetString(4610)].ToString() == Dialogs2.StringPool.GetString(1856))
                                        {
                                            row[Dialogs2.StringPool.GetString(4610)] = MercatorApi.Api.Ident();
                                        }

                                        saveCommand.Parameters.Add(Dialogs2.StringPool.GetString(30963), System.Data.SqlDbType.Char, 10).Value = row[Dialogs2.StringPool.GetString(4610)];
                                        saveCommand.Parameters.Add(Dialogs2.StringPool.GetString(741336), System.Data.SqlDbType.Char).Value = row[Dialogs2.StringPool.GetString(17453)];
                                        saveCommand.Parameters.Add(Dialogs2.StringPool.GetString(893584), System.Data.SqlDbType.Char).Value = row[Dialogs2.StringPool.GetString(893607)];
                                        foreach (MercatorApi.ApiLangues language in System.Enum.GetValues(typeof(MercatorApi.ApiLangues)))
                                        {
                                            if (table.Columns.Contains(Dialogs2.StringPool.GetString(1301868) + language.ToString()))
                                            {
                                                // A null per-language value is sent as the pooled
                                                // no-id marker instead of DBNull.
                                                saveCommand.Parameters.Add(Dialogs2.StringPool.GetString(1489222) + language.ToString(), System.Data.SqlDbType.Char).Value = row[Dialogs2.StringPool.GetString(1301868) + language.ToString()] == System.DBNull.Value ? Dialogs2.StringPool.GetString(1856) : row[Dialogs2.StringPool.GetString(1301868) + language.ToString()].ToString();
                                            }
                                        }

                                        // A customizer implementing ISqlCommandUpdater can change
                                        // the command for each row after the standard parameters
                                        // are bound and before it runs.
                                        if (this.customizer != null && this.customizer is RennoRio.ICustomizers.ISqlCommandUpdater)
                                        {
                                            RennoRio.ICustomizers.ISqlCommandUpdater commandUpdater = (RennoRio.ICustomizers.ISqlCommandUpdater)this.customizer;
                                            commandUpdater.SqlCommandUpdate(saveCommand, this);
                                        }

                                        MercatorApi.Api.ZstoperrorString2 = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, Dialogs2.StringPool.GetString(709814), Dialogs2.StringPool.GetString(709875), Dialogs2.StringPool.GetString(709950)) + row[Dialogs2.StringPool.GetString(17453)].ToString();
                                        // Any failed row rolls back every delete and save done so
                                        // far in this transaction. The form stays open.
                                        if (!MercatorApi.Api.SqlExec(saveCommand))
                                        {
                                            MercatorApi.Api.SafeRollback(transaction);
                                            connection.Connection.Close();
                                            connection.Connection.Dispose();
                                            return;
                                        }

                                        // Clearing the parameters lets the next row add its own
                                        // set to the same command.
                                        saveCommand.Parameters.Clear();
                                    }
                                }
                            }
                        }
                    }

                    // The commit happens only after every delete and every qualifying row has
                    // succeeded. Only then is the tunnel notified and the form closed as saved.
                    transaction.Commit();
                    connection.Connection.Close();
                    connection.Connection.Dispose();
                    if (RennoRio.Globals.TunnelInstance != null)
                    {
                        string command = Dialogs2.StringPool.GetString(1563027);
                        RennoRio.Globals.TunnelInstance.DoCmd(command, true);
                    }

                    this.saved = true;
                    this.Close();
                }
            }
        }

        /// <summary>
        /// While HasChanges is true, closing asks a yes/no question. A no answer cancels the close.
        /// After a save or with nothing changed, the form closes without asking.
        /// </summary>
        private void Form_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (this.HasChanges())
            {
                if (!RennoRio.Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        /// <summary>
        /// A customizer implementing IFormLoadCustomizer gets the form once at load, after the grid
        /// columns have been built in the constructor.
        /// </summary>
        private void Form_Load(object sender, System.EventArgs e)
        {
            if (this.customizer != null)
            {
                if (this.customizer is RennoRio.ICustomizers.IFormLoadCustomizer)
                {
                    RennoRio.ICustomizers.IFormLoadCustomizer loadCustomizer = (RennoRio.ICustomizers.IFormLoadCustomizer)this.customizer;
                    loadCustomizer.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// A customizer implementing IFormClosedCustomizer is called after the form has closed,
        /// whether or not the edits were saved.
        /// </summary>
        private void Form_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            if (this.customizer != null)
            {
                if (this.customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer closedCustomizer = (RennoRio.ICustomizers.IFormClosedCustomizer)this.customizer;
                    closedCustomizer.FormClosedCustomize(this);
                }
            }
        }

        /// <summary>
        /// Disposes the designer container, which owns the grid because the grid was created with
        /// it, and then hands off to the base form.
        /// </summary>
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
        /// Designer layout: a filled grid above a bottom panel holding Cancel, Save and an actions
        /// button whose sub-items are remove and add. It also wires the buttons, sub-items and form
        /// events to the handlers above. Cancel carries DialogResult.Cancel, and the grid is
        /// created with user adding off, which the constructor later turns back on.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle headerStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle cellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamSubFamiliesForm));
            this.bottomPanel = new RennoRio.BoutonsPro.BleuPro();
            this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.actionsButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.removeItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.addItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.bottomPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.bottomPanel.Controls.Add(this.saveButton);
            this.bottomPanel.Controls.Add(this.cancelButton);
            this.bottomPanel.Controls.Add(this.actionsButton);
            this.bottomPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bottomPanel.Location = new System.Drawing.Point(0, 316);
            this.bottomPanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bottomPanel.Name = Dialogs2.StringPool.GetString(352758);
            this.bottomPanel.PrefUserName = null;
            this.bottomPanel.Size = new System.Drawing.Size(467, 58);
            this.bottomPanel.TabIndex = 1;
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveButton.Image = Dialogs2.Resources2.saveclose32;
            this.saveButton.Location = new System.Drawing.Point(334, 5);
            this.saveButton.Name = Dialogs2.StringPool.GetString(352775);
            this.saveButton.Size = new System.Drawing.Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 4;
            this.saveButton.Text = Dialogs2.StringPool.GetString(352808);
            this.saveButton.TextE = Dialogs2.StringPool.GetString(352831);
            this.saveButton.TextN = Dialogs2.StringPool.GetString(352840);
            this.saveButton.Click += this.SaveButton_Click;
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Image = Dialogs2.Resources2.cancelclose32;
            this.cancelButton.Location = new System.Drawing.Point(200, 5);
            this.cancelButton.Name = Dialogs2.StringPool.GetString(352855);
            this.cancelButton.Size = new System.Drawing.Size(120, 48);
            this.cancelButton.SubItemsExpandWidth = 16;
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = Dialogs2.StringPool.GetString(8831);
            this.cancelButton.TextE = Dialogs2.StringPool.GetString(22144);
            this.cancelButton.TextN = Dialogs2.StringPool.GetString(352888);
            this.cancelButton.Click += this.CancelButton_Click;
            this.actionsButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.actionsButton.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actionsButton.Image = Dialogs2.Resources2.wrem32;
            this.actionsButton.Location = new System.Drawing.Point(12, 5);
            this.actionsButton.Name = Dialogs2.StringPool.GetString(352907);
            this.actionsButton.Size = new System.Drawing.Size(120, 48);
            this.actionsButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.removeItem,
            this.addItem});
            this.actionsButton.SubItemsExpandWidth = 16;
            this.actionsButton.TabIndex = 1;
            this.actionsButton.Text = Dialogs2.StringPool.GetString(352940);
            this.actionsButton.TextE = Dialogs2.StringPool.GetString(352971);
            this.actionsButton.TextN = Dialogs2.StringPool.GetString(352988);
            ((DevComponents.DotNetBar.BaseItem)(this.removeItem)).GlobalItem = false;
            this.removeItem.Image = Dialogs2.Resources2.wrem16;
            this.removeItem.Image32 = Dialogs2.Resources2.wrem32;
            ((DevComponents.DotNetBar.BaseItem)(this.removeItem)).Name = Dialogs2.StringPool.GetString(353017);
            ((DevComponents.DotNetBar.BaseItem)(this.removeItem)).Text = Dialogs2.StringPool.GetString(352940);
            this.removeItem.TextE = Dialogs2.StringPool.GetString(353062);
            this.removeItem.TextN = Dialogs2.StringPool.GetString(353085);
            this.removeItem.Execute += this.RemoveItem_Execute;
            ((DevComponents.DotNetBar.BaseItem)(this.addItem)).GlobalItem = false;
            this.addItem.Image = Dialogs2.Resources2.wadd16;
            this.addItem.Image32 = Dialogs2.Resources2.wadd32;
            ((DevComponents.DotNetBar.BaseItem)(this.addItem)).Name = Dialogs2.StringPool.GetString(353114);
            ((DevComponents.DotNetBar.BaseItem)(this.addItem)).Text = Dialogs2.StringPool.GetString(353153);
            this.addItem.TextE = Dialogs2.StringPool.GetString(352971);
            this.addItem.TextN = Dialogs2.StringPool.GetString(352988);
            this.addItem.Execute += this.AddItem_Execute;
            this.grid.AllowFilter = false;
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            headerStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            headerStyle.BackColor = System.Drawing.SystemColors.Control;
            headerStyle.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            headerStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            headerStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            headerStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            headerStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = headerStyle;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            cellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            cellStyle.BackColor = System.Drawing.SystemColors.Window;
            cellStyle.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            cellStyle.ForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            cellStyle.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            cellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = cellStyle;
            this.grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.grid.Location = new System.Drawing.Point(0, 0);
            this.grid.MultiSelect = false;
            this.grid.Name = Dialogs2.StringPool.GetString(318929);
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(467, 316);
            this.grid.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(467, 374);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.bottomPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject(Dialogs2.StringPool.GetString(9451))));
            this.Name = Dialogs2.StringPool.GetString(1563120);
            this.Text = Dialogs2.StringPool.GetString(1563161);
            this.FormClosing += this.Form_FormClosing;
            this.FormClosed += this.Form_FormClosed;
            this.Load += this.Form_Load;
            this.Resize += this.Form_Resize;
            this.bottomPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The explicit IExternalForm member forwards to the form's own Close, so closing through
        /// the interface also runs the FormClosing prompt.
        /// </summary>
        void RennoRio.Interfaces.IExternalForm.Close()
        {
            this.Close();
        }

        /// <summary>
        /// Reads and writes the form's Name through the interface.
        /// </summary>
        string RennoRio.Interfaces.IExternalForm.Name
        {
            get
            {
                return this.Name;
            }

            set
            {
                this.Name = value;
            }
        }
    }
}
