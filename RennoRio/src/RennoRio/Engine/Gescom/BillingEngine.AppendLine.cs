using System;
using System.Data;
using System.Linq;
using System.Windows.Forms;

using MercatorApi;

using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Provides all the methods used by all the billing forms.
    /// </summary>
    public partial class BillingEngine : IEngineGescom, MercatorController.IBillingEngine
    {
        // Properties

        /// <summary>
        /// Returns True if the foot display the proposed schedules with number of installments. The installments
        /// Depend on the configuration settings and regardless of the document processed.
        /// </summary>
        public bool AutoInstallmentAvaible
        {
            get
            {
                // Without the license flag, reminders are never offered, whatever the document
                // type or configuration.
                if (!Globals.LicenseFileFlag) { return false; }

                if (typeVa == Billing.TypeVAEnum.Sale)
                {
                    // Only sales documents with a sales billing engine and no tunnel instance can
                    // offer reminders.
                    if (Globals.EngineBillingV != null && Globals.TunnelInstance == null)
                    {
                        // The foot fields RAPPEL (boolean), RAPPEL_DELAI (numeric) and RAPPEL_NB
                        // (numeric) must all exist with these types; any missing or mistyped field
                        // gives false.
                        if (Globals.EngineBillingV.FieldListPieds.ContainsKey("RAPPEL"))
                        {
                            if (Globals.EngineBillingV.FieldListPieds["RAPPEL"].IsBoolean)
                            {
                                if (Globals.EngineBillingV.FieldListPieds.ContainsKey("RAPPEL_DELAI"))
                                {
                                    if (Globals.EngineBillingV.FieldListPieds["RAPPEL_DELAI"].IsNumeric)
                                    {
                                        if (Globals.EngineBillingV.FieldListPieds.ContainsKey("RAPPEL_NB"))
                                        {
                                            if (Globals.EngineBillingV.FieldListPieds["RAPPEL_NB"].IsNumeric)
                                            {
                                                // Even when the configuration fits, reminders are
                                                // only offered once the engine is initialized.
                                                return IsInitialized;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                return false;
            }
        }

        // Public Methods

        /// <summary>
        /// This method is used to indicate whether the document processed goes through the completion
        /// of automatic procedures when closing the form.
        /// </summary>
        public bool IsContextAutomaticProcedure()
        {
            // Only the listed generation and maintenance contexts count as automatic procedures;
            // every other context, including interactive entry, returns false.
            switch (context)
            {
                case ContextEnum.Restock:
                case ContextEnum.OrdersDelivery:
                case ContextEnum.DeliveriesInvoicing:
                case ContextEnum.PreparationsOrdering:
                case ContextEnum.SubscriptionsGeneration:
                case ContextEnum.SubscriptionsMaintenance:
                case ContextEnum.Countermark:
                case ContextEnum.GenerateCountermarks:
                case ContextEnum.PrestationsGeneration:
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Add a line blank.
        /// </summary>
        /// <returns>
        /// The index of the line added then a value of -1 if an error is found.
        /// </returns>
        /// <remarks>
        /// Back the last error found by invoking the property "LastErrorMessage".
        /// </remarks>
        public int AppendLine()
        {
            return AppendLineCore(null, false);
        }

        /// <summary>
        /// Add a line blank (or fusion with the last line).
        /// </summary>
        /// <param name="ifLastLineIsNotBlank">You can check that you do not duplicate the last blank line</param>
        /// <returns>
        /// The index of the line added (or affected with the last line) then a value of -1 if an error is found.
        /// </returns>
        /// <remarks>
        /// Back the last error found by invoking the property "LastErrorMessage".
        /// </remarks>
        public int AppendLine(bool ifLastLineIsNotBlank)
        {
            return AppendLineCore(null, ifLastLineIsNotBlank);
        }

        /// <summary>
        /// Add a line blank, after row sent;    
        /// </summary>
        /// <returns>
        /// The index of the line added then a value of -1 if an error is found.
        /// </returns>
        /// <remarks>
        /// Back the last error found by invoking the property "LastErrorMessage".
        /// </remarks>
        public int AppendLine(DataRow afterThisRow)
        {
            return AppendLineCore(afterThisRow, false);
        }

        /// <summary>
        /// Add a line blank, after row sent; you can check that you do not duplicate the last
        /// blank line and you merge with this.
        /// </summary>
        private int AppendLineCore(DataRow afterThisRow, bool ifLastLineIsNotBlank)
        {
            // The error state is cleared first so that LastErrorMessage only reports the failure
            // of this call.
            lastError = null;
            hasError = false;

            // Checking presence of tables

            if (WorkingData == null || 
                !WorkingData.Tables.Contains("LIGNES_" + typeVa.ToString()) || 
                !WorkingData.Tables.Contains("PIEDS"))
            {
                // Both the lines table of the current type and the foot table must be present,
                // because the foot supplies the document keys.
                lastError = "z1234";
                return -1;
            }

            // Checking if the engine is closed

            if (isClosed)
            {
                // A closed engine refuses new lines and returns -1, leaving the tables untouched.
                lastError = "z1235";
                return -1;
            }

            // New Row

            this.RaiseChanged();

            DataTable _DT;
            // Lines go to the comparison table only while the form's active lines editor is the
            // comparison editor; otherwise, and when there is no form, they go to the normal lines
            // table.
            if (BillingForm != null && BillingForm.activeLinesEditor == Forms.Billing.BillingClasses.BillingFormActiveLinesEditor.Comparison) { _DT = this.LIGNES_COMPARE; }
            else { _DT = this.LIGNES; }

            DataRow newRow = _DT.NewRow();

            // The new row is reset before the document keys are copied from the foot, so the keys
            // and the fresh identifier are the only values set when the row is added.
            Api.DataRowResetContent(newRow);

            newRow["ID_DEV"] = this.PIEDS["ID_DEV"];
            newRow["ID_CMD"] = this.PIEDS["ID_CMD"];
            newRow["ID_BL"] = this.PIEDS["ID_BL"];
            newRow["IDENT"] = Api.Ident();

            // Check that it does not have to merge with the last line of the same type of the DataTable

            int ret;

            if (ifLastLineIsNotBlank)
            {
                if (_DT.Rows.Count > 0)
                {
                    // Merging only happens when the last row has both an empty article number and
                    // an empty designation; a row with either filled is kept and a fresh row is
                    // appended instead.
                    if (_DT.Rows[_DT.Rows.Count - 1]["ART_NOART"].ToString() == "" && _DT.Rows[_DT.Rows.Count - 1]["DESIGNATION"].ToString() == "")
                    {
                        Api.DataRowMerge(_DT.Rows[_DT.Rows.Count - 1], newRow);
                        // After the merge the returned row and index point at the existing last
                        // row, so the event fires for that row and no new row enters the table.
                        newRow = _DT.Rows[_DT.Rows.Count - 1];
                        ret = _DT.Rows.Count - 1;

                        RaiseAfterAppendLine(newRow);

                        return ret;
                    }
                }
            }

            // Add this new row

            if (afterThisRow == null || afterThisRow == _DT.Rows[_DT.Rows.Count - 1]) 
            {
                _DT.Rows.Add(newRow);
                ret = _DT.Rows.Count - 1;
            }
            else
            {
                // The new row goes directly below afterThisRow, so its index is that row's index
                // plus one; for afterThisRow at index 3 the method returns 4.
                int idx = Api.DataRowIndexInDataTable(afterThisRow);

                _DT.Rows.InsertAt(newRow, idx + 1); 
                ret = idx + 1;
            }

            // Call event

            RaiseAfterAppendLine(newRow);

            return ret;
        }

        /// <summary>
        /// Apply a Customer or supplier from an identifier
        /// </summary>
        public bool ApplyCustomerSupplier(string id_cli_or_fou)
        {
            return ApplyCustomerSupplier(id_cli_or_fou, false);
        }

        /// <summary>
        /// Apply a Customer or supplier from an identifier
        /// </summary>
        /// <param name="fromCustomerSupplierValidated">
        /// Allows, if the application is from the event field validated (perform nothing),
        /// or a direct application via the source code, so that the event is explicit.
        /// </param>
        public bool ApplyCustomerSupplier(string id_cli_or_fou, bool fromCustomerSupplierValidated)
        {
            if (!fromCustomerSupplierValidated)
            {
                // With a form and its customer/supplier field present, the id goes through the
                // field's leave handling like manual entry, and success means the field still
                // holds a non-empty text afterwards.
                if (billingForm != null && billingForm.CustomerSupplier != null)
                {
                    ((Control)billingForm.CustomerSupplier).Text = id_cli_or_fou;
                    billingForm.OnBillingFieldLeave(billingForm.CustomerSupplier, new EventArgs());
                    billingForm.CustomerSupplier.labelTargetSig.UpdateContent();

                    return ((Control)billingForm.CustomerSupplier).Text != "";
                }
            }

            // Called from the field's validated event, or without a form field, the id is applied
            // directly to avoid running the field logic twice.
            return ApplyCustomerSupplier3(id_cli_or_fou, null, null, false);
        }
    }
}
