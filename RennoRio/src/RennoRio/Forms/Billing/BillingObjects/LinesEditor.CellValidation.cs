/*
 * Checks edits in the lines grid before they are committed. A VAT cell must parse as a number and
 * pass ControlValidator.CheckTauxTva, using the footer's regime code when TVA_DROIT is 1. In sales
 * documents, a PrixTTC entry may not exceed the current user's PV_HT_NET when that cap is below
 * 100. Rejected input shows a timed message and sets e.Cancel so the grid keeps the cell in edit
 * mode. Enter presses are also forwarded with their cell coordinates.
 */
using System;
using System.Windows.Forms;

using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Engine.Gescom;
using RennoRio.Wait;
using RennoRio.Validators;
using MercatorApi;

namespace RennoRio.Forms.Billing.BillingObjects
{
	public partial class LinesEditor : System.Windows.Forms.UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        private void OnCellValidating(object sender, DataGridViewCellValidatingEventArgs e)
        {
            // Header cells report -1 for row or column and are never validated.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (grid.Columns[e.ColumnIndex].Name == "TVA")
                {
                    if (e.FormattedValue != null)
                    {
                        // An empty VAT cell is accepted without any check.
                        if (e.FormattedValue.ToString() != "")
                        {
                            double taux_tva;
                            // Non-numeric text is rejected silently, without a message.
                            if (double.TryParse(e.FormattedValue.ToString(), out taux_tva) == false)
                            {
                                e.Cancel = true;
                                return;
                            }

                            // Stays null unless VAT rights apply and the footer table has a
                            // CODE_REGIME column; the Contains check prevents indexing a missing
                            // column.
                            string code_regime = null;
                            if (Convert.ToInt32(Engine.PIEDS["TVA_DROIT"]) == 1
                                && Engine.PIEDS.Table.Columns.Contains("CODE_REGIME") == true)
                            {
                                code_regime = Engine.PIEDS["CODE_REGIME"].ToString();
                            }

                            if (ControlValidator.CheckTauxTva(taux_tva, code_regime) == false)
                            {
                                WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Taux TVA incorrect pour un document expo ou intra",
                                "Incorrect Vat rate for an expo or an intervn document",
                                "Falsche Mehrwertsteuer für einen internationalen oder innergemeinschaftlichen Dokument"), 2, true);

                                e.Cancel = true;
                            }
                        }
                    }
                }
                else if (Engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                {
                    if (grid.Columns[e.ColumnIndex].Name == "PrixTTC")
                    {
                        // The price cap applies only below 100, so a PV_HT_NET of 100 or more
                        // skips this check entirely.
                        if (Convert.ToDouble(Globals.CurrentUser["PV_HT_NET"]) < 100)
                        {
                            if (e.FormattedValue != null)
                            {
                                if (e.FormattedValue.ToString() != "")
                                {
                                    // Rounding to 5 decimals absorbs floating noise: with a cap of
                                    // 80, an entry of 80.000001 gives 0 and passes, while 80.5
                                    // gives 0.5 and is rejected.
                                    if (Math.Round(Convert.ToDouble(e.FormattedValue) - Convert.ToDouble(Globals.CurrentUser["PV_HT_NET"]), 5) > 0)
                                    {
                                        WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Le prix saisi est supérieur au prix HT autorisé.", "The keyed price is superior to the authorized HT price.",

                                            "Der eingegebene Preis ist höher als der an HT autorisierte Preis.")
                                            + " [" + Api.Transform(Convert.ToDouble(Globals.CurrentUser["PV_HT_NET"]), Transforms.EDefault.PU_TTC) + "]", 2, true);
                                        e.Cancel = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Repackages the cell's column and row into the Enter-specific args type before calling
        /// OnCellEnterPressed.
        /// </summary>
        internal void RaiseEnterPressed(object sender, DataGridViewCellEventArgs e)
        {
            OnCellEnterPressed(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }
    }
}
