/*
 * Fills analytic-section fields on booking detail rows, resolves the accounting period for a date
 * into the footer row, and exposes the Save entry points. The string-id overloads of InsertAnaFull
 * and InsertAnaSimpl check the engine state, load the section row from the SIG table by id, trim
 * it, and hand it to their DataRow overloads. Those overloads raise a cancellable Before event,
 * then either copy the section id and label onto the line and raise the After event, or clear
 * those fields and fail. Each public call resets errorMessage and InsertFailed first, so
 * errorMessage only describes the most recent call.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using RennoRio.Interfaces;
using RennoRio.Sig;
using MercatorApi;
using RennoRio.Forms.Booking;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : IEngine, IDisposable
    {
        #region LIGNES_ANA

        /// <summary>
        /// Resolves a section id to its SIG row and copies it onto a per-plan analytic detail row
        /// through the DataRow overload; returns false with errorMessage set on any failure.
        /// </summary>
        public bool InsertAnaFull(string id_ana, DataRow dr_lignes_c_ana, int plan)
        {
            errorMessage = null;
            InsertFailed = false;
            
            #region Tests preliminaires
            
            // Every entry point in this file repeats this dataset check before touching any
            // tables, so a missing dataset or table yields a message instead of an exception.
            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = "Dataset non valide";
                return false;
            }
            // An engine whose IsClosed flag is set refuses the call and reports "EngineIsBusy".
            if (IsClosed)
            {
                errorMessage = "EngineIsBusy";
                return false;
            }

            // id_ana must not be null; an id made only of spaces counts as empty because it is
            // trimmed before the comparison.
            if (id_ana.TrimEnd() == "")
            {
                errorMessage = _Divers.Iif_langue(Globals.Langue, "NUMÉRO DE SECTION ANALYTIQUE non renseigné.", "NUMBER OF ANALYTIC SECTION not filled.", "NUMBER OF ANALYTIC SECTION not filled.");
                return false;
            }

            #endregion

            // When externalDb is set, a fixed field list is selected from that database's table;
            // otherwise the full trimmed field list of the analytic signature is used.
            DataSet dsSig = Api.Zselect(Globals.RepData, string.Format(@"Select {1} from {0}SIG where id_sig = @id_ana",
                                 externalDb, !string.IsNullOrEmpty(externalDb) ? StringTable.StringPool.GetString(5728) : _SigsStatic.SigByModule(_SigEnum.ANA).FieldsListForSelectRtrimNoBytes)
                                 , new MercatorSqlParam("@id_ana", id_ana, SqlDbType.Char, 10)
                                 );
            // Zselect signals a failed query by returning null, and the reason is then taken from
            // Api.GetLastError.
            if (dsSig == null)
            {
                errorMessage = Api.GetLastError();
                return false;
            }
            // An unknown id is reported with the trimmed id in quotes and a trailing line break,
            // so several messages can be joined one after another.
            if (dsSig.Tables[0].Rows.Count == 0)
            {
                errorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, "NUMÉRO DE SECTION ANALYTIQUE {0} non répertorié.", "NUMBER OF ANALYTIC SECTION {0} not listed.", "NUMBER OF ANALYTIC SECTION {0} not listed."),
                                              "'" + id_ana.Trim() + "'") + @" 
";
                return false;
            }
            // Trailing padding is stripped so that ID_SIG and LIB reach the line without blank
            // fill; only the first returned row is used.
            Api.TrimEndDataTable(dsSig.Tables[0]);
            return InsertAnaFull(dsSig.Tables[0].Rows[0], dr_lignes_c_ana, plan);
        }

        /// <summary>
        /// Index-based shortcut into LIGNES_C_ANA; an index outside the row collection throws
        /// instead of returning false.
        /// </summary>
        public bool InsertAnaFull(string id_ana, int rowIndexLigneAna, int plan)
        {
            return this.InsertAnaFull(id_ana, LIGNES_C_ANA.Rows[rowIndexLigneAna], plan);
        }

        /// <summary>
        /// Does the real work for a section row that is already loaded; a null dr_sig is handled
        /// like an unknown section and clears the line.
        /// </summary>
        public bool InsertAnaFull(DataRow dr_sig, DataRow dr_lignes_c_ana, int plan)
        {
            errorMessage = null;
            InsertFailed = false;

            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = "Dataset non valide";
                return false;
            }
            // Unlike the string overload, this one also requires the analytic detail table,
            // because the row it edits belongs to it.
            if (LIGNES_C_ANA == null)
            {
                errorMessage = "DataTable CPT_ZZZZZZZZZZ_C_DET_A non renseignée";
                return false;
            }


            if (dr_sig != null)
            {
                // Handlers may veto the insertion; a veto sets dr_sig to null so the clearing
                // branch below runs and the call returns false.
                BeforeInsertAnaFullEventArgs e = new BeforeInsertAnaFullEventArgs(dr_sig, dr_lignes_c_ana, plan);
                RaiseBeforeInsertAnaFull(e);
                if (e.CancelInsertAnaFull) dr_sig = null;
            }

            if (dr_sig != null)
            {
                // In the analytic detail row the plan is stored in its own NP column, whereas
                // InsertAnaSimpl encodes the plan in the column names instead.
                Api.SmartReplace(dr_lignes_c_ana, "NP", plan);
                Api.SmartReplace(dr_lignes_c_ana, "CCA", dr_sig["ID_SIG"]);
                Api.SmartReplace(dr_lignes_c_ana, "LIB", dr_sig["LIB"]);
                // The After event fires only once all three fields have been written, so handlers
                // see the finished row.
                RaiseAfterInsertAnaFull(dr_sig, dr_lignes_c_ana, plan);
                return true;
            }
            else
            {
                // Clearing CCA and LIB on failure keeps a previous section from staying on the
                // line after a rejected or cancelled insertion.
                Api.SmartReplace(dr_lignes_c_ana, "CCA", "");
                Api.SmartReplace(dr_lignes_c_ana, "LIB", "");
                errorMessage = "VOUS DEVEZ DÉFINIR UN COMPTE DE SECTION ANALYTIQUE VALIDE.";
                return false;
            }
        }
        /// <summary>
        /// Méthode d'insertion d'une section analytique dans une ligne
        /// </summary>
        /// <param name="id_ana">Section analytique</param>
        /// <param name="dr_lignes_c">Ligne de l'écriture</param>
        /// <param name="plan">plan</param>
        /// <returns>Renvoi True si aucune erreur</returns>
        public bool InsertAnaSimpl(string id_ana, DataRow dr_lignes_c, int plan)
        {
            errorMessage = null;
            InsertFailed = false;
            
            #region Tests preliminaires
            
            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = "Dataset non valide";
                return false;
            }
            if (IsClosed)
            {
                errorMessage = "EngineIsBusy";
                return false;
            }

            // Both detail tables must exist here, even though only the booking line in dr_lignes_c
            // is written.
            if (LIGNES_C == null)
            {
                errorMessage = "DataTable CPT_ZZZZZZZZZZ_C_DET non renseignée";
                return false;
            }
            if (LIGNES_C_ANA == null)
            {
                errorMessage = "DataTable CPT_ZZZZZZZZZZ_C_DET_A non renseignée";
                return false;
            }

            if (id_ana.TrimEnd() == "")
            {
                errorMessage = _Divers.Iif_langue(Globals.Langue, "NUMÉRO DE SECTION ANALYTIQUE non renseigné.", "NUMBER OF ANALYTIC SECTION not filled.", "NUMBER OF ANALYTIC SECTION not filled.");
                return false;
            }

            #endregion

            // Same lookup as in InsertAnaFull, but run against Globals.RepDataValue; an external
            // database, when set, prefixes the table name and fixes the selected field list.
            DataSet dsSig = Api.Zselect(Globals.RepDataValue, string.Format(@"Select {1} from {0}SIG where id_sig = @id_ana",
                                 externalDb, !string.IsNullOrEmpty(externalDb) ? StringTable.StringPool.GetString(5728) : _SigsStatic.SigByModule(_SigEnum.ANA).FieldsListForSelectRtrimNoBytes)
                                 , new MercatorSqlParam("@id_ana", id_ana, SqlDbType.Char, 10)
                                 );
            if (dsSig == null)
            {
                errorMessage = Api.GetLastError();
                return false;
            }
            if (dsSig.Tables[0].Rows.Count == 0)
            {
                errorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, "NUMÉRO DE SECTION ANALYTIQUE {0} non répertorié.", "NUMBER OF ANALYTIC SECTION {0} not listed.", "NUMBER OF ANALYTIC SECTION {0} not listed."),
                                              "'" + id_ana.Trim() + "'") + @" 
";
                return false;
            }
            Api.TrimEndDataTable(dsSig.Tables[0]);
            return InsertAnaSimpl(dsSig.Tables[0].Rows[0], dr_lignes_c, plan);
        }
        /// <summary>
        /// Méthode d'insertion d'une section analytique dans une ligne
        /// </summary>
        /// <param name="id_ana">Section analytique</param>
        /// <param name="rowIndexLigne">Index de la ligne de l'écriture</param>
        /// <param name="plan">plan</param>
        /// <returns>Renvoi True si aucune erreur</returns>
        public bool InsertAnaSimpl(string id_ana, int rowIndexLigne, int plan)
        {
            // Index-based shortcut into LIGNES_C rather than LIGNES_C_ANA.
            return this.InsertAnaSimpl(id_ana, LIGNES_C.Rows[rowIndexLigne], plan);
        }
        /// <summary>
        /// Méthode d'insertion d'une section analytique dans une ligne
        /// </summary>
        /// <param name="dr_sig">Section analytique</param>
        /// <param name="dr_lignes_c">Ligne de l'écriture</param>
        /// <param name="plan">plan</param>
        /// <returns>Renvoi True si aucune erreur</returns>
        public bool InsertAnaSimpl(DataRow dr_sig, DataRow dr_lignes_c, int plan)
        {
            errorMessage = null;
            InsertFailed = false;
            
            #region Tests preliminaires
            
            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = "Dataset non valide";
                return false;
            }
            if (IsClosed)
            {
                errorMessage = "EngineIsBusy";
                return false;
            }

            if (LIGNES_C == null)
            {
                errorMessage = "DataTable CPT_ZZZZZZZZZZ_C_DET non renseignée";
                return false;
            }
            if (LIGNES_C_ANA == null)
            {
                errorMessage = "DataTable CPT_ZZZZZZZZZZ_C_DET_A non renseignée";
                return false;
            }
            
            // The line itself says whether analytic entry is allowed on each plan; for plan 2 the
            // flag SAISIS_ANA2 is read. The check is skipped when dr_sig is null, so a null
            // section still reaches the clearing branch.
            if (dr_sig != null  &&  Convert.ToBoolean(dr_lignes_c["SAISIS_ANA" + plan]) == false)
            {
                //Table ANA non autorisée sur ce plan. 
                errorMessage = string.Format(_Divers.Iif_langue(Globals.Langue, "TABLE ANALYTIQUE non utilisable sur le plan {0}.",
                                                                      "ANALYTIC TABLE can't be used on plan {0}.",
                                                                      "ANALYTIC TABLE can't be used on plan {0}."), plan);
                return false;
            }
            #endregion

            if (dr_sig != null)
            {
                // The argument order here puts plan first, unlike BeforeInsertAnaFullEventArgs.
                BeforeInsertAnaSimplEventArgs e = new BeforeInsertAnaSimplEventArgs(plan, dr_sig, dr_lignes_c);
                RaiseBeforeInsertAnaSimpl(e);
                if (e.CancelInsertAnaSimpl) dr_sig = null;
            }

            if (dr_sig != null)
            {
                // Columns are suffixed by plan number, so plan 3 writes CCA3 and LIBA3 and leaves
                // the other plans' sections untouched.
                Api.SmartReplace(dr_lignes_c, "CCA" + plan.ToString(), dr_sig["ID_SIG"]);
                Api.SmartReplace(dr_lignes_c, "LIBA" + plan.ToString(), dr_sig["LIB"]);
                RaiseAfterInsertAnaSimpl(plan, dr_sig, dr_lignes_c);
                return true;
            }
            else
            {
                // Only the columns of the requested plan are cleared on failure.
                Api.SmartReplace(dr_lignes_c, "CCA" + plan.ToString(), "");
                Api.SmartReplace(dr_lignes_c, "LIBA" + plan.ToString(), "");
                errorMessage = "VOUS DEVEZ DÉFINIR UN COMPTE DE SECTION ANALYTIQUE VALIDE.";
                return false;
            }
        }

        #endregion

        #region "Methodes de lecture"


        /// <summary>
        /// Looks up the period row covering date and, when the lookup succeeds, writes its code,
        /// start date and state into PIEDS_C.
        /// </summary>
        public bool PeriodFromDate(System.DateTime date)
        {
            return this.PeriodFromDate(date, null, false);    
        }

        public bool PeriodFromDate(System.DateTime date, string forcedPeriod)
        {
            return this.PeriodFromDate(date, forcedPeriod, false);    
        }

        /// <summary>
        /// When doNoReturnLastPerIfNotFound is true, a date outside every period fails instead of
        /// falling back to an earlier period.
        /// </summary>
        public bool PeriodFromDate(System.DateTime date, string forcedPeriod, bool doNoReturnLastPerIfNotFound)
        {
            errorMessage = null;
            InsertFailed = false;
            #region Tests preliminaires
            if (Data == null || !Data.Tables.Contains(StringTable.StringPool.GetString(26596)) || !Data.Tables.Contains(StringTable.StringPool.GetString(26678)))
            {
                errorMessage = "Dataset non valide";
                return false;
            }
            if (IsClosed)
            {
                errorMessage = "EngineIsBusy";
                return false;
            }

            #endregion

            DataRow[] drs;

            if (!string.IsNullOrEmpty(forcedPeriod))
            {
                // A forced period code bypasses the date test entirely; single quotes are doubled
                // so the code is a valid literal inside the DataTable filter expression.
                drs = Accounting.lignesAnaSourceTable.Select(string.Format("ZZZZ = '{0}'", forcedPeriod.Replace("'", "''")));
            }
            else
            {
                // Both bounds are inclusive, so a date equal to date_min or date_max matches that
                // period.
                drs = Accounting.lignesAnaSourceTable.Select(string.Format("date_min <= {0} and {0} <= date_max", Api.DateTimeSelectString(date)));
            }
            // If periods overlap, the first matching row in table order wins.
            if (drs.Length > 0)
            {
                PIEDS_C["ZZZZ"] = drs[0]["zzzz"];
                PIEDS_C["CLO9D"] = drs[0]["date_min"];
                PIEDS_C["STA1"] = drs[0]["Etat"];
                return true;
            }
            else
            {

                // Fallback when nothing matches: unless doNoReturnLastPerIfNotFound is true, the
                // highest period code whose start precedes the requested date is used instead.
                if (Accounting.lignesAnaSourceTable.Rows.Count > 0 && !doNoReturnLastPerIfNotFound)
                {
                    // Takes the largest period code among periods starting strictly before date.
                    // With periods '01' and '02' and a date after the end of '02', '02' is chosen.
                    object obj = Accounting.lignesAnaSourceTable.Compute("Max(zzzz)", string.Format("date_min < {0}", Api.DateTimeSelectString(date)));
                    // Max returns DBNull when no period starts before the date, for example when
                    // the date precedes every period, and the call then fails.
                    if (obj != null && obj != DBNull.Value)
                    {
                        drs = Accounting.lignesAnaSourceTable.Select(string.Format("ZZZZ = '{0}'", obj));
                        if (drs.Length > 0)
                        {
                            PIEDS_C["ZZZZ"] = drs[0]["zzzz"];
                            PIEDS_C["CLO9D"] = drs[0]["date_min"];
                            PIEDS_C["STA1"] = drs[0]["Etat"];
                            return true;
                        }
                    }
                }
                // Reached when the forced or date lookup finds nothing and either the fallback is
                // disabled, the table is empty, or no period starts early enough.
                errorMessage = "Extension non trouvée.";
                return false;
            }
        }

        #endregion

        #region "Methodes de saisie"

        /// <summary>
        /// With no booking form attached, the save runs in save-only mode; with a form, forSaveOnly
        /// is false.
        /// </summary>
        public bool Save()
        {
            return ValidateAndSave(false, (BookingFormInstance == null), null, null, false);
        }
        public bool Save(bool forSaveOnly)
        {
            return ValidateAndSave(false, forSaveOnly, null, null, false);
        }
        /// <summary>
        /// Runs the save on a caller-supplied connection and transaction, wrapped for the Mercator
        /// API; committing or rolling back that transaction is left to the caller.
        /// </summary>
        public bool Save(SqlConnection sqlConnectionToUse, SqlTransaction transacToUse)
        {
            return ValidateAndSave(false, (BookingFormInstance == null), new MercatorSqlConnection(sqlConnectionToUse), transacToUse, false);
        }
        /// <summary>
        /// Same as above, but the caller chooses forSaveOnly instead of having it inferred from
        /// BookingFormInstance.
        /// </summary>
        public bool Save(bool forSaveOnly, SqlConnection sqlConnectionToUse, SqlTransaction transacToUse)
        {
            return ValidateAndSave(false, forSaveOnly, new MercatorSqlConnection(sqlConnectionToUse), transacToUse, false);
        }

        #endregion
    }
}
