/*
 * Drives record navigation, lookup-based filling, bank selection and the new and delete commands
 * for the domiciliation rows in DomicilTable, which are bound to the form's controls through one
 * CurrencyManager. Navigation methods and the edit commands call PrepareRecordChange, and a false
 * result cancels them; moves and edits end with RefreshRecordState. Picking a module in
 * domicileComboBox runs a search whose result reaches ApplySearchResult through a one-shot timer,
 * which fills bound controls and then writes to the current row. Deletions detach rows and record
 * their keys in deletedIds and ignoredKeys, and HasPendingChanges counts those along with added or
 * modified rows.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using RennoRio.Validators;
using MercatorController;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// The Count guard skips the move on an empty table, but RefreshRecordState still runs so
        /// the form state is updated either way.
        /// </summary>
        private void MoveFirst(object oSender, EventArgs e)
        {
            if (!PrepareRecordChange())
                return;

            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
            if (oCm.Count > 0)
                oCm.Position = 0;
            RefreshRecordState();
        }

        /// <summary>
        /// At position 0 nothing moves, so repeated clicks on the first record leave it in place.
        /// </summary>
        private void MovePrevious(object oSender, EventArgs e)
        {
            if (!PrepareRecordChange())
                return;

            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
            if (oCm.Position > 0)
                oCm.Position--;

            RefreshRecordState();
        }

        /// <summary>
        /// Moves only while not on the last row: with 5 rows, position 4 stays at 4; with no rows,
        /// -1 &lt; -1 is false and nothing moves.
        /// </summary>
        private void MoveNext(object oSender, EventArgs e)
        {
            if (!PrepareRecordChange())
                return;

            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
            if (oCm.Position < oCm.Count - 1)
                oCm.Position++;
            RefreshRecordState();
        }

        /// <summary>
        /// With 3 rows the position becomes 2; an empty table is left alone.
        /// </summary>
        private void MoveLast(object oSender, EventArgs e)
        {
            if (!PrepareRecordChange())
                return;

            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
            if (oCm.Count > 0)
                oCm.Position = oCm.Count - 1;
            RefreshRecordState();
        }

        /// <summary>
        /// Only the values "GEN", "CLI" and "FOU" open a search; each sets the module's Sig object
        /// and a GLOBAL code of 1, 2 or 3 that ApplySearchResult stores in the row. Any other
        /// non-empty value leaves the prompt answer null, so no search runs and the timer delivers
        /// a null result that only resets the combo.
        /// </summary>
        private void OnModuleSelected(object oSender, EventArgs e)
        {
            if (domicileComboBox.SelectedValue != null)
            {
                if (domicileComboBox.SelectedValue.ToString() != "")
                {
                    string sLetter = domicileComboBox.SelectedValue.ToString();
                    string sSearchValue = null;
                    string sSearchColumn = null;
                    int iIsGlobal = -1;
                    SigBase _oSig = null;

                    if (sLetter == "GEN")
                    {
                        _oSig = _SigsStatic.SigByModule(_SigEnum.GEN);
                        sSearchValue = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Recherche d'un compte", "Rechercher un compte", "Rechercher un compte"), "", true, 25, true);
                        sSearchColumn = "Name";
                        iIsGlobal = 1;
                    }
                    else if (sLetter == "CLI")
                    {
                        _oSig = _SigsStatic.SigByModule(_SigEnum.CLI);
                        sSearchValue = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Recherche d'un client", "Rechercher un client", "Rechercher un client"), "", true, 25, true);
                        sSearchColumn = "";
                        iIsGlobal = 2;
                    }
                    else if (sLetter == "FOU")
                    {
                        _oSig = _SigsStatic.SigByModule(_SigEnum.FOU);
                        sSearchValue = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Recherche d'un fournisseur", "Rechercher un fournisseur", "Rechercher un fournisseur"), "", true, 25, true);
                        sSearchColumn = "";
                        iIsGlobal = 3;
                    }

                    DataRow rSearchResult = null;
                    // A null answer from the prompt skips the search and leaves the result null.
                    if (sSearchValue != null)
                        rSearchResult = _oSig.Search(sSearchValue, sSearchColumn, this);

                    // N'appelle pas directement ApplySearchResult : l'appel
                    // doit être fait APRES l'affichage du formulaire de recherche
                    new TimerOneShot(ApplySearchResult, new object[] { _oSig, iIsGlobal, rSearchResult });
                    return;
                }
            }
        }

        /// <summary>
        /// Unpacks the timer's Tag in the order OnModuleSelected built it: Sig object, GLOBAL code,
        /// found row. Controls are filled from the found row first, EndCurrentEdit pushes them into
        /// the bound row, and only then are GLOBAL and FULLKEY written directly to the row.
        /// </summary>
        private void ApplySearchResult(object sender        /* TimerOneShot instance */, EventArgs e)
        {
            TimerOneShot oT = (TimerOneShot)sender;
            object[] s = (object[])oT.Tag;
            SigBase _oSig = (SigBase)s[0];
            int iIsGlobal = Convert.ToInt32(s[1]);
            DataRow rSearchResult = (DataRow)s[2];
            if (rSearchResult != null)
            {
                CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
                DataRow rCurrent = ((DataRowView)oCm.Current).Row;

                // Name-like values are cut with Api.Left to each text box's MaxLength so they fit
                // the control.
                codeTextBox.Text = Api.Left(rSearchResult["JOURNAL"].ToString(), codeTextBox.MaxLength);
                bicMaskedBox.Text = rSearchResult["BBAN"].ToString();
                addressBox.Text = Api.Left(rSearchResult["NAME"].ToString(), addressBox.MaxLength);
                dateBox.Value = Convert.ToDateTime(rSearchResult["DATE_FROM"]);
                activeCheckBox.Checked = Convert.ToBoolean(rSearchResult["IS_GLOBAL"]);

                // Optional columns carry the module's Letter1 prefix and are read only when the
                // module's FieldList has them. The VAT number is copied only when it is neither
                // empty nor "0", and in that case the IBAN and BBAN boxes are cleared.
                if (_oSig.FieldList.ContainsKey(_oSig.Letter1 + "TVA_NUM"))
                {
                    if (rSearchResult[_oSig.Letter1 + "TVA_NUM"].ToString() != "")
                    {
                        if (rSearchResult[_oSig.Letter1 + "TVA_NUM"].ToString() != "0")
                        {
                            accountMaskedTextBox.Text = rSearchResult[_oSig.Letter1 + "TVA_NUM"].ToString();
                            ibanTextBox.Text = "";
                            bbanTextBox.Text = "";
                        }
                    }
                }
                
                if (_oSig.FieldList.ContainsKey(_oSig.Letter1 + "LANGUE"))
                {
                    languageComboBox.SelectedValue = rSearchResult[_oSig.Letter1 + "LANGUE"];
                }

                if (_oSig.FieldList.ContainsKey(_oSig.Letter1 + "PAYS"))
                {
                    // The country is copied only while extraTextBox is visible.
                    if (extraTextBox.Visible)
                    {
                        extraTextBox.Text = rSearchResult[_oSig.Letter1 + "PAYS"].ToString();
                    }
                }

                // Need to commit search results before changing other controls.
                this.BindingContext[DomicilTable].EndCurrentEdit();

                // The row is taken before EndCurrentEdit, so the values land on the record that
                // was current when the search result arrived.
                rCurrent["GLOBAL"] = iIsGlobal;
                rCurrent["FULLKEY"] = rSearchResult[_oSig.Letter1 + "FULLKEY"];

            }
            // Runs whether or not a row was found, leaving the combo on the empty value that
            // OnModuleSelected ignores.
            domicileComboBox.SelectedValue = "";
        }

        /// <summary>
        /// Acts only while isCurrentRecordLoaded, so values set during loading do not trigger it.
        /// The selected value is matched against the BBAN column of dataSet.Tables[1], and the
        /// first match's DisplayMember column is shown; with no match the name box keeps its text.
        /// </summary>
        private void OnBankSelectionChanged(object sender, EventArgs e)
        {
            if (isCurrentRecordLoaded)
            {
                if (bankComboBox.SelectedValue != null)
                {
                    if (bankComboBox.SelectedValue.ToString() != "")
                    {
                        // The selected value passes through Api.UnquoteSql before it is placed
                        // inside the quoted filter expression.
                        DataRow[] oRows = dataSet.Tables[1].Select(string.Format("BBAN='{0}'", Api.UnquoteSql(bankComboBox.SelectedValue.ToString())));
                        if (oRows.Length > 0)
                        {
                            bankNameTextBox.Text = oRows[0][bankComboBox.DisplayMember].ToString();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same BBAN lookup as OnBankSelectionChanged, then stores RIB1 on the current row
        /// and commits the binding.
        /// </summary>
        private void OnBankCodeCommitted(object sender, RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
        {
            if (isCurrentRecordLoaded)
            {
                if (bankComboBox.SelectedValue != null)
                {
                    if (bankComboBox.SelectedValue.ToString() != "")
                    {
                        DataRow[] oRows = dataSet.Tables[1].Select(string.Format("BBAN='{0}'", Api.UnquoteSql(bankComboBox.SelectedValue.ToString())));
                        if (oRows.Length > 0)
                        {
                            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
                            DataRow rJournal = ((DataRowView)oCm.Current).Row;

                            // With IBAN_COUNTRY "BE" and a value whose check digit validates, RIB1
                            // gets the IBAN built by xIbanFromBban; otherwise the raw selected
                            // value is stored.
                            if (Globals.ParamsMap["IBAN_COUNTRY"] == "BE")
                            {
                                if (ControlValidator.HasValidCheckDigit(bankComboBox.SelectedValue.ToString()))
                                    Api.SmartReplace(rJournal, "RIB1", xFunctions.xIbanFromBban(bankComboBox.SelectedValue.ToString()));
                                else
                                    Api.SmartReplace(rJournal, "RIB1", bankComboBox.SelectedValue);
                            }
                            else
                                Api.SmartReplace(rJournal, "RIB1", bankComboBox.SelectedValue);
                            this.BindingContext[DomicilTable].EndCurrentEdit();   // Bind  -->  Datasource
                        }
                    }
                }
            }
        }

        #region IEditMenu

        /// <summary>
        /// Guards run in order: historic view, PrepareRecordChange, then configButton must be
        /// enabled. The new code comes from the first cell of the stored procedure's first table,
        /// padded to eight digits.
        /// </summary>
        public void EditMenuNew()
        {
            if (IsHistoric)
                return;

            if (!PrepareRecordChange())
                return;

            if (!configButton.Enabled)
                return;

            DataSet NewCodeDataset = Api.Zselect(Globals.RepDataValue, Globals.DatabaseNameValue + "xSP_NewCodeCBCOL");
            // A null dataset from the stored procedure cancels the creation before any row exists.
            if (NewCodeDataset == null) return;

            CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
            DataRow rNew = DomicilTable.NewRow();
            // The row content is reset first so the defaults below are the only values set.
            Api.DataRowResetContent(rNew);
            // Both columns receive today's date, with no time part.
            rNew["WHOCREATED"] = System.DateTime.Today;    // today
            rNew["WHOMODIFIED"] = System.DateTime.Today;   // today
            rNew["DATE_FROM"] = new DateTime(1900, 01, 01);
            rNew["JOURNAL"] = Globals.ParamsMap["ENT_NAME"];
            rNew["NAME3"] = Globals.ParamsMap["ENT_ADRESS"];
            // Example: a returned value of 42 becomes "00000042".
            rNew["JOURNALNAME"] = Convert.ToInt64(NewCodeDataset.Tables[0].Rows[0][0]).ToString().PadLeft(8, '0');
            // Bank values are inherited from the current record; on an empty table they come from
            // the first row of dataSet.Tables[1], which must then hold at least one row.
            if (DomicilTable.Rows.Count > 0)
            {
                rNew["BBAN"] = ((DataRowView)oCm.Current)["BBAN"];
                rNew["IBAN"] = ((DataRowView)oCm.Current)["IBAN"];
            }
            else
            {
                rNew["BBAN"] = dataSet.Tables[1].Rows[0]["BBAN"];
                rNew["IBAN"] = dataSet.Tables[1].Rows[0]["IBAN"];
            }

            // Same RIB1 rule as OnBankCodeCommitted, applied to the IBAN column of the new row.
            if (Globals.ParamsMap["IBAN_COUNTRY"] == "BE")
            {
                if (ControlValidator.HasValidCheckDigit(rNew["IBAN"].ToString()))
                    rNew["RIB1"] = xFunctions.xIbanFromBban(rNew["IBAN"].ToString());
                else
                    rNew["RIB1"] = rNew["IBAN"];
            }
            else
                rNew["RIB1"] = rNew["IBAN"];

            DomicilTable.Rows.Add(rNew);
            // The first row needs BindControls because the controls are unbound while the table is
            // empty (EditMenuDelete clears them after removing the last row); otherwise the
            // position moves to the last entry, where the appended row is expected.
            if (DomicilTable.Rows.Count == 1)
            {
                BindControls();
            }
            else
            {
                oCm.Position = oCm.Count - 1;
            }

            RefreshRecordState();
        }

        /// <summary>
        /// Guards match EditMenuNew, plus an empty-table check, and a general confirmation comes
        /// before the row-specific one in ConfirmDeleteRow.
        /// </summary>
        public void EditMenuDelete()
        {
            if (IsHistoric)
                return;

            if (DomicilTable.Rows.Count == 0)
                return;

            if (!PrepareRecordChange())
                return;

            if (!configButton.Enabled)
                return;

            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Etes vous certain de vouloir supprimer cette enregistrement ?", "Etes vous certain de vouloir supprimer cette enregistrement ?", "Weet u zeker dat u dit record wilt verwijderen ?")))
                return;

            if (DomicilTable.Rows.Count == 1)
            {
                if (!ConfirmDeleteRow(DomicilTable.Rows[0]))
                    return;
                // Bindings are cleared only after the last row has been removed, leaving nothing
                // bound for the controls to show.
                ClearBindings();
            }
            else
            {
                CurrencyManager oCm = (CurrencyManager)BindingContext[DomicilTable];
                DataRow rCurrent = ((DataRowView)oCm.Current).Row;

                // The position moves to a neighbour before the removal so the binding is never
                // left on the row being deleted. The row was taken before the move, so it is
                // still the one removed.
                if (oCm.Position > 0)
                    oCm.Position--;
                else
                    oCm.Position++;

                // If ConfirmDeleteRow declines, the position has already moved to the neighbour
                // and stays there, and RefreshRecordState is skipped.
                if (!ConfirmDeleteRow(rCurrent))
                    return;
            }
            RefreshRecordState();
        }

        /// <summary>
        /// Returns false when the user cancels, true once the row is removed. Rows.Remove detaches
        /// the row instead of marking it Deleted, so the table keeps no trace of it and deletedIds
        /// is what carries the deletion to HasPendingChanges.
        /// </summary>
        private bool ConfirmDeleteRow(DataRow row)
        {
            // Save ID for delete.
            if (row["JOURNAL"].ToString() != "")
            {

                string bban = "";
                // The row's IBAN is looked up in the BBAN column of the bank table; a non-empty
                // NUMCOMPTE there means the domiciliation is linked to an account.
                DataRow[] oRows = dataSet.Tables[1].Select(string.Format("BBAN='{0}'", Api.UnquoteSql(row["IBAN"].ToString())));
                if (oRows.Length > 0)
                {
                    bban = oRows[0]["NUMCOMPTE"].ToString();
                }
                if (bban != "")
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Cette domiciliation est liée à un compte, voulez-vous la supprimer ?\r\n(Attention la domiciliation ne sera pas supprimée dans les écritures déjà tapées.)", "Cette domiciliation est liée à un compte, voulez-vous la supprimer ?\r\n(Attention la domiciliation ne sera pas supprimée dans les écritures déjà tapées.)", "Deze bankdomiciliëring is verbonden met een rekening, wilt u het verwijderen?\r\n(Opmerking: bankdomiciliëring wordt niet verwijderd in de bestaande markeringen.)")))
                        return false;
                }

                else
                {
                    int iRetour = Dialogs.Answer3Buttons(
                       _Divers.Iif_langue(Globals.Langue, "Etes vous certain de vouloir supprimer cette domiciliation ?", "Etes vous certain de vouloir supprimer cette domiciliation ?", "Weet u zeker dat u dit record wilt verwijderen betalingswijzen ?"),
                       MercatorApi.Api.Iif_langue(Globals.Langue, 2),
                       MercatorApi.Api.Iif_langue(Globals.Langue, 3),
                       MercatorApi.Api.Iif_langue(Globals.Langue, 1));
                    // Answer 3 cancels; answer 1 also records the JOURNAL value in ignoredKeys;
                    // any other answer deletes without recording it.
                    if (iRetour == 3) return false;
                    if (iRetour == 1) ignoredKeys.Add(row["JOURNAL"].ToString());
                }
            }

            string sIntPrimaryKey = "";
            // The key is recorded only when transportmodecode is neither DBNull nor empty, so rows
            // without a stored key add nothing to deletedIds.
            if (row["transportmodecode"] != System.DBNull.Value)
                sIntPrimaryKey = row["transportmodecode"].ToString();
            if (sIntPrimaryKey != "")
                deletedIds.Add(sIntPrimaryKey);


            // Removing
            DomicilTable.Rows.Remove(row);
            return true;
        }


        #endregion IEdit

        /// <summary>
        /// Formatting runs only while isCurrentRecordLoaded, so control validation during loading
        /// leaves values untouched.
        /// </summary>
        private void OnValidating(object oSender, EventArgs e)
        {
            if (isCurrentRecordLoaded)
            {
                ControlValidator.FormatIbanWithBic(oSender, e);
            }
        }

        /// <summary>
        /// Returns false while loading, in historic view, or when confirmButton is disabled,
        /// whatever the table holds. A recorded deletion counts as a change before the table is
        /// examined.
        /// </summary>
        private bool HasPendingChanges()
        {
            if (isLoading || IsHistoric || !confirmButton.Enabled) return false;

            if (deletedIds.Count > 0) return true;

            bool bModif = false;
            if (DomicilTable == null) return false;

            // Pending control edits are committed first so they appear in the row's RowState; the
            // loop then stops at the first Added or Modified row.
            this.BindingContext[DomicilTable].EndCurrentEdit();

            foreach (DataRow row in DomicilTable.Rows)
            {
                if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                {
                    bModif = true;
                    break;
                }
            }
            return bModif;
        }
    }
}
