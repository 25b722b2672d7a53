namespace RennoRio.Forms
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using RennoRio.GridPro;

    /// <summary>
    /// List of the records of a bound table, shown with the given columns (all records, or only the
    /// given rows). Choosing one (double click, Enter or OK) makes it the current record of the
    /// caller's currency manager and closes with OK.
    /// </summary>
    public class BrowseForm : RennoRio._BaseClasses.BaseForm
    {
        private readonly CurrencyManager currencyManager;
        private readonly DataRow[] rows;
        internal readonly DataGridViewXPro grid;

        public BrowseForm(string title, CurrencyManager currencyManager, DataGridViewColumn[] columns)
            : this(title, currencyManager, columns, null)
        {
        }

        public BrowseForm(string title, CurrencyManager currencyManager, DataGridViewColumn[] columns, DataRow[] rows)
            : base("BrowseForm")
        {
            this.currencyManager = currencyManager;
            this.rows = rows;
            Text = title ?? _Divers.Iif_langue(Globals.Langue, "Liste", "List", "Liste");
            ClientSize = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;

            grid = new DataGridViewXPro
            {
                Dock = DockStyle.Fill,
                ReadOnly = true,
                AutoGenerateColumns = false,
                AllowUserToAddRows = false,
                AllowUserToDeleteRows = false,
                MultiSelect = false,
                SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            };
            if (columns != null) grid.Columns.AddRange(columns);
            grid.CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) Choose(); };
            grid.EnterPressed += (s, e) => { e.Handled = true; Choose(); };

            Button ok = new Button { Text = "OK", DialogResult = DialogResult.None, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Size = new Size(90, 26) };
            Button cancel = new Button { Text = _Divers.Iif_langue(Globals.Langue, "Annuler", "Cancel", "Abbrechen"), DialogResult = DialogResult.Cancel, Anchor = AnchorStyles.Right | AnchorStyles.Bottom, Size = new Size(90, 26) };
            ok.Click += (s, e) => Choose();
            Panel buttons = new Panel { Dock = DockStyle.Bottom, Height = 36 };
            ok.Location = new Point(ClientSize.Width - 196, 5);
            cancel.Location = new Point(ClientSize.Width - 100, 5);
            buttons.Controls.Add(ok);
            buttons.Controls.Add(cancel);
            Controls.Add(grid);
            Controls.Add(buttons);
            AcceptButton = ok;
            CancelButton = cancel;

            if (rows != null)
            {
                DataTable subset = rows.Length > 0 ? rows.CopyToDataTable() : ((DataView)currencyManager.List).Table.Clone();
                grid.DataSource = subset;
            }
            else
            {
                grid.DataSource = currencyManager.List;
            }
            Shown += (s, e) => SelectCurrent();
        }

        /// <summary>Lets the caller format the cells of the list.</summary>
        public event DataGridViewCellFormattingEventHandler CellFormatting
        {
            add { grid.CellFormatting += value; }
            remove { grid.CellFormatting -= value; }
        }

        private void SelectCurrent()
        {
            if (rows != null || currencyManager.Position < 0 || currencyManager.Position >= grid.RowCount) return;
            DataGridViewColumn column = grid.FirstVisibleColumn();
            if (column != null) grid.CurrentCell = grid.Rows[currencyManager.Position].Cells[column.Index];
        }

        private void Choose()
        {
            if (grid.CurrentRow == null) return;
            int position = grid.CurrentRow.Index;
            if (rows != null)
            {
                DataRow chosen = rows[position];
                IList list = currencyManager.List;
                position = -1;
                for (int i = 0; i < list.Count; i++)
                    if (list[i] is DataRowView view && view.Row == chosen)
                    {
                        position = i;
                        break;
                    }
                if (position < 0) return;
            }
            currencyManager.Position = position;
            DialogResult = DialogResult.OK;
        }
    }
}
