using System;
using System.Windows.Forms;

namespace RennoRio.Forms.Gescom.GescomClasses
{
    public partial class CoupuresPopup : _BaseClasses.PopupForm
    {
        private System.ComponentModel.IContainer components;
        private RennoRio.Forms.Gescom.GescomClasses.CoupuresPanel coupuresPanel;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.coupuresPanel = new RennoRio.Forms.Gescom.GescomClasses.CoupuresPanel();
            this.SuspendLayout();

            //
            // panel1
            //
            this.coupuresPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.coupuresPanel.Location = new System.Drawing.Point(0, 0);
            this.coupuresPanel.Name = "panel1";
            this.coupuresPanel.Size = new System.Drawing.Size(222, 295);
            this.coupuresPanel.TabIndex = 0;

            //
            // CoupuresPopup
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(222, 295);
            this.Controls.Add(this.coupuresPanel);

            this.Name = "CoupuresPopup";
            this.Text = "CoupuresPopup";
            this.Load += new System.EventHandler(this.CoupuresPopup_Load);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.CoupuresPopup_KeyDown);
            this.ResumeLayout(false);

        }
    }
}
