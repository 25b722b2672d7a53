namespace RennoRio.Forms.Booking.BookingObjects
{
    using RennoRio.Engine.Cpta;
    using RennoRio.GridPro;
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using System.Windows.Forms;

    /// <summary>
    /// Editor of the analytic distribution of an accounting amount: one tab per analytic level
    /// (1 to 9) that is in use and whose working table ANA_C_LIGNE{level} is in the data set. The
    /// footer shows, for the current level, the distributed total against the amount to distribute.
    /// BackToGenClicked asks the owner to go back to the general lines.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public partial class UserControlAna : UserControl
    {
        private const string AmountColumn = "CREDIT";
        private readonly DataSet data;
        private readonly double amount;
        private string amountFormat;
        private readonly TabControl levels = new TabControl { Dock = DockStyle.Fill };
        private readonly Label footer = new Label { Dock = DockStyle.Bottom, Height = 22, TextAlign = ContentAlignment.MiddleRight };

        public event EventHandler BackToGenClicked;

        /// <summary>
        /// levelVisible[i] tells whether level i + 1 is used. amountFormat is the display picture of
        /// the amounts (for example "-9.99"); idGen and libGen name the general line being split.
        /// </summary>
        public UserControlAna(bool[] levelVisible, DataSet data, int type, string amountFormat, string picture, double amount,
            string idGen, string libGen, int amountSign, string currency, long signUnit, string typeBudget, double exchangeRate,
            bool isSimulation, int decimals, bool noGeneralLines, BookingEngine bookingEngine, Font editorFont, int rowHeight, Keys enterStopKey)
        {
            this.data = data;
            this.amount = amount;
            this.amountFormat = "N" + Math.Max(0, decimals).ToString(CultureInfo.InvariantCulture);
            detailLineId = string.IsNullOrEmpty(idGen) || noGeneralLines ? null : idGen;

            validateButton = new Button { Text = "< " + (string.IsNullOrEmpty(libGen) ? "Général" : libGen), Dock = DockStyle.Top, Height = 26, TextAlign = ContentAlignment.MiddleLeft };
            validateButton.Click += (s, e) => BackToGenClicked?.Invoke(this, EventArgs.Empty);

            for (int level = 1; level <= 9; level++)
            {
                string name = "ANA_C_LIGNE" + level.ToString(CultureInfo.InvariantCulture);
                if (levelVisible == null || level > levelVisible.Length || !levelVisible[level - 1] || !data.Tables.Contains(name)) continue;
                DataTable table = data.Tables[name];
                DataGridViewXPro grid = new DataGridViewXPro
                {
                    Dock = DockStyle.Fill,
                    AutoGenerateColumns = true,
                    AllowUserToAddRows = false,
                    AllowRupture = false,
                    DataSource = table,
                };
                if (editorFont != null) grid.DefaultCellStyle.Font = editorFont;
                if (rowHeight > 0) grid.RowTemplate.Height = rowHeight;
                grid.lastRowDownHandler = addRow;
                grid.ctrlMouseKeyHandler = insertRow;
                grid.ctrlBackspaceHandler = deleteRow;
                grid.ctrlYHandler = clearAllRows;
                grid.DataBindingComplete += (s, e) =>
                {
                    if (grid.Columns.Contains(AmountColumn)) grid.Columns[AmountColumn].DefaultCellStyle.Format = this.amountFormat;
                };
                table.RowChanged += (s, e) => UpdateFooter();
                table.RowDeleted += (s, e) => UpdateFooter();
                TabPage page = new TabPage(level.ToString(CultureInfo.InvariantCulture)) { Tag = table };
                page.Controls.Add(grid);
                levels.TabPages.Add(page);
            }
            levels.SelectedIndexChanged += (s, e) => UpdateFooter();

            Controls.Add(levels);
            Controls.Add(footer);
            Controls.Add(validateButton);
            UpdateFooter();
        }

        /// <summary>Closes the editor, keeping the distribution, and goes back to the general lines.</summary>
        internal Button validateButton;

        /// <summary>The general line whose distribution is edited, or null when all lines are.</summary>
        public string detailLineId { get; }

        /// <summary>True when a level table has been changed since it was loaded.</summary>
        public bool IsModified
        {
            get { return levels.TabPages.Cast<TabPage>().Any(p => ((DataTable)p.Tag).GetChanges() != null); }
        }

        private DataTable CurrentTable
        {
            get { return levels.SelectedTab == null ? null : (DataTable)levels.SelectedTab.Tag; }
        }

        private DataGridViewXPro CurrentGrid
        {
            get { return levels.SelectedTab == null ? null : (DataGridViewXPro)levels.SelectedTab.Controls[0]; }
        }

        /// <summary>Shows the amounts with the number of decimals of the given mask (for example "-.00").</summary>
        public void ChangingMaskDefOther_Activating(string amountMask, string picture = null)
        {
            int dot = (amountMask ?? "").IndexOf('.');
            amountFormat = "N" + (dot < 0 ? 0 : amountMask.Length - dot - 1).ToString(CultureInfo.InvariantCulture);
            foreach (TabPage page in levels.TabPages)
            {
                DataGridViewXPro grid = (DataGridViewXPro)page.Controls[0];
                if (grid.Columns.Contains(AmountColumn)) grid.Columns[AmountColumn].DefaultCellStyle.Format = amountFormat;
            }
            UpdateFooter();
        }

        public void addRow(object sender, EventArgs e)
        {
            DataTable table = CurrentTable;
            if (table == null) return;
            DataRow row = NewRow(table);
            table.Rows.Add(row);
            Select(table.Rows.IndexOf(row));
        }

        public void insertRow(object sender, EventArgs e)
        {
            DataTable table = CurrentTable;
            DataGridViewXPro grid = CurrentGrid;
            if (table == null) return;
            int index = grid.CurrentRow == null ? 0 : table.Rows.IndexOf(((DataRowView)grid.CurrentRow.DataBoundItem).Row);
            DataRow row = NewRow(table);
            table.Rows.InsertAt(row, Math.Max(0, index));
            Select(table.Rows.IndexOf(row));
        }

        public void deleteRow(object sender, EventArgs e)
        {
            DataGridViewXPro grid = CurrentGrid;
            if (grid == null || grid.CurrentRow == null || !(grid.CurrentRow.DataBoundItem is DataRowView view)) return;
            grid.EndEditCurrentRow();
            view.Row.Delete();
        }

        public void clearAllRows(object sender, EventArgs e)
        {
            DataTable table = CurrentTable;
            if (table == null) return;
            foreach (DataRow row in table.Select()) row.Delete();
        }

        /// <summary>A new line takes the general line id and the part of the amount not yet distributed.</summary>
        private DataRow NewRow(DataTable table)
        {
            DataRow row = table.NewRow();
            if (detailLineId != null && table.Columns.Contains("numrefacc")) row["numrefacc"] = detailLineId;
            if (table.Columns.Contains(AmountColumn)) row[AmountColumn] = Convert.ChangeType(amount - Distributed(table), table.Columns[AmountColumn].DataType, CultureInfo.InvariantCulture);
            return row;
        }

        private void Select(int rowIndex)
        {
            DataGridViewXPro grid = CurrentGrid;
            DataGridViewColumn column = grid?.FirstVisibleColumn();
            if (column == null) return;
            foreach (DataGridViewRow gridRow in grid.Rows)
                if (gridRow.DataBoundItem is DataRowView view && view.Row.Table.Rows.IndexOf(view.Row) == rowIndex)
                {
                    grid.CurrentCell = gridRow.Cells[column.Index];
                    break;
                }
        }

        private static double Distributed(DataTable table)
        {
            if (!table.Columns.Contains(AmountColumn)) return 0;
            return table.Select().Where(r => r[AmountColumn] != DBNull.Value).Sum(r => Convert.ToDouble(r[AmountColumn], CultureInfo.InvariantCulture));
        }

        private void UpdateFooter()
        {
            DataTable table = CurrentTable;
            footer.Text = table == null ? "" : Distributed(table).ToString(amountFormat) + " / " + amount.ToString(amountFormat);
        }
    }
}
