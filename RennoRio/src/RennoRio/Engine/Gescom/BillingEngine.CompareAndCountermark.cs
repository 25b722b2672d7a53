/*
 * Keeps one query result in a static cache keyed by query text, document type, third party and VAT
 * type. Also holds the billing engine's routines for driving a single amount line, resetting a
 * line, comparing lines on the server and countermarking documents. SetLineAmount turns a target
 * amount into a unit price on a reused or newly added service line, then recalculates line and
 * footer totals. Compare bulk-loads the current and reference lines into temporary tables inside a
 * transaction, reads the differences and rolls back, then records and shows them; BeforeCompare
 * may cancel it, and AfterCompare follows only a completed run. Countermark saves countermarks and
 * opens a history of the numbers it marked.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using System.Management;

using MercatorApi;
using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingDialogs;
using RennoRio.Interfaces;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace RennoRio.Engine.Gescom
{
    //#############################################################################
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, MercatorController.IBillingEngine
    {
        //-------------------------------------------------------------------------
        internal static void ClearCache()
        {
            // Doc type -1 and null text ensure no later lookup matches until a new set is stored.
            CachedQuery = null;
            CachedDocType = -1;
            CachedThirdPartyId = null;
            CachedDataSet = null;
        }
        /// <summary>
        /// Returns null when any key differs; with a single entry, alternating between two
        /// different queries misses every time.
        /// </summary>
        private static DataSet GetCachedDataSet(StringBuilder query, int docType, string thirdPartyId, Billing.TypeVAEnum typeVA)
        {
            // A hit needs the query text, document type, third party and VAT type to match the last
            // stored call. A copy is returned so callers cannot change the cached set.
            if (query.ToString() == CachedQuery &&
                docType == CachedDocType)
            {
                if (thirdPartyId == CachedThirdPartyId &&
                    typeVA == CachedTypeVa)
                    return CachedDataSet.Copy();
            }
            return null;
        }
        /// <summary>
        /// Replaces the single cached entry and holds the given DataSet by reference, so later
        /// reads copy from that same set.
        /// </summary>
        private static void SetCachedDataSet(StringBuilder query, int docType, string thirdPartyId, Billing.TypeVAEnum typeVA, DataSet dataSet)
        {
            CachedQuery = query.ToString();
            CachedDocType = docType;
            CachedThirdPartyId = thirdPartyId;
            CachedTypeVa = typeVA;
            CachedDataSet = dataSet;
        }

        //#############################################################################

        internal bool SetLineAmount(double amount, bool refresh)
        {
            // Double.MinValue marks a newly added line, so the unchanged-price check below can
            // never end the call early for it.
            double previousPrice = Double.MinValue;
            DataRow line;
            // Reuses the first line whose net amount is zero; when several match, the others are
            // left untouched.
            DataRow[] rows = LIGNES.Select(MercatorConstants.MONTANT_HT + " = 0");
            if (rows.Length == 0)
            {
                // With no such line and a target that rounds to zero at NDec places, there is
                // nothing to add, so the call succeeds without touching the table.
                if (Math.Round(amount, NDec) == 0D)
                    return true;
                int index = this.AppendLine();
                // The appended line becomes the service item configured in ParamsMap; this is the
                // only path in the method that returns false.
                if (!this.InsertItem(Globals.ParamsMap[MercatorConstants.SERVICE], index, -1, true))
                    return false;
                line = LIGNES.Rows[index];
            }
            else
            {
                // A zero target removes the reused line instead of pricing it, then recalculates
                // totals.
                if (Math.Round(amount, NDec) == 0D)
                {
                    LIGNES.Rows.Remove(rows[0]);
                    bool updated = UpdateAmounts();
                    return true;
                }
                line = rows[0];
                previousPrice = Convert.ToDouble(line[MercatorConstants.PRIXUNITAIRE]);
            }
            short tcd = Convert.ToInt16(PIEDS[MercatorConstants.TCD]);
            double unitPrice;
            // When TCD is 1 the target is treated as tax-inclusive, so VAT is stripped before the
            // TAUX1 discount is reversed; e.g. amount 121, VAT 21, TAUX1 10 gives 121 / 1.21 =
            // 100, then 100 / 0.9 = 111.11 with NDec 2. Otherwise only the discount is reversed:
            // 121 / 0.9 = 134.44.
            if (tcd == 1)
                unitPrice = Math.Round(amount / (1D + (Convert.ToDouble(line[MercatorConstants.TAUXTVA]) / 100D)) / (1D - (Convert.ToDouble(PIEDS[MercatorConstants.TAUX1]) / 100D)), NDec);
            else
                unitPrice = Math.Round(amount / (1D - (Convert.ToDouble(PIEDS[MercatorConstants.TAUX1]) / 100D)), NDec);
            // If the rounded price equals the line's current price, nothing is recalculated.
            if (Math.Round(unitPrice - previousPrice, NDec) == 0D)
                return true;
            line[MercatorConstants.PRIXUNITAIRE] = unitPrice;
            // Line amounts are refilled from the new price first, so the following UpdateAmounts
            // works from them.
            FillLineAmounts(this, line, -1, false);
            bool amountsUpdated = UpdateAmounts();
            // The conditioned total is refreshed only where the footer table has that column.
            if (PIEDS.Table.Columns.Contains(MercatorConstants.TOTAL_CND_T))
                PIEDS[MercatorConstants.TOTAL_CND_T] = Globals.MainInstance.CalculateConditionedAmount(PIEDS, typeVa);
            return true;
        }
        //-------------------------------------------------------------------------
        public void ClearItem(DataRow dr_ligne)
        {
            lastError = null;
            hasError = false;
            // Without the header table for the current VAT type and the footer table, the line is
            // not reset; lastError is set and the call returns.
            if (this.WorkingData == null ||
                this.WorkingData.Tables.Contains(Billing.HeaderTableName + typeVa.ToString()) == false ||
                this.WorkingData.Tables.Contains(Billing.TABLE_FOOTERS) == false)
            {
                lastError = "Fatal error:\n";
                return;
            }
            if (isClosed)
            {
                lastError = "Fatal error: table has changed.";
                return;
            }
            ResetLine(dr_ligne);
        }
        //-------------------------------------------------------------------------
        public bool Compare()
        {
            lastError = null;
            hasError = false;
            // Each guard sets lastError and returns false without raising any event; the compare
            // table for the current VAT type is required here in addition to the header and footer
            // tables.
            if (this.WorkingData == null
                || this.WorkingData.Tables.Contains(Billing.HeaderTableName + typeVa.ToString()) == false
                || this.WorkingData.Tables.Contains(Billing.CompareTableName + typeVa.ToString()) == false
                || this.WorkingData.Tables.Contains(Billing.TABLE_FOOTERS) == false
                )
            {
                lastError = "Fatal error:\n";
                return false;
            }
            if (isClosed)
            {
                lastError = "Fatal error: table has changed.";
                return false;
            }
            if (this.isReadOnly)
            {
                lastError = "Fatal error: calculation in progress.";
                return false;
            }
            if (PIEDS_COMPARE == null || LIGNES_COMPARE == null)
            {
                lastError = "Initialisation error. Please contact support.";
                return false;
            }
            // Web sessions stop here as well, before BeforeCompare is raised.
            if (Api.IsWeb)
            {
                lastError = "Takes time";
                return false;
            }

            // Subscribers can cancel through CancelCompare; a cancelled compare returns false and
            // does not raise AfterCompare.
            var eBCO = new BeforeCompareEventArgs();
            RaiseBeforeCompare(eBCO);
            if (eBCO.CancelCompare) return false;

            DataSet DsQ = null;

            using (MercatorApi.MercatorSqlConnection cnTemp = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A null Connection ends the compare with false and no message set.
                if (cnTemp.Connection == null)
                    return false;

                using (SqlTransaction sqlTrans = cnTemp.Connection.BeginTransaction())
                {
                    // Both line sets go into '#' temporary tables on the same connection and
                    // transaction so the command below can read them; a failed load returns false
                    // before the command runs.
                    if (!Api.BulkDataTable(this.LIGNES, ("#" + Billing.LineTableName), cnTemp.Connection, sqlTrans, Billing.CompareTableName + typeVa.ToString()))
                    {
                        lastError = "Failed to import data";
                        return false;
                    }
                    if (!Api.BulkDataTable(this.LIGNES_COMPARE, ("#" + Billing.CompareTableName), cnTemp.Connection, sqlTrans, Billing.CompareTableName + typeVa.ToString()))
                    {
                        lastError = "Failed to import data";
                        return false;
                    }

                    string procName = (Globals.OptionsValue.Contains("R_Q_GESCOM_SAISIE_DEVIS") ? "R_Q_GESCOM_SAISIE_DEVIS" : "PRO_GESCOM_SAISIE_DEVIS");
                    string cmdText = String.Format("EXEC dbo.{1} 0, '{0}', @Var, '{2}'", Globals.Langue, quantityColumn, procName).Replace(MercatorConstants.NEWLINESQL, MercatorConstants.SPACE).Replace(MercatorConstants.SPACE + Api.Replicate(MercatorConstants.SPACE, 6), MercatorConstants.SPACE);
                    if (Globals.OptionsValue.Contains("R_Q_GESCOM_SAISIE_DEVIS"))
                        cmdText += "".Replace(MercatorConstants.NEWLINESQL, MercatorConstants.SPACE).Replace(MercatorConstants.SPACE + Api.Replicate(MercatorConstants.SPACE, 7), MercatorConstants.SPACE);
                    cmdText += "".Replace(MercatorConstants.NEWLINESQL, MercatorConstants.SPACE).Replace(MercatorConstants.SPACE + Api.Replicate(MercatorConstants.SPACE, 6), MercatorConstants.SPACE).Replace("@N_DEC_Q", Globals.N_DEC_Q.ToString());

                    using (SqlCommand cmd = new SqlCommand(cmdText, cnTemp.Connection, sqlTrans))
                        DsQ = Api.Zselect(cnTemp.Connection, cmd);
                    // Rolling back after the read discards the loaded rows and anything the
                    // command wrote; only DsQ, already read, is kept.
                    sqlTrans.Rollback();
                }
            }

            // A null result returns false without setting lastError.
            if (DsQ == null) return false;

            // No rows means no difference: the user is told in the session language, and from
            // version 860 one row stamped with the current time is still added to COMPARISON, so
            // the run is recorded.
            if (DsQ.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No difference.", "Aucune différence.", "Geen verschillen."));
                if (Globals.VersionNumber >= 860)
                {
                    if (this.COMPARISON != null)
                    {
                        var drComp = this.COMPARISON.NewRow();
                        drComp[Billing.Aggregate.EditingDateTimeFieldName] = DateTime.Now;
                        this.COMPARISON.Rows.Add(drComp);
                    }
                }
            }
            else
            {
                // Trailing spaces are trimmed from the result before it is copied or shown.
                Api.TrimEndDataTable(DsQ.Tables[0]);

                if (Globals.VersionNumber >= 860)
                {
                    if (this.COMPARISON != null)
                    {
                        // All rows of one run share a single timestamp taken once before the loop.
                        var ed = DateTime.Now;
                        foreach (DataRow drComparison in DsQ.Tables[0].Rows)
                        {
                            DataRow drInz = this.COMPARISON.NewRow();
                            Api.DataRowMerge(drInz, drComparison);
                            drInz[Billing.Aggregate.EditingDateTimeFieldName] = ed;
                            this.COMPARISON.Rows.Add(drInz);
                        }
                    }
                }

                string tiers = Globals.ParamsMap[MercatorConstants.N_TIERS];
                // The added flag is false only when the third-party parameter is '..' and the
                // original article type starts with the service type; e.g. with tiers '..' a
                // service difference gets false while an article difference gets true, and with
                // any other tiers every row gets true.
                DataColumn dc = DsQ.Tables[0].Columns.Add(Billing.LineOfInvoice.CatalogDifferenceIsDisplayed, typeof(bool));
                foreach (DataRow drDifference in DsQ.Tables[0].Rows)
                    drDifference[Billing.LineOfInvoice.CatalogDifferenceIsDisplayed] = (tiers != ".." || !drDifference[MercatorConstants.TYPE_ARTICLE_ORIGINE].ToString().StartsWith(Billing.ArticleType.Service));

                // Closing the dialog with anything but OK returns false and skips AfterCompare;
                // rows already added to COMPARISON remain.
                using (BillingCompare dlgBilCmp = new BillingCompare(DsQ.Tables[0], this.billingForm))
                    if (dlgBilCmp.ShowDialog(this.billingForm) != DialogResult.OK)
                        return false;
            }
            // AfterCompare is raised both when there was no difference and when the dialog was
            // confirmed.
            this.RaiseAfterCompare();
            return true;
        }
        //-------------------------------------------------------------------------
        public void Countermark()
        {
            using (MercatorApi.MercatorSqlConnection cnTemp = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cnTemp.Connection == null)
                    return;

                // These start at opposite extremes and are filled by SaveCountermarks with the
                // field and number range it marked.
                string fieldName = null;
                long firstNumber = long.MaxValue;
                long lastNumber = long.MinValue;
                int count = 0;
                // On failure, lastError is shown only if it was set; otherwise the call ends
                // silently.
                if (SaveCountermarks(cnTemp, ref fieldName, ref firstNumber,
                    ref lastNumber, ref count, false))
                {
                    // Singular wording is used for both 0 and 1 marked documents.
                    if (count > 1)
                        Dialogs.Stop(String.Format("{0} documents or tickets have been marked with the same billing number.", count));
                    else
                        Dialogs.Stop(String.Format("{0} document or ticket has been marked with the same billing number.", count));
                    // Open purchase forms are refreshed and the history is opened only when at
                    // least one document was marked.
                    if (count >= 1)
                    {
                        RennoRio.Forms.Billing.BillingForm.RefreshOpenForms(Billing.TypeVAPEnum.Purchase);
                        // The filter excludes firstNumber and includes lastNumber; e.g. field F
                        // with first 100 and last 105 gives "F > 100 AND F <= 105", which lists
                        // 101 to 105.
                        string Query = String.Format("{0} > {1} AND {0} <= {2}", Api.UnquoteSql(fieldName), firstNumber, lastNumber);
                        Globals.MainInstance.ShowHistAfterAutomaticProcedure("Tickets and invoices list", Query, fieldName);
                    }
                }
                else if (String.IsNullOrEmpty(lastError) == false)
                    Dialogs.Stop(lastError);
            }
        }
    }
}
