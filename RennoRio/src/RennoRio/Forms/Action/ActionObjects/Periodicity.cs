/*
 * Edits a recurrence rule stored as text in the Ph_PeriodicityTo column of the first row of the
 * host form's data source. OnAfterRead splits that text into a start date, an end date and a
 * CLASSE value, checks the matching radio button and loads one of four recurrence panels. The
 * radio buttons share aCtrl_CheckedChanged, which keeps only the checked kind's panel visible.
 * GetString rebuilds the text from the dates and the visible panel. SaveToDataSource compares the
 * rebuilt text with the snapshot taken at read time and writes it back only when they differ.
 * ValidateDates checks the date pair before saving, and CanAddPeriodicity decides whether a form
 * may receive this control at all.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using MercatorConverter;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using MercatorController;
using RennoRio;
using StringConverter=MercatorConverter.StringConverter;

namespace RennoRio.Forms.Action.ActionObjects {
    /// <summary>
    /// Besides being a UserControl, it implements the movable-control interfaces so the host form
    /// can position it and switch its editing state.
    /// </summary>
    public class Periodicity : System.Windows.Forms.UserControl,IMovableControl,IMovableControlReadOnlyReadOnlyOri {
        public delegate void AfterReadHandler(object sender,EventArgs e);
        public delegate void BeforeWriteHandler(object sender,EventArgs e);
        public delegate void AfterWriteHandler(object sender,EventArgs e);
         
        private IFormForMovableControls _Form;
        /// <summary>
        /// The form can be assigned only once. Later assignments are ignored while a form is set.
        /// </summary>
        public IFormForMovableControls Form {get {return _Form;} set { if (_Form==null) _Form=value;}}
        private bool _UserMode=false;
        public bool UserMode {get {return _UserMode;} set{_UserMode=value;}}
        internal bool afterDoneFlag = false; public bool AfterDone {get { return afterDoneFlag;  } set {afterDoneFlag = value;}}
        private List<MovableExpression> _ExpressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh {get {return _ExpressionsToRefresh;} set {_ExpressionsToRefresh = value; }}
        private bool _ReadOnly = false;
        [DefaultValue(typeof(System.Boolean), "False")]
        public bool ReadOnly {get {return _ReadOnly;} set {_ReadOnly = value;
            this.dateTimeInput1.ReadOnly =_ReadOnly;
            this.dateTimeInput2.ReadOnly = _ReadOnly;
            this.listDates.Enabled = !_ReadOnly;
            // ReadOnly also enables or disables the four recurrence panels, not only the date
            // inputs.
            foreach (UserControl uc in uCtrl)
                uc.Enabled = !_ReadOnly;
        }}
        private bool _ReadOnlyOri = false; public bool ReadOnlyOri {get {return _ReadOnlyOri;} set {_ReadOnlyOri = value;}} 
        private int _Niveau2Ori = 0; public int Niveau2Ori { get { return _Niveau2Ori; } set { _Niveau2Ori = value; } }
        private String _Dept2Ori = ""; public String Dept2Ori { get { return _Dept2Ori; } set { _Dept2Ori = value; } }
        /// <summary>
        /// Snapshot of the rule text taken at the end of OnAfterRead. It stays null until the first
        /// read, so a SaveToDataSource call before any read always writes, because GetString never
        /// returns null.
        /// </summary>
        private String stringFreq;
        /// <summary>
        /// Holds the four recurrence panels, created once in the constructor. Their positions are
        /// fixed: GetString, OnAfterRead and aCtrl_CheckedChanged cast or index each slot by kind.
        /// </summary>
        private UserControl[] uCtrl = new UserControl[4];

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBoxDates;
        private RennoRio._BaseClasses.TransferValue transferValue1;
        public RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput1;
        public RennoRio._BaseClasses.MercatorDateTimeInput dateTimeInput2;
        private RennoRio._BaseClasses.ListDates listDates;
        protected System.Windows.Forms.GroupBox groupBox2;
        protected System.Windows.Forms.GroupBox groupBox1;
        protected System.Windows.Forms.RadioButton radioButtonAnnuel;
        protected System.Windows.Forms.RadioButton radioButtonMensuel;
        protected System.Windows.Forms.RadioButton radioButtonHebdo;
        protected System.Windows.Forms.RadioButton radioButtonQuotidien;
        protected RennoRio._BaseClasses.LabelX labelNihil;

        /// <summary>
        /// Static, so it checks the shared MovableStatic.Form rather than an instance's Form. It
        /// scans every movable control before testing the version and columns, so an existing
        /// instance wins even when those checks would pass.
        /// </summary>
        internal static bool CanAddPeriodicity()
        {
            // Only one Periodicity may exist on a form, so any existing instance blocks adding
            // another.
            foreach (Control c in MovableStatic.Form.MovableControls.Values)
                if (c is Periodicity) 
					return false;
            // The form also needs version 850 or later and both the Co_CrmFreq and
            // Ph_PeriodicityTo columns in its data source.
            if (Globals.VersionNumber >= 850)
                if (MovableStatic.Form.DataSource.Columns.Contains("Co_CrmFreq"))
                    if (MovableStatic.Form.DataSource.Columns.Contains("Ph_PeriodicityTo"))
                        return true;
            return false;
        }
        
        public Periodicity()
        {
            InitializeComponent();
            // Replaces the designer's fixed "MM dd yyyy" with the order given by
            // Globals.DateMdyFlag. This must run after InitializeComponent, or the designer value
            // would overwrite it.
            dateTimeInput1.CustomFormat = Api.Iif(Globals.DateMdyFlag,"MM dd yyyy","dd MM yyyy");
            dateTimeInput2.CustomFormat = Api.Iif(Globals.DateMdyFlag,"MM dd yyyy","dd MM yyyy");
            // Each caption gets one text per interface language from Globals.Langue, replacing the
            // designer text.
            groupBoxDates.Text = _Divers.Iif_langue(Globals.Langue, "Période", "Period", "Période");
            groupBox1.Text = _Divers.Iif_langue(Globals.Langue, "Date de Fin - Date de fin", "Conclusion Date - Conclucsion Date", "Data Finale - Data Finale");
            groupBox2.Text = _Divers.Iif_langue(Globals.Langue, "Tous les auteurs", "All authors", "All authors");
            // The radio buttons take their text color from the hidden labelNihil, so they follow
            // that label's styling.
            radioButtonAnnuel.ForeColor = labelNihil.ForeColor;
            radioButtonHebdo.ForeColor = labelNihil.ForeColor;
            radioButtonMensuel.ForeColor = labelNihil.ForeColor;
            radioButtonQuotidien.ForeColor = labelNihil.ForeColor;
            // Builds one panel per recurrence kind. Index 0 is daily, 1 weekly, 2 monthly and 3
            // yearly, matching the radio button Tags "1" to "4" minus one.
            for (int i = 1; i <= 4; i++) {
				if(i==1) uCtrl[i-1] = new Dialogs2.PageRangeControl();
				else if(i==2) uCtrl[i-1] = new Dialogs2.OptionsPanel();
				else if(i==3) uCtrl[i-1] = new Dialogs2.RangeInput();
				else uCtrl[i-1] = new Dialogs2.DayMonthInput();
                // The panels sit where the hidden groupBox2 is placed and share its tab index.
                uCtrl[i - 1].Location = groupBox2.Location;
                uCtrl[i - 1].TabIndex = groupBox2.TabIndex;
                // Only the daily panel starts visible, because radioButtonQuotidien is checked by
                // default.
                uCtrl[i - 1].Visible = (i == 1);
                // The panels are added straight to this control, not into groupBox2, so groupBox2
                // staying hidden does not hide them.
                this.Controls.Add(uCtrl[i - 1]);
            }

        }
        /// <summary>
        /// All four radio buttons share this handler. Switching from daily to weekly raises it
        /// twice: for radioButtonQuotidien with Checked false, hiding uCtrl[0], and for
        /// radioButtonHebdo with Checked true, showing uCtrl[1].
        /// </summary>
        private void aCtrl_CheckedChanged(object sender, EventArgs e) {
                var rb = (RadioButton)sender;
				// Tag holds the 1-based panel number. This handler also runs for the button being
				// unchecked, which hides that button's panel, so only one panel stays visible.
				int i = Convert.ToInt32(rb.Tag);
                uCtrl[i-1].Visible = rb.Checked;
        }
        #region Events

        [Browsable(true)]
        [Category("Torlevik")]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// Fills the dates, the radio choice and the chosen panel, then takes the stringFreq
        /// snapshot, then raises AfterRead. Handlers that change controls therefore count as edits
        /// on the next save.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e) {
            // Reads only the first row of the data source. Each value sits between its key and the
            // next "#", as GetString writes it.
            var Expr =  Form.DataSource.Rows[0]["Ph_PeriodicityTo"].ToString();
            this.dateTimeInput1.Value = StringConverter.ToDate( Api.StrExtract(Expr, "DATEMIN=","#")); 
            this.dateTimeInput2.Value = StringConverter.ToDate( Api.StrExtract(Expr, "DATEMAX=","#")); 
            // The whole CLASSE value, not only its kind digit, goes to the chosen panel's loader,
            // which reads its own settings from it.
            var Char1 = Api.StrExtract(Expr, "CLASSE=","#");
            if (Char1 != "") {
                // The second character of the CLASSE value selects the recurrence kind 1 to 4. If
                // it is not a digit, TryParse leaves i at 0 and no panel is loaded.
                int i = 1;bool Result = int.TryParse((Char1.Substring(1, 1)), out i);
                // For a CLASSE value whose second character is 3, i is 3: radioButtonMensuel is
                // checked, which through aCtrl_CheckedChanged shows uCtrl[2], and the RangeInput
                // loads the value.
                if (i == 1) {
                    // Kind 1 checks the daily button.
                    this.radioButtonQuotidien.Checked = true;
                    var uDay = (Dialogs2.PageRangeControl)uCtrl[0];
                    uDay.LoadSettings(Char1);
                }
                else if(i == 2) {
					this.radioButtonHebdo.Checked = true;
                    var uHebdo = (Dialogs2.OptionsPanel)uCtrl[1];
                    uHebdo.LoadOptions(Char1);
				}
				else if (i == 3) {
                    this.radioButtonMensuel.Checked = true;
                    var uMensu = (Dialogs2.RangeInput)uCtrl[2];
                    uMensu.SetValuesFromText(Char1);
				}
				else if(i == 4) {
                    this.radioButtonAnnuel.Checked = true;
                    var uAnnu = (Dialogs2.DayMonthInput)uCtrl[3];
                    uAnnu.SetValuesFromText(Char1);
				}
				
            } 
            // Keeps the rule as read so SaveToDataSource can tell whether the user changed
            // anything.
            stringFreq = GetString();
			if (AfterRead != null)
				AfterRead(this, e);
        }

        [Browsable(true)]
        [Category("Torlevik")]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        /// <summary>
        /// Only raises BeforeWrite. SaveToDataSource does not call it, so the caller decides when
        /// the event fires relative to the write.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e) {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        [Browsable(true)]
        [Category("Torlevik")]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e) {
            if (AfterWrite!= null)
                AfterWrite(this, e);
        }
		#endregion
		
        #region Interface Implementation
        /// <summary>
        /// These explicit members pass straight through to the Control members of the same name, so
        /// callers using the interface see the same state as WinForms.
        /// </summary>
        string IMovableControl.Name {get{return this.Name;}set{this.Name = value;}}
        bool IMovableControl.Enabled{get{return this.Enabled;}set{this.Enabled = value;}}
        Control IMovableControl.Parent { get { return this.Parent; } set { this.Parent = value; } }
        bool IMovableControl.Focus() { return this.Focus(); }
        #endregion

        /// <summary>
        /// Example: if the user only opens and closes the record, GetString rebuilds the same text
        /// as stringFreq and the row is not touched.
        /// </summary>
        internal void SaveToDataSource()
        {
            // A read-only panel never writes back.
            if (!ReadOnly) { 
                var input = GetString();
                // Writes only when the rebuilt rule differs from the one read, so an untouched
                // record is left unmodified.
                if (input != stringFreq)
                    Form.DataSource.Rows[0]["Ph_PeriodicityTo"] = input;
            }
        }
        /// <summary>
        /// The date part is always written, even for dates on or before 1900 that ValidateDates
        /// treats as empty.
        /// </summary>
        private String GetString() {
            // Produces "DATEMIN=<start>#DATEMAX=<end>#" followed by the selected panel's text and
            // a closing "#". OnAfterRead parses exactly these keys and separators.
            var myString = "DATEMIN=" + StringConverter.FromDate(this.dateTimeInput1.Value) + "#DATEMAX=" + StringConverter.FromDate(this.dateTimeInput2.Value) + "#";
            var returnString = myString;
            // The else-if chain appends the text of the first checked button in daily, weekly,
            // monthly, yearly order. If none is checked, the result is only the date part plus the
            // closing "#".
            if (this.radioButtonQuotidien.Checked)
            {
                var uDay = (Dialogs2.PageRangeControl)uCtrl[0];
                returnString += uDay.ToSettingString();
            }
            else if (this.radioButtonHebdo.Checked)
            {
                var uHebdo = (Dialogs2.OptionsPanel)uCtrl[1];
                returnString += uHebdo.SerializeOptions();
            }
            else if (this.radioButtonMensuel.Checked)
            {
                var uMensu = (Dialogs2.RangeInput)uCtrl[2];
                returnString += uMensu.BuildValueString();
            }
            else if (this.radioButtonAnnuel.Checked)
            {
                var uAnnu = (Dialogs2.DayMonthInput)uCtrl[3];
                returnString += uAnnu.BuildValueString();
            }
            // The final "#" ends the panel's text, so StrExtract can find the CLASSE value's end
            // on the next read.
            return returnString + "#";
        }

        /// <summary>
        /// Returns true when both dates are empty, or when both are set and the rule accepts the
        /// start date or the user confirms. Example: a set start date with an empty end date fails
        /// at the second test and moves focus to dateTimeInput2.
        /// </summary>
        internal bool ValidateDates()
        {
            // Any date on or before 1 January 1900 counts as empty.
            var dTmin = new DateTime(1900, 1, 1);
			// A start date without an end date, or the reverse, is rejected and focus moves to the
			// empty input.
			if (dateTimeInput1.Value <= dTmin && dateTimeInput2.Value > dTmin) {
                _Divers.FocusError(this.dateTimeInput1);return false;
            }
			if (dateTimeInput2.Value <= dTmin && dateTimeInput1.Value > dTmin) {
				_Divers.FocusError(dateTimeInput2);return false;
			}
			// The recurrence check runs only when both dates are set.
			if (dateTimeInput1.Value > dTmin && dateTimeInput2.Value > dTmin)
            {
                // Passes the start date and the rule text as it stands on screen, not the stored
                // one, so an unsaved panel change is what gets checked.
                if (!General.CrmFreqIsValidDate(dateTimeInput1.Value, GetString()))
                {
                    // When the start date can never trigger an action, the user may still confirm
                    // and continue. Only a "no" answer fails validation.
                    if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "Attention : au vu de votre choix de périodicité, la date '{0}' ne pourrait pas déclenchée d'action", "Attention : au vu de votre choix de périodicité, la date '{0}' ne pourrait pas déclenchée d'action", "Attention : au vu de votre choix de périodicité, la date '{0}' ne pourrait pas déclenchée d'action"), dateTimeInput1.Value.ToShortDateString()) + "\n" + _Divers.Iif_langue(Globals.Langue, "Voulez-vous quand-même continuer ?", "Voulez-vous quand-même continuer ?", "Voulez-vous quand-même continuer ?"))) return false;
                }
            }
            return true;
        }

        /// <summary>
        /// The recurrence panels are children in Controls, so base.Dispose disposes them together
        /// with the designer controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer layout. groupBox2 is a hidden placeholder whose position and tab index the
        /// recurrence panels copy. Each radio button's Tag gives its 1-based panel number, and
        /// radioButtonQuotidien starts checked. The date format and captions set here are replaced
        /// in the constructor. transferValue1 and listDates are bound to both date inputs.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBoxDates = new System.Windows.Forms.GroupBox();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioButtonAnnuel = new System.Windows.Forms.RadioButton();
            this.radioButtonMensuel = new System.Windows.Forms.RadioButton();
            this.radioButtonHebdo = new System.Windows.Forms.RadioButton();
            this.radioButtonQuotidien = new System.Windows.Forms.RadioButton();
            this.labelNihil = new RennoRio._BaseClasses.LabelX();
            this.transferValue1 = new RennoRio._BaseClasses.TransferValue();
            this.dateTimeInput1 = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.dateTimeInput2 = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.listDates = new RennoRio._BaseClasses.ListDates();
            this.groupBoxDates.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).BeginInit();
            this.SuspendLayout();
            // 
            // groupBoxDates
            // 
            this.groupBoxDates.Controls.Add(this.transferValue1);
            this.groupBoxDates.Controls.Add(this.dateTimeInput2);
            this.groupBoxDates.Controls.Add(this.dateTimeInput1);
            this.groupBoxDates.Controls.Add(this.listDates);
            this.groupBoxDates.Location = new System.Drawing.Point(22, 16);
            this.groupBoxDates.Name = "groupBoxDates";
            this.groupBoxDates.Size = new System.Drawing.Size(371, 282);
            this.groupBoxDates.TabIndex = 0;
            this.groupBoxDates.TabStop = false;
            this.groupBoxDates.Text = "Période";
            // 
            // groupBox2
            // 
            this.groupBox2.Location = new System.Drawing.Point(22, 395);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(371, 99);
            this.groupBox2.TabIndex = 4;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "All authors";
            this.groupBox2.Visible = false;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonAnnuel);
            this.groupBox1.Controls.Add(this.radioButtonMensuel);
            this.groupBox1.Controls.Add(this.radioButtonHebdo);
            this.groupBox1.Controls.Add(this.radioButtonQuotidien);
            this.groupBox1.Location = new System.Drawing.Point(22, 319);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(371, 54);
            this.groupBox1.TabIndex = 3;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Data Finale - Data Finale";
            // 
            // radioButtonAnnuel
            // 
            this.radioButtonAnnuel.AutoSize = true;
            this.radioButtonAnnuel.Location = new System.Drawing.Point(280, 20);
            this.radioButtonAnnuel.Name = "radioButtonAnnuel";
            this.radioButtonAnnuel.Size = new System.Drawing.Size(66, 17);
            this.radioButtonAnnuel.TabIndex = 3;
            this.radioButtonAnnuel.TabStop = true;
            this.radioButtonAnnuel.Tag = "4";
            this.radioButtonAnnuel.Text = "Annuel";
            this.radioButtonAnnuel.UseVisualStyleBackColor = true;
            this.radioButtonAnnuel.CheckedChanged += new System.EventHandler(this.aCtrl_CheckedChanged);
            // 
            // radioButtonMensuel
            // 
            this.radioButtonMensuel.AutoSize = true;
            this.radioButtonMensuel.Location = new System.Drawing.Point(192, 20);
            this.radioButtonMensuel.Name = "radioButtonMensuel";
            this.radioButtonMensuel.Size = new System.Drawing.Size(73, 17);
            this.radioButtonMensuel.TabIndex = 2;
            this.radioButtonMensuel.TabStop = true;
            this.radioButtonMensuel.Tag = "3";
            this.radioButtonMensuel.Text = "Mensuel";
            this.radioButtonMensuel.UseVisualStyleBackColor = true;
            this.radioButtonMensuel.CheckedChanged += new System.EventHandler(this.aCtrl_CheckedChanged);
            // 
            // radioButtonHebdo
            // 
            this.radioButtonHebdo.AutoSize = true;
            this.radioButtonHebdo.Location = new System.Drawing.Point(104, 20);
            this.radioButtonHebdo.Name = "radioButtonHebdo";
            this.radioButtonHebdo.Size = new System.Drawing.Size(80, 17);
            this.radioButtonHebdo.TabIndex = 1;
            this.radioButtonHebdo.TabStop = true;
            this.radioButtonHebdo.Tag = "2";
            this.radioButtonHebdo.Text = "Hebdomadaire";
            this.radioButtonHebdo.UseVisualStyleBackColor = true;
            this.radioButtonHebdo.CheckedChanged += new System.EventHandler(this.aCtrl_CheckedChanged);
            // 
            // radioButtonQuotidien
            // 
            this.radioButtonQuotidien.AutoSize = true;
            this.radioButtonQuotidien.Checked = true;
            this.radioButtonQuotidien.Location = new System.Drawing.Point(16, 20);
            this.radioButtonQuotidien.Name = "radioButtonQuotidien";
            this.radioButtonQuotidien.Size = new System.Drawing.Size(82, 17);
            this.radioButtonQuotidien.TabIndex = 0;
            this.radioButtonQuotidien.TabStop = true;
            this.radioButtonQuotidien.Tag = "1";
            this.radioButtonQuotidien.Text = "Quotidien";
            this.radioButtonQuotidien.UseVisualStyleBackColor = true;
            this.radioButtonQuotidien.CheckedChanged += new System.EventHandler(this.aCtrl_CheckedChanged);
            // 
            // labelNihil
            // 
            this.labelNihil.BackgroundStyle.Class = "";
            this.labelNihil.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelNihil.Location = new System.Drawing.Point(317, 500);
            this.labelNihil.Name = "labelNihil";
            this.labelNihil.Size = new System.Drawing.Size(76, 23);
            this.labelNihil.TabIndex = 7;
            this.labelNihil.Text = "Nihil";
            this.labelNihil.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelNihil.Visible = false;
            // 
            // transferValue1
            // 
            this.transferValue1.BackColor = System.Drawing.SystemColors.Control;
            this.transferValue1.Control1 = this.dateTimeInput1;
            this.transferValue1.Control2 = this.dateTimeInput2;
            this.transferValue1.Location = new System.Drawing.Point(180, 32);
            this.transferValue1.Name = "transferValue1";
            this.transferValue1.Size = new System.Drawing.Size(15, 16);
            this.transferValue1.TabIndex = 30;
            this.transferValue1.TabStop = false;
            // 
            // dateTimeInput1
            // 
            this.dateTimeInput1.AutoAdvance = true;
            this.dateTimeInput1.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.ButtonClear.Visible = true;
            this.dateTimeInput1.ButtonDropDown.Visible = true;
            this.dateTimeInput1.CustomFormat = "MM dd yyyy";
            this.dateTimeInput1.Format = default(DevComponents.Editors.eDateTimePickerFormat);
            this.dateTimeInput1.IsPopupCalendarOpen = false;
            this.dateTimeInput1.Location = new System.Drawing.Point(68, 30);
            this.dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput1.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput1.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput1.Name = "dateTimeInput1";
            this.dateTimeInput1.Size = new System.Drawing.Size(105, 20);
            this.dateTimeInput1.TabIndex = 27;
            this.dateTimeInput1.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // dateTimeInput2
            // 
            this.dateTimeInput2.AutoAdvance = true;
            this.dateTimeInput2.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateTimeInput2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.ButtonClear.Visible = true;
            this.dateTimeInput2.ButtonDropDown.Visible = true;
            this.dateTimeInput2.CustomFormat = "MM dd yyyy";
            this.dateTimeInput2.Format = default(DevComponents.Editors.eDateTimePickerFormat);
            this.dateTimeInput2.IsPopupCalendarOpen = false;
            this.dateTimeInput2.Location = new System.Drawing.Point(203, 30);
            this.dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.dateTimeInput2.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateTimeInput2.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateTimeInput2.Name = "dateTimeInput2";
            this.dateTimeInput2.Size = new System.Drawing.Size(105, 20);
            this.dateTimeInput2.TabIndex = 28;
            this.dateTimeInput2.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // listDates
            // 
            this.listDates.BackColor = System.Drawing.Color.Transparent;
            this.listDates.Location = new System.Drawing.Point(83, 73);
            this.listDates.MercatorDateTimeInput1 = this.dateTimeInput1;
            this.listDates.MercatorDateTimeInput2 = this.dateTimeInput2;
            this.listDates.Name = "listDates";
            this.listDates.Size = new System.Drawing.Size(193, 199);
            this.listDates.TabIndex = 29;
            // 
            // Periodicity
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.labelNihil);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.groupBoxDates);
            this.Name = "Periodicity";
            this.Size = new System.Drawing.Size(412, 529);
            this.groupBoxDates.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateTimeInput2)).EndInit();
            this.ResumeLayout(false);
        }

    }
} 
