/*
 * A user control that hosts one grid bound to the inventory engine's lines table and lets the user
 * edit inventory lines in it. The constructor takes the engine from the global movable form and
 * binds its table. _Grid then turns the Column descriptors into grid columns, filtered by user
 * level and department, adds two hidden bound columns, wires the grid events and extends the
 * grid's context menu. Editing runs through three shared fields: CellEnter stores the entered
 * value in stockObject, CellValueChanged arms stockDataGridViewColumn, and OnGridCellValidated
 * acts on the armed column, resolving entered codes through the engine and searches before
 * disarming it. The line creation, insertion and removal methods are handed to the grid as
 * callbacks, and the code indexes linesTable.Rows with grid row indexes throughout. That indexing
 * relies on the grid being bound directly to the table with column sorting and filtering turned
 * off.
 */
#define TRADUCTION
#pragma warning disable 1591

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;

using Dialogs2;
using RennoRio._BaseClasses;
using FieldDescriptor = RennoRio.Engine.Gescom.Tools.FieldDescriptor;
using static RennoRio._BaseClasses.DetachableContainer;
using RennoRio.Engine.Gescom;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Inventory.InventoryClasses;
using RennoRio.Forms.Sig.SigGrids;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;


namespace RennoRio.Forms.Inventory.InventoryObjects
{
	/// <summary>
	/// Grid-based editor for inventory lines that the movable-form framework can place, move and
	/// focus; ToolboxItem(false) keeps it out of the designer toolbox.
	/// </summary>
	[System.ComponentModel.ToolboxItem(false)]
    public class LinesEditor : System.Windows.Forms.UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
	{
        /// <summary>
        /// Owning movable form. The Form setter ignores any value once this is non-null, so the
        /// first assignment wins, and m_inventoryForm is derived from it.
        /// </summary>
        private IFormForMovableControls m_movableForm;
        private bool m_UserMode;
        internal bool afterDone = false;
        private List<MovableExpression> m_ExpressionsToRefresh;
        /// <summary>
        /// Built in _Grid from the descriptors flagged EnterStop, each paired with a following
        /// EnterStop descriptor. While it stays null the editor reports EnterStop false, and the
        /// Enter-key hooks on the grid are not wired.
        /// </summary>
        private EnterStopDescriptor m_EnterStopDescriptor;
        /// <summary>
        /// Inventory engine of the global InventoryForm, taken in the constructor. It supplies the
        /// lines table, the footer row read by GetPasteValues, the item insertion and search
        /// helpers, and the modified state checked by the menu handlers.
        /// </summary>
        internal InventoryEngine engine;
        /// <summary>
        /// Font and row height passed to the constructor and applied to the grid's default cell
        /// style and row template in _Grid; a null font keeps the designer font.
        /// </summary>
        private Font m_font = null;
        private int m_rowHeight = 0;
        /// <summary>
        /// The engine's LIGNES_D table, used as the grid's DataSource. Handlers read
        /// linesTable.Rows[i] with a grid row index i, so the grid's row order has to match the
        /// table's.
        /// </summary>
        private DataTable linesTable;

        private System.ComponentModel.IContainer components;

        private RennoRio.GridPro.DataGridViewXPro DataGridViewXPro;
        /// <summary>
        /// Column descriptors that drive _Grid; a null or empty list is replaced there by
        /// Column.DefaultColumns(false, 0). _Grid can change entries in place, for example setting
        /// ReadOnly when the table column is read-only.
        /// </summary>
        internal System.Collections.Generic.List<RennoRio.MovableControls.Column> gridColumns;

        /// <summary>
        /// Context-menu items kept as fields because ContextMenuStripGrid_Opening rewrites their
        /// text and enabled state each time the menu opens. m_LotShowToolStripMenuItem stays null
        /// unless the option from StringPool entry 3193 is present.
        /// </summary>
        private System.Windows.Forms.ToolStripMenuItem m_CouleurToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_CopierToutesLignesToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_LotShowToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_GridCustomColumnToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem m_LigneToolStripMenuItem;

        /// <summary>
        /// Formula assembly, loaded from the form's Assemblies table the first time _Grid meets a
        /// formula column and reused for later ones; formulaClassName comes from the same row. If
        /// no usable row is found it stays null, and the next formula column tries again.
        /// </summary>
        private System.Reflection.Assembly formulaAssembly;
        private string formulaClassName;
        /// <summary>
        /// Set by _Grid when any SourceReadOnly column is added to the grid.
        /// </summary>
        internal bool hasReadOnlyColumns;
        /// <summary>
        /// Context passed to LinesEditorReadOnlyColumnStatic.changeAllLines; while it is null,
        /// RefreshReadOnlyColumns does nothing.
        /// </summary>
        internal string readOnlyColumnsContext;
        internal string lineKey;
        internal string extraText;
        internal string secondaryText;

        /// <summary>
        /// Column armed by DataGridView_CellValueChanged. OnGridCellValidated runs its code,
        /// project, destination and generic numeric branches only when the validated column is this
        /// one. Every path through that method sets it back to null, so a cell validated without a
        /// value change triggers no lookup.
        /// </summary>
        private DataGridViewColumn stockDataGridViewColumn = null;
        /// <summary>
        /// Stock search object fetched once per editor. It is used to type SourceReadOnly fields,
        /// to search entered codes and as an argument to the code-processing calls.
        /// </summary>
        private SigStock stockSig = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
        /// <summary>
        /// Value a cell held when it was entered (DataGridView_CellEnter). The quantity branch of
        /// OnGridCellValidated compares against it, and the suffix shortcuts swap it temporarily
        /// while they validate the row above.
        /// </summary>
        private object stockObject = DBNull.Value;

        /// <summary>
        /// Order matters: the engine and linesTable are set before InitializeComponent and _Grid,
        /// because _Grid binds the grid to linesTable and checks its columns. gridColumns is
        /// assigned after InitializeComponent and read by _Grid. The cast fails unless
        /// MovableStatic.Form is an InventoryForm.
        /// </summary>
        public LinesEditor(List<Column> gridColumns, Font font, int rowHeight, string id)
        {
            m_font = font;
            m_rowHeight = rowHeight;
            engine = ((InventoryForm)MovableStatic.Form).InventoryEngine;
            linesTable = engine.LIGNES_D;
            InitializeComponent();
            this.gridColumns = gridColumns;
            _Grid(id);
        }

        /// <summary>
        /// Returns true unconditionally; no condition restricts the editor.
        /// </summary>
        internal static bool IsAllowed()
        {
            return true;
        }


        /// <summary>
        /// Write-once: a later assignment is ignored while a form is already stored. Assigning null
        /// leaves the field open to a later value.
        /// </summary>
        public IFormForMovableControls Form
        {
            get { return m_movableForm; }
            set { if (m_movableForm == null) { m_movableForm = value; } }
        }

        public bool UserMode
        {
            get { return m_UserMode; }
            set { m_UserMode = value; }
        }

        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }


        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return m_ExpressionsToRefresh; }
            set { m_ExpressionsToRefresh = value; }
        }

        /// <summary>
        /// True exactly when _Grid found at least one EnterStop descriptor. The setter discards its
        /// value, so this cannot be switched from outside.
        /// </summary>
        public bool EnterStop
        {
            get { return m_EnterStopDescriptor != null; }
            set { }
        }

        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return m_EnterStopDescriptor; }
            set { m_EnterStopDescriptor = value; }
        }



        /// <summary>
        /// Finds the inventory tab that holds this editor by testing the known parent layouts in
        /// turn. Inside an attached MovableRectangle the tab page sits four levels up; inside a
        /// detachable form it is the parent of that form's container; otherwise it is the direct
        /// parent or the grandparent. Returns null when none match, and each cast to
        /// InventoryTabItem throws if the tab page holds another kind of item.
        /// </summary>
        internal InventoryTabItem OwnerTabItem
        {
            get
            {
                if (Parent is MovableRectangle)
                {
                    if (!string.IsNullOrEmpty(((MovableRectangle)Parent).attachedRectangleId))
                    {
                        // Chain for the attached case: this editor, the rectangle at level one,
                        // two containers, and the tab page at level four, hence
                        // Parent.Parent.Parent.Parent.
                        return (InventoryTabItem)((IMovableTabPage)Parent.Parent.Parent.Parent).TabItem;
                    }
                }
                if (Parent is IDetachableForm)
                {
                    return (InventoryTabItem)((IMovableTabPage)((IDetachableForm)Parent).DetachableContainer.Parent).TabItem;
                }
                if (Parent is IMovableTabPage)
                {
                    return (InventoryTabItem)((IMovableTabPage)Parent).TabItem;
                }
                if (Parent != null)
                {
                    if (Parent.Parent is IMovableTabPage)
                    {
                        return (InventoryTabItem)((IMovableTabPage)Parent.Parent).TabItem;
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Gives focus to the editor. When the enter-stop descriptor names a first column that
        /// exists in the grid, it also creates a TimerOneShot whose callback moves the current cell
        /// to that column; otherwise only Focus runs. The descriptor can name a column removed by
        /// the level or department filters, hence the Contains check.
        /// </summary>
        public void FocusForEnterStop()
        {
            if (m_EnterStopDescriptor == null || m_EnterStopDescriptor.column1Name == null || !DataGridViewXPro.Columns.Contains(m_EnterStopDescriptor.column1Name)) { this.Focus(); return; }
            this.Focus();
            TimerOneShot T = new TimerOneShot(FocusForEnterStopHandler);
        }

        /// <summary>
        /// Targets the first enter-stop column in the current row, or in row 0 when there is no
        /// current row; with no rows nothing changes.
        /// </summary>
        private void FocusForEnterStopHandler(Object sender, EventArgs e)
        {
            if (DataGridViewXPro.CurrentRow != null)
                DataGridViewXPro.CurrentCell = DataGridViewXPro.CurrentRow.Cells[m_EnterStopDescriptor.column1Name];
            else if (DataGridViewXPro.Rows.Count > 0)
                DataGridViewXPro.CurrentCell = DataGridViewXPro.Rows[0].Cells[m_EnterStopDescriptor.column1Name];
        }

        /// <summary>
        /// Totals are recomputed by the owning InventoryForm; when Form is not an InventoryForm
        /// this does nothing.
        /// </summary>
        private void RefreshAmounts()
        {
            if (m_inventoryForm != null) m_inventoryForm.RefreshAmounts();
        }

        /// <summary>
        /// The three events follow one pattern: the On* method raises the event with this editor as
        /// sender, and does nothing when no handler is attached.
        /// </summary>
        [Category("Torlevik"), Description("After reading current record value"), Browsable(true)]
        public event AfterReadHandler AfterRead;
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null) AfterRead(this, e);
        }

        [Category("Torlevik"), Description("Before writing current record value"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) BeforeWrite(this, e);
        }

        [Category("Torlevik"), Description("After writing current record value"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null) AfterWrite(this, e);
        }



        /// <summary>
        /// Appends a blank line at the end of linesTable and selects its first cell. The row is
        /// reset by DataRowResetContent, then prefilled from GetPasteValues with the current row as
        /// source. The EventHandler signature lets it serve as the grid's lastRowDownHandler, as
        /// the enter-stop callback, and as a direct call with null arguments.
        /// </summary>
        internal void AddLine(object sender, EventArgs e)
        {
            DataRow row = linesTable.NewRow();
            MercatorApi.Api.DataRowResetContent(row);

            // -1 when there is no current row; GetPasteValues then skips the values it would copy
            // from a neighbouring line.
            int currentRowIndex = DataGridViewXPro.CurrentRow == null ? -1 : DataGridViewXPro.CurrentRow.Index;

            foreach (KeyValuePair<string, object> o in GetPasteValues(currentRowIndex))
            {
                row[o.Key] = o.Value;
            }

            linesTable.Rows.Add(row);

            bool oFocus = DataGridViewXPro.Focus();
            RefreshAmounts();

            // Any exception while selecting the new row's first cell is swallowed, so the line
            // stays added even if that cell cannot become current.
            try
            {
                // The new row is last in the table and, with the grid bound straight to the table,
                // also the last grid row.
                DataGridViewXPro.CurrentCell = DataGridViewXPro.Rows[linesTable.Rows.Count - 1].Cells[0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts a blank line before the current row, and an empty table falls back to AddLine.
        /// Values are carried over from the row above: for current row 3 GetPasteValues reads row
        /// 2, and for row 0 it gets -1 and copies no pairs.
        /// </summary>
        internal void InsertLine(object sender, EventArgs e)
        {
            if (linesTable.Rows.Count == 0)
            {
                AddLine(sender, e);
                return;
            }
            // No current row, or a current row past the end of the table, leaves no position to
            // insert at, so nothing happens.
            if (DataGridViewXPro.CurrentRow == null) return;
            if (DataGridViewXPro.CurrentRow.Index >= linesTable.Rows.Count) return;
            {
                DataRow row = linesTable.NewRow();
                MercatorApi.Api.DataRowResetContent(row);

                foreach (KeyValuePair<string, object> o in GetPasteValues((DataGridViewXPro.CurrentRow != null ? DataGridViewXPro.CurrentRow.Index - 1 : -1)))
                {
                    row[o.Key] = o.Value;
                }

                // InsertAt places the new row at the current index, pushing the current row and
                // every row below it down by one.
                linesTable.Rows.InsertAt(row, DataGridViewXPro.CurrentRow.Index);

                bool oFocus = DataGridViewXPro.Focus();
                RefreshAmounts();
                DataGridViewXPro.CurrentCell = DataGridViewXPro.Rows[DataGridViewXPro.CurrentRow.Index - 1].Cells[0];
            }
        }

        /// <summary>
        /// Removes the row of the first selected cell only; with MultiSelect false in
        /// InitializeComponent this is the single selected row. The index check skips rows that
        /// exist only in the grid, and totals are refreshed after removal.
        /// </summary>
        internal void RemoveSelectedLines(object sender, EventArgs e)
        {
            if (DataGridViewXPro.SelectedCells != null)
                if (DataGridViewXPro.SelectedCells.Count > 0)
                    if (DataGridViewXPro.SelectedCells[0].RowIndex < linesTable.Rows.Count)
                    {
                        linesTable.Rows.Remove(linesTable.Rows[DataGridViewXPro.SelectedCells[0].RowIndex]);
                        RefreshAmounts();
                    }
        }

        /// <summary>
        /// Deletes lines after a confirmation in the user's language. It first selects the rows
        /// matching the filter expression from StringPool entry 140225. If none match, a different
        /// question is asked and, on yes, every row is selected; answering no to either question
        /// leaves the table unchanged.
        /// </summary>
        internal void DeleteLines(object sender, EventArgs e)
        {
            DataRow[] rows = linesTable.Select(StringPool.GetString(140225));
            if (rows.Length == 0)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(673889),
                        StringPool.GetString(673940),
                        StringPool.GetString(673981))))
                    return;
                rows = linesTable.Select();
            }
            else
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(862441),
                    StringPool.GetString(862510),
                    StringPool.GetString(862575))))
                return;

            // The current cell is cleared before removing rows, so the grid is not holding a cell
            // on a row that disappears.
            DataGridViewXPro.CurrentCell = null;
            foreach (DataRow row in rows)
            {
                linesTable.Rows.Remove(row);
            }

            // An emptied table gets one blank line back, so the grid is not left without a row
            // after this command.
            if (linesTable.Rows.Count == 0)
                AddLine(null, null);

            RefreshAmounts();
        }

        protected override void Dispose(bool disposing)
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

        #region Code généré par le Concepteur de composants

        /// <summary>
        /// Designer-generated layout: one grid docked to fill the control, with header and cell
        /// styles. MultiSelect false and AllowUserToDeleteRows false matter elsewhere: row removal
        /// reads a single selected cell, and the grid's own row deletion is off, leaving
        /// RemoveSelectedLines and DeleteLines as the ways this class removes rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            this.DataGridViewXPro = new RennoRio.GridPro.DataGridViewXPro(this.components);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridViewXPro)).BeginInit();
            this.SuspendLayout();
            this.DataGridViewXPro.AllowFilter = false;
            this.DataGridViewXPro.AllowRupture = false;
            this.DataGridViewXPro.AllowUserToDeleteRows = false;
            this.DataGridViewXPro.AllowUserToOrderColumns = true;
            this.DataGridViewXPro.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.DataGridViewXPro.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.DataGridViewXPro.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font(StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.DataGridViewXPro.DefaultCellStyle = dataGridViewCellStyle2;
            this.DataGridViewXPro.Dock = System.Windows.Forms.DockStyle.Fill;
            this.DataGridViewXPro.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.DataGridViewXPro.Location = new System.Drawing.Point(0, 0);
            this.DataGridViewXPro.MultiSelect = false;
            this.DataGridViewXPro.Name = StringPool.GetString(948609);
            this.DataGridViewXPro.NoColumnsClear = false;
            this.DataGridViewXPro.PrefUserName = null;
            this.DataGridViewXPro.Size = new System.Drawing.Size(448, 292);
            this.DataGridViewXPro.TabIndex = 0;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.DataGridViewXPro);
            this.Name = StringPool.GetString(948624);
            this.Size = new System.Drawing.Size(448, 292);
            ((System.ComponentModel.ISupportInitialize)(this.DataGridViewXPro)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion

        public DataGridViewXPro Grid
        {
            get { return DataGridViewXPro; }
        }

        /// <summary>
        /// Null when the owning form is not an InventoryForm; RefreshAmounts checks for that.
        /// </summary>
        private InventoryForm m_inventoryForm
        {
            get { return Form as InventoryForm; }
        }

        /// <summary>
        /// Builds the grid: binds linesTable, turns each Column descriptor into a grid column, adds
        /// two hidden bound columns, hooks the grid events and line callbacks, and extends the
        /// context menu. It runs once, from the constructor, and id selects the formula assembly
        /// row for this editor.
        /// </summary>
        private void _Grid(string id)
        {
            DataGridViewXPro.AllowRupture = false;
            DataGridViewXPro.AllowFilter = false;
            ((DataGridView)DataGridViewXPro).AutoGenerateColumns = false;

            ((DataGridView)DataGridViewXPro).AllowUserToAddRows = false;

            // AutoGenerateColumns is turned off before DataSource is set, so binding adds no
            // column per table field; the grid shows only the columns this method creates.
            DataGridViewXPro.DataSource = linesTable;

            DataGridViewXPro.RemoveDbNullBeforeValidated = true;

            // Sorting is off, which keeps grid rows in table order; every handler that indexes
            // linesTable.Rows by grid row index depends on that.
            DataGridViewXPro.ColumnsSortable = false;
            DataGridViewXPro.IgnoreAutoDim = true;
            DataGridViewXPro.DelKeyClearCell = true;



            if (m_font != null)
            {
                ((DataGridView)DataGridViewXPro).DefaultCellStyle.Font = m_font;
            }
            ((DataGridView)DataGridViewXPro).RowTemplate.Height = m_rowHeight;

            // Falls back to the default column set when no descriptors were passed; the assignment
            // also replaces the field for later readers.
            if (gridColumns == null || gridColumns.Count == 0) gridColumns = Column.DefaultColumns(false, 0);

            foreach (Column c in gridColumns)
            {
                // Enter-stop registration runs for every flagged descriptor before the duplicate
                // and visibility checks below, so the descriptor can name columns that never reach
                // the grid.
                if (c.EnterStop)
                {
                    Column o = null;
                    // The partner is the first descriptor in list order whose Index is greater
                    // than c.Index, not the one with the smallest greater Index: for flagged
                    // Indexes listed as 1, 3, 2, column 1 pairs with 3. The last flagged
                    // descriptor pairs with null.
                    foreach (Column cc in gridColumns)
                    {
                        if (cc.Index > c.Index)
                        {
                            if (cc.EnterStop)
                            {
                                o = cc;
                                break;
                            }
                        }
                    }

                    if (m_EnterStopDescriptor == null)
                        m_EnterStopDescriptor = new EnterStopDescriptor(c, o);
                    else
                        m_EnterStopDescriptor.Add(c, o);
                }

                // Lowercased source name used for every lookup below, both in the grid and in the
                // table.
                string src = c.Source.ToLower();

                // A plain descriptor, with no formula and no SourceReadOnly, whose source already
                // has a grid column is skipped, so a duplicate entry does not create a second
                // bound column.
                if (string.IsNullOrEmpty(c.Formula) && string.IsNullOrEmpty(c.SourceReadOnly) && ((DataGridView)DataGridViewXPro).Columns.Contains(src)) continue;

                // A read-only table column forces the descriptor to ReadOnly, and later branches
                // fold c.ReadOnly into their own read-only rule.
                if (src != "" && linesTable.Columns.Contains(src))
                    if (linesTable.Columns[src].ReadOnly)
                    {
                        c.ReadOnly = true;
                    }

                // The user's level is compared with Niveau, the minimum to see the column, and in
                // the branches below with Niveau2, the minimum to edit it. Example: a user at
                // level 3 does not get a column with Niveau 5, and gets a column with Niveau 2 and
                // Niveau2 4 as read-only.
                int lNiveau = Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]);
                if (lNiveau < c.Niveau) continue;

                string locUserDpt = Globals.CurrentUser[StringPool.GetString(571266)].ToString();

                // The department rule mirrors the level rule: Dept decides visibility here, and
                // Dept2 decides editability in the branches below.
                if (!MercatorController.General.IsDeptVisible(locUserDpt, c.Dept)) continue;

                // SourceReadOnly descriptors become display-only columns. When the source starts
                // with the prefix from StringPool entry 839079, the text after its first six
                // characters is looked up in the stock field list. A boolean field gives a
                // check-box column and a byte field an image column; anything else, including an
                // unknown field, gets a text-box column.
                if (!string.IsNullOrEmpty(c.SourceReadOnly))
                {
                    if (c.SourceReadOnly.StartsWith(StringPool.GetString(839079)))
                        if (stockSig.FieldList.ContainsKey(c.SourceReadOnly.Substring(6)))
                            if (stockSig.FieldList[c.SourceReadOnly.Substring(6)].IsBoolean)
                            {
                                DataGridViewXPro.Columns.Add(new LinesEditorReadOnlyColumnCheckBox(c));
                                hasReadOnlyColumns = true;
                                continue;
                            }

                    if (c.SourceReadOnly.StartsWith(StringPool.GetString(839079)))
                        if (stockSig.FieldList.ContainsKey(c.SourceReadOnly.Substring(6)))
                            if (stockSig.FieldList[c.SourceReadOnly.Substring(6)].IsBytes)
                            {
                                DataGridViewXPro.Columns.Add(new LinesEditorReadOnlyColumnBinaryImage(c));
                                hasReadOnlyColumns = true;
                                continue;
                            }

                    DataGridViewXPro.Columns.Add(new LinesEditorReadOnlyColumnTextBox(c));
                    hasReadOnlyColumns = true;
                    continue;
                }

                // Formula descriptors become read-only FormulaColumns whose values come from a
                // compiled method. strInfo, built from the formula text, prefixes every error
                // dialog for this column.
                if (!string.IsNullOrEmpty(c.Formula))
                {
                    string strInfo = string.Format(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(948649),
                        StringPool.GetString(948706),
                        StringPool.GetString(948753)) + StringPool.GetString(5503), c.Formula);

                    // The assembly is looked up by the padded module name and id only while none
                    // is loaded. A missing row or a null payload skips this column and leaves
                    // formulaAssembly null.
                    if (formulaAssembly == null)
                    {
                        DataRow[] r = MovableStatic.Form.Assemblies.Select(string.Format(StringPool.GetString(948814), MercatorApi.Api.UnquoteSql(MovableStatic.Form.Smodule.PadRight(6)), id));
                        if (r.Length == 0 || r[0][StringPool.GetString(716787)] == DBNull.Value) continue;

                        formulaClassName = r[0][StringPool.GetString(716804)].ToString();

                        // A load failure shows a stop dialog with the exception message and any
                        // inner message, and the column is skipped.
                        try { formulaAssembly = Assembly.Load((byte[])r[0][StringPool.GetString(716787)]); }
                        catch (Exception exception) { Dialogs.Stop(strInfo + exception.Message + (exception.InnerException != null ? StringPool.GetString(5503) + exception.InnerException.Message : "")); continue; }
                    }

                    MethodInfo mi = null;

                    try
                    {
                        // The class is resolved from the pooled namespace prefix plus
                        // formulaClassName, case-sensitively and throwing when absent. The method
                        // name is a pooled prefix plus Xsha1 of the formula text, so each distinct
                        // formula text maps to its own method name.
                        Type t = formulaAssembly.GetType(StringPool.GetString(948845) + formulaClassName, true, false);
                        mi = t.GetMethod(StringPool.GetString(948940) + MercatorApi.Api.Xsha1(c.Formula));
                    }
                    catch (Exception exception) { Dialogs.Stop(strInfo + exception.Message + (exception.InnerException != null ? StringPool.GetString(5503) + exception.InnerException.Message : "")); continue; }
                    FormulaColumn cu = new FormulaColumn(c.Formula, mi);

                    // The column takes a generated name from Ident rather than the source name. It
                    // is bound through DataPropertyName only when the source exists in the table.
                    cu.Name = MercatorApi.Api.Ident();
                    cu.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    cu.Width = c.Width;
                    cu.NumericFormat = c.InputMask;
                    if (!string.IsNullOrEmpty(src))
                        if (linesTable.Columns.Contains(src))
                            cu.DataPropertyName = src;
                    cu.DefaultCellStyle.Alignment = c.Alignment;
                    cu.ReadOnly = true;

                    ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)cu);
                    continue;
                }

                // Entry 4567 names the column whose validation runs the item lookup in
                // OnGridCellValidated. Here it becomes an upper-case text box, named and bound by
                // that same key, and editable unless c.ReadOnly, the Niveau2 rule or the Dept2
                // rule says otherwise.
                if (src == StringPool.GetString(4567))
                {
                    DataGridViewUpperCaseTextBoxColumn cu = new DataGridViewUpperCaseTextBoxColumn();
                    cu.Name = StringPool.GetString(4567);
                    cu.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    cu.Width = c.Width;
                    cu.DataPropertyName = StringPool.GetString(4567);
                    cu.DefaultCellStyle.Alignment = c.Alignment;
                    cu.ReadOnly = c.ReadOnly || lNiveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(locUserDpt, c.Dept2);
                    int colIndex = ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)cu);
                    continue;
                }

                // Option-gated column: the grid name (948955) differs from the bound table field
                // (139967). The column exists only when both that field and the option from entry
                // 58306 are present, and OnGridCellValidated recognises it by name to run the
                // matching search.
                if (src == StringPool.GetString(948955) && linesTable.Columns.Contains(StringPool.GetString(139967)))
                {
                    if (!Globals.OptionsValue.Contains(StringPool.GetString(58306))) continue;

                    DataGridViewUpperCaseTextBoxColumn cu = new DataGridViewUpperCaseTextBoxColumn();
                    cu.Name = StringPool.GetString(948955);
                    cu.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    cu.Width = c.Width;
                    cu.DataPropertyName = StringPool.GetString(139967);
                    cu.DefaultCellStyle.Alignment = c.Alignment;
                    cu.ReadOnly = c.ReadOnly || lNiveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(locUserDpt, c.Dept2);
                    int colIndex = ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)cu);
                    continue;
                }

                // Same pattern as the column above, with its own option (58649), grid name 948970
                // and table field 139948.
                if (src == StringPool.GetString(948970) && linesTable.Columns.Contains(StringPool.GetString(139948)))
                {
                    if (!Globals.OptionsValue.Contains(StringPool.GetString(58649))) continue;

                    DataGridViewUpperCaseTextBoxColumn cu = new DataGridViewUpperCaseTextBoxColumn();
                    cu.Name = StringPool.GetString(948970);
                    cu.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    cu.Width = c.Width;
                    cu.DataPropertyName = StringPool.GetString(139948);
                    cu.DefaultCellStyle.Alignment = c.Alignment;
                    cu.ReadOnly = c.ReadOnly || lNiveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(locUserDpt, c.Dept2);
                    int colIndex = ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)cu);
                    continue;
                }

                // Button column that either opens the item search or shows the entered item
                // (DataGridView_CellSuperClick). Removing the paint handler before adding it keeps
                // a single subscription.
                if (src == StringPool.GetString(573633))
                {
                    DataGridViewHidableButtonXColumn bc = new DataGridViewHidableButtonXColumn();
                    bc.Name = StringPool.GetString(573633);
                    bc.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    bc.Image = Resources2._catch;
                    bc.Width = c.Width;
                    int colIndex = ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)bc);
                    bc.BeforeCellPaint -= ColorButtonBeforeCellPaint;
                    bc.BeforeCellPaint += ColorButtonBeforeCellPaint;
                    continue;
                }

                // The two button columns below follow the same scheme for the two option-gated
                // text columns, each created only when its option and table field exist.
                if (Globals.OptionsValue.Contains(StringPool.GetString(58306)) && src == StringPool.GetString(948985) && linesTable.Columns.Contains(StringPool.GetString(139967)))
                {
                    DataGridViewHidableButtonXColumn bc = new DataGridViewHidableButtonXColumn();
                    bc.Name = StringPool.GetString(948985);
                    bc.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    bc.Image = Resources2._catch;
                    bc.Width = c.Width;
                    int colIndex = ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)bc);
                    bc.BeforeCellPaint -= LPRODButtonBeforeCellPaint;
                    bc.BeforeCellPaint += LPRODButtonBeforeCellPaint;
                    continue;
                }

                if (Globals.OptionsValue.Contains(StringPool.GetString(58649)) && src == StringPool.GetString(949004) && linesTable.Columns.Contains(StringPool.GetString(139948)))
                {
                    DataGridViewHidableButtonXColumn bc = new DataGridViewHidableButtonXColumn();
                    bc.Name = StringPool.GetString(949004);
                    bc.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                    bc.Image = Resources2._catch;
                    bc.Width = c.Width;
                    ((DataGridView)DataGridViewXPro).Columns.Add((DataGridViewColumn)bc);
                    bc.BeforeCellPaint -= LDESTButtonBeforeCellPaint;
                    bc.BeforeCellPaint += LDESTButtonBeforeCellPaint;
                    continue;
                }

                // Display-only companion columns, which the project and destination searches write
                // through SmartReplace. They are read-only with grey text, bound to the table
                // field of the same name, and option-gated like their search columns.
                if (Globals.OptionsValue.Contains(StringPool.GetString(58306)) && src == StringPool.GetString(213623) && linesTable.Columns.Contains(src))
                {
                    int colIndex = DataGridViewXPro.Columns.Add(StringPool.GetString(213623), MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF));
                    DataGridViewXPro.Columns[StringPool.GetString(213623)].Width = c.Width;
                    DataGridViewXPro.Columns[StringPool.GetString(213623)].DataPropertyName = StringPool.GetString(213623);
                    DataGridViewXPro.Columns[StringPool.GetString(213623)].ReadOnly = true;
                    DataGridViewXPro.Columns[StringPool.GetString(213623)].DefaultCellStyle.ForeColor = Color.Gray;
                    DataGridViewXPro.Columns[StringPool.GetString(213623)].DefaultCellStyle.Alignment = c.Alignment;
                    continue;
                }

                if (Globals.OptionsValue.Contains(StringPool.GetString(58649)) && src == StringPool.GetString(213640) && linesTable.Columns.Contains(src))
                {
                    DataGridViewXPro.Columns.Add(StringPool.GetString(213640), MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF));
                    DataGridViewXPro.Columns[StringPool.GetString(213640)].Width = c.Width;
                    DataGridViewXPro.Columns[StringPool.GetString(213640)].DataPropertyName = StringPool.GetString(213640);
                    DataGridViewXPro.Columns[StringPool.GetString(213640)].ReadOnly = true;
                    DataGridViewXPro.Columns[StringPool.GetString(213640)].DefaultCellStyle.ForeColor = Color.Gray;
                    DataGridViewXPro.Columns[StringPool.GetString(213640)].DefaultCellStyle.Alignment = c.Alignment;
                    continue;
                }

                // Generic bound column for any other source present in the table. Entry 4646
                // appears only with option 3193 and is always read-only. Field metadata from the
                // engine is fetched for every source except 4546 and 4646, keyed by the upper-case
                // name.
                if (src != "")
                {
                    if (linesTable.Columns.Contains(src))
                    {
                        if (src != StringPool.GetString(4646) || Globals.OptionsValue.Contains(StringPool.GetString(3193)))
                        {
                            FieldDescriptor fieldDescriptor = null;
                            if (src != StringPool.GetString(4546) && src != StringPool.GetString(4646))
                            {
                                fieldDescriptor = engine.DiversData.FieldListLignes[src.ToUpper()];
                            }

                            // Source 539 always takes the global mask Globals.PictQ, replacing the
                            // descriptor's own mask.
                            if (src == StringPool.GetString(539))
                                c.InputMask = Globals.PictQ;
                            DataGridViewColumn column;

                            // Column kind: a descriptor SqlQuery, with metadata, gives a
                            // query-backed column using the field length and type; a string field
                            // gets a length-limited column; otherwise only the mask applies.
                            // CreateColumn receives the grid, and this block does not add the
                            // returned column itself.
                            if (!string.IsNullOrEmpty(c.SqlQuery) && fieldDescriptor != null)
                                column = UserDefined.CreateColumn(DataGridViewXPro, linesTable.Columns[src], c.InputMask, fieldDescriptor.Length, c.SqlQuery, fieldDescriptor.Xtype);
                            else if (fieldDescriptor != null && fieldDescriptor.IsString)
                                column = UserDefined.CreateColumn(DataGridViewXPro, linesTable.Columns[src], c.InputMask, fieldDescriptor.Length);
                            else
                                column = UserDefined.CreateColumn(DataGridViewXPro, linesTable.Columns[src], c.InputMask);

                            if (column != null)
                            {
                                // Editable only when no rule forbids it: descriptor ReadOnly, user
                                // level below Niveau2, Dept2 not visible, or a source of 214581 or
                                // 4646, which are always read-only.
                                column.ReadOnly = (c.ReadOnly || lNiveau < c.Niveau2 || !MercatorController.General.IsDeptVisible(locUserDpt, c.Dept2) || src == StringPool.GetString(214581)) || (src == StringPool.GetString(4646));
                                column.HeaderText = MercatorApi.Api.Iif_langue(Globals.Langue, c.TextD, c.TextE, c.TextN, c.TextF);
                                column.Width = c.Width;
                                column.DefaultCellStyle.Alignment = c.Alignment;
                            }
                        }
                    }
                }
            }

            // Applied after the loop, so these two columns end up read-only whichever branch
            // created them.
            if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(15270)))
                ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(15270)].ReadOnly = true;

            if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(140156)))
                ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(140156)].ReadOnly = true;

            // Two hidden bound columns are added unconditionally, so handlers can read their cells
            // by name. 4610 receives a fresh Ident for each new line in GetPasteValues, and 25986
            // is the boolean flag that drives row highlighting and the mark menu items.
            int colIndexBrow = ((DataGridView)DataGridViewXPro).Columns.Add(StringPool.GetString(4610), StringPool.GetString(4610));
            ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(4610)].DataPropertyName = StringPool.GetString(4610);
            ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(4610)].Visible = false;
            int colIndexTexte = ((DataGridView)DataGridViewXPro).Columns.Add(StringPool.GetString(25986), StringPool.GetString(25986));
            ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(25986)].DataPropertyName = StringPool.GetString(25986);
            ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(25986)].Visible = false;

            // Zero-hiding paint handler for every double column. It is wired only when the 4567
            // column exists, because LTPRODBeforeCellPaint reads that cell in every row.
            if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4567)))
            {
                foreach (DataGridViewColumn c in ((DataGridView)DataGridViewXPro).Columns)
                {
                    if (c is DataGridViewDoubleTextBoxColumn)
                    {
                        DataGridViewDoubleTextBoxColumn l = (DataGridViewDoubleTextBoxColumn)c;
                        l.BeforeCellPaint += LTPRODBeforeCellPaint;
                    }
                }
            }

            // The empty DataError handler keeps the grid from showing its default error dialog on
            // conversion errors.
            DataGridViewXPro.DataError += DataGridView_DataError;
            DataGridViewXPro.CellPainting += DataGridView_CellPainting;
            DataGridViewXPro.CellEnter += DataGridView_CellEnter;
            DataGridViewXPro.CellValidated += OnGridCellValidated;
            // With enter-stops, the grid also calls the validation overload that carries
            // BlockEnterStop, which lets a failed lookup hold the cursor on the cell.
            if (m_EnterStopDescriptor != null)
                DataGridViewXPro.CellValidatedForEnterPressed = new RennoRio.GridPro.DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(OnGridCellValidated);
            DataGridViewXPro.CellValueChanged += DataGridView_CellValueChanged;
            DataGridViewXPro.CellSuperClick += DataGridView_CellSuperClick;
            DataGridViewXPro.Enter += LinesEditor_Enter;
            if (m_EnterStopDescriptor != null && m_EnterStopDescriptor.dicoColumns != null)
                DataGridViewXPro.EnterPressed += DataGridViewXPro_EnterPressed;
            DataGridViewXPro.SuperKeyDown += DataGridViewXPro_SuperKeyDown;




            DataGridViewXPro.EditingControlShowing += DataGridView_EditingControlShowing;
            DataGridViewXPro.RightClickSelectCell = true;
            // Line commands are passed as EventHandler callbacks, which is why AddLine,
            // InsertLine, RemoveSelectedLines and DeleteLines take sender and event arguments.
            DataGridViewXPro.lastRowDownHandler = new EventHandler(AddLine);
            DataGridViewXPro.ctrlMouseKeyHandler = new EventHandler(InsertLine);
            DataGridViewXPro.ctrlBackspaceHandler = new EventHandler(RemoveSelectedLines);
            DataGridViewXPro.ctrlYHandler = new EventHandler(DeleteLines);

            // Custom items are appended after the grid's standard entries, in groups split by
            // separators: row flag commands, the column command, lot commands, then the line
            // prompt.
            DataGridViewXPro.OnStandardColumnsCreated();
            DataGridViewXPro.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            m_CouleurToolStripMenuItem = new ToolStripMenuItem(StringPool.GetString(861583));
            m_CouleurToolStripMenuItem.Click += new EventHandler(m_MarkToolStripMenuItem_Click);

            // Each caption picks one of three pooled strings according to Globals.Langue.
            ToolStripMenuItem lLinesClearToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(861614),
                StringPool.GetString(861647),
                StringPool.GetString(861692)));
            lLinesClearToolStripMenuItem.Click += new EventHandler(m_LinesClearToolStripMenuItem_Click);

            ToolStripMenuItem lGridReverseToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(861753),
                StringPool.GetString(861790),
                StringPool.GetString(861839)));
            lGridReverseToolStripMenuItem.Click += new EventHandler(m_GridReverseToolStripMenuItem_Click);

            ToolStripMenuItem lGridSelectAllToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(861904),
                StringPool.GetString(861939),
                StringPool.GetString(861974)));
            lGridSelectAllToolStripMenuItem.Click += new EventHandler(m_GridSelectAllToolStripMenuItem_Click);

            m_CopierToutesLignesToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(862011),
                StringPool.GetString(862040),
                StringPool.GetString(862075)));
            m_CopierToutesLignesToolStripMenuItem.Click += m_CopierToutesLignesToolStripMenuItem_Click;

            DataGridViewXPro.ContextMenuStripGrid.Items.AddRange(new ToolStripMenuItem[]
            {
                this.m_CouleurToolStripMenuItem,
                lLinesClearToolStripMenuItem, lGridReverseToolStripMenuItem,
                lGridSelectAllToolStripMenuItem, this.m_CopierToutesLignesToolStripMenuItem});
            int jj = DataGridViewXPro.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            m_GridCustomColumnToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(949023),
                StringPool.GetString(949040),
                StringPool.GetString(949065)));
            m_GridCustomColumnToolStripMenuItem.Click += new EventHandler(m_SortToolStripMenuItem_Click);
            DataGridViewXPro.ContextMenuStripGrid.Items.Add(m_GridCustomColumnToolStripMenuItem);
            DataGridViewXPro.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            ToolStripMenuItem lLotSupToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(862112),
                StringPool.GetString(862137),
                StringPool.GetString(862176)));
            lLotSupToolStripMenuItem.Click += new EventHandler(m_LotSupToolStripMenuItem_Click);
            int kk = DataGridViewXPro.ContextMenuStripGrid.Items.Add(lLotSupToolStripMenuItem);

            // The lot-detail item exists only with option 3193, the same option that admits the
            // 4646 column; the Opening handler null-checks it.
            if (Globals.OptionsValue.Contains(StringPool.GetString(3193)))
            {
                m_LotShowToolStripMenuItem = new ToolStripMenuItem(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(949086),
                StringPool.GetString(949107),
                StringPool.GetString(949136)));
                m_LotShowToolStripMenuItem.Click += new EventHandler(m_LotDetailToolStripMenuItem_Click);
                int l8 = DataGridViewXPro.ContextMenuStripGrid.Items.Add(m_LotShowToolStripMenuItem);
            }
            // Tag keeps the base caption, and ContextMenuStripGrid_Opening appends the current
            // column header to it each time the menu opens.
            m_LigneToolStripMenuItem = new ToolStripMenuItem(StringPool.GetString(861527));
            m_LigneToolStripMenuItem.Tag = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(861544), StringPool.GetString(861553), StringPool.GetString(861566));
            m_LigneToolStripMenuItem.Click += new EventHandler(LigneToolStripMenuItem_Click);

            int kki = DataGridViewXPro.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
            int kkii = DataGridViewXPro.ContextMenuStripGrid.Items.Add(m_LigneToolStripMenuItem);

            DataGridViewXPro.ContextMenuStripGrid.Opening += ContextMenuStripGrid_Opening;
        }

        /// <summary>
        /// Refreshes the custom items for the current cell just before the menu shows. The mark
        /// item reads the row's flag from column 25986 and switches between two captions; without a
        /// current cell it is disabled.
        /// </summary>
        private void ContextMenuStripGrid_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (DataGridViewXPro.CurrentCell != null && !Convert.ToBoolean(DataGridViewXPro.Rows[DataGridViewXPro.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value))
            {
                m_CouleurToolStripMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(864980), StringPool.GetString(865025), StringPool.GetString(865076));
                m_CouleurToolStripMenuItem.Enabled = true;
            }
            else if (DataGridViewXPro.CurrentCell != null && Convert.ToBoolean(DataGridViewXPro.Rows[DataGridViewXPro.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value))
            {
                m_CouleurToolStripMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(865133), StringPool.GetString(865182), StringPool.GetString(865237));
                m_CouleurToolStripMenuItem.Enabled = true;
            }
            else
            {
                m_CouleurToolStripMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(864980), StringPool.GetString(865025), StringPool.GetString(865076));
                m_CouleurToolStripMenuItem.Enabled = false;
            }

            // The copy-between-flags item is available only when GetSurroundingCheckedRows returns
            // a pair of bounding rows.
            m_CopierToutesLignesToolStripMenuItem.Enabled = _Divers.GetSurroundingCheckedRows(DataGridViewXPro) != null;
            if (m_LotShowToolStripMenuItem != null)
            {
                // Lot detail needs a current row whose 4633 field is not empty; the grid index is
                // used directly on linesTable.
                m_LotShowToolStripMenuItem.Enabled = DataGridViewXPro.CurrentRow != null && linesTable.Rows[DataGridViewXPro.CurrentRow.Index][StringPool.GetString(4633)].ToString() != string.Empty;
            }

            // The column command applies only to bound columns, and only while the engine is
            // writable and the form's lines button is enabled; its caption ends with the column
            // header.
            if (DataGridViewXPro.CurrentCell != null && !string.IsNullOrEmpty(DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].DataPropertyName))
            {
                m_GridCustomColumnToolStripMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(949023), StringPool.GetString(949040), StringPool.GetString(949065)) + DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].HeaderText;
                m_GridCustomColumnToolStripMenuItem.Enabled = !engine.isReadOnly && m_inventoryForm.linesButton.Enabled;
            }
            else
            {
                m_GridCustomColumnToolStripMenuItem.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(949023), StringPool.GetString(949040), StringPool.GetString(949065));
                m_GridCustomColumnToolStripMenuItem.Enabled = false;
            }

            // The line prompt needs a current column with both a header and a bound field;
            // otherwise its caption falls back to the Tag text and the item is disabled.
            if (DataGridViewXPro.CurrentCell != null)
                if (!string.IsNullOrEmpty(DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].HeaderText))
                    if (!string.IsNullOrEmpty(DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].DataPropertyName))
                    {
                        m_LigneToolStripMenuItem.Enabled = true;
                        m_LigneToolStripMenuItem.Text = (m_LigneToolStripMenuItem.Tag.ToString() + StringPool.GetString(5243) + DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].HeaderText);
                        return;
                    }

            m_LigneToolStripMenuItem.Enabled = false;
            m_LigneToolStripMenuItem.Text = m_LigneToolStripMenuItem.Tag.ToString();
        }

        /// <summary>
        /// Asks the user for a line and selects it in the grid, using LIGNES_D and the pooled key
        /// 102271.
        /// </summary>
        private void LigneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewXPro.PromptAndSelectRow(engine.LIGNES_D, StringPool.GetString(102271));
        }

        /// <summary>
        /// Toggles the flag of the current row, moves focus to the bottom bar and back to the grid,
        /// and repaints the row. When the engine had no pending changes before the toggle,
        /// AcceptChanges commits the whole working dataset, so the flag alone leaves no pending
        /// change, and the read-only columns are refreshed.
        /// </summary>
        private void m_MarkToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DataGridViewXPro.CurrentCell != null)
            {
                bool oIsToChange = engine.IsModified;
                DataGridViewXPro.Rows[DataGridViewXPro.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value = !Convert.ToBoolean(DataGridViewXPro.Rows[DataGridViewXPro.CurrentCell.RowIndex].Cells[StringPool.GetString(25986)].Value);
                bool a4 = m_inventoryForm.bottomBar.Focus();
                bool a5 = DataGridViewXPro.Focus();
                DataGridViewXPro.InvalidateRow(DataGridViewXPro.CurrentCell.RowIndex);

                if (!oIsToChange)
                {
                    engine.WorkingDataSet.AcceptChanges();
                    RefreshReadOnlyColumns();
                }
            }
        }

        /// <summary>
        /// Sets the flag on every row where it is not set and repaints those rows; rows already
        /// flagged are left alone. The IsModified check and AcceptChanges follow the same rule as
        /// the single toggle.
        /// </summary>
        private void m_LinesClearToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool old_isToChange = engine.IsModified;
            foreach (DataGridViewRow e1 in ((DataGridView)DataGridViewXPro).Rows)
            {
                if (!Convert.ToBoolean(e1.Cells[StringPool.GetString(25986)].Value))
                {
                    e1.Cells[StringPool.GetString(25986)].Value = true;
                    DataGridViewXPro.InvalidateRow(e1.Index);
                }
            }
            bool a0 = m_inventoryForm.bottomBar.Focus();
            bool a1 = DataGridViewXPro.Focus();
            if (!old_isToChange)
            {
                engine.WorkingDataSet.AcceptChanges();
                RefreshReadOnlyColumns();
            }
        }

        /// <summary>
        /// Clears the flag on every flagged row and repaints those rows; the mirror image of the
        /// handler above.
        /// </summary>
        private void m_GridReverseToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool old_isToChange = engine.IsModified;
            foreach (DataGridViewRow e1 in ((DataGridView)DataGridViewXPro).Rows)
            {
                if (Convert.ToBoolean(e1.Cells[StringPool.GetString(25986)].Value))
                {
                    e1.Cells[StringPool.GetString(25986)].Value = false;
                    DataGridViewXPro.InvalidateRow(e1.Index);
                }
            }
            bool a2 = m_inventoryForm.bottomBar.Focus();
            bool a3 = DataGridViewXPro.Focus();
            if (!old_isToChange)
            {
                engine.WorkingDataSet.AcceptChanges();
                RefreshReadOnlyColumns();
            }
        }

        /// <summary>
        /// Inverts the flag on every row: rows flagged true, false, false become false, true, true.
        /// One Invalidate repaints the whole grid.
        /// </summary>
        private void m_GridSelectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool old_isToChange = engine.IsModified;
            foreach (DataGridViewRow r in ((DataGridView)DataGridViewXPro).Rows) { r.Cells[StringPool.GetString(25986)].Value = !Convert.ToBoolean(r.Cells[StringPool.GetString(25986)].Value); }
            DataGridViewXPro.Invalidate();
            if (!old_isToChange)
            {
                engine.WorkingDataSet.AcceptChanges();
                RefreshReadOnlyColumns();
            }
        }

        /// <summary>
        /// Flags the visible rows that lie strictly between the two bounding rows from
        /// GetSurroundingCheckedRows. Example: with bounds at rows 2 and 6 and row 4 hidden, rows 3
        /// and 5 get flagged.
        /// </summary>
        private void m_CopierToutesLignesToolStripMenuItem_Click(object sender, EventArgs e)
        {
            DataGridViewRow[] bounds = _Divers.GetSurroundingCheckedRows(DataGridViewXPro);
            if (bounds == null) return;
            bool old_isToChange = engine.IsModified;
            bool inside = false;
            foreach (DataGridViewRow r in ((DataGridView)DataGridViewXPro).Rows)
            {
                // bounds[0] itself is skipped; flagging starts at the next row, and the scan stops
                // on reaching bounds[1].
                if (!inside && r == bounds[0])
                {
                    inside = true;
                    continue;
                }
                if (inside && r == bounds[1]) break;
                if (inside && r.Visible && !Convert.ToBoolean(r.Cells[StringPool.GetString(25986)].Value))
                    r.Cells[StringPool.GetString(25986)].Value = true;
            }
            DataGridViewXPro.Invalidate();
            if (!old_isToChange)
            {
                engine.WorkingDataSet.AcceptChanges();
                RefreshReadOnlyColumns();
            }
        }

        /// <summary>
        /// Opens the engine's label dialog with true; the returned flag does not change what this
        /// handler does.
        /// </summary>
        private void m_LotSupToolStripMenuItem_Click(object sender, EventArgs e)
        {
            bool result = engine.ShowLabelDialog(true);
        }

        /// <summary>
        /// Shows lot details for the current row, passing its 4567 and 4633 values; rows without a
        /// 4633 value are ignored, matching the menu's enabled rule.
        /// </summary>
        private void m_LotDetailToolStripMenuItem_Click(object sender, System.EventArgs e)
        {
            if (DataGridViewXPro.CurrentRow != null)
                if (linesTable.Rows[DataGridViewXPro.CurrentRow.Index][StringPool.GetString(4633)].ToString() != string.Empty)
                {
                    engine.LotEngine.ShowLot(linesTable.Rows[DataGridViewXPro.CurrentRow.Index][StringPool.GetString(4567)].ToString(), linesTable.Rows[DataGridViewXPro.CurrentRow.Index][StringPool.GetString(4633)].ToString());
                }
        }

        /// <summary>
        /// Sorts the lines through the engine by the current column's bound field. The current cell
        /// is cleared first, so the grid holds no cell while rows move, and read-only columns are
        /// refreshed afterwards.
        /// </summary>
        private void m_SortToolStripMenuItem_Click(object sender, EventArgs e)
        {
            if (DataGridViewXPro.CurrentCell != null)
                if (!string.IsNullOrEmpty(DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].DataPropertyName))
                {
                    string dataPropertyName = DataGridViewXPro.Columns[DataGridViewXPro.CurrentCell.ColumnIndex].DataPropertyName;
                    DataGridViewXPro.CurrentCell = null;
                    bool resultSortByColumn = engine.Sort(dataPropertyName);
                    RefreshReadOnlyColumns();
                }
        }

        /// <summary>
        /// Builds the values a new line starts with. Three fields are copied from the engine's
        /// footer row PIEDS_D, and 4610 receives a fresh Ident. Two optional pairs are copied from
        /// the line at rowIndex when their option, both table fields and a ParamsMap setting equal
        /// to pooled entry 1878 are present; rowIndex -1 skips both pairs.
        /// </summary>
        private Dictionary<string, object> GetPasteValues(int rowIndex)
        {
            Dictionary<string, object> result = new Dictionary<string, object>();
            result.Add(StringPool.GetString(281121), engine.PIEDS_D[StringPool.GetString(281121)]);
            result.Add(StringPool.GetString(281134), engine.PIEDS_D[StringPool.GetString(281134)]);
            result.Add(StringPool.GetString(26560), engine.PIEDS_D[StringPool.GetString(26560)]);

            result.Add(StringPool.GetString(4610), MercatorApi.Api.Ident());

            if (Globals.OptionsValue.Contains(StringPool.GetString(58306)))
                if (linesTable.Columns.Contains(StringPool.GetString(139967)))
                    if (linesTable.Columns.Contains(StringPool.GetString(213623)) && rowIndex >= 0)
                        if (Globals.ParamsMap[StringPool.GetString(949163)] == StringPool.GetString(1878))
                        {
                            result.Add(StringPool.GetString(139967), linesTable.Rows[rowIndex][StringPool.GetString(139967)]);
                            result.Add(StringPool.GetString(213623), linesTable.Rows[rowIndex][StringPool.GetString(213623)]);
                        }

            if (Globals.OptionsValue.Contains(StringPool.GetString(58649)))
                if (linesTable.Columns.Contains(StringPool.GetString(139948)))
                    if (linesTable.Columns.Contains(StringPool.GetString(213640)) && rowIndex >= 0)
                        if (Globals.ParamsMap[StringPool.GetString(949184)] == StringPool.GetString(1878))
                        {
                            result.Add(StringPool.GetString(139948), linesTable.Rows[rowIndex][StringPool.GetString(139948)]);
                            result.Add(StringPool.GetString(213640), linesTable.Rows[rowIndex][StringPool.GetString(213640)]);
                        }
            return result;
        }

        /// <summary>
        /// Runs on the first entry into the grid only, since it unsubscribes itself at once. An
        /// empty, writable grid gets a starting line; when the form had no changes, AcceptChanges
        /// commits it so the blank line alone does not count as a modification.
        /// </summary>
        private void LinesEditor_Enter(object sender, EventArgs e)
        {
            DataGridViewXPro.Enter -= LinesEditor_Enter;
            if (DataGridViewXPro.Rows.Count == 0 && !engine.isReadOnly && m_inventoryForm.linesButton.Enabled)
            {
                bool a3 = m_inventoryForm.IsModified;
                AddLine(null, null);
                if (a3 == false)
                    engine.WorkingDataSet.AcceptChanges();
            }
        }

        /// <summary>
        /// Handles clicks on the three button columns. For each, an empty text cell opens a search,
        /// unless the grid is read-only, and writes the result into the row; a filled cell shows
        /// the matching record instead. Header positions, with index -1, are ignored.
        /// </summary>
        private void DataGridView_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                {
                    if (((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex].Name == StringPool.GetString(573633))
                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4567)))
                        {
                            // Item button: the chosen stock row goes through engine.InsertItem
                            // with double.MinValue as quantity. On success the edit is ended,
                            // totals are refreshed, stock is checked against the row's main depot,
                            // and the engine's lineIndex is selected later by a timer.
                            SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
                            if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim() == "")
                            {
                                if (((DataGridView)DataGridViewXPro).ReadOnly) return;
                                DataRow lAccinventaire = sig.Search2(sig.SearchDefaultWhereClause, m_inventoryForm);
                                bool success = engine.InsertItem(lAccinventaire, linesTable.Rows[e.RowIndex], double.MinValue);
                                DataGridViewXPro.InvalidateRow(e.RowIndex);
                                if (!success) return;

                                DataGridViewXPro.EndEditCurrentRow();
                                RefreshAmounts();

                                _Divers.CheckItemStock(lAccinventaire, linesTable.Rows[e.RowIndex], engine.MainDepot(linesTable.Rows[e.RowIndex]));
                                // A negative lineIndex means there is no line to select, so no
                                // timer is started.
                                if (engine.lineIndex < 0) return;
                                TimerOneShot c = new TimerOneShot(SetCurrentCellHandler, engine.lineIndex);
                                return;
                            }
                            sig.Show(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim());
                            return;
                        }

                    if (((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex].Name == StringPool.GetString(948985))
                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(948955)))
                        {
                            // Project button: a chosen row copies two fields into the line through
                            // SmartReplace; a search that returns nothing clears both fields.
                            SigBase sig = _SigsStatic.SigByModule(_SigEnum.PROJ);
                            if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim() == "")
                            {
                                if (((DataGridView)DataGridViewXPro).ReadOnly) return;
                                DataRow dLinesEditor = sig.Search2("", m_inventoryForm);
                                DataRow dr = linesTable.Rows[e.RowIndex];
                                if (dLinesEditor != null)
                                {
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(139967), dLinesEditor[StringPool.GetString(949205)]);
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(213623), dLinesEditor[StringPool.GetString(949214)]);
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(139967), "");
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(213623), "");
                                }
                                DataGridViewXPro.InvalidateRow(e.RowIndex);
                                return;
                            }
                            sig.Show(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim());
                            return;
                        }

                    if (((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex].Name == StringPool.GetString(949004))
                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(948970)))
                        {
                            // Destination button: same as the project button with its own fields,
                            // except that the search is called without the form argument.
                            SigBase sig = _SigsStatic.SigByModule(_SigEnum.DEST);
                            if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim() == "")
                            {
                                if (((DataGridView)DataGridViewXPro).ReadOnly) return;
                                DataRow l_dest = sig.Search2("");
                                DataRow dr = linesTable.Rows[e.RowIndex];
                                if (l_dest != null)
                                {
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(139948), l_dest[StringPool.GetString(949225)]);
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(213640), l_dest[StringPool.GetString(949234)]);
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(139948), "");
                                    MercatorApi.Api.SmartReplace(dr, StringPool.GetString(213640), "");
                                }
                                DataGridViewXPro.InvalidateRow(e.RowIndex);
                                return;
                            }
                            sig.Show(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim());
                        }
                }
        }

        private void DataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Arms OnGridCellValidated for this column: editing a value and leaving the cell runs the
        /// lookup, while leaving an unchanged cell does not.
        /// </summary>
        private void DataGridView_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                {
                    stockDataGridViewColumn = ((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex];
                }
        }

        /// <summary>
        /// Adapter for the plain CellValidated event: it wraps the indexes in the enter-pressed
        /// argument type and runs the main overload, so both entry points share one implementation.
        /// A BlockEnterStop set there does not reach this caller.
        /// </summary>
        internal void OnGridCellValidated(object sender, DataGridViewCellEventArgs e)
        {
            OnGridCellValidated(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }

        /// <summary>
        /// Reacts to a validated cell according to its column: a code lookup, a project or
        /// destination text lookup, a quantity change notice, or a plain total refresh for other
        /// numeric columns. Every branch except the quantity one requires the column armed by
        /// CellValueChanged, and e.BlockEnterStop is set when the cursor should stay on the cell.
        /// </summary>
        private void OnGridCellValidated(object sender, DataGridViewCellEventArgsForEnterPressed e)
        {
            if (e.ColumnIndex > -1)
                if (e.RowIndex > -1)
                {
                    // Commits the pending edit first, so the cell values read below are the new
                    // ones.
                    bool resultEndEdit = ((DataGridView)DataGridViewXPro).EndEdit();
                    // Number of decimal places used when comparing the old and new quantity in the
                    // quantity branch.
                    int numberOfPrecisionOnQ = Globals.N_DEC_Q;
                    DataGridViewColumn validatedColumn = ((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex];
                    if (validatedColumn.Name == StringPool.GetString(4567) && validatedColumn == stockDataGridViewColumn)
                    {
                        string originalProductCode = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd();

                        // Shortcut: a code entered as a number followed by the suffix from entry
                        // 542 is not looked up; the number goes into the 4628 cell of the row
                        // above, if that row has a code. Example: typing 12 plus the suffix in row
                        // 5 puts 12 into row 4's 4628 cell and revalidates that cell. Row 5's code
                        // cell then gets back the value it had on entry.
                        if (originalProductCode.EndsWith(StringPool.GetString(542)))
                        {
                            if (originalProductCode.Length > 1)
                            {
                                // The part before the suffix must be numeric and a row above must
                                // exist, so row 0 never takes this shortcut.
                                if ((MercatorApi.Api.IsNumericOrDotStartingHyphenAllowed(originalProductCode.Substring(0, originalProductCode.Length - 1).Trim())) && e.RowIndex > 0)
                                {
                                    if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex - 1].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd() != "")
                                    {
                                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4628)))
                                        {
                                            double cde;
                                            if (double.TryParse(originalProductCode.Substring(0, originalProductCode.Length - 1).Trim(), out cde))
                                            {
                                                // stockObject is swapped to the upper row's old
                                                // value for the nested validation, which reads it,
                                                // then restored and written back into the current
                                                // code cell. Arming the 4628 column lets the nested
                                                // call pass its armed-column check.
                                                object v = stockObject;
                                                stockObject = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex - 1].Cells[StringPool.GetString(4628)].Value;
                                                ((DataGridView)DataGridViewXPro).Rows[e.RowIndex - 1].Cells[StringPool.GetString(4628)].Value = cde;
                                                stockDataGridViewColumn = ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(4628)];
                                                OnGridCellValidated(sender, new DataGridViewCellEventArgs(((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(4628)].Index, e.RowIndex - 1));
                                                stockObject = v;
                                                ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value = stockObject;
                                                e.BlockEnterStop = true;
                                                stockDataGridViewColumn = null;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        int l_rowIndex;
                        object s;
                        // Second shortcut, taken only without a row calculator: a number followed
                        // by the suffix from entry 5728 becomes the 539 value of the row above.
                        // The nested validation lands in the quantity branch, which compares
                        // against the swapped-in old value and raises the quantity change.
                        if (engine.RowCalculator == null)
                        {
                            if (originalProductCode.EndsWith(StringPool.GetString(5728)))
                            {
                                if (originalProductCode.Length > 1 && e.RowIndex > 0)
                                {
                                    if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex - 1].Cells[StringPool.GetString(4567)].Value.ToString().TrimEnd() != "")
                                    {
                                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(539)))
                                        {
                                            double cde;
                                            if (double.TryParse(originalProductCode.Substring(0, originalProductCode.Length - 1).Trim(), out cde))
                                            {
                                                l_rowIndex = e.RowIndex - 1;
                                                s = stockObject;
                                                stockObject = ((DataGridView)DataGridViewXPro).Rows[l_rowIndex].Cells[StringPool.GetString(539)].Value;
                                                ((DataGridView)DataGridViewXPro).Rows[l_rowIndex].Cells[StringPool.GetString(539)].Value = cde;
                                                stockDataGridViewColumn = ((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(539)];
                                                OnGridCellValidated(sender, new DataGridViewCellEventArgs(((DataGridView)DataGridViewXPro).Columns[StringPool.GetString(539)].Index, l_rowIndex));
                                                stockObject = s;
                                                ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value = stockObject;
                                                e.BlockEnterStop = true;
                                                stockDataGridViewColumn = null;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                        }



                        // Disarmed before the lookups, so the later calls in this branch see no
                        // armed column; TryFillCellFromRow receives null for it.
                        stockDataGridViewColumn = null;

                        // Quantity and 4628 suffixes are split off the code. Each out value comes
                        // from SplitSuffixValue when its column exists (the quantity one only
                        // without a row calculator); otherwise it stays double.MinValue, which
                        // this method treats as no value.
                        double oldQuantity = double.MinValue;
                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(539)) && engine.RowCalculator == null)
                            _Divers.SplitSuffixValue(ref originalProductCode, StringPool.GetString(5728), out oldQuantity);

                        double hqt = double.MinValue;
                        if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4628)))
                            _Divers.SplitSuffixValue(ref originalProductCode, StringPool.GetString(542), out hqt);



                        if (originalProductCode != "")
                        {
                            DataRow rangeRow = null;
                            bool findDesc;
                            // The range engine can consume the code completely, and a true result
                            // ends the handling here.
                            if (engine.gammesEngine.ProcessEnteredCode(originalProductCode, out rangeRow, out findDesc, ref oldQuantity, stockSig, m_inventoryForm, e, linesTable, DataGridViewXPro, false, new RennoRio.Delegates.GenericDelegateVoidNoParam(RefreshAmounts), new RennoRio.Delegates.GenericDelegateVoid1Int(ScheduleCellSelect))) return;

                            // Item source priority: a range row from ProcessEnteredCode, then a
                            // serial match, then a lot match when no serial matched, and finally a
                            // stock search on the code. Serial and lot matching each also need
                            // their engine requirement and a ParamsMap setting equal to entry
                            // 1878.
                            DataRow drpiece = null;
                            if (engine.SerialsRequired)
                            {
                                if (Globals.ParamsMap[StringPool.GetString(2630)] == StringPool.GetString(1878))
                                {
                                    // Serial rows are searched in the main depot for the entered
                                    // quantity, together with the line's 4610 key.
                                    DataRow dr = engine.SerialEngine.FindSerialRow(originalProductCode, engine.MainDepot(linesTable.Rows[e.RowIndex], oldQuantity), linesTable.Rows[e.RowIndex][StringPool.GetString(4610)].ToString());
                                    if (dr != null)
                                    {
                                        drpiece = dr;
                                    }
                                }
                            }
                            if (engine.LotsRequired)
                            {
                                if (Globals.ParamsMap[StringPool.GetString(3200)] == StringPool.GetString(1878))
                                {
                                    if (drpiece == null)
                                    {
                                        DataRow dr = engine.LotEngine.FindItemByCode(originalProductCode, engine.MainDepot(linesTable.Rows[e.RowIndex]));
                                        if (dr != null)
                                        {
                                            drpiece = dr;
                                        }
                                    }
                                }
                            }
                            if (rangeRow != null)
                            {
                                drpiece = rangeRow;
                            }
                            else if (drpiece == null)
                            {
                                drpiece = stockSig.Search(originalProductCode, stockSig.SearchDefaultWhereClause, m_inventoryForm);
                            }
                            // TryFillCellFromRow can take over the cell with the found row; when
                            // it does, nothing else runs.
                            if (engine.gammesEngine.TryFillCellFromRow(StringPool.GetString(4567), findDesc, drpiece, ((DataGridView)DataGridViewXPro).Rows[e.RowIndex], stockDataGridViewColumn, new RennoRio.GridPro.DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(OnGridCellValidated), e))
                                return;

                            // TryInsertItem fills the line from the found row. On success a
                            // split-off 4628 value is written after the insert, totals refresh,
                            // stock is checked, and the engine's lineIndex is selected later. On
                            // failure the cursor is held on the cell.
                            if (engine.TryInsertItem(drpiece, linesTable.Rows[e.RowIndex], originalProductCode, oldQuantity, false, false, null, false, null))
                            {
                                // hqt stays double.MinValue when no 4628 suffix was split off, and
                                // the cell then keeps whatever the insert wrote.
                                if (hqt != double.MinValue)
                                {
                                    linesTable.Rows[e.RowIndex][StringPool.GetString(4628)] = hqt;
                                }

                                DataGridViewXPro.EndEditCurrentRow();
                                RefreshAmounts();

                                _Divers.CheckItemStock(drpiece, linesTable.Rows[e.RowIndex], engine.MainDepot(linesTable.Rows[e.RowIndex]));
                                if (engine.lineIndex >= 0) ScheduleCellSelect(engine.lineIndex);
                            }
                            else
                            {
                                // A preview is shown only when no source row was found at all.
                                if (drpiece == null) _Divers.ShowDocumentPreview();
                                e.BlockEnterStop = true;
                            }
                        }
                        else
                        {
                            // An empty code passes a null item to InsertItem for this line.
                            bool success = engine.InsertItem((DataRow)null, linesTable.Rows[e.RowIndex]);
                        }

                        // Every path that reaches this point ends the row edit, recomputes totals
                        // and repaints the row.
                        DataGridViewXPro.EndEditCurrentRow();
                        RefreshAmounts();
                        ((DataGridView)DataGridViewXPro).InvalidateRow(e.RowIndex);
                    }
                    else if (validatedColumn.Name == StringPool.GetString(948955) && validatedColumn == stockDataGridViewColumn)
                    {
                        string oldProductLabel = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().TrimEnd();
                        DataRow lignesRow = linesTable.Rows[e.RowIndex];
                        if (oldProductLabel != "")
                        {
                            SigBase projSig = _SigsStatic.SigByModule(_SigEnum.PROJ);
                            DataRow projRow = projSig.Search(oldProductLabel, "", m_inventoryForm);
                            if (projRow != null)
                            {
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139967), projRow[StringPool.GetString(949205)]);
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213623), projRow[StringPool.GetString(949214)]);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139967), "");
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213623), "");
                                e.BlockEnterStop = true;
                            }
                        }
                        else
                        {
                            MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139967), "");
                            MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213623), "");
                        }
                        DataGridViewXPro.EndEditCurrentRow();
                        RefreshAmounts();
                        ((DataGridView)DataGridViewXPro).InvalidateRow(e.RowIndex);
                    }
                    else if (validatedColumn.Name == StringPool.GetString(948970) && validatedColumn == stockDataGridViewColumn)
                    {
                        var oldDest = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().TrimEnd();
                        var lignesRow = linesTable.Rows[e.RowIndex];
                        if (oldDest != "")
                        {
                            SigBase destSig = _SigsStatic.SigByModule(_SigEnum.DEST);
                            DataRow destRow = destSig.Search(oldDest, "", m_inventoryForm);
                            if (destRow != null)
                            {
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139948), destRow[StringPool.GetString(949225)]);
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213640), destRow[StringPool.GetString(949234)]);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139948), "");
                                MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213640), "");
                                e.BlockEnterStop = true;
                            }
                        }
                        else
                        {
                            MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(139948), "");
                            MercatorApi.Api.SmartReplace(lignesRow, StringPool.GetString(213640), "");
                        }
                        DataGridViewXPro.EndEditCurrentRow();
                        RefreshAmounts();
                        ((DataGridView)DataGridViewXPro).InvalidateRow(e.RowIndex);
                    }
                    else if (validatedColumn.Name.ToLower() == StringPool.GetString(539)
                        && ((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4567))
                        && ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() != ""
                        && Math.Round(Convert.ToDouble(stockObject), numberOfPrecisionOnQ) != Math.Round(Convert.ToDouble(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(539)].Value), numberOfPrecisionOnQ))
                    {
                        DataGridViewXPro.EndEditCurrentRow();
                        RefreshAmounts();
                        ((DataGridView)DataGridViewXPro).InvalidateRow(e.RowIndex);
                        engine.RaiseQtyChanged(Convert.ToDouble(stockObject), Convert.ToDouble(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(539)].Value), e.RowIndex, DataGridViewXPro);
                        // The baseline moves to the new value, so validating the same cell again
                        // without re-entering it does not raise the change a second time.
                        stockObject = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(539)].Value;
                    }
                    else if (!string.IsNullOrEmpty(validatedColumn.DataPropertyName)
                        && linesTable.Columns.Contains(validatedColumn.DataPropertyName)
                        && MercatorApi.Api.TypeIsNumeric(linesTable.Columns[validatedColumn.DataPropertyName].DataType)
                        && validatedColumn == stockDataGridViewColumn)
                    {
                        DataGridViewXPro.EndEditCurrentRow();
                        RefreshAmounts();
                        ((DataGridView)DataGridViewXPro).InvalidateRow(e.RowIndex);
                    }
                }
            // Disarms the column on every path that gets here, including validations of unchanged
            // cells.
            stockDataGridViewColumn = null;
        }

        /// <summary>
        /// Defers selecting a line to a TimerOneShot; the handler reads the index back from the
        /// timer's Tag.
        /// </summary>
        internal void ScheduleCellSelect(int lineIndex)
        {
            TimerOneShot c = new TimerOneShot(SetCurrentCellHandler, lineIndex);
        }

        /// <summary>
        /// Passes the table row at the stored index to engine.AppendLine, then puts the current
        /// cell on the first cell of the grid row whose index it returns.
        /// </summary>
        private void SetCurrentCellHandler(object sender, EventArgs e)
        {
            TimerOneShot c = (TimerOneShot)sender;
            int p_rowIndex = Convert.ToInt32(c.Tag);
            int newRowIndex = engine.AppendLine(linesTable.Rows[p_rowIndex]);
            DataGridViewXPro.CurrentCell = DataGridViewXPro.Rows[newRowIndex].Cells[0];
        }

        /// <summary>
        /// Adjusts the column's button before each cell paints. An empty code shows the zoom image,
        /// enabled only when the grid is writable, and a filled code shows the other image. The
        /// image is a column property, so it is set again for every row.
        /// </summary>
        private void ColorButtonBeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn oColorButtonX = sender as DataGridViewHidableButtonXColumn;
            if (oColorButtonX != null)
                if (oColorButtonX.Name == StringPool.GetString(573633))
                    if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4567)))
                        if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value == null || ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString().Trim() == "")
                        {
                            oColorButtonX.Image = Resources2.zoom;
                            oColorButtonX.Enabled = !((DataGridView)DataGridViewXPro).ReadOnly;
                        }
                        else
                            oColorButtonX.Image = Resources2._catch;
        }

        /// <summary>
        /// Same rule for the project button, keyed on the 948955 text column.
        /// </summary>
        private void LPRODButtonBeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn LPRODButtonX = sender as DataGridViewHidableButtonXColumn;
            if (LPRODButtonX != null)
                if (LPRODButtonX.Name == StringPool.GetString(948985))
                    if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(948955)))
                        if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value == null || ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948955)].Value.ToString().Trim() == "")
                        {
                            LPRODButtonX.Image = Resources2.zoom;
                            LPRODButtonX.Enabled = !((DataGridView)DataGridViewXPro).ReadOnly;
                        }
                        else
                            LPRODButtonX.Image = Resources2._catch;
        }

        /// <summary>
        /// Same rule for the destination button, keyed on the 948970 text column.
        /// </summary>
        private void LDESTButtonBeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DataGridViewHidableButtonXColumn LDESTButtonX = sender as DataGridViewHidableButtonXColumn;
            if (LDESTButtonX != null)
                if (LDESTButtonX.Name == StringPool.GetString(949004))
                    if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(948970)))
                        if (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value == null || ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(948970)].Value.ToString().Trim() == "")
                        {
                            LDESTButtonX.Image = Resources2.zoom;
                            LDESTButtonX.Enabled = !((DataGridView)DataGridViewXPro).ReadOnly;
                        }
                        else
                            LDESTButtonX.Image = Resources2._catch;
        }

        /// <summary>
        /// Paints every cell of a flagged row with a fixed highlight background; the style change
        /// applies to this paint only.
        /// </summary>
        private void DataGridView_CellPainting(object sender, DataGridViewCellPaintingEventArgs e)
        {
            if (e.RowIndex > -1)
                if (e.ColumnIndex > -1)
                    if (Convert.ToBoolean(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(25986)].Value))
                    {
                        e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
                    }
        }

        /// <summary>
        /// Records the value at cell entry; OnGridCellValidated compares against it and restores
        /// from it.
        /// </summary>
        private void DataGridView_CellEnter(object sender, DataGridViewCellEventArgs e)
        {
            stockObject = ((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
        }



        /// <summary>
        /// Moves to the next enter-stop column through the descriptor, which receives AddLine as a
        /// callback. Any exception is swallowed, so a failure here does not reach the grid.
        /// </summary>
        private void DataGridViewXPro_EnterPressed(object sender, EnterPressedEventArgs e)
        {
            if (m_EnterStopDescriptor != null)
            {
                try
                {
                    m_EnterStopDescriptor.FocusInLinesEditor(DataGridViewXPro, e, AddLine);
                }
                catch { }
            }
        }

        /// <summary>
        /// Extra keys: Ctrl+B toggles the current row's flag, and Back or Delete on an editable
        /// combo cell not yet in edit mode starts editing. Plus and minus on a filled first column
        /// call AdjustQuantity unless quick entry is disabled. End without modifiers commits the
        /// edit and hands the key to the form. Afterwards a locked quantity cell marks any key as
        /// handled.
        /// </summary>
        private void DataGridViewXPro_SuperKeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.B && e.Modifiers == Keys.Control && DataGridViewXPro.CurrentCell != null)
            {
                m_MarkToolStripMenuItem_Click(null, null);
            }
            else if ((e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
                && DataGridViewXPro.CurrentCell != null
                && DataGridViewXPro.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn
                && !DataGridViewXPro.CurrentCell.OwningColumn.ReadOnly
                && !DataGridViewXPro.CurrentCell.IsInEditMode)
            {
                e.Handled = true;
                bool oBeginEdit = ((DataGridView)DataGridViewXPro).BeginEdit(false);
                // Once editing has begun, the pooled key string is sent through SendKeys.
                SendKeys.Send(StringPool.GetString(949245));
            }
            else if (e.KeyCode == Keys.Add && !IsQuickEntryDisabled() && IsFirstColumnFilled())
            {
                e.Handled = true;
                AdjustQuantity(true);
            }
            else if (e.KeyCode == Keys.Subtract && !IsQuickEntryDisabled() && IsFirstColumnFilled())
            {
                e.Handled = true;
                AdjustQuantity(false);
            }
            else if (e.KeyCode == Keys.End && e.Modifiers == Keys.None)
            {
                e.Handled = true;
                ((DataGridView)DataGridViewXPro).EndEdit();
                m_inventoryForm.EndKeyAction(e);
            }

            if (IsLockedQuantityCell())
                e.Handled = true;
        }

        /// <summary>
        /// Quick entry counts as disabled when the setting from entry 949262 exists and equals
        /// entry 10951; a missing key means it is enabled.
        /// </summary>
        private bool IsQuickEntryDisabled()
        {
            return Globals.ParamsMap.ContainsKey(StringPool.GetString(949262)) && Globals.ParamsMap[StringPool.GetString(949262)] == StringPool.GetString(10951);
        }

        /// <summary>
        /// True only for a non-empty value in the first grid column.
        /// </summary>
        private bool IsFirstColumnFilled()
        {
            return DataGridViewXPro.CurrentCell != null && DataGridViewXPro.CurrentCell.ColumnIndex == 0 && DataGridViewXPro.CurrentCell.Value.ToString() != "";
        }

        /// <summary>
        /// A cell counts as locked when its column name starts with the prefix from entry 1892 and
        /// one of two conditions holds. Either option 3193 is on and the row has a 4633 value, or
        /// the setting from entry 2608 equals entry 2627 and the row has a 15270 value. The
        /// RowIndex check keeps the table lookup within range.
        /// </summary>
        private bool IsLockedQuantityCell()
        {
            DataGridViewCell cell = DataGridViewXPro.CurrentCell;
            if (Globals.OptionsValue.Contains(StringPool.GetString(3193))
                && cell != null
                && cell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
                && linesTable.Columns.Contains(StringPool.GetString(4633))
                && cell.RowIndex < linesTable.Rows.Count
                && linesTable.Rows[cell.RowIndex][StringPool.GetString(4633)].ToString() != "")
                return true;
            return Globals.ParamsMap[StringPool.GetString(2608)] == StringPool.GetString(2627)
                && cell != null
                && cell.OwningColumn.Name.StartsWith(StringPool.GetString(1892))
                && cell.RowIndex < linesTable.Rows.Count
                && linesTable.Rows[cell.RowIndex][StringPool.GetString(15270)].ToString() != "";
        }

        internal void AdjustQuantity(bool value)
        {
        }

        /// <summary>
        /// Configures each editor as it appears. Beyond the lock rule, the double fields 136332 and
        /// 136335 open read-only while the row has no code, and 136332 also while serials are
        /// required and the row has a 15270 value. The text field 136311 opens read-only once the
        /// row has a code.
        /// </summary>
        private void DataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            // A locked cell keeps its editor but disables it, whatever the editor type. The grid
            // reuses editors, so any other cell enables its editor again.
            e.Control.Enabled = !IsLockedQuantityCell();

            if (DataGridViewXPro.CurrentCell != null)
                if (((DataGridView)DataGridViewXPro).Columns.Contains(StringPool.GetString(4567)))
                {
                    DataGridViewColumn oExistingColumn = ((DataGridView)DataGridViewXPro).Columns[DataGridViewXPro.CurrentCell.ColumnIndex];
                    string oDataPropertyName = oExistingColumn.DataPropertyName.ToUpper();

                    if (!oExistingColumn.ReadOnly
                        && (oDataPropertyName == StringPool.GetString(136332) || oDataPropertyName == StringPool.GetString(136335))
                        && e.Control is DataGridViewDoubleTextBoxEditingControl)
                    {
                        DataGridViewDoubleTextBoxEditingControl oDataGridViewDoubleTextBoxEditingControl = (DataGridViewDoubleTextBoxEditingControl)e.Control;
                        bool lSerialsRequired = false;
                        if (DataGridViewXPro.CurrentCell.OwningColumn.DataPropertyName.ToUpper() == StringPool.GetString(136332))
                        {
                            lSerialsRequired = engine.SerialsRequired && linesTable.Rows[DataGridViewXPro.CurrentCell.RowIndex][StringPool.GetString(15270)].ToString() != "";
                        }
                        // With no code in the row the editor is always read-only; otherwise the
                        // serial rule decides.
                        oDataGridViewDoubleTextBoxEditingControl.ReadOnly = DataGridViewXPro.CurrentRow.Cells[StringPool.GetString(4567)].Value.ToString() == "" ? true : lSerialsRequired;
                    }
                    else if (!oExistingColumn.ReadOnly
                        && oDataPropertyName == StringPool.GetString(136311)
                        && e.Control is DataGridViewTextBoxEditingControl)
                    {
                        DataGridViewTextBoxEditingControl oDataGridViewTextBoxEditingControl = (DataGridViewTextBoxEditingControl)e.Control;
                        // Editable only while the row's code cell is empty.
                        oDataGridViewTextBoxEditingControl.ReadOnly = DataGridViewXPro.CurrentRow.Cells[StringPool.GetString(4567)].Value.ToString() != "";
                    }
                }

            if (DataGridViewXPro.CurrentCell != null)
                if (DataGridViewXPro.CurrentCell.OwningColumn is DevComponents.DotNetBar.Controls.DataGridViewComboBoxExColumn)
                    if (!DataGridViewXPro.CurrentCell.OwningColumn.ReadOnly)
                    {
                        // Combo editors are reused, so the key handler is removed before being
                        // added to keep one subscription.
                        DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl comboBox = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)e.Control;
                        comboBox.KeyDown -= new KeyEventHandler(comboBox_KeyDown);
                        comboBox.KeyDown += new KeyEventHandler(comboBox_KeyDown);
                    }
        }

        /// <summary>
        /// Back or Delete in an open combo resets it to the blank selection.
        /// </summary>
        void comboBox_KeyDown(object sender, KeyEventArgs e)
        {
            DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl oComboBox = (DevComponents.DotNetBar.Controls.DataGridViewComboBoxExEditingControl)sender;
            if (e.KeyCode == Keys.Back || e.KeyCode == Keys.Delete)
            {
                ComboBoxExReadOnly.ResetBlankSelection(oComboBox);
            }
        }

        /// <summary>
        /// Sets zero-hiding per cell before painting: zero is hidden on rows without a code. In the
        /// 140156 column, a row whose 209494 flag is true still shows its zero. The cast holds
        /// because this handler is attached only to double columns.
        /// </summary>
        private void LTPRODBeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            if (e.ColumnIndex >= 0)
                if (e.RowIndex >= 0)
                {
                    DataGridViewDoubleTextBoxCell c = (DataGridViewDoubleTextBoxCell)((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[e.ColumnIndex];
                    if (((DataGridView)DataGridViewXPro).Columns[e.ColumnIndex].Name == StringPool.GetString(140156))
                    {
                        bool isFromOrgAffRest = Convert.ToBoolean(((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(209494)].Value);
                        c.HideZero = (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() == "" && !isFromOrgAffRest);
                    }
                    else
                        c.HideZero = (((DataGridView)DataGridViewXPro).Rows[e.RowIndex].Cells[StringPool.GetString(4567)].Value.ToString() == "");
                }
        }

        /// <summary>
        /// Reapplies the read-only column values to all lines through
        /// LinesEditorReadOnlyColumnStatic. It runs after flag changes and sorting, and does
        /// nothing without a context.
        /// </summary>
        public void RefreshReadOnlyColumns()
        {
            if (readOnlyColumnsContext != null)
                LinesEditorReadOnlyColumnStatic.changeAllLines(DataGridViewXPro, engine, readOnlyColumnsContext);
        }

        #region IMovableControl Members

        /// <summary>
        /// The explicit IMovableControl members forward to the Control members of the same name.
        /// </summary>
        string IMovableControl.Name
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

        bool IMovableControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        Control IMovableControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        bool IMovableControl.Focus()
        {
            return Focus();
        }



        #endregion

        /// <summary>
        /// Handler types for AfterRead, AfterWrite and BeforeWrite, all with the standard sender
        /// and EventArgs shape.
        /// </summary>
        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
    }
}
