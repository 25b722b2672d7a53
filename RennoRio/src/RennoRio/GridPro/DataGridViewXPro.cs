using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;

namespace RennoRio.GridPro
{
    /// <summary>
    /// The application's data grid: Enter-driven entry (Enter moves to the next input cell, stops can
    /// be blocked by the handlers), keyboard hooks for the line editors (add, insert, delete lines),
    /// a context menu (copy, export, filter on a value, group breaks with totals), per-user column
    /// layout saved under PrefUserName, and helpers to step through rows and reload data while
    /// keeping the position.
    /// </summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class DataGridViewXPro : DataGridView
    {
        /// <summary>Marks the key value of the group break (total) rows added by a rupture.</summary>
        public const string RuptureChar = "\u00A4";

        /// <summary>Closing marker of the grid part of a next/previous identifier.</summary>
        public const string GETCATCH = "GETCATCH";

        public delegate void DataGridViewCellEventHandlerForEnterStop(object sender, DataGridViewCellEventArgsForEnterPressed e);

        private readonly HashSet<DataRow> ruptureRows = new HashSet<DataRow>();
        private readonly ToolStripMenuItem filterItem, unfilterItem, ruptureItem, unruptureItem;
        private readonly ToolStripMenuItem addItem, insertItem, deleteItem, deleteAllItem;
        private bool columnsSortable = true;
        private bool touchMode;
        private bool lastEnterBlocked;
        private string filterColumnName = "";
        private string[] snapshotKeys;
        private object[] snapshotValues;
        private int snapshotFirstRow = -1;
        private Font ruptureFont;
        private ContextMenuStrip contextMenuStripGrid;

        public event CellSuperClickHandler CellSuperClick;
        public event EnterPressedHandler EnterPressed;
        public event KeyEventHandler SuperKeyDown;
        public event RemovingDbNullHandler RemovingDbNull;

        /// <summary>Called with the cell where Enter was pressed; it may set BlockEnterStop to keep the focus there.</summary>
        public DataGridViewCellEventHandlerForEnterStop CellValidatedForEnterPressed;

        /// <summary>Down arrow on the last row (adds a line).</summary>
        public EventHandler lastRowDownHandler;
        /// <summary>Ctrl+Insert (inserts a line above the current one).</summary>
        public EventHandler ctrlMouseKeyHandler;
        /// <summary>Ctrl+Backspace (deletes the current or selected lines).</summary>
        public EventHandler ctrlBackspaceHandler;
        /// <summary>Ctrl+Y (deletes lines).</summary>
        public EventHandler ctrlYHandler;

        public DataGridViewXPro()
        {
            ContextMenuStripGrid = new ContextMenuStrip();
            ToolStripMenuItem copyItem = new ToolStripMenuItem("Copier", null, (s, e) => CopySelection()) { Name = "Copy" };
            ToolStripMenuItem excelItem = new ToolStripMenuItem("Exporter vers Excel", null, (s, e) => ExportToCsv()) { Name = "PrintToExcelMenuItem" };
            filterItem = new ToolStripMenuItem("Filtrer sur cette valeur", null, (s, e) => FilterOnCurrentCell()) { Name = "FilterOnValue" };
            unfilterItem = new ToolStripMenuItem("Supprimer le filtre", null, (s, e) => SetColumnsTotalizeBehaviors("")) { Name = "RemoveFilter" };
            ruptureItem = new ToolStripMenuItem("Totaux par valeur de cette colonne", null, (s, e) => ApplyRupture(CurrentCell == null ? null : Columns[CurrentCell.ColumnIndex])) { Name = "Rupture" };
            unruptureItem = new ToolStripMenuItem("Supprimer les totaux", null, (s, e) => RemoveRuptureRows()) { Name = "RemoveRupture" };
            addItem = new ToolStripMenuItem("Ajouter une ligne", null, (s, e) => RunLineCommand(ButtonAddClickHandler, s, e)) { Name = "GridAdd" };
            insertItem = new ToolStripMenuItem("Insérer une ligne", null, (s, e) => RunLineCommand(ButtonInsertClickHandler, s, e)) { Name = "GridInsert" };
            deleteItem = new ToolStripMenuItem("Supprimer la ligne", null, (s, e) => RunLineCommand(ButtonDeleteClickHandler, s, e)) { Name = "GridDelete" };
            deleteAllItem = new ToolStripMenuItem("Supprimer toutes les lignes", null, (s, e) => RunLineCommand(ButtonDeleteAllClickHandler, s, e)) { Name = "GridDeleteAll" };
            ContextMenuStripGrid.Items.AddRange(new ToolStripItem[] { copyItem, excelItem, filterItem, unfilterItem, ruptureItem, unruptureItem, addItem, insertItem, deleteItem, deleteAllItem });
            ContextMenuStripGrid.Opening += (s, e) =>
            {
                addItem.Visible = ButtonAddClickHandler != null;
                insertItem.Visible = ButtonInsertClickHandler != null;
                deleteItem.Visible = ButtonDeleteClickHandler != null;
                deleteAllItem.Visible = ButtonDeleteAllClickHandler != null;
                filterItem.Visible = unfilterItem.Visible = AllowFilter && BoundView != null;
                unfilterItem.Enabled = GetColumnsFilter() != "";
                ruptureItem.Visible = unruptureItem.Visible = AllowRupture && BoundTable != null;
                unruptureItem.Enabled = ActiveRupture != null;
            };
            ContextMenuStrip = ContextMenuStripGrid;
            RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
        }

        /// <summary>The designer form: the grid's context menu is disposed with the form's components.</summary>
        public DataGridViewXPro(IContainer container) : this()
        {
            container?.Add(ContextMenuStripGrid);
        }

        #region Properties

        /// <summary>The grid's context menu; setting null removes it.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ContextMenuStrip ContextMenuStripGrid
        {
            get { return contextMenuStripGrid; }
            set
            {
                contextMenuStripGrid = value;
                ContextMenuStrip = value;
            }
        }

        /// <summary>Key under which the user's column layout is saved; none is saved when empty.</summary>
        [DefaultValue(null)]
        public string PrefUserName { get; set; }

        [DefaultValue(false)]
        public bool AllowFilter { get; set; }

        [DefaultValue(false)]
        public bool AllowRupture { get; set; }

        /// <summary>Enter in a cell of this column acts as a click (CellSuperClick).</summary>
        [DefaultValue(null)]
        public DataGridViewColumn ColumnWhereEnterSimulatesClick { get; set; }

        /// <summary>Columns that Enter passes over when AutoEnterPressed moves to the next cell.</summary>
        [DefaultValue(null)]
        public DataGridViewColumn[] AutoEnterPressedIgnoredColumns { get; set; }

        /// <summary>Enter moves to the next editable visible cell of the row, then to the next row.</summary>
        [DefaultValue(false)]
        public bool AutoEnterPressed { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<DataGridViewColumnForRuptureCalculation> RuptureCalculationColumnsList { get; set; }

        /// <summary>The column whose values the group break rows total, or null.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public DataGridViewColumn ActiveRupture { get; private set; }

        /// <summary>Ctrl with an arrow key does nothing.</summary>
        [DefaultValue(false)]
        public bool BlockCtrlArrows { get; set; }

        [DefaultValue(true)]
        public bool ColumnsSortable
        {
            get { return columnsSortable; }
            set
            {
                columnsSortable = value;
                ApplySortable();
            }
        }

        /// <summary>A DBNull left in a cell is replaced by the column's empty value before CellValidated.</summary>
        [DefaultValue(false)]
        public bool RemoveDbNullBeforeValidated { get; set; }

        [DefaultValue(false)]
        public bool IgnoreAutoDim { get; set; }

        [DefaultValue(false)]
        public bool NoColumnsClear { get; set; }

        /// <summary>Delete empties the current cell.</summary>
        [DefaultValue(false)]
        public bool DelKeyClearCell { get; set; }

        /// <summary>A right click makes the clicked cell current before the menu opens.</summary>
        [DefaultValue(false)]
        public bool RightClickSelectCell { get; set; }

        /// <summary>Clicking the top-left header cell selects every cell.</summary>
        [DefaultValue(true)]
        public bool SelectAllSignVisible { get; set; } = true;

        /// <summary>Read-only columns get a grey background.</summary>
        [DefaultValue(false)]
        public bool AutoGrayReadOnlyColumns { get; set; }

        /// <summary>Line commands offered in the context menu; each is shown only when set.</summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler ButtonAddClickHandler { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler ButtonInsertClickHandler { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler ButtonDeleteClickHandler { get; set; }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public EventHandler ButtonDeleteAllClickHandler { get; set; }

        /// <summary>Taller rows, for touch screens.</summary>
        [DefaultValue(false)]
        public bool TouchMode
        {
            get { return touchMode; }
            set
            {
                touchMode = value;
                RowTemplate.Height = value ? 40 : 22;
                foreach (DataGridViewRow row in Rows) row.Height = RowTemplate.Height;
            }
        }

        private DataView BoundView
        {
            get
            {
                if (DataSource == null || BindingContext == null) return null;
                return (BindingContext[DataSource, DataMember] as CurrencyManager)?.List as DataView;
            }
        }

        private DataTable BoundTable
        {
            get { return BoundView == null ? null : BoundView.Table; }
        }

        #endregion

        #region Columns, layout and preferences

        /// <summary>Called once the caller has created its columns: applies sorting and the user's saved layout.</summary>
        public void OnStandardColumnsCreated()
        {
            ApplySortable();
            if (string.IsNullOrEmpty(PrefUserName) || Globals.DesignModeFlag || string.IsNullOrEmpty(Globals.UserId)) return;
            string layout = MercatorApi.Api.PrefUserOpenButtonsXPro(Globals.RepData, Globals.UserId, PrefUserName);
            if (!string.IsNullOrEmpty(layout)) ApplyColumnLayout(layout);
        }

        /// <summary>Saves the column order, widths and visibility under PrefUserName.</summary>
        public void SaveColumnLayout()
        {
            if (string.IsNullOrEmpty(PrefUserName) || Globals.DesignModeFlag || string.IsNullOrEmpty(Globals.UserId) || Columns.Count == 0) return;
            MercatorApi.Api.PrefUserSaveButtonsXPro(Globals.RepData, Globals.UserId, PrefUserName, BuildColumnLayoutString());
        }

        /// <summary>One "name^displayIndex^width^visible" entry per column, separated by '|'.</summary>
        public string BuildColumnLayoutString()
        {
            StringBuilder sb = new StringBuilder();
            foreach (DataGridViewColumn column in Columns)
                sb.AppendFormat("{0}^{1}^{2}^{3}|", column.Name, column.DisplayIndex, column.Width, column.Visible ? 1 : 0);
            return sb.ToString();
        }

        /// <summary>Applies a string made by BuildColumnLayoutString; unknown columns are skipped.</summary>
        public void ApplyColumnLayout(string layout)
        {
            if (string.IsNullOrEmpty(layout)) return;
            List<KeyValuePair<DataGridViewColumn, int>> order = new List<KeyValuePair<DataGridViewColumn, int>>();
            foreach (string entry in layout.Split(new[] { '|' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split('^');
                if (parts.Length < 4 || !Columns.Contains(parts[0])) continue;
                DataGridViewColumn column = Columns[parts[0]];
                if (int.TryParse(parts[2], out int width) && width > 0) column.Width = width;
                column.Visible = parts[3] == "1";
                if (int.TryParse(parts[1], out int index)) order.Add(new KeyValuePair<DataGridViewColumn, int>(column, index));
            }
            foreach (KeyValuePair<DataGridViewColumn, int> item in order.OrderBy(o => o.Value))
                if (item.Value >= 0 && item.Value < Columns.Count) item.Key.DisplayIndex = item.Value;
        }

        public void AutoFitColumnWidths(object sender, EventArgs e)
        {
            AutoResizeColumns(DataGridViewAutoSizeColumnsMode.DisplayedCells);
        }

        public DataGridViewColumn FirstVisibleColumn()
        {
            return Columns.GetFirstColumn(DataGridViewElementStates.Visible);
        }

        private void ApplySortable()
        {
            if (columnsSortable) return;
            foreach (DataGridViewColumn column in Columns) column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        protected override void OnColumnAdded(DataGridViewColumnEventArgs e)
        {
            base.OnColumnAdded(e);
            if (!columnsSortable) e.Column.SortMode = DataGridViewColumnSortMode.NotSortable;
        }

        #endregion

        #region Data

        /// <summary>Commits the edit of the current cell and of the current row into the data source.</summary>
        public void EndEditCurrentRow()
        {
            if (IsCurrentCellInEditMode) EndEdit();
            if (DataSource != null && BindingContext != null) BindingContext[DataSource, DataMember].EndCurrentEdit();
        }

        /// <summary>Commits a pending edit before the given button's action (print, save, close) reads the data.</summary>
        public void EndEditForFlush(object button)
        {
            if (IsCurrentCellInEditMode) CommitEdit(DataGridViewDataErrorContexts.Commit);
            EndEditCurrentRow();
        }

        /// <summary>Shows the rows of dt in place of the current ones, keeping columns, sort, filter and position.</summary>
        public bool UpdateContent(DataTable dt)
        {
            if (dt == null) return false;
            DataView old = BoundView;
            string sort = old == null ? "" : old.Sort;
            string filter = GetColumnsFilter();
            int row = CurrentCell == null ? -1 : CurrentCell.RowIndex;
            int column = CurrentCell == null ? -1 : CurrentCell.ColumnIndex;
            int first = FirstDisplayedScrollingRowIndex;
            ruptureRows.Clear();
            ActiveRupture = null;
            DataSource = dt;
            DataView view = BoundView;
            if (view != null)
            {
                try
                {
                    view.Sort = sort;
                    view.RowFilter = filter;
                }
                catch (Exception ex) when (ex is IndexOutOfRangeException || ex is EvaluateException || ex is SyntaxErrorException) { }
            }
            RestorePosition(row, column, first);
            return true;
        }

        /// <summary>Replaces the rows of the bound table by those of dt, so bindings on the table stay valid.</summary>
        public void UpdateContentWithouChangingDataSource(DataTable dt)
        {
            DataTable table = BoundTable;
            if (table == null || dt == null)
            {
                UpdateContent(dt);
                return;
            }
            int row = CurrentCell == null ? -1 : CurrentCell.RowIndex;
            int column = CurrentCell == null ? -1 : CurrentCell.ColumnIndex;
            int first = FirstDisplayedScrollingRowIndex;
            ruptureRows.Clear();
            ActiveRupture = null;
            table.BeginLoadData();
            table.Clear();
            table.Merge(dt, false, MissingSchemaAction.Ignore);
            table.EndLoadData();
            table.AcceptChanges();
            RestorePosition(row, column, first);
        }

        private void RestorePosition(int row, int column, int first)
        {
            if (RowCount == 0) return;
            row = Math.Min(Math.Max(row, 0), RowCount - 1);
            if (column < 0 || column >= ColumnCount || !Columns[column].Visible)
            {
                DataGridViewColumn visible = FirstVisibleColumn();
                if (visible == null) return;
                column = visible.Index;
            }
            if (Rows[row].Visible) CurrentCell = Rows[row].Cells[column];
            if (first >= 0 && first < RowCount && Rows[first].Visible) FirstDisplayedScrollingRowIndex = first;
        }

        /// <summary>Remembers the current row by the values of the given columns, for SnapshotApply after a reload.</summary>
        public void SnapshotTake(string[] keyColumns)
        {
            snapshotKeys = keyColumns;
            snapshotValues = null;
            snapshotFirstRow = FirstDisplayedScrollingRowIndex;
            if (CurrentRow == null || keyColumns == null) return;
            snapshotValues = keyColumns.Select(k => Columns.Contains(k) ? CurrentRow.Cells[k].Value : null).ToArray();
        }

        /// <summary>Makes the row taken by SnapshotTake current again, if it is still there.</summary>
        public void SnapshotApply()
        {
            if (snapshotFirstRow >= 0 && snapshotFirstRow < RowCount && Rows[snapshotFirstRow].Visible) FirstDisplayedScrollingRowIndex = snapshotFirstRow;
            if (snapshotKeys == null || snapshotValues == null) return;
            foreach (DataGridViewRow row in Rows)
            {
                bool same = true;
                for (int i = 0; i < snapshotKeys.Length && same; i++)
                    same = Columns.Contains(snapshotKeys[i]) && Equals(row.Cells[snapshotKeys[i]].Value, snapshotValues[i]);
                if (same && row.Visible)
                {
                    DataGridViewColumn column = CurrentCell != null ? Columns[CurrentCell.ColumnIndex] : FirstVisibleColumn();
                    if (column != null && column.Visible) CurrentCell = row.Cells[column.Index];
                    return;
                }
            }
        }

        /// <summary>
        /// Rebinds table ordered by keyColumn (and the other given columns), keeping the current row by
        /// its key values.
        /// </summary>
        public void PromptAndSelectRow(DataTable table, string keyColumn, params string[] otherKeyColumns)
        {
            string[] keys = new[] { keyColumn }.Concat(otherKeyColumns ?? new string[0]).Where(k => table.Columns.Contains(k)).ToArray();
            SnapshotTake(keys);
            EndEditCurrentRow();
            DataSource = table;
            DataView view = BoundView;
            if (view != null && keys.Length > 0) view.Sort = string.Join(", ", keys.Select(k => "[" + k + "]"));
            SnapshotApply();
        }

        /// <summary>
        /// Moves to the next or previous row and gives the values of columnNames in it, separated by
        /// '|'; an empty string when there is no such row.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            return NextPrev(dir, columnNames, "");
        }

        /// <summary>Same, rows with an empty keyColumn (when given) being passed over too.</summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames, string keyColumn)
        {
            if (CurrentRow == null) return "";
            bool keyed = !string.IsNullOrEmpty(keyColumn) && Columns.Contains(keyColumn);
            DataGridViewRow row = FindAdjacentVisibleRow(CurrentRow, dir);
            while (row != null && (IsRuptureRow(row) || keyed && Convert.ToString(row.Cells[keyColumn].Value).Trim() == ""))
                row = FindAdjacentVisibleRow(row, dir);
            if (row == null) return "";
            int column = CurrentCell != null ? CurrentCell.ColumnIndex : FirstVisibleColumn().Index;
            CurrentCell = row.Cells[column];
            return string.Join("|", columnNames.Select(c => Columns.Contains(c) ? Convert.ToString(row.Cells[c].Value) : ""));
        }

        /// <summary>The nearest visible row after or before row, or null.</summary>
        public DataGridViewRow FindAdjacentVisibleRow(DataGridViewRow row, NextPrevDir dir)
        {
            int index = dir == NextPrevDir.Next
                ? Rows.GetNextRow(row.Index, DataGridViewElementStates.Visible)
                : Rows.GetPreviousRow(row.Index, DataGridViewElementStates.Visible);
            return index < 0 ? null : Rows[index];
        }

        /// <summary>The current row and column indexes as "row|column", for SetCurrentCtrlValue after a reload.</summary>
        public string GetCurrentCtrlValue()
        {
            return CurrentCell == null ? "" : CurrentCell.RowIndex + "|" + CurrentCell.ColumnIndex;
        }

        /// <summary>Moves back to the position given by GetCurrentCtrlValue, kept within the rows now shown.</summary>
        public void SetCurrentCtrlValue(string position)
        {
            string[] parts = (position ?? "").Split('|');
            if (parts.Length == 2 && int.TryParse(parts[0], out int row) && int.TryParse(parts[1], out int column))
                RestorePosition(row, column, -1);
        }

        /// <summary>On a loop (sequence) document an empty grid gets its first entry line.</summary>
        public void CheckManageFictiveLine()
        {
            if (RowCount == 0 && lastRowDownHandler != null) lastRowDownHandler(this, EventArgs.Empty);
        }

        #endregion

        #region Filter

        /// <summary>The row filter applied from the menu, or "".</summary>
        public string GetColumnsFilter()
        {
            DataView view = BoundView;
            return view == null ? "" : view.RowFilter ?? "";
        }

        /// <summary>Applies a filter got from GetColumnsFilter, typically after the columns were rebuilt.</summary>
        public void SetColumnsTotalizeBehaviors(string filter)
        {
            DataView view = BoundView;
            if (view == null) return;
            try
            {
                view.RowFilter = filter ?? "";
            }
            catch (Exception ex) when (ex is EvaluateException || ex is SyntaxErrorException)
            {
                view.RowFilter = "";
            }
            if (view.RowFilter == "") filterColumnName = "";
        }

        /// <summary>The name of the column last filtered from the menu, or "".</summary>
        public string SsCatName()
        {
            return filterColumnName;
        }

        /// <summary>Marks again the filtered column (from SsCatName) after the columns were rebuilt.</summary>
        public void AddGridFilterColumns(string columnName)
        {
            filterColumnName = GetColumnsFilter() != "" && !string.IsNullOrEmpty(columnName) && Columns.Contains(columnName) ? columnName : "";
            foreach (DataGridViewColumn column in Columns)
                column.HeaderCell.Style.Font = column.Name == filterColumnName ? new Font(Font, FontStyle.Underline) : null;
        }

        private void FilterOnCurrentCell()
        {
            DataView view = BoundView;
            if (view == null || CurrentCell == null) return;
            DataGridViewColumn column = Columns[CurrentCell.ColumnIndex];
            if (string.IsNullOrEmpty(column.DataPropertyName) || !view.Table.Columns.Contains(column.DataPropertyName)) return;
            object value = CurrentCell.Value;
            string condition = value == null || value == DBNull.Value
                ? string.Format("[{0}] IS NULL", column.DataPropertyName)
                : string.Format(System.Globalization.CultureInfo.InvariantCulture, "[{0}] = {1}", column.DataPropertyName,
                    value is string || value is DateTime ? "'" + Convert.ToString(value, System.Globalization.CultureInfo.InvariantCulture).Replace("'", "''") + "'" : value);
            if (value is DateTime) condition = string.Format("[{0}] = #{1:MM/dd/yyyy HH:mm:ss}#", column.DataPropertyName, value);
            SetColumnsTotalizeBehaviors(GetColumnsFilter() == "" ? condition : "(" + GetColumnsFilter() + ") AND " + condition);
            AddGridFilterColumns(column.Name);
        }

        #endregion

        #region Rupture (group break totals)

        private bool IsRuptureRow(DataGridViewRow row)
        {
            return row.DataBoundItem is DataRowView drv && ruptureRows.Contains(drv.Row);
        }

        /// <summary>
        /// Sorts on the column and adds after each group of equal values a total row whose key is the
        /// value followed by RuptureChar, with the sums of RuptureCalculationColumnsList.
        /// </summary>
        public void ApplyRupture(DataGridViewColumn column)
        {
            DataTable table = BoundTable;
            if (column == null || table == null || string.IsNullOrEmpty(column.DataPropertyName)) return;
            DataColumn key = table.Columns[column.DataPropertyName];
            if (key == null || key.DataType != typeof(string)) return;
            EndEditCurrentRow();
            RemoveRuptureRows();
            List<DataRow> rows = BoundView.Cast<DataRowView>().Select(v => v.Row).ToList();
            foreach (IGrouping<string, DataRow> group in rows.GroupBy(r => Convert.ToString(r[key]).TrimEnd()))
            {
                DataRow total = table.NewRow();
                total[key] = group.Key + RuptureChar;
                foreach (DataGridViewColumnForRuptureCalculation calc in RuptureCalculationColumnsList ?? new List<DataGridViewColumnForRuptureCalculation>())
                {
                    DataColumn target = calc.dataGridViewColumn == null ? null : table.Columns[calc.dataGridViewColumn.DataPropertyName];
                    if (target == null || calc.ruptureCalculation != RuptureCalculations.Sum) continue;
                    IEnumerable<DataRow> summed = group;
                    // With check columns, a value is counted once per distinct combination of them.
                    if (calc.dataGridViewColumnsCheckUniqueValue != null)
                        summed = group.GroupBy(r => string.Join("\u0001", calc.dataGridViewColumnsCheckUniqueValue
                            .Where(c => c != null && table.Columns.Contains(c.DataPropertyName))
                            .Select(c => Convert.ToString(r[c.DataPropertyName])))).Select(g => g.First());
                    decimal sum = summed.Where(r => r[target] != DBNull.Value).Sum(r => Convert.ToDecimal(r[target]));
                    total[target] = Convert.ChangeType(sum, target.DataType);
                }
                table.Rows.Add(total);
                ruptureRows.Add(total);
            }
            ActiveRupture = column;
            BoundView.Sort = "[" + key.ColumnName + "]";
            Invalidate();
        }

        /// <summary>Removes the total rows added by ApplyRupture.</summary>
        public void RemoveRuptureRows()
        {
            foreach (DataRow row in ruptureRows)
            {
                if (row.RowState == DataRowState.Detached || row.RowState == DataRowState.Deleted) continue;
                row.Delete();
                if (row.RowState != DataRowState.Detached) row.AcceptChanges();
            }
            ruptureRows.Clear();
            ActiveRupture = null;
        }

        protected override void OnCellFormatting(DataGridViewCellFormattingEventArgs e)
        {
            base.OnCellFormatting(e);
            if (AutoGrayReadOnlyColumns && e.RowIndex >= 0 && e.ColumnIndex >= 0 && (ReadOnly || Columns[e.ColumnIndex].ReadOnly))
                e.CellStyle.BackColor = SystemColors.Control;
            if (ruptureRows.Count > 0 && e.RowIndex >= 0 && IsRuptureRow(Rows[e.RowIndex]))
            {
                if (ruptureFont == null) ruptureFont = new Font(Font, FontStyle.Bold);
                e.CellStyle.Font = ruptureFont;
                if (e.Value is string s) e.Value = s.Replace(RuptureChar, "");
            }
        }

        protected override void OnCellBeginEdit(DataGridViewCellCancelEventArgs e)
        {
            if (e.RowIndex >= 0 && ruptureRows.Count > 0 && IsRuptureRow(Rows[e.RowIndex])) e.Cancel = true;
            base.OnCellBeginEdit(e);
        }

        #endregion

        #region Keyboard and mouse

        /// <summary>True when the last CellValidatedForEnterPressed call asked to keep the focus in place.</summary>
        public bool ShouldBlockEnterPressed()
        {
            return lastEnterBlocked;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (SuperKeyDown != null)
            {
                KeyEventArgs args = new KeyEventArgs(keyData);
                SuperKeyDown(this, args);
                if (args.Handled) return true;
            }
            Keys key = keyData & Keys.KeyCode;
            bool ctrl = (keyData & Keys.Control) == Keys.Control;
            if (BlockCtrlArrows && ctrl && (key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down)) return true;
            if (key == Keys.Enter && (keyData & (Keys.Control | Keys.Alt | Keys.Shift)) == Keys.None && CurrentCell != null)
            {
                HandleEnter();
                return true;
            }
            if (ctrl && key == Keys.Insert && ctrlMouseKeyHandler != null) { EndEditCurrentRow(); ctrlMouseKeyHandler(this, EventArgs.Empty); return true; }
            if (ctrl && key == Keys.Back && ctrlBackspaceHandler != null) { EndEditCurrentRow(); ctrlBackspaceHandler(this, EventArgs.Empty); return true; }
            if (ctrl && key == Keys.Y && ctrlYHandler != null) { EndEditCurrentRow(); ctrlYHandler(this, EventArgs.Empty); return true; }
            if (keyData == Keys.Down && lastRowDownHandler != null && CurrentRow != null
                && Rows.GetNextRow(CurrentRow.Index, DataGridViewElementStates.Visible) < 0)
            {
                EndEditCurrentRow();
                lastRowDownHandler(this, EventArgs.Empty);
                return true;
            }
            if (keyData == Keys.Delete && DelKeyClearCell && !IsCurrentCellInEditMode && CurrentCell != null && !CurrentCell.ReadOnly)
            {
                CurrentCell.Value = CurrentCell.ValueType == typeof(string) ? (object)"" : DBNull.Value;
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        private void HandleEnter()
        {
            DataGridViewCell cell = CurrentCell;
            if (IsCurrentCellInEditMode && !EndEdit()) return;
            if (CurrentCell == null) return;
            lastEnterBlocked = false;
            if (CellValidatedForEnterPressed != null)
            {
                DataGridViewCellEventArgsForEnterPressed args = new DataGridViewCellEventArgsForEnterPressed(cell.ColumnIndex, cell.RowIndex);
                CellValidatedForEnterPressed(this, args);
                lastEnterBlocked = args.BlockEnterStop;
            }
            EnterPressedEventArgs pressed = new EnterPressedEventArgs();
            EnterPressed?.Invoke(this, pressed);
            if (pressed.Handled || lastEnterBlocked || CurrentCell == null || cell.RowIndex >= RowCount) return;
            if (ColumnWhereEnterSimulatesClick != null && cell.ColumnIndex == ColumnWhereEnterSimulatesClick.Index)
            {
                CellSuperClick?.Invoke(this, new DataGridViewCellEventArgs(cell.ColumnIndex, cell.RowIndex));
                return;
            }
            if (!AutoEnterPressed)
            {
                ProcessDownKey(Keys.Down);
                return;
            }
            // Next editable visible cell of the row in display order, then the first of the next row.
            DataGridViewColumn column = Columns.GetNextColumn(Columns[cell.ColumnIndex], DataGridViewElementStates.Visible, DataGridViewElementStates.None);
            int rowIndex = cell.RowIndex;
            while (true)
            {
                while (column != null && (column.ReadOnly || Rows[rowIndex].Cells[column.Index].ReadOnly
                    || (AutoEnterPressedIgnoredColumns != null && AutoEnterPressedIgnoredColumns.Contains(column))))
                    column = Columns.GetNextColumn(column, DataGridViewElementStates.Visible, DataGridViewElementStates.None);
                if (column != null)
                {
                    CurrentCell = Rows[rowIndex].Cells[column.Index];
                    return;
                }
                int next = Rows.GetNextRow(rowIndex, DataGridViewElementStates.Visible);
                if (next < 0)
                {
                    if (lastRowDownHandler != null) lastRowDownHandler(this, EventArgs.Empty);
                    return;
                }
                rowIndex = next;
                column = FirstVisibleColumn();
            }
        }

        protected override void OnCellMouseDown(DataGridViewCellMouseEventArgs e)
        {
            if (RightClickSelectCell && e.Button == MouseButtons.Right && e.RowIndex >= 0 && e.ColumnIndex >= 0 && Rows[e.RowIndex].Cells[e.ColumnIndex].Visible)
                CurrentCell = Rows[e.RowIndex].Cells[e.ColumnIndex];
            base.OnCellMouseDown(e);
        }

        protected override void OnCellMouseClick(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseClick(e);
            if (SelectAllSignVisible && e.Button == MouseButtons.Left && e.RowIndex == -1 && e.ColumnIndex == -1 && MultiSelect) SelectAll();
        }

        protected override void OnCellDoubleClick(DataGridViewCellEventArgs e)
        {
            base.OnCellDoubleClick(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0) CellSuperClick?.Invoke(this, e);
        }

        protected override void OnCellContentClick(DataGridViewCellEventArgs e)
        {
            base.OnCellContentClick(e);
            if (e.RowIndex >= 0 && e.ColumnIndex >= 0 && Columns[e.ColumnIndex] is DataGridViewButtonColumn) CellSuperClick?.Invoke(this, e);
        }

        protected override void OnCellValidated(DataGridViewCellEventArgs e)
        {
            if (RemoveDbNullBeforeValidated && e.RowIndex >= 0 && e.ColumnIndex >= 0 && e.RowIndex < RowCount)
            {
                DataGridViewCell cell = Rows[e.RowIndex].Cells[e.ColumnIndex];
                if (cell.Value == DBNull.Value && !cell.ReadOnly)
                {
                    RemovingDbNullEventArgs args = new RemovingDbNullEventArgs(e.ColumnIndex, e.RowIndex);
                    RemovingDbNull?.Invoke(this, args);
                    if (!args.Cancel)
                    {
                        Type type = cell.ValueType ?? typeof(string);
                        if (type == typeof(string)) cell.Value = "";
                        else if (type == typeof(bool)) cell.Value = false;
                        else if (type.IsPrimitive || type == typeof(decimal)) cell.Value = Convert.ChangeType(0, type);
                    }
                }
            }
            base.OnCellValidated(e);
        }

        #endregion

        #region Menu actions

        private void RunLineCommand(EventHandler handler, object sender, EventArgs e)
        {
            if (handler == null || ReadOnly) return;
            EndEditCurrentRow();
            handler(sender, e);
        }

        private void CopySelection()
        {
            if (GetCellCount(DataGridViewElementStates.Selected) == 0) return;
            DataObject data = GetClipboardContent();
            if (data != null) Clipboard.SetDataObject(data, true);
        }

        /// <summary>Writes the visible rows and columns to a CSV file and opens it with the associated program.</summary>
        private void ExportToCsv()
        {
            List<DataGridViewColumn> columns = Columns.Cast<DataGridViewColumn>().Where(c => c.Visible).OrderBy(c => c.DisplayIndex).ToList();
            string separator = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ListSeparator;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(string.Join(separator, columns.Select(c => CsvField(c.HeaderText, separator))));
            foreach (DataGridViewRow row in Rows)
            {
                if (!row.Visible || row.IsNewRow) continue;
                sb.AppendLine(string.Join(separator, columns.Select(c => CsvField(Convert.ToString(row.Cells[c.Index].FormattedValue), separator))));
            }
            string file = Path.Combine(Path.GetTempPath(), (string.IsNullOrEmpty(Name) ? "grid" : Name) + "_" + DateTime.Now.ToString("yyyyMMddHHmmss") + ".csv");
            File.WriteAllText(file, sb.ToString(), Encoding.UTF8);
            try
            {
                Process.Start(file);
            }
            catch (Win32Exception) { }
        }

        private static string CsvField(string text, string separator)
        {
            text = text ?? "";
            return text.Contains(separator) || text.Contains("\"") || text.Contains("\n") ? "\"" + text.Replace("\"", "\"\"") + "\"" : text;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                contextMenuStripGrid?.Dispose();
                ruptureFont?.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
