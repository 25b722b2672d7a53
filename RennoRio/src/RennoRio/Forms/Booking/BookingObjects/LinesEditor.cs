/*
 * Edits the booking engine's LIGNES_C table in a grid, or shows an analysis editor instead when
 * that table is null. The add, insert, remove and clear handlers first check editorVisible and
 * hand the action to the Ana or Istat sub-control when one of those is shown. Otherwise they build
 * rows from BuildLineParameters for a neighbouring grid row, raise the engine's
 * after-insert-account hook when a non-empty TypeArtCode is copied and handlers exist, and call
 * the owner form's RefreshAmounts. Enter-stop support lets the form place focus on a configured
 * grid column.
 */
namespace RennoRio.Forms.Booking.BookingObjects
{
    using RennoRio.Forms.Booking.BookingClasses;
    using RennoRio.GridPro;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Reflection;
    using System.Resources;
    using System.Windows.Forms;
    using DevComponents.DotNetBar.Controls;
    using RennoRio._BaseClasses;
    using RennoRio.Engine;
    using RennoRio.Engine.Cpta;
    using RennoRio.MovableControls;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.Sig;
    using System.Drawing.Design;
    using System.Linq;

    [ToolboxItem(false), DesignerCategory("")]
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        #region Fields
        private object emptyValue = DBNull.Value;
        private BookingEngine bookingEngine;
        /// <summary>
        /// Chooses the target of the add, insert, remove and clear handlers: Ana goes to
        /// anaControl, Istat goes to istatControl, and any other value acts on LIGNES_C directly.
        /// </summary>
        internal EditorVisible editorVisible;
        private Font editorFont;
        private int rowHeight;
        private IContainer components;
        private DataGridViewXPro grid;
        private DataGridViewComboBoxExColumn comboColumn;
        private DataGridViewHidableButtonXColumn buttonColumn;
        private Keys enterStopKey;
        internal UserControlAna anaControl;
        internal UserControlIstat istatControl;
        internal List<Column> gridColumns;
        private ToolStripMenuItem linesMenuItem1;
        private ToolStripMenuItem linesMenuItem2;
        private ToolStripMenuItem lineMenuItem;
        private ToolStripMenuItem lineSubMenuItem;
        private ToolStripMenuItem addLineMenuItem;
        private ToolStripMenuItem insertLineMenuItem;
        private ToolStripMenuItem importMenuItem;
        private ToolStripMenuItem deleteLineMenuItem;
        private ToolStripMenuItem checkMenuItem;
        private ToolStripMenuItem columnMenuItem;
        private Assembly hostAssembly;
        private string currentId;
        private DataGridViewColumn currentColumn;
        private bool isInitializing;
        private bool columnResetPending;
        #endregion Fields


        #region Events

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        [Category("Mercator")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        #endregion Events

        #region Constructors

        /// <summary>
        /// Takes the engine from MovableStatic.Form, so the control must be built while that static
        /// holds a BookingForm. InitializeComponent runs before the branch because both
        /// ConfigureGrid and ShowAnalysis rely on the designer-created controls.
        /// </summary>
        public LinesEditor(List<Column> gridGenColumns, Font font, int rowHeight, string id)
        {
            this.editorFont = font;
            this.rowHeight = rowHeight;

            // The cast throws InvalidCastException if MovableStatic.Form is another form type, and
            // a null form fails on the BookingEngine access.
            this.bookingEngine = ((BookingForm)MovableStatic.Form).BookingEngine;

            this.InitializeComponent();

            // When LIGNES_C is null, gridColumns stays unset and the control opens in analysis
            // mode. The ShowAnalysis arguments are passed exactly as written, with the engine's
            // Conversion value.
            if (bookingEngine.LIGNES_C != null)
            {
                // Columns
                this.gridColumns = gridGenColumns;

                this.ConfigureGrid(id);
            }
            else
            {
                this.ShowAnalysis(-1, "", "", null, 0, this.bookingEngine.Conversion);
            }
        }

        #endregion Constructors

        #region Properties

        #region IMovableControl

        private IFormForMovableControls movableForm;
        /// <summary>
        /// Write-once: the setter stores a value only while the field is still null. Once a
        /// non-null form is set, later assignments, including null, are ignored.
        /// </summary>
        public IFormForMovableControls Form
        {
            get
            {
                return this.movableForm;
            }
            set
            {
                if (this.movableForm == null) this.movableForm = value;
            }
        }

        private bool userModeActive;
        public bool UserMode { get { return this.userModeActive; } set { this.userModeActive = value; } }

        internal bool afterDoneFlag = false;
        public bool AfterDone { get { return this.afterDoneFlag; } set { this.afterDoneFlag = value; } }
        private List<MovableExpression> expressionsToRefreshList = null;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return this.expressionsToRefreshList; }
            set { this.expressionsToRefreshList = value; }
        }

        #endregion

        #region IMovableControlWithEnterStop
        /// <summary>
        /// True whenever a descriptor is set. Without one, it is true only in analysis mode (see
        /// CanEnterStop). The setter discards its value.
        /// </summary>
        public bool EnterStop
        {
            get
            {
                if (this.enterStopDescriptor == null)
                {
                    return this.CanEnterStop();
                }

                return true;
            }
            set
            {
            }
        }

        private EnterStopDescriptor enterStopDescriptor = null;
        public EnterStopDescriptor EnterStopDescriptor
        {
            get
            {
                return this.enterStopDescriptor;
            }
            set
            {
                this.enterStopDescriptor = value;
            }
        }

        /// <summary>
        /// Returns true only when Form is a BookingForm whose engine exists and has a null
        /// LIGNES_C. It is false when Form has not been set yet.
        /// </summary>
        internal bool CanEnterStop()
        {
            if (this.movableForm != null)
            {
                if (this.movableForm is BookingForm)
                {
                    BookingForm bookingForm = (BookingForm)this.movableForm;
                    if (bookingForm.BookingEngine != null)
                    {
                        if (bookingForm.BookingEngine.LIGNES_C == null)
                        {
                            return true;
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Finds the tab item by walking up the parent chain. The checks run in order: attached
        /// rectangles go up four levels, detachable forms go through their container, then the
        /// direct parent and the grandparent are tried. A MovableRectangle with an empty
        /// attachedRectangleId falls through to the later checks. The casts throw if the tab item
        /// found is not a BookingTabItem.
        /// </summary>
        internal BookingTabItem OwnerTabItem
        {
            get
            {
                if (this.Parent is MovableRectangle)
                {
                    if (!string.IsNullOrEmpty(((MovableRectangle)this.Parent).attachedRectangleId))
                    {
                        return (BookingTabItem)((IMovableTabPage)this.Parent.Parent.Parent.Parent).TabItem;
                    }
                }

                if (this.Parent is RennoRio._BaseClasses.DetachableContainer.IDetachableForm)
                {
                    return (BookingTabItem)((IMovableTabPage)((RennoRio._BaseClasses.DetachableContainer.IDetachableForm)this.Parent).DetachableContainer.Parent).TabItem;
                }

                if (this.Parent is IMovableTabPage)
                {
                    return (BookingTabItem)((IMovableTabPage)this.Parent).TabItem;
                }

                if (this.Parent != null)
                {
                    if (this.Parent.Parent is IMovableTabPage)
                    {
                        return (BookingTabItem)((IMovableTabPage)this.Parent.Parent).TabItem;
                    }
                }

                return null;
            }
        }

        /// <summary>
        /// With no descriptor, no column1Name, or a name not in the grid, only the control is
        /// focused. Otherwise focus is given first, and a one-shot timer callback later moves the
        /// current cell to that column. It uses the current row if there is one, else row 0, and
        /// does nothing when the grid has no rows.
        /// </summary>
        public void FocusForEnterStop()
        {
            if (this.enterStopDescriptor == null ||
               this.enterStopDescriptor.column1Name == null ||
               !this.grid.Columns.Contains(this.enterStopDescriptor.column1Name))
            {
                this.Focus();
            }
            else
            {
                this.Focus();
                new RennoRio._BaseClasses.TimerOneShot(delegate(object sender1, EventArgs e1)
                {
                    if (this.grid.CurrentRow != null)
                    {
                        this.grid.CurrentCell = this.grid.CurrentRow.Cells[this.enterStopDescriptor.column1Name];
                    }
                    else
                    {
                        if (this.grid.Rows.Count > 0)
                        {
                            this.grid.CurrentCell = this.grid.Rows[0].Cells[this.enterStopDescriptor.column1Name];
                        }
                    }
                });
            }
        }
        #endregion
        #endregion Properties

        #region Methods

        // Public Methods

        public virtual void OnAfterRead(EventArgs e)
        {
            // Null when no handler is subscribed, in which case nothing is raised. OnAfterWrite
            // and OnBeforeWrite follow the same pattern.
            if (this.AfterRead != null)
            {
                this.AfterRead(this, e);
            }
        }

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this.AfterWrite != null)
            {
                this.AfterWrite(this, e);
            }
        }

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this.BeforeWrite != null)
            {
                this.BeforeWrite(this, e);
            }
        }


        // Private Methods

        private DataRow BuildLineRow(out Dictionary<string, object> keyValuePairs)
        {
            // NewRow creates a detached row with the LIGNES_C schema, which is then reset and
            // filled from the parameters of the current grid row (-1 when there is none). Each key
            // must be a LIGNES_C column, or the indexer throws ArgumentException. The row is
            // returned unattached so the caller decides where to add it, and the dictionary goes
            // back out so the caller can read TypeArtCode.
            DataRow dataRow = this.bookingEngine.LIGNES_C.NewRow();
            MercatorApi.Api.DataRowResetContent(dataRow);

            keyValuePairs =
                this.BuildLineParameters(this.GridGen.CurrentRow == null ? -1 : this.GridGen.CurrentRow.Index);

            foreach (KeyValuePair<string, object> keyValuePair in keyValuePairs)
            {
                dataRow[keyValuePair.Key] = keyValuePair.Value;
            }

            return dataRow;
        }

        /// <summary>
        /// Appends a line at the end of LIGNES_C, seeded from the current grid row, then focuses
        /// the grid, refreshes amounts and selects the first cell of the last row.
        /// </summary>
        internal void AddLine(object sender, EventArgs e)
        {
            if (this.editorVisible == EditorVisible.Ana)
            {
                this.anaControl.addRow(null, null);
                return;
            }

            if (this.editorVisible == EditorVisible.Istat)
            {
                this.istatControl.AddRow(null, null);
                return;
            }

            #region Add new record, copy with current row if exists
            Dictionary<string, object> currentRowDictionary;
            DataRow newRow = this.BuildLineRow(out currentRowDictionary);

            // Add to new row
            this.bookingEngine.LIGNES_C.Rows.Add(newRow);
            #endregion

            #region TypeArtCode non-vide
            // The Art lookup runs only when the copied TypeArtCode is non-empty and the engine
            // reports insert-account handlers. A DBNull value gives "" from ToString and is
            // skipped. The fetched article row, with trailing spaces trimmed, is passed with the
            // new line to RaiseAfterInsertAccount.
            if (currentRowDictionary.ContainsKey("TypeArtCode"))
            {
                if (currentRowDictionary["TypeArtCode"].ToString() != "")
                {
                    if (!this.bookingEngine.HasNoBeforeInsertAccountHandlers())
                    {
                        // Looks up Art by CodeArt equal to the copied code. A null result or an
                        // empty first table skips the hook.
                        DataSet dataSetArt =
                            MercatorApi.Api.Zselect(Globals.RepDataValue,
                                                                    "Art", new MercatorApi.MercatorSqlParam("CodeArt", currentRowDictionary["TypeArtCode"], SqlDbType.Char));

                        if (dataSetArt != null)
                        {
                            if (dataSetArt.Tables[0].Rows.Count > 0)
                            {
                                MercatorApi.Api.TrimEndDataTable(dataSetArt.Tables[0]);

                                this.bookingEngine.RaiseAfterInsertAccount(_SigsStatic.SigByModule(_SigEnum.GEN), dataSetArt.Tables[0].Rows[0], newRow);
                            }
                        }
                    }
                }
            }
            #endregion

            this.GridGen.Focus();
            // Runs after the row is added and the hook has had a chance to set its values, so the
            // totals include them.
            this.OwnerForm.RefreshAmounts();

            // Selects the grid row whose index equals the last table row. Any exception from this
            // selection is swallowed, so the new line stays even if that grid row cannot be
            // selected.
            try
            {
                this.GridGen.CurrentCell = this.GridGen.Rows[this.bookingEngine.LIGNES_C.Rows.Count - 1].Cells[0];
            }
            catch
            {
            }
        }

        /// <summary>
        /// Inserts above the current grid row, seeding values from the row above it. Example:
        /// current row 3 takes parameters from row 2 and is inserted at index 3, so the old row 3
        /// moves to 4; at row 0 the parameters come from index -1. An empty table falls back to
        /// AddLine.
        /// </summary>
        internal void InsertLine(object sender, EventArgs e)
        {
            if (this.editorVisible == EditorVisible.Ana)
            {
                this.anaControl.insertRow(null, null);
                return;
            }

            if (this.editorVisible == EditorVisible.Istat)
            {
                this.istatControl.InsertRow(null, null);
                return;
            }

            if (this.bookingEngine.LIGNES_C.Rows.Count == 0)
            {
                this.AddLine(sender, e);
                return;
            }

            if (this.GridGen.CurrentRow != null)
            {
                // An index equal to the row count means the grid's new-row placeholder, which has
                // no table row, so nothing is inserted.
                if (this.GridGen.CurrentRow.Index < this.bookingEngine.LIGNES_C.Rows.Count)
                {
                    #region Add new record at position, copy with current row if exists
                    DataRow newRow = this.bookingEngine.LIGNES_C.NewRow();
                    MercatorApi.Api.DataRowResetContent(newRow);

                    Dictionary<string, object> currentRowDictionary =
                        this.BuildLineParameters(this.GridGen.CurrentRow != null ? this.GridGen.CurrentRow.Index - 1 : -1);

                    foreach (KeyValuePair<string, object> keyValuePair in currentRowDictionary)
                    {
                        newRow[keyValuePair.Key] = keyValuePair.Value;
                    }

                    // Add to new row
                    this.bookingEngine.LIGNES_C.Rows.InsertAt(newRow, this.GridGen.CurrentRow.Index);
                    #endregion

                    #region TypeArtCode non-vide
                    if (currentRowDictionary.ContainsKey("TypeArtCode"))
                    {
                        if (currentRowDictionary["TypeArtCode"].ToString() != "")
                        {
                            if (!this.bookingEngine.HasNoBeforeInsertAccountHandlers())
                            {
                                DataSet dataSetArt =
                                    MercatorApi.Api.Zselect(Globals.RepDataValue,
                                                                    "Art", new MercatorApi.MercatorSqlParam("CodeArt", currentRowDictionary["TypeArtCode"], SqlDbType.Char));

                                if (dataSetArt != null)
                                {
                                    if (dataSetArt.Tables[0].Rows.Count > 0)
                                    {
                                        MercatorApi.Api.TrimEndDataTable(dataSetArt.Tables[0]);

                                        this.bookingEngine.RaiseAfterInsertAccount(_SigsStatic.SigByModule(_SigEnum.GEN), dataSetArt.Tables[0].Rows[0], newRow);
                                    }
                                }
                            }
                        }
                    }
                    #endregion

                    this.GridGen.Focus();
                    // Uses the grid's current row index as it stands after the insertion, stepping
                    // back one row.
                    this.GridGen.CurrentCell = this.GridGen.Rows[this.GridGen.CurrentRow.Index - 1].Cells[0];
                }
            }
        }

        /// <summary>
        /// Removes the row of the first selected cell rather than the current row, so with several
        /// cells selected only one row goes. An index at or past the table's row count is ignored.
        /// </summary>
        internal void RemoveLine(object sender, EventArgs e)
        {
            if (this.editorVisible == EditorVisible.Ana)
            {
                this.anaControl.deleteRow(null, null);
                return;
            }

            if (this.editorVisible == EditorVisible.Istat)
            {
                this.istatControl.RemoveSelectedRow(null, null);
                return;
            }

            if (this.GridGen.SelectedCells != null)
            {
                if (this.GridGen.SelectedCells.Count > 0)
                {
                    if (this.GridGen.SelectedCells[0].RowIndex < this.bookingEngine.LIGNES_C.Rows.Count)
                    {
                        this.bookingEngine.LIGNES_C.Rows.Remove(
                            this.bookingEngine.LIGNES_C.Rows[this.GridGen.SelectedCells[0].RowIndex]);
                        this.OwnerForm.RefreshAmounts();
                    }
                }
            }
        }

        /// <summary>
        /// Clears lines after a yes/no prompt in the language chosen by Globals.Langue. If any row
        /// has Article 'X', only those rows are removed. Otherwise every row is removed. Answering
        /// no leaves the table untouched.
        /// </summary>
        internal void DeleteAllLines(object sender, EventArgs e) 
        {
            if (this.editorVisible == EditorVisible.Ana)
            {
                this.anaControl.clearAllRows(null, null);
                return;
            }

            if (this.editorVisible == EditorVisible.Istat)
            {
                this.istatControl.ClearAllRows(null, null);
                return;
            }

            // Requires an Article column in LIGNES_C; otherwise the filter throws.
            DataRow[] resultRows = this.bookingEngine.LIGNES_C.Select("Article='X'");
            if (resultRows.Length == 0)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Toutes les Lignes seront supprimées.\n\nSouhaitez-vous continuer ?", "All lines will be deleted.\n\nDo you want to continue ?", "Todos los lineas serán borradas.\n\n¿Desea continuar ?")))
                {
                    return;
                }
                else
                {
                    resultRows = this.bookingEngine.LIGNES_C.Select();
                }
            }
            else
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Les Lignes à Quantités seront supprimées.\n\nSouhaitez-vous continuer ?", "Lines with quantities will be deleted.\n\nDo you want to continue ?", "Todos los lineas con cantidades serán borradas.\n\n¿Desea continuar ?")))
                {
                    return;
                }
            }

            // Drops the grid's current cell before the rows go, so the grid does not keep a cell
            // on a row that is about to be removed.
            this.GridGen.CurrentCell = null;

            // Select returns an array, so removing table rows while looping over it does not
            // change the collection being enumerated.
            foreach (DataRow row in resultRows) this.bookingEngine.LIGNES_C.Rows.Remove(row);

            // The table is never left empty: one seeded line is added back. AddLine also refreshes
            // amounts, so amounts are recomputed twice on this path.
            if (this.bookingEngine.LIGNES_C.Rows.Count == 0)
            {
                this.AddLine(null, null);
            }

            this.OwnerForm.RefreshAmounts();
        }

        #region IDisposable Members
        /// <summary>
        /// Only the designer components container is disposed here, and only on an explicit
        /// dispose. The base UserControl handles the rest.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null) components.Dispose();
            }

            base.Dispose(disposing);
        }

        #endregion
        #endregion Methods 
    }
}
