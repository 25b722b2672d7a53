/*
 * Asks the user for a zone code, runs a preliminary query for it, and builds one SQL script for
 * that zone, executed in a single transaction. The script covers stock columns taken from
 * `_fieldList` and, when the imported table carries any `ArtfouFields` column, a second column
 * set. The first result table of the query supplies two flags that each trigger a double
 * confirmation and a leading statement. The second and third result tables drive the language and
 * composition sections. `LoadFields` supplies the property mappings used while listing columns.
 * Every user refusal, failed query or failed execution ends with null before anything is
 * committed.
 */
using System;
using System.Data;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Windows.Forms;
using MercatorApi;
using RennoRio;
using RennoRio.Sig.Tools;

namespace RennoRio.Sig
{
    public partial class SigStock : SigBase
    {
        /// <summary>
        /// Demande la zone à l'utilisateur, construit puis exécute dans une transaction la requête sql
        /// d'ajout, de redimensionnement et de mise à jour des colonnes de stock de cette zone.
        /// Retourne Null en cas d'erreur ou d'annulation par l'utilisateur.
        /// </summary>
        /// <param name="codeStock">La valeur proposée par défaut pour la zone.</param>
        /// <param name="targetTable">La table des données à intégrer.</param>
        /// <param name="fromClosure">if set to <c>true</c> [from closure].</param>
        /// <returns>System.String.</returns>
        internal string AddStockZoneColumns(string codeStock, DataTable targetTable, bool fromClosure)
        {
            // The dialog's answer, defaulting to `codeStock`, gets a pooled text substitution
            // before `CleanRep`. An empty result, whether from cancelling or a blank entry, stops
            // the method at the next line.
            var zone = Api.CleanRep(Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2209243), StringTable.StringPool.GetString(2209298), StringTable.StringPool.GetString(2209351)), codeStock).Replace(StringTable.StringPool.GetString(5243), StringTable.StringPool.GetString(115331)));
            if (zone == string.Empty) return null;
            // The query is a fixed prefix and suffix around one of two middle fragments; MFACT and
            // MFD applications get the second fragment, every other application kind gets the
            // first.
            var requete = StringTable.StringPool.GetString(2209410) + (Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD ? StringTable.StringPool.GetString(2209830) : StringTable.StringPool.GetString(2209885)) + StringTable.StringPool.GetString(2210197);
            // When `ArtfouFields` is set, two pooled fragments in the query are swapped for others
            // before it runs.
            if (ArtfouFields != null) requete = requete.Replace(StringTable.StringPool.GetString(2212463), StringTable.StringPool.GetString(2212496)).Replace(StringTable.StringPool.GetString(2212575), StringTable.StringPool.GetString(2212622));

            // The zone is bound as a Char parameter, not concatenated. The code later reads row 0
            // of table 0 for two flags, and tables 1 and 2 unconditionally, so the query is
            // expected to return at least three tables.
            var ds = Api.Zselect(Globals.RepDataValue, requete, new MercatorSqlParam(StringTable.StringPool.GetString(2212729), zone, SqlDbType.Char));
            if (ds == null) return null;

            var requeteUpdate = new StringBuilder();

            // When the first flag is true, the user must accept a yes/no question and then an
            // OK/cancel prompt. A statement naming the zone is then appended to the script;
            // refusing either one returns null. When the flag is false, a single yes/no question
            // decides whether to go on.
            if (Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(2212754)]))
            {
                if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2212779), StringTable.StringPool.GetString(2212834), StringTable.StringPool.GetString(2212881)) + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(979683), StringTable.StringPool.GetString(979760), StringTable.StringPool.GetString(979831)) + StringTable.StringPool.GetString(979908) + zone)) return null;
                if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(979933), StringTable.StringPool.GetString(980020), StringTable.StringPool.GetString(980113)), StringTable.StringPool.GetString(980208) + zone + StringTable.StringPool.GetString(15361)))) return null;
                requeteUpdate.AppendLine(StringTable.StringPool.GetString(980231) + zone + StringTable.StringPool.GetString(5503));
            }
            else if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2212932), StringTable.StringPool.GetString(2212983), StringTable.StringPool.GetString(2213054)), StringTable.StringPool.GetString(980208) + zone + StringTable.StringPool.GetString(15361)))) return null;

            // Becomes true only when `ArtfouFields` exists and at least one target column,
            // compared in upper case, is one of its keys; every second-column-set section below
            // depends on it.
            var numerique = false;
            if (ArtfouFields != null)
            {
                foreach (DataColumn column in targetTable.Columns)
                    if (ArtfouFields.ContainsKey(column.ColumnName.ToUpper()))
                    {
                        numerique = true;
                        break;
                    }

                // Same double confirmation as above for the second flag. This statement is
                // inserted at position 0, so it runs before the one appended for the first flag.
                // When the flag is false, the extra question is asked only if the second column
                // set is involved.
                if (Convert.ToBoolean(ds.Tables[0].Rows[0][StringTable.StringPool.GetString(2213117)]))
                {
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2212779), StringTable.StringPool.GetString(2212834), StringTable.StringPool.GetString(2212881)) + StringTable.StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(979683), StringTable.StringPool.GetString(979760), StringTable.StringPool.GetString(979831)) + StringTable.StringPool.GetString(980274) + zone)) return null;
                    if (!Dialogs.AnswerOkCancel(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(979933), StringTable.StringPool.GetString(980020), StringTable.StringPool.GetString(980113)), StringTable.StringPool.GetString(980301) + zone + StringTable.StringPool.GetString(15361)))) return null;
                    requeteUpdate.Insert(0, StringTable.StringPool.GetString(980326) + zone + StringTable.StringPool.GetString(5503));
                }
                else if (numerique && !Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(2212932), StringTable.StringPool.GetString(2212983), StringTable.StringPool.GetString(2213054)), StringTable.StringPool.GetString(2213144) + zone + StringTable.StringPool.GetString(15361)))) return null;
            }

            if (numerique)
            {
                // The column is added only when missing, and existing values are then never
                // overwritten.
                if (!targetTable.Columns.Contains(StringTable.StringPool.GetString(1989)))
                {
                    var columnAdded = targetTable.Columns.Add(StringTable.StringPool.GetString(1989), typeof (string));

                    // Each row gets a pooled prefix followed by its 1-based position left-padded
                    // to nine digits; the third row, for example, ends with 000000003.
                    var cpt = 1;
                    foreach (DataRow row in targetTable.Rows)
                    {
                        row[StringTable.StringPool.GetString(4670)] = StringTable.StringPool.GetString(1422059) + cpt.ToString().PadLeft(9, '0');
                        ++cpt;
                    }
                }
            }
            
            // Below version 850, a table with the second column set may not carry this column; the
            // user is stopped and nothing is executed.
            if (Globals.VersionNumber < 850 && numerique)
            {
                if (targetTable.Columns.Contains(StringTable.StringPool.GetString(1900824)))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1152764), StringTable.StringPool.GetString(1152817), StringTable.StringPool.GetString(1152872)) + StringTable.StringPool.GetString(1900824));
                    return null;
                }
            }

            // Applied to `ds` before its values are concatenated into the script in the language
            // and composition sections.
            Api.TrimEndDataSet(ds);

            var stockProperties = LoadFields(fromClosure);

            // `pref` is the statement target for `_fieldList` columns and `pref2` for
            // `ArtfouFields` columns. Both are pooled text followed by the zone.
            var pref = StringTable.StringPool.GetString(2213161) + zone;
            var pref2 = StringTable.StringPool.GetString(2213182) + zone;

            #region Add columns
            // The column list holds target columns known to `_fieldList`, joined by a pooled
            // separator with none before the first.
            var requeteColumn = new StringBuilder();
            foreach (DataColumn column in targetTable.Columns)
            {
                if (_fieldList.ContainsKey(column.ColumnName.ToUpper()))
                    requeteColumn.Append((requeteColumn.Length == 0 ? "" : StringTable.StringPool.GetString(1283)) + column.ColumnName.ToUpper());
            }
            // Adds the mapped `Text` of properties whose `Text` differs from `FileName`, starts
            // with a pooled prefix, and whose `FileName` is a target column.
            foreach (var fdp in stockProperties)
            {
                if (fdp.FileName != fdp.Text && fdp.Text.StartsWith(StringTable.StringPool.GetString(211000)))
                    if (targetTable.Columns.Contains(fdp.FileName))
                        requeteColumn.Append((requeteColumn.Length == 0 ? "" : StringTable.StringPool.GetString(1283)) + fdp.Text);
            }
            // The first target column, upper-cased, is passed as the third argument, so the table
            // needs at least one column. The last argument switches on `numerique`.
            requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2213205), requeteColumn, pref, targetTable.Columns[0].ColumnName.ToUpper(), numerique ? StringTable.StringPool.GetString(81429) : StringTable.StringPool.GetString(4747));
            if (numerique)
            {
                // Rebuilt for the second column set. At least one target column matched
                // `ArtfouFields` for `numerique` to be true, so this list is never empty before
                // the fixed names below.
                requeteColumn = new StringBuilder();
                foreach (DataColumn column in targetTable.Columns)
                {
                    if (ArtfouFields.ContainsKey(column.ColumnName.ToUpper()))
                        requeteColumn.Append((requeteColumn.Length == 0 ? "" : StringTable.StringPool.GetString(1283)) + column.ColumnName.ToUpper());
                }
                // Each of these four fixed names missing from the target table is appended with a
                // leading separator, which the non-empty list makes correct.
                foreach (var tabvar in new[] { StringTable.StringPool.GetString(137587), StringTable.StringPool.GetString(152082), StringTable.StringPool.GetString(78922), StringTable.StringPool.GetString(981596) })
                {
                    if (!targetTable.Columns.Contains(tabvar)) requeteColumn.Append(StringTable.StringPool.GetString(1283) + tabvar);
                }
                // Mirror of the earlier property loop. It takes properties whose `Text` lacks the
                // pooled prefix, and skips one fixed name that the previous loop already adds when
                // absent.
                foreach (var fdp in stockProperties)
                {
                    if (fdp.FileName != fdp.Text)
                        if (!fdp.Text.StartsWith(StringTable.StringPool.GetString(211000)))
                            if (targetTable.Columns.Contains(fdp.FileName))
                                if (fdp.Text != StringTable.StringPool.GetString(152082))
                                    requeteColumn.Append((requeteColumn.Length == 0 ? "" : StringTable.StringPool.GetString(1283)) + fdp.Text);
                }
                requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214283), requeteColumn, pref2);
            }
            #endregion Add columns

            #region Alter size columns
            // Opens the resizing section. Only string fields having both a collation and an SQL
            // type get a statement; the others keep their current definition.
            requeteUpdate.AppendLine(StringTable.StringPool.GetString(2214392));
            foreach (var fdp in _fieldList)
            {
                if (targetTable.Columns.Contains(fdp.Key))
                {
                    if (fdp.Value.IsString && !string.IsNullOrEmpty(fdp.Value.Collation) && !string.IsNullOrEmpty(fdp.Value.SqlType))
                        requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214425), pref, fdp.Key, fdp.Value.SqlType, fdp.Value.Collation);
                }
            }
            if (numerique)
            {
                foreach (var fdp in ArtfouFields)
                {
                    if (targetTable.Columns.Contains(fdp.Key))
                        if (fdp.Value.IsString && !string.IsNullOrEmpty(fdp.Value.Collation) && !string.IsNullOrEmpty(fdp.Value.SqlType))
                            requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214563) + (fdp.Key != StringTable.StringPool.GetString(78922) ? StringTable.StringPool.GetString(2214678) : "") + StringTable.StringPool.GetString(2214685), pref2, fdp.Key, fdp.Value.SqlType, fdp.Value.Collation);
                }
            }
            #endregion Alters columns

            // Opens the update section; each statement below receives the target prefix,
            // `Api.Ident()`, a type-specific expression and the column name.
            requeteUpdate.AppendLine(StringTable.StringPool.GetString(2214702));

            #region Update stock columns
            foreach (var fdp in _fieldList)
            {
                // Date, string, and numeric-or-boolean fields each use their own pooled
                // expression. A field of none of these types produces no statement.
                if (targetTable.Columns.Contains(fdp.Key))
                    if (fdp.Value.IsDatetime)
                        requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214768), pref, Api.Ident(), StringTable.StringPool.GetString(2214743), fdp.Key);
                    else if (fdp.Value.IsString)
                        requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214768), pref, Api.Ident(), StringTable.StringPool.GetString(368463), fdp.Key);
                    else if (fdp.Value.IsNumeric || fdp.Value.IsBoolean)
                        requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214768), pref, Api.Ident(), StringTable.StringPool.GetString(4747), fdp.Key);
            }
            if (numerique)
            {
                requeteUpdate.AppendLine();

                #region Update x, gps, date_saisie et Photo
                // Links the second column set to the first through the zone and both prefixes
                // before its own column updates.
                requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214934), pref2, zone, pref);
                requeteUpdate.AppendLine();

                foreach (var fdp in ArtfouFields)
                {
                    // Three of the fixed names are updated even when the target table lacks them.
                    // The fourth is skipped entirely by the next check.
                    if (targetTable.Columns.Contains(fdp.Key) || fdp.Key == StringTable.StringPool.GetString(137587) || fdp.Key == StringTable.StringPool.GetString(152082) || fdp.Key == StringTable.StringPool.GetString(981596))
                    {
                        if (fdp.Key != StringTable.StringPool.GetString(78922))
                        {
                            // The key tested here is kept whatever its type, because its value
                            // comes from a formatted parameter in `Globals.ParamsMap`. Other keys
                            // of no handled type are skipped.
                            if (!fdp.Value.IsDatetime && fdp.Key != StringTable.StringPool.GetString(152082) && !fdp.Value.IsString && !fdp.Value.IsNumeric && !fdp.Value.IsBoolean) continue;
                            requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2214768), pref2,
                                                       Api.Ident(),
                                                       fdp.Value.IsDatetime ? StringTable.StringPool.GetString(2214743)
                                                       : fdp.Key == StringTable.StringPool.GetString(152082) ? string.Format(StringTable.StringPool.GetString(1893081), Api.UnquoteSql(Globals.ParamsMap[StringTable.StringPool.GetString(67324)]))
                                                       : fdp.Value.IsString ? StringTable.StringPool.GetString(368463)
                                                       : StringTable.StringPool.GetString(4747)
                                                       , fdp.Key);
                        }
                    }
                }
                #endregion Update x, gps, date_saisie et Photo
            }
            #endregion Update stock columns

            #region Update langue columns
            // One block per row of the second result table. A row whose table name is a certain
            // pooled value is skipped unless the second column set is involved.
            requeteUpdate.AppendLine(StringTable.StringPool.GetString(2215212));
            foreach (DataRow column in ds.Tables[1].Rows)
            {
                var table = column[StringTable.StringPool.GetString(829850)].ToString().ToUpper();
                if (table == StringTable.StringPool.GetString(818611) && !numerique) continue;
                requeteUpdate.Append(StringTable.StringPool.GetString(2215239));
                var premier = true;
                // The language list is split on commas, and one fragment per language is joined by
                // a pooled separator; "FR,NL", for example, yields two fragments. A following
                // statement receives the unsplit list.
                foreach (var langue in column[StringTable.StringPool.GetString(2215246)].ToString().Split(','))
                {
                    if (premier) premier = false;
                    else requeteUpdate.Append(StringTable.StringPool.GetString(140003));
                    // A row whose table name equals one pooled value targets `pref`; every other
                    // table name targets `pref2`.
                    requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2215267), table == StringTable.StringPool.GetString(138199) ? pref : pref2, langue);
                }
                requeteUpdate.AppendLine();
                requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2215334), column[StringTable.StringPool.GetString(270815)], table == StringTable.StringPool.GetString(138199) ? pref : pref2, column[StringTable.StringPool.GetString(2215246)]);
            }
            #endregion Update langue columns

            #region Update Composition columns
            // Composition statements are emitted only when the third result table has rows.
            if (ds.Tables[2].Rows.Count > 0)
            {
                requeteUpdate.AppendLine(StringTable.StringPool.GetString(2215441));
                // Reduces the third table to distinct combinations of three columns, so each
                // composition gets one block even when it has several language rows.
                var dt = new DataView(ds.Tables[2]).ToTable(true, StringTable.StringPool.GetString(2215478), StringTable.StringPool.GetString(2215493), StringTable.StringPool.GetString(2215524));
                foreach (DataRow row in dt.Rows)
                {
                    var table = row[StringTable.StringPool.GetString(2215478)].ToString().ToUpper();
                    if (table == StringTable.StringPool.GetString(818611) && !numerique) continue;
                    requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2215541), table == StringTable.StringPool.GetString(138199) ? pref : pref2, row[StringTable.StringPool.GetString(2215493)].ToString() + zone);
                    var premier = true;
                    // Both loops run the same filtered selection in the same order. The two
                    // delimited value lists therefore line up one to one, each taken from a
                    // different column.
                    foreach (DataRow langue in ds.Tables[2].Select(string.Format(StringTable.StringPool.GetString(2215683), row[StringTable.StringPool.GetString(2215493)])))
                    {
                        if (premier) premier = false;
                        else requeteUpdate.Append(StringTable.StringPool.GetString(1283));
                        requeteUpdate.Append(StringTable.StringPool.GetString(571275) + langue[StringTable.StringPool.GetString(2215726)] + StringTable.StringPool.GetString(571278));
                    }
                    requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2215745), row[StringTable.StringPool.GetString(2215524)]);
                    premier = true;
                    foreach (DataRow langue in ds.Tables[2].Select(string.Format(StringTable.StringPool.GetString(2215683), row[StringTable.StringPool.GetString(2215493)])))
                    {
                        if (premier) premier = false;
                        else requeteUpdate.Append(StringTable.StringPool.GetString(1283));
                        requeteUpdate.Append(StringTable.StringPool.GetString(571275) + langue[StringTable.StringPool.GetString(2215798)] + StringTable.StringPool.GetString(571278));
                    }
                    requeteUpdate.AppendLine(StringTable.StringPool.GetString(16911));
                    requeteUpdate.AppendFormat(StringTable.StringPool.GetString(2215817), table == StringTable.StringPool.GetString(138199) ? pref : pref2, row[StringTable.StringPool.GetString(2215493)].ToString() + zone);
                }
            }
            #endregion Update Composition columns
            // The whole script runs as one command inside one transaction. Any failure rolls
            // everything back and returns null, so no partial column changes remain.
            using (var mercatorConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (mercatorConnection.Connection == null) return null;
                using (SqlTransaction transaction = mercatorConnection.Connection.BeginTransaction())
                {
                    using (var cmd = new SqlCommand(requeteUpdate.ToString(), mercatorConnection.Connection, transaction))
                    {
                        if (!Api.SqlExec(cmd)) { Api.SafeRollback(transaction); return null; }
                    }
                    transaction.Commit();
                }
            }
            // On success the result is pooled text followed by the zone.
            return StringTable.StringPool.GetString(2215916) + zone;
        }
    }
}
