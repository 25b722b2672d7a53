/*
 * Runs the result allocation for a chosen accounting period: it finds today's period (or the fixed
 * "moment" date), asks the user to confirm a period, then queries the database for a
 * prior-allocation flag and for step accounts that still carry an opening balance. When such an
 * account exists, the user must confirm twice before it is reset in a transaction that also
 * records it in the period parameters. It then asks for a journal, reads the result balance,
 * builds a four-line operation in a BookingEngine and opens it in a BookingForm. Every failed step
 * or refused dialog ends the method early.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio;
using RennoRio.Engine.Cpta;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Booking.BookingClasses;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        public static void Affectation()
        {
            // Retrouver l'exercice (exercice existant à la date du jour)
            DateTime fromDate =
                Globals.MomentFixedValue != DateTime.MinValue
                    ? Globals.MomentFixedValue.Date
                    : DateTime.Now.Date;
            // DataTable.Select with a "between" filter on the start and end columns; only the
            // first matching row is used, and with no match periodID stays null so the dialog gets
            // no period id.
            DataRow[] periodRows =
                Globals.CptaPeriodesTable.Select(string.Format("'{0}' between PIDATEDEB and PIDATEFIN", Api.DateTimeSelectString(fromDate)));
            string periodID = null;
            if (periodRows.Length > 0)
            {
                periodID = periodRows[0]["PIID"].ToString();
            }

            // Demander l'exercice pour l'éditeur (celui passé en paramètre)
            _Dialogs.DialogAskComboRet exercice = Dialogs.AskPeriod(_Divers.Iif_langue(Globals.Langue,
                "Exercice de l'éditeur :", "Publisher period:", "Exercice van uitgever : "), periodID, true);
            // A null answer means the user cancelled the period dialog.
            if (exercice == null)
            {
                return;
            }

            // Single quotes in the chosen id are doubled so it stays a valid literal in the Select
            // filter expression; the start date of the first match later becomes the operation
            // date.
            periodRows = Globals.CptaPeriodesTable.Select(string.Format("d_piid = '{0}'", exercice.Id.Replace("'", "''")));
            fromDate = Convert.ToDateTime(periodRows[0]["PIDATEDEB"]);

            // Récupérer d'abord les comptes d'étape qui sont NON à zéro ET non 'imputables'
            string sql = @"
SELECT *
FROM {T_CPTE}
WHERE (CPDEBITDEPART <> '0' OR CPCREDITDEPART <> '0') AND CPFLAGSIMPUTABLE = 0
";
            // Replaces every occurrence of one string-pool entry with another, then turns a line
            // break followed by four repeats of the second entry into a bare line break.
            sql = sql.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282))
                .Replace(Environment.NewLine + Api.Replicate(StringTable.StringPool.GetString(113282), 4), Environment.NewLine);

            // Both result tables below are read by position: table 0 carries the already-allocated
            // flag, table 1 the step accounts still holding a balance.
            DataSet ret = Api.Zselect(Globals.RepDataValue, sql, new MercatorSqlParam("@PIID", exercice.Id, SqlDbType.Char));
            if (ret == null)
            {
                return;
            }
            // Only the first row of table 0 is checked; a true flag stops the allocation before
            // anything is written.
            if (Convert.ToBoolean(ret.Tables[0].Rows[0]["AffecteDejaLePeriode"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Un affectation des résultats a déjà été réalisée sur cette période.",
                    "This period has already been allocated.",
                    "Een resultaatverwerving werd al uitgevoerd op deze periode."));
                return;
            }
            // Only the first listed account is shown and reset on each run, so with several such
            // accounts the operation has to be repeated, as the prompts ask.
            if (ret.Tables[1].Rows.Count > 0)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Des comptes d'étape doivent être mis à 0", "Some steps accounts are not set to 0", "Enkele tussencomptabiliteiten moeten gelijk aan 0 worden gesteld") +
                    Environment.NewLine + _Divers.Iif_langue(Globals.Langue,
                        "Recommencer l'opération ?", "Repeat this operation ?", "De operatie opnieuw uitvoeren?")))
                {
                    return;
                }

                // Afficher les comptes qui doivent être remis à zéro
                if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                    "Le compte d'étape {0} n'est pas à zéro. Recommencer l'opération ?",
                    "Step account {0} is not set to 0. Repeat this operation ?",
                    "De stapbalans {0} is niet gelijk aan 0. De operatie opnieuw uitvoeren?"),
                    ret.Tables[1].Rows[0]["CPCPTE"].ToString().TrimEnd() + " : " + ret.Tables[1].Rows[0]["CPLIBELLE"].ToString())))
                {
                    return;
                }
                // Les remettre à zéro
                using (MercatorSqlConnection conn = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (conn.Connection == null)
                    {
                        return;
                    }
                    // The reset and the parameter row share one transaction, so either both are
                    // saved or neither.
                    using (SqlTransaction trans = conn.Connection.BeginTransaction())
                    {
                        // The UPDATE zeroes the opening debit and credit only for a 'D' type,
                        // non-imputable account with that code; the INSERT stores the account code
                        // and label as a parameter of the period.
                        string sql2 = @"UPDATE {T_CPTE} 
SET CPDEBITDEPART = '0.00', CPCREDITDEPART = '0.00'
 WHERE CPFLAGSTYPECOMPTE = 'D' AND CPFLAGSIMPUTABLE = 0 AND CPCPTE = @p0
INSERT INTO {T_PERIODPARAM} (PIID, PAPARAM, PAVALUE) 
VALUES (@p1, @p2, @p3)";

                        using (SqlCommand comm = new SqlCommand(sql2, conn.Connection, trans))
                        {
                            comm.Parameters.AddWithValue("@p0", ret.Tables[1].Rows[0]["CPCPTE"].ToString());
                            // The period parameter is keyed by the first three characters of the
                            // chosen period id, not the full id.
                            comm.Parameters.AddWithValue("@p1", exercice.Id.Substring(0, 3));
                            comm.Parameters.AddWithValue("@p2", ret.Tables[1].Rows[0]["CPCPTE"].ToString());
                            comm.Parameters.AddWithValue("@p3", ret.Tables[1].Rows[0]["CPLIBELLE"].ToString());
                            // The temporary parameter setup must succeed before the batch runs;
                            // commit happens only when both calls return true.
                            if (Api.CreateSqlTmpParam(conn.Connection, trans) && Api.SqlExec(comm))
                            {
                                trans.Commit();
                            }
                            else
                            {
                                // Any failure rolls back and ends the whole allocation; on success
                                // the method goes on to ask for the journal.
                                Api.SafeRollback(trans);
                                return;
                            }
                        }
                    }
                }
            }

            // Choisir un journal d'affectation (choix entre les OD)
            _Dialogs.DialogAskPieceRet journal = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue,
                "Journal d'affectation :", "Appropriation journal:", "Allocatie dagboek:"),
                    _Dialogs.AskPieceEnum.C, 4, false, "CPTA.DAFF");
            // A null answer means no journal was chosen, so nothing is built.
            if (journal == null)
            {
                return;
            }

            // Déterminer les montants de résultats à affecter
            sql = @"
SELECT dbo.RSGetBalance(@DbName, @PIID, @CpteDebiteur, @CpteCrediteur, @DebitG) AS Solde, @DebitG as DebitG, @CreditG as CreditG
";


            // Solde comes from dbo.RSGetBalance for the chosen period, given the debit and credit
            // result accounts read from ParamsMap; row 0 of table 0 holds all three returned
            // values.
            DataSet retReports = Api.Zselect(Globals.RepDataValue, sql,
                new MercatorSqlParam("@DbName", Globals.DatabaseNameValue, SqlDbType.VarChar),
                new MercatorSqlParam("@PIID", exercice.Id, SqlDbType.Char),
                new MercatorSqlParam("@CpteDebiteur", Convert.ToString(Globals.ParamsMap["CPCPTE_RESULTAT_DEBITEUR"]), SqlDbType.VarChar),
                new MercatorSqlParam("@CpteCrediteur", Convert.ToString(Globals.ParamsMap["CPCPTE_RESULTAT_CREDITEUR"]), SqlDbType.VarChar));
            if (retReports == null)
            {
                return;
            }

            // Construire l'opération d'affectation et l'afficher via bookingform
            BookingEngine engine = BookingEngine.Open(4,
                journal.Journal, true, null, BookingEngine.ContextEnum.Affectation);
            // Open reports problems through errorMessage rather than by throwing, so it is checked
            // after each engine call that fills an account.
            if (!string.IsNullOrEmpty(engine.errorMessage))
            {
                Dialogs.Stop(engine.errorMessage);
                return;
            }
            // The operation is dated at the start of the chosen period, not at today's date.
            engine.PIEDS_C["PCDATEOPER"] = fromDate;

            engine.PeriodFromDate(fromDate, exercice.Id);
            SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);

            double solde = Convert.ToDouble(retReports.Tables[0].Rows[0]["Solde"]);

            double credit = Convert.ToDouble(retReports.Tables[0].Rows[0]["CreditG"]);

            // AppendLine returns the index of the new row in LIGNES_C, which the following
            // account, amount and side assignments target.
            int line = engine.AppendLine();
            // The sign of solde picks the account, and the amount is always stored as an absolute
            // value with the side carrying the sign.
            engine.InsertAccount(sig, Globals.ParamsMap[(solde >= 0) ? "CPCPTE_RESULTAT_DEBITEUR" : "CPCPTE_RESULTAT_CREDITEUR"].ToString(), engine.LIGNES_C.Rows[line]);
            if (!string.IsNullOrEmpty(engine.errorMessage))
            {
                Dialogs.Stop(engine.errorMessage);
                return;
            }
            engine.LIGNES_C.Rows[line]["LCMONTANT"] = Math.Abs(solde);
            engine.LIGNES_C.Rows[line]["LCSENSDH"] = (solde >= 0) ? "D" : "C";

            line = engine.AppendLine();
            engine.InsertAccount(sig, Globals.ParamsMap[(solde >= 0) ? "CPCPTE_RESULTAT_CREDITEUR" : "CPCPTE_RESULTAT_DEBITEUR"].ToString(), engine.LIGNES_C.Rows[line]);
            if (!string.IsNullOrEmpty(engine.errorMessage))
            {
                Dialogs.Stop(engine.errorMessage);
                return;
            }
            engine.LIGNES_C.Rows[line]["LCMONTANT"] = Math.Abs(solde);
            engine.LIGNES_C.Rows[line]["LCSENSDH"] = (solde >= 0) ? "C" : "D";

            line = engine.AppendLine();
            engine.InsertAccount(sig, Globals.ParamsMap[(solde + credit >= 0) ? "CPCPTE_RESULTAT_DEBITEUR" : "CPCPTE_RESULTAT_CREDITEUR"].ToString(), engine.LIGNES_C.Rows[line]);
            if (!string.IsNullOrEmpty(engine.errorMessage))
            {
                Dialogs.Stop(engine.errorMessage);
                return;
            }
            engine.LIGNES_C.Rows[line]["LCMONTANT"] = Math.Abs(solde + credit);
            engine.LIGNES_C.Rows[line]["LCSENSDH"] = (solde + credit >= 0) ? "D" : "C";

            line = engine.AppendLine();
            engine.InsertAccount(sig, Globals.ParamsMap[(solde + credit >= 0) ? "CPCPTE_RESULTAT_DEBITEUR" : "CPCPTE_RESULTAT_CREDITEUR"].ToString(), engine.LIGNES_C.Rows[line]);
            if (!string.IsNullOrEmpty(engine.errorMessage))
            {
                Dialogs.Stop(engine.errorMessage);
                return;
            }
            engine.LIGNES_C.Rows[line]["LCMONTANT"] = Math.Abs(solde + credit);
            engine.LIGNES_C.Rows[line]["LCSENSDH"] = (solde + credit >= 0) ? "C" : "D";


            // Called once after all four lines are filled, so the engine's totals take every line
            // into account.
            engine.UpdateAmounts();

            // The form title is a fixed prefix followed by the journal code. Show opens it with
            // Globals.iw as owner and does not wait for it to close.
            BookingForm bForm = new BookingForm("== Affectation"+journal.Journal, BookingFormMode.Normal, engine, null);
            bForm.Show(Globals.iw);
        }
    }
}
