/*
 * Shows a measurement criteria panel in a popup for one stock row, one line row and a grid cell.
 * The constructor stores the billing engine, both rows and the cell before building the panel. The
 * panel's Load handler then passes these values to LoadCriteria and makes the panel's OK and
 * Cancel buttons the form's accept and cancel buttons. UpdateData lets an existing popup be
 * pointed at other rows and reloads the panel at once.
 */
using System;
using System.Data;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;
using RennoRio.GridPro;

namespace RennoRio.Forms.Billing.BillingClasses
{
    public class MeasurementCriteriaPopup : PopupForm
    {
        /// <summary>
        /// The fields are set before InitializeComponent because the panel's Load handler reads
        /// them to fill the criteria.
        /// </summary>
        public MeasurementCriteriaPopup(BillingEngine billingEngine, DataRow dr_stock, DataRow dr_ligne, DataGridViewDoubleTextBoxCell cell)
        {
            this.billingEngine = billingEngine;
            this.dr_stock = dr_stock;
            this.dr_ligne = dr_ligne;
            this.dcell = cell;
            InitializeComponent();
        }

        private void measurementCriteriaPanel1_Load(object sender, EventArgs e)
        {
            measurementCriteriaPanel1.LoadCriteria(billingEngine, dr_stock, dr_ligne, true, dcell);
            AcceptButton = measurementCriteriaPanel1.okButton;
            CancelButton = measurementCriteriaPanel1.cancelButton;
        }

        internal void UpdateData(RennoRio.Engine.Gescom.BillingEngine m_billingEngine, System.Data.DataRow dr_stock, System.Data.DataRow dr_ligne, RennoRio.GridPro.DataGridViewDoubleTextBoxCell dcell)
        {
            this.billingEngine = m_billingEngine;
            this.dr_stock = dr_stock;
            this.dr_ligne = dr_ligne;
            this.dcell = dcell;

            // Reloads here directly instead of relying on the panel's Load handler, so a reused
            // popup shows the new rows.
            measurementCriteriaPanel1.LoadCriteria(billingEngine, dr_stock, dr_ligne, true, dcell);
        } 
        #region Fields
        BillingEngine billingEngine;
        DataRow dr_stock;
        DataRow dr_ligne;
        DataGridViewDoubleTextBoxCell dcell;
        #endregion

        #region Reginal Designer Code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }

        void InitializeComponent()
        {
            this.measurementCriteriaPanel1 = new MeasurementCriteriaPanel();
            this.SuspendLayout();
            // 
            // measurementCriteriaPanel1
            // 
            this.measurementCriteriaPanel1.BackColor = System.Drawing.Color.White;
            this.measurementCriteriaPanel1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.measurementCriteriaPanel1.Location = new System.Drawing.Point(0, 0);
            this.measurementCriteriaPanel1.Name = "measurementCriteriaPanel1";
            this.measurementCriteriaPanel1.Size = new System.Drawing.Size(219, 314);
            this.measurementCriteriaPanel1.TabIndex = 0;
            this.measurementCriteriaPanel1.Load += new System.EventHandler(this.measurementCriteriaPanel1_Load);
            // 
            // MeasurementCriteriaPopup
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(219, 314);
            this.Controls.Add(this.measurementCriteriaPanel1);
            this.Name = "MeasurementCriteriaPopup";
            this.Text = "MeasurementCriteriaPanel";
            this.ResumeLayout(false);

        }

        System.ComponentModel.IContainer components = null;
        MeasurementCriteriaPanel measurementCriteriaPanel1;
        #endregion
    }
}
