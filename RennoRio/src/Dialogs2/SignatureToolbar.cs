/*
 * Builds a toolbar for a signature form with a close button and a save-and-close button, both kept
 * at fixed offsets from the toolbar's right edge. The constructor stores the owning SigForm, and
 * both click handlers act on it. Close simply closes the form. Save asks its SigData to write, and
 * only on success marks the form saved and closes it. OnSizeChanged moves the buttons again
 * whenever the toolbar's width changes.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using System.ComponentModel;


namespace Dialogs2
{
    [System.ComponentModel.DesignerCategory("")]
    [System.ComponentModel.ToolboxItem(false)]
    internal class SignatureToolbar : RennoRio.BoutonsPro.BleuPro
    {
        internal RennoRio.BoutonsPro.ButtonXPro saveButton;
		internal RennoRio.BoutonsPro.ButtonXPro closeButton;
		public SignatureToolbar(RennoRio.Forms.Sig.SigForm form)
        {
            sigForm = form;

            //save+close
            this.saveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.saveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.saveButton.Image = Resources2.saveclose32;
            // This uses the width at construction time; OnSizeChanged repositions the button once
            // the toolbar is actually sized.
            this.saveButton.Location = new Point(this.Width - 148, 5);
            this.saveButton.Name = "saveButton";
            this.saveButton.Size = new Size(120, 48);
            this.saveButton.SubItemsExpandWidth = 16;
            this.saveButton.TabIndex = 1;
            this.saveButton.Text = "Sauvegarder";
            this.saveButton.TextE = "Sauver";
            this.saveButton.TextN = "Enregistrer";
            this.saveButton.Click += new System.EventHandler(this.saveButton_Click);

            //close
            this.closeButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            // The button carries a Cancel result, but its Click handler also closes sigForm
            // directly.
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25f, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.Image = Resources2.cancelnoclose32;
            this.closeButton.Location = new Point(this.Width - 290, 5);
            this.closeButton.Name = "closeButton";
            this.closeButton.Size = new Size(120, 48);
            this.closeButton.SubItemsExpandWidth = 16;
            this.closeButton.TabIndex = 1;
            this.closeButton.Text = "Fermer";
            this.closeButton.TextE = "🇪Fermer";
            this.closeButton.TextN = "Quitter";
            this.closeButton.Click += new System.EventHandler(this.closeButton_Click);
            
            this.Controls.Add(this.saveButton);
            this.Controls.Add(this.closeButton);
        }
        private RennoRio.Forms.Sig.SigForm sigForm;

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            // The null checks are needed because a resize raised during base-class construction
            // arrives before this constructor has created the buttons. Example: Width 600 puts
            // close at 310 to 430 and save at 452 to 572, leaving a 22 px gap and a 28 px right
            // margin.
            if (closeButton != null)
                this.closeButton.Left = this.Width - 290;

            if (saveButton != null)
                this.saveButton.Left = this.Width - 148;
        }
        private void closeButton_Click(object sender, System.EventArgs e)
        {
            sigForm.Close();
        }
        private void saveButton_Click(object sender, System.EventArgs e)
        {
            // If Write returns false, the form stays open and Saved is unchanged, so the user can
            // try again or close.
            if (sigForm.SigData.Write(sigForm)) {
                // Saved is set before Close, so it is already true while the form is closing.
                sigForm.Saved = true;
                sigForm.Close();
			}
        }
	}
}
