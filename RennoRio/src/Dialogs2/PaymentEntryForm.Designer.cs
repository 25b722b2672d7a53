using DevComponents.DotNetBar;
using DevComponents.Editors;
using RennoRio;
using RennoRio._BaseClasses;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2
{
	partial class PaymentEntryForm
	{
		private System.ComponentModel.IContainer components;

		private PictureBox questionPictureBox;

		private PanelEx messagePanel;

		private TorlevikLabelX clientLabel;

		internal BindableTextBoxTargetSig BankSearchBox;

		public ButtonX OkButton;

		public ButtonX CancelBtn;

		private TorlevikLabelX amountLabel;

		private TorlevikLabelX dateLabel;

		internal MercatorDateTimeInput DateInput;

		internal DoubleInputReadOnlyPro AmountInput;

		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager componentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(Dialogs2.PaymentEntryForm));
			this.questionPictureBox = new System.Windows.Forms.PictureBox();
			this.messagePanel = new DevComponents.DotNetBar.PanelEx();
			this.clientLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.BankSearchBox = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
			this.OkButton = new DevComponents.DotNetBar.ButtonX();
			this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
			this.amountLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.dateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.DateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
			this.AmountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			((System.ComponentModel.ISupportInitialize)this.questionPictureBox).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.DateInput).BeginInit();
			((System.ComponentModel.ISupportInitialize)this.AmountInput).BeginInit();
			base.SuspendLayout();
			this.questionPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.questionPictureBox.Location = new System.Drawing.Point(12, 12);
			this.questionPictureBox.Name = StringPool.GetString(22106);
			this.questionPictureBox.Size = new System.Drawing.Size(32, 32);
			this.questionPictureBox.TabIndex = 27;
			this.questionPictureBox.TabStop = false;
			this.messagePanel.AntiAlias = false;
			this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.messagePanel.Location = new System.Drawing.Point(55, 19);
			this.messagePanel.Name = StringPool.GetString(22087);
			this.messagePanel.Size = new System.Drawing.Size(304, 36);
			this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.messagePanel.Style.BorderWidth = 0;
			this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.messagePanel.Style.GradientAngle = 90;
			this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.messagePanel.Style.WordWrap = true;
			this.messagePanel.TabIndex = 0;
			this.clientLabel.BackgroundStyle.Class = "";
			this.clientLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.clientLabel.Location = new System.Drawing.Point(7, 61);
			this.clientLabel.Name = StringPool.GetString(9022);
			this.clientLabel.Size = new System.Drawing.Size(88, 23);
			this.clientLabel.TabIndex = 1;
			this.clientLabel.Text = StringPool.GetString(1176295);
			this.clientLabel.Text0 = "";
			this.clientLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.clientLabel.TextE = StringPool.GetString(1176314);
			this.clientLabel.TextN = StringPool.GetString(1176335);
			this.BankSearchBox.Border.Class = StringPool.GetString(9106);
			this.BankSearchBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.BankSearchBox.ButtonCustom.Image = (System.Drawing.Image)componentResourceManager.GetObject(StringPool.GetString(1176358));
			this.BankSearchBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
			this.BankSearchBox.ButtonCustom.Visible = true;
			this.BankSearchBox.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.BankSearchBox.Location = new System.Drawing.Point(104, 64);
			this.BankSearchBox.Name = StringPool.GetString(27826);
			this.BankSearchBox.Size = new System.Drawing.Size(100, 20);
			this.BankSearchBox.TabIndex = 3;
			this.BankSearchBox.TargetSig = RennoRio.Sig._SigEnum.CLI;
			this.BankSearchBox.SuccessSearch += new RennoRio._BaseClasses.BindableTextBoxTargetSig.SuccessSearchEventHandler(this.BankSearchBox_SuccessSearch);
			this.BankSearchBox.TextChanged += new System.EventHandler(this.BankSearchBox_TextChanged);
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.OkButton.Location = new System.Drawing.Point(133, 200);
			this.OkButton.Name = StringPool.GetString(8846);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 8;
			this.OkButton.Text = StringPool.GetString(8863);
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(216, 200);
			this.CancelBtn.Name = StringPool.GetString(8806);
			this.CancelBtn.Size = new System.Drawing.Size(77, 24);
			this.CancelBtn.TabIndex = 9;
			this.CancelBtn.Text = StringPool.GetString(8831);
			this.amountLabel.BackgroundStyle.Class = "";
			this.amountLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.amountLabel.Location = new System.Drawing.Point(7, 101);
			this.amountLabel.Name = StringPool.GetString(8926);
			this.amountLabel.Size = new System.Drawing.Size(88, 23);
			this.amountLabel.TabIndex = 4;
			this.amountLabel.Text = StringPool.GetString(1176409);
			this.amountLabel.Text0 = "";
			this.amountLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.amountLabel.TextE = StringPool.GetString(1176430);
			this.amountLabel.TextN = StringPool.GetString(1176449);
			this.dateLabel.BackgroundStyle.Class = "";
			this.dateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateLabel.Location = new System.Drawing.Point(7, 148);
			this.dateLabel.Name = StringPool.GetString(9387);
			this.dateLabel.Size = new System.Drawing.Size(88, 23);
			this.dateLabel.TabIndex = 6;
			this.dateLabel.Text = StringPool.GetString(696171);
			this.dateLabel.Text0 = "";
			this.dateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.dateLabel.TextE = StringPool.GetString(696171);
			this.dateLabel.TextN = StringPool.GetString(696186);
			this.DateInput.AutoAdvance = true;
			this.DateInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.DateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateInput.ButtonDropDown.Visible = true;
			this.DateInput.CustomFormat = StringPool.GetString(445983);
			this.DateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.DateInput.IsPopupCalendarOpen = false;
			this.DateInput.Location = new System.Drawing.Point(104, 151);
			this.DateInput.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.DateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.DateInput.MonthCalendar.BackgroundStyle.Class = "";
			this.DateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.DateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateInput.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.DateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.DateInput.MonthCalendar.MarkedDates = new System.DateTime[0];
			this.DateInput.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
			this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.DateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.DateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.DateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateInput.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
			this.DateInput.Name = StringPool.GetString(938269);
			this.DateInput.Size = new System.Drawing.Size(88, 20);
			this.DateInput.TabIndex = 7;
			this.DateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			this.AmountInput.Border.Class = StringPool.GetString(9106);
			this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.AmountInput.Location = new System.Drawing.Point(104, 103);
			this.AmountInput.Name = StringPool.GetString(877839);
			this.AmountInput.Size = new System.Drawing.Size(100, 20);
			this.AmountInput.TabIndex = 5;
			this.AmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			base.AcceptButton = this.OkButton;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelBtn;
			base.ClientSize = new System.Drawing.Size(428, 239);
			base.Controls.Add(this.AmountInput);
			base.Controls.Add(this.BankSearchBox);
			base.Controls.Add(this.DateInput);
			base.Controls.Add(this.dateLabel);
			base.Controls.Add(this.amountLabel);
			base.Controls.Add(this.clientLabel);
			base.Controls.Add(this.CancelBtn);
			base.Controls.Add(this.OkButton);
			base.Controls.Add(this.messagePanel);
			base.Controls.Add(this.questionPictureBox);
			this.DoubleBuffered = true;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.Name = StringPool.GetString(1176468);
			base.ShowIcon = false;
			base.Shown += new System.EventHandler(this.OnShown);
			((System.ComponentModel.ISupportInitialize)this.questionPictureBox).EndInit();
			((System.ComponentModel.ISupportInitialize)this.DateInput).EndInit();
			((System.ComponentModel.ISupportInitialize)this.AmountInput).EndInit();
			base.ResumeLayout(false);
			base.PerformLayout();
		}
	}
}
