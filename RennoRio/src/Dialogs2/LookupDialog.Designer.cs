namespace Dialogs2
{
	internal partial class LookupDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
			this.buttonOk = new DevComponents.DotNetBar.ButtonX();
			this.panelExCaption = new DevComponents.DotNetBar.PanelEx();
			this.pic = new System.Windows.Forms.PictureBox();
			this.labelXPassword = new RennoRio._BaseClasses.LabelX();
			this.SearchBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.labelXBackup = new RennoRio._BaseClasses.LabelX();
			this.combo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			((System.ComponentModel.ISupportInitialize)(this.pic)).BeginInit();
			this.SuspendLayout();
			// 
			// buttonX1
			// 
			this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.buttonX1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonX1.Location = new System.Drawing.Point(178, 160);
			this.buttonX1.Name = "buttonX1";
			this.buttonX1.Size = new System.Drawing.Size(77, 24);
			this.buttonX1.TabIndex = 5;
			this.buttonX1.Text = "Cancel";
			// 
			// buttonOk
			// 
			this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOk.Location = new System.Drawing.Point(95, 160);
			this.buttonOk.Name = "buttonOk";
			this.buttonOk.Size = new System.Drawing.Size(77, 24);
			this.buttonOk.TabIndex = 4;
			this.buttonOk.Text = "Valider";
			this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
			// 
			// panelExCaption
			// 
			this.panelExCaption.AntiAlias = false;
			this.panelExCaption.CanvasColor = System.Drawing.SystemColors.Control;
			this.panelExCaption.Location = new System.Drawing.Point(55, 19);
			this.panelExCaption.Name = "panelExCaption";
			this.panelExCaption.Size = new System.Drawing.Size(342, 32);
			this.panelExCaption.Style.Border = DevComponents.DotNetBar.eBorderType.None;
			this.panelExCaption.Style.BorderWidth = 0;
			this.panelExCaption.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarCaptionText;
			this.panelExCaption.Style.GradientAngle = 90;
			this.panelExCaption.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.panelExCaption.Style.WordWrap = true;
			this.panelExCaption.TabIndex = 6;
			// 
			// pic
			// 
			this.pic.BackColor = System.Drawing.Color.Transparent;
			this.pic.Location = new System.Drawing.Point(12, 12);
			this.pic.Name = "pic";
			this.pic.Size = new System.Drawing.Size(32, 32);
			this.pic.TabIndex = 5;
			this.pic.TabStop = false;
			// 
			// labelXPassword
			// 
			// 
			// 
			// 
			this.labelXPassword.BackgroundStyle.Class = "";
			this.labelXPassword.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelXPassword.Location = new System.Drawing.Point(14, 65);
			this.labelXPassword.Name = "labelXPassword";
			this.labelXPassword.Size = new System.Drawing.Size(106, 23);
			this.labelXPassword.TabIndex = 0;
			this.labelXPassword.Text = "labelX1";
			this.labelXPassword.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// SearchBox
			// 
			// 
			// 
			// 
			this.SearchBox.Border.Class = "TextBoxBorder";
			this.SearchBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.SearchBox.Location = new System.Drawing.Point(137, 68);
			this.SearchBox.Name = "mdpText";
			this.SearchBox.Size = new System.Drawing.Size(188, 20);
			this.SearchBox.TabIndex = 1;
			// 
			// labelXBackup
			// 
			// 
			// 
			// 
			this.labelXBackup.BackgroundStyle.Class = "";
			this.labelXBackup.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelXBackup.Location = new System.Drawing.Point(14, 91);
			this.labelXBackup.Name = "labelXBackup";
			this.labelXBackup.Size = new System.Drawing.Size(106, 23);
			this.labelXBackup.TabIndex = 2;
			this.labelXBackup.Text = "labelX1";
			this.labelXBackup.TextAlignment = System.Drawing.StringAlignment.Far;
			// 
			// combo
			// 
			this.combo.DisplayMember = "Text";
			this.combo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.combo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.combo.FormattingEnabled = true;
			this.combo.ItemHeight = 14;
			this.combo.Location = new System.Drawing.Point(137, 94);
			this.combo.Name = "combo";
			this.combo.Size = new System.Drawing.Size(188, 20);
			this.combo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.combo.TabIndex = 3;
			// 
			// LookupDialog
			// 
			this.AcceptButton = this.buttonOk;
			this.CancelButton = this.buttonX1;
			this.ClientSize = new System.Drawing.Size(348, 199);
			this.Controls.Add(this.combo);
			this.Controls.Add(this.labelXBackup);
			this.Controls.Add(this.SearchBox);
			this.Controls.Add(this.labelXPassword);
			this.Controls.Add(this.panelExCaption);
			this.Controls.Add(this.pic);
			this.Controls.Add(this.buttonX1);
			this.Controls.Add(this.buttonOk);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "MasterPassword";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Load += new System.EventHandler(this.MasterPassword_Load);
			((System.ComponentModel.ISupportInitialize)(this.pic)).EndInit();
			this.ResumeLayout(false);

		}

		private DevComponents.DotNetBar.ButtonX buttonOk;
		private DevComponents.DotNetBar.ButtonX buttonX1;
		private DevComponents.DotNetBar.PanelEx panelExCaption;
		private System.Windows.Forms.PictureBox pic;
		private RennoRio._BaseClasses.LabelX labelXPassword;
		internal DevComponents.DotNetBar.Controls.TextBoxX SearchBox;
		private RennoRio._BaseClasses.LabelX labelXBackup;
		private DevComponents.DotNetBar.Controls.ComboBoxEx combo;
	}
}
