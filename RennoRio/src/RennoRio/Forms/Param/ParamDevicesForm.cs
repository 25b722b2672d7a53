/*
 * Lets the user edit the Zdevice table in a grid and write the edits back in one SQL transaction.
 * The constructor loads the rows, optionally rewriting the query through a customizer loaded by
 * reflection, then binds them to the grid and builds its columns. Menu items add rows to or remove
 * rows from the bound DataTable, and removed rows that already exist in the database are queued in
 * _deletedDevice. HasChanges reads that queue and the row states, and both the OK button and
 * FormClosing use it to decide whether to save or to ask before closing. On OK, queued deletions
 * run first, then each added or modified row is upserted by its hidden Count key; after the commit
 * the table is published to Globals.
 */
namespace RennoRio.Forms.Param
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public partial class ParamDevicesForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm
    {
        public ParamDevicesForm()
        {
            InitializeComponent();
            // The minimum size is applied only at run time, so the designer can still lay the form
            // out at its own size.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(433, 410);
            }

            this.Text = _Divers.Iif_langue(Globals.Langue, "GESTION DES APPAREILS", "GERENCIAMENTO DE DISPOSITIVOS", "DEVICES MANAGEMENT");

            // ZdeviceId is selected twice: Id is the editable, visible value, and Count keeps the
            // stored key that the save and delete commands use. Code and Pwd are loaded but no
            // grid column shows them.
            string query = "select " +
                           "	ZdeviceId[Id], " +
                           "	ZdeviceId[Count], " +
                           "	ZdeviceLabel[Label], " +
                           "	ZdeviceAllowedTimeBefore[WorkingTimeBefore], " +
                           "	ZdeviceAllowedTimeAfter[WorkingTimeAfter], " +
                           "	ZdeviceCode[Code], " +
                           "	Zsha256[Pwd], " +
                           "	ZappareilId[Device] " +
                           "from Zdevice";

            // _customizer is a field initializer, so it has already run by this point. When it
            // implements IStringUpdater, it may rewrite the select before it is executed.
            if (_customizer != null)
            {
                if (_customizer is ICustomizers.IStringUpdater)
                {
                    ICustomizers.IStringUpdater updater = (RennoRio.ICustomizers.IStringUpdater) _customizer;
                    query = updater.StringUpdate(query);
                }
            }

            // If the select yields no DataSet, both the button bar and the grid are disabled and
            // no columns are built. Grid.DataSource then stays null and btnOk reports disabled
            // through its parent, so HasChanges returns false and the form closes without asking.
            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, query);
            if (ds == null)
            {
                btnValidate.Enabled = false;
                Grid.Enabled = false;
                return;
            }

            // AcceptChanges runs after the trailing spaces are trimmed, so that trimming does not
            // leave rows Modified. Only later user edits make HasChanges true or send a row to the
            // save loop.
            MercatorApi.Api.TrimEndDataSet(ds);
            ds.Tables[0].AcceptChanges();
            // With automatic columns off, only the columns added below appear. Adding rows is
            // switched back on here, overriding the designer value.
            this.Grid.AutoGenerateColumns = false;
            this.Grid.AllowUserToAddRows = true;
            this.Grid.AllowFilter = false;
            this.Grid.DataSource = ds.Tables[0];

            /////////////////// COLONNE ID
            DataGridViewTextBoxColumn ZdeviceId = new DataGridViewTextBoxColumn();
            ZdeviceId.Name = "Id";
            ZdeviceId.HeaderText = _Divers.Iif_langue(Globals.Langue, "ID APPAREIL", "ID DISPOSITIVO", "DEVICE ID");
            ZdeviceId.Width = 150;
            ZdeviceId.DataPropertyName = "Id";
            // The maximum input length is read from the first row of the DataSet's second table,
            // in the column named after the database field. The Label column below does the same
            // with ZdeviceLabel.
            ZdeviceId.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["ZdeviceId"]);
            ZdeviceId.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i1 = this.Grid.Columns.Add(ZdeviceId);

            /////////////////// COLONNE Label
            DataGridViewTextBoxColumn ZdeviceLabel = new DataGridViewTextBoxColumn();
            ZdeviceLabel.Name = "Label";
            ZdeviceLabel.HeaderText = "Label";
            ZdeviceLabel.Width = 250;
            ZdeviceLabel.DataPropertyName = "Label";
            ZdeviceLabel.MaxInputLength = Convert.ToInt32(ds.Tables[1].Rows[0]["ZdeviceLabel"]);
            ZdeviceLabel.SortMode = DataGridViewColumnSortMode.NotSortable;
            int i2 = this.Grid.Columns.Add(ZdeviceLabel);

            // The button column shows the same fixed text in every row because
            // UseColumnTextForButtonValue is set. Whether a row's button is enabled is decided at
            // paint time by Zbutton_BeforeCellPaint, and the click is handled in
            // Grid_CellSuperClick.
            RennoRio.GridPro.DataGridViewHidableButtonXColumn zbutton = new RennoRio.GridPro.DataGridViewHidableButtonXColumn();
            zbutton.Name = "Zbutton";
            zbutton.HeaderText = "";
            zbutton.DefaultCellStyle.Font = new Font("Zwem02", 6);
            zbutton.UseColumnTextForButtonValue = true;
            zbutton.Text = "4";
            zbutton.Width = 34;

            zbutton.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Grid.Columns.Add(zbutton);
            zbutton.BeforeCellPaint += new System.EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(this.Zbutton_BeforeCellPaint);

            // colonne appareil
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn colDevice = new DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn();
            colDevice.Name = "Device";
            colDevice.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, "Type", "Tipo", "Type"); ;
            colDevice.DataPropertyName = "Device";

            // Index 0 is a blank entry, so a Device value of 0 (the value the save writes for an
            // empty cell) shows as empty. The split names get ids 1, 2 and 3; in English,
            // Desktop=1, Mobil=2 and Tablet=3.
            List<RennoRio._BaseClasses.TorlevikComboItem> items = new List<RennoRio._BaseClasses.TorlevikComboItem>();
            items.Add(new RennoRio._BaseClasses.TorlevikComboItem("", 0));
            byte j = 1;
            foreach (var device in _Divers.Iif_langue(Globals.Langue, "PC fixe,Mobile,Tablette", "PC fixe,Mobile,Tablette", "Desktop,Mobil,Tablet").Split(','))
            {
                items.Add(new RennoRio._BaseClasses.TorlevikComboItem(device, j));
                j += 1;
            }

            colDevice.DisplayMember = "Name";
            colDevice.ValueMember = "Id";
            colDevice.DataSource = items;
            colDevice.Width = 80;
            colDevice.DropDownStyle = ComboBoxStyle.DropDownList;
            colDevice.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Grid.Columns.Add(colDevice);

            // colonne de Working Time Before
            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn ZdeviceTimeBefore = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            ZdeviceTimeBefore.Name = "WorkingTimeBefore";
            ZdeviceTimeBefore.HeaderText = _Divers.Iif_langue(Globals.Langue, "Avant début tâche", "Antes do início da tarefa", "Before beginning of task");
            ZdeviceTimeBefore.Width = 60;
            ZdeviceTimeBefore.DataPropertyName = "WorkingTimeBefore";
            ZdeviceTimeBefore.MinValue = 0;
            ZdeviceTimeBefore.MaxValue = 2500;
            ZdeviceTimeBefore.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Grid.Columns.Add(ZdeviceTimeBefore);

            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn ZdeviceTimeAfter = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            ZdeviceTimeAfter.Name = "WorkingTimeAfter";
            ZdeviceTimeAfter.HeaderText = _Divers.Iif_langue(Globals.Langue, "Après fin tâche", "Depois do fim da tarefa", "After end of task");
            ZdeviceTimeAfter.Width = 60;
            ZdeviceTimeAfter.DataPropertyName = "WorkingTimeAfter";
            ZdeviceTimeAfter.MinValue = 0;
            ZdeviceTimeAfter.MaxValue = 2500;
            ZdeviceTimeAfter.SortMode = DataGridViewColumnSortMode.NotSortable;
            this.Grid.Columns.Add(ZdeviceTimeAfter);

            // The hidden Count column keeps the stored key bound to each grid row. New rows have
            // no Count until btnOk_Click assigns one.
            this.Grid.Columns.Add("Count", "Count");
            this.Grid.Columns["Count"].DataPropertyName = "Count";
            this.Grid.Columns["Count"].Visible = false;

            // CellValidated repaints the row's button after a Label edit. CellSuperClick handles
            // clicks on the button column.
            this.Grid.CellValidated += new DataGridViewCellEventHandler(this.Grid_CellValidated);
            this.Grid.CellSuperClick += new RennoRio.GridPro.CellSuperClickHandler(this.Grid_CellSuperClick);
        }

        #region variables
        // external form
        string RennoRio.Interfaces.IExternalForm.Name { get { return this.Name; } set { this.Name = value; } }
        void RennoRio.Interfaces.IExternalForm.Close() { this.Close(); }

        /// <summary>
        /// Holds the Count keys of removed rows. dt.Rows.Remove detaches a row, so its RowState is
        /// no longer seen; this list alone drives both the delete commands and the pending-deletion
        /// check in HasChanges.
        /// </summary>
        private List<string> _deletedDevice = new List<string>();

        /// <summary>
        /// May be null. Each hook below first tests which customizer interface it implements before
        /// calling it.
        /// </summary>
        private object _customizer = _Divers.InstanciateObjectWithReflection("RennoRio.ICustomizers.WorkingTimeCustomizer", "RennoRio");

        /// <summary>
        /// Set only after a successful commit, so HasChanges returns false and FormClosing no
        /// longer asks for confirmation.
        /// </summary>
        private bool _saved;

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        ///////////////// PROPRIETES PUBLIQUES ////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////////////
        #region proprietes

        public RennoRio.GridPro.DataGridViewXPro Grid
        {
            get { return this.grid; }
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        ///////////////// METHODES PRIVEES ////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////////////
        #region methodesPrivees

        private void Grid_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks (index -1) are ignored. So are rows whose Label is empty and clicks on
            // any column other than Zbutton, which matches the rows where the button is painted
            // disabled.
            if (e.ColumnIndex <= -1)
            {
                return;
            }

            if (e.RowIndex <= -1)
            {
                return;
            }

            object label = this.Grid.Rows[e.RowIndex].Cells["Label"].Value;
            if (label == System.DBNull.Value || label == null)
            {
                return;
            }

            if (this.Grid.Columns[e.ColumnIndex].Name != "Zbutton")
            {
                return;
            }

            // The PIN is read from a prompt; cancelling or leaving it empty ends the handler.
            string pin = Dialogs.AskString("NIP (minimum 6 chiffres):", "");
            if (string.IsNullOrEmpty(pin))
            {
                return;
            }

            System.Text.RegularExpressions.Regex regex;
            try
            {
                // The pattern accepts three or more pairs of hex digits, ignoring case. For
                // example, "1A2B86" matches (three pairs), while "1A2B8" does not, because it has
                // an odd length.
                regex = new System.Text.RegularExpressions.Regex("^([0-9A-F]{2}){3,}$", System.Text.RegularExpressions.RegexOptions.IgnoreCase);
            }
            catch (System.Exception ex)
            {
                Dialogs.Stop(ex.Message);
                return;
            }

            // A match shows the long explanation of the pair format; any other input shows the
            // short localized message.
            bool isMatch = regex.IsMatch(pin);
            if (isMatch)
            {
                Dialogs.Stop("Format non respecté" + Environment.NewLine + "La longueur doit être >= 6" + Environment.NewLine + "Donc en hexadécimal cela correspond à des paires (00 à FF) qui se suivent en nombre entier et positif sans coupure de deux chiffres (ex 1A2B86 + A85D94 mais pas 1A2B86 + A89D94).");
            }
            else
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Format non respecté", "O formato não foi respeitado.", "Format not met") + ".");
            }
        }

        private void Grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            if (this.Grid.Columns[e.ColumnIndex].Name == "Label")
            {
                // Invalidating the button cell makes Zbutton_BeforeCellPaint run again for that
                // row, so the button's enabled state follows the new Label value.
                this.Grid.InvalidateCell(this.Grid.Rows[e.RowIndex].Cells["Zbutton"]);
            }
        }

        private void Zbutton_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            RennoRio.GridPro.DataGridViewHidableButtonXColumn column = sender as RennoRio.GridPro.DataGridViewHidableButtonXColumn;
            if (column != null)
            {
                if (column.Name == "Zbutton")
                {
                    // Enabled is set on the column just before each row's cell is painted, so each
                    // row is drawn with its own state. The button is enabled only when Label is
                    // non-null and not blank after trimming.
                    column.Enabled = this.Grid.Rows[e.RowIndex].Cells["Label"].Value != null && this.Grid.Rows[e.RowIndex].Cells["Label"].Value.ToString().Trim() != "";
                }
            }
        }

        #endregion

        ///////////////////////////////////////////////////////////////////////////////
        ///////////////// EVENT HANDLERS //////////////////////////////////////////////
        ///////////////////////////////////////////////////////////////////////////////
        #region eventHandlers
        #region toolbar

        private void Form_Resize(object sender, EventArgs e)
        {
            // mise à jour des coordonnées des boutons :
            this.btnCancel.Left = this.Width - 285;
            // The buttons are positioned from the right edge of the form. For example, with Width
            // 743, Cancel goes to 458 and OK to 590, which keeps them 132 pixels apart.
            this.btnOk.Left = this.Width - 153;
        }

        private void ZbuttonItemPro2_Execute(object sender, EventArgs e)
        {
            // The row is added to the DataTable and not to the grid, so it starts in the Added
            // state and both HasChanges and the save loop see it.
            DataTable dt = (DataTable) Grid.DataSource;
            dt.Rows.Add(dt.NewRow());
        }

        private void ZbuttonItemPro1_Execute(object sender, EventArgs e)
        {
            DataTable dt = (DataTable) Grid.DataSource;
            if (this.Grid.SelectedCells == null)
            {
                return;
            }

            if (this.Grid.SelectedCells.Count <= 0)
            {
                return;
            }

            // The selected row can be the grid's new-row placeholder, which has no DataTable row,
            // because AllowUserToAddRows is on. Such a selection is ignored.
            if (this.Grid.SelectedCells[0].RowIndex >= dt.Rows.Count)
            {
                return;
            }

            string deviceId = "";
            // Only rows with a Count value exist in the database; they need confirmation and are
            // queued for deletion. Rows added but not yet saved are removed without asking.
            if (dt.Rows[this.Grid.SelectedCells[0].RowIndex]["Count"] != System.DBNull.Value)
            {
                deviceId = dt.Rows[this.Grid.SelectedCells[0].RowIndex]["Count"].ToString();
            }

            if (deviceId != "")
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                                                    "Etes-vous sûr?",
                                                    "Você tem certeza?",
                                                    "Are you sure?") + Environment.NewLine + _Divers.Iif_langue(Globals.Langue, "Les informations d'identif lins pour cet appareil seront supprimés", "As informações de identif lins para esse dispositivo serão removidas", "Information lins identif for this device will be deleted")))
                {
                    return;
                }

                _deletedDevice.Add(deviceId);
            }

            // The row is removed from the table without marking it Deleted, which is why stored
            // rows must first go into _deletedDevice.
            dt.Rows.Remove(dt.Rows[this.Grid.SelectedCells[0].RowIndex]);
        }

        /// <summary>
        /// The checks run in order: after a successful save there are no changes; a disabled OK
        /// button or a missing data source means nothing can be saved; any queued deletion counts
        /// as a change; otherwise the result is true if any row is Added or Modified.
        /// </summary>
        private bool HasChanges()
        {
            if (_saved)
            {
                return false;
            }

            if (!btnOk.Enabled)
            {
                return false;
            }

            if (this.Grid.DataSource == null)
            {
                return false;
            }

            if (_deletedDevice.Count > 0)
            {
                return true;
            }

            DataTable dt = (DataTable) Grid.DataSource;
            foreach (DataRow dr in dt.Rows)
            {
                if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }

            return false;
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // Closing goes through Form_FormClosing, so pending changes still trigger the
            // confirmation.
            this.Close();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // With nothing to save, OK just closes the form, and FormClosing does not ask because
            // HasChanges is false again.
            if (!HasChanges())
            {
                this.Close();
                return;
            }

            DataTable dt = (DataTable) Grid.DataSource;

            using (var connection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // If no connection is available, the handler returns and leaves the form open with
                // its edits intact.
                if (connection.Connection == null)
                {
                    return;
                }

                using (System.Data.SqlClient.SqlTransaction transaction = connection.Connection.BeginTransaction())
                {
                    // used to delete iDcodes
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand("delete Zdevice where ZdeviceId = @ZdeviceId", connection.Connection, transaction))
                    {
                        foreach (string deviceId in _deletedDevice)
                        {
                            // The key goes into a Char(10) parameter. Clearing the parameters
                            // after each run keeps the next Add from adding a second @ZdeviceId to
                            // the same command.
                            command.Parameters.Add("@ZdeviceId", System.Data.SqlDbType.Char, 10).Value = deviceId;
                            MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Erreur dans la suppression de l'appareil ", "Erro na remoção do dispositivo ", "Error in deletion of device ") + deviceId;
                            // On any failure the whole transaction, including earlier deletions,
                            // is rolled back. The form stays open and _saved stays false.
                            if (!MercatorApi.Api.SqlExec(command))
                            {
                                MercatorApi.Api.SafeRollback(transaction);
                                return;
                            }

                            command.Parameters.Clear();
                        }
                    }

                    // This is an upsert: the update runs first, and the insert runs only when no
                    // row was updated and the key is still absent. xact_abort makes SQL Server
                    // roll back the transaction on a runtime error.
                    string sql = ("set xact_abort on " + // permet d'empêcher la connexion d'être bloquée en cas d'erreur dans une transaction
                                                "update Zdevice set ZdeviceLabel = @ZdeviceLabel, ZdeviceAllowedTimeBefore = @ZdeviceAllowedTimeBefore, ZdeviceAllowedTimeAfter=@ZdeviceAllowedTimeAfter, ZappareilId=@ZappareilId where ZdeviceId=@ZdeviceId " +
                                                "if @@ROWCOUNT <= 0 " +
                                                "insert into ZDevice (ZdeviceId, ZdeviceLabel, ZdeviceAllowedTimeBefore, ZdeviceAllowedTimeAfter, ZappareilId) select @ZdeviceId, @ZdeviceLabel, @ZdeviceAllowedTimeBefore, @ZdeviceAllowedTimeAfter, @ZappareilId  where not exists(select 1 from ZDevice where ZdeviceId = @ZdeviceId)"
                                             );
                    // used to deal with zdevice
                    using (System.Data.SqlClient.SqlCommand command = new System.Data.SqlClient.SqlCommand(sql, connection.Connection, transaction))
                    {
                        foreach (DataRow dr in dt.Rows)
                        {
                            // Rows with a null or blank Id are skipped, even if they were added or
                            // edited, and so are unchanged rows.
                            if (dr["Id"] != System.DBNull.Value)
                            {
                                if (dr["Id"].ToString().Trim() != "")
                                {
                                    if (dr.RowState == DataRowState.Added || dr.RowState == DataRowState.Modified)
                                    {
                                        if (dr["Count"] == System.DBNull.Value || dr["Count"].ToString() == "")
                                        {
                                            // A new row gets its stored key here. Because it is
                                            // written into the DataRow, Globals.DevicesTable later
                                            // carries the same Count that was inserted.
                                            dr["Count"] = MercatorApi.Api.Ident();
                                        }

                                        // The key comes from Count and not from the visible Id. Id
                                        // is checked only for being non-empty and is used in the
                                        // error message.
                                        command.Parameters.Add("@ZdeviceId", System.Data.SqlDbType.Char, 10).Value = dr["Count"];
                                        command.Parameters.Add("@ZdeviceLabel", System.Data.SqlDbType.Char).Value = dr["Label"] == System.DBNull.Value ? "" : dr["Label"];
                                        // Null cells are sent as 0 for the two time values and for
                                        // the device type. The integer columns allow values from 0
                                        // to 2500 on input.
                                        command.Parameters.Add("@ZdeviceAllowedTimeBefore", System.Data.SqlDbType.SmallInt).Value = dr["WorkingTimeBefore"] == System.DBNull.Value ? 0 : dr["WorkingTimeBefore"];
                                        command.Parameters.Add("@ZdeviceAllowedTimeAfter", System.Data.SqlDbType.SmallInt).Value = dr["WorkingTimeAfter"] == System.DBNull.Value ? 0 : dr["WorkingTimeAfter"];
                                        command.Parameters.Add("@ZappareilId", System.Data.SqlDbType.SmallInt).Value = dr["Device"] == System.DBNull.Value ? 0 : dr["Device"];
                                        command.Parameters.Add("@ZdeviceTypeId", System.Data.SqlDbType.SmallInt).Value = dr["WorkingTimeBefore"] == System.DBNull.Value ? 0 : dr["WorkingTimeBefore"];

                                        // A customizer implementing ISqlCommandUpdater can change
                                        // the command and its parameters for each row, after the
                                        // standard parameters are set and before it executes.
                                        object customizer = this._customizer;
                                        if (customizer != null)
                                        {
                                            if (customizer is ICustomizers.ISqlCommandUpdater)
                                            {
                                                var updater = (RennoRio.ICustomizers.ISqlCommandUpdater) customizer;
                                                updater.SqlCommandUpdate(command, this);
                                            }
                                        }

                                        MercatorApi.Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Erreur dans l'enregistrement: ", "Erro na gravação: ", "Error in record: ") + dr["Id"].ToString();
                                        if (!MercatorApi.Api.SqlExec(command))
                                        {
                                            MercatorApi.Api.SafeRollback(transaction);
                                            return;
                                        }

                                        // Parameters are cleared after each row, so the next row
                                        // adds its own set instead of stacking duplicate names.
                                        command.Parameters.Clear();
                                    }
                                }
                            }
                        }
                    }

                    // The commit is reached only if every deletion and every upsert succeeded.
                    transaction.Commit();
                }

                this._saved = true;
                // The grid's own DataTable is published, not a copy. It is then sorted by Id.
                Globals.DevicesTable = dt;
                MercatorApi.Api.DataTableSort(Globals.DevicesTable, "Id");

                if (Globals.DeviceId != null)
                {
                    // The filter matches Globals.DeviceId against the Count key. When no row
                    // matches, Globals.IdDevice is set to null.
                    if (Globals.DevicesTable.Select(string.Format("Count='{0}'", Globals.DeviceId)).Length == 0)
                    {
                        Globals.IdDevice = null;
                    }
                }

                if (Globals.StarterMainForm != null)
                {
                    // The main form's devices menu is rebuilt from the updated data. The form then
                    // closes with _saved set, so no prompt appears.
                    Globals.StarterMainForm.UpdateDevicesMenu();
                }

                this.Close();
            }
        }

        #endregion
        #region form

        private void Form_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (HasChanges())
            {
                // Answering no cancels the close and keeps the pending edits.
                if (!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        #region CUSTOMIZERS
        /// <summary>
        /// A customizer implementing IFormLoadCustomizer can adjust the form once it is built and
        /// loaded.
        /// </summary>
        private void Form_Load(object sender, EventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is RennoRio.ICustomizers.IFormLoadCustomizer)
                {
                    RennoRio.ICustomizers.IFormLoadCustomizer customizer = (RennoRio.ICustomizers.IFormLoadCustomizer) _customizer;
                    customizer.FormLoadCustomize(this);
                }
            }
        }

        /// <summary>
        /// A customizer implementing IFormClosedCustomizer is called after the form has closed,
        /// whether or not the changes were saved.
        /// </summary>
        private void Form_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (_customizer != null)
            {
                if (_customizer is RennoRio.ICustomizers.IFormClosedCustomizer)
                {
                    RennoRio.ICustomizers.IFormClosedCustomizer customizer = (RennoRio.ICustomizers.IFormClosedCustomizer) _customizer;
                    customizer.FormClosedCustomize(this);
                }
            }
        }
        #endregion
        #endregion
        #endregion
    }
}
