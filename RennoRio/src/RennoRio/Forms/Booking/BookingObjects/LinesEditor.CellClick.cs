/*
 * Handles clicks on the line-entry grid of a booking editor: clicking a code cell either opens a
 * search to fill an empty link column or shows the record already linked. Each lookup goes through
 * a SigBase picked by module or account type, and its result is written into the booking engine's
 * LIGNES_C row at the clicked index before that grid row is repainted. VAT-rate clicks open the
 * row editor, and VAT-code clicks open the analysis view through ShowRowAnalysis. ShowRowAnalysis
 * derives a signed amount from the row and passes it to ShowAnalysis.
 */
namespace RennoRio.Forms.Booking.BookingObjects
{
    using System;
    using System.Data;
    using System.Windows.Forms;
    using MercatorApi;
    using RennoRio;
    using RennoRio.Engine.Cpta;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.Sig;

    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        #region events

        /// <summary>
        /// Checks are made by column name in sequence; each handled branch returns, so at most one
        /// action runs per click. The grid row index is used directly as the LIGNES_C row index, so
        /// both must list rows in the same order.
        /// </summary>
        private void HandleCellSuperClick(object sender, DataGridViewCellEventArgs e)
        {
            // Index -1 means a header cell, which has no row data to act on.
            if (e.ColumnIndex == -1)
                return;
            if (e.RowIndex == -1)
                return;

            if (this.grid.Columns[e.ColumnIndex].Name == "CODECOMPT")
            {
                if (this.grid.Columns.Contains("AUXILIAIRE"))
                {
                    // In modes up to 2 the general-ledger lookup is used; otherwise the lookup is
                    // chosen from the row's TYPECOMPT value.
                    SigBase _ = Mode <= 2 ? _SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN) : _SigsStatic.SigByAccountType(Convert.ToInt32(this.grid.Rows[e.RowIndex].Cells["TYPECOMPT"].Value));
                    // An empty AUXILIAIRE means no account is linked yet, so a search is offered;
                    // otherwise the linked account is displayed.
                    if (this.grid.Rows[e.RowIndex].Cells["AUXILIAIRE"].Value.ToString().Trim() == "")
                    {
                        // The search would write into the row, so it is skipped when the grid or
                        // the AUXILIAIRE cell is read-only.
                        if ((this.grid.ReadOnly || this.grid.Rows[e.RowIndex].Cells["AUXILIAIRE"].ReadOnly))
                            return;
                        // InvalidateRow follows so the values written into LIGNES_C are repainted
                        // in the grid.
                        this.bookingEngine.InsertAccount(_, _.Search2(_.SearchDefaultWhereClause), this.bookingEngine.LIGNES_C.Rows[e.RowIndex]);
                        this.grid.InvalidateRow(e.RowIndex);
                    }
                    else
                        _.Show(this.grid.Rows[e.RowIndex].Cells["AUXILIAIRE"].Value.ToString().Trim());
                        // This return runs after either branch, so a CODECOMPT click never reaches
                        // the later checks.
                        return;
                }
            }
            if (this.grid.Columns[e.ColumnIndex].Name.StartsWith("CODECOMPT_"))
            {
                // The lookup column is found by substitution, e.g. CODECOMPT_3 gives AUX_3.
                if (this.grid.Columns.Contains(this.grid.Columns[e.ColumnIndex].Name.Replace("CODECOMPT", "AUX")))
                {
                    SigBase _ = _SigsStatic.SigByModule(RennoRio.Sig._SigEnum.ANA);
                    string auxcol = this.grid.Columns[e.ColumnIndex].Name.Replace("CODECOMPT", "AUX");
                    // The suffix returned by Api.Right picks the ENABLE column, the AXE filter and
                    // the axis number passed to InsertAnaSimpl; int.Parse throws if it is not
                    // numeric.
                    string colnum = Api.Right(this.grid.Columns[e.ColumnIndex].Name, 1);
                    // A missing ENABLE column counts as disabled, so the click is ignored.
                    bool isEnabled = this.grid.Columns.Contains("ENABLE" + colnum) ? Convert.ToBoolean(this.grid.Rows[e.RowIndex].Cells["ENABLE" + colnum].Value) : false;
                    if (!isEnabled)
                        return;

                    if (this.grid.Rows[e.RowIndex].Cells[auxcol].Value.ToString().Trim() == "")
                    {
                        if (this.grid.ReadOnly)
                            return;
                        this.bookingEngine.InsertAnaSimpl(_.Search2("AXE = " + colnum), this.bookingEngine.LIGNES_C.Rows[e.RowIndex], int.Parse(colnum));
                        this.grid.InvalidateRow(e.RowIndex);
                    }
                    else
                        _.Show(this.grid.Rows[e.RowIndex].Cells[auxcol].Value.ToString().Trim());
                        return;
                }
            }
            if (this.grid.Columns[e.ColumnIndex].Name == "CODEAFF")
            {
                if (this.grid.Columns.Contains("AFFAIRE"))
                {
                    SigBase _ = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.PROJ);
                    if (this.grid.Rows[e.RowIndex].Cells["AFFAIRE"].Value.ToString().Trim() == "")
                    {
                        if (this.grid.ReadOnly)
                            return;
                        // In modes up to 2 the search is restricted by mode, e.g. Mode 2 gives
                        // "INFOGEN = 2"; otherwise an empty filter is passed.
                        string searchvalue = Mode<=2 ? "INFOGEN = "+Mode : "";
                        DataRow r = _.Search2(searchvalue);
                        DataRow r2 = bookingEngine.LIGNES_C.Rows[e.RowIndex];
                        // A null search result clears PROJID and AFFAIRE instead of leaving old
                        // values.
                        if (r != null)
                        {
                        Api.SmartReplace(r2, "PROJID", r["PROJID"]);
                        Api.SmartReplace(r2, "AFFAIRE", r["INTITUPROJAFF"]);

                        }
                        else
                        {
                        Api.SmartReplace(r2, "PROJID", "");
                        Api.SmartReplace(r2, "AFFAIRE", "");

                        }
                        this.grid.InvalidateRow(e.RowIndex);
                    }
                    else
                        _.Show(this.grid.Rows[e.RowIndex].Cells["AFFAIRE"].Value.ToString().Trim());
                        return;
                }
            }
            if (this.grid.Columns[e.ColumnIndex].Name == "CODEDEST")
            {
                if (this.grid.Columns.Contains("DESTID"))
                {
                    SigBase _ = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.DEST);
                    if (this.grid.Rows[e.RowIndex].Cells["DESTID"].Value.ToString().Trim() == "")
                    {
                        if (this.grid.ReadOnly)
                            return;
                        // No filter is applied to the destination search.
                        string searchvalue = "";
                        DataRow r = _.Search2(searchvalue);
                        DataRow r2 = bookingEngine.LIGNES_C.Rows[e.RowIndex];
                        // With no selection, DESTID and AFFAIREDEST are both cleared.
                        if (r != null)
                        {
                        Api.SmartReplace(r2, "DESTID", r["DESTID"]);
                        Api.SmartReplace(r2, "AFFAIREDEST", r["INTITULE"]);
            
                        }
                        else
                        {
                        Api.SmartReplace(r2, "DESTID", "");
                        Api.SmartReplace(r2, "AFFAIREDEST", "");
            
                        }
                        this.grid.InvalidateRow(e.RowIndex);                    
                    }
                    else
                        _.Show(this.grid.Rows[e.RowIndex].Cells["DESTID"].Value.ToString().Trim());
                        return;
                }
            }
            // The row editor opens only when AUXILIAIRE and MONTANT columns exist and neither the
            // form is loading nor the engine is read-only; otherwise the click does nothing.
            if (this.grid.Columns[e.ColumnIndex].Name == "TauxTVA")
            {
                if (this.grid.Columns.Contains("AUXILIAIRE"))
                    if (this.grid.Columns.Contains("MONTANT"))
                        if (!(this.OwnerForm.isLoading || this.bookingEngine.ReadOnly))
                        {
                            EditBookingRow(e.RowIndex);
                            return;
                        }
            }
            if (this.grid.Columns[e.ColumnIndex].Name == "CODETVA")
            {
                if (this.grid.Columns.Contains("MONTANT"))
                    if (this.grid.Columns.Contains("AUXILIAIRE"))
                        if (this.grid.Columns.Contains("LIBELLE"))
                        {
                            ShowRowAnalysis(e.RowIndex);
                        }
            }

        }
        #endregion
        #region Functions

        #region BCalc
        /// <summary>
        /// Builds the arguments for ShowAnalysis from the grid row and the booking engine,
        /// including a signed and possibly reduced amount and the row's conversion from
        /// GetConversion.
        /// </summary>
        internal void ShowRowAnalysis(int rownumber)
        {
            // For engine type 3 both BCALC and GENCODEMARCHE must be grid columns, since the
            // amount computation reads them; otherwise the user is stopped with a message.
            if (this.bookingEngine.Type == 3)
                if (!(this.grid.Columns.Contains("BCALC")))
                {
                    Dialogs.Stop("You can modify the VAT rate only by modifying this" + "\n" + "purchase journal's settings");
                    return;
                }
            if (this.bookingEngine.Type == 3)
                if (!(this.grid.Columns.Contains("GENCODEMARCHE")))
                {
                    Dialogs.Stop("You can modify the VAT base only by modifying this" + "\n" + "sales journal's settings");
                    return;
                }


            BuildAnalysisLines();

            bool subtractBcalc = false;
            // In mode 3 the TVACODES row whose CODE2 matches GENCODEMARCHE is looked up; if its
            // CODENORMAL1 (amount ≤ 0) or CODENORMAL2 (amount > 0) is empty, BCALC is subtracted.
            // With no matching code, nothing is subtracted.
            if (this.Mode == 3)
            {
                string codeNormalColumn = Convert.ToDouble(this.grid.Rows[rownumber].Cells["MONTANT"].Value) <= 0 ? "CODENORMAL1" : "CODENORMAL2";
                string normal = this.grid.Rows[rownumber].Cells["GENCODEMARCHE"].Value.ToString();
                DataRow[] TVANormal = this.bookingEngine.TVACODES.Select(string.Format("CODE2 = '{0}'", Api.UnquoteSql(normal)));
                if (TVANormal.Length > 0)
                {
                    subtractBcalc = (TVANormal[0][codeNormalColumn].ToString() == "");
                }
            }
            int rowindex = rownumber;
            string account = this.grid.Rows[rownumber].Cells["AUXILIAIRE"].Value.ToString();
            string label = this.grid.Rows[rownumber].Cells["LIBELLE"].Value.ToString();

            string analytic = this.grid.Rows[rownumber].Cells["GENCODEMARCHE"].Value.ToString();
            double montant = Convert.ToDouble(this.grid.Rows[rownumber].Cells["MONTANT"].Value);

            // Outside type 3, a "DC" operation flips the sign: MONTANT 100 gives -100. In type 3
            // the sign stays and BCALC may be subtracted: MONTANT 100, BCALC 20 gives 80.
            ShowAnalysis(rowindex
            , account
            , label
            , analytic
            , (montant
            *
            (this.bookingEngine.Type != 3
            ?
            (this.bookingEngine.LIGNES_C.Rows[rownumber]["NATOPERATION"].ToString() == "DC"
            ?
            -1
            :
            1
            )
            :
            1
            )
            - (this.bookingEngine.Type == 3 ? (subtractBcalc == true ? Convert.ToDouble(this.grid.Rows[rownumber].Cells["BCALC"].Value) : 0) : 0))
            , this.bookingEngine.GetConversion(rownumber)
            )
            ;

        }
        #endregion
        #endregion
    }
}
