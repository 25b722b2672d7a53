/*
 * Validates an accounting entry held in two tables, a header row (PIEDS_C) and its lines
 * (LIGNES_C), and writes it to the database. The checks run in a fixed order: general guards, a
 * cancellable BeforeSave event, UpdateAmounts, then branch checks chosen by the entry type read
 * from the header. The write then goes through SaveBookingLines, either inside the caller's
 * transaction or inside one this method opens and commits itself. After a successful write it
 * optionally flags the register row, raises AfterSave, updates the shared Accounting.entriesByKey
 * record for the journal and refreshes the open forms. Failures are reported through the shared
 * errorMessage field and the InsertFailed flag rather than by exceptions.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : IEngine
    {
        /// <summary>
        /// Returns true only after the write succeeded; on false, errorMessage carries the reason
        /// when one was set, and InsertFailed is true when a field value blocked the save. When
        /// both connection and sqlTransaction are given, the lines are written in that transaction
        /// and commit or rollback is left to the caller. bSkipDataset suppresses the BeforeSave
        /// event, ask enables the post-save step further down, and checkSequences is only passed on
        /// to SaveBookingLines.
        /// </summary>
        internal bool ValidateAndSave(bool checkSequences, bool ask,
            MercatorSqlConnection connection, System.Data.SqlClient.SqlTransaction sqlTransaction, bool bSkipDataset)
        {
            // Reset first so a message or flag from an earlier call cannot be reported for this
            // one; the early guards below leave InsertFailed false.
            errorMessage = null;
            InsertFailed = false;

            // Every later step reads the header and line tables, so a missing DataSet or a missing
            // table stops here with nothing written.
            if (Data == null || (!Data.Tables.Contains("PIEDS_C") || !Data.Tables.Contains("LIGNES_C")))
            {
                errorMessage = "Aucune écriture à enregistrer !";
                return false;
            }

            // The closed and read-only states are refused before any event is raised or any amount
            // is touched.
            if (IsClosed)
            {
                errorMessage = "Pas de modification possible Chez un TIERS !";
                return false;
            }

            if (IsReadOnlyMode)
            {
                errorMessage =
                    "Les écritures en Euro ne peuvent plus être saisies.\r\n" +
                    "Vous ne pouvez que visualiser ou changer le journal de présentation";
                return false;
            }

            // A form whose Saved flag is set blocks the save, and the message comes in the current
            // language.
            if (BookingFormInstance != null)
            {
                if (BookingFormInstance.Saved)
                {
                    errorMessage =
                        _Divers.Iif_langue(Globals.Langue,
                            "Le lettrage est consolidé et ne peut être effacé !",
                            "L'écriture ne peut pas être supprimée",
                            "Vous ne pouvez que la visualiser");

                    return false;
                }
            }

            // BeforeSave handlers can veto by setting CancelSave; the method then returns false
            // with errorMessage still null.
            if (!bSkipDataset)
            {
                var beforeSaveArgs = new BeforeSaveEventArgs();
                RaiseBeforeSave(beforeSaveArgs);
                if (beforeSaveArgs.CancelSave) return false;
            }

            // Runs before any header amount is read, so the balance checks below see the values as
            // they stand after it.
            bool maintance = UpdateAmounts();

            // typeSaisie picks the validation branch: any value up to 2 (including 0 or negatives)
            // gets the balance check on DEBITEUR, 3 gets the piece and packet counter checks, and
            // 4 checks CREDIT. Any other value skips all branch checks. decimaux sets the rounding
            // precision used for the amount comparisons and messages.
            int typeSaisie = Convert.ToInt32(PIEDS_C["dblDecimPrix"]);
            var bEntreeML = Convert.ToBoolean(PIEDS_C["bEntreeML"]);
            int decimaux = Convert.ToInt32(PIEDS_C["dblDecimBase"]);
            // The exchange rate is compared after rounding to 7 decimals, so 1.00000004 counts as
            // 1 and is rejected, while 1.0000001 passes.
            if (PIEDS_C["EXERCICE"].ToString() == Globals.ParamsMap["JOURNAL_DEVISE"])
            {
                if (Math.Round(Conversion, 7) == 1)
                {
                    if (BookingFormInstance != null)
                    {
                        // The first control bound to CHANGE_CA gets focus and is made editable so
                        // the rate can be corrected right away.
                        var list = BookingFormInstance.FindMovableControlsBySource("CHANGE_CA");
                        if (list.Count > 0)
                        {
                            MovableStatic.SuperFocus((IMovableControl)list[0], true);
                            ((MovableDoubleBox)list[0]).ReadOnly = false;
                        }
                    }
                    errorMessage = _Divers.Iif_langue(Globals.Langue,
                        "Le taux de change ne peut être égal à 1 pour les journaux étrangers !",
                        "Le taux de change ne peut être égal à 1 pour les journaux étrangers !",
                        "Das Wechselkurs kann nicht gleich 1 sein wegen das Fremdwährungsjournal");
                    InsertFailed = true;
                    return false;
                }
            }

            // With bUseTVA set, a piece number made only of spaces counts as empty because of
            // TrimEnd.
            if (Convert.ToBoolean(SEQUENC["bUseTVA"]))
            {
                if (PIEDS_C["NUMPIECE"].ToString().TrimEnd() == "")
                {
                    if (BookingFormInstance != null)
                    {
                        var list = BookingFormInstance.FindMovableControlsBySource("NUMPIECE");
                        if (list.Count > 0)
                        {
                            MovableStatic.SuperFocus((IMovableControl)list[0], true);
                        }
                    }
                    errorMessage =
                        _Divers.Iif_langue(Globals.Langue,
                            "Le numéro de pièce doit être renseigné et ne peut être nul !",
                            "Le numéro de pièce n'est pas renseigné !",
                            "Die Belegnummer kann nicht gleich null sein bzw ist noch nicht eingetragen!");
                    InsertFailed = true;
                    return false;
                }
            }

            // Set only in the type 3 branch, when the user accepts the prompt about a piece number
            // below the counter. It is then handed to SaveBookingLines.
            bool bDeleteComplement = false;
            if (typeSaisie <= 2)
            {
                switch (typeSaisie)
                {
                    case 1:
                        // Only an exactly empty JMOUVE is rejected here. The form is re-enabled
                        // and AwaitingFocus cleared before focusing the journal control, so the
                        // user can edit at once.
                        if (PIEDS_C["JMOUVE"].ToString() == "")
                        {
                            if (BookingForm != null)
                            {
                                BookingFormInstance.Enabled = true;
                                BookingFormInstance.AwaitingFocus = false;
                                var list = BookingFormInstance.FindMovableControlsBySource("JMOUVE");
                                if (list.Count > 0)
                                {
                                    MovableStatic.SuperFocus((IMovableControl)list[0], true);
                                }
                            }
                            errorMessage = _Divers.Iif_langue(Globals.Langue,
                                "Code journal obligatoire !", "Das Kürzel des Journals ist zwingend erforderlich!",
                                "Le code journal est obligatoire !!");
                            InsertFailed = true;
                            return false;
                        }
                        break;
                    case 2:
                        // Type 2 needs PERIODE instead of the journal code, and the form is
                        // handled the same way as in case 1.
                        if (PIEDS_C["PERIODE"].ToString() == "")
                        {
                            if (BookingForm != null)
                            {
                                BookingFormInstance.Enabled = true;
                                BookingFormInstance.AwaitingFocus = false;
                                var list = BookingFormInstance.FindMovableControlsBySource("PERIODE");
                                if (list.Count > 0)
                                {
                                    MovableStatic.SuperFocus((IMovableControl)list[0], true);
                                }
                            }
                            errorMessage = _Divers.Iif_langue(Globals.Langue,
                                "Code exercice et période obligatoires !",
                                "Das Kürzel sowie der Zeitraum Geschäfts sind zwingend erforderlich!",
                                "Le code exercice et la période sont obligatoires !");
                            InsertFailed = true;
                            return false;
                        }
                        break;
                }

                // The due-date pairing check runs only from version 850 onward, for types 1 and 2,
                // and only when DateEchu and DateEchu2 both exist as datetime fields in both the
                // line and the header field lists. If any of these conditions is missing, the
                // whole block is skipped.
                if (Globals.VersionNumber >= 850)
                {
                    if (typeSaisie == 1 || typeSaisie == 2)
                    {
                        if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("DateEchu"))
                        {
                            if (Globals.EngineCptaInstance.FieldListLignes["DateEchu"].IsDatetime)
                            {
                                if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey("DateEchu2"))
                                {
                                    if (Globals.EngineCptaInstance.FieldListLignes["DateEchu2"].IsDatetime)
                                    {
                                        if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey("DateEchu"))
                                        {
                                            if (Globals.EngineCptaInstance.FieldListPieds["DateEchu"].IsDatetime)
                                            {
                                                if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey("DateEchu2"))
                                                {
                                                    if (Globals.EngineCptaInstance.FieldListPieds["DateEchu2"].IsDatetime)
                                                    {
                                                        // A date on or before 1900-01-01 counts as empty. A
                                                        // single line with one date filled and the other
                                                        // empty rejects the whole save. When both dates are
                                                        // empty or both are filled, the line passes.
                                                        foreach (DataRow row in LIGNES_C.Rows)
                                                        {
                                                            if (Convert.ToDateTime(row["DateEchu"]) <= new DateTime(1900, 1, 1)
                                                                && Convert.ToDateTime(row["DateEchu2"]) > new DateTime(1900, 1, 1)
                                                                || (Convert.ToDateTime(row["DateEchu2"]) <= new DateTime(1900, 1, 1)
                                                                    && Convert.ToDateTime(row["DateEchu"]) > new DateTime(1900, 1, 1)))
                                                            {
                                                                errorMessage =
                                                                    _Divers.Iif_langue(Globals.Langue,
                                                                        "Problème de date d'échéance.\r\n"
                                                                        + "L'une des lignes contient une date d'échue mais pas l'autre !\r\n"
                                                                        + "Soit les deux dates d'échue sont renseignées, soit aucune ne doit l'être !",
                                                                        "Probleme beim Fälligkeitsdatum.\r\n"
                                                                        + "Eine der Zeilen enthält das Datum, aber nicht die andere!\r\n"
                                                                        + "Die beiden Fälligkeitdaten dürfen nicht leer/null sein bzw. müssen eingetragen werden!",
                                                                        "Problème de date d'échéance.\r\n"
                                                                        + "L'une des lignes contient une date d'échue mais pas l'autre ! (italien?)\r\n"
                                                                        + "Soit les deux dates d'échue sont renseignées, soit aucune ne doit l'être !");
                                                                InsertFailed = true;
                                                                if (BookingForm != null)
                                                                {
                                                                    BookingFormInstance.Enabled = true;
                                                                    BookingFormInstance.AwaitingFocus = false;
                                                                }
                                                                return false;
                                                            }
                                                            // Swaps the two dates in place so each line ends
                                                            // with DateEchu not later than DateEchu2 before the
                                                            // aggregate below filters on them. This swap changes
                                                            // the row data even if a later check fails.
                                                            if (Convert.ToDateTime(row["DateEchu"]) > Convert.ToDateTime(row["DateEchu2"]))
                                                            {
                                                                var dateEchu = Convert.ToDateTime(row["DateEchu"]);
                                                                row["DateEchu"] = row["DateEchu2"];
                                                                row["DateEchu2"] = dateEchu;
                                                            }
                                                        }

                                                        // Takes the latest DateEchu among lines whose first
                                                        // due date is filled and whose second is earlier
                                                        // than the header DateEchu. A result not after
                                                        // 1900-01-01 means no matching line, and the
                                                        // exercise check is skipped.
                                                        var dEchu = Api.ConvertToDateTime(LIGNES_C.Compute("MAX(DateEchu)",
                                                            string.Format("DateEchu > {0} AND DateEchu2 < {1}",
                                                                Api.DateTimeSelectString(new DateTime(1900, 1, 1)),
                                                                Api.DateTimeSelectString(Convert.ToDateTime(PIEDS_C["DateEchu"])))));
                                                        if (dEchu > new DateTime(1900, 1, 1))
                                                        {
                                                            bool bEchu = true;
                                                            // Reads the open exercise (Status 'O') and compares
                                                            // against the Debut of its first row. A due date on
                                                            // or before that opening date is rejected. A failed
                                                            // query also ends the save, using the API's last
                                                            // error as the message.
                                                            DataSet dsTemp = Api.Zselect(Globals.RepDataValue,
                                                                "SELECT * FROM FIN WHERE Status='O'");
                                                            if (dsTemp == null)
                                                            {
                                                                errorMessage = Api.LastError;
                                                            }
                                                            else if (dEchu
                                                                <= Convert.ToDateTime(dsTemp.Tables[0].Rows[0]["Debut"]))
                                                            {
                                                                errorMessage =
                                                                    string.Format(
                                                                        _Divers.Iif_langue(Globals.Langue,
                                                                            "La date d'échéance sort de l'exercice !\r\n" +
                                                                            "(Date d'ouverture de l'exercice: {0})",
                                                                            "Das Fälligkeitsdatum der Frist liegt außerhalb des Geschäftsjahres!\r\n"
                                                                            + "(Geschäftsjahr Eröffungsdatum: {0})",
                                                                            "Date d'échu est en dehors de l'exercice!"
                                                                            + "(Date d'ouverture de l'exercice: {0})"),
                                                                        Convert.ToDateTime(dsTemp.Tables[0].Rows[0]["Debut"]).ToShortDateString());
                                                                InsertFailed = true;
                                                            }
                                                            else
                                                            {
                                                                // The only outcome of this block that lets the save
                                                                // continue.
                                                                bEchu = false;
                                                            }
                                                            if (bEchu)
                                                            {
                                                                if (BookingForm != null)
                                                                {
                                                                    BookingFormInstance.Enabled = true;
                                                                    BookingFormInstance.AwaitingFocus = false;
                                                                }
                                                                return false;
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // DEBITEUR must round to zero at decimaux places. With decimaux 2, a value of
                // 0.004 rounds to 0 and passes, while 0.01 fails. The amount is shown with the
                // format "###,###,###,##0.00": Iif adds "." and Replicate adds "00".
                if (Math.Round(Convert.ToDouble(PIEDS_C["DEBITEUR"]), decimaux) != 0)
                {
                    double tCredit = Convert.ToDouble(PIEDS_C["DEBITEUR"]);
                    errorMessage = (Api.Iif_langue(Globals.Langue, 41) + " " + _Divers.Iif_langue(
                        Globals.Langue, "Écart de ", "Abweichung von ", "Écart de "))
                        + String.Format(" {0}", tCredit.ToString("###,###,###,##0"
                        + Api.Iif(decimaux > 0, ".", "") + Api.Replicate("0", decimaux)));
                    InsertFailed = true;
                    return false;
                }
            }
            else if (typeSaisie == 3)
            {
                // In type 3 with AUTONUM, DEBIT and CREDIT are compared after rounding to
                // decimaux. A mismatch blocks the save only when bUseTVA is off, and the message
                // shows DEBIT minus CREDIT.
                if (Convert.ToBoolean(SEQUENC["AUTONUM"]))
                {
                    if (Math.Round(Convert.ToDouble(PIEDS_C["DEBIT"]), decimaux) !=
                        Math.Round(Convert.ToDouble(PIEDS_C["CREDIT"]), decimaux))
                    {
                        if (!Convert.ToBoolean(SEQUENC["bUseTVA"]))
                        {
                            double tCredit = Convert.ToDouble(PIEDS_C["DEBIT"]) - Convert.ToDouble(PIEDS_C["CREDIT"]);
                            errorMessage = (Api.Iif_langue(Globals.Langue, 43) + " " +
                                _Divers.Iif_langue(Globals.Langue, "Écart de ",
                                "Abweichung von ", "Écart de ")) +
                                String.Format(" {0}", tCredit.ToString("###,###,###,##0"
                                + Api.Iif(decimaux > 0, ".", "") + Api.Replicate("0", decimaux)));
                            InsertFailed = true;
                            return false;
                        }
                    }
                }

                // Desktop only. For an entry with Piece 0 and no TVA, PACKET is compared with the
                // negated COUNTER+1 lookup from DOSSIER, rounded to 5 decimals.
                if (!Api.IsWeb)
                {
                    if (Piece == 0)
                    {
                        if (!Convert.ToBoolean(SEQUENC["bUseTVA"]))
                        {
                            double packetNext = -MercatorController.xFunctions.xLookUpDouble("TOP 1 COUNTER+1",
                                "DOSSIER", SEQUENC["EXERCICE"].ToString(), "WHERE BASE =@0");
                            var nFolderPacket = Convert.ToDouble(PIEDS_C["PACKET"]);
                            if (Math.Round(packetNext - nFolderPacket, 5) != 0)
                            {
                                var s = String.Format(
                                        _Divers.Iif_langue(Globals.Langue,
                                            "Le lot {0} ne correspond pas à celui de votre dossier.\rCe numéro de lot est inférieur à votre compteur.\r\rCorriger le numéro de lot pour prendre le prochain libre ?",
                                            "Das Paket {0} stimmt nicht mit dem Ihrer Akte überein. \rDies Paketnummer ist niedriger als Ihr Zähler.\rPakete zu berichtigen, um die nächste frei zu nehmen?",
                                            "Le lot {0} ne correspond à celui de votre dossier.\rCe numéro de lot est inférieur à votre compteur.\r\rCorriger le numéro de lot pour prendre le prochain libre ?"),
                                        SEQUENC["EXERCICE"])
                                    .Replace("\r", "\r\n");
                                // Answer 1 shifts NUMPIECE and CREDIT by the same delta
                                // (packetNext minus PACKET) and then stores packetNext. For
                                // example, PACKET 5, packetNext 7 and NUMPIECE 12 give NUMPIECE
                                // 14, CREDIT raised by 2 and PACKET 7. Answer 3 aborts, and any
                                // other answer keeps the entered packet.
                                int answer = Dialogs.Answer3Buttons(s,
                                    _Divers.Iif_langue(Globals.Langue, "Corriger", "Korrigieren", "Corriger"),
                                    _Divers.Iif_langue(Globals.Langue, "Réutiliser", "Wiederverwenden",
                                        "Réutiliser"), Api.Iif_langue(Globals.Langue, 1));

                                if (answer == 1)
                                {
                                    PIEDS_C["NUMPIECE"] = Math.Round(Convert.ToDouble(PIEDS_C["NUMPIECE"]) + packetNext -
                                        Convert.ToDouble(PIEDS_C["PACKET"]), Convert.ToInt32(
                                        PIEDS_C["dblDecimBase"]));
                                    PIEDS_C["CREDIT"] = Math.Round(Convert.ToDouble(PIEDS_C["CREDIT"]) + packetNext -
                                        Convert.ToDouble(PIEDS_C["PACKET"]), Convert.ToInt32(
                                            PIEDS_C["dblDecimBase"]));
                                    PIEDS_C["PACKET"] = packetNext;
                                }
                                else if (answer == 3)
                                {
                                    // The abort returns with errorMessage null and InsertFailed
                                    // false, so callers get no message to show.
                                    return false;
                                }
                            }
                        }
                    }
                }

                if (!Api.IsWeb)
                {
                    // The prompt appears only on the desktop, for Piece above 0 with both TVA and
                    // AUTONUM off, when Piece is below COMPTEUR and EXERCICE is non-empty. Answer
                    // 1 sets bDeleteComplement and continues, answer 3 aborts silently, and any
                    // other answer continues unchanged.
                    if (Piece > 0)
                    {
                        if (!Convert.ToBoolean(SEQUENC["bUseTVA"]))
                        {
                            if (!Convert.ToBoolean(SEQUENC["AUTONUM"]))
                            {
                                if (Piece < Convert.ToInt64(SEQUENC["COMPTEUR"]))
                                {
                                    if (SEQUENC["EXERCICE"].ToString() != "")
                                    {
                                        string message =
                                            _Divers.Iif_langue(Globals.Langue,
                                                "Le n° de pièce {0} est inférieur au compteur {1}.\r\n" +
                                                "L'écriture n'a pas pu être enregistrée.\r\rVoulez-vous modifier le n° de pièce de l'écriture ?",
                                                "Die Belegnummer {0} ist geringer als der Zähler {1}! \r\n" +
                                                "Die Buchung kann nicht gespeichert werden. Wollen Sie die Buchungs-Belegnummer ändern?",
                                                "");
                                        int answser = Dialogs.AnswerYesNoCancel(message);
                                        if (answser == 1)
                                        {
                                            bDeleteComplement = true;
                                        }
                                        else if (answser == 3)
                                        {
                                            return false;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            else if (typeSaisie == 4 && LIGNES_C != null)
            {
                // Type 4 rounds CREDIT to 5 decimals rather than to decimaux, so 0.000004 passes
                // while 0.00001 is rejected. The message picture is CptaBasePict with "n" replaced
                // by a zero pattern of decimaux places.
                var tCredit = Math.Round(Convert.ToDouble(PIEDS_C["CREDIT"]), 5);
                if (tCredit != 0)
                {
                    errorMessage = (Api.Iif_langue(Globals.Langue, 40) + " " + _Divers.Iif_langue(
                        Globals.Langue, "Écart de ", "Abweichung von ", "Écart de "))
                        + String.Format(" {0}", tCredit.ToString(Globals.CptaBasePict.Replace("n",
                        "0" + Api.Iif(decimaux > 0, ".", "") + Api.Replicate("0", decimaux))));
                    InsertFailed = true;
                    return false;
                }
            }

            // With a caller-owned transaction, a failure returns at once, with no rollback and no
            // reset of amounts or lines; that cleanup falls to the caller.
            if (connection != null && sqlTransaction != null)
            {
                if (!SaveBookingLines(connection, sqlTransaction, bDeleteComplement, ask,
                    checkSequences, decimaux, typeSaisie))
                {
                    return false;
                }
            }
            else
            {
                // The connection is disposed by the using block. A null inner Connection ends the
                // save before any transaction is opened.
                using (var sqlCon = new MercatorSqlConnection(Globals.RepDataValue))
                {
                    if (sqlCon.Connection == null)
                    {
                        errorMessage = "Connexion impossible";
                        InsertFailed = false;
                        return false;
                    }
                    using (SqlTransaction tr = sqlCon.Connection.BeginTransaction())
                    {
                        if (!SaveBookingLines(sqlCon, tr, bDeleteComplement, ask,
                                checkSequences, decimaux, typeSaisie))
                        {
                            // On failure the order is rollback first, then reset of the amount
                            // columns, then removal of the first line, so the in-memory entry is
                            // adjusted only after the database work is undone.
                            Api.SafeRollback(tr);

                            ResetAmountColumns();
                            RemoveFirstLine();
                            return false;
                        }
                        // Committed only after SaveBookingLines reported success for every step it
                        // performs.
                        tr.Commit();
                    }
                }
            }

            // Post-save step for interactive saves. RemoveFirstLine runs before AcceptChanges, so
            // its change is accepted together with the saved rows instead of staying pending.
            if (ask)
            {
                Api.SetDateTimeTo01010001(LIGNES_C);

                RemoveFirstLine();
                DataSet.AcceptChanges();

                HasDeletedRows = false;

                // Sets bSaisieEnCours on the register row (table named from the database name plus
                // "_REG") whose dblREGNO equals EngineIdentifier. It runs through Api.SqlExec
                // outside the transaction used above.
                using (var cmdLigneUpdate = new System.Data.SqlClient.SqlCommand(
                    string.Format("UPDATE {0} SET bSaisieEnCours=1 WHERE dblREGNO=@dblRegNo",
                        Globals.DatabaseNameValue + "_REG")))
                {
                    cmdLigneUpdate.Parameters.AddWithValue("@dblREGNo", EngineIdentifier).SqlDbType = SqlDbType.VarChar;
                    cmdLigneUpdate.Parameters.AddWithValue("@dblTYPSAIS",
                        PIEDS_C["TYPSAIS"]).SqlDbType = SqlDbType.TinyInt;
                    cmdLigneUpdate.Parameters.AddWithValue("@dateMOUVE",
                        PIEDS_C["DATMOUV"]).SqlDbType = SqlDbType.Char;
                    var pUser = cmdLigneUpdate.Parameters.AddWithValue("@nCURUSER",
                        PIEDS_C["CURUSER"]);
                    var pBorder = cmdLigneUpdate.Parameters.AddWithValue("@plBORDER",
                        Globals.SpIdValue);

                    // If this update fails, a form only gets its validate button disabled and the
                    // method still goes on to return true. Without a form, an ApplicationException
                    // is thrown.
                    if (!Api.SqlExec(Globals.RepDataValue, cmdLigneUpdate))
                    {
                        if (BookingFormInstance != null)
                            BookingFormInstance.valider.Enabled = false;
                        else
                            throw new ApplicationException("Erreur lors de l'enregistrement!");
                    }
                }
            }

            // The entry is already written at this point, so an exception from an AfterSave
            // handler is shown to the user and swallowed instead of turning the result into a
            // failure.
            try
            {
                RaiseAfterSave();
            }
            catch (Exception ex)
            {
                Dialogs.ShowException("BookingEngine.Save_Failed", ex);
            }

            // Only entries created here (not opened from an existing booking) with bFirstSave set
            // update the per-journal record in Accounting.entriesByKey. The record is created on
            // first use for a journal from the header's exercise, due date, movement dates and
            // piece number.
            if (!CreatedForExistingBooking)
            {
                if (Convert.ToBoolean(SEQUENC["bFirstSave"]))
                {
                    var dEntry = Convert.ToDateTime(PIEDS_C["DATMOUVEE"]);
                    if (!Accounting.entriesByKey.ContainsKey(Journal))
                    {
                        Accounting.entriesByKey.Add(Journal,
                            new Dialogs2.JobRecord(Type, Journal,
                                PIEDS_C["EXERCICE"].ToString(), Convert.ToDateTime(PIEDS_C["DateEchu"]),
                                Convert.ToDateTime(PIEDS_C["DATMOUVE"]),
                                dEntry, PIEDS_C["NUMPIECE"].ToString()));
                    }
                    else
                    {
                        // For a known journal, ExpiresAt and Notes are updated only when DATMOUVEE
                        // lies between CreatedAt and ModifiedAt, both ends inclusive. Outside that
                        // range the record stays untouched.
                        if (dEntry >=
                            Accounting.entriesByKey[Journal].CreatedAt)
                        {
                            if (dEntry <=
                                Accounting.entriesByKey[Journal].ModifiedAt)
                            {
                                Accounting.entriesByKey[Journal].ExpiresAt = dEntry;
                                Accounting.entriesByKey[Journal].Notes =
                                    PIEDS_C["NUMPIECE"].ToString();
                            }
                        }
                    }
                }
            }

            // Open forms are refreshed only on the success path, so they show the data just
            // written.
            if (BookingFormInstance != null)
                BookingFormInstance.RefreshOpenForms();
            return true;
        }
    }
}
