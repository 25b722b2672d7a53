/*
 * Loads the rows of a DataTable into a work table on the server and applies them to the module's
 * records through one generated SQL batch. The method first works out which columns to carry over,
 * removes rows matched by a filter, and builds the batch text. The batch's form depends on mIdent
 * and optimiser, with optional supplier-article steps and a nature/family filter. On a single
 * connection it then creates the work table from the DataTable's schema, adjusts collations,
 * bulk-copies the rows, adds an index fragment, checks mIdent for returned rows, and runs the
 * batch with the date parameters. Afterwards it reloads settings into the form and reports the row
 * count, or passes control to the stock module's ShowRowCountAndFinalize.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;
using MercatorTunnel;
using RennoRio.Wait;
using MercatorApi;
using System.Linq;
using RennoRio.Forms;
using RennoRio.Forms.Sig;
using MercatorHtml;
using Dialogs2;

namespace RennoRio.Sig
{
	public abstract partial class SigBase
	{
        /// <summary>
        /// Returns early, with the wait window cleared, in these cases: an SQL step fails, the bulk
        /// copy fails, the mIdent check returns rows, or supplier-article columns arrive without an
        /// mIdent. parExpFamilleOld controls whether the family and date parts are built, whether
        /// DateSql is bound, and how the method ends.
        /// </summary>
        private void ImportTable(DataTable dtable, List<SqlParameter> DateSql, string mIdent, bool optimiser, string modeImport, SigForm Iform, bool parExpFamilleOld, string dataBaseSrc, string mIdentSrc, string whereNatFam)
        {
            // Holds the field columns to copy from the work table: those whose upper-cased name
            // starts with Letter1 plus a pooled prefix. The mapped code columns are added to this
            // list later, so it can hold names that are not DataTable columns.
            List<string> FieldInDataTable = new List<string>();
            foreach (DataColumn dc in dtable.Columns)
            {
                // The comparison uses the upper-cased name, so the prefix must be upper case to
                // match, while the column's own casing is what gets stored.
                if (dc.ColumnName.ToUpper().StartsWith(Letter1 + StringPool.GetString(115331)))
                {
                    FieldInDataTable.Add(dc.ColumnName);
                }
            }

            // Maps an incoming column name to six texts used to resolve it. An entry whose fifth
            // text is empty uses the simpler script formats. The other entries point to a parent
            // level: the second entry's fifth text (978941) is the first entry's fourth text, and
            // the third entry's fifth text (978973) is the second entry's fourth.
            Dictionary<string, ConnectionSettings> dicoTable = new Dictionary<string, ConnectionSettings>
                {
                    {StringPool.GetString(1901688), new ConnectionSettings(StringPool.GetString(816155), StringPool.GetString(885756), StringPool.GetString(138199), StringPool.GetString(978941), null, null)},
                    {StringPool.GetString(1901699), new ConnectionSettings(StringPool.GetString(816168), StringPool.GetString(885756), StringPool.GetString(138199), StringPool.GetString(978973), StringPool.GetString(978941), StringPool.GetString(1901714))},
                    {StringPool.GetString(1901731), new ConnectionSettings(StringPool.GetString(816185), StringPool.GetString(885756), StringPool.GetString(138199), StringPool.GetString(979039), StringPool.GetString(978973), StringPool.GetString(1901742))}
                };
            // Adds nine pairs of entries, appending the digit to both the key and the fourth text.
            // In each pair the second entry points back to the first through its fifth text, e.g.
            // for i = 3 the entry keyed 817084+"3" has 979146+"3" as its fifth text. Add throws if
            // a key is already present.
            for (int i = 1; i <= 9; i++)
            {
                string line = i.ToString();
                dicoTable.Add(StringPool.GetString(817071) + line, new ConnectionSettings(StringPool.GetString(817071), StringPool.GetString(572009), StringPool.GetString(138199), StringPool.GetString(979146) + line, null, null));
                dicoTable.Add(StringPool.GetString(817084) + line, new ConnectionSettings(StringPool.GetString(817084), StringPool.GetString(572009), StringPool.GetString(138199), StringPool.GetString(979226) + line, StringPool.GetString(979146) + line, StringPool.GetString(1901763)));
            }

            // Picks one of three language variants by Globals.Langue; every user-facing text below
            // is chosen the same way.
            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1901778), StringPool.GetString(1901843), StringPool.GetString(1901908)));
            // The stock module uses a fixed column name here; other modules use Letter1 followed
            // by a pooled suffix.
            string NumField = this.moduleKind == _SigEnum.STOCK ? StringPool.GetString(119682) : Letter1 + StringPool.GetString(119699);

            // Removes the rows matched by a pooled filter on this column before anything is sent;
            // if the column is absent, every row is kept. Select returns an array, so removing
            // rows while looping over it does not disturb the loop.
            if (dtable.Columns.Contains(NumField))
            {
                foreach (DataRow drow in dtable.Select(NumField + StringPool.GetString(841122)))
                {
                    dtable.Rows.Remove(drow);
                }
            }

            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1231692), StringPool.GetString(1231692), StringPool.GetString(1231669)) + StringPool.GetString(4518));

            // Every statement below refers to the work table as pooled prefix 46534 + ident, and
            // the bulk copy destination uses the same name, so this value ties the whole run
            // together.
            string ident = StringPool.GetString(1901987) + Api.Ident();
            StringBuilder script = new StringBuilder();

            // For each mapped column present in the data, appends two statements built from the
            // work table, the entry's texts and its key. The fourth text is then added to
            // FieldInDataTable so it is copied along with the prefixed fields; the create script
            // later adds it as a column of the work table.
            foreach (KeyValuePair<string, ConnectionSettings> mc in dicoTable)
            {
                if (dtable.Columns.Contains(mc.Key))
                {
                    // A parentless entry uses two formats with fewer arguments; a chained entry
                    // passes its fifth and sixth texts as extra arguments.
                    if (string.IsNullOrEmpty(mc.Value.FifthText))
                    {
                        script.AppendFormat(StringPool.GetString(1902012), StringPool.GetString(46534) + ident, mc.Value.FirstText, mc.Value.SecondText, mc.Key, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)));
                        script.AppendFormat(StringPool.GetString(1902320), StringPool.GetString(46534) + ident, mc.Value.FourthText, mc.Value.FirstText, mc.Value.SecondText, mc.Key);
                    }
                    else
                    {
                        script.AppendFormat(StringPool.GetString(1902696), StringPool.GetString(46534) + ident, mc.Value.FirstText, mc.Value.SecondText, mc.Key, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)), mc.Value.FifthText, mc.Value.SixthText);
                        script.AppendFormat(StringPool.GetString(1903042), StringPool.GetString(46534) + ident, mc.Value.FourthText, mc.Value.FirstText, mc.Value.SecondText, mc.Key, mc.Value.FifthText, mc.Value.SixthText);
                    }
                    FieldInDataTable.Add(mc.Value.FourthText);
                }
            }
            // Adds module-specific statements, each only when its column is in the data. Stock
            // covers the three fixed code columns and the nine numbered pairs, passing i as an
            // extra format argument. CLI, FOU and GEN have their own fixed checks, and any other
            // module adds nothing here.
            if (moduleKind == _SigEnum.STOCK)
            {
                if (dtable.Columns.Contains(StringPool.GetString(978941)))
                {
                    script.AppendFormat(StringPool.GetString(1903578), StringPool.GetString(46534) + ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)));
                }
                if (dtable.Columns.Contains(StringPool.GetString(978973)))
                {
                    script.AppendFormat(StringPool.GetString(1903934), StringPool.GetString(46534) + ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)));
                }
                if (dtable.Columns.Contains(StringPool.GetString(979039)))
                {
                    script.AppendFormat(StringPool.GetString(1904358), StringPool.GetString(46534) + ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)));
                }
                for (int i = 1; i <= 9; i++)
                {
                    if (dtable.Columns.Contains(StringPool.GetString(979146) + i.ToString()))
                    {
                        script.AppendFormat(StringPool.GetString(1904786), StringPool.GetString(46534) + ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)), i);
                    }
                    if (dtable.Columns.Contains(StringPool.GetString(979226) + i.ToString()))
                    {
                        script.AppendFormat(StringPool.GetString(1905148), StringPool.GetString(46534) + ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1831238), StringPool.GetString(1831263), StringPool.GetString(1831296)), i);
                    }
                }
            }
            else if (moduleKind == _SigEnum.CLI)
            {
                if (dtable.Columns.Contains(StringPool.GetString(1801776)))
                {
                    script.AppendFormat(StringPool.GetString(1905582), StringPool.GetString(46534) + ident);
                }
                if (dtable.Columns.Contains(StringPool.GetString(1411802)))
                {
                    script.AppendFormat(StringPool.GetString(1905828), StringPool.GetString(46534) + ident);
                }
                if (dtable.Columns.Contains(StringPool.GetString(1106488)))
                {
                    script.AppendFormat(StringPool.GetString(1906076), StringPool.GetString(46534) + ident);
                }
            }
            else if (moduleKind == _SigEnum.FOU)
            {
                if (dtable.Columns.Contains(StringPool.GetString(1411819)))
                {
                    script.AppendFormat(StringPool.GetString(1906324), StringPool.GetString(46534) + ident);
                }
                if (dtable.Columns.Contains(StringPool.GetString(1795450)))
                {
                    script.AppendFormat(StringPool.GetString(1906572), StringPool.GetString(46534) + ident);
                }
            }
            else if (moduleKind == _SigEnum.GEN)
            {
                if (dtable.Columns.Contains(StringPool.GetString(1795292)))
                {
                    script.AppendFormat(StringPool.GetString(1906820), StringPool.GetString(46534) + ident);
                }
                if (dtable.Columns.Contains(StringPool.GetString(1795467)))
                {
                    script.AppendFormat(StringPool.GetString(1907134), StringPool.GetString(46534) + ident);
                }
            }
            // Makes two replacements over everything appended so far; they run before the
            // mode-specific statements, so those statements are not affected.
            script.Replace(StringPool.GetString(1907382), StringPool.GetString(1907413));
            script.Replace(StringPool.GetString(1907452), StringPool.GetString(1907475));

            // Three forms. If mIdent is empty, one statement is built with a column list followed
            // by a matching value list. If optimiser is set, only a per-field statement keyed on
            // mIdent is built. Otherwise that keyed statement is followed by the column/value
            // statement and a closing format that also takes mIdent.
            if (string.IsNullOrEmpty(mIdent))
            {
                // The target name is the module kind's enum text with dataBaseSrc appended
                // directly.
                script.AppendFormat(StringPool.GetString(534466), moduleKind.ToString() + dataBaseSrc);
                // Each item is followed by the pooled separator, and the Length cut below removes
                // the last one. This relies on the separator being one character and on at least
                // one item being appended.
                foreach (string f in FieldInDataTable)
                {
                    script.Append(f + StringPool.GetString(1283));
                }
                // The family column goes in the column list only when parExpFamilleOld is false
                // and _fieldList has the column. The value list checks the same condition, so both
                // lists keep the same count and order.
                if (!parExpFamilleOld)
                {
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1865252)))
                    {
                        script.AppendFormat(StringPool.GetString(1907504), Letter1);
                    }
                }
                // Each date parameter appears in the column list by its name without the first
                // character, and in the value list by its full name, so it fills the column of
                // matching name. The parameters are bound to the command under the same flag just
                // before the batch runs.
                if (!parExpFamilleOld)
                {
                    foreach (SqlParameter param in DateSql)
                    {
                        script.Append(param.ParameterName.Substring(1) + StringPool.GetString(1283));
                    }
                }
                // Removes the separator left after the last item of the column list.
                script.Length = script.Length - 1;
                script.Append(StringPool.GetString(1907531));
                foreach (string f in FieldInDataTable)
                {
                    script.Append(f + StringPool.GetString(1283));
                }
                if (!parExpFamilleOld)
                {
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1865252)))
                    {
                        script.Append(StringPool.GetString(1907550));
                    }
                }
                if (!parExpFamilleOld)
                {
                    foreach (SqlParameter param in DateSql)
                    {
                        script.Append(param.ParameterName + StringPool.GetString(1283));
                    }
                }
                script.Length = script.Length - 1;
                script.AppendFormat(StringPool.GetString(1907609), StringPool.GetString(46534) + ident);
            }
            else if (optimiser)
            {
                // Builds one fragment per field, skipping Letter1 + 716470, which is also the
                // first indexed column below. An optional family fragment follows, then the
                // trailing separator is cut and the statement is closed on the work table and
                // mIdent.
                script.AppendFormat(StringPool.GetString(534557), moduleKind.ToString() + dataBaseSrc);
                foreach (string f in FieldInDataTable)
                {
                    // f is upper-cased before the comparison, so the pooled part must be upper
                    // case for the skip to apply.
                    if (f.ToUpper() != Letter1 + StringPool.GetString(716470))
                    {
                        script.AppendFormat(StringPool.GetString(1907628), moduleKind.ToString() + dataBaseSrc, StringPool.GetString(46534) + ident, f);
                    }
                }
                if (!parExpFamilleOld)
                {
                    // This check uses 1783184, while the column/value statements check 1865252;
                    // here both moduleKind and Letter1 are format arguments.
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1783184)))
                    {
                        script.AppendFormat(StringPool.GetString(1907661), moduleKind, Letter1);
                    }
                }
                script.Length = script.Length - 1;
                script.AppendFormat(StringPool.GetString(1907609), StringPool.GetString(46534) + ident);
                script.AppendFormat(StringPool.GetString(1907748), moduleKind.ToString() + dataBaseSrc, StringPool.GetString(46534) + ident, mIdent);
            }
            else
            {
                // Repeats the optimiser statement, then adds the column/value statement used when
                // mIdent is empty, with two blank lines between them. It ends with format 1907793
                // on the target, the work table and mIdent.
                script.AppendFormat(StringPool.GetString(534557), moduleKind.ToString() + dataBaseSrc);
                foreach (string f in FieldInDataTable)
                {
                    if (f.ToUpper() != Letter1 + StringPool.GetString(716470))
                    {
                        script.AppendFormat(StringPool.GetString(1907628), moduleKind.ToString() + dataBaseSrc, StringPool.GetString(46534) + ident, f);
                    }
                }
                if (!parExpFamilleOld)
                {
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1783184)))
                    {
                        script.AppendFormat(StringPool.GetString(1907661), moduleKind, Letter1);
                    }
                }
                script.Length = script.Length - 1;
                script.AppendFormat(StringPool.GetString(1907609), StringPool.GetString(46534) + ident);
                script.AppendFormat(StringPool.GetString(1907748), moduleKind.ToString() + dataBaseSrc, StringPool.GetString(46534) + ident, mIdent);
                // The blank lines separate the two statements within the single batch text.
                script.AppendLine();
                script.AppendLine();
                script.AppendFormat(StringPool.GetString(534466), moduleKind.ToString() + dataBaseSrc);
                foreach (string f in FieldInDataTable)
                {
                    script.Append(f + StringPool.GetString(1283));
                }
                if (!parExpFamilleOld)
                {
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1865252)))
                    {
                        script.AppendFormat(StringPool.GetString(1907504), Letter1);
                    }
                }
                if (!parExpFamilleOld)
                {
                    foreach (SqlParameter param in DateSql)
                    {
                        script.Append(param.ParameterName.Substring(1) + StringPool.GetString(1283));
                    }
                }
                script.Length = script.Length - 1;
                script.Append(StringPool.GetString(1907531));
                foreach (string f in FieldInDataTable)
                {
                    script.Append(f + StringPool.GetString(1283));
                }
                if (!parExpFamilleOld)
                {
                    if (_fieldList.ContainsKey(Letter1 + StringPool.GetString(1865252)))
                    {
                        script.Append(StringPool.GetString(1907550));
                    }
                }
                if (!parExpFamilleOld)
                {
                    foreach (SqlParameter param in DateSql)
                    {
                        script.Append(param.ParameterName + StringPool.GetString(1283));
                    }
                }
                script.Length = script.Length - 1;
                script.AppendFormat(StringPool.GetString(1907609), StringPool.GetString(46534) + ident);
                script.AppendFormat(StringPool.GetString(1907793), moduleKind.ToString() + dataBaseSrc, StringPool.GetString(46534) + ident, mIdent);
            }
            script.AppendLine();
            script.AppendLine();

            // Stock only, and only when the stock subclass has ArtfouFields. Each DataTable column
            // whose upper-cased name is a key there joins champs, e.g. columns "a" and "B" give
            // "A", separator, "B". The later Split(',') needs that separator to produce the same
            // pieces.
            if (moduleKind == _SigEnum.STOCK && ((SigStock)this).ArtfouFields != null)
            {
                string champs = "";
                foreach (DataColumn dc in dtable.Columns)
                {
                    if (((SigStock)this).ArtfouFields.ContainsKey(dc.ColumnName.ToUpper()))
                    {
                        champs = champs + (champs != "" ? StringPool.GetString(1283) : "") + dc.ColumnName.ToUpper();
                    }
                }
                if (champs != "")
                {
                    // With parExpFamilleOld, one statement takes dataBaseSrc, champs and ident.
                    // When the upper-cased mIdent equals a pooled value, the statements are
                    // formatted without mIdent. Otherwise mIdent is required and is passed to each
                    // statement.
                    if (parExpFamilleOld)
                    {
                        script.AppendFormat(StringPool.GetString(1907910), dataBaseSrc, champs, ident);
                    }
                    else if (!string.IsNullOrEmpty(mIdent) && mIdent.ToUpper() == StringPool.GetString(1989))
                    {
                        script.Append(StringPool.GetString(1908094));
                        // Adds one fragment per supplier-article column; the last character is
                        // then cut to drop the trailing separator.
                        foreach (string champ in champs.Split(','))
                        {
                            script.AppendFormat(StringPool.GetString(1908131), champ);
                        }
                        script.Length -= 1;
                        script.AppendFormat(StringPool.GetString(1908152), ident);
                        script.AppendLine();
                        script.AppendLine();
                        // If the data has column 152082, the next statement takes only champs and
                        // ident. Otherwise it also takes a value read from Globals.ParamsMap under
                        // key 67324 and passed through Api.UnquoteSql.
                        if (dtable.Columns.Contains(StringPool.GetString(152082)))
                        {
                            script.AppendFormat(StringPool.GetString(1908300), champs, ident);
                        }
                        else
                        {
                            script.AppendFormat(StringPool.GetString(1908680), champs, ident, Api.UnquoteSql(Globals.ParamsMap[StringPool.GetString(67324)]));
                        }
                        // Adds one more statement, formatted with the current database name, only
                        // when column 216546 is in the data.
                        if (dtable.Columns.Contains(StringPool.GetString(216546)))
                        {
                            script.AppendLine();
                            script.AppendLine();
                            script.AppendFormat(StringPool.GetString(1909086), Globals.DatabaseNameValue);
                        }
                    }
                    else
                    {
                        // Without mIdent this path cannot be formatted, so the import stops before
                        // any table is created. The wait window is cleared before the dialog.
                        if (string.IsNullOrEmpty(mIdent))
                        {
                            WaitStatic.WaitClear();
                            Dialogs.Stop(StringPool.GetString(818611) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1890395), StringPool.GetString(1890512), StringPool.GetString(1890631)));
                            return;
                        }
                        script.Append(StringPool.GetString(1908094));
                        foreach (string champ in champs.Split(','))
                        {
                            script.AppendFormat(StringPool.GetString(1908131), champ);
                        }
                        script.Length -= 1;
                        script.AppendFormat(StringPool.GetString(1909159), ident, mIdent);
                        script.AppendLine();
                        script.AppendLine();
                        if (dtable.Columns.Contains(StringPool.GetString(152082)))
                        {
                            script.AppendFormat(StringPool.GetString(1909371), champs, ident, mIdent);
                        }
                        else
                        {
                            script.AppendFormat(StringPool.GetString(1909855), champs, ident, mIdent, Api.UnquoteSql(Globals.ParamsMap[StringPool.GetString(67324)]));
                        }
                        if (dtable.Columns.Contains(StringPool.GetString(216546)))
                        {
                            script.AppendLine();
                            script.AppendLine();
                            script.AppendFormat(StringPool.GetString(1909086), Globals.DatabaseNameValue);
                        }
                    }
                    script.AppendLine();
                    script.AppendLine();
                }
            }
            // Appends a statement built from ident, a localized label and a pooled text. The
            // filter text then follows, with two placeholders replaced by texts built from ident.
            if (!string.IsNullOrEmpty(whereNatFam))
            {
                script.AppendFormat(StringPool.GetString(1910365), ident, _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1897732), StringPool.GetString(1897831), StringPool.GetString(1897950)), StringPool.GetString(1898045));
                script.AppendLine(whereNatFam.Replace(StringPool.GetString(1910843), string.Format(StringPool.GetString(1910948), ident)).Replace(StringPool.GetString(84286), string.Format(StringPool.GetString(1911132), ident)));
                script.AppendLine();
            }
            // This is the last statement of the batch, built from a pooled text and ident.
            script.AppendLine(StringPool.GetString(1911149) + ident);

            WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1911180), StringPool.GetString(1911215), StringPool.GetString(1911246)));
            // Creation, bulk copy, index statement, mIdent check and batch all share this
            // connection. A null Connection ends the method without a message.
            using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                if (connection.Connection == null)
                {
                    WaitStatic.WaitClear();
                    return;
                }
                // Sets forced column types for the create script. Letter1 + 716470 gets a fixed
                // type, and three Letter1 fields get format 1911297 filled with their _fieldList
                // Length; e.g. a Length of 12 formats it with 12. All three must be found in
                // _fieldList.
                Dictionary<string, string> typesColonnes = new Dictionary<string, string>();
                typesColonnes.Add(Letter1 + StringPool.GetString(716470), StringPool.GetString(1782778));
                typesColonnes.Add(Letter1 + StringPool.GetString(1615346), string.Format(StringPool.GetString(1911297), _fieldList[Letter1 + StringPool.GetString(1615346)].Length));
                typesColonnes.Add(Letter1 + StringPool.GetString(1615395), string.Format(StringPool.GetString(1911297), _fieldList[Letter1 + StringPool.GetString(1615395)].Length));
                typesColonnes.Add(Letter1 + StringPool.GetString(1615417), string.Format(StringPool.GetString(1911297), _fieldList[Letter1 + StringPool.GetString(1615417)].Length));
                string createScript;
                // Stock with ArtfouFields sets two more typed columns and passes extra pooled
                // arguments to the create call. This tests whereNatFam against null, not empty, so
                // an empty filter still takes the branch with the extra argument.
                if (moduleKind == _SigEnum.STOCK && ((SigStock)this).ArtfouFields != null)
                {
                    typesColonnes.Add(StringPool.GetString(78922), StringPool.GetString(1782778));
                    typesColonnes.Add(StringPool.GetString(213817), string.Format(StringPool.GetString(1911297), ((SigStock)this).ArtfouFields[StringPool.GetString(213817)].Length));
                    if (whereNatFam != null)
                    {
                        createScript = Api.CreateTableScriptFromDataTable(dtable, ident, StringPool.GetString(138199), StringPool.GetString(818611), StringPool.GetString(818958), null, typesColonnes);
                        typesColonnes.Add(StringPool.GetString(840868), StringPool.GetString(1782778));
                    }
                    else
                    {
                        createScript = Api.CreateTableScriptFromDataTable(dtable, ident, StringPool.GetString(138199), StringPool.GetString(818611), "", null, typesColonnes);
                    }
                }
                else if (whereNatFam != null)
                {
                    createScript = Api.CreateTableScriptFromDataTable(dtable, ident, moduleKind.ToString(), StringPool.GetString(818958), "", null, typesColonnes);
                    typesColonnes.Add(StringPool.GetString(840868), StringPool.GetString(1782778));
                }
                else
                {
                    createScript = Api.CreateTableScriptFromDataTable(dtable, ident, moduleKind.ToString(), "", "", null, typesColonnes);
                }

                // For each mapped column in the data, a non-empty Api.ZCollation of the first two
                // texts is inserted after the column's type. The type is extracted between the
                // column name plus separator and the next delimiter. The script's last character
                // is then replaced by a separator, the fourth-text column with the collation of
                // the third and fourth texts, and a closing text. Each step re-adds that closing
                // text, so the added columns stay inside it.
                foreach (KeyValuePair<string, ConnectionSettings> mc in dicoTable)
                {
                    if (dtable.Columns.Contains(mc.Key))
                    {
                        string colonne = dtable.Columns[mc.Key].ColumnName;
                        string collation = Api.ZCollation(mc.Value.FirstText, mc.Value.SecondText).Trim();
                        if (collation != "")
                        {
                            string typeColonne = Api.StrExtract(createScript, colonne + StringPool.GetString(1911316), StringPool.GetString(5243));
                            createScript = createScript.Replace(colonne + StringPool.GetString(1911316) + typeColonne, colonne + StringPool.GetString(1911316) + typeColonne + StringPool.GetString(5243) + collation);
                        }
                        collation = Api.ZCollation(mc.Value.ThirdText, mc.Value.FourthText).Trim();
                        createScript = createScript.Substring(0, createScript.Length - 1) + StringPool.GetString(1283) + mc.Value.FourthText + StringPool.GetString(1911321) + collation + StringPool.GetString(1911342);
                    }
                }
                // Api.DataTableForSql prepares dtable only after the create script has been built
                // from it.
                Api.DataTableForSql(dtable);

                // The same SqlCommand is reused for the index statement, the mIdent check and the
                // batch by replacing CommandText.
                using (SqlCommand cmd = new SqlCommand(createScript, connection.Connection))
                {
                    // Api.SqlExec reports failure through its return value, and a failure here
                    // ends the import.
                    if (!Api.SqlExec(cmd))
                    {
                        WaitStatic.WaitClear();
                        return;
                    }
                    using (SqlBulkCopy bulkCopy = new SqlBulkCopy(connection.Connection))
                    {
                        // Rows go in batches of 5000. The timeout is three times the global
                        // command timeout, e.g. 60 gives 180 seconds.
                        bulkCopy.BatchSize = 5000;
                        bulkCopy.DestinationTableName = StringPool.GetString(46534) + ident;
                        bulkCopy.BulkCopyTimeout = Globals.TimeOutSqlCommands * 3;
                        try
                        {
                            // No column mappings are added, so SqlBulkCopy matches columns by
                            // position. The DataTable columns therefore come first in the work
                            // table, with the code columns appended after them and left unfilled
                            // by the copy.
                            bulkCopy.WriteToServer(dtable.CreateDataReader());
                        }
                        catch (SqlException ex)
                        {
                            WaitStatic.WaitClear();
                            // For server error 4815, the message is searched for a column number
                            // after a pooled marker, then retried upper-cased with a second
                            // marker. A number not above the column count is shown as a DataTable
                            // column name; it is 1-based, so 3 names dtable.Columns[2]. Any other
                            // case falls through to the generic message.
                            if (ex.Number == 4815)
                            {
                                string numeroColonne = Api.StrExtract(ex.Message, StringPool.GetString(1911367), StringPool.GetString(4744)).Trim();
                                if (numeroColonne == "")
                                {
                                    numeroColonne = Api.StrExtract(ex.Message.ToUpper(), StringPool.GetString(1911378), StringPool.GetString(4744)).Trim();
                                }
                                if (numeroColonne != "")
                                {
                                    int indexColonne;
                                    if (int.TryParse(numeroColonne, out indexColonne))
                                    {
                                        if (indexColonne <= dtable.Columns.Count)
                                        {
                                            Dialogs.Stop(StringPool.GetString(537624) + string.Format(Api.Iif_langue(Api.ApiLangue, StringPool.GetString(1911385), StringPool.GetString(1911448), StringPool.GetString(1911513)), dtable.Columns[indexColonne - 1].ColumnName));
                                            return;
                                        }
                                    }
                                }
                            }
                            Dialogs.Stop(StringPool.GetString(537624) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
                            return;
                        }
                        catch (Exception ex)
                        {
                            // Non-SQL failures of the copy get their own pooled prefix; the inner
                            // exception's message is appended when there is one.
                            WaitStatic.WaitClear();
                            Dialogs.Stop(StringPool.GetString(537679) + ex.Message + (ex.InnerException != null ? StringPool.GetString(5503) + ex.InnerException.Message : ""));
                            return;
                        }

                        // Builds one statement only if at least one listed column is present. The
                        // first present column opens it with format 534557 on the work table,
                        // later ones are preceded by the separator, and each adds fragment
                        // 1911596. Stock lists two more columns.
                        StringBuilder alterScript = new StringBuilder();
                        string[] colonnesIndex;
                        if (moduleKind == _SigEnum.STOCK)
                        {
                            colonnesIndex = new string[] { Letter1 + StringPool.GetString(716470), Letter1 + StringPool.GetString(1615346), Letter1 + StringPool.GetString(1615395), Letter1 + StringPool.GetString(1615417), StringPool.GetString(213817), StringPool.GetString(78922) };
                        }
                        else
                        {
                            colonnesIndex = new string[] { Letter1 + StringPool.GetString(716470), Letter1 + StringPool.GetString(1615346), Letter1 + StringPool.GetString(1615395), Letter1 + StringPool.GetString(1615417) };
                        }
                        foreach (string colonneIndex in colonnesIndex)
                        {
                            if (dtable.Columns.Contains(colonneIndex))
                            {
                                if (alterScript.Length == 0)
                                {
                                    alterScript.AppendFormat(StringPool.GetString(534557), StringPool.GetString(46534) + ident);
                                }
                                else
                                {
                                    alterScript.AppendFormat(StringPool.GetString(1283));
                                }
                                alterScript.AppendFormat(StringPool.GetString(1911596), colonneIndex);
                            }
                        }
                        if (alterScript.Length > 0)
                        {
                            // Uses the SqlExec overload that takes the wrapper connection, unlike
                            // the create and batch calls.
                            cmd.CommandText = alterScript.ToString();
                            if (!Api.SqlExec(connection, cmd))
                            {
                                WaitStatic.WaitClear();
                                return;
                            }
                        }

                        // With an mIdent, a query built from mIdent and ident runs before the
                        // batch. A null DataSet ends the method silently. If it returns rows,
                        // their first column values are listed in a message and the batch is never
                        // run.
                        if (!string.IsNullOrEmpty(mIdent))
                        {
                            cmd.CommandText = string.Format(StringPool.GetString(1911625), mIdent, ident);
                            DataSet dsDoublons = Api.Zselect(connection.Connection, cmd);
                            if (dsDoublons == null)
                            {
                                WaitStatic.WaitClear();
                                return;
                            }
                            if (dsDoublons.Tables[0].Rows.Count > 0)
                            {
                                StringBuilder message = new StringBuilder(mIdent + StringPool.GetString(5243) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1911734), StringPool.GetString(1911849), StringPool.GetString(1911962)) + StringPool.GetString(5243));
                                foreach (DataRow drow in dsDoublons.Tables[0].Rows)
                                {
                                    message.AppendFormat(StringPool.GetString(1912102), drow[0].ToString().TrimEnd());
                                }
                                // Cuts the last three characters, the trailing part added by the
                                // final per-row format.
                                message.Length -= 3;
                                WaitStatic.WaitClear();
                                Dialogs.Stop(message.ToString());
                                return;
                            }
                        }

                        WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1912115), StringPool.GetString(1912150), StringPool.GetString(1912185)));
                        // Runs the batch built above. Date parameters are attached only when
                        // parExpFamilleOld is false, matching the column/value lists that name
                        // them.
                        cmd.CommandText = script.ToString();
                        if (!parExpFamilleOld)
                        {
                            foreach (SqlParameter param in DateSql)
                            {
                                // A SqlParameter can belong to only one parameter collection, so a
                                // DateSql parameter already attached to another command makes Add
                                // throw.
                                cmd.Parameters.Add(param);
                            }
                        }
                        if (!Api.SqlExec(cmd))
                        {
                            WaitStatic.WaitClear();
                            return;
                        }
                    }
                }
            }
            // Reached only when every step succeeded; each failure above cleared the wait window
            // itself and returned.
            WaitStatic.WaitClear();

            DataSet sigDS = null;
            // With an import mode, a query on the module kind and Letter1 runs, with modeImport as
            // a Char parameter. Its first table is passed to Read on the form; a null mode or a
            // null form skips this.
            if (modeImport != null)
            {
                sigDS = Api.Zselect(Globals.RepDataValue, StringPool.GetString(716006) + moduleKind.ToString() + StringPool.GetString(772349) + Letter1 + StringPool.GetString(1870598), new MercatorSqlParam(StringPool.GetString(30963), modeImport, SqlDbType.Char));
            }
            if (sigDS != null && Iform != null)
            {
                Read(Iform, sigDS.Tables[0]);
            }
            // Unless parExpFamilleOld is set, the method ends by showing dtable.Rows.Count, owned
            // by Iform when one is given. The count is taken after the filtered rows were removed.
            if (!parExpFamilleOld && Iform != null)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1912234), StringPool.GetString(1912321), StringPool.GetString(526650)) + StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880560), StringPool.GetString(880571), StringPool.GetString(880584)) + StringPool.GetString(5496) + dtable.Rows.Count.ToString(), Iform);
                return;
            }
            // Only with parExpFamilleOld does control reach the stock module's
            // ShowRowCountAndFinalize, whatever this object's own module kind. It receives the
            // data, mIdentSrc and dataBaseSrc.
            if (!parExpFamilleOld && Iform == null)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1912234), StringPool.GetString(1912321), StringPool.GetString(526650)) + StringPool.GetString(5503) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(880560), StringPool.GetString(880571), StringPool.GetString(880584)) + StringPool.GetString(5496) + dtable.Rows.Count.ToString());
                return;
            }
            ((SigStock)_SigsStatic.SigByModule(_SigEnum.STOCK)).ShowRowCountAndFinalize(dtable, mIdentSrc, dataBaseSrc);
        }
	}
}
