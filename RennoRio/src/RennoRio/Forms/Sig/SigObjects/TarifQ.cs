/*
 * Shows and edits a tariff grid. Each row comes from a region cursor and carries up to 32 column
 * groups, each holding a price, a price including tax and a delta percentage, all taken from
 * numbered columns of the owning form's current data row. The constructor builds the backing table
 * and the grid columns, MakeDataBindings binds the header rate editors, OnAfterRead/PlaceContent
 * load the row into the grid, and OnBeforeWrite/WriteGridToDataSource copy it back. A spinner sets
 * how many groups are shown, and changing it saves the grid and reloads the layout. The editors
 * and rectangles above the grid are kept aligned with the group columns as they resize and scroll.
 * A context-menu toggle swaps the visible values for computed prices without touching the stored
 * values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;


namespace RennoRio.Forms.Sig.SigObjects
{
    /// <summary>
    /// Hidden from the designer toolbox; the control reads the current SigForm when it is built, so
    /// it only works when created at run time inside that form.
    /// </summary>
    [ToolboxItem(false)]
    public class TarifQ : UserControl, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IObjectFiltrable, IMovableObjectWithIsModified
    {
        #region Declaration
        /// <summary>
        /// Plain storage for Dept2Ori; nothing else in this class reads it.
        /// </summary>
        private string _Dept2Ori = "";
        /// <summary>
        /// One rate editor per column group, bound in MakeDataBindings to COLTARI2{n} and placed
        /// over its group by PositionHeaderControls.
        /// </summary>
        DoubleInputReadOnlyPro[] _OregonRate = new DoubleInputReadOnlyPro[32];
        /// <summary>
        /// Rectangles framing each group's header area; PositionHeaderControls sizes each one to
        /// the combined width of its group's three value columns.
        /// </summary>
        MercatorRectangle[] _OregonRectangle = new MercatorRectangle[32];
        /// <summary>
        /// Set once a record has been read (OnAfterRead, FilterPrepare) and cleared in
        /// OnBeforeWrite; numericUpDownRows_ValueChanged acts only while it is true, so spinner
        /// changes made while loading or writing do not reload the grid.
        /// </summary>
        private bool _valueFromDataSource = false;
        /// <summary>
        /// Backing table for the grid: Desc, Code, Detail, ShortCode, ColumnsIndex, then for n =
        /// 1..32 the columns dp{n}, in{n}, ex{n} and ColumnsIndex{n}. It stays null when the
        /// constructor finds no cursor rows.
        /// </summary>
        private DataTable _regions;
        /// <summary>
        /// Region cursor from the constructor's query; PlaceContent builds one _regions row per
        /// cursor row.
        /// </summary>
        private DataTable _regionsCursor;
        private ToolStripMenuItem _menu;
        /// <summary>
        /// True while the grid shows computed prices (montant/fixe) instead of the stored dp/in
        /// values.
        /// </summary>
        private bool _toggleValue = false;
        /// <summary>
        /// Backing field of ReadOnly. It is still false during the constructor, so columns and
        /// editors are created editable and the ReadOnly setter changes them later.
        /// </summary>
        private bool _ReadOnly2 = false;
        private bool _ReadOnlyOri = false;
        private int _Niveau2Ori = 0;
        /// <summary>
        /// True only when the constructor found cursor rows; MakeDataBindings and IsModified do
        /// nothing while it is false.
        /// </summary>
        private bool _isNieme = false;
        /// <summary>
        /// Despite its name, holds the ReadOnly state of column dp1 saved before the computed view
        /// forces read-only, and it is restored to all group columns when the view is toggled back.
        /// </summary>
        private bool _editable = false;
        /// <summary>
        /// Makes sure _editable is captured only on the first switch to the computed view, so a
        /// later switch does not save the forced read-only state.
        /// </summary>
        private bool _editableSaved = false;
        /// <summary>
        /// Last horizontal scroll offset of the grid; header controls are shifted left by this
        /// amount so they stay over their columns.
        /// </summary>
        private int _scrollPosition = 0;
        /// <summary>
        /// Row indexes to hide once the control becomes visible; PlaceContent fills it when it runs
        /// while the control is hidden, and OnVisibleChanged applies it and clears it.
        /// </summary>
        private List<int> _rowsToSetVisible = null; 

        #region MovableControl members

        private IFormForMovableControls __Form;
        private bool __UserMode = false;
        /// <summary>
        /// Backing value of AfterDone, exposed as internal so code in the same assembly can set it
        /// directly.
        /// </summary>
        internal bool afterDoneFlag = false;

        #endregion

        private List<MovableExpression> __ExpressionsToRefresh;

        private System.ComponentModel.IContainer components;
        private RennoRio.GridPro.DataGridViewXPro grid1;
        private System.Windows.Forms.Panel panel1;
        private RennoRio._BaseClasses.LabelX labelX1;
        private DevComponents.DotNetBar.Controls.SwitchButton switchButton1;
        private DevComponents.Editors.IntegerInput numericUpDownRows;

        #endregion

        #region Constructors and destructors
        /// <summary>
        /// Builds the control in a fixed order. It sets colours and the label, queries the cursor
        /// and stops early if the query returns nothing. Otherwise it creates the _regions table
        /// with the 32 header editors and rectangles, then the grid columns, and finally subscribes
        /// the grid, spinner and menu handlers.
        /// </summary>
        public TarifQ()
        {
            #region Initialize
            this.InitializeComponent();
            #endregion

            #region Properties settings

            this.BackColor = Globals.FormBackColorValue;
            panel1.BackColor = Globals.FormBackColorValue;
            labelX1.BackColor = panel1.BackColor;
            labelX1.Text = "  " +
                _Divers.Iif_langue(Globals.Langue, "Tarif", "Tarief", "Γ.");

            switchButton1.Enabled = !_ReadOnly2;
            // ReadOnly reads _ReadOnly2, which is still false here, so the spinner starts enabled.
            numericUpDownRows.Enabled = !ReadOnly;
            #endregion

            #region Init regions tables and controls
            // Casts the shared static form; the cast throws if that form is not a SigForm.
            SigForm sigForm = (SigForm)MovableControls.Tools.MovableStatic.Form;

            string queryToNieme = "SELECT COLTARI AS val FROM SIG_NIEME WHERE TARIF_CODE = ";

            // A null result, a result with no table or a table with no rows leaves the control
            // without a region table: the switch is disabled, the label hidden, and _regions, the
            // grid columns and the handlers are never created.
            DataSet ds = Api.Zselect(MovableControls.Tools.MovableStatic.dbConn, queryToNieme);
            if ((ds == null) || (ds.Tables.Count == 0) || (ds.Tables[0].Rows.Count == 0))
            {
                switchButton1.Enabled = false;
                labelX1.Visible = false;
                return;
            }

            _isNieme = true;
            Api.TrimEndDataSet(ds);
            _regionsCursor = ds.Tables[0];
            // The spinner's designer maximum is 0, so it can only be raised once cursor rows
            // exist; 32 matches the number of column groups.
            numericUpDownRows.MaxValue = 32;

            _regions = new DataTable("regions");
            _regions.Columns.Add("Desc", typeof(string));
            _regions.Columns.Add("Code", typeof(int));
            _regions.Columns.Add("Detail", typeof(string));
            _regions.Columns.Add("ShortCode", typeof(string));
            _regions.Columns.Add("ColumnsIndex", typeof(int));

            // For each group n, adds the four backing columns and creates that group's rate editor
            // and frame, hidden until PositionHeaderControls shows the groups in use.
            for (var i = 1; i <= 32; i++)
            {
                string numFct = i.ToString();

                _regions.Columns.Add("dp" + numFct, typeof(Double));
                _regions.Columns.Add("in" + numFct, typeof(Double));
                _regions.Columns.Add("ex" + numFct, typeof(Double));
                _regions.Columns.Add("ColumnsIndex" + numFct, typeof(int));

                _OregonRate[i - 1] = new DoubleInputReadOnlyPro();
                _OregonRate[i - 1].BackgroundStyle.Class = "DateTimeInputBackground";
                _OregonRate[i - 1].BackgroundStyle.CornerType = eCornerType.Square;
                _OregonRate[i - 1].Increment = 1;
                _OregonRate[i - 1].Location = new Point(119, 6);
                _OregonRate[i - 1].Name = "OregonRate" + numFct;
                _OregonRate[i - 1].Size = new Size(75, 20);
                _OregonRate[i - 1].TabIndex = i + 2;
                _OregonRate[i - 1].DisplayFormat = Globals.PictQ;
                _OregonRate[i - 1].Visible = false;
                _OregonRate[i - 1].ReadOnly = _ReadOnly2;
                // Overrides the Increment of 1 set a few lines above, so the final step value is
                // 0.
                _OregonRate[i - 1].Increment = 0;

                _OregonRectangle[i - 1] = new MercatorRectangle();
                _OregonRectangle[i - 1].BackColor = System.Drawing.Color.White;
                _OregonRectangle[i - 1].Location = new Point(118, 25);
                _OregonRectangle[i - 1].Name = "OregonRectangle" + numFct;
                _OregonRectangle[i - 1].Size = new Size(146, 23);
                _OregonRectangle[i - 1].BorderColor = Color.DarkGray;
            }
            // Both arrays are added to panel1, so the editors and rectangles share the strip above
            // the grid and are placed in panel coordinates.
            panel1.Controls.AddRange(_OregonRate);
            panel1.Controls.AddRange(_OregonRectangle);
            #endregion

            #region Grid settings
            // Handlers are attached only when the grid has no data source yet, so each one is
            // subscribed once per grid.
            bool firstInit = grid1.DataSource == null;
            if (firstInit)
            {
                // Handling DataError stops the grid from showing its default error dialog. The
                // handler is empty, so conversion errors in cells are dropped silently.
                this.grid1.DataError += new DataGridViewDataErrorEventHandler(grid1_DataError);
            }
            this.grid1.AllowRupture = false;
            // AutoGenerateColumns is off, so only the columns added below appear. Their order
            // fixes the indexes the rest of the class relies on: 0 Desc, 1 ShortCode, then for
            // group n the indexes 4n-2 RawColumn, 4n-1 dp, 4n in and 4n+1 ex, and 130
            // ColumnsIndex.
            this.grid1.AutoGenerateColumns = false;
            this.grid1.DataSource = _regions;
            this.grid1.ReadOnly = ReadOnly;
            this.grid1.AllowUserToOrderColumns = false;
            this.grid1.Columns.Add("Desc",
                _Divers.Iif_langue(Globals.Langue, "Description", "Omschrijving", "Description"));
            this.grid1.Columns["Desc"].Width = 120;
            this.grid1.Columns["Desc"].DataPropertyName = "Desc";
            this.grid1.Columns["Desc"].ReadOnly = true;
            this.grid1.Columns["Desc"].SortMode = DataGridViewColumnSortMode.NotSortable;

            this.grid1.Columns.Add("ShortCode", "");
            this.grid1.Columns["ShortCode"].Width = 32;
            this.grid1.Columns["ShortCode"].DataPropertyName = "ShortCode";
            this.grid1.Columns["ShortCode"].ReadOnly = true;
            this.grid1.Columns["ShortCode"].SortMode = DataGridViewColumnSortMode.NotSortable;

            // Each group adds four grid columns in a fixed order: an unbound 8-pixel spacer, then
            // price, price including tax and delta percentage, all hidden until PlaceContent shows
            // the groups in use.
            for (var i = 1; i <= 32; i++)
            {
                string numFct = i.ToString();

                this.grid1.Columns.Add("RawColumn" + numFct, "");
                this.grid1.Columns["RawColumn" + numFct].Width = 8;
                this.grid1.Columns["RawColumn" + numFct].ReadOnly = true;
                this.grid1.Columns["RawColumn" + numFct].Visible = false;

                RennoRio.GridPro.DataGridViewDoubleTextBoxColumn nColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
                nColumn.Name = "dp" + numFct;
                nColumn.HeaderText = _Divers.Iif_langue(Globals.Langue,
                    "Prix", "Prijs", "Price");
                nColumn.Width = 75;
                nColumn.DataPropertyName = "dp" + numFct;
                nColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                nColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                nColumn.Visible = false;
                nColumn.DisplayFormat = "0.00";
                nColumn.ReadOnly = _ReadOnly2;
                nColumn.Increment = 0;
                // Removing the handler before adding it keeps a single BeforeCellPaint
                // subscription per column.
                nColumn.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(nColumn_BeforeCellPaint);
                nColumn.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(nColumn_BeforeCellPaint);
                this.grid1.Columns.Add(nColumn);

                nColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
                nColumn.Name = "in" + numFct;
                nColumn.HeaderText = _Divers.Iif_langue(Globals.Langue,
                    "Prix TTC", "Prijs BTWi", "Price incl.");
                nColumn.Width = 75;
                nColumn.DataPropertyName = "in" + numFct;
                nColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                nColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                nColumn.Visible = false;
                nColumn.DisplayFormat = "0.00";
                nColumn.ReadOnly = _ReadOnly2;
                nColumn.Increment = 0;
                nColumn.BeforeCellPaint -= new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(nColumn_BeforeCellPaint);
                nColumn.BeforeCellPaint += new EventHandler<DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs>(nColumn_BeforeCellPaint);
                this.grid1.Columns.Add(nColumn);

                nColumn = new RennoRio.GridPro.DataGridViewDoubleTextBoxColumn();
                nColumn.Name = "ex" + numFct;
                nColumn.HeaderText = "∆%";
                nColumn.Width = 45;
                nColumn.DataPropertyName = "ex" + numFct;
                nColumn.DisplayFormat = "0.000";
                nColumn.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                nColumn.SortMode = DataGridViewColumnSortMode.NotSortable;
                nColumn.Visible = false;
                nColumn.ReadOnly = _ReadOnly2;
                nColumn.Increment = 0;
                this.grid1.Columns.Add(nColumn);
            }

            // Hidden column bound to the row's ColumnsIndex; nColumn_BeforeCellPaint reads it as
            // the number of decimals for that row.
            this.grid1.Columns.Add("ColumnsIndex", "");
            this.grid1.Columns["ColumnsIndex"].DataPropertyName = "ColumnsIndex";
            this.grid1.Columns["ColumnsIndex"].Visible = false;

            if (firstInit)
            {
                // Column-width, scroll and row-header changes all reposition the header editors
                // and rectangles.
                this.grid1.ColumnWidthChanged += new DataGridViewColumnEventHandler(grid1_ColumnWidthChanged);
                this.grid1.Scroll += new ScrollEventHandler(grid1_Scroll);
                this.grid1.RowHeadersWidthChanged += new EventHandler(grid1_RowHeadersWidthChanged);
                this.numericUpDownRows.ValueChanged += new EventHandler(numericUpDownRows_ValueChanged);

                // Appends a checkable item to the grid's context menu that switches between stored
                // and computed prices through _menu_Click.
                this.grid1.ContextMenuStripGrid.Items.Add(new ToolStripSeparator());
                this._menu = new ToolStripMenuItem(
                    _Divers.Iif_langue(Globals.Langue, "Afficher les prix calculés", "Berekende prijzen tonen", "Show computed prices"));
                this._menu.Click += new EventHandler(_menu_Click);
                this.grid1.ContextMenuStripGrid.Items.Add(this._menu);

                // The switch text takes the label's fore colour in both states.
                switchButton1.OnTextColor = labelX1.ForeColor;
                switchButton1.OffTextColor = labelX1.ForeColor;

                if (Globals.HostedInVfpFlag)
                {
                    // When hosted, a one-shot timer reapplies the background colours through
                    // refreshTimer_Tick; the instance is not stored.
                    TimerOneShot twm = new TimerOneShot(new EventHandler(refreshTimer_Tick));
                }
            }

            #endregion
        }
        #endregion

        #region MovableControl members

        public IFormForMovableControls Form
        {
            get
            {
                return this.__Form;
            }
            set
            {
                // Only the first non-null assignment is kept; later assignments are ignored while
                // a form is set.
                if (this.__Form == null) this.__Form = value;
            }
        }

        public bool UserMode
        {
            get
            {
                return this.__UserMode;
            }
            set
            {
                this.__UserMode = value;
            }
        }

        public bool AfterDone
        {
            get
            {
                return this.afterDoneFlag;
            }
            set
            {
                this.afterDoneFlag = value;
            }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return this.__ExpressionsToRefresh;
            }
            set
            {
                this.__ExpressionsToRefresh = value;
            }
        }
        #endregion

        /// <summary>
        /// Reapplies the global background colour to the control, panel and label, repeating what
        /// the constructor set.
        /// </summary>
        private void refreshTimer_Tick(Object sender, EventArgs e)
        {
            this.BackColor = Globals.FormBackColorValue;
            panel1.BackColor = Globals.FormBackColorValue;
            labelX1.BackColor = panel1.BackColor;
        }

        /// <summary>
        /// Toggles the computed view. When switching on, it adds montant{n} and fixe{n} columns to
        /// _regions, fills them for every row, rebinds the dp/in grid columns to them, unbinds ex
        /// and makes all three read-only. When switching off, it restores the original bindings and
        /// read-only state. The stored dp/in/ex values are never changed, so WriteGridToDataSource
        /// and IsModified still see them.
        /// </summary>
        void _menu_Click(object sender, EventArgs e)
        {
            double totalMontant;
            double totalFixe;
            double totalPer;

            if (!_toggleValue)
            {
                // Totals come from the first row of the form's data source; TOC_MON is used as a
                // percentage, so its factor is 1 + TOC_MON/100.
                totalMontant = Convert.ToDouble(this.Form.DataSource.Rows[0]["TOC_MON"]);
                totalFixe = Convert.ToDouble(this.Form.DataSource.Rows[0]["TOC_FIX"]);
                totalPer = Convert.ToDouble(this.Form.DataSource.Rows[0]["TOC_PER"]);
                for (int j = 1; j <= 32; j++)
                {
                    string numFct = j.ToString();
                    // The loop stops at the first group whose dp column is missing.
                    if (!_regions.Columns.Contains("dp" + numFct))
                        break;

                    if (j == 1 && !_editableSaved)
                    {
                        _editable = this.grid1.Columns["dp" + numFct].ReadOnly;
                        _editableSaved = true;
                    }

                    if (!_regions.Columns.Contains("montant" + numFct))
                    {
                        _regions.Columns.Add("montant" + numFct, typeof(Double));
                    }

                    if (!_regions.Columns.Contains("fixe" + numFct))
                    {
                        DataColumn fixes = _regions.Columns.Add("fixe" + numFct, typeof(Double));
                    }


                    foreach (DataRow dr in _regions.Rows)
                    {
                        Double dp = Convert.ToDouble(dr["dp" + numFct]);
                        Double fixe = Convert.ToDouble(dr["in" + numFct]);
                        Double per = Convert.ToDouble(dr["ex" + numFct]);

                        // A row whose three values all round to zero takes the totals: the net
                        // value is TOC_FIX (or TOC_PER divided by the factor when TOC_FIX is
                        // zero), and the gross value is TOC_PER (or TOC_FIX times the factor when
                        // TOC_PER is zero).
                        if (Math.Round(dp, Globals.DEC_DEV_B) == 0 && Math.Round(fixe, Globals.DEC_DEV_B) == 0 && Math.Round(per, 5) == 0)
                        {
                            dr["montant" + numFct] = Math.Round(totalFixe, Globals.DEC_DEV_B) == 0 ? totalPer / (1 + totalMontant / 100) : totalFixe;
                            dr["fixe" + numFct] = Math.Round(totalPer, Globals.DEC_DEV_B) == 0 ? totalFixe * (1 + totalMontant / 100) : totalPer;
                        }
                        else
                        {
                            // Net base is dp when nonzero, otherwise in divided by the factor,
                            // otherwise the totals fallback; gross base is in when nonzero,
                            // otherwise dp times the factor, otherwise the totals fallback. Both
                            // are reduced by ex percent. Example with TOC_MON 21, dp 0, in 121, ex
                            // 10: montant = 0.9 × 121/1.21 = 90 and fixe = 0.9 × 121 = 108.9.
                            dr["montant" + numFct] = Math.Round((100 - per) / 100 * (Math.Round(dp, Globals.DEC_DEV_B) == 0 ? (Math.Round(fixe, Globals.DEC_DEV_B) == 0 ? (Math.Round(totalFixe, Globals.DEC_DEV_B) == 0 ? totalPer / (1 + totalMontant / 100) : totalFixe) : fixe / (1 + totalMontant / 100)) : dp), Globals.DEC_DEV_B);
                            dr["fixe" + numFct] = Math.Round((100 - per) / 100 * (Math.Round(fixe, Globals.DEC_DEV_B) == 0 ? (Math.Round(dp, Globals.DEC_DEV_B) == 0 ? (Math.Round(totalPer, Globals.DEC_DEV_B) == 0 ? totalFixe * (1 + totalMontant / 100) : totalPer) : dp * (1 + totalMontant / 100)) : fixe), Globals.DEC_DEV_B);
                        }
                    }
                    // The grid now shows the computed columns; ex has no data source while the
                    // view is on.
                    this.grid1.Columns["dp" + numFct].DataPropertyName = "montant" + numFct;
                    this.grid1.Columns["in" + numFct].DataPropertyName = "fixe" + numFct;
                    this.grid1.Columns["ex" + numFct].DataPropertyName = null;
                    this.grid1.Columns["dp" + numFct].ReadOnly = true;
                    this.grid1.Columns["in" + numFct].ReadOnly = true;
                    this.grid1.Columns["ex" + numFct].ReadOnly = true;
                }
            }
            else
            {
                for (int j = 1; j <= 32; j++)
                {
                    string numFct = j.ToString();

                    if (!_regions.Columns.Contains("dp" + numFct))
                        break;

                    this.grid1.Columns["dp" + numFct].DataPropertyName = "dp" + numFct;
                    this.grid1.Columns["in" + numFct].DataPropertyName = "in" + numFct;
                    this.grid1.Columns["ex" + numFct].DataPropertyName = "ex" + numFct;

                    // Restores the read-only state saved in _editable on the first switch to the
                    // computed view.
                    this.grid1.Columns["dp" + numFct].ReadOnly = this._editable;
                    this.grid1.Columns["in" + numFct].ReadOnly = this._editable;
                    this.grid1.Columns["ex" + numFct].ReadOnly = this._editable;
                }
            }

            // The menu check mark follows the toggle, and PlaceContent uses it to reapply the
            // computed view after reloading.
            _toggleValue = !_toggleValue;
            this._menu.Checked = _toggleValue;
        }

        /// <summary>
        /// Runs before each price cell is painted and sets the whole column's format from that
        /// row's ColumnsIndex. For example 2 gives "0.00" and 0 gives "0", so each row shows its
        /// own number of decimals.
        /// </summary>
        void nColumn_BeforeCellPaint(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
        {
            DataGridViewDoubleTextBoxColumn nColumn = sender as DataGridViewDoubleTextBoxColumn;

            if (nColumn != null)
            {
                if (nColumn.Name.StartsWith("dp") || nColumn.Name.StartsWith("in"))
                {
                    int dec = Convert.ToInt32(grid1.Rows[e.RowIndex].Cells["ColumnsIndex"].Value);
                    nColumn.DisplayFormat = "0" + Api.Iif(dec > 0, ".", "") + Api.Replicate("0", dec);
                }
            }
        }

        void grid1_RowHeadersWidthChanged(object sender, EventArgs e)
        {
          PositionHeaderControls();
        }

        void grid1_Scroll(object sender, ScrollEventArgs e)
        {
            // Only horizontal scrolling moves the header controls; vertical scrolling leaves them
            // unchanged.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                _scrollPosition = e.NewValue;
                PositionHeaderControls();
            }
        }

        void grid1_ColumnWidthChanged(object sender, DataGridViewColumnEventArgs e)
        {
            PositionHeaderControls();
        }

        /// <summary>
        /// Lays out the header strip from the grid's column widths and the current scroll offset.
        /// COLTARI from the form row gives the number of groups shown; the editors and rectangles
        /// beyond it are hidden.
        /// </summary>
        private void PositionHeaderControls()
        {
            SigForm sigForm = (SigForm)Form;
            int nombreColonnes = Convert.ToInt32(sigForm.DataSourceRow["COLTARI"]);
            int lgRowHeades = grid1.RowHeadersWidth;
            // The label spans the Desc column and starts 15 pixels after the row headers.
            labelX1.Width = grid1.Columns[0].Width;
            labelX1.Left = lgRowHeades - this._scrollPosition + 15;

            // Adds Desc, ShortCode and the first spacer, so the running offset reaches the first
            // dp column.
            lgRowHeades += this.grid1.Columns[0].Width + grid1.Columns[1].Width +
                grid1.Columns[2].Width;

            for (int i = 1; i <= nombreColonnes; i++)
            {
                // Example with row headers 41, Desc 120, ShortCode 32 and spacer 8: the first
                // rectangle starts at 201 and is 1+75+75+45 = 196 wide, and the 75-wide editor is
                // centred at 201+98-37 = 262 (integer halves).
                this._OregonRectangle[i - 1].Left = lgRowHeades - this._scrollPosition;
                this._OregonRectangle[i - 1].Width = 1 + grid1.Columns[3 + (i - 1) * 4].Width +
                    grid1.Columns[4 + (i - 1) * 4].Width + grid1.Columns[5 + (i - 1) * 4].Width;
                this._OregonRectangle[i - 1].Visible = true;
                this._OregonRate[i - 1].Left = this._OregonRectangle[i - 1].Left +
                    (this._OregonRectangle[i - 1].Width / 2) -
                    (this._OregonRate[i - 1].Width / 2);
                this._OregonRate[i - 1].Visible = true;

                // Moves past this group's three value columns and the next group's spacer (index
                // 4i+2) to reach the next dp column; in the example the second group starts at
                // 404.
                if (i < nombreColonnes)
                {
                    lgRowHeades += grid1.Columns[3 + (i - 1) * 4].Width +
                        grid1.Columns[4 + (i - 1) * 4].Width + grid1.Columns[5 + (i - 1) * 4].Width
                        + grid1.Columns[6 + (i - 1) * 4].Width;
                }
            }

            for (int i = nombreColonnes + 1; i <= 32; i++)
            {
                this._OregonRate[i - 1].Visible = false;
                this._OregonRectangle[i - 1].Visible = false;
            }
        }

        /// <summary>
        /// Binds each group's rate editor to COLTARI2{n} and the switch to BTOLFIX when those
        /// columns exist, and disables any control whose column is missing. It does nothing when no
        /// cursor rows were loaded.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, System.Windows.Forms.DataSourceUpdateMode updateMode)
        {
            if (!_isNieme)
                return;

            for (var i = 1; i <= 32; i++)
            {
                string numFct = i.ToString();
                if (dataSource.Columns.Contains("COLTARI2" + numFct))
                {
                    _OregonRate[i - 1].DataBindings.Add("Value", dataSource, "COLTARI2" + numFct,
                    false, updateMode);
                }
                else
                {
                    _OregonRate[i - 1].Enabled = false;
                }
            }

            if (dataSource.Columns.Contains("BTOLFIX"))
            {
                switchButton1.DataBindings.Add("Value", dataSource, "BTOLFIX",
                    false, updateMode);
            }
            else
            {
                switchButton1.Enabled = false;
            }
        }

        void grid1_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
        }

        /// <summary>
        /// Copies the grid back into the form row, but only once both region tables exist.
        /// </summary>
        internal void RefreshGridIfLoaded()  
        {
            if (_regions != null && _regionsCursor != null)
            {
                WriteGridToDataSource();
            }
        }

        /// <summary>
        /// Rebuilds _regions from the form's current row and shows only the groups in use. For each
        /// cursor row and group n it reads source index jj = Code + (32 / COLTARI) × (n-1). It then
        /// shows the columns of the first COLTARI groups and hides the rows from index 32/COLTARI
        /// on. Finally it repositions the header and, if the computed view was on, recomputes it.
        /// </summary>
        public void PlaceContent()
        {
            if (_regions != null && _regionsCursor != null)
            {
                SigForm sigForm = (SigForm)Form;
                _regions.Rows.Clear();

                int nombreColonnes = Convert.ToInt32(sigForm.DataSourceRow["COLTARI"]);
                // Setting the spinner to the stored count does not reload again, because
                // numericUpDownRows_ValueChanged only acts when the two values differ.
                numericUpDownRows.Value = nombreColonnes;

                if (nombreColonnes > 0)
                {
                    foreach (DataRow drCurs in this._regionsCursor.Rows)
                    {
                        DataRow dr = _regions.NewRow();
                        dr["Desc"] = drCurs["Desc"];
                        dr["Code"] = drCurs["Code"];
                        dr["Detail"] = drCurs["Detail"];
                        dr["ShortCode"] = drCurs["ShortCode"];
                        dr["ColumnsIndex"] = drCurs["ColumnsIndex"];

                        // Example with COLTARI 4 and Code 3: delta is 8, so groups 1 to 4 read
                        // indexes 3, 11, 19 and 27. Group 5 gives 35, which fails the ≤ 32 test
                        // and is stored as zeros with ColumnsIndex 0, so writes and comparisons
                        // skip it.
                        for (int i = 1; i <= 32; i++)
                        {
                            string numFct = i.ToString();

                            int delta = 32 / nombreColonnes;
                            int jj = Convert.ToInt32(drCurs["Code"]) + delta * (i - 1);

                            // A group is filled only when all three source columns DPVPAX_APPLI,
                            // TMPBFR_APPLI and TMPJVG_APPLI exist for that index.
                            if ((jj <= 32) && sigForm.DataSource.Columns.Contains("DPVPAX_APPLI" + jj) &&
                                sigForm.DataSource.Columns.Contains("TMPBFR_APPLI" + jj) &&
                                sigForm.DataSource.Columns.Contains("TMPJVG_APPLI" + jj))
                            {
                                Double valeurTmp = Convert.ToDouble(sigForm.DataSourceRow["DPVPAX_APPLI" + jj]);

                                dr["dp" + numFct] = sigForm.DataSourceRow["DPVPAX_APPLI" + jj];
                                dr["in" + numFct] = sigForm.DataSourceRow["TMPBFR_APPLI" + jj];
                                dr["ex" + numFct] = sigForm.DataSourceRow["TMPJVG_APPLI" + jj];
                                dr["ColumnsIndex" + numFct] = jj;
                            }
                            else
                            {
                                dr["dp" + numFct] = 0;
                                dr["in" + numFct] = 0;
                                dr["ex" + numFct] = 0;
                                dr["ColumnsIndex" + numFct] = 0;
                            }
                        }

                        _regions.Rows.Add(dr);
                    }

                    // Shows spacer, dp, in and ex for each group in use, at indexes 4i-2 to 4i+1.
                    for (int i = 1; i <= nombreColonnes; i++)
                    {
                        this.grid1.Columns[2 + (i - 1) * 4].Visible = true;
                        this.grid1.Columns[3 + (i - 1) * 4].Visible = true;
                        this.grid1.Columns[4 + (i - 1) * 4].Visible = true;
                        this.grid1.Columns[5 + (i - 1) * 4].Visible = true;
                    }

                    // Row visibility is recorded for later while the control is hidden and applied
                    // in OnVisibleChanged.
                    if (!this.Visible)
                    {
                        _rowsToSetVisible = new List<int>();
                    }

                    // With 32/COLTARI source indexes per group, only that many cursor rows give
                    // distinct slots. For COLTARI 4, rows 8 and later are hidden.
                    for (int i = 32 / nombreColonnes; i < _regionsCursor.Rows.Count; i++)
                    {
                        if (!this.Visible)
                        {
                            this._rowsToSetVisible.Add(i);
                        }
                        else
                        {
                            this.grid1.Rows[i].Visible = false;
                        }
                    }
                }

                // Hides every column after the last group in use, starting with the next spacer
                // and including the trailing ColumnsIndex column. With COLTARI 0 the start index
                // is 2, so all group columns are hidden.
                for (int i = 6 + (nombreColonnes - 1) * 4; i <= this.grid1.Columns.Count - 1; i++)
                {
                    this.grid1.Columns[i].Visible = false;
                }

                PositionHeaderControls();
            }

            numericUpDownRows.Refresh();

            // Resetting the toggle and calling _menu_Click while the item is still checked runs
            // the switch-on branch again, so the computed view is rebuilt for the new rows and the
            // toggle ends up true.
            _toggleValue = false;
            if (_menu != null)
            {
                if (_menu.Checked)
                {
                    _menu_Click(null, null);
                }
            }
        }

        /// <summary>
        /// Applies the row hiding that PlaceContent deferred while the control was hidden, then
        /// clears the list so it runs only once.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs e)
        {
            base.OnVisibleChanged(e);

            if (this.Visible)
            {
                if (_rowsToSetVisible != null)
                {
                    foreach (int rowNumber in this._rowsToSetVisible)
                    {
                        this.grid1.Rows[rowNumber].Visible = false;
                    }

                    this._rowsToSetVisible = null;
                }
            }
        }

        #region ComboBox methods
        public delegate void AfterReadHandler(object sender, EventArgs e);
        [Description("After reading current record value")]
        [Browsable(true)]
        [Category("Torlevik")]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// Loads the record into the grid before raising AfterRead, so handlers see the filled
        /// grid. Spinner changes made afterwards reload the layout.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            PlaceContent();

            if (AfterRead != null)
                AfterRead(this, e);

            _valueFromDataSource = true;
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        [Category("Torlevik")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        /// <summary>
        /// Clears the spinner flag, raises BeforeWrite, writes the grid into the form row and
        /// stores the spinner value in COLTARI. It does nothing when no region table exists.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this._regions == null)
                return;

            _valueFromDataSource = false;
            if (BeforeWrite != null)
            {
                BeforeWrite(this, e);
            }

            SigForm sigForm = (SigForm)Form;

            WriteGridToDataSource();

            Api.SmartReplace(sigForm.DataSourceRow, "COLTARI", numericUpDownRows.Value);
        }

        /// <summary>
        /// For every group and region row with a nonzero ColumnsIndex{n}, copies dp, in and ex into
        /// DPVPAX_APPLI, TMPBFR_APPLI and TMPJVG_APPLI for that index. Values always come from the
        /// stored dp/in/ex columns, so the computed view does not affect what is written.
        /// </summary>
        private void WriteGridToDataSource()
        {
            SigForm sigForm = (SigForm)Form;

            for (var i = 1; i <= 32; i++)
            {
                string numFct = i.ToString();

                foreach (DataRow dr in _regions.Rows)
                {
                    // The index is stored as an int, so "0" marks a group slot that PlaceContent
                    // could not map.
                    string columnsIndex = dr["ColumnsIndex" + numFct].ToString();
                    if (columnsIndex != "0")
                    {
                        Api.SmartReplace(sigForm.DataSourceRow, "DPVPAX_APPLI" + columnsIndex, dr["dp" + numFct]);
                        Api.SmartReplace(sigForm.DataSourceRow, "TMPBFR_APPLI" + columnsIndex, dr["in" + numFct]);
                        Api.SmartReplace(sigForm.DataSourceRow, "TMPJVG_APPLI" + columnsIndex, dr["ex" + numFct]);
                    }
                }
            }
        }

        /// <summary>
        /// Reports a change as soon as any mapped dp/in/ex value differs from its source column in
        /// the form row, or the spinner differs from COLTARI. It is always false when read-only or
        /// when no cursor rows were loaded.
        /// </summary>
        public bool IsModified
        {
            get
            {
                if (ReadOnly || _isNieme == false)
                    return false;

                SigForm sigForm = (SigForm)Form;

                for (var i = 1; i <= 32; i++)
                {
                    string numFct = i.ToString();

                    foreach (DataRow dr in _regions.Rows)
                    {
                        string columnsIndex = dr["ColumnsIndex" + numFct].ToString();
                        if (columnsIndex != "0")
                        {
                            if (Convert.ToDouble(sigForm.DataSourceRow["DPVPAX_APPLI" + columnsIndex]) != Convert.ToDouble(dr["dp" + numFct]))
                                return true;
                            if (Convert.ToDouble(sigForm.DataSourceRow["TMPBFR_APPLI" + columnsIndex]) != Convert.ToDouble(dr["in" + numFct]))
                                return true;
                            if (Convert.ToDouble(sigForm.DataSourceRow["TMPJVG_APPLI" + columnsIndex]) != Convert.ToDouble(dr["ex" + numFct]))
                                return true;
                        }
                    }
                }

                // A spinner change alone counts as a modification even if no grid value differs.
                if (Convert.ToInt32(sigForm.DataSourceRow["COLTARI"]) != numericUpDownRows.Value)
                {
                    return true;
                }

                return false;
            }
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);
        [Category("Torlevik")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }
        #endregion

        #region IObjectFiltrable Members

        /// <summary>
        /// Loads the current record, accepts pending changes on the form's data source so the
        /// loaded values become its baseline, enables spinner reloads and hides the switch for
        /// filter entry.
        /// </summary>
        public void FilterPrepare()
        {
            PlaceContent();
            SigForm sigForm = (SigForm)Form;
            sigForm.DataSource.AcceptChanges();

            _valueFromDataSource = true;
            switchButton1.Visible = false;
        }
        /// <summary>
        /// Builds a filter from the nonzero values shown. Each term is "(column = value)", and
        /// terms are appended directly one after another. For example, spinner 2 and rate 1 set to
        /// 5 give "(COLTARI = 2)(COLTARI21 = 5)". Zero values add no term, and doubles are
        /// formatted with the invariant culture so the decimal separator is a dot.
        /// </summary>
        public string Filter()
        {
            switchButton1.Visible = true;

            string filter = "";
            if (numericUpDownRows.Value > 0)
            {
                filter += string.Format("({0} = {1})",
                    "COLTARI", numericUpDownRows.Value);
            }

            // Without a region table, only the spinner term can be produced.
            if (_regions == null)
                return filter;

            for (var i = 1; i <= 32; i++)
            {
                string numFct = i.ToString();

                // Only editors made visible by PositionHeaderControls, meaning groups in use,
                // contribute a term.
                if (_OregonRate[i - 1] != null && _OregonRate[i - 1].Visible)
                {
                    if (_OregonRate[i - 1].Value != 0)
                    {
                        filter += string.Format(CultureInfo.InvariantCulture, "({0} = {1})",
                            "COLTARI2" + numFct, _OregonRate[i - 1].Value);
                    }
                }

                // Grid values map to source columns through ColumnsIndex{n}, just as in
                // WriteGridToDataSource; unmapped slots add nothing.
                foreach (DataRow dr in _regions.Rows)
                {
                    string columnsIndex = dr["ColumnsIndex" + numFct].ToString();
                    if (columnsIndex != "0")
                    {
                        if (Convert.ToDouble(dr["dp" + numFct]) != 0)
                        {
                            filter += string.Format(CultureInfo.InvariantCulture, "({0} = {1})",
                                "DPVPAX_APPLI" + columnsIndex, dr["dp" + numFct]);
                        }

                        if (Convert.ToDouble(dr["in" + numFct]) != 0)
                        {
                            filter += string.Format(CultureInfo.InvariantCulture, "({0} = {1})",
                                "TMPBFR_APPLI" + columnsIndex, dr["in" + numFct]);
                        }

                        if (Convert.ToDouble(dr["ex" + numFct]) != 0)
                        {
                            filter += string.Format(CultureInfo.InvariantCulture, "({0} = {1})",
                                "TMPJVG_APPLI" + columnsIndex, dr["ex" + numFct]);
                        }
                    }
                }
            }
            return filter;
        }
        #endregion

        /// <summary>
        /// The bottom edge is left undrawn.
        /// </summary>
        private void Panel1_Paint(object sender, PaintEventArgs e)
        {
            // Draw left, top and right borders of panel1
            using (Pen p = new Pen(Color.Black, 1))
            {
                e.Graphics.DrawLine(p, 0, 0, 0, panel1.Height);
                e.Graphics.DrawLine(p, 0, 0, panel1.Width, 0);
                e.Graphics.DrawLine(p, panel1.Width - 1, 0, panel1.Width - 1, panel1.Height);
            }
        }

        private void panel1_Resize(object sender, EventArgs e)
        {
            // Invalidate border lines of panel1
            panel1.Invalidate(new Rectangle(panel1.Width - 1, 0, panel1.Width - 1, panel1.Height));
            // Invalidates the inner area too, so a border line drawn at the old width is repainted
            // after resizing.
            panel1.Invalidate(new Rectangle(1, 1, panel1.Width - 1, panel1.Height - 1));
        }

        /// <summary>
        /// While a record is loaded, a new spinner value first saves the grid under the old layout,
        /// then stores the value in COLTARI and rebuilds the grid with PlaceContent. Saving first
        /// keeps edits made before the change.
        /// </summary>
        private void numericUpDownRows_ValueChanged(object sender, EventArgs e)
        {
            SigForm sigForm = (SigForm)Form;
            
            if (_valueFromDataSource)
            {
                if (Convert.ToInt32(sigForm.DataSourceRow["COLTARI"]) != numericUpDownRows.Value)
                {
                    RefreshGridIfLoaded();
                    sigForm.DataSourceRow["COLTARI"] = numericUpDownRows.Value;
                    PlaceContent();
                }
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.switchButton1 = new DevComponents.DotNetBar.Controls.SwitchButton();
            this.numericUpDownRows = new DevComponents.Editors.IntegerInput();
            this.labelX1 = new RennoRio._BaseClasses.LabelX();
            this.grid1 = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid1)).BeginInit();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.switchButton1);
            this.panel1.Controls.Add(this.numericUpDownRows);
            this.panel1.Controls.Add(this.labelX1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(450, 34);
            this.panel1.TabIndex = 0;
            this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.Panel1_Paint);
            this.panel1.Resize += new System.EventHandler(this.panel1_Resize);
            // 
            // switchButton1
            // 
            // 
            // 
            // 
            this.switchButton1.BackgroundStyle.Class = "";
            this.switchButton1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.switchButton1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(2)));
            this.switchButton1.Location = new System.Drawing.Point(55, 7);
            this.switchButton1.Name = "SwitchButton";
            this.switchButton1.OffBackColor = System.Drawing.Color.White;
            this.switchButton1.OffText = "HT";
            this.switchButton1.OnBackColor = System.Drawing.Color.White;
            this.switchButton1.OnText = "TTC";
            this.switchButton1.Size = new System.Drawing.Size(57, 18);
            this.switchButton1.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.switchButton1.TabIndex = 1;
            // 
            // numericUpDownRows
            // 
            // 
            // 
            // 
            this.numericUpDownRows.BackgroundStyle.Class = "DateTimeInputBackground";
            this.numericUpDownRows.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.numericUpDownRows.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.numericUpDownRows.Location = new System.Drawing.Point(8, 6);
            this.numericUpDownRows.MaxValue = 0;
            this.numericUpDownRows.MinValue = 0;
            this.numericUpDownRows.Name = "numericUpDownRows";
            this.numericUpDownRows.ShowUpDown = true;
            this.numericUpDownRows.Size = new System.Drawing.Size(40, 20);
            this.numericUpDownRows.TabIndex = 0;
            // 
            // labelX1
            // 
            // 
            // 
            // 
            this.labelX1.BackgroundStyle.Class = "";
            this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelX1.Location = new System.Drawing.Point(64, 4);
            this.labelX1.Name = "labelX1";
            this.labelX1.Size = new System.Drawing.Size(75, 23);
            this.labelX1.TabIndex = 2;
            this.labelX1.Text = "Γ.";
            this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // grid1
            // 
            this.grid1.AllowUserToAddRows = false;
            this.grid1.AllowUserToDeleteRows = false;
            this.grid1.AllowUserToOrderColumns = true;
            this.grid1.AutoEnterPressedIgnoredColumns = null;
            this.grid1.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.grid1.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.grid1.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.grid1.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.grid1.DefaultCellStyle = dataGridViewCellStyle2;
            this.grid1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.grid1.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.grid1.Location = new System.Drawing.Point(0, 34);
            this.grid1.MultiSelect = false;
            this.grid1.Name = "grid1";
            this.grid1.PrefUserName = null;
            this.grid1.Size = new System.Drawing.Size(450, 266);
            this.grid1.TabIndex = 1;
            // 
            // TarifQ
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.grid1);
            this.Controls.Add(this.panel1);
            this.Name = "TarifQ";
            this.Size = new System.Drawing.Size(450, 300);
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownRows)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.grid1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        /// <summary>
        /// Plain storage for ReadOnlyOri; nothing else in this class reads it.
        /// </summary>
        public bool ReadOnlyOri
        {
            get
            {
                return _ReadOnlyOri;
            }
            set
            {
                _ReadOnlyOri = value;
            }
        }

        /// <summary>
        /// Plain storage for Niveau2Ori; nothing else in this class reads it.
        /// </summary>
        public int Niveau2Ori
        {
            get
            {
                return _Niveau2Ori;
            }
            set
            {
                _Niveau2Ori = value;
            }
        }

        /// <summary>
        /// Setting ReadOnly enables or disables the switch and the spinner, and applies the value
        /// to every rate editor and every dp/in/ex grid column that exists. The computed view's
        /// forced read-only is not kept if this is set while that view is on.
        /// </summary>
        [DefaultValue(typeof(bool), "False")]
        public bool ReadOnly
        {
            get
            {
                return _ReadOnly2;
            }
            set
            {
                _ReadOnly2 = value;
                switchButton1.Enabled = !value;
                numericUpDownRows.Enabled = !value;

                for (int i = 1; i <= 32; i++)
                {
                    string numFct = i.ToString();

                    if (this._OregonRate[i - 1] != null)
                    {
                        this._OregonRate[i - 1].ReadOnly = value;
                    }

                    if (this.grid1.Columns.Contains("dp" + numFct))
                    {
                        this.grid1.Columns["dp" + numFct].ReadOnly = value;
                    }

                    if (this.grid1.Columns.Contains("in" + numFct))
                    {
                        this.grid1.Columns["in" + numFct].ReadOnly = value;
                    }

                    if (this.grid1.Columns.Contains("ex" + numFct))
                    {
                        this.grid1.Columns["ex" + numFct].ReadOnly = value;
                    }
                }
            }
        }

        public string Dept2Ori
        {
            get
            {
                return _Dept2Ori;
            }
            set
            {
                _Dept2Ori = value;
            }
        }

        /// <summary>
        /// Exposes the inner grid, the spinner and the switch, so the caller can reach the controls
        /// directly.
        /// </summary>
        public DataGridViewXPro Grid
        {
            get
            {
                return grid1;
            }
        }

        public IntegerInput IntegerInputColTari
        {
            get
            {
                return numericUpDownRows;
            }
        }

        public DevComponents.DotNetBar.Controls.SwitchButton SwitchButton
        {
            get
            {
                return this.switchButton1;
            }
        }

    }
}
