/*
 * Handles the Enter key in a cell of the billing lines grid. It first commits the pending edit,
 * then runs at most one branch, chosen by the column's name; the `handled` flag stops later checks
 * once a branch has acted. The PUHT branch reads the typed text. It turns a %, € or x suffix into
 * an edit of the row above, or tries a GPAO code, or runs a chain of item lookups that ends in
 * `Engine.InsertBillingItem`. Other branches look up sites, depots, services, suppliers, general
 * and analytic accounts, react to quantity, price and VAT-code changes, or just recompute numeric
 * columns. All branches share `emptyValue`, the cell's value from before the edit, and most act
 * only when `ClickedColumn` equals the current column. Paths that reach the end print the line,
 * call `afterCellValidatedHandler` and clear `ClickedColumn`.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Delegates;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig;
using RennoRio.Sig.SigClasses;
using RennoRio.Validators;
using RennoRio.Wait;

namespace RennoRio.Forms.Billing.BillingObjects
{
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        /// <summary>
        /// Entry point for Enter on a grid cell. The `e` argument carries the cell position and a
        /// `BlockEnterStop` flag, which the branches set when an entry was refused, rerouted or not
        /// found. Several branches return early. Those returns skip the final printing, the
        /// after-validation callback and the reset of `ClickedColumn` at the end of the method.
        /// </summary>
        private void OnCellEnterPressed(object sender, DataGridViewCellEventArgsForEnterPressed e)
        {
            // A column index of -1 means a row header. Like a row index of -1 (column header), it
            // skips every branch and only clears `ClickedColumn`.
            if (e.ColumnIndex > -1)
            {
                if (e.RowIndex > -1)
                {
                    // The grid row index is used directly as an index into `LinesTable`. The
                    // method relies on grid rows and table rows lining up one to one. `lineRow` is
                    // the target of every `SmartReplace` in the lookup branches.
                    DataRow lineRow = LinesTable.Rows[e.RowIndex];
                    // `emptyValue` is saved before `grid.EndEdit` and put back afterwards, so the
                    // pre-edit value it holds on entry survives the commit. Later branches compare
                    // the committed cell value against it.
                    object savedValue = emptyValue;
                    grid.EndEdit();
                    emptyValue = savedValue;
                    // Number of decimals used to round quantities. The quantity change test and
                    // the scaled `PXACH_HT` purchase price both use it.
                    int decimals = Globals.N_DEC_Q;
                    // `printed` becomes true once the PUHT branch has inserted and printed the
                    // line, so the generic `PrintLine` at the end does not run a second time.
                    bool printed = false;
                    // `handled` makes the column branches mutually exclusive. Each later check
                    // begins with `!handled`, so only the first matching branch does its work.
                    bool handled = false;
                    // The PUHT cell doubles as an entry box. A suffix of %, € or x edits the row
                    // above, a GPAO code applies a customer record, and any other text is resolved
                    // to an item that fills this line.
                    if (grid.Columns[e.ColumnIndex].Name == "PUHT")
                    {
                        // Only runs when `ClickedColumn` points at this very column. Otherwise the
                        // branch is skipped and control falls through to the remaining checks and
                        // the final print.
                        if (ClickedColumn == grid.Columns[e.ColumnIndex])
                        {
                            // Nearest visible row above the current one. It is null on the first
                            // visible row, which turns off the %, € and x shortcuts since they all
                            // need a row above.
                            DataGridViewRow previousRow = grid.FindAdjacentVisibleRow(grid.Rows[e.RowIndex], NextPrevDir.Prev);
                            // The typed text with trailing spaces removed. Everything below tests
                            // its suffix.
                            string typed = grid.Rows[e.RowIndex].Cells["PUHT"].Value.ToString().TrimEnd();
                            // The % shortcut, e.g. "10%", sets a 10 percent discount on the row
                            // above. A `Length > 1` check rejects a lone "%". The part before the
                            // sign must pass the numeric check, which lets a leading hyphen
                            // through for negative values.
                            if (typed.EndsWith("%") && typed.Length > 1)
                            {
                                if (MercatorApi.Api.IsNumericOrDotStartingHyphenAllowed(typed.Substring(0, typed.Length - 1).Trim()) && previousRow != null)
                                {
                                    // The row above must itself have a non-empty PUHT. Otherwise
                                    // the shortcut is not taken and the text falls through to the
                                    // other handlers.
                                    if (previousRow.Cells["PUHT"].Value.ToString().TrimEnd() != "")
                                    {
                                        if (grid.Columns.Contains("REMISE"))
                                        {
                                            // The user record's `SOFT_AUTORISATION_REMISES` flag
                                            // decides whether discounts are denied. A true
                                            // `LOCKED_REMISES` value on the row above lifts the
                                            // denial for that row.
                                            bool denyDiscount = !Convert.ToBoolean(Globals.CurrentUser["SOFT_AUTORISATION_REMISES"]);
                                            if (denyDiscount)
                                            {
                                                if (grid.Columns.Contains("LOCKED_REMISES"))
                                                {
                                                    if (Convert.ToBoolean(grid.Rows[e.RowIndex - 1].Cells["LOCKED_REMISES"].Value))
                                                    {
                                                        denyDiscount = false;
                                                    }
                                                }
                                            }
                                            double percent;
                                            // A failed parse leaves the text for the later
                                            // handlers. A successful one always consumes it, even
                                            // when the discount is denied, so a denied "%" entry
                                            // is swallowed silently.
                                            if (Double.TryParse(typed.Substring(0, typed.Length - 1).Trim(), out percent))
                                            {
                                                // `emptyValue` briefly takes the old REMISE of the
                                                // row above, so the raised Enter for that cell sees
                                                // its own pre-edit value. The outer value is put
                                                // back afterwards.
                                                object previousValue = emptyValue;
                                                emptyValue = grid.Rows[e.RowIndex - 1].Cells["REMISE"].Value;
                                                if (!denyDiscount)
                                                {
                                                    previousRow.Cells["REMISE"].Value = percent;
                                                    // `ClickedColumn` is pointed at REMISE so the REMISE
                                                    // cell passes any guard that compares against
                                                    // `ClickedColumn`, then Enter is raised for that
                                                    // cell on the row above.
                                                    ClickedColumn = grid.Columns["REMISE"];
                                                    RaiseEnterPressed(sender, new DataGridViewCellEventArgs(grid.Columns["REMISE"].Index, e.RowIndex - 1));
                                                }
                                                emptyValue = previousValue;
                                                // With `emptyValue` restored, the PUHT cell gets
                                                // back the content it had before the edit, which
                                                // wipes the shortcut text. `BlockEnterStop` and the
                                                // cleared `ClickedColumn` finish the shortcut.
                                                grid.Rows[e.RowIndex].Cells["PUHT"].Value = emptyValue;
                                                e.BlockEnterStop = true;
                                                ClickedColumn = null;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // The € shortcut, e.g. "5€", writes 5 into `REMISE_MONTANT` of the row
                            // above. It needs that column and a row above with a PUHT, and the
                            // number before the sign must parse as a double.
                            if (typed.EndsWith("€"))
                            {
                                if (typed.Length > 1 && previousRow != null)
                                {
                                    if (previousRow.Cells["PUHT"].Value.ToString().TrimEnd() != "")
                                    {
                                        if (grid.Columns.Contains("REMISE_MONTANT"))
                                        {
                                            double amount;
                                            if (Double.TryParse(typed.Substring(0, typed.Length - 1).Trim(), out amount))
                                            {
                                                // The amount is capped by the user's
                                                // `SOFT_REMISE_MONTANT`. The difference is rounded
                                                // to 5 decimals so tiny floating-point leftovers do
                                                // not count. With a cap of 20, "25€" gives 5 > 0 and
                                                // is refused, while "20€" gives 0 and is accepted.
                                                if (Math.Round(amount - Convert.ToDouble(Globals.CurrentUser["SOFT_REMISE_MONTANT"]), 5) > 0)
                                                {
                                                    // On refusal a timed wait window shows the cap, and
                                                    // the PUHT cell is set to "" rather than back to its
                                                    // old content. `BlockEnterStop` is set and the
                                                    // method returns.
                                                    WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Vous êtes autorisé à appliquer une remise maximale de ", "You are granted to appliance a maximim of", "NT") + " " + MercatorApi.Api.Transform(Convert.ToDouble(Globals.CurrentUser["SOFT_REMISE_MONTANT"]), "") + "€", 2, true);
                                                    grid.Rows[e.RowIndex].Cells["PUHT"].Value = "";
                                                    grid.InvalidateRow(e.RowIndex);
                                                    e.BlockEnterStop = true;
                                                    return;
                                                }
                                                // Same swap as for %: `emptyValue` carries the old
                                                // amount discount while Enter is raised for
                                                // `REMISE_MONTANT` on the row above, then the outer
                                                // value and the old PUHT content come back.
                                                object previousValue = emptyValue;
                                                emptyValue = previousRow.Cells["REMISE_MONTANT"].Value;
                                                previousRow.Cells["REMISE_MONTANT"].Value = amount;
                                                ClickedColumn = grid.Columns["REMISE_MONTANT"];
                                                RaiseEnterPressed(sender, new DataGridViewCellEventArgs(grid.Columns["REMISE_MONTANT"].Index, e.RowIndex - 1));
                                                emptyValue = previousValue;
                                                grid.Rows[e.RowIndex].Cells["PUHT"].Value = emptyValue;
                                                e.BlockEnterStop = true;
                                                ClickedColumn = null;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // The "x" coefficient is handled only when the engine has no
                            // CallInsertLigneMethod. The split at the item-lookup stage is guarded
                            // the same way.
                            if (Engine.CallInsertLigneMethod == null)
                            {
                                // The x shortcut, e.g. "3x", writes 3 into the engine's quantity
                                // column on the row above. If the `SEQUENC` entry read through the
                                // pooled key is true, the coefficient is negated first, so "3x"
                                // becomes -3.
                                if (typed.EndsWith("x"))
                                {
                                    if (typed.Length > 1 && previousRow != null)
                                    {
                                        if (previousRow.Cells["PUHT"].Value.ToString().TrimEnd() != "")
                                        {
                                            if (grid.Columns.Contains(Engine.quantityColumn))
                                            {
                                                double coefficient;
                                                if (Double.TryParse(typed.Substring(0, typed.Length - 1).Trim(), out coefficient))
                                                {
                                                    if (Convert.ToBoolean(Engine.SEQUENC[StringTable.StringPool.GetString(26513)]))
                                                    {
                                                        coefficient = -coefficient;
                                                    }
                                                    // The target row starts as the row above. When that
                                                    // line has a `PIECE_ORIGINE_GUID` and
                                                    // `FindParentRow` finds its parent, the parent's
                                                    // table index is used instead, so the coefficient
                                                    // lands on the parent line.
                                                    int rowIndexForPxVente = previousRow.Index;
                                                    if (LinesTable.Columns.Contains("PIECE_ORIGINE_GUID"))
                                                    {
                                                        if (LinesTable.Rows[rowIndexForPxVente]["PIECE_ORIGINE_GUID"].ToString() != "")
                                                        {
                                                            DataRow guidLine = FindParentRow(LinesTable.Rows[rowIndexForPxVente]);
                                                            if (guidLine != null)
                                                            {
                                                                rowIndexForPxVente = MercatorApi.Api.DataRowIndexInDataTable(guidLine);
                                                            }
                                                        }
                                                    }
                                                    // `emptyValue` now holds the target's old quantity.
                                                    // It is the divisor for the purchase-price scaling
                                                    // below and the pre-edit value for the raised Enter.
                                                    object previousValue = emptyValue;
                                                    emptyValue = grid.Rows[rowIndexForPxVente].Cells[Engine.quantityColumn].Value;
                                                    grid.Rows[rowIndexForPxVente].Cells[Engine.quantityColumn].Value = coefficient;
                                                    ClickedColumn = grid.Columns[Engine.quantityColumn];
                                                    // When the quantity column is `PXVENTE_HT`, the
                                                    // purchase price is scaled in step: `PXACH_HT *
                                                    // coefficient / old`. With an old value of 10,
                                                    // `PXACH_HT` 6 and coefficient 15, it becomes
                                                    // 6*15/10 = 9, rounded to `decimals`. An old value
                                                    // of 0 skips the scaling, so there is no division by
                                                    // zero.
                                                    if (Engine.quantityColumn == "PXVENTE_HT")
                                                    {
                                                        if (Engine.LIGNES.Columns.Contains("PXACH_HT"))
                                                        {
                                                            if (Convert.ToDouble(emptyValue) != 0)
                                                            {
                                                                Engine.LIGNES.Rows[rowIndexForPxVente]["PXACH_HT"] = Math.Round(Convert.ToDouble(Engine.LIGNES.Rows[rowIndexForPxVente]["PXACH_HT"]) * coefficient / Convert.ToDouble(emptyValue), decimals);
                                                            }
                                                        }
                                                    }
                                                    // Enter is raised for the quantity cell of the
                                                    // target row. Then `emptyValue`, the PUHT content
                                                    // and `ClickedColumn` are restored as in the other
                                                    // shortcuts.
                                                    RaiseEnterPressed(sender, new DataGridViewCellEventArgs(grid.Columns[Engine.quantityColumn].Index, rowIndexForPxVente));
                                                    emptyValue = previousValue;
                                                    grid.Rows[e.RowIndex].Cells["PUHT"].Value = emptyValue;
                                                    e.BlockEnterStop = true;
                                                    ClickedColumn = null;
                                                    return;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            // On sales documents with the GPAO parameter set, any non-empty text
                            // is first tried as a GPAO code. The query text comes from the string
                            // pool, with the parameter value filled in and the code bound as a
                            // Char parameter.
                            if (Engine.TypeVA == TypeVAEnum.Sale)
                            {
                                if (Globals.ParamsMap["GPAO"] != "")
                                {
                                    if (typed != "")
                                    {
                                        DataSet gpaoSet = MercatorApi.Api.Zselect(Globals.RepDataValue, String.Format(StringTable.StringPool.GetString(1358274), Globals.ParamsMap["GPAO"]), new MercatorApi.MercatorSqlParam("CODE_GPAO", typed, System.Data.SqlDbType.Char));
                                        if (gpaoSet != null)
                                        {
                                            if (gpaoSet.Tables[0].Rows.Count > 0)
                                            {
                                                // On a hit, trailing spaces are trimmed from the
                                                // result table. Its first row and `CODE_ART0` go to
                                                // `ApplyCustomerSupplier3`, the target label is
                                                // refreshed and the PUHT cell is restored. The
                                                // method then returns without looking up an item.
                                                MercatorApi.Api.TrimEndDataTable(gpaoSet.Tables[0]);
                                                Engine.ApplyCustomerSupplier3(gpaoSet.Tables[0].Rows[0]["CODE_ART0"].ToString(), gpaoSet.Tables[0].Rows[0], null, false);
                                                OwnerForm.CustomerSupplier.labelTargetSig.UpdateContent();
                                                grid.Rows[e.RowIndex].Cells["PUHT"].Value = emptyValue;
                                                e.BlockEnterStop = true;
                                                ClickedColumn = null;
                                                return;
                                            }
                                        }
                                    }
                                }
                            }
                            // From here the text is an item entry. `ClickedColumn` is cleared
                            // first, so the recursive fill further down does not see PUHT as
                            // clicked.
                            ClickedColumn = null;
                            // `original` keeps the text before suffix splitting. A barcode is
                            // tried only when nothing was stripped, that is when `original ==
                            // typed`.
                            string original = typed;
                            // `Double.MinValue` means no value was given. `price` is passed to the
                            // range engine and to `InsertBillingItem`. `discount` is written to
                            // REMISE only if splitting replaced the marker.
                            double price = Double.MinValue;
                            if (grid.Columns.Contains(Engine.quantityColumn) && Engine.CallInsertLigneMethod == null)
                            {
                                // Skipped when the engine has a `CallInsertLigneMethod`, matching
                                // the guard on the x shortcut. `typed` is passed by reference so
                                // the helper can shorten it, and `price` receives the value it
                                // reports. The pooled `SEQUENC` flag is passed as the helper's
                                // third argument.
                                _Divers.SplitSuffixValue(ref typed, "x", Convert.ToBoolean(Engine.SEQUENC[StringTable.StringPool.GetString(26513)]), out price);
                            }
                            double discount = Double.MinValue;
                            if (grid.Columns.Contains("REMISE"))
                            {
                                // Same permission rule as for the % shortcut, except that
                                // `LOCKED_REMISES` is read from the grid's current row. When
                                // discounts stay denied, a % suffix is not split off and remains
                                // part of the code.
                                bool denyDiscount = !Convert.ToBoolean(Globals.CurrentUser["SOFT_AUTORISATION_REMISES"]);
                                if (denyDiscount)
                                {
                                    if (grid.Columns.Contains("LOCKED_REMISES"))
                                    {
                                        if (Convert.ToBoolean(grid.CurrentRow.Cells["LOCKED_REMISES"].Value))
                                        {
                                            denyDiscount = false;
                                        }
                                    }
                                }
                                if (!denyDiscount)
                                {
                                    _Divers.SplitSuffixValue(ref typed, "%", out discount);
                                }
                            }
                            // A non-empty remainder is resolved to an item. Empty text takes the
                            // else branch, which clears the line's item.
                            if (typed != "")
                            {
                                // Linked rows of this line are removed before it is filled again,
                                // so lines created by the previous item do not linger.
                                RemoveLinkedRows(LinesTable.Rows[e.RowIndex]);
                                if (original == typed)
                                {
                                    // A barcode that `BarcodeToLines` expands into a table is
                                    // imported as lines at this position. The method returns right
                                    // after the refresh, without printing or calling the
                                    // after-validation handler.
                                    DataTable barcodeLines = _Divers.BarcodeToLines(typed);
                                    if (barcodeLines != null)
                                    {
                                        ImportRows(barcodeLines, e.RowIndex, false);
                                        RefreshTotals();
                                        grid.Invalidate();
                                        return;
                                    }
                                }
                                DataRow drSig = null;
                                bool foundByWildcard = false;
                                string whereClause = "";
                                // `whereClause` collects extra filter fragments for the two direct
                                // code queries. Each fragment is added only when the stock
                                // signature has the matching field, and user values go through
                                // `UnquoteSql`. `FindRecord` further down uses
                                // `SearchDefaultWhereClause` instead.
                                if (Globals.CurrentUser["SOFT_REF_GROUPE_USE"].ToString() != "")
                                {
                                    if (SignatureStock.FieldList.ContainsKey(SignatureStock.Letter1 + "REF_GROUP"))
                                    {
                                        whereClause = String.Concat(new string[] { whereClause, StringTable.StringPool.GetString(938914), MercatorApi.Api.UnquoteSql(Globals.CurrentUser["SOFT_REF_GROUPE_USE"].ToString()), StringTable.StringPool.GetString(1358390), SignatureStock.Letter1.ToLower(), StringTable.StringPool.GetString(1358395) });
                                    }
                                }
                                // A price-level filter from the user's `SOFT_NIVEAU_TARIF_USE`
                                // applies only when the level is below 99.
                                if (Convert.ToInt32(Globals.CurrentUser["SOFT_NIVEAU_TARIF_USE"]) < 99)
                                {
                                    if (SignatureStock.FieldList.ContainsKey(SignatureStock.Letter1 + StringTable.StringPool.GetString(1358414)))
                                    {
                                        whereClause = String.Concat(new string[] { whereClause, StringTable.StringPool.GetString(256766), SignatureStock.Letter1.ToLower(), StringTable.StringPool.GetString(1358429), Globals.CurrentUser["SOFT_NIVEAU_TARIF_USE"].ToString(), StringTable.StringPool.GetString(16911) });
                                    }
                                }
                                // The `MODE_ALIM` fragment ends in "AND ", like the fragment list
                                // as a whole. The pooled query formats must therefore supply the
                                // condition that closes the clause.
                                string piedsCode = SignatureStock.GetPiedsCode(OwnerForm);
                                if (!String.IsNullOrEmpty(piedsCode))
                                {
                                    if (SignatureStock.FieldList.ContainsKey(SignatureStock.Letter1 + "MODE_ALIM"))
                                    {
                                        whereClause += String.Format("{0}MODE_ALIM='{1}' AND ", SignatureStock.Letter1.ToLower(), MercatorApi.Api.UnquoteSql(piedsCode));
                                    }
                                }
                                // Both direct code lookups run only when canEdit is false. The
                                // first match is taken and marked foundByWildcard, which later
                                // skips the product-range fill.
                                if (!canEdit)
                                {
                                    // The first direct query runs only when a pooled parameter has
                                    // one of three pooled values. Its format receives that
                                    // parameter's value, the filter fragments and the select field
                                    // list, and `CODE_ART` is bound to the typed text.
                                    if (Globals.ParamsMap[StringTable.StringPool.GetString(1358563)] == StringTable.StringPool.GetString(81429) || Globals.ParamsMap[StringTable.StringPool.GetString(1358563)] == StringTable.StringPool.GetString(10191) || Globals.ParamsMap[StringTable.StringPool.GetString(1358563)] == StringTable.StringPool.GetString(2627))
                                    {
                                        string query = String.Format(StringTable.StringPool.GetString(1358582), Globals.ParamsMap[StringTable.StringPool.GetString(1358563)], whereClause, SignatureStock.FieldsListForSelectRtrimNoBytes);
                                        DataSet wildcardSet = MercatorApi.Api.Zselect(Globals.RepDataValue, query, new MercatorApi.MercatorSqlParam("CODE_ART", typed, System.Data.SqlDbType.Char));
                                        if (wildcardSet != null)
                                        {
                                            if (wildcardSet.Tables.Count > 0 && wildcardSet.Tables[0].Rows.Count > 0)
                                            {
                                                drSig = wildcardSet.Tables[0].Rows[0];
                                                foundByWildcard = true;
                                            }
                                        }
                                    }
                                }
                                // The second direct query runs only when the first found nothing
                                // and another pooled parameter does not equal its pooled value.
                                // The first row of the result is kept.
                                if (!canEdit && drSig == null)
                                {
                                    if (Globals.ParamsMap[StringTable.StringPool.GetString(1358920)] != StringTable.StringPool.GetString(10951))
                                    {
                                        string query = String.Format(StringTable.StringPool.GetString(1358939), whereClause, SignatureStock.FieldsListForSelectRtrimNoBytes);
                                        DataSet wildcardSet = MercatorApi.Api.Zselect(Globals.RepDataValue, query, new MercatorApi.MercatorSqlParam("CODE_ART", typed, System.Data.SqlDbType.Char));
                                        if (wildcardSet != null)
                                        {
                                            if (wildcardSet.Tables.Count > 0 && wildcardSet.Tables[0].Rows.Count > 0)
                                            {
                                                drSig = wildcardSet.Tables[0].Rows[0];
                                                foundByWildcard = true;
                                            }
                                        }
                                    }
                                }
                                // `gammeResolved` and `gammeRow` are outputs of the range engine.
                                // They decide later which row wins and how the cell fill behaves.
                                bool gammeResolved = false;
                                DataRow gammeRow = null;
                                // The product-range engine may consume the code entirely,
                                // including inserting lines and refreshing totals. In that case
                                // nothing more is done here.
                                if (drSig == null)
                                {
                                    // The range engine receives `price` by reference and the
                                    // `RefreshTotals` and `ScheduleFocus` delegates, so it can
                                    // insert lines and move focus on its own. A true result ends
                                    // the method.
                                    if (Engine.GammesEngine.ProcessEnteredCode(typed, out gammeRow, out gammeResolved, ref price, SignatureStock, OwnerForm, e, LinesTable, grid, ForceRecalc, new GenericDelegateVoidNoParam(RefreshTotals), new GenericDelegateVoid1Int(ScheduleFocus)))
                                    {
                                        return;
                                    }
                                }
                                if (drSig == null)
                                {
                                    // Serial numbers are tried only with no match yet, with the
                                    // pooled parameters at the required values and the engine
                                    // needing serials. The lookup uses the line's main depot and
                                    // its current `CODE_ART`.
                                    if (Globals.ParamsMap[StringTable.StringPool.GetString(2608)] == StringTable.StringPool.GetString(2627))
                                    {
                                        if (Engine.SerialsRequired)
                                        {
                                            if (Globals.ParamsMap[StringTable.StringPool.GetString(2630)] == StringTable.StringPool.GetString(1878))
                                            {
                                                DataRow interceptDr = Engine.SerialEngine.FindSerialRow(typed, Engine.MainDepot(LinesTable.Rows[e.RowIndex]), LinesTable.Rows[e.RowIndex]["CODE_ART"].ToString());
                                                if (interceptDr != null)
                                                {
                                                    drSig = interceptDr;
                                                }
                                            }
                                        }
                                    }
                                }
                                // The lot lookup is not guarded by an earlier match, so it carries
                                // its own `drSig == null` test. A hit becomes the item row.
                                if (Engine.LotsRequired)
                                {
                                    if (Globals.ParamsMap[StringTable.StringPool.GetString(3200)] == StringTable.StringPool.GetString(1878) && drSig == null)
                                    {
                                        DataRow interceptDr = Engine.lotEngine.FindItemByCode(typed, Engine.MainDepot(LinesTable.Rows[e.RowIndex]));
                                        if (interceptDr != null)
                                        {
                                            drSig = interceptDr;
                                        }
                                    }
                                }
                                BeforeSearchEventArgs args = null;
                                // A row returned by the product range takes precedence over any
                                // serial or lot match. The generic FindRecord search is the last resort and
                                // also yields the search args passed to InsertBillingItem.
                                if (gammeRow != null)
                                {
                                    drSig = gammeRow;
                                }
                                else if (drSig == null)
                                {
                                    // `args` stays null unless `FindRecord` runs. It is then
                                    // handed on to `InsertBillingItem`.
                                    drSig = SignatureStock.FindRecord(typed, SignatureStock.SearchDefaultWhereClause, OwnerForm, out args);
                                }
                                // The product-range fill is skipped for direct-lookup matches. It
                                // can take over the whole Enter handling and return early.
                                if (!foundByWildcard)
                                {
                                    // The range engine gets `OnCellEnterPressed` itself as a
                                    // handler, so a fill can lead back into this method. A true
                                    // result ends the current call at once.
                                    if (Engine.GammesEngine.TryFillCellFromRow("PUHT", gammeResolved, drSig, grid.Rows[e.RowIndex], ClickedColumn, new DataGridViewXPro.DataGridViewCellEventHandlerForEnterStop(OnCellEnterPressed), e, this))
                                    {
                                        return;
                                    }
                                }
                                // `drSig` may still be null here. On success the split discount is
                                // written, the edit committed, totals refreshed, stock checked
                                // unless `ForceRecalc` is set, and the line printed; `printed`
                                // keeps it from being printed again at the end.
                                if (Engine.InsertBillingItem(drSig, LinesTable.Rows[e.RowIndex], typed, 0, 0, 0, price, false, false, false, ForceRecalc, false, null, null, args))
                                {
                                    if (discount != Double.MinValue)
                                    {
                                        LinesTable.Rows[e.RowIndex]["REMISE"] = discount;
                                    }
                                    grid.EndEditCurrentRow();
                                    RefreshTotals();
                                    if (!ForceRecalc)
                                    {
                                        _Divers.CheckItemStock(drSig, LinesTable.Rows[e.RowIndex], Engine.MainDepot(LinesTable.Rows[e.RowIndex]));
                                    }
                                    PrintLine(LinesTable.Rows[e.RowIndex]);
                                    printed = true;
                                    // Focus is moved only when the engine reports a selected index
                                    // of 0 or more.
                                    if (Engine.SelectedIndex >= 0)
                                    {
                                        ScheduleFocus(Engine.SelectedIndex);
                                    }
                                }
                                else
                                {
                                    // When no item was found, `NotFoundItem` subscribers may
                                    // cancel the document preview. A failed insert with a found
                                    // item only blocks the Enter stop.
                                    if (drSig == null)
                                    {
                                        BillingEngine.NotFoundItemEventArgs notFoundArgs = new BillingEngine.NotFoundItemEventArgs(LinesTable.Rows[e.RowIndex], Engine.Designation);
                                        Engine.OnNotFoundItem(notFoundArgs);
                                        if (!notFoundArgs.CancelNotFoundItem)
                                        {
                                            _Divers.ShowDocumentPreview();
                                        }
                                    }
                                    e.BlockEnterStop = true;
                                }
                            }
                            else
                            {
                                // Empty text clears the line through `InsertItem` with a null
                                // item, after its linked rows are removed.
                                RemoveLinkedRows(LinesTable.Rows[e.RowIndex]);
                                Engine.InsertItem((DataRow)null, LinesTable.Rows[e.RowIndex]);
                            }
                            // Common tail of the PUHT branch, reached after a successful or failed
                            // insert and after a clear. It commits, refreshes totals, redraws the
                            // row and marks the Enter as handled.
                            grid.EndEditCurrentRow();
                            RefreshTotals();
                            grid.InvalidateRow(e.RowIndex);
                            handled = true;
                        }
                    }
                    // Site lookup. Sales documents search with TYPE_CHANT=1 and all others with 2.
                    // A hit copies the site's reference and designation into the line and into
                    // `Engine.Comment` and `Engine.Memo`.
                    if (!handled && grid.Columns[e.ColumnIndex].Name == "REF_CHAN")
                    {
                        if (ClickedColumn == grid.Columns[e.ColumnIndex])
                        {
                            string refChan = grid.Rows[e.RowIndex].Cells["REF_CHAN"].Value.ToString().TrimEnd();
                            SigBase sigChan = _SigsStatic.SigByModule(_SigEnum.PROJ);
                            if (refChan != "")
                            {
                                string whereChan = String.Format("TYPE_CHANT={0}", Engine.TypeVA == TypeVAEnum.Sale ? 1 : 2);
                                DataRow drChan = sigChan.Search(refChan, whereChan, OwnerForm);
                                if (drChan != null)
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "CHANTIER_CODE", drChan["REF_CHANTIER"]);
                                    MercatorApi.Api.SmartReplace(lineRow, "CHANTIER", drChan["DESIGNATION"]);
                                    Engine.Comment = drChan["REF_CHANTIER"].ToString();
                                    Engine.Memo = drChan["DESIGNATION"].ToString();
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "CHANTIER_CODE", "");
                                    MercatorApi.Api.SmartReplace(lineRow, "CHANTIER", "");
                                    Engine.Comment = null;
                                    Engine.Memo = null;
                                    e.BlockEnterStop = true;
                                }
                                Engine.RaiseTargetSigValidated(sigChan, drChan, lineRow);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lineRow, "CHANTIER_CODE", "");
                                MercatorApi.Api.SmartReplace(lineRow, "CHANTIER", "");
                                Engine.Comment = null;
                                Engine.Memo = null;
                                Engine.RaiseTargetSigValidated(sigChan, null, lineRow);
                            }
                            grid.EndEditCurrentRow();
                            RefreshTotals();
                            grid.InvalidateRow(e.RowIndex);
                            handled = true;
                        }
                    }
                    // Depot lookup with no extra filter. A hit writes `REF_DEPOT` and
                    // `DESIGN_DEPOT` into the line and copies them to `Engine.BankCode` and
                    // `Engine.Currency`. A miss clears all four and blocks; an empty code clears
                    // them without blocking.
                    if (!handled && grid.Columns[e.ColumnIndex].Name == "DEPOT_CODE")
                    {
                        if (ClickedColumn == grid.Columns[e.ColumnIndex])
                        {
                            string refDepot = grid.Rows[e.RowIndex].Cells["DEPOT_CODE"].Value.ToString().TrimEnd();
                            SigBase sigDepot = _SigsStatic.SigByModule(_SigEnum.DEST);
                            if (refDepot != "")
                            {
                                DataRow drDepot = sigDepot.Search(refDepot, "", OwnerForm);
                                if (drDepot != null)
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "DEPOT_CODE", drDepot["REF_DEPOT"]);
                                    MercatorApi.Api.SmartReplace(lineRow, "DESIGN_DEPOT", drDepot["DESIGN_DEPOT"]);
                                    Engine.BankCode = drDepot["REF_DEPOT"].ToString();
                                    Engine.Currency = drDepot["DESIGN_DEPOT"].ToString();
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "DEPOT_CODE", "");
                                    MercatorApi.Api.SmartReplace(lineRow, "DESIGN_DEPOT", "");
                                    Engine.BankCode = null;
                                    Engine.Currency = null;
                                    e.BlockEnterStop = true;
                                }
                                Engine.RaiseTargetSigValidated(sigDepot, drDepot, lineRow);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lineRow, "DEPOT_CODE", "");
                                MercatorApi.Api.SmartReplace(lineRow, "DESIGN_DEPOT", "");
                                Engine.BankCode = null;
                                Engine.Currency = null;
                                Engine.RaiseTargetSigValidated(sigDepot, null, lineRow);
                            }
                            grid.EndEditCurrentRow();
                            RefreshTotals();
                            grid.InvalidateRow(e.RowIndex);
                            handled = true;
                        }
                    }
                    // The `DEPOT_PROV` cell feeds a lookup in the YPREST module. Results go to
                    // `REF_PRESTA` and `PRESTATION` on the line, taken from `CODE_PRESTA` and
                    // `COMMENTAIRE`. The typed cell itself is not rewritten here.
                    if (!handled && grid.Columns[e.ColumnIndex].Name == "DEPOT_PROV")
                    {
                        if (ClickedColumn == grid.Columns[e.ColumnIndex])
                        {
                            string refPrestation = grid.Rows[e.RowIndex].Cells["DEPOT_PROV"].Value.ToString().TrimEnd();
                            SigBase sigPres = _SigsStatic.SigByModule(_SigEnum.YPREST);
                            if (refPrestation != "")
                            {
                                DataRow drPres = sigPres.Search(refPrestation, "", OwnerForm);
                                if (drPres != null)
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "REF_PRESTA", drPres["CODE_PRESTA"]);
                                    MercatorApi.Api.SmartReplace(lineRow, "PRESTATION", drPres["COMMENTAIRE"]);
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "REF_PRESTA", "");
                                    MercatorApi.Api.SmartReplace(lineRow, "PRESTATION", "");
                                    e.BlockEnterStop = true;
                                }
                                Engine.RaiseTargetSigValidated(sigPres, drPres, lineRow);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lineRow, "REF_PRESTA", "");
                                MercatorApi.Api.SmartReplace(lineRow, "PRESTATION", "");
                                Engine.RaiseTargetSigValidated(sigPres, null, lineRow);
                            }
                            grid.EndEditCurrentRow();
                            RefreshTotals();
                            grid.InvalidateRow(e.RowIndex);
                            handled = true;
                        }
                    }
                    // Supplier lookup. The found record's `FOURNIS_CODE` and `FOURNIS_LIB` replace
                    // the typed code on the line, and a miss blanks both and blocks the Enter
                    // stop.
                    if (!handled && grid.Columns[e.ColumnIndex].Name == "FOURNIS_CODE")
                    {
                        if (ClickedColumn == grid.Columns[e.ColumnIndex])
                        {
                            string supplierCode = grid.Rows[e.RowIndex].Cells["FOURNIS_CODE"].Value.ToString().TrimEnd();
                            SigBase sigFOU = _SigsStatic.SigByModule(_SigEnum.FOU);
                            if (supplierCode != "")
                            {
                                DataRow drFOU = sigFOU.Search(supplierCode, "", OwnerForm);
                                if (drFOU != null)
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_CODE", drFOU["FOURNIS_CODE"]);
                                    MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_LIB", drFOU["FOURNIS_LIB"]);
                                }
                                else
                                {
                                    MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_CODE", "");
                                    MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_LIB", "");
                                    e.BlockEnterStop = true;
                                }
                                Engine.RaiseTargetSigValidated(sigFOU, drFOU, lineRow);
                            }
                            else
                            {
                                MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_CODE", "");
                                MercatorApi.Api.SmartReplace(lineRow, "FOURNIS_LIB", "");
                                Engine.RaiseTargetSigValidated(sigFOU, null, lineRow);
                            }
                            grid.EndEditCurrentRow();
                            RefreshTotals();
                            grid.InvalidateRow(e.RowIndex);
                            handled = true;
                        }
                    }
                    // General account column. Its name is "COMPTE" plus the lower-cased `TypeVA`
                    // name, so `TypeVAEnum.Sale` gives "COMPTEsale", and the optional label column
                    // is named "COMPTE_LIB" plus the same suffix.
                    if (!handled && (Globals.MercatorComptaAvailable || Globals.ExternalGenTable != null))
                    {
                        if (grid.Columns[e.ColumnIndex].Name == "COMPTE" + Engine.TypeVA.ToString().ToLower())
                        {
                            if (ClickedColumn == grid.Columns[e.ColumnIndex])
                            {
                                string accountCode = grid.Rows[e.RowIndex].Cells["COMPTE" + Engine.TypeVA.ToString().ToLower()].Value.ToString().TrimEnd();
                                // `notFound` starts true and is cleared only by a match or a pick.
                                // An empty code therefore goes straight to the clearing step
                                // below.
                                bool notFound = true;
                                if (accountCode != "")
                                {
                                    if (Globals.MercatorComptaAvailable)
                                    {
                                        SigBase sigPCG = _SigsStatic.SigByModule(_SigEnum.GEN);
                                        // With the accounting module available, the search is
                                        // limited to accounts with decompte='X'.
                                        // `RaiseTargetSigValidated` runs on a hit and on a miss,
                                        // and in the second case the clearing step raises it again
                                        // with null.
                                        DataRow drPCG = sigPCG.Search(accountCode, "decompte='X'", OwnerForm);
                                        if (drPCG != null)
                                        {
                                            notFound = false;
                                            grid.Rows[e.RowIndex].Cells["COMPTE" + Engine.TypeVA.ToString().ToLower()].Value = drPCG["N_COMPTE"];
                                            if (grid.Columns.Contains("COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()))
                                            {
                                                grid.Rows[e.RowIndex].Cells["COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()].Value = drPCG["C_LIB"];
                                            }
                                        }
                                        Engine.RaiseTargetSigValidated(sigPCG, drPCG, lineRow);
                                    }
                                    else if (Globals.ExternalGenTable != null)
                                    {
                                        // Without the module, the external table must match the
                                        // code exactly. One match is taken, several open a picker,
                                        // and none leaves `notFound` set.
                                        DataRow[] dra = Globals.ExternalGenTable.Select(String.Format("N_COMPTE='{0}'", MercatorApi.Api.UnquoteSql(accountCode)));
                                        if (dra.Length == 1)
                                        {
                                            grid.Rows[e.RowIndex].Cells["COMPTE" + Engine.TypeVA.ToString().ToLower()].Value = dra[0]["N_COMPTE"];
                                            if (grid.Columns.Contains("COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()))
                                            {
                                                grid.Rows[e.RowIndex].Cells["COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()].Value = dra[0]["C_LIB"];
                                            }
                                            notFound = false;
                                        }
                                        else if (dra.Length > 1)
                                        {
                                            // `Clone` copies only the schema, so the picker table
                                            // holds just the matching rows imported one by one.
                                            DataTable dt = Globals.ExternalGenTable.Clone();
                                            foreach (DataRow dr in dra)
                                            {
                                                dt.ImportRow(dr);
                                            }
                                            // The picker shows two columns, account number (80
                                            // wide) and label (360 wide), bound to `N_COMPTE` and
                                            // `C_LIB`.
                                            DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn();
                                            codeColumn.Width = 80;
                                            codeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Compte", "Compte", "Compte");
                                            codeColumn.DataPropertyName = "N_COMPTE";
                                            codeColumn.Name = "N_COMPTE";
                                            DataGridViewTextBoxColumn labelColumn = new DataGridViewTextBoxColumn();
                                            labelColumn.Width = 360;
                                            labelColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Name", "COMPTE");
                                            labelColumn.DataPropertyName = "C_LIB";
                                            labelColumn.Name = "C_LIB";
                                            using (FormSeekBrowse browse = new FormSeekBrowse(dt, codeColumn, labelColumn))
                                            {
                                                // The picker is modal. A null result after closing
                                                // keeps `notFound`, so cancelling clears the cell.
                                                browse.ShowDialog(Globals.ScreenWindow);
                                                if (browse.result != null)
                                                {
                                                    grid.Rows[e.RowIndex].Cells["COMPTE" + Engine.TypeVA.ToString().ToLower()].Value = browse.result.Code;
                                                    if (grid.Columns.Contains("COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()))
                                                    {
                                                        grid.Rows[e.RowIndex].Cells["COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()].Value = browse.result.Lib;
                                                    }
                                                    notFound = false;
                                                }
                                            }
                                        }
                                    }
                                }
                                // On no match the account cell and its label are blanked. Only the
                                // accounting-module path raises the validation event with null.
                                if (notFound)
                                {
                                    grid.Rows[e.RowIndex].Cells["COMPTE" + Engine.TypeVA.ToString().ToLower()].Value = "";
                                    if (grid.Columns.Contains("COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()))
                                    {
                                        grid.Rows[e.RowIndex].Cells["COMPTE_LIB" + Engine.TypeVA.ToString().ToLower()].Value = "";
                                    }
                                    if (Globals.MercatorComptaAvailable)
                                    {
                                        SigBase sigPCG2 = _SigsStatic.SigByModule(_SigEnum.GEN);
                                        Engine.RaiseTargetSigValidated(sigPCG2, null, lineRow);
                                    }
                                }
                                handled = true;
                            }
                        }
                    }
                    if (!handled && Globals.AnyComptaAvailable)
                    {
                        // `&&` binds tighter than `||`. The column matches when its name equals
                        // the pooled prefix, or starts with it, is 7 characters long and ends in a
                        // digit.
                        if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(139272) || grid.Columns[e.ColumnIndex].Name.StartsWith(StringTable.StringPool.GetString(139272)) && grid.Columns[e.ColumnIndex].Name.Length == 7 && MercatorApi.Api.IsNumeric(MercatorApi.Api.Right(grid.Columns[e.ColumnIndex].Name, 1)))
                        {
                            if (ClickedColumn == grid.Columns[e.ColumnIndex])
                            {
                                // The bare prefix means analytic axis 1; otherwise the last digit
                                // gives the axis. A 0 fails the 1..9 range test, which leaves the
                                // cell untouched but still marks it handled.
                                int analyticIndex;
                                if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(139272))
                                {
                                    analyticIndex = 1;
                                }
                                else
                                {
                                    analyticIndex = MercatorApi.Api.ValSafeInt(MercatorApi.Api.Right(grid.Columns[e.ColumnIndex].Name, 1));
                                }
                                if (analyticIndex > 0 && analyticIndex <= 9)
                                {
                                    string columnName = grid.Columns[e.ColumnIndex].Name;
                                    string vc = grid.Rows[e.RowIndex].Cells[columnName].Value.ToString().TrimEnd();
                                    bool notFound = true;
                                    if (vc != "")
                                    {
                                        if (Globals.MercatorComptaAvailable)
                                        {
                                            SigBase sigANA = _SigsStatic.SigByModule(_SigEnum.ANA);
                                            // The search filter names the axis, e.g.
                                            // `TYPE_COMPTE__ANA#AnalNum=3` for axis 3. Without the
                                            // module, axis 3 reads `ExternalAnaTables[2]`, since
                                            // that array is zero-based.
                                            DataRow drANA = sigANA.Search(vc, String.Format("TYPE_COMPTE__ANA#AnalNum={0}", analyticIndex), OwnerForm);
                                            if (drANA != null)
                                            {
                                                notFound = false;
                                                grid.Rows[e.RowIndex].Cells[columnName].Value = drANA["NUM_COMPTE_ANA"];
                                                Engine.RaiseTargetSigValidated(sigANA, drANA, lineRow);
                                            }
                                        }
                                        else if (Globals.ExternalAnaTables[analyticIndex - 1] != null)
                                        {
                                            // Same one, many or none handling as for general
                                            // accounts, but only the code column is written back,
                                            // because analytic columns have no label column here.
                                            DataRow[] dra = Globals.ExternalAnaTables[analyticIndex - 1].Select(String.Format("N_COMPTE='{0}'", MercatorApi.Api.UnquoteSql(vc)));
                                            if (dra.Length == 1)
                                            {
                                                grid.Rows[e.RowIndex].Cells[columnName].Value = dra[0]["N_COMPTE"];
                                                notFound = false;
                                            }
                                            else if (dra.Length > 1)
                                            {
                                                DataTable dt = Globals.ExternalAnaTables[analyticIndex - 1].Clone();
                                                foreach (DataRow dr in dra)
                                                {
                                                    dt.ImportRow(dr);
                                                }
                                                DataGridViewTextBoxColumn codeColumn = new DataGridViewTextBoxColumn();
                                                codeColumn.Width = 80;
                                                codeColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Compte", "Compte", "Compte");
                                                codeColumn.DataPropertyName = "N_COMPTE";
                                                codeColumn.Name = "N_COMPTE";
                                                DataGridViewTextBoxColumn labelColumn = new DataGridViewTextBoxColumn();
                                                labelColumn.Width = 360;
                                                labelColumn.HeaderText = _Divers.Iif_langue(Globals.Langue, "Libellé", "Name", "COMPTE");
                                                labelColumn.DataPropertyName = "C_LIB";
                                                labelColumn.Name = "C_LIB";
                                                using (FormSeekBrowse browse = new FormSeekBrowse(dt, codeColumn, labelColumn))
                                                {
                                                    browse.ShowDialog(Globals.ScreenWindow);
                                                    if (browse.result != null)
                                                    {
                                                        grid.Rows[e.RowIndex].Cells[columnName].Value = browse.result.Code;
                                                        notFound = false;
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    // No match, an empty code or a cancelled picker blanks the
                                    // cell. With the accounting module, the validation event is
                                    // then raised with null.
                                    if (notFound)
                                    {
                                        grid.Rows[e.RowIndex].Cells[columnName].Value = "";
                                        if (Globals.MercatorComptaAvailable)
                                        {
                                            SigBase sigANA2 = _SigsStatic.SigByModule(_SigEnum.ANA);
                                            Engine.RaiseTargetSigValidated(sigANA2, null, lineRow);
                                        }
                                    }
                                }
                                handled = true;
                            }
                        }
                    }
                    // The column name is compared without regard to case, so this branch matches
                    // quantityColumn whatever its case.
                    if (!handled && String.Equals(grid.Columns[e.ColumnIndex].Name, Engine.quantityColumn, StringComparison.OrdinalIgnoreCase))
                    {
                        // Unlike most branches, this one does not check `ClickedColumn`. It needs
                        // a PUHT column whose cell is non-empty, meaning the line holds an item.
                        if (grid.Columns.Contains("PUHT"))
                        {
                            if (grid.Rows[e.RowIndex].Cells["PUHT"].Value.ToString() != "")
                            {
                                // Acts only when the rounded quantity really changed. With 2
                                // decimals, 1.004 against 1.0 rounds to 1.00 both times and is
                                // ignored.
                                if (Math.Round(Convert.ToDouble(emptyValue), decimals) != Math.Round(Convert.ToDouble(grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value), decimals))
                                {
                                    if (grid.Columns.Contains("P16U") && !ForceRecalc)
                                    {
                                        // When a P16U column exists and `ForceRecalc` is false,
                                        // `CheckPricingExists` can refuse the change. The old
                                        // quantity is then written back and the method returns,
                                        // skipping printing and the callback.
                                        if (!Engine.CheckPricingExists(false, Engine.Piece == 0 ? 0d : Convert.ToDouble(emptyValue), Convert.ToDouble(emptyValue), grid.Rows[e.RowIndex].Cells["P16U"].Value.ToString(), LinesTable.Rows[e.RowIndex]))
                                        {
                                            grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value = emptyValue;
                                            return;
                                        }
                                    }
                                    // The rebate setting comes from the sales parameter on sales
                                    // documents and from the purchase parameter otherwise.
                                    string rebateSetting;
                                    if (Engine.TypeVA == TypeVAEnum.Sale)
                                    {
                                        rebateSetting = Globals.ParamsMap["SOFT_VENTE_RABAIS"];
                                    }
                                    else
                                    {
                                        rebateSetting = Globals.ParamsMap["SOFT_ACHAT_RABAIS"];
                                    }
                                    bool applyPricer = false;
                                    // Pricing is reapplied only when the setting equals the pooled
                                    // value, the document is not a proforma and the line's
                                    // `LOCKED_PRICE` is false.
                                    if (rebateSetting == StringTable.StringPool.GetString(1878))
                                    {
                                        if (Engine.TypeVAP != TypeVAPEnum.Proforma)
                                        {
                                            if (!Convert.ToBoolean(LinesTable.Rows[e.RowIndex]["LOCKED_PRICE"]))
                                            {
                                                // With no `PIEDS2` or in the comparison editor,
                                                // pricing is applied outright. Otherwise
                                                // `SOFT_VEN_RABAIS_GP` either asks the user or
                                                // decides directly; the same parameter is read for
                                                // purchase documents too.
                                                if (Engine.PIEDS2 == null || OwnerForm.ActiveLinesEditor == BillingFormActiveLinesEditor.Comparison)
                                                {
                                                    applyPricer = true;
                                                }
                                                else if (Globals.ParamsMap["SOFT_VEN_RABAIS_GP"] == StringTable.StringPool.GetString(131040))
                                                {
                                                    applyPricer = Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1359340), StringTable.StringPool.GetString(1359413), StringTable.StringPool.GetString(1359476)));
                                                }
                                                else
                                                {
                                                    applyPricer = Globals.ParamsMap["SOFT_VEN_RABAIS_GP"] == StringTable.StringPool.GetString(1878);
                                                }
                                                if (applyPricer)
                                                {
                                                    Engine.ApplyPricingInfos(LinesTable.Rows[e.RowIndex]);
                                                }
                                            }
                                        }
                                    }
                                    // The automatic-purchase rescale needs the parameter set, the
                                    // three link columns and an old quantity that is not 0, which
                                    // rules out division by zero. The line must also have an
                                    // origin GUID or the pooled flag column set.
                                    if (Globals.ParamsMap["SOFT_AUTO_ACHAT"] == StringTable.StringPool.GetString(1878))
                                    {
                                        if (LinesTable.Columns.Contains(StringTable.StringPool.GetString(151489)))
                                        {
                                            if (LinesTable.Columns.Contains("PIECE_ORIGINE_GUID"))
                                            {
                                                if (LinesTable.Columns.Contains("PIECE_PARENT_LINK_GUID"))
                                                {
                                                    if (Math.Round(Convert.ToDouble(emptyValue), decimals) != 0)
                                                    {
                                                        if (LinesTable.Rows[e.RowIndex]["PIECE_ORIGINE_GUID"].ToString() != "" || Convert.ToBoolean(LinesTable.Rows[e.RowIndex][StringTable.StringPool.GetString(151489)]))
                                                        {
                                                            // Ratio is new over old, so 6 after 4 gives 1.5. The
                                                            // cell is set back to the old value and `emptyValue`
                                                            // takes the new one before `UpdateQuantities`
                                                            // rescales from the parent row found by
                                                            // `FindParentRow`.
                                                            double ratio = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value) / Convert.ToDouble(emptyValue);
                                                            double newValue = Convert.ToDouble(grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value);
                                                            grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value = emptyValue;
                                                            emptyValue = newValue;
                                                            Engine.UpdateQuantities(FindParentRow(LinesTable.Rows[e.RowIndex]), applyPricer, ratio, true);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                    grid.EndEditCurrentRow();
                                    RefreshTotals();
                                    grid.InvalidateRow(e.RowIndex);
                                    // `RaiseQtyChanged` receives `emptyValue` and the cell's
                                    // current quantity. `emptyValue` is then updated to that
                                    // quantity, so the next change is measured from it.
                                    Engine.RaiseQtyChanged(Convert.ToDouble(emptyValue), Convert.ToDouble(grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value), e.RowIndex, grid);
                                    emptyValue = grid.Rows[e.RowIndex].Cells[Engine.quantityColumn].Value;
                                    handled = true;
                                }
                            }
                        }
                    }
                    if (!handled && Engine.TypeVA == TypeVAEnum.Sale)
                    {
                        // On sales documents the sale price column triggers a pricing pass after
                        // the commit. If the quantity column is also `PXVENTE_HT`, a real change
                        // has already been handled by the quantity branch above.
                        if (grid.Columns[e.ColumnIndex].Name == "PXVENTE_HT")
                        {
                            if (ClickedColumn == grid.Columns[e.ColumnIndex])
                            {
                                grid.EndEditCurrentRow();
                                Engine.ApplyPricingInfosV(LinesTable.Rows[e.RowIndex]);
                                RefreshTotals();
                                grid.InvalidateRow(e.RowIndex);
                                handled = true;
                            }
                        }
                    }
                    if (!handled && Engine.COD_TVA != null)
                    {
                        if (grid.Columns[e.ColumnIndex].Name == "CODE_TVA")
                        {
                            if (ClickedColumn == grid.Columns[e.ColumnIndex])
                            {
                                // The typed VAT code is matched in `Engine.COD_TVA`. The first
                                // match is used only when its `TYPECODE` is below 90, and is then
                                // copied to `CODE_TVA01`.
                                DataRow[] dra = Engine.COD_TVA.Select(String.Format("CODE_TVA='{0}'", MercatorApi.Api.UnquoteSql(grid.Rows[e.RowIndex].Cells["CODE_TVA"].Value.ToString())));
                                if (dra.Length > 0)
                                {
                                    if (Convert.ToInt32(dra[0]["TYPECODE"]) < 90)
                                    {
                                        grid.EndEditCurrentRow();
                                        LinesTable.Rows[e.RowIndex]["CODE_TVA01"] = dra[0]["TYPECODE"];
                                        RefreshTotals();
                                        grid.InvalidateRow(e.RowIndex);
                                    }
                                }
                                // Handled is set whether or not a code matched, so an unknown or
                                // out-of-range code changes nothing on the line and the generic
                                // numeric branch does not run.
                                handled = true;
                            }
                        }
                    }
                    // Fallback for data-bound columns with a numeric type in `LinesTable`. When
                    // the column was the clicked one, the edit is committed and totals refreshed.
                    if (!handled && !String.IsNullOrEmpty(grid.Columns[e.ColumnIndex].DataPropertyName))
                    {
                        if (LinesTable.Columns.Contains(grid.Columns[e.ColumnIndex].DataPropertyName))
                        {
                            if (MercatorApi.Api.TypeIsNumeric(LinesTable.Columns[grid.Columns[e.ColumnIndex].DataPropertyName].DataType))
                            {
                                if (ClickedColumn == grid.Columns[e.ColumnIndex])
                                {
                                    grid.EndEditCurrentRow();
                                    RefreshTotals();
                                    grid.InvalidateRow(e.RowIndex);
                                    if (grid.Columns[e.ColumnIndex].Name == "PUNET_HT")
                                    {
                                        // `PUNET_HT` raises `AllowanceChanged` with the old value
                                        // and the line's `REMISE_MONTANT`. The column named by the
                                        // pooled string raises `PriceChanged` with the old value
                                        // and REMISE.
                                        Engine.RaiseAllowanceChanged(Convert.ToDouble(emptyValue), Convert.ToDouble(grid.Rows[e.RowIndex].Cells["REMISE_MONTANT"].Value), e.RowIndex, grid);
                                    }
                                    if (grid.Columns[e.ColumnIndex].Name == StringTable.StringPool.GetString(136335))
                                    {
                                        Engine.RaisePriceChanged(Convert.ToDouble(emptyValue), Convert.ToDouble(grid.Rows[e.RowIndex].Cells["REMISE"].Value), e.RowIndex, grid);
                                    }
                                }
                            }
                        }
                    }
                    // Every path that reaches here prints the line once. The PUHT insert path has
                    // already printed and set `printed`.
                    if (!printed)
                    {
                        PrintLine(LinesTable.Rows[e.RowIndex]);
                    }
                    // The after-validation callback, if one is registered, gets the same cell
                    // position whichever branch ran, including none.
                    if (afterCellValidatedHandler != null)
                    {
                        afterCellValidatedHandler(this, new DataGridViewCellEventArgs(e.ColumnIndex, e.RowIndex));
                    }
                }
            }
            // Runs for header cells too. It leaves `ClickedColumn` null for the next Enter on
            // every path that reaches the end.
            ClickedColumn = null;
        }
    }
}
