namespace RennoRio._Dialogs
{
    public class DialogSqlError : _BaseClasses.BaseForm2007
	{
        public DialogSqlError(string title, string exceptionMsg, string smartMsg, string localMsg)
		{
			InitializeComponent();
			Text = title;
			_Divers.ChangeForeColor(headerPanel);
			headerPanel.Text = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1035958), Dialogs2.StringPool.GetString(1036045), Dialogs2.StringPool.GetString(1036140));
			detailsButton.Tooltip = _Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1036245), Dialogs2.StringPool.GetString(1036272), Dialogs2.StringPool.GetString(1036311));
			_Divers.ChangeForeColor(messagePanel);
			if (MercatorApi.Api.IsNull(localMsg) != "")
			{
				if (smartMsg != "")
				{
					messagePanel.Text = localMsg + Dialogs2.StringPool.GetString(1835) + smartMsg;
					return;
				}
			}
			if (smartMsg != "")
			{
				messagePanel.Text = smartMsg;
				return;
			}
			messagePanel.Text = exceptionMsg;
		}

		private void DialogSqlError_Load(object sender, global::System.EventArgs e)
		{
			messagePanel.Size = messagePanel.GetAutoSize(messagePanel.Width);
            var height = messagePanel.Height;
            if (height > 48)
			{
                var num = height - 48;
				Top -= num / 2;
				Height += num;
				okButton.Top += num;
				detailsButton.Top += num;
			}
		}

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
			iconPictureBox = new global::System.Windows.Forms.PictureBox();
			headerPanel = new global::DevComponents.DotNetBar.PanelEx();
			okButton = new global::DevComponents.DotNetBar.ButtonX();
			messagePanel = new global::RennoRio._BaseClasses.TextPanelWithCopy();
			detailsButton = new global::DevComponents.DotNetBar.ButtonX();
			((global::System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
			SuspendLayout();
			iconPictureBox.BackColor = global::System.Drawing.Color.Transparent;
			iconPictureBox.Image = global::Dialogs2.Resources2.database_warning48;
			iconPictureBox.Location = new global::System.Drawing.Point(12, 12);
			iconPictureBox.Name = global::Dialogs2.StringPool.GetString(22106);
			iconPictureBox.Size = new global::System.Drawing.Size(48, 48);
			iconPictureBox.TabIndex = 8;
			iconPictureBox.TabStop = false;
			headerPanel.AntiAlias = false;
			headerPanel.CanvasColor = global::System.Drawing.SystemColors.Control;
			headerPanel.Location = new global::System.Drawing.Point(81, 29);
			headerPanel.Name = global::Dialogs2.StringPool.GetString(25507);
			headerPanel.Size = new global::System.Drawing.Size(251, 32);
			headerPanel.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
			headerPanel.Style.BorderWidth = 0;
			headerPanel.Style.ForeColor.ColorSchemePart = (global::DevComponents.DotNetBar.eColorSchemePart)40;
			headerPanel.Style.GradientAngle = 90;
			headerPanel.Style.LineAlignment = global::System.Drawing.StringAlignment.Near;
			headerPanel.Style.WordWrap = true;
			headerPanel.TabIndex = 2;
			okButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
			okButton.ColorTable = (global::DevComponents.DotNetBar.eButtonColor)3;
			okButton.DialogResult = global::System.Windows.Forms.DialogResult.OK;
			okButton.Location = new global::System.Drawing.Point(138, 155);
			okButton.Name = global::Dialogs2.StringPool.GetString(8846);
			okButton.Size = new global::System.Drawing.Size(77, 24);
			okButton.TabIndex = 0;
			okButton.Text = global::Dialogs2.StringPool.GetString(8863);
			messagePanel.AntiAlias = false;
			messagePanel.CanvasColor = global::System.Drawing.SystemColors.Control;
			messagePanel.Location = new global::System.Drawing.Point(41, 83);
			messagePanel.Name = global::Dialogs2.StringPool.GetString(991566);
			messagePanel.Size = new global::System.Drawing.Size(271, 48);
			messagePanel.Style.Border = global::DevComponents.DotNetBar.eBorderType.SingleLine;
			messagePanel.Style.BorderWidth = 0;
			messagePanel.Style.ForeColor.ColorSchemePart = (global::DevComponents.DotNetBar.eColorSchemePart)40;
			messagePanel.Style.GradientAngle = 90;
			messagePanel.Style.LineAlignment = global::System.Drawing.StringAlignment.Near;
			messagePanel.Style.WordWrap = true;
			messagePanel.TabIndex = 3;
			detailsButton.AccessibleRole = global::System.Windows.Forms.AccessibleRole.PushButton;
			detailsButton.ColorTable = (global::DevComponents.DotNetBar.eButtonColor)3;
			detailsButton.DialogResult = global::System.Windows.Forms.DialogResult.Yes;
			detailsButton.Image = global::Dialogs2.Resources2.error_details16;
			detailsButton.Location = new global::System.Drawing.Point(307, 153);
			detailsButton.Name = global::Dialogs2.StringPool.GetString(1035902);
			detailsButton.Size = new global::System.Drawing.Size(26, 24);
			detailsButton.TabIndex = 1;
			AcceptButton = okButton;
			AutoScaleDimensions = new global::System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
			ClientSize = new global::System.Drawing.Size(353, 189);
			Controls.Add(detailsButton);
			Controls.Add(messagePanel);
			Controls.Add(headerPanel);
			Controls.Add(okButton);
			Controls.Add(iconPictureBox);
			DoubleBuffered = true;
			FormBorderStyle = global::System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = global::Dialogs2.StringPool.GetString(1035929);
			StartPosition = global::System.Windows.Forms.FormStartPosition.CenterScreen;
			Text = global::Dialogs2.StringPool.GetString(1035929);
			Load += DialogSqlError_Load;
			((global::System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
			ResumeLayout(false);
		}

		private global::System.ComponentModel.IContainer components;

		private global::System.Windows.Forms.PictureBox iconPictureBox;

		private global::DevComponents.DotNetBar.PanelEx headerPanel;

		private global::DevComponents.DotNetBar.ButtonX okButton;

		private global::RennoRio._BaseClasses.TextPanelWithCopy messagePanel;

		private global::DevComponents.DotNetBar.ButtonX detailsButton;
	}
}
