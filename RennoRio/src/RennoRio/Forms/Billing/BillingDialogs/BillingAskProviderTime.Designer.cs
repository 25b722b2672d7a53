using RennoRio.Forms.Billing.BillingClasses;
using System.ComponentModel;
using System.Windows.Forms;

namespace RennoRio.Forms.Billing.BillingDialogs
{
    partial class BillingAskProviderTime
    {
        private IContainer components = null;
        private ProviderTimePanel providerTimePanel1;

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                if (components != null)
                {
                    components.Dispose();
                }
            base.Dispose(disposing);
        }

        #region Code généré par le Concepteur Windows Form

        private void B_ControlesInitialize_Modifie()
        {
            providerTimePanel1 = new ProviderTimePanel();

            SuspendLayout();

            providerTimePanel1.BackColor = System.Drawing.Color.White;
            providerTimePanel1.BorderStyle = BorderStyle.FixedSingle;
            providerTimePanel1.Location = new System.Drawing.Point(-1, -1);
            providerTimePanel1.Name = @"providerTimePanel1";
            providerTimePanel1.Size = new System.Drawing.Size(219, 314);
            providerTimePanel1.TabIndex = 0;

            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(216, 311);
            Controls.Add(providerTimePanel1);
            DoubleBuffered = true;
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = @"BillingAskProviderTime";
            Load += BillingAskProviderTime_Load;
            ResumeLayout(false);
        }

        #endregion
    }
}
