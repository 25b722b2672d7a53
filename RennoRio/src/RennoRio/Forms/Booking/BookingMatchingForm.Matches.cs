/*
 * Builds and maintains matchTable, the table behind gridView, and keeps the form's totals and
 * confirm button in step with it. LoadMatches runs ReportQuery and, on its first call, adds
 * matching grid-bound columns to matchTable. It then carries two values from rows already in
 * matchTable into the fresh result, drops some of those existing rows, optionally builds a row
 * from bookingEngine's current line, and appends the result rows. ClearSelectedMatch zeroes the
 * pool-27796 value on the selected row or on every row that shares it. RefreshTotals then
 * recomputes the sums from matchTable, using the bookingEngine, currentIndex, isFirstLoad and
 * computeTotals fields.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Booking
{
    public partial class BookingMatchingForm : BaseForm
    {
        /// <summary>
        /// bForceFocus only decides whether the grid takes focus at the end, and only when
        /// matchTable has rows.
        /// </summary>
        private void LoadMatches(bool bForceFocus)
        {
            string commandText = ReportQuery;
            DataSet dsResult = Api.Zselect(Globals.RepData, commandText);
            // A null result leaves matchTable and the grid unchanged.
            if (dsResult == null) return;
            Api.TrimEndDataTable(dsResult.Tables[0]);
            // A null addedColumns marks the first call, so the column set is built once and kept
            // even if later results carry other columns.
            if (addedColumns == null)
            {
                addedColumns = new List<string>();
                // A grid column is copied only if it has a DataPropertyName, its upper-cased name
                // is not in excludedColumns, the result has the column and matchTable does not;
                // its data type comes from the result column.
                foreach (DataGridViewColumn cCol in gridView.Columns)
                    if (!string.IsNullOrEmpty(cCol.DataPropertyName))
                        if (!excludedColumns.Contains(cCol.DataPropertyName.ToUpper()))
                            if (dsResult.Tables[0].Columns.Contains(cCol.DataPropertyName))
                                if (!matchTable.Columns.Contains(cCol.DataPropertyName))
                                {
                                    addedColumns.Add(cCol.DataPropertyName);
                                    matchTable.Columns.Add(cCol.DataPropertyName, dsResult.Tables[0].Columns[cCol.DataPropertyName].DataType);
                                }
            }
            // Rows are collected first because removing from matchTable.Rows while enumerating it
            // throws InvalidOperationException.
            var csRemRows = new List<DataRow>();
            foreach (DataRow cRowA in matchTable.Rows)
            {
                DataTable dt = dsResult.Tables[0];
                // The filter is the pool-1245504 format filled with four values from the existing
                // row; the pool-23601 value passes through Api.UnquoteSql first.
                string cSelect =
                    string.Format(StringTable.StringPool.GetString(1245504), cRowA[StringTable.StringPool.GetString(26547)],
                                  Api.UnquoteSql(cRowA[StringTable.StringPool.GetString(23601)].ToString()), cRowA[StringTable.StringPool.GetString(26560)], cRowA[StringTable.StringPool.GetString(27911)]);
                DataRow[] dr = dt.Select(cSelect);
                // Only the first matching result row takes the existing row's pool-25986 and
                // pool-27796 values, so they survive the reload on that row.
                if (dr.Length > 0)
                {
                    dr[0][StringTable.StringPool.GetString(25986)] = cRowA[StringTable.StringPool.GetString(25986)];
                    dr[0][StringTable.StringPool.GetString(27796)] = cRowA[StringTable.StringPool.GetString(27796)];
                }
                // Existing rows whose pool-26560 value is nonzero are removed; rows where it is
                // zero stay, ahead of the appended result rows.
                if (Convert.ToInt64(cRowA[StringTable.StringPool.GetString(26560)]) != 0) csRemRows.Add(cRowA);
            }
            foreach (DataRow cRow in csRemRows) matchTable.Rows.Remove(cRow);
            if (bookingEngine != null)
            {
                // cAcl holds the result rows that match a filter built from the pool-27911 value
                // of the current LIGNES_C row.
                DataRow[] cAcl = dsResult.Tables[0].Select(string.Format(StringTable.StringPool.GetString(61813), Api.UnquoteSql(bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(27911)].ToString())));
                // The engine row is built only when no existing rows were left after the removal.
                if (matchTable.Rows.Count == 0)
                {
                    DataRow drRow;
                    // With no matching result row, a fresh row is reset, merged from the LIGNES_C
                    // line, and given three key values from PIEDS_C; otherwise the first result
                    // row is edited in place.
                    if (cAcl.Length == 0)
                    {
                        drRow = matchTable.NewRow();
                        Api.DataRowResetContent(drRow);
                        Api.DataRowMerge(drRow, bookingEngine.LIGNES_C.Rows[currentIndex]);
                        drRow[StringTable.StringPool.GetString(26547)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26547)];
                        drRow[StringTable.StringPool.GetString(23601)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(23601)];
                        drRow[StringTable.StringPool.GetString(26560)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26560)];
                    }
                    else drRow = cAcl[0];
                    drRow[StringTable.StringPool.GetString(33195)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33195)];
                    drRow[StringTable.StringPool.GetString(1422075)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70151)];
                    drRow[StringTable.StringPool.GetString(1232294)] = xFunctions.xPeriode(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(70151)].ToString());
                    drRow[StringTable.StringPool.GetString(33167)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33167)];
                    drRow[StringTable.StringPool.GetString(360879)] = xFunctions.xDev(bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33167)].ToString());
                    drRow[StringTable.StringPool.GetString(26571)] = bookingEngine.PIEDS_C[StringTable.StringPool.GetString(26571)];
                    drRow[StringTable.StringPool.GetString(29513)] = bookingEngine.GetConversion(currentIndex);
                    drRow[StringTable.StringPool.GetString(25986)] = true;
                    drRow[StringTable.StringPool.GetString(1421872)] = true;
                    double cMontant;
                    // For Type 3 the line amount is used as is; otherwise it is negated when the
                    // pool-30338 value equals pool entry 30349, e.g. 100 becomes -100.
                    if (bookingEngine.Type == 3) cMontant = Api.ConvertToDouble(bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(60286)]);
                    else cMontant = Api.ConvertToDouble(bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(60286)]) * (bookingEngine.LIGNES_C.Rows[currentIndex][StringTable.StringPool.GetString(30338)].ToString() == StringTable.StringPool.GetString(30349) ? -1 : 1);
                    drRow[StringTable.StringPool.GetString(60286)] = cMontant;
                    // The signed amount is split into two non-negative columns: -100 gives 100 and
                    // 0, 100 gives 0 and 100.
                    drRow[StringTable.StringPool.GetString(1239099)] = cMontant < 0 ? -cMontant : 0;
                    drRow[StringTable.StringPool.GetString(1239116)] = cMontant > 0 ? cMontant : 0;
                    // The converted amount is the amount times the conversion from GetConversion,
                    // rounded to DEC_DEV_C places, e.g. -100 × 1.1 = -110.
                    drRow[StringTable.StringPool.GetString(60299)] = Math.Round(cMontant * Convert.ToDouble(drRow[StringTable.StringPool.GetString(29513)]), Globals.DEC_DEV_C);
                    drRow[StringTable.StringPool.GetString(1422088)] = drRow[StringTable.StringPool.GetString(27796)];
                    // Only the new row is added here; cAcl[0] already belongs to the result table
                    // and enters matchTable through DataTableAppend.
                    if (cAcl.Length == 0) matchTable.Rows.Add(drRow);
                }
            }
            Api.DataTableAppend(matchTable, dsResult.Tables[0]);
            if (matchTable.Rows.Count > 0) if (bForceFocus) gridView.Focus();
        }
        /// <summary>
        /// Returns with nothing changed when there is no current cell, when the row's pool-1421885
        /// cell is true, or when its pool-27796 value is 0.
        /// </summary>
        private void ClearSelectedMatch()
        {
            if (gridView.CurrentCell == null) return;
            if (Convert.ToBoolean(gridView.Rows[gridView.CurrentCell.RowIndex].Cells[
                StringTable.StringPool.GetString(1421885)].Value)) return;
            long iBalance =
                Convert.ToInt64(
                    gridView.Rows[gridView.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(27796)].Value);
            if (iBalance == 0) return;
            // The filter is pool entry 1246524 followed by the number, to find every row that
            // shares this value.
            DataRow[] cSource = matchTable.Select(
                StringTable.StringPool.GetString(1246524) + iBalance.ToString());
            // When exactly one row has the value, only the current grid cell is reset and no
            // prompt is shown.
            if (cSource.Length == 1)
            {
                gridView.Rows[gridView.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(27796)].Value = 0;
            }
            else
            {
                string cMsg = string.Format(
                    _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1422113), StringTable.StringPool.GetString(1422200),
                            StringTable.StringPool.GetString(1422301)), Math.Abs(iBalance));
                // Choice 3 returns without any change or refresh, choice 1 resets only the current
                // row, and any other choice resets every row in cSource.
                int iChoix = Dialogs.Answer3Buttons(cMsg,
                    _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(672210), StringTable.StringPool.GetString(1092984),
                            StringTable.StringPool.GetString(1422400)),
                    _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(575943), StringTable.StringPool.GetString(575950), StringTable.StringPool.GetString(575959)),
                    Api.Iif_langue(Globals.Langue, 1));
                if (iChoix == 3) return;
                if (iChoix == 1) gridView.Rows[gridView.CurrentCell.RowIndex].Cells[StringTable.StringPool.GetString(27796)].Value = 0;
                else foreach (DataRow cRow in cSource) cRow[StringTable.StringPool.GetString(27796)] = 0;
            }
            RefreshTotals();
        }
        private void RefreshTotals()
        {
            if (bookingEngine != null)
            {
                // With a booking engine, the first row that matches pool filter 1422417 is forced
                // to be flagged, so it always counts in the sum.
                DataRow[] drAdd = matchTable.Select(StringTable.StringPool.GetString(1422417));
                if (drAdd.Length > 0) drAdd[0][StringTable.StringPool.GetString(25986)] = true;
            }
            double dPiedSum = 0;
            int iCountRowSum = 0;
            int iCountRowSourceSum = 0;
            // dPiedSum adds the pool-60299 values of flagged rows. iCountRowSourceSum counts rows
            // whose pool-27796 value is 0 while pool-1422088 is nonzero.
            foreach (DataRow cRow in matchTable.Rows)
            {
                if (Convert.ToBoolean(cRow[StringTable.StringPool.GetString(25986)]))
                {
                    dPiedSum += Api.ConvertToDouble(cRow[StringTable.StringPool.GetString(60299)]);
                    iCountRowSum++;
                }
                if (Api.ConvertToInt64(cRow[StringTable.StringPool.GetString(27796)]) == 0)
                    if (Api.ConvertToInt64(cRow[StringTable.StringPool.GetString(1422088)]) != 0) iCountRowSourceSum++;
            }
            bool bIsEquilibre = false;
            // Without a booking engine, a single flagged row whose pool-60299 value rounds to 0 at
            // five decimals counts as balanced.
            if (iCountRowSum == 1 && bookingEngine == null) if (Math.Round(Convert.ToDouble(matchTable.Select(StringTable.StringPool.GetString(140225))[0][StringTable.StringPool.GetString(60299)]), 5) == 0) bIsEquilibre = true;
            // dtCollectif holds the distinct combinations of three columns among the rows that
            // match pool filter 140225.
            DataTable dtCollectif = Api.DataTableSelectDistinct(
                StringTable.StringPool.GetString(1422434), matchTable, new[] { StringTable.StringPool.GetString(33167), StringTable.StringPool.GetString(360879), StringTable.StringPool.GetString(26571) }, StringTable.StringPool.GetString(140225));
            // The hint and balance box appear only when there is one combination and its
            // pool-360879 value differs from the ParamsMap entry for pool 182119.
            if (dtCollectif.Rows.Count == 1 && dtCollectif.Rows[0][StringTable.StringPool.GetString(360879)].ToString() != Globals.ParamsMap[StringTable.StringPool.GetString(182119)])
            {
                hintLabel.Text = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1422451), StringTable.StringPool.GetString(1422486), StringTable.StringPool.GetString(1422519)) + dtCollectif.Rows[0][StringTable.StringPool.GetString(360879)].ToString() + StringTable.StringPool.GetString(518576);
                hintLabel.Visible = true;
                double dSoldeSum = Api.ConvertToDouble(
                    matchTable.Compute(StringTable.StringPool.GetString(1422550), StringTable.StringPool.GetString(140225)));
                int iDec = Convert.ToInt32(dtCollectif.Rows[0][StringTable.StringPool.GetString(26571)]);
                // The display format is CptaBasePict with pool entry 507942 replaced by nothing
                // when iDec is 0, or else by pool 4744 followed by iDec copies of pool 4747.
                balanceInput.DisplayFormat = Globals.CptaBasePict.Replace(StringTable.StringPool.GetString(507942),
                    iDec == 0 ? "" : StringTable.StringPool.GetString(4744) + Api.Replicate(StringTable.StringPool.GetString(4747), iDec));
                balanceInput.Value = dSoldeSum;
                balanceInput.Visible = true;
                double dConvertTarget;
                // The booking engine's own conversion is used when its PIEDS_C pool-33167 value
                // equals the group's, ignoring trailing spaces; otherwise xCours gives today's
                // rate.
                if (bookingEngine != null)
                    if (bookingEngine.PIEDS_C[StringTable.StringPool.GetString(33167)].ToString().TrimEnd() ==
                        dtCollectif.Rows[0][StringTable.StringPool.GetString(33167)].ToString().TrimEnd())
                        dConvertTarget = bookingEngine.GetConversion(currentIndex);
                    else dConvertTarget = Convert.ToDouble(xFunctions.xCours(dtCollectif.Rows[0][StringTable.StringPool.GetString(33167)].ToString(), DateTime.Today));
                else dConvertTarget = Convert.ToDouble(xFunctions.xCours(dtCollectif.Rows[0][StringTable.StringPool.GetString(33167)].ToString(), DateTime.Today));
                // debitTotal is dPiedSum minus the converted balance, rounded to DEC_DEV_B places;
                // e.g. a sum of 110, a balance of 100 and a rate of 1.1 give 0.
                debitTotal = dPiedSum - Math.Round(dSoldeSum * dConvertTarget, Globals.DEC_DEV_B);
            }
            else
            {
                hintLabel.Visible = false;
                balanceInput.Visible = false;
                debitTotal = 0;
            }
            totalInput.Value = dPiedSum;
            // creditTotal is set only on the first refresh and later refreshes leave it unchanged.
            if (isFirstLoad)
            {
                isFirstLoad = false;
                creditTotal = dPiedSum;
            }
            // When computeTotals is set, both displayed totals are zeroed and the pool-1422417 row
            // is rewritten to offset the other rows.
            if (computeTotals)
            {
                DataTable cDtCompte = new DataView(matchTable, StringTable.StringPool.GetString(140225), "",
                                                   DataViewRowState.CurrentRows).ToTable(true, StringTable.StringPool.GetString(33167));
                // More than one distinct pool-33167 value among the filtered rows selects the path
                // that works from converted amounts.
                int iCountRow = cDtCompte.Rows.Count;
                if (iCountRow > 1)
                {
                    totalInput.Value = 0;
                    balanceInput.Value = 0;
                    double dPiedWork = 0;
                    object oPied = matchTable.Compute(StringTable.StringPool.GetString(114055), StringTable.StringPool.GetString(1422573));
                    if (!(oPied == DBNull.Value)) dPiedWork = Convert.ToDouble(oPied);
                    DataRow[] drAdd = matchTable.Select(StringTable.StringPool.GetString(1422417));
                    if (drAdd.Length > 0)
                    {
                        // The offset row gets the negated sum, and its own amount is that divided
                        // by its coefficient (0 treated as 1) and rounded to its pool-26571
                        // places; e.g. a sum of 110 at 1.1 gives -110 and -100.
                        drAdd[0][StringTable.StringPool.GetString(60299)] = -dPiedWork;
                        double dCoef = Convert.ToDouble(drAdd[0][StringTable.StringPool.GetString(29513)]);
                        double dAmount = Math.Round(-dPiedWork / (dCoef == 0 ? 1 : dCoef),
                                                    Convert.ToInt32(drAdd[0][StringTable.StringPool.GetString(26571)]));
                        drAdd[0][StringTable.StringPool.GetString(60286)] = dAmount;
                        drAdd[0][StringTable.StringPool.GetString(1239099)] = dAmount < 0 ? -dAmount : 0;
                        drAdd[0][StringTable.StringPool.GetString(1239116)] = dAmount > 0 ? dAmount : 0;
                    }
                }
                else
                {
                    totalInput.Value = 0;
                    balanceInput.Value = 0;
                    double dBalanceWork = 0;
                    object oBalance = matchTable.Compute(StringTable.StringPool.GetString(1422550), StringTable.StringPool.GetString(1422573));
                    if (!(oBalance == DBNull.Value)) dBalanceWork = Convert.ToDouble(oBalance);
                    DataRow[] drAdd = matchTable.Select(StringTable.StringPool.GetString(1422417));
                    if (drAdd.Length > 0)
                    {
                        // With a single group the direction reverses: the amount is the negated
                        // balance and the converted value is that times the coefficient at
                        // DEC_DEV_C places, e.g. 100 at 1.1 gives -100 and -110.
                        drAdd[0][StringTable.StringPool.GetString(60286)] = -dBalanceWork;
                        double dCoef = Convert.ToDouble(drAdd[0][StringTable.StringPool.GetString(29513)]);
                        double dAmount = Math.Round(-dBalanceWork * dCoef, Globals.DEC_DEV_C);
                        drAdd[0][StringTable.StringPool.GetString(60299)] = dAmount;
                        // The split columns take the row's pool-60286 amount, and the sign of the
                        // converted dAmount picks which column gets it.
                        drAdd[0][StringTable.StringPool.GetString(1239099)] = dAmount < 0 ? -Convert.ToDouble(drAdd[0][StringTable.StringPool.GetString(60286)]) : 0;
                        drAdd[0][StringTable.StringPool.GetString(1239116)] = dAmount > 0 ? Convert.ToDouble(drAdd[0][StringTable.StringPool.GetString(60286)]) : 0;
                    }
                }
            }
            // A balanced single row always enables confirm; with an engine, at least two flagged
            // rows are needed; without one, two flagged rows or one counted source row.
            if (bIsEquilibre) confirmButton.Enabled = true;
            else if (bookingEngine != null) confirmButton.Enabled = iCountRowSum >= 2;
            else confirmButton.Enabled = iCountRowSum >= 2 || iCountRowSourceSum > 0;
        }
    }
}
