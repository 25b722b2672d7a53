/*
 * Fills a document line row from an item row and, when serial numbers or lots are required, splits
 * that line into one row per serial or per lot by cloning the row and calling TryInsertItem again
 * on each clone. The calls share engine state: lastError, AbortRequested, currentRow and
 * maxRowIndex. maxRowIndex is reset only by an outer call, so nested calls keep advancing the same
 * running index. Customizer events run before and after the insert and can cancel it. The file
 * also builds a label-printing SQL text from the document lines, shows a label dialog and runs it.
 * It has a print-preview entry point that delegates to ExecuteOutput.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using RennoRio.Interfaces;
using RennoRio.ICustomizers;
using RennoRio.Sig;
using RennoRio.Engine.Gescom.Tools;

namespace RennoRio.Engine.Gescom
{
    public partial class TransferEngine : IEngineGescom, IEngine, IDisposable
    {
        /// <summary>
        /// Returns true when the line was filled. On most failures the line is cleared through
        /// ResetRow, lastError carries a message, and false is returned.
        /// </summary>
        internal bool TryInsertItem(
            DataRow DataItem,
            DataRow LineRow,
            string Filter,
            double Quantity,
            bool isExternCdc,
            bool skipLots,
            DataRow LotRow,
            bool skipSerials,
            RennoRio.Engine.Gescom.Tools.SerialDescriptor Serial
            )
        {
            // Only a top-level call passes neither LotRow nor Serial, so only it resets
            // maxRowIndex. Nested calls for extra serials or lots keep the index of the last
            // appended row.
            if (LotRow == null)
            {
                if (Serial == null)
                {
                    maxRowIndex = -1;
                }
            }
            // Local copies of the decimal counts used when writing the quantity (N_DEC_Q) and the
            // unit value (DEC_DEV_B).
            int N_DEC_Q = Globals.N_DEC_Q;
            int DEC_DEV_B = Globals.DEC_DEV_B;

            // Each call starts with no error and no abort request, including nested calls.
            lastError = null;
            AbortRequested = false;

            // Without a dataset holding LIGNES_D there is no line table to work on.
            if (DocumentData == null
                || (!DocumentData.Tables.Contains("LIGNES_D")))
            {
                lastError = "DataSet::LIGNES_D == null";
                return false;
            }
            RennoRio.Sig.SigStock oSigStock =
                (SigStock)RennoRio.Sig._SigsStatic.SigByModule(
                    RennoRio.Sig._SigEnum.STOCK);

            if (oSigStock == null)
            {
                lastError = MercatorApi.Api.GetLocalResource(19) + " STOCK";
                return false;
            }
            if (this.LIGNES_D == null)
            {
                lastError = MercatorApi.Api.GetLocalResource(20071);
                return false;
            }
            // The before-insert customizer can cancel the insert. Cancelling clears DataItem, so
            // the next block treats it the same as a missing item.
            if (DataItem != null)
            {
                BeforeInsertItemEventArgs eBeforeInsertItem = new BeforeInsertItemEventArgs(
                    DataItem, LineRow);

                OnBeforeInsertItem(eBeforeInsertItem);
                // Sortie si anulation de l'insertion dans le customizer
                if (eBeforeInsertItem.CancelInsertItem)
                {
                    DataItem = null;
                }
            }
            // A missing or cancelled item leaves the line reset rather than half-filled.
            if (DataItem == null)
            {
                ResetRow(LineRow);
                lastError = MercatorApi.Api.GetLocalResource(20072);
                return false;
            }

            double dMultiplyBy = Convert.ToDouble(LineRow[Fields.QTE_S]);
            string TypeArticle = oSigStock.ResolveLocalizedText(DataItem, Globals.Langue.ToString());


            MercatorApi.Api.SmartReplace(LineRow, "CODE", DataItem[Fields.TYPE_A].ToString().TrimEnd());
            MercatorApi.Api.SmartReplace(LineRow, Fields.TYPE, TypeArticle);
            // double.MinValue means no quantity was supplied, so the line gets 1. Any other value,
            // such as 3.5, is written as given with N_DEC_Q decimals.
            MercatorApi.Api.SmartReplace(LineRow, Fields.QTE_S, Quantity == double.MinValue ? 1.0 : Quantity, N_DEC_Q);

            #region colonnes additionnelles
            MercatorApi.Api.SmartReplace(LineRow, Fields.CODE_UN, Convert.ToDouble(DataItem[Fields.QTEUV_A]), DEC_DEV_B);
            MercatorApi.Api.SmartReplace(LineRow, Fields.PERC_TVA, DataItem[Fields.TYPE_S]);
            #endregion

            // Serial handling needs all of the following: serials not skipped, not running on the
            // web, serials required by the engine, and the item's TYPE_S flag set.
            if (!skipSerials && !MercatorApi.Api.IsWeb)
            {

                if (SerialsRequired)
                {
                    if (Convert.ToBoolean(DataItem[Fields.TYPE_S]))
                    {
                        // Each serial becomes its own line, so the quantity becomes +1 or -1 from
                        // the sign of the rounded quantity. Zero counts as negative: 0.004 with
                        // N_DEC_Q = 2 rounds to 0 and gives -1.
                        double UnitsBy = (Math.Round(Convert.ToDouble(LineRow[Fields.QTE_S]), N_DEC_Q) > 0 ? 1 : -1);
                        MercatorApi.Api.SmartReplace(LineRow, Fields.QTE_S, UnitsBy, N_DEC_Q);


                        List<SerialDescriptor> aSerialDescriptorResult = null;
                        // A nested call receives one ready serial. Otherwise the serial engine
                        // builds the list, but only when a Form exists. With no Form the list
                        // stays null and the insert fails below.
                        if (Serial != null)
                        {
                            aSerialDescriptorResult = new List<SerialDescriptor>();
                            aSerialDescriptorResult.Add(Serial);
                        }
                        else
                        {
                            if (Form != null)
                            {

                                // For a negative quantity with both entry and exit locations set
                                // in the footer, serials are taken from the line's LIEU_SORT. In
                                // every other case MainDepot(LineRow) picks the depot.
                                string aCodeDepot = UnitsBy < 0
                                                        ? PIEDS_D["LIEU_ENTR"].ToString() != "" && PIEDS_D["LIEU_SORT"].ToString() != ""
                                                              ? LineRow["LIEU_SORT"].ToString()
                                                              : MainDepot(LineRow)
                                                        : MainDepot(LineRow);

                                aSerialDescriptorResult = serialEngine.BuildSerialDescriptors(LineRow, TypeArticle, DataItem, aCodeDepot, true, false);
                            }
                        }

                        // No serial list means the user or engine gave none. The line is reset,
                        // and lastError is not set on this path.
                        if (aSerialDescriptorResult == null)
                        {
                            ResetRow(LineRow);
                            return false;
                        }


                        // The first serial stays on the current line. Each further serial gets a
                        // clone of currentRow and a nested insert.
                        bool bFirst = true;
                        foreach (var aNO_S in aSerialDescriptorResult)
                        {
                            if (bFirst)
                            {
                                bFirst = false;
                                LineRow[Fields.NSERIE] = aNO_S.NumSerie;

                                // The sign is recomputed only when the footer lacks one of the two
                                // locations. Outward with an entry location, or inward without
                                // one, gives +1; anything else gives -1. When both locations are
                                // set, UnitsBy stays.
                                if (PIEDS_D["LIEU_ENTR"].ToString() == "" || PIEDS_D["LIEU_SORT"].ToString() == "")
                                {
                                    if (aNO_S.Outward && PIEDS_D["LIEU_ENTR"].ToString() != ""
                                      || !aNO_S.Outward && PIEDS_D["LIEU_ENTR"].ToString() == ""
                                      )
                                    { LineRow[Fields.QTE_S] = 1; }
                                    else
                                    { LineRow[Fields.QTE_S] = -1; }
                                }

                                // currentRow is the row the next clone is copied from.
                                currentRow = LineRow;
                            }
                            else
                            {
                                // The appended row copies currentRow's content except NO_O.
                                // REF_CIAL is set to the serial's identifier before the nested
                                // insert, which runs with this serial only.
                                int LPOSNew = AppendLine(currentRow);
                                MercatorApi.Api.DataRowMerge(LineRow.Table.Rows[LPOSNew], currentRow, false, "NO_O");
                                LineRow.Table.Rows[LPOSNew]["REF_CIAL"] = aNO_S.Identifier;

                                if (!TryInsertItem(DataItem, LineRow.Table.Rows[LPOSNew],
                                                                null, Convert.ToDouble(LineRow[Fields.QTE_S]),
                                                                false, false, null, false, aNO_S))
                                {
                                    // A failed nested insert removes its cloned row so no empty
                                    // line is left behind.
                                    LineRow.Table.Rows.Remove(LineRow.Table.Rows[LPOSNew]);
                                }
                                else
                                {
                                    // On success the newest index becomes currentRow. For example,
                                    // a clone at index 5 sets maxRowIndex to 5, and the next
                                    // serial clones row 5 into index 6.
                                    if (LPOSNew > maxRowIndex)
                                    {
                                        maxRowIndex = LPOSNew;
                                        currentRow = LineRow.Table.Rows[LPOSNew];
                                    }
                                }
                            }
                        }
                    }
                }
            }



            // Lot splitting needs lots not skipped, not web, lots required, an n_o_Q field in the
            // stock structure and the item's TYPE_Q flag. It also needs either a non-exact
            // sequence (ISEXACT false) or a non-empty CODE_LOT on the item.
            if (!skipLots && !MercatorApi.Api.IsWeb)
            {
                if (LotsRequired)
                {
                    if (oSigStock.FieldList.ContainsKey(Fields.n_o_Q))
                    {
                        if (Convert.ToBoolean(DataItem[Fields.TYPE_Q]))
                        {
                            if (!Convert.ToBoolean(SEQUENC["ISEXACT"]) || (DataItem.Table.Columns.Contains(Fields.CODE_LOT) && DataItem[Fields.CODE_LOT].ToString() != ""))
                            {
                                bool isAppend = false;
                                // A null lot selection is treated as a refusal: the line is reset
                                // and the insert fails.
                                DataSet oLotsFinal = LotEngine.SelectLots(
                                    LineRow, DataItem, LotRow, null, TypeArticle, isAppend, Type);
                                if (oLotsFinal == null)
                                {
                                    ResetRow(LineRow);
                                    return false;
                                }

                                // The lot rows go through TrimEndDataTable before their values are
                                // copied into lines.
                                MercatorApi.Api.TrimEndDataTable(oLotsFinal.Tables[0]);

                                bool bFirst = true;
                                foreach (DataRow rLot in oLotsFinal.Tables[0].Rows)
                                {
                                    if (bFirst)
                                    {
                                        bFirst = false;

                                        // The first lot is written onto the current line,
                                        // including its quantity. MM_ADD_LOT is set only when the
                                        // line table has that column.
                                        LotSubEngine.CopyMatchingColumns(oLotsFinal, LineRow, rLot);
                                        if (LineRow.Table.Columns.Contains("MM_ADD_LOT"))
                                            LineRow["MM_ADD_LOT"] = true;
                                        LineRow[Fields.QTE_S] = rLot[Fields.QTE_LOT];
                                        currentRow = LineRow;
                                    }
                                    else
                                    {
                                        int LPOSNew = AppendLine(currentRow);
                                        MercatorApi.Api.DataRowMerge(LineRow.Table.Rows[LPOSNew], currentRow, false, "NO_O");
                                        // Each further lot gets a cloned line inserted again with
                                        // that lot's quantity and the lot row passed as
                                        // LotRow, which keeps that call from resetting
                                        // maxRowIndex.
                                        if (
                                            !TryInsertItem(
                                            DataItem,
                                            LineRow.Table.Rows[LPOSNew],
                                            null,
                                            Convert.ToDouble(rLot[Fields.QTE_LOT]), false, false, rLot, false, null))
                                        {
                                            // A clone whose nested insert failed is dropped again.
                                            LineRow.Table.Rows.Remove(LineRow.Table.Rows[LPOSNew]);
                                        }
                                        else
                                        {
                                            // Same index tracking as for serials, so the next lot
                                            // clones from the newest successful row.
                                            if (LPOSNew > maxRowIndex)
                                            {
                                                maxRowIndex = LPOSNew;
                                                currentRow = LineRow.Table.Rows[LPOSNew];
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            #region Colonnes additionnelles depuis l'article
            // Copies item values into line columns whose upper-cased name starts with N, when both
            // the stock structure and the line field list classify the column the same way
            // (boolean, date, string or numeric). For example, NCOLOR as a string in both is
            // copied, while string in one and numeric in the other is skipped.
            foreach (DataColumn c in LineRow.Table.Columns)
            {
                string colName = c.ColumnName.ToUpper();
                if (colName.StartsWith("N"))
                {
                    if (oSigStock.FieldList.ContainsKey(colName))
                    {
                        if (oSigStock.FieldList[colName].IsBoolean && ExtraData.FieldListLignes[colName].IsBoolean)
                        {
                            // A value that SmartReplace rejects is ignored so one column cannot
                            // stop the insert.
                            try { MercatorApi.Api.SmartReplace(LineRow, colName, DataItem[colName]); }
                            catch { }
                        }
                        else if (oSigStock.FieldList[colName].IsDatetime && ExtraData.FieldListLignes[colName].IsDatetime)
                        {
                            try { MercatorApi.Api.SmartReplace(LineRow, colName, DataItem[colName]); }
                            catch { }
                        }
                        else if (oSigStock.FieldList[colName].IsString && ExtraData.FieldListLignes[colName].IsString)
                        {
                            try { MercatorApi.Api.SmartReplace(LineRow, colName, DataItem[colName]); }
                            catch { }
                        }
                        else if (oSigStock.FieldList[colName].IsNumeric && ExtraData.FieldListLignes[colName].IsNumeric)
                        {
                            try { MercatorApi.Api.SmartReplace(LineRow, colName, DataItem[colName]); }
                            catch { }
                        }
                    }
                }
            }
            #endregion

            // Amounts are recomputed after all fields and any split rows are set, before the
            // after-insert customizer sees the line.
            bool amountsUpdated = UpdateAmounts();

            AfterInsertItemEventArgs eAfterInsertItem = new AfterInsertItemEventArgs(
                DataItem, LineRow);

            // Cancelling in the after-insert event resets only LineRow. Rows already appended for
            // further serials or lots stay in the table.
            OnAfterInsertItem(eAfterInsertItem);
            // Sortie si anulation de l'insertion dans le customizer
            if (eAfterInsertItem.CancelInsertItem)
            {
                ResetRow(LineRow);
                lastError = MercatorApi.Api.GetLocalResource(20087);
                return false;
            }

            return true;
        }


        /// <summary>
        /// Clears a line while keeping what it needs to stay attached to the document: the footer
        /// values PIED_01, PIED_02 and DATE_LIVR, and its own REF_CIAL.
        /// </summary>
        private void ResetRow(DataRow LineRow)
        {
            // REF_CIAL is read before the reset because DataRowResetContent would wipe it.
            string CodeDesigne = LineRow["REF_CIAL"].ToString();
            MercatorApi.Api.DataRowResetContent(LineRow);

            LineRow["PIED_01"] = PIEDS_D["PIED_01"];
            LineRow["PIED_02"] = PIEDS_D["PIED_02"];
            LineRow["DATE_LIVR"] = PIEDS_D["DATE_LIVR"];
            LineRow["REF_CIAL"] = CodeDesigne;
            // When the lines editor has read-only columns, the grid row is also reset through
            // reset_ligne so it matches the cleared data.
            if (Form != null)
            {
                if (Form.LinesEditor != null && Form.LinesEditor.hasReadOnlyColumns)
                {
                    RennoRio.MovableControls.CommonObjects.LinesEditorReadOnlyColumnStatic.reset_ligne(Form.LinesEditor.Grid, LineRow);
                }
            }
        }

        /// <summary>
        /// Label printing over all lines, not only item lines.
        /// </summary>
        public bool ItemsLabels()
        {
            return PrintLabels(false);
        }
        /// <summary>
        /// Shows the label dialog and turns the qualifying document lines into a UNION ALL query
        /// text for the chosen label report. It returns false only for failed preconditions, an
        /// empty report list or no selected report row. A cancelled dialog still returns true.
        /// </summary>
        internal bool PrintLabels(bool articlesOnly)
        {
            lastError = null;
            AbortRequested = false;

            if (DocumentData == null
                || (!DocumentData.Tables.Contains("LIGNES_D")
                || !DocumentData.Tables.Contains("PIEDS_D")))
            {
                lastError = "DataSet::LIGNES_D == null";
                return false;
            }
            if (isClosed)
            {
                lastError = "LogicNP has required disconnetion";
                return false;
            }
            int N_DEC_Q = Globals.N_DEC_Q;

            RennoRio.Sig.SigBase oSigStock = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.STOCK);
            // True only when the stock structure has an NSERIE field and it is numeric. This
            // decides whether TNSERIE is joined and read.
            bool hasNumericSerials = oSigStock.FieldList.ContainsKey("NSERIE") && oSigStock.FieldList["NSERIE"].IsNumeric;
            using (RennoRio.Forms.Reporting.ReportingDialogs.AskLabel oFrmLabel = new RennoRio.Forms.Reporting.ReportingDialogs.AskLabel(oSigStock, articlesOnly, true, true))
            {
                // With no label report available the dialog is never shown.
                if (oFrmLabel.ReportTable == null || oFrmLabel.ReportTable.Rows.Count == 0)
                {
                    return false;
                }
                oFrmLabel.ShowDialog(Globals.ScreenWindow);
                if (oFrmLabel.DialogResult == DialogResult.OK || oFrmLabel.DialogResult == DialogResult.Yes)
                {
                    DataRow oRow = oFrmLabel.GetSelectedRow();
                    if (oRow == null) { return false; }

                    DataRow[] oLignes;

                    // For articlesOnly, lines flagged ISARTICLE = 1 are used, falling back to
                    // every line when none are flagged. Both selections are ordered by NO_O.
                    if (!articlesOnly)
                    {
                        oLignes = LIGNES_D.Select("", "NO_O");
                    }
                    else
                    {
                        oLignes = LIGNES_D.Select("ISARTICLE = 1", "NO_O");

                        if (oLignes.Length == 0)
                        {
                            oLignes = LIGNES_D.Select("", "NO_O");
                        }
                    }

                    StringBuilder StrQuery = new StringBuilder();
                    // The text opens with the collated code and designation columns from TARTICLE,
                    // followed by the per-line SELECT blocks.
                    StrQuery.AppendFormat("SELECT {0}.CODE, {0}.DESIGNATION", MercatorApi.Api.ZCollation("TARTICLE", "LIBELLE1"));
                    StrQuery.AppendLine(" FROM");

                    if (hasNumericSerials)
                    {
                        StrQuery.AppendLine("  TARTICLE LEFT JOIN TNSERIE ON TARTICLE.CODE = TNSERIE.CODE");
                    }

                    // i is incremented twice per qualifying line, so the values written into "i >=
                    // 0" are 1, 3, 5 and so on, and the condition is true for each block.
                    int i = 0;
                    foreach (DataRow oRow2 in oLignes)
                    {
                        // Only lines with a code and a positive quantity after rounding to N_DEC_Q
                        // produce a block.
                        if (oRow2["CODE"].ToString() != string.Empty && Math.Round(Convert.ToDouble(oRow2[Fields.QTE_S]), N_DEC_Q) > 0)
                        {
                            i++;
                            // With Yes and numeric serials, every block takes the dialog's
                            // quantity and lists the article's serial numbers from the join.
                            if (oFrmLabel.DialogResult == DialogResult.Yes && hasNumericSerials != false)
                            {
                                StrQuery.AppendFormat(" SELECT '{0}' AS 'CODE_ART',", MercatorApi.Api.UnquoteSql(oRow2["CODE"].ToString()));
                                StrQuery.AppendFormat(" {0}", oFrmLabel.QuantityInput.Value);
                                StrQuery.AppendLine(" AS 'QTE',");
                                StrQuery.AppendLine("  TNSERIE.NO_SERIE AS 'NSERIE'");
                            }
                            else if (oFrmLabel.DialogResult == DialogResult.Yes && hasNumericSerials == false)
                            {
                                StrQuery.AppendFormat(" SELECT {0} AS 'QTE'", oFrmLabel.QuantityInput.Value);
                            }
                            else if (hasNumericSerials == false)
                            {
                                // With OK and no serials, the line's own quantity is used. The
                                // invariant culture keeps a point as decimal separator, so 2.5 is
                                // written as 2.5, not 2,5.
                                StrQuery.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " SELECT {0} AS 'QTE'", oRow2[Fields.QTE_S]);
                            }
                            else
                            {
                                // With OK and numeric serials, each distinct serial of the article
                                // whose QTE_DIS is at least the line quantity yields one label
                                // with quantity 1.
                                StrQuery.AppendLine(" SELECT DISTINCT");
                                StrQuery.AppendFormat(" '{0}' AS 'CODE_ART',", MercatorApi.Api.UnquoteSql(oRow2["CODE"].ToString()));
                                StrQuery.AppendLine("  1 AS 'QTE',");
                                StrQuery.AppendLine("  TNSERIE.CODE AS 'CODE_SERIE',");
                                StrQuery.AppendLine("  TNSERIE.NO_SERIE AS 'NSERIE'");
                                StrQuery.AppendLine(" FROM TNSERIE");
                                StrQuery.AppendLine(" WHERE TNSERIE.CODE = TARTICLE.CODE");
                                StrQuery.AppendLine(" AND TNSERIE.QTE_DIS >=");
                                StrQuery.AppendFormat(System.Globalization.CultureInfo.InvariantCulture, " {0}", oRow2[Fields.QTE_S]);
                            }
                            StrQuery.AppendLine("  FROM TARTICLE");
                            // Each block is closed on its article code and followed by UNION ALL.
                            // The code passes through UnquoteSql before being placed between
                            // quotes.
                            StrQuery.AppendFormat(" WHERE TARTICLE.CODE = '{0}' AND {1} >= 0\r\n  UNION ALL\r\n", MercatorApi.Api.UnquoteSql(oRow2["CODE"].ToString()), i);
                            i++;
                        }
                    }
                    // This final SELECT returns no rows because 0 = 1 is false. It gives the last
                    // UNION ALL a right-hand side, and is the only block when no line qualified.
                    StrQuery.Append("  SELECT NULL AS 'CODE_ART', 0 AS 'QTE' WHERE 0 = 1");

                    String TxtFinal;
                    // A customizer implementing IStringUpdater can rewrite the whole query text
                    // before it runs.
                    if (Customizer2 is IStringUpdater)
                    {
                        TxtFinal = ((IStringUpdater)Customizer2).StringUpdate(StrQuery.ToString());
                    }
                    else
                    {
                        TxtFinal = StrQuery.ToString();
                    }

                    // The last argument is true only when Yes was chosen with a quantity of
                    // exactly 1.
                    RennoRio.Forms.Reporting.ReportingClasses.ReportingTools.RunLabel(oRow, TxtFinal, oFrmLabel.DialogResult == DialogResult.Yes && oFrmLabel.QuantityInput.Value == 1);
                }
            }
            return true;
        }

        /// <summary>
        /// Preview and print modes both go through ExecuteOutput, with true passed as its second
        /// argument.
        /// </summary>
        public bool PrintPrev(PrintPrevEnum printMode)
        {
            return ExecuteOutput(printMode, true);
        }
    }
}
