/*
 * Builds the left-hand filter panel of a history grid and turns its state into SQL filter text.
 * The constructor fills a twelve-slot array of document-type check boxes: a single block for type
 * V or A, or a V block followed by an A block for Both. It also shows the "original" box when the
 * billing engine has an insert statement, sets the date range and adds a check-all/uncheck-all
 * context menu. BuildFilterClause later reads the boxes and dates for one type at a time. The
 * Refresh button hands control back to the owning History.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using CheckBoxX = RennoRio._BaseClasses.CheckBoxX;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Sig.SigGrids
{
    [ToolboxItem(false)]
    public class HistoryLeftPanel : UserControl
    {
        /// <summary>
        /// The type the panel was built for. BuildFilterClause uses it to return nothing for the
        /// other type and to find the A block at offset 6 when it is Both.
        /// </summary>
        private HistoryLeftPanelType Type;
        private History History;
        /// <summary>
        /// False until the first AddPanelCheckBox call finishes, so a second call (Both mode)
        /// writes to slots 6-11 and draws 10 pixels lower.
        /// </summary>
        private bool modeTotal = false;
        private System.ComponentModel.IContainer components;
        internal MercatorDateTimeInput dateFromInput;
        internal MercatorDateTimeInput dateToInput;
        private ButtonX Refresh;
        public CheckBoxXReadOnly checkBoxOri;
        /// <summary>
        /// Slots 0-5 hold the first block and slots 6-11 the second. A slot stays null when its box
        /// is not created, so every reader must skip nulls.
        /// </summary>
        private CheckBoxX[] checkBox = new CheckBoxX[12];

        public HistoryLeftPanel(HistoryLeftPanelType _type_va, History _history)
        {
            Type = _type_va;
            History = _history;

            InitializeComponent();
            BackColor = Globals.FormBackColorValue;

            if (_type_va == HistoryLeftPanelType.Both)
            {
                this.AddPanelCheckBox(HistoryLeftPanelType.V);
                this.AddPanelCheckBox(HistoryLeftPanelType.A);
            }
            else
            {
                this.AddPanelCheckBox(_type_va);
            }
            RennoRio.Engine.Gescom.Billing billing = null;
            
            // For Both, billing stays null, so checkBoxOri stays hidden.
            if (Type == HistoryLeftPanelType.V)
            {
                billing = Globals.EngineBillingV;
            }
            else if (Type == HistoryLeftPanelType.A)
            {
                billing = Globals.EngineBillingA;
            }

            if (billing != null)
            {
                if (!string.IsNullOrEmpty(billing.InsertPiedsOriSql))
                {
                    checkBoxOri.Visible = true;
                }
            }

            if (Globals.DateMDY == true)
            {
                dateFromInput.CustomFormat = "dd/MM/yyyy";
                dateToInput.CustomFormat = "dd/MM/yyyy";
            }

            // 1900-01-01 and 2999-12-31 act as "no bound" markers, and BuildFilterClause emits a
            // date condition only when a value moves past them.
            System.DateTime dateFrom = new System.DateTime(1900, 1, 1);

            // A value that does not parse makes TryParse set dateFrom to DateTime.MinValue. That
            // is below 1900, so no lower bound is applied.
            if (Globals.ParamsMap.ContainsKey("HIST_DATE_FROM")) { if (Globals.ParamsMap["HIST_DATE_FROM"] != "") { bool parsed = System.DateTime.TryParse(Globals.ParamsMap["HIST_DATE_FROM"], out dateFrom); } }

            dateFromInput.Value = dateFrom;
            dateToInput.Value = new System.DateTime(2999, 12, 31);

            Refresh.Text = _Divers.Iif_langue(Globals.Langue, "Actualiser", "Refresh", "Refresh");

            this.ContextMenu = new ContextMenu();
            this.ContextMenu.MenuItems.Add(new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout cocher", "Check all", "Tout cocher"), this.MercatorCheckAll));
            int i = this.ContextMenu.MenuItems.Add(new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Tout décocher", "Uncheck all", "Tout décocher"), this.MercatorUncheckAll));

        }

        private void MercatorCheckAll(Object Sender, EventArgs e)
        {
            this.CheckAll(true);
        }
    
        private void MercatorUncheckAll(Object Sender, EventArgs e)
        {
            this.CheckAll(false);
        }

        private void CheckAll(bool _check)
        {
            foreach (CheckBoxX box in checkBox)
            {
                if (box != null)
                {
                    box.Checked = _check;
                }
            }
        }

        /// <summary>
        /// Adds up to six boxes for one type. It must be called at most twice, because the second
        /// call sets modeTotal and fills slots 6-11.
        /// </summary>
        private void AddPanelCheckBox(HistoryLeftPanelType _type_va)
        {
            if (_type_va == HistoryLeftPanelType.Both) { throw new System.ApplicationException("This routine does not accept a health of type 'both'"); }
            // For isForSav histories, V and A are swapped for labels, names and rights. Slot
            // placement still follows the call order.
            if (History.isForSav == true && _type_va == HistoryLeftPanelType.V) { _type_va = HistoryLeftPanelType.A; }
            else if (History.isForSav == true && _type_va == HistoryLeftPanelType.A) { _type_va = HistoryLeftPanelType.V; }

            for (int i = 0; i <= 5; i++)
            {
                int va = modeTotal == false ? i : i + 6;

                // isForSav panels keep only the first four boxes.
                if (History.isForSav == true && i >= 4) { checkBox[va] = null; continue; }

                // The sixth box exists only when OptionsValue contains "-DatabaseName-" and
                // HIST_PURCHASE_FANTA is "True".
                if (i == 5)
                {
                    if (Globals.OptionsValue.IndexOf("-" + Globals.DatabaseName + "-") > -1)
                    {
                        if (Globals.ParamsMap["HIST_PURCHASE_FANTA"] != true.ToString())
                        {
                            checkBox[va] = null;
                            continue;
                        }
                    }
                    else
                    {
                        checkBox[va] = null;
                        continue;
                    }
                }

                checkBox[va] = new CheckBoxX();
                checkBox[va].BackgroundStyle.Class = "";
                checkBox[va].Style = eDotNetBarStyle.Office2007;
                checkBox[va].BackgroundStyle.CornerType = eCornerType.Square;
                checkBox[va].Name = "checkBox" + _type_va.ToString() + i.ToString();
                checkBox[va].Text = MercatorController.xFunctions.xLibTypeDoc(_type_va.ToString(), i + 1, Globals.Langue);
                checkBox[va].Checked = Globals.ParamsMap.ContainsKey("HIST_MOD_" + i.ToString()) && Globals.ParamsMap["HIST_MOD_" + i.ToString()] == true.ToString();
                // The user's row gives the right to change the filter: column 26 for V and column
                // 27 for A.
                checkBox[va].Enabled = System.Convert.ToBoolean(Globals.CurrentUser[_type_va == HistoryLeftPanelType.V ? 26 : 27]);
                // Example: in the second block i=0 gives va=6, so y = 6*20+6+10 = 136.
                checkBox[va].Location = new System.Drawing.Point(3, va * 20 + 6 + (modeTotal == true ? 10 : 0));
                checkBox[va].Size = new System.Drawing.Size(110, 20);
                checkBox[va].TabIndex = va;
                // The 1-based document-type number that BuildFilterClause writes into the SQL.
                checkBox[va].Tag = (i + 1);

                this.Controls.Add(checkBox[va]);
            }
            modeTotal = true;
        }

        /// <summary>
        /// Returns conditions that start with " AND " to be appended to a WHERE clause. Example: an
        /// unchecked third V box gives " and (3 != v)", since the whole fragment is lowercased.
        /// Passing Both throws an exception.
        /// </summary>
        internal string BuildFilterClause(HistoryLeftPanelType _type_va)
        {
            if (_type_va == HistoryLeftPanelType.Both) { throw new System.ApplicationException("This routine does not accept a health of type 'both'"); }
            if (_type_va == HistoryLeftPanelType.A && Type == HistoryLeftPanelType.V) { return ""; }
            if (_type_va == HistoryLeftPanelType.V && Type == HistoryLeftPanelType.A) { return ""; }
            // Only a Both panel keeps A in the second block. A single-type panel keeps its boxes
            // at 0-5.
            int i = Type == HistoryLeftPanelType.Both && _type_va == HistoryLeftPanelType.A ? 6 : 0;
            string va = "";
            for (int z = 0; z <= 5; z++)
            {
                // Null and checked slots add nothing, so a fully checked panel filters by date
                // only.
                if (checkBox[i + z] != null && checkBox[i + z].Checked == false)
                {
                    va += string.Format(" AND ({0} != {1})", ((Control)checkBox[i + z]).Tag.ToString(), _type_va.ToString() ).ToLower();
                }
            }
            if (dateFromInput.Value > new System.DateTime(1900, 1, 1)) { va += string.Format(" AND [date] >= '{0}'", MercatorApi.Api.DateTimeSqlString(dateFromInput.Value), _type_va.ToString().ToLower()); }
            if (dateToInput.Value < new System.DateTime(2999, 12, 31)) { va += string.Format(" AND [date] <= '{0}'", MercatorApi.Api.DateTimeSqlString(dateToInput.Value), _type_va.ToString().ToLower()); }
            return va;
        }

        private void MercatorButtonXRefresh_Click(object sender, EventArgs e)
        {
            // The date and check-box state is read again at refresh time, so changes take effect
            // only after this click.
            History.RefreshContent();
        }

        protected override void Dispose(bool disposing)
        {
            if(disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The date inputs, button and "original" box are anchored bottom-left, so they stay at the
        /// bottom while the check boxes are placed from the top.
        /// </summary>
        private void InitializeComponent()
        {
            this.Refresh = new DevComponents.DotNetBar.ButtonX();
            this.dateToInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.dateFromInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.checkBoxOri = new RennoRio._BaseClasses.CheckBoxXReadOnly();
            ((System.ComponentModel.ISupportInitialize)(this.dateToInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFromInput)).BeginInit();
            this.SuspendLayout();
            // 
            // Refresh
            // 
            this.Refresh.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.Refresh.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.Refresh.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.Refresh.Location = new System.Drawing.Point(22, 253);
            this.Refresh.Name = "Refresh";
            this.Refresh.Size = new System.Drawing.Size(75, 23);
            this.Refresh.TabIndex = 8;
            this.Refresh.Text = "Refresh";
            this.Refresh.Click += new System.EventHandler(this.MercatorButtonXRefresh_Click);
            // 
            // dateToInput
            // 
            this.dateToInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.dateToInput.AutoAdvance = true;
            this.dateToInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateToInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateToInput.ButtonDropDown.Visible = true;
            this.dateToInput.CustomFormat = "MM/dd/yyyy";
            this.dateToInput.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.dateToInput.IsPopupCalendarOpen = false;
            this.dateToInput.Location = new System.Drawing.Point(9, 221);
            this.dateToInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateToInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateToInput.MonthCalendar.BackgroundStyle.Class = "";
            this.dateToInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateToInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateToInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateToInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.dateToInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateToInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateToInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateToInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateToInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateToInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateToInput.Name = "MercatorDateTimeInputTo";
            this.dateToInput.Size = new System.Drawing.Size(101, 20);
            this.dateToInput.TabIndex = 7;
            // 
            // dateFromInput
            // 
            this.dateFromInput.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.dateFromInput.AutoAdvance = true;
            this.dateFromInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.dateFromInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFromInput.ButtonDropDown.Visible = true;
            this.dateFromInput.CustomFormat = "MM/dd/yyyy";
            this.dateFromInput.Format = DevComponents.Editors.eDateTimePickerFormat.Short;
            this.dateFromInput.IsPopupCalendarOpen = false;
            this.dateFromInput.Location = new System.Drawing.Point(9, 195);
            this.dateFromInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.dateFromInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.dateFromInput.MonthCalendar.BackgroundStyle.Class = "";
            this.dateFromInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFromInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateFromInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFromInput.MonthCalendar.DisplayMonth = new System.DateTime(2010, 10, 1, 0, 0, 0, 0);
            this.dateFromInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.dateFromInput.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.dateFromInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.dateFromInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateFromInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.dateFromInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.dateFromInput.Name = "MercatorDateTimeInputFrom";
            this.dateFromInput.Size = new System.Drawing.Size(101, 20);
            this.dateFromInput.TabIndex = 6;
            // 
            // checkBoxOri
            // 
            this.checkBoxOri.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
            this.checkBoxOri.BackgroundStyle.Class = "";
            this.checkBoxOri.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.checkBoxOri.Location = new System.Drawing.Point(9, 168);
            this.checkBoxOri.Name = "checkBoxOri";
            this.checkBoxOri.Size = new System.Drawing.Size(107, 23);
            this.checkBoxOri.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.checkBoxOri.TabIndex = 22;
            this.checkBoxOri.Text = "Original";
            this.checkBoxOri.Visible = false;
            // 
            // HistoryLeftPanel
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxOri);
            this.Controls.Add(this.Refresh);
            this.Controls.Add(this.dateToInput);
            this.Controls.Add(this.dateFromInput);
            this.Name = "HistoriqueLeftPanel";
            this.Size = new System.Drawing.Size(117, 283);
            ((System.ComponentModel.ISupportInitialize)(this.dateToInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.dateFromInput)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
