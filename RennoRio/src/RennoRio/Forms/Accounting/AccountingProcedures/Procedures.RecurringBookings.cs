/*
 * Builds recurring automation entries by repeating the operations of a chosen source journal over
 * a run of periods into a destination journal. GenerateRecurringBookings first gets a source
 * journal, two period choices and a destination journal through dialogs. One query then loads two
 * tables: operation rows (Tables[0]) and an ordered list of periods (Tables[1]). Periods are
 * numbered by position, and each operation is mapped to the ranks of its JOURNAL and NDEB periods.
 * Every period from the starting rank on is tested against every operation's step and frequency;
 * each matching pair reads an ID from a first command and runs a second command, all inside one
 * transaction. Afterwards the affected rows are shown in a history view.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using RennoRio.Wait;
using MercatorController;
using MercatorApi;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        public static void GenerateRecurringBookings()
        {
            // Open booking forms are closed first; if they cannot all be closed the method stops,
            // so nothing is generated while a booking form is open.
            if (!_Divers.CloseAllFormsByType(typeof(Booking.BookingForm)))
                return;
            string slib = _Divers.Iif_langue(Globals.Langue, "Journal d'origine", "Journal d'origine", "Journal d'origine");
            // r1 supplies both the source journal code, used as @JOURNAL when loading, and its
            // Type, which drives the destination filter below.
            RennoRio._Dialogs.DialogAskPieceRet r1 = Dialogs.AskJournal(slib, RennoRio._Dialogs.AskPieceEnum.C, 0, true, "");
            if (r1 is null)
                return;
            slib = _Divers.Iif_langue(Globals.Langue, "Type de récurrence", "Tipo de recurrencia", "Periodikum");
            // Two period choices come back: r2[0].Id later sets the first period rank to generate
            // (rdeb), and r2[1].Id is passed as @NDEB to the loading query; both Lib texts appear
            // in the confirmation message.
            RennoRio._Dialogs.DialogAskComboRet[] r2 = Dialogs.AskPeriods(slib, null, null, false, true);
            if (r2 is null)
                return;
            // nmod becomes 1 for a source of type 4, the journal's NMOD column for types up to 2,
            // and stays 0 otherwise; a non-zero value adds an NMOD condition to the destination
            // journal filter.
            int nmod = 0;
            if (r1.Type == 4)
                nmod = 1;
            else if (r1.Type <= 2)
                nmod = xFunctions.xLookUpInt("GL_JOURNAL", "NMOD", r1.Journal, "JOURNAL");
            slib = _Divers.Iif_langue(Globals.Langue, "Journal de destination", "Journal de destino", "Zieljournal");
            RennoRio._Dialogs.DialogAskPieceRet r3 = Dialogs.AskJournal(slib, RennoRio._Dialogs.AskPieceEnum.C, r1.Type, false, nmod != 0 ? "NMOD=" + nmod.ToString() + StringTable.StringPool.GetString(413422) : StringTable.StringPool.GetString(413386));
            if (r3 is null)
                return;
            // A non-empty DC value on the destination journal only triggers a warning; the user
            // may still continue.
            string sdc = xFunctions.xLookUpString("GL_JOURNAL", "DC", r3.Journal, "JOURNAL").TrimEnd();
            if (sdc != "")
            {
                if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue, "Attention, ce journal est de type {0}", "Cuidado, este diario es del tipo {0}", "Das ist Typ {0},"), sdc) + " " + _Divers.Iif_langue(Globals.Langue, "voulez-vous continuer?", "¿Desea continuar?", "fortfahren?")))
                    return;
            }
            string sq = string.Format(_Divers.Iif_langue(Globals.Langue, "Validez-vous la création d'automatismes de saisie dupliquant<br>les écritures du journal {0}", "Valida usted la creación de automatismos de entrada duplicación<br>las entradas del diario {0}", "Akzeptieren Sie die Schaffung Autoeingabe duplizieren<br>die Erfassung von {0} Journal"), r1.Journal) + r2[0].Lib + _Divers.Iif_langue(Globals.Langue, " mois<br> à partir du journal ", " meses<br> del diario ", " Monate<br> vor journal ") + r2[1].Lib + _Divers.Iif_langue(Globals.Langue, " vers le journal ", "", "") + r3.Journal.TrimEnd() + "<br><br>-";
            if (!Dialogs.AnswerYesNo(sq))
                return;
            string sql = StringTable.StringPool.GetString(414227);
            // The query must return two tables: Tables[0] holds operations (JOURNAL, NDEB, NFREQ,
            // NUNIF, OPERATION and writable RANG_MIN, RANG_MAX) and Tables[1] holds ordered
            // periods (JOURNAL, LIB, PROCHAIN, CPT and a writable RANG). A null result makes the
            // method return silently.
            DataSet ds = Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@JOURNAL", r1.Journal, SqlDbType.Char), new MercatorApi.MercatorSqlParam("@NDEB", r2[1].Id, SqlDbType.Char));
            if (ds is null)
                return;
            // Either table being empty means there is nothing to duplicate, so a stock message is
            // shown.
            if (ds.Tables[0].Rows.Count == 0 || ds.Tables[1].Rows.Count == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            int i = 1;
            DataRow[] r;
            // Ranks are the 1-based position of each period row in the order the query returned
            // them, so every later comparison depends on that ordering.
            foreach (DataRow dr in ds.Tables[1].Rows)
            {
                dr["RANG"] = i;
                i += 1;
            }
            // The chosen starting period must appear in the period list; its rank becomes rdeb,
            // the lower bound for generation.
            r = ds.Tables[1].Select(string.Format("JOURNAL='{0}'", r2[0].Id));
            if (r.Length == 0)
            {
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                return;
            }
            int rdeb = Convert.ToInt32(r[0]["RANG"]);
            // Each operation's JOURNAL and NDEB are translated into period ranks; when no period
            // matches, the column keeps whatever value the query returned.
            foreach (DataRow dr in ds.Tables[0].Rows)
            {
                r = ds.Tables[1].Select(string.Format("JOURNAL='{0}'", dr["JOURNAL"]));
                if (r.Length > 0)
                    dr["RANG_MIN"] = r[0]["RANG"];
                r = ds.Tables[1].Select(string.Format("JOURNAL='{0}'", dr["NDEB"]));
                if (r.Length > 0)
                    dr["RANG_MAX"] = r[0]["RANG"];
            }
            // The min/max trackers start at out-of-range sentinels so that the first generated row
            // replaces them; they bound the history query shown at the end.
            int napp = 0;
            long nidmin = 9999999999L;
            long nidmax = -9999999999;
            int nmopmin = 999;
            int nmopmax = 0;
            using (MercatorSqlConnection Cn = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (Cn.Connection is null)
                    return;
                // Every statement below runs on this one transaction, so a failure anywhere rolls
                // back all rows generated so far.
                using (SqlTransaction Tr = Cn.Connection.BeginTransaction())
                {
                    StringBuilder sb = new StringBuilder();
                    sb.AppendLine(StringTable.StringPool.GetString(415096));
                    sb.AppendLine(StringTable.StringPool.GetString(415250));
                    sb.AppendLine(StringTable.StringPool.GetString(415325));
                    sb.AppendLine("");
                    sb.AppendLine(StringTable.StringPool.GetString(415418));
                    sb.AppendLine(StringTable.StringPool.GetString(415582));
                    sb.AppendLine(StringTable.StringPool.GetString(415657));
                    sb.AppendLine(StringTable.StringPool.GetString(415827));
                    // With the GP option, the NCM_GL_AUTOMATION_ELEM_FK_NO_TEMPLATE constraint is
                    // set to NOCHECK in the same preparation batch, before any rows are written.
                    if (Globals.MercatorOptions.Contains("GP"))
                        sb.AppendLine("ALTER TABLE GL_AUTOMATION_ELEM NOCHECK CONSTRAINT NCM_GL_AUTOMATION_ELEM_FK_NO_TEMPLATE;");
                    using (SqlCommand CmdP = new SqlCommand(sb.ToString(), Cn.Connection, Tr))
                    {
                        // If the preparation batch fails, the transaction is rolled back before
                        // any generation starts.
                        if (!Api.SqlExec(CmdP))
                        {
                            Api.SafeRollback(Tr);
                            return;
                        }
                    }

                    // The bar is sized for every operation/period pair, but only pairs whose rank
                    // is at or after rdeb increment it, so it may stop short of full.
                    Progress.ProgressCreate(ds.Tables[0].Rows.Count * ds.Tables[1].Rows.Count);
                    foreach (DataRow dra in ds.Tables[1].Rows)
                    {
                        int rang = Convert.ToInt32(dra["RANG"]);
                        // Periods ranked before the chosen start are skipped entirely.
                        if (rang >= rdeb)
                        {
                            foreach (DataRow drj in ds.Tables[0].Rows)
                            {
                                Progress.ProgressIncrement(1);
                                int rmin = Convert.ToInt32(drj["RANG_MIN"]);
                                int rmax = Convert.ToInt32(drj["RANG_MAX"]);
                                int nfreq = Convert.ToInt32(drj["NFREQ"]);
                                int nunif = Convert.ToInt32(drj["NUNIF"]);
                                int toto;
                                // toto is the step in period ranks between two occurrences, chosen
                                // from NUNIF and the accounting periodicity. With periodicity 0,
                                // NUNIF values 1, 2 and 3 give 1, 2 and 4; otherwise NUNIF values
                                // 1 to 5 give 1, 2, 3, 6 and 12. Any other NUNIF reaches a
                                // continue, which skips this operation for the current period.
                                switch ((int)Globals.PeriodicityCptaValue)
                                {
                                    case 0:
                                        {
                                            switch (nunif)
                                            {
                                                case 1:
                                                    {
                                                        toto = 1;
                                                        break;
                                                    }

                                                case 2:
                                                    {
                                                        toto = 2;
                                                        break;
                                                    }

                                                case 3:
                                                    {
                                                        toto = 4;
                                                        break;
                                                    }

                                                default:
                                                    {
                                                        continue;
                                                    }
                                            }

                                            break;
                                        }

                                    default:
                                        {
                                            switch (nunif)
                                            {
                                                case 1:
                                                    {
                                                        toto = 1;
                                                        break;
                                                    }

                                                case 2:
                                                    {
                                                        toto = 2;
                                                        break;
                                                    }

                                                case 3:
                                                    {
                                                        toto = 3;
                                                        break;
                                                    }

                                                case 4:
                                                    {
                                                        toto = 6;
                                                        break;
                                                    }

                                                case 5:
                                                    {
                                                        toto = 12;
                                                        break;
                                                    }

                                                default:
                                                    {
                                                        continue;
                                                    }
                                            }

                                            break;
                                        }
                                }

                                // A period receives the operation when it lies on the step grid
                                // starting at RANG_MIN, within NFREQ occurrences, and after
                                // RANG_MAX. Example: rmin 3, toto 3 and nfreq 4 allow ranks 3, 6,
                                // 9 and 12; with rmax 5, only 6, 9 and 12 qualify.
                                if ((rang - rmin) % toto == 0
                                    && rang >= rmin
                                    && rang <= rmin + (nfreq - 1) * toto
                                    && rang > rmax)
                                {
                                    string sl = dra["LIB"].ToString() + "/" + drj["JOURNAL"] + "/" + drj["OPERATION"].ToString();
                                    WaitStatic.WaitWindow(sl);
                                    // The period's PROCHAIN date serves both as @DATE for the ID
                                    // query and as @DP for the second command.
                                    DateTime dpiece = Convert.ToDateTime(dra["PROCHAIN"]);
                                    // The command text is filled with the database name, the
                                    // fiscal year offset, and "11" or "101" depending on whether
                                    // the YP parameter equals a pooled value; its first row must
                                    // carry the ID read below.
                                    string sqlB = string.Format(StringTable.StringPool.GetString(416213),
                                                    Globals.DatabaseNameValue, Globals.FiscalYearOffset,
                                                    Globals.ParamsMap["YP"] == StringTable.StringPool.GetString(10951) ? "11" : "101");
                                    DataSet dsB;
                                    long l_id;
                                    using (SqlCommand CmdB = new SqlCommand(sqlB, Cn.Connection, Tr))
                                    {
                                        CmdB.Parameters.AddWithValue("@JOURNAL", r3.Journal).SqlDbType = SqlDbType.Char;
                                        SqlParameter DP = CmdB.Parameters.AddWithValue("@DATE", dpiece);
                                        dsB = Api.Zselect(Cn.Connection, CmdB);
                                        // On failure the transaction, progress bar and wait window
                                        // are all released here, because the normal cleanup after
                                        // the loops is never reached.
                                        if (dsB is null)
                                        {
                                            Api.SafeRollback(Tr);
                                            Progress.ProgressDestroy();
                                            WaitStatic.WaitClear();
                                            return;
                                        }

                                        l_id = Convert.ToInt64(dsB.Tables[0].Rows[0]["ID"]);
                                    }

                                    // napp counts generated pairs; it is incremented before the
                                    // command runs, but a failure returns without ever showing the
                                    // count.
                                    napp += 1;
                                    // The second command receives the source journal as @JOURNAL,
                                    // the operation's OPERATION value as @MONTANT, the destination
                                    // journal as @LIB, the ID just read, the period's CPT and its
                                    // date.
                                    using (SqlCommand CmdB = new SqlCommand(string.Format(StringTable.StringPool.GetString(416316), Globals.DatabaseNameValue) + StringTable.StringPool.GetString(416484), Cn.Connection, Tr))
                                    {
                                        CmdB.Parameters.AddWithValue("@JOURNAL", r1.Journal).SqlDbType = SqlDbType.Char;
                                        SqlParameter mon = CmdB.Parameters.AddWithValue("@MONTANT", drj["OPERATION"]);
                                        CmdB.Parameters.AddWithValue("@LIB", r3.Journal).SqlDbType = SqlDbType.Char;
                                        SqlParameter pid = CmdB.Parameters.AddWithValue("@ID", l_id);
                                        CmdB.Parameters.AddWithValue("@CPT", dra["CPT"]).SqlDbType = SqlDbType.Char;
                                        CmdB.Parameters.AddWithValue("@DP", dpiece);
                                        if (!Api.SqlExec(Cn, CmdB))
                                        {
                                            Api.SafeRollback(Tr);
                                            Progress.ProgressDestroy();
                                            WaitStatic.WaitClear();
                                            return;
                                        }
                                    }

                                    if (l_id < nidmin)
                                        nidmin = l_id;
                                    if (l_id > nidmax)
                                        nidmax = l_id;
                                    // NMOP comes from the first three characters of CPT with
                                    // leading spaces removed, converted by Api.ValSafeInt; CPT
                                    // must be at least three characters long, or Substring throws.
                                    int nmop = Api.ValSafeInt(dra["CPT"].ToString().Substring(0, 3).TrimStart());
                                    if (nmop < nmopmin)
                                        nmopmin = nmop;
                                    if (nmop > nmopmax)
                                        nmopmax = nmop;
                                }
                            }
                        }
                    }

                    // Commit happens only after every period and operation pair has been processed
                    // without a failed statement.
                    Tr.Commit();
                }
            }

            Progress.ProgressDestroy();
            WaitStatic.WaitClear();
            // The closing message reports napp, the number of period/operation pairs that were
            // generated.
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le traitement est achevé<br><br>", "El tratamiento se ha completado<br><br>", "Die Verarbeitung ist abgeschlossen<br><br>") + napp.ToString() + " opérations concernées");
            if (napp > 0)
            {
                // The history view is filtered to the destination journal and to the ID and NMOP
                // ranges seen during generation, with quotes in the journal code doubled for the
                // SQL literal; any existing rows that fall inside those bounds are listed as well.
                string sqi = "SELECT * FROM GL_AUTOMATION WHERE JOURNAL='" + r3.Journal.Replace("'", "''") + "' AND ID BETWEEN " + nidmin + " AND " + nidmax + " AND NMOP BETWEEN " + nmopmin + " AND " + nmopmax + StringTable.StringPool.GetString(417933);
                Globals.MainInstance.ShowHistWithReqSql("GL_AUTOMATION", sqi, false);
            }
        }
    }
}
