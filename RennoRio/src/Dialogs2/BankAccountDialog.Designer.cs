using System;
using System.Windows.Forms;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using RennoRio;
using RennoRio._BaseClasses;
using TextBoxX = DevComponents.DotNetBar.Controls.TextBoxX;

namespace Dialogs2
{
	internal partial class BankAccountDialog
	{
		private System.ComponentModel.IContainer     components;
		private System.Windows.Forms.PictureBox      IconPictureBox;
		protected internal ButtonX                   OkButton;
		protected internal ButtonX                   CancelBtn;
		protected internal PanelEx                   MessagePanel;
		private RennoRio._BaseClasses.LabelX       AlternateLabel;
		internal MaskedTextBoxAdv                    IbanTextBox;
		internal TextBoxX                            AlternateTextBox;
		internal ComboBoxEx                          AccountComboBox;
		internal RennoRio._BaseClasses.CheckBoxX   NoIbanCheckBox;
		private ButtonX                              IsabelGoButton;

#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components!=null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
#endregion

#region Windows Form Designer generated code

		private void InitializeComponent()
		{
			this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
			this.IconPictureBox = new System.Windows.Forms.PictureBox();
			this.CancelBtn = new DevComponents.DotNetBar.ButtonX();
			this.OkButton = new DevComponents.DotNetBar.ButtonX();
			this.IbanTextBox = new DevComponents.DotNetBar.Controls.MaskedTextBoxAdv();
			this.AlternateLabel = new RennoRio._BaseClasses.LabelX();
			this.AlternateTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.AccountComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.NoIbanCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			this.IsabelGoButton = new DevComponents.DotNetBar.ButtonX();
			((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).BeginInit();
			this.SuspendLayout();
			// MessagePanel
			this.MessagePanel.AntiAlias = false;
			this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.MessagePanel.Location = new System.Drawing.Point(53, 17);
			this.MessagePanel.Name = StringPool.GetString(22087);
			this.MessagePanel.Size = new System.Drawing.Size(304, 53);
			this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.MessagePanel.Style.BorderWidth = 0;
			this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.MessagePanel.Style.GradientAngle = 90;
			this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.MessagePanel.Style.WordWrap = true;
			this.MessagePanel.TabIndex = 8;
			// IconPictureBox
			this.IconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.IconPictureBox.Location = new System.Drawing.Point(10, 10);
			this.IconPictureBox.Name = StringPool.GetString(22106);
			this.IconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.IconPictureBox.TabIndex = 7;
			this.IconPictureBox.TabStop = false;
			// CancelBtn
			this.CancelBtn.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelBtn.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.CancelBtn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.CancelBtn.Location = new System.Drawing.Point(188, 208);
			this.CancelBtn.Name = StringPool.GetString(22157);
			this.CancelBtn.Size = new System.Drawing.Size(77, 24);
			this.CancelBtn.TabIndex = 7;
			this.CancelBtn.Text = StringPool.GetString(8831);
			// OkButton
			this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.OkButton.Location = new System.Drawing.Point(105, 208);
			this.OkButton.Name = StringPool.GetString(22179);
			this.OkButton.Size = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 6;
			this.OkButton.Text = StringPool.GetString(8863);
			this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
			// IbanTextBox
			this.IbanTextBox.BackgroundStyle.Class = StringPool.GetString(9106);
			this.IbanTextBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.IbanTextBox.CutCopyMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
			this.IbanTextBox.InsertKeyMode = System.Windows.Forms.InsertKeyMode.Default;
			this.IbanTextBox.Location = new System.Drawing.Point(98, 76);
			this.IbanTextBox.Name = StringPool.GetString(1486864);
			this.IbanTextBox.Size = new System.Drawing.Size(214, 20);
			this.IbanTextBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.IbanTextBox.TabIndex = 0;
			this.IbanTextBox.Text = "";
			this.IbanTextBox.TextAlign = System.Windows.Forms.HorizontalAlignment.Left;
			this.IbanTextBox.TextMaskFormat = System.Windows.Forms.MaskFormat.IncludeLiterals;
			this.IbanTextBox.TextChanged += new System.EventHandler(this.IbanTextBox_TextChanged);
			// AlternateLabel
			this.AlternateLabel.BackgroundStyle.Class = "";
			this.AlternateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.AlternateLabel.Location = new System.Drawing.Point(10, 102);
			this.AlternateLabel.Name = StringPool.GetString(1486899);
			this.AlternateLabel.Size = new System.Drawing.Size(144, 23);
			this.AlternateLabel.TabIndex = 2;
			this.AlternateLabel.Text = StringPool.GetString(1486928);
			this.AlternateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			// AlternateTextBox
			this.AlternateTextBox.Border.Class = StringPool.GetString(9106);
			this.AlternateTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.AlternateTextBox.Location = new System.Drawing.Point(165, 105);
			this.AlternateTextBox.Name = StringPool.GetString(1486981);
			this.AlternateTextBox.Size = new System.Drawing.Size(147, 20);
			this.AlternateTextBox.TabIndex = 3;
			// AccountComboBox
			this.AccountComboBox.DisplayMember = StringPool.GetString(9748);
			this.AccountComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.AccountComboBox.FormattingEnabled = true;
			this.AccountComboBox.ItemHeight = 14;
			this.AccountComboBox.Location = new System.Drawing.Point(98, 160);
			this.AccountComboBox.Name = StringPool.GetString(352093);
			this.AccountComboBox.Size = new System.Drawing.Size(84, 20);
			this.AccountComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.AccountComboBox.TabIndex = 5;
			// NoIbanCheckBox
			this.NoIbanCheckBox.BackgroundStyle.Class = "";
			this.NoIbanCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.NoIbanCheckBox.Location = new System.Drawing.Point(98, 131);
			this.NoIbanCheckBox.Name = StringPool.GetString(1487014);
			this.NoIbanCheckBox.Size = new System.Drawing.Size(100, 23);
			this.NoIbanCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.NoIbanCheckBox.TabIndex = 4;
			this.NoIbanCheckBox.Text = StringPool.GetString(1456785);
			this.NoIbanCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.NoIbanCheckBox_CheckedChangedEx);
			// IsabelGoButton
			this.IsabelGoButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.IsabelGoButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.IsabelGoButton.Image = Resources2.isabelGo16;
			this.IsabelGoButton.Location = new System.Drawing.Point(334, 75);
			this.IsabelGoButton.Name = StringPool.GetString(1487047);
			this.IsabelGoButton.Size = new System.Drawing.Size(24, 24);
			this.IsabelGoButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Office2003;
			this.IsabelGoButton.TabIndex = 1;
			this.IsabelGoButton.Visible = false;
			this.IsabelGoButton.Click += new System.EventHandler(this.IsabelGoButton_Click);
			// BankAccountDialog
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.CancelBtn;
			this.ClientSize = new System.Drawing.Size(369, 245);
			this.Controls.Add(this.IsabelGoButton);
			this.Controls.Add(this.NoIbanCheckBox);
			this.Controls.Add(this.AccountComboBox);
			this.Controls.Add(this.AlternateTextBox);
			this.Controls.Add(this.AlternateLabel);
			this.Controls.Add(this.IbanTextBox);
			this.Controls.Add(this.MessagePanel);
			this.Controls.Add(this.IconPictureBox);
			this.Controls.Add(this.CancelBtn);
			this.Controls.Add(this.OkButton);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(1487076);
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			((System.ComponentModel.ISupportInitialize)(this.IconPictureBox)).EndInit();
			this.ResumeLayout(false);

		}
#endregion
	}
}
