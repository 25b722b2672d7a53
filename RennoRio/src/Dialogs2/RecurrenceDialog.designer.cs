namespace Dialogs2 {
    using System;
    
    
    internal partial class RecurrenceDialog {
        
        private global::System.ComponentModel.IContainer components;
        
        private global::System.Windows.Forms.GroupBox gbFreq;
        
        private global::System.Windows.Forms.RadioButton rbMonthly;
        
        private global::System.Windows.Forms.RadioButton rbWeekly;
        
        private global::System.Windows.Forms.RadioButton rbDaily;

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.gbFreq = new System.Windows.Forms.GroupBox();
            this.rbMonthly = new System.Windows.Forms.RadioButton();
            this.rbWeekly = new System.Windows.Forms.RadioButton();
            this.rbDaily = new System.Windows.Forms.RadioButton();
            this.frequencyGroup.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDate)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDate)).BeginInit();
            this.gbFreq.SuspendLayout();
            this.SuspendLayout();
            // 
            // frequencyGroup
            // 
            this.frequencyGroup.Location = new System.Drawing.Point(64, 143);
            this.frequencyGroup.TabIndex = 2;
            // 
            // detailsGroup
            // 
            this.detailsGroup.Location = new System.Drawing.Point(64, 203);
            this.detailsGroup.TabIndex = 3;
            // 
            // periodLabel
            // 
            this.periodLabel.BackgroundStyle.Class = "";
            this.periodLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.periodLabel.Location = new System.Drawing.Point(90, 315);
            this.periodLabel.TabIndex = 4;
            // 
            // amountInput
            // 
            this.amountInput.BackgroundStyle.Class = "TextBoxBorder";
            this.amountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.amountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.amountInput.Location = new System.Drawing.Point(212, 318);
            this.amountInput.TabIndex = 5;
            // 
            // startDate
            // 
            this.startDate.BackgroundStyle.Class = "TextBoxBorder";
            this.startDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.ButtonDropDown.Visible = true;
            // 
            // 
            // 
            this.startDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.startDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.startDate.MonthCalendar.BackgroundStyle.Class = "";
            this.startDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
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
            // 
            // 
            // 
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.startDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDate.TabIndex = 7;
            // 
            // endDate
            // 
            this.endDate.BackgroundStyle.Class = "TextBoxBorder";
            this.endDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.ButtonDropDown.Visible = true;
            // 
            // 
            // 
            this.endDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.endDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.endDate.MonthCalendar.BackgroundStyle.Class = "";
            this.endDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            // 
            // 
            // 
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
            // 
            // 
            // 
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.endDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.endDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.endDate.TabIndex = 8;
            // 
            // rangeLabel
            // 
            this.rangeLabel.BackgroundStyle.Class = "";
            this.rangeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rangeLabel.TabIndex = 6;
            // 
            // okButton
            // 
            this.okButton.Click += new System.EventHandler(this.OnOkClick);
            // 
            // gbFreq
            // 
            this.gbFreq.Controls.Add(this.rbMonthly);
            this.gbFreq.Controls.Add(this.rbWeekly);
            this.gbFreq.Controls.Add(this.rbDaily);
            this.gbFreq.Location = new System.Drawing.Point(64, 85);
            this.gbFreq.Name = "gbFreq";
            this.gbFreq.Size = new System.Drawing.Size(371, 54);
            this.gbFreq.TabIndex = 1;
            this.gbFreq.TabStop = false;
            this.gbFreq.Text = "Fréquence de récurrence";
            // 
            // rbMonthly
            // 
            this.rbMonthly.AutoSize = true;
            this.rbMonthly.Location = new System.Drawing.Point(265, 25);
            this.rbMonthly.Name = "rbMonthly";
            this.rbMonthly.Size = new System.Drawing.Size(68, 17);
            this.rbMonthly.TabIndex = 2;
            this.rbMonthly.Text = "Mensuelle";
            this.rbMonthly.UseVisualStyleBackColor = true;
            // 
            // rbWeekly
            // 
            this.rbWeekly.AutoSize = true;
            this.rbWeekly.Location = new System.Drawing.Point(136, 25);
            this.rbWeekly.Name = "rbWeekly";
            this.rbWeekly.Size = new System.Drawing.Size(73, 17);
            this.rbWeekly.TabIndex = 1;
            this.rbWeekly.Text = "Hebdomadaire";
            this.rbWeekly.UseVisualStyleBackColor = true;
            // 
            // rbDaily
            // 
            this.rbDaily.AutoSize = true;
            this.rbDaily.Checked = true;
            this.rbDaily.Location = new System.Drawing.Point(16, 25);
            this.rbDaily.Name = "rbDaily";
            this.rbDaily.Size = new System.Drawing.Size(74, 17);
            this.rbDaily.TabIndex = 0;
            this.rbDaily.TabStop = true;
            this.rbDaily.Text = "Quotidienne";
            this.rbDaily.UseVisualStyleBackColor = true;
            // 
            // RecurrenceDialog
            // 
            this.ClientSize = new System.Drawing.Size(755, 395);
            this.Controls.Add(this.gbFreq);
            this.DoubleBuffered = true;
            this.Name = "CrmFormLogAdd";
            this.Load += new System.EventHandler(this.dialogForm_Load);
            this.Controls.SetChildIndex(this.okButton, 0);
            this.Controls.SetChildIndex(this.rangeLabel, 0);
            this.Controls.SetChildIndex(this.dateRangeLink, 0);
            this.Controls.SetChildIndex(this.gbFreq, 0);
            this.Controls.SetChildIndex(this.frequencyGroup, 0);
            this.Controls.SetChildIndex(this.detailsGroup, 0);
            this.Controls.SetChildIndex(this.amountInput, 0);
            this.Controls.SetChildIndex(this.periodLabel, 0);
            this.Controls.SetChildIndex(this.startDate, 0);
            this.Controls.SetChildIndex(this.endDate, 0);
            this.frequencyGroup.ResumeLayout(false);
            this.frequencyGroup.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.amountInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDate)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.endDate)).EndInit();
            this.gbFreq.ResumeLayout(false);
            this.gbFreq.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
