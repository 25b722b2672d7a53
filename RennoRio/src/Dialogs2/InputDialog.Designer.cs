namespace Dialogs2
{
	internal class InputDialog : RennoRio._BaseClasses.BaseForm2007
	{
		public InputDialog()
		{
			this.InitializeComponent();
			this.iconPictureBox.Image = global::RennoRio._Divers.GetSystemImageQuestion();
			global::RennoRio._Divers.ChangeForeColor(this.MessagePanel);
		}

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
			this.MessagePanel = new global::DevComponents.DotNetBar.PanelEx();
			this.iconPictureBox = new global::System.Windows.Forms.PictureBox();
			this.CancelButton = new global::DevComponents.DotNetBar.ButtonX();
			this.OkButton = new global::DevComponents.DotNetBar.ButtonX();
			this.FirstTextBox = new global::DevComponents.DotNetBar.Controls.TextBoxX();
			this.SecondTextBox = new global::DevComponents.DotNetBar.Controls.TextBoxX();
			((global::System.ComponentModel.ISupportInitialize)this.iconPictureBox).BeginInit();
			base.SuspendLayout();
			this.MessagePanel.AntiAlias = false;
			this.MessagePanel.CanvasColor = global::System.Drawing.SystemColors.Control;
			this.MessagePanel.Location = new global::System.Drawing.Point(53, 17);
			this.MessagePanel.Name = StringPool.GetString(22087);
			this.MessagePanel.Size = new global::System.Drawing.Size(225, 53);
			this.MessagePanel.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
			this.MessagePanel.Style.BorderWidth = 0;
			this.MessagePanel.Style.ForeColor.ColorSchemePart = (global::DevComponents.DotNetBar.eColorSchemePart)40;
			this.MessagePanel.Style.GradientAngle = 90;
			this.MessagePanel.Style.LineAlignment = global::System.Drawing.StringAlignment.Near;
			this.MessagePanel.Style.WordWrap = true;
			this.MessagePanel.TabIndex = 0;
			this.iconPictureBox.BackColor = global::System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new global::System.Drawing.Point(10, 10);
			this.iconPictureBox.Name = StringPool.GetString(22106);
			this.iconPictureBox.Size = new global::System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 7;
			this.iconPictureBox.TabStop = false;
			this.CancelButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
			this.CancelButton.ColorTable = (global::DevComponents.DotNetBar.eButtonColor)3;
			this.CancelButton.DialogResult = global::System.Windows.Forms.DialogResult.Cancel;
			this.CancelButton.Location = new global::System.Drawing.Point(193, 124);
			this.CancelButton.Name = StringPool.GetString(22157);
			this.CancelButton.Size = new global::System.Drawing.Size(77, 24);
			this.CancelButton.TabIndex = 4;
			this.CancelButton.Text = StringPool.GetString(8831);
			this.OkButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
			this.OkButton.ColorTable = (global::DevComponents.DotNetBar.eButtonColor)3;
			this.OkButton.DialogResult = global::System.Windows.Forms.DialogResult.OK;
			this.OkButton.Location = new global::System.Drawing.Point(110, 124);
			this.OkButton.Name = StringPool.GetString(22179);
			this.OkButton.Size = new global::System.Drawing.Size(77, 24);
			this.OkButton.TabIndex = 3;
			this.OkButton.Text = StringPool.GetString(8863);
			this.FirstTextBox.Border.Class = StringPool.GetString(9106);
			this.FirstTextBox.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
			this.FirstTextBox.Location = new global::System.Drawing.Point(65, 76);
			this.FirstTextBox.Name = StringPool.GetString(23377);
			this.FirstTextBox.Size = new global::System.Drawing.Size(116, 20);
			this.FirstTextBox.TabIndex = 1;
			this.SecondTextBox.Border.Class = StringPool.GetString(9106);
			this.SecondTextBox.Border.CornerType = global::DevComponents.DotNetBar.eCornerType.Square;
			this.SecondTextBox.Location = new global::System.Drawing.Point(202, 76);
			this.SecondTextBox.Name = StringPool.GetString(1035850);
			this.SecondTextBox.Size = new global::System.Drawing.Size(116, 20);
			this.SecondTextBox.TabIndex = 2;
			base.AcceptButton = this.OkButton;
			base.AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			base.ClientSize = new global::System.Drawing.Size(376, 161);
			base.Controls.Add(this.SecondTextBox);
			base.Controls.Add(this.FirstTextBox);
			base.Controls.Add(this.MessagePanel);
			base.Controls.Add(this.iconPictureBox);
			base.Controls.Add(this.CancelButton);
			base.Controls.Add(this.OkButton);
			this.DoubleBuffered = true;
			base.FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			base.MaximizeBox = false;
			base.MinimizeBox = false;
			base.Name = StringPool.GetString(1035869);
			base.ShowIcon = false;
			base.StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			((global::System.ComponentModel.ISupportInitialize)this.iconPictureBox).EndInit();
			base.ResumeLayout(false);
		}

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.PictureBox iconPictureBox;

		protected internal global::DevComponents.DotNetBar.Controls.TextBoxX FirstTextBox;

		protected internal global::DevComponents.DotNetBar.ButtonX OkButton;

		protected internal new global::DevComponents.DotNetBar.ButtonX CancelButton;

		protected internal global::DevComponents.DotNetBar.PanelEx MessagePanel;

		protected internal global::DevComponents.DotNetBar.Controls.TextBoxX SecondTextBox;
	}
}
