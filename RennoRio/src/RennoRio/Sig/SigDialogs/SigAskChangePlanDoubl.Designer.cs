namespace RennoRio.Sig.SigDialogs
{
	partial class SigAskChangePlanDoubl
	{
		private System.ComponentModel.IContainer components;
		public DevComponents.DotNetBar.ButtonX ButtonCancel;
		public DevComponents.DotNetBar.ButtonX ButtonOk;
		private DevComponents.DotNetBar.PanelEx panelMessage;
		private System.Windows.Forms.PictureBox pictureBoxIcon;
		private DevComponents.AdvTree.NodeConnector nodeConnector;
		private DevComponents.DotNetBar.ElementStyle elementStyle;
		private DevComponents.AdvTree.AdvTree advTree;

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
			ButtonCancel = new DevComponents.DotNetBar.ButtonX();
			ButtonOk = new DevComponents.DotNetBar.ButtonX();
			panelMessage = new DevComponents.DotNetBar.PanelEx();
			pictureBoxIcon = new System.Windows.Forms.PictureBox();
			advTree = new DevComponents.AdvTree.AdvTree();
			nodeConnector = new DevComponents.AdvTree.NodeConnector();
			elementStyle = new DevComponents.DotNetBar.ElementStyle();
			((System.ComponentModel.ISupportInitialize)pictureBoxIcon).BeginInit();
			((System.ComponentModel.ISupportInitialize)advTree).BeginInit();
			SuspendLayout();
			ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			ButtonCancel.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			ButtonCancel.Location = new System.Drawing.Point(320, 587);
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Size = new System.Drawing.Size(77, 24);
			ButtonCancel.TabIndex = 34;
			ButtonCancel.Text = "Cancel";
			ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			ButtonOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left);
			ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			ButtonOk.Location = new System.Drawing.Point(237, 587);
			ButtonOk.Name = "ButtonOk";
			ButtonOk.Size = new System.Drawing.Size(77, 24);
			ButtonOk.TabIndex = 33;
			ButtonOk.Text = "Ok";
			ButtonOk.Click += ButtonOk_Click;
			panelMessage.AntiAlias = false;
			panelMessage.CanvasColor = System.Drawing.SystemColors.Control;
			panelMessage.Location = new System.Drawing.Point(55, 19);
			panelMessage.Name = "_PanelEx1";
			panelMessage.Size = new System.Drawing.Size(570, 36);
			panelMessage.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			panelMessage.Style.BorderWidth = 0;
			panelMessage.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			panelMessage.Style.GradientAngle = 90;
			panelMessage.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			panelMessage.Style.WordWrap = true;
			panelMessage.TabIndex = 32;
			pictureBoxIcon.BackColor = System.Drawing.Color.Transparent;
			pictureBoxIcon.Location = new System.Drawing.Point(12, 12);
			pictureBoxIcon.Name = "PictureBox1";
			pictureBoxIcon.Size = new System.Drawing.Size(32, 32);
			pictureBoxIcon.TabIndex = 35;
			pictureBoxIcon.TabStop = false;
			advTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
			advTree.AllowDrop = true;
			advTree.BackColor = System.Drawing.SystemColors.Window;
			advTree.BackgroundStyle.Class = "TreeBorderKey";
			advTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			advTree.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";
			advTree.Location = new System.Drawing.Point(109, 79);
			advTree.Name = "AdvTree1";
			advTree.NodesConnector = nodeConnector;
			advTree.NodeStyle = elementStyle;
			advTree.PathSeparator = ";";
			advTree.Size = new System.Drawing.Size(490, 489);
			advTree.Styles.Add(elementStyle);
			advTree.TabIndex = 36;
			nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
			elementStyle.Class = "";
			elementStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			elementStyle.Name = "Element1";
			elementStyle.TextColor = System.Drawing.SystemColors.ControlText;
			AcceptButton = ButtonOk;
			base.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			base.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = ButtonCancel;
			base.ClientSize = new System.Drawing.Size(637, 625);
			base.Controls.Add(advTree);
			base.Controls.Add(ButtonCancel);
			base.Controls.Add(ButtonOk);
			base.Controls.Add(panelMessage);
			base.Controls.Add(pictureBoxIcon);
			DoubleBuffered = true;
			base.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			base.Name = "FormNetworkEdition";
			ShowIcon = false;
			base.Load += SigAskChangePlanDoubl_Load;
			((System.ComponentModel.ISupportInitialize)pictureBoxIcon).EndInit();
			((System.ComponentModel.ISupportInitialize)advTree).EndInit();
			ResumeLayout(false);
		}
	}
}
