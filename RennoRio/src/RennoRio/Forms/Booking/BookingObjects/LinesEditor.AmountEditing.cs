/*
 * Edits the amount of one booking line in the grid and keeps that line's dependent columns in
 * step. EditLineAmount first rebuilds the signed amount from the line's debit/credit indicator.
 * When the line has a positive history link and the converted amount has changed, it opens a
 * matching dialog. Depending on the dialog result it either rolls back or writes the amounts,
 * matching set and rates, may re-point SIG rows to a new link id, recomputes the tax columns and
 * repaints. ApplyHistorySearch copies a history-search selection into a row, and the explicit
 * IMovableControl members forward to the control's own members.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.Media;

using MercatorTunnel;

using RennoRio.Forms;
using RennoRio.GridPro;
using RennoRio.Forms.Hist;
using RennoRio.Sig;
using RennoRio.Forms.Booking;
using RennoRio.Engine.Cpta;

using System.Management;
using RennoRio.Forms.Booking.BookingObjects;

namespace RennoRio.Forms.Booking.BookingObjects {
    public partial class LinesEditor : System.Windows.Forms.UserControl, RennoRio.MovableControls.Interfaces.IMovableControl, IDisposable, RennoRio.MovableControls.Interfaces.IMovableControlWithEnterStop, RennoRio.MovableControls.Interfaces.IControlWithFocusForEnterStop {
        internal enum EditorVisible { Gen, Ana, Istat }

        /// <summary>
        /// Passes isNegative as false, so the unchanged-conversion exit below also refreshes the
        /// owner form's totals.
        /// </summary>
        internal bool EditLineAmount(double amount, double oldAmount, int currentRow) {
            return EditLineAmount(amount, oldAmount, currentRow, false);
        }

        /// <summary>
        /// Returns false only when the matching dialog is cancelled, after putting oldAmount back
        /// into AMOUNT2; every other path returns true. isNegative only decides whether
        /// OwnerForm.RefreshAmounts runs on the early exit.
        /// </summary>
        internal bool EditLineAmount(double amount, double oldAmount, int currentRow, bool isNegative) {
            // The grid row is mapped to its data table row; rIndex is used for every LIGNES_C
            // access, while currentRow is only used to invalidate the grid cell at the end.
            var rIndex = MercatorApi.Api.DataGridViewRowToDataTableRowIndex((grid.Rows[currentRow]));
            // DSECT gives the decimal count used for the display picture and for rounding AMOUNT3,
            // TBASE and XTXRATE2.
            int decSectorsPerUnit = Convert.ToInt32(bookingEngine.PIEDS_C[MercatorApi.DataBase.PIEDS_Names.DSECT]);
            // Accounting sign -------------------------------------------------
            string picture; double storedAmount;
            string taxInd = RennoRio.Base.Constants.CreditSign;
            // Types other than 3 store an absolute AMOUNT2 plus TAXIND, so the signed value is
            // rebuilt: 100 on a debit line becomes -100. Type 3 keeps AMOUNT2 signed as stored.
            if (bookingEngine.Type != 3) {
                taxInd = bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.TAXIND].ToString();
                amount *= taxInd == RennoRio.Base.Constants.DebitSign ? -1 : 1;
                // Every "9" in the base picture gets the decimal part appended: with 2 decimals,
                // "9" becomes "9.99"; with 0 decimals it stays "9".
                picture = Globals.CptaBasePict.Replace("9", "9" + (decSectorsPerUnit > 0 ? "." : "") + MercatorApi.Api.Replicate("9", decSectorsPerUnit));
                storedAmount = MercatorApi.Api.ConvertToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT2]) *
                             (taxInd == RennoRio.Base.Constants.DebitSign ? -1 : 1);
            } else {
                picture = "9" + (decSectorsPerUnit > 0 ? "." : "") + MercatorApi.Api.Replicate("9", decSectorsPerUnit);
                storedAmount = MercatorApi.Api.ConvertToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT2]);
            }
            // DEC_DEV_B is the rounding precision used both for the comparison below and when
            // DAMOUNT is rewritten, so the two stay consistent.
            int decVal = Globals.DEC_DEV_B;
            double tExchRt = bookingEngine.GetConversion(rIndex);
            long lnkD = System.Convert.ToInt64(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XHISTID]);
            double sTrAmt = System.Convert.ToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.DAMOUNT]);
            // Exits without touching the row when the link id is not positive or when the rounded
            // conversion equals the stored DAMOUNT. Example: amount 100, rate 0.5, 2 decimals
            // gives 50.00, so a DAMOUNT of 50 returns true here.
            if (lnkD <= 0 || Math.Round(amount * tExchRt, decVal) == sTrAmt) // La conversion n'a pas changé
            {
                if (!isNegative) OwnerForm.RefreshAmounts();
                return true;
            }
            // Recherche compte lettrage
            string letterAcc = bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XLET].ToString().TrimEnd();
            // The message shows the account, its name, padding and the stored signed amount
            // formatted with the picture; letterAcc being non-empty is passed to the dialog as a
            // flag.
            string cptMsg = bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.ACC].ToString().TrimEnd() + " - " +
                            bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.NAMEA].ToString().TrimEnd() + "                                                 " +
                            string.Format("{0" + picture + "}", storedAmount);
            // Recherche taux de change
            double dTxRt = System.Convert.ToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XTXRATE]);
            // The first argument is the gap to settle: new converted amount minus stored DAMOUNT
            // minus XTXRATE. Example: 100 × 0.5 = 50, DAMOUNT 40, XTXRATE 2 gives 8.
            Dialogs2.BookingMatchingDialog s = new Dialogs2.BookingMatchingDialog(Math.Round(amount * tExchRt, decVal) - sTrAmt - dTxRt, letterAcc != "", 0, lnkD, cptMsg, bookingEngine, (bookingEngine.Id + bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.TYPE].ToString()), rIndex);
            try {
                var dRes = s.ShowDialog(Globals.iw);
                // Cancel leaves AMOUNT1, DAMOUNT and XHISTID as they were, so neither the SIG
                // update nor the recalculation below runs.
                if (s.DialogResult == DialogResult.Cancel) {
                    // On remet les montants sur une seule devise
                    MercatorApi.Api.SmartReplace(bookingEngine.LIGNES_C.Rows[rIndex], MercatorApi.DataBase.LIGNES_Names.AMOUNT2, oldAmount);
                    return false;
                } else {
                    // Mise à jour des montants
                    double tr = amount;
                    // AMOUNT1 takes the signed amount, and DAMOUNT is recomputed with the same
                    // rounding as the comparison above.
                    bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT1] = tr;
                    bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.DAMOUNT] = Math.Round(tr * tExchRt, decVal);
                    // With a match set, XTXRATE takes its Total and XTXRATE2 becomes Total divided
                    // by the conversion rate, with a zero rate treated as 1. Example: Total 8,
                    // rate 0.5, 2 decimals gives 16. IDEV is written only when the options contain
                    // the Rates table name.
                    if (s.matchSet != null) {
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XLET] = s.matchSet.ToString();
                        if (Globals.OptionsValue.Contains(MercatorApi.DataBase.AdbStructure.TableName(MercatorApi.DataBase.AdbEnums.Tables.Rates))) bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.IDEV] = s.matchSet.CURRENCY;
                        dTxRt = s.matchSet.Total;
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XTXRATE] = dTxRt;
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XTXRATE2] = Math.Round(dTxRt / (tExchRt == 0 ? 1D : tExchRt), decSectorsPerUnit);
                    } else {
                        // Without a match set, the matching account and both rates are cleared.
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XLET] = "";
                        if (Globals.OptionsValue.Contains(MercatorApi.DataBase.AdbStructure.TableName(MercatorApi.DataBase.AdbEnums.Tables.Rates))) bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.IDEV] = null;
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XTXRATE] = 0D;
                        bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XTXRATE2] = 0D;
                    }
                    // Yes negates the link id. lnkD was positive here, so the new value always
                    // differs from it, which triggers the SIG update below. A later edit of this
                    // line then takes the early exit, since the link is no longer positive.
                    if (s.DialogResult == DialogResult.Yes) bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XHISTID] = -System.Math.Abs(lnkD);
                }
            } finally {
                // The dialog is disposed in finally, so it is also released on the Cancel return
                // and on exceptions.
                if (s != null) ((IDisposable)s).Dispose();
            }
            // Runs only when XHISTID was changed by the Yes branch; SIG rows carrying the old link
            // id are moved to the new id and stamped with the item identifiers.
            if (System.Convert.ToInt64(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XHISTID]) != lnkD) {
                using (SqlCommand sc = new SqlCommand("UPDATE SIG SET XHISTID = @NEWHISTID, ITEM_ID = @ITEM_ID, ITEM_DBID = @ITEM_DBID, ITEM_PIECENB = @ITEM_PIECENB, ITEM_LINENB = @ITEM_LINENB " +
                                                      "WHERE SIG.XHISTID = @OLDHISTID")) {
                    sc.Parameters.AddWithValue("@NEWHISTID", (bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.XHISTID]));
                    sc.Parameters.AddWithValue("@OLDHISTID", lnkD);
                    sc.Parameters.AddWithValue("@ITEM_ID", (Globals.SpIdValue));
                    sc.Parameters.AddWithValue("@ITEM_TB", (bookingEngine.EngineIdentifier)).SqlDbType = System.Data.SqlDbType.VarChar;
                    sc.Parameters.AddWithValue("@ITEM_DBID", (bookingEngine.PIEDS_C[MercatorApi.DataBase.PIEDS_Names.BOOK])).SqlDbType = System.Data.SqlDbType.Char;
                    sc.Parameters.AddWithValue("@ITEM_PIECENB", bookingEngine.PIEDS_C[MercatorApi.DataBase.PIEDS_Names.BOOKNUM]);
                    sc.Parameters.AddWithValue("@ITEM_LINENB", bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.TYPE]);
                    bool isUpd = MercatorApi.Api.SqlExec(Globals.RepDataValue, sc);
                }
            }
            // reactualisation des lignes modifiées:
            // TVA
            double TvaRate = 0; double TvaBase = 0;
            // An empty or unknown tax code leaves rate and base at 0, which makes AMOUNT3 and
            // TBASE zero.
            string TvaCode = bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.TVACODE].ToString();
            if (TvaCode != "") {
                DataRow[] r = bookingEngine.TVACODES.Select(string.Format("TVACODE = '{0}'", MercatorApi.Api.UnquoteSql(TvaCode)));
                if (r.Length > 0) {
                    TvaRate = System.Convert.ToDouble(r[0]["RATE"]); TvaBase = System.Convert.ToDouble(r[0]["BASE%"]);
                }
            }
            if (bookingEngine.Type != 3) {
                // For non-3 types, AMOUNT3 = AMOUNT2 × rate/100 and TBASE = AMOUNT3 × base%/100.
                // Example: 100 at 21% gives 21, and a 50% base gives 10.5.
                MercatorApi.Api.SmartReplace(bookingEngine.LIGNES_C.Rows[rIndex], MercatorApi.DataBase.LIGNES_Names.AMOUNT2, Math.Abs(amount));
                MercatorApi.Api.SmartReplace(bookingEngine.LIGNES_C.Rows[rIndex], MercatorApi.DataBase.LIGNES_Names.TAXIND, amount < 0 ? RennoRio.Base.Constants.DebitSign : RennoRio.Base.Constants.CreditSign);
                bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT3] = Math.Round(System.Convert.ToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT2]) * TvaRate / 100D, decSectorsPerUnit);
                bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.TBASE] = Math.Round(System.Convert.ToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT3]) * TvaBase / 100D, decSectorsPerUnit);
            } else {
                // Type 3 treats the signed amount as tax-inclusive and extracts the tax part: 121
                // at 21% gives 121 × (1 − 1/1.21) = 21.
                MercatorApi.Api.SmartReplace(bookingEngine.LIGNES_C.Rows[rIndex], MercatorApi.DataBase.LIGNES_Names.AMOUNT2, amount);
                bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT3] = Math.Round(System.Convert.ToDouble(bookingEngine.LIGNES_C.Rows[rIndex][MercatorApi.DataBase.LIGNES_Names.AMOUNT2]) * (1 - 1 / (1 + (TvaRate / 100D))), decSectorsPerUnit);
            }
            // recalcul amounts in the grid
            bool cdcUpdated = bookingEngine.UpdateAmounts();
            // update "dgrAmount column"
            if (grid.Columns.Contains("dgrAmount")) grid.InvalidateCell(grid.Columns["dgrAmount"].Index, currentRow);
            return true;
        }

        /// <summary>
        /// The selection's id goes into XAXIS only when the grid has that column. InsertAccount
        /// receives the SIG chosen by account type. currentRow is used directly as the LIGNES_C
        /// index here.
        /// </summary>
        private void ApplyHistorySearch(RennoRio.Forms.Hist.HistSearchBooking bookingSearchFrm, int currentRow) {
            if (grid.Columns.Contains(MercatorApi.DataBase.LIGNES_Names.XAXIS)) bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.XAXIS] = bookingSearchFrm.selectedId;
            bool ok = bookingEngine.InsertAccount(RennoRio.Sig._SigsStatic.SigByAccountType(bookingSearchFrm.selectedId), bookingSearchFrm.selectedCode, bookingEngine.LIGNES_C.Rows[currentRow]);
            // Type 3 stores the negated selected amount; other types store its absolute value,
            // with a negative amount marked credit and any other amount marked debit.
            if (bookingEngine.Type == 3) bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.AMOUNT2] = -bookingSearchFrm.selectedAmount;
            else {
                bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.AMOUNT2] = Math.Abs(bookingSearchFrm.selectedAmount);
                bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.TAXIND] = bookingSearchFrm.selectedAmount < 0 ? RennoRio.Base.Constants.CreditSign : RennoRio.Base.Constants.DebitSign;
            }
            // A row counts as a charge when IF_CHARGE is set or the selected id is above 1. The
            // CCDC lookup runs only for charges, when SETDATE is off and the row has no link id
            // yet.
            bool charge = (System.Convert.ToBoolean(bookingEngine.LIGNES_C.Rows[currentRow]["IF_CHARGE"]) || bookingSearchFrm.selectedId > 1);
            if (charge && !System.Convert.ToBoolean(bookingEngine.SEQUENC["SETDATE"])) {
                if (System.Convert.ToInt64(bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.XHISTID]) == 0) {
                    // For each currency among the non-deleted CCDC rows matching the parameters,
                    // the query takes the smallest ratio of DAMOUNT to amount.
                    string strSelect = "SELECT MIN(CAST(DAMOUNT AS decimal(18,4)) / amount) AS cdcXChange, cdc.idev FROM CCDC cdc " +
                                        "WHERE cdc.CCDCID = @XLINKCPTA AND CTYPE = @CTYPE AND PIECENB = @PIECENB AND CUSTOMER = @CUSTOMER AND ISFOLDER = @ISFOLDER AND DEL='-' GROUP BY idev";
                    var res = MercatorApi.Api.Zselect(Globals.RepData, strSelect,
                                    new MercatorApi.MercatorSqlParam("@XLINKCPTA", Globals.SpIdValue),
                                    new MercatorApi.MercatorSqlParam("@CTYPE", (bookingEngine.Id + bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.TYPE].ToString()), System.Data.SqlDbType.VarChar),
                                    new MercatorApi.MercatorSqlParam("@PIECENB", bookingEngine.PIEDS_C[MercatorApi.DataBase.PIEDS_Names.BOOK], System.Data.SqlDbType.Char),
                                    new MercatorApi.MercatorSqlParam("@CUSTOMER", bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.TYPE].ToString(), System.Data.SqlDbType.Char),
                                    new MercatorApi.MercatorSqlParam("@ISFOLDER", bookingSearchFrm.selectedReference, System.Data.SqlDbType.Char),
                                    new MercatorApi.MercatorSqlParam("@NUMBER", bookingSearchFrm.selectedNumber),
                                    new MercatorApi.MercatorSqlParam("@ACC", bookingSearchFrm.selectedLabel, System.Data.SqlDbType.Char));

                    // A null result returns before InvalidateRow, so the row is not repainted on
                    // this path.
                    if (res == null) return;
                    double tExchRt = bookingEngine.GetConversion(currentRow);
                    bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.XHISTID] = res.Tables[0].Rows[0]["cdcXChange"];
                    // AMOUNT1 is rebuilt as the signed amount from AMOUNT2 and TAXIND (Type 3
                    // keeps its sign). DAMOUNT is then rounded with the DEC_DEV_S parameter, not
                    // DEC_DEV_B.
                    bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.AMOUNT1] = Convert.ToDouble(bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.AMOUNT2]) * (bookingEngine.Type != 3 ? (bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.TAXIND].ToString() == RennoRio.Base.Constants.DebitSign ? -1 : 1) : 1);
                    bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.DAMOUNT] = Math.Round(Convert.ToDouble(bookingEngine.LIGNES_C.Rows[currentRow][MercatorApi.DataBase.LIGNES_Names.AMOUNT1]) * tExchRt, int.Parse(Globals.ParamsMap["DEC_DEV_S"]));
                }
            }
            grid.InvalidateRow(currentRow);
        }

        /// <summary>
        /// The explicit interface members forward to the UserControl's own Name, Enabled, Parent
        /// and Focus, so callers going through IMovableControl act on the real control.
        /// </summary>
        string RennoRio.MovableControls.Interfaces.IMovableControl.Name {
            get { return this.Name; }
            set { this.Name = value; }
        }

        bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled {
            get { return this.Enabled; }
            set { this.Enabled = value; }
        }

        System.Windows.Forms.Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent {
            get { return this.Parent; }
            set { this.Parent = value; }
        }

        bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus() {
            return this.Focus();
        }

        /// <summary>
        /// Three delegate types with the standard (sender, EventArgs) signature, nested in
        /// LinesEditor and referenced through its name.
        /// </summary>
        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
    }
}
