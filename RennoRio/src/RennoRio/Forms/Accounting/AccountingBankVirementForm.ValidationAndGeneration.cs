/*
 * Checks the bank transfer rows bound to virementTable and then writes transfer files in the
 * format that the global parameters select. ValidateRows walks the rows in order. At the first row
 * that fails, it moves the binding position to that row, focuses the field at fault, shows a
 * message in the current language and stops. OnSave runs that check, saves pending changes, and
 * then picks an XML or flat-file builder from FORMAT_VIREMENTS, FORMAT_SEPA and the version
 * number. The other handlers fill beneficiary fields from a partner lookup, write the source bank
 * name into the current row, and fill or clean the reference box.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Forms.Accounting.AccountingClasses;
using RennoRio.Validators;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm
        : BaseForm
        , IEditMenuNew
        , IEditMenuDelete
        , IEditMenuNewDuplicateDelete
        , IPrintableForm
        , IStandardPrintableForm
    {
        #region Private Methods

        /// <summary>
        /// Returns true only when every row passes the amount, account, email and beneficiary
        /// checks. Otherwise it returns false at the first failing row and leaves the bound
        /// controls on that row.
        /// </summary>
        private bool ValidateRows()
        {
            // Chek veldvalidatie
            if (!CheckBindingReady())
            {
                return false;
            }
            // Commits the edit in progress in the bound controls, so the loop below reads the
            // values the user just typed.
            BindingContext[this.virementTable].EndCurrentEdit();
            CurrencyManager bm = ((CurrencyManager)this.BindingContext[this.virementTable]);
            // Holds the latest DATE_EFF across all rows. It starts at MinValue so any real date
            // replaces it, and it stays MinValue when the table has no rows.
            DateTime laatstedatum = DateTime.MinValue;
            for (int i = 0; i < this.virementTable.Rows.Count; i++)
            {
                if (Convert.ToDateTime(this.virementTable.Rows[i]["DATE_EFF"]) > laatstedatum)
                {
                    laatstedatum = Convert.ToDateTime(this.virementTable.Rows[i]["DATE_EFF"]);
                }
                // The amount is rounded to the row's own decimal count before the test. For
                // example, MONTANT 0.004 with DEC_NUMBER_AMOUNT 2 rounds to 0.00 and is rejected.
                if (Math.Round(Convert.ToDouble(this.virementTable.Rows[i]["MONTANT"]), Convert.ToInt32(this.virementTable.Rows[i]["DEC_NUMBER_AMOUNT"])) <= 0d)
                {
                    // Setting the position makes the form show the failing row before its field
                    // gets the focus and the message appears.
                    bm.Position = i;
                    UpdateRowState();
                    _Divers.FocusError(this.amountInput);
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le montant doit être supérieur à 0 !", "Het bedrag moet 0 overschrijden !", "The amount must be greater than 0!"), this);
                    return false;
                }
                // A source BBAN with a valid check digit is turned into "IBAN:BIC" form, so it can
                // be compared with a destination in the same form.
                string celibban = this.virementTable.Rows[i]["BBAN"].ToString();
                if (ControlValidator.HasValidCheckDigit(celibban))
                {
                    celibban = MercatorController.xFunctions.xIbanFromBban(celibban) + ":" + MercatorController.xFunctions.xBicBe(celibban);
                }
                // An internal transfer takes its destination from CODE_BANK_TO and any other
                // transfer from BBAN_TO, with trailing spaces trimmed. Only the internal
                // destination is converted to "IBAN:BIC" below.
                string calibban = Convert.ToBoolean(this.virementTable.Rows[i]["INTERNAL_VIREMENT"]) ?
                    this.virementTable.Rows[i]["CODE_BANK_TO"].ToString().TrimEnd()
                    : this.virementTable.Rows[i]["BBAN_TO"].ToString().TrimEnd();
                if (Convert.ToBoolean(this.virementTable.Rows[i]["INTERNAL_VIREMENT"]))
                {
                    if (ControlValidator.HasValidCheckDigit(calibban))
                    {
                        calibban = MercatorController.xFunctions.xIbanFromBban(calibban) + ":" + MercatorController.xFunctions.xBicBe(calibban);
                    }
                }
                bool sepa = Convert.ToBoolean(this.virementTable.Rows[i]["SEPA"]);
                // The destination is rejected when it is empty or fails the check for its format.
                // SEPA uses the IBAN/BIC check and non-SEPA uses the number-code check. It is also
                // rejected when it equals the source with spaces ignored, so a transfer cannot go
                // to its own account.
                if (calibban == "" || (sepa && !ControlValidator.CheckIbanBic(calibban))
                    || (!sepa && !ControlValidator.IsValidNumberCode(calibban))
                    || celibban.Replace(" ", "") == calibban.Replace(" ", ""))
                {
                    bm.Position = i;
                    UpdateRowState();
                    // The focus goes to the control the user fills for this kind of transfer: the
                    // account combo for internal ones and the number box otherwise.
                    if (Convert.ToBoolean(this.virementTable.Rows[i]["INTERNAL_VIREMENT"]))
                    {
                        _Divers.FocusError(this.accountComboBox);
                    }
                    else
                    {
                        _Divers.FocusError(this.accountNumberBox);
                    }
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le numéro de compte B.I.C. ou I.B.A.N. est invalide !", "De rekeningnr. BBAN of IBAN is ongeldig !", "The account nr. BBAN or IBAN is invalid !"), this);
                    return false;
                }
                // The email address is checked only when the row is marked to be sent by email.
                if (Convert.ToBoolean(this.virementTable.Rows[i]["SEND_BY_EMAIL"]))
                {
                    if (!ControlValidator.IsValidCode(this.virementTable.Rows[i]["EMAIL_ADDR"].ToString()))
                    {
                        bm.Position = i;
                        UpdateRowState();
                        _Divers.FocusError(this.maskedTextBox);
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Email invalide !", "Ongeldige Email !", "Éinvalid Email !"), this);
                        return false;
                    }
                }
                if (this.virementTable.Rows[i]["BENEFICIARY_NAME"].ToString().TrimEnd() == "")
                {
                    bm.Position = i;
                    UpdateRowState();
                    _Divers.FocusError(this.nameTextBox);
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Nom du Bénéficiaire manquant !", "Naam van de begunstigde ontbreekt !", "Name of the beneficiary is missing !"), this);
                    return false;
                }
            }
            UpdateRowState();
            // The random check runs once, with the latest effective date, and only when at least
            // one row carried a date later than MinValue.
            if (laatstedatum > DateTime.MinValue)
            {
                _Divers.RunRandomCheck(laatstedatum);
            }
            return true;
        }

        /// <summary>
        /// When the box is blank, it fills in the next VIREMENT document number padded to eight
        /// digits, so 42 becomes "00000042". It uses "00000000" when the query returns null.
        /// Otherwise it cleans the text and writes it back only when the cleaning changed it. The
        /// assignment raises this handler again, but the second pass finds the text unchanged and
        /// stops.
        /// </summary>
        private void ReferenceTextChanged(object sender, EventArgs e)
        {
            if (this.ownerTextBox.Text.Trim() == "")
            {
                DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, Globals.DatabaseNameValue + "bb_doc_type['VIREMENT']");
                if (ds == null)
                {
                    this.ownerTextBox.Text = "00000000";
                }
                else
                {
                    this.ownerTextBox.Text = Convert.ToInt64(ds.Tables[0].Rows[0]["number_value"]).ToString().PadLeft(8, '0');
                }
            }
            else
            {
                string result = MercatorApi.Api.CleanRep(this.ownerTextBox.Text);
                if (this.ownerTextBox.Text != result)
                {
                    this.ownerTextBox.Text = result;
                }
            }
        }

        /// <summary>
        /// Ignored until the form is initialized. The selected code is passed through UnquoteSql
        /// before it goes into the filter on Tables[1]. The first match supplies name, address, zip
        /// and city. When nothing matches, the fields keep their current text.
        /// </summary>
        private void PartnerSelectionChanged(
            object sender,
            EventArgs e)
        {
            if (isInitialized)
            {
                if (this.accountComboBox.SelectedValue != null)
                {
                    DataRow[] result = bankDataSet.Tables[1].Select(string.Format("cd_bank_nr = '{0}'", MercatorApi.Api.UnquoteSql(this.accountComboBox.SelectedValue.ToString())));
                    if (result.Length > 0)
                    {
                        this.nameTextBox.Text = result[0]["name"].ToString();
                        this.addressTextBox2.Text = result[0]["addr1"].ToString();
                        this.zipTextBox.Text = result[0]["cd_zip"].ToString();
                        this.cityTextBox.Text = result[0]["addr2"].ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Looks up the chosen account in Tables[3] and writes the matching name into
        /// CODE_BANK_FROM of the current row. EndCurrentEdit then pushes the change through the
        /// binding.
        /// </summary>
        private void BankSelectionChanged(
            object sender,
            ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            if (isInitialized)
            { 
                if (this.bankComboBox.SelectedValue != null)
                {
                    DataRow[] result = bankDataSet.Tables[3].Select(string.Format("cd_bank_account = '{0}'", MercatorApi.Api.UnquoteSql(this.bankComboBox.SelectedValue.ToString())));
                    if (result.Length > 0)
                    {
                        CurrencyManager cm = (CurrencyManager)this.BindingContext[virementTable];
                        virementTable.Rows[cm.Position]["CODE_BANK_FROM"] = result[0]["name"];
                        this.BindingContext[this.virementTable].EndCurrentEdit();
                    }
                }
            }
        }

        /// <summary>
        /// Does nothing for an empty table. Files are built only after the rows validate and any
        /// pending changes save; a failed save refreshes the row state and stops.
        /// </summary>
        private void OnSave(object sender, EventArgs e)
        {
            if (this.virementTable.Rows.Count == 0)
            {
                return;
            }
            if (ValidateRows())
            {
                if (HasUnsavedChanges())
                {
                    if (!SaveChanges(true))
                    {
                        UpdateRowState();
                        return;
                    }
                }
                // SEPA
                if (Globals.VersionNumber >= 830)
                {
                    if (Globals.ParamsMap["FORMAT_VIREMENTS"] == "SEPA")
                    {
                        if (Globals.ParamsMap["FORMAT_SEPA"] == "XML")
                        {
                            List<XmlFileDescriptor> result = this.BuildVirementXmlFiles2(false);
                            return;
                        }
                    }
                }
                if (Globals.ParamsMap["FORMAT_VIREMENTS"] == "SEPA")
                {
                    this.BuildVirementXmlFiles(false);
                    return;
                }
                // For BVL, version 820 or later with FORMAT_SEPA set to XML builds the XML file
                // list. Any other BVL case falls through to flat files, and other formats build
                // nothing.
                if (Globals.ParamsMap["FORMAT_VIREMENTS"] == "BVL" && Globals.VersionNumber >= 820)
                {
                    // Here the key is checked before it is read, so a missing FORMAT_SEPA simply
                    // leads to the flat-file path.
                    if (Globals.ParamsMap.ContainsKey("FORMAT_SEPA"))
                    {
                        if (Globals.ParamsMap["FORMAT_SEPA"] == "XML")
                        {
                            List<XmlFileDescriptor> c = this.BuildXmlFileList(false);
                            return;
                        }
                    }
                }
                if (Globals.ParamsMap["FORMAT_VIREMENTS"] == "BVL")
                {
                    this.BuildFlatTransferFiles();
                }
            }
        }
        
        #endregion Private Methods
    }
}
