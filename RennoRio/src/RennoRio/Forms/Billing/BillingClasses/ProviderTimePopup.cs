/*
 * Popup form that hosts a single ProviderTimePanel for one billing line and its grid cell. The
 * constructor stores the engine, both rows and the cell, then builds the panel. When the panel's
 * Load event fires, the panel is initialized from those stored values and its OK and Cancel
 * buttons become the form's Enter and Escape buttons. Reload swaps in new values and
 * re-initializes the panel directly, so one popup can be reused.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Billing.BillingClasses
{
    public class ProviderTimePopup : PopupForm
    {
        /// <summary>
        /// Holds the row passed in as dr_stock.
        /// </summary>
        DataRow dr_supply;
        DataRow dr_ligne;
        GridPro.DataGridViewDoubleTextBoxCell cell;

        ProviderTimePanel pnl_timeProvider;

        System.ComponentModel.IContainer components = null;
        RennoRio.Engine.Gescom.BillingEngine BillingData;

        public ProviderTimePopup(RennoRio.Engine.Gescom.BillingEngine billingEngine, DataRow dr_stock, DataRow dr_ligne, GridPro.DataGridViewDoubleTextBoxCell cell)
        {
            this.BillingData = billingEngine;
            this.dr_supply = dr_stock;
            this.dr_ligne = dr_ligne;
            this.cell = cell;
            // The fields are assigned before this call, so they are already set when the panel's
            // Load handler reads them.
            InitializeComponent();
        }

        void _panel_Load(object sender, EventArgs e)
        {
            pnl_timeProvider.Initialize(this.BillingData
                                                ,dr_supply
                                                ,dr_ligne
                                                ,true
                                                ,cell);

            // Enter presses the panel's OK button and Escape presses its cancel button.
            this.AcceptButton = pnl_timeProvider.okButton;
            this.CancelButton = pnl_timeProvider.cancelButton;
        }

        /// <summary>
        /// The panel's Load event is raised only once per control creation, so a reused popup calls
        /// Initialize here itself.
        /// </summary>
        internal void Reload(RennoRio.Engine.Gescom.BillingEngine billingEngine, DataRow dr_stock, DataRow dr_ligne, RennoRio.GridPro.DataGridViewDoubleTextBoxCell cell)
        {
            this.BillingData = billingEngine;
            this.dr_supply = dr_stock;
            this.dr_ligne = dr_ligne;
            this.cell = cell;
            this.pnl_timeProvider.Initialize(this.BillingData
                                                , dr_supply
                                                , dr_ligne
                                                , true
                                                , cell);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            // The base Dispose runs on both paths.
            base.Dispose(disposing);
        }
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnl_timeProvider = new RennoRio.Forms.Billing.BillingClasses.ProviderTimePanel();
            this.SuspendLayout();
            // 
            // pnl_timeProvider
            // 
            this.pnl_timeProvider.BackColor = System.Drawing.Color.White;
            this.pnl_timeProvider.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.pnl_timeProvider.Location = new System.Drawing.Point(0, 0);
            this.pnl_timeProvider.Name = "pnl_timeProvider";
            this.pnl_timeProvider.Size = new System.Drawing.Size(219, 314);
            this.pnl_timeProvider.TabIndex = 0;
            this.pnl_timeProvider.Load += new System.EventHandler(this._panel_Load);
            // 
            // fm_providerTimeGO
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(219, 314);
            this.Controls.Add(this.pnl_timeProvider);
            this.Name = "fm_providerTimeGO";
            this.Text = "fm_providerTimeGO";
            this.ResumeLayout(false);

        }
        #endregion
    }
}
