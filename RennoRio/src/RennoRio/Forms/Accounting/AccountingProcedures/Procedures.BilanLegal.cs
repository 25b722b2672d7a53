/*
 * Builds a legal balance sheet and shows it in an AccountingBilanForm. The operator confirms an
 * ImportOptionsDialog, whose controls are read until the form is built. The SQL text is assembled
 * from pooled fragments, and the setting under one Globals.ParamsMap key picks which of two
 * variants (or neither) rewrites it. The query runs through Api.Zselect. The rows of the first
 * result table are then reworked in a fixed order: year-dependent relabelling and removal, per-row
 * totals, sign and rounding rules, group checks with warnings, and deduced-group columns. Later
 * steps read the values earlier steps wrote, so reordering blocks changes the figures shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using RennoRio.Sig;

using MercatorHtml;
using System.Reflection;
using System.IO;
using MercatorTunnel;
using MercatorApi;
using RennoRio.Wait;
using Dialogs2;

namespace RennoRio.Forms.Accounting.AccountingProcedures {
    public static partial class Procedures {

        /// <summary>
        /// Returns without querying anything when _Divers.ValidateHasRows reports false or the
        /// dialog is not confirmed with OK. Otherwise it ends by opening the report form
        /// non-modally and returns at once.
        /// </summary>
        public static void BilanLegal() {

            // Guard that runs before any dialog is shown.
            if (!_Divers.ValidateHasRows()) return;

            // All later work stays inside this block because checkboxes and combo boxes of
            // FrOptions are read right up to the column descriptors; the dialog is disposed only
            // after the report form has been shown.
            using (ImportOptionsDialog FrOptions = new ImportOptionsDialog()) {
                DialogResult DialogResult = FrOptions.ShowDialog(Globals.iw);
                // Cancelling or closing the dialog ends the procedure before any SQL is built or
                // the wait window appears.
                if (FrOptions.DialogResult != DialogResult.OK) return;

                bool bGraphs = false;
                AccountingBilanForm.BilanLegalSubtype BilanLegalSubtype;
                // The graph case takes precedence over the dialog. It needs the optional key
                // present and both settings matching, and then forces the ASBLABREGE subtype
                // whatever TypeComboBox holds. Otherwise a TypeComboBox value of 1 gives ABREGE
                // and any other value gives COMPLET.
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(424952))
                    && Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)
                    && Globals.ParamsMap[StringPool.GetString(424952)] == StringPool.GetString(424969)) {
                    bGraphs = true;
                    BilanLegalSubtype = AccountingBilanForm.BilanLegalSubtype.ASBLABREGE;
                }
                else if (Convert.ToInt32(FrOptions.TypeComboBox.SelectedValue) == 1) BilanLegalSubtype = AccountingBilanForm.BilanLegalSubtype.ABREGE; else BilanLegalSubtype = AccountingBilanForm.BilanLegalSubtype.COMPLET;

                // Consolidation later adds one SQL fragment and a parameter, and makes the code
                // read an XML payload from the last result table.
                bool bConsolidate = FrOptions.YearCheckBox.Checked;

                // The base query is normalised by two Replace passes. The first swaps one fragment
                // for another. The second collapses a fragment followed by Api.Replicate of that
                // replacement with 7 back to the fragment alone. The clear-zero, sum and fich
                // clauses below get the same two passes.
                string SqlQuery = StringPool.GetString(457986).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));

                // The first variant makes one substitution. The second makes three and appends a
                // closing clause. Any other value of the setting leaves the query text untouched.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                    SqlQuery = SqlQuery.Replace(StringPool.GetString(459862), StringPool.GetString(459883));
                else if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    SqlQuery = SqlQuery.Replace(StringPool.GetString(426726), StringPool.GetString(426751));
                    SqlQuery = SqlQuery.Replace(StringPool.GetString(426798), StringPool.GetString(426827));
                    SqlQuery = SqlQuery.Replace(StringPool.GetString(426878), StringPool.GetString(426901));
                    SqlQuery += StringPool.GetString(459958);
                }

                // Only set when the second variant is not active and all four keys exist with
                // non-empty values. The flag keeps the SQL and the parameter list in step, since
                // the four matching parameters are added further down only when this fragment was
                // appended.
                bool bClearZeroFich = false;
                string ClearZeroFich;
                if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300)) {
                    if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427138)))
                        if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427159)))
                            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427180)))
                                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427201)))
                                    if (Globals.ParamsMap[StringPool.GetString(427138)] != "")
                                        if (Globals.ParamsMap[StringPool.GetString(427159)] != "")
                                            if (Globals.ParamsMap[StringPool.GetString(427180)] != "")
                                                if (Globals.ParamsMap[StringPool.GetString(427201)] != "") {
                                                    ClearZeroFich = StringPool.GetString(454776).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));
                                                    SqlQuery += ClearZeroFich;
                                                    bClearZeroFich = true;
                                                }
                }

                // Built for every variant but appended only when IncludeCheckBox is checked. Under
                // the second variant it gets a different pair of substitutions from the base
                // query.
                string SqlWhereSum = StringPool.GetString(460114).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                    SqlWhereSum = SqlWhereSum.Replace(StringPool.GetString(459862), StringPool.GetString(459883));
                else if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    SqlWhereSum = SqlWhereSum.Replace(StringPool.GetString(426726), StringPool.GetString(426751));
                    SqlWhereSum = SqlWhereSum.Replace(StringPool.GetString(426798), StringPool.GetString(426827));
                    SqlWhereSum = SqlWhereSum.Replace(StringPool.GetString(431448), StringPool.GetString(431471));
                    SqlWhereSum = SqlWhereSum.Replace(StringPool.GetString(431554), StringPool.GetString(431569));
                }
                // The clause order is: base, clear-zero, sum, then the variant-specific clause,
                // then the fich clause. Fragments are joined by the same separator text used in
                // the normalisation above.
                if (FrOptions.IncludeCheckBox.Checked)
                    SqlQuery = SqlQuery + StringPool.GetString(5503) + SqlWhereSum;

                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    // The middle piece depends on IncludeCheckBox, so this clause matches whether
                    // or not the sum clause was appended.
                    string SqlGovernment = StringPool.GetString(462496) + (!FrOptions.IncludeCheckBox.Checked ? StringPool.GetString(432379) : StringPool.GetString(462894)) + StringPool.GetString(463200);
                    SqlQuery += SqlGovernment;
                }
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857))
                    SqlQuery += StringPool.GetString(469418);

                // Always appended last, after every optional clause. The second variant gets two
                // substitutions of its own here.
                string SqlWhereFich = StringPool.GetString(469602).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    SqlWhereFich = SqlWhereFich.Replace(StringPool.GetString(440214), StringPool.GetString(440233));
                    SqlWhereFich = SqlWhereFich.Replace(StringPool.GetString(440274), StringPool.GetString(440295));
                }
                SqlQuery = SqlQuery + StringPool.GetString(5503) + SqlWhereFich;

                // When the chosen language differs from the pooled default code, a marker in the
                // query is replaced by a prefix followed by the lower-cased language code.
                string sLangue = FrOptions.ModeComboBox.SelectedValue.ToString();
                if (sLangue != StringPool.GetString(10194))
                    SqlQuery = SqlQuery.Replace(StringPool.GetString(360823), StringPool.GetString(114952) + sLangue.ToLower());

                // The GEN sig is used here to check for a language-specific field and later to
                // look up parent tags during the group check.
                SigGen Sg = (SigGen)_SigsStatic.SigByModule(_SigEnum.GEN);
                // The three extra substitutions happen only when the report language differs from
                // the one stored in the parameters and the GEN sig defines a field named with a
                // prefix plus that language code. Without that field, the query keeps its default
                // columns.
                if (sLangue != Globals.ParamsMap[StringPool.GetString(27538)]) {
                    if (Sg.FieldList.ContainsKey(StringPool.GetString(32667) + sLangue)) {
                        SqlQuery = SqlQuery.Replace(StringPool.GetString(440360), StringPool.GetString(440377) + sLangue.ToLower() + StringPool.GetString(440410) + sLangue.ToLower() + StringPool.GetString(440461));
                        SqlQuery = SqlQuery.Replace(StringPool.GetString(440478), StringPool.GetString(440517) + sLangue.ToLower());
                        SqlQuery = SqlQuery.Replace(StringPool.GetString(440568), StringPool.GetString(440629) + sLangue.ToLower());
                    }
                }

                // The placeholder is replaced unconditionally at the end of this block. For every
                // variant except the second it is removed by an empty string. For the second,
                // Globals.DEC_DEV_C is written into the SQL as text, and one piece is inserted
                // twice when IncludeCheckBox is checked.
                string ExtraSqlFields = "";
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    ExtraSqlFields = StringPool.GetString(471572) + (FrOptions.IncludeCheckBox.Checked ? StringPool.GetString(472644) : "")
                        + StringPool.GetString(441709) + Globals.DEC_DEV_C.ToString()
                        + StringPool.GetString(472715) + (FrOptions.IncludeCheckBox.Checked ? StringPool.GetString(472644) : "")
                        + StringPool.GetString(442171) + Globals.DEC_DEV_C.ToString()
                        + StringPool.GetString(442371);
                }
                SqlQuery = SqlQuery.Replace(StringPool.GetString(442440), ExtraSqlFields);

                // Parameter order: the consolidation parameter first when present, then the four
                // fixed ones, then the four clear-zero ones.
                var SqlParams = new List<MercatorSqlParam>();
                if (bConsolidate) {
                    SqlQuery += StringPool.GetString(472971);
                    // The source value is left-padded with zeros to three characters, so 7 gives
                    // "007" after the prefix and 123 stays "123". PadLeft never truncates, so
                    // longer values are kept whole.
                    SqlParams.Add(new MercatorSqlParam(StringPool.GetString(473151), StringPool.GetString(473178) + FrOptions.SourceComboBox.SelectedValue.ToString().PadLeft(3, '0'), SqlDbType.Char));
                }
                // The wait window covers the query and all row rework. It is cleared on the
                // null-result path and again before the first warning dialog.
                WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                // The variant setting is read here from Globals.Params, not from
                // Globals.ParamsMap.
                SqlParams.Add(new MercatorSqlParam(StringPool.GetString(442981), Globals.Params[StringPool.GetString(249840)], SqlDbType.Char));
                SqlParams.Add(new MercatorSqlParam(StringPool.GetString(443000), bGraphs));
                SqlParams.Add(new MercatorSqlParam(StringPool.GetString(473193), BilanLegalSubtype, SqlDbType.Char));
                // The same selected source value is reused later as the column count and as the
                // key for the exercise date lookup.
                SqlParams.Add(new MercatorSqlParam(StringPool.GetString(355336), FrOptions.SourceComboBox.SelectedValue, SqlDbType.TinyInt));
                if (bClearZeroFich) {
                    SqlParams.Add(new MercatorSqlParam(StringPool.GetString(443040), Globals.Params[StringPool.GetString(427138)], SqlDbType.Char));
                    SqlParams.Add(new MercatorSqlParam(StringPool.GetString(443063), Globals.Params[StringPool.GetString(427159)], SqlDbType.Char));
                    SqlParams.Add(new MercatorSqlParam(StringPool.GetString(443086), Globals.Params[StringPool.GetString(427180)], SqlDbType.Char));
                    SqlParams.Add(new MercatorSqlParam(StringPool.GetString(443109), Globals.Params[StringPool.GetString(427201)], SqlDbType.Char));
                }

                // A null DataSet makes the method clear the wait window and return without showing
                // anything. The first table is then trimmed through Api.TrimEndDataTable before
                // any string comparisons on it.
                DataSet Ds = Api.Zselect(Globals.RepDataValue, SqlQuery, SqlParams);
                if (object.ReferenceEquals(Ds, null)) { WaitStatic.WaitClear(); return; }
                Api.TrimEndDataTable(Ds.Tables[0]);

                // Stays null unless consolidating. The form receives it either way.
                DataTable LocalResults = null;
                if (bConsolidate) {
                    // The payload is taken from the first row of the last table only when that row
                    // exists and its column is non-empty. It is accepted only when it parses to
                    // exactly one table with the expected name.
                    if (Ds.Tables[Ds.Tables.Count - 1].Rows.Count > 0 && Ds.Tables[Ds.Tables.Count - 1].Rows[0][StringPool.GetString(1450)].ToString() != "") {
                        DataSet DsLocal = Api.DataSetFromXmlString(Ds.Tables[Ds.Tables.Count - 1].Rows[0][StringPool.GetString(1450)].ToString());
                        if (!object.ReferenceEquals(DsLocal, null))
                            if (DsLocal.Tables.Count == 1)
                                if (DsLocal.Tables[0].TableName == StringPool.GetString(473216))
                                    LocalResults = DsLocal.Tables[0];
                    }
                    // A failed or rejected payload is replaced by an empty table with the same
                    // name and two string columns limited to 10 characters. Consolidation
                    // therefore always hands the form a table.
                    if (LocalResults == null) {
                        LocalResults = new DataTable(StringPool.GetString(473216));
                        LocalResults.Columns.Add(StringPool.GetString(443302), typeof(string)).MaxLength = 10;
                        LocalResults.Columns.Add(StringPool.GetString(30407), typeof(string)).MaxLength = 10;
                    }
                }
                // Only the year of the selected exercise's date is used, as the threshold for the
                // 2013 and 2014 adjustments below.
                DateTime DateExercice = MercatorController.xFunctions.xLookupLocalDateTime(Globals.CptaExercicesTable
                    , StringPool.GetString(357601) + FrOptions.SourceComboBox.SelectedValue.ToString(), StringPool.GetString(70221));
                int iExerciceYear = DateExercice.Year;

                // Second variant, ABREGE subtype, years before 2013. The first matching row gets a
                // new type and a label replacement, and its amount is kept as ImmoIncorporelles.
                // If no row matches, the amount stays 0.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE && iExerciceYear < 2013) {
                    long ImmoIncorporelles = 0;
                    DataRow[] Ar = Ds.Tables[0].Select(StringPool.GetString(473231));
                    if (Ar.Length > 0) {
                        Ar[0][StringPool.GetString(443291)] = StringPool.GetString(473292);
                        Ar[0][StringPool.GetString(23616)] = Ar[0][StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(420442), StringPool.GetString(473918));
                        ImmoIncorporelles = Convert.ToInt64(Ar[0][StringPool.GetString(457765)]);
                    }
                    // Every row matched here receives the same codes, the same type and the amount
                    // captured above.
                    DataRow[] Ar2 = Ds.Tables[0].Select(StringPool.GetString(473921));
                    foreach (DataRow Dr in Ar2) {
                        Dr[StringPool.GetString(443302)] = StringPool.GetString(473988);
                        Dr[StringPool.GetString(473995)] = StringPool.GetString(473988);
                        Dr[StringPool.GetString(443291)] = StringPool.GetString(473292);
                        Dr[StringPool.GetString(457765)] = ImmoIncorporelles;
                    }
                    // Only the first matching row is removed.
                    DataRow[] Ar3 = Ds.Tables[0].Select(StringPool.GetString(474016));
                    if (Ar3.Length > 0) {
                        Ds.Tables[0].Rows.Remove(Ar3[0]);
                    }
                    // The label is cut before the marker and one further character is dropped.
                    // With the marker at index 4, Substring(0, 3) keeps the first three
                    // characters.
                    foreach (DataRow Ar4 in Ds.Tables[0].Select(StringPool.GetString(474121))) {
                        if (Ar4[StringPool.GetString(23616)].ToString().Contains(StringPool.GetString(140014))) {
                            Ar4[StringPool.GetString(23616)] = Ar4[StringPool.GetString(23616)].ToString().Substring(0, Ar4[StringPool.GetString(23616)].ToString().IndexOf(StringPool.GetString(140014)) - 1);
                        }
                    }
                    // Three language branches. The last one is the fallback for any language other
                    // than the two checked.
                    foreach (DataRow Ar5 in Ds.Tables[0].Select(StringPool.GetString(473231))) {
                        if (sLangue == StringPool.GetString(30349)) {
                            Ar5[StringPool.GetString(23616)] = StringPool.GetString(474184);
                        }
                        else if (sLangue == StringPool.GetString(10200)) {
                            Ar5[StringPool.GetString(23616)] = StringPool.GetString(474223);
                        }
                        else {
                            Ar5[StringPool.GetString(23616)] = StringPool.GetString(474266);
                        }
                    }
                    DataRow[] Ar6 = Ds.Tables[0].Select(StringPool.GetString(474311));
                    if (Ar6.Length > 0) {
                        Ar6[0][StringPool.GetString(23616)] = Ar6[0][StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(474372), StringPool.GetString(474379));
                    }
                }
                // Before 2013 the same label replacement applies to COMPLET as was done for ABREGE
                // above.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET && iExerciceYear < 2013) {
                    DataRow[] Ar5 = Ds.Tables[0].Select(StringPool.GetString(474311));
                    if (Ar5.Length > 0) {
                        Ar5[0][StringPool.GetString(23616)] = Ar5[0][StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(474372), StringPool.GetString(474379));
                    }
                }
                // DataTable.Select returns an array snapshot, so removing rows inside these loops
                // does not disturb the enumeration.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET && iExerciceYear < 2014) {
                    foreach (DataRow Ar4 in Ds.Tables[0].Select(StringPool.GetString(474386))) {
                        if (sLangue == StringPool.GetString(30349)) {
                            Ar4[StringPool.GetString(23616)] = StringPool.GetString(474447);
                        }
                        else if (sLangue == StringPool.GetString(10200)) {
                            Ar4[StringPool.GetString(23616)] = StringPool.GetString(474480);
                        }
                        else {
                            Ar4[StringPool.GetString(23616)] = StringPool.GetString(474513);
                        }
                    }
                    foreach (DataRow Ar5 in Ds.Tables[0].Select(StringPool.GetString(474560))) {
                        Ds.Tables[0].Rows.Remove(Ar5);
                    }
                }
                // For ABREGE before 2014. A 2012 exercise runs both this block and the pre-2013
                // block above, in that order, but skips the part guarded by year > 2012. So the
                // inner relabelling only hits a 2013 exercise.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE && iExerciceYear < 2014) {
                    foreach (DataRow Ar10 in Ds.Tables[0].Select(StringPool.GetString(474690))) {
                        Ds.Tables[0].Rows.Remove(Ar10);
                    }
                    if (iExerciceYear > 2012) {
                        foreach (DataRow Ar11 in Ds.Tables[0].Select(StringPool.GetString(474121))) {
                            if (sLangue == StringPool.GetString(30349)) {
                                Ar11[StringPool.GetString(23616)] = StringPool.GetString(474884);
                            }
                            else if (sLangue == StringPool.GetString(10200)) {
                                Ar11[StringPool.GetString(23616)] = StringPool.GetString(474965);
                            }
                            else {
                                Ar11[StringPool.GetString(23616)] = StringPool.GetString(475040);
                            }
                        }
                        foreach (DataRow Ar12 in Ds.Tables[0].Select(StringPool.GetString(473231))) {
                            if (sLangue == StringPool.GetString(30349)) {
                                Ar12[StringPool.GetString(23616)] = StringPool.GetString(475121);
                            }
                            else if (sLangue == StringPool.GetString(10200)) {
                                Ar12[StringPool.GetString(23616)] = StringPool.GetString(475200);
                            }
                            else {
                                Ar12[StringPool.GetString(23616)] = StringPool.GetString(475281);
                            }
                        }
                    }
                    // These rows get a language-dependent label, and also a new type and a new
                    // code.
                    foreach (DataRow Ar13 in Ds.Tables[0].Select(StringPool.GetString(475364))) {
                        if (sLangue == StringPool.GetString(30349)) {
                            Ar13[StringPool.GetString(23616)] = StringPool.GetString(475425);
                        }
                        else if (sLangue == StringPool.GetString(10200)) {
                            Ar13[StringPool.GetString(23616)] = StringPool.GetString(475490);
                        }
                        else {
                            Ar13[StringPool.GetString(23616)] = StringPool.GetString(475541);
                        }
                        Ar13[StringPool.GetString(443291)] = StringPool.GetString(475608);
                        Ar13[StringPool.GetString(443302)] = StringPool.GetString(475727);
                    }
                    DataRow[] Ar14 = Ds.Tables[0].Select(StringPool.GetString(475734));
                    if (Ar14.Length > 0) {
                        Ar14[0][StringPool.GetString(23616)] = Ar14[0][StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(475797), StringPool.GetString(475802));
                    }
                    // Ar14 is reused for a second lookup. Each replacement touches only the first
                    // matching row.
                    Ar14 = Ds.Tables[0].Select(StringPool.GetString(475807));
                    if (Ar14.Length > 0) {
                        Ar14[0][StringPool.GetString(23616)] = Ar14[0][StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(475870), StringPool.GetString(475877));
                    }
                }
                // Second variant, any subtype, before 2014. Each replacement below writes the text
                // that the previous step searched for, so the labels are shifted along a chain.
                // Run in another order, a row matched by two filters could be rewritten twice.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && iExerciceYear < 2014) {
                    foreach (DataRow Ar4 in Ds.Tables[0].Select(StringPool.GetString(475882))) {
                        Ds.Tables[0].Rows.Remove(Ar4);
                    }
                    foreach (DataRow Ar5 in Ds.Tables[0].Select(StringPool.GetString(475987))) {
                        Ar5[StringPool.GetString(23616)] = Ar5[StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(476092), StringPool.GetString(476097));
                    }
                    foreach (DataRow Ar6 in Ds.Tables[0].Select(StringPool.GetString(476100))) {
                        Ar6[StringPool.GetString(23616)] = Ar6[StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(476161), StringPool.GetString(476092));
                    }
                    foreach (DataRow Ar7 in Ds.Tables[0].Select(StringPool.GetString(476166))) {
                        Ar7[StringPool.GetString(23616)] = Ar7[StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(476227), StringPool.GetString(476161));
                    }
                    foreach (DataRow Ar8 in Ds.Tables[0].Select(StringPool.GetString(476232))) {
                        Ar8[StringPool.GetString(23616)] = Ar8[StringPool.GetString(23616)].ToString().Replace(StringPool.GetString(476337), StringPool.GetString(476227));
                    }
                }
                // For 2014 and later, only the first matching row's type is changed.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE && iExerciceYear >= 2014) {
                    DataRow[] Ar = Ds.Tables[0].Select(StringPool.GetString(473231));
                    if (Ar.Length > 0) {
                        Ar[0][StringPool.GetString(443291)] = StringPool.GetString(476342);
                    }
                }
                // The wait window is cleared here because the steps that follow can raise
                // Dialogs.Stop messages.
                WaitStatic.WaitClear();

                // Stays false for the second variant. It becomes true in the rounding loop for any
                // other variant, provided the table has at least one row.
                bool bInterpretStringAccount = false;
                // First variant: rows whose flag column is true are listed in a stop message and
                // then removed. DBNull flags are skipped. The removal runs after the loop from the
                // Drls list, because removing from Rows while enumerating it with foreach would
                // throw.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                    StringBuilder SbGroups = new StringBuilder();
                    List<DataRow> Drls = new List<DataRow>();
                    foreach (DataRow LocalDr in Ds.Tables[0].Rows)
                        if (LocalDr[StringPool.GetString(443239)] != System.DBNull.Value)
                            if (Convert.ToBoolean(LocalDr[StringPool.GetString(443239)])) {
                                SbGroups.Append(StringPool.GetString(443427) + LocalDr[StringPool.GetString(71954)].ToString());
                                Drls.Add(LocalDr);
                            }
                    if (SbGroups.Length > 0) {
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(476842), StringPool.GetString(476939), StringPool.GetString(477044)) + SbGroups.ToString());
                        foreach (DataRow Dr in Drls)
                            Ds.Tables[0].Rows.Remove(Dr);
                    }
                }
                // Second variant: any row in the second result table is reported by its tag. These
                // rows are not removed and processing continues.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    if (Ds.Tables[1].Rows.Count > 0) {
                        StringBuilder SbGroups = new StringBuilder();
                        foreach (DataRow LocalDr in Ds.Tables[1].Rows) {
                            SbGroups.Append(StringPool.GetString(443427) + LocalDr[StringPool.GetString(71954)].ToString());
                        }
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(443448), StringPool.GetString(443594), StringPool.GetString(443744)) + SbGroups.ToString());
                    }
                }
                // For 2014 and later, distinct pairs of tag and parent are checked against a
                // resource dataset through Sg.LookupLuId. A pair passes only when the lookup is
                // non-empty and equals the row's parent value. Every other tag is listed. If the
                // resource does not load, the check is skipped.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300) && iExerciceYear >= 2014) {
                    DataView DvSource = new DataView(Ds.Tables[0], StringPool.GetString(477137), "", DataViewRowState.CurrentRows);
                    Boolean bDistincDataTable = true;
                    // ToTable with distinct set to true collapses duplicate tag and parent pairs,
                    // so each tag is reported once per parent value.
                    DataTable DtDistincRowTagPar = DvSource.ToTable(bDistincDataTable, new string[] { StringPool.GetString(71954), StringPool.GetString(473995) });
                    DataSet DsaSigs = Globals.MainResources.XmlToDataSet(StringPool.GetString(477355));
                    if (DsaSigs != null) {
                        StringBuilder SbSig = new StringBuilder();
                        foreach (DataRow DrParent in DtDistincRowTagPar.Rows) {
                            string parentRowTag = DrParent[StringPool.GetString(71954)].ToString();
                            string LocalRowTag = Sg.LookupLuId(parentRowTag, DsaSigs.Tables[0]);
                            if (!String.IsNullOrEmpty(LocalRowTag)) if (LocalRowTag == DrParent[StringPool.GetString(473995)].ToString()) continue;
                            SbSig.Append(StringPool.GetString(443427) + parentRowTag);
                        }
                        if (SbSig.Length > 0) {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(443448), StringPool.GetString(443594), StringPool.GetString(443744)) + StringPool.GetString(477372) + SbSig.ToString());
                        }
                    }
                }
                // First pass: fill the total columns. Every variant requires a level value below 9
                // and a non-empty type. The first variant also requires a code that starts with a
                // digit or equals one of two fixed codes. Rows that fail keep the amounts the
                // query returned.
                foreach (DataRow LocalDr in Ds.Tables[0].Rows) {
                    string rowType = LocalDr[StringPool.GetString(443291)].ToString();
                    bool bCompute;
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                        bCompute = (Api.IsNumeric(LocalDr[StringPool.GetString(443302)].ToString().Substring(0, 1)) || LocalDr[StringPool.GetString(443302)].ToString() == StringPool.GetString(12802) || LocalDr[StringPool.GetString(443302)].ToString() == StringPool.GetString(23982))
                            && Convert.ToInt32(LocalDr[StringPool.GetString(24437)]) < 9 && rowType != "";
                    }
                    else {
                        bCompute = Convert.ToInt32(LocalDr[StringPool.GetString(24437)]) < 9 && rowType != "";
                    }
                    if (bCompute) {
                        // NormalizeLabel turns the row type into the filter text that is appended
                        // to the Compute filter prefix. The second total is computed only when the
                        // comparison column was requested.
                        string sFilter = NormalizeLabel(rowType);
                        double dTotal = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(443342) + sFilter));
                        double dTotal2 = 0;
                        if (FrOptions.IncludeCheckBox.Checked)
                            dTotal2 = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(443342) + sFilter));
                        LocalDr[StringPool.GetString(443396)] = dTotal;
                        LocalDr[StringPool.GetString(443409)] = dTotal2;
                    }
                }
                // Second pass, after every total exists. Negative totals are zeroed for one result
                // type and positive totals for another, and then the sign is flipped when a flag
                // equals a given value. So -150 of the first type becomes 0, and 200 of the second
                // type becomes 0. Clamping happens before negation.
                foreach (DataRow LocalDr in Ds.Tables[0].Rows) {
                    double dLineAmountTotal = Convert.ToDouble(LocalDr[StringPool.GetString(443396)]);
                    double dLineAmountTotal2 = Convert.ToDouble(LocalDr[StringPool.GetString(443409)]);
                    string resType = LocalDr[StringPool.GetString(30338)].ToString();
                    if (dLineAmountTotal < 0) if (resType == StringPool.GetString(1280)) dLineAmountTotal = 0;
                    if (dLineAmountTotal2 < 0) if (resType == StringPool.GetString(1280)) dLineAmountTotal2 = 0;
                    if (dLineAmountTotal > 0) if (resType == StringPool.GetString(100433)) dLineAmountTotal = 0;
                    if (dLineAmountTotal2 > 0) if (resType == StringPool.GetString(100433)) dLineAmountTotal2 = 0;
                    if (LocalDr[StringPool.GetString(443422)].ToString() == StringPool.GetString(30349)) {
                        dLineAmountTotal = -dLineAmountTotal;
                        dLineAmountTotal2 = -dLineAmountTotal2;
                    }
                    // Every variant except the second rounds to whole units with Math.Round's
                    // default banker's rounding, so 2.5 gives 2 and 3.5 gives 4. The second
                    // variant keeps its decimals.
                    if (Globals.ParamsMap[StringPool.GetString(249840)] != StringPool.GetString(361300)) {
                        dLineAmountTotal = Math.Round(dLineAmountTotal, 0);
                        dLineAmountTotal2 = Math.Round(dLineAmountTotal2, 0);
                        bInterpretStringAccount = true;
                    }
                    LocalDr[StringPool.GetString(443396)] = dLineAmountTotal;
                    LocalDr[StringPool.GetString(443409)] = dLineAmountTotal2;
                }
                // These rows are removed only after the first pass, so their amounts have already
                // taken part in the Compute sums.
                foreach (DataRow LocalDr in Ds.Tables[0].Select(StringPool.GetString(477387))) {
                    Ds.Tables[0].Rows.Remove(LocalDr);
                }

                // On calcul la somme des 2 colonnes du total general
                if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET) {
                    // The two grand totals add up amounts that have already been through the sign
                    // rules and rounding. Each is written only to the first matching row. The
                    // second column is written only when it was requested, otherwise it keeps its
                    // existing value.
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                        double dLineAmountTotalPar = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(477404)));
                        double dLineAmountTotalPar2 = 0;
                        if (FrOptions.IncludeCheckBox.Checked) dLineAmountTotalPar2 = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(477404)));
                        DataRow[] Ar = Ds.Tables[0].Select(StringPool.GetString(477742));
                        if (Ar.Length > 0) {
                            Ar[0][StringPool.GetString(443396)] = dLineAmountTotalPar;
                            if (FrOptions.IncludeCheckBox.Checked) Ar[0][StringPool.GetString(443409)] = dLineAmountTotalPar2;
                        }
                        dLineAmountTotalPar = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(477809)));
                        if (FrOptions.IncludeCheckBox.Checked) dLineAmountTotalPar2 = Api.ConvertToDouble(Ds.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(477809)));
                        Ar = Ds.Tables[0].Select(StringPool.GetString(478105));
                        if (Ar.Length > 0) {
                            Ar[0][StringPool.GetString(443396)] = dLineAmountTotalPar;
                            if (FrOptions.IncludeCheckBox.Checked) Ar[0][StringPool.GetString(443409)] = dLineAmountTotalPar2;
                        }
                    }
                }
                // The first row of the table and the first row matching a filter get two different
                // fixed codes in the same column.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                    Ds.Tables[0].Rows[0][StringPool.GetString(457776)] = StringPool.GetString(12802);
                    DataRow[] Ar = Ds.Tables[0].Select(StringPool.GetString(478172));
                    if (Ar.Length > 0) {
                        Ar[0][StringPool.GetString(457776)] = StringPool.GetString(23982);
                    }
                }
                // RecalculateRows receives the table only after totals, sign rules and rounding,
                // so it works on the final first-variant amounts.
                if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE) {
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                        RecalculateRows(Ds.Tables[0]);
                    }
                }
                // Second-variant ABREGE: the opening rows on the two sides are netted. Nothing
                // changes unless all four rows exist.
                if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE) {
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                        DataRow[] drDebutBilanA = Ds.Tables[0].Select(StringPool.GetString(478197));
                        DataRow[] drDebutBilanPassif = Ds.Tables[0].Select(StringPool.GetString(478228));
                        DataRow[] drFinBilanA = Ds.Tables[0].Select(StringPool.GetString(478257));
                        DataRow[] drFinBilanPassif = Ds.Tables[0].Select(StringPool.GetString(478284));

                        if (drDebutBilanA.Length > 0 && drDebutBilanPassif.Length > 0 && drFinBilanA.Length > 0 && drFinBilanPassif.Length > 0) {
                            string sTotal = StringPool.GetString(443396);
                            // If the opening passive exceeds the opening asset after rounding to
                            // DEC_DEV_C, the asset opening is subtracted from three rows and then
                            // set to 0. With asset 100 and passive 250, the passive opening
                            // becomes 150, both closing rows drop by 100, and the asset opening
                            // becomes 0. A zero difference takes the other branch. The opening row
                            // used as the amount to subtract is zeroed last, after its three uses.
                            if (Math.Round(Convert.ToDouble(drDebutBilanPassif[0][sTotal]) - Convert.ToDouble(drDebutBilanA[0][sTotal]), Globals.DEC_DEV_C) > 0) {
                                drDebutBilanPassif[0][sTotal] = Convert.ToDouble(drDebutBilanPassif[0][sTotal]) - Convert.ToDouble(drDebutBilanA[0][sTotal]);
                                drFinBilanPassif[0][sTotal] = Convert.ToDouble(drFinBilanPassif[0][sTotal]) - Convert.ToDouble(drDebutBilanA[0][sTotal]);
                                drFinBilanA[0][sTotal] = Convert.ToDouble(drFinBilanA[0][sTotal]) - Convert.ToDouble(drDebutBilanA[0][sTotal]);
                                drDebutBilanA[0][sTotal] = 0;
                            }
                            else {
                                drDebutBilanA[0][sTotal] = Convert.ToDouble(drDebutBilanA[0][sTotal]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal]);
                                drFinBilanA[0][sTotal] = Convert.ToDouble(drFinBilanA[0][sTotal]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal]);
                                drFinBilanPassif[0][sTotal] = Convert.ToDouble(drFinBilanPassif[0][sTotal]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal]);
                                drDebutBilanPassif[0][sTotal] = 0;
                            }
                            // The same netting is repeated on the comparison column, and only when
                            // that column was requested.
                            if (FrOptions.IncludeCheckBox.Checked) {
                                string sTotal2 = StringPool.GetString(443409);
                                if (Math.Round(Convert.ToDouble(drDebutBilanPassif[0][sTotal2]) - Convert.ToDouble(drDebutBilanA[0][sTotal2]), Globals.DEC_DEV_C) > 0) {
                                    drDebutBilanPassif[0][sTotal2] = Convert.ToDouble(drDebutBilanPassif[0][sTotal2]) - Convert.ToDouble(drDebutBilanA[0][sTotal2]);
                                    drFinBilanPassif[0][sTotal2] = Convert.ToDouble(drFinBilanPassif[0][sTotal2]) - Convert.ToDouble(drDebutBilanA[0][sTotal2]);
                                    drFinBilanA[0][sTotal2] = Convert.ToDouble(drFinBilanA[0][sTotal2]) - Convert.ToDouble(drDebutBilanA[0][sTotal2]);
                                    drDebutBilanA[0][sTotal2] = 0;
                                }
                                else {
                                    drDebutBilanA[0][sTotal2] = Convert.ToDouble(drDebutBilanA[0][sTotal2]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal2]);
                                    drFinBilanA[0][sTotal2] = Convert.ToDouble(drFinBilanA[0][sTotal2]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal2]);
                                    drFinBilanPassif[0][sTotal2] = Convert.ToDouble(drFinBilanPassif[0][sTotal2]) - Convert.ToDouble(drDebutBilanPassif[0][sTotal2]);
                                    drDebutBilanPassif[0][sTotal2] = 0;
                                }
                            }
                        }
                    }
                }
                // ASBLABREGE is excluded. Two string columns are added to the result table, then a
                // group mapping is read from an XML resource embedded in the executing assembly. A
                // read error is shown as a stop message, and the stream is disposed in finally
                // whether or not the read succeeded.
                if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE || BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET) {
                    if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                        DataColumn newCol = Ds.Tables[0].Columns.Add(StringPool.GetString(478311), typeof(string));
                        Ds.Tables[0].Columns.Add(StringPool.GetString(478322), typeof(string));
                        var LocalDs = new DataSet();
                        Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(StringPool.GetString(478333));
                        try {
                            XmlReadMode read = LocalDs.ReadXml(stream);
                        }
                        catch (Exception Ex) {
                            Dialogs.Stop(Ex.Message);
                        }
                        finally {
                            if (!object.ReferenceEquals(stream, null)) ((IDisposable)stream).Dispose();
                        }
                        if (!object.ReferenceEquals(LocalDs, null)) {
                            DataTable DeducedGroupsDt = LocalDs.Tables[0];
                            // For exercises before 2014, some mapping rows are removed before any
                            // lookup, so they can never match.
                            if (iExerciceYear < 2014)
                                foreach (DataRow Dr in DeducedGroupsDt.Select(StringPool.GetString(478392))) DeducedGroupsDt.Rows.Remove(Dr);
                            // For ABREGE, six hard-coded codes take fixed value pairs before the
                            // mapping table is consulted. Every other row, and every COMPLET row,
                            // takes both values from the first mapping row whose filter matches
                            // its code. With no match, both new columns stay empty.
                            foreach (DataRow Dr in Ds.Tables[0].Select(StringPool.GetString(478626))) {
                                string[] strings = null;
                                bool bAbrege = BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE;
                                if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478675))
                                    strings = new string[] { StringPool.GetString(478684), StringPool.GetString(478691) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478698))
                                    strings = new string[] { StringPool.GetString(478707), StringPool.GetString(478714) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478721))
                                    strings = new string[] { StringPool.GetString(478730), StringPool.GetString(478737) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478744))
                                    strings = new string[] { StringPool.GetString(478753), StringPool.GetString(478760) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478767))
                                    strings = new string[] { StringPool.GetString(478776), StringPool.GetString(478783) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478790))
                                    strings = new string[] { StringPool.GetString(478799), StringPool.GetString(478806) };
                                else {
                                    DataRow[] Ar = DeducedGroupsDt.Select(String.Format(StringPool.GetString(72234), Dr[StringPool.GetString(443302)]));
                                    if (Ar.Length > 0) strings = new string[] { Ar[0][StringPool.GetString(478311)].ToString(), Ar[0][StringPool.GetString(478322)].ToString() };
                                }
                                if (strings != null) {
                                    Dr[StringPool.GetString(478311)] = strings[0];
                                    Dr[StringPool.GetString(478322)] = strings[1];
                                }
                            }

                            // The same rule for a second set of rows, with two hard-coded ABREGE
                            // codes.
                            foreach (DataRow Dr in Ds.Tables[0].Select(StringPool.GetString(478813))) {
                                string[] strings = null;
                                bool bAbrege = BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE;
                                if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(478830))
                                    strings = new string[] { StringPool.GetString(478839), StringPool.GetString(478846) };
                                else if (bAbrege && Dr[StringPool.GetString(443302)].ToString() == StringPool.GetString(473988))
                                    strings = new string[] { StringPool.GetString(478853), StringPool.GetString(478860) };
                                else {
                                    DataRow[] dataRows = DeducedGroupsDt.Select(String.Format(StringPool.GetString(72234), Dr[StringPool.GetString(443302)]));
                                    if (dataRows.Length > 0) strings = new string[] { dataRows[0][StringPool.GetString(478311)].ToString(), dataRows[0][StringPool.GetString(478322)].ToString() };
                                }
                                if (strings != null) {
                                    Dr[StringPool.GetString(478311)] = strings[0];
                                    Dr[StringPool.GetString(478322)] = strings[1];
                                }
                            }
                        }
                    }
                }

                // Rows carrying a given text value that still hold an amount not zero after
                // rounding to DEC_DEV_C are listed in a warning but kept. With 2 decimals, 0.004
                // rounds to 0 and is not listed, while 0.006 rounds to 0.01 and is listed.
                StringBuilder SbZeroRows = new StringBuilder();
                foreach (DataRow LocalDr in Ds.Tables[0].Rows) {
                    if (LocalDr[StringPool.GetString(23616)].ToString() == StringPool.GetString(100433)) {
                        if (Math.Round(Convert.ToDouble(LocalDr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) != 0 || Math.Round(Convert.ToDouble(LocalDr[StringPool.GetString(443409)]), Globals.DEC_DEV_C) != 0)
                            SbZeroRows.AppendLine(StringPool.GetString(445466) + LocalDr[StringPool.GetString(443291)].ToString());
                    }
                }
                if (SbZeroRows.Length > 0) {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(445491), StringPool.GetString(445586), StringPool.GetString(445691)) + SbZeroRows.ToString());
                }
                // These second-variant rows are removed only after the warning above has looked at
                // them.
                if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(361300)) {
                    foreach (DataRow LocalDr in Ds.Tables[0].Select(StringPool.GetString(445808))) {
                        Ds.Tables[0].Rows.Remove(LocalDr);
                    }
                }
                // The selected source value is used both as the column index given to the
                // descriptor and as an offset from the end of the exercise table. With 5 exercises
                // and a value of 3, the comparison header comes from row 3 and its descriptor gets
                // index 2.
                int iColCount = Convert.ToInt32(FrOptions.SourceComboBox.SelectedValue);
                var cols = new List<AccountingBilanForm.ColumnDescriptor>
                { new AccountingBilanForm.ColumnDescriptor(FrOptions.SourceComboBox.Text, 140, StringPool.GetString(443396), iColCount)};
                if (FrOptions.IncludeCheckBox.Checked) {
                    var sExercice = Globals.CptaExercicesTable.Rows[Globals.CptaExercicesTable.Rows.Count - iColCount + 1][StringPool.GetString(23616)].ToString();
                    cols.Add(new AccountingBilanForm.ColumnDescriptor(sExercice, 140, StringPool.GetString(443409), iColCount - 1));
                }
                // The title is chosen from four cases. ASBLABREGE falls into the final branch. The
                // title is taken in the report language sLangue, while the warning messages above
                // use Globals.Langue.
                string sLegalBilanType;
                if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET && Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                    sLegalBilanType = _Divers.Iif_langue(sLangue, StringPool.GetString(478867), StringPool.GetString(478912), StringPool.GetString(478965));
                }
                else if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.ABREGE && Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
                    sLegalBilanType = _Divers.Iif_langue(sLangue, StringPool.GetString(479000), StringPool.GetString(479057), StringPool.GetString(479108));
                }
                else if (BilanLegalSubtype == AccountingBilanForm.BilanLegalSubtype.COMPLET) {
                    sLegalBilanType = _Divers.Iif_langue(sLangue, StringPool.GetString(479141), StringPool.GetString(479190), StringPool.GetString(479257));
                }
                else {
                    sLegalBilanType = _Divers.Iif_langue(sLangue, StringPool.GetString(479296), StringPool.GetString(479357), StringPool.GetString(479422));
                }
                // The form receives the reworked table, the column descriptors, the rounding flag,
                // the subtype, the language, period selection and LocalResults. LocalResults is
                // null unless consolidating.
                AccountingBilanForm FrLegal = new AccountingBilanForm(AccountingBilanForm.BilanType.Legal, sLegalBilanType, cols, Ds.Tables[0],
                    bInterpretStringAccount, BilanLegalSubtype, sLangue, Procedures.BilanSelection.ByPeriods, LocalResults);
                // Shown non-modally with Globals.ScreenWindow as owner, so the method returns
                // immediately and the options dialog is disposed while the report stays open.
                FrLegal.Show(Globals.ScreenWindow);
            }
        }
    }
}
