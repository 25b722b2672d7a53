/*
 * Edits the line rows of a billing document through a grid over a DataTable supplied by a
 * BillingEngine, and plugs that grid into the movable-control framework. The constructor picks the
 * table once: with an explicit engine it works on the engine's comparison lines and recomputes
 * their totals itself, otherwise it takes the engine from the hosting billing form and works on
 * its main lines. The append, insert, delete-one and delete-many methods change LinesTable
 * directly and then call RefreshTotals, which either recomputes the comparison footer or asks the
 * owner form to commit edits. The control also keeps its host form, moves focus to a configured
 * enter-stop column, finds its owning tab by walking up its parents and exposes AfterRead,
 * BeforeWrite and AfterWrite events. Enabling or disabling it copies the new state onto the owner
 * form's action button and sub-total buttons.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;
using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig;

namespace RennoRio.Forms.Billing.BillingObjects
{
    [ToolboxItem(false)]
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
        {
        /// <summary>
        /// Host form, fixed by the first assignment through the Form property; later assignments
        /// are ignored while it is non-null.
        /// </summary>
        private IFormForMovableControls movableForm;
        private bool userModeFlag;
        internal bool afterDoneFlag;
        private List<RennoRio.MovableControls.MovableExpression> refreshExpressions;
        private EnterStopDescriptor enterStopDescriptor;
        internal BillingEngine Engine;
        private Font EditorFont;
        private int RowHeight;
        /// <summary>
        /// True only when the constructor got an explicit engine; it selects LIGNES_COMPARE as the
        /// table, makes RefreshTotals recompute PIEDS_COMPARE itself, and is exposed read-only as
        /// CompareMode.
        /// </summary>
        private bool ForceRecalc;
        internal bool ShowDetails;
        /// <summary>
        /// The table every row operation reads and changes, chosen once in the constructor and
        /// never reassigned in this code.
        /// </summary>
        private DataTable LinesTable;
        /// <summary>
        /// Backing delegates for the three events, updated by the compare-exchange loops in the
        /// event accessors.
        /// </summary>
        private AfterReadHandler afterReadHandler;
        private BeforeWriteHandler beforeWriteHandler;
        private AfterWriteHandler afterWriteHandler;
        private IContainer components;
        private DataGridViewXPro grid;
        private DataGridViewCellEventHandler afterCellValidatedHandler;
        internal List<Column> Columns;
        private ToolStripMenuItem gridMenuItemOne;
        private ToolStripMenuItem gridMenuItemTwo;
        private ToolStripMenuItem editMenu;
        private ToolStripMenuItem gridMenuItemFour;
        private ToolStripMenuItem gridMenuItemFive;
        private ToolStripMenuItem columnMenu;
        private ToolStripMenuItem gridMenuItemSeven;
        private ToolStripMenuItem gridMenuItemEight;
        private ToolStripMenuItem gridMenuItemNine;
        private ToolStripMenuItem gridMenuItemTen;
        private ToolStripMenuItem copyMenu;
        private ToolStripMenuItem gridMenuItemTwelve;
        private ToolStripMenuItem gridMenuItemThirteen;
        private ToolStripMenuItem commentMenu;
        private ToolStripMenuItem gridMenuItemFifteen;
        private ToolStripMenuItem gridMenuItemSixteen;
        private ToolStripMenuItem dockMenu;
        private ToolStripMenuItem gridMenuItemEighteen;
        private Assembly assembly;
        private string sourceId;
        internal bool canEdit;
        internal bool canInsert;
        internal string captionText;
        internal string tooltipText;
        internal string errorMessage;
        internal string DepotColumn;
        public object oldCellBeforeCellShortCut;
        /// <summary>
        /// Set when the control is created; the cast throws InvalidCastException if SigByModule
        /// returns a signature of another type.
        /// </summary>
        private RennoRio.Sig.SigStock SignatureStock = (SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK);
        private DataGridViewColumn ClickedColumn;
        private MeasurementCriteriaPopup MeasurementPopup;
        private ProviderTimePopup ProviderPopup;
        private object emptyValue = System.DBNull.Value;

        #region Constructor

        /// <summary>
        /// </summary>
        /// <param name="gridColumns">The column descriptor</param>
        /// <param name="font">Font to use for the grid</param>
        /// <param name="rowHeight">Height of the rows</param>
        /// <param name="id">The ID of the database table to fill</param>
        public LinesEditor(List<Column> gridColumns, Font font, int rowHeight, string id, BillingEngine billingEngine)
        {
            EditorFont = font;
            RowHeight = rowHeight;
            // A supplied engine means compare mode: its comparison lines are edited and totals are
            // recomputed locally instead of through the owner form.
            if (billingEngine != null)
            {
                ForceRecalc = true;
                Engine = billingEngine;
                LinesTable = Engine.LIGNES_COMPARE;
            }
            else
            {
                ForceRecalc = false;
                // Without an engine the shared MovableStatic.Form must be a BillingForm, or this
                // cast throws InvalidCastException.
                Engine = ((BillingForm)MovableStatic.Form).BillingEngine;
                LinesTable = Engine.LIGNES;
            }

            // Engine, LinesTable and ForceRecalc are set before InitializeComponent and
            // InitGridCourant run, so anything those read from them is already in place.
            InitializeComponent();
            Columns = gridColumns;
            InitGridCourant(id);
            EnabledChanged += HandleEnabledChanged;
        }

        #endregion

        #region Interface
        /// <summary>
        /// Reads the shared host form rather than this control's Engine, so it answers for the main
        /// billing form even in compare mode; it is false only when that engine's Type equals 5.
        /// </summary>
        internal static bool IsNormalBillingType()
        {
            BillingForm b = (BillingForm)MovableControls.Tools.MovableStatic.Form;
            return !(b.BillingEngine.Type == 5);
        }

        ///<summary>
        /// Keep a copy to the form hosting this control
        ///</summary>
        public IFormForMovableControls Form
        {
            get { return movableForm; }
            set
            {
                // First assignment wins: once a form is stored, later values are dropped, while
                // setting null on an empty slot leaves it empty.
                if (movableForm == null)
                {
                    movableForm = value;
                }
            }
        }

        /// <summary>
        /// UserMode.
        /// </summary>
        public bool UserMode
        {
            get { return userModeFlag; }
            set { userModeFlag = value; }
        }

        public bool AfterDone
        {
            get { return afterDoneFlag; }
            set { afterDoneFlag = value; }
        }

        /// <summary>
        /// When quiering the database for this form we are going to reload all the expressions using the expressions in the referesh list
        /// </summary>
        public List<RennoRio.MovableControls.MovableExpression> ExpressionsToRefresh
        {
            get { return refreshExpressions; }
            set { refreshExpressions = value; }
        }

        #region Enter stop
        public bool EnterStop
        {
            // EnterStop is true exactly when a descriptor is assigned; assigning EnterStop changes
            // nothing, so set EnterStopDescriptor instead.
            get { return (enterStopDescriptor != null); }
            set { }
        }


        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return enterStopDescriptor; }
            set { enterStopDescriptor = value; }
        }
        #endregion

        public bool CompareMode
        {
            get { return ForceRecalc; }
        }

        public bool FilterLinkedItems
        {
            get
            {
                return ShowDetails;
            }
            set
            {
                ShowDetails = value;
            }
        }

        /// <summary>
        /// Checks the parent chain in a fixed order and returns the first match, or null when none
        /// applies; each cast throws if the ancestor found is not of the expected type.
        /// </summary>
        internal BillingTabItem OwningTab
        {
            get
            {
                // A MovableRectangle with a non-empty attachedRectangleId is taken to sit four
                // parent levels below the tab page.
                if (Parent is MovableControls.MovableRectangle)
                {
                    if (!string.IsNullOrEmpty(((MovableControls.MovableRectangle)Parent).attachedRectangleId))
                    {
                        return (BillingTabItem)((IMovableTabPage)Parent.Parent.Parent.Parent).TabItem;
                    }
                }
                // When hosted in a detachable form, the tab page is the parent of that form's
                // DetachableContainer, and only while the container is still attached.
                if (Parent is RennoRio._BaseClasses.DetachableContainer.IDetachableForm)
                {
                    if (((RennoRio._BaseClasses.DetachableContainer.IDetachableForm)Parent).DetachableContainer.Parent != null)
                    {
                        return (BillingTabItem)((IMovableTabPage)((RennoRio._BaseClasses.DetachableContainer.IDetachableForm)Parent).DetachableContainer.Parent).TabItem;
                    }
                }
                // Otherwise the tab page is the direct parent, or failing that the grandparent.
                if (Parent is IMovableTabPage)
                {
                    return (BillingTabItem)((IMovableTabPage)Parent).TabItem;
                }
                if (Parent != null)
                {
                    if (Parent.Parent is IMovableTabPage)
                    {
                        return (BillingTabItem)((IMovableTabPage)Parent.Parent).TabItem;
                    }
                }
                return null;
            }
        }

        #endregion

        #region Evenements

        private void HandleEnabledChanged(object sender, EventArgs e)
        {
            // Does nothing until an owner form exists; afterwards every toggle of Enabled is
            // copied to the action button and to each SubTotalButton found on that form.
            if (OwnerForm != null)
            {
                ((Control)OwnerForm.actionButton).Enabled = Enabled;
                List<Control> b = OwnerForm.FindMovableControlsByType(typeof(SubTotalButton));
                using (List<Control>.Enumerator enumerator2 = b.GetEnumerator())
                {
                    while (enumerator2.MoveNext())
                    {
                        Control @control = enumerator2.Current;
                        @control.Enabled = Enabled;
                    }
                }
            }
        }

        #endregion

        #region Enter stop
        /// <summary>
        /// Without a descriptor, or when its column1Name is not a grid column, only the control
        /// gets focus; otherwise the current cell is also moved to that column later, in
        /// FocusCurrentCellDeferred, through a TimerOneShot.
        /// </summary>
        public void FocusForEnterStop()
        {
            if ((enterStopDescriptor == null) || (enterStopDescriptor.column1Name == null) || !(((DataGridView)grid).Columns.Contains(enterStopDescriptor.column1Name)))
            {
                Focus();
            }
            else
            {
            Focus();
                TimerOneShot cd = new TimerOneShot(FocusCurrentCellDeferred);
            }
        }

        /// <summary>
        /// Puts the current cell on the enter-stop column of the current row, falling back to the
        /// first row; with no rows nothing changes, and the column is assumed to still exist as
        /// checked when scheduled.
        /// </summary>
        private void FocusCurrentCellDeferred(object sender, EventArgs e)
        {
            if (((DataGridView)grid).CurrentRow != null)
            {
                ((DataGridView)grid).CurrentCell = ((DataGridView)grid).CurrentRow.Cells[enterStopDescriptor.column1Name];
            }
            else if (((DataGridView)grid).Rows.Count > 0)
            {
                ((DataGridView)grid).CurrentCell = ((DataGridView)grid).Rows[0].Cells[enterStopDescriptor.column1Name];
            }
        }
        #endregion

        /// <summary>
        /// Every row-editing method ends here: compare mode recomputes the comparison footer from
        /// the comparison lines, normal mode delegates to the owner form's CommitEdits.
        /// </summary>
        private void RefreshTotals()
        {
            if (ForceRecalc)
            {
                Engine.RecomputeDocumentRow(Engine.PIEDS_COMPARE, Engine.LIGNES_COMPARE);
            }
            else
            {
                OwnerForm.CommitEdits();
            }
        }

        #region Events
        /// <summary>
        ///     This event occurs on reading of the current record
        /// </summary>
        [Category("Mercator"), Browsable(true), Description("After reading current record value")]
        public event AfterReadHandler AfterRead
        {
            // Lock-free subscribe: build the combined delegate from a snapshot and store it only
            // if the field still holds that snapshot, retrying otherwise so concurrent
            // subscriptions are not lost; remove and the other two events follow the same pattern.
            add
            {
                AfterReadHandler b = afterReadHandler;
                AfterReadHandler c;
                do
                {
                    c = b;
                    AfterReadHandler value2 = (AfterReadHandler)Delegate.Combine(c, value);
                    b = Interlocked.CompareExchange<AfterReadHandler>(ref afterReadHandler, value2, c);
                }
                while (b != c);
            }
            remove
            {
                AfterReadHandler b = afterReadHandler;
                AfterReadHandler c;
                do
                {
                    c = b;
                    AfterReadHandler value2 = (AfterReadHandler)Delegate.Remove(c, value);
                    b = Interlocked.CompareExchange<AfterReadHandler>(ref afterReadHandler, value2, c);
                }
                while (b != c);
            }
        }

        /// <summary>
        ///     This event is raised when the record is in after read state
        /// </summary>
        /// <param name="e">An EventArgs object</param>
        public virtual void OnAfterRead(EventArgs e)
        {
            // Raises with this control as sender; without subscribers it is a no-op, and
            // OnBeforeWrite and OnAfterWrite behave the same way.
            if (afterReadHandler != null)
            {
                afterReadHandler(this, e);
            }
        }

        [Category("Mercator"), Description("Before writing current record value"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite
        {
            add
            {
                BeforeWriteHandler b = beforeWriteHandler;
                BeforeWriteHandler c;
                do
                {
                    c = b;
                    BeforeWriteHandler value2 = (BeforeWriteHandler)Delegate.Combine(c, value);
                    b = Interlocked.CompareExchange<BeforeWriteHandler>(ref beforeWriteHandler, value2, c);
                }
                while (b != c);
            }
            remove
            {
                BeforeWriteHandler b = beforeWriteHandler;
                BeforeWriteHandler c;
                do
                {
                    c = b;
                    BeforeWriteHandler value2 = (BeforeWriteHandler)Delegate.Remove(c, value);
                    b = Interlocked.CompareExchange<BeforeWriteHandler>(ref beforeWriteHandler, value2, c);
                }
                while (b != c);
            }
        }

        /// <summary>
        ///     This event is raised when the record is in before write state
        /// </summary>
        /// <param name="e">An EventArgs object</param>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (beforeWriteHandler != null)
            {
                beforeWriteHandler(this, e);
            }
        }

        [Category("Mercator"), Description("After writing current record value"), Browsable(true)]
        public event AfterWriteHandler AfterWrite
        {
            add
            {
                AfterWriteHandler b = afterWriteHandler;
                AfterWriteHandler c;
                do
                {
                    c = b;
                    AfterWriteHandler value2 = (AfterWriteHandler)Delegate.Combine(c, value);
                    b = Interlocked.CompareExchange<AfterWriteHandler>(ref afterWriteHandler, value2, c);
                }
                while (b != c);
            }
            remove
            {
                AfterWriteHandler b = afterWriteHandler;
                AfterWriteHandler c;
                do
                {
                    c = b;
                    AfterWriteHandler value2 = (AfterWriteHandler)Delegate.Remove(c, value);
                    b = Interlocked.CompareExchange<AfterWriteHandler>(ref afterWriteHandler, value2, c);
                }
                while (b != c);
            }
        }

        /// <summary>
        ///     This event is raised when the record is in after write state
        /// </summary>
        /// <param name="e">An EventArgs object</param>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (afterWriteHandler != null)
            {
                afterWriteHandler(this, e);
            }
        }

        /// <summary>
        ///     This routine is called when the new button is clicked
        /// </summary>
        /// <param name="sender">The sender's parameters</param>
        /// <param name="e">Event arguments</param>
        internal void AddRowAtEnd(object sender, EventArgs e)
        {
            DataRow dataRow = LinesTable.NewRow();
            // The row is reset first, and then overwritten with the values from
            // BuildRowParameters.
            MercatorApi.Api.DataRowResetContent(dataRow);
            // The current row index, or -1 when the grid has no current row, is passed to
            // BuildRowParameters, so the defaults are built relative to where the user is; for
            // example, current row 4 gives BuildRowParameters(4).
            int num;
            if (((DataGridView)Grid).CurrentRow == null)
            {
                num = -1;
            }
            else
            {
                num = ((DataGridView)Grid).CurrentRow.Index;
            }
            using (Dictionary<string, object>.Enumerator enumerator = BuildRowParameters(num).GetEnumerator())
            {
                while (enumerator.MoveNext())
                {
                    KeyValuePair<string, object> keyValuePair = enumerator.Current;
                    // Each key is used as a column name; a key that is not a column of LinesTable
                    // makes the DataRow indexer throw ArgumentException.
                    dataRow[keyValuePair.Key] = keyValuePair.Value;
                }
            }
            // The new row always goes at the end of the table, whatever row is current.
            LinesTable.Rows.Add(dataRow);
            ((Control)Grid).Focus();
            // Totals are refreshed before the selection moves; then the first cell of grid row
            // LinesTable.Rows.Count - 1 is selected, which assumes grid rows line up with table
            // rows, and any exception from that selection is discarded.
            RefreshTotals();
            try
            {
                ((DataGridView)Grid).CurrentCell = ((DataGridView)Grid).Rows[LinesTable.Rows.Count - 1].Cells[0];
            }
            catch
            {
            }
        }

        /// <summary>
        ///     This event is called when the insert before button is clicked
        /// </summary>
        /// <param name="sender">The sender's parameters</param>
        /// <param name="e">Event arguments</param>
        internal void InsertRowAbove(object sender, EventArgs e)
        {
            // With an empty table there is no row to insert above, so the row is appended instead.
            if (LinesTable.Rows.Count == 0)
            {
                AddRowAtEnd(sender, e);
            }
            else
            {
                if (((DataGridView)Grid).CurrentRow != null)
                {
                    // Only a current row inside the table counts; a grid index at or past
                    // Rows.Count inserts nothing.
                    if (((DataGridView)Grid).CurrentRow.Index < LinesTable.Rows.Count)
                    {
                        DataRow dataRow = LinesTable.NewRow();
                    MercatorApi.Api.DataRowResetContent(dataRow);
                        // Defaults are built from the row above the current one: with current row
                        // 3 the call is BuildRowParameters(2), and for the first row it is
                        // BuildRowParameters(-1).
                        using (Dictionary<string, object>.Enumerator enumerator = BuildRowParameters((((DataGridView)Grid).CurrentRow != null) ? (((DataGridView)Grid).CurrentRow.Index - 1) : -1).GetEnumerator())
                        {
                            while (enumerator.MoveNext())
                            {
                                KeyValuePair<string, object> keyValuePair = enumerator.Current;
                                dataRow[keyValuePair.Key] = keyValuePair.Value;
                            }
                        }
                        // InsertAt places the new row at the current index and pushes the current
                        // row and those after it down by one; for example, insert at 3 moves the
                        // old row 3 to 4.
                        LinesTable.Rows.InsertAt(dataRow, ((DataGridView)Grid).CurrentRow.Index);
                        ((Control)Grid).Focus();
                        // After the totals refresh, the next line selects the first cell one row
                        // above whatever the grid then reports as its current row.
                        RefreshTotals();
                        ((DataGridView)Grid).CurrentCell = ((DataGridView)Grid).Rows[((DataGridView)Grid).CurrentRow.Index - 1].Cells[0];
                    }
                }
            }
        }

        /// <summary>
        /// Acts only when the table has both pooled columns and the row's first pooled column is
        /// true; a DBNull there makes Convert.ToBoolean throw InvalidCastException.
        /// </summary>
        private void RemoveLinkedRows(DataRow row)
        {
            if (LinesTable.Columns.Contains(StringTable.StringPool.GetString(151489)))
            {
                if (LinesTable.Columns.Contains(StringTable.StringPool.GetString(151504)))
                {
                    if (Convert.ToBoolean(row[StringTable.StringPool.GetString(151489)]))
                    {
                        // The question text is picked for Globals.Langue from three pooled
                        // strings; answering no keeps the child lines.
                        if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1352893), StringTable.StringPool.GetString(1352936), StringTable.StringPool.GetString(1352987))))
                        {
                            List<DataRow> childRows = new List<DataRow>();
                            // The engine fills childRows from the value of this row's key column,
                            // and each collected row is then removed from LinesTable.
                            Engine.CollectChildLines(childRows, row[StringTable.StringPool.GetString(27911)].ToString());
                            using (List<DataRow>.Enumerator enumerator = childRows.GetEnumerator())
                            {
                                while (enumerator.MoveNext())
                                {
                                    DataRow childRow = enumerator.Current;
                                    LinesTable.Rows.Remove(childRow);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     This event is called when the delete button is clicked
        /// </summary>
        /// <param name="sender">The sender's parameters</param>
        /// <param name="e">Event arguments</param>
        internal void DeleteSelectedRow(object sender, EventArgs e)
        {
            // Works on the row of the first selected cell only, and skips any index at or past the
            // table's row count.
            if (((DataGridView)Grid).SelectedCells != null)
            {
                if (((DataGridView)Grid).SelectedCells.Count > 0)
                {
                    if (((DataGridView)Grid).SelectedCells[0].RowIndex < LinesTable.Rows.Count)
                    {
                        // Rows whose key column value starts with the pooled prefix are not
                        // deleted by this method.
                        if (!LinesTable.Rows[((DataGridView)Grid).SelectedCells[0].RowIndex][StringTable.StringPool.GetString(27911)].ToString().StartsWith(StringTable.StringPool.GetString(723160)))
                        {
                            // Linked child lines are offered for removal before the row itself;
                            // the row is then looked up again by the same grid index.
                            RemoveLinkedRows(LinesTable.Rows[((DataGridView)Grid).SelectedCells[0].RowIndex]);
                            LinesTable.Rows.Remove(LinesTable.Rows[((DataGridView)Grid).SelectedCells[0].RowIndex]);
                            RefreshTotals();
                            // Forgets the remembered clicked column after a deletion.
                            ClickedColumn = null;
                        }
                    }
                }
            }
        }

        /// <summary>
        ///     This event is called when the delete many is clicked
        /// </summary>
        /// <param name="sender">The sender's parameters</param>
        /// <param name="e">Event arguments</param>
        internal void DeleteRows(object sender, EventArgs e)
        {
            // The rows to delete come from a pooled filter expression; when it matches none, the
            // user is asked a yes/no question and, on yes, a second pooled filter supplies the
            // rows.
            DataRow[] array = LinesTable.Select(StringTable.StringPool.GetString(1353040));
            if (array.Length == 0)
            {
                bool flag = Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(673889), StringTable.StringPool.GetString(673940), StringTable.StringPool.GetString(673981)));
                if (!flag)
                {
                    return;
                }
                array = LinesTable.Select(StringTable.StringPool.GetString(1353107));
            }
            else
            {
                // When the first filter matches rows, deletion needs an explicit yes; answering no
                // returns with the table unchanged.
                bool confirmed = Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(862441), StringTable.StringPool.GetString(862510), StringTable.StringPool.GetString(862575)));
                if (!confirmed)
                {
                    return;
                }
            }
            ((DataGridView)Grid).CurrentCell = null;
            // The current cell was cleared just above, so no current cell stays on a row being
            // removed.
            foreach (DataRow dataRow in array)
            {
                LinesTable.Rows.Remove(dataRow);
            }
            // A table left empty gets one fresh row through AddRowAtEnd, which refreshes totals
            // itself; the refresh after it then runs a second time.
            if (LinesTable.Rows.Count == 0)
            {
                AddRowAtEnd(null, null);
            }
            RefreshTotals();
        }

        /// <summary>
        ///     Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">If we are disposing managed components</param>
        protected override void Dispose(bool disposing)
        {
            // Designer components are disposed only on an explicit dispose, not from a finalizer;
            // the base class is always called.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
    }
}
