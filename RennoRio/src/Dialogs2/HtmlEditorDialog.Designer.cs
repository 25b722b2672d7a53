namespace Dialogs2 {
  internal class HtmlEditorDialog : QuestionDialog {
    private System.ComponentModel.IContainer components;
    
    internal MercatorHtml.HtmlEditor HtmlEditorControl;
    
    public HtmlEditorDialog() {
      this.InitializeComponent();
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
        this.HtmlEditorControl = new MercatorHtml.HtmlEditor();
        this.SuspendLayout();
        // InputTextBox
        this.InputTextBox.Border.Class = StringPool.GetString(9106);
        this.InputTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        this.InputTextBox.Location = new System.Drawing.Point(10, 365);
        this.InputTextBox.Multiline = true;
        this.InputTextBox.Size = new System.Drawing.Size(42, 36);
        this.InputTextBox.Visible = false;
        // OkButton
        this.OkButton.Location = new System.Drawing.Point(225, 377);
        this.OkButton.Text = StringPool.GetString(23427);
        // CancelCommandButton
        this.CancelCommandButton.Location = new System.Drawing.Point(308, 377);
        // HeaderPanel
        this.HeaderPanel.Size = new System.Drawing.Size(533, 53);
        this.HeaderPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
        this.HeaderPanel.Style.BorderWidth = 0;
        this.HeaderPanel.Style.ForeColor.Color = System.Drawing.SystemColors.ControlText;
        this.HeaderPanel.Style.GradientAngle = 90;
        this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
        this.HeaderPanel.Style.UseMnemonic = false;
        this.HeaderPanel.Style.WordWrap = true;
        // HtmlEditorControl
        this.HtmlEditorControl.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
                    | System.Windows.Forms.AnchorStyles.Left) 
                    | System.Windows.Forms.AnchorStyles.Right)));
        this.HtmlEditorControl.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
        this.HtmlEditorControl.BorderWidth = 2;
        this.HtmlEditorControl.DocumentHTML = "";
        this.HtmlEditorControl.DocumentText = null;
        this.HtmlEditorControl.EditToolbarVisible = true;
        this.HtmlEditorControl.Fonts = null;
        this.HtmlEditorControl.HTMLDesignMode = true;
        this.HtmlEditorControl.HtmlText = "";
        this.HtmlEditorControl.Location = new System.Drawing.Point(65, 76);
        this.HtmlEditorControl.Name = StringPool.GetString(23434);
        this.HtmlEditorControl.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
        this.HtmlEditorControl.Size = new System.Drawing.Size(479, 277);
        this.HtmlEditorControl.TabIndex = 0;
        // HtmlEditorDialog
        this.AcceptButton = null;
        this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
        this.ClientSize = new System.Drawing.Size(610, 413);
        this.Controls.Add(this.HtmlEditorControl);
        this.DoubleBuffered = true;
        this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Sizable;
        this.Name = StringPool.GetString(23451);
        this.Controls.SetChildIndex(this.OkButton, 0);
        this.Controls.SetChildIndex(this.CancelCommandButton, 0);
        this.Controls.SetChildIndex(this.HeaderPanel, 0);
        this.Controls.SetChildIndex(this.InputTextBox, 0);
        this.Controls.SetChildIndex(this.HtmlEditorControl, 0);
        this.ResumeLayout(false);
    }
    #endregion
  }
}
