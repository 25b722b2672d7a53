/*
 * Collects a repeating schedule from the user and writes one row per matching day into a DataTable
 * that the caller supplies. The constructor stores the caller's context, sets the captions for the
 * current language and builds four frequency panels stacked at one spot. Each frequency radio
 * button shows the panel whose slot matches its Tag. On OK, BuildRecurrenceRule turns the chosen
 * panel's values into a rule string. OnOkClick then walks the dates that rule yields between the
 * start and end pickers, adds rows for days not yet in the table and sorts it. An empty rule
 * string tells OnOkClick to stop without closing.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using MercatorApi;
using RennoRio.Sig;
using DevComponents.Editors;
using Globals = RennoRio.Globals;
using Api = MercatorApi.Api;
using MercatorDateTimeInput = RennoRio._BaseClasses.MercatorDateTimeInput;
using RennoRio._BaseClasses;
using 
_Divers=RennoRio._Divers;

namespace Dialogs2
{
    /// <summary>
    /// Résumé de Foncarierec.
    /// </summary>
    internal class RecurrenceDialog2 : BaseForm2007
    {
        /// <summary>
        /// Slot is the frequency Tag minus one: 0 daily, 1 weekly, 2 monthly, 3 yearly.
        /// BuildRecurrenceRule casts each slot to the concrete type the constructor put there, so
        /// the creation order must match those casts.
        /// </summary>
        protected UserControl[] frequencyPanels = new UserControl[4];

        /// <summary>
        /// Supplies the Module value written into each new row.
        /// </summary>
        protected SigBase signature;
        /// <summary>
        /// Its SelectedValue is copied into each new row, and it is disabled once a row has been
        /// added.
        /// </summary>
        protected ComboBoxExReadOnly itemCombo;
        /// <summary>
        /// Written unchanged into each new row.
        /// </summary>
        protected string sourceCode;
        /// <summary>
        /// Table owned by the caller, which OnOkClick fills and sorts in place; it must already
        /// have every column the new rows write to.
        /// </summary>
        protected DataTable dateTable;
        /// <summary>
        /// Variable nécessaire au concepteur.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private PanelEx titlePanel;
        private PictureBox iconPicture;
        /// <summary>
        /// Marks amountInput red when the amount is not positive; OnAmountLeave clears the mark.
        /// </summary>
        private DevComponents.DotNetBar.Validator.Highlighter highlighter;
        protected GroupBox frequencyGroup;
        /// <summary>
        /// Hidden by the designer; only its Location and TabIndex are used, as the slot where the
        /// frequency panels are placed.
        /// </summary>
        protected GroupBox detailsGroup;
        protected RennoRio._BaseClasses.LabelX periodLabel;
        protected DoubleInputReadOnlyPro amountInput;
        internal ButtonX cancelButton;
        protected TransferValue dateRangeLink;
        protected MercatorDateTimeInput startDate;
        protected MercatorDateTimeInput endDate;
        protected RennoRio._BaseClasses.LabelX rangeLabel;
        protected RadioButton yearlyOption;
        protected RadioButton monthlyOption;
        protected RadioButton weeklyOption;
        protected RadioButton dailyOption;
        protected ButtonX okButton;
        private ListDates listDates;

        public RecurrenceDialog2()
        {
            InitializeComponent();
        }
        /// <summary>
        /// Fields are assigned before InitializeComponent, and the panels are built after it. The
        /// designer sets dailyOption.Checked before it wires CheckedChanged, so no handler runs
        /// against an empty panel array.
        /// </summary>
        public RecurrenceDialog2(SigBase sig, ComboBoxExReadOnly combo, string source, DataTable table)
		{
			signature = sig;
            itemCombo = combo;
            sourceCode = source;
            dateTable = table;
			InitializeComponent();

            // Each caption is picked from three variants by Globals.Langue.
            cancelButton.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
            iconPicture.Image = _Divers.GetSystemImage(MessageBoxIcon.Question);
            titlePanel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648632), StringPool.GetString(1648673), StringPool.GetString(1648716));
            frequencyGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578317), StringPool.GetString(578336), StringPool.GetString(577974));
            detailsGroup.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(578294), StringPool.GetString(578357), StringPool.GetString(577932));
            dailyOption.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648765), StringPool.GetString(1648776), StringPool.GetString(578194));
            weeklyOption.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648795), StringPool.GetString(1648808), StringPool.GetString(578134));
            monthlyOption.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1206398), StringPool.GetString(1206413), StringPool.GetString(578082));
            yearlyOption.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648827), StringPool.GetString(1648840), StringPool.GetString(578028));
            yearlyOption.ForeColor = periodLabel.ForeColor;
            weeklyOption.ForeColor = periodLabel.ForeColor;
            monthlyOption.ForeColor = periodLabel.ForeColor;
            dailyOption.ForeColor = periodLabel.ForeColor;
            periodLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1648859), StringPool.GetString(1648880), StringPool.GetString(1648901)) + StringPool.GetString(518576);
            rangeLabel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(577902), StringPool.GetString(24628), StringPool.GetString(577902)) + StringPool.GetString(518576);

            amountInput.DisplayFormat = Globals.PictQ;
            // Both pickers start on today's date, replacing the designer values, so by default the
            // range covers a single day.
            startDate.Value = System.DateTime.Now.Date;
            endDate.Value = startDate.Value;
            for (int ii = 1; ii <= 4; ii++)
            {
                if (ii == 1)
                    frequencyPanels[ii - 1] = new PageRangeControl();
                else if (ii == 2)
                    frequencyPanels[ii - 1] = new OptionsPanel();
                else if (ii == 3)
                    frequencyPanels[ii - 1] = new RangeInput();
                else
                    frequencyPanels[ii - 1] = new DayMonthInput();
                // All four panels share the hidden details group's position and tab slot; only the
                // first is visible, matching the daily option that is checked by default.
                frequencyPanels[ii - 1].Location = detailsGroup.Location;
                frequencyPanels[ii - 1].TabIndex = detailsGroup.TabIndex;
                frequencyPanels[ii - 1].Visible = (ii == 1);
                Controls.Add(frequencyPanels[ii - 1]);
            }
        }

        /// <summary>
        /// CheckedChanged fires both for the button being cleared and for the one being set, so one
        /// click hides the old panel and shows the new one. Tag "1" to "4" selects slot 0 to 3.
        /// </summary>
        private void OnFrequencyCheckedChanged(object sender, System.EventArgs e)
        {
            RadioButton option = ((RadioButton)sender);
            int ii = Convert.ToInt32(option.Tag);
            frequencyPanels[ii - 1].Visible = option.Checked;
        }

        /// <summary>
        /// Returns a rule string for the checked frequency. It returns an empty string when the
        /// amount is zero or negative, after highlighting and focusing the amount, and also when no
        /// frequency is checked. The string is a pooled prefix for the frequency, then each field
        /// followed by a pooled separator; each checkbox becomes one of two pooled tokens.
        /// </summary>
        internal string BuildRecurrenceRule()
        {
            if (amountInput.Value <= 0)
            {
                highlighter.SetHighlightColor(amountInput, DevComponents.DotNetBar.Validator.eHighlightColor.Red);				
				amountInput.Focus();
                return "";
            }
            string rule = "";
            if (dailyOption.Checked)
            {
                PageRangeControl dailyPanel = ((PageRangeControl)frequencyPanels[0]);
                // Example: a count of 3 with the box checked gives the prefix, "3", a separator,
                // the checked token and a separator.
                rule = StringPool.GetString(1646465) + dailyPanel.CountInput.Value.ToString() + StringPool.GetString(2532)
                    + (dailyPanel.FlagCheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532);
            }
            else if (weeklyOption.Checked)
            {
                OptionsPanel weeklyPanel = ((OptionsPanel)frequencyPanels[1]);
                // Seven checkbox tokens follow the count, in Option1 to Option7 order; each is
                // always written, so the rule always has eight fields.
                rule = StringPool.GetString(1646866) + weeklyPanel.CountInput.Value.ToString() + StringPool.GetString(2532)
                     + (weeklyPanel.Option1CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option2CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option3CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option4CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option5CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option6CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532)
                     + (weeklyPanel.Option7CheckBox.Checked ? StringPool.GetString(741726) : StringPool.GetString(10194)) + StringPool.GetString(2532);
            }
            else if (monthlyOption.Checked)
            {
                RangeInput monthlyPanel = ((RangeInput)frequencyPanels[2]);
                // The top value is written before the bottom value.
                rule = StringPool.GetString(1647546) + monthlyPanel.TopInput.Value.ToString() + StringPool.GetString(2532)
                     + monthlyPanel.BottomInput.Value.ToString() + StringPool.GetString(2532);
            }
            else if (yearlyOption.Checked)
            {
                DayMonthInput yearlyPanel = ((DayMonthInput)frequencyPanels[3]);
                // The day is written before the month.
                string yearlyRule = StringPool.GetString(1647942) + yearlyPanel.DayInput.Value.ToString() + StringPool.GetString(2532)
                    + yearlyPanel.MonthInput.Value.ToString() + StringPool.GetString(2532);
                rule = yearlyRule;
            }
            return rule;
        }

        protected virtual void OnOkClick(object sender, System.EventArgs e)
        {
            string rule = BuildRecurrenceRule();
            // An empty rule leaves the dialog open so the user can correct the input.
            if (rule == "") return;
            System.DateTime date;
            // Searching from the day before the start date lets the start date itself be the first
            // match.
            date = MercatorController.General.CrmFreqNextDate(startDate.Value.AddDays(-1), rule);
            bool added = false;
            // The bound is midnight after the end date, so any time on the end day is included.
            // Example: for a start of 10 March and an end of 12 March, the search begins from 9
            // March and the loop runs while the date is before 13 March. The loop ends only once
            // CrmFreqNextDate returns a date at or past that bound.
            while (date < endDate.Value.AddDays(1))
            {
                // Looks for a row with the same year, month and day; if one exists the date is
                // skipped, so a day is never added twice.
                DataRow[] existing = dateTable.Select(string.Format(string.Format(StringPool.GetString(1648455), date.Year, date.Month, date.Day)));
                if (existing.Length == 0)
                {
                    DataRow row = dateTable.NewRow();
                    Api.DataRowResetContent(row);
                    row[StringPool.GetString(114985)] = signature.Module;
                    row[StringPool.GetString(114998)] = sourceCode;
                    row[StringPool.GetString(4610)] = Api.Ident();
                    row[StringPool.GetString(1648498)] = itemCombo.SelectedValue;
                    row[StringPool.GetString(214581)] = amountInput.Value;
                    row[StringPool.GetString(23616)] = date.ToString(StringPool.GetString(445983));
                    row[StringPool.GetString(219507)] = date;
                    // 86399 seconds is one second short of a day, so for a midnight date this
                    // column holds 23:59:59 of the same day.
                    row[StringPool.GetString(1648507)] = date.AddSeconds(86399);
                    dateTable.Rows.Add(row);
                    // Locks the item choice once rows exist for it.
                    if (itemCombo.Enabled) itemCombo.Enabled = false;
                    added = true;
                }
                date = MercatorController.General.CrmFreqNextDate(date, rule);
            }
            // Sorting is skipped when nothing was added.
            if (added)
            {
                Api.DataTableSort(dateTable, StringPool.GetString(219507));
            }
            // Returns OK even when every date already existed and no row was added.
            DialogResult = DialogResult.OK;
            Close();
        }

        /// <summary>
        /// Removes the red mark that BuildRecurrenceRule places on a non-positive amount.
        /// </summary>
        private void OnAmountLeave(object sender, System.EventArgs e)
        {
            if (((highlighter != null)))
            {
                highlighter.SetHighlightColor(amountInput, DevComponents.DotNetBar.Validator.eHighlightColor.None);
            }

        }

        /// <summary>
        /// Nettoyage des ressources utilisées.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the designer's component container is released here, and only on an explicit
            // dispose.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form
        /// <summary>
        /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
        /// le contenu de cette méthode avec l'éditeur de code.
        /// </summary>
        private void InitializeComponent()
        {
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.titlePanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPicture = new System.Windows.Forms.PictureBox();
            this.frequencyGroup = new System.Windows.Forms.GroupBox();
            this.yearlyOption = new System.Windows.Forms.RadioButton();
            this.monthlyOption = new System.Windows.Forms.RadioButton();
            this.weeklyOption = new System.Windows.Forms.RadioButton();
            this.dailyOption = new System.Windows.Forms.RadioButton();
            this.detailsGroup = new System.Windows.Forms.GroupBox();
            this.periodLabel = new RennoRio._BaseClasses.LabelX();
            this.dateRangeLink = new RennoRio._BaseClasses.TransferValue();
            this.startDate = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.endDate = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.listDates = new RennoRio._BaseClasses.ListDates();
            this.rangeLabel = new RennoRio._BaseClasses.LabelX();
            this.amountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
            this.highlighter = new DevComponents.DotNetBar.Validator.Highlighter();
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).BeginInit();
            this.frequencyGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).BeginInit();
            this.SuspendLayout();
            // cancelButton
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(380, 360);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 10;
            this.cancelButton.Text = "Abandonner";
            // okButton
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Flat;
            this.okButton.Location = new System.Drawing.Point(297, 360);
            this.okButton.Name = "okButton";
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 9;
            this.okButton.Text = "Valider";
            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            // titlePanel
            this.titlePanel.AntiAlias = false;
            this.titlePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.titlePanel.Location = new System.Drawing.Point(55, 19);
            this.titlePanel.Name = "titlePanel";
            this.titlePanel.Size = new System.Drawing.Size(680, 32);
            this.titlePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.titlePanel.Style.BorderWidth = 0;
            this.titlePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.titlePanel.Style.GradientAngle = 90;
            this.titlePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.titlePanel.Style.WordWrap = true;
            this.titlePanel.TabIndex = 0;
            // iconPicture
            this.iconPicture.BackColor = System.Drawing.Color.Transparent;
            this.iconPicture.Location = new System.Drawing.Point(12, 12);
            this.iconPicture.Name = "iconPicture";
            this.iconPicture.Size = new System.Drawing.Size(32, 32);
            this.iconPicture.TabIndex = 5;
            this.iconPicture.TabStop = false;
            // frequencyGroup
            this.frequencyGroup.Controls.Add(this.yearlyOption);
            this.frequencyGroup.Controls.Add(this.monthlyOption);
            this.frequencyGroup.Controls.Add(this.weeklyOption);
            this.frequencyGroup.Controls.Add(this.dailyOption);
            this.frequencyGroup.Location = new System.Drawing.Point(64, 85);
            this.frequencyGroup.Name = "frequencyGroup";
            this.frequencyGroup.Size = new System.Drawing.Size(371, 54);
            this.frequencyGroup.TabIndex = 1;
            this.frequencyGroup.TabStop = false;
            this.frequencyGroup.Text = "Fréquence";
            // yearlyOption
            this.yearlyOption.AutoSize = true;
            this.yearlyOption.Location = new System.Drawing.Point(280, 20);
            this.yearlyOption.Name = "yearlyOption";
            this.yearlyOption.Size = new System.Drawing.Size(66, 17);
            this.yearlyOption.TabIndex = 3;
            this.yearlyOption.TabStop = true;
            this.yearlyOption.Tag = "4";
            this.yearlyOption.Text = "Annuelle";
            this.yearlyOption.UseVisualStyleBackColor = true;
            this.yearlyOption.CheckedChanged += new System.EventHandler(this.OnFrequencyCheckedChanged);
            // monthlyOption
            this.monthlyOption.AutoSize = true;
            this.monthlyOption.Location = new System.Drawing.Point(192, 20);
            this.monthlyOption.Name = "monthlyOption";
            this.monthlyOption.Size = new System.Drawing.Size(73, 17);
            this.monthlyOption.TabIndex = 2;
            this.monthlyOption.TabStop = true;
            this.monthlyOption.Tag = "3";
            this.monthlyOption.Text = "Mensuelle";
            this.monthlyOption.UseVisualStyleBackColor = true;
            this.monthlyOption.CheckedChanged += new System.EventHandler(this.OnFrequencyCheckedChanged);
            // weeklyOption
            this.weeklyOption.AutoSize = true;
            this.weeklyOption.Location = new System.Drawing.Point(104, 20);
            this.weeklyOption.Name = "weeklyOption";
            this.weeklyOption.Size = new System.Drawing.Size(80, 17);
            this.weeklyOption.TabIndex = 1;
            this.weeklyOption.TabStop = true;
            this.weeklyOption.Tag = "2";
            this.weeklyOption.Text = "Hebdomadaire";
            this.weeklyOption.UseVisualStyleBackColor = true;
            this.weeklyOption.CheckedChanged += new System.EventHandler(this.OnFrequencyCheckedChanged);
            // dailyOption
            this.dailyOption.AutoSize = true;
            this.dailyOption.Checked = true;
            this.dailyOption.Location = new System.Drawing.Point(16, 20);
            this.dailyOption.Name = "dailyOption";
            this.dailyOption.Size = new System.Drawing.Size(82, 17);
            this.dailyOption.TabIndex = 0;
            this.dailyOption.TabStop = true;
            this.dailyOption.Tag = "1";
            this.dailyOption.Text = "Quotidienne";
            this.dailyOption.UseVisualStyleBackColor = true;
            this.dailyOption.CheckedChanged += new System.EventHandler(this.OnFrequencyCheckedChanged);
            // detailsGroup
            this.detailsGroup.Location = new System.Drawing.Point(64, 161);
            this.detailsGroup.Name = "detailsGroup";
            this.detailsGroup.Size = new System.Drawing.Size(371, 99);
            this.detailsGroup.TabIndex = 2;
            this.detailsGroup.TabStop = false;
            this.detailsGroup.Text = "etable";
            this.detailsGroup.Visible = false;
            // periodLabel
            this.periodLabel.BackgroundStyle.Class = "";
            this.periodLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.periodLabel.Location = new System.Drawing.Point(89, 293);
            this.periodLabel.Name = "periodLabel";
            this.periodLabel.Size = new System.Drawing.Size(106, 23);
            this.periodLabel.TabIndex = 3;
            this.periodLabel.Text = "QuatitÃ© en stock";
            this.periodLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // dateRangeLink
            this.dateRangeLink.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(194)))), ((int)(((byte)(217)))), ((int)(((byte)(247)))));
            this.dateRangeLink.Control1 = this.startDate;
            this.dateRangeLink.Control2 = this.endDate;
            this.dateRangeLink.Location = new System.Drawing.Point(622, 121);
            this.dateRangeLink.Name = "dateRangeLink";
            this.dateRangeLink.Size = new System.Drawing.Size(15, 16);
            this.dateRangeLink.TabIndex = 107;
            this.dateRangeLink.TabStop = false;
            // startDate
            this.startDate.AutoAdvance = true;
            this.startDate.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.ButtonDropDown.Visible = true;
            this.startDate.CustomFormat = "dd/MM/yyyy";
            this.startDate.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.startDate.IsPopupCalendarOpen = false;
            this.startDate.Location = new System.Drawing.Point(525, 119);
            this.startDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.startDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.startDate.MonthCalendar.BackgroundStyle.Class = "";
            this.startDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.startDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.startDate.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.startDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.startDate.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.startDate.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDate.Name = "startDate";
            this.startDate.Size = new System.Drawing.Size(90, 20);
            this.startDate.TabIndex = 6;
            this.startDate.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // endDate
            this.endDate.AutoAdvance = true;
            this.endDate.BackgroundStyle.Class = "DateTimeInputBackground";
            this.endDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.ButtonDropDown.Visible = true;
            this.endDate.CustomFormat = "dd/MM/yyyy";
            this.endDate.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.endDate.IsPopupCalendarOpen = false;
            this.endDate.Location = new System.Drawing.Point(645, 119);
            this.endDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.endDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.endDate.MonthCalendar.BackgroundStyle.Class = "";
            this.endDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.endDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.endDate.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.endDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.endDate.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.endDate.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.endDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.endDate.Name = "endDate";
            this.endDate.Size = new System.Drawing.Size(90, 20);
            this.endDate.TabIndex = 7;
            this.endDate.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
            // listDates
            this.listDates.BackColor = System.Drawing.Color.Transparent;
            this.listDates.Location = new System.Drawing.Point(525, 162);
            this.listDates.MercatorDateTimeInput1 = this.startDate;
            this.listDates.MercatorDateTimeInput2 = this.endDate;
            this.listDates.Name = "listDates";
            this.listDates.Size = new System.Drawing.Size(193, 199);
            this.listDates.TabIndex = 8;
            // rangeLabel
            this.rangeLabel.BackgroundStyle.Class = "";
            this.rangeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rangeLabel.Location = new System.Drawing.Point(452, 85);
            this.rangeLabel.Name = "rangeLabel";
            this.rangeLabel.Size = new System.Drawing.Size(71, 23);
            this.rangeLabel.TabIndex = 5;
            this.rangeLabel.Text = "Expiration";
            this.rangeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // amountInput
            this.amountInput.Border.Class = "TextBoxBorder";
            this.amountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput.Location = new System.Drawing.Point(211, 296);
            this.amountInput.Name = "amountInput";
            this.amountInput.Size = new System.Drawing.Size(109, 20);
            this.amountInput.TabIndex = 4;
            this.amountInput.Text = "1";
            this.amountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            this.amountInput.Value = 1D;
            this.amountInput.Leave += new System.EventHandler(this.OnAmountLeave);
            // highlighter
            this.highlighter.ContainerControl = this;
            // Foncarierec
            this.AcceptButton = this.okButton;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(755, 395);
            this.Controls.Add(this.amountInput);
            this.Controls.Add(this.dateRangeLink);
            this.Controls.Add(this.endDate);
            this.Controls.Add(this.startDate);
            this.Controls.Add(this.listDates);
            this.Controls.Add(this.rangeLabel);
            this.Controls.Add(this.periodLabel);
            this.Controls.Add(this.detailsGroup);
            this.Controls.Add(this.frequencyGroup);
            this.Controls.Add(this.titlePanel);
            this.Controls.Add(this.iconPicture);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Foncarierec";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.iconPicture)).EndInit();
            this.frequencyGroup.ResumeLayout(false);
            this.frequencyGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.startDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
