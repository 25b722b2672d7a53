namespace Dialogs2
{
  partial class SignatureTargetDialog
  {
    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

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

    #region Windows Form Designer generated code
    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SignatureTargetDialog));
      this.PanelPrompt = new DevComponents.DotNetBar.PanelEx();
      this.PictureIcon = new System.Windows.Forms.PictureBox();
      this.ButtonCancel = new DevComponents.DotNetBar.ButtonX();
      this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
      this.TextTarget = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
      ((System.ComponentModel.ISupportInitialize)(this.PictureIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // panelEx1
      // 
      this.PanelPrompt.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.PanelPrompt.AntiAlias = false;
      this.PanelPrompt.CanvasColor = System.Drawing.SystemColors.Control;
      this.PanelPrompt.Location = new System.Drawing.Point(53, 17);
      this.PanelPrompt.Name = "panelEx1";
      this.PanelPrompt.Size = new System.Drawing.Size(317, 53);
      this.PanelPrompt.Style.Border = DevComponents.DotNetBar.eBorderType.None;
      this.PanelPrompt.Style.BorderWidth = 0;
      this.PanelPrompt.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.PanelPrompt.Style.GradientAngle = 90;
      this.PanelPrompt.Style.LineAlignment = System.Drawing.StringAlignment.Near;
      this.PanelPrompt.Style.WordWrap = true;
      this.PanelPrompt.TabIndex = 8;
      // 
      // pictureBox1
      // 
      this.PictureIcon.BackColor = System.Drawing.Color.Transparent;
      this.PictureIcon.Location = new System.Drawing.Point(10, 10);
      this.PictureIcon.Name = "pictureBox1";
      this.PictureIcon.Size = new System.Drawing.Size(32, 32);
      this.PictureIcon.TabIndex = 7;
      this.PictureIcon.TabStop = false;
      // 
      // cancelButton
      // 
      this.ButtonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.ButtonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
      this.ButtonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.ButtonCancel.Location = new System.Drawing.Point(194, 124);
      this.ButtonCancel.Name = "cancelButton";
      this.ButtonCancel.Size = new System.Drawing.Size(77, 24);
      this.ButtonCancel.TabIndex = 2;
      this.ButtonCancel.Text = "Cancel";
      // 
      // okButton
      // 
      this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
      this.ButtonOk.Location = new System.Drawing.Point(111, 124);
      this.ButtonOk.Name = "okButton";
      this.ButtonOk.Size = new System.Drawing.Size(77, 24);
      this.ButtonOk.TabIndex = 1;
      this.ButtonOk.Text = "Ok";
      this.ButtonOk.Click += new System.EventHandler(this.ButtonOk_Click);
      // 
      // textBox1
      // 
      this.TextTarget.Border.Class = "TextBoxBorder";
      this.TextTarget.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.TextTarget.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject("c07e3690041f14e9caece3205fabfcf2b.Image")));
      this.TextTarget.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
      this.TextTarget.ButtonCustom.Visible = true;
      this.TextTarget.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
      this.TextTarget.FormContext = null;
      this.TextTarget.Location = new System.Drawing.Point(65, 77);
      this.TextTarget.Name = "textBox1";
      this.TextTarget.Size = new System.Drawing.Size(100, 20);
      this.TextTarget.TabIndex = 0;
      this.TextTarget.TargetSig = RennoRio.Sig._SigEnum._none;
      // 
      // DialogNewSig
      // 
      this.AcceptButton = this.ButtonOk;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.CancelButton = this.ButtonCancel;
      this.ClientSize = new System.Drawing.Size(380, 161);
      this.Controls.Add(this.TextTarget);
      this.Controls.Add(this.PanelPrompt);
      this.Controls.Add(this.PictureIcon);
      this.Controls.Add(this.ButtonCancel);
      this.Controls.Add(this.ButtonOk);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DialogNewSig";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      ((System.ComponentModel.ISupportInitialize)(this.PictureIcon)).EndInit();
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion

    protected internal DevComponents.DotNetBar.ButtonX ButtonOk;
    protected internal DevComponents.DotNetBar.ButtonX ButtonCancel;
    protected internal DevComponents.DotNetBar.PanelEx PanelPrompt;
    internal System.Windows.Forms.PictureBox PictureIcon;
    internal RennoRio._BaseClasses.BindableTextBoxTargetSig TextTarget;
  }
}
