/*
 * Shows and edits the rows of the booking engine's LIGNES_ISTAT table in a grid, where new rows
 * are prefilled from the engine's defaults. When a code cell is validated after its value changed,
 * the code is looked up in codk_cols_verbose for the current language. One match fills the label
 * and the hidden f_col1 flag, several open a FormSeekBrowse pick list, and none clears the row. At
 * paint time, f_col1 decides whether the n_montant cell is enabled. Keyboard handlers on the grid
 * add, insert, remove or clear table rows, and the top button raises BackToGenClicked.
 */
namespace RennoRio.Forms.Booking.BookingObjects
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.Engine.Cpta;
    using RennoRio.GridPro;
    using RennoRio.Validators;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;

    public class UserControlIstat : UserControl
    {
        /// <summary>
        /// Supplies the bound LIGNES_ISTAT table, the LngPied setting and the default code, label
        /// and flag used for new rows; every row operation here edits that table rather than the
        /// grid.
        /// </summary>
        private BookingEngine _bookingEngine;
        private IContainer components;
        private Panel panel2;
        private RennoRio.GridPro.DataGridViewXPro grid;
        internal ButtonX backToGenButton;
        /// <summary>
        /// Column of the most recent cell value change in a data row; grid_CellValidated runs the
        /// code lookup only when this is the c_code column, and nothing resets it afterwards.
        /// </summary>
        private DataGridViewColumn xCodeCol;

        public event EventHandler BackToGenClicked;

        public UserControlIstat(BookingEngine bookingEngine, Font font, int rowHeight)
        {
            this._bookingEngine = bookingEngine;
            // The designer settings must come first because the lines below override some of them,
            // such as AutoEnterPressedIgnoredColumns, which the designer leaves null.
            this.InitializeComponent();
            this.panel2.BackColor = Globals.FormBackColorValue;
            // LngPied sets how many decimals the quantity column shows; it is read once here, so
            // later changes need SetAmountDisplayFormat.
            int ecartPied = Convert.ToInt32(bookingEngine.PIEDS_C["LngPied"]);
            this.grid.AllowRupture = false;
            this.grid.AllowFilter = false;
            this.grid.AutoGenerateColumns = false;
            this.grid.AllowUserToAddRows = false;
            // Binding straight to the DataTable lets the row handlers add, insert and remove table
            // rows and have the grid follow.
            this.grid.DataSource = bookingEngine.LIGNES_ISTAT;
            this.grid.RemoveDbNullBeforeValidated = true;
            this.grid.ColumnsSortable = false;
            this.grid.IgnoreAutoDim = true;
            if (font != null)
            {
                this.grid.DefaultCellStyle.Font = font;
            }
            this.grid.RowTemplate.Height = rowHeight;
            DataGridViewUpperCaseTextBoxColumn column = new DataGridViewUpperCaseTextBoxColumn();
            column.Name = "c_code";
            column.HeaderText = Api.Iif_langue(Globals.Langue, "Code", "Code", "Code");
            column.Width = 90;
            column.DataPropertyName = "c_code";
            // Each editable column copies ReadOnly from the matching DataTable column, so the
            // table decides what can be edited here.
            column.ReadOnly = bookingEngine.LIGNES_ISTAT.Columns["c_code"].ReadOnly;
            int index = this.grid.Columns.Add(column);
            int num3 = this.grid.Columns.Add("c_libelle", Api.Iif_langue(Globals.Langue, "Libellé", "Texto", "Description"));
            this.grid.Columns["c_libelle"].Width = 200;
            this.grid.Columns["c_libelle"].DataPropertyName = "c_libelle";
            this.grid.Columns["c_libelle"].ReadOnly = true;
            this.grid.Columns["c_libelle"].DefaultCellStyle.ForeColor = Color.Gray;
            DataGridViewDoubleTextBoxColumn column2 = new DataGridViewDoubleTextBoxColumn();
            column2.Name = "n_montant_dev";
            column2.HeaderText = Api.Iif_langue(Globals.Langue, "Montant en devise", "Valor en divisa", "Amount in foreign currency");
            column2.Width = 0x55;
            column2.DisplayFormat = @"HfxN";
            column2.DataPropertyName = "n_montant_dev";
            column2.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column2.Increment = 0.0;
            column2.ReadOnly = bookingEngine.LIGNES_ISTAT.Columns["n_montant_dev"].ReadOnly;
            column2.MinValue = 0.0;
            this.grid.Columns.Add(column2);
            DataGridViewDoubleTextBoxColumn column3 = new DataGridViewDoubleTextBoxColumn();
            column3.Name = "n_montant";
            column3.HeaderText = Api.Iif_langue(Globals.Langue, "Devise principale", "Divisa principal", "Main currency");
            column3.Width = 0x55;
            column3.DisplayFormat = @"HfxN";
            column3.DataPropertyName = "n_montant";
            column3.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column3.Increment = 0.0;
            column3.ReadOnly = bookingEngine.LIGNES_ISTAT.Columns["n_montant"].ReadOnly;
            column3.MinValue = 0.0;
            // Removing before adding keeps exactly one grid_NodeFormatting handler on the column;
            // on this freshly built column the removal removes nothing.
            column3.BeforeCellPaint -= new EventHandler<BeforeCellPaintEventArgs>(this.grid_NodeFormatting);
            column3.BeforeCellPaint += new EventHandler<BeforeCellPaintEventArgs>(this.grid_NodeFormatting);
            int num5 = this.grid.Columns.Add(column3);
            DataGridViewDoubleTextBoxColumn column4 = new DataGridViewDoubleTextBoxColumn();
            column4.Name = "n_quantite";
            column4.HeaderText = Api.Iif_langue(Globals.Langue, "Quantité", "Cantidad", "Quantity");
            column4.Width = 0x55;
            // With LngPied = 2 the format becomes "HfxN" + "." + Api.Replicate("0", 2); with 0 or
            // less no dot is added.
            column4.DisplayFormat = @"HfxN" + (((ecartPied <= 0) ? "" : @".") + Api.Replicate("0", ecartPied));
            column4.DataPropertyName = "n_quantite";
            column4.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            column4.Increment = 0.0;
            column4.ReadOnly = bookingEngine.LIGNES_ISTAT.Columns["n_quantite"].ReadOnly;
            column4.MinValue = 0.0;
            column4.AutoRoundValuesWhenDisplayFormatChanges = true;
            int num7 = this.grid.Columns.Add(column4);
            // Hidden flag filled by the code lookup; grid_NodeFormatting reads it to decide
            // whether n_montant is enabled on that row.
            int num8 = this.grid.Columns.Add("f_col1", "f_col1");
            this.grid.Columns["f_col1"].DataPropertyName = "f_col1";
            this.grid.Columns["f_col1"].Visible = false;
            this.grid.Enter += new EventHandler(this.grid_Enter);
            this.grid.CellValueChanged += new DataGridViewCellEventHandler(this.grid_CellValueChanged);
            this.grid.CellValidated += new DataGridViewCellEventHandler(this.grid_CellValidated);
            // Enter-driven validation goes straight to the overload taking the Enter-specific
            // args, so the BlockEnterStop it sets reaches the grid.
            this.grid.CellValidatedForEnterPressed = new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(this.grid_CellValidated);
            this.grid.lastRowDownHandler = new EventHandler(this.AddRow);
            this.grid.ctrlMouseKeyHandler = new EventHandler(this.InsertRow);
            this.grid.ctrlBackspaceHandler = new EventHandler(this.RemoveSelectedRow);
            this.grid.ctrlYHandler = new EventHandler(this.ClearAllRows);
            this.grid.AutoEnterPressed = true;
            // The read-only label column is excluded from the automatic Enter handling.
            this.grid.AutoEnterPressedIgnoredColumns = new DataGridViewColumn[] { this.grid.Columns["c_libelle"] };
            this.grid.OnStandardColumnsCreated();
            // Focus is requested through TimerOneShot rather than directly inside the constructor.
            new TimerOneShot(delegate (object o, EventArgs e)
            {
                this.grid.Focus();
            });
        }

        private void grid_Enter(object sender, EventArgs e)
        {
            // The handler detaches itself, so the empty-grid check runs only on the first entry
            // into the grid.
            this.grid.Enter -= new EventHandler(this.grid_Enter);
            if (this.grid.Rows.Count == 0)
            {
                this.AddRow(null, null);
            }
        }

        private void grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Header cells report -1 indexes; only changes to real data cells are recorded.
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    this.xCodeCol = this.grid.Columns[e.ColumnIndex];
                }
            }
        }

        /// <summary>
        /// A null record clears code, label and flag and zeroes the amount. A real record copies
        /// code, label and flag, and zeroes n_montant only when the flag is false. A flagged code
        /// therefore keeps any amount already typed.
        /// </summary>
        private void copyXcodeContentToRow(int parmRow, DataRow parmRecord)
        {
            if (parmRecord == null)
            {
                this.grid.Rows[parmRow].Cells["c_code"].Value = "";
                this.grid.Rows[parmRow].Cells["c_libelle"].Value = "";
                this.grid.Rows[parmRow].Cells["f_col1"].Value = false;
                this.grid.Rows[parmRow].Cells["n_montant"].Value = 0;
            }
            else
            {
                this.grid.Rows[parmRow].Cells["c_code"].Value = parmRecord["c_code"];
                this.grid.Rows[parmRow].Cells["c_libelle"].Value = parmRecord["c_libelle"];
                this.grid.Rows[parmRow].Cells["f_col1"].Value = parmRecord["f_col1"];
                if (!Convert.ToBoolean(parmRecord["f_col1"]))
                {
                    this.grid.Rows[parmRow].Cells["n_montant"].Value = 0;
                }
            }
        }

        private void grid_CellValidated(object sender, DataGridViewCellEventArgs e)
        {
            // Wraps the standard args so the plain CellValidated event shares the Enter path; the
            // wrapper is discarded afterwards, so BlockEnterStop has no effect on this route.
            this.grid_CellValidated(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }

        private void grid_CellValidated(object sender, DataGridViewCellEventArgsForEnterPressed e)
        {
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    if (this.grid.Columns[e.ColumnIndex].Name == "c_code")
                    {
                        // Skips the lookup when the last value change was in another column, so
                        // moving through an unchanged code cell leaves the row as it is.
                        if (ReferenceEquals(this.xCodeCol, this.grid.Columns[e.ColumnIndex]))
                        {
                            string str = this.grid.Rows[e.RowIndex].Cells["c_code"].Value.ToString().TrimEnd(new char[0]);
                            if (str.TrimEnd(new char[0]) == "")
                            {
                                this.copyXcodeContentToRow(e.RowIndex, null);
                            }
                            else
                            {
                                // LIKE lets a pattern match several codes, which leads to the pick
                                // list below; an exact code usually yields the single-row branch.
                                DataSet set = Api.Zselect(Globals.RepData, "SELECT dbo.codk_cols_verbose.c_code, dbo.codk_cols_verbose.c_libelle, dbo.codk_cols_verbose.f_col1 FROM dbo.codk_cols_verbose WHERE dbo.codk_cols_verbose.c_langue = @c_langue AND (dbo.codk_cols_verbose.c_code LIKE @c_code)", new MercatorSqlParam[] { new MercatorSqlParam("@c_langue", Globals.Langue), new MercatorSqlParam("@c_code", str) });
                                if (set == null)
                                {
                                    this.copyXcodeContentToRow(e.RowIndex, null);
                                    // A null result returns before the n_montant cell is
                                    // invalidated, unlike the other branches.
                                    return;
                                }
                                else
                                {
                                    Api.TrimEndDataTable(set.Tables[0]);
                                    if (set.Tables[0].Rows.Count == 0)
                                    {
                                        this.copyXcodeContentToRow(e.RowIndex, null);
                                        // An unknown code clears the row and asks the grid not to
                                        // carry on with its Enter handling.
                                        e.BlockEnterStop = true;
                                    }
                                    else if (set.Tables[0].Rows.Count == 1)
                                    {
                                        this.copyXcodeContentToRow(e.RowIndex, set.Tables[0].Rows[0]);
                                    }
                                    else
                                    {
                                        DataGridViewTextBoxColumn column = new DataGridViewTextBoxColumn();
                                        column.Width = 80;
                                        column.HeaderText = _Divers.Iif_langue(Globals.Langue, "Code", "Code", "Code");
                                        column.DataPropertyName = "c_code";
                                        column.Name = "c_code";
                                        DataGridViewTextBoxColumn column2 = new DataGridViewTextBoxColumn();
                                        column2.Width = 360;
                                        column2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Texto", "Description");
                                        column2.DataPropertyName = "c_libelle";
                                        column2.Name = "c_libelle";
                                        // The pick list shows only code and label; the chosen
                                        // Record still carries f_col1 from the query.
                                        using (FormSeekBrowse browse = new FormSeekBrowse(set.Tables[0], column, column2))
                                        {
                                            browse.ShowDialog(Globals.ScreenWindow);
                                            if (browse.result != null)
                                            {
                                                this.copyXcodeContentToRow(e.RowIndex, browse.result.Record);
                                            }
                                            else
                                            {
                                                this.copyXcodeContentToRow(e.RowIndex, null);
                                                // Cancelling the pick list is handled like an
                                                // unknown code: the row is cleared and Enter
                                                // handling is blocked.
                                                e.BlockEnterStop = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // Repaints the amount cell so grid_NodeFormatting re-evaluates its enabled
                    // state from the possibly new f_col1.
                    this.grid.InvalidateCell(this.grid.Rows[e.RowIndex].Cells["n_montant"]);
                }
            }
        }

        private void grid_NodeFormatting(object sender, BeforeCellPaintEventArgs e)
        {
            DataGridViewDoubleTextBoxColumn column = sender as DataGridViewDoubleTextBoxColumn;
            if (column != null)
            {
                if (column.Name == "n_montant")
                {
                    // The amount is enabled only when the whole grid is editable and this row's
                    // f_col1 is true; a DBNull flag would make Convert.ToBoolean throw.
                    column.Enabled = !this.grid.ReadOnly && Convert.ToBoolean(this.grid.Rows[e.RowIndex].Cells["f_col1"].Value);
                }
            }
        }

        /// <summary>
        /// Despite the name, the format is applied to the quantity column n_quantite, which the
        /// constructor set to round values when its display format changes; the column is then
        /// invalidated so it repaints.
        /// </summary>
        internal void SetAmountDisplayFormat(string parmFormat)
        {
            DataGridViewDoubleTextBoxColumn column = (DataGridViewDoubleTextBoxColumn)this.grid.Columns["n_quantite"];
            column.DisplayFormat = parmFormat;
            this.grid.InvalidateColumn(this.grid.Columns["n_quantite"].Index);
        }

        /// <summary>
        /// Wired to the back button's Click in InitializeComponent; raises BackToGenClicked only
        /// when there is a subscriber.
        /// </summary>
        private void XButton11_Click(object sender, EventArgs e)
        {
            if (this.BackToGenClicked != null)
            {
                this.BackToGenClicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Invoked through the grid's ctrlBackspaceHandler. The first selected cell's row index is
        /// used directly as a table row index, so grid rows are assumed to follow table order. The
        /// bound check ignores an index past the table's end.
        /// </summary>
        internal void RemoveSelectedRow(object sender, EventArgs e)
        {
            if (this.grid.SelectedCells != null)
            {
                if (this.grid.SelectedCells.Count > 0)
                {
                    if (this.grid.SelectedCells[0].RowIndex < this._bookingEngine.LIGNES_ISTAT.Rows.Count)
                    {
                        this._bookingEngine.LIGNES_ISTAT.Rows.Remove(this._bookingEngine.LIGNES_ISTAT.Rows[this.grid.SelectedCells[0].RowIndex]);
                    }
                }
            }
        }

        internal void ClearAllRows(object sender, EventArgs e)
        {
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Confirmez vous la suppression des lignes statistiques ?", "¿ Confirma que desea borrar la líneas estadísticas , no ?", "Are you sure you want to delete the statistical lines ?")))
            {
                // The current cell is released before the rows are cleared, so the grid is not
                // left positioned on a row that no longer exists.
                this.grid.CurrentCell = null;
                this._bookingEngine.LIGNES_ISTAT.Rows.Clear();
            }
        }

        /// <summary>
        /// Invoked through ctrlMouseKeyHandler. An empty table falls back to AddRow; otherwise the
        /// new row is inserted at the current row's index, above the current record.
        /// </summary>
        internal void InsertRow(object sender, EventArgs e)
        {
            if (this._bookingEngine.LIGNES_ISTAT.Rows.Count == 0)
            {
                this.AddRow(null, null);
            }
            else
            {
                if (this.grid.CurrentRow != null)
                {
                    if (this.grid.CurrentRow.Index < this._bookingEngine.LIGNES_ISTAT.Rows.Count)
                    {
                        // New lines are prefilled from istatCodeDefault, istatLibDefault and
                        // istatQDefault only when istatCodeDefault is set; otherwise they keep the
                        // reset content.
                        DataRow row = this._bookingEngine.LIGNES_ISTAT.NewRow();
                        Api.DataRowResetContent(row);
                        if (!string.IsNullOrEmpty(this._bookingEngine.istatCodeDefault))
                        {
                            row["c_code"] = this._bookingEngine.istatCodeDefault;
                            row["c_libelle"] = this._bookingEngine.istatLibDefault;
                            row["f_col1"] = this._bookingEngine.istatQDefault;
                        }
                        this._bookingEngine.LIGNES_ISTAT.Rows.InsertAt(row, this.grid.CurrentRow.Index);
                        this.grid.Focus();
                        // Index - 1 targets the row just above the current one. When the current
                        // row has moved with the shifted record, for example inserting at 3 pushes
                        // the old row to 4, that is the new row.
                        this.grid.CurrentCell = this.grid.Rows[this.grid.CurrentRow.Index - 1].Cells[0];
                    }
                }
            }
        }

        /// <summary>
        /// Called through lastRowDownHandler and directly by grid_Enter and InsertRow with null
        /// arguments, which it ignores; it appends one row to the end of the table and moves the
        /// current cell there.
        /// </summary>
        internal void AddRow(object sender, EventArgs e)
        {
            DataRow row = this._bookingEngine.LIGNES_ISTAT.NewRow();
            Api.DataRowResetContent(row);
            if (!string.IsNullOrEmpty(this._bookingEngine.istatCodeDefault))
            {
                row["c_code"] = this._bookingEngine.istatCodeDefault;
                row["c_libelle"] = this._bookingEngine.istatLibDefault;
                row["f_col1"] = this._bookingEngine.istatQDefault;
            }
            this._bookingEngine.LIGNES_ISTAT.Rows.Add(row);
            this.grid.Focus();
            try
            {
                // Any failure to move the current cell is swallowed, so the appended row stays in
                // the table either way.
                this.grid.CurrentCell = this.grid.Rows[this._bookingEngine.LIGNES_ISTAT.Rows.Count - 1].Cells[0];
            }
            catch
            {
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
        /// Builds a panel docked at the top that holds the back button, anchored top-right, and
        /// below it a grid anchored on all sides. The grid is created with the components
        /// container, which Dispose releases.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel2 = new System.Windows.Forms.Panel();
            this.backToGenButton = new DevComponents.DotNetBar.ButtonX();
            this.grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.grid)).BeginInit();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.backToGenButton);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(652, 34);
            this.panel2.TabIndex = 1;
            // 
            // backToGenButton
            // 
            this.backToGenButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.backToGenButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.backToGenButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.backToGenButton.Image = global::Dialogs2.Resources2.gen16;
            this.backToGenButton.Location = new System.Drawing.Point(610, 3);
            this.backToGenButton.Name = "button1";
            this.backToGenButton.Size = new System.Drawing.Size(38, 26);
            this.backToGenButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.backToGenButton.TabIndex = 5;
            this.backToGenButton.Click += new System.EventHandler(this.XButton11_Click);
            // 
            // grid
            // 
            this.grid.AllowUserToAddRows = false;
            this.grid.AllowUserToDeleteRows = false;
            this.grid.AllowUserToOrderColumns = true;
            this.grid.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.grid.AutoEnterPressedIgnoredColumns = null;
            this.grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid.Location = new System.Drawing.Point(4, 38);
            this.grid.MultiSelect = false;
            this.grid.Name = @"grid";
            this.grid.PrefUserName = null;
            this.grid.Size = new System.Drawing.Size(643, 273);
            this.grid.TabIndex = 2;
            // 
            // UserControlIstat
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.grid);
            this.Controls.Add(this.panel2);
            this.Name = "UserControlIstat";
            this.Size = new System.Drawing.Size(652, 316);
            this.panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.grid)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
