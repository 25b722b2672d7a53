/*
 * Provides a query panel that lists, for the current record, rows from up to three modules over a
 * chosen date range. The constructor fills a left panel with up to 16 module checkboxes, a combo
 * of user rows and two date inputs. Clicking the button turns the checked boxes into quoted lists,
 * builds one SELECT per module group, joins them with UNION and a date filter, and binds the
 * result to a grid whose columns are rebuilt on each run. Clicks on the grid's button column open
 * the matching existing document. Two static dates carry the last chosen period over to later
 * instances of the control.
 */
namespace RennoRio.Forms.Sig.SigObjects
{
    using RennoRio;
    using RennoRio.GridPro;
    using RennoRio._BaseClasses;
    using CheckBoxX = RennoRio._BaseClasses.CheckBoxX;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using System.Data;
    using MercatorApi;
    using System.Linq;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using System.IO;
    using RennoRio.MovableControls;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.Forms.Sig;
    using Dialogs2;

    /// <summary>
    /// Hosted as a movable control: the explicit IMovableControl members at the end forward to the
    /// inherited Control members, NextPrev walks the grid, and DoPrefUserSave stores its column
    /// layout.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)] public class ProjInterro : System.Windows.Forms.UserControl , 
   RennoRio.MovableControls.Interfaces.IMovableControl, INextPrevProvider, IControlWithGridPrefUserSave

    {
        #region Controls
        /// <summary>
        /// Container passed to the grid at creation; Dispose disposes it together with its
        /// components.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel _Panel1;
        private RennoRio.GridPro.DataGridViewXPro _Grid;
        internal MercatorDateTimeInput endDateInput;
        internal MercatorDateTimeInput startDateInput;
        private DevComponents.DotNetBar.ButtonX _ButtonX1;
        /// <summary>
        /// Bound in the constructor to user rows with display column _Key and value column _Val; a
        /// non-empty selected value adds a filter fragment to each module query.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx _ComboDepot;
        #endregion
        #region Properties
        #region Form
        /// <summary>
        /// Owning form; the button handler casts it to SigForm, so a form of another type makes
        /// that handler throw.
        /// </summary>
        IFormForMovableControls _Form;
        /// <summary>
        /// The setter only accepts the first non-null value, so later assignments are ignored once
        /// a form is attached.
        /// </summary>
        public IFormForMovableControls Form { get { return _Form; } set { if (_Form == null)_Form = value; } } 
        #endregion
        #region UserMode
        bool _UserMode; 
        public bool UserMode { get { return _UserMode; } set { _UserMode = value; } } 
        #endregion
        #region AfterDone
        /// <summary>
        /// Backing field for AfterDone; this class stores the value but never reads it.
        /// </summary>
        internal bool afterDoneFlag;
        public bool AfterDone { get { return afterDoneFlag; } set { afterDoneFlag = value; } }
        #endregion
        #region ExpressionsToRefresh
        /// <summary>
        /// Only held for callers; nothing in this class reads or fills the list.
        /// </summary>
        List<MovableExpression> _ExpressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh { get { return _ExpressionsToRefresh; } set { _ExpressionsToRefresh = value; } } 
        #endregion
        #region CheckBoxes
        /// <summary>
        /// Fixed 16 slots: 0-5 for the projects module, 6-11 for the second module, 12-15 for
        /// accounting. A null slot means the box was never created (module absent, or admin-only
        /// box for a non-admin), and every loop over the array must skip nulls.
        /// </summary>
        CheckBoxX[] _CheckBoxes = new CheckBoxX[16];
        public CheckBoxX[] CheckBoxes
        {
            get { return _CheckBoxes; }
        }
        #endregion
        #region Grid
        /// <summary>
        /// Exposes the grid so hosts can reach it, for example from the AfterColumnsCreated
        /// handler.
        /// </summary>
        public DataGridViewXPro Grid { get { return _Grid; } }
        #endregion
        #region ComboDepot
        public ComboBoxEx ComboDepot { get { return _ComboDepot; } }
        #endregion
        #region DateTimeInput1
        public MercatorDateTimeInput DateTimeInput1 { get { return startDateInput; } }
        #endregion
        #region DateTimeInpu2
        public MercatorDateTimeInput DateTimeInpu2 { get { return endDateInput; } }
        #endregion
        #endregion
        #region Constructors
        /// <summary>
        /// Builds the checkboxes, fills the combo, sets the start dates and the context menu; the
        /// date handlers are attached last on purpose.
        /// </summary>
        public ProjInterro()
        {
            InitializeComponent();
            _Panel1.BackColor = Globals.FormBackColorValue;
            // Record whether the projects and second-module boxes were created; the accounting
            // boxes use them to move up 120 pixels for each missing group.
            bool _ModProject = false;
            bool _ModServi = false;
            // The second module code is last in the array, so the break statements below end the
            // loop exactly as a continue would.
            foreach (string _Car in new string[] { MercatorApi.SqlTables.Mods.MOD_PROJECTS, MercatorApi.SqlTables.Mods.MOD_CESA_PLUS })
            {
                #region constructeur case à cocher pour choix des modules
                if (_Car == MercatorApi.SqlTables.Mods.MOD_PROJECTS)
                {
                    // The projects boxes are skipped in the MTIMEEG application kind, or when
                    // ZfieldExists reports the CHOMA field missing for the TIMEEG schema.
                    if (Globals.ApplicationKind == MercatorAppl.MTIMEEG)
                    {
                        continue;
                    }
                    if (MercatorApi.Api.ZfieldExists(MercatorApi.SqlTables.Schemas.TIMEEG, MercatorApi.SqlTables.SavedObjs.CHOMA) == false)
                    {
                        continue;
                    }
                    _ModProject = true;
                }
                else
                {
                    // The second-module boxes are built only for the MFACT and MFD application
                    // kinds and only when the CHOMA field exists in the TORLEVIK_GMAO schema.
                    if (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
                    {
                        break;
                    }
                    if (MercatorApi.Api.ZfieldExists(MercatorApi.SqlTables.Schemas.TORLEVIK_GMAO, MercatorApi.SqlTables.SavedObjs.CHOMA) == false)
                    {
                        break;
                    }
                    _ModServi = true;
                }
                // Six boxes per module. The slot is _X for projects and _X + 6 for the second
                // module, so _X = 2 of the second module lands in slot 8.
                for (int _X = 0; _X <= 5; _X++)
                {
                    int _Index = _Car == MercatorApi.SqlTables.Mods.MOD_PROJECTS ? _X : _X + 6;
                    // The sixth box (_X = 5) is created only when the user's options contain the
                    // administrator group; otherwise its slot is set to null and skipped.
                    if (_X == 5)
                    {
                        if (Globals.OptionsValue.IndexOf(MercatorApi.SqlTables.UserGroup.ADMINISTRATEUR) <= -1)
                        {
                            _CheckBoxes[_Index] = null;
                            continue;
                        }
                    }
                    _CheckBoxes[_Index] = new CheckBoxX();
                    this._CheckBoxes[_Index].BackgroundStyle.Class = "";
                    this._CheckBoxes[_Index].Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                    this._CheckBoxes[_Index].BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                    this._CheckBoxes[_Index].Name = "_CheckBox_" + _Car + _X.ToString();
                    // The label comes from xLibTypeDoc with document type _X + 1 in the current
                    // language.
                    this._CheckBoxes[_Index].Text = MercatorController.xFunctions.xLibTypeDoc(_Car, _X + 1, Globals.Langue);
                    // Every box starts checked only when the saved-options parameter exists and
                    // equals "1"; in all other cases it starts unchecked.
                    this._CheckBoxes[_Index].Checked = (Globals.ParamsMap.ContainsKey(MercatorApi.SqlTables.UserOptions.PROJECTS_INTERRO_SAVE_OPTIONS)) ? Globals.ParamsMap[MercatorApi.SqlTables.UserOptions.PROJECTS_INTERRO_SAVE_OPTIONS] == "1" : false;
                    // Enabled from a per-module permission column of the current user:
                    // M_INTERCAPROJ for projects, M_INTERCASERV for the second module.
                    this._CheckBoxes[_Index].Enabled = System.Convert.ToBoolean(Globals.CurrentUser[_Car == MercatorApi.SqlTables.Mods.MOD_PROJECTS ? MercatorApi.SqlTables.UsersWithCabc.M_INTERCAPROJ : MercatorApi.SqlTables.UsersWithCabc.M_INTERCASERV]);
                    // Stacked 20 pixels apart from y = 6, with 10 extra pixels for the second
                    // group: slot 8 gives 8*20 + 6 + 10 = 176.
                    this._CheckBoxes[_Index].Location = new System.Drawing.Point(3, _Index * 20 + 6 + (_Car == MercatorApi.SqlTables.Mods.MOD_CESA_PLUS ? 10 : 0));
                    this._CheckBoxes[_Index].Size = new System.Drawing.Size(110, 20);
                    this._CheckBoxes[_Index].TabIndex = _Index;
                    // Tag holds the document type number 1-6; the button handler quotes these tags
                    // into the module IN-lists.
                    this._CheckBoxes[_Index].Tag = _X + 1;
                    _Panel1.Controls.Add(_CheckBoxes[_Index]);
                }
            }
            // The four accounting boxes need accounting to be available and the CHOMA field to
            // exist on the invoices table.
            if (Globals.MercatorComptaAvailable)
            {
                if (MercatorApi.Api.ZfieldExists(MercatorApi.SqlTables.Facility.FACTURES, MercatorApi.SqlTables.SavedObjs.CHOMA))
                {
                    for (int _X = 0; _X <= 3; _X++)
                    {
                        // Accounting boxes use slots 12-15, with tags 1-4.
                        int _Index = _X + 12;
                        _CheckBoxes[_Index] = new CheckBoxX();
                        this._CheckBoxes[_Index].BackgroundStyle.Class = "";
                        this._CheckBoxes[_Index].Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                        this._CheckBoxes[_Index].BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                        this._CheckBoxes[_Index].Name = "_CheckBox_F" + _X.ToString();
                        this._CheckBoxes[_Index].Text = MercatorController.xFunctions.xLibTypeDoc(MercatorApi.SqlTables.Mods.MOD_TORLEVIK_COMPTA, _X + 1, Globals.Langue);
                        this._CheckBoxes[_Index].Checked = (Globals.ParamsMap.ContainsKey(MercatorApi.SqlTables.UserOptions.PROJECTS_INTERRO_SAVE_OPTIONS)) ? Globals.ParamsMap[MercatorApi.SqlTables.UserOptions.PROJECTS_INTERRO_SAVE_OPTIONS] == "1" : false;
                        this._CheckBoxes[_Index].Tag = _X + 1;
                        // Permission column name is M_INTERCAF + tag + C, so the box with tag 3
                        // reads the column built from "3".
                        this._CheckBoxes[_Index].Enabled = System.Convert.ToBoolean(Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.M_INTERCAF + this._CheckBoxes[_Index].Tag.ToString() + MercatorApi.SqlTables.UsersWithCabc.C]);
                        // Base position is slot*20 + 26, minus 120 for each missing module group.
                        // Slot 12 gives 266 with both groups present and 266 - 240 = 26 with
                        // neither.
                        this._CheckBoxes[_Index].Location = new System.Drawing.Point(3, (_Index) * 20 + 6 + 20 - (_ModProject ? 0 : 120) - (_ModServi ? 0 : 120));
                        this._CheckBoxes[_Index].Size = new System.Drawing.Size(110, 20);
                        this._CheckBoxes[_Index].TabIndex = _Index;
                        _Panel1.Controls.Add(_CheckBoxes[_Index]);
                    }
                }
            } 
            #endregion
            // When the current user's e-mail field is non-empty, the combo query selects the
            // column whose name is that e-mail text as _Val. _Key is the title, and rows with a
            // null title are left out.
            string _SqlQuery = "SELECT " + MercatorApi.Api.Iif(Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() != "", "[" + Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() + "] as _Val, ", "") +
                                            "[" + SqlTables.Params_Users.INTITULE + "] as _Key from " + _TorlevikUtil.NomTableUsers(RennoRio.MovableControls.Tools.MovableStatic.dbConn) + " WHERE NOT " + SqlTables.Params_Users.INTITULE + " IS NULL";
            DataSet _DataSet = Api.Zselect(RennoRio.MovableControls.Tools.MovableStatic.dbConn, _SqlQuery);
            if (_DataSet != null)
            {
                if (_DataSet.Tables.Count == 1)
                {
                    // Trailing spaces are trimmed so that _Key and _Val compare and display
                    // without padding.
                    MercatorApi.Api.TrimEndDataTable(_DataSet.Tables[0]);
                    // Adds a "no query" row with an empty value; SelectedValue = "" selects it, so
                    // by default the module queries get no combo filter.
                    DataRow _NewRow = _DataSet.Tables[0].NewRow();

                    _NewRow["_Val"] = "";
                    _NewRow["_Key"] = _Divers.Iif_langue(Globals.Langue, "Aucune requête", "No query", "No query");
                    _DataSet.Tables[0].Rows.Add(_NewRow);
                    _ComboDepot.DataSource = _DataSet.Tables[0];

                    _ComboDepot.DisplayMember = "_Key";
                    _ComboDepot.ValueMember = "_Val";
                    _ComboDepot.SelectedValue = "";
                    // Two rows means one real entry plus the added one. The combo is then hidden
                    // and both date inputs move down 28 pixels into its place.
                    if (_DataSet.Tables[0].Rows.Count == 2)
                    {
                        _ComboDepot.Visible = false;
                        startDateInput.Top += 28;
                        endDateInput.Top += 28;
                    }
                }
            }
            // Replaces the designer's dd/MM/yyyy display format when month-first dates are
            // configured.
            if (Globals.DateMDY)
            {
                startDateInput.CustomFormat = "MM/dd/yyyy";
                endDateInput.CustomFormat = "MM/dd/yyyy";
            }
            // The start date defaults to 1900-01-01. A non-empty DATE_1 parameter replaces it; if
            // that text does not parse, TryParse sets _Dd to DateTime.MinValue.
            DateTime _Dd = new DateTime(1900, 1, 1);
            if (Globals.ParamsMap.ContainsKey(MercatorApi.SqlTables.UserOptions.DATE_1))
            {
                if (Globals.ParamsMap[MercatorApi.SqlTables.UserOptions.DATE_1] != "")
                {
                    DateTime.TryParse(Globals.ParamsMap[MercatorApi.SqlTables.UserOptions.DATE_1], out _Dd);
                }
            }

            // The end date defaults to 2999-12-31, so the range is open unless narrowed.
            startDateInput.Value = _Dd;
            endDateInput.Value = new DateTime(2999, 12, 31);
            // A date chosen in an earlier instance overrides the defaults. The stored end date is
            // applied only when a start date was stored too.
            if (MyDate1 != DateTime.MinValue)
            {
                startDateInput.Value = MyDate1;
                if (MyDate2 != DateTime.MinValue) endDateInput.Value = MyDate2;
            }
            // Attached after the values above are set, so the defaults do not overwrite the static
            // dates; only later user changes update them.
            startDateInput.ValueChanged += new System.EventHandler(this._DateTimeInput1_ValueChanged);
            endDateInput.ValueChanged += new System.EventHandler(this._DateTimeInput2_ValueChanged);

            this._ButtonX1.Text = _Divers.Iif_langue(Globals.Langue, "Période", "Period", "Période");

            // Context menu for the panel: check all, uncheck all, a separator, and a period
            // picker.
            _Panel1.ContextMenu = new ContextMenu();
            int _MyLoadSelected = _Panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout Cocher", "Select All", "Tout Cocher"), new EventHandler(this.MenuItem_CheckAll)));
            int _MyLoadAll = _Panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout Décocher", "Select none", "Tout Décocher"), new EventHandler(this.MenuItem_UncheckAll)));
            int _Separator1 = _Panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem("-"));
            int _MyLoadDepot = _Panel1.ContextMenu.MenuItems.Add(new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Sélectionner une plage de dates", "Select a period", "Sélectionner une plage de Dates"), new EventHandler(this.MenuItem_GetDates)));
            // When the host flag is set, a TimerOneShot is given myTimer_Tick, which sets the
            // panel colour again later.
            if (Globals.HostedInVfpFlag)
            {
                new TimerOneShot(new EventHandler(this.myTimer_Tick));
            }

        }

        #endregion
        #region Accesseurs

        /// <summary>
        /// Sets the panel back colour from whatever Globals.FormBackColorValue holds when the tick
        /// runs.
        /// </summary>
        private void myTimer_Tick(object sender, EventArgs e)
        {
            _Panel1.BackColor = Globals.FormBackColorValue;
        }
        /// <summary>
        /// Stores the start date in a static, shared by every instance in the process, so the next
        /// instance's constructor starts from it.
        /// </summary>
        private void _DateTimeInput1_ValueChanged(object sender, System.EventArgs e)
        {
            MyDate1 = this.startDateInput.Value;
        }
        /// <summary>
        /// DateTime.MinValue means "never chosen" and is the value the constructor tests against.
        /// </summary>
        private static DateTime MyDate1 = DateTime.MinValue;
        private static DateTime MyDate2 = DateTime.MinValue;

        /// <summary>
        /// Same as the start date: keeps the end date for the next instance.
        /// </summary>
        private void _DateTimeInput2_ValueChanged(object sender, System.EventArgs e)
        {
            MyDate2 = this.endDateInput.Value;
        }

        /// <summary>
        /// AskDates returns null when nothing is chosen; otherwise index 0 is the start and index 1
        /// the end. Setting the values raises ValueChanged, which also updates the static dates.
        /// </summary>
        private void MenuItem_GetDates(object pObject, EventArgs pEventArgs)
        {
            DateTime[] _dd = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Sélectionner une plage de dates", "Select a period", "Sélectionner une plage de Dates") + ":");
            if (_dd != null)
            {
                startDateInput.Value = _dd[0];
                endDateInput.Value = _dd[1];
            }
        }
        private void MenuItem_CheckAll(object pObject, EventArgs pEventArgs)
        {
            SwitchCheckboxes(true);
        }
        private void MenuItem_UncheckAll(object pObject, EventArgs pEventArgs)
        {
            SwitchCheckboxes(false);

        }
        /// <summary>
        /// Checks or unchecks every created box; null slots are skipped.
        /// </summary>
        private void SwitchCheckboxes(bool pCheck)
        {
            foreach (CheckBoxX _Check in _CheckBoxes)
            {
                if (_Check != null) _Check.Checked = pCheck;
            }

        } 
        #endregion
        #region Event Handlers
        #region AfterRead

        [Category("Torlevik")]
        [Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        public delegate void AfterReadHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Hides the grid before raising AfterRead, so results from the previous record stay hidden
        /// until the button is clicked again.
        /// </summary>
        public virtual void OnAfterRead(System.EventArgs e)
        {
            this._Grid.Visible = false;
            if (this.AfterRead != null)
            {
                this.AfterRead(this, e);
            }
        }

        #endregion
        #region BeforeWrite

        [Category("Torlevik")]
        [Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raises BeforeWrite when handlers are attached; nothing in this class calls it.
        /// </summary>
        public virtual void OnBeforeWrite(System.EventArgs e)
        {
            if (this.BeforeWrite != null)
            {
                this.BeforeWrite(this, e);
            }
        }
        #endregion
        #region AfterWrite

        [Category("Torlevik")]
        [Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public delegate void AfterWriteHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Raises AfterWrite when handlers are attached; nothing in this class calls it.
        /// </summary>
        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (this.AfterWrite != null)
            {
                this.AfterWrite(this, e);
            }
        }
        #endregion
        #region _ButtonX1_Click
        /// <summary>
        /// Runs the query for the current record. It builds one IN-list per checkbox group, one
        /// SELECT per non-empty list, combines them, adds the date filter, then rebuilds and shows
        /// the grid.
        /// </summary>
        private void _ButtonX1_Click(object sender, System.EventArgs e)
        {
            SigForm _PF = (SigForm)this.Form;
            // Does nothing when the current record's key field, named by a string-pool entry, is
            // blank; the same field is the first query parameter.
            if (_PF.DataSourceRow[StringPool.GetString(1761535)].ToString().Trim() == "") return;
            string _Chk = "";
            // Collects the tags of visible, checked project boxes as a quoted list; tags 1 and 3
            // give "'1','3'".
            for (int _X = 0; _X <= 5; _X++)
            {
                if (_CheckBoxes[_X] != null && _CheckBoxes[_X].Visible && _CheckBoxes[_X].Checked)
                {
                    _Chk = _Chk + MercatorApi.Api.Iif(_Chk != "", ",", "") + "'" + _CheckBoxes[_X].Tag.ToString() + "'";
                }
            }
            string _Met = "";
            // Same collection for the second module's slots 6-11.
            for (int _X = 6; _X <= 11; _X++)
            {
                if (_CheckBoxes[_X] != null)
                {
                    if (_CheckBoxes[_X].Visible)
                    {
                        if (_CheckBoxes[_X].Checked)
                        {
                            _Met = _Met + MercatorApi.Api.Iif(_Met != "", ",", "") + "'" + _CheckBoxes[_X].Tag.ToString() + "'";
                        }
                    }
                }

            }
            string _Fac = "";
            // Same collection for the accounting slots 12-15.
            for (int _X = 12; _X <= 15; _X++)
            {
                if (_CheckBoxes[_X] != null)
                {
                    if (_CheckBoxes[_X].Visible)
                    {
                        if (_CheckBoxes[_X].Checked)
                        {
                            _Fac = _Fac + MercatorApi.Api.Iif(_Fac != "", ",", "") + "'" + _CheckBoxes[_X].Tag.ToString() + "'";
                        }
                    }
                }

            }
            // Each module SELECT is built only when its list is non-empty. It uses string-pool
            // fragments, an optional combo-value filter, an optional e-mail column aliased _Val,
            // and the IN-list between two fragments.
            string _SqlModuleProjets = null;
            if (_Chk != "")
            {
                _SqlModuleProjets = StringPool.GetString(1761544) +
                    MercatorApi.Api.Iif(_ComboDepot.SelectedValue.ToString() != "", StringPool.GetString(1760873) + _ComboDepot.SelectedValue.ToString() + StringPool.GetString(69811), "") +
                    MercatorApi.Api.Iif(Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() != "", StringPool.GetString(849004) + Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() + "] as _Val, ", "") +
                    StringPool.GetString(256766) + _Chk + StringPool.GetString(1760922);
            }

            string _SqlModuleAchats = null;
            if (_Met != "")
            {
                _SqlModuleAchats = StringPool.GetString(1762720) +
                    MercatorApi.Api.Iif(_ComboDepot.SelectedValue.ToString() != "", StringPool.GetString(1763894) + _ComboDepot.SelectedValue.ToString() + StringPool.GetString(69811), "") +
                    MercatorApi.Api.Iif(Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() != "", StringPool.GetString(1704196) + Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() + "] as _Val, ", "") +
                    StringPool.GetString(256766) + _Met + StringPool.GetString(1763943);
            }

            string _SqlModuleFacturation = null;
            if (_Fac != "")
            {
                _SqlModuleFacturation = StringPool.GetString(1764000) +
                    MercatorApi.Api.Iif(_ComboDepot.SelectedValue.ToString() != "", StringPool.GetString(1765218) + _ComboDepot.SelectedValue.ToString() + StringPool.GetString(69811), "") +
                    MercatorApi.Api.Iif(Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() != "", StringPool.GetString(1713647) + Globals.CurrentUser[MercatorApi.SqlTables.UsersWithCabc.E_MAIL].ToString() + "] as _Val, ", "") +
                    StringPool.GetString(256766) + _Fac + StringPool.GetString(1765267);
            }

            // Outer query over a derived table. TYPE_MODULE is the literal 'II' when DateMdyFlag
            // is set, otherwise the inner _Module column.
            string _SqlEnd = "SELECT [TYPE_MODULE]=" + MercatorApi.Api.Iif(Globals.DateMdyFlag, "\'II\'", "_Module") + ", * FROM (";

            // With no box checked there is no query, so the grid is hidden and nothing runs.
            if (_SqlModuleProjets == null && _SqlModuleAchats == null && _SqlModuleFacturation == null)
            {
                this._Grid.Visible = false;
                return;
            }
            else
            {
                // With a single module, its fragment is appended unchanged and no closing ") A
                // WHERE " is added here; the date condition below is appended straight after that
                // fragment.
                if (_SqlModuleProjets != null && _SqlModuleAchats == null && _SqlModuleFacturation == null)
                {
                    _SqlEnd = _SqlEnd + _SqlModuleProjets;
                }
                else if (_SqlModuleProjets == null && _SqlModuleAchats != null && _SqlModuleFacturation == null)
                {
                    _SqlEnd = _SqlEnd + _SqlModuleAchats;
                }
                else if (_SqlModuleProjets == null && _SqlModuleAchats == null && _SqlModuleFacturation != null)
                {
                    _SqlEnd = _SqlEnd + _SqlModuleFacturation;
                }
                else
                {
                    // With two or more modules, a pooled substring in each fragment is replaced by
                    // "WHERE", the fragments are joined with " UNION " in project, second-module,
                    // accounting order, and ") A WHERE " closes the derived table. Projects plus
                    // accounting gives prefix + projects + UNION + accounting + ") A WHERE ".
                    if (_SqlModuleProjets != null)
                    {
                        _SqlModuleProjets = _SqlModuleProjets.Replace(StringPool.GetString(1765326), "WHERE");
                        _SqlEnd = _SqlEnd + _SqlModuleProjets;
                    }

                    if (_SqlModuleAchats != null)
                    {
                        _SqlModuleAchats = _SqlModuleAchats.Replace(StringPool.GetString(1765379), "WHERE");
                        if (_SqlModuleProjets != null)
                        {
                            _SqlEnd = _SqlEnd + " UNION ";
                        }
                        _SqlEnd = _SqlEnd + _SqlModuleAchats;
                    }

                    if (_SqlModuleFacturation != null)
                    {
                        _SqlModuleFacturation = _SqlModuleFacturation.Replace(StringPool.GetString(1765432), "WHERE");
                        if (_SqlModuleProjets != null || _SqlModuleAchats != null)
                        {
                            _SqlEnd = _SqlEnd + " UNION ";
                        }
                        _SqlEnd = _SqlEnd + _SqlModuleFacturation;
                    }
                    _SqlEnd = _SqlEnd + ") A WHERE ";
                }
            }

            if (_SqlEnd == "") return;


            // Filters on COD_START between the @Dat_Debut and @Dat_Fin parameters, both inclusive.
            _SqlEnd = _SqlEnd + SqlTables.Registre.COD_START + " >= @" + MercatorApi.SqlParams.Dat_Debut + " AND " + SqlTables.Registre.COD_START + " <= @" + MercatorApi.SqlParams.Dat_Fin;
            // A customizer that implements IStringUpdater may rewrite the complete SQL text before
            // it runs.
            if (_PF.Sig.Customizer != null)
            {
                if(_PF.Sig.Customizer is RennoRio.ICustomizers.IStringUpdater)
                    _SqlEnd = ((RennoRio.ICustomizers.IStringUpdater)_PF.Sig.Customizer).StringUpdate(_SqlEnd); 
            }
            // Five named parameters: the record key, the two dates from the inputs, the language
            // and the currency decimals.
            MercatorSqlParam[] _Params = new MercatorSqlParam[]
            {
                new MercatorSqlParam(SqlParams.Ref_Affaire, _PF.DataSourceRow[StringPool.GetString(1761535)], System.Data.SqlDbType.Char), 
                new MercatorSqlParam(SqlParams.Dat_Debut, this.startDateInput.Value, System.Data.SqlDbType.DateTime), 
                new MercatorSqlParam(SqlParams.Dat_Fin, this.endDateInput.Value, System.Data.SqlDbType.DateTime), 
                new MercatorSqlParam(SqlParams.Codlangue, Globals.Langue, System.Data.SqlDbType.Char), 
                new MercatorSqlParam(SqlParams.DecimalesDev, Globals.DEC_DEV_B, System.Data.SqlDbType.Int)
            };

            // Runs on the RepData connection. A null result or a result without tables hides the
            // grid instead of showing stale rows.
            DataSet _dataset = Api.Zselect(Globals.RepData, _SqlEnd, _Params);
            if (_dataset == null || _dataset.Tables.Count == 0)
            {
                this._Grid.Visible = false;
                return;
            }

            Api.TrimEndDataTable(_dataset.Tables[0]);
            // Columns are added by hand and cleared on each run. _First is read before DataSource
            // is assigned, so the one-time setup below runs only on the first load.
            this._Grid.AutoGenerateColumns = false;
            bool _First = this.Grid.DataSource == null;
            this.Grid.DataSource = _dataset.Tables[0];
            this._Grid.Columns.Clear();
            // Each column's name equals its DataPropertyName, which must match a result column;
            // the click and formatting handlers look cells up by these names.
            int _ColType = this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.Registre.TYPE_MODULE, ""));
            this._Grid.Columns[SqlTables.Registre.TYPE_MODULE].Width = 15;
            this._Grid.Columns[SqlTables.Registre.TYPE_MODULE].DataPropertyName = SqlTables.Registre.TYPE_MODULE;
            this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.Registre.REF_AFFAIR, _Divers.Iif_langue(Globals.Langue, "Dossier", "File", "File")));
            this._Grid.Columns[SqlTables.Registre.REF_AFFAIR].Width = 50;
            this._Grid.Columns[SqlTables.Registre.REF_AFFAIR].DataPropertyName = SqlTables.Registre.REF_AFFAIR;
            int _ColDatDeb = this._Grid.Columns.Add(SqlTables.Registre.COD_START, _Divers.Iif_langue(Globals.Langue, "Date de référence", "Reference Date", "Reference Date", StringPool.GetString(847163)));
            this._Grid.Columns[SqlTables.Registre.COD_START].Width = 75;
            this._Grid.Columns[SqlTables.Registre.COD_START].DataPropertyName = SqlTables.Registre.COD_START;
            this._Grid.Columns.Add(SqlTables.Registre.DAT_MATRIX, _Divers.Iif_langue(Globals.Langue, "Date Livrée", "Delivered Date", "Date Livrée"));
            this._Grid.Columns[SqlTables.Registre.DAT_MATRIX].Width = 68;
            this._Grid.Columns[SqlTables.Registre.DAT_MATRIX].DataPropertyName = SqlTables.Registre.DAT_MATRIX;
            // The delivered-date format follows DateMdyFlag: MM/dd/yyyy or dd/MM/yyyy.
            this._Grid.Columns[SqlTables.Registre.DAT_MATRIX].DefaultCellStyle.Format = MercatorApi.Api.Iif(Globals.DateMdyFlag, "MM/dd/yyyy", "dd/MM/yyyy");
            int _ColOntime = this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn("Valeur_Ecart", _Divers.Iif_langue(Globals.Langue, "Ecart à date de référence", "Gap to due time", "Ecart à date de référence")));
            this._Grid.Columns["Valeur_Ecart"].Width = 85;
            this._Grid.Columns["Valeur_Ecart"].DataPropertyName = "Valeur_Ecart";
            int _ColQte = this._Grid.Columns.Add("Qté", _Divers.Iif_langue(Globals.Langue, "Quantité", "Quantity", "Quantité"));
            this._Grid.Columns["Qté"].Width = 60;
            this._Grid.Columns["Qté"].DataPropertyName = "Qté";
            this._Grid.Columns["Qté"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            this._Grid.Columns["Qté"].DefaultCellStyle.Format = Globals.PictQ;
            this._Grid.Columns.Add("QuantLiv", _Divers.Iif_langue(Globals.Langue, "Livrée", "Sold", "Livrée"));
            this._Grid.Columns["QuantLiv"].Width = 80;
            this._Grid.Columns["QuantLiv"].DataPropertyName = "QuantLiv";
            this._Grid.Columns["QuantLiv"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            int _ColQteReliquat = this._Grid.Columns.Add("Reliq", _Divers.Iif_langue(Globals.Langue, "Reliquat", "Rest", "Reliquat"));
            this._Grid.Columns["Reliq"].Width = 90;
            this._Grid.Columns["Reliq"].DataPropertyName = "Reliq";
            this._Grid.Columns["Reliq"].DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;
            int _ColEmpty = this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.DocumentsBlobs.GUID_FILE, ""));
            this._Grid.Columns[SqlTables.DocumentsBlobs.GUID_FILE].Width = 32;
            this._Grid.Columns[SqlTables.DocumentsBlobs.GUID_FILE].DataPropertyName = SqlTables.DocumentsBlobs.GUID_FILE;
            // Button column whose name "_COLBTNCATCH" is what the super-click handler tests before
            // opening a document.
            DataGridViewHidableButtonXColumn _ColBtnCatch = new DataGridViewHidableButtonXColumn();
            _ColBtnCatch.Name = "_COLBTNCATCH";
            _ColBtnCatch.HeaderText = "";
            _ColBtnCatch.Image = Resources2._catch;
            _ColBtnCatch.Width = 34;
            int _ColToHide = this._Grid.Columns.Add(_ColBtnCatch);
            // Outside MTIMEEG, a status column and a label column are added. The label header is
            // read from the "OIT_LIB_STA" + language parameter and is empty when that key is
            // missing.
            if(Globals.ApplicationKind != MercatorAppl.MTIMEEG)
            {
                this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.Registre.COD_STATE, _Divers.Iif_langue(Globals.Langue, "Statut", "Status", "Status")));
                this._Grid.Columns[SqlTables.Registre.COD_STATE].Width = 65;
                this._Grid.Columns[SqlTables.Registre.COD_STATE].DataPropertyName = SqlTables.Registre.COD_STATE;
                int _ColLib = this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.Procedures.LAB_STATE, Globals.ParamsMap.ContainsKey("OIT_LIB_STA" + Globals.Langue.ToString()) ? Globals.ParamsMap["OIT_LIB_STA" + Globals.Langue.ToString()] : ""));
                this._Grid.Columns[SqlTables.Procedures.LAB_STATE].Width = 95;
                this._Grid.Columns[SqlTables.Procedures.LAB_STATE].DataPropertyName = SqlTables.Procedures.LAB_STATE;
            }
            else
            {
                this._Grid.Columns.Add(new RennoRio.GridPro.RupturableDataGridViewTextBoxColumn(SqlTables.Registre.COD_STATE, _Divers.Iif_langue(Globals.Langue, "Progress", StringPool.GetString(318591), StringPool.GetString(318608))));
                this._Grid.Columns[SqlTables.Registre.COD_STATE].Width = 65;
                this._Grid.Columns[SqlTables.Registre.COD_STATE].DataPropertyName = SqlTables.Registre.COD_STATE;
            }
            // Hidden columns carry values the handlers need. _Val and ID_REGISTRE feed document
            // opening; COD_TYPE and NUM_COMMANDE give the decimals used for Reliq and QuantLiv.
            int _ColLib2 = this._Grid.Columns.Add("_Val", "_Val");
            this._Grid.Columns["_Val"].Visible = false;
            this._Grid.Columns["_Val"].DataPropertyName = "_Val";

            int _ColLib3 = this._Grid.Columns.Add(SqlTables.Registre.ID_REGISTRE, SqlTables.Registre.ID_REGISTRE);
            this._Grid.Columns[SqlTables.Registre.ID_REGISTRE].Visible = false;
            this._Grid.Columns[SqlTables.Registre.ID_REGISTRE].DataPropertyName = SqlTables.Registre.ID_REGISTRE;

            int _ColLib4 = this._Grid.Columns.Add(SqlTables.Controls.COD_TYPE, SqlTables.Controls.COD_TYPE);
            this._Grid.Columns[SqlTables.Controls.COD_TYPE].Visible = false;
            this._Grid.Columns[SqlTables.Controls.COD_TYPE].DataPropertyName = SqlTables.Controls.COD_TYPE;

            int _ColLib5 = this._Grid.Columns.Add(SqlTables.Registre.NUM_COMMANDE, SqlTables.Registre.NUM_COMMANDE);
            this._Grid.Columns[SqlTables.Registre.NUM_COMMANDE].Visible = false;
            this._Grid.Columns[SqlTables.Registre.NUM_COMMANDE].DataPropertyName = SqlTables.Registre.NUM_COMMANDE;

            int _ColLib6 = this._Grid.Columns.Add(StringPool.GetString(9782), StringPool.GetString(9782));
            this._Grid.Columns[StringPool.GetString(9782)].Visible = false;
            this._Grid.Columns[StringPool.GetString(9782)].DataPropertyName = StringPool.GetString(9782);

            // Rupture sums: Reliq is summed with the GUID_FILE and COD_TYPE columns passed as
            // extra arguments, and Qté is summed on its own.
            this._Grid.RuptureCalculationColumnsList = new List<DataGridViewColumnForRuptureCalculation>();
            this._Grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this._Grid.Columns["Reliq"], RuptureCalculations.Sum, this._Grid.Columns[SqlTables.DocumentsBlobs.GUID_FILE], this._Grid.Columns[SqlTables.Controls.COD_TYPE]));
            this._Grid.RuptureCalculationColumnsList.Add(new DataGridViewColumnForRuptureCalculation(this._Grid.Columns["Qté"], RuptureCalculations.Sum));

            // Sets the preference name and attaches the handlers only on the first load, so
            // repeated runs do not add duplicate handlers.
            if (_First)
            {
                this.Grid.PrefUserName = "G_INTERROPRO";
                this._Grid.CellFormatting += new DataGridViewCellFormattingEventHandler(this._Grid_CellFormatting);
                this.Grid.CellSuperClick += new CellSuperClickHandler(this._Grid_DoubleClick);
            }
            // Lets listeners adjust the new columns before the grid becomes visible.
            RaiseAfterColumnsCreated(this._Grid);
            this._Grid.Visible = true;
        }

        /// <summary>
        /// Bound to CellSuperClick on the first load. It acts only on button-column cells of data
        /// rows whose TYPE_MODULE, _Val, REF_AFFAIR, COD_START and ID_REGISTRE cells are not
        /// DBNull.
        /// </summary>
        private void _Grid_DoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    if (_Grid.Columns[e.ColumnIndex].Name == "_COLBTNCATCH")
                    {
                        if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.TYPE_MODULE].Value != System.DBNull.Value)
                        {
                            if (_Grid.Rows[e.RowIndex].Cells["_Val"].Value != System.DBNull.Value)
                            {
                                if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.REF_AFFAIR].Value != System.DBNull.Value)
                                {
                                    if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.COD_START].Value != System.DBNull.Value)
                                    {
                                        if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.ID_REGISTRE].Value != System.DBNull.Value)
                                        {
                                            string _Com = null;
                                            // Non-accounting rows open through ShowBillingExisting
                                            // when the pooled module check passes, or otherwise
                                            // through a FAITESCMDWITHCATCH command string.
                                            if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.TYPE_MODULE].Value.ToString() != MercatorApi.SqlTables.Mods.MOD_TORLEVIK_COMPTA)
                                            {
                                                if(_Divers.IsModuleSelnora(StringPool.GetString(811452)))
                                                { 
                                                    // The reference has the grid's RuptureChar removed
                                                    // and is padded to 5 characters, so "AB" becomes "AB
                                                    // ". The last argument is a return path: pooled
                                                    // prefix + form name + "/" + control name + "/" +
                                                    // GETCATCH.
                                                    Globals.MainInstance.ShowBillingExisting(_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.TYPE_MODULE].Value.ToString(), Convert.ToInt32(_Grid.Rows[e.RowIndex].Cells[StringPool.GetString(9782)].Value),
                                                    _Grid.Rows[e.RowIndex].Cells["_Val"].Value.ToString(), _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.REF_AFFAIR].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                    Convert.ToInt64(_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.COD_START].Value), _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.ID_REGISTRE].Value.ToString(),
                                                    StringPool.GetString(773342) + Form.Name + "/" + this.Name + "/" + DataGridViewXPro.GETCATCH);

                                                }
                                                else
                                                { 
                                                    // In this command _Val is padded to 10 characters
                                                    // and bracketed. The command is only sent at the end
                                                    // when _Com is not null.
                                                    _Com = string.Format("FAITESCMDWITHCATCH,[{0}],[{1}],{2},{3},[{4}]",
                                                            _Grid.Rows[e.RowIndex].Cells["_Val"].Value.ToString().PadRight(10),
                                                            _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.REF_AFFAIR].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                            _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.COD_START].Value,
                                                            _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.ID_REGISTRE].Value,
                                                            StringPool.GetString(773342) + Form.Name + "/" + this.Name + "/" + DataGridViewXPro.GETCATCH);
                                                }
                                            }
                                            else if (_Divers.IsModuleSelnora(MercatorApi.SqlTables.Mods.MOD_PROJECTS))
                                            {
                                                // Accounting rows open through ShowBookingExisting
                                                // when the projects module check passes. Here _Val
                                                // and the pooled column are converted to Int32, so
                                                // they must hold whole numbers.
                                                Globals.MainInstance.ShowBookingExisting(Convert.ToInt32(_Grid.Rows[e.RowIndex].Cells[StringPool.GetString(9782)].Value),
                                                    Convert.ToInt32(_Grid.Rows[e.RowIndex].Cells["_Val"].Value), _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.REF_AFFAIR].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                    Convert.ToInt64(_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.COD_START].Value), _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.ID_REGISTRE].Value.ToString(),
                                                    StringPool.GetString(773342) + Form.Name + "/" + this.Name + "/" + DataGridViewXPro.GETCATCH);
                                            }
                                            else
                                            {
                                                // The fallback command uses a pooled format string
                                                // with _Val trimmed at the end instead of padded.
                                                _Com = string.Format(StringPool.GetString(1621405),
                                                                _Grid.Rows[e.RowIndex].Cells["_Val"].Value.ToString().TrimEnd(),
                                                                _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.REF_AFFAIR].Value.ToString().Replace(DataGridViewXPro.RuptureChar, "").PadRight(5),
                                                                _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.COD_START].Value,
                                                                _Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.ID_REGISTRE].Value,
                                                                StringPool.GetString(773342) + Form.Name + "/" + this.Name + "/" + DataGridViewXPro.GETCATCH);
                                            }
                                            // The direct Show calls leave _Com null, so a command
                                            // is sent only on the two string-building paths.
                                            if (_Com != null) _Divers.DoCmdWithOpenVfpForm(_Com);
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
        /// Sets the number format per row. Reliq takes its decimals from COD_TYPE and QuantLiv from
        /// NUM_COMMANDE; 2 gives "### ### ### ##0.00", and 0 gives "### ### ### ##0" with no point.
        /// </summary>
        private void _Grid_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            if (_Grid.Columns[e.ColumnIndex].Name == "Reliq")
            {
                if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Controls.COD_TYPE].Value != System.DBNull.Value)
                {
                    int _Decimales = Convert.ToInt32(_Grid.Rows[e.RowIndex].Cells[SqlTables.Controls.COD_TYPE].Value);
                    e.CellStyle.Format = "### ### ### ##0" + MercatorApi.Api.Iif(_Decimales > 0, ".", "") + MercatorApi.Api.Replicate("0", _Decimales);
                }
            }
            if (_Grid.Columns[e.ColumnIndex].Name == "QuantLiv")
            {
                if (_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.NUM_COMMANDE].Value != System.DBNull.Value)
                {
                    int _Decimales = Convert.ToInt32(_Grid.Rows[e.RowIndex].Cells[SqlTables.Registre.NUM_COMMANDE].Value);
                    e.CellStyle.Format = "### ### ### ##0" + MercatorApi.Api.Iif(_Decimales > 0, ".", "") + MercatorApi.Api.Replicate("0", _Decimales);
                }
            }
        }

        /// <summary>
        /// Renames "_UFN" to "_Val" in the caller's own array, so the change remains after the
        /// call. columnNames needs at least two entries. Navigation is delegated to the grid with
        /// TYPE_MODULE as the extra column, and "" is returned when there is no grid.
        /// </summary>
        public string NextPrev(NextPrevDir dir, string[] columnNames)
        {
            if (this._Grid != null)
            {
                if (columnNames[1] == "_UFN")
                {
                    columnNames[1] = "_Val";
                }
                return this._Grid.NextPrev(dir, columnNames, SqlTables.Registre.TYPE_MODULE);
            }
            else return "";
        }
        #endregion
        #endregion
        #region usage
        /// <summary>
        /// Saves the grid's column layout under the preference name set on the first load.
        /// </summary>
        public void DoPrefUserSave()
        {
            if (this._Grid != null)
            {
                this._Grid.SaveColumnLayout();
            }
        }

        #endregion
        #region AfterColumnsCreated

        [Category("Torlevik")]
        [Browsable(true)]
        [Description("After all columns have been created")]
        public event AfterColumnsCreatedHandler AfterColumnsCreated;
        /// <summary>
        /// local event for after created Grid with event
        /// </summary>
        public delegate void AfterColumnsCreatedHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Sender is the grid passed in, not this control. The grid's OnStandardColumnsCreated runs
        /// after the event whether or not it has listeners.
        /// </summary>
        internal virtual void RaiseAfterColumnsCreated(DataGridViewXPro _MasterGrid)
        {
            if (this.AfterColumnsCreated != null)
            {
                this.AfterColumnsCreated(_MasterGrid, new System.EventArgs());
            }
            _MasterGrid.OnStandardColumnsCreated();
        }
        #endregion
        /// <summary>
        /// Disposes the components container before the base class cleanup.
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
        /// <summary>
        /// Builds the fixed layout: a 139-pixel panel docked left holding bottom-anchored date
        /// inputs, combo and button, and a read-only, single-select, full-row grid filling the
        /// rest, hidden until a query succeeds.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle1 = new System.Windows.Forms.DataGridViewCellStyle();
            System.Windows.Forms.DataGridViewCellStyle dataGridViewCellStyle2 = new System.Windows.Forms.DataGridViewCellStyle();
            this._Panel1 = new System.Windows.Forms.Panel();
            this.endDateInput = new MercatorDateTimeInput();
            this.startDateInput = new MercatorDateTimeInput();
            this._ButtonX1 = new DevComponents.DotNetBar.ButtonX();
            this._ComboDepot = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this._Grid = new RennoRio.GridPro.DataGridViewXPro(this.components);
            this._Panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._Grid)).BeginInit();
            this.SuspendLayout();
            // 
            // _Panel1
            // 
            this._Panel1.Controls.Add(this.endDateInput);
            this._Panel1.Controls.Add(this.startDateInput);
            this._Panel1.Controls.Add(this._ButtonX1);
            this._Panel1.Controls.Add(this._ComboDepot);
            this._Panel1.Dock = System.Windows.Forms.DockStyle.Left;
            this._Panel1.Location = new System.Drawing.Point(0, 0);
            this._Panel1.Name = "_Panel1";
            this._Panel1.Size = new System.Drawing.Size(139, 375);
            this._Panel1.TabIndex = 0;
            //
            // endDateInput
            //
            this.endDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.endDateInput.AutoAdvance = true;
            this.endDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.endDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDateInput.ButtonDropDown.Visible = true;
            this.endDateInput.CustomFormat = "dd/MM/yyyy";
            this.endDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.endDateInput.IsPopupCalendarOpen = false;
            this.endDateInput.Location = new System.Drawing.Point(19, 286);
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
            this.endDateInput.Name = "_DateTimeInput2";
            this.endDateInput.Size = new System.Drawing.Size(101, 20);
            this.endDateInput.TabIndex = 18;
            // 
            // startDateInput
            // 
            this.startDateInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.startDateInput.AutoAdvance = true;
            this.startDateInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateInput.ButtonDropDown.Visible = true;
            this.startDateInput.CustomFormat = "dd/MM/yyyy";
            this.startDateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.startDateInput.IsPopupCalendarOpen = false;
            this.startDateInput.Location = new System.Drawing.Point(19, 260);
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
            this.startDateInput.Name = "_DateTimeInput1";
            this.startDateInput.Size = new System.Drawing.Size(101, 20);
            this.startDateInput.TabIndex = 17;
            // 
            // _ButtonX1
            // 
            this._ButtonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this._ButtonX1.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._ButtonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this._ButtonX1.Location = new System.Drawing.Point(32, 342);
            this._ButtonX1.Name = "_ButtonX1";
            this._ButtonX1.Size = new System.Drawing.Size(75, 23);
            this._ButtonX1.TabIndex = 20;
            this._ButtonX1.Text = "Période";
            this._ButtonX1.Click += new System.EventHandler(this._ButtonX1_Click);
            // 
            // _ComboDepot
            // 
            this._ComboDepot.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this._ComboDepot.DisplayMember = "Text";
            this._ComboDepot.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this._ComboDepot.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._ComboDepot.FormattingEnabled = true;
            this._ComboDepot.ItemHeight = 14;
            this._ComboDepot.Location = new System.Drawing.Point(9, 314);
            this._ComboDepot.Name = "_ComboDepot";
            this._ComboDepot.Size = new System.Drawing.Size(121, 20);
            this._ComboDepot.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this._ComboDepot.TabIndex = 19;
            // 
            // _Grid
            //
            this._Grid.AllowFilter = true;
            this._Grid.AllowRupture = true;
            this._Grid.AllowUserToAddRows = false;
            this._Grid.AllowUserToDeleteRows = false;
            this._Grid.AllowUserToOrderColumns = true;
            this._Grid.BackgroundColor = System.Drawing.Color.White;
            dataGridViewCellStyle1.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleCenter;
            dataGridViewCellStyle1.BackColor = System.Drawing.SystemColors.Control;
            dataGridViewCellStyle1.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle1.ForeColor = System.Drawing.SystemColors.WindowText;
            dataGridViewCellStyle1.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle1.SelectionForeColor = System.Drawing.SystemColors.HighlightText;
            dataGridViewCellStyle1.WrapMode = System.Windows.Forms.DataGridViewTriState.True;
            this._Grid.ColumnHeadersDefaultCellStyle = dataGridViewCellStyle1;
            this._Grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            dataGridViewCellStyle2.Alignment = System.Windows.Forms.DataGridViewContentAlignment.MiddleLeft;
            dataGridViewCellStyle2.BackColor = System.Drawing.SystemColors.Window;
            dataGridViewCellStyle2.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            dataGridViewCellStyle2.ForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.SelectionBackColor = System.Drawing.SystemColors.Highlight;
            dataGridViewCellStyle2.SelectionForeColor = System.Drawing.SystemColors.ControlText;
            dataGridViewCellStyle2.WrapMode = System.Windows.Forms.DataGridViewTriState.False;
            this._Grid.DefaultCellStyle = dataGridViewCellStyle2;
            this._Grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._Grid.GridColor = System.Drawing.Color.FromArgb(((int)(((byte)(208)))), ((int)(((byte)(215)))), ((int)(((byte)(229)))));
            this._Grid.Location = new System.Drawing.Point(139, 0);
            this._Grid.MultiSelect = false;
            this._Grid.Name = "_Grid";
            this._Grid.NoColumnsClear = false;
            this._Grid.PrefUserName = null;
            this._Grid.ReadOnly = true;
            this._Grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._Grid.Size = new System.Drawing.Size(773, 375);
            this._Grid.TabIndex = 1;
            this._Grid.Visible = false;
            // 
            // ProjInterro
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this._Grid);
            this.Controls.Add(this._Panel1);
            this.Name = "ProjInterro";
            this.Size = new System.Drawing.Size(912, 375);
            this._Panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.endDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._Grid)).EndInit();
            this.ResumeLayout(false);

        }

        /// <summary>
        /// The explicit IMovableControl members forward to the inherited Control Name, Enabled,
        /// Parent and Focus.
        /// </summary>
        string RennoRio.MovableControls.Interfaces.IMovableControl.Name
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

        bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled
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

        Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent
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

        bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus()
        {
            return this.Focus();
        }

    }



}
