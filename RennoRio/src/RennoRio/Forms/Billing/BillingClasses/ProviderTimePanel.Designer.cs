using RennoRio;
using System;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Billing.BillingObjects;
using System.Windows.Forms;
using RennoRio.GridPro;
using DevComponents.DotNetBar.Controls;
using System.Data;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using System.Drawing;
using System.ComponentModel;

/// Designer class of the file <c>ProviderTimePanel.cs</c>
namespace RennoRio.Forms.Billing.BillingClasses
{
    public partial class ProviderTimePanel : global::System.Windows.Forms.UserControl
    {
        private global::System.ComponentModel.IContainer components;
        private global::DevComponents.DotNetBar.LabelX labelSuppliers;
        internal global::DevComponents.DotNetBar.ButtonX cancelButton;
        internal global::DevComponents.DotNetBar.ButtonX okButton;
        private global::RennoRio._BaseClasses.BindableDateTimeBox dateTimeBox;
        internal global::RennoRio._BaseClasses.HourMinTextBox hourMinBeginBox;
        private global::RennoRio._BaseClasses.MercatorLine mercatorLineLabelSuppliers;
        internal global::RennoRio._BaseClasses.HourMinTextBox hourMinEndBox;
        internal global::RennoRio._BaseClasses.HourMinTextBox hourMinInterruptionBox;
        private global::RennoRio._BaseClasses.TorlevikLabelX mercatorLabelXDate;
        private global::RennoRio._BaseClasses.TorlevikLabelX mercatorLabelXBegin;
        private global::RennoRio._BaseClasses.TorlevikLabelX mercatorLabelXEnd;
        private global::RennoRio._BaseClasses.TorlevikLabelX mercatorLabelXIntermittence;
        private global::DevComponents.DotNetBar.Controls.TextBoxX textBoxXWorked;
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.cancelButton = new global::DevComponents.DotNetBar.ButtonX();
            this.okButton = new global::DevComponents.DotNetBar.ButtonX();
            this.textBoxXWorked = new global::DevComponents.DotNetBar.Controls.TextBoxX();
            this.hourMinInterruptionBox = new global::RennoRio._BaseClasses.HourMinTextBox();
            this.hourMinEndBox = new global::RennoRio._BaseClasses.HourMinTextBox();
            this.hourMinBeginBox = new global::RennoRio._BaseClasses.HourMinTextBox();
            this.dateTimeBox = new global::RennoRio._BaseClasses.BindableDateTimeBox();
            this.mercatorLineLabelSuppliers = new global::RennoRio._BaseClasses.MercatorLine();
            this.mercatorLabelXIntermittence = new global::RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelXEnd = new global::RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelXBegin = new global::RennoRio._BaseClasses.TorlevikLabelX();
            this.mercatorLabelXDate = new global::RennoRio._BaseClasses.TorlevikLabelX();
            this.labelSuppliers = new global::DevComponents.DotNetBar.LabelX();
            ((global::System.ComponentModel.ISupportInitialize)(this.dateTimeBox)).BeginInit();
            this.SuspendLayout();
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom;
            this.cancelButton.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new global::System.Drawing.Point(112, 279);
            this.cancelButton.Name = global::Dialogs2.StringPool.GetString(843260);
            this.cancelButton.Size = new global::System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 12;
            this.cancelButton.Text = global::Dialogs2.StringPool.GetString(8831);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.Anchor = global::System.Windows.Forms.AnchorStyles.Bottom;
            this.okButton.ColorTable = global::DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.Location = new global::System.Drawing.Point(29, 279);
            this.okButton.Name = global::Dialogs2.StringPool.GetString(843285);
            this.okButton.Size = new global::System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 11;
            this.okButton.Text = global::Dialogs2.StringPool.GetString(8863);
            this.okButton.Click += new global::System.EventHandler(this.ButtonOK_Click);
            // 
            // textBoxXWorked
            // 
            this.textBoxXWorked.Border.Class = global::Dialogs2.StringPool.GetString(9106);
            this.textBoxXWorked.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.textBoxXWorked.Location = new global::System.Drawing.Point(98, 241);
            this.textBoxXWorked.Name = global::Dialogs2.StringPool.GetString(843460);
            this.textBoxXWorked.ReadOnly = true;
            this.textBoxXWorked.Size = new global::System.Drawing.Size(89, 20);
            this.textBoxXWorked.TabIndex = 10;
            this.textBoxXWorked.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // hourMinInterruptionBox
            // 
            this.hourMinInterruptionBox.BackgroundStyle.Class = global::Dialogs2.StringPool.GetString(9106);
            this.hourMinInterruptionBox.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.hourMinInterruptionBox.CutCopyMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinInterruptionBox.InsertKeyMode = global::System.Windows.Forms.InsertKeyMode.Default;
            this.hourMinInterruptionBox.Location = new global::System.Drawing.Point(98, 197);
            this.hourMinInterruptionBox.Mask = "00:00";
            this.hourMinInterruptionBox.Name = global::Dialogs2.StringPool.GetString(843481);
            this.hourMinInterruptionBox.Size = new global::System.Drawing.Size(41, 20);
            this.hourMinInterruptionBox.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.hourMinInterruptionBox.TabIndex = 8;
            this.hourMinInterruptionBox.Text = "";
            this.hourMinInterruptionBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Left;
            this.hourMinInterruptionBox.TextMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinInterruptionBox.TextChanged += new global::System.EventHandler(this.fields_TextChanged);
            // 
            // hourMinEndBox
            // 
            this.hourMinEndBox.BackgroundStyle.Class = global::Dialogs2.StringPool.GetString(9106);
            this.hourMinEndBox.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.hourMinEndBox.CutCopyMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinEndBox.InsertKeyMode = global::System.Windows.Forms.InsertKeyMode.Default;
            this.hourMinEndBox.Location = new global::System.Drawing.Point(98, 171);
            this.hourMinEndBox.Mask = "00:00";
            this.hourMinEndBox.Name = global::Dialogs2.StringPool.GetString(843520);
            this.hourMinEndBox.Size = new global::System.Drawing.Size(41, 20);
            this.hourMinEndBox.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.hourMinEndBox.TabIndex = 6;
            this.hourMinEndBox.Text = "";
            this.hourMinEndBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Left;
            this.hourMinEndBox.TextMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinEndBox.TextChanged += new global::System.EventHandler(this.fields_TextChanged);
            // 
            // hourMinBeginBox
            // 
            this.hourMinBeginBox.BackgroundStyle.Class = global::Dialogs2.StringPool.GetString(9106);
            this.hourMinBeginBox.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.hourMinBeginBox.CutCopyMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinBeginBox.InsertKeyMode = global::System.Windows.Forms.InsertKeyMode.Default;
            this.hourMinBeginBox.Location = new global::System.Drawing.Point(98, 145);
            this.hourMinBeginBox.Mask = "00:00";
            this.hourMinBeginBox.Name = global::Dialogs2.StringPool.GetString(843541);
            this.hourMinBeginBox.Size = new global::System.Drawing.Size(41, 20);
            this.hourMinBeginBox.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.hourMinBeginBox.TabIndex = 4;
            this.hourMinBeginBox.Text = "";
            this.hourMinBeginBox.TextAlign = global::System.Windows.Forms.HorizontalAlignment.Left;
            this.hourMinBeginBox.TextMaskFormat = global::System.Windows.Forms.MaskFormat.IncludeLiterals;
            this.hourMinBeginBox.TextChanged += new global::System.EventHandler(this.fields_TextChanged);
            // 
            // dateTimeBox
            // 
            this.dateTimeBox.AutoAdvance = true;
            this.dateTimeBox.BackgroundStyle.Class = global::Dialogs2.StringPool.GetString(9244);
            this.dateTimeBox.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeBox.ButtonDropDown.Shortcut = global::DevComponents.DotNetBar.eShortcut.AltDown;
            this.dateTimeBox.ButtonDropDown.Visible = true;
            this.dateTimeBox.IsPopupCalendarOpen = false;
            this.dateTimeBox.Location = new global::System.Drawing.Point(98, 104);
            this.dateTimeBox.MonthCalendar.AnnuallyMarkedDates = new global::System.DateTime[0];
            this.dateTimeBox.MonthCalendar.BackgroundStyle.Class = "";
            this.dateTimeBox.MonthCalendar.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeBox.MonthCalendar.ClearButtonVisible = true;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = global::DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = global::DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.dateTimeBox.MonthCalendar.CommandsBackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeBox.MonthCalendar.DisplayMonth = new global::System.DateTime(2013, 4, 1, 0, 0, 0, 0);
            this.dateTimeBox.MonthCalendar.FirstDayOfWeek = global::System.DayOfWeek.Monday;
            this.dateTimeBox.MonthCalendar.MarkedDates = new global::System.DateTime[0];
            this.dateTimeBox.MonthCalendar.MonthlyMarkedDates = new global::System.DateTime[0];
            this.dateTimeBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.dateTimeBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.dateTimeBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = global::DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.dateTimeBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.dateTimeBox.MonthCalendar.NavigationBackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.dateTimeBox.MonthCalendar.TodayButtonVisible = true;
            this.dateTimeBox.MonthCalendar.WeeklyMarkedDays = new global::System.DayOfWeek[0];
            this.dateTimeBox.Name = global::Dialogs2.StringPool.GetString(843566);
            this.dateTimeBox.Size = new global::System.Drawing.Size(89, 20);
            this.dateTimeBox.Style = global::DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.dateTimeBox.TabIndex = 2;
            // 
            // mercatorLineLabelSuppliers
            // 
            this.mercatorLineLabelSuppliers.BackColor = global::System.Drawing.Color.White;
            this.mercatorLineLabelSuppliers.Location = new global::System.Drawing.Point(98, 225);
            this.mercatorLineLabelSuppliers.Name = global::Dialogs2.StringPool.GetString(843233);
            this.mercatorLineLabelSuppliers.Orientation = global::RennoRio._BaseClasses.LineOrientation.Horiz;
            this.mercatorLineLabelSuppliers.Size = new global::System.Drawing.Size(89, 10);
            this.mercatorLineLabelSuppliers.TabIndex = 9;
            this.mercatorLineLabelSuppliers.TabStop = false;
            this.mercatorLineLabelSuppliers.Text = global::Dialogs2.StringPool.GetString(843233);
            // 
            // mercatorLabelXIntermittence
            // 
            this.mercatorLabelXIntermittence.BackColor = global::System.Drawing.Color.White;
            this.mercatorLabelXIntermittence.BackgroundStyle.Class = "";
            this.mercatorLabelXIntermittence.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelXIntermittence.Location = new global::System.Drawing.Point(3, 194);
            this.mercatorLabelXIntermittence.Name = global::Dialogs2.StringPool.GetString(843097);
            this.mercatorLabelXIntermittence.Size = new global::System.Drawing.Size(76, 23);
            this.mercatorLabelXIntermittence.TabIndex = 7;
            this.mercatorLabelXIntermittence.Text = global::Dialogs2.StringPool.GetString(843589);
            this.mercatorLabelXIntermittence.Text0 = "";
            this.mercatorLabelXIntermittence.TextAlignment = global::System.Drawing.StringAlignment.Far;
            this.mercatorLabelXIntermittence.TextE = global::Dialogs2.StringPool.GetString(843589);
            this.mercatorLabelXIntermittence.TextN = global::Dialogs2.StringPool.GetString(843620);
            // 
            // mercatorLabelXEnd
            // 
            this.mercatorLabelXEnd.BackColor = global::System.Drawing.Color.White;
            this.mercatorLabelXEnd.BackgroundStyle.Class = "";
            this.mercatorLabelXEnd.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelXEnd.Location = new global::System.Drawing.Point(3, 168);
            this.mercatorLabelXEnd.Name = global::Dialogs2.StringPool.GetString(843026);
            this.mercatorLabelXEnd.Size = new global::System.Drawing.Size(76, 23);
            this.mercatorLabelXEnd.TabIndex = 5;
            this.mercatorLabelXEnd.Text = global::Dialogs2.StringPool.GetString(843649);
            this.mercatorLabelXEnd.Text0 = "";
            this.mercatorLabelXEnd.TextAlignment = global::System.Drawing.StringAlignment.Far;
            this.mercatorLabelXEnd.TextE = global::Dialogs2.StringPool.GetString(843662);
            this.mercatorLabelXEnd.TextN = global::Dialogs2.StringPool.GetString(843675);
            // 
            // mercatorLabelXBegin
            // 
            this.mercatorLabelXBegin.BackColor = global::System.Drawing.Color.White;
            this.mercatorLabelXBegin.BackgroundStyle.Class = "";
            this.mercatorLabelXBegin.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelXBegin.Location = new global::System.Drawing.Point(3, 142);
            this.mercatorLabelXBegin.Name = global::Dialogs2.StringPool.GetString(842955);
            this.mercatorLabelXBegin.Size = new global::System.Drawing.Size(76, 23);
            this.mercatorLabelXBegin.TabIndex = 3;
            this.mercatorLabelXBegin.Text = global::Dialogs2.StringPool.GetString(843692);
            this.mercatorLabelXBegin.Text0 = "";
            this.mercatorLabelXBegin.TextAlignment = global::System.Drawing.StringAlignment.Far;
            this.mercatorLabelXBegin.TextE = global::Dialogs2.StringPool.GetString(843709);
            this.mercatorLabelXBegin.TextN = global::Dialogs2.StringPool.GetString(843709);
            // 
            // mercatorLabelXDate
            // 
            this.mercatorLabelXDate.BackColor = global::System.Drawing.Color.White;
            this.mercatorLabelXDate.BackgroundStyle.Class = "";
            this.mercatorLabelXDate.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.mercatorLabelXDate.Location = new global::System.Drawing.Point(3, 101);
            this.mercatorLabelXDate.Name = global::Dialogs2.StringPool.GetString(842877);
            this.mercatorLabelXDate.Size = new global::System.Drawing.Size(76, 23);
            this.mercatorLabelXDate.TabIndex = 1;
            this.mercatorLabelXDate.Text = global::Dialogs2.StringPool.GetString(696171);
            this.mercatorLabelXDate.Text0 = "";
            this.mercatorLabelXDate.TextAlignment = global::System.Drawing.StringAlignment.Far;
            this.mercatorLabelXDate.TextE = global::Dialogs2.StringPool.GetString(696171);
            this.mercatorLabelXDate.TextN = global::Dialogs2.StringPool.GetString(696186);
            // 
            // labelSuppliers
            // 
            this.labelSuppliers.Anchor = global::System.Windows.Forms.AnchorStyles.Top | global::System.Windows.Forms.AnchorStyles.Left | global::System.Windows.Forms.AnchorStyles.Right;
            this.labelSuppliers.BackColor = global::System.Drawing.Color.White;
            this.labelSuppliers.BackgroundStyle.Class = "";
            this.labelSuppliers.BackgroundStyle.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
            this.labelSuppliers.Location = new global::System.Drawing.Point(13, 9);
            this.labelSuppliers.Name = global::Dialogs2.StringPool.GetString(842860);
            this.labelSuppliers.Size = new global::System.Drawing.Size(195, 59);
            this.labelSuppliers.TabIndex = 0;
            this.labelSuppliers.Text = global::Dialogs2.StringPool.GetString(15354);
            this.labelSuppliers.TextAlignment = global::System.Drawing.StringAlignment.Center;
            this.labelSuppliers.TextLineAlignment = global::System.Drawing.StringAlignment.Near;
            // 
            // ProviderTimePanel
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = global::System.Drawing.Color.White;
            this.BorderStyle = global::System.Windows.Forms.BorderStyle.FixedSingle;
            this.Controls.Add(this.textBoxXWorked);
            this.Controls.Add(this.hourMinInterruptionBox);
            this.Controls.Add(this.hourMinEndBox);
            this.Controls.Add(this.hourMinBeginBox);
            this.Controls.Add(this.dateTimeBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.mercatorLineLabelSuppliers);
            this.Controls.Add(this.mercatorLabelXIntermittence);
            this.Controls.Add(this.mercatorLabelXEnd);
            this.Controls.Add(this.mercatorLabelXBegin);
            this.Controls.Add(this.mercatorLabelXDate);
            this.Controls.Add(this.labelSuppliers);
            this.Name = global::Dialogs2.StringPool.GetString(843726);
            this.Size = new global::System.Drawing.Size(219, 314);
            ((global::System.ComponentModel.ISupportInitialize)(this.dateTimeBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
