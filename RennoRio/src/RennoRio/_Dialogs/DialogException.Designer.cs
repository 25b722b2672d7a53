namespace RennoRio._Dialogs
{
  partial class DialogException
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
      this.ButtonOk = new DevComponents.DotNetBar.ButtonX();
      this.PictureIcon = new System.Windows.Forms.PictureBox();
      this.PanelMessage = new DevComponents.DotNetBar.PanelEx();
      this.TextStackTrace = new RennoRio._BaseClasses.BindableTextBox();
      ((System.ComponentModel.ISupportInitialize)(this.PictureIcon)).BeginInit();
      this.SuspendLayout();
      // 
      // okButton
      // 
      this.ButtonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.ButtonOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.ButtonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
      this.ButtonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.ButtonOk.Location = new System.Drawing.Point(156, 206);
      this.ButtonOk.Name = "okButton";
      this.ButtonOk.Size = new System.Drawing.Size(77, 24);
      this.ButtonOk.TabIndex = 2;
      this.ButtonOk.Text = "Ok";
      // 
      // pictureBox1
      // 
      this.PictureIcon.BackColor = System.Drawing.Color.Transparent;
      this.PictureIcon.Location = new System.Drawing.Point(10, 10);
      this.PictureIcon.Name = "pictureBox1";
      this.PictureIcon.Size = new System.Drawing.Size(32, 32);
      this.PictureIcon.TabIndex = 10;
      this.PictureIcon.TabStop = false;
      // 
      // panelEx1
      // 
      this.PanelMessage.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.PanelMessage.AntiAlias = false;
      this.PanelMessage.CanvasColor = System.Drawing.SystemColors.Control;
      this.PanelMessage.Location = new System.Drawing.Point(53, 17);
      this.PanelMessage.Name = "panelEx1";
      this.PanelMessage.Size = new System.Drawing.Size(317, 46);
      this.PanelMessage.Style.Border = DevComponents.DotNetBar.eBorderType.None;
      this.PanelMessage.Style.BorderWidth = 0;
      this.PanelMessage.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.PanelMessage.Style.GradientAngle = 90;
      this.PanelMessage.Style.LineAlignment = System.Drawing.StringAlignment.Near;
      this.PanelMessage.Style.WordWrap = true;
      this.PanelMessage.TabIndex = 0;
      // 
      // stackTrace
      // 
      this.TextStackTrace.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
      this.TextStackTrace.Border.Class = "TextBoxBorder";
      this.TextStackTrace.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.TextStackTrace.Location = new System.Drawing.Point(53, 98);
      this.TextStackTrace.Multiline = true;
      this.TextStackTrace.Name = "stackTrace";
      this.TextStackTrace.ReadOnly = true;
      this.TextStackTrace.ScrollBars = System.Windows.Forms.ScrollBars.Both;
      this.TextStackTrace.Size = new System.Drawing.Size(317, 90);
      this.TextStackTrace.TabIndex = 1;
      this.TextStackTrace.TabStop = false;
      // 
      // DialogException
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(386, 242);
      this.Controls.Add(this.TextStackTrace);
      this.Controls.Add(this.PanelMessage);
      this.Controls.Add(this.ButtonOk);
      this.Controls.Add(this.PictureIcon);
      this.DoubleBuffered = true;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "DialogException";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      this.Text = "DialogException";
      ((System.ComponentModel.ISupportInitialize)(this.PictureIcon)).EndInit();
      this.ResumeLayout(false);
    }

    #endregion

    private DevComponents.DotNetBar.ButtonX ButtonOk;
    private System.Windows.Forms.PictureBox PictureIcon;
    private DevComponents.DotNetBar.PanelEx PanelMessage;
    private RennoRio._BaseClasses.BindableTextBox TextStackTrace;
  }
}
