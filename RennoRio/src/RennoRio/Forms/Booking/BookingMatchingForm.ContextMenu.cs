/*
 * Drives the matching grid's right-click menu and its bulk select commands, and opens the matching
 * dialog, then turns what the dialog returns into a new booking line. When the menu opens, its
 * items are relabelled, shown, hidden and enabled from the current row's MATCH_E, RECONF_E and
 * RECONB_C cells. Item clicks and select or deselect all set MATCH_E and RECONF_E only on rows
 * whose RECONB_C is not positive, and each ends with one RefreshTotals call. ShowStatic shows the
 * dialog modally. When a nonzero LedgerId comes back it asks for a journal, builds one line in a
 * fresh BookingEngine, updates JMOUV_C and shows a BookingForm, resetting the account's JMOUV_C
 * rows when the user backs out.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.Engine.Cpta;

namespace RennoRio.Forms.Booking
{
    /// <summary>
    /// Matching and balancing booking records
    /// </summary>
    public partial class BookingMatchingForm : BaseForm
    {
        /// <summary>
        /// Pairs the row picked by the fixed ENTRI_C filter with the one row that carries the
        /// opposite COUNTER_C and has no group and no letter. Example: a COUNTER_C of 150 makes the
        /// filter look for COUNTER_C=-150. When the filter finds nothing, the amount is zero, or
        /// there is not exactly one candidate, the method changes nothing.
        /// </summary>
        void AutoSelectMatch()
        {
            DataRow[] l = matchTable.Select("ENTRI_C=-1425787");

            if (l.Length == 0)
                return;

            double current_counterpart = System.Convert.ToDouble(l[0]["COUNTER_C"]);
            if (current_counterpart == 0)
                return;
            
            // InvariantCulture keeps the decimal point a dot, so 12.5 is written as
            // "COUNTER_C=-12.5" whatever the UI culture is, which DataTable.Select's expression
            // parser needs.
            DataRow[] l1 = matchTable.Select(string.Format(CultureInfo.InvariantCulture, "COUNTER_C={0} AND GROUP_C IS NULL AND LETTR_C=''", 
                -current_counterpart));
            // Two or more equal opposite amounts are ambiguous, so the method leaves them for the
            // user to pick.
            if (l1.Length != 1)
                return;

            // The candidate is flagged as matched and confirmed together, and only the "recap"
            // column is repainted before the totals are recomputed.
            l1[0]["MATCH_E"] = true;
            l1[0]["RECONF_E"] = true;
            gridView.InvalidateColumn(gridView.Columns["recap"].Index);

            RefreshTotals();
            
        }

        /// <summary>
        /// After the standard SQL query populating the grid has been created
        /// </summary>
        [Browsable(true), Description("After the standard SQL query populating the grid has been created"), Category("Mercator")]
        public event ReqSqlCreatedHandler ReqSqlCreated
        {
            // Handlers are stored in the reqSqlCreated delegate that OnReqSqlCreated invokes.
            add { reqSqlCreated += value; }
            remove { reqSqlCreated -= value; }
        }

        /// <summary>
        /// Wraps the query builder in ReqSqlCreatedEventArgs for subscribers and does nothing when
        /// no handler is attached.
        /// </summary>
        internal virtual void OnReqSqlCreated(StringBuilder e)
        {
            if (reqSqlCreated != null)
                reqSqlCreated(this, new ReqSqlCreatedEventArgs(e));
        }

        /// <summary>
        /// The menu layout is fixed by index: item 0 matches or unmatches, items 1 to 9 mark a run
        /// of rows, and item 13 is the automatic action. Example: with 5 rows and the current row
        /// at index 2, Min(5-2, 9) is 3, so items 1 and 2 show with counts 2 and 3, and items 3 to
        /// 9 are hidden.
        /// </summary>
        void GridContextMenuOpening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (gridView.CurrentRow != null)
            {
                // Line one unmatches when the current record is matched
                if(Convert.ToBoolean(gridView.CurrentRow.Cells["MATCH_E"].Value))
                    gridView.ContextMenuStripGrid.Items[0].Text = _Divers.Iif_langue(Globals.Langue,
                        "Démarquer les opérations marquées", "Unmatch marked records", "Unmatch marked records");
                else
                    gridView.ContextMenuStripGrid.Items[0].Text = _Divers.Iif_langue(Globals.Langue,
                        "Marquer l'opération en cours", "Match current record", "Match current record");
                // Item 0 is usable only when the row is not confirmed (RECONF_E false) and has no
                // positive RECONB_C, the same condition the click handlers check before writing.
                gridView.ContextMenuStripGrid.Items[0].Enabled =
                    !Convert.ToBoolean(gridView.CurrentRow.Cells["RECONF_E"].Value) &&
                    Convert.ToInt64(gridView.CurrentRow.Cells["RECONB_C"].Value) <= 0;

                // For current row and forward, at most 9 next ones
                for (int i = 1; i < Math.Min(gridView.Rows.Count - gridView.CurrentRow.Index, 9); i++)
                {
                    // The count shown is i+1 because the current row is part of the run.
                    gridView.ContextMenuStripGrid.Items[i].Text = string.Format(
                        _Divers.Iif_langue(Globals.Langue,
                        "Marquer les {0} opérations suivantes",
                        "Marquer les {0} opérations suivantes",
                        "Marquer les {0} opérations suivantes"),
                        i + 1);
                    gridView.ContextMenuStripGrid.Items[i].Visible = true;
                }
                // Hide unused options
                for (int i = Math.Min(gridView.Rows.Count - gridView.CurrentRow.Index, 9); i <= 9; i++)
                    gridView.ContextMenuStripGrid.Items[i].Visible = false;

                // Auto
                gridView.ContextMenuStripGrid.Items[13].Enabled = Convert.ToInt64(gridView.CurrentRow.Cells["RECONB_C"].Value) != 0;
            }
            else
            {
                // Line one disabled
                gridView.ContextMenuStripGrid.Items[0].Text = _Divers.Iif_langue(Globals.Langue,
                    "Marquer l'opération en cours", "Match current record", "Match current record");
                gridView.ContextMenuStripGrid.Items[0].Enabled = false;

                // With no current row, every run item is hidden and both item 0 and the automatic
                // item are disabled.
                for (int i = 1; i <= 9; i++)
                    gridView.ContextMenuStripGrid.Items[i].Visible = false;
                gridView.ContextMenuStripGrid.Items[13].Enabled = false;
            }
            // Auto, disable if current row already matched 
            if (gridView.ContextMenuStripGrid.Items[13].Enabled)
            {
                // A second check on MATCH_E reaches the row through CurrentCell, and it skips a
                // null cell value rather than converting it.
                if (gridView.CurrentCell != null)
                {
                    object current_row = gridView.Rows[gridView.CurrentCell.RowIndex].Cells["MATCH_E"].Value;
                    if (current_row != null)
                    {
                        bool matched = System.Convert.ToBoolean(gridView.Rows[gridView.CurrentCell.RowIndex].Cells["MATCH_E"].Value);
                        if (matched)
                            gridView.ContextMenuStripGrid.Items[13].Enabled = false;
                    }
                }
            }
        }

        /// <summary>
        /// A Tag of 0 replays a click on the current cell through OnCellClick, with a null sender.
        /// A Tag of n marks the current row and the n rows after it. Example: a Tag of 2 marks rows
        /// idx, idx+1 and idx+2, skipping any row whose RECONB_C is positive.
        /// </summary>
        void ContextMenuItemClick(object sender, System.EventArgs e)
        {
            if (gridView.CurrentCell == null)
                return;

            ToolStripMenuItem t = (ToolStripMenuItem)sender;

            // The number of extra rows to mark comes from the clicked item's Tag, so each menu
            // item's Tag decides what it does.
            int rows_to_mark = System.Convert.ToInt32(t.Tag);

            if (rows_to_mark == 0)
            {
                OnCellClick(null, new DataGridViewCellEventArgs(gridView.CurrentCell.ColumnIndex,gridView.CurrentCell.RowIndex));                
            }
            else
            {
                for (int i = 1; i <= rows_to_mark + 1; i++)
                {
                    if (System.Convert.ToInt64(gridView.Rows[gridView.CurrentCell.RowIndex + i - 1].Cells["RECONB_C"].Value) <= 0)
                    {
                        gridView.Rows[gridView.CurrentCell.RowIndex + i - 1].Cells["MATCH_E"].Value = true;
                        // A marked row is left unconfirmed (RECONF_E false), unlike
                        // AutoSelectMatch, which confirms its pick.
                        gridView.Rows[gridView.CurrentCell.RowIndex + i - 1].Cells["RECONF_E"].Value = false;
                        gridView.InvalidateRow(gridView.CurrentCell.RowIndex + i - 1);
                    }
                }
                // Totals are recomputed once after the whole run, not for each row.
                RefreshTotals();
            }

        }

        void SelectAllClick(object sender, System.EventArgs e)
        {
            SetAllSelected(true);
        }

        void DeselectAllClick(object sender, System.EventArgs e)
        {
            SetAllSelected(false);
        }

        /// <summary>
        /// Writes to the matchTable DataRow that Api.DataGridViewRowToDataTableRowIndex maps each
        /// grid row to. Rows that are confirmed or have a positive RECONB_C keep their state, and
        /// the totals are refreshed once at the end.
        /// </summary>
        void SetAllSelected(bool value)
        {
            foreach (DataGridViewRow r in gridView.Rows)
            {
                DataRow row = matchTable.Rows[Api.DataGridViewRowToDataTableRowIndex(r)];
                if (!Convert.ToBoolean(row["RECONF_E"]))
                {
                    if(Convert.ToInt64(row["RECONB_C"]) <= 0)
                    {
                        row["MATCH_E"] = value;
                        row["RECONF_E"] = false;

                        gridView.InvalidateRow(r.Index);
                    }
                }
            }

            RefreshTotals();
        }

        void RefreshClick(object sender, System.EventArgs e)
        {
            // The refresh command only clears the selected match through ClearSelectedMatch.
            ClearSelectedMatch();
        }

        internal static DataSet LoadReportData()
        {
            // The query text comes from the string pool and runs against Globals.RepData, and
            // ShowStatic treats a null result as a reason to stop.
            string q = Dialogs2.StringPool.GetString(1426104);
            return Api.Zselect(Globals.RepData, q);
        }

        /// <summary>
        /// The whole flow runs only when the dialog closes with OK and its dataContext gives a
        /// nonzero LedgerId; otherwise the method just disposes the form.
        /// </summary>
        public static void ShowStatic(int type_cpte, string compte, BookingEngine bookingEngine, long lettrage_from_reequilibrage)
        {
            DataSet res = LoadReportData();

            if (res == null)
                return;

            // Convert.ToByte throws OverflowException when type_cpte is outside 0 to 255. Only the
            // first table of the report data goes to the form.
            using (var frm = new BookingMatchingForm(System.Convert.ToByte(type_cpte), compte, bookingEngine, lettrage_from_reequilibrage, res.Tables[0], -1))
            {
                DialogResult dr = frm.ShowDialog(Globals.iw);

                // ledgerId stays 0 unless the result is OK and dataContext is set, and 0 skips
                // every later step.
                long ledgerId = 0;
                if (frm.DialogResult == DialogResult.OK)
                    if (frm.dataContext != null)
                        ledgerId = frm.dataContext.LedgerId;
                if (ledgerId != 0)
                {
                    // Dialog box asking for the journal of the new matching space
                    var journalChoice = Dialogs.AskJournal(
                        _Divers.Iif_langue(Globals.Langue, "Nouvel espace de lettrage", "New matching space", "New matching space"),
                        RennoRio._Dialogs.AskPieceEnum.C, 4, false,
                        "Créez un espace de lettrage pour y ajouter les opérations sélectionnées."
                        );

                    // A null choice means no journal was picked, so the account's JMOUV_C rows are
                    // put back to LETTR_C 'RAP' with LPOIN_C 0 and nothing is booked.
                    if (journalChoice == null)
                    {
                        using (var resetCmd = new SqlCommand("UPDATE JMOUV_C SET LETTR_C=\'RAP\',LPOIN_C=0 WHERE RECAP_C=@RECAP_C"))
                        {
                            resetCmd.Parameters.AddWithValue("@RECAP_C", frm.accountCode);
                            Api.SqlExec(Globals.RepData, resetCmd);
                        }
                        return;
                    }

                    // Journal for new operation
                    BookingEngine b = BookingEngine.Open(4, journalChoice.Journal, false, "", BookingEngine.ContextEnum.Matching);
                    // An engine without Data gets the same reset and is disposed here, because no
                    // form takes ownership of it.
                    if (b.Data == null)
                    {
                        using (var resetCmd = new SqlCommand("UPDATE JMOUV_C SET LETTR_C=\'RAP\',LPOIN_C=0 WHERE RECAP_C=@RECAP_C"))
                        {
                            resetCmd.Parameters.AddWithValue("@RECAP_C", frm.accountCode);
                            Api.SqlExec(Globals.RepData, resetCmd);
                        }
                        b.Dispose();
                        return;
                    }

                    // AppendLine returns the index of the new line in LIGNES_C, and that DataRow
                    // gets the account, the ledger link and the amounts.
                    int row = b.AppendLine();
                    DataRow ligne = b.LIGNES_C.Rows[row];
                    int module = System.Convert.ToInt32(frm.moduleComboBox.SelectedValue);
                    // Module values 1, 2 and 3 pick the GEN, CLI or FOU signature; any other value
                    // leaves the line without an account.
                    if (module == 1)
                        b.InsertAccount(RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN), frm.accountNameBox.Text, ligne);
                    else if (module == 2)
                        b.InsertAccount(RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.CLI), frm.accountNameBox.Text, ligne);
                    else if (module == 3)
                        b.InsertAccount(RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.FOU), frm.accountNameBox.Text, ligne);
                    ligne["RECONB_C"] = ledgerId;
                    bool done = b.UpdateAmounts();

                    if (frm.dataContext != null)
                    {
                        ligne[Dialogs2.StringPool.GetString(27839)] = frm.dataContext.ToString();
                        if (Globals.OptionsValue.Contains(Dialogs2.StringPool.GetString(46543))) ligne[Dialogs2.StringPool.GetString(27888)] = frm.dataContext.Sets;
                        ligne[Dialogs2.StringPool.GetString(27860)] = frm.dataContext.Total;
                        double mont = frm.dataContext.Total;
                        double conv = b.Conversion;
                        // The converted amount is the dialog total divided by the engine's
                        // Conversion rate, with 0 read as 1, and rounded to the decimals held in
                        // PIEDS_C. Example: a total of 100 at a rate of 2 with 2 decimals gives
                        // 50.00.
                        ligne[Dialogs2.StringPool.GetString(27871)] = System.Math.Round(mont / (conv == 0 ? 1 : conv), System.Convert.ToInt32(b.PIEDS_C[Dialogs2.StringPool.GetString(26571)]));
                    }

                    // SQL Server's CONVERT style 103 reads the date parameter as dd/mm/yyyy. The
                    // parameter names and the values written to the account's rows come from the
                    // string pool.
                    string strsql = "UPDATE JMOUV_C SET F00_C=@F00_C,REFF01_C=@REFF01_C,COMMENT_C=@COMMENT_C,DATDE_C=@DATDE_C," +
                        "DJ1_C=CONVERT(datetime,@DJ1_C,103),LETTE_C=@LETTE_C,IDE_C=@IDE_C,LKLETT_C=@LKLETT_C WHERE RECAP_C=@RECAP_C";

                    using (var cmd = new SqlCommand(strsql))
                    {
                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(26502), Globals.SpIdValue);
                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(30963), frm.accountCode);
                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(92627), b.EngineIdentifier);
                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(83409), ligne[Dialogs2.StringPool.GetString(27911)]);
                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(58946), b.PIEDS_C[Dialogs2.StringPool.GetString(23601)].ToString());

                        cmd.Parameters.AddWithValue(Dialogs2.StringPool.GetString(92662), ledgerId);

                        // If the update fails, the engine is disposed and no booking form is
                        // shown.
                        if (!Api.SqlExec(Globals.RepData, cmd))
                        {
                            b.Dispose();
                            return;
                        }
                    }

                    ligne[Dialogs2.StringPool.GetString(85496)] = true;
                    // Display operation
                    var f = new BookingForm(
                        Dialogs2.StringPool.GetString(420442) + journalChoice.Journal,
                        RennoRio.Forms.Booking.BookingClasses.BookingFormMode.Normal, b, "");

                    // The engine passes to the BookingForm shown without a modal loop, so this
                    // method does not dispose it.
                    f.Show(Globals.iw);
                }

            }
        }

        #region Dispose

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then always lets the base
        /// form release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if ((components != null))
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
