/*
 * Builds the columns, event wiring and context menus of the master and detail grids inside
 * masterDetailsGrid, and binds the pair to reminderData through its first relation. BuildGrids
 * sets up the master grid first: a check column, an integer input column, read-only bound text
 * columns, an image button column and four formatted amount columns driven by a table of string
 * pool ids. It then builds the detail grid the same way, adding two editable double columns and a
 * block of hidden bound columns. Handlers defined elsewhere in the partial class are attached for
 * clicks, value changes, editing controls, painting and menu opening. It finishes by calling
 * LayoutButtons and committing reminderData, so the grids start with no pending row changes.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.GridPro;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingRemindersForm : BaseForm
    {
        /// <summary>
        /// Event-handler signature, so it runs when its event fires; every call adds columns and
        /// subscribes handlers again, so it is meant to run once per form instance.
        /// </summary>
        private void BuildGrids(object sender, EventArgs e)
        {
            var gridMaster = masterDetailsGrid.GridMaster;
            var gridDetails = masterDetailsGrid.GridDetails;
            DataGridViewColumn column;
            string columnName;

            // Turning off AutoGenerateColumns stops DataGridView from creating one column per
            // bound data field, so only the columns added below appear once the relation is bound.
            gridMaster.AllowRupture = false;
            gridMaster.AllowFilter = false;
            gridMaster.AutoGenerateColumns = false;
            gridDetails.AllowRupture = false;
            gridDetails.AllowFilter = false;
            gridDetails.AutoGenerateColumns = false;
            // Takes the first relation of reminderData, so the data set must already contain at
            // least one relation when this runs.
            masterDetailsGrid.DataRelation = reminderData.Relations[0];

            // The same string pool id supplies both Name and DataPropertyName, so the check column
            // reads and writes the bound field of that name, with true and false as its checked
            // and unchecked values.
            CheckBoxColumn checkBoxColumn = new CheckBoxColumn();
            checkBoxColumn.Name = StringPool.GetString(25986);
            checkBoxColumn.HeaderText = "";
            checkBoxColumn.CheckValueChecked = true;
            checkBoxColumn.CheckValueUnchecked = false;
            checkBoxColumn.DataPropertyName = StringPool.GetString(25986);
            checkBoxColumn.Width = 40;
            checkBoxColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridMaster.Columns.Add(checkBoxColumn);

            // On the master grid the integer input accepts 1 to 9 through the up/down buttons; the
            // detail twin at gvNiveau2 uses the same name and field but allows 0 as well.
            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn gvNiveau = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            gvNiveau.Name = StringPool.GetString(1244986);
            gvNiveau.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245003), StringPool.GetString(1245012), StringPool.GetString(1245012));
            gvNiveau.Width = 55;
            gvNiveau.DataPropertyName = StringPool.GetString(1244986);
            gvNiveau.MinValue = 1;
            gvNiveau.MaxValue = 9;
            gvNiveau.ShowUpDown = true;
            gridMaster.Columns.Add(gvNiveau);

            // Columns.Add(name, header) creates a plain text box column, which is then fetched
            // back by name to set width, binding and read-only; the same pattern repeats for most
            // columns below.
            columnName = StringPool.GetString(83528);
            gridMaster.Columns.Add(columnName, StringPool.GetString(9708));
            column = gridMaster.Columns[columnName];
            column.Width = 85;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            // The button column has no DataPropertyName, so it is unbound and shows only the
            // image; its header is blanked after it is fetched back by name.
            DataGridViewHidableButtonXColumn hidableButtonXColumn = new DataGridViewHidableButtonXColumn();
            hidableButtonXColumn.Name = StringPool.GetString(573633);
            hidableButtonXColumn.Image = Resources2._catch;
            gridMaster.Columns.Add(hidableButtonXColumn);
            column = gridMaster.Columns[StringPool.GetString(573633)];
            column.Width = 34;
            column.HeaderText = "";
            gridMaster.ColumnWhereEnterSimulatesClick = hidableButtonXColumn;

            columnName = StringPool.GetString(151688);
            gridMaster.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(572000), StringPool.GetString(571991), StringPool.GetString(571984)));
            column = gridMaster.Columns[columnName];
            column.Width = 217;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            // A narrow centred read-only column; the detail grid adds one with the same name and
            // binding further down.
            columnName = StringPool.GetString(360879);
            gridMaster.Columns.Add(columnName, "");
            column = gridMaster.Columns[columnName];
            column.Width = 40;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // Each row holds four string pool ids: the column name, which is also its
            // DataPropertyName, and three header texts handed to _Divers.Iif_langue with
            // Globals.Langue. Some ids come back in the detail grid: the names in rows 0 and 3 are
            // reused for detail columns bound to other fields, and the names in rows 1 and 2
            // become hidden detail columns.
            int[,] masterAmountColumns =
            {
                { 1245021, 1245030, 1245037, 1245058 },
                { 1245067, 1245080, 1245095, 1245106 },
                { 1245119, 1245134, 1245153, 1245172 },
                { 1245189, 1245204, 1245217, 1245238 }
            };
            // GetLength(0) is 4, so four columns are made; for k = 0 the name comes from id
            // 1245021 and the header from ids 1245030, 1245037 and 1245058. All four are 85 wide,
            // read-only, right aligned and formatted with Globals.PictCpta.
            for (int k = 0; k < masterAmountColumns.GetLength(0); k++)
            {
                columnName = StringPool.GetString(masterAmountColumns[k, 0]);
                gridMaster.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(masterAmountColumns[k, 1]), StringPool.GetString(masterAmountColumns[k, 2]), StringPool.GetString(masterAmountColumns[k, 3])));
                column = gridMaster.Columns[columnName];
                column.Width = 85;
                column.DataPropertyName = columnName;
                column.ReadOnly = true;
                column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                column.DefaultCellStyle.Format = Globals.PictCpta;
            }

            columnName = StringPool.GetString(17453);
            gridMaster.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245255), StringPool.GetString(1245284), StringPool.GetString(1245323)));
            column = gridMaster.Columns[columnName];
            column.Width = 180;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            // Header text equals the name and the column is hidden, so the bound value is present
            // in each row's cells without being shown.
            columnName = StringPool.GetString(1245360);
            gridMaster.Columns.Add(columnName, columnName);
            column = gridMaster.Columns[columnName];
            column.DataPropertyName = columnName;
            column.Visible = false;

            // Whole-row selection is set after all columns exist; the handlers below cover clicks,
            // value changes, editing controls and the Escape key.
            gridMaster.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            gridMaster.CellSuperClick += new CellSuperClickHandler(this.ShowSignatureOnMasterCellClick);
            gridMaster.CellValueChanged += new DataGridViewCellEventHandler(this.HandleMasterCellClick);
            gridMaster.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.ApplyMasterIntegerInputMaxValue);
            gridMaster.KeyDown += new KeyEventHandler(this.HandleEscapeKeyDown);
            // Both master menu items call ToggleAllRows and differ only in their text and Name, so
            // the sender is what tells the handler which one was chosen.
            ToolStripMenuItem toolStripMenuItem1 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)));
            toolStripMenuItem1.Name = StringPool.GetString(1055910);
            toolStripMenuItem1.Click += new EventHandler(this.ToggleAllRows);
            ToolStripMenuItem toolStripMenuItem2 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)));
            toolStripMenuItem2.Name = StringPool.GetString(318876);
            toolStripMenuItem2.Click += new EventHandler(this.ToggleAllRows);
            // Each Insert at index 0 pushes earlier items down, so after these three calls the
            // menu starts item1, item2, separator, followed by the grid's existing items.
            gridMaster.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
            gridMaster.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem2);
            gridMaster.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem1);

            // Empty DataPropertyName leaves this first detail column unbound, so its cells hold no
            // data value from reminderData.
            columnName = StringPool.GetString(1055882);
            gridDetails.Columns.Add(columnName, "");
            column = gridDetails.Columns[columnName];
            column.Width = 26;
            column.DataPropertyName = "";
            column.ReadOnly = true;

            // Same name and binding as the master check column, so each detail row carries its own
            // check value in the same field.
            CheckBoxColumn checkBoxColumn1 = new CheckBoxColumn();
            checkBoxColumn1.Name = StringPool.GetString(25986);
            checkBoxColumn1.HeaderText = "";
            checkBoxColumn1.CheckValueChecked = true;
            checkBoxColumn1.CheckValueUnchecked = false;
            checkBoxColumn1.DataPropertyName = StringPool.GetString(25986);
            checkBoxColumn1.Width = 40;
            checkBoxColumn1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            gridDetails.Columns.Add(checkBoxColumn1);

            DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn gvNiveau2 = new DevComponents.DotNetBar.Controls.DataGridViewIntegerInputColumn();
            gvNiveau2.Name = StringPool.GetString(1244986);
            gvNiveau2.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245003), StringPool.GetString(1245012), StringPool.GetString(1245012));
            gvNiveau2.Width = 55;
            gvNiveau2.DataPropertyName = StringPool.GetString(1244986);
            // Unlike the master column, 0 is allowed here, giving 0 to 9.
            gvNiveau2.MinValue = 0;
            gvNiveau2.MaxValue = 9;
            gvNiveau2.ShowUpDown = true;
            gridDetails.Columns.Add(gvNiveau2);
            // The paint hook is attached after the column is added; UpdateDetailCellReadOnly runs
            // before each cell of this column is painted.
            gvNiveau2.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(this.UpdateDetailCellReadOnly);

            columnName = StringPool.GetString(23601);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(848007), StringPool.GetString(1055893), StringPool.GetString(24450)));
            column = gridDetails.Columns[columnName];
            column.Width = 65;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            columnName = StringPool.GetString(26560);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(972175), StringPool.GetString(972180), StringPool.GetString(972185)));
            column = gridDetails.Columns[columnName];
            column.Width = 75;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

            DataGridViewHidableButtonXColumn hidableButtonXColumn1 = new DataGridViewHidableButtonXColumn();
            hidableButtonXColumn1.Name = StringPool.GetString(573633);
            hidableButtonXColumn1.Image = Resources2._catch;
            gridDetails.Columns.Add(hidableButtonXColumn1);
            column = gridDetails.Columns[StringPool.GetString(573633)];
            column.Width = 34;
            column.HeaderText = "";
            gridDetails.ColumnWhereEnterSimulatesClick = hidableButtonXColumn1;

            columnName = StringPool.GetString(33195);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(235054), StringPool.GetString(707964), StringPool.GetString(235054)));
            column = gridDetails.Columns[columnName];
            column.Width = 68;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            columnName = StringPool.GetString(60604);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(571858), StringPool.GetString(571835), StringPool.GetString(571818)));
            column = gridDetails.Columns[columnName];
            column.Width = 68;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;

            columnName = StringPool.GetString(360879);
            gridDetails.Columns.Add(columnName, "");
            column = gridDetails.Columns[columnName];
            column.Width = 40;
            column.DataPropertyName = columnName;
            column.ReadOnly = true;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;

            // This detail column takes the name and header ids of the first master amount column
            // but binds to a different field, id 1245381; the raw field under the master name is
            // exposed by a hidden column added later.
            columnName = StringPool.GetString(1245021);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245030), StringPool.GetString(1245037), StringPool.GetString(1245058)));
            column = gridDetails.Columns[columnName];
            column.Width = 85;
            column.DataPropertyName = StringPool.GetString(1245381);
            column.ReadOnly = true;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column.DefaultCellStyle.Format = Globals.PictCpta;

            // Unlike the surrounding amount columns, the two double columns are not read-only and
            // use Globals.PictBase instead of Globals.PictCpta. Increment is 0, and
            // ApplyDetailDisplayFormat runs before each cell paints.
            DataGridViewDoubleTextBoxColumn doubleColumn1 = new DataGridViewDoubleTextBoxColumn();
            doubleColumn1.Name = StringPool.GetString(1245396);
            doubleColumn1.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245080), StringPool.GetString(1245095), StringPool.GetString(1245106));
            doubleColumn1.Width = 85;
            doubleColumn1.DisplayFormat = Globals.PictBase;
            doubleColumn1.DataPropertyName = StringPool.GetString(1245396);
            doubleColumn1.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            doubleColumn1.Increment = 0d;
            gridDetails.Columns.Add(doubleColumn1);
            doubleColumn1.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(this.ApplyDetailDisplayFormat);

            // Second editable double column; its header reuses the ids of the third master amount
            // column, and it is wired the same way as the first.
            DataGridViewDoubleTextBoxColumn doubleColumn2 = new DataGridViewDoubleTextBoxColumn();
            doubleColumn2.Name = StringPool.GetString(1245415);
            doubleColumn2.HeaderText = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245134), StringPool.GetString(1245153), StringPool.GetString(1245172));
            doubleColumn2.Width = 85;
            doubleColumn2.DisplayFormat = Globals.PictBase;
            doubleColumn2.DataPropertyName = StringPool.GetString(1245415);
            doubleColumn2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            doubleColumn2.Increment = 0d;
            gridDetails.Columns.Add(doubleColumn2);
            doubleColumn2.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(this.ApplyDetailDisplayFormat);

            // Same pattern as the column above: the name of the fourth master amount column, bound
            // to another field, id 1245436.
            columnName = StringPool.GetString(1245189);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1245204), StringPool.GetString(1245217), StringPool.GetString(1245238)));
            column = gridDetails.Columns[columnName];
            column.Width = 85;
            column.DataPropertyName = StringPool.GetString(1245436);
            column.ReadOnly = true;
            column.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column.DefaultCellStyle.Format = Globals.PictCpta;

            // No ReadOnly is set here, so this 180-wide column stays editable, unlike the other
            // bound text columns.
            columnName = StringPool.GetString(30386);
            gridDetails.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(707975), StringPool.GetString(707990), StringPool.GetString(708011)));
            column = gridDetails.Columns[columnName];
            column.Width = 180;
            column.DataPropertyName = columnName;

            // Each pair is a column name id and a DataPropertyName id. Most pairs repeat the same
            // id, but 1245468 binds to 1245021 and 1245483 binds to 1245189, exposing the fields
            // named by the visible amount columns under other names. Ten rows give ten hidden
            // columns.
            int[,] hiddenDetailColumns =
            {
                { 9782, 9782 },
                { 26547, 26547 },
                { 27911, 27911 },
                { 70284, 70284 },
                { 1245457, 1245457 },
                { 1245468, 1245021 },
                { 1245067, 1245067 },
                { 1245483, 1245189 },
                { 1245119, 1245119 },
                { 392004, 392004 }
            };
            // Header text equals the name and Visible is false, matching the hidden master column
            // pattern.
            for (int k = 0; k < hiddenDetailColumns.GetLength(0); k++)
            {
                columnName = StringPool.GetString(hiddenDetailColumns[k, 0]);
                gridDetails.Columns.Add(columnName, columnName);
                column = gridDetails.Columns[columnName];
                column.DataPropertyName = StringPool.GetString(hiddenDetailColumns[k, 1]);
                column.Visible = false;
            }

            // CellValidated fires after an edited cell is committed, so RecalculateDetailAmounts
            // sees the new value; CellValueChanged separately routes detail changes to
            // SyncMasterSelectionFromDetails.
            gridDetails.CellSuperClick += new CellSuperClickHandler(this.OpenBookingFromDetailCell);
            gridDetails.CellFormatting += new DataGridViewCellFormattingEventHandler(this.FormatDetailCell);
            gridDetails.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(this.ApplyDetailIntegerInputMaxValue);
            gridDetails.CellValidated += new DataGridViewCellEventHandler(this.RecalculateDetailAmounts);
            gridDetails.CellValueChanged += new DataGridViewCellEventHandler(this.SyncMasterSelectionFromDetails);
            // With RightClickSelectCell on, a right click first selects the cell under the
            // pointer, which gives the exclude and include items a current row to act on.
            gridDetails.RightClickSelectCell = true;
            // The two toggle items reuse the master item texts but call ToggleGridRows; the fourth
            // item shares its Name with the second master item.
            ToolStripMenuItem toolStripMenuItem3 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318695), StringPool.GetString(318714), StringPool.GetString(318747)));
            toolStripMenuItem3.Name = StringPool.GetString(318770);
            toolStripMenuItem3.Click += new EventHandler(this.ToggleGridRows);
            ToolStripMenuItem toolStripMenuItem4 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(318793), StringPool.GetString(318816), StringPool.GetString(318849)));
            toolStripMenuItem4.Name = StringPool.GetString(318876);
            toolStripMenuItem4.Click += new EventHandler(this.ToggleGridRows);
            ToolStripMenuItem toolStripMenuItem5 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1055935), StringPool.GetString(1055976), StringPool.GetString(1056021)));
            toolStripMenuItem5.Name = StringPool.GetString(1056066);
            toolStripMenuItem5.Click += new EventHandler(this.ExcludeCurrentRow);
            ToolStripMenuItem toolStripMenuItem6 = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1056087), StringPool.GetString(1056112), StringPool.GetString(1056147)));
            toolStripMenuItem6.Name = StringPool.GetString(1056166);
            toolStripMenuItem6.Click += new EventHandler(this.IncludeCurrentRow);
            // UpdateContextMenu runs on each Opening, before the menu is shown, so item state can
            // track the current cell.
            gridDetails.ContextMenuStripGrid.Opening += new CancelEventHandler(this.UpdateContextMenu);
            // These six inserts at index 0 leave the order toggle item 3, toggle item 4,
            // separator, exclude, include, separator, then the grid's existing items.
            gridDetails.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
            gridDetails.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem6);
            gridDetails.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem5);
            gridDetails.ContextMenuStripGrid.Items.Insert(0, new ToolStripSeparator());
            gridDetails.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem4);
            gridDetails.ContextMenuStripGrid.Items.Insert(0, toolStripMenuItem3);
            // Called directly with null arguments, so LayoutButtons must not depend on sender or
            // e.
            LayoutButtons(null, null);
            // AcceptChanges commits every pending change in reminderData, so all rows start as
            // Unchanged and later edits in the grids show up as Modified rows.
            reminderData.AcceptChanges();
        }
    }
}
