using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Gescom.GescomDialogs;
using RennoRio.Engine.Gescom;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Billing;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// provoque l'affichage d'une boîte de dialogue, sélection des abonnements à traiter, traitement des abonnements: création des factures (voir ficheABO pour les modalités), affichage du résultat
        /// </summary>
        /// <param name="typeVA"></param>
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA)
        {
            // Interactive entry point: no preset answers, so the dialog asks the user which
            // subscriptions to process.
            SubscriptionsGeneration(typeVA, null, false);
        }

        /// <summary>
        /// provoque l'affichage d'une boîte de dialogue, sélection des abonnements à traiter, traitement des abonnements: création des factures (voir ficheABO pour les modalités), affichage du résultat
        /// </summary>
        /// <param name="typeVA"></param>
        /// <param name="askRet">!=null pour traiter les factures sans intervention de l'utilisateur</param>
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet askRet)
        {
            // A non-null askRet lets invoices be produced without user input; the third argument
            // stays false in both overloads here.
            SubscriptionsGeneration(typeVA, askRet, false);
        }

        /// <summary>
        /// Creates, for the period asked, one document of the chosen type in the destination
        /// sequence from each subscription of the origin sequence that the where clause keeps: same
        /// customer or supplier, same lines, the period covered as reference. When silent, askRet
        /// must be given and nothing is shown.
        /// </summary>
        public static void SubscriptionsGeneration(RennoRio.Engine.Gescom.Billing.TypeVAEnum typeVA, GescomAskSubscriptionsGeneration.GescomAskSubscriptionsGenerationRet askRet, bool silent)
        {
            if (silent && askRet == null)
                throw new ApplicationException("silent mode requires askRet");
            if (!_Divers.CloseAllFormsByType(typeof(BillingForm), typeVA.ToString()))
                return;
            if (askRet == null)
                using (GescomAskSubscriptionsGeneration dialog = new GescomAskSubscriptionsGeneration(typeVA))
                {
                    dialog.ShowDialog(Globals.ScreenWindow);
                    if (dialog.DialogResult != DialogResult.OK)
                        return;
                    askRet = dialog.GenerationResult;
                }

            bool sale = typeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale;
            string journal = askRet.SequencDest[Api.SEQUENC].ToString();
            DataSet ds = Api.Zselect(Globals.RepDataValue, "SELECT ID, JOURNAL, PIECE, TYPE FROM PIEDS_" + (sale ? "V" : "A") + " WHERE JOURNAL = @journal " + askRet.WhereClause + " ORDER BY PIECE",
                new MercatorSqlParam("@journal", askRet.SequencOrig[Api.SEQUENC], SqlDbType.Char));
            if (ds == null)
                return;
            if (ds.Tables[0].Rows.Count == 0)
            {
                if (!silent)
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            Api.TrimEndDataTable(ds.Tables[0]);

            int nb = 0;
            long idMin = long.MaxValue;
            long idMax = long.MinValue;
            foreach (DataRow row in ds.Tables[0].Rows)
                using (BillingEngine subscription = BillingEngine.OpenEngine(typeVA, Convert.ToInt32(row["TYPE"]), row["ID"].ToString(), row["JOURNAL"].ToString(), Convert.ToInt64(row["PIECE"]), false, BillingEngine.ContextEnum.SubscriptionsGeneration))
                using (BillingEngine document = BillingEngine.CreateEngine(typeVA, askRet.DocumentType, journal, BillingEngine.ContextEnum.SubscriptionsGeneration))
                {
                    // A subscription or a document that cannot be set up is skipped.
                    if (subscription.WorkingData == null || document.WorkingData == null)
                        continue;
                    DataRowPieds pieds = new DataRowPieds(subscription.PIEDS);
                    if (!document.ApplyCustomerSupplier(sale ? pieds.ID_CLI : pieds.ID_FOU))
                    {
                        Dialogs.Stop(document.lastError);
                        continue;
                    }
                    // The lines are copied without the keys of the subscription they belong to.
                    foreach (DataRow line in subscription.LIGNES.Rows)
                        Api.DataRowMerge(document.LIGNES.Rows[document.AppendLine()], line, true, new string[] { StringTable.StringPool.GetString(4610), StringTable.StringPool.GetString(23601), StringTable.StringPool.GetString(26560) });
                    document.PIEDS[Api.REFERENCE] = FormatSubscriptionPeriod(askRet.PeriodStart, GetPeriodMonths(pieds.ABO_PERIOD), askRet.PeriodType);
                    document.UpdateAmounts();
                    // A document that fails to save is reported and not counted.
                    if (!document.Save())
                    {
                        Dialogs.Stop(document.lastError);
                        continue;
                    }
                    nb++;
                    idMin = Math.Min(idMin, document.SavedNumber);
                    idMax = Math.Max(idMax, document.SavedNumber);
                }

            if (silent)
                return;
            if (nb > 1)
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(618475), StringTable.StringPool.GetString(618552), StringTable.StringPool.GetString(618629)), nb));
            else
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(618708), StringTable.StringPool.GetString(618783), StringTable.StringPool.GetString(618858)), nb));
            // The new documents are shown only when at least one was saved.
            if (nb >= 1)
            {
                BillingForm.RefreshOpenForms(sale ? RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Sale : RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Purchase);
                Globals.MainInstance.ShowHistAfterAutomaticProcedure(typeVA.ToString(), string.Format(StringTable.StringPool.GetString(603266), Api.UnquoteSql(journal), idMin, idMax, typeVA.ToString().ToLower()), journal);
            }
        }
    }
}
