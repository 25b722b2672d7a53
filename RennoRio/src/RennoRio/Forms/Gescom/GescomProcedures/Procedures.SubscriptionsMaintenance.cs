/*
 * Runs the subscription maintenance batch for sales or purchases. After option and form checks, it
 * takes its options from askRet or a dialog and builds a SQL selection of matching subscription
 * documents keyed by a temporary identifier. It can let the user review that selection, then runs
 * an UPDATE whose result sets drive a loop. That loop opens each document through BillingEngine,
 * re-prices, re-describes, renews and saves it. The count of saved documents and a DOS366 trail of
 * their numbers feed the final message and history entry; two helpers convert period strings and
 * periodicity codes, and DailyOperations starts the daily report for non-administrators.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.ICustomizers;
using RennoRio.Wait;
using Api = MercatorApi.Api;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Expects period to start with a two-digit period number and end with a four-digit year,
        /// each parsed by ValSafeInt. A single period returns "MM-YYYY"; longer spans return "first
        /// - last", where last is first plus periodCount - 1, wrapped into later years.
        /// </summary>
        private static string FormatSubscriptionPeriod(string period, int periodCount, GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes periodType)
        {
            int month = Api.ValSafeInt(Api.Left(period, 2));
            int year = Api.ValSafeInt(Api.Right(period, 4));
            if (periodCount == 1)
            {
                return month.ToString().PadLeft(2, '0') + "-" + year.ToString();
            }

            // Weekly spans wrap at the week count of the starting year, other types at 12; the
            // loop below reuses that same limit for every year it crosses.
            int periodsInYear;
            if (periodType == GescomAskSubscriptionsGeneration.SubscriptionsPeriodTypes.Weekly)
                periodsInYear = Api.WeeksInYear(year);
            else
                periodsInYear = 12;

            string firstPeriod = month.ToString().PadLeft(2, '0') + "-" + year.ToString();
            month += periodCount - 1;
            // Example: period 11 of year Y, periodCount 3, monthly: month becomes 13, one pass
            // subtracts 12, so the result is "11-Y - 01-(Y+1)".
            while (month > periodsInYear)
            {
                month -= periodsInYear;
                year++;
            }
            return firstPeriod + " - " + month.ToString().PadLeft(2, '0') + "-" + year.ToString();
        }

        /// <summary>
        /// Maps a periodicity code to a month count: codes 2 to 5 are listed explicitly, 9 to 31
        /// give code minus 8, 32 and above give whole years, and anything else, including 0, 1, 6
        /// to 8 and negatives, gives 1.
        /// </summary>
        private static int GetPeriodMonths(int periodicity)
        {
            switch (periodicity)
            {
                case 2:
                    return 2;
                case 3:
                    return 3;
                case 4:
                    return 6;
                case 5:
                    return 12;
            }
            // Example: 32 gives 12 * 2 = 24 months, 33 gives 36.
            if (periodicity >= 32)
                return 12 * (periodicity - 30);
            // Example: 9 gives 1 month, 20 gives 12, 31 gives 23.
            if (periodicity >= 9)
                return periodicity - 8;
            return 1;
        }

        ///<summary>
        /// Updates the subscription documents: prices, descriptions and renewal periods.
        ///</summary>
        public static void SubscriptionsMaintenance(TypeVAEnum typeVA)
        {
            // With a null askRet the main overload opens the options dialog; silent is false and
            // the returned count is discarded.
            int ret = SubscriptionsMaintenance(typeVA,(GescomAskSubscriptionsMaintenance.GescomAskSubscriptionsMaintenanceRet)null,false); 
        }

        public static void SubscriptionsMaintenance(TypeVAEnum typeVA, GescomAskSubscriptionsMaintenance.GescomAskSubscriptionsMaintenanceRet askRet)
        {
            // Passes silent = false, so the review list and summary messages are shown; the count
            // is dropped.
            int ret = SubscriptionsMaintenance(typeVA, askRet, false);
        }

        
        /// <summary>
        /// Returns the number of documents saved, or 0 when any check, dialog or query ends the
        /// run. Silent mode skips the review list and the final summary, though per-document error
        /// stops in the loop still display.
        /// </summary>
        public static int SubscriptionsMaintenance(TypeVAEnum typeVA, GescomAskSubscriptionsMaintenance.GescomAskSubscriptionsMaintenanceRet askRet, bool silent)
        {
            // The run is skipped on the CITADELLE site unless its mode option is set, and whenever
            // the -DOS_NO_DAILY_BILLING option is present.
            if (  (Globals.MercatorNomSite == "CITADELLE" && !Globals.OptionsValue.Contains("-DOS304_MODE_CITADELLE")) 
                || Globals.MercatorOptions.Contains("-DOS_NO_DAILY_BILLING"))
            {
                return 0;
            }

            // The feature itself must be switched on with the -GESCOM_SUBSCRIPTIONS_MAINTENANCE
            // option.
            if (!Globals.OptionsValue.Contains("-GESCOM_SUBSCRIPTIONS_MAINTENANCE"))
            {
                return 0;
            }

            // Without askRet the options would come from a dialog, which silent mode does not
            // show.
            if (silent && askRet == null)
            {
                // Silent mode requires askRet.
                throw new ApplicationException("silent mode requires askRet");
            }

            if(askRet!=null)
            {
                // whereClauseText is replaced by a stop message embedding the type, the unquoted
                // origin sequence and its previous value, so SequencOrig must already be set on
                // any askRet passed in.
                askRet.whereClauseText = string.Format("Arrêt***Merci de créer des clones de travail (contacter le support technique pour assistance.\r\n\r\nNuméro d'opération : type={0}, sequenc={1},num={2}", 
                typeVA.ToString().ToLower(), Api.UnquoteSql(askRet.SequencOrig[Api.SEQUENC].ToString()),askRet.whereClauseText);
            }

            // Close Billingforms otherwise the table would be locked (such as it is used in that routine)
            if (!_Divers.CloseAllFormsByType(typeof(BillingForm), typeVA.ToString()))
            {
                // If the open billing forms can't be closed, the run stops before anything is
                // selected.
                return 0;
            }

            if (askRet == null)
            {
                // The dialog appears only when no options were passed; its Result serves as askRet
                // for the rest of the run.
                using (GescomAskSubscriptionsMaintenance dialog = new GescomAskSubscriptionsMaintenance(typeVA))
                {
                    dialog.ShowDialog(Globals.ScreenWindow);
                    if (dialog.DialogResult != DialogResult.OK) return 0;
                    askRet = dialog.Result;
                }
            }


            // engine is only used below to check whether the footer field list has PI_REFCONTRAT;
            // documents are opened through BillingEngine.OpenEngine.
            Engine.Gescom.Billing engine;
            if (typeVA == TypeVAEnum.Sale)
                engine = Globals.EngineBillingV;
            else
                engine = Globals.EngineBillingA;

            // nbrOK counts saved documents and Msg gathers one DOS366;type;number; entry per save;
            // both are used after the loop.
            int nbrOK = 0;

            StringBuilder Msg = new StringBuilder("");

            using (MercatorSqlConnection SQLConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // With no Connection the run ends with 0.
                if (SQLConnection.Connection == null) return 0;

                // TempIdent is a fresh identifier reused by the query rewriting, the review dialog
                // and the UPDATE on [TempIdent].
                SQLConnection.TempIdent = Api.Ident();

                // TG_ columns are renamed to the Api field names read later (TYPE, TYPE_VA,
                // SEQUENC), TG_AR_DATE becomes ORDERBY, askRet.WhereClause is spliced in before
                // the NOUVEAU_TYPE column, and single quotes in the document type are doubled.
                string nSQL = "" +
                    " SELECT  TG_TYPE AS '" + Api.TYPE + "', " + string.Format("'{0}'", typeVA) + " AS '" + Api.TYPE_VA + "', TG_SEQUENC AS '" + Api.SEQUENC + "', "
                    + " TG_LIBELLE AS 'LIBELLE',  TG_AR_DATE AS ORDERBY " + askRet.WhereClause
                    + $", '{Convert.ToString(askRet.DocumentType).Replace("'", "''")}' AS 'NOUVEAU_TYPE'";

                #region Filter on Periods

                // With the monthly period type the start and end values act as prefixes matched by LIKE;
                // otherwise they are compared as strings, so they must share one format to sort in
                // order.
                if (askRet.PeriodType == GescomAskSubscriptionsMaintenance.SubscriptionsPeriodTypes.Monthly && !string.IsNullOrEmpty(askRet.PeriodStart))
                {
                    // Example: PeriodStart "03" adds TG_del LIKE '03%'; if PeriodEnd is also set,
                    // both LIKE filters must hold for a row.
                    nSQL += string.Format(" AND TG_del LIKE'{0}%' ", askRet.PeriodStart.Replace("'", "''"));
                }
                else if (!string.IsNullOrEmpty(askRet.PeriodStart))
                {
                    // Other period types use an inclusive range on TG_DEL; an empty bound leaves
                    // that side open.
                    nSQL += string.Format(" AND TG_DEL >= '{0}' ", askRet.PeriodStart.Replace("'", "''"));
                }

                if (askRet.PeriodType == GescomAskSubscriptionsMaintenance.SubscriptionsPeriodTypes.Monthly && !string.IsNullOrEmpty(askRet.PeriodEnd))
                {
                    nSQL += string.Format(" AND TG_del LIKE'{0}%' ", askRet.PeriodEnd.Replace("'", "''"));
                }
                else if (!string.IsNullOrEmpty(askRet.PeriodEnd))
                {
                    nSQL += string.Format(" AND TG_DEL <= '{0}' ", askRet.PeriodEnd.Replace("'", "''"));
                }

                #endregion

                // ORDER BY TG_KEY is appended last, after the period filters.
                nSQL += " ORDER by TG_KEY ";

                // String.Replace is case-sensitive, so only lowercase "select " and "order by "
                // get TempIdent inserted; the uppercase SELECT and "ORDER by" written above stay
                // as they are.
                nSQL = nSQL.Replace("select ", "select " + SQLConnection.TempIdent);
                nSQL = nSQL.Replace("order by ", "order by " + SQLConnection.TempIdent);
                nSQL += "";

                // A customizer implementing IStringUpdater may rewrite the finished SQL before the
                // purchase substitutions run.
                if (Globals.MainInstance.Customizer is IStringUpdater)
                {
                    IStringUpdater s = (IStringUpdater)Globals.MainInstance.Customizer;
                    nSQL = s.StringUpdate(nSQL);
                }

                if (typeVA == TypeVAEnum.Purchase)
                {
                    // For purchases the query text is mapped onto purchase codes: TYPE values 2
                    // and 3 become 11 and 10, the credit-account tests become FT_AVOIR=0 and
                    // FA_AVOIR=0, and ' 3 ' becomes ' 2 '. The matches are literal, so only text
                    // written exactly this way changes.
                    nSQL = nSQL
                        .Replace(Api.TYPE + "=\"2\"", Api.TYPE + "=\"11\"")
                        .Replace(Api.TYPE + "=\"3\"", Api.TYPE + "=\"10\"")
                        .Replace("FT_CPT_CREDIT=1", "FT_AVOIR=0")
                        .Replace("FA_CPT_CREDIT=1", "FA_AVOIR=0")
                        .Replace("' 3 '", "' 2 '");
                }

                using (SqlCommand nCmd = new SqlCommand(nSQL, SQLConnection.Connection))
                {

                    // Get the list of the quotes/invoices to process
                    var ds = Api.Zselect(Globals.RepDataValue, nCmd);
                    // A null result ends the run; an empty first table shows message 7 unless
                    // silent, then returns 0.
                    if (ds == null) return 0;
                    if (ds.Tables[0].Rows.Count == 0)
                    {
                        if (!silent)
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                        return 0;
                    }

                    // Trailing spaces are trimmed from the rows before they are listed.
                    Api.TrimEndDataTable(ds.Tables[0]);

                    // Failing to take the session lock keyed by type and origin sequence ends the
                    // run with 0.
                    if(!AcquireSessionLock(SQLConnection,$"type={typeVA},sequenc={askRet.SequencOrig[Api.SEQUENC]}"))
                    {
                        return 0;
                    }

                    if (!silent)
                    {
                        // Display the list of the quotes/invoices to process
                        string Titre = _Divers.Iif_langue(Globals.Langue, @"Objet en cours de mise à jour", @"Documents à mettre à jour proprement", @"Objet en cours de mise à jour");
                        Titre += " : " + askRet.SequencOrig[Api.SEQUENC].ToString();

                        // The review dialog receives the rows, the command and TempIdent;
                        // cancelling it ends the run before the UPDATE or any document change.
                        GescomAutomaticProceduresSelectDocs nDialog = new GescomAutomaticProceduresSelectDocs(AutomaticProceduresEnum.SubscriptMaint,
                           TypeVAEnum.Sale, Titre, ds.Tables[0], nCmd, SQLConnection.TempIdent, false);

                        using (nDialog)
                        {
                            nDialog.ShowDialog(Globals.ScreenWindow);
                            if (nDialog.DialogResult != DialogResult.OK)
                                return 0;
                        }
                    }

                    // Update the list of Quotes/Invoices
                    nCmd.CommandText = string.Format(@"UPDATE [{0}].* SET TG_MODIF='I',TG_MODIFDATE=GETDATE()", SQLConnection.TempIdent);
                    // The UPDATE marks every row of [TempIdent] with TG_MODIF='I' and the current
                    // date. With ReapplyDescription it also resets TG_LIBELLE from the first
                    // TEXTHISTO text with TX_CODE=29 for this language and type, keeping the
                    // current label when none is found.
                    if (askRet.ReapplyDescription)
                    {
                        nCmd.CommandText +=
                            string.Format(@", TG_LIBELLE = ISNULL((SELECT TOP 1 TX_TEXTE FROM TEXTHISTO WHERE TX_LANGUE='{0}' AND TX_TYPE='{1}' and TX_CODE=29 AND TX_EFF='*' AND TX_FAM=[{2}].TG_AR_REF), TG_LIBELLE)",
                                    Globals.Langue, typeVA, SQLConnection.TempIdent.ToString());
                    }

                    // Parameters left on nCmd from the selection are cleared so they are not sent
                    // with the UPDATE.
                    nCmd.Parameters.Clear();

                    // Tables[0] drives the loop and must carry TYPE, TYPE_VA, SEQUENC and NUMERO;
                    // Tables[1] is searched by LI_CON when descriptions are reapplied.
                    DataSet resultFolders = Api.Zselect(SQLConnection.Connection, nCmd);
                    if (resultFolders == null) return 0;

                    Api.TrimEndDataSet(resultFolders);

                    // The contract reference is filled only for sales, and only when the sale
                    // engine defines PI_REFCONTRAT.
                    bool addReferenceContract = (typeVA == TypeVAEnum.Sale) && engine.FieldListPieds.ContainsKey("PI_REFCONTRAT");

                    //Initialize progress bar
                    Progress.ProgressCreate(resultFolders.Tables[0].Rows.Count);

                    foreach (DataRow modifiedData in resultFolders.Tables[0].Rows)
                    {
                        Progress.ProgressIncrement(1);

                        //Information message to user during intensive process
                        //If not, the user thinks the app is solidified
                        string TitreWait = _Divers.Iif_langue(Globals.Langue, @"En cours d'indexation de : ", @"Loading : ", @"Loading : ")
                            + " " + modifiedData[Api.SEQUENC].ToString() + " " + modifiedData[Api.NUMERO].ToString() + "....";
                        WaitStatic.WaitWindow(TitreWait);

                        // Open the document and update it
                        using (var modifiedBilling = BillingEngine.OpenEngine(typeVA == TypeVAEnum.Sale ? TypeVAEnum.Sale : TypeVAEnum.Purchase,
                                Convert.ToInt32(modifiedData[Api.TYPE]), modifiedData[Api.TYPE_VA].ToString(), modifiedData[Api.SEQUENC].ToString(), Convert.ToInt64(modifiedData[Api.NUMERO]), false,
                                BillingEngine.ContextEnum.SubscriptionsMaintenance))
                        {
                            // A document whose data failed to load is reported with lastError and
                            // skipped, so it is not counted.
                            if (modifiedBilling.WorkingData == null)
                            {
                                Dialogs.Stop(modifiedBilling.lastError);
                                continue;
                            }

                            // Read-only documents are reported and skipped without being counted.
                            if (modifiedBilling.ReadOnly)
                            {
                                //Si les clones de travail n'ont pas été faits avant la maintenance
                                Dialogs.Stop(
                                    string.Format(
                                       _Divers.Iif_langue(Globals.Langue,
                                           @"Objet {0}:{1} non traité.****Les clones de travail n'ont peut-être pas été créés.",
                                           @"Record {0}:{1} cannot be processed.***Working clon not created.",
                                           @"Objet {0}:{1} non traité.*****Les clones de travail n'ont peut-être pas été créés."),
                                           modifiedData[Api.SEQUENC], modifiedData[Api.NUMERO]));
                                continue;
                            }

                            if (askRet.ChangePrices)
                            {
                                // Without FromRecord, only detail lines (LI_TYPE=0) are scaled by
                                // askRet.Index.
                                if (!askRet.FromRecord)
                                {
                                    // Apply a fixed % to the invoices according to Plan Compte Format
                                    double percentageDivisor;
                                    // PI_PLANCOMPTE divides the scaling only when present and
                                    // non-zero at 7 decimals; otherwise the divisor is 1.
                                    if (modifiedBilling.PIEDS.Table.Columns.Contains("PI_PLANCOMPTE") && Math.Round(Convert.ToDouble(modifiedBilling.PIEDS["PI_PLANCOMPTE"]), 7) != 0.0)
                                    {
                                        percentageDivisor = Convert.ToDouble(modifiedBilling.PIEDS["PI_PLANCOMPTE"]);
                                    }
                                    else
                                    {
                                        percentageDivisor = 1.0;
                                    }

                                    foreach (DataRow ligne in modifiedBilling.LIGNES.Select("LI_TYPE=0"))
                                    {
                                        // Example: HT_NET 100, Index 1.05, PI_PLANCOMPTE 1.02 give
                                        // 100 * 1.05 / 1.02 = 102.941..., rounded to NDecPu
                                        // decimals, so 102.94 with 2.
                                        ligne[Api.HT_NET] = Math.Round(Convert.ToDouble(ligne[Api.HT_NET])*askRet.Index/percentageDivisor,
                                            modifiedBilling.NDecPu);
                                    }
                                }
                                else
                                {
                                    if (askRet.ChangePrices)
                                    {
                                        // Apply the current pricing to each line.
                                        if (askRet.FromRecord)
                                        {
                                            // With FromRecord each detail line gets current sales
                                            // or purchase pricing through the engine; the returned
                                            // pricing info isn't used here.
                                            foreach (DataRow ligne in modifiedBilling.LIGNES.Select("LI_TYPE=0"))
                                            {
                                                if (typeVA == TypeVAEnum.Sale)
                                                {
                                                    BillingEngine.PricingInfosV nPricingInfos = modifiedBilling.ApplyPricingInfosV(ligne);
                                                }
                                                else
                                                {
                                                    BillingEngine.PricingInfosA nPricingInfos = modifiedBilling.ApplyPricingInfosA(ligne);
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            if (askRet.ReapplyDescription)
                            {
                                foreach (DataRow ligne in modifiedBilling.LIGNES.Select("LI_TYPE=0"))
                                {
                                    // The row is matched on the line's LI_CON value and only the
                                    // first match's COMMENT is copied; unmatched lines keep their
                                    // comment.
                                    DataRow[] tabArray = resultFolders.Tables[1].Select(string.Format("LI_CON={0}", Api.UnquoteSql(ligne["LI_CON"].ToString())));
                                    if (tabArray.Length > 0)
                                    {
                                        ligne[Api.COMMENT] = tabArray[0][Api.COMMENT];
                                    }
                                }
                            }

                            string exPIEDS = modifiedBilling.PIEDS[Api.ABO_DEB_PERIODE].ToString();
                            if (askRet.Renew)
                            {  // Renew the subscriptions
                                // Renewal applies only to a start period of seven characters with
                                // a dash at index 2, as in MM-YYYY; any other value stays
                                // unchanged. AboPerIncrement receives that period, ABO_NB_PERIODE
                                // and askRet.RenewPeriods.
                                if (exPIEDS.Length == 7)
                                {
                                    if (exPIEDS.Substring(2, 1) == "-")
                                    {

                                        modifiedBilling.PIEDS[Api.ABO_DEB_PERIODE] = Api.AboPerIncrement(exPIEDS, Convert.ToInt32(modifiedBilling.PIEDS[Api.ABO_NB_PERIODE]), askRet.RenewPeriods);

                                    }
                                }
                            }

                            // PI_REFCONTRAT is set only while empty, so a rerun keeps the first
                            // copied reference.
                            if (addReferenceContract)
                            {
                                // In this case the sequence of document is added on technical field named PI_REFCONTRAT.
                                if (modifiedBilling.PIEDS[Api.PI_REFCONTRAT].ToString() == "")
                                {
                                    modifiedBilling.PIEDS[Api.PI_REFCONTRAT] = modifiedBilling.PIEDS[Api.REFERENCE];

                                    // The delivery client is reset from the invoiced client: a
                                    // copy of the client table named CLIENTS_LIVRE is added when
                                    // none exists, otherwise the existing delivery table is
                                    // emptied and refilled with the client row.
                                    if (modifiedBilling.CLI_LIV == null)
                                    {
                                        DataTable datacopy = modifiedBilling.Client.Table.Copy();
                                        datacopy.TableName = "CLIENTS_LIVRE";
                                        modifiedBilling.DataSet.Tables.Add(datacopy);
                                    }
                                    else
                                    {
                                        modifiedBilling.CLI_LIV.Table.Rows.Clear();
                                        modifiedBilling.CLI_LIV.Table.ImportRow(modifiedBilling.Client);

                                    }
                                }
                            }

                            // Save the modification for the billing
                            bool nDirty = modifiedBilling.UpdateAmounts();


                            // Totals are recomputed before Save; a failed save is reported with
                            // the origin sequence and the document number, then skipped uncounted.
                            if (!modifiedBilling.Save())
                            {
                                Dialogs.Stop(string.Format(@"L'objet {0}:{1} " + Environment.NewLine + "{2}",
                                    askRet.SequencOrig[Api.SEQUENC], modifiedData[Api.NUMERO], modifiedBilling.lastError));
                                continue;
                            }
                            // Only successfully saved documents add an entry and raise nbrOK.
                            Msg.AppendFormat(@"DOS366;{0};{1};", typeVA, modifiedData[Api.NUMERO]);
                            nbrOK++;
                        }
                    }
                    //Destroy progress bar
                    Progress.ProgressDestroy();
                    // The progress bar and wait window are removed after the loop; the earlier
                    // returns happen before they are created.
                    WaitStatic.WaitClear();
                }
            }

            if (silent)
            {
                // Silent callers get only the count; the summary, refresh and history below are
                // skipped.
                return nbrOK;
            }

            // The plural text is used above one; zero and one share the singular text.
            if (nbrOK > 1)
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                    @"{0} objets mis à jour.",
                    @"{0} records updated.",
                    @"{0} objets mis à jour."), nbrOK));
            }
            else
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                    @"{0} objet mis à jour.",
                    @"{0} record updated.",
                    @"{0} objet mis à jour."), nbrOK));
            }

            // Form refresh and the history entry happen only when at least one document was saved.
            if (nbrOK >= 1)
            {
                Msg.Length -= 4;

                BillingForm.RefreshOpenForms(TypeVAPEnum.Purchase);

                string detail = string.Format(@"Type={0};Sequenc={1};Objets modifiés={2}", typeVA, Api.UnquoteSql(askRet.SequencOrig[Api.SEQUENC].ToString()), Msg);
                // The history detail holds the type, the unquoted origin sequence and the
                // collected entries, and is tied to the origin sequence.
                Globals.MainInstance.ShowHistAfterAutomaticProcedure(typeVA.ToString(),detail,false,
                    askRet.SequencOrig[Api.SEQUENC].ToString());
            }
            return nbrOK;
        }


        ///<summary>
        /// Runs the daily operations report for the given type, unless the current user is an administrator.
        ///</summary>
        public static void DailyOperations(DailyOperationsTypeVA typeVA, bool caOnly)
        {
            // USERS_ADMIN of the current user is converted to a boolean; administrators return
            // before any report is prepared.
            if (Convert.ToBoolean(Globals.CurrentUser[Api.USERS_ADMIN]))
                return;

            // caOnly is passed through unchanged, with the last argument fixed to false.
            PrepareDailyOperationsReport(typeVA, caOnly, false);

        }

    }
}
