/*
 * Saves the matching of the rows in matchTable. It counts the matchable rows and the rows whose
 * match was cleared (CHAMP_CLETTRAGE_N zero with HISTO_O_N set). It can warn about negative
 * amounts and block on an imbalance reported by a stored procedure. It then picks a match number
 * mfc and writes it to PIECETTES_C and PIEDS_C, and either reloads the grid or copies the result
 * into bookingEngine and closes with OK. Behaviour splits on bookingEngine: null means standalone
 * matching, non-null means the form edits line currentIndex of that engine.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using RennoRio._BaseClasses;
using Dialogs2;


namespace RennoRio.Forms.Booking
{
	public partial class BookingMatchingForm : BaseForm
	{
        /// <summary>
        /// Every early return leaves the form open. The PIECETTES_C update runs before the
        /// transaction is opened, so a later rollback does not undo it.
        /// </summary>
        void SaveBookingMatches(object sender, EventArgs e)
        {

        // Starts from null so that, when the total is already zero and no dialog is shown, the
        // code further down takes the "no dialog" paths (Pieces_T update and grid reload).
        dataContext = null;
            DialogResult dr = DialogResult.None;


            // Example: three rows, two with Lettrable true and one with CHAMP_CLETTRAGE_N 0 and
            // HISTO_O_N 5, give piecesLettrables 2 and piecesInLetters 1.
            int piecesLettrables=0;
            int piecesInLetters = 0;
            foreach (DataRow item in matchTable.Rows)
            {
                if (Convert.ToBoolean(item["Lettrable"])) piecesLettrables++;
                if (MercatorApi.Api.ConvertToInt64(item["CHAMP_CLETTRAGE_N"]) == 0 && MercatorApi.Api.ConvertToInt64(item["HISTO_O_N"]) != 0) piecesInLetters++;
            }

        // Both warning blocks run only when the parameter AVERTIR_PPOSI exists, equals "1", and no
        // bookingEngine is attached; a missing key skips them.
        if (Globals.ParamsMap.ContainsKey(@"AVERTIR_PPOSI"))
        {
            if ( Globals.ParamsMap["AVERTIR_PPOSI"] == "1" && bookingEngine == null)
            {
                // Montant < 0 is a DataTable filter expression evaluated on the in-memory rows,
                // not a database query.
                DataRow[] res = matchTable.Select(@"Montant < 0");
                if (res.Length > 0)
                {
                    StringBuilder sb = new StringBuilder(_Divers.Iif_langue(Globals.Langue,
                       @"Les lignes suivantes ont un montant négatif. Exécuter la fonction de postage pour réinitialiser les paiements anticipés à 0.", 
                       "Des piéces fournisseur ont un montant IC négatif. C'est un problème grave. Veuillez contacter Torlevik.",
                       "Дебетовано суммой интеркафе.Запустите функцию постинга для того, чтобы игнорировать минусовые авансы."));

                    foreach (DataRow row in res)
                    {
                        int pied=Convert.ToInt32(row["PIEDS_C.PIECE_N"]);
                        // Each "*" in CptaBasePict is replaced by "?" followed by pied stars, or
                        // removed when pied is 0. Example: picture "A*" with pied 3 gives "A?***".
                        string piece=Globals.CptaBasePict.Replace("*", pied==0?"":"?"+MercatorApi.Api.Replicate("*",pied));
                        sb.AppendFormat("\r\n" + piece + " {0} {1} {2}",
                                row["PIECE_C"],
                                row["PIECE_N"],
                                row["Montant"]);
                    }
                    Dialogs.Stop(sb.ToString());
                    // Answering No abandons the save before anything is written.
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Souhaitez-vous continuer ?",
                       "Ви хотите продовжити ?",
                       "You want to continue?")))
                        return;
                }
            }
        }

        if (Globals.ParamsMap.ContainsKey(@"AVERTIR_PPOSI"))
        {
            if (Globals.ParamsMap["AVERTIR_PPOSI"] == "1" && bookingEngine == null)
            {
                if (piecesInLetters > 0)
                {
                    // Uses the same cleared-match test as the piecesInLetters count, so only those
                    // rows are checked against the procedure.
                    foreach (DataRow row in matchTable.Rows)
                    {

                        if (Convert.ToInt64(row["CHAMP_CLETTRAGE_N"]) == 0 && Convert.ToInt64(row["HISTO_O_N"]) != 0)
                        {

                            // Runs _svpje with the row's piece key and expects a first table whose
                            // first row has a DESEQUILIBRE column.
                            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, @"_svpje " +
                                "@Type" + ",@piece_C" + ",@piece_N" + ",@client_c" +
                                ",@champClettrage_c" + ",@pied_c",
                                new MercatorSqlParam("@Type", row["TYPE"], SqlDbType.TinyInt),
                                new MercatorSqlParam("@piece_C", row["PIECE_C"], SqlDbType.Char),
                                new MercatorSqlParam("@piece_N", row["PIECE_N"]),
                                new MercatorSqlParam("@client_c", row["CLIENT_C"], SqlDbType.Char, 10),
                                new MercatorSqlParam("@champClettrage_c",row["CHAMP_CLETTRAGE_C"],SqlDbType.Char,10),
                                new MercatorSqlParam("@pied_c", row["PIED_C"], SqlDbType.Char, 10)
                                                                );

                            // A null or empty result ends the whole save silently, without a
                            // message.
                            if (ds == null || ds.Tables[0].Rows.Count == 0)
                                return;

                            // A single unbalanced piece forbids the save and shows that piece's
                            // label, code, number and amount.
                            if (Convert.ToBoolean(ds.Tables[0].Rows[0]["DESEQUILIBRE"]))
                            {
                                int pied = Convert.ToInt32(row["PIEDS_C.PIECE_N"]);
                                string piece = Globals.CptaBasePict.Replace("*", pied == 0 ? "" : "?" + MercatorApi.Api.Replicate("*", pied));
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Cette affectation est interdite : il faut d'abord résoudre le déséquilibre de la pièce ",
                                    "Це призначення заборонено: необхідно спочатку вирішити дисбаланс кімнати",
                                    "This allocationp is forbidden: we must solve first the balance of the coin "
                                    ) + String.Format("\r\n" + piece + " {0} {1} {2}",
                                    row["PIECE_C"],
                                    row["PIECE_N"],
                                    row["Montant"]));
                                return;
                            }

                        }
                    }
                }
            }
        }

        // mfc stays 0 when no row is matchable, and cleared rows are always written with 0 further
        // down.
        Int64 mfc = 0;
        if (piecesLettrables > 0)
        {
            // Sums the amounts of the matchable rows rounded to DEC_DEV_B decimals. Example:
            // 100.00 and -99.99 give 0.01, which is not zero, so the dialog opens.
            double dT = 0;
            foreach (DataRow item in matchTable.Rows)
                if (Convert.ToBoolean(item["Lettrable"])) dT += Convert.ToDouble(item["Montant"]);
            dT = Math.Round(dT, Globals.DEC_DEV_B);
            int sens = 1;
            if (dT != 0)
            {
                // The second argument is true only with an engine and a total that differs from
                // creditTotal; lettrageFromReequilibrage is passed only with an engine, otherwise
                // 0.
                using (BookingMatchingDialog f = new BookingMatchingDialog(dT, bookingEngine != null && dT != creditTotal, debitTotal, bookingEngine != null ? lettrageFromReequilibrage : 0L, "", bookingEngine, accountCode, currentIndex))
                {
                    DialogResult _dr = f.ShowDialog(this);
                    // Cancel aborts. Any other result is kept in dr, and the dialog's matchSet
                    // becomes dataContext.
                    if (f.DialogResult == DialogResult.Cancel) return;
                    dr = f.DialogResult;
                    dataContext = f.matchSet;
                }
            }
            // Collects the distinct absolute match numbers already on matchable rows; a row with 0
            // adds nothing.
            List<Int64> lstLettrage = new List<Int64>();
            foreach (DataRow item in matchTable.Rows)
            {
                if (Convert.ToBoolean(item["Lettrable"]))
                {
                    if (Convert.ToInt64(item["CHAMP_CLETTRAGE_N"]) != 0)
                    {
                        AbsoluteMatcher ff = new AbsoluteMatcher();
                        ff.TargetValue = Math.Abs(Convert.ToInt64(item["CHAMP_CLETTRAGE_N"]));
                        int _index = lstLettrage.FindIndex(ff.MatchesAbsolute);
                        if (_index == -1)
                            lstLettrage.Add(ff.TargetValue);
                    }
                }
            }

            // Exactly one existing number is reused. None or several fall back to the highest
            // CURRENCY_N in Currencies.
            if (lstLettrage.Count == 1)
            {
                mfc = lstLettrage[0];
            }
            else
            {
                DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, @"select max(Currencies.CURRENCY_N) as MAX_NUM from [" + Globals.DatabaseName + @"].Currencies");
                if (ds == null)
                    return;

                if (ds.Tables[0].Rows.Count == 0)
                {
                    Dialogs.Stop(@"Aucun numéro de Lettrage(Currency) n'est disponible. Vous devez en déclarer un.");
                    return;
                }

                mfc = Convert.ToInt64(ds.Tables[0].Rows[0]["MAX_NUM"]);
            }
            #region LETTRAGE_SQL
            // With sens at 1 this keeps the absolute value; a sens of 2 would negate it.
            mfc = Math.Abs(mfc) * (sens == 2 ? -1 : 1);

            if (dataContext != null)
            {
                // Stamps the chosen number on every row of the dialog's table.
                foreach (DataRow row in dataContext.Table.Rows)
                {
                    row["CHAMP_CLETTRAGE_N"] = mfc;
                }
            }
            #endregion
        }

        string sSQL;
        // The two variants differ only in the currency tests: equal to @qDATABASE_B without an
        // engine, different from it with one.
        if (bookingEngine==null) sSQL = @" 
Update PIECETTES_C
    set PIECETTES_C.CHAMP_CLETTRAGE_N = @CHAMP_CLETTRAGE_N,
    PIECETTES_C.DTF = GetDate()
    from Tiers_c TIERS, Pieces_T PIECES, PIECETTES_C PIECETTE
    where ((PIECETTE.PIECE_C = PIECES.PIECE_C)
      and(PIECETTE.CLIENT_C = PIECES.CLIENT_C)
      and(PIECETTE.PIECE_N = PIECES.PIECE_N)
      and(TIERS.CLIENT_C = PIECES.CLIENT_C)
      and(TIERS.CDEVISE_N = @qDATABASE_B)
      and(PIECES.DEVISE_N = @qDATABASE_B) 
      and(TIERS.DEVISE1_N=@qDATABASE_B)
    )
";
            else sSQL = @" 
Update PIECETTES_C
    set PIECETTES_C.CHAMP_CLETTRAGE_N = @CHAMP_CLETTRAGE_N,
    PIECETTES_C.DTF = GetDate()
    from Tiers_c TIERS, Pieces_T PIECES, PIECETTES_C PIECETTE
    where ((PIECETTE.PIECE_C = PIECES.PIECE_C)
      and(PIECETTE.CLIENT_C = PIECES.CLIENT_C)
      and(PIECETTE.PIECE_N = PIECES.PIECE_N)
      and(TIERS.CLIENT_C = PIECES.CLIENT_C)
      and(TIERS.CDEVISE_N <> @qDATABASE_B)
      and(PIECES.DEVISE_N = @qDATABASE_B) 
      and(TIERS.DEVISE1_N<>@qDATABASE_B)
    )
";

                        // Runs on its own through Globals.RepData, outside the transaction below;
                        // a failure aborts before any PIEDS_C row changes.
                        using (SqlCommand cmd = new SqlCommand(sSQL))
                        {
                            cmd.Parameters.AddWithValue("@qDATABASE_B", Globals.SpIdValue);
                            cmd.Parameters.AddWithValue("@CHAMP_CLETTRAGE_N", accountCode).SqlDbType = SqlDbType.VarChar;

                            if (!MercatorApi.Api.SqlExec(Globals.RepData, cmd)) return;
                        }
                // The per-row PIEDS_C update matches one piece by PIECE_C, PIECE_N, CLIENT_C and
                // HISTO_O_N.
                sSQL=@"
Update PIED
    set PIED.CHAMP_CLETTRAGE_N = @CHAMP_CLETTRAGE_C,
    PIED.DTF = GetDate()
    from Tiers_c TIERS, Pieces_T PIECES, PIEDS_C PIED
    where((pied.PIECE_C=pieces.PIECE_C)
      and(pied.CLIENT_C=pieces.CLIENT_C)
      and(PIED.PIECE_N = PIECES.PIECE_N)
      and(TIERS.CLIENT_C=PIECES.CLIENT_C)
      and(PIED.PIECE_C=@piece_C)
      and(PIED.PIECE_N=@piece_N)
      and(PIED.CLIENT_C=@client_c)
      and(PIED.HISTO_O_N=@HISTO_O_N))
";

            using (MercatorSqlConnection cox = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (cox.Connection == null)
                    return;

            // All PIEDS_C updates and the Pieces_T update share ts. Any failed statement rolls
            // everything back and returns.
            using (SqlTransaction ts = cox.Connection.BeginTransaction())
            {
                foreach (DataRow row in matchTable.Rows)
                {
                    bool bLettrable = Convert.ToBoolean(row["Lettrable"]);
                    Int64 npial0 = Convert.ToInt64(row["CHAMP_CLETTRAGE_N"]);
                    Int64 ho_n = Convert.ToInt64(row["HISTO_O_N"]);

                    // Only matchable rows and cleared-match rows are written; other rows keep
                    // their database value.
                    if (bLettrable || (npial0 == 0 && ho_n != 0))
                    {
                        using (SqlCommand cmd = new SqlCommand(sSQL, cox.Connection, ts))
                        {
                            cmd.Parameters.AddWithValue("@qDATABASE_B", Globals.SpIdValue);
                            cmd.Parameters.AddWithValue("@CHAMP_CLETTRAGE_N", accountCode).SqlDbType = SqlDbType.VarChar;
                            cmd.Parameters.AddWithValue("@piece_C", row["PIECE_C"]).SqlDbType = SqlDbType.Char;
                            cmd.Parameters.AddWithValue("@piece_N", row["PIECE_N"]);
                            cmd.Parameters.AddWithValue("@client_c", row["CLIENT_C"]).SqlDbType = SqlDbType.Char;

                            SqlParameterCollection cp = cmd.Parameters;
                            // Example: a row with npial0 0 and ho_n 5 is written with 0, while a
                            // matchable row with npial0 7 gets mfc.
                            cp.AddWithValue("@CHAMP_CLETTRAGE_C", npial0 == 0 && ho_n != 0 ? 0L : mfc);

                            SqlParameter cpwp = cmd.Parameters.AddWithValue("@HISTO_O_N", row["HISTO_O_N"]);

                            if (!MercatorApi.Api.SqlExec(cmd))
                            {
                                MercatorApi.Api.SafeRollback(ts);
                                return;
                            }
                        }

                        int qpiedc = Convert.ToInt32(row["TYPE"]);
                        string qfacturec = row["PIECE_C"].ToString();
                        Int64 qpiecen = Convert.ToInt64(row["PIECE_N"]);
                        // Mirrors a cleared match into the engine's in-memory line whose HISTO_N
                        // equals the row's HISTO_O_N. This happens only when the engine's PIEDS_C
                        // has the same TYPE, PIECE_C and PIECE_N as the row.
                        if (npial0 == 0 && ho_n != 0 && bookingEngine != null)
                        {
                            if (Convert.ToInt32(bookingEngine.PIEDS_C["TYPE"]) == qpiedc)
                            if (bookingEngine.PIEDS_C["PIECE_C"].ToString() == qfacturec)
                            if (Convert.ToInt64(bookingEngine.PIEDS_C["PIECE_N"]) == qpiecen)
                            {
                                DataRow[] qlignes = bookingEngine.LIGNES_C.Select(string.Format("HISTO_N={0}", row["HISTO_O_N"]));
                                if (qlignes.Length > 0)
                                {
                                    // IsInitialized is left false afterwards, whatever it was
                                    // before.
                                    bookingEngine.IsInitialized = true;
                                    qlignes[0]["CHAMP_CLETTRAGE_N"] = 0;
                                    bookingEngine.IsInitialized = false;
                                }
                            }
                        }
                    }
                }
                if (bookingEngine == null)
                {
                    // Pieces_T is updated only in standalone mode, and only when no dialog was
                    // shown or it returned Yes.
                    if (dataContext == null || dr == DialogResult.Yes)
                    {
                        string ssql1 = @"
update [" + Globals.DatabaseName + @"].Pieces_T 
    set Pieces_T.CHAMP_CLETTRAGE_N=@CHAMP_CLETTRAGE_N,
    Pieces_t.DTF=GetDate() 
    from [" + Globals.DatabaseName + @"].Tiers_c TIERS
    where Pieces_T.CHAMP_CLETTRAGE_N<>@CHAMP_CLETTRAGE_N
    and TIERS.CLIENT_C=Pieces_T.CLIENT_C
    and TIERS.CDEVISE_N=@qDATABASE_B";

                        using (SqlCommand cmd = new SqlCommand(ssql1, cox.Connection, ts))
                        {
                            cmd.Parameters.AddWithValue("@qDATABASE_B", Globals.SpIdValue);
                            cmd.Parameters.AddWithValue("@CHAMP_CLETTRAGE_N", accountCode);
                            if (!MercatorApi.Api.SqlExec(cmd))
                            {
                                MercatorApi.Api.SafeRollback(ts);
                                return;
                            }
                        }
                    }
                }
                ts.Commit();
            }
            }

        // In that same standalone case the grid is cleared and reloaded with LoadMatches(true),
        // and the form stays open.
        if (bookingEngine == null)
        {
            if (dataContext == null || dr == DialogResult.Yes)
            {
                this.gridView.CurrentCell = null;
                matchTable.Rows.Clear();

                LoadMatches(true);
                return;
            }
        }
        // Copies the amount of the first matchable row into the engine line; drsf must hold at
        // least one row. Type 3 keeps the sign. Other types store the absolute value with sens_c
        // "C" if positive, else "D": -50 gives 50 and "D".
        if (computeTotals)
        {
            DataRow[] drsf = matchTable.Select("Lettrable=1");
            if (bookingEngine.Type == 3)
            {
                bookingEngine.LIGNES_C.Rows[currentIndex][@"montant"] = drsf[0][@"montant"];
            }
            else
            {
                bookingEngine.LIGNES_C.Rows[currentIndex][@"montant"] = Math.Abs(Convert.ToDouble(drsf[0][@"montant"]));
                bookingEngine.LIGNES_C.Rows[currentIndex][@"sens_c"] = ((Convert.ToDouble(drsf[0][@"montant"])) > 0 ? "C" : "D");
            }
        }
        if (bookingEngine != null)
        {
            // Finds the matchTable row for the engine's piece and the current line's client;
            // myRow[0] assumes such a row exists.
            DataRow[] myRow = matchTable.Select(
            string.Format(@"TYPE={0} and PIECE_C='{1}' and PIECE_N={2} and CLIENT_C='{3}'",
                bookingEngine.PIEDS_C["TYPE"],
                bookingEngine.PIEDS_C["PIECE_C"],
                bookingEngine.PIEDS_C["PIECE_N"],
                bookingEngine.LIGNES_C.Rows[currentIndex]["CLIENT_C"]));
            if (Convert.ToInt64(myRow[0]["CHAMP_CLETTRAGE_N"]) == 0 && Convert.ToInt64(myRow[0]["HISTO_O_N"]) != 0)
            {
                bookingEngine.LIGNES_C.Rows[currentIndex]["CHAMP_CLETTRAGE_N"] = 0;
            }
            else
            {
                // Example: mfc 42 with dr Yes stores -42; any other dialog result stores 42.
                bookingEngine.LIGNES_C.Rows[currentIndex]["CHAMP_CLETTRAGE_N"] = mfc * (dr == DialogResult.Yes ? -1 : 1);
            }
            if (dr == DialogResult.Yes)
            {
                dataContext = null;
            }
        }
        // Closing with OK tells the caller the matching was saved.
        this.DialogResult = DialogResult.OK;
        this.Close();
        }
    }
}
