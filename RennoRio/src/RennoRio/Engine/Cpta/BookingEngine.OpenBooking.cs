/*
 * Opens one existing piece, given by type and number, as a BookingEngine. It first checks the
 * accounting tables and the user's rights. It then builds a multi-statement SQL batch whose
 * fragments depend on the piece type, the optional exercise suffix and option flags, and runs it
 * on the given transaction or the global repository, or takes the result from a cache in two
 * contexts. The result tables are renamed by position and checked in order; one row of table 2 is
 * then filled with type, number, date, time, period and rate. Leftover tables are dropped,
 * option-driven columns are added, and UpdateAmounts and Initialize finish the engine.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.Text;
using MercatorApi;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : RennoRio.Interfaces.IEngine, IDisposable
    {
        #region Creation

        /// <summary>
        /// Reports failures through the returned engine's error state, not by throwing, so callers
        /// must check it. The branches expect pTypePiece values 1 to 4, and any other value follows
        /// the paths for "&lt;= 2" or the final else. pModif only relaxes the check on the header
        /// type/status pair further down.
        /// </summary>
        internal static BookingEngine OpenBooking(int pTypePiece, string pNoPiece, bool pModif, string pExercicePrec, ContextEnum pContext, SqlTransaction pTrans)
        {
            // Normalizes the suffix so later concatenations can splice pExercicePrec in directly:
            // null becomes "", and a non-empty value gets a pooled tail appended. Several
            // fragments below test for "" to choose between a pooled literal and a HelperInstance
            // value.
            if (pExercicePrec == null) pExercicePrec = "";
            else if (pExercicePrec != "") pExercicePrec += StringPool.GetString(26478);


            // The engine is created before any check so every early exit can return it with its
            // error set.
            BookingEngine BE = new BookingEngine(pExercicePrec, true, pContext);

            // Every later step reads these Accounting members, so a missing one must stop here
            // before anything dereferences it.
            if (BE.Accounting == null
                || BE.Accounting.lignesSourceTable == null || BE.Accounting.lignesAnaSourceTable == null || BE.Accounting.lignesAnaSourceTable == null || BE.Accounting.externalLabels == null)
            {
                BE.SetErrorAndStop(StringPool.GetString(62162));
                return BE;
            }

            // The user row must expose a rights column whose name is built from a pooled prefix,
            // the type number and a pooled suffix; for type 3 the name is prefix + "3" + suffix.
            // If that column is absent, the type is refused.
            if (!Globals.CurrentUser.Table.Columns.Contains(string.Concat(StringPool.GetString(33531), pTypePiece.ToString(), StringPool.GetString(62271))))
            {
                BE.SetErrorAndStop(StringPool.GetString(33551));
                return BE;
            }

            // Outside web mode the rights column must also hold true; in web mode only its
            // existence is checked.
            if (!MercatorApi.Api.IsWeb)
            {
                if (!Convert.ToBoolean(Globals.CurrentUser[string.Concat(StringPool.GetString(33531), pTypePiece.ToString(), StringPool.GetString(62271))]))
                {
                    BE.SetErrorAndStop(StringPool.GetString(62280));
                    return BE;
                }
            }

            // Iif_langue picks one of three message variants by Globals.Langue, the same pattern
            // used for every localized message below.
            if (BE.Accounting.lignesSourceTable.Rows.Count == 0)
            {
                BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(62335), StringPool.GetString(62388), StringPool.GetString(62437)));
                return BE;
            }

            // For VersionNumber below 850 only errorMessage is set, without SetErrorAndStop, when
            // the global engine's footer field list has this key.
            if (Globals.VersionNumber < 850)
            {
                if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(StringPool.GetString(33641)))
                {
                    BE.errorMessage = StringPool.GetString(33662);
                    return BE;
                }
            }


            // The order of appended statements fixes the order of result tables, and the code
            // below addresses tables 0 to 9 by position. Inserting or removing a statement shifts
            // those indexes.
            StringBuilder SQL = new StringBuilder();

            // Only types up to 2 get the leading parameter section.
            if (pTypePiece <= 2)
            {
                AppendParameterSection(SQL, pTypePiece, pExercicePrec);
            }

            SQL.AppendLine(StringPool.GetString(33749));
            SQL.AppendLine(StringPool.GetString(33810));
            SQL.AppendLine(StringPool.GetString(33859));
            SQL.AppendLine(StringPool.GetString(33932));
            SQL.AppendLine(StringPool.GetString(62480));
            SQL.AppendLine(StringPool.GetString(62549));
            SQL.AppendLine(StringPool.GetString(62594));
            SQL.AppendLine(StringPool.GetString(62641));
            SQL.AppendLine(StringPool.GetString(33981));

            // Type 4 reads through a fragment that carries the suffix; every other type uses a
            // fixed fragment.
            if (pTypePiece == 4)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(62676), pExercicePrec, StringPool.GetString(34608)));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(34279));
            }

            SQL.AppendLine(StringPool.GetString(62731));
            SQL.AppendLine(string.Concat(StringPool.GetString(62804), pExercicePrec, StringPool.GetString(34608)));
            // With a suffix a pooled literal is used; without one the text comes from
            // HelperInstance under the same key later given to table 0.
            SQL.AppendLine(string.Concat(StringPool.GetString(34756), pExercicePrec != "" ? StringPool.GetString(34771) : Globals.HelperInstance[StringPool.GetString(26678)], StringPool.GetString(34790), pExercicePrec, StringPool.GetString(34877)));
            SQL.AppendLine(StringPool.GetString(35149));
            SQL.AppendLine(StringPool.GetString(2123));
            SQL.AppendLine(StringPool.GetString(35174));
            SQL.AppendLine(StringPool.GetString(35231));
            SQL.AppendLine(string.Concat(StringPool.GetString(35296), pExercicePrec, StringPool.GetString(35399)));
            SQL.AppendLine(string.Concat(StringPool.GetString(35539), pExercicePrec, StringPool.GetString(35656)));
            SQL.AppendLine(StringPool.GetString(35725));
            SQL.AppendLine(string.Concat(StringPool.GetString(35790), pExercicePrec, StringPool.GetString(35913)));
            SQL.AppendLine(string.Concat(StringPool.GetString(36045), pExercicePrec, StringPool.GetString(36138)));
            SQL.AppendLine(StringPool.GetString(36268));
            SQL.AppendLine(StringPool.GetString(36301));
            SQL.AppendLine(StringPool.GetString(36320));
            SQL.AppendLine(StringPool.GetString(36385));
            SQL.AppendLine(StringPool.GetString(36450));
            SQL.AppendLine(StringPool.GetString(2278));

            // Any non-zero ApplicationKind adds one more fragment.
            if ((int)Globals.ApplicationKind != 0)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(62885), pExercicePrec, StringPool.GetString(62980)));
            }

            // Lowercases the user name and adds the block when it contains both strings of either
            // pair; && binds tighter than ||, so each pair is tested as a unit.
            if (Globals.NomUtilValue.ToLower().Contains(StringPool.GetString(63063)) && Globals.NomUtilValue.ToLower().Contains(StringPool.GetString(63072))
                || Globals.NomUtilValue.ToLower().Contains(StringPool.GetString(63087)) && Globals.NomUtilValue.ToLower().Contains(StringPool.GetString(63096)))
            {
                SQL.AppendLine(StringPool.GetString(63107));
                SQL.AppendLine(string.Concat(StringPool.GetString(63136), pExercicePrec, StringPool.GetString(63205)));
                SQL.AppendLine(StringPool.GetString(63238));
                SQL.AppendLine(StringPool.GetString(63255));
            }

            SQL.AppendLine(StringPool.GetString(63298));
            SQL.AppendLine(StringPool.GetString(63628));
            SQL.AppendLine(StringPool.GetString(2123));

            // Per-type source fragments: 1, 2 and 3 have their own branch, and 4 or any other
            // value takes the else branch.
            if (pTypePiece == 1)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(63774), pExercicePrec, StringPool.GetString(64238)));
                SQL.AppendLine(string.Concat(StringPool.GetString(36780), pExercicePrec != "" ? StringPool.GetString(5728) : Globals.HelperInstance[StringPool.GetString(26693)], StringPool.GetString(37802), pExercicePrec, StringPool.GetString(64291)));
            }
            else if (pTypePiece == 2)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(64356), pExercicePrec, StringPool.GetString(64238)));
                SQL.AppendLine(string.Concat(StringPool.GetString(36780), pExercicePrec != "" ? StringPool.GetString(5728) : Globals.HelperInstance[StringPool.GetString(26693)], StringPool.GetString(37802), pExercicePrec, StringPool.GetString(64820)));
            }
            else if (pTypePiece == 3)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(64885), pExercicePrec, StringPool.GetString(64238)));
                SQL.AppendLine(StringPool.GetString(38817));
                SQL.AppendLine(string.Concat(StringPool.GetString(38928), pExercicePrec, StringPool.GetString(65161)));
                SQL.AppendLine(string.Concat(StringPool.GetString(36780), pExercicePrec != "" ? StringPool.GetString(5728) : Globals.HelperInstance[StringPool.GetString(26693)], StringPool.GetString(37802), pExercicePrec, StringPool.GetString(65240)));
            }
            else
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(64885), pExercicePrec, StringPool.GetString(64238)));
                SQL.AppendLine(StringPool.GetString(39726));
                SQL.AppendLine(string.Concat(StringPool.GetString(39759), pExercicePrec != "" ? StringPool.GetString(5728) : Globals.HelperInstance[StringPool.GetString(26693)], StringPool.GetString(37802), pExercicePrec, StringPool.GetString(65618)));
                SQL.AppendLine(StringPool.GetString(39790));
                SQL.AppendLine(string.Concat(StringPool.GetString(39807), pExercicePrec, StringPool.GetString(65653)));
            }

            // The same three-way split: types up to 2, type 3, and the rest.
            if (pTypePiece <= 2)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(65708), pExercicePrec, StringPool.GetString(65988)));
            }
            else if (pTypePiece == 3)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(66043), pExercicePrec, StringPool.GetString(65988)));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(51841));
                SQL.AppendLine(StringPool.GetString(44429));
                SQL.AppendLine(StringPool.GetString(39790));
                SQL.AppendLine(string.Concat(StringPool.GetString(66433), pExercicePrec, StringPool.GetString(65988)));
            }

            // For types other than 3, AppendFormat inserts the external label into the pooled
            // fragment's placeholder.
            if (pTypePiece == 3)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(66831), pExercicePrec, StringPool.GetString(66922)));
                SQL.AppendLine(string.Concat(StringPool.GetString(66987), pExercicePrec, StringPool.GetString(67054)));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(67121));
                SQL.AppendFormat(string.Concat(StringPool.GetString(67182), pExercicePrec, StringPool.GetString(67255)), BE.Accounting.externalLabels[StringPool.GetString(67324)]);
            }

            SQL.AppendLine(StringPool.GetString(2278));
            SQL.AppendLine(StringPool.GetString(45122));
            SQL.AppendLine(StringPool.GetString(2123));
            SQL.AppendLine(StringPool.GetString(45131));
            SQL.AppendLine(StringPool.GetString(45206));
            SQL.AppendLine(StringPool.GetString(45285));
            SQL.AppendLine(StringPool.GetString(67345));
            SQL.AppendLine(StringPool.GetString(67444));
            SQL.AppendLine(StringPool.GetString(2278));

            // This option flag is tested again further down; all of these tests must agree with
            // the removals after the query.
            if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(67499), pExercicePrec, StringPool.GetString(67584)));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(67647));
            }

            // The option fragment is used only when the option is on and the type is up to 2, and
            // the same condition later decides whether that result table is kept.
            if (Globals.MercatorOptions.Contains(StringPool.GetString(32914)) && pTypePiece <= 2)
            {
                SQL.AppendLine(string.Concat(StringPool.GetString(67678), pExercicePrec, StringPool.GetString(67795)));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(67858));
            }

            if (Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
            {
                SQL.AppendLine(StringPool.GetString(67893));
                SQL.AppendLine(StringPool.GetString(67952));
                SQL.AppendLine(StringPool.GetString(45122));
                // Formats the fragment with the suffix, or with a pooled default when the suffix
                // is empty.
                SQL.AppendFormat(StringPool.GetString(68043), pExercicePrec != "" ? pExercicePrec : StringPool.GetString(46534));
            }
            else
            {
                SQL.AppendLine(StringPool.GetString(68183));
            }

            DataSet DS = null;

            // The cache is consulted only in these two contexts. Its key combines the SQL text,
            // type, number, two external labels and the suffix, so any change to the built SQL
            // yields a different entry.
            if (BE.contextKind == ContextEnum.PostIntoAccounting || BE.contextKind == ContextEnum.ImmPeriodicBookings)
            {
                DS = GetCachedDataSet(SQL, pTypePiece, pNoPiece, BE.Accounting.externalLabels[StringPool.GetString(31992)], BE.Accounting.externalLabels[StringPool.GetString(32329)], pExercicePrec);
            }

            if (DS == null)
            {
                if (pTrans != null)
                {
                    // Binding the command to the transaction's connection lets the query run
                    // inside the caller's transaction.
                    SqlCommand Cmd = new SqlCommand(SQL.ToString(), pTrans.Connection, pTrans);
                    try
                    {
                        DS = Api.Zselect(pTrans.Connection, Cmd,
                        new MercatorSqlParam(StringPool.GetString(1439), pTypePiece, SqlDbType.Int),
                        new MercatorSqlParam(StringPool.GetString(58946), pNoPiece, SqlDbType.Char),
                        new MercatorSqlParam(StringPool.GetString(44724), BE.Accounting.externalLabels[StringPool.GetString(31992)], SqlDbType.Char),
                        new MercatorSqlParam(StringPool.GetString(44887), BE.Accounting.externalLabels[StringPool.GetString(32329)], SqlDbType.Char));
                    } finally{
                        // The command is disposed even if Zselect throws.
                        if (Cmd != null) Cmd.Dispose();
                    }
                }
                else
                {
                    // Without a transaction the query runs through the global repository
                    // connection.
                    DS = Api.Zselect(Globals.RepData, SQL.ToString(),
                        new MercatorSqlParam(StringPool.GetString(1439), pTypePiece, SqlDbType.Int),
                        new MercatorSqlParam(StringPool.GetString(58946), pNoPiece, SqlDbType.Char),
                        new MercatorSqlParam(StringPool.GetString(44724), BE.Accounting.externalLabels[StringPool.GetString(31992)], SqlDbType.Char),
                        new MercatorSqlParam(StringPool.GetString(44887), BE.Accounting.externalLabels[StringPool.GetString(32329)], SqlDbType.Char));
                }

                // A null DataSet means the query failed; the API's last error is returned, and
                // BE.Data is not set.
                if (DS == null)
                {
                    BE.errorMessage = Api.GetLastError();
                    return BE;
                }

                // DS is normalized before the tables are renamed and copied into the cache, so
                // cached entries are stored in the same state.
                MercatorApi.Api.TrimEndDataSet(DS);

                // Only tables 0, 2, 3, 4, 7 and 8 get names; tables 1, 5, 6 and 9 stay positional
                // because they are read once and then removed.
                DS.Tables[0].TableName = StringPool.GetString(26678);
                DS.Tables[2].TableName = StringPool.GetString(26596);
                DS.Tables[3].TableName = StringPool.GetString(26693);
                DS.Tables[4].TableName = StringPool.GetString(26611);
                DS.Tables[7].TableName = StringPool.GetString(26628);
                DS.Tables[8].TableName = StringPool.GetString(26653);
                if (BE.contextKind == ContextEnum.PostIntoAccounting || BE.contextKind == ContextEnum.ImmPeriodicBookings)
                {
                    // Stores a copy, so the row added to table 2 and the table removals below do
                    // not alter the cached entry.
                    StoreCachedDataSet(SQL, pTypePiece, pNoPiece, BE.Accounting.externalLabels[StringPool.GetString(31992)], BE.Accounting.externalLabels[StringPool.GetString(32329)], pExercicePrec, DS.Copy());
                }
            }
            else
            {
                // On a cache hit the piece number is written to the console and the query step is
                // skipped.
                Console.WriteLine(StringPool.GetString(68266) + pNoPiece);
            }

            // Data is attached before the checks, so most error exits still carry the loaded
            // DataSet; only the three cancel paths below clear it.
            BE.Data = DS;

            // Table 1 is expected to return exactly one row of status flags and values; this flag
            // blocks opening.
            if (Convert.ToBoolean(DS.Tables[1].Rows[0][StringPool.GetString(68281)]))
            {
                BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(68302),
                    StringPool.GetString(68383),
                    StringPool.GetString(68466)));
                return BE;
            }

            // An empty table 0 means the number matched nothing, and the message includes
            // pNoPiece.
            if (DS.Tables[0].Rows.Count == 0)
            {
                BE.SetErrorAndStop(StringPool.GetString(58976) + pNoPiece + StringPool.GetString(17223));
                return BE;
            }

            if (Convert.ToBoolean(DS.Tables[1].Rows[0][StringPool.GetString(59176)]))
            {
                BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(59211),
                    StringPool.GetString(59292),
                    StringPool.GetString(59393)));
                return BE;
            }

            // A non-empty value here blocks opening, and the message is formatted with it and a
            // second column.
            if (DS.Tables[1].Rows[0][StringPool.GetString(59486)].ToString() != "")
            {
                BE.SetErrorAndStop(string.Format(_Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(59519),
                    StringPool.GetString(59665),
                    StringPool.GetString(59813)),
                    DS.Tables[1].Rows[0][StringPool.GetString(59965)],
                    DS.Tables[1].Rows[0][StringPool.GetString(59486)]));
                return BE;
            }

            // The user's value must be at least both header values. A user at 3 facing header
            // values 2 and 4 is refused, because 3 < 4. Only errorMessage is set here.
            if (Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < Convert.ToInt32(DS.Tables[0].Rows[0][StringPool.GetString(24437)])
                || Convert.ToInt32(Globals.CurrentUser[StringPool.GetString(24437)]) < Convert.ToInt32(DS.Tables[0].Rows[0][StringPool.GetString(68565)]))
            {
                BE.errorMessage = StringPool.GetString(59980);
                return BE;
            }

            // The restriction is skipped when posting into accounting. An empty user value means
            // no restriction; otherwise it must contain the header value as a substring, so "ABC"
            // admits "B".
            if (pContext != ContextEnum.PostIntoAccounting)
            {
                if (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "")
                {
                    if (!Globals.CurrentUser[StringPool.GetString(24301)].ToString().Contains(DS.Tables[0].Rows[0][StringPool.GetString(1892)].ToString()))
                    {
                        BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                            StringPool.GetString(60041),
                            StringPool.GetString(60106),
                            StringPool.GetString(60171))
                            + StringPool.GetString(5503) + DS.Tables[0].Rows[0][StringPool.GetString(60248)].ToString());
                        return BE;
                    }
                }
            }

            // A header with type 4 and status 5 can be opened only when pModif is true.
            if (Convert.ToInt32(DS.Tables[0].Rows[0][StringPool.GetString(9782)]) == 4)
            {
                if (Convert.ToInt32(DS.Tables[0].Rows[0][StringPool.GetString(27682)]) == 5 && !pModif)
                {
                    BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(68580),
                        StringPool.GetString(68663),
                        StringPool.GetString(68748)));
                    return BE;
                }
            }

            // Table 6 must have a row because its first row supplies values for table 2 below. The
            // message depends on whether the header type is 3.
            if (DS.Tables[6].Rows.Count == 0)
            {
                if (Convert.ToInt32(DS.Tables[0].Rows[0][StringPool.GetString(9782)]) == 3)
                {
                    BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(68831),
                        StringPool.GetString(68904),
                        StringPool.GetString(68981)));
                }
                else
                {
                    BE.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(69068),
                        StringPool.GetString(69123),
                        StringPool.GetString(69192)));
                }
                return BE;
            }

            // Msg stays "" in web mode or when no prompt is shown, and it is written into the new
            // row either way.
            string Msg = "";
            if (!MercatorApi.Api.IsWeb)
            {
                // A non-empty value asks the user to confirm; answering no cancels and clears
                // Data.
                if (DS.Tables[1].Rows[0][StringPool.GetString(69255)].ToString() != "")
                {
                    if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(69284),
                        StringPool.GetString(69428),
                        StringPool.GetString(69584)), DS.Tables[1].Rows[0][StringPool.GetString(69255)])
                        + StringPool.GetString(5503)
                        + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(31294), StringPool.GetString(31315), StringPool.GetString(31342))))
                    {
                        BE.errorMessage = StringPool.GetString(69720);
                        BE.Data = null;
                        return BE;
                    }
                }

                // When this header flag is set, the user must type a string. PwdKey depends on a
                // ParamsMap setting: one value builds a key from the piece number, another from
                // the type, and anything else leaves it empty.
                if (Convert.ToBoolean(DS.Tables[0].Rows[0][StringPool.GetString(69735)]))
                {
                    string PwdKey = "";
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(69750)))
                    {
                        if (Globals.ParamsMap[StringPool.GetString(69750)] == StringPool.GetString(69771)) PwdKey = StringPool.GetString(69788) + pNoPiece + StringPool.GetString(69811);
                        else if (Globals.ParamsMap[StringPool.GetString(69750)] == StringPool.GetString(69816)) PwdKey = StringPool.GetString(69825) + pTypePiece.ToString() + StringPool.GetString(16911);
                    }

                    // The input length is capped at the Length of this FieldListPieds entry.
                    Msg = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue,
                        StringPool.GetString(69840),
                        StringPool.GetString(69863),
                        StringPool.GetString(69888)),
                        "", false, BE.Accounting.FieldListPieds[StringPool.GetString(69911)].Length, true);

                    // A null answer ends the open the same way as the refused confirmation.
                    if (Msg == null)
                    {
                        BE.errorMessage = StringPool.GetString(69720);
                        BE.Data = null;
                        return BE;
                    }

                    // If a second flag is set, the entered string is looked up with PwdKey as the
                    // extra argument; any non-blank result stops the open with a message.
                    if (Convert.ToBoolean(DS.Tables[0].Rows[0][StringPool.GetString(69930)]))
                    {
                        if (MercatorController.xFunctions.xLookUpString(StringPool.GetString(26596), StringPool.GetString(69911), Msg, StringPool.GetString(33219), PwdKey).TrimEnd() != "")
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                StringPool.GetString(69951),
                                StringPool.GetString(70014),
                                StringPool.GetString(70061)));
                            BE.errorMessage = StringPool.GetString(69720);
                            BE.Data = null;
                            return BE;
                        }
                    }
                }
            }

            // Table 2 is expected to be empty from the query, so the added row is the one at index
            // 0; DataRowResetContent resets it before the fields are set.
            DS.Tables[2].Rows.Add(DS.Tables[2].NewRow());
            DataRow lDR = DS.Tables[2].Rows[0];
            Api.DataRowResetContent(lDR);
            lDR[StringPool.GetString(9782)] = pTypePiece;
            lDR[StringPool.GetString(23601)] = pNoPiece;
            lDR[StringPool.GetString(30407)] = Msg;
            lDR[StringPool.GetString(4610)] = Api.Ident();

            // When SEQUENC enables it and an entry exists for this number, the date and time come
            // from the entry's ExpiresAt instead of the clock.
            if (Convert.ToBoolean(BE.SEQUENC[StringPool.GetString(70114)]) && BE.Accounting.entriesByKey.ContainsKey(pNoPiece))
            {
                lDR[StringPool.GetString(33195)] = BE.Accounting.entriesByKey[pNoPiece].ExpiresAt.Date;
                lDR[StringPool.GetString(70131)] = BE.Accounting.entriesByKey[pNoPiece].ExpiresAt;
                // This header flag forces a pooled constant into the period field; otherwise the
                // entry's FiscalYear is used, and two more values come from the first matching
                // analytic row.
                if (Convert.ToBoolean(DS.Tables[0].Rows[0][StringPool.GetString(70142)]))
                {
                    lDR[StringPool.GetString(70151)] = StringPool.GetString(70166);
                }
                else
                {
                    lDR[StringPool.GetString(70151)] = BE.Accounting.entriesByKey[pNoPiece].FiscalYear;
                    // The filter is formatted with FiscalYear, and lDRs[0] assumes at least one
                    // row matches.
                    DataRow[] lDRs = BE.Accounting.lignesAnaSourceTable.Select(string.Format(StringPool.GetString(70179), BE.Accounting.entriesByKey[pNoPiece].FiscalYear));
                    lDR[StringPool.GetString(70202)] = lDRs[0][StringPool.GetString(70221)];
                    lDR[StringPool.GetString(70232)] = lDRs[0][StringPool.GetString(70247)];
                }
            }
            else
            {
                // A fixed moment, when set, overrides the clock. The time is built as hour,
                // separator, minute, each padded to two digits, so 9:05 gives "09" + separator +
                // "05".
                if (Globals.MomentFixedValue != DateTime.MinValue)
                {
                    lDR[StringPool.GetString(33195)] = Globals.MomentFixedValue.Date;
                    lDR[StringPool.GetString(70131)] = Globals.MomentFixedValue.Hour.ToString().PadLeft(2, '0') + StringPool.GetString(70254) + Globals.MomentFixedValue.Minute.ToString().PadLeft(2, '0');
                }
                else
                {
                    lDR[StringPool.GetString(33195)] = DateTime.Now.Date;
                    lDR[StringPool.GetString(70131)] = DateTime.Now.Hour.ToString().PadLeft(2, '0') + StringPool.GetString(70254) + DateTime.Now.Minute.ToString().PadLeft(2, '0');
                }
                if (Convert.ToBoolean(DS.Tables[0].Rows[0][StringPool.GetString(70142)]))
                {
                    lDR[StringPool.GetString(70151)] = StringPool.GetString(70166);
                }
                else
                {
                    // PeriodFromDate reads the date just stored, so the date must be assigned
                    // first.
                    BE.PeriodFromDate(Convert.ToDateTime(lDR[StringPool.GetString(33195)]));
                }
            }

            // Only type 3 fills this field, with 0 when table 5 has no row.
            if (pTypePiece == 3) lDR[StringPool.GetString(62059)] = (DS.Tables[5].Rows.Count == 0 ? (object)0 : DS.Tables[5].Rows[0][StringPool.GetString(70257)]);
            lDR[StringPool.GetString(33167)] = DS.Tables[6].Rows[0][StringPool.GetString(33167)];
            lDR[StringPool.GetString(26571)] = DS.Tables[6].Rows[0][StringPool.GetString(70284)];
            // The rate is 1 when the value equals the external label. Otherwise a ParamsMap
            // setting chooses between the reciprocal of xCours and xCours itself, so a quote of 4
            // gives 0.25 or 4.
            if (lDR[StringPool.GetString(33167)].ToString() == BE.Accounting.externalLabels[StringPool.GetString(67324)])
            {
                lDR[StringPool.GetString(29513)] = 1;
            }
            else if (Globals.ParamsMap[StringPool.GetString(61744)] == StringPool.GetString(61765))
            {
                lDR[StringPool.GetString(29513)] = 1d / MercatorController.xFunctions.xCours(lDR[StringPool.GetString(33167)].ToString(), Convert.ToDateTime(lDR[StringPool.GetString(33195)]));
            }
            else
            {
                lDR[StringPool.GetString(29513)] = MercatorController.xFunctions.xCours(lDR[StringPool.GetString(33167)].ToString(), Convert.ToDateTime(lDR[StringPool.GetString(33195)]));
            }

            // For type 4, when this line field exists and LIGNES_C is set, the footer table gets
            // an extra double column that starts at 0.
            if (BE.Accounting.FieldListLignes.ContainsKey(StringPool.GetString(29534)) && pTypePiece == 4 && BE.LIGNES_C != null)
            {
                BE.PIEDS_C.Table.Columns.Add(StringPool.GetString(61780), typeof(double));
                BE.PIEDS_C[StringPool.GetString(61780)] = 0;
            }


            lDR[StringPool.GetString(70291)] = Globals.UserId;
            lDR[StringPool.GetString(1892)] = DS.Tables[StringPool.GetString(26678)].Rows[0][StringPool.GetString(1892)];
            // The boolean is true only when the header status column equals 2.
            lDR[StringPool.GetString(26513)] = (Convert.ToInt32(DS.Tables[StringPool.GetString(26678)].Rows[0][StringPool.GetString(27682)]) == 2);
            // Overwrites the time value set above with the current clock, formatted with the
            // invariant culture, so the stored time always reflects the moment of opening.
            lDR[StringPool.GetString(70131)] = DateTime.Now.ToString(StringPool.GetString(70306), DateTimeFormatInfo.InvariantInfo);

            // Types up to 2 get DateTime.MinValue in this date field.
            if (pTypePiece <= 2)
            {
                lDR[StringPool.GetString(60604)] = DateTime.MinValue;
            }

            BE.userName = Globals.CurrentUser[StringPool.GetString(17453)].ToString();
            // The flag comes from table 9, or is forced on by the option when posting into
            // accounting; it must be read before table 9 is removed.
            BE.IsAnaSimplFlag = Convert.ToBoolean(DS.Tables[9].Rows[0][StringPool.GetString(70317)])
                || (Globals.MercatorOptions.Contains(StringPool.GetString(46543)) && pContext == ContextEnum.PostIntoAccounting);

            // Positional removals run from the highest index down. Removing table 1 first would
            // turn old table 5 into index 4 and the next removals would hit the wrong tables.
            DS.Tables.Remove(DS.Tables[9]);
            DS.Tables.Remove(DS.Tables[6]);
            DS.Tables.Remove(DS.Tables[5]);
            DS.Tables.Remove(DS.Tables[1]);
            // Named removals follow because names do not shift; each one mirrors the option and
            // type tests used when the SQL was built.
            if (!Globals.MercatorOptions.Contains(StringPool.GetString(46543)))
            {
                DS.Tables.Remove(DS.Tables[StringPool.GetString(26628)]);
            }
            // This table is dropped when it carries this column.
            if (DS.Tables[StringPool.GetString(26611)].Columns.Contains(StringPool.GetString(60331)))
            {
                DS.Tables.Remove(DS.Tables[StringPool.GetString(26611)]);
            }
            if (!Globals.MercatorOptions.Contains(StringPool.GetString(32914)) || pTypePiece > 2)
            {
                DS.Tables.Remove(DS.Tables[StringPool.GetString(26653)]);
            }

            // Constraints are added only after the leftover tables are gone.
            BE.AddUniqueConstraints();

            // For each index from 1 to 9 whose external label is non-empty, three columns (bool,
            // string, string) are added, plus one DataSet[] column.
            if (Globals.OptionsValue.Contains(StringPool.GetString(46543)))
            {
                if (BE.LIGNES_C != null)
                {
                    for (int i = 1; i <= 9; i++)
                    {
                        if (BE.Accounting.externalLabels[StringPool.GetString(60348) + i.ToString()] != "")
                        {
                            BE.LIGNES_C.Columns.Add(StringPool.GetString(60365) + i.ToString(), typeof(bool));
                            BE.LIGNES_C.Columns.Add(StringPool.GetString(60378) + i.ToString(), typeof(string));
                            BE.LIGNES_C.Columns.Add(StringPool.GetString(60391) + i.ToString(), typeof(string));
                        }
                    }
                    BE.LIGNES_C.Columns.Add(StringPool.GetString(27888), typeof(DataSet[]));
                }
            }

            // Each option adds its string column only when the matching line field exists and
            // LIGNES_C is set.
            if (Globals.OptionsValue.Contains(StringPool.GetString(58306)))
            {
                if (BE.LIGNES_C != null)
                {
                    if (BE.Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58315)))
                    {
                        BE.LIGNES_C.Columns.Add(StringPool.GetString(70350), typeof(string));
                    }
                }
            }

            if (Globals.OptionsValue.Contains(StringPool.GetString(58649)))
            {
                if (BE.LIGNES_C != null)
                {
                    if (BE.Accounting.FieldListLignes.ContainsKey(StringPool.GetString(58658)))
                    {
                        BE.LIGNES_C.Columns.Add(StringPool.GetString(70367), typeof(string));
                    }
                }
            }

            // Amounts are recomputed and the engine initialized last, after every added column is
            // in place.
            BE.UpdateAmounts();
            BE.Initialize();
            return BE;
        }


        #endregion
    }
}
