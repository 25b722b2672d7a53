/*
 * Asks the user for a date range and reports deleted sales or purchase documents for that range.
 * The code builds a parameterised query on the HST_DOC history table and lets an optional
 * customizer rewrite it. It then runs the query behind a wait window and tidies the resulting
 * dataset. From there it either hands the data and report variables back to a CCL caller or
 * previews and prints a report file, installing that file first if it is missing. Two
 * DeliveriesInvoicing overloads forward to a three-argument overload.
 */
using System;
using MercatorApi;
using System.Collections.Generic;
using System.Data;
using System.Text;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.ICustomizers;
using RennoRio.Reporting;
using RennoRio.Wait;
using static RennoRio.Forms.Gescom.GescomDialogs.GescomAskDeliveriesInvoicing;

namespace RennoRio.Forms.Gescom.GescomProcedures
{
    public static partial class Procedures
    {

        /// <summary>
        /// Returns a filled result only when for_CCL_call is true and the query succeeds; every
        /// other path returns null, including user cancel, query failure, empty data, report
        /// install failure and a completed report run.
        /// </summary>
        internal static FilledDataSetFromFormRet RunDeletedDocumentsReport(DeletedDocumentsTypeVA typeVA, bool for_CCL_call)
        {
            DateTime[] dates;

            // Both dates default to today; a null result means the dialog was cancelled, and
            // dates[0] and dates[1] are used as start and end.
            dates = Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue,
                               "Choix de la période à éditer", "Selection of the period to print",
                               "Wahl der auszugebenden Periode"),
                           DateTime.Today, DateTime.Today);
            if (dates == null)
            {
                return null;
            }
            System.Text.StringBuilder whereClause = new StringBuilder();
            List<MercatorApi.MercatorSqlParam> args = new List<MercatorSqlParam>();
            // where clause, ajoutée au SQL
            StringBuilder builder = whereClause.AppendFormat("where " + Tables.HST_DOC + ".HD_TYPEVA = @HD_TYPEVA",
                                             typeVA);
            args.Add(new MercatorApi.MercatorSqlParam("HD_TYPEVA", typeVA.ToString()));
            // A single-day choice uses equality instead of BETWEEN, so picking today for both
            // dates yields HD_DATFAC = @HD_DATFAC with only one parameter added.
            if (dates[0] != dates[1])
            {
                whereClause.Append(" and " + Tables.HST_DOC + ".HD_DATFAC BETWEEN @HD_DATFAC and @MY_HD_DATFAC");
                args.Add(new MercatorApi.MercatorSqlParam("HD_DATFAC", dates[0]));
                args.Add(new MercatorApi.MercatorSqlParam("MY_HD_DATFAC", dates[1]));
            }
            else
            {
                whereClause.Append(" and " + Tables.HST_DOC + ".HD_DATFAC = @HD_DATFAC");
                args.Add(new MercatorApi.MercatorSqlParam("HD_DATFAC", dates[0]));
            }
            // Only history rows that carry a NUMBER are reported.
            whereClause.Append(" and " + Tables.HST_DOC + ".NUMBER IS NOT NULL");
            // Select
            string sql = "select * from " + Tables.HST_DOC + " " + whereClause.ToString() + string.Format(" order by " + Tables.HST_DOC + ".HD_NODOC, HD_DATFAC, {0}, HD_NUM, HD_TRI", typeVA);

            // A customizer implementing IStringUpdater may rewrite the final SQL text; the
            // parameters are already built, so the rewritten text must keep the same @ names.
            if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is IStringUpdater)
            {
                sql = ((IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(sql);
            }

            // The wait window stays up until WaitClear, so every exit taken after this point
            // clears it before returning.
            WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
            DataSet dataset = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, args);
            if (dataset == null)
            {
                WaitStatic.WaitClear();
                return null;
            }
            // The table is renamed to HST_DOC after trimming and filling, and the IZY column is
            // dropped when present.
            MercatorApi.Api.TrimEndDataSet(dataset);
            ReportingStatic.FillDataset(dataset);
            dataset.Tables[0].TableName = Tables.HST_DOC;
            if (dataset.Tables[0].Columns.Contains("IZY"))
            {
                dataset.Tables[0].Columns.Remove("IZY");
            }
            WaitStatic.WaitClear();

            // These variables feed both the report and a CCL caller; PgmName also becomes the
            // report title.
            Dictionary<string,object> userVars = new Dictionary<string,object>();
            userVars.Add("DateDeb", dates[0]);
            userVars.Add("DateFin", dates[1]);
            userVars.Add("DocType", typeVA.ToString());
            // In MFACT and MFD the title adds invoices for Sales and credit notes otherwise, for
            // example "Deleted documents  in invoices" with two spaces.
            if (Globals.MercatorAppl == MercatorAppl.MFACT || Globals.MercatorAppl == MercatorAppl.MFD)
            {
                userVars.Add("PgmName", _Divers.Iif_langue(Globals.Langue,
                                                    "Supports supprimés ",
                                                    "Deleted documents ",
                                                    "Gelöschte Unterlagen ")
                             + " " + (typeVA == DeletedDocumentsTypeVA.Sales
                                    ? _Divers.Iif_langue(Globals.Langue, "en factures", "in invoices", "in Rechungen")
                                    : _Divers.Iif_langue(Globals.Langue, "en avoirs", "in credit notes", "Gutschriften"))
                );
            }
            else
            {
                userVars.Add("PgmName", _Divers.Iif_langue(Globals.Langue,
                                                    "Supports supprimés ",
                                                    "Deleted documents ",
                                                    "Gelöschte Unterlagen "));
            }

            // A CCL caller receives the dataset even when it has no rows, because the empty check
            // comes later.
            if (for_CCL_call)
            {
                return new FilledDataSetFromFormRet(dataset, null, userVars);
            }

            if (dataset.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
                return null;
            }
            string reportPath;
            // With OujOuo set to "ouo" the report path stays relative; otherwise it is rooted in
            // MainDirectory under WIN_EDIT.
            if (Globals.ParamsMap["OujOuo"] == "ouo")
            {
                reportPath = "Gescom\\Features_Billing_Supports_detruits.rpl";
            }
            else
            {
                reportPath = Globals.MainDirectory + "\\WIN_EDIT\\Gescom\\Features_Billing_Supports_detruits.rpl";
            }


            // Install report if it does not exists
            if (!MercatorApi.Api.FileExists(reportPath))
            {
                // If installing the missing report fails, nothing is shown.
                if (!ReportingStatic.MainReportingInstance.InstallReadWriteReport("\\WIN_EDIT\\Gescom\\Features_Billing_Supports_detruits.rpl"))
                {
                    return null;
                }
            }
            // Create a list of preview/print outputs
            List<OutputDescriptor> outputs = new List<OutputDescriptor>();
            // The report goes to both preview and print.
            outputs.Add(new OutputDescriptorPreview());
            outputs.Add(new OutputDescriptorPrint());
            // Run report
            ReportingStatic.Reporting.RunReport(userVars["PgmName"].ToString(), reportPath, dataset, outputs, userVars);
            return null;
        }

        /// <summary>
        /// Does nothing when the current user's PPRJ flag converts to true; otherwise it runs
        /// without dialog results.
        /// </summary>
        public static void DeliveriesInvoicing(TypeVAEnum typeVA)
        {
            if (Convert.ToBoolean(Globals.CurrentUser["PPRJ"]))
            {
                return;
            }
            DeliveriesInvoicing(typeVA, null, false);
        }

        /// <summary>
        /// Passes the caller's dialog result through and does not check the PPRJ flag.
        /// </summary>
        public static void DeliveriesInvoicing(TypeVAEnum typeVA, GescomAskDeliveriesInvoicingRet askRet)
        {
            DeliveriesInvoicing(typeVA, askRet, false);
        }

    } // class Procedures
} // namespace
