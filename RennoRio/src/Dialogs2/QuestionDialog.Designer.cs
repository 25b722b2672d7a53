namespace Dialogs2 {
  internal class QuestionDialog : RennoRio._BaseClasses.BaseForm2007 {
    private System.ComponentModel.IContainer components;
    
  protected internal DevComponents.DotNetBar.Controls.TextBoxX InputTextBox;
      
  protected internal DevComponents.DotNetBar.ButtonX OkButton;
      
  protected internal DevComponents.DotNetBar.ButtonX CancelCommandButton;
      
  protected internal DevComponents.DotNetBar.PanelEx HeaderPanel;
  internal System.Windows.Forms.PictureBox iconPictureBox;
    
    public QuestionDialog() {
      this.InitializeComponent();
      // iconPictureBox
        this.iconPictureBox.Image = global::RennoRio._Divers.GetSystemImageQuestion();

        // Forecolor
        RennoRio._Divers.ChangeForeColor(this.HeaderPanel);
    }
    
    /// <summary>
    /// Nettoyage des ressources utilisées.
    /// </summary>
    protected override void Dispose(bool disposing) {
      if (disposing) {
        if ((this.components != null)) {
          this.components.Dispose();
        }
      }
      base.Dispose(disposing);
    }
    
    #region Code généré par le Concepteur Windows Form
    
    /// <summary>
    /// Méthode requise pour la prise en charge du concepteur - ne modifiez pas
    /// le contenu de cette méthode avec l'éditeur de code.
    /// </summary>
    private void InitializeComponent() {
        this.HeaderPanel = new DevComponents.DotNetBar.PanelEx();
        this.iconPictureBox = new System.Windows.Forms.PictureBox();
        this.CancelCommandButton = new DevComponents.DotNetBar.ButtonX();
        this.OkButton = new DevComponents.DotNetBar.ButtonX();
        this.InputTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        this.SuspendLayout();
        // HeaderPanel
        this.HeaderPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.HeaderPanel.AntiAlias = false;
        this.HeaderPanel.CanvasColor = System.Drawing.SystemColors.Control;
        this.HeaderPanel.Location = new System.Drawing.Point(53, 17);
        this.HeaderPanel.Name = StringPool.GetString(22087);
        this.HeaderPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
        this.HeaderPanel.Style.BorderWidth = 0;
        this.HeaderPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
        this.HeaderPanel.Style.GradientAngle = 90;
        this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
        this.HeaderPanel.Style.WordWrap = true;
        this.HeaderPanel.Size = new System.Drawing.Size(225, 53);
        this.HeaderPanel.TabIndex = 8;
        // iconPictureBox
        this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
        this.iconPictureBox.Location = new System.Drawing.Point(10, 10);
        this.iconPictureBox.Name = StringPool.GetString(22106);
        this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
        this.iconPictureBox.TabIndex = 7;
        this.iconPictureBox.TabStop = false;
        // CancelCommandButton
        this.CancelCommandButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.CancelCommandButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.CancelCommandButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.CancelCommandButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelCommandButton.Location = new System.Drawing.Point(148, 124);
        this.CancelCommandButton.Name = StringPool.GetString(22157);
        this.CancelCommandButton.Size = new System.Drawing.Size(77, 24);
        this.CancelCommandButton.TabIndex = 2;
        this.CancelCommandButton.Text = StringPool.GetString(8831);
        // OkButton
        this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
        this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OkButton.Location = new System.Drawing.Point(65, 124);
        this.OkButton.Name = StringPool.GetString(22179);
        this.OkButton.Size = new System.Drawing.Size(77, 24);
        this.OkButton.TabIndex = 1;
        this.OkButton.Text = StringPool.GetString(8863);
        // InputTextBox
        this.InputTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.InputTextBox.Border.Class = StringPool.GetString(9106);
        this.InputTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.InputTextBox.Location = new System.Drawing.Point(65, 76);
        this.InputTextBox.Name = StringPool.GetString(23377);
        this.InputTextBox.Size = new System.Drawing.Size(160, 20);
        this.InputTextBox.TabIndex = 0;
        // QuestionDialog
        this.AcceptButton = this.OkButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelCommandButton;
        this.ClientSize = new System.Drawing.Size(288, 161);
        this.Controls.Add(this.InputTextBox);
        this.Controls.Add(this.HeaderPanel);
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.CancelCommandButton);
        this.Controls.Add(this.OkButton);
        this.DoubleBuffered = true;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringPool.GetString(23396);
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion
  }
}
