/*
 * Generates sales invoices from subscription records, and wraps the countermark generation in two
 * public entry points. The interactive PrestationsGeneration first checks the site and options,
 * closes open sales forms and asks for a subscription, a date range and a journal. It then calls
 * GeneratePrestations, which selects the subscription rows and builds one invoice per row from its
 * consumption lines through a BillingEngine. Both entry points clear the BillingEngine cache after
 * generating. After an interactive run, the saved invoice number range is used to open a history
 * view of the new invoices.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._Dialogs;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.ICustomizers;
using RennoRio.Sig;
using RennoRio.Wait;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        private static SimulationDoneEventHandler simulationDoneHandler;

        /// <summary>Génère les prestations</summary>
        public static void PrestationsGeneration()
        {
            int i;

            // The generation is refused when the site name matches this value or the "/OPGEPRE"
            // option is absent.
            if (Globals.MercatorNomSite == "CORDON 4.0" || !Globals.MercatorOptions.Contains("/OPGEPRE"))
                return;

            // Any open BillingForm for "Ventes_FP" must be closed first; if closing does not
            // succeed, nothing is generated.
            if (!_Divers.CloseAllFormsByType(typeof (Billing.BillingForm), "Ventes_FP")) return;

            using (GescomAskPrestationsGeneration frmAskPrestationsGeneration = new GescomAskPrestationsGeneration())
            {
                frmAskPrestationsGeneration.ShowDialog(Globals.ScreenWindow);
                if (frmAskPrestationsGeneration.DialogResult != DialogResult.OK)
                    return;

                // The PRES_SELECOUT parameter is converted to an int and used both to filter the
                // journal dialog and to create each billing engine.
                int displaySelection = Api.ValSafeInt(Globals.ParamsMap["PRES_SELECOUT"]);

                string SelectedJournal;
                // When PRES_TYPE is "1", the user picks the journal in a dialog and cancelling
                // aborts. Any other value is itself taken as the journal code, and an empty value
                // stops with a message.
                if (Globals.ParamsMap["PRES_TYPE"] == "1")
                {
                    DialogAskPieceRet askPiece = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue, "Quel est le journal utilisé pour générer les ventes séparées ?", "Which journal is used to generate separated sales ?", "Welches Journal für die getrennten Kassenticket verwendet wird ?"), AskPieceEnum.V, displaySelection, false, "", displaySelection, displaySelection);
                    if (askPiece == null)
                        return;
                    SelectedJournal = askPiece.Journal;
                }
                else
                {
                    SelectedJournal = Globals.ParamsMap["PRES_TYPE"];

                    if (SelectedJournal == "")
                    {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Vous devez choisir le journal utilisé pour générer les ventes en groupées.",
                                                        "You have to choose the journal used to generate the grouped sales.",
                                                        "Sie müssen das Journal auswählen, das für die Erzeugung des gruppierten Kassenticket verwendet wird."));
                        return;
                    }
                }
                // Passes true as the last argument because the site, option and open-form checks
                // have already been done above. The returned count is not shown to the caller
                // here.
                i = GeneratePrestations(((ListControl) frmAskPrestationsGeneration.PrestationCombo).SelectedValue.ToString(), frmAskPrestationsGeneration.dateTimeInput1.Value, frmAskPrestationsGeneration.dateTimeInput2.Value, SelectedJournal, false, true);
                BillingEngine.ClearCache();
            }
        }

        /// <summary>
        /// Génère les prestations
        /// </summary>
        /// <param name="idPrestat">Code de la prestation</param>
        /// <param name="date1">Date de début</param>
        /// <param name="date2">Date de fin</param>
        /// <param name="journal">Journal utilisé si la génération se fait en facture</param>
        /// <param name="silent">True: pas de message Ok</param>
        public static int PrestationsGeneration(string idPrestat, DateTime date1, DateTime date2, string journal, bool silent)
        {
            int i;

            // Passes false as the last argument, so GeneratePrestations repeats the site, option
            // and open-form checks before generating.
            i = GeneratePrestations(idPrestat, date1, date2, journal, silent, false);
            BillingEngine.ClearCache();

            return i;
        }

        /// <summary>Génère les prestations</summary>
        /// <param name="date1">Date de début</param>
        /// <param name="date2">Date de fin</param>
        private static int GeneratePrestations(string idPrestat, DateTime date1, DateTime date2, string journal, bool silent, bool AutomationOrEmbeddedSql)
        {
            Int64 ID1, ID2;
            int nSaves, pos;
            List<MercatorSqlParam> sqlParams;
            string req;

            // The checks run only when the caller has not done them already; the interactive entry
            // point passes true to skip them.
            if (!AutomationOrEmbeddedSql)
            {
                if (Globals.MercatorNomSite == "CORDON 4.0" || !Globals.MercatorOptions.Contains("/OPGEPRE"))
                    return 0;

                if (!_Divers.CloseAllFormsByType(typeof(Billing.BillingForm), "Ventes_FP")) return 0;
            }

            int displaySelection = Api.ValSafeInt(Globals.ParamsMap["PRES_SELECOUT"]);
            int nDecQte = Globals.N_DEC_Q;

            // The journal is valid only if the "Journaux" lookup, filtered by the subquery on
            // JOUR_TYPE = 1 in the COMPTA table suffixed with displaySelection, returns a
            // non-blank value. Otherwise the run stops and returns 0.
            if (xFunctions.xLookUpString("Journaux", "", journal, "", string.Format("(SELECT JOUR_SELECOUT FROM SQLUSER.COMPTA_{0} WHERE JOUR_TYPE = 1)", displaySelection)).TrimEnd() ==  "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, 
                                             "Le journal sélectionné n'est pas un journal valide.\rLa génération est annulée.",
                                             "The chosen journal isn't a valid one.\rThe generation is cancelled.", 
                                             "Der ausgewählte Journal ist kein Journal.\rDie Erzeugung ist abgesagt."));
                return 0;
            }

            req = QUE._QPrestat.GenPrest;

            sqlParams = new List<MercatorSqlParam>();
            sqlParams.Add(new MercatorSqlParam("@ANN1", date1));
            // The end date gets one more day, so the @ANN2 value lies past the last requested day.
            sqlParams.Add(new MercatorSqlParam("@ANN2", date2.AddDays(1)));

            // The IDPRESTAT filter fragment and its parameter are added only when a subscription
            // code is given. With a null or empty code, all subscriptions in the date range are
            // selected.
            if (!string.IsNullOrEmpty(idPrestat))
            {
                req += QUE._QPrestat.GenPrestIDPrestat;
                sqlParams.Add(new MercatorSqlParam("@IDPRESTAT", idPrestat, SqlDbType.Char, 10));
            }

            req += QUE._QPrestat.GenPrestWhere;
            req += QUE._QPrestat.GenPrestOrderBy;

            IStringUpdater stringUpdater;
            // A customizer implementing IStringUpdater may rewrite the assembled query before it
            // runs.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
            {
                stringUpdater = (IStringUpdater) Globals.MainInstance.Customizer;
                req = stringUpdater.StringUpdate(req);
            }

            DataSet dsPrestat = Api.Zselect(Globals.RepDataValue, req, sqlParams);
            if (dsPrestat == null)
                return 0;

            // No matching rows returns 0; the message is shown only when silent is false.
            if (dsPrestat.Tables[0].Rows.Count == 0)
            {
                if (!silent)
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));

                return 0;
            }

            Api.TrimEndDataTable(dsPrestat.Tables[0]);

            // ID1 and ID2 start at the extreme long values so the first saved number replaces
            // both. For example, saves numbered 105, 103 and 107 leave ID1 = 103 and ID2 = 107.
            ID1 = long.MaxValue;
            ID2 = long.MinValue;
            nSaves = 0;
            pos = 0;

            Progress.ProgressCreate(dsPrestat.Tables[0].Rows.Count);

            foreach (DataRow drPrestat in dsPrestat.Tables[0].Rows)
            {
                DataSet dsConsos;
                bool bErrorDuration;
                BillingEngine be;
                string heringege;

                Progress.ProgressIncrement(1);

                heringege = _Divers.Iif_langue(Globals.Langue, "Génération pour l'abonnement ", "Generation for the subscription ", "Génération pour l'abonnement ") + drPrestat["IDPRESTAT"] + "-" + Convert.ToDateTime(drPrestat["IDDATEBEG"]).ToShortDateString() + "...";
                WaitStatic.WaitWindow(heringege);

                // Consumption lines for one subscription are selected by subscription, customer
                // and start date. The end bound is the start date plus one day.
                sqlParams = new List<MercatorSqlParam>();
                sqlParams.Add(new MercatorSqlParam("@IDPRESTAT", drPrestat["IDPRESTAT"], SqlDbType.Char));
                sqlParams.Add(new MercatorSqlParam("@IDCLI", drPrestat["IDCLI"], SqlDbType.Char));
                sqlParams.Add(new MercatorSqlParam("@IDDATEBEG", drPrestat["IDDATEBEG"]));
                sqlParams.Add(new MercatorSqlParam("@IDDATEEND", Convert.ToDateTime(drPrestat["IDDATEBEG"]).AddDays(1)));
                dsConsos = Api.Zselect(Globals.RepDataValue, QUE._QPrestat.GenPrestConso, sqlParams);

                if (dsConsos != null)
                {
                    Api.TrimEndDataTable(dsConsos.Tables[0]);

                    // One engine is created and disposed per subscription row. Each continue
                    // inside this using still disposes it before the next row.
                    using (be = BillingEngine.CreateEngine(TypeVAEnum.Sale, displaySelection, journal, BillingEngine.ContextEnum.PrestationsGeneration))
                    {
                        if (be.WorkingData == null)
                            continue;

                        // pos is read from the engine's TYPE_CLIENT sequence setting until the
                        // first invoice is saved. It later decides the last argument of the
                        // history view call.
                        if (nSaves == 0)
                        {
                            pos = Convert.ToInt32(be.SEQUENC["TYPE_CLIENT"]);
                        }

                        // If the customer cannot be applied, the error is shown and this
                        // subscription is skipped without an invoice.
                        if (!be.ApplyCustomerSupplier(drPrestat["IDCLI"].ToString()))
                        {
                            Dialogs.Stop(String.Format("Impossible de sauvegarder l'abonnement {0}, la facture n° {1}.", drPrestat["IDPRESTAT"].ToString() + "-" + Convert.ToDateTime(drPrestat["IDDATEBEG"]).ToShortDateString(), be.lastError));
                            continue;
                        }
                        be.PIEDS["IDPRESTAT"] = drPrestat["IDPRESTAT"];
                        be.PIEDS["IDDATEBEG"] = drPrestat["IDDATEBEG"];

                        // Injection dans la facture des lignes de consos
                        bErrorDuration = false;
                        foreach (DataRow drConso in dsConsos.Tables[0].Rows)
                        {
                            DateTime dtBeg, dtEnd;
                            string heure;
                            int pos2;

                            dtBeg = Convert.ToDateTime(drConso["DEBT_COMP"]);
                            dtEnd = Convert.ToDateTime(drConso["FIT_COMP"]);

                            // An empty HEUR_COMP is treated as "0000", meaning no time is deducted
                            // from the duration.
                            heure = drConso["HEUR_COMP"].ToString() == "" ? "0000" : drConso["HEUR_COMP"].ToString();

                            // A new line is appended and its index is used to fill optional
                            // columns. Each column is written only if it exists in LIGNES.
                            pos2 = be.AppendLine(true);
                            if (be.LIGNES.Columns.Contains("YEDATE"))
                            {
                                be.LIGNES.Rows[pos2]["YEDATE"] = dtBeg.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                            }
                            if (be.LIGNES.Columns.Contains("YEDATE2"))
                            {
                                be.LIGNES.Rows[pos2]["YEDATE2"] = dtEnd.ToString("yyyy-MM-dd", DateTimeFormatInfo.InvariantInfo);
                            }
                            if (be.LIGNES.Columns.Contains("YEHEURDEB"))
                            {
                                be.LIGNES.Rows[pos2]["YEHEURDEB"] = heure;
                            }
                            if (be.LIGNES.Columns.Contains("IDDATEBEG"))
                            {
                                be.LIGNES.Rows[pos2]["IDDATEBEG"] = drPrestat["IDDATEBEG"];
                            }
                            if (be.LIGNES.Columns.Contains("YENUPALETTE"))
                            {
                                be.LIGNES.Rows[pos2]["YENUPALETTE"] = drConso["YENUPALETTE"];
                            }
                            if (be.LIGNES.Columns.Contains("YENUUVO"))
                            {
                                be.LIGNES.Rows[pos2]["YENUUVO"] = drPrestat["IDPRESTAT"];
                            }

                            // Quantity in hours equals end minus begin, less the HHMM value in
                            // heure. For example, 08:00 to 17:30 with "0030" gives 9h30 minus
                            // 0h30, which is 9.0, then rounded to N_DEC_Q decimals.
                            TimeSpan duration = dtEnd.Subtract(dtBeg) - new TimeSpan(Api.ValSafeInt(Api.Left(heure, 2)), Api.ValSafeInt(Api.Right(heure, 2)), 0);

                            // A failed insert shows the error and sets bErrorDuration. It then
                            // leaves the line loop, and the whole invoice for this subscription is
                            // dropped.
                            if (!be.InsertItem(drConso["IDARTICLE"].ToString(), be.LIGNES.Rows[pos2], Math.Round(duration.TotalHours, nDecQte)))
                            {
                                Dialogs.Stop(String.Format("Impossible de sauvegarder l'abonnement {0}, la facture n° {1}.", drPrestat["IDPRESTAT"].ToString() + "-" + Convert.ToDateTime(drPrestat["IDDATEBEG"]).ToShortDateString(), be.lastError));
                                bErrorDuration = true;
                                break;
                            }

                            // When LIGNES has no YENUPALETTE column, the palette value goes to
                            // XNUPALETTE instead. This happens after InsertItem has filled the
                            // row.
                            if (!be.LIGNES.Columns.Contains("YENUPALETTE"))
                            {
                                be.LIGNES.Rows[pos2]["XNUPALETTE"] = drConso["YENUPALETTE"];
                            }
                        }

                        if (bErrorDuration)
                            continue;

                        // The UpdIdPrestat command carries the same subscription, customer and
                        // one-day window keys as the consumption query. It is handed to the engine
                        // before Save.
                        be.LockCommand = new SqlCommand(QUE._QPrestat.UpdIdPrestat);
                        be.LockCommand.Parameters.AddWithValue("@IDPRESTAT", drPrestat["IDPRESTAT"]).SqlDbType = SqlDbType.Char;
                        be.LockCommand.Parameters.AddWithValue("@IDCLI", drPrestat["IDCLI"]).SqlDbType = SqlDbType.Char;
                        be.LockCommand.Parameters.AddWithValue("@IDDATEBEG", drPrestat["IDDATEBEG"]);
                        be.LockCommand.Parameters.AddWithValue("@IDDATEEND", Convert.ToDateTime(drPrestat["IDDATEBEG"]).AddDays(1));

                        // Création de la facture
                        if (!be.Save())
                        {
                            Dialogs.Stop(String.Format("Impossible de sauvegarder l'abonnement {0}, la facture n° {1}.", drPrestat["IDPRESTAT"].ToString() + "-" + Convert.ToDateTime(drPrestat["IDDATEBEG"]).ToShortDateString(), be.lastError));
                            continue;
                        }

                        ++nSaves;

                        // Keeps the lowest and highest saved invoice numbers for the history query
                        // below.
                        if (be.SavedNumber < ID1)
                            ID1 = be.SavedNumber;

                        if (be.SavedNumber > ID2)
                            ID2 = be.SavedNumber;
                    }
                }
            }
            
            WaitStatic.WaitClear();
            Progress.ProgressDestroy();

            // In silent mode the count is returned without any message, refresh or history view.
            if (silent)
                return nSaves;

            // The plural message is used only above one invoice; zero and one use the singular
            // wording.
            if (nSaves > 1)
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Génération terminée.  {0} factures ont été créées.", "Generation finished.  {0} invoices have been created.", "Endre generation. Es {0} rechnungen eingereicht wurden."), nSaves));
            else
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Génération terminée.  {0} facture a été créée.", "Generation finished.  {0} invoice has been created.", "Endre generation. Es {0} rechnung erstellt wurde."), nSaves));

            // The history view is shown only when at least one invoice was saved, so ID1 and ID2
            // hold real numbers.
            if (nSaves >= 1)
            {
                string v_sSelect;
                SigBase sigCli;

                Billing.BillingForm.RefreshOpenForms(TypeVAPEnum.Sale);

                // Selects the journal's invoices numbered from ID1 to ID2 whose IDTYPEFACT is not
                // 'X'. Other invoices numbered between them in the same journal also match.
                v_sSelect = String.Format("SELECT * FROM SQLUSER.COMPTA_G WHERE CODE_CPT = '{0}' AND IDTYPEFACT <> 'X' AND NUM_PIECE BETWEEN {1} AND {2}", Api.UnquoteSql(journal), ID1, ID2);

                sigCli = _SigsStatic.SigByModule(_SigEnum.CLI);

                // The last argument is true when pos is not 1 or when the customer signature's
                // field list has an EX_CLI entry.
                Globals.MainInstance.ShowHistAfterAutomaticProcedure("Ventes_FP", v_sSelect, pos != 1 || ((SigCli) sigCli).FieldList.ContainsKey("EX_CLI"), journal);
            }
            
            return nSaves;
         }

        /// <summary>
        /// Création de contremarques à partir des AR
        /// </summary>
        public static void CountermarksGeneration()
        {
            // Runs the countermark generation with no prefilled answers and false as the second
            // argument.
            int qty = GenerateCountermarks(null, false);
        }

        /// <summary>
        /// Création de contremarques à partir des AR au format MercDatamodel
        /// </summary>
        /// <param name="askRet">Tous les champs remplis</param>
        /// <returns>Nb contremarques crées</returns>
        public static int CountermarksGeneration(GescomAskCountermarksGeneration.GescomAskCountermarksGenerationRet askRet)
        {
            // Forwards the prefilled answers and returns the number of countermarks created.
            return GenerateCountermarks(askRet,false);
        }
    }
}
