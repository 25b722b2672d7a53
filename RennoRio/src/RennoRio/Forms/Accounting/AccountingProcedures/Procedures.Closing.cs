/*
 * Closing procedures for the shared Procedures class: a budget transfer between two selected
 * numeric endpoints, a definitive exercise close, and a provisional close. Each procedure gathers
 * choices through modal dialogs, builds SQL from pooled strings, asks for confirmation, and runs
 * against the Globals.RepDataValue data source. BudgetTransf runs its single statement inside a
 * transaction and commits only when execution reports success. ClotDef may call CloseExerciseChain
 * for the chosen exercise; ClotProv clears the exercisesFormNeeded flag and then calls it with 0.
 */
using System;
using System.Text;
using System.Data.SqlClient;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Forms.Booking;
using RennoRio.Sig;
using RennoRio.Wait;
using System.Data.Common;
using RennoRio.MovableControls.Tools;
using Dialogs2;
namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Picks a reference text in this order: a non-empty VOrigLib is returned as is; for a
        /// positive exercise number, a column is read from the matching period rows; every other
        /// path yields the same default pooled string.
        /// </summary>
        private static string ResolveReference(object VNoExerc, object VOrigLib, bool CDernExerc, bool UniqueRecordAffect)
        {
            if (VOrigLib != null)
            {
                if (VOrigLib.ToString() != "")
                    return VOrigLib.ToString();
            }
            if (VNoExerc != null && Convert.ToInt32(VNoExerc) > 0)
            {
                // When UniqueRecordAffect is set, the periods table is not consulted and the
                // default is returned.
                if (UniqueRecordAffect) return StringPool.GetString(70166);
                DataTable DT = Api.DataTableFilter(Globals.CptaPeriodesTable, StringPool.GetString(352065) + VNoExerc.ToString());
                // With more than one matching row, CDernExerc selects the second-to-last row and
                // otherwise the first: with 3 rows that is row 1 or row 0. A single matching row
                // falls through to the default.
                if (DT.Rows.Count > 1 && !CDernExerc)
                {
                    return DT.Rows[0][StringPool.GetString(74378)].ToString();
                }
                else if (DT.Rows.Count > 1)
                {
                    if (CDernExerc)
                        return DT.Rows[DT.Rows.Count - 2][StringPool.GetString(74378)].ToString();
                }
            }
            return StringPool.GetString(70166);
        }

        public static void BudgetTransf()
        {
            // The dialog supplies five selections: a source, an item, two numeric endpoints and a
            // type. Cancelling ends the procedure with nothing changed.
            using (ComboPickerDialog mf = new ComboPickerDialog())
            {
                mf.ShowDialog(Globals.ScreenWindow);
                if (mf.DialogResult != DialogResult.OK) return;

                string LibCmp;
                // One special value of the first combo opens a SQL property grid so the value can
                // be typed freely. Cancelling that grid also aborts.
                if (mf.AllItemsCombo.SelectedValue.ToString() == StringPool.GetString(488293))
                {
                    using (PropertyGridSqlForm PgF = new PropertyGridSqlForm(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(488314), StringPool.GetString(488339), StringPool.GetString(488314))))
                    {
                        PgF.Size = new System.Drawing.Size(700, 400);
                        DialogResult Dr = PgF.ShowDialog(Globals.ScreenWindow);
                        if (PgF.DialogResult != DialogResult.OK) return;
                        LibCmp = PgF.Value;
                    }
                }
                else
                    LibCmp = mf.AllItemsCombo.SelectedValue.ToString();

                // The pooled template is adjusted by two text replacements before string.Format
                // inserts LibCmp as argument 0 and the selected item as argument 1. The endpoints
                // are sent as parameters, not as formatted text.
                string Req = string.Format(StringPool.GetString(488366).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503)),
                    LibCmp,
                    mf.ItemCombo.SelectedValue.ToString());
                // Both endpoints are later bound as TinyInt, so only values from 0 to 255 can be
                // sent.
                int from = Convert.ToInt32(mf.CompanyCombo.SelectedValue);
                int to = Convert.ToInt32(mf.CompareCombo.SelectedValue);
                int type = Convert.ToInt32(mf.PeriodCombo.SelectedValue);

                string msg;
                // Type 0 uses the general module's selection filter and any other type uses the
                // analytic one. An empty filter means no extra restriction is spliced in.
                RennoRio.Sig.SigBase S = RennoRio.Sig._SigsStatic.SigByModule(type == 0 ? RennoRio.Sig._SigEnum.GEN : RennoRio.Sig._SigEnum.ANA);
                string filter = S.SelectFilter();
                // The eight branches cover each combination of zero or positive type, empty or set
                // filter, and equal or different endpoints. A negative type matches none of them
                // and returns silently.
                if (type == 0 && filter == "" && from == to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(490810), StringPool.GetString(490952), StringPool.GetString(491098));
                else if (type > 0 && filter == "" && from == to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(491252), StringPool.GetString(491418), StringPool.GetString(491588));
                else if (type == 0 && filter != "" && from == to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(491766), StringPool.GetString(491952), StringPool.GetString(492140));
                else if (type > 0 && filter != "" && from == to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(492310), StringPool.GetString(492520), StringPool.GetString(492730));
                else if (type == 0 && filter == "" && from != to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(492924), StringPool.GetString(493108), StringPool.GetString(493282));
                else if (type > 0 && filter == "" && from != to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(493484), StringPool.GetString(493670), StringPool.GetString(493868));
                else if (type == 0 && filter != "" && from != to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(494094), StringPool.GetString(494300), StringPool.GetString(494514));
                else if (type > 0 && filter != "" && from != to) msg = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(494732), StringPool.GetString(494962), StringPool.GetString(495200));
                else return;

                // For positive types, three substitutions rewrite the query, one of which embeds
                // the type number, so one template serves both modules.
                if (type > 0)
                    Req = Req.Replace(StringPool.GetString(495442), StringPool.GetString(495473) + type.ToString() + StringPool.GetString(16911)).Replace(StringPool.GetString(495498), StringPool.GetString(495511)).Replace(StringPool.GetString(77018), StringPool.GetString(495524));

                // Either the filter marker is removed or the filter text is put in its place.
                if (filter == "")
                    Req = Req.Replace(StringPool.GetString(495531), "");
                else
                    Req = Req.Replace(StringPool.GetString(495560), filter);

                // The confirmation text shows the displayed names of both endpoints. For positive
                // types it also shows the ParamsMap entry whose key ends with the type number.
                msg = msg.Replace(StringPool.GetString(495577), mf.CompanyCombo.Text).Replace(StringPool.GetString(495592), mf.CompareCombo.Text);
                if (type > 0)
                    msg = msg.Replace(StringPool.GetString(495607), Globals.ParamsMap[StringPool.GetString(60348) + type.ToString()]);
                if (!Dialogs.AnswerYesNo(msg))
                    return;
                bool R = false;
                // A null connection means nothing has run yet, so returning here changes nothing.
                using (MercatorApi.MercatorSqlConnection cnx = new MercatorApi.MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (cnx.Connection == null) return;
                    // Commit happens only on success and rollback otherwise, so a failed transfer
                    // is not left half applied.
                    using (SqlTransaction trans = cnx.Connection.BeginTransaction())
                    {
                        using (SqlCommand cmd = new SqlCommand(Req, cnx.Connection, trans))
                        {
                            cmd.Parameters.AddWithValue(StringPool.GetString(355336), from).SqlDbType = SqlDbType.TinyInt;
                            cmd.Parameters.AddWithValue(StringPool.GetString(443017), to).SqlDbType = SqlDbType.TinyInt;
                            RennoRio.Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 6));
                            R = MercatorApi.Api.SqlExec(cmd);
                            if (R)
                                trans.Commit();
                            else
                                MercatorApi.Api.SafeRollback(trans);
                            // The wait window is cleared after either the commit or the rollback.
                            RennoRio.Wait.WaitStatic.WaitClear();
                        }
                    }
                }
                // Success is reported only after the connection has been disposed.
                if (R) Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
            }
        }

        public static void ClotDef()
        {
            // Every open booking form must close first. If CloseAllFormsByType returns false, the
            // close is abandoned.
            if (!_Divers.CloseAllFormsByType(typeof(BookingForm))) return;

            string Req = StringPool.GetString(495620);
            // The first batch returns at least three tables. Table 0 needs two or more rows, and
            // the first rows of tables 1 and 2 each carry an exercise number.
            DataSet DS = MercatorApi.Api.Zselect(Globals.RepDataValue, Req);
            if (DS == null) return;
            if (DS.Tables[0].Rows.Count < 2)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(496068), StringPool.GetString(496163), StringPool.GetString(496284)));
                return;
            }
            // Equal exercise numbers in tables 1 and 2 block the close with the same message as
            // too few rows.
            if (DS.Tables[1].Rows.Count > 0)
                if (DS.Tables[2].Rows.Count > 0)
                    if (Convert.ToInt32(DS.Tables[1].Rows[0][StringPool.GetString(74378)]) == Convert.ToInt32(DS.Tables[2].Rows[0][StringPool.GetString(74378)]))
                    { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(496068), StringPool.GetString(496163), StringPool.GetString(496284))); return; }
            // When rows are missing, the blocked number defaults to -1 and the value passed to the
            // exercise picker defaults to 0.
            int NoExerc20 = DS.Tables[2].Rows.Count > 0 ? Convert.ToInt32(DS.Tables[2].Rows[0][StringPool.GetString(74378)]) : -1;
            byte Provisoire = DS.Tables[1].Rows.Count > 0 ? Convert.ToByte(DS.Tables[1].Rows[0][StringPool.GetString(74378)]) : (byte)0;
            RennoRio._Dialogs.DialogAskComboRet dlg = Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(496399), StringPool.GetString(496478), StringPool.GetString(496587)), Provisoire);
            if (dlg == null) return;

            // Choosing the exercise read from table 2 is refused.
            if (dlg.NumericId == NoExerc20)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(496068), StringPool.GetString(496163), StringPool.GetString(496284)));
                return;
            }

            // If the user agrees, CloseExerciseChain runs first for the chosen exercise, and a
            // false result stops everything. Declining goes straight to the checks below.
            if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(496690), StringPool.GetString(496822), StringPool.GetString(496949)), dlg.Lib)))
            { if (!CloseExerciseChain(dlg.NumericId)) return; }

            Req = StringPool.GetString(497066);
            // The second batch takes the chosen exercise as a TinyInt parameter. Rows in either of
            // its first two tables block the close, each with its own message.
            DS = MercatorApi.Api.Zselect(Globals.RepDataValue, Req, new MercatorApi.MercatorSqlParam(StringPool.GetString(58931), dlg.NumericId, SqlDbType.TinyInt));
            if (DS == null) return;
            if (DS.Tables[0].Rows.Count > 0)
            { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(497382), StringPool.GetString(497445), StringPool.GetString(497508))); return; }
            if (DS.Tables[1].Rows.Count > 0)
            { Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(497609), StringPool.GetString(497692), StringPool.GetString(497769))); return; }
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(497840), StringPool.GetString(497937), StringPool.GetString(498022))))
                return;
            // The exercise number is appended as its decimal text to the pooled statement rather
            // than bound as a parameter.
            SqlCommand sqlCmd = new SqlCommand(StringPool.GetString(498121) + dlg.NumericId.ToString());
            try
            {
                // The completion message appears only when the statement reports success.
                if (MercatorApi.Api.SqlExec(Globals.RepDataValue, sqlCmd)) Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 14));
            }
            finally
            {
                if (sqlCmd != null) sqlCmd.Dispose();
            }
        }

        public static void ClotProv()
        {
            // The shared flag is cleared before the chain runs, so CloseExerciseChain(0) sees it
            // as false.
            exercisesFormNeeded = false;
            bool Ok = CloseExerciseChain(0);
        }
    }
}
