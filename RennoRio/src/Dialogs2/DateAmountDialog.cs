/*
 * A modal dialog that asks for a date and an amount. InitializeComponent builds the controls and
 * sets OK and Cancel as the form's accept and cancel buttons. The constructor then fills in the
 * captions, starts the amount from a value in the shared ParamsMap and starts the date on today.
 * The Shown handler moves focus to the date field. The date and amount inputs are internal, so
 * other code in the assembly can read them once the dialog closes.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

namespace Dialogs2 {
	/// <summary>
	/// Modal dialog: OK and Cancel close it through their DialogResult, and Enter and Escape map to
	/// them.
	/// </summary>
	internal class DateAmountDialog : RennoRio._BaseClasses.BaseForm2007 {
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.PictureBox pictureBox;
		private DevComponents.DotNetBar.PanelEx bannerPanel;
		public DevComponents.DotNetBar.ButtonX OkButton;
		public DevComponents.DotNetBar.ButtonX CancelActionButton;
		private RennoRio._BaseClasses.TorlevikLabelX quantityLabel;
		private RennoRio._BaseClasses.TorlevikLabelX dateLabel;
		internal RennoRio._BaseClasses.MercatorDateTimeInput dateInput;
		internal RennoRio._BaseClasses.DoubleInputReadOnlyPro amountInput;

		public DateAmountDialog() {
			InitializeComponent();

			pictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
			RennoRio._Divers.ChangeForeColor(bannerPanel);
			bannerPanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1186460), StringPool.GetString(1186515), StringPool.GetString(1186572));
			CancelActionButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			quantityLabel.Text = StringPool.GetString(1186615) + RennoRio.Globals.ParamsMap[StringPool.GetString(182119)] + StringPool.GetString(518576);
			
			double quantity = 0;
			// If the session value is missing from its format or fails to parse, TryParse leaves
			// quantity at 0, so the amount field starts at zero instead of throwing.
			bool parsed = Double.TryParse(RennoRio.Globals.ParamsMap[StringPool.GetString(1186628)], out quantity);
			amountInput.Value = quantity;
			amountInput.DisplayFormat = RennoRio.Globals.PictCpta;
			// Replaces the placeholder value set in InitializeComponent, so the date always opens
			// on today with no time part.
			dateInput.Value = DateTime.Today;
		}

		/// <summary>
		/// Runs once, the first time the form is displayed, through the Shown subscription made in
		/// InitializeComponent.
		/// </summary>
		void DateAmountDialog_Shown(object sender, System.EventArgs e) {
			// Focus is set on Shown rather than in the constructor, because a control cannot take
			// focus before the form is visible.
			bool focused = dateInput.Focus();
		}

		/// <summary>
		/// The null check matters because InitializeComponent never assigns components.
		/// </summary>
		protected override void Dispose(bool disposing) {
			if (disposing) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// The BeginInit/EndInit and SuspendLayout/ResumeLayout pairs hold back initialization and
		/// layout until every property is set. The TabIndex values put the date (2) before the
		/// amount (4), then OK (5) and Cancel (6).
		/// </summary>
		private void InitializeComponent() {
			this.pictureBox = new System.Windows.Forms.PictureBox();
			this.bannerPanel = new DevComponents.DotNetBar.PanelEx();
			this.OkButton = new DevComponents.DotNetBar.ButtonX();
			this.CancelActionButton = new DevComponents.DotNetBar.ButtonX();
			this.quantityLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.dateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.dateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
			this.amountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.dateInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.amountInput)).BeginInit();
			this.SuspendLayout();
			// 
			// pictureBox
			// 
			this.pictureBox.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox.Location = new System.Drawing.Point(12, 12);
			this.pictureBox.Name = StringPool.GetString(22106);
			this.pictureBox.Size = new System.Drawing.Size(32, 32);
			this.pictureBox.TabIndex = 27;
			this.pictureBox.TabStop = false;
			// 
			// bannerPanel
			// 
			this.bannerPanel.AntiAlias = false;
			this.bannerPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.bannerPanel.Location = new System.Drawing.Point(55, 19);
			this.bannerPanel.Name = StringPool.GetString(22087);
			this.bannerPanel.Size = new System.Drawing.Size(219, 36);
			this.bannerPanel.Style.Border = DevComponents.DotNetBar.eBorderType.Etched;
			this.bannerPanel.Style.BorderWidth = 0;
			this.bannerPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemTextHotBackground1;
			this.bannerPanel.Style.GradientAngle = 90;
			this.bannerPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.bannerPanel.Style.WordWrap = true;
			this.bannerPanel.TabIndex = 0;
			// 
			// OkButton
			// 
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.OkButton.Location = new System.Drawing.Point(59, 164);
			this.OkButton.Name = StringPool.GetString(8846);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 5;
			this.OkButton.Text = StringPool.GetString(8863);
			this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
			// 
			// CancelActionButton
			// 
			this.CancelActionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelActionButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.CancelActionButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelActionButton.Location = new System.Drawing.Point(142, 164);
			this.CancelActionButton.Name = StringPool.GetString(8806);
			this.CancelActionButton.Size = new System.Drawing.Size(77, 24);
			this.CancelActionButton.TabIndex = 6;
			this.CancelActionButton.Text = StringPool.GetString(8831);
			// 
			// quantityLabel
			// 
			this.quantityLabel.BackgroundStyle.Class = "";
			this.quantityLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.quantityLabel.Location = new System.Drawing.Point(7, 101);
			this.quantityLabel.Name = StringPool.GetString(698200);
			this.quantityLabel.Size = new System.Drawing.Size(88, 23);
			this.quantityLabel.TabIndex = 3;
			this.quantityLabel.Text = StringPool.GetString(1186392);
			this.quantityLabel.Text0 = "";
			this.quantityLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.quantityLabel.TextE = StringPool.GetString(1186392);
			this.quantityLabel.TextN = StringPool.GetString(1186392);
			// 
			// dateLabel
			// 
			this.dateLabel.BackgroundStyle.Class = "";
			this.dateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateLabel.Location = new System.Drawing.Point(7, 70);
			this.dateLabel.Name = StringPool.GetString(9387);
			this.dateLabel.Size = new System.Drawing.Size(88, 23);
			this.dateLabel.TabIndex = 1;
			this.dateLabel.Text = StringPool.GetString(696171);
			this.dateLabel.Text0 = "";
			this.dateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.dateLabel.TextE = StringPool.GetString(696171);
			this.dateLabel.TextN = StringPool.GetString(696186);
			// 
			// dateInput
			// 
			this.dateInput.AutoAdvance = true;
			this.dateInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.dateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateInput.ButtonDropDown.Visible = true;
			this.dateInput.CustomFormat = StringPool.GetString(445983);
			this.dateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
			this.dateInput.IsPopupCalendarOpen = false;
			this.dateInput.Location = new System.Drawing.Point(104, 73);
			this.dateInput.MonthCalendar.AnnuallyMarkedDates = new DateTime[] {
        };
			this.dateInput.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.dateInput.MonthCalendar.BackgroundStyle.Class = "";
			this.dateInput.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.dateInput.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateInput.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.dateInput.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.dateInput.MonthCalendar.MarkedDates = new DateTime[] {
        };
			this.dateInput.MonthCalendar.MonthlyMarkedDates = new DateTime[] {
        };
			this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.dateInput.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.dateInput.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.dateInput.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dateInput.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[] {
        };
			this.dateInput.Name = StringPool.GetString(938269);
			this.dateInput.Size = new System.Drawing.Size(88, 20);
			this.dateInput.TabIndex = 2;
			this.dateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			// 
			// amountInput
			// 
			this.amountInput.Border.Class = StringPool.GetString(9106);
			this.amountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.amountInput.Location = new System.Drawing.Point(104, 103);
			this.amountInput.Name = StringPool.GetString(877839);
			this.amountInput.Size = new System.Drawing.Size(100, 20);
			this.amountInput.TabIndex = 4;
			this.amountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// DateAmountDialog
			// 
			this.AcceptButton = OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = CancelActionButton;
			this.ClientSize = new System.Drawing.Size(278, 204);
			this.Controls.Add(this.amountInput);
			this.Controls.Add(this.dateInput);
			this.Controls.Add(this.dateLabel);
			this.Controls.Add(this.quantityLabel);
			this.Controls.Add(this.CancelActionButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.bannerPanel);
			this.Controls.Add(this.pictureBox);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.Name = StringPool.GetString(1186415);
			this.ShowIcon = false;
			this.Shown += new System.EventHandler(this.DateAmountDialog_Shown);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.dateInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.amountInput)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
