/*
 * Loads one existing accounting entry into a new BookingEngine. It first checks the engine's field
 * metadata and the current user's rights, then builds one multi-statement query whose text depends
 * on the domain number, the options and the fields present. It runs the query once with the
 * domain, type, journal and piece as parameters, then reshapes the returned tables into the
 * engine's data set. After that it decides whether the entry may be edited and, if so, runs a lock
 * statement and marks some columns read-only. The analytic lines are regrouped per accounting line
 * before Initialize is called. The early exits return the engine with an error recorded instead of
 * returning null.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using MercatorApi;
using RennoRio.Interfaces;
using RennoRio.Sig;
using Pool = Dialogs2.StringPool;

namespace RennoRio.Engine.Cpta {
    public partial class BookingEngine : IEngine, IDisposable {

        /// <summary>
        /// Builds and returns a loaded engine. Callers must inspect the returned engine's error
        /// state, because most failures return it rather than throwing.
        /// </summary>
        internal static BookingEngine LoadBooking(int domaine, int type, string journal, long piece, OpenModeEnum mode, string listeNumEx, ContextEnum context) {
            // A null list becomes empty, and a non-empty one gets a pooled suffix. Every later
            // concatenation into query text and database names therefore uses the suffixed form.
            // The empty string means "no value" everywhere below, which is why tests compare
            // against "".
            if (listeNumEx == null)
                listeNumEx = "";
            else if (listeNumEx != "")
                listeNumEx += Pool.GetString(26478);

            // The engine is created before any check so that each early exit can hand back an
            // object carrying its error.
            BookingEngine engine = new BookingEngine(listeNumEx, false, context);

            // The query text is built from the FieldsList properties, and two parameters are read
            // from externalLabels, so loading cannot go on if any of these collections is missing.
            if (engine.Accounting == null || engine.Accounting.FieldListPieds == null || engine.Accounting.FieldListLignes == null || engine.Accounting.lignesSourceTable == null || engine.Accounting.externalLabels == null) {
                engine.SetErrorAndStop(Pool.GetString(33428));
                return engine;
            }

            // VERIFICATIONS
            if (!Globals.CurrentUser.Table.Columns.Contains(Pool.GetString(33531) + domaine + Pool.GetString(33540))) {
                engine.errorMessage = Pool.GetString(33551);
                return engine;
            } else {
                if (!Convert.ToBoolean(Globals.CurrentUser[Pool.GetString(33531) + domaine + Pool.GetString(33540)])) {
                    engine.errorMessage = Pool.GetString(33584);
                    return engine;
                }
            }

            // Below version 850, a header field keyed by the same pooled name used later for the
            // lock prefix makes the load refuse outright. This test reads
            // Globals.EngineCptaInstance, not engine.Accounting.
            if (Globals.VersionNumber < 850) {
                if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(Pool.GetString(33641))) {
                    engine.errorMessage = Pool.GetString(33662);
                    return engine;
                }
            }

            // Everything appended to this builder becomes one batch run by Api.Zselect. The code
            // below reads its results by position up to index 11 and removes Tables[11]
            // unconditionally, so every branch must keep producing at least twelve result sets in
            // the same order.
            StringBuilder sb = new StringBuilder();

            // The parameter section is prepended only when domaine is at most 2.
            if (domaine <= 2) {
                AppendParameterSection(sb, domaine, listeNumEx);
            }

            sb.AppendLine(Pool.GetString(33749));
            sb.AppendLine(Pool.GetString(33810));
            sb.AppendLine(Pool.GetString(33859));
            sb.AppendLine(Pool.GetString(33932));
            sb.AppendLine(Pool.GetString(33981));
            sb.AppendLine(Pool.GetString(34020));
            // Domain 4 gets a single statement here, and every other domain gets two.
            if (domaine == 4) {
                sb.AppendLine(Pool.GetString(34055));
            } else {
                sb.AppendLine(Pool.GetString(34279));
                sb.AppendLine(Pool.GetString(34306));
            }

            sb.AppendLine(Pool.GetString(34500));
            sb.AppendLine(Pool.GetString(34549) + listeNumEx + Pool.GetString(34608));
            // With an empty list, a value from Globals.HelperInstance is inserted instead. It is
            // looked up by the same pooled key that later names Tables[0].
            sb.AppendLine(Pool.GetString(34756) + (listeNumEx != "" ? Pool.GetString(34771) : Globals.HelperInstance[Pool.GetString(26678)]) + Pool.GetString(34790) + listeNumEx + Pool.GetString(34877));
            sb.AppendLine(Pool.GetString(35149));
            sb.AppendLine(Pool.GetString(2123));
            sb.AppendLine(Pool.GetString(35174));
            sb.AppendLine(Pool.GetString(35231));
            sb.AppendLine(Pool.GetString(35296) + listeNumEx + Pool.GetString(35399));
            sb.AppendLine(Pool.GetString(35539) + listeNumEx + Pool.GetString(35656));
            sb.AppendLine(Pool.GetString(35725));
            sb.AppendLine(Pool.GetString(35790) + listeNumEx + Pool.GetString(35913));
            sb.AppendLine(Pool.GetString(36045) + listeNumEx + Pool.GetString(36138));
            sb.AppendLine(Pool.GetString(36268));
            sb.AppendLine(Pool.GetString(36301));
            sb.AppendLine(Pool.GetString(36320));
            sb.AppendLine(Pool.GetString(36385));
            sb.AppendLine(Pool.GetString(36450));
            sb.AppendLine(Pool.GetString(2278));
            sb.AppendLine(Pool.GetString(36465));
            sb.AppendLine(Pool.GetString(36675));
            sb.AppendLine(Pool.GetString(2123));

            // Each domain gets its own header statements, all built from
            // FieldsListPiedsForSelectRtrim. Any domaine other than 1, 2 or 3 takes the last
            // branch, so a value such as 0 or 5 gets the domain-4 text.
            if (domaine == 1) {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListPiedsForSelectRtrim + Pool.GetString(36803) + listeNumEx + Pool.GetString(37463) + listeNumEx + Pool.GetString(37520));
                sb.AppendLine(Pool.GetString(36780) + (listeNumEx != "" ? Pool.GetString(5728) : Globals.HelperInstance[Pool.GetString(26693)]) + Pool.GetString(37802) + listeNumEx + Pool.GetString(37815));
            } else if (domaine == 2) {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListPiedsForSelectRtrim + Pool.GetString(37862) + listeNumEx + Pool.GetString(37463) + listeNumEx + Pool.GetString(37520));
                sb.AppendLine(Pool.GetString(36780) + (listeNumEx != "" ? Pool.GetString(5728) : Globals.HelperInstance[Pool.GetString(26693)]) + Pool.GetString(37802) + listeNumEx + Pool.GetString(38522));
            } else if (domaine == 3) {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListPiedsForSelectRtrim + Pool.GetString(38569) + listeNumEx + Pool.GetString(37463) + listeNumEx + Pool.GetString(37520));
                sb.AppendLine(Pool.GetString(38817));
                sb.AppendLine(Pool.GetString(38928) + listeNumEx + Pool.GetString(39053));
                sb.AppendLine(Pool.GetString(36780) + (listeNumEx != "" ? Pool.GetString(5728) : Globals.HelperInstance[Pool.GetString(26693)]) + Pool.GetString(37802) + listeNumEx + Pool.GetString(39114));
            } else {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListPiedsForSelectRtrim + Pool.GetString(39474) + listeNumEx + Pool.GetString(37463) + listeNumEx + Pool.GetString(37520));
                sb.AppendLine(Pool.GetString(39726));
                sb.AppendLine(Pool.GetString(39759) + (listeNumEx != "" ? Pool.GetString(5728) : Globals.HelperInstance[Pool.GetString(26693)]) + Pool.GetString(37802) + listeNumEx + Pool.GetString(26693));
                sb.AppendLine(Pool.GetString(39790));
                sb.AppendLine(Pool.GetString(39807) + listeNumEx + Pool.GetString(39852));
            }

            // The line statements are shared by domains up to 2. Domain 3 has its own text, and
            // the remaining domains get a wrapped form with extra statements before and after it.
            if (domaine <= 2) {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListLignesForSelectRtrim + Pool.GetString(39889) + listeNumEx + Pool.GetString(40747) + listeNumEx + Pool.GetString(40806) + listeNumEx + Pool.GetString(40913) + listeNumEx + Pool.GetString(41020));
            } else if (domaine == 3) {
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListLignesForSelectRtrim + Pool.GetString(41376) + listeNumEx + Pool.GetString(40747) + listeNumEx + Pool.GetString(40806) + listeNumEx + Pool.GetString(40913) + listeNumEx + Pool.GetString(41020));
            } else {
                sb.AppendLine(Pool.GetString(42666));
                sb.AppendLine(Pool.GetString(39759) + engine.Accounting.FieldsListLignesForSelectRtrim + Pool.GetString(42703) + listeNumEx + Pool.GetString(40747) + listeNumEx + Pool.GetString(40806) + listeNumEx + Pool.GetString(40913) + listeNumEx + Pool.GetString(44071));
                sb.AppendLine(Pool.GetString(39790));
                sb.AppendLine(Pool.GetString(44429));
            }

            // Both module descriptors are fetched on every call but are only used for domains 3
            // and above.
            SigBase sigCli = _SigsStatic.SigByModule(_SigEnum.CLI);
            SigBase sigFou = _SigsStatic.SigByModule(_SigEnum.FOU);
            // For domains 3 and above, each of the two format arguments depends on whether the
            // client or supplier field list contains a given field. When the field is absent, the
            // argument is the same pooled string later used as the name of the query parameter
            // bound to an external label (44724 and 44887).
            if (domaine >= 3) {
                string sRevenu = string.Format(Pool.GetString(44504),
                    sigCli.FieldList.ContainsKey(Pool.GetString(31973)) ? Pool.GetString(44747) : Pool.GetString(44724),
                    sigFou.FieldList.ContainsKey(Pool.GetString(32310)) ? Pool.GetString(44910) : Pool.GetString(44887));
                // StringBuilder.Replace changes every occurrence of the marker in the text built
                // so far. Text appended after this line is not affected.
                sb.Replace(Pool.GetString(45050), sRevenu + Pool.GetString(45095));
            }

            sb.AppendLine(Pool.GetString(2278));
            sb.AppendLine(Pool.GetString(45122));
            sb.AppendLine(Pool.GetString(2123));
            sb.AppendLine(Pool.GetString(45131));
            sb.AppendLine(Pool.GetString(45206));
            sb.AppendLine(Pool.GetString(45285));
            sb.AppendLine(Pool.GetString(2278));

            // For domains up to 2, a column list is assembled from three optional line fields.
            // Each present field adds one fragment and each absent one adds another, then the
            // domain number is concatenated into the statement.
            if (domaine <= 2) {
                string sColumns = Pool.GetString(45364);
                if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(45381)))
                    sColumns += Pool.GetString(45398);
                else
                    sColumns += Pool.GetString(45417);
                if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(45446)))
                    sColumns += Pool.GetString(45459);
                else
                    sColumns += Pool.GetString(45474);
                if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(45499)))
                    sColumns += Pool.GetString(45518);
                else
                    sColumns += Pool.GetString(45537);
                sb.AppendLine(Pool.GetString(45568) + sColumns + Pool.GetString(45683) + domaine + Pool.GetString(16911));
            } else {
                sb.AppendLine(Pool.GetString(45949));
            }

            sb.AppendLine(Pool.GetString(46195));
            sb.AppendLine(Pool.GetString(46246));
            sb.AppendLine(Pool.GetString(46305));
            sb.AppendLine(Pool.GetString(45122));
            // AppendFormat adds no line break, so the next AppendLine continues on the same line.
            // Its argument is the list or a pooled default when the list is empty.
            sb.AppendFormat(Pool.GetString(46352), listeNumEx != "" ? listeNumEx : Pool.GetString(46534));

            // Option 46543 selects between a short and a long analytic section. The same test
            // recurs below in the query, in the table reshaping and in the row import.
            if (!Globals.OptionsValue.Contains(Pool.GetString(46543))) {
                sb.AppendLine(Pool.GetString(46550));
            } else {
                sb.AppendLine(Pool.GetString(46625));
                sb.AppendLine(Pool.GetString(46305));
                sb.AppendLine(Pool.GetString(47053));
                sb.AppendLine(Pool.GetString(46305));
                sb.AppendLine(Pool.GetString(47981));
                sb.AppendLine(Pool.GetString(48018));
                sb.AppendLine(Pool.GetString(48202));
                sb.AppendLine(Pool.GetString(48356));
                sb.AppendLine(Pool.GetString(48510));
                sb.AppendLine(Pool.GetString(48664));
                sb.AppendLine(Pool.GetString(48818));
                sb.AppendLine(Pool.GetString(48972));
                sb.AppendLine(Pool.GetString(49126));
                sb.AppendLine(Pool.GetString(49280));
                sb.AppendLine(Pool.GetString(49434));
                sb.AppendLine(Pool.GetString(49586));
                sb.AppendLine(Pool.GetString(49619));
                sb.AppendLine(Pool.GetString(49714));
                sb.AppendLine(Pool.GetString(50222));
                sb.AppendLine(Pool.GetString(50323));
                sb.AppendLine(Pool.GetString(45122));
                sb.AppendLine(Pool.GetString(50511));
            }

            // Both branches must leave the later result sets at the positions read below:
            // Tables[6] is always read, and Tables[8] and Tables[9] are read when the option is
            // set.
            if (!Globals.OptionsValue.Contains(Pool.GetString(46543))) {
                sb.AppendLine(Pool.GetString(50594));
                sb.AppendLine(Pool.GetString(50645));
            } else {
                sb.AppendLine(Pool.GetString(47981));
                sb.AppendLine(Pool.GetString(2123));
                sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListLignesAnaForSelectRtrim + Pool.GetString(50708));
                sb.AppendLine(Pool.GetString(51122));
                sb.AppendLine(Pool.GetString(2278));
                sb.AppendLine(Pool.GetString(45122));
                sb.AppendLine(Pool.GetString(2123));
                if (domaine == 3) {
                    sb.AppendLine(Pool.GetString(36780) + engine.Accounting.FieldsListLignesAnaForSelectRtrim + Pool.GetString(51193));
                } else {
                    sb.AppendLine(Pool.GetString(51841));
                    sb.AppendLine(Pool.GetString(51908));
                    sb.AppendLine(Pool.GetString(39790));
                    sb.AppendLine(Pool.GetString(39759) + engine.Accounting.FieldsListLignesAnaForSelectRtrim + Pool.GetString(52084));
                }
                sb.AppendLine(Pool.GetString(51841));
                sb.AppendLine(Pool.GetString(52810));
                sb.AppendLine(Pool.GetString(39790));
                sb.AppendLine(Pool.GetString(52925));
                sb.AppendLine(Pool.GetString(52984));
                sb.AppendLine(Pool.GetString(53142));
                sb.AppendLine(Pool.GetString(53300));
                sb.AppendLine(Pool.GetString(53458));
                sb.AppendLine(Pool.GetString(53616));
                sb.AppendLine(Pool.GetString(53774));
                sb.AppendLine(Pool.GetString(53932));
                sb.AppendLine(Pool.GetString(54090));
                sb.AppendLine(Pool.GetString(54248));
                sb.AppendLine(Pool.GetString(54406));
                sb.AppendLine(Pool.GetString(2278));
            }

            if (!Globals.OptionsValue.Contains(Pool.GetString(46543))) {
                sb.AppendLine(Pool.GetString(50594));
            } else if (domaine == 3) {
                sb.AppendLine(Pool.GetString(34756) + engine.Accounting.FieldsListLignesAnaForSelectRtrim + Pool.GetString(54760));
            } else {
                sb.AppendLine(Pool.GetString(34756) + engine.Accounting.FieldsListLignesAnaForSelectRtrim + Pool.GetString(55400));
            }

            // The language number is put into the query text only with option 32914 and domaine at
            // most 2. The same condition later decides whether the table named by key 26653 is
            // kept.
            if (Globals.OptionsValue.Contains(Pool.GetString(32914)) && domaine <= 2) {
                sb.AppendLine(Pool.GetString(56118) + Globals.Langue.ToString() + Pool.GetString(56564));
            } else {
                sb.AppendLine(Pool.GetString(57098));
            }

            // The extra date statements are added only from version 850, for domains 1 and 2.
            // Fields 57157 and 57176 must also exist and be datetime in both the line and header
            // lists of Globals.EngineCptaInstance. If any one test fails, the single fallback
            // statement is used instead.
            bool bAnnexeDates = false;
            if (Globals.VersionNumber >= 850) {
                if (domaine == 1 || domaine == 2) {
                    if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(Pool.GetString(57157))) {
                        if (Globals.EngineCptaInstance.FieldListLignes[Pool.GetString(57157)].IsDatetime) {
                            if (Globals.EngineCptaInstance.FieldListLignes.ContainsKey(Pool.GetString(57176))) {
                                if (Globals.EngineCptaInstance.FieldListLignes[Pool.GetString(57176)].IsDatetime) {
                                    if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(Pool.GetString(57157))) {
                                        if (Globals.EngineCptaInstance.FieldListPieds[Pool.GetString(57157)].IsDatetime) {
                                            if (Globals.EngineCptaInstance.FieldListPieds.ContainsKey(Pool.GetString(57176))) {
                                                if (Globals.EngineCptaInstance.FieldListPieds[Pool.GetString(57176)].IsDatetime) {
                                                    bAnnexeDates = true;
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
            if (bAnnexeDates) {
                sb.AppendLine(Pool.GetString(57195));
                sb.AppendLine(Pool.GetString(57282));
                sb.AppendLine(Pool.GetString(57602));
                sb.AppendLine(Pool.GetString(57974));
                sb.AppendLine(Pool.GetString(58077));
                sb.AppendLine(Pool.GetString(45122));
                sb.AppendLine(Pool.GetString(58156));
            } else {
                sb.AppendLine(Pool.GetString(58235));
            }

            // Both options target the same marker. StringBuilder.Replace removes every occurrence,
            // so once the first has run the second changes nothing unless the first's text brought
            // the marker back. Each replacement is skipped when its line field is missing.
            if (Globals.OptionsValue.Contains(Pool.GetString(58306))) {
                if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(58315))) {
                    sb.Replace(Pool.GetString(58334), string.Format(Pool.GetString(58395), listeNumEx == "" ? Pool.GetString(46534) : listeNumEx));
                }
            }
            if (Globals.OptionsValue.Contains(Pool.GetString(58649))) {
                if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(58658))) {
                    sb.Replace(Pool.GetString(58334), string.Format(Pool.GetString(58677), listeNumEx == "" ? Pool.GetString(46534) : listeNumEx));
                }
            }

            // The whole batch runs once. Piece is passed without an explicit SqlDbType, and the
            // last two parameter values come from the engine's external labels, read by fixed
            // keys.
            DataSet dsRequest = Api.Zselect(Globals.RepData, sb.ToString(),
                new MercatorSqlParam(Pool.GetString(1439), domaine, SqlDbType.Int),
                new MercatorSqlParam(Pool.GetString(58931), type, SqlDbType.TinyInt),
                new MercatorSqlParam(Pool.GetString(58946), journal, SqlDbType.Char),
                new MercatorSqlParam(Pool.GetString(58963), piece),
                new MercatorSqlParam(Pool.GetString(44724), engine.Accounting.externalLabels[Pool.GetString(31992)], SqlDbType.Char),
                new MercatorSqlParam(Pool.GetString(44887), engine.Accounting.externalLabels[Pool.GetString(32329)], SqlDbType.Char));

            // A null DataSet is the failure signal here, and the reason is taken from
            // Api.GetLastError.
            if (dsRequest == null) {
                engine.errorMessage = Api.GetLastError();
                return engine;
            }

            // Trailing spaces are trimmed before the tables are named by position. Tables 1, 5, 6,
            // 8, 9 and 11 stay unnamed because they are only read here and then removed. Data is
            // assigned before the checks below, so those exits return an engine that already holds
            // the loaded tables.
            Api.TrimEndDataSet(dsRequest);
            dsRequest.Tables[0].TableName = Pool.GetString(26678);
            dsRequest.Tables[2].TableName = Pool.GetString(26596);
            dsRequest.Tables[3].TableName = Pool.GetString(26693);
            dsRequest.Tables[4].TableName = Pool.GetString(26611);
            dsRequest.Tables[7].TableName = Pool.GetString(26628);
            dsRequest.Tables[10].TableName = Pool.GetString(26653);
            engine.Data = dsRequest;

            // No header row means the entry was not found, and the journal is included in the
            // message.
            if (dsRequest.Tables[0].Rows.Count == 0) {
                engine.SetErrorAndStop(Pool.GetString(58976) + journal + Pool.GetString(17223));
                return engine;
            }
            if (dsRequest.Tables[Pool.GetString(26596)].Rows.Count == 0) {
                engine.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue, Pool.GetString(59045), Pool.GetString(59084), Pool.GetString(59131)));
                return engine;
            }
            // Tables[1] holds one status row whose flag and text field each block loading. This
            // code assumes that row always exists.
            if (Convert.ToBoolean(dsRequest.Tables[1].Rows[0][Pool.GetString(59176)])) {
                engine.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue, Pool.GetString(59211), Pool.GetString(59292), Pool.GetString(59393)));
                return engine;
            }
            if (dsRequest.Tables[1].Rows[0][Pool.GetString(59486)].ToString() != "") {
                engine.SetErrorAndStop(string.Format(_Divers.Iif_langue(Globals.Langue, Pool.GetString(59519), Pool.GetString(59665), Pool.GetString(59813)), dsRequest.Tables[1].Rows[0][Pool.GetString(59965)], dsRequest.Tables[1].Rows[0][Pool.GetString(59486)]));
                return engine;
            }
            // The entry's level column is compared with the user's level. A user whose level is
            // lower than the entry's may not open it.
            if (Convert.ToInt32(Globals.CurrentUser[Pool.GetString(24437)]) < Convert.ToInt32(dsRequest.Tables[0].Rows[0][Pool.GetString(24437)])) {
                engine.errorMessage = Pool.GetString(59980);
                return engine;
            }
            // An empty restriction means no restriction. Otherwise the entry's value must occur as
            // a substring of the user's value: with "ABC" stored, "B" passes and "D" is refused.
            if (Globals.CurrentUser[Pool.GetString(24301)].ToString() != "") {
                if (!Globals.CurrentUser[Pool.GetString(24301)].ToString().Contains(dsRequest.Tables[0].Rows[0][Pool.GetString(1892)].ToString())) {
                    engine.SetErrorAndStop(_Divers.Iif_langue(Globals.Langue, Pool.GetString(60041), Pool.GetString(60106), Pool.GetString(60171)) + Pool.GetString(5503) + dsRequest.Tables[0].Rows[0][Pool.GetString(60248)].ToString());
                    return engine;
                }
            }

            // DEC_MONT_C is the decimal count used below when rounding amounts to decide the side.
            // The user name is read and its column is then removed from the header table, so it
            // does not stay as an editable field.
            int DEC_MONT_C = Convert.ToInt32(engine.PIEDS_C[Pool.GetString(26571)]);
            engine.userName = engine.PIEDS_C[Pool.GetString(60267)].ToString();
            engine.PIEDS_C.Table.Columns.Remove(Pool.GetString(60267));

            // A stored value of 9 in this header column is reset to 0 before editing.
            if (Convert.ToInt32(dsRequest.Tables[2].Rows[0][Pool.GetString(26779)]) == 9) {
                dsRequest.Tables[2].Rows[0][Pool.GetString(26779)] = 0;
            }

            // When the sequence type is 4, each line takes its amount from 60299 and chooses its
            // side from the sign after rounding. With 2 decimals, -0.004 rounds to -0, which
            // compares >= 0, so it gets the first side value.
            if (Convert.ToInt32(engine.SEQUENC[Pool.GetString(27682)]) == 4) {
                foreach (DataRow rowLigne in engine.LIGNES_C.Rows) {
                    rowLigne[Pool.GetString(60286)] = rowLigne[Pool.GetString(60299)];
                    rowLigne[Pool.GetString(30338)] = (Math.Round(Convert.ToDouble(rowLigne[Pool.GetString(60299)]), DEC_MONT_C) >= 0 ? Pool.GetString(29574) : Pool.GetString(30349));
                }
            }

            // When neither column exists, the simplified analytic mode is set. For each of the 9
            // slots whose external label is non-empty, three columns are added to the lines and
            // filled from Tables[6], matched on the line key 27911.
            if (!dsRequest.Tables[6].Columns.Contains(Pool.GetString(60306)) && !dsRequest.Tables[4].Columns.Contains(Pool.GetString(60331))) {
                engine.IsAnaSimplFlag = true;
                for (int loopnum = 1; loopnum <= 9; loopnum++) {
                    string _locnum = loopnum.ToString();

                    if (engine.Accounting.externalLabels[Pool.GetString(60348) + _locnum] != "") {
                        engine.LIGNES_C.Columns.Add(Pool.GetString(60365) + _locnum, typeof(bool));
                        engine.LIGNES_C.Columns.Add(Pool.GetString(60378) + _locnum, typeof(string));
                        engine.LIGNES_C.Columns.Add(Pool.GetString(60391) + _locnum, typeof(string));
                        foreach (DataRow rowLigne in engine.LIGNES_C.Rows) {
                            // The first pass fills the flag column and uses false when no row of
                            // Tables[6] matches the line.
                            DataRow[] dr1 = dsRequest.Tables[6].Select(string.Format(Pool.GetString(60406), rowLigne[Pool.GetString(27911)]));
                            rowLigne[Pool.GetString(60365) + _locnum] = dr1.Length == 0 ? (object)false : dr1[0][Pool.GetString(60365) + _locnum];
                        }
                        foreach (DataRow rowLigne in engine.LIGNES_C.Rows) {
                            // The second pass also filters on the slot number. A missing row or a
                            // DBNull value gives empty strings in both text columns, so they never
                            // hold DBNull.
                            DataRow[] dr1 = dsRequest.Tables[6].Select(string.Format(Pool.GetString(60433), loopnum, rowLigne[Pool.GetString(27911)]));
                            if (dr1.Length == 0 || dr1[0][Pool.GetString(60378)] == DBNull.Value) {
                                rowLigne[Pool.GetString(60378) + _locnum] = "";
                                rowLigne[Pool.GetString(60391) + _locnum] = "";
                            } else {
                                rowLigne[Pool.GetString(60378) + _locnum] = dr1[0][Pool.GetString(60378)];
                                rowLigne[Pool.GetString(60391) + _locnum] = dr1[0][Pool.GetString(60498)];
                            }
                        }
                    }
                }
            } else if (Globals.OptionsValue.Contains(Pool.GetString(46543))) {
                if (!dsRequest.Tables[8].Columns.Contains(Pool.GetString(60509))) {
                    if (!dsRequest.Tables[4].Columns.Contains(Pool.GetString(60331))) {
                        for (int loopnum = 1; loopnum <= 9; loopnum++) {
                            string _locnum = loopnum.ToString();

                            if (engine.Accounting.externalLabels[Pool.GetString(60348) + _locnum] != "") {
                                engine.LIGNES_C.Columns.Add(Pool.GetString(60365) + _locnum, typeof(bool));
                                foreach (DataRow rowLigne in engine.LIGNES_C.Rows) {
                                    DataRow[] dr1 = dsRequest.Tables[8].Select(string.Format(Pool.GetString(60406), rowLigne[Pool.GetString(27911)]));
                                    if (dr1.Length == 0) {
                                        rowLigne[Pool.GetString(60365) + _locnum] = false;
                                    } else {
                                        rowLigne[Pool.GetString(60365) + _locnum] = dr1[0][Pool.GetString(60365) + _locnum];
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // Rows of Tables[9] are copied into the table named by key 26628 with their line key
            // cleared to DBNull first. Because of this, the grouping step further down cannot
            // attach them to an accounting line.
            if (Globals.OptionsValue.Contains(Pool.GetString(46543))) {
                foreach (DataRow rowImport in dsRequest.Tables[9].Rows) {
                    rowImport[Pool.GetString(27911)] = DBNull.Value;
                    dsRequest.Tables[Pool.GetString(26628)].ImportRow(rowImport);
                }
            }
            // Tables[5] has a single row of values captured at open time: the header id, the
            // total, and the levels the entry had when it was opened.
            engine.dlIdHeader = dsRequest.Tables[5].Rows[0][Pool.GetString(60528)].ToString();
            engine.BalanceTotal = Convert.ToInt64(dsRequest.Tables[5].Rows[0][Pool.GetString(27796)]);
            engine.niveauWhenOpen = Convert.ToInt32(dsRequest.Tables[5].Rows[0][Pool.GetString(24437)]);
            engine.nivPaiemWhenOpen = Convert.ToInt32(dsRequest.Tables[5].Rows[0][Pool.GetString(60553)]);
            engine.nivDomWhenOpen = Convert.ToInt32(dsRequest.Tables[5].Rows[0][Pool.GetString(60570)]);
            engine.idGescomWhenOpen = dsRequest.Tables[5].Rows[0][Pool.GetString(45518)].ToString();

            // The matching block follows from the same field as the balance total: any positive
            // value. The cash-VAT block is only true when the matching block is also true.
            engine.blockModifHeaderMatching = Convert.ToInt64(dsRequest.Tables[5].Rows[0][Pool.GetString(27796)]) > 0;
            engine.blockVatCash = Convert.ToBoolean(dsRequest.Tables[5].Rows[0][Pool.GetString(60583)]) && engine.blockModifHeaderMatching;
            // Only domains up to 2 copy this header value and read the regularisation flag from
            // Tables[11].
            if (domaine <= 2) {
                engine.PIEDS_C[Pool.GetString(60604)] = dsRequest.Tables[5].Rows[0][Pool.GetString(60604)];
                engine.blockRegul = Convert.ToBoolean(dsRequest.Tables[11].Rows[0][Pool.GetString(60621)]);
            }
            // Revaluation blocks editing only for domain 4, sequence type 4, when the optional
            // header column exists and is non-empty.
            if (domaine == 4) {
                if (Convert.ToInt32(engine.SEQUENC[Pool.GetString(27682)]) == 4) {
                    if (engine.PIEDS_C.Table.Columns.Contains(Pool.GetString(60642))) {
                        if (engine.PIEDS_C[Pool.GetString(60642)].ToString() != "") {
                            engine.blockReeval = true;
                        }
                    }
                }
            }
            // Tables are removed from the highest index down, so each removal leaves the lower
            // indices still to be removed unchanged. Removing Tables[1] first would shift
            // Tables[11] to index 10.
            dsRequest.Tables.Remove(dsRequest.Tables[11]);
            dsRequest.Tables.Remove(dsRequest.Tables[9]);
            dsRequest.Tables.Remove(dsRequest.Tables[8]);
            dsRequest.Tables.Remove(dsRequest.Tables[6]);
            dsRequest.Tables.Remove(dsRequest.Tables[5]);
            dsRequest.Tables.Remove(dsRequest.Tables[1]);

            if (!Globals.MercatorOptions.Contains(Pool.GetString(46543)))
                dsRequest.Tables.Remove(Pool.GetString(26628));
            // The table named by key 26611 is dropped when it has column 60331, which is the same
            // column whose absence enabled the simplified analytic mode above.
            if (dsRequest.Tables[Pool.GetString(26611)].Columns.Contains(Pool.GetString(60331)))
                dsRequest.Tables.Remove(Pool.GetString(26611));

            // The language-dependent table is kept only under the same condition that put the
            // language into the query.
            if (!Globals.OptionsValue.Contains(Pool.GetString(32914)) || domaine > 2)
                dsRequest.Tables.Remove(Pool.GetString(26653));

            // Unique constraints are added only after the final set of tables has been settled.
            engine.AddUniqueConstraints();

            // For domains 1 and 2, the entry is validated from a header field with fixed flags,
            // before the amounts are normalised.
            if (domaine == 1) {
                engine.ValidateEntry(engine.PIEDS_C[Pool.GetString(60663)].ToString(), true, false);
            } else if (domaine == 2) {
                engine.ValidateEntry(engine.PIEDS_C[Pool.GetString(60680)].ToString(), true, false);
            }

            // For lines with a positive value in 27796, two amounts are copied into 60697 and
            // 60712. This runs before the Math.Abs step below, so the copies keep their sign.
            if (engine.LIGNES_C != null) {
                foreach (DataRow row in engine.LIGNES_C.Rows) {
                    if (Convert.ToInt64(row[Pool.GetString(27796)]) > 0) {
                        row[Pool.GetString(60697)] = row[Pool.GetString(60299)];
                        row[Pool.GetString(60712)] = row[Pool.GetString(60286)];
                    }
                }
            }

            // Outside domain 3, three line amounts are stored as absolute values. If flag 60765 is
            // set and the amount rounds to zero at DEC_MONT_C decimals, the side is forced to the
            // second side value.
            if (domaine != 3) {
                if (engine.LIGNES_C != null) {
                    foreach (DataRow dr in engine.LIGNES_C.Rows) {
                        dr[Pool.GetString(60286)] = Math.Abs(Convert.ToDouble(dr[Pool.GetString(60286)]));
                        dr[Pool.GetString(60733)] = Math.Abs(Convert.ToDouble(dr[Pool.GetString(60733)]));
                        dr[Pool.GetString(60746)] = Math.Abs(Convert.ToDouble(dr[Pool.GetString(60746)]));
                        if (Convert.ToBoolean(dr[Pool.GetString(60765)])) {
                            if (Math.Round(Convert.ToDouble(dr[Pool.GetString(60286)]), DEC_MONT_C) == 0)
                                dr[Pool.GetString(30338)] = Pool.GetString(30349);
                        }
                    }
                }
            }

            // In domain 3, a line whose 60784 is empty gets 60733 added into 60286, so 100 and 21
            // become 121.
            if (domaine == 3 && engine.LIGNES_C != null) {
                foreach (DataRow dr in engine.LIGNES_C.Rows) {
                    if (dr[Pool.GetString(60784)].ToString() == "") {
                        dr[Pool.GetString(60286)] = Convert.ToDouble(dr[Pool.GetString(60286)]) + Convert.ToDouble(dr[Pool.GetString(60733)]);
                    }
                }
            }

            // Analytic amounts are also made absolute outside domain 3, matching the normalisation
            // of the lines above.
            if (domaine != 3 && engine.LIGNES_C_ANA != null) {
                foreach (DataRow drAna in engine.LIGNES_C_ANA.Rows) {
                    drAna[Pool.GetString(60286)] = Math.Abs(Convert.ToDouble(drAna[Pool.GetString(60286)]));
                }
            }

            // Modification Ok ?
            bool bModifOk;
            // Explicit read-only and read-write modes win. Otherwise regularisation and
            // revaluation entries open read-only. The checks that follow can only turn editing
            // off.
            if (mode == OpenModeEnum.ReadOnly) {
                bModifOk = false;
            } else if (mode == OpenModeEnum.ReadWrite) {
                bModifOk = true;
            } else {
                bModifOk = !engine.blockRegul && !engine.blockReeval;
            }

            // The edit right is a per-type user column. It is only checked while editing is still
            // allowed.
            if (bModifOk && !Convert.ToBoolean(Globals.CurrentUser[Pool.GetString(60805) + engine.Type + Pool.GetString(60814)])) {
                bModifOk = false;
            }

            // A user level below the sequence's required level forces read-only even when
            // ReadWrite was requested.
            if (Convert.ToInt32(Globals.CurrentUser[Pool.GetString(60823)]) < Convert.ToInt32(engine.SEQUENC[Pool.GetString(60836)])) {
                bModifOk = false;
            }
            if (domaine == 4) {
                if (Convert.ToInt32(engine.SEQUENC[Pool.GetString(27682)]) == 6) {
                    bModifOk = false;
                }
            }
            // In domain 4, a negative value in this column of the first line also turns editing
            // off. An empty table skips the check.
            if (bModifOk && domaine == 4) {
                if (engine.LIGNES_C != null) {
                    if (engine.LIGNES_C.Rows.Count > 0) {
                        if (Convert.ToInt32(engine.LIGNES_C.Rows[0][Pool.GetString(60851)]) < 0) {
                            bModifOk = false;
                        }
                    }
                }
            }

            // The lock statement targets either the current database name plus the pooled suffix
            // or engine.externalDb. It gets a pooled prefix and four extra parameters when header
            // field 33641 exists and is non-empty.
            if (bModifOk) {
                string sql = string.Format(Pool.GetString(60872), (engine.externalDb == "" ? Globals.DatabaseNameValue + Pool.GetString(26478) : engine.externalDb));
                if (engine.Accounting.FieldListPieds.ContainsKey(Pool.GetString(33641))) {
                    if (engine.PIEDS_C[Pool.GetString(60951)].ToString() != "")
                        sql = Pool.GetString(60972) + sql;
                }

                using (SqlCommand cmdMark = new SqlCommand(sql)) {
                    cmdMark.Parameters.AddWithValue(Pool.GetString(26489), engine.DocLockIdent).SqlDbType = SqlDbType.Char;
                    cmdMark.Parameters.AddWithValue(Pool.GetString(26502), Globals.SpIdValue);
                    if (engine.Accounting.FieldListPieds.ContainsKey(Pool.GetString(33641))) {
                        cmdMark.Parameters.AddWithValue(Pool.GetString(58931), engine.NumEx);
                        cmdMark.Parameters.AddWithValue(Pool.GetString(58946), engine.Journal).SqlDbType = SqlDbType.Char;
                        cmdMark.Parameters.AddWithValue(Pool.GetString(58963), engine.Piece);
                        cmdMark.Parameters.AddWithValue(Pool.GetString(61688), engine.PIEDS_C[Pool.GetString(60951)]).SqlDbType = SqlDbType.Char;
                    }
                    // Api.IsWeb is forced to true only around this call and then set back to its
                    // earlier value. An error message containing the pooled marker sets
                    // MultiUserLockFlag.
                    bool bMultiusers = Api.IsWeb;
                    Api.IsWeb = true;
                    if (!Api.SqlExec(Globals.RepDataValue, cmdMark)) {
                        bModifOk = false;
                        if (Api.GetLastError().Contains(Pool.GetString(61711))) {
                            engine.MultiUserLockFlag = true;
                        }
                    }
                    Api.IsWeb = bMultiusers;
                }
                // unlockPending is set whenever a lock was attempted, including when SqlExec
                // failed.
                engine.unlockPending = true;
            }

            // With this parameter value, the header rate is inverted. A rate that rounds to zero
            // at 10 decimals becomes 1, and otherwise 0.5 becomes 2. Line rates are inverted too
            // when field 29534 exists, and zero rates are left unchanged.
            if (Globals.ParamsMap[Pool.GetString(61744)] == Pool.GetString(61765)) {
                if (engine.LIGNES_C != null) {
                    engine.PIEDS_C[Pool.GetString(29513)] = Math.Round(Convert.ToDouble(engine.PIEDS_C[Pool.GetString(29513)]), 10) == 0 ? 1d : 1d / Convert.ToDouble(engine.PIEDS_C[Pool.GetString(29513)]);
                    if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(29534))) {
                        foreach (DataRow dr in engine.LIGNES_C.Rows) {
                            double facteur = Convert.ToDouble(dr[Pool.GetString(29513)]);
                            if (Math.Round(facteur, 10) != 0)
                                dr[Pool.GetString(29513)] = 1d / facteur;
                        }
                    }
                }
            }

            // Domain 4 entries with field 29534 get an extra double header column, starting at 0.
            if (engine.Accounting.FieldListLignes.ContainsKey(Pool.GetString(29534)) && domaine == 4 && engine.LIGNES_C != null) {
                engine.PIEDS_C.Table.Columns.Add(Pool.GetString(61780), typeof(double));
                engine.PIEDS_C[Pool.GetString(61780)] = 0;
            }

            // Totals are recomputed only after all sign, side and rate adjustments above.
            engine.UpdateAmounts();

            // Each analytic row's 60299 is recomputed as 60286 times the conversion of its
            // matching line, rounded to DEC_DEV_C. When the key is DBNull or no line matches,
            // GetConversion receives null.
            if (engine.LIGNES_C_ANA != null && engine.LIGNES_C != null) {
                foreach (DataRow drAna in engine.LIGNES_C_ANA.Rows) {
                    DataRow drCpt = null;
                    if (drAna[Pool.GetString(27911)] != DBNull.Value) {
                        DataRow[] drs = engine.LIGNES_C.Select(string.Format(Pool.GetString(61813), drAna[Pool.GetString(27911)]));
                        if (drs.Length > 0) {
                            drCpt = drs[0];
                        }
                    }
                    double conversion = engine.GetConversion(drCpt);
                    Api.SmartReplace(drAna, Pool.GetString(60299), Math.Round(Convert.ToDouble(drAna[Pool.GetString(60286)]) * conversion, Globals.DEC_DEV_C));
                }
            }

            // Cash-VAT entries keep their amounts, sides and account fixed while editing.
            if (bModifOk && engine.blockVatCash && engine.LIGNES_C != null) {
                engine.LIGNES_C.Columns[Pool.GetString(27826)].ReadOnly = true;
                engine.LIGNES_C.Columns[Pool.GetString(30338)].ReadOnly = true;
                engine.LIGNES_C.Columns[Pool.GetString(61836)].ReadOnly = true;
                engine.LIGNES_C.Columns[Pool.GetString(60286)].ReadOnly = true;
                engine.LIGNES_C.Columns[Pool.GetString(60733)].ReadOnly = true;
            }

            // When editable, the engine identifier is registered against the entry's type, journal
            // and piece. If that fails, Data is cleared and the engine is returned with the error.
            if (bModifOk) {
                using (SqlCommand cmd2 = new SqlCommand(string.Format(Pool.GetString(61849), (engine.externalDb == "" ? Globals.DatabaseNameValue + Pool.GetString(26478) : engine.externalDb)))) {
                    cmd2.Parameters.AddWithValue(Pool.GetString(30963), engine.EngineIdentifier).SqlDbType = SqlDbType.VarChar;
                    cmd2.Parameters.AddWithValue(Pool.GetString(58931), engine.PIEDS_C[Pool.GetString(26547)]).SqlDbType = SqlDbType.TinyInt;
                    cmd2.Parameters.AddWithValue(Pool.GetString(58946), engine.PIEDS_C[Pool.GetString(23601)]).SqlDbType = SqlDbType.Char;
                    cmd2.Parameters.AddWithValue(Pool.GetString(58963), engine.PIEDS_C[Pool.GetString(26560)]);
                    cmd2.Parameters.AddWithValue(Pool.GetString(26502), Globals.SpIdValue);
                    if (!Api.SqlExec(Globals.RepDataValue, cmd2)) {
                        engine.Data = null;
                        engine.errorMessage = Pool.GetString(61985) + Api.GetLastError();
                        return engine;
                    }
                }
            } else {
                // Every read-only outcome, whether from the mode, rights, blocks or a failed lock,
                // ends here as DataLocked.
                engine.DataLocked = true;
            }

            // In domain 3, an editable entry whose piece differs from the sequence value gets two
            // header columns locked.
            if (bModifOk && domaine == 3) {
                if (Convert.ToInt64(engine.PIEDS_C[Pool.GetString(26560)]) != Convert.ToInt64(engine.SEQUENC[Pool.GetString(62046)])) {
                    engine.PIEDS_C.Table.Columns[Pool.GetString(62059)].ReadOnly = true;
                    engine.PIEDS_C.Table.Columns[Pool.GetString(26526)].ReadOnly = true;
                }
            }
            if (bModifOk && domaine == 4) {
                if (Convert.ToInt32(engine.SEQUENC[Pool.GetString(27682)]) == 4) {
                    engine.PIEDS_C.Table.Columns[Pool.GetString(33167)].ReadOnly = true;
                }
            }
            // The line table gets a DataSet[] column. Filtered analytic rows are grouped by the
            // first 10 characters of 62105, and a prefix is added only when Crits.Find with the
            // matcher returns null.
            if (engine.LIGNES_C_ANA != null && engine.LIGNES_C != null) {
                engine.LIGNES_C.Columns.Add(Pool.GetString(27888), typeof(DataSet[]));
                DataRow[] drs = engine.LIGNES_C_ANA.Select(Pool.GetString(62080));
                if (drs.Length > 0) {
                    List<string> Crits = new List<string>();

                    foreach (DataRow drLigneAna in drs) {
                        DocumentKeyMatcher critere = new DocumentKeyMatcher();
                        critere.expectedValue = Api.Left(drLigneAna[Pool.GetString(62105)].ToString(), 10);
                        string sSqlCritere = Crits.Find(critere.Matches);
                        if (sSqlCritere == null) {
                            Crits.Add(critere.expectedValue);
                        }
                    }
                    // For each prefix, the last two characters of 62105 pick a slot from 1 to 6 in
                    // a six-element array, so "…03" goes to tables[2]. Inside that slot, a cloned
                    // table per 62122 index receives the row.
                    foreach (string critere in Crits) {
                        DataSet[] tables = null;
                        string sDate = critere;

                        foreach (DataRow row1 in drs) {
                            if (row1.RowState != DataRowState.Deleted) {
                                if (row1.RowState != DataRowState.Detached) {
                                    if (Api.Left(row1[Pool.GetString(62105)].ToString(), 10) == sDate) {
                                        if (tables == null) {
                                            tables = new DataSet[6];
                                        }
                                        int sAna = int.Parse(Api.Right(row1[Pool.GetString(62105)].ToString(), 2));

                                        if (tables[sAna - 1] == null) {
                                            tables[sAna - 1] = new DataSet();
                                        }
                                        int index = Convert.ToInt32(row1[Pool.GetString(62122)]);
                                        if (!tables[sAna - 1].Tables.Contains(Pool.GetString(26628) + index)) {
                                            DataTable dt = engine.LIGNES_C_ANA.Clone();
                                            dt.TableName = Pool.GetString(26628) + index;
                                            tables[sAna - 1].Tables.Add(dt);
                                        }
                                        tables[sAna - 1].Tables[Pool.GetString(26628) + index].ImportRow(row1);
                                        // The row is removed after being copied. It becomes
                                        // Detached, and the RowState checks above then skip it for
                                        // later prefixes even though it is still in drs.
                                        engine.LIGNES_C_ANA.Rows.Remove(row1);
                                    }
                                }
                            }
                        }
                        if (tables != null) {
                            // The array is attached to the line found by using the prefix as its
                            // key, with the same filter used earlier for the conversion lookup. If
                            // no line matches, the grouped rows are dropped.
                            DataRow[] datar = engine.LIGNES_C.Select(string.Format(Pool.GetString(61813), sDate));
                            if (datar.Length > 0) {
                                datar[0][Pool.GetString(27888)] = tables;
                            }
                        }
                    }
                }
                // The removals above came from this regrouping, so the deleted-rows flag is
                // cleared afterwards.
                engine.HasDeletedRows = false;
            }

            // Entries blocked by matching lock the totals fields in edit mode, so they stay
            // consistent with the stored total.
            if (bModifOk && engine.blockModifHeaderMatching) {
                if (domaine == 1)
                    engine.PIEDS_C.Table.Columns[Pool.GetString(60663)].ReadOnly = true;
                else if (domaine == 2)
                    engine.PIEDS_C.Table.Columns[Pool.GetString(60680)].ReadOnly = true;

                engine.PIEDS_C.Table.Columns[Pool.GetString(33167)].ReadOnly = true;
                engine.PIEDS_C.Table.Columns[Pool.GetString(26779)].ReadOnly = true;
                engine.PIEDS_C.Table.Columns[Pool.GetString(62139)].ReadOnly = true;
            }

            // Initialize runs last, after every column, flag and lock state above has been set.
            engine.Initialize();
            return engine;
        }
    }
}
