/*
 * Prepares the SQL text behind label printing and stock-quantity lookups for the document held in
 * WorkingDataSet. ShowLabelDialog checks that LIGNES_D and PIEDS_D are loaded and isClosed is
 * false, then asks for a label report through AskLabel. It turns each qualifying line into a
 * values entry of an INSERT into #DataTemp, ends with an EOF marker row, lets a customizer rewrite
 * the text, and passes it with the chosen report row to RunLabel. QueryAmount returns a net
 * quantity for one article, either all warehouses or one, at a date taken from PIEDS_D.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using System.Windows.Forms;
using RennoRio;
namespace RennoRio.Engine.Gescom
{
    public partial class InventoryEngine : IEngineGescom, IDisposable
    {
		#region Methods (4) 

        /// <summary>
        /// Returns QNET from the first result row, or 0 when Zselect yields null or no rows. When
        /// the PIEDS_D date is today, the MOUV_STOCK_V3 view is read directly. Otherwise a
        /// multi-part query is assembled from string-table fragments, filtered by currency and a
        /// date range ending at that date. A null or empty magCode means all warehouses.
        /// </summary>
        private double QueryAmount(string code, string magCode)
        {
            // Truncating to the date part lets the comparison with DateTime.Today below match any
            // time on the current day.
            DateTime currDate = System.Convert.ToDateTime(PIEDS_D[Resources2.StringTable.GetString(33195)]).Date;
            StringBuilder sbSql = new StringBuilder();
            List<MercatorApi.MercatorSqlParam> colParam = new List<MercatorApi.MercatorSqlParam>();
            colParam.Add(new MercatorApi.MercatorSqlParam("pMercatorArticlesCode", code, System.Data.SqlDbType.Char, 10));
            colParam.Add(new MercatorApi.MercatorSqlParam("pMercatorCurrClosingDate", currDate));
            colParam.Add(new MercatorApi.MercatorSqlParam("pMercatorDeviseCode", PIEDS_D[Resources2.StringTable.GetString(1892)]));

            if (currDate == DateTime.Today && string.IsNullOrEmpty(magCode))
            {
                sbSql.Append("SELECT mv3.QUANTITE AS QNET FROM MERCATOR.MOUV_STOCK_V3 AS mv3 WHERE mv3.CODE_A = @pMercatorArticlesCode ");
            }
            else if (currDate == DateTime.Today && !string.IsNullOrEmpty(magCode))
            {
                // The warehouse parameter is added only in branches whose SQL text references
                // @pMercatorMagCode.
                colParam.Add(new MercatorApi.MercatorSqlParam("pMercatorMagCode", magCode, System.Data.SqlDbType.Char, 10));
                sbSql.Append("SELECT mv3.QUANTITE AS QNET FROM MERCATOR.MOUV_STOCK_V3 AS mv3 WHERE mv3.CODE_A = @pMercatorArticlesCode AND mv3.CODE_MAG = @pMercatorMagCode");
            }
            else
            {
                sbSql.AppendLine(Resources2.StringTable.GetString(288470));

                // The same filter text s is reused in the WHERE clause below, in the fragment at
                // 65 and, altered, at 76. The warehouse condition is appended here once, so every
                // section filters the same way.
                string s = "d.DATEDU BETWEEN PRE_INV_CL_D_V3.DATECLOTURE AND @pMercatorCurrClosingDate";
                if (!string.IsNullOrEmpty(magCode))
                {
                    s += " AND d.CODE_MAG = @pMercatorMagCode";
                    colParam.Add(new MercatorApi.MercatorSqlParam("pMercatorMagCode", magCode, System.Data.SqlDbType.Char, 10));
                    // With a warehouse, an opening parenthesis is written in place of the fragment
                    // used for all warehouses.
                    sbSql.AppendLine(@"(");
                }
                else
                    sbSql.AppendLine(Resources2.StringTable.GetString(288759));
                sbSql.AppendLine();
                sbSql.AppendLine(Resources2.StringTable.GetString(288977));
                sbSql.AppendLine(Resources2.StringTable.GetString(289018));
                sbSql.AppendLine(Resources2.StringTable.GetString(289059));
                sbSql.AppendLine();

                // The explicit IS NULL test keeps lines without TYP_FACT, because NOT IN against
                // NULL evaluates to unknown and would drop them.
                sbSql.AppendFormat(@"WHERE l.CODE_A = @pMercatorArticlesCode AND d.DEVISE = @pMercatorDeviseCode AND {0}"
                        + @" AND NOT (l.MOUV_ENT = 'X')"
                        + @" AND d.TYPE_PIECE NOT IN ( N'D', N'V') AND (l.TYP_FACT NOT IN( N'D', N'V') OR l.TYP_FACT IS NULL) ", s);
                // The column compared with zero depends on whether the EngineBillingV line field
                // list contains DL_QMOUV. QINVENTAIRE is used otherwise.
                if (Globals.EngineBillingV.FieldListLignes.ContainsKey("DL_QMOUV"))
                    sbSql.Append(@"AND NOT(MAG_STOCK = '-' AND DL_QMOUV = 0 AND l.TYP_FACT = 'B')");
                else
                    sbSql.Append(@"AND NOT(MAG_STOCK = '-' AND QINVENTAIRE = 0 AND l.TYP_FACT = 'B')");

                // The extra fragment is formatted in only when Globals.OptionsValue contains the
                // given option string, otherwise an empty string is inserted.
                sbSql.AppendFormat(Resources2.StringTable.GetString(289787),
                                Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)) ? Resources2.StringTable.GetString(289834) : "");
                sbSql.AppendLine();
                // Only MFACT and MFD applications get this second section, checked against
                // EngineBillingA's field list. Other kinds get one fixed fragment instead.
                if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
                {
                    sbSql.AppendFormat(Resources2.StringTable.GetString(289849), s);
                    if (Globals.EngineBillingA.FieldListLignes.ContainsKey("DL_QMOUV"))
                        sbSql.Append(Resources2.StringTable.GetString(290301));
                    else
                        sbSql.Append(Resources2.StringTable.GetString(290485));
                    sbSql.AppendFormat(Resources2.StringTable.GetString(289787),
                                Globals.OptionsValue.Contains(Resources2.StringTable.GetString(3193)) ? Resources2.StringTable.GetString(289834) : "");
                    sbSql.AppendLine();
                }
                else
                    sbSql.AppendLine(Resources2.StringTable.GetString(290536));
                // This last section receives s with one substring replaced by another, not the
                // unchanged filter.
                sbSql.AppendFormat(Resources2.StringTable.GetString(290561),
                                s.Replace(Resources2.StringTable.GetString(4525), Resources2.StringTable.GetString(4567)));
                sbSql.AppendLine();
                sbSql.AppendLine(Resources2.StringTable.GetString(290771));
            }

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sbSql.ToString(), colParam);
            if (ds == null || ds.Tables[0].Rows.Count == 0)
                return 0;
            return Convert.ToDouble(ds.Tables[0].Rows[0]["QNET"]);
        }
        public bool ItemsLabels()
        {
            return ShowLabelDialog(false);
        }
        internal bool ShowLabelDialog(bool isImport)
        {
            // Clearing the error state first keeps a failure from an earlier call from being
            // reported for this one.
            lastError = null;
            ErrorRaised = false;
            if (WorkingDataSet == null || !WorkingDataSet.Tables.Contains("LIGNES_D") || !WorkingDataSet.Tables.Contains("PIEDS_D"))
            {
                lastError = "NotInitialized";
                return false;
            }
            if (isClosed)
            {
                lastError = "DataImported";
                return false;
            }

            int nDecQ = Globals.N_DEC_Q;

            RennoRio.Sig.SigBase sigStock = Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            // The correction column must both exist and be numeric in the stock signature. This
            // flag picks which of the per-line SQL shapes below is written.
            bool hasStockCorrectionField = sigStock.FieldList.ContainsKey("QCORRECTION") && sigStock.FieldList["QCORRECTION"].IsNumeric;

            using (RennoRio.Forms.Reporting.ReportingDialogs.AskLabel dlg = new RennoRio.Forms.Reporting.ReportingDialogs.AskLabel(sigStock, isImport, true, true))
            {
                // With no label report to choose from, the method returns false before the dialog
                // is shown. The using block still disposes dlg.
                if (dlg.ReportTable == null || dlg.ReportTable.Rows.Count == 0)
                    return false;
                dlg.ShowDialog(Globals.ScreenWindow);

                // Both OK and Yes go on to printing, and Yes makes dlg.QuantityInput replace each
                // line's own quantity. Any other result skips printing and still returns true.
                if (((Form)dlg).DialogResult == DialogResult.OK || ((Form)dlg).DialogResult == DialogResult.Yes)
                {

                    DataRow drRptInfo = dlg.GetSelectedRow();
                    if (drRptInfo == null)
                        return false;

                    DataRow[] dataRows;
                    if (!isImport)
                        dataRows = LIGNES_D.Select("", Resources2.StringTable.GetString(102271));
                    else
                    {
                        // In import mode a filtered selection is tried first. If it matches no
                        // line, all lines are taken, so the filter alone never empties the list.
                        dataRows = LIGNES_D.Select(Resources2.StringTable.GetString(140225), Resources2.StringTable.GetString(102271));
                        if (dataRows.Length == 0)
                            dataRows = LIGNES_D.Select("", Resources2.StringTable.GetString(102271));
                    }

                    StringBuilder sbSqlTempTable = new StringBuilder();
                    sbSqlTempTable.AppendFormat("", MercatorApi.Api.ZCollation(Resources2.StringTable.GetString(138199), Resources2.StringTable.GetString(1989)));
                    // The INSERT header is written once, and each line then appends its own values
                    // text.
                    sbSqlTempTable.AppendLine(@"INSERT INTO #DataTemp (REF, TITLE, QNT, PRICE_HT, N_LINE) VALUES");

                    if (hasStockCorrectionField)
                    {
                        sbSqlTempTable.AppendLine(@"(@mercatorArticlesCode, @mercatorTitle, @mercatorQntity, @mercatorPriceHT, @mercatorNLine, @mercatorIsStockCorrection);");
                    }
                    // n is incremented before the line's values are formatted and again after, so
                    // the numbers passed in are 1, 3, 5 and so on.
                    int n = 0;
                    foreach (DataRow dr in dataRows)
                    {
                        // Lines whose article column is empty produce no label.
                        if (dr[Resources2.StringTable.GetString(4567)].ToString() == string.Empty)
                            continue;

                        // The quantity is rounded to Globals.N_DEC_Q decimals before the test.
                        // With 2 decimals, 0.004 becomes 0 and the line is skipped, as are
                        // negative quantities.
                        if (Math.Round(System.Convert.ToDouble(dr[Resources2.StringTable.GetString(539)]), nDecQ) <= 0)
                            continue;
                        n++;
                        // Four shapes follow: Yes with the correction field, Yes without it, OK
                        // without it, and OK with it.
                        if (((Form)dlg).DialogResult == DialogResult.Yes && hasStockCorrectionField == true)
                        {
                            // The article code goes through UnquoteSql before it is embedded in
                            // the SQL text.
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140506),
                                MercatorApi.Api.UnquoteSql(dr[Resources2.StringTable.GetString(4567)].ToString()));
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140660), dlg.QuantityInput.Value);
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(45122));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(140705));
                        }
                        else if (((Form)dlg).DialogResult == DialogResult.Yes && hasStockCorrectionField == false)
                        {
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140740), dlg.QuantityInput.Value);
                        }
                        else if (!hasStockCorrectionField)
                        {
                            // Under OK without the correction field, the line's own quantity is
                            // formatted in.
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140740), dr[Resources2.StringTable.GetString(539)]);
                        }
                        else
                        {
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(140790));
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140823),
                                MercatorApi.Api.UnquoteSql(dr[Resources2.StringTable.GetString(4567)].ToString()));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(140946));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(140979));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(140705));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(141052));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(141077));
                            sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(141112));
                            sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(140660), dr[Resources2.StringTable.GetString(539)]);
                        }

                        sbSqlTempTable.AppendLine(Resources2.StringTable.GetString(141149));
                        sbSqlTempTable.AppendFormat(Resources2.StringTable.GetString(291083),
                                 MercatorApi.Api.UnquoteSql(dr[Resources2.StringTable.GetString(4567)].ToString()),
                                 n);
                        n++;
                    }
                    // The EOF row is always appended last, after every line entry, even when no
                    // line qualified.
                    sbSqlTempTable.Append(@"INSERT INTO #DataTemp (REF) VALUES(N'EOF')");

                    string finalString;
                    // A customizer implementing IStringUpdater gets the whole batch and its
                    // returned text is what runs.
                    if (this.customizer != null && customizer is RennoRio.ICustomizers.IStringUpdater)
                        finalString = ((ICustomizers.IStringUpdater)customizer).StringUpdate(sbSqlTempTable.ToString());
                    else
                        finalString = sbSqlTempTable.ToString();

                    // The last argument is true only when the user chose Yes with a quantity of 1.
                    RennoRio.Forms.Reporting.ReportingClasses.ReportingTools.RunLabel(drRptInfo, finalString, ((Form)dlg).DialogResult == DialogResult.Yes && dlg.QuantityInput.Value == 1);

                }
            }
            return true;
        }
        /// <summary>
        /// Forwards to RunPrintPreview with the mode unchanged and the second argument fixed to
        /// true.
        /// </summary>
        public bool PrintPrev(PrintPrevEnum printMode)
        {
            return RunPrintPreview(printMode, true);
        }

		#endregion Methods 
    }
}
