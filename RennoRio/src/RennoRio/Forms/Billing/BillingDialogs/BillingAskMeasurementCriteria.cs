/*
 * Shows a fixed-size dialog whose client area is filled by a MeasurementCriteriaPanel. The
 * constructor stores the engine and two data rows, builds the controls and sets the caption, and
 * the Load handler then gives the stored values to the panel and maps Enter and Esc to its
 * buttons.
 */
using RennoRio.Forms.Billing.BillingClasses;
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom;

namespace RennoRio.Forms.Billing.BillingDialogs
{
    public partial class BillingAskMeasurementCriteria : BaseForm2007
    {
        private BillingEngine _billingEngine;
        private DataRow _drStock;
        private DataRow _drLigne;

        public BillingAskMeasurementCriteria(BillingEngine billingEngine, DataRow dr_stock, DataRow dr_ligne)
        {
            _billingEngine = billingEngine;
            _drStock = dr_stock;
            _drLigne = dr_ligne;

            // Creates the panel and wires the Load handler, which later passes these fields to it.
            B_ControlesInitialize_Modifie();

            DrawLineBelowCaption = true;

            // Picks one of three captions according to Globals.Langue.
            Text = _Divers.Iif_langue(Globals.Langue,
                @"Billing control", @"Contrôle de facturation", @"Billing control");
        }

        private void BillingAskMeasurementCriteria_Load(object sender, EventArgs e)
        {
            measurementCriteriaPanel1.LoadCriteria(_billingEngine, _drStock, _drLigne, false, null);

            // Enter and Esc then trigger the panel's OK and Cancel buttons.
            AcceptButton = measurementCriteriaPanel1.okButton;
            CancelButton = measurementCriteriaPanel1.cancelButton;
        }
    }
}
