/*
 * Shows the stock movements of the current record's stock item inside a user control hosted by a
 * movable-controls form. The first tab page offers document-type boxes, a depot and a date range.
 * buttonXGo_Click builds SQL from pooled fragments, runs it with parameters, adds a computed
 * unit-price column and binds the primary grid to hand-built columns. The second tab queries a
 * one-year summary into the secondary grid, and the two grids share the same area and are shown
 * one at a time. ApplyFilter and ApplyDashboardSelection drive the movement query from outside,
 * and the grid's print items copy the bound data into a report dataset. The start and end dates
 * are kept in static fields, so a later instance opens with the range last chosen.
 */
using System;
using System.Data;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls;
using RennoRio.Reporting;
using RennoRio.Interfaces;
using RennoRio.Forms.Gescom;
using Dialogs2;

namespace RennoRio.Forms.Sig.SigObjects
{
    /// <summary>
    /// Keeps the control out of the designer toolbox. The hosting form must be a SigForm: both
    /// query handlers cast the Form property to it and read its DataSourceRow, so the control is
    /// unusable on any other IFormForMovableControls.
    /// </summary>
    [ToolboxItem(false)]
    public class StockInterro : UserControl, IMovableControl, INextPrevProvider, IControlWithGridPrefUserSave
    {

        /// <summary>
        /// InitializeComponent must run first. The loop below adds boxes to tabPage1, and later
        /// steps move, format and wire startDateInput, endDateInput, comboDepot and the buttons,
        /// all of which InitializeComponent creates.
        /// </summary>
        public StockInterro()
        {
            InitializeComponent();
            // The two pooled strings act as group keys. They are passed to xLibTypeDoc for the
            // labels, appended to each box name, compared by value to pick the slot offset and the
            // vertical gap, and used to choose the user flag that enables the box.
            string positionTop = StringPool.GetString(113909);
            string positionBottom = StringPool.GetString(12802);
            // bolPremManu starts false. It can only become true when the loop reaches the bottom
            // group without breaking, and it is read once, when slot 12 is placed.
            bool bolPremManu = false;
            // Builds the document-type boxes. Slots 0-5 hold the top group and slots 6-11 the
            // bottom group. Slot 12 is the extra box created after the loop.
            foreach (string strposition in new string[2] { positionTop, positionBottom })
            {
                if (strposition == positionBottom)
                {
                    // For other application kinds the loop breaks here, so slots 6-11 stay null.
                    // Every later loop over checkBoxes must therefore skip null entries.
                    if ((Globals.ApplicationKind != MercatorAppl.MFACT) && (Globals.ApplicationKind != MercatorAppl.MFD))
                    {
                        break;
                    }
                    // Records that the bottom group exists, so the box in slot 12 can be pushed
                    // down by the same 10-pixel gap.
                    bolPremManu = true;
                }
                // i1 is the position inside a group, from 0 to 5. It drives the label number, the
                // Tag and the name suffix, while iPos drives the array slot, TabIndex and
                // Location.
                for (int i1 = 0; i1 <= 5; i1++)
                {
                    // For example, i1 = 2 in the bottom group maps to slot 8. That box still gets
                    // the suffix 2 in its name and Tag 3, so its name and Tag repeat those of slot
                    // 2 and only the group key in the name differs.
                    int iPos = strposition == positionTop ? i1 : i1 + 6;
                    // The sixth box of each group is created only when the option is present.
                    // Without it, slot 5 or 11 stays null.
                    if (i1 == 5)
                    {
                        // IndexOf on the options string is a substring test. A result of -1 means
                        // the pooled option code is absent, and the sixth box of this group is
                        // then skipped.
                        if (Globals.OptionsValue.IndexOf(StringPool.GetString(23975)) <= -1)
                        {
                            // continue skips creation, placement and adding to the page. Positions
                            // come from iPos and not from a running count, so the skipped slot
                            // leaves an empty 20-pixel row, not a shift of the boxes below it.
                            this.checkBoxes[iPos] = null;
                            continue;
                        }
                    }
                    this.checkBoxes[iPos] = new CheckBoxX();
                    // These four styling settings are repeated for slot 12 below. Keep both places
                    // in step when the appearance changes.
                    this.checkBoxes[iPos].BackgroundStyle.Class = "";
                    this.checkBoxes[iPos].Style = eDotNetBarStyle.StyleManagerControlled;
                    this.checkBoxes[iPos].BackgroundStyle.CornerType = eCornerType.Square;
                    // ApplyDashboardSelection reads the character at position 8 of this name to
                    // match a dashboard type. The prefix length and the position format must stay
                    // in step with that.
                    this.checkBoxes[iPos].Name = StringPool.GetString(725115) + strposition + i1.ToString();
                    // xLibTypeDoc receives the group key and the 1-based type number, the same
                    // value stored in Tag. The visible label and the type sent to SQL therefore
                    // stay aligned.
                    this.checkBoxes[iPos].Text = MercatorController.xFunctions.xLibTypeDoc(strposition, i1 + 1, Globals.Langue);
                    // A box starts checked only when the DEFAULT parameter exists and equals "OUI"
                    // exactly. A missing key or any other value leaves it unchecked. Slot 12 uses
                    // the same rule.
                    this.checkBoxes[iPos].Checked = Globals.ParamsMap.ContainsKey("DEFAULT") ? Globals.ParamsMap["DEFAULT"] == "OUI" : false;
                    // Top-group boxes follow the user's USE_INV flag, and bottom-group boxes
                    // follow USE_COM. The field must hold a value that Convert.ToBoolean accepts.
                    // Slot 12 gets no Enabled setting and keeps the control default.
                    this.checkBoxes[iPos].Enabled = Convert.ToBoolean(Globals.CurrentUser[strposition == positionTop ? "USE_INV" : "USE_COM"]);
                    // Vertical position is iPos * 20 + 6. The bottom group gets an extra 10
                    // pixels. For example, slot 6 lands at y = 6*20 + 6 + 10 = 136.
                    this.checkBoxes[iPos].Location = new System.Drawing.Point(3, iPos * 20 + 6 + (strposition == positionBottom ? 10 : 0));
                    this.checkBoxes[iPos].Size = new System.Drawing.Size(110, 20);
                    // TabIndex equals the slot. Focus therefore moves through the top group, then
                    // the bottom group, then slot 12 with TabIndex 12, before reaching the start
                    // date (13), end date (14), combo (15) and button (16) set in
                    // InitializeComponent.
                    this.checkBoxes[iPos].TabIndex = iPos;
                    // The Tag holds the 1-based document type number. buttonXGo_Click quotes it
                    // into the SQL list, so it must stay equal to i1 + 1.
                    this.checkBoxes[iPos].Tag = i1 + 1;
                    // The boxes share tabPage1 with the date inputs, the combo and the Go button,
                    // which InitializeComponent anchors to the bottom of the page.
                    this.tabPage1.Controls.Add(this.checkBoxes[iPos]);
                }
            }
            // Slot 12 is created for every application kind, unlike slots 6-11. The extra query
            // branch is therefore available even where the bottom group is missing.
            this.checkBoxes[12] = new CheckBoxX();
            this.checkBoxes[12].BackgroundStyle.Class = "";
            this.checkBoxes[12].Style = eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxes[12].BackgroundStyle.CornerType = eCornerType.Square;
            this.checkBoxes[12].Name = StringPool.GetString(1779111);
            // Iif_langue picks one of the literal texts by Globals.Langue. The constructor and
            // menus use the same helper for their captions.
            this.checkBoxes[12].Text = _Divers.Iif_langue(Globals.Langue,
                @"Financier",
                @"Financiero",
                @"Margen");
            this.checkBoxes[12].Checked = Globals.ParamsMap.ContainsKey("DEFAULT") ? Globals.ParamsMap["DEFAULT"] == "OUI" : false;
            // With the bottom group present, slot 11 sits at 11*20 + 6 + 10 = 246 and slot 12 one
            // row below at 266. Without it, slot 12 stays at 256, so the empty rows for slots 6-11
            // remain.
            this.checkBoxes[12].Location = new System.Drawing.Point(3, 256 + (bolPremManu ? 10 : 0));
            this.checkBoxes[12].Size = new System.Drawing.Size(110, 20);
            this.checkBoxes[12].TabIndex = 12;
            // Tag 0 marks this box as outside the numbered document types. Its query is built
            // separately as strSql3.
            this.checkBoxes[12].Tag = 0;
            this.tabPage1.Controls.Add(this.checkBoxes[12]);
            // The depot list query is built from pooled fragments. When the current user has a
            // non-empty COD_DEP, an extra pooled fragment wrapping that code, after UnquoteSql, is
            // inserted. Otherwise Iif contributes an empty string.
            string strDepotSql = StringPool.GetString(1650896)
                + MercatorApi.Api.Iif(Globals.CurrentUser["COD_DEP"].ToString() != "",
                    StringPool.GetString(697155) + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["COD_DEP"].ToString()) + StringPool.GetString(24373), "")
                + StringPool.GetString(284293);
            // The depot list is read through the movable-controls connection, while the movement
            // and yearly queries below run on Globals.RepData.
            DataSet rsDepGes = MercatorApi.Api.Zselect(
                RennoRio.MovableControls.Tools.MovableStatic.dbConn, strDepotSql);
            // When the result is null or holds a table count other than one, the combo keeps no
            // data source and stays visible, and the date inputs stay at their designer positions.
            if (rsDepGes != null)
            {
                if (rsDepGes.Tables.Count == 1)
                {
                    // TrimEndDataTable is applied to the depot table before the empty row is added
                    // and before binding, as it is to the query results later in this control.
                    MercatorApi.Api.TrimEndDataTable(rsDepGes.Tables[0]);
                    // Adds an empty-code row so that selecting it means no depot filter.
                    // SelectedValue "" is then always a valid choice.
                    DataRow rsRow = rsDepGes.Tables[0].NewRow();
                    rsRow["COD"] = "";
                    rsRow["LIB"] = _Divers.Iif_langue(Globals.Langue,
                        @"SURTOUT PAS",
                        @"NO POR FAVOR (surtout pas)",
                        @"SURTOUT PAS");
                    // Rows.Add appends at the end, so the empty-code entry is listed after the
                    // real depots.
                    rsDepGes.Tables[0].Rows.Add(rsRow);
                    this.comboDepot.DataSource = rsDepGes.Tables[0];
                    this.comboDepot.DisplayMember = "LIB";
                    this.comboDepot.ValueMember = "COD";
                    // SelectedValue is set after DisplayMember and ValueMember, because selecting
                    // by value needs ValueMember in place. The value "" selects the appended empty
                    // row.
                    this.comboDepot.SelectedValue = "";
                    // Two rows means a single real depot plus the empty row. There is nothing to
                    // choose, so the combo is hidden and the date inputs are moved down by 28
                    // pixels into its place.
                    if (rsDepGes.Tables[0].Rows.Count == 2)
                    {
                        comboDepot.Visible = false;
                        // Moving both inputs by the combo's 28-pixel step keeps their gap
                        // unchanged. For example, the start date moves from its designer y of 238
                        // to 266, and the end date from 264 to 292.
                        this.startDateInput.Top += 28;
                        this.endDateInput.Top += 28;
                    }
                }
            }
            // DateMDY switches only the two input controls to month-first display. The grid's date
            // column and the SQL head are chosen by a different flag, DateMdyFlag.
            if (Globals.DateMDY)
            {
                this.startDateInput.CustomFormat = "MM/dd/yyyy";
                this.endDateInput.CustomFormat = "MM/dd/yyyy";
            }
            // The default range runs from 1900-01-01, or from DATEDEB when that parameter is set,
            // through 2999-12-31.
            DateTime myDate = new DateTime(1900, 1, 1);
            if (Globals.ParamsMap.ContainsKey("DATEDEB"))
            {
                if (Globals.ParamsMap["DATEDEB"] != "")
                {
                    // DateTime.TryParse without a format provider reads DATEDEB with the current
                    // culture's date rules.
                    DateTime.TryParse(Globals.ParamsMap["DATEDEB"], out myDate);
                }
            }
            this.startDateInput.Value = myDate;
            this.endDateInput.Value = new DateTime(2999, 12, 31);
            // Dates résiduelles
            if (lastDateIniInterro != DateTime.MinValue)
            {
                // The start and end dates are restored separately. A user who changed only the end
                // date in an earlier instance keeps the default start here.
                this.startDateInput.Value = lastDateIniInterro;
            }
            if (lastDateEndInterro != DateTime.MinValue)
            {
                this.endDateInput.Value = lastDateEndInterro;
            }
            // The handlers are attached only after the defaults are set, so the defaults above
            // never overwrite the stored static dates.
            this.startDateInput.ValueChanged += new EventHandler(DateTimeInput1_ValueChanged);
            // From here on, every change is written to the static fields, including programmatic
            // ones from ddatesForm and ApplyDashboardSelection. These values seed the next
            // instance.
            this.endDateInput.ValueChanged += new EventHandler(DateTimeInpu2_ValueChanged);
            // buttonXYear copies this text at the end of the constructor, so both query buttons
            // show the same caption.
            this.buttonXGo.Text = _Divers.Iif_langue(Globals.Langue,
                @"Interroger",
                @"Investiga",
                @"Interrogar");
            // This classic ContextMenu belongs to the type page and is separate from the grid's
            // ContextMenuStripGrid entries, which are added on the first successful query.
            tabPage1.ContextMenu = new ContextMenu();
            tabPage1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,
                @"Tout cocher",
                @"Marca todo",
                @"Marcar todo"),
                new EventHandler(dcocheTout)));
            tabPage1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,
                @"Tout décocher",
                @"Todo deja en blanco",
                @"No se marca nada"),
                new EventHandler(ddecocheTout)));
            // WinForms menus draw an item whose text is "-" as a separator line. It divides the
            // check commands from the dates dialog.
            tabPage1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem("-"));
            tabPage1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,
                @"Dates...",
                @"Fechas...",
                @"Datas...")
                , new EventHandler(ddatesForm)));
            // The year input starts on the current year. Its accepted range of 1900 to 2999 comes
            // from InitializeComponent.
            textBoxX1.Value = DateTime.Now.Year;
            buttonXYear.Text = buttonXGo.Text;
        }
        /// <summary>
        /// These fields are shared by all instances. DateTime.MinValue means the user has not set a
        /// date yet.
        /// </summary>
        private static DateTime lastDateIniInterro = DateTime.MinValue;
        private static DateTime lastDateEndInterro = DateTime.MinValue;
        /// <summary>
        /// The Form property is read by buttonXGo_Click, buttonXYear_Click, grid1_CellSuperClick
        /// and BuildReportDataSet. It must be assigned before any query, click or print runs.
        /// </summary>
        public IFormForMovableControls Form
        {
            get
            {
                return this.cshappForm;
            }
            // Only the first assignment takes effect. Later sets are ignored, so the owning form
            // cannot be replaced.
            set
            {
                if (cshappForm == null)
                {
                    this.cshappForm = value;
                }
            }
        }
        private IFormForMovableControls cshappForm;
        public bool UserMode
        {
            get { return this.userMode; }
            set { this.userMode = value; }
        }
        private bool userMode;
        internal bool AfterDoneFlag;
        public bool AfterDone
        {
            get { return this.AfterDoneFlag; }
            set { this.AfterDoneFlag = value; }
        }
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return this.expressionsToRefresh; }
            set { this.expressionsToRefresh = value; }
        }
        private List<MovableExpression> expressionsToRefresh;
        /// <summary>
        /// Returns the array itself, not a copy. Callers can check boxes directly and must skip
        /// null slots, as allCheck does.
        /// </summary>
        public CheckBoxX[] CheckBoxes
        {
            get { return this.checkBoxes; }
        }
        /// <summary>
        /// Grid1 and Grid2 return the two grids. Both are docked to fill the area right of panel1,
        /// and each query handler hides the other grid.
        /// </summary>
        public RennoRio.GridPro.DataGridViewXPro Grid1
        {
            get { return this.primaryGrid; }
        }
        public RennoRio.GridPro.DataGridViewXPro Grid2
        {
            get { return this.secondaryGrid; }
        }
        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboDepot
        {
            get { return this.comboDepot; }
        }
        /// <summary>
        /// The public names DateTimeInput1 and DateTimeInpu2 match the Name values set in
        /// InitializeComponent and the handler names, not the field names.
        /// </summary>
        public RennoRio._BaseClasses.MercatorDateTimeInput DateTimeInput1
        {
            get { return this.startDateInput; }
        }
        public RennoRio._BaseClasses.MercatorDateTimeInput DateTimeInpu2
        {
            get { return this.endDateInput; }
        }
        /// <summary>
        /// This field is null until the first successful movement query creates the menu item.
        /// buttonXGo_Click tests it for null before reading CheckState, and its click handler flips
        /// it.
        /// </summary>
        private ToolStripMenuItem gridPrintPreviewStripMenuItem;

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;
        public delegate void AfterReadHandler(object sender, EventArgs e);
        /// <summary>
        /// Both grids are hidden when a new record is read, so results from the previous stock item
        /// are not left on screen.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            this.primaryGrid.Visible = false;
            this.secondaryGrid.Visible = false;
            if (AfterRead != null)
            {
                AfterRead(this, e);
            }
        }

        [Category("Mercator")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        /// <summary>
        /// Unlike OnAfterRead, the two write hooks change no visible state. They only raise their
        /// events with this control as sender when a handler is attached.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
            {
                BeforeWrite(this, e);
            }
        }

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
            {
                AfterWrite(this, e);
            }
        }

        [Category("Mercator")]
        [Browsable(true)]
        [Description("After all columns have been created")]
        public event AfterColumnsCreatedHandler AfterColumnsCreated;
        public delegate void AfterColumnsCreatedHandler(object sender, EventArgs e);
        /// <summary>
        /// Handlers receive the grid itself as the sender, not this control. The grid's standard
        /// columns step always runs after the handlers.
        /// </summary>
        internal virtual void RaiseAfterColumnsCreated(RennoRio.GridPro.DataGridViewXPro grid)
        {
            if (AfterColumnsCreated != null)
            {
                AfterColumnsCreated(grid, new EventArgs());
            }
            grid.OnStandardColumnsCreated();
        }

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel panel1;
        private RennoRio._BaseClasses.TabControlClassic tabControlClassic1;
        private System.Windows.Forms.TabPage tabPage1;
        private System.Windows.Forms.TabPage tabPage2;
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboDepot;
        private DevComponents.DotNetBar.ButtonX buttonXGo;
        /// <summary>
        /// The two date inputs and both grids are internal, so other classes in the assembly can
        /// reach them directly as well as through the public properties.
        /// </summary>
        internal RennoRio._BaseClasses.MercatorDateTimeInput endDateInput;
        internal RennoRio._BaseClasses.MercatorDateTimeInput startDateInput;
        internal RennoRio.GridPro.DataGridViewXPro primaryGrid;
        private DevComponents.Editors.IntegerInput textBoxX1;
        private DevComponents.DotNetBar.ButtonX buttonXYear;
        internal RennoRio.GridPro.DataGridViewXPro secondaryGrid;

        /// <summary>
        /// Only the designer container is disposed here. Child controls, including the boxes the
        /// constructor adds to tabPage1, are disposed by base.Dispose through the Controls
        /// collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// A 139-pixel panel docked left holds the two-page tab control, and the two grids fill the
        /// remaining 773 pixels and start hidden. On the first page the start date, end date, combo
        /// and Go button sit at y 238, 264, 292 and 320 and are anchored to the bottom. The boxes
        /// the constructor places from y 6 downward fill the space above them.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            DataGridViewCellStyle dataGridViewCellStyle1 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle3 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle2 = new DataGridViewCellStyle();
            DataGridViewCellStyle dataGridViewCellStyle4 = new DataGridViewCellStyle();
            this.panel1 = new System.Windows.Forms.Panel();
            this.tabControlClassic1 = new RennoRio._BaseClasses.TabControlClassic();
            this.tabPage1 = new System.Windows.Forms.TabPage();
            this.endDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.startDateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.buttonXGo = new DevComponents.DotNetBar.ButtonX();
            this.comboDepot = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.tabPage2 = new System.Windows.Forms.TabPage();
            this.textBoxX1 = new DevComponents.Editors.IntegerInput();
            this.buttonXYear = new DevComponents.DotNetBar.ButtonX();
            this.primaryGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.secondaryGrid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this.panel1.SuspendLayout();
            this.tabControlClassic1.SuspendLayout();
            this.tabPage1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).BeginInit();
            this.tabPage2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.textBoxX1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryGrid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryGrid)).BeginInit();
            this.SuspendLayout();
            //
            // panel1
            //
            this.panel1.Controls.Add(this.tabControlClassic1);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(139, 375);
            this.panel1.TabIndex = 0;
            //
            // tabControlClassic1
            //
            this.tabControlClassic1.Controls.Add(this.tabPage1);
            this.tabControlClassic1.Controls.Add(this.tabPage2);
            this.tabControlClassic1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.tabControlClassic1.Location = new System.Drawing.Point(0, 0);
            this.tabControlClassic1.Name = "tabControlClassic1";
            this.tabControlClassic1.SelectedIndex = 0;
            this.tabControlClassic1.Size = new System.Drawing.Size(139, 375);
            this.tabControlClassic1.TabIndex = 0;
            //
            // tabPage1
            //
            this.tabPage1.BackColor = System.Drawing.Color.White;
            this.tabPage1.Controls.Add(this.endDateInput);
            this.tabPage1.Controls.Add(this.startDateInput);
            this.tabPage1.Controls.Add(this.buttonXGo);
            this.tabPage1.Controls.Add(this.comboDepot);
            this.tabPage1.Location = new System.Drawing.Point(4, 22);
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage1.Size = new System.Drawing.Size(131, 349);
            this.tabPage1.TabIndex = 0;
            this.tabPage1.Text = StringPool.GetString(1779015);
            //
            // endDateInput
            //
            this.endDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.endDateInput.AutoAdvance = true;
            this.endDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.endDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.ButtonDropDown.Visible = true;
            this.endDateInput.CustomFormat = "dd/MM/yyyy";
            this.endDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Long;
            this.endDateInput.IsPopupCalendarOpen = false;
            this.endDateInput.Location = new System.Drawing.Point(15, 264);
            this.endDateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.endDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.endDateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.endDateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.endDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.endDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.endDateInput.Name = "DateTimeInpu2";
            this.endDateInput.Size = new System.Drawing.Size(101, 20);
            this.endDateInput.TabIndex = 14;
            //
            // startDateInput
            //
            this.startDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.startDateInput.AutoAdvance = true;
            this.startDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.ButtonDropDown.Visible = true;
            this.startDateInput.CustomFormat = "dd/MM/yyyy";
            this.startDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Long;
            this.startDateInput.IsPopupCalendarOpen = false;
            this.startDateInput.Location = new System.Drawing.Point(15, 238);
            this.startDateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.startDateInput.MonthCalendar.BackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.startDateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.startDateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.startDateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDateInput.Name = "DateTimeInput1";
            this.startDateInput.Size = new System.Drawing.Size(101, 20);
            this.startDateInput.TabIndex = 13;
            //
            // buttonXGo
            //
            this.buttonXGo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXGo.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonXGo.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXGo.Location = new System.Drawing.Point(28, 320);
            this.buttonXGo.Name = "buttonXGo";
            this.buttonXGo.Size = new System.Drawing.Size(75, 23);
            this.buttonXGo.TabIndex = 16;
            this.buttonXGo.Text = "Interrogar";
            this.buttonXGo.Click += new System.EventHandler(this.buttonXGo_Click);
            //
            // comboDepot
            //
            this.comboDepot.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.comboDepot.DisplayMember = "cboDepots";
            this.comboDepot.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.comboDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboDepot.FormattingEnabled = true;
            this.comboDepot.ItemHeight = 14;
            this.comboDepot.Location = new System.Drawing.Point(5, 292);
            this.comboDepot.Name = "ComboDepot";
            this.comboDepot.Size = new System.Drawing.Size(121, 20);
            this.comboDepot.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2000;
            this.comboDepot.TabIndex = 15;
            //
            // tabPage2
            //
            this.tabPage2.Controls.Add(this.textBoxX1);
            this.tabPage2.Controls.Add(this.buttonXYear);
            this.tabPage2.Location = new System.Drawing.Point(4, 22);
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
            this.tabPage2.Size = new System.Drawing.Size(131, 349);
            this.tabPage2.TabIndex = 1;
            this.tabPage2.Text = StringPool.GetString(1779063);
            this.tabPage2.UseVisualStyleBackColor = true;
            //
            // textBoxX1
            //
            this.textBoxX1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.textBoxX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxX1.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.textBoxX1.Location = new System.Drawing.Point(28, 21);
            this.textBoxX1.MaxValue = 2999;
            this.textBoxX1.MinValue = 1900;
            this.textBoxX1.Name = "textBoxX1";
            this.textBoxX1.ShowUpDown = true;
            this.textBoxX1.Size = new System.Drawing.Size(80, 20);
            this.textBoxX1.TabIndex = 0;
            this.textBoxX1.Value = 1900;
            //
            // buttonXYear
            //
            this.buttonXYear.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXYear.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.buttonXYear.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonXYear.Location = new System.Drawing.Point(28, 320);
            this.buttonXYear.Name = "buttonXYear";
            this.buttonXYear.Size = new System.Drawing.Size(75, 23);
            this.buttonXYear.TabIndex = 1;
            this.buttonXYear.Text = "Interrogar";
            this.buttonXYear.Click += new System.EventHandler(this.buttonXYear_Click);
            //
            // primaryGrid
            //
            this.primaryGrid.AllowRupture = true;
            this.primaryGrid.AllowUserToAddRows = false;
            this.primaryGrid.AllowUserToDeleteRows = false;
            this.primaryGrid.AllowUserToOrderColumns = true;
            this.primaryGrid.AutoEnterPressedIgnoredColumns = null;
            this.primaryGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.primaryGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this.primaryGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.primaryGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle3.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle3.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle3.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle3.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle3.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle3.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.primaryGrid.DefaultCellStyle = dataGridViewCellStyle3;
            this.primaryGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.primaryGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.primaryGrid.Location = new System.Drawing.Point(139, 0);
            this.primaryGrid.MultiSelect = false;
            this.primaryGrid.Name = "grid1";
            this.primaryGrid.PrefUserName = null;
            this.primaryGrid.ReadOnly = true;
            this.primaryGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.primaryGrid.Size = new System.Drawing.Size(773, 375);
            this.primaryGrid.TabIndex = 1;
            this.primaryGrid.Visible = false;
            //
            // secondaryGrid
            //
            this.secondaryGrid.AllowUserToAddRows = false;
            this.secondaryGrid.AllowUserToDeleteRows = false;
            this.secondaryGrid.AllowUserToOrderColumns = true;
            this.secondaryGrid.AutoEnterPressedIgnoredColumns = null;
            this.secondaryGrid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this.secondaryGrid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle2;
            this.secondaryGrid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.secondaryGrid.ColumnWhereEnterSimulatesClick = null;
            dataGridViewCellStyle4.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle4.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle4.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle4.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle4.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle4.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this.secondaryGrid.DefaultCellStyle = dataGridViewCellStyle4;
            this.secondaryGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.secondaryGrid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this.secondaryGrid.Location = new System.Drawing.Point(139, 0);
            this.secondaryGrid.MultiSelect = false;
            this.secondaryGrid.Name = "grid2";
            this.secondaryGrid.PrefUserName = null;
            this.secondaryGrid.ReadOnly = true;
            this.secondaryGrid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this.secondaryGrid.Size = new System.Drawing.Size(773, 375);
            this.secondaryGrid.TabIndex = 2;
            this.secondaryGrid.Visible = false;
            //
            // StockInterro
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.secondaryGrid);
            this.Controls.Add(this.primaryGrid);
            this.Controls.Add(this.panel1);
            this.Name = "StockInterro";
            this.Size = new System.Drawing.Size(912, 375);
            this.panel1.ResumeLayout(false);
            this.tabControlClassic1.ResumeLayout(false);
            this.tabPage1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).EndInit();
            this.tabPage2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.textBoxX1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.primaryGrid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.secondaryGrid)).EndInit();
            this.ResumeLayout(false);

        }
        /// <summary>
        /// Slots 0-5 and 6-11 are the two type groups and slot 12 is the extra box. Any slot may be
        /// null.
        /// </summary>
        DevComponents.DotNetBar.Controls.CheckBoxX[] checkBoxes = new DevComponents.DotNetBar.Controls.CheckBoxX[13];
        /// <summary>
        /// This holds a filter clause only for the duration of ApplyFilter. It is empty for normal
        /// queries.
        /// </summary>
        string filterSql = "";
        #region membres

        /// <summary>
        /// The explicit IMovableControl members forward to the Control members of the same name, so
        /// the movable-controls framework reaches them through the interface.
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


        System.Windows.Forms.Control IMovableControl.Parent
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
            return this.Focus();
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
        #endregion
        /// <summary>
        /// The two ValueChanged handlers each copy their own input's value into the matching static
        /// field.
        /// </summary>
        private void DateTimeInput1_ValueChanged(object sender, EventArgs e)
        {
            lastDateIniInterro = this.startDateInput.Value;
        }
        private void DateTimeInpu2_ValueChanged(object sender, EventArgs e)
        {
            lastDateEndInterro = this.endDateInput.Value;
        }
        /// <summary>
        /// dcocheTout and ddecocheTout back the first two items of the type page's context menu,
        /// and both delegate to allCheck.
        /// </summary>
        void dcocheTout(object sender, EventArgs e)
        {
            allCheck(true);
        }
        void ddecocheTout(object sender, EventArgs e)
        {
            allCheck(false);
        }
        /// <summary>
        /// Both dates are set only when the dialog returns a result. A null result leaves the range
        /// unchanged.
        /// </summary>
        void ddatesForm(object sender, EventArgs e)
        {
            DateTime[] myDates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue,
                @"Dates...",
                @"Fechas...",
                @"Datas...") + "...");
            // The returned array must hold at least two entries. Index 0 becomes the start and
            // index 1 the end, and each assignment fires the handler that stores it statically.
            if (myDates != null)
            {
                startDateInput.Value = myDates[0];
                endDateInput.Value = myDates[1];
            }
        }
        /// <summary>
        /// Only null slots are skipped, so disabled and hidden boxes change too. buttonXGo_Click
        /// then ignores hidden boxes but still reads disabled ones that are checked.
        /// </summary>
        void allCheck(bool what)
        {
            foreach (DevComponents.DotNetBar.Controls.CheckBoxX cx in this.checkBoxes)
            {
                if (cx != null)
                {
                    cx.Checked = what;
                }
            }
        }
        /// <summary>
        /// The filter is set, the query runs, and the filter is cleared again, so later clicks on
        /// the Go button run unfiltered.
        /// </summary>
        internal void ApplyFilter(string filter)
        {
            // The pooled format string receives the filter after UnquoteSql. Each query branch
            // later splices this text in after replacing one pooled token with its own
            // branch-specific text.
            filterSql = string.Format(StringPool.GetString(1772140), MercatorApi.Api.UnquoteSql(filter));
            // Null sender and arguments are acceptable because buttonXGo_Click reads neither.
            buttonXGo_Click(null, null);
            filterSql = "";
        }
        /// <summary>
        /// Builds up to three sub-queries, one per selected group, and combines them. It then binds
        /// the result and adds the unit-price column.
        /// </summary>
        private void buttonXGo_Click(object sender, EventArgs e)
        {
            // The yearly grid is hidden first. The movement grid is shown again only at the end of
            // a query that returns data.
            secondaryGrid.Visible = false;
            // The cast through object compiles for any interface value. At run time it throws
            // InvalidCastException when the host is not a SigForm.
            SigForm sigForm = (SigForm)(object)this.Form;
            // A record without a stock code has nothing to look up, so the grid is left as it is.
            if (sigForm.DataSourceRow["STO_COD"].ToString().Trim() == "")
            {
                return;
            }
            // strdat1 collects the quoted Tags of the top group and stays "" when none qualify.
            // That empty string is what keeps strSql1 null.
            string strdat1 = "";
            // Only boxes that exist, are visible and are checked add their quoted Tag to the list.
            // For example, checking types 1 and 3 gives '1','3'.
            for (int i = 0; i <= 5; i++)
            {
                if (checkBoxes[i] != null)
                {
                    if (checkBoxes[i].Visible)
                    {
                        if (checkBoxes[i].Checked)
                        {
                            strdat1 += MercatorApi.Api.Iif(strdat1 != "", ",", "") + "'"
                                + this.checkBoxes[i].Tag.ToString()
                                + "'";
                        }
                    }
                }
            }
            string strdat2 = "";
            // The bottom group's Tags also run from 1 to 6, so the same number can appear in both
            // lists. The group, and so the branch that reads the list, tells them apart.
            for (int i = 6; i <= 11; i++)
            {
                if (checkBoxes[i] != null)
                {
                    if (checkBoxes[i].Visible)
                    {
                        if (checkBoxes[i].Checked)
                        {
                            strdat2 += MercatorApi.Api.Iif(strdat2 != "", ",", "") + "'"
                                + this.checkBoxes[i].Tag.ToString()
                                + "'";
                        }
                    }
                }
            }
            // This option adds extra SQL fragments to every branch and two extra grid columns
            // further down.
            bool withOption = Globals.OptionsValue.IndexOf(StringPool.GetString(3193)) > -1;
            // strSql1 stays null when no top-group box is checked. Null, not "", is the marker the
            // combination step tests.
            string strSql1 = null;
            if (strdat1 != "")
            {
                // Top-group branch, in this order: a pooled head, an optional option fragment,
                // more pooled text, a second optional option fragment, the filter with one token
                // swapped, the selected-depot clause, the user-depot clause, and the quoted type
                // list between two pooled fragments. For example, an empty filterSql adds nothing.
                strSql1 = StringPool.GetString(1772197)
                    + MercatorApi.Api.Iif(withOption, StringPool.GetString(1772837), "")
                    + StringPool.GetString(1772969)
                    + MercatorApi.Api.Iif(withOption, StringPool.GetString(1773195), "")
                    + StringPool.GetString(1773331)
                    + filterSql.Replace(StringPool.GetString(1773747), StringPool.GetString(1773752))
                    + StringPool.GetString(1773757)
                    + MercatorApi.Api.Iif(comboDepot.SelectedValue.ToString() != "",
                        StringPool.GetString(1760873) + MercatorApi.Api.UnquoteSql(comboDepot.SelectedValue.ToString()) + StringPool.GetString(69811), "")
                    + MercatorApi.Api.Iif(Globals.CurrentUser["COD_DEP"].ToString() != "",
                        StringPool.GetString(849004) + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["COD_DEP"].ToString()) + StringPool.GetString(24373), "")
                    + StringPool.GetString(256766) + strdat1 + StringPool.GetString(1760922);
            }
            string strSql2 = null;
            if (strdat2 != "")
            {
                // The bottom-group branch follows the same layout with its own pooled fragments.
                // Only the first option fragment is shared by all three branches, and the second
                // differs in each.
                strSql2 = StringPool.GetString(1773866)
                    + MercatorApi.Api.Iif(withOption, StringPool.GetString(1772837), "")
                    + StringPool.GetString(1774506)
                    + MercatorApi.Api.Iif(withOption, StringPool.GetString(1774732), "")
                    + StringPool.GetString(1774868)
                    + filterSql.Replace(StringPool.GetString(1773747), StringPool.GetString(1775284))
                    + StringPool.GetString(1775289)
                    + MercatorApi.Api.Iif(comboDepot.SelectedValue.ToString() != "",
                        StringPool.GetString(1763894) + MercatorApi.Api.UnquoteSql(comboDepot.SelectedValue.ToString()) + StringPool.GetString(69811), "")
                    + MercatorApi.Api.Iif(Globals.CurrentUser["COD_DEP"].ToString() != "",
                        StringPool.GetString(1704196) + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["COD_DEP"].ToString()) + StringPool.GetString(24373), "")
                    + StringPool.GetString(256766) + strdat2 + StringPool.GetString(1763943);
                // With this second option present, one pooled fragment of the bottom branch is
                // replaced. The same option later swaps quantities in qualifying result rows.
                if (Globals.OptionsValue.IndexOf(StringPool.GetString(142787)) > -1)
                {
                    strSql2 = strSql2.Replace(StringPool.GetString(1775398), StringPool.GetString(1775425));
                }
            }
            string strSql3 = null;
            // The extra box has no type list. Its branch is added when slot 12 exists, is visible
            // and is checked.
            if (checkBoxes[12] != null)
            {
                if (checkBoxes[12].Visible)
                {
                    if (checkBoxes[12].Checked)
                    {
                        strSql3 = StringPool.GetString(1775595)
                            + MercatorApi.Api.Iif(withOption, StringPool.GetString(1772837), "")
                            + StringPool.GetString(1776825)
                            + MercatorApi.Api.Iif(withOption, StringPool.GetString(1777331), "")
                            + StringPool.GetString(1777467)
                            + filterSql.Replace(StringPool.GetString(1773747), StringPool.GetString(1777524))
                            + StringPool.GetString(1777529)
                            + MercatorApi.Api.Iif(comboDepot.SelectedValue.ToString() != "",
                                StringPool.GetString(1777642) + MercatorApi.Api.UnquoteSql(comboDepot.SelectedValue.ToString()) + StringPool.GetString(69811), "")
                            + MercatorApi.Api.Iif(Globals.CurrentUser["COD_DEP"].ToString() != "",
                                StringPool.GetString(1777693) + MercatorApi.Api.UnquoteSql(Globals.CurrentUser["COD_DEP"].ToString()) + StringPool.GetString(24373), "")
                            + StringPool.GetString(1777764);
                        // With that module active, a pooled placeholder in the extra branch is
                        // replaced by a formatted fragment. The fragment holds a
                        // language-dependent pooled label and the labels xLibTypeDoc gives for
                        // types 0 and 1 of a third pooled group key.
                        if (_Divers.IsModuleSelnora(StringPool.GetString(153850)))
                        {
                            strSql3 = strSql3.Replace(StringPool.GetString(1777803), string.Format(StringPool.GetString(1777834),
                                _Divers.Iif_langue(Globals.Langue, StringPool.GetString(308648), StringPool.GetString(308648), StringPool.GetString(1778176)),
                                MercatorController.xFunctions.xLibTypeDoc(StringPool.GetString(281208), 0, Globals.Langue),
                                MercatorController.xFunctions.xLibTypeDoc(StringPool.GetString(281208), 1, Globals.Langue)));
                        }
                    }
                }
            }
            // The head takes one of two pooled fragments according to DateMdyFlag, then a fixed
            // fragment. The branches are appended after it.
            string interroSql = StringPool.GetString(937743)
                + MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(937774), StringPool.GetString(937781))
                + StringPool.GetString(1760979);
            // With no box checked, nothing is queried and the grid is hidden.
            if (strSql1 == null && strSql2 == null && strSql3 == null)
            {
                primaryGrid.Visible = false;
                return;
            }
            // A single branch is used as it is. Only when branches are combined does each one get
            // its text rewritten and a separator added.
            if (strSql1 != null && strSql2 == null && strSql3 == null)
            {
                interroSql += strSql1;
            }
            else if (strSql1 == null && strSql2 != null && strSql3 == null)
            {
                interroSql += strSql2;
            }
            else if (strSql1 == null && strSql2 == null && strSql3 != null)
            {
                interroSql += strSql3;
            }
            else
            {
                // In the combined case, each branch has one pooled token replaced before it is
                // appended, and a separator fragment goes between consecutive branches. For
                // example, with only the top group and the extra box checked, the result is head +
                // branch1 + separator + branch3 + closing text.
                if (strSql1 != null)
                {
                    strSql1 = strSql1.Replace(StringPool.GetString(1765326), StringPool.GetString(5503));
                    interroSql += strSql1;
                }
                if (strSql2 != null)
                {
                    strSql2 = strSql2.Replace(StringPool.GetString(1765379), StringPool.GetString(5503));
                    if (strSql1 != null)
                    {
                        interroSql += StringPool.GetString(565317);
                    }
                    interroSql += strSql2;
                }
                if (strSql3 != null)
                {
                    strSql3 = strSql3.Replace(StringPool.GetString(1765487), StringPool.GetString(5503));
                    if (strSql1 != null || strSql2 != null)
                    {
                        interroSql += StringPool.GetString(565317);
                    }
                    interroSql += strSql3;
                }
                // The closing text is appended only in the combined case, which matches the
                // rewrites made to each branch above.
                interroSql += StringPool.GetString(1765487);
            }
            if (interroSql == "")
            {
                return;
            }
            // A final pooled fragment is appended whenever a query has been built, after the
            // branch combination and before the customizer sees the text.
            interroSql += StringPool.GetString(1778195);
            // A customizer that implements IStringUpdater receives the complete SQL, and whatever
            // it returns is the text that runs.
            if (sigForm.Sig.customizer != null)
            {
                if (sigForm.Sig.customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    interroSql = ((RennoRio.ICustomizers.IStringUpdater)sigForm.Sig.customizer).StringUpdate(interroSql);
                }
            }
            // The stock code, dates, language and decimal count are passed as parameters, not
            // concatenated into the SQL. Depot codes above go through UnquoteSql instead.
            MercatorApi.MercatorSqlParam[] parameters = new MercatorApi.MercatorSqlParam[] {
                new MercatorApi.MercatorSqlParam(StringPool.GetString(30963), sigForm.DataSourceRow["STO_COD"], SqlDbType.Char),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(1003669), startDateInput.Value, SqlDbType.DateTime),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(244822), endDateInput.Value, SqlDbType.DateTime),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(1050948), Globals.Langue, SqlDbType.Char),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(1482343), Globals.DEC_DEV_B, SqlDbType.Int)
            };
            // Runs on Globals.RepData with the five parameters, unlike the depot list, which used
            // the movable-controls connection.
            DataSet rssql = MercatorApi.Api.Zselect(Globals.RepData, interroSql, parameters);
            // A failed or empty query hides the grid. The grid is never left bound to an earlier
            // result.
            if (rssql == null || rssql.Tables.Count == 0)
            {
                primaryGrid.Visible = false;
                return;
            }
            MercatorApi.Api.TrimEndDataTable(rssql.Tables[0]);
            // The unit-price column is added on the client side because the query does not return
            // it.
            rssql.Tables[0].Columns.Add(StringPool.GetString(847235), typeof(double));
            foreach (DataRow dr1 in rssql.Tables[0].Rows)
            {
                double quantity = System.Convert.ToDouble(dr1[StringPool.GetString(539)]);
                double amount = System.Convert.ToDouble(dr1[StringPool.GetString(265156)]);
                // A quantity of zero gives a unit price of 0, which avoids a division by zero.
                if (quantity == 0d)
                {
                    dr1[StringPool.GetString(847235)] = 0;
                }
                else
                {
                    // For example, an amount of 100 with a quantity of 3 and DEC_DEV_B = 2 gives
                    // 33.33.
                    dr1[StringPool.GetString(847235)] = Math.Round(amount / quantity, Globals.DEC_DEV_B);
                }
                // This quantity swap runs after the unit price is computed, so the price always
                // uses the original quantity.
                if (Globals.OptionsValue.IndexOf(StringPool.GetString(142787)) > -1)
                {
                    // The swap needs all of these: the kind column equals a pooled value, the type
                    // column is 2 or 3, a further column is empty, and a boolean column is true.
                    // The displayed quantity then takes the value of another column, while the
                    // unit price keeps the original quantity.
                    if (dr1[StringPool.GetString(114985)].ToString() == StringPool.GetString(23982))
                    {
                        if (System.Convert.ToInt32(dr1[StringPool.GetString(9782)]) == 3
                            || System.Convert.ToInt32(dr1[StringPool.GetString(9782)]) == 2)
                        {
                            if (dr1[StringPool.GetString(151504)].ToString() == "")
                            {
                                if (System.Convert.ToBoolean(dr1[StringPool.GetString(151489)]))
                                {
                                    dr1[StringPool.GetString(539)] = dr1[StringPool.GetString(150671)];
                                }
                            }
                        }
                    }
                }
            }
            // Columns are declared by hand. Their names and DataPropertyName values must match the
            // query's column names.
            primaryGrid.AutoGenerateColumns = false;
            // This is true only on the first query. It is used below so that handlers and menu
            // items are attached once instead of on every query.
            bool bol1 = this.primaryGrid.DataSource == null;
            // AutoGenerateColumns is turned off before the new data source is assigned, so the
            // binding adds no generated columns before the clear.
            this.primaryGrid.DataSource = rssql.Tables[0];
            // Columns are rebuilt from scratch on each query that returns data. The code below
            // therefore defines the complete column set and its order.
            primaryGrid.Columns.Clear();
            // RupturableDataGridViewTextBoxColumn is used for this column and four others below.
            // The rest are plain text columns added by name and header.
            primaryGrid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(114985), ""));
            primaryGrid.Columns[StringPool.GetString(114985)].Width = 15;
            primaryGrid.Columns[StringPool.GetString(114985)].DataPropertyName = StringPool.GetString(114985);
            // Values in this column can carry DataGridViewXPro.RuptureChar. grid1_CellSuperClick
            // strips that character before passing the value on.
            primaryGrid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(23601), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847130), StringPool.GetString(694330), StringPool.GetString(694330))));
            primaryGrid.Columns[StringPool.GetString(23601)].Width = 50;
            primaryGrid.Columns[StringPool.GetString(23601)].DataPropertyName = StringPool.GetString(23601);
            primaryGrid.Columns.Add(StringPool.GetString(26560), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847145), StringPool.GetString(847154), StringPool.GetString(847154), StringPool.GetString(847163)));
            primaryGrid.Columns[StringPool.GetString(26560)].Width = 75;
            primaryGrid.Columns[StringPool.GetString(26560)].DataPropertyName = StringPool.GetString(26560);
            primaryGrid.Columns.Add(StringPool.GetString(33195), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(235054), StringPool.GetString(707964), StringPool.GetString(235054)));
            primaryGrid.Columns[StringPool.GetString(33195)].Width = 68;
            primaryGrid.Columns[StringPool.GetString(33195)].DataPropertyName = StringPool.GetString(33195);
            // The format is month-first or day-first according to DateMdyFlag, the same flag that
            // chose the SQL head.
            primaryGrid.Columns[StringPool.GetString(33195)].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag,
                @"MM/dd/yyyy", @"dd/MM/yyyy");
            primaryGrid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(1397917), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(1761392), StringPool.GetString(1761409), StringPool.GetString(1397884))));
            primaryGrid.Columns[StringPool.GetString(1397917)].Width = 85;
            // The depot column is bound to one of two source fields, depending on the context-menu
            // toggle. The toggle state must survive a re-query.
            if (gridPrintPreviewStripMenuItem != null && gridPrintPreviewStripMenuItem.CheckState == CheckState.Checked)
            {
                primaryGrid.Columns[StringPool.GetString(1397917)].DataPropertyName = StringPool.GetString(601441);
            }
            else
            {
                primaryGrid.Columns[StringPool.GetString(1397917)].DataPropertyName = StringPool.GetString(1397917);
            }
            primaryGrid.Columns.Add(StringPool.GetString(539), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847174), StringPool.GetString(847179), StringPool.GetString(847174)));
            primaryGrid.Columns[StringPool.GetString(539)].Width = 60;
            primaryGrid.Columns[StringPool.GetString(539)].DataPropertyName = StringPool.GetString(539);
            primaryGrid.Columns[StringPool.GetString(539)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            // Quantity uses Globals.PictQ, and the unit-price and amount columns use
            // Globals.PictBase. The two right-aligned columns left without a format here get one
            // per row in grid1_CellFormatting.
            primaryGrid.Columns[StringPool.GetString(539)].DefaultCellStyle.Format = Globals.PictQ;
            primaryGrid.Columns.Add(StringPool.GetString(4628), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847184), StringPool.GetString(847193), StringPool.GetString(847202)));
            primaryGrid.Columns[StringPool.GetString(4628)].Width = 80;
            primaryGrid.Columns[StringPool.GetString(4628)].DataPropertyName = StringPool.GetString(4628);
            primaryGrid.Columns[StringPool.GetString(4628)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            primaryGrid.Columns.Add(StringPool.GetString(140156), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847211), StringPool.GetString(847222), StringPool.GetString(847211)));
            primaryGrid.Columns[StringPool.GetString(140156)].Width = 90;
            primaryGrid.Columns[StringPool.GetString(140156)].DataPropertyName = StringPool.GetString(140156);
            primaryGrid.Columns[StringPool.GetString(140156)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            primaryGrid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(734175), ""));
            primaryGrid.Columns[StringPool.GetString(734175)].Width = 32;
            primaryGrid.Columns[StringPool.GetString(734175)].DataPropertyName = StringPool.GetString(734175);
            // This button column has no DataPropertyName, so it shows the image instead of data.
            // grid1_CellSuperClick matches its name to decide whether a click opens a document.
            DataGridViewHidableButtonXColumn col1 = new DataGridViewHidableButtonXColumn();
            col1.Name = StringPool.GetString(573633);
            col1.HeaderText = "";
            col1.Image = Resources2._catch;
            col1.Width = 34;
            primaryGrid.Columns.Add(col1);
            // Bound to the unit-price column that the row loop added to the result table, so it
            // shows the rounded amount divided by quantity.
            primaryGrid.Columns.Add(StringPool.GetString(847235), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847260), StringPool.GetString(847283), StringPool.GetString(847306)));
            primaryGrid.Columns[StringPool.GetString(847235)].Width = 80;
            primaryGrid.Columns[StringPool.GetString(847235)].DataPropertyName = StringPool.GetString(847235);
            primaryGrid.Columns[StringPool.GetString(847235)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            primaryGrid.Columns[StringPool.GetString(847235)].DefaultCellStyle.Format = Globals.PictBase;
            primaryGrid.Columns.Add(StringPool.GetString(265156), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(847325), StringPool.GetString(847344), StringPool.GetString(847325)));
            primaryGrid.Columns[StringPool.GetString(265156)].Width = 90;
            primaryGrid.Columns[StringPool.GetString(265156)].DataPropertyName = StringPool.GetString(265156);
            primaryGrid.Columns[StringPool.GetString(265156)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            primaryGrid.Columns[StringPool.GetString(265156)].DefaultCellStyle.Format = Globals.PictBase;
            primaryGrid.Columns.Add(new RupturableDataGridViewTextBoxColumn(StringPool.GetString(15270), _Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(844868), StringPool.GetString(844887), StringPool.GetString(844910))));
            primaryGrid.Columns[StringPool.GetString(15270)].Width = 90;
            primaryGrid.Columns[StringPool.GetString(15270)].DataPropertyName = StringPool.GetString(15270);
            // The two extra columns appear only when the option is set and the record's pooled
            // boolean field is true. Their SQL fragments depend on the option alone, so the result
            // can carry data without these columns.
            if (withOption)
            {
                if (System.Convert.ToBoolean(sigForm.DataSourceRow[StringPool.GetString(210848)]))
                {
                    primaryGrid.Columns.Add(StringPool.GetString(1778254), _Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(1778269), StringPool.GetString(1778282), StringPool.GetString(1778295)));
                    primaryGrid.Columns[StringPool.GetString(1778254)].Width = 65;
                    primaryGrid.Columns[StringPool.GetString(1778254)].DataPropertyName = StringPool.GetString(1778254);
                    primaryGrid.Columns[StringPool.GetString(1778254)].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                    primaryGrid.Columns.Add(StringPool.GetString(1778308), _Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(1778323), StringPool.GetString(1778344), StringPool.GetString(1778367)));
                    primaryGrid.Columns[StringPool.GetString(1778308)].Width = 90;
                    primaryGrid.Columns[StringPool.GetString(1778308)].DataPropertyName = StringPool.GetString(1778308);
                }
            }
            // These columns are hidden but still needed: the click handler, the cell formatting
            // and the subtotals read their values by name.
            foreach (string hiddenColumn in new string[] {
                StringPool.GetString(4610), StringPool.GetString(27911), StringPool.GetString(26571),
                StringPool.GetString(142592), StringPool.GetString(281134), StringPool.GetString(9782) })
            {
                primaryGrid.Columns.Add(hiddenColumn, hiddenColumn);
                primaryGrid.Columns[hiddenColumn].Visible = false;
                primaryGrid.Columns[hiddenColumn].DataPropertyName = hiddenColumn;
            }
            // Subtotals at each group break add up the amount column and the quantity column. The
            // amount sum also takes two further columns into account.
            primaryGrid.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            primaryGrid.RuptureCalculationColumnsList.Add(
                new DataGridViewColumnForRuptureCalculation(
                    primaryGrid.Columns[StringPool.GetString(140156)],
                    RuptureCalculations.Sum,
                    primaryGrid.Columns[StringPool.GetString(734175)],
                    primaryGrid.Columns[StringPool.GetString(26571)])
                );
            primaryGrid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(
                primaryGrid.Columns[StringPool.GetString(539)], RuptureCalculations.Sum));
            // On later queries the handlers and menu items already exist. Adding them again would
            // fire each handler several times and duplicate the menu entries.
            if (bol1)
            {
                // The primary grid's PrefUserName is set only on the first query, while the
                // secondary grid's is set on each yearly query.
                primaryGrid.PrefUserName = StringPool.GetString(1778384);
                this.primaryGrid.CellFormatting += new DataGridViewCellFormattingEventHandler(grid1_CellFormatting);
                primaryGrid.CellSuperClick += new CellSuperClickHandler(grid1_CellSuperClick);
                ToolStripMenuItem previewStripMenuItem = new ToolStripMenuItem(MercatorApi.Api.Proper(
                    _Divers.Iif_langue(Globals.Langue, "imprimer aperçu", "imprimir vista previa", "stampa anteprima")));
                previewStripMenuItem.Click += new EventHandler(previewStripMenuItem_Click);
                ToolStripMenuItem printStripMenuItem = new ToolStripMenuItem(MercatorApi.Api.Proper(
                    _Divers.Iif_langue(Globals.Langue, "imprimer", "imprimir", "stampa")));
                printStripMenuItem.Click += new EventHandler(printStripMenuItem_Click);
                // The toggle item is kept in a field because later queries read its CheckState to
                // choose the depot column binding, and its own click handler flips it.
                gridPrintPreviewStripMenuItem = new ToolStripMenuItem(MercatorApi.Api.Proper(
                    _Divers.Iif_langue(Globals.Langue, "montrer depot", "depot courant", "deposito corrente")));
                gridPrintPreviewStripMenuItem.Click += new EventHandler(gridPrintPreviewStripMenuItem_Click);
                primaryGrid.ContextMenuStripGrid.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
                                new ToolStripSeparator(),
                                previewStripMenuItem ,
                                printStripMenuItem ,
                                new ToolStripSeparator(),
                                gridPrintPreviewStripMenuItem
                                });
            }
            // Raised on each successful query after the columns are built, so handlers can adjust
            // the new columns before the grid becomes visible.
            RaiseAfterColumnsCreated(this.primaryGrid);
            this.primaryGrid.Visible = true;
        }
        /// <summary>
        /// Opens the source document of a row, but only when the button column is clicked and every
        /// key cell of the row is non-null.
        /// </summary>
        void grid1_CellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (this.primaryGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(573633))
                    {
                        DataGridViewRow row = this.primaryGrid.Rows[e.RowIndex];
                        // DBNull in any of these six key cells ends the handler with no message
                        // and no action.
                        if (row.Cells[StringPool.GetString(281134)].Value != System.DBNull.Value)
                        {
                            if (row.Cells[StringPool.GetString(114985)].Value != System.DBNull.Value)
                            {
                                if (row.Cells[StringPool.GetString(4610)].Value != System.DBNull.Value)
                                {
                                    if (row.Cells[StringPool.GetString(23601)].Value != System.DBNull.Value)
                                    {
                                        if (row.Cells[StringPool.GetString(26560)].Value != System.DBNull.Value)
                                        {
                                            if (row.Cells[StringPool.GetString(27911)].Value != System.DBNull.Value)
                                            {
                                                // caller is pooled text around the host form's name
                                                // and this control's name. It goes to the three
                                                // viewers and to the first command template.
                                                string caller = StringPool.GetString(773342) + Form.Name + StringPool.GetString(571275) + this.Name + StringPool.GetString(571278);
                                                // The specialised viewers are tried first, and each
                                                // one returns after opening. The command string at
                                                // the end is the fallback for all other cases.
                                                if (_Divers.IsModuleSelnora(StringPool.GetString(811452)))
                                                {
                                                    // Rows whose kind differs from the pooled value open
                                                    // in ShowBillingExisting when that module is active.
                                                    // Matching rows go on to the inventory test or the
                                                    // command fallback.
                                                    if (row.Cells[StringPool.GetString(114985)].Value.ToString() != StringPool.GetString(30349))
                                                    {
                                                        Globals.MainInstance.ShowBillingExisting(
                                                            row.Cells[StringPool.GetString(114985)].Value.ToString()
                                                            , Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value)
                                                            , row.Cells[StringPool.GetString(4610)].Value.ToString()
                                                            , row.Cells[StringPool.GetString(23601)].Value.ToString()
                                                            .Replace(RennoRio.GridPro.DataGridViewXPro.RuptureChar, "").PadRight(5)
                                                            , Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value)
                                                            , row.Cells[StringPool.GetString(27911)].Value.ToString()
                                                            , caller
                                                        );
                                                        return;
                                                    }
                                                }
                                                if (_Divers.IsModuleSelnora(StringPool.GetString(153850)))
                                                {
                                                    if (row.Cells[StringPool.GetString(114985)].Value.ToString() == StringPool.GetString(30349))
                                                    {
                                                        // When NomSiteValue equals the pooled site value,
                                                        // both viewers are skipped and the row falls through
                                                        // to the command string.
                                                        if (Globals.NomSiteValue != StringPool.GetString(23992))
                                                        {
                                                            // When the key column holds the pooled value, the
                                                            // inventory viewer opens. Any other value opens the
                                                            // transfer viewer with the same four keys and
                                                            // caller.
                                                            if (row.Cells[StringPool.GetString(281134)].Value.ToString() == StringPool.GetString(281211))
                                                            {
                                                                Globals.MainInstance.ShowInventoryExisting(
                                                                    Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value)
                                                                    , row.Cells[StringPool.GetString(4610)].Value.ToString()
                                                                    , Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value)
                                                                    , row.Cells[StringPool.GetString(27911)].Value.ToString()
                                                                    , caller
                                                                );
                                                                return;
                                                            }
                                                            Main parent = Globals.MainInstance;
                                                            int val1 = Convert.ToInt32(row.Cells[StringPool.GetString(9782)].Value);
                                                            string val2 = row.Cells[StringPool.GetString(4610)].Value.ToString();
                                                            long val3 = Convert.ToInt64(row.Cells[StringPool.GetString(26560)].Value);
                                                            string val4 = row.Cells[StringPool.GetString(27911)].Value.ToString();
                                                            parent.ShowTransferExisting(val1, val2, val3, val4, caller);
                                                            return;
                                                        }
                                                    }
                                                }
                                                // The fallback formats one of two pooled templates.
                                                // The second takes the key column that chose the
                                                // viewer in place of the one stripped of
                                                // RuptureChar, and it receives no caller.
                                                string s;
                                                if (row.Cells[StringPool.GetString(114985)].Value.ToString() != StringPool.GetString(30349))
                                                {
                                                    // PadRight gives fixed-width fields. For example, a
                                                    // code of 4 characters is followed by 6 spaces to
                                                    // fill 10, and a 2-character value gets 3 spaces to
                                                    // fill 5.
                                                    s = string.Format(StringPool.GetString(1720619)
                                                        , row.Cells[StringPool.GetString(4610)].Value.ToString().PadRight(10)
                                                        , row.Cells[StringPool.GetString(23601)].Value.ToString().Replace(RennoRio.GridPro.DataGridViewXPro.RuptureChar, "").PadRight(5)
                                                        , row.Cells[StringPool.GetString(26560)].Value
                                                        , row.Cells[StringPool.GetString(27911)].Value
                                                        , caller);
                                                }
                                                else
                                                {
                                                    s = string.Format(StringPool.GetString(1720536)
                                                        , row.Cells[StringPool.GetString(4610)].Value.ToString().PadRight(10)
                                                        , row.Cells[StringPool.GetString(281134)].Value.ToString().Replace(RennoRio.GridPro.DataGridViewXPro.RuptureChar, "").PadRight(5)
                                                        , row.Cells[StringPool.GetString(26560)].Value
                                                        , row.Cells[StringPool.GetString(27911)].Value);
                                                }
                                                // The formatted command is handed to
                                                // DoCmdWithOpenVfpForm, the path for rows no
                                                // specialised viewer handled.
                                                _Divers.DoCmdWithOpenVfpForm(s);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Sets the number format of the two amount columns from a per-row decimal count. This lets
        /// each row show its own precision.
        /// </summary>
        void grid1_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // The decimal count comes from a hidden column, so that column must stay in the hidden
            // list built in buttonXGo_Click. A DBNull count leaves the column's format unchanged.
            if (this.primaryGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(140156))
            {
                if (this.primaryGrid.Rows[e.RowIndex].Cells[StringPool.GetString(26571)].Value != System.DBNull.Value)
                {
                    int iv1 = System.Convert.ToInt32(this.primaryGrid.Rows[e.RowIndex].Cells[StringPool.GetString(26571)].Value);
                    // A count of 0 leaves out the separator entirely. A count of 2 appends the
                    // separator followed by two repeats of the digit placeholder.
                    e.CellStyle.Format = StringPool.GetString(4717)
                        + MercatorApi.Api.Iif(iv1 > 0, StringPool.GetString(4744), "")
                        + MercatorApi.Api.Replicate(StringPool.GetString(4747), iv1);
                }
            }
            // The second amount column reads its count from a different hidden column and builds
            // its format the same way.
            if (this.primaryGrid.Columns[e.ColumnIndex].Name == StringPool.GetString(4628))
            {
                if (this.primaryGrid.Rows[e.RowIndex].Cells[StringPool.GetString(142592)].Value != System.DBNull.Value)
                {
                    int iv2 = System.Convert.ToInt32(this.primaryGrid.Rows[e.RowIndex].Cells[StringPool.GetString(142592)].Value);
                    e.CellStyle.Format = StringPool.GetString(4717)
                        + MercatorApi.Api.Iif(iv2 > 0, StringPool.GetString(4744), "")
                        + MercatorApi.Api.Replicate(StringPool.GetString(4747), iv2);
                }
            }
        }
        /// <summary>
        /// Toggles which source field the depot column shows, and rebinds that column immediately.
        /// </summary>
        void gridPrintPreviewStripMenuItem_Click(object sender, EventArgs e)
        {
            // CheckOnClick is not set on this item, so the state is flipped here. The handler can
            // only run after the first query has created both the item and the depot column.
            gridPrintPreviewStripMenuItem.CheckState = gridPrintPreviewStripMenuItem.CheckState != CheckState.Checked
                ? CheckState.Checked : CheckState.Unchecked;

            if (gridPrintPreviewStripMenuItem.CheckState == CheckState.Checked)
            {
                this.primaryGrid.Columns[StringPool.GetString(1397917)].DataPropertyName = StringPool.GetString(601441);
            }
            else
            {
                this.primaryGrid.Columns[StringPool.GetString(1397917)].DataPropertyName = StringPool.GetString(1397917);
            }
        }
        /// <summary>
        /// Resolves the report model path, stops with a message when the file is missing, then runs
        /// the report once with a single output descriptor for either preview or print.
        /// </summary>
        void printPrevTable(PrintPrevEnum printPrevEnum)
        {
            string strModel;
            // The call returns the model path through strModel. The pooled name selects which
            // model to install or locate.
            RennoRio.Reporting.ReportingStatic.MainReportingInstance.InstallReadWriteReportInMainLocalOrSqlIfNeeded(StringPool.GetString(1778526), out strModel);
            // Without the report model file, the user gets an error message and nothing is
            // printed.
            if (!MercatorApi.Api.FileExists(strModel))
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                        @"Le fichier modèle d'état n'est pas trouvé (fichier qui sera utilisé ultérieurement) : {0} »",
                        @"No se encuentró el archivo de modelo de informe para futuro uso : {0} »",
                        @"No se encuentra el modelo de informe para futura uso : {0} »"), strModel));
                return;
            }
            List<RennoRio.Reporting.OutputDescriptor> myOutputList = new List<RennoRio.Reporting.OutputDescriptor>();
            // Any value other than Preview is treated as print.
            if (printPrevEnum == PrintPrevEnum.Preview)
            {
                myOutputList.Add(new RennoRio.Reporting.OutputDescriptorPreview());
            }
            else
            {
                myOutputList.Add(new RennoRio.Reporting.OutputDescriptorPrint());
            }
            RennoRio.Reporting.ReportingStatic.Reporting.RunReport(_Divers.Iif_langue(Globals.Langue,
                StringPool.GetString(1778561),
                StringPool.GetString(1778588),
                StringPool.GetString(1778561)), strModel, BuildReportDataSet(), myOutputList);
        }
        void previewStripMenuItem_Click(object sender, EventArgs e)
        {
            printPrevTable(PrintPrevEnum.Preview);
        }

        void printStripMenuItem_Click(object sender, EventArgs e)
        {
            printPrevTable(PrintPrevEnum.Print);
        }
        /// <summary>
        /// Table 0 is a copy of the grid data and table 1 is a copy of the form record, so the
        /// report cannot change what the grid shows. This requires that a query has already bound
        /// the grid.
        /// </summary>
        internal DataSet BuildReportDataSet()
        {
            DataSet gridDoc = new DataSet(@"printgrid1doc");
            // The cast expects a DataTable, which buttonXGo_Click is the only place to assign.
            // Printing before any query has bound the grid leaves DataSource null.
            gridDoc.Tables.Add(((DataTable)this.primaryGrid.DataSource).Copy());
            gridDoc.Tables[0].TableName = StringPool.GetString(1778652);
            // Form.DataSource is copied as the second table and renamed FATO2. A report model can
            // then address the header record by that name alongside the grid rows.
            gridDoc.Tables.Add(Form.DataSource.Copy());
            gridDoc.Tables[1].TableName = "FATO2";
            // FillDataset receives the filled set and the stem of the literal "StockInterro", and
            // the same set is then returned to RunReport.
            RennoRio.Reporting.ReportingStatic.FillDataset(gridDoc, MercatorApi.Api.JustStem("StockInterro"));
            return gridDoc;
        }
        private void buttonXYear_Click(object sender, EventArgs e)
        {
            // The yearly summary replaces the movement list on screen.
            primaryGrid.Visible = false;
            // Like the movement query, the yearly query needs a SigForm host and a non-blank stock
            // code. Otherwise it returns with both grids hidden.
            SigForm sigForm = (SigForm)(object)this.Form;
            if (sigForm.DataSourceRow["STO_COD"].ToString().Trim() == "")
            {
                return;
            }
            // The database name is concatenated between pooled fragments. The stock code and the
            // year range are passed as parameters.
            string strSql = StringPool.GetString(153529) + Globals.DatabaseName + StringPool.GetString(1778702);
            // The range covers the whole chosen year, from January 1 to December 31.
            MercatorApi.MercatorSqlParam[] parameters = new MercatorApi.MercatorSqlParam[] {
                new MercatorApi.MercatorSqlParam(StringPool.GetString(717095), sigForm.DataSourceRow["STO_COD"], SqlDbType.Char),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(1778795), new DateTime(textBoxX1.Value, 1, 1), SqlDbType.DateTime),
                new MercatorApi.MercatorSqlParam(StringPool.GetString(1778816), new DateTime(textBoxX1.Value, 12, 31), SqlDbType.DateTime)
            };
            // A closing pooled fragment is added before the customizer sees the text, as in
            // buttonXGo_Click.
            strSql += StringPool.GetString(1778837);
            if (sigForm.Sig.customizer != null)
            {
                if (sigForm.Sig.customizer is RennoRio.ICustomizers.IStringUpdater)
                {
                    strSql = ((RennoRio.ICustomizers.IStringUpdater)sigForm.Sig.customizer).StringUpdate(strSql);
                }
            }
            DataSet rssql = MercatorApi.Api.Zselect(Globals.RepData, strSql, parameters);
            // Only the secondary grid is hidden on failure, because the primary grid was already
            // hidden at the start.
            if (rssql == null || rssql.Tables.Count == 0)
            {
                secondaryGrid.Visible = false;
                return;
            }
            MercatorApi.Api.TrimEndDataTable(rssql.Tables[0]);
            secondaryGrid.AutoGenerateColumns = false;
            secondaryGrid.DataSource = rssql.Tables[0];
            // The columns are cleared and rebuilt on each yearly query that returns data.
            secondaryGrid.Columns.Clear();
            // Two suffixed groups of five columns each are built. The first group fills indexes
            // 0-4.
            foreach (string suffix in new string[] { StringPool.GetString(81429), StringPool.GetString(10191) })
            {
                // Column names are a pooled prefix plus the suffix and must match the query's
                // column names. Two suffixes give ten bound columns, all marked not sortable.
                string columnName = StringPool.GetString(1778896) + suffix;
                secondaryGrid.Columns.Add(columnName, "");
                secondaryGrid.Columns[columnName].Width = 50;
                secondaryGrid.Columns[columnName].DataPropertyName = columnName;
                secondaryGrid.Columns[columnName].SortMode = DataGridViewColumnSortMode.NotSortable;

                columnName = StringPool.GetString(1778905) + suffix;
                secondaryGrid.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(847174), StringPool.GetString(847179), StringPool.GetString(847174)));
                secondaryGrid.Columns[columnName].Width = 60;
                secondaryGrid.Columns[columnName].DataPropertyName = columnName;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Format = Globals.PictQ;
                secondaryGrid.Columns[columnName].SortMode = DataGridViewColumnSortMode.NotSortable;

                columnName = StringPool.GetString(1608779) + suffix;
                secondaryGrid.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(609972), StringPool.GetString(609991), StringPool.GetString(1778910)));
                secondaryGrid.Columns[columnName].Width = 90;
                secondaryGrid.Columns[columnName].DataPropertyName = columnName;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Format = Globals.PictBase;
                secondaryGrid.Columns[columnName].SortMode = DataGridViewColumnSortMode.NotSortable;

                columnName = StringPool.GetString(305588) + suffix;
                secondaryGrid.Columns.Add(columnName, _Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(539719), StringPool.GetString(539738), StringPool.GetString(539755)));
                secondaryGrid.Columns[columnName].Width = 90;
                secondaryGrid.Columns[columnName].DataPropertyName = columnName;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Format = Globals.PictBase;
                secondaryGrid.Columns[columnName].SortMode = DataGridViewColumnSortMode.NotSortable;

                columnName = StringPool.GetString(1778919) + suffix;
                secondaryGrid.Columns.Add(columnName, StringPool.GetString(836164));
                secondaryGrid.Columns[columnName].Width = 55;
                secondaryGrid.Columns[columnName].DataPropertyName = columnName;
                secondaryGrid.Columns[columnName].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
                // The fifth column of each group uses its own pooled format string instead of
                // PictQ or PictBase.
                secondaryGrid.Columns[columnName].DefaultCellStyle.Format = StringPool.GetString(1778930);
                secondaryGrid.Columns[columnName].SortMode = DataGridViewColumnSortMode.NotSortable;
            }
            // The spacer has no name and no DataPropertyName, so with AutoGenerateColumns off it
            // shows empty cells.
            DataGridViewTextBoxColumn spacerColumn = new DataGridViewTextBoxColumn();
            spacerColumn.Width = 10;
            spacerColumn.HeaderText = "";
            // Index 5 is the boundary between the two groups, so the spacer separates them
            // visually.
            secondaryGrid.Columns.Insert(5, spacerColumn);
            // Unlike the primary grid, this PrefUserName is set after each rebuild and before
            // RaiseAfterColumnsCreated.
            secondaryGrid.PrefUserName = StringPool.GetString(1778957);
            RaiseAfterColumnsCreated(secondaryGrid);
            secondaryGrid.Visible = true;
        }
        /// <summary>
        /// Navigation follows the movement grid, keyed on the column also used to test the document
        /// kind in the click handler.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            if (primaryGrid != null)
            {
                // The navigation key is the same pooled column the click handler tests for the
                // document kind. columnNames and the direction are passed through unchanged.
                return primaryGrid.NextPrev(dir, columnNames, StringPool.GetString(114985));
            }
            return "";
        }
        /// <summary>
        /// Saves the column layout of both grids through IControlWithGridPrefUserSave, whether or
        /// not a query has run.
        /// </summary>
        public void DoPrefUserSave()
        {
            if (primaryGrid != null)
            {
                primaryGrid.SaveColumnLayout();
            }
            if (secondaryGrid != null)
            {
                secondaryGrid.SaveColumnLayout();
            }
        }
        /// <summary>
        /// Resets all boxes, then checks those whose name holds the dashboard type at position 8.
        /// The dates array must have at least two entries.
        /// </summary>
        internal void ApplyDashboardSelection(GescomDashboardForm.DashboardTypeVA dashboardType, DateTime[] dates, string depot)
        {
            // Switches to the first page so the type boxes that are about to be set are in view.
            if (tabControlClassic1.SelectedTab != tabPage1)
            {
                tabControlClassic1.SelectedTab = tabPage1;
            }
            // allCheck(false) clears every existing box first, so boxes from an earlier selection
            // do not stay checked.
            allCheck(false);
            foreach (DevComponents.DotNetBar.Controls.CheckBoxX cx in this.checkBoxes)
            {
                if (cx != null)
                {
                    // Any box whose name is 8 characters or shorter would throw here.
                    if (cx.Name.Substring(8, 1) == dashboardType.ToString())
                    {
                        cx.Checked = true;
                    }
                }
            }
            // Setting the inputs fires their handlers, so the dashboard range is also stored
            // statically for later instances.
            startDateInput.Value = dates[0];
            endDateInput.Value = dates[1];
            // The depot is applied only when the combo is visible. When it is hidden because there
            // is a single depot, the empty value stays selected.
            if (comboDepot.Visible)
            {
                // A null or empty depot selects the empty row, and SelectedValue "" then makes
                // every branch skip the selected-depot clause.
                if (!string.IsNullOrEmpty(depot))
                {
                    comboDepot.SelectedValue = depot;
                }
                else
                {
                    comboDepot.SelectedValue = "";
                }
            }
            // The query runs at once with the new selection. buttonXGo_Click hides the yearly grid
            // and shows the movement grid when data comes back.
            buttonXGo_Click(null, null);
        }
    } // StockInterro
}
