namespace Dialogs2 {
  internal class IntegerPairDialog : RennoRio._BaseClasses.BaseForm2007 {
    private System.ComponentModel.IContainer components;
    
    private System.Windows.Forms.PictureBox iconPictureBox;
    
  protected internal DevComponents.DotNetBar.ButtonX OkButton;
      
  protected internal DevComponents.DotNetBar.ButtonX CancelCommandButton;
      
  protected internal DevComponents.DotNetBar.PanelEx HeaderPanel;
  internal RennoRio._BaseClasses.Integer64InputReadOnlyPro FirstNumberInput;
  internal RennoRio._BaseClasses.Integer64InputReadOnlyPro SecondNumberInput;
    
    public IntegerPairDialog() {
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
        this.FirstNumberInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
        this.SecondNumberInput = new RennoRio._BaseClasses.Integer64InputReadOnlyPro();
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.FirstNumberInput)).BeginInit();
        ((System.ComponentModel.ISupportInitialize)(this.SecondNumberInput)).BeginInit();
        this.SuspendLayout();
        // HeaderPanel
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
        this.CancelCommandButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.CancelCommandButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
        this.CancelCommandButton.Location = new System.Drawing.Point(200, 124);
        this.CancelCommandButton.Name = StringPool.GetString(22157);
        this.CancelCommandButton.Size = new System.Drawing.Size(77, 24);
        this.CancelCommandButton.TabIndex = 3;
        this.CancelCommandButton.Text = StringPool.GetString(8831);
        // OkButton
        this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
        this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
        this.OkButton.DialogResult = System.Windows.Forms.DialogResult.OK;
        this.OkButton.Location = new System.Drawing.Point(117, 124);
        this.OkButton.Name = StringPool.GetString(22179);
        this.OkButton.Size = new System.Drawing.Size(77, 24);
        this.OkButton.TabIndex = 2;
        this.OkButton.Text = StringPool.GetString(8863);
        // FirstNumberInput
        this.FirstNumberInput.Border.Class = StringPool.GetString(9106);
        this.FirstNumberInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.FirstNumberInput.Location = new System.Drawing.Point(102, 76);
        this.FirstNumberInput.Name = StringPool.GetString(23478);
        this.FirstNumberInput.Size = new System.Drawing.Size(92, 20);
        this.FirstNumberInput.TabIndex = 0;
        this.FirstNumberInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // SecondNumberInput
        this.SecondNumberInput.Border.Class = StringPool.GetString(9106);
        this.SecondNumberInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.SecondNumberInput.Location = new System.Drawing.Point(200, 76);
        this.SecondNumberInput.Name = StringPool.GetString(23505);
        this.SecondNumberInput.Size = new System.Drawing.Size(92, 20);
        this.SecondNumberInput.TabIndex = 1;
        this.SecondNumberInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
        // IntegerPairDialog
        this.AcceptButton = this.OkButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
        this.CancelButton = this.CancelCommandButton;
        this.ClientSize = new System.Drawing.Size(349, 161);
        this.Controls.Add(this.SecondNumberInput);
        this.Controls.Add(this.FirstNumberInput);
        this.Controls.Add(this.HeaderPanel);
        this.Controls.Add(this.iconPictureBox);
        this.Controls.Add(this.CancelCommandButton);
        this.Controls.Add(this.OkButton);
        this.DoubleBuffered = true;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
        this.MaximizeBox = false;
        this.MinimizeBox = false;
        this.Name = StringPool.GetString(23532);
        this.ShowIcon = false;
        this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
        ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.FirstNumberInput)).EndInit();
        ((System.ComponentModel.ISupportInitialize)(this.SecondNumberInput)).EndInit();
        this.ResumeLayout(false);
    }
    #endregion
  }
}
