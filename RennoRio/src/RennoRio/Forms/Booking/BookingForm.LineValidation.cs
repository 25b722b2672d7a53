/*
 * Checks a booking's lines before they are accepted and may rewrite them on the way. ValidateLines
 * runs its gates in order: a destination check for the external type, an optional early-payment
 * discount, and two ISTAT checks on footer fields. The discount step splits each FAD line into a
 * reduced line plus a remainder line carrying the discount article, and mirrors the split in the
 * analytical table. All gates share state held by bookingEngine (PIEDS_C footer, LIGNES_C lines,
 * LIGNES_C_ANA analytical rows) and the form flags discountApplied and isBusy, which stop the
 * discount dialog and the ISTAT hand-off from repeating once they have run.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;

using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking.BookingObjects;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using T = RennoRio.BaseExe.Tools.T;
using RennoRio.Reporting;
using Dialogs2;
namespace RennoRio.Forms.Booking
{
    public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
    {
        #region Private procedures
        /// <summary>
        /// Returns false at the first failing gate, after moving focus or showing a dialog. Edits
        /// made by the discount step to lines, analytical rows and footer totals stay in place even
        /// if a later ISTAT gate then returns false.
        /// </summary>
        private bool ValidateLines()
        {
            List<Control> xControls;
            // Only for the external type: the destination code may not equal the ESPECE parameter
            // value.
            if (Globals.ParamsMap[T.T.TYPE] == T.O.ESEXTERNAL)
            {
                if (bookingEngine.PIEDS_C[T.T.DSTCODE].ToString() == Globals.ParamsMap[T.T.ESPECE])
                {
                    // Focus goes to the first movable control bound to DSTCODE; with no such
                    // control, only the message is shown.
                    xControls = FindMovableControlsBySource("DSTCODE");
                    if (xControls.Count > 0)
                    {
                        Enabled = true;
                        AwaitingFocus = false;
                        MovableStatic.SuperFocus((IMovableControl)xControls[0], true);
                    }
                    Dialogs.Stop(String.Format(_Divers.Iif_langue(Globals.Langue, "Destination ne doit pas etre ", "", ""), Globals.ParamsMap[T.T.ESPECE]));
                    return false;
                }
            }
            // FLGLOW is the number of decimal places for every Math.Round in this method, e.g. 2
            // turns 195.999 into 196.00.
            int xFlag = Convert.ToInt32(bookingEngine.PIEDS_C[T.T.FLGLOW]);
            // Maximum discount rate of the third party: the customer's DISCMAX for Type 1, the
            // supplier's DISCOUNT for Type 2. It stays 0 for other types or a missing row, which
            // skips the discount step.
            double xRateF = 0;
            if (bookingEngine.Type == 1)
            {
                if (bookingEngine.CustomerRow != null)
                    xRateF = Convert.ToDouble(bookingEngine.CustomerRow["DISCMAX"]);
            }
            else if (bookingEngine.Type == 2)
            {
                if (bookingEngine.SupplierRow != null)
                    xRateF = Convert.ToDouble(bookingEngine.SupplierRow["DISCOUNT"]);
            }
            // The discount step runs until discountApplied is set: both No and an applied dialog
            // set it, while Cancel leaves it false so the dialog comes back on the next
            // validation.
            if (!discountApplied && xRateF != 0)
            {
                if (Globals.ParamsMap[T.T.ESPECE] == T.O.ESEXTERNAL)
                {
                    // Needs a TXESC that is nonzero after rounding, and a booking not created for
                    // an existing one.
                    if (Math.Round(Convert.ToDouble(bookingEngine.PIEDS_C[T.T.TXESC]), xFlag) != 0 && !bookingEngine.createdForExistingBooking)
                    {
                        // Because && binds tighter than ||, this reads: customer booking with a
                        // CLICODE parameter, or supplier booking with a FOUCODE parameter.
                        if (bookingEngine.Type == 1 && Globals.ParamsMap[T.T.CLICODE] != "" || bookingEngine.Type == 2 && Globals.ParamsMap[T.T.FOUCODE] != "")
                        {
                            // xr1 finds lines whose ARTICLE is the discount article (ARTICLE_C for
                            // customers, ARTICLE_F for suppliers); Lignes holds the FAD lines to
                            // be split. The dialog only appears when no such article line exists
                            // and at least one FAD line does.
                            DataRow[] xr1 = bookingEngine.LIGNES_C.Select(String.Format("ARTICLE='{0}'", Api.UnquoteSql(Globals.ParamsMap["ARTICLE" + (bookingEngine.Type == 1 ? "_C" : "_F")])));
                            DataRow[] Lignes = bookingEngine.LIGNES_C.Select("TEXTE='FAD'");
                            if (xr1.Length == 0 && Lignes.Length > 0)
                            {
                                // The analytical view is switched back to the general one before
                                // the lines are rewritten.
                                if (linesEditor.editorVisible == LinesEditor.EditorVisible.Ana)
                                {
                                    linesEditor.HandleAnaBackToGen(null, new EventArgs());
                                }
                                // Offset in days, taken only when the USEOFFDATECUST or
                                // USEOFFDATESUPP column exists. CustomerRow or SupplierRow cannot
                                // be null here, since a nonzero xRateF could only come from them.
                                // A document date plus 30 gives a proposed date 30 days later.
                                int xEch = 0;
                                if (bookingEngine.Type == 1)
                                {
                                    if (bookingEngine.CustomerRow.Table.Columns.Contains("USEOFFDATECUST"))
                                        xEch = Convert.ToInt32(bookingEngine.CustomerRow["USEOFFDATECUST"]);
                                }
                                if (bookingEngine.Type == 2)
                                {
                                    if (bookingEngine.SupplierRow.Table.Columns.Contains("USEOFFDATESUPP"))
                                        xEch = Convert.ToInt32(bookingEngine.SupplierRow["USEOFFDATESUPP"]);
                                }
                                DateTime xDateECh = Convert.ToDateTime(bookingEngine.PIEDS_C[T.T.DOCDATE]).AddDays(xEch);
                                // The dialog receives whether this is a supplier booking, the
                                // decimal count, the current TXESC, the maximum rate, the proposed
                                // date, and whether the rounded TTCDEV total is zero.
                                using (PercentDateDialog xFactORder = new PercentDateDialog(bookingEngine.Type == 2, xFlag, Convert.ToDouble(bookingEngine.PIEDS_C[T.T.TXESC]), xRateF, xDateECh, Math.Round(Convert.ToDouble(bookingEngine.PIEDS_C["TTCDEV"]), xFlag) == 0))
                                {
                                    xFactORder.ShowDialog(Globals.ScreenWindow);
                                    // Cancel aborts validation with nothing changed, and No
                                    // accepts the lines with no discount. Any other result applies
                                    // PercentInput as a percentage.
                                    if (xFactORder.DialogResult == DialogResult.Cancel)
                                    {
                                        return false;
                                    }
                                    else if (xFactORder.DialogResult == DialogResult.No)
                                    {
                                        discountApplied = true;
                                    }
                                    else
                                    {
                                        #region Add columns to analytical table
                                        // DEVCOURD and PRIANAD are temporary columns that keep
                                        // each analytical row's original PRI and COMPTEANA, so the
                                        // sibling rows below can be computed from pre-discount
                                        // amounts. They are dropped again after the loop.
                                        if (bookingEngine.LIGNES_C_ANA != null)
                                            if (!bookingEngine.IsAnaSimplFlag)
                                            {
                                                bookingEngine.LIGNES_C_ANA.Columns.Add("DEVCOURD", typeof(double));
                                                bookingEngine.LIGNES_C_ANA.Columns.Add("PRIANAD", typeof(double));
                                            }
                                        #endregion
                                        foreach (DataRow xRow in Lignes)
                                        {
                                            // xRow1 is a detached copy of the FAD line, taken
                                            // before its PRI is reduced. It only joins the table
                                            // if a remainder exists.
                                            DataRow xRow1 = bookingEngine.LIGNES_C.NewRow();
                                            Api.DataRowMerge(xRow1, xRow);
                                            double Pri = Convert.ToDouble(xRow["PRI"]);
                                            // Worked example: PRI 200 at 2 percent gives 200 * 98
                                            // / 100 = 196.
                                            xRow["PRI"] = Math.Round(Pri * (100 - xFactORder.PercentInput.Value) / 100, xFlag);
                                            String Taux = xRow["ARTICLETVA"].ToString();
                                            Double TauxTVA = 0;
                                            if (Taux != "")
                                                TauxTVA = MercatorController.xFunctions.xLookupLocalDouble(bookingEngine.TVACODES, String.Format("TVACODE='{0}'", Api.UnquoteSql(Taux)), "TVARATE");
                                            // VAT is recomputed on the reduced price, using the
                                            // rate found for ARTICLETVA in TVACODES, or 0 when the
                                            // line has no VAT code. With a rate of 21: 200 * 0.98
                                            // * 0.21 = 41.16.
                                            xRow["TVA"] = Math.Round(Pri * ((100 - xFactORder.PercentInput.Value) / 100) * (TauxTVA / 100), xFlag);
                                            if (bookingEngine.LIGNES_C_ANA != null)
                                                if (!bookingEngine.IsAnaSimplFlag)
                                                {
                                                    // Analytical rows with ID_LIGNES_C from 1 to 9 and
                                                    // the line's CARACTERE first have their original
                                                    // amounts saved. Their PRI and COMPTEANA are then
                                                    // scaled by the same factor as the line.
                                                    for (int i = 1; i <= 9; i++)
                                                    {
                                                        DataRow[] xRows = bookingEngine.LIGNES_C_ANA.Select(String.Format("ID_LIGNES_C={0} AND CARACTERE={1}", i, xRow["CARACTERE"]));
                                                        if (xRows.Length > 0)
                                                            foreach (DataRow xR in xRows)
                                                            {
                                                                xR["DEVCOURD"] = xR["PRI"];
                                                                xR["PRIANAD"] = xR["COMPTEANA"];
                                                                xR["PRI"] = Math.Round(Convert.ToDouble(xR["PRI"]) * (100 - xFactORder.PercentInput.Value) / 100, xFlag);
                                                                xR["COMPTEANA"] = Math.Round(Convert.ToDouble(xR["COMPTEANA"]) * (100 - xFactORder.PercentInput.Value) / 100, xFlag);
                                                            }
                                                    }
                                                }
                                            // xReste is the amount removed, 200 - 196 = 4 in the
                                            // example. When rounding leaves nothing, no remainder
                                            // line is created.
                                            double xReste = Math.Round(Pri - Convert.ToDouble(xRow["PRI"]), xFlag);
                                            if (Math.Round(xReste, xFlag) != 0)
                                            {
                                                // The remainder line keeps the FAD line's other
                                                // values but gets a fresh CARACTERE, the discount
                                                // article as ARTICLETVA, and zero VAT and line
                                                // discount.
                                                xRow1["PRI"] = Math.Round(Pri - Convert.ToDouble(xRow["PRI"]), xFlag);
                                                xRow1["CARACTERE"] = Api.Ident();
                                                xRow1["ARTICLETVA"] = Globals.ParamsMap["ARTICLE" + (bookingEngine.Type == 1 ? "_C" : "_F")];
                                                xRow1["TVA"] = 0;
                                                xRow1["REMISE"] = 0;
                                                // The remainder line is placed right after the line
                                                // it came from, or appended when that line is last.
                                                int jRow = Api.DataRowIndexInDataTable(xRow);
                                                if (jRow < bookingEngine.LIGNES_C.Rows.Count - 1)
                                                {
                                                    bookingEngine.LIGNES_C.Rows.InsertAt(xRow1, jRow + 1);
                                                }
                                                else
                                                    bookingEngine.LIGNES_C.Rows.Add(xRow1);

                                                if (bookingEngine.LIGNES_C_ANA != null)
                                                    if (!bookingEngine.IsAnaSimplFlag)
                                                    {
                                                        // Each matching analytical row gets a sibling
                                                        // carrying the removed share of the saved originals;
                                                        // e.g. a saved 200 at 2 percent yields 4. The
                                                        // sibling is linked to the remainder line through
                                                        // its CARACTERE and gets a new ID. It is skipped
                                                        // when its COMPTEANA share rounds to zero.
                                                        for (int i = 1; i <= 9; i++)
                                                        {
                                                            // The search still uses the original line's
                                                            // CARACTERE, so siblings just inserted under the new
                                                            // CARACTERE are not picked up again.
                                                            DataRow[] xRows = bookingEngine.LIGNES_C_ANA.Select(String.Format("ID_LIGNES_C={0} AND CARACTERE={1}", i, xRow["CARACTERE"]));
                                                            if (xRows.Length > 0)
                                                                foreach (DataRow xR in xRows)
                                                                {
                                                                    Double Pr = Math.Round(Convert.ToDouble(xR["PRIANAD"]) * xFactORder.PercentInput.Value / 100, xFlag);
                                                                    Double De = Math.Round(Convert.ToDouble(xR["DEVCOURD"]) * xFactORder.PercentInput.Value / 100, xFlag);
                                                                    if (Math.Round(Pr, xFlag) != 0)
                                                                    {
                                                                        DataRow xRz = bookingEngine.LIGNES_C_ANA.NewRow();
                                                                        Api.DataRowMerge(xRz, xR);
                                                                        xRz["PRI"] = De;
                                                                        xRz["COMPTEANA"] = Pr;
                                                                        xRz["CARACTERE"] = xRow1["CARACTERE"];
                                                                        xRz[T.T.ID] = Api.Ident();
                                                                        jRow = Api.DataRowIndexInDataTable(xR);
                                                                        if (jRow < bookingEngine.LIGNES_C_ANA.Rows.Count - 1)
                                                                        {
                                                                            bookingEngine.LIGNES_C_ANA.Rows.InsertAt(xRz, jRow + 1);
                                                                        }
                                                                        else
                                                                            bookingEngine.LIGNES_C_ANA.Rows.Add(xRz);
                                                                    }
                                                                }
                                                        }
                                                    }
                                            }
                                        }
                                        // Dropping the temporary columns restores the analytical
                                        // table's shape. The PRIANAD check covers the simplified
                                        // case, where the columns were never added.
                                        if (bookingEngine.LIGNES_C_ANA != null)
                                            if (bookingEngine.LIGNES_C_ANA.Columns.Contains("PRIANAD"))
                                            {
                                                bookingEngine.LIGNES_C_ANA.Columns.Remove("PRIANAD");
                                                bookingEngine.LIGNES_C_ANA.Columns.Remove("DEVCOURD");
                                            }
                                        // NETINCL takes the date chosen in the dialog, then totals
                                        // are recalculated. If ConfirmCheckBox is ticked, TXESC is
                                        // set from FACTURE and the totals are recalculated again
                                        // with that value.
                                        bookingEngine.PIEDS_C["NETINCL"] = xFactORder.DateInput.Value;
                                        bookingEngine.UpdateAmounts();
                                        if (xFactORder.ConfirmCheckBox.Checked)
                                        {
                                            bookingEngine.PIEDS_C[T.T.TXESC] = bookingEngine.PIEDS_C["FACTURE"];
                                            bookingEngine.UpdateAmounts();
                                        }
                                        discountApplied = true;
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Applies when the ISTAT option is on, Type is 2 or below, the sequence enables
            // TIEMSISTAT, FLGLINE is 4, the emit item is enabled and the Istat view is not shown.
            // Validation is then handed to OnLinesEditorValidated and false is returned. isBusy
            // stays set, so later passes skip this hand-off.
            if (Globals.OptionsValue.Contains("ISTAT"))
            {
                if (bookingEngine.Type <= 2)
                {
                    if (Convert.ToBoolean(bookingEngine.SEQUENC["TIEMSISTAT"]))
                    {
                        if (Convert.ToInt32(bookingEngine.PIEDS_C["FLGLINE"]) == 4 && !isBusy)
                        {
                            if (emitMenuItem.Enabled && linesEditor.editorVisible != LinesEditor.EditorVisible.Istat)
                            {
                                isBusy = true;
                                OnLinesEditorValidated(null, null);
                                return false;
                            }
                        }
                    }
                }
            }
            // Same ISTAT conditions, now checking footer consistency. DEDA together with
            // DESTINATION passes, and all three fields empty passes. ORIGINE alone, DEDA alone,
            // DESTINATION alone, or ORIGINE with DESTINATION but no DEDA are all refused.
            if (Globals.OptionsValue.Contains("ISTAT"))
            {
                if (bookingEngine.Type <= 2)
                {
                    if (Convert.ToBoolean(bookingEngine.SEQUENC["TIEMSISTAT"]))
                    {
                        if (Convert.ToInt32(bookingEngine.PIEDS_C["FLGLINE"]) == 4)
                        {
                            if ((bookingEngine.PIEDS_C["DEDA"].ToString() != "" || bookingEngine.PIEDS_C["ORIGINE"].ToString() != "") && bookingEngine.PIEDS_C["DESTINATION"].ToString() == "" ||
                                (bookingEngine.PIEDS_C["DEDA"].ToString() == "" && (bookingEngine.PIEDS_C["DESTINATION"].ToString() != "" || bookingEngine.PIEDS_C["ORIGINE"].ToString() != "")))
                            {
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Champs ORIGINE ou DEDA et DESTINATION doivent être ramplis simultanément", "", ""));
                                return false;
                            }
                        }
                    }
                }
            }
            return true;
        }
        #endregion

    }
}
