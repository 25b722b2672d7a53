using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Gescom.GescomClasses
{
    partial class GescomCashDepositBankRemittingPied : System.Windows.Forms.UserControl
    {
        private System.ComponentModel.IContainer components;

        private void InitializeComponent()
        {
            this.libelleTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.l_TorlevikLabelRemise = new RennoRio._BaseClasses.TorlevikLabelX();
            this.TimeBox = new RennoRio._BaseClasses.BindableHourMinTextBox();
            this.l_TorlevikLabelHeure = new RennoRio._BaseClasses.TorlevikLabelX();
            this.DateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.l_TorlevikLabelDate = new RennoRio._BaseClasses.TorlevikLabelX();
            this.l_label1 = new RennoRio._BaseClasses.TorlevikLabelX();
            this.caisseComboBox = new RennoRio._BaseClasses.BindableComboBox();
            this.errorLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.CountInput = new RennoRio._BaseClasses.BindableIntegerInput();
            ((System.ComponentModel.ISupportInitialize)(this.DateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountInput)).BeginInit();
            this.SuspendLayout();
            // libelleTextBox
            this.libelleTextBox.Border.Class = "TextBoxBorder";
            this.libelleTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.libelleTextBox.Location = new System.Drawing.Point(125, 84);
            this.libelleTextBox.Name = "libelleTextBox";
            this.libelleTextBox.Size = new System.Drawing.Size(460, 20);
            this.libelleTextBox.Source = "Libelle";
            this.libelleTextBox.TabIndex = 5;
            // l_TorlevikLabelRemise
            this.l_TorlevikLabelRemise.BackgroundStyle.Class = "";
            this.l_TorlevikLabelRemise.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.l_TorlevikLabelRemise.Location = new System.Drawing.Point(19, 82);
            this.l_TorlevikLabelRemise.Name = "l_TorlevikLabelRemise";
            this.l_TorlevikLabelRemise.Size = new System.Drawing.Size(99, 23);
            this.l_TorlevikLabelRemise.TabIndex = 4;
            this.l_TorlevikLabelRemise.Text = "remise";
            this.l_TorlevikLabelRemise.Text0 = "";
            this.l_TorlevikLabelRemise.TextAlignment = System.Drawing.StringAlignment.Far;
            this.l_TorlevikLabelRemise.TextE = "remise";
            this.l_TorlevikLabelRemise.TextN = "remise";
            // TimeBox
            this.TimeBox.BackgroundStyle.Class = "TextBoxBorder";
            this.TimeBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.TimeBox.Location = new System.Drawing.Point(125, 52);
            this.TimeBox.Mask = "00:00:00";
            this.TimeBox.Name = "TimeBox";
            this.TimeBox.Size = new System.Drawing.Size(46, 20);
            this.TimeBox.Source = "Heure";
            this.TimeBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.TimeBox.TabIndex = 3;
            this.TimeBox.Text = "";
            // l_TorlevikLabelHeure
            this.l_TorlevikLabelHeure.BackgroundStyle.Class = "";
            this.l_TorlevikLabelHeure.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.l_TorlevikLabelHeure.Location = new System.Drawing.Point(73, 53);
            this.l_TorlevikLabelHeure.Name = "l_TorlevikLabelHeure";
            this.l_TorlevikLabelHeure.Size = new System.Drawing.Size(45, 23);
            this.l_TorlevikLabelHeure.TabIndex = 2;
            this.l_TorlevikLabelHeure.Text = "Heure";
            this.l_TorlevikLabelHeure.Text0 = "";
            this.l_TorlevikLabelHeure.TextAlignment = System.Drawing.StringAlignment.Far;
            this.l_TorlevikLabelHeure.TextE = "Heure";
            this.l_TorlevikLabelHeure.TextN = "Heure";
            // DateBox
            this.DateBox.AutoAdvance = true;
            this.DateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.DateBox.ButtonDropDown.Visible = true;
            this.DateBox.IsPopupCalendarOpen = false;
            this.DateBox.Location = new System.Drawing.Point(125, 26);
            this.DateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            this.DateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.ClearButtonVisible = true;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 2, 1, 0, 0, 0, 0);
            this.DateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.DateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.DateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateBox.MonthCalendar.TodayButtonVisible = true;
            this.DateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.DateBox.Name = "DateBox";
            this.DateBox.Size = new System.Drawing.Size(87, 20);
            this.DateBox.Source = "Date";
            this.DateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DateBox.TabIndex = 1;
            // l_TorlevikLabelDate
            this.l_TorlevikLabelDate.BackgroundStyle.Class = "";
            this.l_TorlevikLabelDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.l_TorlevikLabelDate.Location = new System.Drawing.Point(73, 24);
            this.l_TorlevikLabelDate.Name = "l_TorlevikLabelDate";
            this.l_TorlevikLabelDate.Size = new System.Drawing.Size(45, 23);
            this.l_TorlevikLabelDate.TabIndex = 0;
            this.l_TorlevikLabelDate.Text = "Date";
            this.l_TorlevikLabelDate.Text0 = "";
            this.l_TorlevikLabelDate.TextAlignment = System.Drawing.StringAlignment.Far;
            this.l_TorlevikLabelDate.TextE = "Date";
            this.l_TorlevikLabelDate.TextN = "Date";
            // l_label1
            this.l_label1.BackgroundStyle.Class = "";
            this.l_label1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.l_label1.Location = new System.Drawing.Point(19, 111);
            this.l_label1.Name = "l_label1";
            this.l_label1.Size = new System.Drawing.Size(99, 23);
            this.l_label1.TabIndex = 6;
            this.l_label1.Text = "label1";
            this.l_label1.Text0 = "";
            this.l_label1.TextAlignment = System.Drawing.StringAlignment.Far;
            this.l_label1.TextE = "label1";
            this.l_label1.TextN = "label1";
            // caisseComboBox
            this.caisseComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.caisseComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.caisseComboBox.DisplayMember = "Text";
            this.caisseComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.caisseComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.caisseComboBox.FormattingEnabled = true;
            this.caisseComboBox.ItemHeight = 14;
            this.caisseComboBox.Location = new System.Drawing.Point(125, 113);
            this.caisseComboBox.Name = "caisseComboBox";
            this.caisseComboBox.Size = new System.Drawing.Size(244, 20);
            this.caisseComboBox.Source = "code_caisse";
            this.caisseComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.caisseComboBox.TabIndex = 7;
            // errorLabel
            this.errorLabel.AutoSize = true;
            this.errorLabel.BackgroundStyle.Class = "";
            this.errorLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.errorLabel.Location = new System.Drawing.Point(64, 148);
            this.errorLabel.Name = "errorLabel";
            this.errorLabel.Size = new System.Drawing.Size(54, 15);
            this.errorLabel.TabIndex = 8;
            this.errorLabel.Text = "CaisseId:";
            this.errorLabel.Text0 = "";
            this.errorLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.errorLabel.TextE = "CaisseId:";
            this.errorLabel.TextN = "CaisseId:";
            this.errorLabel.Visible = false;
            // CountInput
            this.CountInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.CountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.CountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.CountInput.Increment = 0;
            this.CountInput.Location = new System.Drawing.Point(125, 147);
            this.CountInput.Name = "CountInput";
            this.CountInput.ShowUpDown = true;
            this.CountInput.Size = new System.Drawing.Size(60, 20);
            this.CountInput.Source = "idcaisse";
            this.CountInput.TabIndex = 9;
            this.CountInput.Visible = false;
            // GescomCashDepositBankRemittingPied
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.errorLabel);
            this.Controls.Add(this.CountInput);
            this.Controls.Add(this.caisseComboBox);
            this.Controls.Add(this.l_label1);
            this.Controls.Add(this.libelleTextBox);
            this.Controls.Add(this.l_TorlevikLabelRemise);
            this.Controls.Add(this.TimeBox);
            this.Controls.Add(this.l_TorlevikLabelHeure);
            this.Controls.Add(this.DateBox);
            this.Controls.Add(this.l_TorlevikLabelDate);
            this.Name = "GescomCashDepositBankRemittingPied";
            this.Size = new System.Drawing.Size(617, 377);
            ((System.ComponentModel.ISupportInitialize)(this.DateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.CountInput)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #region Generated Designer helper code
        /// <summary>
        /// Clean up any resources being used by this user control.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        private RennoRio._BaseClasses.TorlevikLabelX l_TorlevikLabelRemise;

        private RennoRio._BaseClasses.TorlevikLabelX l_TorlevikLabelHeure;
        private RennoRio._BaseClasses.TorlevikLabelX l_TorlevikLabelDate;
        internal RennoRio._BaseClasses.BindableHourMinTextBox TimeBox;
        private RennoRio._BaseClasses.TorlevikLabelX l_label1;
        private RennoRio._BaseClasses.BindableComboBox caisseComboBox;
        internal RennoRio._BaseClasses.TorlevikLabelX errorLabel;
        internal RennoRio._BaseClasses.BindableIntegerInput CountInput;
        private RennoRio._BaseClasses.BindableTextBox libelleTextBox;
        internal BindableDateTimeBox DateBox;
    }
}
