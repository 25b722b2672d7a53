namespace Dialogs2 {
    partial class OptionCheckDialog {
        private System.ComponentModel.IContainer components;
        internal RennoRio._BaseClasses.CheckBoxX OptionCheckBox;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.OptionCheckBox = new RennoRio._BaseClasses.CheckBoxX();
            this.SuspendLayout();
            // 
            // DismissButton
            // 
            this.DismissButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.DismissButton.Location = new System.Drawing.Point(254, 90);
            this.DismissButton.TabIndex = 2;
            this.DismissButton.Visible = false;
            // 
            // YesButton
            // 
            this.YesButton.DialogResult = System.Windows.Forms.DialogResult.No;
            this.YesButton.Location = new System.Drawing.Point(171, 90);
            this.YesButton.TabIndex = 1;
            this.YesButton.Text = "Non";
            // 
            // OkButton
            // 
            this.OkButton.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.OkButton.Location = new System.Drawing.Point(88, 90);
            this.OkButton.TabIndex = 0;
            this.OkButton.Text = "Oui";
            // 
            // OptionCheckBox
            // 
            this.OptionCheckBox.AutoSize = true;
            // 
            // 
            // 
            this.OptionCheckBox.BackgroundStyle.Class = "";
            this.OptionCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.OptionCheckBox.Location = new System.Drawing.Point(89, 55);
            this.OptionCheckBox.Name = "checkBoxX1";
            this.OptionCheckBox.Size = new System.Drawing.Size(92, 15);
            this.OptionCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.OptionCheckBox.TabIndex = 3;
            this.OptionCheckBox.Text = "Actions aussi";
            // 
            // OptionCheckDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(300, 125);
            this.Controls.Add(this.OptionCheckBox);
            this.DoubleBuffered = true;
            this.Name = "FormulaireDialoguerAvecSingleCheckbox";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FormulaireDialogerOuvert_FormClosed);
            this.Load += new System.EventHandler(this.FormulaireDialoguerAvecSingleCheckbox_Load);
            this.SizeChanged += new System.EventHandler(this.Ftest_SizeChanged);
            this.Controls.SetChildIndex(this.DismissButton, 0);
            this.Controls.SetChildIndex(this.OptionCheckBox, 0);
            this.Controls.SetChildIndex(this.OkButton, 0);
            this.Controls.SetChildIndex(this.YesButton, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
