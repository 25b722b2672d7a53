/*
 * Switches the booking lines editor between its grid and two full-size child editors, and opens a
 * matching dialog for a single row. EditBookingRow runs BookingMatchingForm for one row and, on
 * OK, writes VAT, currency and rate values into the engine's LIGNES_C row before calling
 * UpdateAmounts. ShowAnalysis rebuilds per-level tables ANA_C_LIGNE1 to ANA_C_LIGNE9 in
 * bookingEngine.Data from LIGNES_C_ANA, then hides the grid behind a UserControlAna.
 * HandleAnaBackToGen copies edited rows back into LIGNES_C_ANA and restores the grid, while
 * ShowIstat and HandleIstatBackToGen do the same swap for UserControlIstat. Passing a null
 * EventArgs to either back handler leaves the child view in place.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using MercatorApi;



using RennoRio.Engine.Cpta;

using RennoRio.GridPro;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor : UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
    {
        internal void EditBookingRow(int i)
        {
            // A row whose cdcpta code is blank after trimming opens no dialog.
            var code = grid.Rows[i].Cells["cdcpta"].Value.ToString().Trim();

            if (code == "")
            {
                return;
            }

            // Without a type_budget column the type defaults to 1, and a type 1 row goes on only
            // when its ISBUDGET cell is true.
            var type = (byte)(grid.Columns.Contains("type_budget") ? Convert.ToByte(grid.Rows[i].Cells["type_budget"].Value) : 1);
            var ISBUDGET = Convert.ToBoolean(grid.Rows[i].Cells["ISBUDGET"].Value);

            if (type == 1 && !ISBUDGET)
            {
                return;
            }

            var tableComptes = BookingMatchingForm.LoadReportData();

            if (tableComptes == null)
            {
                return;
            }

            // r indexes LIGNES_C and is used for every write below, while i stays the grid index
            // used for redrawing and focus.
            var r = grid.Rows[i].DataGridViewRowToDataTableRowIndex();

            using (var f = new BookingMatchingForm(type, code, bookingEngine, 0, tableComptes.Tables[0], r))
            {
                var result = f.ShowDialog(Globals.iw);
                if (f.DialogResult == DialogResult.OK)
                {
                    var deviseConversion = bookingEngine.GetConversion(r);

                    // With a positive manual_amount, tva takes VATAMOUNT, negated when the engine
                    // Type is not 3 and the line is on the credit side; tva_dev scales by the
                    // conversion and rounds to JNL_BQ_NB_DEC decimals. Example: VATAMOUNT 20,
                    // conversion 1.1, 2 decimals, credit, Type 1 gives tva -20 and tva_dev -22.
                    if (Convert.ToInt64(bookingEngine.LIGNES_C.Rows[r]["manual_amount"]) > 0)
                    {
                        bookingEngine.LIGNES_C.Rows[r]["tva"] = bookingEngine.LIGNES_C.Rows[r]["VATAMOUNT"].ConvertToDouble() * (bookingEngine.Type != 3 && bookingEngine.LIGNES_C.Rows[r]["sens"].ToString() == BookingLinesTable.SensCred ? -1 : 1);
                        bookingEngine.LIGNES_C.Rows[r]["tva_dev"] = Math.Round(deviseConversion * bookingEngine.LIGNES_C.Rows[r]["VATAMOUNT"].ConvertToDouble(), int.Parse(Globals.ParamsMap["JNL_BQ_NB_DEC"])) * (bookingEngine.Type != 3 && bookingEngine.LIGNES_C.Rows[r]["sens"].ToString() == BookingLinesTable.SensCred ? -1 : 1);
                    }
                    else
                    {
                        bookingEngine.LIGNES_C.Rows[r]["tva"] = 0;
                        bookingEngine.LIGNES_C.Rows[r]["tva_dev"] = 0;
                    }

                    // A null dataContext clears the currency fields, the exp_vattype cell and the
                    // rate instead of leaving the previous values.
                    if (f.dataContext != null)
                    {
                        bookingEngine.LIGNES_C.Rows[r]["AMOUNT_EXP_CUR"] = f.dataContext.ToString();
                        // exp_vattype is written only when that option is enabled.
                        if (Globals.OptionsValue.Contains("exp_vattype"))
                        {
                            bookingEngine.LIGNES_C.Rows[r]["exp_vattype"] = f.dataContext.DefaultVatType;
                        }
                        bookingEngine.LIGNES_C.Rows[r]["ISFC0"] = f.dataContext.Total;
                        // The rate is the total divided by the conversion, with a conversion of 0
                        // treated as 1 to avoid dividing by zero. Example: Total 110, conversion
                        // 1.1, FP_C_NB_DECIMAL 2 gives 100.
                        bookingEngine.LIGNES_C.Rows[r]["rate"] = Math.Round(f.dataContext.Total / (deviseConversion == 0 ? 1 : deviseConversion), Convert.ToInt32(bookingEngine.PIEDS_C["FP_C_NB_DECIMAL"]));
                    }
                    else
                    {
                        bookingEngine.LIGNES_C.Rows[r]["AMOUNT_EXP_CUR"] = "";
                        if (Globals.OptionsValue.Contains("exp_vattype"))
                        {
                            bookingEngine.LIGNES_C.Rows[r]["exp_vattype"] = DBNull.Value;
                        }
                        bookingEngine.LIGNES_C.Rows[r]["ISFC0"] = 0;
                        bookingEngine.LIGNES_C.Rows[r]["rate"] = 0;
                    }

                    // Recomputes the amounts only after all fields of row r are set, so the totals
                    // see the new VAT and rate.
                    var updateok = bookingEngine.UpdateAmounts();

                    grid.InvalidateRow(i);
                    // Focus moves to VATAMOUNT only when the grid shows that column.
                    if (grid.Columns.Contains("VATAMOUNT"))
                    {
                        grid.CurrentCell = grid.Rows[i].Cells["VATAMOUNT"];
                    }
                }
            }
        }

        /// <summary>
        /// Rows are gathered for each of the nine analysis levels; typebudget being null or not
        /// decides which rule chooses the levels and whether rows are also filtered by budget type.
        /// </summary>
        internal void ShowAnalysis(int monGridCurrentRowSelected, string idGen, string libGen, string typebudget, double montanttva, double exchangeRate)
        {
            // Analysis lines are rebuilt only when LIGNES_C exists; the control is told about the
            // null case further down.
            if (bookingEngine.LIGNES_C != null)
            {
                BuildAnalysisLines();
            }

            // Entry c - 1 records whether level c is used, and hasData records whether any level
            // is.
            var hasAnaData = new bool[9];
            var hasData = false;

            for (var c = 1; c <= 9; c++)
            {
                var numAnal = c.ToString();

                // The old per-level table is removed first, because CopyAnalysisTable adds a table
                // of the same name and a DataTableCollection rejects duplicate names.
                if (bookingEngine.Data.Tables.Contains("ANA_C_LIGNE" + numAnal))
                {
                    bookingEngine.Data.Tables.Remove("ANA_C_LIGNE" + numAnal);
                }

                // With a budget type, the ISMANAG flags of the selected grid row pick the levels;
                // otherwise a level is used when its ANA_n_UTILISE_PC parameter is not empty.
                if (typebudget != null)
                {
                    if (grid.Columns.Contains("ISMANAG" + numAnal))
                    {
                        hasAnaData[c - 1] = Convert.ToBoolean(grid.Rows[monGridCurrentRowSelected].Cells["ISMANAG" + numAnal].Value);
                        if (hasAnaData[c - 1])
                        {
                            hasData = true;
                            CopyAnalysisTable(numAnal, typebudget);
                        }
                    }
                    else
                    {
                        hasAnaData[c - 1] = false;
                    }
                }
                else
                {
                    hasAnaData[c - 1] = Globals.ParamsMap["ANA_" + numAnal + "_UTILISE_PC"] != "";
                    if (hasAnaData[c - 1])
                    {
                        hasData = true;
                        CopyAnalysisTable(numAnal, typebudget);
                    }
                }
            }

            // When no level is used, nothing is shown and the grid stays visible.
            if (hasData)
            {
                var dec_dev = Convert.ToInt32(bookingEngine.PIEDS_C["FP_C_NB_DECIMAL"]);
                string pict;
                // Type 3 uses a signed picture built from the decimal count; other types adapt the
                // base accounting picture to FP_C_NB_DECIMAL decimals.
                if (bookingEngine.Type != 3)
                {
                    pict = Globals.CptaBasePict.Replace("9.99", "9." + (dec_dev > 0 ? "" : "") + "9".Replicate(dec_dev));
                }
                else
                {
                    pict = "-9." + (dec_dev > 0 ? "" : "") + "9".Replicate(dec_dev);
                }

                // The control receives bookingEngine.Data itself, so its edits land in the
                // ANA_C_LIGNE tables that HandleAnaBackToGen reads back.
                anaControl = new UserControlAna(hasAnaData, bookingEngine.Data, bookingEngine.Type, "-9." + (dec_dev > 0 ? "" : "") + "9".Replicate(dec_dev), pict, montanttva, idGen, libGen, Convert.ToInt32(bookingEngine.PIEDS_C["fp_c_mnt_signe"]), bookingEngine.PIEDS_C["FP_C_DEVXCPTA"].ToString(), Convert.ToInt64(bookingEngine.PIEDS_C["fp_c_pub_signunit"]), typebudget, exchangeRate, bookingEngine.isNew, dec_dev, bookingEngine.LIGNES_C == null, bookingEngine, editorFont, rowHeight, enterStopKey)
                {
                    Location = grid.Location,
                    Dock = DockStyle.Fill
                };
                grid.Visible = false;
                Controls.Add(anaControl);
                editorVisible = EditorVisible.Ana;
                // Subscribes the back handler, which unsubscribes itself when called with a
                // sender.
                anaControl.BackToGenClicked += HandleAnaBackToGen;
            }
        }

        /// <param name="numAnal">number of analytic</param>
        /// <param name="typebudget">budget type</param>
        private void CopyAnalysisTable(string numAnal, string typebudget)
        {
            // Clone copies only the schema of LIGNES_C_ANA, so the per-level table starts empty
            // and gets only the imported rows.
            var table = bookingEngine.LIGNES_C_ANA.Clone();
            table.TableName = "ANA_C_LIGNE" + numAnal;
            string expression;
            if (typebudget != null)
            {
                // palier is compared as a quoted string while the budget type is inserted unquoted
                // after UnquoteSql.
                expression = string.Format("palier = '{0}' AND type_budget = {1}", numAnal, typebudget.UnquoteSql());
            }
            else
            {
                expression = string.Format("palier = '{0}'", numAnal);
            }
            var rowsToCopy = bookingEngine.LIGNES_C_ANA.Select(expression);
            foreach (var temp in rowsToCopy)
            {
                table.ImportRow(temp);
            }
            // The caller must remove any table of the same name first, as ShowAnalysis does.
            bookingEngine.Data.Tables.Add(table);
        }


        /// <summary>
        /// revient sur l'écran grille basique
        /// gère les lignes d'analytiques  
        /// </summary>
        internal void HandleAnaBackToGen(object sender, EventArgs e)
        {
            // A null sender leaves the subscription in place.
            if (sender != null)
            {
                anaControl.BackToGenClicked -= HandleAnaBackToGen;
            }

            // Unchanged data only discards the per-level tables; LIGNES_C_ANA is left untouched.
            if (!anaControl.IsModified)
            {
                // On efface les données dans lignes_ANA créées au premier affichage coté client.                    
                for (var i = 1; i <= 9; i++)
                {
                    var numAnal = i.ToString();
                    if (bookingEngine.Data.Tables.Contains("ANA_C_LIGNE" + numAnal))
                    {
                        bookingEngine.Data.Tables.Remove("ANA_C_LIGNE" + numAnal);
                    }
                }
            }
            else
            {
                DataRow[] rowsToDelete;
                // Without a detail line id, every row of LIGNES_C_ANA is dropped ("1 = 1" matches
                // all); otherwise only rows with that numrefacc are dropped before the edited
                // copies are imported.
                if (anaControl.detailLineId == null)
                {
                    rowsToDelete = bookingEngine.LIGNES_C_ANA.Select("1 = 1");
                }
                else
                {
                    rowsToDelete = bookingEngine.LIGNES_C_ANA.Select(string.Format("numrefacc = {0}", anaControl.detailLineId.UnquoteSql()));
                }

                foreach (var temp in rowsToDelete)
                {
                    // Rows.Remove takes each row out of the table entirely, so the imports below
                    // replace them.
                    bookingEngine.LIGNES_C_ANA.Rows.Remove(temp);
                }

                // recopie lignes modifiés.                  
                {
                    for (var i = 1; i <= 9; i++)
                    {
                        var numAnal = i.ToString();
                        if (bookingEngine.Data.Tables.Contains("ANA_C_LIGNE" + numAnal))
                        {
                            foreach (DataRow temp in bookingEngine.Data.Tables["ANA_C_LIGNE" + numAnal].Rows)
                            {
                                bookingEngine.LIGNES_C_ANA.ImportRow(temp);
                            }
                            // A null EventArgs keeps the per-level tables, so the analysis view
                            // that is still open keeps seeing its data.
                            if (e != null)
                            {
                                bookingEngine.Data.Tables.Remove("ANA_C_LIGNE" + numAnal);
                            }
                        }
                    }
                }
            }

            // The view is closed and the grid shown again only for a non-null EventArgs.
            if (e != null)
            {
                editorVisible = EditorVisible.Gen;
                anaControl.Visible = false;
                grid.Visible = true;
                Controls.Remove(anaControl);
                anaControl = null;
            }
        }

        internal void ShowIstat()
        {
            // Fills the editor's area with the Istat control and hides the grid, as ShowAnalysis
            // does for the analysis control.
            istatControl = new UserControlIstat(bookingEngine, editorFont, rowHeight)
            {
                Location = grid.Location,
                Dock = DockStyle.Fill
            };
            grid.Visible = false;
            Controls.Add(istatControl);
            editorVisible = EditorVisible.Istat;
            istatControl.BackToGenClicked += HandleIstatBackToGen;
        }

        internal void HandleIstatBackToGen(object sender, EventArgs e)
        {
            // A null EventArgs leaves the Istat view open and subscribed.
            if (e != null)
            {
                istatControl.BackToGenClicked -= HandleIstatBackToGen;
                editorVisible = EditorVisible.Gen;
                istatControl.Visible = false;
                grid.Visible = true;
                Controls.Remove(istatControl);
                istatControl = null;
            }
        }

        private void RememberClickedColumn(object sender, DataGridViewCellEventArgs e)
        {
            // Header clicks, with index -1, are ignored, and the selection column is never
            // remembered as the current column.
            if (e.ColumnIndex > -1 && e.RowIndex > -1)
            {
                if (grid.Columns[e.ColumnIndex].Name != "selection")
                {
                    currentColumn = grid.Columns[e.ColumnIndex];
                }
            }
        }

        private void HandleGridDataError(object sender, DataGridViewDataErrorEventArgs e)
        {

        }

      
        private void RaiseCellEnterPressed(object sender, DataGridViewCellEventArgs e)
        {
            // Forwards the cell's column and row to HandleEnterPressed wrapped in the
            // Enter-pressed argument type.
            HandleEnterPressed(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
        }
    }
}
