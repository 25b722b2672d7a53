/*
 * Lets a user count cash for each currency when opening or closing a cash drawer, and records the
 * result as a numbered journal entry in the database. ShowStatic is the entry point: it asks for a
 * drawer, checks the drawer's state, loads the currency rows, adds a one-row header table and
 * opens the form with that DataSet. On load, one denomination tab is built per currency row, in
 * front of the designer's tab bound to the header data. OkButton_Click compares each counted total
 * with a rate from Zselect_Div, and lets HandlingError subscribers or the user settle differences.
 * It then runs one SQL batch in a transaction, raises AfterValidate, prints through
 * DataSourceForReport and closes. Save_Query_Done and Save_Query_DataTable are state shared across
 * these steps: one silences the close prompt, the other carries the rates into the print.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.Text;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Dialogs2;
using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.Forms.Gescom;
using RennoRio.Forms.Gescom.GescomClasses;
using RennoRio.Interfaces;
using RennoRio.Reporting;

namespace RennoRio.Forms.Gescom
{
    public partial class GescomCashOpeningClosingForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Passed to BeforeValidate subscribers after every confirmation in OkButton_Click; setting
        /// CancelValidate to true stops the save before any SQL runs and re-enables the footer and
        /// tab strip.
        /// </summary>
        public class BeforeValidateEventArgs : EventArgs
        {
            public bool CancelValidate = false;
        }

        /// <summary>
        /// Built by OkButton_Click only after the transaction has committed, carrying the values it
        /// passes in and the piece number read back from the batch result.
        /// </summary>
        public class AfterValidateEventArgs : EventArgs
        {
            private string _Journal;
            private long _Piece;
            public AfterValidateEventArgs(string journal, long piece)
            {
                _Journal = journal;
                _Piece = piece;
            }
            public string Journal
            {
                get
                {
                    return _Journal;
                }
            }
            public long Piece
            {
                get
                {
                    return _Piece;
                }
            }
            public bool DoNotShowDialogAndHistoric = false;
        }

        /// <summary>
        /// Selects the icon, the title text, the journal, the sign value and the boolean SQL
        /// parameter that OkButton_Click sends; ShowStatic also uses it to pick the query and allow
        /// one open form per value.
        /// </summary>
        public enum GescomCashOpeningClosingEnum
        {
            Opening = 0,
            Closing = 1
        }

        public delegate void BeforeValidateEventHandler(object sender, BeforeValidateEventArgs e);
        public delegate void AfterValidateEventHandler(object sender, AfterValidateEventArgs e);

        /// <summary>
        /// _TouchMode and _Type are fixed by the constructor; _CashDrawer can later change through
        /// _CashDrawer_ValueChanged, and Zselect_Div and the save both read its current value.
        /// </summary>
        private bool _TouchMode;
        private GescomCashOpeningClosingEnum _Type;
        private int _CashDrawer;
        public bool TouchMode { get { return _TouchMode; } }
        public GescomCashOpeningClosingEnum Type { get { return _Type; } }
        public int CashDrawer { get { return _CashDrawer; } }

        /// <summary>
        /// Exposes the designer's tab strip; the save, the change check and the report data all
        /// walk its tabs to find the denomination pages.
        /// </summary>
        public RennoRio._BaseClasses.TabStrip TabStrip { get { return tabStrip; } }

        /// <summary>
        /// The DataSet built by ShowStatic. Tables[0] holds one row per currency for Load,
        /// Tables[1] row 0 supplies the save-cuts flag, and the table added last holds the single
        /// header row bound to the footer control.
        /// </summary>
        private DataSet ReminderDataSet;
        /// <summary>
        /// Set to true only after a successful save, so that IsChangedData reports no changes and
        /// the Close() at the end of OkButton_Click does not prompt.
        /// </summary>
        private bool Save_Query_Done = false;
        /// <summary>
        /// When true, each currency instruction in the save batch is rewritten to also carry the
        /// denomination text from BuildCutsText.
        /// </summary>
        private bool _SaveCuts = false;
        private bool Save_Query_With_New_Money = false;
        /// <summary>
        /// Set by Count_ValueChanged when a total is typed directly; IsChangedData treats it as an
        /// unsaved change even when no denomination cell changed.
        /// </summary>
        private bool Save_Query_Done_And_Count_Div_Changed = false;
        /// <summary>
        /// Holds the rate table from OkButton_Click only while PrintPrev runs after a save, so the
        /// printed report uses the same rates the save was checked against instead of a fresh
        /// query.
        /// </summary>
        DataTable Save_Query_DataTable = null;

        /// <summary>
        /// Builds a fresh DataSet for the report from a copy of the header table and a copy of the
        /// rate table. It adds four columns to the rate table, filled per currency, and a new
        /// detail table with one row per denomination. Returns null when no cached table exists and
        /// Zselect_Div fails.
        /// </summary>
        public DataSet DataSourceForReport
        {
            get
            {
                // Commits any pending edit in the bound header row, so the copy taken next
                // contains what the user typed.
                this.BindingContext[ReminderDataSet.Tables[StringPool.GetString(579062)]].EndCurrentEdit();
                DataSet newDataSet = new DataSet();
                newDataSet.Tables.Add(ReminderDataSet.Tables[StringPool.GetString(579062)].Copy());

                // The cached table exists only during the print that follows a save; any other
                // report request queries the rates again.
                if (Save_Query_DataTable != null)
                {
                    newDataSet.Tables.Add(Save_Query_DataTable.Copy());
                }
                else
                {
                    DataTable dt = Zselect_Div();
                    if (dt == null)
                    {
                        return null;
                    }
                    else
                    {
                        newDataSet.Tables.Add(dt.Copy());
                    }
                }
                // These four columns start empty on every row; the tab loop below fills them for
                // each currency that has a tab.
                DataColumn dc_div_id = newDataSet.Tables[StringPool.GetString(579283)].Columns.Add(StringPool.GetString(582843), typeof(string));
                DataColumn dc_coinscount = newDataSet.Tables[StringPool.GetString(579283)].Columns.Add(StringPool.GetString(307568), typeof(int));
                DataColumn dc_rate = newDataSet.Tables[StringPool.GetString(579283)].Columns.Add(StringPool.GetString(582858), typeof(float));
                DataColumn dc_money = newDataSet.Tables[StringPool.GetString(579283)].Columns.Add(StringPool.GetString(136340), typeof(float));

                DataTable new_datatable = new DataTable(StringPool.GetString(277286));
                DataColumn newdc_div_id = new_datatable.Columns.Add(StringPool.GetString(33167), typeof(string));
                DataColumn newdc_div_name = new_datatable.Columns.Add(StringPool.GetString(582873), typeof(string));
                DataColumn newdc_rate = new_datatable.Columns.Add(StringPool.GetString(26571), typeof(int));
                DataColumn newdc_amount = new_datatable.Columns.Add(StringPool.GetString(582888), typeof(string));
                DataColumn newdc_money = new_datatable.Columns.Add(StringPool.GetString(582903), typeof(int));
                DataColumn newdc_total_money = new_datatable.Columns.Add(StringPool.GetString(1450), typeof(double));
                newDataSet.Tables.Add(new_datatable);

                // Each denomination tab is matched to a rate row by the panel's Name, which Load
                // set to the currency's id value.
                foreach (TabItem c in TabStrip.Tabs)
                {
                    if (c.AttachedControl is GescomCashOpeningClosingCoupures)
                    {
                        GescomCashOpeningClosingCoupures page = (GescomCashOpeningClosingCoupures)c.AttachedControl;
                        DataRow[] rows = newDataSet.Tables[StringPool.GetString(579283)].Select(string.Format(StringPool.GetString(579768), Api.UnquoteSql(page.Name)));
                        // When the query returned no row for this currency, a new row is added;
                        // the object array is taken by column position, covering the queried
                        // columns first and then the four added ones.
                        if (rows.Length == 0)
                        {
                            newDataSet.Tables[StringPool.GetString(579283)].Rows.Add(new object[] { page.Name, 0, c.Text, page.Decimals, page.PendingAmount, Math.Round(page.DenominationPanel.TotalInput.Value, 2) });
                        }
                        else
                        {
                            rows[0][StringPool.GetString(582843)] = c.Text;
                            rows[0][StringPool.GetString(582858)] = page.PendingAmount;
                            rows[0][StringPool.GetString(307568)] = page.Decimals;
                            rows[0][StringPool.GetString(136340)] = Math.Round(page.DenominationPanel.TotalInput.Value, 2);
                        }

                        // One detail row per denomination. The last value is the product of two
                        // CutsTable columns, so a row holding 3 and 20 gives 60.
                        foreach (DataRow row in page.DenominationPanel.CutsTable.Rows)
                        {
                            DataRow newrow = new_datatable.Rows.Add(new object[] { page.Name, c.Text, page.Decimals, row[StringPool.GetString(582888)], row[StringPool.GetString(1450)], Convert.ToDouble(row[StringPool.GetString(1450)]) * Convert.ToDouble(row[StringPool.GetString(582906)]) });
                        }
                    }
                }
                // Rows matching the filter expression are dropped after filling, because setting
                // PrimaryKey below throws if any remaining row has a null or duplicate key value.
                foreach (DataRow acdescription in newDataSet.Tables[StringPool.GetString(579283)].Select(StringPool.GetString(582929)))
                {
                    newDataSet.Tables[StringPool.GetString(579283)].Rows.Remove(acdescription);
                }

                newDataSet.Tables[StringPool.GetString(579283)].Columns[StringPool.GetString(33167)].AllowDBNull = false;
                newDataSet.Tables[StringPool.GetString(579283)].PrimaryKey = new DataColumn[] { newDataSet.Tables[StringPool.GetString(579283)].Columns[StringPool.GetString(33167)] };
                newDataSet.Tables[StringPool.GetString(277286)].Columns[StringPool.GetString(33167)].AllowDBNull = false;

                return newDataSet;
            }
        }

        /// <summary>
        /// Two report parameters: the type name, either "Opening" or "Closing", and the form's
        /// current title, which holds the date and time set by
        /// GescomCashDepositBankRemittingPied_BankRemittingAfterSelected.
        /// </summary>
        public Dictionary<string, Object> ParametersForReport
        {
            get
            {
                Dictionary<string, Object> hash = new Dictionary<string, Object>();
                hash.Add(StringPool.GetString(582960), Type.ToString());
                hash.Add(StringPool.GetString(583005), Text);
                return hash;
            }
        }

        /// <summary>
        /// Tells the reporting layer which standard report belongs to this form.
        /// </summary>
        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                return StandardPrintableFormEnum.CashOpeningClosing;
            }
        }

        /// <summary>
        /// When a grid has focus, its pending edit is flushed first, so the report data read
        /// afterwards includes the cell being edited.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            if (this.ActiveControl is RennoRio.GridPro.DataGridViewXPro)
            {
                ((RennoRio.GridPro.DataGridViewXPro)this.ActiveControl).EndEditForFlush(CancelButton);
            }
            ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        /// <summary>
        /// Built once for each currency whose rounded difference is non-zero. Error holds the
        /// rounded difference, MaxError the page's PendingAmount, and PictDev the display picture
        /// used when formatting amounts.
        /// </summary>
        public class HandlingErrorEventArgs : EventArgs
        {
            private string _idDev;
            private string _nomDev;
            private string _pictDev;
            private double _error;
            private double _maxError;
            private GescomCashOpeningClosingCoupures _page;

            /// <summary>
            /// Defaults to AcceptAndContinue, the enum's zero value, so a subscriber that never
            /// sets it makes OkButton_Click accept the difference without any prompt.
            /// </summary>
            public HandlingErrorEnum Action;

            public HandlingErrorEventArgs(string idDev, string nomDev, string pictDev, double error, double maxError, GescomCashOpeningClosingCoupures page)
            {
                _idDev = idDev;
                _nomDev = nomDev;
                _pictDev = pictDev;
                _error = error;
                _maxError = maxError;
                _page = page;
            }
            public string IdDev
            {
                get
                {
                    return _idDev;
                }
            }

            public string NomDev
            {
                get
                {
                    return _nomDev;
                }
            }

            public string PictDev
            {
                get
                {
                    return _pictDev;
                }
            }

            public double Error
            {
                get
                {
                    return _error;
                }
            }

            public double MaxError
            {
                get
                {
                    return _maxError;
                }
            }

            public GescomCashOpeningClosingCoupures page
            {
                get
                {
                    return _page;
                }
            }
        }

        public delegate void HandlingErrorHandler(object sender, HandlingErrorEventArgs e);

        /// <summary>
        /// Decides what OkButton_Click does with a difference. AcceptAndContinue skips the built-in
        /// check, and CancelSave aborts before anything is disabled.
        /// ShowErrorWithoutAmountInAnswerYesNo asks only when the difference exceeds the tolerance
        /// and shows the tolerance. ShowErrorWithAmountInAnswerYesNo always asks and shows the
        /// difference.
        /// </summary>
        public enum HandlingErrorEnum
        {
            AcceptAndContinue = 0,
            CancelSave = 1,
            ShowErrorWithAmountInAnswerYesNo = 2,
            ShowErrorWithoutAmountInAnswerYesNo = 3
        }

        /// <summary>
        /// BeforeValidate can veto the save, AfterValidate runs after commit, and HandlingError
        /// overrides the built-in difference check; each is raised only when it has subscribers.
        /// </summary>
        public event BeforeValidateEventHandler BeforeValidate;
        public event AfterValidateEventHandler AfterValidate;
        public event HandlingErrorHandler HandlingError;

        /// <summary>
        /// Takes the DataSet built by ShowStatic and keeps it as ReminderDataSet. The flag is read
        /// before InitializeComponent, and touch mode requires version 860 or later, a touch screen
        /// and a per-user setting.
        /// </summary>
        internal GescomCashOpeningClosingForm(GescomCashOpeningClosingEnum type, int drawer, DataSet UsersCash)
            : base(StringPool.GetString(216750) + type.ToString())
        {
            _Type = type;
            _CashDrawer = drawer;
            ReminderDataSet = UsersCash;
            // Needs Tables[1] to contain at least one row; Convert.ToBoolean throws on a DBNull
            // value, so the column must hold a value.
            _SaveCuts = Convert.ToBoolean(UsersCash.Tables[1].Rows[0][StringPool.GetString(585703)]);
            InitializeComponent();
            _TouchMode = Globals.VersionNumber >= 860 ? (Globals.TouchScreen ? Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(585752)]) : false) : false;
            // Docking the footer control and registering it for touch handling are skipped while
            // the designer hosts the form.
            if (!Globals.DesignModeFlag)
            {
                this.MinimumSize = new Size(500, 400);
                GescomCashDepositBankRemittingPied.Dock = DockStyle.Fill;
                TouchControls.Add(GescomCashDepositBankRemittingPied);
            }
            if (type == GescomCashOpeningClosingEnum.Opening)
                this.Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(585763)));
            else
                this.Icon = new Icon(System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(585884)));

            if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(586007)) || Globals.ParamsMap[StringPool.GetString(586007)] == StringPool.GetString(10951))
                Save_Query_With_New_Money = false;
            // In touch mode both the normal and the selected tab fonts are enlarged to 14.25
            // points.
            if (TouchMode)
            {
                TabStrip.Font = new Font(StringPool.GetString(21598), 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
                TabStrip.SelectedTabFont = new Font(StringPool.GetString(21598), 14.25F, FontStyle.Regular, GraphicsUnit.Point, ((Byte)(0)));
            }
        }

        /// <summary>
        /// Builds the denomination tabs, wires the footer control, picks the first tab to show and
        /// finally runs an optional load customizer.
        /// </summary>
        private void GescomCashOpeningClosingForm_Load(object sender, EventArgs e)
        {
            TabItem SelectAfter = null;

            // Each tab is inserted at index 0, so tabs appear in reverse row order ahead of the
            // designer's tab; currency rows A then B give tabs B, A, then the converted-money tab.
            foreach (DataRow Money in ReminderDataSet.Tables[0].Rows)
            {
                GescomCashOpeningClosingCoupures CoupuresPanel = new GescomCashOpeningClosingCoupures();
                CoupuresPanel.Name = Money[StringPool.GetString(4610)].ToString();
                CoupuresPanel.Dock = DockStyle.Fill;
                CoupuresPanel.InitializeCoupures(Money[StringPool.GetString(578768)].ToString(), Money[StringPool.GetString(17453)].ToString(), Convert.ToInt32(Money[StringPool.GetString(70284)]), Convert.ToDouble(Money[StringPool.GetString(578785)]));
                Controls.Add(CoupuresPanel);

                // The total is made editable so a sum can be typed directly. Count_ValueChanged
                // records such edits, and pressing Enter in an editable total only moves focus to
                // the save button without clicking it.
                CoupuresPanel.DenominationPanel.TotalInput.ReadOnly = false;
                CoupuresPanel.DenominationPanel.TotalInput.ValueChanged += Count_ValueChanged;
                CoupuresPanel.DenominationPanel.TotalInput.KeyDown += ((obj, evt) =>
                    {
                        var input = (BindableDoubleInput)obj;
                        if (!input.ReadOnly)
                        {
                            if (evt.KeyCode == Keys.Enter)
                            {
                              var focused =  saveButton.Focus();
                            }
                        }
                    }
                );

                CoupuresPanel.DenominationPanel.TitleLabel.Text = StringPool.GetString(578800) + CoupuresPanel.DenominationPanel.TitleLabel.Text;

                TabItem Pane = new TabItem(components);
                Pane.Text = Money[StringPool.GetString(17453)].ToString();
                Pane.AttachedControl = CoupuresPanel;
                TabStrip.Tabs.Insert(0, Pane);
                Pane.CloseButtonVisible = false;
                
                if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669))
                {
                    Pane.DarkBorderColor = Color.Gray;
                    Pane.BackColor = Color.White;
                }

                // The tab whose currency id equals the configured parameter value is selected
                // after the loop; if several rows match, the last one wins.
                if (Money[StringPool.GetString(4610)].ToString() == Globals.ParamsMap[StringPool.GetString(67324)])
                {
                    SelectAfter = Pane;
                }
                // Every page starts hidden; only the control of the tab selected below is made
                // visible, and the strip then handles switching through AutoSelectAttachedControl.
                CoupuresPanel.Visible = false;
                TouchControls.Add(CoupuresPanel);
            }

            TabPageConvertedMoney.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578803), StringPool.GetString(578816), StringPool.GetString(578833)); TabPageConvertedMoney.CloseButtonVisible = false;
            if (Globals.StyleName == StringPool.GetString(5658) || Globals.StyleName == StringPool.GetString(5669))
            {
                TabPageConvertedMoney.DarkBorderColor = Color.Gray;
                TabPageConvertedMoney.BackColor = Color.White;
            }
            // The handler is also called directly once after binding, so the title carries the
            // date and time before any binding event fires.
            GescomCashDepositBankRemittingPied.BindingValidated += new EventHandler(GescomCashDepositBankRemittingPied_BankRemittingAfterSelected);
            GescomCashDepositBankRemittingPied.BindData(ReminderDataSet, true);
            GescomCashDepositBankRemittingPied_BankRemittingAfterSelected(null, null);
            // The drawer count and its error label are shown only when Save_Query_With_New_Money
            // is set. That flag also decides, when cash access control is off, whether changing
            // the count changes _CashDrawer.
            GescomCashDepositBankRemittingPied.errorLabel.Visible = Save_Query_With_New_Money;
            GescomCashDepositBankRemittingPied.CountInput.Visible = Save_Query_With_New_Money;
            GescomCashDepositBankRemittingPied.CountInput.Increment = 1;
            GescomCashDepositBankRemittingPied.CountInput.MinValue = 0;

            // With cash access control on, the drawer count and the date are locked, so the drawer
            // and date chosen in ShowStatic are the ones saved.
            if (Globals.CashAccessControl)
            {
                GescomCashDepositBankRemittingPied.CountInput.Enabled = false;
                GescomCashDepositBankRemittingPied.DateBox.ReadOnly = true;
            }
            else if (Save_Query_With_New_Money)
            {
                GescomCashDepositBankRemittingPied.CountInput.ValueChanged += new EventHandler(_CashDrawer_ValueChanged);
            }

            // Without a currency that matches the parameter, the first tab is selected, which is
            // the currency from the last data row.
            if (SelectAfter != null)
            {
                TabStrip.SelectedTab = SelectAfter;
            }
            else
            {
                TabStrip.SelectedTab = TabStrip.Tabs[0];
            }
            TabStrip.SelectedTab.AttachedControl.Visible = true;

            // Runs only when the customizer implements the load interface, after all tabs and
            // bindings exist, so it can change anything built above.
            if (Globals.MainInstance.Customizer != null)
                if (Globals.MainInstance.Customizer is ICustomizers.IFormLoadCustomizer)
                {
                    ICustomizers.IFormLoadCustomizer myCustomizer = (ICustomizers.IFormLoadCustomizer)Globals.MainInstance.Customizer;
                    myCustomizer.FormLoadCustomize(this);
                }
        }

        /// <summary>
        /// Queries the rate rows for the current drawer, using an integer taken from the parameters
        /// map and the current _CashDrawer. Returns null when the query fails; otherwise it renames
        /// the first table to the name DataSourceForReport looks up.
        /// </summary>
        private DataTable Zselect_Div()
        {
            DataSet res = MercatorApi.Api.Zselect(Globals.RepDataValue, StringPool.GetString(579071), new MercatorSqlParam(StringPool.GetString(579239), MercatorApi.Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(579262)])), new MercatorSqlParam(StringPool.GetString(245678), _CashDrawer));
            if (res == null)
                return null;
            else
            {
                Api.TrimEndDataTable(res.Tables[0]);
                res.Tables[0].TableName = StringPool.GetString(579283);
                return res.Tables[0];
            }
        }

        /// <summary>
        /// Runs when a denomination total changes. Changes made while the panel updates its own
        /// total are ignored, so only typed totals count. A non-zero typed total locks the panel,
        /// and zero unlocks it; 0.000001 rounds to 0 at five decimals and so stays unlocked.
        /// </summary>
        private void Count_ValueChanged(object sender, EventArgs e)
        {
            BindableDoubleInput input = (BindableDoubleInput)sender;
            // The input is expected to sit two levels below its panel; without both parents it is
            // ignored instead of failing the cast.
            if ( input.Parent == null || input.Parent.Parent == null)
            {
                return;
            }
            CoupuresPanel coupuresPanel = (CoupuresPanel)input.Parent.Parent;
            if( coupuresPanel.UpdatingTotal)
            {
                return;
            }
            coupuresPanel.IsReadOnly = Math.Round(input.Value, 5) != 0;
            Save_Query_Done_And_Count_Div_Changed = true;
        }

        /// <summary>
        /// Switches the drawer used by Zselect_Div and by the save's drawer parameter to the value
        /// now in the count input.
        /// </summary>
        private void _CashDrawer_ValueChanged(object sender, EventArgs e)
        {
            BindableIntegerInput bindableIntegerInput = (BindableIntegerInput)sender;
            _CashDrawer = bindableIntegerInput.Value;
        }
        
        /// <summary>
        /// Sets the title to the localized opening or closing text, followed by the bound date and
        /// time with a separator before each, so the title follows edits to either box.
        /// </summary>
        private void GescomCashDepositBankRemittingPied_BankRemittingAfterSelected(object sender, EventArgs e)
        {
            if (Type == GescomCashOpeningClosingEnum.Opening)
            {
                Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578842), StringPool.GetString(578885), StringPool.GetString(578912));
            }
            else
            {
                Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578951), StringPool.GetString(578994), StringPool.GetString(579023));
            }
            Text += StringPool.GetString(5243) + GescomCashDepositBankRemittingPied.DateBox.Value.ToShortDateString() + StringPool.GetString(5243) + GescomCashDepositBankRemittingPied.TimeBox.Value;
        }

        /// <summary>
        /// Keeps both buttons anchored to the right edge: a form 675 wide places Cancel at 390 and
        /// save at 522, leaving 12 pixels between the two 120-wide buttons.
        /// </summary>
        private void GescomCashOpeningClosingForm_Resize(object sender, EventArgs e)
        {
            CancelButton.Left = Width - 285;
            saveButton.Left = Width - 153;
        }

        /// <summary>
        /// Reports no change after a save or while the save button is disabled. Otherwise it
        /// returns true for a typed total, a modified header row, or any denomination grid whose
        /// cells changed.
        /// </summary>
        private Boolean IsChangedData()
        {
            if (Save_Query_Done || !saveButton.Enabled)
                return false;
            // The header table always has exactly one row. ShowStatic accepted it as unchanged, so
            // a Modified state here comes only from later edits through the binding.
            if (Save_Query_Done_And_Count_Div_Changed || ReminderDataSet.Tables[StringPool.GetString(579062)].Rows[0].RowState == DataRowState.Modified)
                return true;
            foreach (TabItem c in TabStrip.Tabs)
            {
                if (c.AttachedControl is GescomCashOpeningClosingCoupures)
                {
                    GescomCashOpeningClosingCoupures page = (GescomCashOpeningClosingCoupures)c.AttachedControl;
                    if (page.DenominationPanel.CellChanged)
                        return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Also runs for the Close() calls in OkButton_Click, where IsChangedData returns false in
        /// both cases, so no prompt appears there.
        /// </summary>
        private void GescomCashOpeningClosingForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (IsChangedData())
            {
                if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
                {
                    e.Cancel = true;
                }
            }
        }

        private void GescomCashOpeningClosingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (Globals.MainInstance.Customizer != null)
                if (Globals.MainInstance.Customizer is ICustomizers.IFormClosedCustomizer)
                {
                    ICustomizers.IFormClosedCustomizer myCustomizer = (ICustomizers.IFormClosedCustomizer)Globals.MainInstance.Customizer;
                    myCustomizer.FormClosedCustomize(this);
                }
        }

        private void CancelButton_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Validates each currency's counted total against its rate, confirms with the user, and
        /// runs the save batch in one transaction. It then raises AfterValidate, prints and closes;
        /// any refusal or failure returns with the form still open.
        /// </summary>
        private void OkButton_Click(object sender, EventArgs e)
        {
            // When nothing changed the user already confirmed once here, so the final confirmation
            // before saving is skipped.
            bool already_confirmed = false;
            if (!IsChangedData())
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(579296), StringPool.GetString(579448), StringPool.GetString(579594))))
                {
                    Close();
                    return;
                }
                already_confirmed = true;
            }

            // Rates are read fresh for the current drawer; a failed query aborts before any
            // control is disabled.
            DataTable convert = Zselect_Div();
            if (convert == null)
                return;
            foreach (TabItem c in TabStrip.Tabs)
            {
                if (c.AttachedControl is GescomCashOpeningClosingCoupures)
                {
                    GescomCashOpeningClosingCoupures page = (GescomCashOpeningClosingCoupures)c.AttachedControl;

                    // Without a rate row the rate is 0, so the whole counted total counts as the
                    // difference.
                    DataRow[] rows = convert.Select(string.Format(StringPool.GetString(579768), Api.UnquoteSql(page.Name)));
                    double rate;
                    if (rows.Length == 0)
                        rate = 0; //0 rate
                    else
                        rate = Convert.ToDouble(rows[0][StringPool.GetString(457709)]);

                    // The counted total minus the expected rate, rounded to Decimals
                    // decimals, is what gets saved per currency. For example, a count of 105.50
                    // against a rate of 100 with 2 decimals gives a saved value of 5.50.
                    page.SavedValue = Math.Round(page.DenominationPanel.TotalInput.Value - rate, page.Decimals);
                    
                    // Builds the display picture from a base part, a decimal part added only when
                    // Decimals is above 0, and one character repeated Decimals times; Decimals 0
                    // leaves only the base part.
                    String showed_before_after = StringPool.GetString(392015) + Api.Iif((page.Decimals > 0), StringPool.GetString(4744), "") + Api.Replicate(StringPool.GetString(4747), page.Decimals);

                    // A difference that rounds to zero at the page's decimals needs no check; a
                    // count of 100.004 against 100 with two decimals passes.
                    if (Math.Round(page.DenominationPanel.TotalInput.Value - rate, page.Decimals) != 0)
                    {
                        // When a subscriber is attached, its Action replaces the built-in check
                        // for this currency, except ShowErrorWithoutAmountInAnswerYesNo within
                        // tolerance, which falls through to a check that then cannot trigger.
                        if (HandlingError != null)
                        {
                            HandlingErrorEventArgs args = new HandlingErrorEventArgs(page.Name, c.Text, showed_before_after, Math.Round(page.DenominationPanel.TotalInput.Value - rate, page.Decimals), page.PendingAmount, page);
                            HandlingError(this, args);
                            if (args.Action == HandlingErrorEnum.CancelSave)
                                return;
                            else if (args.Action == HandlingErrorEnum.AcceptAndContinue)
                                continue;
                            else if (args.Action == HandlingErrorEnum.ShowErrorWithoutAmountInAnswerYesNo)
                            {
                                // Only differences beyond the tolerance are asked about: -3.5
                                // against a PendingAmount of 2 asks, while -1.5 continues to the
                                // built-in check, which also passes it.
                                if (Math.Abs(Math.Round(page.DenominationPanel.TotalInput.Value - rate, page.Decimals)) > page.PendingAmount)
                                {
                                    if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(579793), StringPool.GetString(579943), StringPool.GetString(580087)), Api.Transform(page.PendingAmount, showed_before_after) + StringPool.GetString(5243) + c.Text)))
                                        continue;
                                    else
                                        return;
                                }
                            }
                            else if (args.Action == HandlingErrorEnum.ShowErrorWithAmountInAnswerYesNo)
                            {
                                if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(580251), StringPool.GetString(580381), StringPool.GetString(580511)), Api.Transform(page.DenominationPanel.TotalInput.Value - rate, showed_before_after) + StringPool.GetString(5243) + c.Text)))
                                    continue;
                                else
                                    return;
                            }
                        }

                        // Built-in tolerance check: a count of 102.30 against a rate of 100 gives
                        // 2.30, above a PendingAmount of 2. The user flag picks the message with
                        // the tolerance or with the difference, and a refusal selects that tab and
                        // stops the save.
                        if (Math.Abs(Math.Round(page.DenominationPanel.TotalInput.Value - rate, page.Decimals)) > page.PendingAmount)
                        {
                            if (Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(580655)]) && !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(579793), StringPool.GetString(579943), StringPool.GetString(580087)), Api.Transform(page.PendingAmount, showed_before_after) + StringPool.GetString(5243) + c.Text)) ||
                                !Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(580655)]) && !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(580251), StringPool.GetString(580381), StringPool.GetString(580511)), Api.Transform(page.DenominationPanel.TotalInput.Value - rate, showed_before_after) + StringPool.GetString(5243) + c.Text)))
                            {
                                TabStrip.SelectedTab = c;
                                return;
                            }
                        }
                    }
                }
            }
            // Final confirmation before saving, skipped when the user already confirmed the
            // unchanged save above.
            if (!already_confirmed && !Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
                return;

            // The footer and tabs are disabled during the save; each early return below re-enables
            // them before returning.
            FooterPanel.Enabled = false;
            TabStrip.Enabled = false;

            if (BeforeValidate != null)
            {
                BeforeValidateEventArgs args = new BeforeValidateEventArgs();
                BeforeValidate(this, args);
                if (args.CancelValidate)
                {
                    FooterPanel.Enabled = true;
                    TabStrip.Enabled = true;
                    return;
                }
            }
            // The journal depends on the type and is used both for the piece lookup and the later
            // command that runs with the piece number.
            string jpurnal = _Type == GescomCashOpeningClosingEnum.Closing ? StringPool.GetString(580691) : StringPool.GetString(580670);
            // The header row's date is used for the piece lookup through TunnelInstance and is
            // also sent as a command parameter.
            DateTime date = Convert.ToDateTime(ReminderDataSet.Tables[StringPool.GetString(579062)].Rows[0][StringPool.GetString(33195)]);

            // Assembles one SQL batch: a header part that either takes a piece value from
            // TunnelInstance or is built from database settings, then one instruction per
            // currency, then a closing part.
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(StringPool.GetString(580712));
            if (Globals.TunnelInstance != null)
                sb.AppendFormat(StringPool.GetString(580767), Globals.TunnelInstance.EvalInt64(string.Format(StringPool.GetString(580804), jpurnal, date.Day.ToString().PadLeft(2, '0'), date.Month.ToString().PadLeft(2, '0'), date.Year)));
            else
            {
                sb.AppendLine(StringPool.GetString(580871));
                sb.AppendLine(StringPool.GetString(580968));
                sb.AppendFormat(StringPool.GetString(581021), Globals.DatabaseNameValue + StringPool.GetString(26478), Globals.FiscalYearOffset, Globals.ParamsMap[StringPool.GetString(81408)] == StringPool.GetString(10951) ? StringPool.GetString(4747) : StringPool.GetString(81429), jpurnal);
                sb.AppendLine(StringPool.GetString(581118));
                sb.AppendLine(StringPool.GetString(581201));
                // Replaces a placeholder in the batch text with a fixed prefix followed by the
                // lower-cased value returned by Api.Ident.
                sb.Replace(StringPool.GetString(581252), StringPool.GetString(581281) + Api.Ident().ToLower());
            }
            sb.AppendLine(StringPool.GetString(5503));

            // A separate Api.Ident value is sent to the batch as a parameter.
            string ids = Api.Ident();
            foreach (TabItem c in TabStrip.Tabs)
            {
                if (c.AttachedControl is GescomCashOpeningClosingCoupures)
                {
                    GescomCashOpeningClosingCoupures page = (GescomCashOpeningClosingCoupures)c.AttachedControl;
                    string instr = StringPool.GetString(581312);
                    // Each currency instruction is built with its currency id and its SavedValue,
                    // the rounded difference computed in the check loop.
                    instr += string.Format(StringPool.GetString(581584), Api.UnquoteSql(page.Name), page.SavedValue);

                    // When _SaveCuts is set, two substitutions in the instruction add the
                    // denomination text returned by BuildCutsText.
                    if (_SaveCuts)
                    {
                        instr = instr.Replace(StringPool.GetString(581830), StringPool.GetString(581849)).Replace(StringPool.GetString(581886), string.Format(StringPool.GetString(581907), Api.UnquoteSql(page.DenominationPanel.BuildCutsText())));
                    }

                    sb.AppendLine(instr);
                }
            }

            sb.AppendLine(StringPool.GetString(5503));
            sb.AppendLine(StringPool.GetString(581940));
            sb.AppendLine(StringPool.GetString(582112));
            sb.AppendLine(StringPool.GetString(582278));
            sb.AppendLine(StringPool.GetString(582293));
            sb.AppendLine(StringPool.GetString(5503));
            sb.AppendLine(StringPool.GetString(582463));

            // Sent as a command parameter and also passed as the first value of
            // AfterValidateEventArgs.
            string sign = _Type == GescomCashOpeningClosingEnum.Closing ? StringPool.GetString(582512) : StringPool.GetString(582523);
            long piece = 0;

            // Without a connection the save aborts with the controls re-enabled and nothing
            // written.
            using (MercatorSqlConnection sqlconn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (sqlconn.Connection == null)
                {
                    FooterPanel.Enabled = true;
                    TabStrip.Enabled = true;
                    return;
                }

                // The transaction and the command share one connection, so the batch and the
                // optional follow-up command commit or roll back together.
                using (SqlTransaction transaction1 = sqlconn.Connection.BeginTransaction())
                using (SqlCommand sqlCommand = new SqlCommand(sb.ToString(), sqlconn.Connection, transaction1))
                {
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(30963), ids).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(58946), sign).SqlDbType = SqlDbType.Char;
                    SqlParameter ParamDate = sqlCommand.Parameters.AddWithValue(StringPool.GetString(94209), date);
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(245631), ReminderDataSet.Tables[StringPool.GetString(579062)].Rows[0][StringPool.GetString(70131)]).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(117803), Globals.UserIdValue).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(171083), ReminderDataSet.Tables[StringPool.GetString(579062)].Rows[0][StringPool.GetString(1892)]).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(245657), ReminderDataSet.Tables[StringPool.GetString(579062)].Rows[0][StringPool.GetString(30407)]).SqlDbType = SqlDbType.Char;
                    sqlCommand.Parameters.AddWithValue(StringPool.GetString(244777), System.Environment.MachineName).SqlDbType = SqlDbType.Char;
                    // The parameter value and the drawer are the same ones Zselect_Div used, so
                    // the save targets the drawer whose rates were checked, including a drawer
                    // changed through the count input.
                    SqlParameter ParamCloseQuery = sqlCommand.Parameters.AddWithValue(StringPool.GetString(579239), MercatorApi.Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(579262)]));
                    SqlParameter ParamCashdrawer = sqlCommand.Parameters.AddWithValue(StringPool.GetString(245678), _CashDrawer);
                    SqlParameter ParamOUVERTURECLOTURE = sqlCommand.Parameters.AddWithValue(StringPool.GetString(582532), _Type == GescomCashOpeningClosingEnum.Opening);

                    // A customizer implementing the command interface can change the command text
                    // or parameters just before it runs.
                    if (Globals.MainInstance.Customizer != null)
                        if (Globals.MainInstance.Customizer is ICustomizers.ISqlCommandUpdater)
                        {
                            ICustomizers.ISqlCommandUpdater myCustomizer = (ICustomizers.ISqlCommandUpdater)Globals.MainInstance.Customizer;
                            myCustomizer.SqlCommandUpdate(sqlCommand, this);
                        }

                    // A null result means the batch failed; the transaction is rolled back and the
                    // form stays open and enabled.
                    DataSet res = MercatorApi.Api.Zselect(sqlconn.Connection, sqlCommand);

                    if (res == null)
                    {
                        Api.SafeRollback(transaction1);
                        FooterPanel.Enabled = true;
                        TabStrip.Enabled = true;
                        return;
                    }

                    // The piece number is read from the first row of the first result table.
                    piece = Convert.ToInt64(res.Tables[0].Rows[0][StringPool.GetString(62046)]);

                    // With TunnelInstance the piece is also sent as a command, followed by a
                    // second statement in the same transaction; the parameters are cleared first
                    // so none from the batch are sent with the new text.
                    if (Globals.TunnelInstance != null)
                    {
                        Globals.TunnelInstance.DoCmd(string.Format(StringPool.GetString(582543), jpurnal, piece), true);
                        sqlCommand.Parameters.Clear();
                        sqlCommand.CommandText = StringPool.GetString(582588);
                        sqlCommand.Parameters.AddWithValue(StringPool.GetString(1844), piece.ToString()).SqlDbType = SqlDbType.Char;
                        sqlCommand.Parameters.AddWithValue(StringPool.GetString(582822), jpurnal).SqlDbType = SqlDbType.Char;
                        MercatorApi.Api.SqlExec(sqlCommand);
                    }
                    MercatorApi.Api.SafeCommit(transaction1);
                }
            }

            // Raised only after commit, so subscribers see a piece that is already stored.
            if (AfterValidate != null)
            {
                AfterValidate(this, new AfterValidateEventArgs(sign, piece));
            }

            // The rate table is cached only for this print and cleared afterwards, so later report
            // requests query the rates again.
            Save_Query_DataTable = convert;
            PrintPrev(PrintPrevEnum.Print);
            Save_Query_DataTable = null;

            // Set before Close() so FormClosing sees no changes and closes without asking.
            Save_Query_Done = true;
            FooterPanel.Enabled = true;
            TabStrip.Enabled = true;

            Close();
        }

        /// <summary>
        /// Opens the form for the given type, activating an existing one for the same type instead
        /// of opening a second. It asks for the drawer, runs the state query and builds the DataSet
        /// the constructor expects.
        /// </summary>
        public static void ShowStatic(GescomCashOpeningClosingEnum type)
        {
            // Does nothing on versions below 860; the constructor's touch-mode test uses the same
            // version number.
            if (Globals.VersionNumber < 860)
                return;

            // The parameter key is required because Zselect_Div and the save both read it; without
            // it a stop message is shown.
            if (!Globals.ParamsMap.ContainsKey(StringPool.GetString(579262)))
            {
                Dialogs.Stop(StringPool.GetString(583056));
                return;
            }
            foreach (System.Windows.Forms.Form form in System.Windows.Forms.Application.OpenForms)
            {
                if (form is GescomCashOpeningClosingForm)
                {
                    if (((GescomCashOpeningClosingForm)form).Type == type)
                    {
                        if (ComInteropSharedThead.Tools.Instance != null)
                            ComInteropSharedThead.Tools.Instance.ActivateForm(form);
                        else
                            form.Activate();
                        return;
                    }
                }
            }

            // AskTir returns -1 when no drawer is chosen, which ends here.
            int Drawer = Dialogs.AskTir(false);
            if (Drawer == -1)
                return;

            DateTime date;
            string HDate;
            // A fixed moment replaces the clock. HDate is the zero-padded hour and minute with a
            // separator between them, so 9:05 gives "09", the separator, then "05".
            if (Globals.MomentFixedValue != DateTime.MinValue)
            {
                date = Globals.MomentFixedValue.Date;
                HDate = Globals.MomentFixedValue.Hour.ToString().PadLeft(2, '0') + StringPool.GetString(70254) + Globals.MomentFixedValue.Minute.ToString().PadLeft(2, '0');
            }
            else
            {
                date = DateTime.Today;
                HDate = DateTime.Now.Hour.ToString().PadLeft(2, '0') + StringPool.GetString(70254) + DateTime.Now.Minute.ToString().PadLeft(2, '0');
            }

            // The query text is made of a common start, a type-specific middle and a common end.
            string instrName = StringPool.GetString(583115);
            if (type == GescomCashOpeningClosingEnum.Opening)
                instrName += StringPool.GetString(583156);
            else
                instrName += StringPool.GetString(583610);
            instrName += StringPool.GetString(583719);

            DataSet res = MercatorApi.Api.Zselect(Globals.RepDataValue, instrName, new MercatorSqlParam(StringPool.GetString(94209), date), new MercatorSqlParam(StringPool.GetString(584441), Drawer));
            if (res == null)
                return;

            string ErrorMessage = null;
            // A false flag in the first table's first row means the drawer is not in the expected
            // state. The message depends on the type and on whether the drawer is above 0 or equal
            // to 0, and opening messages add the date from the fourth table.
            if (Convert.ToBoolean(res.Tables[0].Rows[0][StringPool.GetString(584464)]) == false)
            {
                if (Drawer > 0 && type == GescomCashOpeningClosingEnum.Opening)
                {
                    ErrorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(584473), StringPool.GetString(584546), StringPool.GetString(584601)), Drawer);
                    ErrorMessage += string.Format(StringPool.GetString(584678), Convert.ToDateTime(res.Tables[3].Rows[0][0]).ToShortDateString());
                }
                else if (Drawer > 0 && type == GescomCashOpeningClosingEnum.Closing)
                {
                    ErrorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(584697), StringPool.GetString(584762), StringPool.GetString(584821)), Drawer);
                }
                else if (Drawer == 0 && type == GescomCashOpeningClosingEnum.Opening)
                {
                    ErrorMessage = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(584900), StringPool.GetString(584969), StringPool.GetString(585010)) + string.Format(StringPool.GetString(584678), Convert.ToDateTime(res.Tables[3].Rows[0][0]).ToShortDateString());
                }
                else if (Drawer == 0 && type == GescomCashOpeningClosingEnum.Closing)
                {
                    ErrorMessage = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(585067), StringPool.GetString(585128), StringPool.GetString(585173));
                }
            }

            // With cash access control the message is final; otherwise the user may go on anyway.
            if (ErrorMessage != null)
            {
                if (Globals.CashAccessControl)
                {
                    Dialogs.Stop(ErrorMessage);
                    return;
                }
            }

            if (ErrorMessage != null)
            {
                if (!Dialogs.AnswerYesNo(ErrorMessage + StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342))))
                    return;
            }

            // Removing the status table shifts the rest down: the currency rows become Tables[0]
            // for Load, and the former third table becomes Tables[1], which holds the flag the
            // constructor reads.
            res.Tables.RemoveAt(0);

            // Without currency rows there is nothing to count, so the form is not opened.
            if (res.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(585232), StringPool.GetString(585315), StringPool.GetString(585426)));
                return;
            }

            Api.TrimEndDataSet(res);

            res.Tables[0].TableName = StringPool.GetString(33204);

            // Builds the header table the footer control binds to. Its single row holds the date,
            // HDate in a column limited to 5 characters, an empty value limited by a length from
            // Tables[1], the drawer and the default depot, in that column order.
            DataTable dtdata = new DataTable(StringPool.GetString(579062));
            DataColumn dtdateinserted = dtdata.Columns.Add(StringPool.GetString(33195), typeof(DateTime));
            dtdata.Columns.Add(StringPool.GetString(70131), typeof(string)).MaxLength = 5;
            dtdata.Columns.Add(StringPool.GetString(30407), typeof(string)).MaxLength = Convert.ToInt32(res.Tables[1].Rows[0][StringPool.GetString(585525)]);
            DataColumn dtip = dtdata.Columns.Add(StringPool.GetString(142609), typeof(int));
            DataColumn dtexpsoc = dtdata.Columns.Add(StringPool.GetString(1892), typeof(string));
            res.Tables.Add(dtdata);

            DataRow added = dtdata.Rows.Add(new object[] { date, HDate, "", Drawer, Globals.DepotDefCustom });

            // Accepting changes marks the header row as unchanged, so IsChangedData treats only
            // later edits as changes.
            res.AcceptChanges();
            // The form keeps this DataSet as ReminderDataSet and is shown non-modally with the
            // main screen window as owner.
            GescomCashOpeningClosingForm newForm = new GescomCashOpeningClosingForm(type, Drawer, res);
            newForm.Show(Globals.ScreenWindow);
        }
    }
}
