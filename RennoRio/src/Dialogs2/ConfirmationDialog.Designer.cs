namespace Dialogs2 {
  class ConfirmationDialog : MessageDialog {

    bool disableConfirm;
    bool okButtonWasEnabled;
    private System.ComponentModel.IContainer components;
    internal RennoRio._BaseClasses.CheckBoxX DontAskAgain;

    public ConfirmationDialog(bool showDiskWarning, bool disableConfirm)
      : base(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "La conversation va être effacée :", "The conversation will be deleted:", "Die Konversation wird gelöscht:"), MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 2), MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 3), showDiskWarning == false ? null : RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Les données correspondantes ne seront plus sur le disque", "The data will not longer be on disk", "Die Daten werden nicht mehr auf dem Datenträger sein")) {
      this.disableConfirm = disableConfirm;
      TopOffset = 30;
      WidthAdjust = 40;
      InitializeComponent();
      DontAskAgain.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Remplacer systématiquement ce message par cette valeur", "Replace this message each time with this value", "Ersetzen Sie systematisch diese Nachricht mit diesem Wert");
    }

    private void ConfirmationDialog_Load(object sender, System.EventArgs e) {
      if (disableConfirm) {
        OkButton.Enabled = false;
        this.AcceptButton = YesButton;
      }
      DontAskAgain.Checked = RennoRio.Globals.ParamsMap[StringPool.GetString(22229)] == StringPool.GetString(1878);
      if (this.AcceptButton != null) {
        if ((object)this.AcceptButton != (object)OkButton) {
          okButtonWasEnabled = OkButton.Enabled;
          OkButton.Enabled = false;
          new RennoRio._BaseClasses.TimerOneShot(new System.EventHandler(RestoreFocus));
        }
      }
    }

    private void RestoreFocus(object sender, System.EventArgs e) {
      ((DevComponents.DotNetBar.ButtonX)this.AcceptButton).Focus();
      OkButton.Enabled = okButtonWasEnabled;
    }

    //Form overrides dispose to clean up the component list.
    protected override void Dispose(bool disposing) {
      if (disposing && components != null)
        components.Dispose();
      base.Dispose(disposing);
    }

    private void InitializeComponent() {
      this.DontAskAgain = new RennoRio._BaseClasses.CheckBoxX();
      this.SuspendLayout();
      // 
      // DismissButton
      // 
      this.DismissButton.DialogResult = System.Windows.Forms.DialogResult.OK;
      this.DismissButton.Location = new System.Drawing.Point(206, 90);
      this.DismissButton.TabIndex = 2;
      // 
      // YesButton
      // 
      this.YesButton.DialogResult = System.Windows.Forms.DialogResult.No;
      this.YesButton.Location = new System.Drawing.Point(123, 90);
      this.YesButton.TabIndex = 1;
      // 
      // OkButton
      // 
      this.OkButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
      this.OkButton.Location = new System.Drawing.Point(40, 90);
      this.OkButton.TabIndex = 0;
      // 
      // DontAskAgain
      // 
      this.DontAskAgain.AutoSize = true;
      this.DontAskAgain.BackgroundStyle.Class = "";
      this.DontAskAgain.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
      this.DontAskAgain.Location = new System.Drawing.Point(66, 55);
      this.DontAskAgain.Name = "DontAskAgain";
      this.DontAskAgain.Size = new System.Drawing.Size(128, 15);
      this.DontAskAgain.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
      this.DontAskAgain.TabIndex = 3;
      this.DontAskAgain.Text = "Replace this message each time with this value";
      // 
      // ConfirmationDialog
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(323, 125);
      this.Controls.Add(this.DontAskAgain);
      this.DoubleBuffered = true;
      this.Name = "ConfirmationDialog";
      this.Load += new System.EventHandler(this.ConfirmationDialog_Load);
      this.Controls.SetChildIndex(this.DontAskAgain, 0);
      this.Controls.SetChildIndex(this.OkButton, 0);
      this.Controls.SetChildIndex(this.YesButton, 0);
      this.Controls.SetChildIndex(this.DismissButton, 0);
      this.ResumeLayout(false);
      this.PerformLayout();

    }

  }
}
