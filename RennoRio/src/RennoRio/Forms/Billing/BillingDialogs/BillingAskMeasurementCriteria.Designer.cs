using RennoRio.Forms.Billing.BillingClasses;
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio.Forms.Billing.BillingDialogs
{
    partial class BillingAskMeasurementCriteria
    {
        private System.ComponentModel.IContainer components = null;
        private MeasurementCriteriaPanel measurementCriteriaPanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void B_ControlesInitialize_Modifie()
        {
            this.measurementCriteriaPanel1 = new MeasurementCriteriaPanel();

            this.SuspendLayout();

            this.measurementCriteriaPanel1.BackColor = global::System.Drawing.Color.White;
            this.measurementCriteriaPanel1.BorderStyle = BorderStyle.FixedSingle;
            this.measurementCriteriaPanel1.Location = new global::System.Drawing.Point(-1, -1);
            this.measurementCriteriaPanel1.Name = "measurementCriteriaPanel1";
            this.measurementCriteriaPanel1.Size = new global::System.Drawing.Size(219, 314);
            this.measurementCriteriaPanel1.TabIndex = 0;

            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(216, 311);
            this.Controls.Add(this.measurementCriteriaPanel1);
            DoubleBuffered = true;
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "BillingAskMeasurementCriteria";
            this.Load += new EventHandler(this.BillingAskMeasurementCriteria_Load);
            this.ResumeLayout(false);
        }

    }
}
