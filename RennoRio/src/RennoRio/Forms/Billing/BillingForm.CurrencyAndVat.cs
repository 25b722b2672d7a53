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
        /// Reacts to a change of document currency, or refreshes from the stored footer values when
        /// sender is null. Converts line amounts, sets rounding formats and the conversion button,
        /// rescales the deposit, then raises the currency-changed event.
        /// </summary>
        internal void HandleSelectedCurrencyChanged(object sender,
                                                    RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e) {
            // Guards against re-entry: this handler writes SelectedValue back on the combo, which
            // would otherwise fire it again.
            if (this.isUpdating)
                return;
            this.isUpdating = true;
            MovableComboBox movableComboBox = (MovableComboBox)null;
            double num1 = 1.0;
            bool flag = false;
            int num2;
            int num3;
            if (sender != null) {
                if (sender is MovableComboBox)
                {
                    movableComboBox = (MovableComboBox)sender;
                    // Read-only combos leave the document untouched; the flag must be cleared on
                    // every early return or later changes would be ignored.
                    if (movableComboBox.ReadOnly || movableComboBox.SelectedValue == null)
                    {
                        this.isUpdating = false;
                        return;
                    }
                    // When Facturation is "T", the domestic country code is refused and the
                    // previous value is put back.
                    if (Globals.Facturation == "T" && movableComboBox.SelectedValue != null && movableComboBox.SelectedValue.ToString() == Globals.CodePays)
                    {
                        Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Le code pays choisi doit être étranger dans cette configuration.", "The chosen country code must be non domestic in this configuration.", "請選擇的國家代碼是非本土型在此配置。"), (object)Globals.Facturation));
                        movableComboBox.SelectedValue = e.SelectedValueBeforeChange;
                        this.isUpdating = false;
                        return;
                    }
                }
                // The simplified engine keeps the rate inverted. A rate of 0.8 becomes a factor of
                // 1.25 here.
                if (this.engine.IsSimplified)
                    num1 = 1.0 / xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(this.engine.PIEDS["CREEPAR_LE"]));
                else
                    num1 = xFunctions.xCours(movableComboBox.SelectedValue.ToString(), Convert.ToDateTime(this.engine.PIEDS["CREEPAR_LE"]));
                // Price (ARRONDI) and purchase (ARRONDI_ACHAT) decimal counts come from the
                // selected row of the combo's own data table.
                num2 = xFunctions.xLookupLocalInt((DataTable)((ComboBox)movableComboBox).DataSource, string.Format("CODE = {0}", (object)Api.UnquoteSql(movableComboBox.SelectedValue.ToString())), "ARRONDI");
                num3 = xFunctions.xLookupLocalInt((DataTable)((ComboBox)movableComboBox).DataSource, string.Format("CODE = {0}", (object)Api.UnquoteSql(movableComboBox.SelectedValue.ToString())), "ARRONDI_ACHAT");
                this.engine.Reference = ((Control)movableComboBox).Text;
                if (this.payments != null)
                    flag = true;
                // Conversion is only offered when a line has PARTICIPATION = 0 and the change came
                // from the combo itself.
                if (this.engine.LIGNES.Select("PARTICIPATION = 0").Length > 0 && sender is MovableComboBox)
                {
                    // Rates are compared to 5 decimals, so no question is asked when the rate did
                    // not really change.
                    if (Math.Round(Convert.ToDouble(this.engine.PIEDS["CONVERSION"]) - num1, 5) != 0.0 && Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Le montant de la facture sera converti suivant le cours de la devise.", "The amount of the invoice will be converted according to the course of the currency.", "發票的金額將按貨幣的過程進行轉換。")))
                    {
                        double num4;
                        // The factor is old rate over new rate, or the inverse in simplified mode.
                        // For example, 2.0 to 1.6 gives 1.25, so a line of 100 becomes 125.
                        if (!this.engine.IsSimplified)
                            num4 = Convert.ToDouble(this.engine.PIEDS["CONVERSION"]) / num1;
                        else
                            num4 = num1 / Convert.ToDouble(this.engine.PIEDS["CONVERSION"]);
                        foreach (DataRow dataRow in (InternalDataCollectionBase)this.engine.LIGNES.Rows)
                        {
                            // MONTANT is rounded with the purchase decimals, while PU_VENTE, when
                            // that column exists, uses the price decimals.
                            dataRow["MONTANT"] = (object)Math.Round(Convert.ToDouble(dataRow["MONTANT"]) * num4, num3);
                            if (this.engine.LIGNES.Columns.Contains("PU_VENTE"))
                                dataRow["PU_VENTE"] = (object)Math.Round(Convert.ToDouble(dataRow["PU_VENTE"]) * num4, num2);
                        }
                    }
                }
                // The deposit line is reset from ACOMPTE converted at the new rate and rounded to
                // the price decimals. The PRISE count is compared with >= 0, so that test holds
                // even with no matching rows.
                if (BillingEngine.AutoInstallmentAvaible && BillingEngine.Type == 1 && BillingEngine.LIGNES.Select("PRISE=0").Length >= 0)
                {
                    if (!this.engine.IsSimplified)
                        this.engine.SetLineAmount(Math.Round(Convert.ToDouble(this.BillingEngine.PIEDS["ACOMPTE"]) * num1, num2), true);
                    else
                        this.engine.SetLineAmount(Math.Round(Convert.ToDouble(this.BillingEngine.PIEDS["ACOMPTE"]) / num1, num2), true);
                }
            }
            else
            {
                // With no sender, the values already stored on the document are reapplied
                // unchanged.
                num1 = this.engine.Conversion;
                num2 = Convert.ToInt32(this.engine.PIEDS["ARRONDI"]);
                num3 = Convert.ToInt32(this.engine.PIEDS["ARRONDI_ACHAT"]);
            }
            foreach (Control control in this.MovableControls.Values)
            {
                if (control is MovableDoubleBox)
                {
                    MovableDoubleBox movableDoubleBox = (MovableDoubleBox)control;
                    // These amount boxes show as many decimals as the price rounding, for example
                    // "0.00" for 2 and "0" for 0.
                    if (movableDoubleBox.Source == "100100" | movableDoubleBox.Source == "regle_avoir_100100" | movableDoubleBox.Source == "AVOIR" | movableDoubleBox.Source == "ACOMPTE" | movableDoubleBox.Source == "ACOMPTE_HT" | movableDoubleBox.Source == "COURS_DEV_CLI")
                        movableDoubleBox.DisplayFormat = "0" + Api.Iif((num2 > 0), ".", "") + Api.Replicate("0", num2);
                    else if (movableDoubleBox.Source == "MONTANT")
                    {
                        bool flag1;
                        string str1;
                        // With no combo, the currency is read from the footer, and the domestic
                        // code maps to the country's own currency label.
                        if (movableComboBox == null)
                        {
                            flag1 = this.engine.PIEDS["COD_DEVISE"].ToString() != Globals.CodePays;
                            str1 = this.engine.PIEDS["COD_DEVISE"].ToString() != Globals.CodePays ? xFunctions.xDev(this.engine.PIEDS["COD_DEVISE"].ToString()) : Globals.DevisePays;
                        }
                        else
                        {
                            flag1 = movableComboBox.SelectedValue.ToString() != Globals.CodePays;
                            str1 = ((Control)movableComboBox).Text;
                        }
                        // The conversion button and edit access exist only for a foreign currency;
                        // a domestic currency makes the box read-only.
                        movableDoubleBox.ButtonCustom.Visible = flag1;
                        if (flag1)
                            movableDoubleBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(Keys.Control | Keys.Enter);
                        else
                            movableDoubleBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.None;
                        ((TextBoxBase)movableDoubleBox).ReadOnly = !flag1;
                        // The arrow direction follows ConverInv, showing which way the amount is
                        // converted.
                        if (flag1 && !this.engine.ConverInv)
                            movableDoubleBox.ButtonCustom.Text = Globals.DevisePays + " ⟹ " + str1;
                        else if (flag1)
                            movableDoubleBox.ButtonCustom.Text = str1 + " ⟹ " + Globals.DevisePays;
                        else
                            movableDoubleBox.toolTip.SetToolTip((Control)movableDoubleBox, (string)null);
                        movableDoubleBox.updateToolTip();
                    }
                }
            }
            if (this.linesEditor != null)
            {
                // The grid columns use the same rounding as the boxes. They are invalidated so
                // that visible cells redraw with the new format.
                DataGridViewDoubleTextBoxColumn controlVente = (DataGridViewDoubleTextBoxColumn)((DataGridView)this.linesEditor.Grid).Columns["PU_VENTE"];
                if (controlVente != null)
                {
                    controlVente.DisplayFormat = "0" + Api.Iif((num2 > 0), ".", "") + Api.Replicate("0", num2);
                    ((DataGridView)this.linesEditor.Grid).InvalidateColumn(controlVente.Index);
                }
                DataGridViewDoubleTextBoxColumn controlAchat = (DataGridViewDoubleTextBoxColumn)((DataGridView)this.linesEditor.Grid).Columns["MONTANT"];
                if (controlAchat != null)
                {
                    controlAchat.DisplayFormat = "0" + Api.Iif((num3 > 0), ".", "") + Api.Replicate("0", num3);
                    ((DataGridView)this.linesEditor.Grid).InvalidateColumn(controlAchat.Index);
                }
            }
            if (sender != null)
            {
                // The selected value is saved before the footer row is written and put back
                // afterwards. Writing the row can rebind the combo and reset its selection.
                string str = ((ListControl)movableComboBox).SelectedValue.ToString();
                Api.SmartReplace(this.DataSourceRow, "CONVERSION", (object)num1);
                Api.SmartReplace(this.DataSourceRow, "ARRONDI", (object)num2);
                Api.SmartReplace(this.DataSourceRow, "ARRONDI_ACHAT", (object)num3);
                // Here ACOMPTE is divided by the engine's current Conversion before it is stored.
                if (this.BillingEngine.AutoInstallmentAvaible && this.BillingEngine.Type <= 2)
                    Api.SmartReplace(this.DataSourceRow, "ACOMPTE", Math.Round(Convert.ToDouble(BillingEngine.PIEDS["ACOMPTE"]) / BillingEngine.Conversion, num2), num2);
                ((ListControl)movableComboBox).SelectedValue = (object)str;
            }
            if (flag)
                this.payments.SetPosStatus(((ListControl)movableComboBox).SelectedValue.ToString());
            // The flag is cleared before CommitEdits, so that handlers triggered by the commit can
            // run.
            this.isUpdating = false;
            if (sender != null)
                this.CommitEdits();
            // An empty old code is passed when no previous value is known.
            this.engine.RaiseCurrencyChanged(e == null || e.SelectedValueBeforeChange == null ? "" : e.SelectedValueBeforeChange.ToString(), 
            this.engine.PIEDS["COD_DEVISE"].ToString());
        }

        /// <summary>
        /// Reacts to a change of VAT regime. It refreshes the VAT code list and, when the regime
        /// changes between groups, asks whether line prices should be recalculated.
        /// </summary>
        internal void HandleSelectedTvaChanged(object sender, SelectedValueChangedAfterValidatedEventArgs e)
        {
            MovableComboBox movableComboBox = (MovableComboBox)null;
            if (sender != null)
            {
                movableComboBox = (MovableComboBox)sender;
                if (movableComboBox.ReadOnly)
                    return;
            }
            // The VAT code list is reloaded only when the grid has a COD_TVA column and the code
            // table can be filtered by TYPEVA.
            if (this.linesEditor != null && this.linesEditor.Grid.Columns.Contains("COD_TVA") && (this.engine.COD_TVA != null && this.engine.COD_TVA.Columns.Contains("TYPEVA")))
                this.CodTvaComboUpdateDatasource();
            if (this.engine.TypeVA != 0)
            {
                this.CommitEdits();
            }
            else
            {
                // Without a customer, the regime change is left unprocessed.
                if (Convert.ToUInt32(this.engine.PIEDS["NO_CLIENT"]) == 0U || this.engine.PIEDS["CLIENT"].ToString() == "")
                    return;
                int num1 = e.SelectedValueBeforeChange == null ? 0 : Convert.ToInt32(e.SelectedValueBeforeChange);
                int num2 = sender != null ? (((ListControl)movableComboBox).SelectedValue == null ? 0 : Convert.ToInt32(((ListControl)movableComboBox).SelectedValue)) : Convert.ToInt32(this.engine.PIEDS["TYPEVA"]);
                // Switching between two regimes below 6 only needs a commit, with no recalculation
                // of prices.
                if (num1 < 6 && num2 < 6)
                {
                    if (num1 != num2)
                        this.CommitEdits();
                }
                else
                {
                    if (num1 == num2)
                        return;
                    // The default of 2 means commit with no recalculation, which applies when no
                    // taxed and taken lines exist.
                    int num3 = 2;
                    if (this.engine.LIGNES.Select("TAUX_TVA<>0 AND PRISE>0").Length > 0)
                    {
                        string question = _Divers.Iif_langue(Globals.Langue, "Ce client n'est pas dans le même domaine fiscal que celui pour lequel vous avez saisi les taux de TVA.", "This customer is in a different fiscal field than the one on which you entered you entered the VAT rates.", "此客戶是在不同的財政方面,而你輸入你輸入的增值稅率。") + _Divers.Iif_langue(Globals.Langue, " Dans l'affirmatif, les montants des lignes seront recalculés pour ses domaine fiscal.", " In the affirmative, the amounts of lines will be recalculated for its fiscal area.", " The amounts of lines in which the affirmative will be recalculated for its fiscal area.");
                        // From the combo the user may also cancel. When called in code, only yes
                        // or no is asked, converted to a number.
                        num3 = sender != null ? Dialogs.AnswerYesNoCancel(question) : (Dialogs.AnswerYesNo(question) ? 1 : 2);
                    }
                    if (num3 == 2)
                    {
                        this.CommitEdits();
                    }
                    else
                    {
                        // An answer of 3 puts back the previous regime and leaves the lines
                        // unchanged.
                        if (num3 == 3)
                        {
                            ((ListControl)movableComboBox).SelectedValue = e.SelectedValueBeforeChange;
                            return;
                        }
                        this.ApplyPricingToLines("");
                    }
                }
            }
        }

        public void CodTvaComboUpdateDatasource() {
            LoadVatCombo(false);
        }
    }
}
