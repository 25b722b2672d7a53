/*
 * Edits one accounting exercise and its periods. The exercise is a row of CptaExercices, shown in
 * bound header fields, and the periods are rows of CptaExercicesPeriodes whose Rang equals the
 * exercise Num, shown in a grid. Load reads both tables into one DataSet, and the grid and menu
 * commands change Tables[1] in memory. CheckData validates the data before Save writes the header,
 * replaces each period and deletes stored periods no longer in the grid. Standalone use opens its
 * own connection and commits its own transaction. Built with a caller's connection and
 * transaction, the OK button saves on those and leaves commit or rollback to the caller.
 * RenumberRows keeps each period's Num equal to its row position from 0, and Save's final DELETE
 * relies on that.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using MercatorTunnel;
using MercatorController;
using System.Linq;

namespace RennoRio.Forms.Accounting
{
    /// <summary>
    /// The three-argument constructor picks external mode when it is given a connection; the
    /// one-argument constructor always gives standalone mode.
    /// </summary>
    public class AccountingExercicesForm : _BaseClasses.BaseForm, Interfaces.IExternalModalForm
    {
        #region Variables

        /// <summary>
        /// Num of the exercise to load and save; it is sent as a TinyInt parameter, so it must fit
        /// 0 to 255.
        /// </summary>
        private Int32 exerciseNum;
        /// <summary>
        /// Caller's connection in external mode and null in standalone mode. Load and
        /// OkButton_Click use it, while SaveCloseButton_Click always opens its own connection.
        /// </summary>
        private MercatorApi.MercatorSqlConnection connection;
        /// <summary>
        /// Caller's transaction, passed to the load query and to Save from the OK button; this form
        /// never commits it.
        /// </summary>
        private SqlTransaction transaction;
        /// <summary>
        /// True when a connection was passed in; it switches the form to the OK/Cancel layout and
        /// the caller-owned transaction.
        /// </summary>
        private bool isExternal;
        /// <summary>
        /// Computed only in external mode and false otherwise; it decides where the grid and period
        /// buttons sit and whether the form narrows.
        /// </summary>
        private bool isNewExercise;
        /// <summary>
        /// Tables[0] holds the exercise row, of which only Rows[0] is used, and Tables[1] holds the
        /// period rows, in the order of the two SELECTs in Load.
        /// </summary>
        private System.Data.DataSet dataSet;
        /// <summary>
        /// Suffixes of the six Periodes_ columns, in one order that names the grid check-box
        /// columns, the z parameters in Save and the defaults in Grid_DefaultValuesNeeded.
        /// </summary>
        private string[] periodFlags;
        /// <summary>
        /// isLocked and isClosed start true, so the form counts as read-only until Load reads
        /// Verrou and Clos; if Load stops early, HasChanges stays false.
        /// </summary>
        private bool isLocked = true;
        private bool isClosed = true;
        /// <summary>
        /// Set by delete and clear because DataRowCollection.Remove and Clear drop rows outright
        /// instead of marking them Deleted, so HasChanges cannot see them through RowState.
        /// </summary>
        private bool rowsDeleted;
        /// <summary>
        /// Set just before a save path closes the form, so FormClosing does not ask about changes
        /// that were just written.
        /// </summary>
        private bool isSaved;

        /// <summary>
        /// These items are added to the grid's context menu in Load only when the exercise is not
        /// locked, and stay null otherwise.
        /// </summary>
        private ToolStripSeparator menuSeparator;
        private ToolStripMenuItem menuYes;
        private ToolStripMenuItem menuNo;

        private System.ComponentModel.IContainer components;
        private BoutonsPro.BleuPro buttonBar;
        private BoutonsPro.ButtonXPro saveCloseButton;
        private BoutonsPro.ButtonXPro cancelCloseButton;
        private BoutonsPro.ButtonXPro createPeriodsButton;
        private BoutonsPro.ButtonXPro gridButton;
        private BoutonsPro.ButtonItemPro deleteRowItem;
        private BoutonsPro.ButtonItemPro insertRowItem;
        private BoutonsPro.ButtonItemPro addRowItem;
        /// <summary>
        /// Hides Form.CancelButton with a button field of the same name; the constructor casts to
        /// Form to set the real dialog cancel button.
        /// </summary>
        internal new DevComponents.DotNetBar.ButtonX CancelButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private _BaseClasses.TorlevikLabelX indexLabel;
        private _BaseClasses.BindableIntegerInput indexInput;
        private _BaseClasses.TorlevikLabelX libelleLabel;
        private _BaseClasses.BindableTextBox libelleTextBox;
        private _BaseClasses.TorlevikLabelX fromLabel;
        private _BaseClasses.BindableDateTimeBox dateDebutBox;
        private _BaseClasses.BindableDateTimeBox dateFinBox;
        private _BaseClasses.TorlevikLabelX toLabel;
        private RennoRio.GridPro.DataGridViewXPro grid;
        private BoutonsPro.ButtonItemPro clearItem;

        #endregion


        /// <summary>
        /// Standalone mode: with no connection or transaction, Load and the save button open their
        /// own.
        /// </summary>
        public AccountingExercicesForm(Int32 num)
            : this(num, null, null)
        {
        }

        public AccountingExercicesForm(Int32 num, MercatorApi.MercatorSqlConnection connection, SqlTransaction transac)
        {
            this.exerciseNum = num;
            this.connection = connection;
            this.transaction = transac;

            this.isExternal = (connection != null);
            if (this.isExternal)
            {
                // A new exercise is one for which Globals.CptaComboExercices has no row with this
                // Num.
                this.isNewExercise = (Globals.CptaComboExercices.Select("Num=" + num.ToString()).Length == 0);
            }

            this.periodFlags = new string[] { "1", "2", "3", "4", "P", "N" };

            this.InitializeComponent();

            this.Text = _Divers.Iif_langue(Globals.Langue, "Création d'exercice comptable", "AccountingExercicesForm.Text2", "Création d'exercice comptable");

            if (this.isExternal)
            {
                if (this.isNewExercise)
                {
                    // For a new exercise in external mode, gridButton and createPeriodsButton move
                    // off the button bar, which is hidden next, onto the form just above the OK
                    // button, so they stay usable.
                    this.gridButton.Parent = this;
                    this.gridButton.Top = this.okButton.Top - 10;
                    this.createPeriodsButton.Parent = this;
                    this.createPeriodsButton.Top = this.okButton.Top - 10;
                }
                this.buttonBar.Visible = false;
                this.okButton.Visible = true;
                this.CancelButton.Visible = true;
                this.CancelButton.Text = Api.Iif_langue(Globals.Langue, 1);
                // The button's Cancel result plus the form's own CancelButton, set through the
                // cast past the hiding field, make Esc and this button close the dialog with
                // Cancel.
                this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                ((System.Windows.Forms.Form)this).CancelButton = this.CancelButton;
            }

            if (Globals.StyleName == "CPTA" || Globals.StyleName == "AGAP")
            {
                this.DrawLineBelowCaption = true;
            }
        }

        /// <summary>
        /// Reads the exercise and its periods, falls back to a default exercise row, applies the
        /// locked and closed states, binds the header controls and builds the grid columns and
        /// context menu, in that order.
        /// </summary>
        private void AccountingExercicesForm_Load(object sender, System.EventArgs e)
        {
            buttonBar.AutomateLayout();

            MercatorApi.MercatorSqlConnection sqlConnection;
            if (connection == null)
            {
                // Standalone mode opens a connection from Globals.RepDataValue. If it has no
                // Connection the method returns, leaving dataSet null and the grid without a
                // source.
                sqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true);
                if (sqlConnection.Connection == null)
                {
                    sqlConnection.Dispose();
                    return;
                }
            }
            else
            {
                sqlConnection = this.connection;
            }

            // Two result sets in one command: the exercise row, then its periods ordered by Num,
            // which becomes the row order of Tables[1] and so the grid order.
            string commandText = "SELECT * FROM CptaExercices WHERE Num=@Num ORDER BY DateDebut;SELECT * FROM CptaExercicesPeriodes WHERE Rang=@Num ORDER BY Num";
            using (SqlCommand sqlCommand = new SqlCommand(commandText, sqlConnection.Connection))
            {
                this.dataSet = Api.Zselect(sqlConnection.Connection, sqlCommand, new MercatorApi.MercatorSqlParam[] { new MercatorApi.MercatorSqlParam("Num", this.exerciseNum, SqlDbType.TinyInt) }, this.transaction, true);
            }
            // Only a connection this method opened is closed; a caller's connection stays open for
            // its transaction.
            if (connection == null)
            {
                sqlConnection.Connection.Close();
                sqlConnection.Dispose();
            }

            // A failed query leaves the form with its save commands disabled.
            if (this.dataSet == null)
            {
                buttonBar.Enabled = false;
                this.okButton.Enabled = false;
                return;
            }

            MercatorApi.Api.TrimEndDataSet(this.dataSet);

            // With no stored exercise row, a default is built for the current calendar year and
            // always numbered 1, whatever exerciseNum was. In year Y it is labelled "Y", runs 1
            // Jan Y to 31 Dec Y, and is open and unlocked.
            if (this.dataSet.Tables[0].Rows.Count == 0)
            {
                System.Data.DataRow newRow = this.dataSet.Tables[0].NewRow();
                newRow["Num"] = 1;
                newRow["Libelle"] = System.DateTime.Today.Year.ToString();
                newRow["DateDebut"] = new System.DateTime(System.DateTime.Today.Year, 1, 1);
                newRow["DateFin"] = new System.DateTime(System.DateTime.Today.Year, 12, 31);
                newRow["Clos"] = false;
                newRow["Verrou"] = false;
                this.dataSet.Tables[0].Rows.Add(newRow);
            }
            // AcceptChanges marks every loaded or defaulted row Unchanged, so HasChanges reports
            // only edits made after this point.
            this.dataSet.AcceptChanges();

            this.isLocked = System.Convert.ToBoolean(this.dataSet.Tables[0].Rows[0]["Verrou"]);
            this.isClosed = System.Convert.ToBoolean(this.dataSet.Tables[0].Rows[0]["Clos"]);
            // A locked exercise disables the label and saving. A closed or locked one freezes the
            // dates and grid operations. Only an editable exercise re-checks createPeriodsButton
            // when a header date changes.
            if (this.isLocked)
            {
                this.okButton.Enabled = false;
                this.saveCloseButton.Enabled = false;
                this.libelleTextBox.Enabled = false;
            }
            if (this.isClosed || this.isLocked)
            {
                this.gridButton.Enabled = false;
                this.dateDebutBox.ReadOnly = true;
                this.dateFinBox.ReadOnly = true;
                this.createPeriodsButton.Enabled = false;
            }
            else
            {
                this.dateDebutBox.ValueChanged += this.DateBox_ValueChanged;
                this.dateFinBox.ValueChanged += this.DateBox_ValueChanged;
            }

            // Only direct children of the form bind to the exercise row; controls inside buttonBar
            // are not visited.
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                if (control is Interfaces.IBindableControl)
                {
                    ((RennoRio.Interfaces.IBindableControl)control).CreateBinding(this.dataSet.Tables[0]);
                }
            }

            this.grid.AllowRupture = false;
            this.grid.AllowFilter = false;
            this.grid.AutoGenerateColumns = false;
            // Users can type new rows only on an open, unlocked exercise; Grid_DefaultValuesNeeded
            // fills such rows.
            this.grid.AllowUserToAddRows = (!this.isClosed && !this.isLocked);
            this.grid.DataSource = this.dataSet.Tables[1];
            this.grid.RemoveDbNullBeforeValidated = true;
            this.grid.ColumnsSortable = false;
            this.grid.AutoGrayReadOnlyColumns = true;
            this.grid.DelKeyClearCell = true;
            this.grid.AllowUserToOrderColumns = false;
            this.grid.AllowUserToResizeColumns = false;
            this.grid.AllowUserToResizeRows = false;
            // Num is read-only in the grid because RenumberRows assigns it.
            this.grid.Columns.Add("Num", _Divers.Iif_langue(Globals.Langue, "N°", "#", "#"));
            this.grid.Columns["Num"].Width = 30;
            this.grid.Columns["Num"].DataPropertyName = "Num";
            this.grid.Columns["Num"].ReadOnly = true;
            this.grid.Columns["Num"].DefaultCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            this.grid.Columns.Add("Libelle", _Divers.Iif_langue(Globals.Langue, "Libellé", "Label", "Label"));
            this.grid.Columns["Libelle"].Width = 90;
            this.grid.Columns["Libelle"].DataPropertyName = "Libelle";
            this.grid.Columns["Libelle"].ReadOnly = this.isLocked;
            DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn dataGridViewDateTimeInputColumn = new DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn();
            dataGridViewDateTimeInputColumn.Name = "DateDebut";
            dataGridViewDateTimeInputColumn.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            dataGridViewDateTimeInputColumn.MinDate = new System.DateTime(1900, 1, 1);
            dataGridViewDateTimeInputColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Début", "Début", "Start");
            dataGridViewDateTimeInputColumn.Width = 91;
            dataGridViewDateTimeInputColumn.DataPropertyName = "DateDebut";
            dataGridViewDateTimeInputColumn.ButtonDropDown.Visible = (!this.isLocked && !this.isClosed);
            dataGridViewDateTimeInputColumn.ReadOnly = (this.isLocked || this.isClosed);
            dataGridViewDateTimeInputColumn.AutoAdvance = true;
            this.grid.Columns.Add(dataGridViewDateTimeInputColumn);
            DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn dataGridViewDateTimeInputColumn2 = new DevComponents.DotNetBar.Controls.DataGridViewDateTimeInputColumn();
            dataGridViewDateTimeInputColumn2.Name = "DateFin";
            dataGridViewDateTimeInputColumn2.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            dataGridViewDateTimeInputColumn2.MinDate = new System.DateTime(1900, 1, 1);
            dataGridViewDateTimeInputColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Fin", "End", "End");
            dataGridViewDateTimeInputColumn2.Width = 91;
            dataGridViewDateTimeInputColumn2.DataPropertyName = "DateFin";
            dataGridViewDateTimeInputColumn2.ButtonDropDown.Visible = (!this.isLocked && !this.isClosed);
            dataGridViewDateTimeInputColumn2.ReadOnly = (this.isLocked || this.isClosed);
            dataGridViewDateTimeInputColumn2.AutoAdvance = true;
            this.grid.Columns.Add(dataGridViewDateTimeInputColumn2);
            // One check-box column per periodFlags entry, named Periodes_ plus the flag and bound
            // to the table column of that name. N is shown only when Globals.OptionsValue contains
            // "IMM", P gets the exercise header, and 1 to 4 get headers built by xLibTypeDoc per
            // language. Check boxes are read-only only when locked, so a closed exercise can still
            // toggle them.
            foreach (string text in this.periodFlags)
            {
                Dialogs2.CheckBoxColumn checkBoxColumn = new Dialogs2.CheckBoxColumn();
                checkBoxColumn.Name = "Periodes_" + text;
                if (text == "N")
                {
                    checkBoxColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Records", "Records", "Records");
                    checkBoxColumn.Visible = Globals.OptionsValue.Contains("IMM");
                }
                else
                {
                    if (text == "P")
                    {
                        checkBoxColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Exercice", "Exercise", "Exercise");
                    }
                    else
                    {
                        int periode = Int32.Parse(text);
                        checkBoxColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Passer au " + MercatorController.xFunctions.xLibTypeDoc("Periodes", periode, ApiLangues.F), MercatorController.xFunctions.xLibTypeDoc("Periodes", periode, ApiLangues.E) + " to ", MercatorController.xFunctions.xLibTypeDoc("Periodes", periode, ApiLangues.D), MercatorController.xFunctions.xLibTypeDoc("Periodes", periode, ApiLangues.N));
                    }
                }
                checkBoxColumn.CheckValueChecked = true;
                checkBoxColumn.CheckValueUnchecked = false;
                checkBoxColumn.DataPropertyName = checkBoxColumn.Name;
                checkBoxColumn.Width = 60;
                checkBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                checkBoxColumn.ReadOnly = isLocked;
                this.grid.Columns.Add(checkBoxColumn);
            }
            // The hidden Rang column carries the exercise Num for rows added in the grid.
            this.grid.Columns.Add("Rang", "Rang");
            this.grid.Columns["Rang"].DataPropertyName = "Rang";
            this.grid.Columns["Rang"].Visible = false;
            this.grid.DefaultValuesNeeded += this.Grid_DefaultValuesNeeded;
            // Row count changes re-check createPeriodsButton only while the exercise is editable;
            // the call here sets its first state from the loaded rows.
            if (!this.isLocked && !this.isClosed)
            {
                this.grid.RowsAdded += this.Grid_RowsAdded;
                this.grid.RowsRemoved += this.Grid_RowsRemoved;
                this.UpdateCreatePeriodsButton();
            }
            this.grid.OnStandardColumnsCreated();
            // Without the IMM option the Records column is hidden, so an existing exercise's form
            // narrows by 61 and the OK and Cancel buttons move left by 30.
            if (!Globals.OptionsValue.Contains("IMM") && !this.isNewExercise)
            {
                this.Width -= 61;
                this.okButton.Left -= 30;
                this.CancelButton.Left -= 30;
            }
            // The Yes and No items set a whole check-box column at once. The handlers below read
            // CurrentCell to find that column.
            if (!this.isLocked)
            {
                this.grid.RightClickSelectCell = true;
                this.menuSeparator = new ToolStripSeparator();
                this.menuYes = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Oui", "Yes", "Oui"));
                this.menuYes.Name = "cb55117c3b889d746b01fc64c0a07baf6";
                this.menuYes.Click += this.MenuYesNo_Click;
                this.menuNo = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, "Non", "No", "Non"));
                this.menuNo.Name = "ce3ec47731ee666d868e7069cdbebb0c3";
                this.menuNo.Click += this.MenuYesNo_Click;
                this.grid.ContextMenuStripGrid.Items.AddRange(new ToolStripItem[] { this.menuSeparator, this.menuYes, this.menuNo });
                this.grid.ContextMenuStripGrid.Opening += this.ContextMenuStripGrid_Opening;
            }
        }

        private void ContextMenuStripGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The items show only when the current cell lies in a Periodes_ column that is not
            // read-only.
            bool flag = this.grid.CurrentCell != null && this.grid.Columns[this.grid.CurrentCell.ColumnIndex].Name.StartsWith("Periodes_") && !this.grid.Columns[this.grid.CurrentCell.ColumnIndex].ReadOnly;
            this.menuSeparator.Visible = flag;
            this.menuYes.Visible = flag;
            this.menuNo.Visible = flag;
        }

        private void MenuYesNo_Click(object sender, System.EventArgs e)
        {
            ToolStripMenuItem toolStripMenuItem = (ToolStripMenuItem)sender;
            // The items are told apart by menuNo's Name string; any sender without it in its Name
            // sets true.
            bool flag = !toolStripMenuItem.Name.Contains("ce3ec47731ee666d868e7069cdbebb0c3");
            // Writes every period row in the current cell's column, not only the selected row.
            foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
            {
                dataRow[this.grid.Columns[this.grid.CurrentCell.ColumnIndex].Name] = flag;
            }
        }

        /// <summary>
        /// Runs for every close, including Close calls from the buttons; with unsaved changes a
        /// yes/no prompt appears, and No keeps the form open.
        /// </summary>
        private void AccountingExercicesForm_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (this.HasChanges() && !Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 8)))
            {
                e.Cancel = true;
            }
        }

        private void Grid_RowsRemoved(object sender, System.Windows.Forms.DataGridViewRowsRemovedEventArgs e)
        {
            this.UpdateCreatePeriodsButton();
        }

        private void Grid_RowsAdded(object sender, System.Windows.Forms.DataGridViewRowsAddedEventArgs e)
        {
            this.UpdateCreatePeriodsButton();
        }

        private void Grid_DefaultValuesNeeded(object sender, System.Windows.Forms.DataGridViewRowEventArgs e)
        {
            // Rang comes from the exercise row and Num from the grid's row count, which includes
            // the new row. With three periods the count is 4 and the new Num is 3, matching
            // RenumberRows' numbering from 0.
            e.Row.Cells["Rang"].Value = this.dataSet.Tables[0].Rows[0]["Num"];
            e.Row.Cells["Num"].Value = this.grid.Rows.Count - 1;
            e.Row.Cells["Libelle"].Value = "";
            DateTime dateTime;
            // A count of 1 means the new row is the only one, so it starts on the exercise start;
            // otherwise it starts the day after the last period ends.
            if (this.grid.Rows.Count == 1)
            {
                dateTime = System.Convert.ToDateTime(this.dataSet.Tables[0].Rows[0]["DateDebut"]);
            }
            else
            {
                System.DateTime dateTime2 = System.Convert.ToDateTime(this.dataSet.Tables[1].Rows[this.dataSet.Tables[1].Rows.Count - 1]["DateFin"]);
                dateTime = dateTime2.AddDays(1.0);
            }
            e.Row.Cells["DateDebut"].Value = dateTime;
            // The end is one month later less one day. 1 Mar gives 31 Mar, but 31 Jan gives 27 Feb
            // in a non-leap year, because AddMonths clamps to 28 Feb before the day is taken off.
            e.Row.Cells["DateFin"].Value = dateTime.AddMonths(1).AddDays(-1.0);
            foreach (string text in this.periodFlags)
            {
                e.Row.Cells["Periodes_" + text].Value = false;
            }
        }

        #region MACROS

        private void DateBox_ValueChanged(object sender, System.EventArgs e)
        {
            this.UpdateCreatePeriodsButton();
        }

        /// <summary>
        /// Enabled only when the grid has at most one row, meaning the new-row placeholder or
        /// nothing, both header dates are after 1 Jan 1900, and the end is after the start.
        /// </summary>
        private void UpdateCreatePeriodsButton()
        {
            this.createPeriodsButton.Enabled = (this.grid.Rows.Count <= 1 && this.dateDebutBox.Value > new DateTime(1900, 1, 1) && this.dateFinBox.Value > new DateTime(1900, 1, 1) && this.dateFinBox.Value > this.dateDebutBox.Value);
        }

        /// <summary>
        /// Numbers the rows of Tables[1] from 0 in row order. Num leaves ReadOnly only for the loop
        /// and is set read-only afterwards, whatever its state was before.
        /// </summary>
        private void RenumberRows()
        {
            this.dataSet.Tables[1].Columns["Num"].ReadOnly = false;
            int num = 0;
            foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
            {
                dataRow["Num"] = num;
                num++;
            }
            this.dataSet.Tables[1].Columns["Num"].ReadOnly = true;
        }

        /// <summary>
        /// Builds a one-month row after the row at rowIndex − 1, stepping from that row's end
        /// date. Example: rowIndex 3 with row 2 ending 1 Mar gives 2 Mar to 1 Apr. A negative
        /// index starts on the exercise start date.
        /// </summary>
        private DataRow CreatePeriodRow(DataTable table, int rowIndex)
        {
            System.Data.DataRow dataRow = table.NewRow();
            MercatorApi.Api.DataRowResetContent(dataRow);
            System.DateTime dateTime;
            // Index 0 also starts on the exercise start date, since no row lies above it.
            if (rowIndex <= 0)
            {
                dateTime = System.Convert.ToDateTime(this.dataSet.Tables[0].Rows[0]["DateDebut"]);
            }
            else
            {
                // The new row is not yet attached, but its Table property points at the table that
                // created it, so this reads the existing row above.
                System.DateTime dateTime2 = System.Convert.ToDateTime(dataRow.Table.Rows[rowIndex - 1]["DateFin"]);
                dateTime = dateTime2.AddDays(1.0);
            }
            dataRow["DateDebut"] = dateTime;
            dataRow["DateFin"] = dateTime.AddMonths(1).AddDays(-1.0);
            return dataRow;
        }

        /// <summary>
        /// Removes the table row at the first selected cell's row index. Grid and table indexes
        /// line up because column sorting is off, and the new-row placeholder, whose index equals
        /// Rows.Count, is skipped.
        /// </summary>
        private void DeleteRowItem_Execute(object sender, System.EventArgs e)
        {
            DataTable dataTable = this.dataSet.Tables[1];
            if (this.grid.SelectedCells != null && this.grid.SelectedCells.Count > 0 && this.grid.SelectedCells[0].RowIndex < dataTable.Rows.Count)
            {
                this.rowsDeleted = true;
                dataTable.Rows.Remove(dataTable.Rows[this.grid.SelectedCells[0].RowIndex]);
                this.RenumberRows();
            }
        }

        private void InsertRowItem_Execute(object sender, System.EventArgs e)
        {
            DataTable dataTable = this.dataSet.Tables[1];
            // With an empty table there is nothing to insert before, so the row is appended
            // instead.
            if (dataTable.Rows.Count == 0)
            {
                this.AddRowItem_Execute(null, null);
                return;
            }
            if (this.grid.SelectedCells != null && this.grid.SelectedCells.Count > 0 && this.grid.SelectedCells[0].RowIndex < dataTable.Rows.Count)
            {
                // The new row goes in at the selected row, pushing that row down, and is dated
                // from the row above the current cell. With the current cell on row 2 and row 1
                // ending 31 Mar, the inserted row runs 1 Apr to 30 Apr.
                dataTable.Rows.InsertAt(CreatePeriodRow(dataTable, (this.grid.CurrentCell == null) ? -1 : this.grid.CurrentCell.RowIndex), this.grid.SelectedCells[0].RowIndex);
                this.RenumberRows();
            }
        }

        private void AddRowItem_Execute(object sender, System.EventArgs e)
        {
            DataTable dataTable = this.dataSet.Tables[1];
            // Appends at the end but dates the row from the row above the current cell, not from
            // the last row; with no current cell it starts on the exercise start.
            dataTable.Rows.Add(CreatePeriodRow(dataTable, (this.grid.CurrentCell == null) ? -1 : this.grid.CurrentCell.RowIndex));
            this.RenumberRows();
        }

        private void ClearItem_Execute(object sender, System.EventArgs e)
        {
            DataTable dataTable = this.dataSet.Tables[1];
            // An empty table returns without asking; otherwise every period goes only after the
            // user confirms.
            if (dataTable.Rows.Count == 0)
            {
                return;
            }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Effacer toutes les entrées ?\r\n", "Clear all entries ?\r\n", "Totalment effacer les entrees  ?\r\n")))
            {
                return;
            }
            this.grid.CurrentCell = null;
            dataTable.Rows.Clear();
            this.rowsDeleted = true;
        }

        private bool HasChanges()
        {
            // No changes are reported after a save, on a locked exercise, when loading failed and
            // the grid has no source, or in standalone mode while saving is disabled.
            if (this.isSaved || this.isLocked || this.grid.DataSource == null || (!this.isExternal && !this.saveCloseButton.Enabled))
            {
                return false;
            }
            ((System.Windows.Forms.Form)this).BindingContext[this.dataSet.Tables[0]].EndCurrentEdit();
            ((System.Windows.Forms.Form)this).BindingContext[this.dataSet.Tables[1]].EndCurrentEdit();
            // The EndCurrentEdit calls above push pending edits from the bound controls and the
            // grid into the rows, so RowState is current; removed rows are known only through
            // rowsDeleted.
            if (this.rowsDeleted)
            {
                return true;
            }
            if (this.dataSet.Tables[0].Rows[0].RowState == DataRowState.Modified)
            {
                return true;
            }
            DataTable dataTable = this.dataSet.Tables[1];
            foreach (DataRow dataRow in dataTable.Rows)
            {
                // Rows left Unchanged since AcceptChanges in Load count as no change.
                if (dataRow.RowState == DataRowState.Added || dataRow.RowState == DataRowState.Modified)
                {
                    return true;
                }
            }
            return false;
        }

        private void CreatePeriodsButton_Click(object sender, System.EventArgs e)
        {
            string caption = _Divers.Iif_langue(Globals.Langue, "Que voulez-vous faire ?", "I/F", "I/F");
            int num = Dialogs.Answer3Buttons(caption, _Divers.Iif_langue(Globals.Langue, "Ajouter un seul exercice", "Add a single financial year", ""), _Divers.Iif_langue(Globals.Langue, "Ajouter des exercices mensuels", "Add monthly financial years", "Ajouter des exercices mensuels"), Api.Iif_langue(Globals.Langue, 1));
            // Answer 3 is the cancel choice; 1 and 2 pick the first and second offered choices.
            if (num == 3)
            {
                return;
            }
            int num2 = System.Convert.ToInt32(this.dataSet.Tables[0].Rows[0]["Num"]);
            System.DateTime dateTime = System.Convert.ToDateTime(this.dataSet.Tables[0].Rows[0]["DateDebut"]);
            System.DateTime dateTime2 = System.Convert.ToDateTime(this.dataSet.Tables[0].Rows[0]["DateFin"]);
            // Answer 1 builds an opening row on the start date, one monthly row for each month
            // start before the exercise end, then a closing row on the end date. For 1 Jan to 31
            // Dec that is 14 rows, because the loop stops at 1 Jan of the next year.
            if (num == 1)
            {
                DataRow dataRow = this.dataSet.Tables[1].NewRow();
                MercatorApi.Api.DataRowResetContent(dataRow);
                dataRow["Rang"] = num2;
                dataRow["Libelle"] = Api.Iif_langue(Globals.Langue, 100);
                dataRow["DateDebut"] = dateTime;
                dataRow["DateFin"] = dateTime;
                this.dataSet.Tables[1].Rows.Add(dataRow);
                for (DateTime dateTime3 = dateTime; dateTime3 < dateTime2; dateTime3 = dateTime3.AddMonths(1))
                {
                    dataRow = this.dataSet.Tables[1].NewRow();
                    MercatorApi.Api.DataRowResetContent(dataRow);
                    dataRow["Rang"] = num2;
                    dataRow["Libelle"] = Api.Iif_langue(Globals.Langue, 100 + dateTime3.Month);
                    dataRow["DateDebut"] = dateTime3;
                    dataRow["DateFin"] = dateTime3.AddMonths(1).AddDays(-1.0);
                    this.dataSet.Tables[1].Rows.Add(dataRow);
                }
                dataRow = this.dataSet.Tables[1].NewRow();
                MercatorApi.Api.DataRowResetContent(dataRow);
                dataRow["Rang"] = num2;
                dataRow["Libelle"] = Api.Iif_langue(Globals.Langue, 113);
                dataRow["DateDebut"] = dateTime2;
                dataRow["DateFin"] = dateTime2;
                this.dataSet.Tables[1].Rows.Add(dataRow);
            }
            else
            {
                // Any other answer builds an opening row, four three-month rows starting 1 Jan, 1
                // Apr, 1 Jul and 1 Oct of the start year whatever the start month, then a closing
                // row: 6 rows in all.
                DataRow dataRow2 = this.dataSet.Tables[1].NewRow();
                MercatorApi.Api.DataRowResetContent(dataRow2);
                dataRow2["Rang"] = num2;
                dataRow2["Libelle"] = _Divers.Iif_langue(Globals.Langue, "Ouverture Exercice", "Ouverture Exercice", "Open Exercice");
                dataRow2["DateDebut"] = dateTime;
                dataRow2["DateFin"] = dateTime;
                this.dataSet.Tables[1].Rows.Add(dataRow2);
                for (int num3 = 1; num3 <= 4; num3++)
                {
                    dataRow2 = this.dataSet.Tables[1].NewRow();
                    MercatorApi.Api.DataRowResetContent(dataRow2);
                    dataRow2["Rang"] = num2;
                    // Every "1" in the localized label is replaced by the quarter number.
                    dataRow2["Libelle"] = _Divers.Iif_langue(Globals.Langue, "Trimestre 1", "Term 1", "Term 1").Replace("1", num3.ToString());
                    DateTime dateTime4 = new System.DateTime(dateTime.Year, 1 + (num3 - 1) * 3, 1);
                    dataRow2["DateDebut"] = dateTime4;
                    dataRow2["DateFin"] = dateTime4.AddMonths(3).AddDays(-1.0);
                    this.dataSet.Tables[1].Rows.Add(dataRow2);
                }
                dataRow2 = this.dataSet.Tables[1].NewRow();
                MercatorApi.Api.DataRowResetContent(dataRow2);
                dataRow2["Rang"] = num2;
                dataRow2["Libelle"] = _Divers.Iif_langue(Globals.Langue, "Clôture Exercice (ferme les quatre trimestres)", "Close Exercice (closes the four terms)", "Clore Exercie (ferme les quatre termes)");
                dataRow2["DateDebut"] = dateTime2;
                dataRow2["DateFin"] = dateTime2;
                this.dataSet.Tables[1].Rows.Add(dataRow2);
            }
            // New rows follow any existing ones and are numbered by position; each carries the
            // exercise Num as its Rang.
            this.RenumberRows();
        }

        #endregion

        /// <summary>
        /// Returns Fatal for problems that block saving and Warning for ones the user may accept,
        /// each with its own Stop dialog. Fatal cases are no periods, a duplicated label, a start
        /// date of 1 Jan 1900, or any end before its start.
        /// </summary>
        private CheckResult CheckData()
        {
            if (this.dataSet.Tables[1].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune entrée dans la grille ...", "No input in the grid ...", "Aucun Enregistrement dans la grille"));
                return CheckResult.Fatal;
            }
            string duplicateLibelleUpperTrim = this.FindDuplicateLibelle();
            if (duplicateLibelleUpperTrim != null)
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Ce libellé est dupliqué dans la grille : <{0}>", "This label is duplicated in the grid : <{0}>", "Ce libelle est duplique dans la grille : <{0}>"), "\"" + duplicateLibelleUpperTrim + "\""));
                return CheckResult.Fatal;
            }
            // 1 Jan 1900, the MinDate of the grid's date columns, is treated as no date.
            DataRow[] array = this.dataSet.Tables[1].Select(string.Format("DateDebut={0}", MercatorApi.Api.DateTimeSelectString(new System.DateTime(1900, 1, 1))));
            if (array.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Une date du premier exercice est indéfinie.\r\n\r\nTous les champs Date avec un calendrier doivent contenir une date.", "A date of the first period is undefined.\r\n\r\nAll fields Date with a calendar must contain a date.", "Une date du premier exercice n'est pas definie.\r\n\r\nTous les champs Date avec un calendrier doivent contenir une date."));
                return CheckResult.Fatal;
            }
            array = this.dataSet.Tables[1].Select("DateFin<DateDebut");
            if (array.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Toutes les dates de fin doivent être postérieures ou égales à la date de début.", "All dates of the end must be posterior or equal to the date of the beginning.", "Toutes les dates de fin doivent etre posterieures ou egales a la date de debut."));
                return CheckResult.Fatal;
            }
            CheckResult checkResult = CheckResult.Ok;
            bool flag = true;
            System.DateTime dateTime = DateTime.MinValue;
            // Each row after the first must start on the previous row's end date or the day after.
            // Equality lets an opening row such as 1 Jan to 1 Jan be followed by a month that
            // starts 1 Jan. A row starting 3 Feb after one ending 31 Jan shows Num-1 and Num and
            // makes the result Warning, and checking continues.
            foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
            {
                if (flag)
                {
                    flag = false;
                }
                else
                {
                    if (System.Convert.ToDateTime(dataRow["DateDebut"]) != dateTime)
                    {
                        if (System.Convert.ToDateTime(dataRow["DateDebut"]) != dateTime.AddDays(1.0))
                        {
                            int num = System.Convert.ToInt32(dataRow["Num"]) - 1;
                            int num2 = num + 1;
                            string text = _Divers.Iif_langue(Globals.Langue, "Toutes les dates de fin doivent être postérieures ou égales à la date de début.", "All dates of the end must be posterior or equal to the date of the beginning.", "Toutes les dates de fin doivent etre posterieures ou egales a la date de debut.") + "\r\n\r\n" + num.ToString() + " - " + num2.ToString();
                            Dialogs.Stop(text);
                            checkResult = CheckResult.Warning;
                        }
                    }
                }
                dateTime = System.Convert.ToDateTime(dataRow["DateFin"]);
            }
            // The last period must end on the exercise end date; otherwise the result is Warning.
            if (System.Convert.ToDateTime(this.dataSet.Tables[1].Rows[this.dataSet.Tables[1].Rows.Count - 1]["DateFin"]) != System.Convert.ToDateTime(this.dataSet.Tables[0].Rows[0]["DateFin"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "La date de fin du dernier exercice est différente de la date de fin de l'exercice courant qui est clos.", "The end date of the last fiscal year is different from the end date of the year current fiscal is closed.", "La date de fin du dernier exercice est differente de la date de fin de lexercice courant qui est clos."));
                checkResult = CheckResult.Warning;
            }
            return checkResult;
        }

        /// <summary>
        /// Compares every pair of period rows, ignoring case and trailing whitespace only. It
        /// returns the first matching label without its trailing whitespace, or null when all
        /// labels differ. A null label reads as an empty string, so two blank labels count as
        /// duplicates.
        /// </summary>
        private string FindDuplicateLibelle()
        {
            foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
            {
                foreach (DataRow dataRow2 in this.dataSet.Tables[1].Rows)
                {
                    if (dataRow != dataRow2 && dataRow["Libelle"].ToString().TrimEnd(new char[0]).ToUpper() == dataRow2["Libelle"].ToString().TrimEnd(new char[0]).ToUpper())
                    {
                        return dataRow["Libelle"].ToString().TrimEnd(new char[0]);
                    }
                }
            }
            return null;
        }

        #region Boutons design

        /// <summary>
        /// Close still passes through FormClosing, which asks before discarding changes.
        /// </summary>
        private void CancelCloseButton_Click(object sender, System.EventArgs e)
        {
            ((System.Windows.Forms.Form)this).Close();
        }

        /// <summary>
        /// Standalone save: with no changes the form simply closes; otherwise the data is checked,
        /// a Warning needs confirmation, and Save runs in a transaction this method commits.
        /// </summary>
        private void SaveCloseButton_Click(object sender, System.EventArgs e)
        {
            if (!this.HasChanges())
            {
                ((System.Windows.Forms.Form)this).Close();
                return;
            }

            CheckResult checkResult = this.CheckData();
            if (checkResult == CheckResult.Fatal)
            {
                return;
            }
            if (checkResult == CheckResult.Warning && !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Succès, mais voulez-vous réellement sauvegarder et quitter ce formulaire ?", "Success, but do you really want to save and exit this form?", "Succes, mais voulez-vous reellement sauvegarder et quitter ce formulaire ?")))
            {
                return;
            }
            // Always opens a fresh connection and transaction here; with no connection it returns
            // and the form stays open.
            using (MercatorApi.MercatorSqlConnection sqlConnection = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlConnection.Connection == null)
                {
                    return;
                }
                using (SqlTransaction sqlTransaction = sqlConnection.Connection.BeginTransaction())
                {
                    // Save runs several statements; on failure they are rolled back and the form
                    // stays open for correction.
                    if (!this.Save(sqlConnection, sqlTransaction))
                    {
                        this.Rollback(sqlTransaction);
                        return;
                    }
                    sqlTransaction.Commit();
                }
            }
            // The form is hidden before the refresh and marked saved, so FormClosing does not
            // prompt.
            this.Visible = false;
            AccountingExercicesForm.RefreshAfterChange(this.isExternal);
            this.isSaved = true;
            ((System.Windows.Forms.Form)this).Close();
        }

        /// <summary>
        /// External save on the caller's connection and transaction; nothing is committed here, and
        /// DialogResult tells the caller whether Save worked. With no changes the form closes with
        /// OK.
        /// </summary>
        private void OkButton_Click(object sender, System.EventArgs e)
        {
            if (!this.HasChanges())
            {
                ((System.Windows.Forms.Form)this).DialogResult = DialogResult.OK;
                ((System.Windows.Forms.Form)this).Close();
                return;
            }
            
            CheckResult checkResult = this.CheckData();
            if (checkResult == CheckResult.Fatal)
            {
                return;
            }
            if (checkResult == CheckResult.Warning && !Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Succès, mais voulez-vous réellement sauvegarder et quitter ce formulaire ?", "Success, but do you really want to save and exit this form?", "Succes, mais voulez-vous reellement sauvegarder et quitter ce formulaire ?")))
            {
                return;
            }
            if (!this.Save(this.connection, this.transaction))
            {
                ((System.Windows.Forms.Form)this).DialogResult = DialogResult.Cancel;
            }
            else
            {
                ((System.Windows.Forms.Form)this).DialogResult = DialogResult.OK;
            }
            // isSaved is set even after a failed Save, so the closing prompt is skipped and the
            // Cancel result reaches the caller.
            this.isSaved = true;
            ((System.Windows.Forms.Form)this).Close();
        }

        /// <summary>
        /// Writes the exercise row, then each period, then deletes periods no longer in the grid,
        /// all on the given transaction. It returns false at the first statement SqlExec reports as
        /// failed, leaving earlier writes to the rollback. CheckData runs first and refuses an
        /// empty grid.
        /// </summary>
        private bool Save(MercatorApi.MercatorSqlConnection sqlConnection, SqlTransaction sqlTransaction)
        {
            // Only updates an existing exercise row matched by Num; zTimestamp takes the server
            // time.
            string cmdText = "UPDATE CptaExercices Set Clos=@Clos,Verrou=@Verrou,Libelle=@Libelle,DateDebut=@DateDebut,DateFin=@DateFin,zTimestamp=GETDATE() WHERE (Num=@Num)";
            using (SqlCommand sqlCommand = new SqlCommand(cmdText, sqlConnection.Connection, sqlTransaction))
            {
                sqlCommand.Parameters.Add("Num", System.Data.SqlDbType.TinyInt).Value = this.dataSet.Tables[0].Rows[0]["Num"];
                sqlCommand.Parameters.Add("Libelle", System.Data.SqlDbType.Char).Value = this.dataSet.Tables[0].Rows[0]["Libelle"];
                sqlCommand.Parameters.Add("DateDebut", System.Data.SqlDbType.DateTime).Value = this.dataSet.Tables[0].Rows[0]["DateDebut"];
                sqlCommand.Parameters.Add("DateFin", System.Data.SqlDbType.DateTime).Value = this.dataSet.Tables[0].Rows[0]["DateFin"];
                sqlCommand.Parameters.Add("Clos", System.Data.SqlDbType.Bit).Value = this.dataSet.Tables[0].Rows[0]["Clos"];
                sqlCommand.Parameters.Add("Verrou", System.Data.SqlDbType.Bit).Value = this.dataSet.Tables[0].Rows[0]["Verrou"];

                if (!MercatorApi.Api.SqlExec(sqlCommand))
                {
                    return false;
                }

                // Each period is written as delete-then-insert on Rang and Num, so it replaces a
                // stored period with the same number or adds a new one. Parameters are cleared for
                // each row because one command is reused.
                sqlCommand.CommandText = "DELETE FROM CptaExercicesPeriodes WHERE Rang=@Num AND Num=@Periodes;INSERT INTO CptaExercicesPeriodes (Rang,Num,Libelle,DateDebut,DateFin,Periodes_1,Periodes_2,Periodes_3,Periodes_4,Periodes_P,Periodes_N) VALUES (@Num,@Periodes,@Libelle,@DateDebut,@DateFin,@z1,@z2,@z3,@z4,@zP,@zN)";
                StringBuilder stringBuilder = new StringBuilder();
                foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
                {
                    sqlCommand.Parameters.Clear();
                    sqlCommand.Parameters.Add("Num", System.Data.SqlDbType.TinyInt).Value = this.dataSet.Tables[0].Rows[0]["Num"];
                    sqlCommand.Parameters.Add("Periodes", System.Data.SqlDbType.TinyInt).Value = dataRow["Num"];
                    sqlCommand.Parameters.Add("Libelle", System.Data.SqlDbType.Char).Value = dataRow["Libelle"];
                    sqlCommand.Parameters.Add("DateDebut", System.Data.SqlDbType.DateTime).Value = dataRow["DateDebut"];
                    sqlCommand.Parameters.Add("DateFin", System.Data.SqlDbType.DateTime).Value = dataRow["DateFin"];
                    string[] array = this.periodFlags;
                    for (int num = 0; num < array.Length; num++)
                    {
                        string text = array[num];
                        // Flag parameters are named z plus the periodFlags suffix, matching @z1 to
                        // @zN in the INSERT.
                        sqlCommand.Parameters.Add("z" + text, System.Data.SqlDbType.Bit).Value = dataRow["Periodes_" + text];
                    }
                    if (!MercatorApi.Api.SqlExec(sqlCommand))
                    {
                        return false;
                    }
                    // Each saved period appends " AND Num<>@n" plus its number to the text joined
                    // onto the DELETE below, so that text grows by one fragment per row in grid order.
                    stringBuilder.AppendFormat(" AND Num<>@n{0}", dataRow["Num"]);
                }
                // Removes stored periods of this exercise whose Num is not in the grid. With rows
                // numbered 0, 1 and 2 the text is "DELETE FROM CptaExercicesPeriodes WHERE
                // (Rang=@Num AND Num<>@n0 AND Num<>@n1 AND Num<>@n2)".
                sqlCommand.CommandText = "DELETE FROM CptaExercicesPeriodes WHERE (Rang=@Num" + stringBuilder.ToString() + ")";
                sqlCommand.Parameters.Clear();
                sqlCommand.Parameters.Add("Num", System.Data.SqlDbType.TinyInt).Value = this.dataSet.Tables[0].Rows[0]["Num"];
                foreach (DataRow dataRow in this.dataSet.Tables[1].Rows)
                {
                    // One @n parameter per row, named from the same Num values used in the text,
                    // so those values must be distinct, as RenumberRows makes them.
                    sqlCommand.Parameters.Add("n" + dataRow["Num"], System.Data.SqlDbType.TinyInt).Value = dataRow["Num"];
                }
                if (!MercatorApi.Api.SqlExec(sqlCommand))
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// When the exercise is locked, no rollback is issued.
        /// </summary>
        private void Rollback(SqlTransaction sqlTransaction)
        {
            if (!this.isLocked)
            {
                MercatorApi.Api.SafeRollback(sqlTransaction);
            }
        }

        #endregion

        /// <summary>
        /// Refreshes application-wide state after an exercise change, by calling the main
        /// instance's UpdateExPer and, with the CPTA option, AfterParamsChangeImmEx and the IMM
        /// module's periodes_imm. It also refills the year menu in Majuro mode and otherwise
        /// notifies the tunnel when one exists.
        /// </summary>
        internal static void RefreshAfterChange(bool isExternal)
        {
            Globals.MainInstance.UpdateExPer();
            if (Globals.OptionsValue.Contains("CPTA"))
            {
                Globals.MainInstance.AfterParamsChangeImmEx();
            }
            if (Globals.IsMajuroFlag)
            {
                Globals.StarterMainFormInstance.FillMenuYears();
            }
            else
            {
                // When a tunnel instance exists, two script lines are sent in one DoCmd call, with
                // UseBeginInvoke set first.
                if (Globals.TunnelInstance != null)
                {
                    StringBuilder stringBuilder = new StringBuilder();
                    stringBuilder.AppendLine("return MERCATOR_MCHIMRT_BRANCHES_DONNEES_REFRESH_ID()");
                    stringBuilder.AppendLine("return IFMENU_ME_fermer_pe()");
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(stringBuilder.ToString());
                }
            }
            if (Globals.OptionsValue.Contains("CPTA"))
            {
                RennoRio.Sig.SigImm sigImm = (RennoRio.Sig.SigImm)RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.IMM);
                sigImm.periodes_imm();
            }
        }

        #region Code Designer

        /// <summary>
        /// Disposes the designer components container before the base form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. The button bar is docked at the bottom with four buttons, and
        /// gridButton holds the delete, insert, add and clear items. The OK and Cancel buttons stay
        /// hidden until the constructor picks external mode. The Load and FormClosing handlers are
        /// wired here.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(AccountingExercicesForm));
            this.buttonBar = new RennoRio.BoutonsPro.BleuPro();
            this.saveCloseButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.cancelCloseButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.createPeriodsButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.gridButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.deleteRowItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.insertRowItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.addRowItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.clearItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.CancelButton = new DevComponents.DotNetBar.ButtonX();
            this.indexLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.indexInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.libelleLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.libelleTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.fromLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.dateDebutBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.dateFinBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.toLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.buttonBar.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.indexInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateDebutBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFinBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            this.buttonBar.Controls.Add(this.saveCloseButton);
            this.buttonBar.Controls.Add(this.cancelCloseButton);
            this.buttonBar.Controls.Add(this.createPeriodsButton);
            this.buttonBar.Controls.Add(this.gridButton);
            this.buttonBar.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonBar.Location = new System.Drawing.Point(0, 458);
            this.buttonBar.Name = "blePro_forall2";
            this.buttonBar.PrefUserName = null;
            this.buttonBar.Size = new System.Drawing.Size(733, 58);
            this.buttonBar.TabIndex = 7;
            this.saveCloseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveCloseButton.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.saveCloseButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.saveCloseButton.Location = new System.Drawing.Point(594, 5);
            this.saveCloseButton.Name = "saveClose2_btbrgvuiezrtndfghfghgv";
            this.saveCloseButton.Size = new System.Drawing.Size(120, 48);
            this.saveCloseButton.SubItemsExpandWidth = 16;
            this.saveCloseButton.TabIndex = 3;
            this.saveCloseButton.Text = "Sauvegarder et\r\nquitter";
            this.saveCloseButton.TextE = "Save and\r\nclose";
            this.saveCloseButton.TextN = "Sauvegarder et\r\nquitter";
            this.saveCloseButton.Click += this.SaveCloseButton_Click;
            this.cancelCloseButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelCloseButton.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.cancelCloseButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.cancelCloseButton.Location = new System.Drawing.Point(466, 5);
            this.cancelCloseButton.Name = "TransmissionParametres_btncancel";
            this.cancelCloseButton.Size = new System.Drawing.Size(120, 48);
            this.cancelCloseButton.SubItemsExpandWidth = 16;
            this.cancelCloseButton.TabIndex = 2;
            this.cancelCloseButton.Text = "Annuler";
            this.cancelCloseButton.TextE = "Cancel";
            this.cancelCloseButton.TextN = "Fermer sans sauvegarder";
            this.cancelCloseButton.Click += this.CancelCloseButton_Click;
            this.createPeriodsButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.createPeriodsButton.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.createPeriodsButton.Image = global::Dialogs2.Resources2.magic32;
            this.createPeriodsButton.Location = new System.Drawing.Point(143, 5);
            this.createPeriodsButton.Name = "c31041dbcac91e84e7b1837bcb832e0b4";
            this.createPeriodsButton.Size = new System.Drawing.Size(120, 48);
            this.createPeriodsButton.SubItemsExpandWidth = 16;
            this.createPeriodsButton.TabIndex = 1;
            this.createPeriodsButton.Text = "Créer des\r\nexercices mensuels...";
            this.createPeriodsButton.TextE = "Add monthly\r\nfin.year...";
            this.createPeriodsButton.TextN = "Ajouter des exercices\r\nmensuels à compter\r\nde la fin d'exercice...";
            this.createPeriodsButton.Click += this.CreatePeriodsButton_Click;
            this.gridButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.gridButton.Font = new System.Drawing.Font("Calibri", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.gridButton.Image = global::Dialogs2.Resources2.wrem32;
            this.gridButton.Location = new System.Drawing.Point(14, 5);
            this.gridButton.Name = "TransmissionDonnees_btnimport2";
            this.gridButton.Size = new System.Drawing.Size(120, 48);
            this.gridButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.deleteRowItem,
            this.insertRowItem,
            this.addRowItem,
            this.clearItem});
            this.gridButton.SubItemsExpandWidth = 16;
            this.gridButton.TabIndex = 0;
            this.gridButton.Text = "Gestion\r\ngrille";
            this.gridButton.TextE = "Grid\r\nOperations";
            this.gridButton.TextN = "Gestion\r\ngrille";
            this.deleteRowItem.GlobalItem = false;
            this.deleteRowItem.Image = global::Dialogs2.Resources2.wrem16;
            this.deleteRowItem.Image32 = global::Dialogs2.Resources2.wrem32;
            this.deleteRowItem.Name = "62248498d230ccc280dc7465d7e798ed8";
            this.deleteRowItem.Text = "Gestion\r\ngrille";
            this.deleteRowItem.TextE = "Grid\r\nOperations";
            this.deleteRowItem.TextN = "Gestion\r\ngrille";
            this.deleteRowItem.Execute += this.DeleteRowItem_Execute;
            this.insertRowItem.GlobalItem = false;
            this.insertRowItem.Image = global::Dialogs2.Resources2.wins16;
            this.insertRowItem.Image32 = global::Dialogs2.Resources2.wins32;
            this.insertRowItem.Name = "c1b1e585c868610d36b721e2dd0792a97";
            this.insertRowItem.Text = "Insérer";
            this.insertRowItem.TextE = "Insert";
            this.insertRowItem.TextN = "Insérer";
            this.insertRowItem.Execute += this.InsertRowItem_Execute;
            this.addRowItem.GlobalItem = false;
            this.addRowItem.Image = global::Dialogs2.Resources2.wadd16;
            this.addRowItem.Image32 = global::Dialogs2.Resources2.wadd32;
            this.addRowItem.Name = "c3bec11e46178bab0b19aa01c5e2f2708";
            this.addRowItem.Text = "Ajouter une ligne";
            this.addRowItem.TextE = "Grid\r\nOperations";
            this.addRowItem.TextN = "Gestion\r\ngrille";
            this.addRowItem.Execute += this.AddRowItem_Execute;
            this.clearItem.GlobalItem = false;
            this.clearItem.Image = global::Dialogs2.Resources2.wdel16;
            this.clearItem.Image32 = global::Dialogs2.Resources2.wdel32;
            this.clearItem.Name = "c2fc5b63ef7a63c25b50b73c81200c580";
            this.clearItem.Text = "Tout effacer";
            this.clearItem.TextE = "Clear";
            this.clearItem.TextN = "Tout effacer";
            this.clearItem.Execute += this.ClearItem_Execute;
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.okButton.Location = new System.Drawing.Point(284, 474);
            this.okButton.Name = "Exercice_btnok";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 6;
            this.okButton.Text = "Valider";
            this.okButton.Visible = false;
            this.okButton.Click += this.OkButton_Click;
            this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.CancelButton.Location = new System.Drawing.Point(371, 474);
            this.CancelButton.Name = "Exercice_btncancel";
            this.CancelButton.Size = new System.Drawing.Size(77, 24);
            this.CancelButton.TabIndex = 7;
            this.CancelButton.Text = "Annuler";
            this.CancelButton.Visible = false;
            this.indexLabel.BackgroundStyle.Class = "";
            this.indexLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.indexLabel.Location = new System.Drawing.Point(14, 8);
            this.indexLabel.Name = "Exercice_lblindex";
            this.indexLabel.Size = new System.Drawing.Size(37, 23);
            this.indexLabel.TabIndex = 8;
            this.indexLabel.Text = "Index :";
            this.indexLabel.Text0 = "";
            this.indexLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.indexLabel.TextE = "Index :";
            this.indexLabel.TextN = "Index :";
            this.indexInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.indexInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.indexInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.indexInput.Enabled = false;
            this.indexInput.ForeColor = System.Drawing.Color.Gray;
            this.indexInput.Increment = 0;
            this.indexInput.IsInputReadOnly = true;
            this.indexInput.Location = new System.Drawing.Point(57, 11);
            this.indexInput.Name = "Exercice_txtindex";
            this.indexInput.Size = new System.Drawing.Size(38, 20);
            this.indexInput.Source = "Num";
            this.indexInput.TabIndex = 9;
            this.libelleLabel.BackgroundStyle.Class = "";
            this.libelleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.libelleLabel.Location = new System.Drawing.Point(127, 8);
            this.libelleLabel.Name = "Exercice_lbliexlibelle";
            this.libelleLabel.Size = new System.Drawing.Size(93, 23);
            this.libelleLabel.TabIndex = 0;
            this.libelleLabel.Text = "Intitulé société :";
            this.libelleLabel.Text0 = "";
            this.libelleLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.libelleLabel.TextE = "Libelle :";
            this.libelleLabel.TextN = "Intitulé société :";
            this.libelleTextBox.Border.Class = "TextBoxBorder";
            this.libelleTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.libelleTextBox.Location = new System.Drawing.Point(227, 10);
            this.libelleTextBox.Name = "Exercice_txtiexlibelleszzz";
            this.libelleTextBox.Size = new System.Drawing.Size(214, 20);
            this.libelleTextBox.Source = "Libelle";
            this.libelleTextBox.TabIndex = 1;
            this.fromLabel.BackgroundStyle.Class = "";
            this.fromLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.fromLabel.Location = new System.Drawing.Point(0, 37);
            this.fromLabel.Name = "Exercice_lblnum";
            this.fromLabel.Size = new System.Drawing.Size(51, 23);
            this.fromLabel.TabIndex = 2;
            this.fromLabel.Text = "Du :";
            this.fromLabel.Text0 = "";
            this.fromLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.fromLabel.TextE = "From :";
            this.fromLabel.TextN = "From :";
            this.dateDebutBox.AutoAdvance = true;
            this.dateDebutBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateDebutBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateDebutBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateDebutBox.ButtonDropDown.Visible = true;
            this.dateDebutBox.IsPopupCalendarOpen = false;
            this.dateDebutBox.Location = new System.Drawing.Point(57, 40);
            this.dateDebutBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateDebutBox.MonthCalendar.BackgroundStyle.Class = "";
            this.dateDebutBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateDebutBox.MonthCalendar.ClearButtonVisible = true;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateDebutBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateDebutBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 2, 1, 0, 0, 0, 0);
            this.dateDebutBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateDebutBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateDebutBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateDebutBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateDebutBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateDebutBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateDebutBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateDebutBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateDebutBox.MonthCalendar.TodayButtonVisible = true;
            this.dateDebutBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateDebutBox.Name = "Exercice_txtindexlibelle";
            this.dateDebutBox.Size = new System.Drawing.Size(91, 20);
            this.dateDebutBox.Source = "DateDebut";
            this.dateDebutBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateDebutBox.TabIndex = 3;
            this.dateFinBox.AutoAdvance = true;
            this.dateFinBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateFinBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFinBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateFinBox.ButtonDropDown.Visible = true;
            this.dateFinBox.IsPopupCalendarOpen = false;
            this.dateFinBox.Location = new System.Drawing.Point(227, 40);
            this.dateFinBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateFinBox.MonthCalendar.BackgroundStyle.Class = "";
            this.dateFinBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFinBox.MonthCalendar.ClearButtonVisible = true;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateFinBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFinBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 2, 1, 0, 0, 0, 0);
            this.dateFinBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateFinBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateFinBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateFinBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateFinBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateFinBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateFinBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateFinBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFinBox.MonthCalendar.TodayButtonVisible = true;
            this.dateFinBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateFinBox.Name = "Exercice_cbjusqua";
            this.dateFinBox.Size = new System.Drawing.Size(91, 20);
            this.dateFinBox.Source = "DateFin";
            this.dateFinBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateFinBox.TabIndex = 5;
            this.toLabel.BackgroundStyle.Class = "";
            this.toLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.toLabel.Location = new System.Drawing.Point(169, 37);
            this.toLabel.Name = "Exercice_lbljusqua";
            this.toLabel.Size = new System.Drawing.Size(51, 23);
            this.toLabel.TabIndex = 4;
            this.toLabel.Text = "Jusqu\'au :";
            this.toLabel.Text0 = "";
            this.toLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.toLabel.TextE = "To :";
            this.toLabel.TextN = "Jusqu\'au :";
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Calibri", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.GridColor = System.Drawing.Color.FromArgb(208, 215, 229);
            this.grid.Location = new System.Drawing.Point(0, 77);
            this.grid.MultiSelect = false;
            this.grid.Name = "grvDemandeImmoInventaire";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(733, 380);
            this.grid.TabIndex = 6;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(733, 516);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.CancelButton);
            this.Controls.Add(this.grid);
            this.Controls.Add(this.dateFinBox);
            this.Controls.Add(this.toLabel);
            this.Controls.Add(this.dateDebutBox);
            this.Controls.Add(this.fromLabel);
            this.Controls.Add(this.libelleTextBox);
            this.Controls.Add(this.libelleLabel);
            this.Controls.Add(this.indexInput);
            this.Controls.Add(this.indexLabel);
            this.Controls.Add(this.buttonBar);
            this.ForceLicenceTooltipIfModal = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = ((System.Drawing.Icon)(componentResourceManager.GetObject("$this.Icon")));
            this.Name = "Exercice_frm";
            this.Text = "Création d\'exercice comptable";
            this.FormClosing += this.AccountingExercicesForm_FormClosing;
            this.Load += this.AccountingExercicesForm_Load;
            this.buttonBar.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.indexInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateDebutBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFinBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
