/*
 * Moves the loaded billing document into another journal of the same document type and re-creates
 * it there as a new document. It first checks the engine state, the form permission and the target
 * journal, then raises a cancellable before-transform event. It queries the target journal's
 * sequence row, merges it into SEQUENC and captures key footer (PIEDS) values before
 * InitializeBilling runs. Depending on the original reference and the common-account option, it
 * rewrites the validation trail, payment slots and installment amounts. Finally it points every
 * line at the new journal, resets payments through the form or recomputes amounts, and raises the
 * after-transform event.
 */
using System;
using System.Data;
using System.Globalization;
using MercatorApi;
using RennoRio.Engine.Gescom.Tools;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine
    {
        #region Equal
        /// <summary>
        /// Returns true only when the move completes. Some false exits set lastError; the
        /// same-journal, cancelled-event and cancelled-prompt exits do not. newJournal must not be
        /// null, because TrimEnd is called on it.
        /// </summary>
        public bool TransformEqual(string newJournal)
        {
            // Error state is cleared first, so a failed call reports only its own reason.
            lastError = null;
            hasError = false;
            // The line and footer tables are looked up by name with the typeVa value as suffix;
            // SEQUENC must also be present.
            if (WorkingData == null || !WorkingData.Tables.Contains("!LIGNES" + typeVa.ToString()) || !WorkingData.Tables.Contains("!PIEDS" + typeVa.ToString()) || !WorkingData.Tables.Contains("!SEQUENC"))
            {
                lastError = "Données incomplètes pour la transformation";
                return false;
            }
            if (isClosed)
            {
                lastError = "Impossible de transformer un document en cours de création";
                return false;
            }
            if (isReadOnly)
            {
                lastError = "Impossible de transformer un document en cours de modification";
                return false;
            }
            // The permission check depends on the form's transformer control being enabled;
            // without a form it is skipped.
            if (this.billingForm != null)
            {
                if (!this.billingForm.transformer.Enabled)
                {
                    lastError = "Vous n'avez pas les autorisations pour transformer ce document";
                    return false;
                }
            }

            // Trailing spaces are trimmed so that "AB " and "AB" compare equal; moving to the
            // current journal returns false without an error.
            newJournal = newJournal.TrimEnd();
            if (newJournal == PIEDS[Lib.JOURNAL].ToString())
                return false;

            // Handlers can set CancelTransform to abort the move; nothing has been changed at that
            // point.
            BeforeTransformEventArgs eventArgs = new BeforeTransformEventArgs(TransformDirection.Equal, newJournal);
            RaiseBeforeTransform(eventArgs);
            if (eventArgs.CancelTransform)
                return false;

            string sql;
            // The WEB option selects the GESCOMWEB table instead of GESCOM; the rest of the query
            // text comes from the string table.
            if (!Globals.OptionsValue.Contains("WEB"))
                sql = "SELECT TYPE,NDEC FROM GESCOM WHERE COMMENT = '";
            else
                sql = "SELECT TYPE,NDEC FROM GESCOMWEB WHERE COMMENT = '";
            // Single quotes in the user code are doubled so the code stays inside its SQL string
            // literal.
            sql += Resources2.StringTable.GetString(256632) + string.Format(Resources2.StringTable.GetString(256701), Globals.CurrentUser[Lib.CODE].ToString().Replace("'", "''"));
            // These optional filters are appended only when the parameter or the user field is
            // non-empty.
            if (Globals.ParamsMap[Resources2.StringTable.GetString(24077)] != "")
                sql += Resources2.StringTable.GetString(256766) + Globals.ParamsMap[Resources2.StringTable.GetString(24077)] + Resources2.StringTable.GetString(16911);
            if (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() != "")
                sql += Resources2.StringTable.GetString(24320) + Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() + Resources2.StringTable.GetString(24373);

            if (this.typeVa == Billing.TypeVAEnum.Sale)
                RennoRio.Forms.Param.ParamSequencesForm.AppendSuffix(ref sql);

            // A fixed moment, when set, replaces the clock; the same d feeds the closing-date
            // filter and the DATE written later.
            DateTime d = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
            AppendClosingDate(ref sql, d.Date);

            // The journal value is bound as a parameter named "@" plus the journal column name
            // rather than concatenated into the text.
            MercatorSqlParam param = new MercatorSqlParam("@" + Lib.JOURNAL, newJournal, SqlDbType.Char);
            DataSet DS = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, param);
            // A null DataSet means the query failed; the API's own error text is used when
            // available, otherwise a generic message.
            if (DS == null)
            {
                lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError()) ? "Récupération du journal" : MercatorApi.Api.GetLastError();
                return false;
            }
            MercatorApi.Api.TrimEndDataSet(DS);

            // With no matching row Td becomes 0, so the target journal is compared as type 0; for
            // example, a missing journal against a document of Type 3 is rejected.
            int Td = DS.Tables[0].Rows.Count == 0 ? 0 : Convert.ToInt32(DS.Tables[0].Rows[0][Lib.W_TYPE]);
            if (Td != Type)
            {
                lastError = _Divers.Iif_langue(Globals.Langue, "Le journal n'est pas de même type", "Type don't match", "Type don't match");
                // The stop dialog is shown only when a form is attached; otherwise the caller
                // relies on lastError.
                if (billingForm != null)
                    Dialogs.Stop(lastError);
                return false;
            }
            if (!isNew)
            {
                // When the common-account option "C" plus the document type is "O", an existing
                // document must still match the journals' common account.
                if (Globals.ParamsMap.ContainsKey("C" + typeVa.ToString()))
                {
                    if (Globals.ParamsMap["C" + typeVa.ToString()] == "O")
                    {
                        // IsUnchanged(true) decides whether the existing document still agrees
                        // with the common account.
                        if (!IsUnchanged(true))
                        {
                            lastError = _Divers.Iif_langue(Globals.Langue, "Le compte du document ne correspond pas au compte commun des journaux",
                                                            "Le compte du document ne correspond pas au compte commun des journaux", "");
                            return false;
                        }
                    }
                }
            }
            // varMali stays 0 unless a deduction is asked for; it is used later to split the
            // advance.
            double varMali = 0.0;
            // The prompt runs only for Type 3 with a second footer and an advance column, and only
            // when the advance rounds to non-zero at NDec decimals.
            if (PIEDS2 != null && this.Type == 3)
            {
                if (PIEDS.Table.Columns.Contains(Lib.c0EchCptDev))
                {
                    double acpt = Convert.ToDouble(PIEDS[Lib.c0EchCptDev]);
                    if (Math.Round(acpt, this.NDec) != 0)
                    {
                        varMali = AskInstallment(BillingEngine.AskingInstallmentEventArgs.AskingInstallmentEnum.Deduct,
                            _Divers.Iif_langue(Globals.Langue, "Déduction d'un acompte", "Deduct Advance Payment", "Deduct Advance Payment") +
                                  " Montant souhaité avant déduction de l'acompte: " +
                                  MercatorApi.Api.Transform(acpt, this.DisplayFormat) + Resources2.StringTable.GetString(16911), acpt, this.DisplayFormat);
                        // Double.MinValue signals that the prompt was cancelled.
                        if (varMali == Double.MinValue)
                            return false;
                        // The entered amount may not exceed the advance: with an advance of 100,
                        // entering 120 gives 20 > 0 and is rejected, while entering 80 gives -20
                        // and passes.
                        if (Math.Round(varMali - acpt, this.NDec) > 0)
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                "L'acompte doit être inférieur au montant HT du document",
                                "Advance payment must be less then the total amount of the current document",
                                "Advance payment must be less then the total amount of the current document"));
                            return false;
                        }
                    }
                }
            }
            // These values are read before InitializeBilling runs, so the later steps use what the
            // document held in its original journal.
            int iTypeCreation = Type;

            string docNumber = PIEDS[Lib.JOURNAL].ToString();
            string clientNumber = PIEDS[Lib.TIERS].ToString();
            long lastValidationId = Convert.ToInt64(PIEDS[Lib.REFERENCE]);
            DateTime validationInitiatedDate = Convert.ToDateTime(PIEDS[Lib.DATE]);
            string documentCurrency = PIEDS[Lib.DEVISE].ToString();
            int paymentTermCode = Convert.ToInt32(PIEDS[Lib.c0MONTPR]);
            double amountWithoutTax = Convert.ToDouble(PIEDS[Lib.c0HT]);
            double displayPriceUTI = Convert.ToDouble(PIEDS[Lib.c0HTUTI]);
            string allocationCode = PIEDS[Lib.c0AFFECTATION].ToString();
            bool hadDiscount = false;
            if (iTypeCreation == 3)
            {
                if (PIEDS.Table.Columns.Contains(Lib.c1Displayabbreviation))
                    hadDiscount = Convert.ToBoolean(PIEDS[Lib.c1Displayabbreviation]);
            }

            // The lot sub-engine's document lock is released before the document is reinitialized.
            if (this.LotSubEngine != null)
                this.LotSubEngine.ReleaseDocLock();

            // After the merge, SEQUENC carries the target journal's settings, including the
            // allocation code compared further down.
            MercatorApi.Api.DataRowMerge(SEQUENC, DS.Tables[0].Rows[0]);
            // DS must hold a second result table whose first cell converts to bool; it sets
            // cashAccessControl, which later decides whether the date and payment-term columns are
            // unlocked before being written.
            cashAccessControl = Convert.ToBoolean(DS.Tables[1].Rows[0][0]);
            // isNew is saved here because InitializeBilling runs next; the saved value decides the
            // final lock.
            bool oldEqual = isNew;
            // The new edition identifier is also written into the TIERS column of every line.
            string idEdition = MercatorApi.Api.Ident();
            InitializeBilling(true, true, new BillingDocDescriptor(typeVa, iTypeCreation, idEdition, newJournal, 0));
            AutoNumbering = true;
            PIEDS[Lib.M_USER] = Globals.UserIdValue;
            userName = Globals.CurrentUser[Lib.NUM_ADR].ToString();
            // The discount flag is cleared on the new document, but hadDiscount keeps the old
            // value for the installment copies below.
            if (hadDiscount)
                PIEDS[Lib.c1Displayabbreviation] = false;
            // This block runs only when the original document had a non-zero reference.
            if (lastValidationId != 0)
            {
                if (Globals.ParamsMap.ContainsKey("C" + typeVa.ToString()) && Globals.ParamsMap["C" + typeVa.ToString()] == "O"
                    && (iTypeCreation == 3 || iTypeCreation == 2))
                {
                    // When cashAccessControl is set the DATE column is read-only; it is unlocked
                    // just long enough for this write and then locked again.
                    if (cashAccessControl)
                        PIEDS.Table.Columns[Lib.DATE].ReadOnly = false;
                    PIEDS[Lib.DATE] = d.Date;
                    if (cashAccessControl)
                        PIEDS.Table.Columns[Lib.DATE].ReadOnly = true;
                    // The validation date is formatted with invariant culture, so the stored text
                    // does not depend on the machine locale.
                    PIEDS[Lib.M_VALID_DATE] = d.ToString(DataStruct.MODIFIED_DATE_FORMAT, DateTimeFormatInfo.InvariantInfo);
                    // Appends one trail entry: type digit, journal padded to 5, reference
                    // left-padded to 10, then a space. For example, type 3, journal "VE" and
                    // reference 42 give "3VE   " followed by "        42 ".
                    PIEDS[Lib.M_VALID_USER] = PIEDS[Lib.M_VALID_USER].ToString() + iTypeCreation.ToString() + docNumber.PadRight(5) +
                        lastValidationId.ToString().PadLeft(10) + " ";
                    // The web copy entry follows the same layout, with the client number padded to
                    // 10 inserted after the type digit.
                    if (PIEDS.Table.Columns.Contains(Lib.c1GESCOMWEBCOPIE))
                        PIEDS[Lib.c1GESCOMWEBCOPIE] = PIEDS[Lib.c1GESCOMWEBCOPIE].ToString() + iTypeCreation.ToString() + clientNumber.PadRight(10) + docNumber.PadRight(5) +
                            lastValidationId.ToString().PadLeft(10) + " ";

                    // The line count is raised by one.
                    PIEDS[Lib.c0NBRLIGNES] = (Convert.ToInt32(PIEDS[Lib.c0NBRLIGNES]) + 1);
                    PIEDS[Lib.c0MONTPR] = 0;
                    // All nine payment slots are zeroed together with their counts and rates.
                    for (int k = 1; k <= 9; k++)
                    {
                        string ak = k.ToString();
                        PIEDS[Lib.c0MONTPARR + ak] = 0;
                        PIEDS[Lib.c0NPR + ak] = 0;
                        PIEDS[Lib.c0TXREM + ak] = 0;
                    }
                    PIEDS[Lib.c0MONTFPR] = 0;

                    MercatorPayTerm.PayTerm.SetPiedToEmpty(this.PIEDS);

                    if (cashAccessControl)
                        PIEDS.Table.Columns[Lib.c0CODECHEANCE].ReadOnly = false;
                    // The cash drawer value becomes the due-date code, using the same unlock and
                    // relock step as DATE.
                    PIEDS[Lib.c0CODECHEANCE] = Globals.CashDrawerValue;
                    if (cashAccessControl)
                        PIEDS.Table.Columns[Lib.c0CODECHEANCE].ReadOnly = true;
                    PIEDS[Lib.c0TXBPR] = 0;

                    if (PIEDS.Table.Columns.Contains(Lib.c1Nbdaytopayfordeposit))
                        PIEDS[Lib.c1Nbdaytopayfordeposit] = 0;

                    PIEDS[Lib.HORS_REMISE] = false;
                    PIEDS[Lib.c0VenteEmp] = false;
                    PIEDS[Lib.c0HT] = 0;
                    PIEDS[Lib.c0HTUTI] = 0;
                    // Exactly one of the following branches sets the fee amounts, chosen by the
                    // original type, the payment term and whether the advance column exists.
                    if (iTypeCreation == 3 && paymentTermCode == 0 && !PIEDS.Table.Columns.Contains(Lib.c0EchCptDev))
                    {
                        // The fee amount is the old HT plus any amortised amount; for example, HT
                        // 200 plus 50 gives 250, rounded to DEC_DEV_B.
                        PIEDS[Lib.c0MONTFRAIS] = Math.Round(amountWithoutTax + (PIEDS.Table.Columns.Contains(Lib.c0ECHAMORT) ? Convert.ToDouble(PIEDS[Lib.c0ECHAMORT]) : 0), Globals.DEC_DEV_B);
                        PIEDS[Lib.c0MONTFRAISUTI] = Math.Round(displayPriceUTI + (PIEDS.Table.Columns.Contains(Lib.c0ECHAMORUTI) ? Convert.ToDouble(PIEDS[Lib.c0ECHAMORUTI]) : 0), this.NDec);
                        if (this.AutoInstallmentAvaible && hadDiscount)
                        {
                            PIEDS[Lib.c1AcptCptDev] = PIEDS[Lib.c0MONTFRAIS];
                            PIEDS[Lib.c1AcptCpt] = PIEDS[Lib.c0MONTFRAISUTI];
                        }
                    }
                    else if (iTypeCreation == 3 && PIEDS.Table.Columns.Contains(Lib.c0EchCptDev))
                    {
                        // The amount entered at the prompt becomes the fee; for example, varMali
                        // 80 with Conversion 1.1 gives 88 in one currency and 80 in the other.
                        PIEDS[Lib.c0MONTFRAIS] = Math.Round(varMali * Conversion, Globals.DEC_DEV_B);
                        PIEDS[Lib.c0MONTFRAISUTI] = Math.Round(varMali, this.NDec);
                        if (this.AutoInstallmentAvaible)
                        {
                            if (hadDiscount)
                            {
                                PIEDS[Lib.c1AcptCptDev] = PIEDS[Lib.c0MONTFRAIS];
                                PIEDS[Lib.c1AcptCpt] = PIEDS[Lib.c0MONTFRAISUTI];
                            }
                        }
                        if (PIEDS2 != null)
                        {
                            // The second footer keeps the remainder of the advance: 100 minus 80
                            // leaves 20, and the converted advance is recomputed from that new
                            // value.
                            PIEDS2[0][Lib.c0EchCptDev] = Math.Round(Convert.ToDouble(PIEDS2[0][Lib.c0EchCptDev]) - varMali, this.NDec);
                            PIEDS2[0][Lib.c0EcheanceAcompte] = Math.Round(Convert.ToDouble(PIEDS2[0][Lib.c0EchCptDev]) * Conversion, Globals.DEC_DEV_B);
                        }
                    }
                    else if (iTypeCreation == 2 && paymentTermCode == 0)
                    {
                        // With no payment term, the old HT is added to the existing fee amounts
                        // instead of replacing them.
                        PIEDS[Lib.c0MONTFRAIS] = Math.Round(Convert.ToDouble(PIEDS[Lib.c0MONTFRAIS]) + amountWithoutTax, Globals.DEC_DEV_B);
                        PIEDS[Lib.c0MONTFRAISUTI] = Math.Round(Convert.ToDouble(PIEDS[Lib.c0MONTFRAISUTI]) + displayPriceUTI, this.NDec);
                    }
                    else if (iTypeCreation == 2 && paymentTermCode != 0)
                    {
                        PIEDS[Lib.c0MONTFRAIS] = 0;
                        PIEDS[Lib.c0MONTFRAISUTI] = 0;
                    }

                    if (iTypeCreation == 3 || iTypeCreation == 2)
                    {
                        PIEDS[Lib.c0HT] = 0;
                        PIEDS[Lib.c0HTUTI] = 0;
                    }
                }
                else
                {
                    // In this branch the second-footer lines are cleared and its payment slots are
                    // zeroed.
                    if (LIGNES2 != null) LIGNES2.Clear();

                    if (this.PIEDS2 != null)
                    {
                        for (int k = 1; k <= 9; k++)
                        {
                            string sk = k.ToString();
                            this.PIEDS2[0][Lib.c0MONTPARR + sk] = 0;
                            this.PIEDS2[0][Lib.c0NPR + sk] = 0;
                            this.PIEDS2[0][Lib.c0TXREM + sk] = 0;
                        }
                        this.PIEDS2[0][Lib.c0MONTFPR] = 0;
                    }
                }
            }
            this.IsNew2 = false;

            // The reference is reset to 0 for the new document.
            PIEDS[Lib.REFERENCE] = 0;

            //Conditions de paiement obtenues à partir du journal d'origine
            if (SEQUENC[Lib.c0AFFECTATION].ToString() != allocationCode)
            {
                // When lots or serial numbers block the change, a warning is shown, the original
                // allocation code is kept and the move still continues.
                if (!MercatorApi.Api.IsWeb && LotsRequired && lotEngine.HasLots)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                        "Attention, vous ne pouvez pas transformer une facture comportant des lots prenant en compte les tarifs dégressifs par lots",
                        "Invalid operation: the current master document contains price list agreements on batches that influence the temporary unit price!",
                        "Invalid operation: the current master document contains price list agreements on batches that influence the temporary unit price!"));
                }
                else if (!MercatorApi.Api.IsWeb && Globals.ParamsMap["F"] == "O" && SerialsRequired && SerialEngine.HasSerials)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                        "Attention, vous ne pouvez pas transformer une facture comportant des numéros de série avec les conditions de paiement du journal d'origine",
                        "Attention, vous ne pouvez pas transformer une facture comportant des numéros de série avec les conditions de paiement du journal d'origine",
                        "Attention, vous ne pouvez pas transformer une facture comportant des numéros de série avec les conditions de paiement du journal d'origine"));
                }
                else
                {
                    PIEDS[Lib.c0AFFECTATION] = SEQUENC[Lib.c0AFFECTATION];
                }
            }

            // Every line is re-attached to the new edition, the new journal and a zero reference.
            foreach (DataRow row in LIGNES.Rows)
            {
                row[Lib.TIERS] = idEdition;
                row[Lib.JOURNAL] = newJournal;
                row[Lib.REFERENCE] = 0;
            }

            if (this.billingForm != null)
            {
                // With a form, payments are reinitialized; if none result, the slots and HT are
                // zeroed before EndInitPayments.
                this.billingForm.InitPayments();
                this.billingForm.NewValueFromOrigine = false;
                if (this.billingForm.Payments == null)
                {
                    for (int k = 1; k <= 9; k++)
                    {
                        string sk = k.ToString();
                        PIEDS[Lib.c0MONTPARR + sk] = 0;
                        PIEDS[Lib.c0NPR + sk] = 0;
                        PIEDS[Lib.c0TXREM + sk] = 0;
                    }
                    PIEDS[Lib.c0MONTFPR] = 0;
                    PIEDS[Lib.c0HT] = 0;
                    PIEDS[Lib.c0HTUTI] = 0;
                    this.billingForm.EndInitPayments();
                }
                else
                {
                    // This applies only when there was no prior reference and the target type is
                    // above 1. HT is zeroed when the first bonus amount rounds to 0 at 5 decimals,
                    // and payments are then recomputed.
                    if (lastValidationId == 0 && Td > 1)
                    {
                        if (Math.Round(Convert.ToDouble(SEQUENC[Lib.c1Bonifamont1]), 5) == 0)
                        {
                            PIEDS[Lib.c0HT] = 0;
                            PIEDS[Lib.c0HTUTI] = 0;
                        }
                        this.billingForm.Payments.NewValuesFromModifiedColumn();
                    }
                }
            }
            else
                UpdateAmounts();

            // Lock only if the document was not already new before the move; isNew is
            // saved before InitializeBilling changes the state.
            if (!oldEqual)
                IsLocked = true;

            // The after-transform event is raised only on this successful path.
            RaiseAfterTransform(TransformDirection.Equal);
            return true;
        }
        #endregion
    }
}
