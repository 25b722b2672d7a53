/*
 * Reacts to currency and VAT-regime combo changes on a billing form. The currency handler derives
 * a conversion rate and two rounding precisions, either from the selected currency or, when there
 * is no sender, from the engine's footer row. It then optionally rescales line amounts, reformats
 * amount boxes and grid columns, writes the values back to the bound row, commits, and raises the
 * engine's currency-changed event. The VAT handler refreshes the VAT code list, then commits,
 * reprices lines or reverts the combo, depending on the old and new regime and the user's answer.
 * An isUpdating flag stops the currency handler from re-entering while it runs.
 */
namespace RennoRio.Forms.Billing {
    using System;
    using System.Data;
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio.Engine.Gescom;
    using RennoRio.Forms.Billing.BillingObjects;
    using RennoRio.GridPro;
    using RennoRio.Interfaces;
    using RennoRio.MovableControls;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio._BaseClasses;
    using static RennoRio._BaseClasses.ComboBoxExReadOnly;
    using System.Linq;
    using System.Windows.Forms;

    public partial class BillingForm : BaseForm, IFormForMovableControls, IWin32Window, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit, IPrintableForm
    {
        /// <summary>
        /// Handles a currency selection; a null sender re-applies formatting from the stored footer
        /// values without touching data, and a null e raises the change event with an empty
        /// previous code.
        /// </summary>
        internal void HandleSelectedCurrencyChanged(object sender,
                                                    RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e) {
            // Re-entrancy guard: assignments made below (combo value, row fields) can fire this
            // handler again, and those nested calls return here.
            if (this.isUpdating)
                return;
            this.isUpdating = true;
            MovableComboBox movableComboBox = null;
            double conversion = 1.0;
            bool flag = false;
            int priceDecimals;
            int purchaseDecimals;
            if (sender != null) {
                if (sender is MovableComboBox)
                {
                    movableComboBox = (MovableComboBox)sender;
                    // Every early return must clear isUpdating first, or all later currency
                    // changes would be ignored.
                    if (movableComboBox.ReadOnly || movableComboBox.SelectedValue == null)
                    {
                        this.isUpdating = false;
                        return;
                    }
                    // When Facturation is "T", the domestic code is refused and the combo is put
                    // back to the value it had before the change.
                    if (Globals.Facturation == "T" && movableComboBox.SelectedValue != null && movableComboBox.SelectedValue.ToString() == Globals.CodePays)
                    {
                        Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Le code pays choisi doit être étranger dans cette configuration.", "The chosen country code must be non domestic in this configuration.", "請選擇的國家代碼是非本土型在此配置。"), Globals.Facturation));
                        movableComboBox.SelectedValue = e.SelectedValueBeforeChange;
                        this.isUpdating = false;
                        return;
                    }
                }
                // In simplified mode the stored rate is the reciprocal of the xCours rate; the
                // rate is taken at the document's CREEPAR_LE date.
                if (this.engine.IsSimplified)
                    conversion = 1.0 / xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(this.engine.PIEDS["CREEPAR_LE"]));
                else
                    conversion = xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(this.engine.PIEDS["CREEPAR_LE"]));
                // ARRONDI sets decimals for selling prices and ARRONDI_ACHAT for amounts, both
                // read from the combo's own DataTable row whose CODE matches the selection.
                priceDecimals = xFunctions.xLookupLocalInt((DataTable)((ComboBox)movableComboBox).DataSource, string.Format("CODE = {0}", Api.UnquoteSql(movableComboBox.SelectedValue.ToString())), "ARRONDI");
                purchaseDecimals = xFunctions.xLookupLocalInt((DataTable)((ComboBox)movableComboBox).DataSource, string.Format("CODE = {0}", Api.UnquoteSql(movableComboBox.SelectedValue.ToString())), "ARRONDI_ACHAT");
                this.engine.currencyLabel = ((Control)movableComboBox).Text;
                // Only records that the payments view must be updated; the update itself waits
                // until the new currency is stored, near the end.
                if (this.payments != null)
                    flag = true;
                if (this.engine.LIGNES.Select("PARTICIPATION = 0").Length > 0 && sender is MovableComboBox)
                {
                    // Rates differing by less than the fifth decimal count as equal, so no prompt
                    // appears; declining keeps the existing figures.
                    if (Math.Round(Convert.ToDouble(this.engine.PIEDS["CONVERSION"]) - conversion, 5) != 0.0 && Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Le montant de la facture sera converti suivant le cours de la devise.", "The amount of the invoice will be converted according to the course of the currency.", "發票的金額將按貨幣的過程進行轉換。")))
                    {
                        double factor;
                        // Example, non-simplified: old CONVERSION 2.0, new rate 4.0 gives factor
                        // 0.5, so a MONTANT of 100 becomes 50. Simplified mode inverts the ratio
                        // because the rate is stored inverted.
                        if (!this.engine.IsSimplified)
                            factor = Convert.ToDouble(this.engine.PIEDS["CONVERSION"]) / conversion;
                        else
                            factor = conversion / Convert.ToDouble(this.engine.PIEDS["CONVERSION"]);
                        // All rows are rescaled, not only the PARTICIPATION = 0 rows that
                        // triggered the prompt; PU_VENTE is touched only when that column exists.
                        foreach (DataRow dataRow in (InternalDataCollectionBase)this.engine.LIGNES.Rows)
                        {
                            dataRow["MONTANT"] = Math.Round(Convert.ToDouble(dataRow["MONTANT"]) * factor, purchaseDecimals);
                            if (this.engine.LIGNES.Columns.Contains("PU_VENTE"))
                                dataRow["PU_VENTE"] = Math.Round(Convert.ToDouble(dataRow["PU_VENTE"]) * factor, priceDecimals);
                        }
                    }
                }
                // Re-derives the auto-installment line from the footer ACOMPTE, multiplied by the
                // rate, or divided by it in simplified mode, and rounded to price decimals.
                if (BillingEngine.AutoInstallmentAvaible && BillingEngine.Type == 1 && BillingEngine.LIGNES.Select("PRISE=0").Length >= 0)
                {
                    if (!this.engine.IsSimplified)
                        this.engine.SetLineAmount(Math.Round(Convert.ToDouble(this.BillingEngine.PIEDS["ACOMPTE"]) * conversion, priceDecimals), true);
                    else
                        this.engine.SetLineAmount(Math.Round(Convert.ToDouble(this.BillingEngine.PIEDS["ACOMPTE"]) / conversion, priceDecimals), true);
                }
            }
            else
            {
                conversion = this.engine.Conversion;
                priceDecimals = Convert.ToInt32(this.engine.PIEDS["ARRONDI"]);
                purchaseDecimals = Convert.ToInt32(this.engine.PIEDS["ARRONDI_ACHAT"]);
            }
            foreach (Control control in this.MovableControls.Values)
            {
                if (control is MovableDoubleBox)
                {
                    MovableDoubleBox movableDoubleBox = (MovableDoubleBox)control;
                    // Price-like boxes get a format with priceDecimals zeros, e.g. 2 gives "0.00"
                    // and 0 gives "0" with no decimal point.
                    if (movableDoubleBox.Source == "100100" | movableDoubleBox.Source == "regle_avoir_100100" | movableDoubleBox.Source == "AVOIR" | movableDoubleBox.Source == "ACOMPTE" | movableDoubleBox.Source == "ACOMPTE_HT" | movableDoubleBox.Source == "COURS_DEV_CLI")
                        movableDoubleBox.DisplayFormat = "0" + Api.Iif((priceDecimals > 0), ".", "") + Api.Replicate("0", priceDecimals);
                    else if (movableDoubleBox.Source == "MONTANT")
                    {
                        bool isForeign;
                        string currencyLabel;
                        // With no combo, the currency comes from the footer's COD_DEVISE, and its
                        // label is looked up by xDev, or is the domestic currency name.
                        if (movableComboBox == null)
                        {
                            isForeign = this.engine.PIEDS["COD_DEVISE"].ToString() != Globals.CodePays;
                            currencyLabel = this.engine.PIEDS["COD_DEVISE"].ToString() != Globals.CodePays ? xFunctions.xDev(this.engine.PIEDS["COD_DEVISE"].ToString()) : Globals.DevisePays;
                        }
                        else
                        {
                            isForeign = movableComboBox.SelectedValue.ToString() != Globals.CodePays;
                            currencyLabel = ((Control)movableComboBox).Text;
                        }
                        // The MONTANT box is editable, and its conversion button is shown with
                        // Ctrl+Enter, only for a foreign currency.
                        movableDoubleBox.ButtonCustom.Visible = isForeign;
                        if (isForeign)
                            movableDoubleBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
                        else
                            movableDoubleBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.None;
                        ((TextBoxBase)movableDoubleBox).ReadOnly = !isForeign;
                        // ConverInv chooses which way the button label shows the conversion arrow
                        // between domestic and selected currency.
                        if (isForeign && !this.engine.ConverInv)
                            movableDoubleBox.ButtonCustom.Text = Globals.DevisePays + " ⟹ " + currencyLabel;
                        else if (isForeign)
                            movableDoubleBox.ButtonCustom.Text = currencyLabel + " ⟹ " + Globals.DevisePays;
                        else
                            movableDoubleBox.toolTip.SetToolTip((Control)movableDoubleBox, null);
                        movableDoubleBox.updateToolTip();
                    }
                }
            }
            // Grid columns are reformatted and invalidated so existing cells redraw with the new
            // decimal count; a missing column is skipped.
            if (this.linesEditor != null)
            {
                DataGridViewDoubleTextBoxColumn controlVente = (DataGridViewDoubleTextBoxColumn)((DataGridView)this.linesEditor.Grid).Columns["PU_VENTE"];
                if (controlVente != null)
                {
                    controlVente.DisplayFormat = "0" + Api.Iif((priceDecimals > 0), ".", "") + Api.Replicate("0", priceDecimals);
                    ((DataGridView)this.linesEditor.Grid).InvalidateColumn(controlVente.Index);
                }
                DataGridViewDoubleTextBoxColumn controlAchat = (DataGridViewDoubleTextBoxColumn)((DataGridView)this.linesEditor.Grid).Columns["MONTANT"];
                if (controlAchat != null)
                {
                    controlAchat.DisplayFormat = "0" + Api.Iif((purchaseDecimals > 0), ".", "") + Api.Replicate("0", purchaseDecimals);
                    ((DataGridView)this.linesEditor.Grid).InvalidateColumn(controlAchat.Index);
                }
            }
            if (sender != null)
            {
                // The selection is read before the row writes and assigned back afterwards, so the
                // combo ends on the chosen currency.
                string str = ((ListControl)movableComboBox).SelectedValue.ToString();
                Api.SmartReplace(this.DataSourceRow, "CONVERSION", conversion);
                Api.SmartReplace(this.DataSourceRow, "ARRONDI", priceDecimals);
                Api.SmartReplace(this.DataSourceRow, "ARRONDI_ACHAT", purchaseDecimals);
                // ACOMPTE is stored as the footer deposit divided by the engine's current
                // Conversion, rounded to price decimals.
                if (this.BillingEngine.AutoInstallmentAvaible && this.BillingEngine.Type <= 2)
                    Api.SmartReplace(this.DataSourceRow, "ACOMPTE", Math.Round(Convert.ToDouble(BillingEngine.PIEDS["ACOMPTE"]) / BillingEngine.Conversion, priceDecimals), priceDecimals);
                ((ListControl)movableComboBox).SelectedValue = str;
            }
            // Runs only if payments existed when the handler started, and passes them the new
            // currency code.
            if (flag)
                this.payments.SetPosStatus(((ListControl)movableComboBox).SelectedValue.ToString());
            // Cleared before CommitEdits, so handlers that the commit triggers are not blocked by
            // the guard.
            this.isUpdating = false;
            if (sender != null)
                this.CommitEdits();
            // Passes the previous code (empty when unknown) and the footer's COD_DEVISE as the new
            // code.
            this.engine.RaiseCurrencyChanged(e == null || e.SelectedValueBeforeChange == null ? "" : e.SelectedValueBeforeChange.ToString(), 
            this.engine.PIEDS["COD_DEVISE"].ToString());
        }

        /// <summary>
        /// Handles a VAT-regime selection; a null sender takes the new regime from the footer's
        /// TYPEVA, and e must not be null when the engine's TypeVA is 0 and a customer is set.
        /// </summary>
        internal void HandleSelectedTvaChanged(object sender, SelectedValueChangedAfterValidatedEventArgs e)
        {
            MovableComboBox movableComboBox = null;
            if (sender != null)
            {
                movableComboBox = (MovableComboBox)sender;
                if (movableComboBox.ReadOnly)
                    return;
            }
            // The VAT code list is reloaded only when both the grid and the engine's COD_TVA table
            // carry the needed columns.
            if (this.linesEditor != null && this.linesEditor.Grid.Columns.Contains("COD_TVA") && (this.engine.COD_TVA != null && this.engine.COD_TVA.Columns.Contains("TYPEVA")))
                this.CodTvaComboUpdateDatasource();
            // A nonzero engine TypeVA skips all regime comparison and just commits.
            if (this.engine.TypeVA != 0)
            {
                this.CommitEdits();
            }
            else
            {
                // Without a customer (number 0 or empty name) nothing is committed or
                // recalculated.
                if (Convert.ToUInt32(this.engine.PIEDS["NO_CLIENT"]) == 0U || this.engine.PIEDS["CLIENT"].ToString() == "")
                    return;
                int oldRegime = e.SelectedValueBeforeChange == null ? 0 : Convert.ToInt32(e.SelectedValueBeforeChange);
                int newRegime = sender != null ? (((ListControl)movableComboBox).SelectedValue == null ? 0 : Convert.ToInt32(((ListControl)movableComboBox).SelectedValue)) : Convert.ToInt32(this.engine.PIEDS["TYPEVA"]);
                // Regimes below 6 only need a commit when they differ; a move to or from 6 or
                // above may need line repricing.
                if (oldRegime < 6 && newRegime < 6)
                {
                    if (oldRegime != newRegime)
                        this.CommitEdits();
                }
                else
                {
                    if (oldRegime == newRegime)
                        return;
                    // Default 2 means "no": commit without repricing, used when no line has a
                    // nonzero VAT rate with PRISE > 0.
                    int answer = 2;
                    if (this.engine.LIGNES.Select("TAUX_TVA<>0 AND PRISE>0").Length > 0)
                    {
                        string question = _Divers.Iif_langue(Globals.Langue, "Ce client n'est pas dans le même domaine fiscal que celui pour lequel vous avez saisi les taux de TVA.", "This customer is in a different fiscal field than the one on which you entered you entered the VAT rates.", "此客戶是在不同的財政方面,而你輸入你輸入的增值稅率。") + _Divers.Iif_langue(Globals.Langue, " Dans l'affirmatif, les montants des lignes seront recalculés pour ses domaine fiscal.", " In the affirmative, the amounts of lines will be recalculated for its fiscal area.", " The amounts of lines in which the affirmative will be recalculated for its fiscal area.");
                        // Only a combo sender offers Cancel; with no sender, yes maps to 1 and no
                        // to 2.
                        answer = sender != null ? Dialogs.AnswerYesNoCancel(question) : (Dialogs.AnswerYesNo(question) ? 1 : 2);
                    }
                    if (answer == 2)
                    {
                        this.CommitEdits();
                    }
                    else
                    {
                        // Answer 3 (cancel) puts the previous regime back in the combo and commits
                        // nothing.
                        if (answer == 3)
                        {
                            ((ListControl)movableComboBox).SelectedValue = e.SelectedValueBeforeChange;
                            return;
                        }
                        // Any other answer reprices every line for the new fiscal regime.
                        this.ApplyPricingToLines("");
                    }
                }
            }
        }

        /// <summary>
        /// Public entry point that reloads the VAT code combo by calling LoadVatCombo with false.
        /// </summary>
        public void CodTvaComboUpdateDatasource() {
            LoadVatCombo(false);
        }
    }
}
