/*
 * Shows a fixed-size dialog whose client area is filled by a ProviderTimePanel. The constructor
 * stores the engine and two data rows, builds the controls and sets the caption, and the Load
 * handler then passes the stored values to the panel's Initialize and maps Enter and Esc to its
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
    public partial class BillingAskProviderTime : BaseForm2007
    {
        #region Variables
        private BillingEngine _billingEngine;
        private DataRow _drStock;
        private DataRow _drLigne;
        #endregion

        public BillingAskProviderTime(BillingEngine billingEngine, DataRow dr_stock, DataRow dr_ligne)
        {
            _billingEngine = billingEngine;
            _drStock = dr_stock;
            _drLigne = dr_ligne;

            // Creates the panel and wires the Load handler that reads the fields above.
            B_ControlesInitialize_Modifie();

            DrawLineBelowCaption = true;

            // Picks one of three captions according to Globals.Langue.
            Text = _Divers.Iif_langue(Globals.Langue,
                @"Provider time", @"Temps prestataire", @"Provider time");
        }

        private void BillingAskProviderTime_Load(object sender, EventArgs e)
        {
            providerTimePanel1.Initialize(_billingEngine, _drStock, _drLigne, false, null);

            // Enter and Esc then trigger the panel's OK and Cancel buttons.
            AcceptButton = providerTimePanel1.okButton;
            CancelButton = providerTimePanel1.cancelButton;
        }
    }
}
