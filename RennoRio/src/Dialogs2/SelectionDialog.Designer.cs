namespace Dialogs2 {
  class SelectionDialog : RennoRio._BaseClasses.BaseForm2007 {

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.PictureBox IconPicture;
    internal DevComponents.DotNetBar.PanelEx HeaderPanel;
    internal new DevComponents.DotNetBar.ButtonX CancelButton;
    internal DevComponents.DotNetBar.ButtonX OkButton;
    internal DevComponents.DotNetBar.Controls.ComboTree ItemTree;

    public SelectionDialog() {
      //Cette méthode d'appel est requise par le Concepteur Windows Form.
      InitializeComponent();

      //Add any initialization after the InitializeComponent() call
      IconPicture.Image = RennoRio._Divers.GetSystemImageQuestion();
      RennoRio._Divers.ChangeForeColor(HeaderPanel);
    }

    private void OkButton_Click(object sender, System.EventArgs e) {
      if (ItemTree.SelectedValue == null) {
        RennoRio._Divers.FocusError(ItemTree);
        return;
      }
      this.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.Close();
    }

    //Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing) {
      if (disposing) {
        ItemTree.DataSource = null;
      }
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    //NOTE: The following procedure is required by the Windows Form Designer
    //It can be modified using the Windows Form Designer.  
    //Do not modify it using the code editor.
    private void InitializeComponent() {
      this.HeaderPanel = new DevComponents.DotNetBar.PanelEx();
      this.IconPicture = new System.Windows.Forms.PictureBox();
      this.CancelButton = new DevComponents.DotNetBar.ButtonX();
      this.OkButton = new DevComponents.DotNetBar.ButtonX();
      this.ItemTree = new DevComponents.DotNetBar.Controls.ComboTree();
      ((System.ComponentModel.ISupportInitialize)(this.IconPicture)).BeginInit();
      this.SuspendLayout();
      // 
      // HeaderPanel
      // 
      this.HeaderPanel.AntiAlias = false;
      this.HeaderPanel.CanvasColor = System.Drawing.SystemColors.Control;
      this.HeaderPanel.Location = new System.Drawing.Point(53, 17);
      this.HeaderPanel.Name = "HeaderPanel";
      this.HeaderPanel.Size = new System.Drawing.Size(267, 53);
      this.HeaderPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
      this.HeaderPanel.Style.BorderWidth = 0;
      this.HeaderPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
      this.HeaderPanel.Style.GradientAngle = 90;
      this.HeaderPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
      this.HeaderPanel.Style.WordWrap = true;
      this.HeaderPanel.TabIndex = 3;
      // 
      // IconPicture
      // 
      this.IconPicture.BackColor = System.Drawing.Color.Transparent;
      this.IconPicture.Location = new System.Drawing.Point(10, 10);
      this.IconPicture.Name = "IconPicture";
      this.IconPicture.Size = new System.Drawing.Size(32, 32);
      this.IconPicture.TabIndex = 7;
      this.IconPicture.TabStop = false;
      // 
      // CancelButton
      // 
      this.CancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.CancelButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.CancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.CancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.CancelButton.Location = new System.Drawing.Point(177, 124);
      this.CancelButton.Name = "CancelButton";
      this.CancelButton.Size = new System.Drawing.Size(77, 24);
      this.CancelButton.TabIndex = 2;
      this.CancelButton.Text = "Cancel";
      // 
      // OkButton
      // 
      this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
      this.OkButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
      this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
      this.OkButton.Location = new System.Drawing.Point(94, 124);
      this.OkButton.Name = "OkButton";
      this.OkButton.Size = new System.Drawing.Size(77, 24);
      this.OkButton.TabIndex = 1;
      this.OkButton.Text = "OK";
      this.OkButton.Click += new System.EventHandler(this.OkButton_Click);
      // 
      // ItemTree
      // 
      this.ItemTree.BackColor = System.Drawing.SystemColors.Window;
      this.ItemTree.BackgroundStyle.Class = "DateTimeInputBackground";
      this.ItemTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.ItemTree.ButtonDropDown.Visible = true;
      this.ItemTree.ColumnsVisible = false;
      this.ItemTree.FormattingEnabled = true;
      this.ItemTree.LicenseKey = "LICENSE-KEY-PLACEHOLDER";
      this.ItemTree.Location = new System.Drawing.Point(65, 76);
      this.ItemTree.Name = "ItemTree";
      this.ItemTree.Size = new System.Drawing.Size(225, 20);
      this.ItemTree.TabIndex = 0;
      // 
      // SelectionDialog
      // 
      this.AcceptButton = this.OkButton;
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      base.CancelButton = this.CancelButton;
      this.ClientSize = new System.Drawing.Size(346, 161);
      this.Controls.Add(this.ItemTree);
      this.Controls.Add(this.HeaderPanel);
      this.Controls.Add(this.IconPicture);
      this.Controls.Add(this.CancelButton);
      this.Controls.Add(this.OkButton);
      this.DoubleBuffered = true;
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "SelectionDialog";
      this.ShowIcon = false;
      this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
      ((System.ComponentModel.ISupportInitialize)(this.IconPicture)).EndInit();
      this.ResumeLayout(false);

    }
  }
}
