/*
 * A modal question form asks whether to apply a percentage of a fixed base amount, with the
 * percent shown in a localized message and two linked inputs, a date and a confirmation checkbox.
 * The base amount and decimal count are fixed by the constructor. Edits set a flag through the
 * ValueChanged handlers, and the matching Validated handler turns that flag into a recalculation
 * of the other field when focus leaves. Each of the three buttons carries a DialogResult, so
 * clicking one closes the form with Yes, No or Cancel.
 */
using DevComponents.Editors;
using MercatorApi;
using RennoRio;
using RennoRio.Properties;
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Text;
using System.Windows.Forms;

namespace Dialogs2 {
/// <summary>
/// Dialog asking whether to apply a percentage of a base amount; percent and amount fields
/// recalculate each other when left, and the caller reads the date, checkbox and Yes/No/Cancel
/// result.
/// </summary>
internal class PercentDateDialog : RennoRio._BaseClasses.BaseForm2007
	{
	    /// <summary>
	    /// Number of digits the amount is rounded to; it also sets how many digits the amount's
	    /// display format has.
	    /// </summary>
	    private int decimalCount; 
	    /// <summary>
	    /// The amount the percent applies to. PercentInput_Validated multiplies by it and
	    /// AmountInput_Validated divides by it.
	    /// </summary>
	    private double baseAmount;
		/// <summary>
		/// Starts true so the first validation call in the constructor fills the amount from the
		/// initial percent.
		/// </summary>
		private bool percentChanged = true;
		/// <summary>
		/// Starts false so no percent is derived from the amount until the user has edited the
		/// amount.
		/// </summary>
		private bool amountChanged = false;

		internal PercentDateDialog(bool alternateMessage, int decimals, double amount, double percent, System.DateTime date, bool allowConfirm)
		{
			decimalCount = decimals;
			baseAmount = amount;
			InitializeComponent();
			IconPictureBox.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(MessagePanel);
			if (! alternateMessage)
			{
				MessagePanel.Text = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1410798), StringPool.GetString(1410956), StringPool.GetString(1411120)), percent);
			}
			else
			{
				MessagePanel.Text = string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1411282), StringPool.GetString(1411428), StringPool.GetString(1411600)), percent);
			}
			// The localized captions replace the fixed texts that InitializeComponent set on the
			// buttons.
			ButtonYes.Text = Api.Iif_langue(Globals.Langue, 2);
			ButtonNo.Text = Api.Iif_langue(Globals.Langue, 3);
			ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);
			
			
			// The separator part is added only when decimals is above zero, so the displayed
			// amount matches the rounding in PercentInput_Validated.
			AmountInput.DisplayFormat = StringPool.GetString(4717) + (decimals > 0 ? StringPool.GetString(4744) : "") + Api.Replicate(StringPool.GetString(4747), decimals);
			
			PercentInput.Value = percent;
			DateInput.Value = date;
			
			// Runs before the ValueChanged handlers are attached, so filling the amount here does
			// not mark the amount as user-edited.
			PercentInput_Validated(null, null);
			PercentInput.ValueChanged += PercentInput_ValueChanged;
			AmountInput.ValueChanged += AmountInput_ValueChanged;
			
			// Overrides the designer default, which starts the box checked.
			if (! allowConfirm)
			{
				ConfirmCheckBox.Enabled = false;
				ConfirmCheckBox.Checked = false;
			}
		}

		/// <summary>
		/// Only marks the edit, so the other field is not rewritten on each keystroke; the work
		/// waits for Validated.
		/// </summary>
		private void PercentInput_ValueChanged(object sender, System.EventArgs e)
		{
			percentChanged = true;
		}
		private void AmountInput_ValueChanged(object sender, System.EventArgs e)
		{
			amountChanged = true;
		}

		/// <summary>
		/// The constructor also calls this with null arguments, which is fine because neither
		/// argument is read.
		/// </summary>
		private void PercentInput_Validated(object sender, System.EventArgs e)
		{
			if (percentChanged)
			{
				// With base 1234.5, 10 percent and 2 decimals this gives 123.45.
				AmountInput.Value = Math.Round(baseAmount * PercentInput.Value / 100, decimalCount);
				percentChanged = false;
			}
		}

		private void AmountInput_Validated(object sender, System.EventArgs e)
		{
			if (amountChanged)
{
// Percent is kept to 2 decimals whatever the amount precision, so with base 250 an amount of 33
// becomes 13.2.
PercentInput.Value = Math.Round(AmountInput.Value * 100 / baseAmount, 2);
amountChanged = false;
}
		}

		/// <summary>
		/// Releases the designer container, if there is one, only on an explicit dispose, then lets
		/// the base form clean up.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
		    if (disposing) {
		        if ((components != null))
	            {
		            components.Dispose();
		        }
		    }
            
			base.Dispose(disposing);
		}

		private System.ComponentModel.IContainer components;
		internal DevComponents.DotNetBar.PanelEx MessagePanel;
		private System.Windows.Forms.PictureBox IconPictureBox;
		private DevComponents.DotNetBar.ButtonX ButtonCancel;
		private DevComponents.DotNetBar.ButtonX ButtonNo;
		private DevComponents.DotNetBar.ButtonX ButtonYes;
		private RennoRio._BaseClasses.TorlevikLabelX PercentLabel;
		private RennoRio._BaseClasses.TorlevikLabelX AmountLabel;
		private RennoRio._BaseClasses.DoubleInputReadOnlyPro AmountInput;
		private RennoRio._BaseClasses.TorlevikLabelX DateLabel;
		internal RennoRio._BaseClasses.MercatorDateTimeInput DateInput;
		internal RennoRio._BaseClasses.DoubleInputReadOnlyPro PercentInput;
		internal RennoRio._BaseClasses.BindableCheckBox ConfirmCheckBox;

		/// <summary>
		/// Caps PercentInput at 0–100 and wires both Validated handlers. It makes Yes the Enter
		/// button and Cancel the Escape button. The constructor later overwrites the design-time
		/// date.
		/// </summary>
		private void InitializeComponent()
		{
			this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
			this.IconPictureBox = new System.Windows.Forms.PictureBox();
			this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
			this.ButtonNo = new DevComponents.DotNetBar.ButtonX();
			this.ButtonYes = new DevComponents.DotNetBar.ButtonX();
			this.PercentInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			this.PercentLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.AmountLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.AmountInput = new RennoRio._BaseClasses.DoubleInputReadOnlyPro();
			this.DateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
			this.DateInput = new RennoRio._BaseClasses.MercatorDateTimeInput();
			this.ConfirmCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
			((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.PercentInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.AmountInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.DateInput)).BeginInit();
			this.SuspendLayout();
			// MessagePanel
			this.MessagePanel.AntiAlias = false;
			this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.MessagePanel.Location = new System.Drawing.Point(53, 17);
			this.MessagePanel.Name = StringPool.GetString(22087);
			this.MessagePanel.Size = new System.Drawing.Size(292, 53);
			this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
			this.MessagePanel.Style.BorderWidth = 0;
			this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.MessagePanel.Style.GradientAngle = 90;
			this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.MessagePanel.Style.WordWrap = true;
			this.MessagePanel.TabIndex = 0;
			// IconPictureBox
			this.IconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.IconPictureBox.Location = new System.Drawing.Point(10, 10);
			this.IconPictureBox.Name = StringPool.GetString(22106);
			this.IconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.IconPictureBox.TabIndex = 9;
			this.IconPictureBox.TabStop = false;
			// ButtonCancel
			this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ButtonCancel.Location = new System.Drawing.Point(234, 204);
			this.ButtonCancel.Name = StringPool.GetString(22129);
			this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
			this.ButtonCancel.TabIndex = 10;
			this.ButtonCancel.Text = StringPool.GetString(22144);
			// ButtonNo
			this.ButtonNo.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ButtonNo.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ButtonNo.DialogResult = System.Windows.Forms.DialogResult.No;
			this.ButtonNo.Location = new System.Drawing.Point(151, 204);
			this.ButtonNo.Name = StringPool.GetString(22157);
			this.ButtonNo.Size = new System.Drawing.Size(77, 24);
			this.ButtonNo.TabIndex = 9;
			this.ButtonNo.Text = StringPool.GetString(849823);
			// ButtonYes
			this.ButtonYes.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ButtonYes.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ButtonYes.DialogResult = System.Windows.Forms.DialogResult.Yes;
			this.ButtonYes.Location = new System.Drawing.Point(68, 204);
			this.ButtonYes.Name = StringPool.GetString(22179);
			this.ButtonYes.Size = new System.Drawing.Size(77, 24);
			this.ButtonYes.TabIndex = 8;
			this.ButtonYes.Text = StringPool.GetString(849797);
			// PercentInput
			this.PercentInput.Border.Class = StringPool.GetString(9106);
			this.PercentInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PercentInput.Location = new System.Drawing.Point(170, 76);
			this.PercentInput.MaxValue = ((double)(100));
			this.PercentInput.MinValue = ((double)(0));
			this.PercentInput.Name = StringPool.GetString(1410219);
			this.PercentInput.Size = new System.Drawing.Size(43, 20);
			this.PercentInput.TabIndex = 2;
			this.PercentInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.PercentInput.Validated += PercentInput_Validated;
			// PercentLabel
			this.PercentLabel.BackgroundStyle.Class = "";
			this.PercentLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.PercentLabel.Location = new System.Drawing.Point(7, 74);
			this.PercentLabel.Name = StringPool.GetString(12517);
			this.PercentLabel.Size = new System.Drawing.Size(157, 23);
			this.PercentLabel.TabIndex = 1;
			this.PercentLabel.Text = StringPool.GetString(1410246);
			this.PercentLabel.Text0 = "";
			this.PercentLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.PercentLabel.TextE = StringPool.GetString(1410271);
			this.PercentLabel.TextN = StringPool.GetString(1410296);
			// AmountLabel
			this.AmountLabel.BackgroundStyle.Class = "";
			this.AmountLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.AmountLabel.Location = new System.Drawing.Point(7, 103);
			this.AmountLabel.Name = StringPool.GetString(8926);
			this.AmountLabel.Size = new System.Drawing.Size(157, 23);
			this.AmountLabel.TabIndex = 3;
			this.AmountLabel.Text = StringPool.GetString(1410321);
			this.AmountLabel.Text0 = "";
			this.AmountLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.AmountLabel.TextE = StringPool.GetString(1410358);
			this.AmountLabel.TextN = StringPool.GetString(1410393);
			// AmountInput
			this.AmountInput.Border.Class = StringPool.GetString(9106);
			this.AmountInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.AmountInput.Location = new System.Drawing.Point(170, 106);
			this.AmountInput.Name = StringPool.GetString(843204);
			this.AmountInput.Size = new System.Drawing.Size(90, 20);
			this.AmountInput.TabIndex = 4;
			this.AmountInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			this.AmountInput.Validated += AmountInput_Validated;
			// DateLabel
			this.DateLabel.BackgroundStyle.Class = "";
			this.DateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateLabel.Location = new System.Drawing.Point(7, 132);
			this.DateLabel.Name = StringPool.GetString(9022);
			this.DateLabel.Size = new System.Drawing.Size(157, 23);
			this.DateLabel.TabIndex = 5;
			this.DateLabel.Text = StringPool.GetString(1410428);
			this.DateLabel.Text0 = "";
			this.DateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.DateLabel.TextE = StringPool.GetString(1410459);
			this.DateLabel.TextN = StringPool.GetString(1410490);
			// DateInput
			this.DateInput.AutoAdvance = true;
			this.DateInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.DateInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.DateInput.ButtonDropDown.Visible = true;
			this.DateInput.CustomFormat = StringPool.GetString(445983);
			this.DateInput.Format = DevComponents.Editors.eDateTimePickerFormat.Long;
			this.DateInput.IsPopupCalendarOpen = false;
			this.DateInput.Location = new System.Drawing.Point(170, 135);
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
			this.DateInput.Name = StringPool.GetString(22769);
			this.DateInput.Size = new System.Drawing.Size(90, 20);
			this.DateInput.TabIndex = 6;
			this.DateInput.Value = new System.DateTime(2099, 12, 31, 0, 0, 0, 0);
			// ConfirmCheckBox
			this.ConfirmCheckBox.BackgroundStyle.Class = "";
			this.ConfirmCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.ConfirmCheckBox.Checked = true;
			this.ConfirmCheckBox.CheckState = System.Windows.Forms.CheckState.Checked;
			this.ConfirmCheckBox.CheckValue = StringPool.GetString(609096);
			this.ConfirmCheckBox.Location = new System.Drawing.Point(82, 162);
			this.ConfirmCheckBox.Name = StringPool.GetString(1410523);
			this.ConfirmCheckBox.Size = new System.Drawing.Size(263, 23);
			this.ConfirmCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.ConfirmCheckBox.TabIndex = 7;
			this.ConfirmCheckBox.Text = StringPool.GetString(1410556);
			this.ConfirmCheckBox.TextE = StringPool.GetString(1410619);
			this.ConfirmCheckBox.TextN = StringPool.GetString(1410686);
			// PercentDateDialog
			this.AcceptButton = ButtonYes;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = ButtonCancel;
			this.ClientSize = new System.Drawing.Size(360, 241);
			this.Controls.Add(this.ConfirmCheckBox);
			this.Controls.Add(this.DateInput);
			this.Controls.Add(this.DateLabel);
			this.Controls.Add(this.AmountInput);
			this.Controls.Add(this.AmountLabel);
			this.Controls.Add(this.PercentLabel);
			this.Controls.Add(this.PercentInput);
			this.Controls.Add(this.ButtonCancel);
			this.Controls.Add(this.ButtonNo);
			this.Controls.Add(this.ButtonYes);
			this.Controls.Add(this.MessagePanel);
			this.Controls.Add(this.IconPictureBox);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.HideLicenceMetro = true;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(1410761);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.PercentInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.AmountInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.DateInput)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
