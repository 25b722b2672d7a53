/*
 * Converts the loaded billing document upward into a document of a lower type number in another
 * journal, reusing the same data rows in place. It first runs guard checks that set lastError and
 * return false, then raises a cancellable before-transform event and queries the target journal.
 * When every check passes, it snapshots the old footer values, re-initializes the engine on the
 * new journal, and re-points every line to the new identifier. If the source had a number, it also
 * appends a history trail and resets the footer totals and settlement fields. Callers read
 * lastError after a false return; a true return means the engine now holds the unsaved transformed
 * document.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Windows.Forms;
using MercatorController;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Param;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using Control = System.Windows.Forms.Control;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        /// <summary>
        ///     Upward transformation of a document
        /// </summary>
        /// <param name="newJournal">Journal of the transformed document</param>
        public bool TransformUp(string newJournal)
        {
            // Clear the error state first so a stale message from an earlier call is never
            // reported for this one.
            lastError = null;
            hasError = false;

            // check if PIEDS, LIGNES, ACHDES exist and if not exit
            if (WorkingData == null
                || !WorkingData.Tables.Contains("PIEDS" + typeVa)
                || !WorkingData.Tables.Contains("LIGNES" + typeVa)
                || !WorkingData.Tables.Contains("ACHDES"))
            {
                // The data set must carry the footer and line tables for the current sale/purchase
                // suffix plus ACHDES, because every later step reads them directly.
                lastError = "U_TransformDocNoDataSource";
                return false;
            }

            // Closed and read-only documents are refused before any user interaction or query is
            // made.
            if (isClosed)
            {
                lastError = "EngineBilling_TransformMustBeSmallestInvoiceWarning";
                return false;
            }

            if (isReadOnly)
            {
                lastError = "EngineBilling_TransformMustBeLastInvoiceWarning";
                return false;
            }

            // Don't allow to transform the document if its status is not accurate.
            if (billingForm != null)
            {
                // When a form is attached, its transform control's enabled state acts as a status
                // gate; a disabled control blocks the call even if every engine check would pass.
                if (!billingForm.transformer.Enabled)
                {
                    lastError = "U_BillingEngine.TransformUp.warning1";
                    return false;
                }
            }

            // hasAP needs all three conditions: a version number of at least 850, an options
            // string without the looked-up entry, and a site name different from the literal
            // compared here.
            var hasAP = Globals.VersionNumber >= 850 &&
                        !Globals.OptionsValue.Contains(Resources2.StringTable.GetString(23985)) &&
                        Globals.NomSiteValue != "XRAKO4D";

            // Source types 2, 3 and 4 may always be transformed; type 7 only when hasAP holds;
            // type 1 and every other type above 4 are rejected with a message formatted with the
            // type.
            if (Type == 1 || Type > 4)
            {
                if (Type != 7 || !hasAP)
                {
                    lastError = string.Format(Resources2.StringTable.GetString(259794), Type);
                    return false;
                }
            }

            // A locked document is refused after the type check, so an invalid type is reported
            // first.
            if (IsLocked)
            {
                lastError = "EngineBilling_TransformNoEstimate";
                return false;
            }

            // The journal is trimmed before it is passed to the event, to the query and to the new
            // descriptor, so trailing blanks never reach any of them.
            newJournal = newJournal.TrimEnd();
            var event_args = new BeforeTransformEventArgs(TransformDirection.Up, newJournal);
            // Handlers can veto the transformation here, after all engine-side guards and before
            // any data is changed.
            RaiseBeforeTransform(event_args);
            if (event_args.CancelTransform) return false;

            //Get header data of the transformed document
            string query;
            // The option selects the start of the select list; the rest of the query is appended
            // below whatever start was chosen.
            if (!Globals.OptionsValue.Contains("GESCOM_GESCOMSAISIECA"))
                query = "selectGescomGescomsaisieva";
            else
                query = "SELECT V.BPCORD_0 as BPCORD_0, V.ALT_VAT as ALT_VAT, V.DUDDAT as DUDDAT, V.AMTATI_0 as AMTATI_0, V.ACCDAT_0 as ACCDAT_0";
            // The query is built from string-table fragments: a fixed part filtered by a field of
            // the current user, then optional filters added only when the parameter or user value
            // is non-empty.
            query += Resources2.StringTable.GetString(256632) + string.Format(Resources2.StringTable.GetString(256701), Globals.CurrentUser[Resources2.StringTable.GetString(24437)]);
            if (Globals.ParamsMap[Resources2.StringTable.GetString(24077)] != "")
                query += Resources2.StringTable.GetString(256766) + Globals.ParamsMap[Resources2.StringTable.GetString(24077)] + Resources2.StringTable.GetString(16911);
            if (Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() != "")
                query += Resources2.StringTable.GetString(24320) + Globals.CurrentUser[Resources2.StringTable.GetString(24301)].ToString() + Resources2.StringTable.GetString(24373);
            // Only sales documents get the sequence suffix appended.
            if (typeVa == Billing.TypeVAEnum.Sale)
                ParamSequencesForm.AppendSuffix(ref query);
            query += Resources2.StringTable.GetString(259938);

            // A fixed moment, when set, replaces the clock, so the due date, accounting date and
            // payment date below all derive from the same instant.
            var moment = Globals.MomentFixedValue != DateTime.MinValue ? Globals.MomentFixedValue : DateTime.Now;
            AppendClosingDate(ref query, moment.Date);

            // :P1 is the target journal and :P2 is the current document's journal code; the
            // returned tables are read by position further down.
            DataSet result = MercatorApi.Api.Zselect(Globals.RepDataValue, query, new MercatorApi.MercatorSqlParam(":P1", newJournal, SqlDbType.Char),
                new MercatorApi.MercatorSqlParam(":P2", SEQUENC["FCY"], SqlDbType.Char));
            if (result == null)
            {
                // The API's own error is preferred; a fallback message is used only when the API
                // reports nothing.
                lastError = string.IsNullOrEmpty(MercatorApi.Api.GetLastError())
                    ? Resources2.StringTable.GetString(256804)
                    : MercatorApi.Api.GetLastError();
                return false;
            }

            // Trim all fields
            MercatorApi.Api.TrimEndDataSet(result);

            // An empty first table counts as type 0 and fails the next check. The target type must
            // be at least 1 and strictly below the current type: from type 3, only journals of
            // type 1 or 2 pass.
            var newFCY = result.Tables[0].Rows.Count == 0 ? 0 : Convert.ToInt32(result.Tables[0].Rows[0]["Count"]);
            if (newFCY < 1 || newFCY >= Type)
            {
                lastError = _Divers.Iif_langue(
                    Globals.Langue,
                    "EngineBilling_TransformDirection4TypeWarning_FR",
                    "EngineBilling_TransformDirection4TypeWarning_ES",
                    "EngineBilling_TransformDirection4TypeWarning");
                if (billingForm != null) Dialogs.Stop(lastError);
                return false;
            }

            // Tables 1 and 2 must both return a row; their first rows are read again later when
            // the VAT regime changes.
            var cashRegister = result.Tables[1].Rows.Count == 0 || result.Tables[2].Rows.Count == 0;
            string result1;
            if (cashRegister)
            {
                lastError = _Divers.Iif_langue(
                    Globals.Langue,
                    "EngineBilling_TransformDocumentType_FR",
                    "EngineBilling_TransformDocumentType_ES",
                    "EngineBilling_TransformDocumentType");
                if (billingForm != null) Dialogs.Stop(lastError);
                return false;
            }

            var isCashRegisterOpen = false;
            // The parameter value is compared below to a fixed string-table entry to decide
            // whether the cash check applies.
            result1 = GetParameterValue();

            if (TypeVA == Billing.TypeVAEnum.Sale)
            {
                if (PIEDS2 != null)
                {
                    // The cash check runs only when the footer's cash amount is non-zero after
                    // rounding to five decimals, so tiny float residues do not trigger it.
                    if (Math.Round(xFunctions.xCash(PIEDS), 5) != 0.0)
                    {
                        if (result1 == Resources2.StringTable.GetString(1878))
                        {
                            // With the parameter active, a field of the first row of PIEDS2 must
                            // equal the same field of the current footer, or the transformation is
                            // refused; a match marks the cash register as open for the read-only
                            // step at the end.
                            if (PIEDS2[0][Resources2.StringTable.GetString(83528)].ToString() != PIEDS[Resources2.StringTable.GetString(83528)].ToString())
                            {
                                lastError = _Divers.Iif_langue(
                                    Globals.Langue,
                                    "EngineBilling_TransformAltamesliWarning_FR",
                                    "EngineBilling_TransformAltamesliWarning_ES",
                                    "EngineBilling_TransformAltamesliWarning");
                                return false;
                            }

                            isCashRegisterOpen = true;
                        }
                    }
                }
            }

            // The purchase side repeats the sales check but compares a different field.
            if (TypeVA == Billing.TypeVAEnum.Purchase)
                if (PIEDS2 != null)
                    if (Math.Round(xFunctions.xCash(PIEDS), 5) != 0.0)
                        if (result1 == Resources2.StringTable.GetString(1878))
                        {
                            if (PIEDS2[0][Resources2.StringTable.GetString(83541)].ToString() != PIEDS[Resources2.StringTable.GetString(83541)].ToString())
                            {
                                lastError = _Divers.Iif_langue(
                                    Globals.Langue,
                                    "EngineBilling_TransformAltamesliaWarning_FR",
                                    "EngineBilling_TransformAltamesliaWarning_ES",
                                    "EngineBilling_TransformAltamesliaWarning");
                                return false;
                            }

                            isCashRegisterOpen = true;
                        }

            // A document that is not new must be unchanged since loading, so unsaved edits are
            // never carried into the transformed copy.
            if (!isNew && !IsUnchanged(true))
            {
                lastError = _Divers.Iif_langue(
                    Globals.Langue,
                    "EngineBilling_TransformSerializedWarning_FR",
                    "EngineBilling_TransformSerializedWarning_ES",
                    "EngineBilling_TransformSerializedWarning");
                return false;
            }

            // If an open billing form absorbs the transformation, the method reports success
            // without touching this engine's data.
            if (MergeIntoOpenBillingForm(newJournal))
                return true;
            // newFCY1 keeps the amount to deduct; it stays 0 unless a type 3 document with
            // PAYTERM_0 prompts for it, and it is reused when the settlement fields are rebuilt.
            double newFCY1 = 0;
            if (PIEDS2 != null)
            {
                //Deduct advanced payment or downpayment
                if (Type == 3)
                    if (PIEDS.Table.Columns.Contains("PAYTERM_0"))
                    {
                        // The advance is read from PAYTERM_0, and the prompt is shown only when it
                        // is non-zero at NDec decimals.
                        var advance = Convert.ToDouble(PIEDS["PAYTERM_0"]);
                        if (Math.Round(advance, NDec) != 0)
                        {
                            newFCY1 = AskInstallment(BillingEngine.AskingInstallmentEventArgs.AskingInstallmentEnum.Deduct,
                                _Divers.Iif_langue(
                                    Globals.Langue,
                                    "EngineBilling_AskForAmount_FR",
                                    "EngineBilling_AskForAmount_ES",
                                    "EngineBilling_AskForAmount") + "\r\n" + "\r\n" +
                                MercatorApi.Api.Transform(advance, DisplayFormat) + Resources2.StringTable.GetString(16911), advance, DisplayFormat);

                            // double.MinValue is the prompt's cancel value, which aborts the
                            // transformation before any data has been changed.
                            if (newFCY1 == double.MinValue) return false;

                            // The entered amount may not exceed the advance: with an advance of
                            // 100 and an input of 120, the difference rounds to 20 > 0 and the
                            // call stops.
                            if (Math.Round(newFCY1 - advance, NDec) > 0)
                            {
                                Dialogs.Stop(_Divers.Iif_langue(
                                    Globals.Langue,
                                    "EngineBilling_ImpossibleToCollect_FR",
                                    "EngineBilling_ImpossibleToCollect_ES",
                                    "EngineBilling_ImpossibleToCollect"));
                                return false;
                            }
                        }
                    }
            }

            // These values must be captured now, because InitializeBilling below rebuilds PIEDS
            // for the new journal and they are needed to build the history trail and carry the
            // amounts over.
            var oldType = Type;
            var oldFCY = PIEDS["FCY"].ToString();
            var oldPJO = PIEDS["PJO"].ToString();
            var oldN = Convert.ToInt64(PIEDS["N"]);
            var oldDUDDAT = Convert.ToDateTime(PIEDS["DUDDAT"]);
            var oldRef = PIEDS[Resources2.StringTable.GetString(30407)].ToString();
            var oldAddTtc = Convert.ToInt32(PIEDS["ADDTTC"]);
            var oldTTC = Convert.ToDouble(PIEDS[Resources2.StringTable.GetString(135933)]);
            var oldBALTTC = Convert.ToDouble(PIEDS[Resources2.StringTable.GetString(135946)]);
            var oldVAT = PIEDS["VAT"].ToString();
            var oldAP = false;
            if (oldType == 3)
                if (PIEDS.Table.Columns.Contains("AP"))
                    oldAP = Convert.ToBoolean(PIEDS["AP"]);

            // The lot lock held for the old document is released before the engine switches
            // identity.
            if (LotSubEngine != null)
                LotSubEngine.ReleaseDocLock();

            // Update datasource
            MercatorApi.Api.DataRowMerge(SEQUENC, result.Tables[0].Rows[0]);
            // Table 3 is read by position without a row-count check; its first cell drives the
            // read-only handling of the protected columns.
            cashAccessControl = Convert.ToBoolean(result.Tables[3].Rows[0][0]);
            var resultIdent = MercatorApi.Api.Ident();
            // The new descriptor takes its type from the query's Count, a freshly generated
            // identifier, the target journal and number 0, so the document is numbered on save;
            // AutoNumbering is then switched on for that.
            InitializeBilling(true, true,
                new BillingDocDescriptor(typeVa,
                    Convert.ToInt32(result.Tables[0].Rows[0]["Count"]), resultIdent, newJournal, 0L));
            AutoNumbering = true;

            // Under cash access control DUDDAT is a read-only column, so it is unlocked just long
            // enough to write the new date and then locked again.
            if (cashAccessControl)
                PIEDS.Table.Columns["DUDDAT"].ReadOnly = false;
            PIEDS["DUDDAT"] = moment.Date;
            if (cashAccessControl)
                PIEDS.Table.Columns["DUDDAT"].ReadOnly = true;
            // ACCDAT is stored as eight invariant digits (year, month, day), independent of the
            // user's culture.
            PIEDS["ACCDAT"] = moment.ToString("yyyyMMdd", DateTimeFormatInfo.InvariantInfo);

            // Only type 1 targets get a payment date, computed from the moment plus a term read
            // from the third-party record.
            if (Type == 1)
                if (TIERS != null)
                    PIEDS["PAYDAT"] = MercatorApi.Api.AddDate(moment.Date, TIERS[signature.Letter1 + Resources2.StringTable.GetString(151856)].ToString());

            if (oldAP)
                PIEDS["AP"] = false;

            // The parameter is a string tested with Contains for the old type's digit. When it
            // matches and the source had a number, a reference line naming the old journal,
            // number, due date and reference is inserted as the first line.
            if (Globals.ParamsMap[Resources2.StringTable.GetString(263376) + typeVa].Contains(oldType.ToString()) &&
                oldN > 0)
            {
                var ack = LIGNES.NewRow();
                MercatorApi.Api.DataRowResetContent(ack);
                ack["PJO"] = PIEDS["PJO"];
                ack["FCY"] = PIEDS["FCY"];
                ack["N"] = PIEDS["N"];
                ack["BAT"] = MercatorApi.Api.Ident();
                var numERG = oldFCY + Resources2.StringTable.GetString(5243) + oldN + " " + oldDUDDAT.ToShortDateString() + " " +
                             oldRef;
                // The description is cut to the field length of the line description column, so a
                // long reference cannot overflow it.
                ack["CLDES"] = MercatorApi.Api.Left(numERG, billing.FieldListLignes[Resources2.StringTable.GetString(136311)].Length);
                if (LIGNES.Rows.Count == 0)
                    LIGNES.Rows.Add(ack);
                else
                    LIGNES.Rows.InsertAt(ack, 0);
            }

            // Every line, the inserted reference line included, is re-pointed to the new
            // identifier and journal with number 0; LINORD keeps the original line order.
            foreach (DataRow ack in LIGNES.Rows)
            {
                ack["PJO"] = resultIdent;
                ack["FCY"] = newJournal;
                ack["N"] = 0;
                ack["LINORD"] = ack["LIN"];
                // The QUOT value is cleared only when the source type was above 2 and the global
                // setting parses to 3.
                if (oldType > 2)
                    if (MercatorApi.Api.ValSafeInt(Globals.ParamsMap["GLOBALVALUES_QUOTCOD"]) == 3)
                        ack["QUOT"] = "";
            }

            // On the desktop side, serial and lot data are completed for the re-pointed lines;
            // lots are skipped when the new journal's ILE flag is set.
            if (!MercatorApi.Api.IsWeb && SerialsRequired)
                SerialEngine.Complete();

            if (!MercatorApi.Api.IsWeb && LotsRequired)
                if (!Convert.ToBoolean(SEQUENC["ILE"]))
                    lotEngine.Complete();

            // Going from a proforma of type above 3 to type 3 or lower triggers a tax
            // recalculation on the lines.
            if (Type <= 3 && oldType > 3 && TypeVAP == Billing.TypeVAPEnum.Proforma)
                RecalculateLineTaxes();

            // A source without a number (N = 0) was never saved, so there is no history to record:
            // totals are refreshed through the form or directly and the method ends here.
            if (oldN == 0)
            {
                if (billingForm != null)
                    billingForm.CommitEdits();
                else
                    UpdateAmounts();

                ApplyCodeLookups();
                RaiseAfterTransform(TransformDirection.Up);

                return true;
            }

            // JOURNAB gains one segment per transformation: the type digit, the journal padded to
            // 5 and the number padded to 10, ended by "|". Type 3, journal "VE" and number 42 give
            // "3" + "VE   " + "        42" + "|".
            IsNew2 = false;
            PIEDS["JOURNAB"] = PIEDS["JOURNAB"].ToString() + oldType +
                               oldFCY.PadRight(5) +
                               oldN.ToString().PadLeft(10) +
                               "|";


            // JOURNABO uses the same layout, with the old identifier padded to 10 inserted after
            // the type digit.
            if (PIEDS.Table.Columns.Contains("JOURNABO"))
                PIEDS["JOURNABO"] = PIEDS["JOURNABO"].ToString() + oldType +
                                    oldPJO.PadRight(10) +
                                    oldFCY.PadRight(5) +
                                    oldN.ToString().PadLeft(10) +
                                    "|";

            // NATFCY counts transformations and is incremented once per call.
            PIEDS["NATFCY"] = Convert.ToInt32(PIEDS["NATFCY"]) + 1;

            if (typeVa == Billing.TypeVAEnum.Sale && oldType == 3)
                if (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135884)))
                    if (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135854)))
                    {
                        // For sales coming from type 3, the lookup key has the type 2 segment
                        // layout for the old journal and number, and each returned row is appended
                        // to JOURNAB in the same segment format.
                        var journalKey = "2" + oldFCY.PadRight(5) + oldN.ToString().PadLeft(10) + "|";
                        var dsR3 = MercatorApi.Api.Zselect(Globals.RepDataValue, Resources2.StringTable.GetString(263395),
                            new MercatorApi.MercatorSqlParam("P", journalKey, SqlDbType.Char)
                        );
                        if (dsR3 != null)
                            foreach (DataRow dr in dsR3.Tables[0].Rows)
                                PIEDS["JOURNAB"] = PIEDS["JOURNAB"].ToString() +
                                                   dr["Count"] + dr["FCY"].ToString().PadRight(5) +
                                                   dr["N"].ToString().PadLeft(10) + "|";
                    }


            // Totals and settlement fields are zeroed so the new document starts without the
            // source's bank, VAT or payment figures.
            PIEDS["ADDTTC"] = 0;

            // The nine indexed bank and VAT slots are numbered 1 to 9 and are all cleared.
            for (var i = 1; i <= 9; i++)
            {
                var ii = i.ToString();
                PIEDS["BTTBNK" + ii] = 0;
                PIEDS["IXBNK" + ii] = 0;
                PIEDS["JLTVATP" + ii] = 0;
            }

            PIEDS["TTC"] = 0;
            MercatorPayTerm.PayTerm.SetPiedToEmpty(PIEDS);

            // The cash drawer column is unlocked under cash access control in the same way as
            // DUDDAT, so it can take the current drawer.
            if (cashAccessControl)
                PIEDS.Table.Columns[Resources2.StringTable.GetString(142609)].ReadOnly = false;
            PIEDS[Resources2.StringTable.GetString(142609)] = Globals.CashDrawerValue;
            if (cashAccessControl)
                PIEDS.Table.Columns[Resources2.StringTable.GetString(142609)].ReadOnly = true;

            PIEDS[Resources2.StringTable.GetString(135800)] = 0;
            if (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135828)))
                PIEDS[Resources2.StringTable.GetString(135828)] = 0;

            PIEDS["SIMULATED"] = false;
            PIEDS["ESCOMPTE"] = false;
            PIEDS[Resources2.StringTable.GetString(135933)] = 0;
            PIEDS["BPRDES"] = "";
            PIEDS["PRDES"] = "";
            // A type 3 source without PAYTERM_0 and without ADDTTC carries its whole amount over:
            // PAYTERM receives the old total plus the optional extra column, and BALTTC receives
            // the old balance plus its own extra column.
            if (oldType == 3 && oldAddTtc == 0 && !PIEDS.Table.Columns.Contains("PAYTERM_0"))
            {
                PIEDS["PAYTERM"] = Math.Round(oldTTC + (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135884)) ? Convert.ToDouble(PIEDS[Resources2.StringTable.GetString(135884)]) : 0),
                    Globals.DEC_DEV_B);
                PIEDS["BALTTC"] = Math.Round(oldBALTTC + (PIEDS.Table.Columns.Contains(Resources2.StringTable.GetString(135854)) ? Convert.ToDouble(PIEDS[Resources2.StringTable.GetString(135854)]) : 0), NDec);

                if (AutoInstallmentAvaible)
                    if (oldAP)
                    {
                        PIEDS["ACUPRP1HT"] = PIEDS["PAYTERM"];
                        PIEDS["ACUPRP1TTC"] = PIEDS["BALTTC"];
                    }
            }
            else if (oldType == 3 && PIEDS.Table.Columns.Contains("PAYTERM_0"))
            {
                // With PAYTERM_0 the deducted amount is used instead: newFCY1 = 50 with Conversion
                // = 2 gives PAYTERM = 100 at DEC_DEV_B decimals and BALTTC = 50 at NDec decimals.
                PIEDS["PAYTERM"] = Math.Round(newFCY1 * Conversion, Globals.DEC_DEV_B);
                PIEDS["BALTTC"] = Math.Round(newFCY1, NDec);
                if (AutoInstallmentAvaible)
                    if (oldAP)
                    {
                        PIEDS["ACUPRP1HT"] = PIEDS["PAYTERM"];
                        PIEDS["ACUPRP1TTC"] = PIEDS["BALTTC"];
                    }

                if (PIEDS2 != null)
                {
                    // The deducted amount is also removed from PIEDS2's first row: 100 - 50 leaves
                    // 50, and the converted column is then recomputed from that remainder.
                    PIEDS2[0]["PAYTERM_0"] = Math.Round(Convert.ToDouble(PIEDS2[0]["PAYTERM_0"]) - newFCY1, NDec);
                    PIEDS2[0][Resources2.StringTable.GetString(258349)] = Math.Round(Convert.ToDouble(PIEDS2[0]["PAYTERM_0"]) * Conversion, Globals.DEC_DEV_B);
                }
            }
            else if (oldType == 2)
            {
                // A type 2 source adds its totals to the current settlement values only when
                // ADDTTC was 0; otherwise both values are reset.
                if (oldAddTtc == 0)
                {
                    PIEDS["PAYTERM"] = Math.Round(Convert.ToDouble(PIEDS["PAYTERM"]) + oldTTC, Globals.DEC_DEV_B);
                    PIEDS["BALTTC"] = Math.Round(Convert.ToDouble(PIEDS["BALTTC"]) + oldBALTTC, NDec);
                }
                else
                {
                    PIEDS["PAYTERM"] = 0;
                    PIEDS["BALTTC"] = 0;
                }
            }

            // These totals are zeroed after their old values have been carried into PAYTERM and
            // BALTTC above.
            if (oldType == 3 || oldType == 2)
            {
                PIEDS[Resources2.StringTable.GetString(135933)] = 0;
                PIEDS[Resources2.StringTable.GetString(135946)] = 0;
            }

            // The VAT regime is switched only when the new journal's differs from the old one; the
            // names shown in the prompt come from the first rows of tables 1 and 2.
            if (SEQUENC["VAT"].ToString() != oldVAT)
            {
                var trans = result.Tables[1].Rows[0][Resources2.StringTable.GetString(17453)].ToString();
                var GESBGMNT = result.Tables[2].Rows[0][Resources2.StringTable.GetString(17453)].ToString();
                var vatChangeAccepted = true;
                // If the setting equals the first compared value the change is accepted without
                // asking; if it equals the second the user must confirm; any other value refuses
                // the change.
                if (Globals.ParamsMap["GLOBALVALUES_TVABLO"] != Resources2.StringTable.GetString(1878))
                {
                    vatChangeAccepted = Globals.ParamsMap["GLOBALVALUES_TVABLO"] == Resources2.StringTable.GetString(131040) &&
                                        Dialogs.AnswerYesNo(_Divers.Iif_langue(
                                                                Globals.Langue,
                                                                "EngineBilling_VATWarning_FR",
                                                                "EngineBilling_VATWarning_ES",
                                                                "EngineBilling_VATWarning") +
                                                            GESBGMNT +
                                                            _Divers.Iif_langue(Globals.Langue, "EngineBilling_VATWarning2_FR",
                                                                "EngineBilling_VATWarning2_ES", "EngineBilling_VATWarning2") +
                                                            trans +
                                                            Resources2.StringTable.GetString(263815));
                }

                if (vatChangeAccepted)
                {
                    // Existing lots or serial numbers block the switch with a message, but the
                    // transformation still continues with the old VAT.
                    if (!MercatorApi.Api.IsWeb && LotsRequired && lotEngine.HasLots)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(
                            Globals.Langue,
                            "EngineBilling_ImpossibleToChange_FR",
                            "EngineBilling_ImpossibleToChange_ES",
                            "EngineBilling_ImpossibleToChange"));
                    }
                    else if (!MercatorApi.Api.IsWeb && Globals.ParamsMap["GLOBALVALUES_QUOTCOD"] == "2" && SerialsRequired && SerialEngine.HasSerials)
                    {
                        Dialogs.Stop(_Divers.Iif_langue(
                            Globals.Langue,
                            "EngineBilling_ImpossibleToChange2_FR",
                            "EngineBilling_ImpossibleToChange2_ES",
                            "EngineBilling_ImpossibleToChange2"));
                    }
                    else
                    {
                        PIEDS["VAT"] = SEQUENC["VAT"];
                    }
                }
            }

            // The document is stamped with the current user id, and userName is refreshed from the
            // current user record.
            PIEDS["UPDTICK"] = Globals.UserIdValue;
            userName = Globals.CurrentUser[Resources2.StringTable.GetString(17453)].ToString();
            // Lines of a type 3 source record the old journal and number in TEXTRA; a type 2
            // source uses TEXTRA2, in the same padded 5 + 10 layout.
            if (oldType == 3)
                if (LIGNES.Columns.Contains("TEXTRA"))
                    foreach (DataRow ack in LIGNES.Rows) ack["TEXTRA"] = oldFCY.PadRight(5) + oldN.ToString().PadLeft(10);

            if (oldType == 2)
                if (LIGNES.Columns.Contains("TEXTRA2"))
                    foreach (DataRow ack in LIGNES.Rows) ack["TEXTRA2"] = oldFCY.PadRight(5) + oldN.ToString().PadLeft(10);


            // Dirty tracking is turned off after committing, so the programmatic changes made
            // above are not treated as user edits.
            if (billingForm != null)
            {
                billingForm.CommitEdits();
                billingForm.isDirtyTracking = false;
            }
            else
            {
                UpdateAmounts();
            }

            // Code lookups run only when the cash register was not marked open; otherwise the text
            // boxes bound to this module's source, and on sales with the delivery flag the
            // delivery fields as well, are made read-only.
            if (!isCashRegisterOpen)
            {
                ApplyCodeLookups();
            }
            else
            {
                if (billingForm != null)
                    if (signature != null)
                    {
                        List<Control> affnumericupdown = billingForm.FindMovableControlsBySource(
                            Resources2.StringTable.GetString(139856) + signature.Module);
                        foreach (var aeo in affnumericupdown)
                            if (aeo is MovableTextBox)
                                ((MovableTextBox)aeo).ReadOnly = true;

                        if (TypeVA == Billing.TypeVAEnum.Sale && Globals.CliLivInPiedsFlag)
                        {
                            affnumericupdown = billingForm.FindMovableControlsBySource(Resources2.StringTable.GetString(121846));
                            foreach (var aeo in affnumericupdown)
                                if (aeo is MovableTextBox)
                                    ((MovableTextBox)aeo).ReadOnly = true;
                        }
                    }
            }

            // For type 1 targets with automatic installments, the balance is validated before the
            // after-transform event is raised.
            if (Type == 1 && AutoInstallmentAvaible) ValidateBalance();

            RaiseAfterTransform(TransformDirection.Up);

            return true;
        }
    }
}
