/*
 * Runs a period-end regularisation as one static procedure. It first checks the program version,
 * two required parameter accounts and the optional fields the booking needs, then asks for a
 * period range and journal. One multi-result query loads the entries, and a BookingEngine turns
 * them into a single booking. Each row of the first result table becomes a pair of opposite lines,
 * and analytic lines are added when an option is on. Extra link statements and the save run in one
 * transaction before the saved entry is opened. Every step reads shared Globals state, and any
 * cancelled dialog or failed check ends the procedure without writing anything.
 */
using System;
using System.Text;
using System.Data;
using System.Data.SqlClient;
using MercatorApi;
using RennoRio.Engine.Cpta;
using RennoRio.Sig;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        /// <summary>
        /// Régularisations
        /// </summary>
        public static void Regularisations()
        {
            #region *** Tests ***
            // Below version 850 the procedure returns silently, without any message.
            if (Globals.VersionNumber < 850) return;
            // Both parameter accounts must be present and non-empty because they are the
            // counterpart accounts used later. The message names the missing option through
            // LibOption, and the first check stops before the second is tested.
            if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(393063)) || Globals.ParamsMap[StringTable.StringPool.GetString(393063)] == "")
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(375844),
                    StringTable.StringPool.GetString(375891),
                    StringTable.StringPool.GetString(375934)), _Divers.LibOption(StringTable.StringPool.GetString(393063))));
                return;
            }
            else if (!Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(393080)) ||
                Globals.ParamsMap[StringTable.StringPool.GetString(393080)] == "")
            {
                Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(375844),
                    StringTable.StringPool.GetString(375891),
                    StringTable.StringPool.GetString(375934)), _Divers.LibOption(StringTable.StringPool.GetString(393080))));
                return;
            }
            #endregion
            #region *** Vérifier les options ***
            // Gathers every missing or mistyped field into one text, so the user sees all problems
            // in a single message instead of one per run.
            StringBuilder reqTexte = new StringBuilder();
            // Each of the two pooled field names must exist on the booking footer. A field that
            // exists only passes when it is a datetime; otherwise, or when it is absent, a line is
            // added to the message.
            foreach (string f in new string[] { StringTable.StringPool.GetString(57157), StringTable.StringPool.GetString(57176) })
            {
                if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(f))
                {
                    if (Globals.EngineCptaInstance.FieldListPieds[f].IsDatetime) continue;
                }
                reqTexte.AppendFormat(StringTable.StringPool.GetString(393097), f);
            }
            // The same two names are checked in the same way against the line fields, with a
            // different message format.
            foreach (string f in new string[] { StringTable.StringPool.GetString(57157), StringTable.StringPool.GetString(57176) })
            {
                if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(f))
                {
                    if (Globals.EngineCptaInstance.FieldListLignes[f].IsDatetime) continue;
                }
                reqTexte.AppendFormat(StringTable.StringPool.GetString(393158), f);
            }
            // LI_L_TEXTE must be a string of exactly 30 characters. A length of 29 or 31 fails
            // just like a missing field.
            if (!Globals.EngineCptaInstance.FieldListLignes.ContainsKey("LI_L_TEXTE") || !Globals.EngineCptaInstance.FieldListLignes["LI_L_TEXTE"].IsString || Globals.EngineCptaInstance.FieldListLignes["LI_L_TEXTE"].Length != 30)
            {
                reqTexte.Append("\r\nLigne d'articles : Optionnel protégé LI_L_TEXTE doit être de type texte (30)");
            }
            // LI_C_COMPT must be a string of at least 50 characters; its actual length later caps
            // every line text built below.
            if (!Globals.EngineCptaInstance.FieldListLignes.ContainsKey("LI_C_COMPT") || !Globals.EngineCptaInstance.FieldListLignes["LI_C_COMPT"].IsString || Globals.EngineCptaInstance.FieldListLignes["LI_C_COMPT"].Length < 50)
            {
                reqTexte.Append("\r\nLigne d'articles : Optionnel protégé LI_C_COMPT doit être de type texte (>=50)");
            }
            // Any collected problem stops the procedure before any dialog or query.
            if (reqTexte.Length > 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                "Il faut créer les champs obligatoires suivants :",
                "You need to create following mandatory fields :",
                "Sie brauchen folgende notwendigen Felder zu erstellen :") + reqTexte.ToString());
                return;
            }
            #endregion
            #region *** Période possible pour la date du jour ***
            // Reference date: the fixed moment if one is set, otherwise today minus one month.
            // AddMonths clamps to the last day of a shorter month.
            DateTime docWhenMini;
            if (Globals.MomentFixedValue != DateTime.MinValue)
            {
                docWhenMini = Globals.MomentFixedValue.Date;
            }
            else
            {
                docWhenMini = DateTime.Now.Date.AddMonths(-1);
            }
            // Looks for the period whose RY_DU..RY_AU range contains the reference date. If
            // several rows match, the first one wins; if none match, defaultPeriod stays null and
            // the dialog gets no preselection.
            DataRow[] ds = Globals.CptaPeriodesTable.Select(string.Format(
                "RY_DU<='{0}' AND RY_AU>='{0}'", Api.DateTimeSelectString(docWhenMini)));
            string defaultPeriod = null;
            if (ds.Length > 0) defaultPeriod = ds[0]["RY_PERIOD"].ToString();
            #endregion
            #region  *** Demander la période comptable ***
            // The same default is offered for start and end, so one period is preselected as the
            // whole range. answer[0] is the start period and answer[1] the end period.
            RennoRio._Dialogs.DialogAskComboRet[] answer = Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue,
                "Sélectionnez la période",
                "Select the period",
                "Wählen sie die Periode aus"),
                defaultPeriod, defaultPeriod,
                true, true);
            // A null answer means the user cancelled.
            if (answer == null) return;
            #endregion
            #region *** Vérifier qu'il n'y a pas de période clôturée ***
            // Normalises the pooled query text: one pooled token is replaced by another, then a
            // line break followed by four repeats of the replacement is collapsed to a bare line
            // break.
            string req1 = StringTable.StringPool.GetString(393649);
            req1 = req1.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\r\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 4), "\r\n");
            // The result set is read by position: table 0 holds the start-period closure flag,
            // table 1 the end-period flag, and table 2 the entries already using the work table.
            // Each flag table is expected to have a row.
            DataSet dsResCheck = Api.Zselect(Globals.RepDataValue, req1,
                new MercatorSqlParam("@PERIOD", answer[0].Id, System.Data.SqlDbType.Char),
                new MercatorSqlParam("@PERIOD2", answer[1].Id, System.Data.SqlDbType.Char));
            // A null result set ends the procedure with no further message here.
            if (dsResCheck == null) return;
            // The start period is checked before the end period, so only the first closed one is
            // reported.
            if (Convert.ToBoolean(dsResCheck.Tables[0].Rows[0]["CLOSED"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                   "La période de début appartient à une période déjà clôturée",
                   "The start period belongs to an closed period",
                   "Die Startperiode gehört zu einer bereits geschlossenen Periode"));
                return;
            }
            else if (Convert.ToBoolean(dsResCheck.Tables[1].Rows[0]["CLOSED"]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                "La période de fin appartient à une période déjà clôturée",
                "The end period belongs to an closed period",
                "Die Endperiode gehört zu einer bereits geschlossenen Periode"));
                return;
            }
            #endregion
            #region *** Préparer la compta (est-ce qu'il n'y aurait pas déjà des infos dedans ?) ***
            // Entries already in the work table must be kept or released before new lines are
            // built. Answering No to the first question ends the procedure.
            if (dsResCheck.Tables[2].Rows.Count > 0)
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,
                    "Il existe déjà des écritures qui utilisent cette table de travail.",
                    "There is already some entries using this working table.",
                    "Es bestehen schon Buchungsposten diese Arbeitstabelle benutzend.")+"\r\n"+
                    _Divers.Iif_langue(Globals.Langue,
                    "Vous conservez les écritures et n'effacez pas cette table ?",
                    "You keep the entries and don't empty this table ?",
                    "Sie behalten die Buchungsposten und entleeren diese Arbeitstabelle nicht?"))) return;
                // Builds the list of existing entries, one "field:field" pair per line, for the
                // multi-entry prompt.
                StringBuilder mess = new StringBuilder();
                foreach( DataRow dr in dsResCheck.Tables[2].Rows)
                {
                    mess.AppendFormat("{0}:{1}\r\n", dr[StringTable.StringPool.GetString(23601)], dr[StringTable.StringPool.GetString(26560)]);
                }
                // More than one entry gets the list prompt; exactly one gets a prompt naming it as
                // trimmed-first-field/second-field. A No to either ends the procedure.
                if (dsResCheck.Tables[2].Rows.Count > 1)
                {
                    if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                        "Les écritures suivantes (exercice, numéro) sont bloquées par un autre utilisateur\r\n{0}\r\nVoulez-vous forcer le déblocage ?",
                        "The following entries (year and reference) are not available because blocked by an other user\r\n{0}\r\nDo you want to force unlock them ?",
                        "Die folgenden Buchungsposten (Geschäftsjahre undReferenzen) sind aktuell nicht frei, da blockiert.\r\n{0}\r\nWollen Sie es frei machen zwingen?"), 
                        mess))) return;
                }
                if (dsResCheck.Tables[2].Rows.Count == 1)
                {
                    if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                        "L'écriture {0} est bloquée par un autre utilisateur.\r\nVoulez-vous forcer le déblocage ?",
                        "The entry {0} is not available because blocked by an other user.\r\nDo you want to force unlock them ?",
                        "Der Buchungsposten{0} ist aktuell nicht frei, da blockiert.\r\nWollen Sie es frei machen zwingen?"),
                        dsResCheck.Tables[2].Rows[0][StringTable.StringPool.GetString(23601)].ToString().TrimEnd() + "/" +
                        dsResCheck.Tables[2].Rows[0][StringTable.StringPool.GetString(26560)].ToString()))) return;
                }
                // A null connection ends the procedure silently.
                using (MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue,true))
                {
                    if( cnx.Connection == null) return;
                    using (SqlTransaction tr = cnx.Connection.BeginTransaction())
                    {
                        StringBuilder reqD = new StringBuilder();
                        // One pooled statement per listed entry, built from the database name and
                        // three key columns of the row, is joined into a single command text.
                        foreach (DataRow dr in dsResCheck.Tables[2].Rows)
                        {
                            reqD.AppendFormat(StringTable.StringPool.GetString(399810), Globals.DatabaseNameValue, dr[StringTable.StringPool.GetString(26547)], dr[StringTable.StringPool.GetString(23601)], dr[StringTable.StringPool.GetString(26560)]);
                        }
                        using (SqlCommand cmdD = new SqlCommand(reqD.ToString(), cnx.Connection, tr))
                        {
                            // CreateSqlTmpParam must succeed on this connection and transaction
                            // before the statements run. A failure at either step rolls back and
                            // ends, and the commit happens only when both succeed.
                            if (Api.CreateSqlTmpParam(cnx.Connection, tr))
                            {
                                if (Api.SqlExec(cmdD))
                                {
                                    tr.Commit();
                                }
                                else
                                {
                                    Api.SafeRollback(tr);
                                    return;
                                }
                            }
                            else
                            {
                                Api.SafeRollback(tr);
                                return;
                            }
                        }
                    }
                }
            }
            #endregion
            #region *** Demander le journal de saisie ***
            // Asks for the target journal, with "REGUL" offered as the default. A null result
            // means cancel.
            RennoRio._Dialogs.DialogAskPieceRet saisie = Dialogs.AskJournal(_Divers.Iif_langue(Globals.Langue,
    "Votre journal",
    "Your journal",
    "Ihr journal"), RennoRio._Dialogs.AskPieceEnum.C, 4, false, "REGUL");
            if (saisie == null) return;
            #endregion
            #region *** Récupérer les écritures ***
            // Builds the main query from three pooled parts, normalised like the check query but
            // collapsing five repeats instead of four. The middle part is added only when the
            // options string contains the pooled option, and that same test later switches
            // analytic lines on.
            req1 = StringTable.StringPool.GetString(399995).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\r\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 5), "\r\n");
            if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
            {
                req1 += StringTable.StringPool.GetString(408431).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\r\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 5), "\r\n");
            }
            // Two pooled placeholders are replaced by pooled names followed by the value of
            // Api.Ident(), so those names vary with that value.
            string ident = Api.Ident();
            req1 += StringTable.StringPool.GetString(411063);
            req1 = req1.Replace(StringTable.StringPool.GetString(411146), StringTable.StringPool.GetString(411159) + ident).Replace(StringTable.StringPool.GetString(411174), StringTable.StringPool.GetString(411195) + ident);
            // Tables are read by position below. Table 0 holds the balance rows turned into line
            // pairs, table 1 a single header row, table 2 the entry lines to repost, and tables 3
            // and 4 the analytic rows for tables 0 and 2.
            DataSet dsRes = Api.Zselect(Globals.RepDataValue, req1,
                new MercatorSqlParam("@PERIOD", answer[0].Id, System.Data.SqlDbType.Char),
                new MercatorSqlParam("@PERIOD2", answer[1].Id, System.Data.SqlDbType.Char),
                new MercatorSqlParam(StringTable.StringPool.GetString(411218), Globals.ParamsMap[StringTable.StringPool.GetString(393063)], System.Data.SqlDbType.Char),
                new MercatorSqlParam(StringTable.StringPool.GetString(411237), Globals.ParamsMap[StringTable.StringPool.GetString(393080)], System.Data.SqlDbType.Char));
            if (dsRes == null) return;
            Api.TrimEndDataSet(dsRes);
            // Extra column that will hold the LE_NO given to each reposted line. The link
            // statements written before the save read it back.
            dsRes.Tables[2].Columns.Add("LE_C_ANA_EXTRA", typeof(string));
            // A non-empty value in this header column needs confirmation. The prompt shows that
            // value and the period label, or "start / end" when the two periods differ; a No ends
            // the procedure.
            if (dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411256)].ToString() != "")
            {
                if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(411293),
                    StringTable.StringPool.GetString(411382),
                    StringTable.StringPool.GetString(411465)), dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411256)]) + "\r\n" +
                    string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringTable.StringPool.GetString(411554),
                    StringTable.StringPool.GetString(411609),
                    StringTable.StringPool.GetString(411680)), (answer[0].Id == answer[1].Id ? answer[0].Lib : answer[0].Lib + " / " + answer[1].Lib)))) return;
            }
            // Maximum text length for analytic lines, read from the header row. It is applied to
            // every analytic line text.
            int lenTexteAna = Convert.ToInt32(dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411747)]);
            long dpPiece;
            // The engine is disposed at the end of the using block. Its piece number is therefore
            // copied to dpPiece before that, for display afterwards.
            using (BookingEngine dpSaisie = BookingEngine.Open(4, saisie.Journal, true, null, BookingEngine.ContextEnum.Regularisation))
            {
                // After every engine call the code checks errorMessage; a non-empty value stops
                // with that message and discards the unsaved booking.
                if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                {
                    Dialogs.Stop(dpSaisie.errorMessage);
                    return;
                }
                dpSaisie.PIEDS_C[StringTable.StringPool.GetString(33195)] = dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(70232)];
                // The booking period is derived from the reference date together with the chosen
                // end period.
                dpSaisie.PeriodFromDate(docWhenMini, answer[1].Id);
                // Reference text is the single period label, or "start / end" when the periods
                // differ, cut to the footer field length. For labels P1 and P3 it becomes "P1 /
                // P3".
                dpSaisie.PIEDS_C["PI_C_REF_TEXTE"] = Api.Left((answer[0].Id == answer[1].Id ? answer[0].Lib :
                    answer[0].Lib + " / " + answer[1].Lib), Globals.EngineCptaInstance.FieldListPieds["PI_C_REF_TEXTE"].Length);
                dpSaisie.PIEDS_C[StringTable.StringPool.GetString(411784)] = dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(70202)];
                dpSaisie.PIEDS_C[StringTable.StringPool.GetString(411803)] = dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(70232)];
                // The previous regularisation references come from the header row. A DBNull
                // journal becomes null, while the two numbers go through the Api converters.
                dpSaisie.previousRegulNumEx = Api.ConvertToInt32(dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411822)]);
                dpSaisie.previousRegulJournal = dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411853)] == DBNull.Value ? null : dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411853)].ToString();
                dpSaisie.previousRegulPiece = Api.ConvertToInt64(dsRes.Tables[1].Rows[0][StringTable.StringPool.GetString(411886)]);
                // One general-module signature object is shared by every InsertAccount call in
                // both loops.
                SigBase dpSig = _SigsStatic.SigByModule(_SigEnum.GEN);
                // Reposts each line of table 2 first. Its LE_NO is recorded in LE_C_ANA_EXTRA so
                // the link statements can pair the source line with its new line.
                foreach (DataRow l in dsRes.Tables[2].Rows)
                {
                    int dpLigne = dpSaisie.AppendLine();
                    dpSaisie.InsertAccount(dpSig, l["LE_COMPTE"].ToString(), dpSaisie.LIGNES_C.Rows[dpLigne]);
                    if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                    {
                        Dialogs.Stop(dpSaisie.errorMessage);
                        return;
                    }
                    // Signed amounts become a magnitude plus a sense: -120.5 gives 120.5 with "-",
                    // and zero gives "+".
                    double dpOChSolde = Convert.ToDouble(l["LE_MONTANT"]);
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_MONTANT"] = Math.Abs(dpOChSolde);
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_SENS"] = dpOChSolde >= 0d ? "+" : "-";
                    // The source value is cut to 28 characters and a pooled suffix is appended.
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(411915)] = Api.Left(l[StringTable.StringPool.GetString(411915)].ToString(), 28) + StringTable.StringPool.GetString(411932);
                    // A pooled label in the user's language, "/" and the source text are joined,
                    // then cut to the LI_C_COMPT length checked above.
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(30386)] = Api.Left(_Divers.Iif_langue(Globals.Langue,
                        StringTable.StringPool.GetString(392118),
                        StringTable.StringPool.GetString(392135),
                        StringTable.StringPool.GetString(392152)) + "/" + l[StringTable.StringPool.GetString(30386)].ToString(), Globals.EngineCptaInstance.FieldListLignes["LI_C_COMPT"].Length);
                    l["LE_C_ANA_EXTRA"] = dpSaisie.LIGNES_C.Rows[dpLigne]["LE_NO"];
                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                    {
                        // Analytic levels run 1 to 9. Each level selects the table 4 rows matching
                        // the source line's key fields and that level, sorted by a pooled column.
                        for (int al = 1; al <= 9; al++)
                        {
                            string sqlWhere3 = string.Format(StringTable.StringPool.GetString(411937),
                                l[StringTable.StringPool.GetString(26547)], l[StringTable.StringPool.GetString(23601)], l[StringTable.StringPool.GetString(26560)], l["LE_NO"], al);
                            DataRow[] drAnals = dsRes.Tables[4].Select(sqlWhere3, StringTable.StringPool.GetString(102271));
                            foreach (DataRow anax in drAnals)
                            {
                                // Each analytic row is attached to the new line's LE_NO at level
                                // al and gets the line text cut to lenTexteAna.
                                int dpLigneAna = dpSaisie.AppendLineAna(al, dpSaisie.LIGNES_C.Rows[dpLigne]["LE_NO"].ToString());
                                dpSaisie.InsertAnaFull(anax[StringTable.StringPool.GetString(72461)].ToString(), dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna], al);
                                if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                                {
                                    Dialogs.Stop(dpSaisie.errorMessage);
                                    return;
                                }
                                double dpOChAnaSolde = Convert.ToDouble(anax["LE_MONTANT"]);
                                dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna]["LE_MONTANT"] = Math.Abs(dpOChAnaSolde);
                                dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna]["LE_SENS"] = dpOChAnaSolde >= 0d ? "+" : "-";
                                dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna][StringTable.StringPool.GetString(30386)] = Api.Left(dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(30386)].ToString(), lenTexteAna);
                            }
                        }
                    }
                }
                // Each row of table 0 produces two lines: one on its own account with the signed
                // balance, and one counterpart with the opposite sense. The booking therefore
                // stays balanced row by row.
                foreach (DataRow q in dsRes.Tables[0].Rows)
                {
                    // The level picks the counterpart account: 2 uses the first parameter account,
                    // and any other value uses the second.
                    int niv = Convert.ToInt32(q[StringTable.StringPool.GetString(9782)]);
                    int dpLigne = dpSaisie.AppendLine();
                    dpSaisie.InsertAccount(dpSig, q["LE_COMPTE"].ToString(), dpSaisie.LIGNES_C.Rows[dpLigne]);
                    if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                    {
                        Dialogs.Stop(dpSaisie.errorMessage);
                        return;
                    }
                    double dpSolde = Convert.ToDouble(q[StringTable.StringPool.GetString(412109)]);
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_MONTANT"] = Math.Abs(dpSolde);
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_SENS"] = dpSolde >= 0d ? "+" : "-";
                    // Fixed-width reference built from four key fields: zero-padded to 3,
                    // space-padded to 5, zero-padded to 10, space-padded to 10. For 7, 2023, 45
                    // and 3 it gives "007" + "2023 " + "0000000045" + "3" followed by nine spaces.
                    string dpReference = q[StringTable.StringPool.GetString(26547)].ToString().PadLeft(3, '0') + q[StringTable.StringPool.GetString(23601)].ToString().PadRight(5) +
                        q[StringTable.StringPool.GetString(26560)].ToString().PadLeft(10, '0') + q["LE_NO"].ToString().PadRight(10);
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(411915)] = dpReference;
                    // Text made of two key fields and an integer-divided value joined by "/", plus
                    // a pooled formatted pair, all cut to the LI_C_COMPT length. A value of 250
                    // contributes "2" because the division truncates.
                    string dpTexte = Api.Left(string.Concat(
                        q[StringTable.StringPool.GetString(23601)].ToString(), "/",
                        q[StringTable.StringPool.GetString(26560)].ToString(), "/",
                        Convert.ToString(Convert.ToInt32(q[StringTable.StringPool.GetString(102271)]) / 100), "/",
                        string.Format(StringTable.StringPool.GetString(412128), q[StringTable.StringPool.GetString(412143)], q[StringTable.StringPool.GetString(412166)])),
                        Globals.EngineCptaInstance.FieldListLignes["LI_C_COMPT"].Length);
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(30386)] = dpTexte;
                    if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(46543)))
                    {
                        for (int al = 1; al <= 9; al++)
                        {
                            string sqlWhere = string.Format(StringTable.StringPool.GetString(411937),
                                q[StringTable.StringPool.GetString(26547)], q[StringTable.StringPool.GetString(23601)], q[StringTable.StringPool.GetString(26560)], q["LE_NO"], al);
                            DataRow[] drSearch = dsRes.Tables[3].Select(sqlWhere, StringTable.StringPool.GetString(102271));
                            if (drSearch.Length != 0)
                            {
                                // Compares the pooled aggregate over the matching analytic rows
                                // with the line balance, rounded to DEC_DEV_C. When they differ,
                                // the first row's amount is shifted by the difference: balance
                                // 100, aggregate 99.99 and a first row of 40 give 40.01.
                                double dpOChSearch = Api.ConvertToDouble(dsRes.Tables[3].Compute(StringTable.StringPool.GetString(412189), sqlWhere));
                                if (Math.Round(dpOChSearch - dpSolde, Globals.DEC_DEV_C) != 0d)
                                {
                                    drSearch[0][StringTable.StringPool.GetString(412109)] = Math.Round(Convert.ToDouble(drSearch[0][StringTable.StringPool.GetString(412109)]) + dpSolde - dpOChSearch, Globals.DEC_DEV_C);
                                }
                                foreach (DataRow r in drSearch)
                                {
                                    int dpLigneAna = dpSaisie.AppendLineAna(al, dpSaisie.LIGNES_C.Rows[dpLigne]["LE_NO"].ToString());
                                    dpSaisie.InsertAnaFull(r[StringTable.StringPool.GetString(72461)].ToString(), dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna], al);
                                    if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                                    {
                                        Dialogs.Stop(dpSaisie.errorMessage);
                                        return;
                                    }
                                    double dpOChMontantAna = Convert.ToDouble(r[StringTable.StringPool.GetString(412109)]);
                                    dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna]["LE_MONTANT"] = Math.Abs(dpOChMontantAna);
                                    dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna]["LE_SENS"] = dpOChMontantAna >= 0d ? "+" : "-";
                                    dpSaisie.LIGNES_C_ANA.Rows[dpLigneAna][StringTable.StringPool.GetString(30386)] = Api.Left(dpTexte, lenTexteAna);
                                }
                            }
                        }
                    }
                    // Counterpart line: same magnitude, reversed sense, and the same reference and
                    // text, so both lines of the pair can be matched.
                    dpLigne = dpSaisie.AppendLine();
                    dpSaisie.InsertAccount(dpSig, Globals.ParamsMap[niv == 2 ? StringTable.StringPool.GetString(393063) : StringTable.StringPool.GetString(393080)]
                        , dpSaisie.LIGNES_C.Rows[dpLigne]);
                    if (!string.IsNullOrEmpty(dpSaisie.errorMessage))
                    {
                        Dialogs.Stop(dpSaisie.errorMessage);
                        return;
                    }
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_MONTANT"] = Math.Abs(dpSolde);
                    dpSaisie.LIGNES_C.Rows[dpLigne]["LE_SENS"] = dpSolde >= 0 ? "-" : "+";
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(411915)] = dpReference;
                    dpSaisie.LIGNES_C.Rows[dpLigne][StringTable.StringPool.GetString(30386)] = dpTexte;
                }
            #endregion
            #region *** Sauvegarder ! ***
                // Totals are recomputed before the BeforeSave event so handlers see the final
                // amounts; a handler can cancel, which ends the procedure unsaved.
                dpSaisie.UpdateAmounts();
                BookingEngine.BeforeSaveEventArgs beforeSave = new BookingEngine.BeforeSaveEventArgs();
                dpSaisie.RaiseBeforeSave(beforeSave);
                if (beforeSave.CancelSave) return;
                // A booking with no lines is not saved.
                if (dpSaisie.LIGNES_C.Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
"Aucune écriture concernée",
"No entry",
"Keine Buchung"));
                    return;
                }
                // The link statements and ValidateAndSave share this transaction, so a failure in
                // either leaves nothing written.
                using (MercatorSqlConnection _c = new MercatorSqlConnection(Globals.RepDataValue, true))
                {
                    if (_c.Connection == null) return;
                    using (SqlTransaction _t = _c.Connection.BeginTransaction())
                    {
                        using (SqlCommand _reqUpdate = new SqlCommand("", _c.Connection, _t))
                        {
                            // For each of two pooled suffixes, link statements are written only
                            // when the header row's EXISTS_ flag for that suffix is true. The
                            // table 2 rows involved are selected through the parameter named by a
                            // pooled prefix plus that suffix.
                            foreach (string tr in new string[] { StringTable.StringPool.GetString(412218), StringTable.StringPool.GetString(412225) })
                            {
                                if (Convert.ToBoolean(dsRes.Tables[1].Rows[0][string.Format("EXISTS_{0}", tr)]))
                                {
                                    StringBuilder sb = new StringBuilder();
                                    foreach (DataRow eq in dsRes.Tables[2].Select(string.Format(StringTable.StringPool.GetString(412259),
                                        Globals.ParamsMap[StringTable.StringPool.GetString(412284) + tr])))
                                    {
                                        // Two statements per row, keyed by SpIdValue and the
                                        // booking id joined to the new line number: one carries
                                        // the source entry's key fields, the other the target
                                        // journal, 0 and the new line number.
                                        sb.AppendFormat(StringTable.StringPool.GetString(392468), Globals.SpIdValue,
                                            dpSaisie.Id + eq["LE_C_ANA_EXTRA"].ToString(), eq[StringTable.StringPool.GetString(23601)], eq[StringTable.StringPool.GetString(26560)], eq["LE_NO"]);
                                        sb.AppendFormat(StringTable.StringPool.GetString(392468), Globals.SpIdValue,
                                            dpSaisie.Id + eq["LE_C_ANA_EXTRA"].ToString(), saisie.Journal, 0, eq["LE_C_ANA_EXTRA"]);
                                    }
                                    if (sb.Length > 0 )
                                    {
                                        // A pooled prefix is placed before the statements; the
                                        // command runs only when at least one row was selected.
                                        _reqUpdate.CommandText = StringTable.StringPool.GetString(392708) + sb.ToString();
                                        if (!Api.SqlExec (_reqUpdate))
                                        {
                                            Api.SafeRollback(_t);
                                            return;
                                        }
                                    }
                                }
                            }
                        }
                        // The save runs on the shared connection and transaction. On failure it
                        // rolls back and shows the engine's error text when there is one.
                        if (!dpSaisie.ValidateAndSave(false, false, _c, _t, true))
                        {
                            Api.SafeRollback(_t);
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                "Erreur lors de la sauvegarde",
                                "Error in saving",
                                "Fehler beim Speichern") + (String.IsNullOrEmpty(dpSaisie.errorMessage) ? "" : "\r\n" + dpSaisie.errorMessage));
                            return;
                        }
                        _t.Commit();
                    }
                }
                dpPiece = dpSaisie.Piece;
            }
            #endregion
            #region *** Afficher la saisie ***
            // Opens the saved entry. The year argument is parsed from the first three characters
            // of the end period id after trimming leading spaces; int.Parse throws if they are not
            // numeric.
            Globals.MainInstance.ShowBookingExistingInThread(4, int.Parse(answer[1].Id.Substring(0, 3).TrimStart()), saisie.Journal, dpPiece);
            #endregion
        }
    }
}
