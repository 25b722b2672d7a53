/*
 * Reads and writes multi-dossier links and scheduled reminder actions in a Mercator database, and
 * reports the outcome as text instead of throwing. The write methods share one convention: they
 * return "[ok]" on success, or else the connection error or exception message. ProcessFiduAction
 * drives the reminder flow. It splits Globals.MultiDossiersIdentValue into a module (its first 10
 * characters) and a dossier id (its last 10), fetches the action text through GetFiduActionForSig,
 * asks the user, computes the next date and writes it through UpdateFiduActionForSig.
 * ProcessFiduAction parses the text that GetFiduAction builds, so both must agree on its layout
 * and markers.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using MercatorController;
using MercatorTunnel;
using MercatorHtml;
using RennoRio;
namespace RennoRio
{
    public static class MultiStatic
    {
        //Fonction pour récupérer le XML de la liste des multi-dossiers
        public static string GetMultiDossiers(string path)
        {
            DataSet rw = MercatorApi.Api.Zselect(path, ApiSqlCmd.MULTIDOSSIER_DOSSIER_GET);
            // A null dataset is the failure case here, and it yields an empty string rather than
            // empty XML.
            if (rw == null)
            {
                return "";
            }
            else
            {
                //Génération du XML à partir du rw !
                using (System.IO.StringWriter sw = new System.IO.StringWriter())
                {
                    // WriteSchema puts the table schema in front of the rows so a reader can
                    // rebuild the column types; only the first table of the dataset is written.
                    rw.Tables[0].WriteXml(sw, XmlWriteMode.WriteSchema);
                    return sw.ToString();
                }
            }

        }

        /*
        * fonction update multidossiers
        * pour Faire la suppression ou l'ajout d'un new dossier a un module 
        * 
        * */
        public static string UpdateMultiDossiersSig(string path, string module, string id_sig, string id_old_dossier, string id_new_dossier)
        {
            string LR = ApiSqlCmd.UPDATE_MULTIDOSSIER;
            MercatorSqlConnection SqlConn = new MercatorSqlConnection(path);

            // When no connection could be opened, the connection's last error text is returned in
            // place of "[ok]", so callers must compare the result with "[ok]".
            if (SqlConn.Connection == null)
            {
                
                return SqlConn.LastError;
            }
            
            // Stays "[ok]" unless ExecuteNonQuery throws, in which case it holds the exception
            // message.
            string rError = "[ok]";
            using (SqlCommand SqlCmd = new SqlCommand(LR,
                    SqlConn.Connection))
            {
                #region parameters internes
                SqlCmd.CommandTimeout = Globals.SqlTimeoutSeconds;
                // Each value is sent as a 10-wide char parameter, which matches the PadRight(10)
                // applied to module names by the typed variants.
                SqlParameter parMODULE = SqlCmd.Parameters.Add(ApiSqlCmd.PAR_MODULE, SqlDbType.Char, 10);
                SqlCmd.Parameters[ApiSqlCmd.PAR_MODULE].Value = module;

                SqlParameter parID_DOSSIER_SIG = SqlCmd.Parameters.Add(ApiSqlCmd.PAR_ID_DOSSIER_SIG, SqlDbType.Char, 10);
                SqlCmd.Parameters[ApiSqlCmd.PAR_ID_DOSSIER_SIG].Value = id_sig;

                SqlParameter parNEW_DOSSIER = SqlCmd.Parameters.Add(ApiSqlCmd.PAR_NEW_DOSSIER, SqlDbType.Char, 10);
                SqlCmd.Parameters[ApiSqlCmd.PAR_NEW_DOSSIER].Value = id_new_dossier;

                SqlParameter parOLD_DOSSIER = SqlCmd.Parameters.Add(ApiSqlCmd.PAR_OLD_DOSSIER, SqlDbType.Char, 10);
                SqlCmd.Parameters[ApiSqlCmd.PAR_OLD_DOSSIER].Value = id_old_dossier;
                #endregion

                try
                {
                    SqlCmd.ExecuteNonQuery();
                }
                catch (SqlException exc)
                {
                    rError = exc.Message;
                }
                catch (Exception exc)
                {
                    rError = exc.Message;
                }
            }
            // Reached on both success and error, because the catches store the message instead of
            // rethrowing.
            SqlConn.Connection.Close();
            SqlConn.Connection.Dispose();
            return rError;
        }



        //Variante typée : convertit le module, le type d'action et la langue en texte
        internal static string GetFiduActionForSig(string RepData, Sig._SigEnum SigAct, string id_sig, FiduActionTypes fidu, ApiLangues langue)
        {
            // PadRight(10) widens the enum name to 10 characters, so a 4-letter name gets 6
            // trailing spaces and lines up with the 10-character module split used in
            // ProcessFiduAction.
            return MultiStatic.GetFiduAction(RepData, SigAct.ToString().PadRight(10), id_sig, fidu.ToString().PadRight(10), langue.ToString());
        }

        //Détermine l'action planifiée de rappel liée au sig
        public static string GetFiduAction(string RepData, string module, string id_sig, string fidu, string langue)
        {
            // The module text is concatenated into the table and column names, and its first
            // character into the action id column, so module must be non-empty; only id_sig and
            // fidu are passed as parameters.
            string SQL = ApiSqlCmd.TABLE_C726_SELECT_CLAUSE + module + ApiSqlCmd.TABLE_C726_WHERE_CLAUSE + module +
                ApiSqlCmd.ID_C71x_ACTION + module.Substring(0, 1) + ApiSqlCmd.MEMO_C726_AND + ApiSqlCmd.ID_FIDU_ACTION;

            DataSet rw = MercatorApi.Api.Zselect(RepData, SQL,
                new MercatorSqlParam(ApiSqlCmd.PAR_ID_DOSSIER_SIG, id_sig, SqlDbType.Char),
                new MercatorSqlParam("?fidu", fidu, SqlDbType.Char));

            // Both no dataset and no matching row give "", which ProcessFiduAction reads as
            // nothing to propose.
            if (rw == null)
            {
                return "";
            }
            else if (rw.Tables[0].Rows.Count == 0)
            {
                return "";
            }
            else
            {
                // Only the first row is used, even if the query returns several.
                string txt = rw.Tables[0].Rows[0]["datePrevue"].ToString();
                // Keeps all but the last three characters of the date text, so a 19-character
                // value becomes 16.
                txt = txt.Substring(0, txt.Length - 3);

                // Layout: title, separator, name, separator, language-specific label, date, then
                // the French "rappel" marker, contact mode, French "au" marker and planned
                // message. The French markers are used for every language because
                // ProcessFiduAction splits on exactly those markers, and it reads the final
                // character of the message as the delay code.
                string txt2 = rw.Tables[0].Rows[0][ApiSqlCmd.ALIAS_C101_TITRE].ToString().Trim() + ApiSqlCmd.SQL_SEPAR +
                rw.Tables[0].Rows[0][ApiSqlCmd.ALIAS_C106_NOM].ToString().Trim() + ApiSqlCmd.SQL_SEPAR +
                _Divers.Iif_langue(langue, FiduActionText.FiduName_FR, FiduActionText.FiduName_DE, FiduActionText.FiduName_EN) +
                txt + FiduActionText.FiduNameRappelle_FR + rw.Tables[0].Rows[0]["modeContact"].ToString() +
                FiduActionText.FiduNameAu_FR + rw.Tables[0].Rows[0]["messagePrevu"].ToString();


                return txt2;
            }
        }

        //Variante typée : convertit le module en texte
        internal static string UpdateFiduActionForSig(string RepData, string id, Sig._SigEnum SigAct, string id_sig, DateTime new_moment_1)
        {
            return MultiStatic.UpdateFiduAction(RepData, id, SigAct.ToString().PadRight(10), id_sig, new_moment_1);
        }

        public static string UpdateFiduAction(string RepData, string id, string module, string id_sig, DateTime new_moment_1)
        {
            // One connection serves both the column read and the write, and every exit after it
            // exists closes and disposes it.
            MercatorSqlConnection SqlConn = new MercatorSqlConnection(RepData);
            if (SqlConn.Connection == null)
            {
                return SqlConn.LastError;
            }

            string SQL_MOMENT = ApiSqlCmd.SELECT_MOMENT;
            // Each returned row is expected to give a column name in its "nom" field, and those
            // rows drive both column lists built below.
            DataSet rw = MercatorApi.Api.Zselect(SqlConn, SQL_MOMENT);
            if (rw == null)
            {
                SqlConn.Connection.Close();
                SqlConn.Connection.Dispose();
                return "Impossible d'obtenir le moment sur le serveur...";
            }

            if (rw.Tables[0].Rows.Count == 0)
            {
                SqlConn.Connection.Close();
                SqlConn.Connection.Dispose();
                return "Impossible d'obtenir le moment sur le serveur...(table vide)";
            }

            string id_user = MercatorApi.Api.Ident();

            /*
             * Indicage du SQL pour mettre à jour les champs
             */
            StringBuilder intro = new StringBuilder();
            // The command always starts with the log insert; when new_moment_1 is the 1900-01-01
            // sentinel, nothing else is appended and only that part runs.
            intro.Append(ApiSqlCmd.INSERT_LOG_EDIT);

            if (new_moment_1 != new DateTime(1900, 1, 1))
            {
                intro.Append(ApiSqlCmd.ADD_FIELDS_2);
                foreach (DataRow RR in rw.Tables[0].Rows)
                {
                    // First list: every column name, each followed by the separator text.
                    intro.Append(RR["nom"].ToString() + ApiSqlCmd.UPDATE_MEMO_C06);
                }

                // Drops the last two characters, the tail of the separator left after the final
                // column.
                intro.Remove(intro.Length - 2, 2);
                intro.Append(ApiSqlCmd.ADD_BASE_REQ1);

                // Second list, in the same row order, so the nth value lines up with the nth
                // column. Most columns copy their own value, but MEMO_C726 gets the literal
                // 'DateF' and the three epoch/order columns get the new moment.
                foreach (DataRow RR in rw.Tables[0].Rows)
                {
                    string sNom = RR["nom"].ToString();
                    if (sNom.ToUpper() == "ID_C726")
                    {
                        intro.Append(Dialogs2.StringPool.GetString(2291877));
                    }
                    else if (sNom.ToLower() == "ident_c160")
                    {
                        intro.Append(Dialogs2.StringPool.GetString(2291908));
                    }
                    else if (sNom.ToUpper() == "MEMO_C726")
                    {
                        intro.Append("'DateF' , ");
                    }
                    else if (sNom.ToUpper() == "N_EPOCH_C726")
                    {
                        intro.Append("?n_moment_1 , ");
                    }
                    else if (sNom.ToUpper() == "N_ORDRE_EX")
                    {
                        intro.Append("?n_moment_1 , ");
                    }
                    else if (sNom.ToUpper() == "N_ORDRE_CORR")
                    {
                        intro.Append("?n_moment_1 , ");
                    }
                    else if (sNom.ToUpper() == Dialogs2.StringPool.GetString(115179))
                    {
                        intro.Append(Dialogs2.StringPool.GetString(2291957));
                    }
                    else if (sNom.ToUpper() == Dialogs2.StringPool.GetString(115194))
                    {
                        intro.Append(Dialogs2.StringPool.GetString(2291966));
                    }
                    else if (sNom.ToUpper() == Dialogs2.StringPool.GetString(115209))
                    {
                        intro.Append(Dialogs2.StringPool.GetString(2291977));
                    }
                    else
                    {
                        intro.Append(RR["nom"].ToString() + ApiSqlCmd.UPDATE_MEMO_C06);
                    }
                }

                intro.Remove(intro.Length - 2, 2);
                intro.Append(ApiSqlCmd.ADD_BASE_REQ2);

                // The date update text follows the copy statement, inside the same command.
                intro.Append(ApiSqlCmd.UPDATE_DATE);
            }

            using (SqlCommand SqlCmd = new SqlCommand(intro.ToString(), SqlConn.Connection))
            {
                SqlCmd.CommandTimeout = Globals.SqlTimeoutSeconds;

                // All five parameters are added whether or not the copy section was built.
                SqlParameter par2 = SqlCmd.Parameters.Add(new SqlParameter(ApiSqlCmd.PAR_ID_C710_x_048, SqlDbType.Char, 10));
                SqlCmd.Parameters[ApiSqlCmd.PAR_ID_C710_x_048].Value = id;

                SqlParameter par3 = SqlCmd.Parameters.Add(new SqlParameter(ApiSqlCmd.PAR_MODULE, SqlDbType.Char, 10));
                SqlCmd.Parameters[ApiSqlCmd.PAR_MODULE].Value = module;

                SqlParameter par4 = SqlCmd.Parameters.Add(new SqlParameter(ApiSqlCmd.PAR_ID_DOSSIER_SIG, SqlDbType.Char, 10));
                SqlCmd.Parameters[ApiSqlCmd.PAR_ID_DOSSIER_SIG].Value = id_sig;

                SqlParameter par5 = SqlCmd.Parameters.Add(new SqlParameter(ApiSqlCmd.PAR_N_MOMENT_1, SqlDbType.DateTime));
                SqlCmd.Parameters[ApiSqlCmd.PAR_N_MOMENT_1].Value = new_moment_1;

                SqlParameter par6 = SqlCmd.Parameters.Add(new SqlParameter(ApiSqlCmd.PAR_ID_USER, SqlDbType.Char, 10));
                SqlCmd.Parameters[ApiSqlCmd.PAR_ID_USER].Value = id_user;

                string sRetour;
                try
                {
                    // Success returns "[ok]" from inside the try; the finally still closes the
                    // connection on both success and failure.
                    SqlCmd.ExecuteNonQuery();
                    return "[ok]";
                }
                catch (SqlException exc)
                {
                    sRetour = exc.Message;
                }
                catch (Exception exc)
                {
                    sRetour = exc.Message;
                }
                finally
                {
                    SqlConn.Connection.Close();
                    SqlConn.Connection.Dispose();
                }

                return sRetour;
            }
        }

        /*
         * Réaffichage de la fidu action et update de la base en cas d'acceptation
         */
        internal static void ProcessFiduAction(Dialogs2.IPreviousFiduString cur_sig, FiduActionTypes id_fidu)
        {
            // Runs only when a reminder database path is set and the ident value is not blank.
            if (!string.IsNullOrEmpty(Globals.DataFiduBasePath) && Globals.MultiDossiersIdentValue.TrimEnd() != string.Empty)
            {
                // The first 10 characters, trimmed, must name a Sig._SigEnum member; any other
                // text makes Enum.Parse throw.
                Sig._SigEnum SigAct = (Sig._SigEnum)Enum.Parse(typeof(Sig._SigEnum), Api.Left(Globals.MultiDossiersIdentValue, 10).TrimEnd());
                string Fidu = MultiStatic.GetFiduActionForSig(Globals.DataFiduBasePath, SigAct,
                    Api.Right(Globals.MultiDossiersIdentValue, 10), id_fidu, Globals.Langue);
                // Skips the prompt when there is no action or when it is the same text already
                // handled for this sig, so one reminder is not asked twice. The stored text is
                // reset to "" on refusal or failed update so that it is offered again.
                if (Fidu != "" && cur_sig.PreviousFiduString != Fidu)
                {
                    string id_abrav = Api.Left(Fidu, 10);
                    // Text between the leading id and the "rappel" marker, which ends with the
                    // date text from GetFiduAction.
                    string action_fidu = Api.StrExtract(Fidu, id_abrav, FiduActionText.FiduNameRappelle_FR);
                    // Takes the last 16 characters of that segment and parses their first 15 as
                    // the current due date.
                    DateTime d1 = DateTime.Parse(Api.Right(action_fidu, 16).Substring(0, 15));
                    string adresse_fidu = Api.StrExtract(Fidu, FiduActionText.FiduNameRappelle_FR, FiduActionText.FiduNameAu_FR).Trim();
                    // The last character of the whole text, which is the last character of the
                    // planned message, acts as the delay code.
                    string forceDelay = Api.Right(Fidu, 1);

                    if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, FiduActionText.FiduActionQuestion_FR,
                        FiduActionText.FiduActionQuestion_DE, FiduActionText.FiduActionQuestion_EN) + ApiSqlCmd.SEPAR2 + action_fidu))
                    {
                        DateTime NewDate;
                        // Forced codes take priority over the contact frequency: one year, three
                        // months, then one month. AddMonths clamps, so day 31 plus one month lands
                        // on the last day of the next month.
                        if (forceDelay == FiduActionText.ForceNoMonths)
                        {
                            NewDate = d1.AddYears(1);
                        }
                        else if (forceDelay == FiduActionText.ForceQtrMonths)
                        {
                            NewDate = d1.AddMonths(3);
                        }
                        else if (forceDelay == FiduActionText.ForceOneMonth)
                        {
                            NewDate = d1.AddMonths(1);
                        }
                        else if (adresse_fidu != string.Empty)
                        {
                            // With no forced code, the next date is derived from the contact-mode
                            // text.
                            NewDate = General.CrmFreqNextDate(d1, adresse_fidu);
                        }
                        else
                        {
                            // The sentinel makes UpdateFiduAction write only the log entry, with
                            // no column copy.
                            NewDate = new DateTime(1900, 1, 1);
                        }


                        string rError = MultiStatic.UpdateFiduActionForSig(Globals.DataFiduBasePath, id_abrav, SigAct, Api.Right(Globals.MultiDossiersIdentValue, 10), NewDate);
                        if (rError != "[ok]")
                        {
                            Dialogs.Stop(rError);
                            // A failed write clears the remembered text so that the same action is
                            // proposed again next time.
                            cur_sig.PreviousFiduString = "";
                        }
                        else
                        {
                            Dialogs.Stop(Api.Iif_langue(Globals.Langue, Quest.c701.VALID_MOD));
                        }
                    }
                    else
                    {
                        cur_sig.PreviousFiduString = "";
                    }                    
                }      
            }
        }
    }
}
