/*
 * Generates a new identifier for a record of the current module by one of four strategies: a
 * Letter1-prefixed number built from a database value, a bare running number that may be clamped
 * to a configured range, an automatic id from NewIdAuto, or an id typed in through PromptForId.
 * Every NewId overload ends in the four-argument one, which reads Globals.ParamsMap to pick the
 * strategy. When a customizer implementing INewSigId and a source row are both given, the
 * customizer may then rewrite the result. The internalIncrementForChronoFlash offset is added to
 * the number read from the database, and an empty string comes back when a query returns no
 * DataSet or a number exceeds its range.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Data;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>
        /// Builds Letter1 followed by the stored number plus one plus the offset, reading only the
        /// first row of the first table of the query result.
        /// </summary>
        public string NewIdFlash(int internalIncrementForChronoFlash)
        {
            string sql = string.Format(LocalStrings.ResourceStrings.GetString(1863905), Letter1, moduleKind);

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, sql);
            // An empty string is returned when Zselect yields no DataSet.
            if (ds == null)
            {
                return "";
            }

            // DBNull means no stored number, so counting starts at 1 plus the offset; with offset
            // 0 the result is Letter1 + "1".
            if (ds.Tables[0].Rows[0][LocalStrings.ResourceStrings.GetString(1864145)] == DBNull.Value)
            {
                return Letter1 + (1 + internalIncrementForChronoFlash).ToString();
            }

            // Example: stored value 41 and offset 2 give 41 + 1 + 2, so Letter1 + "44".
            return Letter1 + ((Convert.ToInt64(ds.Tables[0].Rows[0][LocalStrings.ResourceStrings.GetString(1864145)])) + 1 + internalIncrementForChronoFlash).ToString();
        }

        /// <summary>
        /// Returns a bare number without the Letter1 prefix. It is computed as in NewIdFlash, then
        /// checked against an optional range held in the parameter map.
        /// </summary>
        public string NewIdChrono(int internalIncrementForChronoFlash)
        {
            string sql = LocalStrings.ResourceStrings.GetString(1864158);
            // The extra SQL clause is appended only when the range parameter exists and is
            // non-empty.
            if (Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1516462)))
            {
                if (Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1516462)] != "")
                {
                    sql += LocalStrings.ResourceStrings.GetString(1864358);
                }
            }

            // Letter1, Module and the range parameter fill the placeholders, with one resource
            // substring of the parameter replaced by another before it goes into the query.
            sql = string.Format(sql,
                Letter1,
                Module,
                Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1516462)].Replace(LocalStrings.ResourceStrings.GetString(100433), LocalStrings.ResourceStrings.GetString(140003))
                );

            DataSet ds = MercatorApi.Api.Zselect(Globals.RepData, sql);
            if (ds == null)
            {
                return "";
            }

            // As in NewIdFlash, a DBNull value here starts numbering at 1 plus the offset.
            Int64 index = (ds.Tables[0].Rows[0][LocalStrings.ResourceStrings.GetString(1864145)] == DBNull.Value ? 0 : Convert.ToInt64(ds.Tables[0].Rows[0][LocalStrings.ResourceStrings.GetString(1864145)])) + 1 + internalIncrementForChronoFlash;

            if (Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1516462)))
            {
                if (Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1516462)] != "")
                {
                    // Both bound texts come from StrExtract between two occurrences of the same
                    // resource string. That string is prepended to the parameter value for the
                    // lower bound and appended for the upper bound.
                    string digitsBeforeLetter = MercatorApi.Api.StrExtract(LocalStrings.ResourceStrings.GetString(100433) + Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1516462)], LocalStrings.ResourceStrings.GetString(100433), LocalStrings.ResourceStrings.GetString(100433));
                    string digitsAfterLetter = MercatorApi.Api.StrExtract(Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1516462)] + LocalStrings.ResourceStrings.GetString(100433), LocalStrings.ResourceStrings.GetString(100433), LocalStrings.ResourceStrings.GetString(100433));
                    Int64 ChronoLimitMin = -1;
                    Int64 ChronoLimitMax = -1;
                    Int64.TryParse(digitsBeforeLetter, out ChronoLimitMin);
                    Int64.TryParse(digitsAfterLetter, out ChronoLimitMax);
                    if (digitsBeforeLetter != "")
                    {
                        // The range applies only when both bound texts are non-empty. Above the
                        // maximum, the user sees a stop dialog and gets an empty id. Below the
                        // minimum, the number jumps up to the minimum. Example: with bounds 100
                        // and 199, a computed 5 becomes 100 and a computed 200 gives "".
                        if (digitsAfterLetter != "" && ChronoLimitMin != -1 && ChronoLimitMax != -1)
                        {
                            if (index > ChronoLimitMax)
                            {
                                Dialogs.Stop(LocalStrings.ResourceStrings.GetString(1864439));
                                return "";
                            }
                            else if (index < ChronoLimitMin)
                            {
                                index = ChronoLimitMin;
                            }
                        }
                    }
                }
            }

            return index.ToString();
        }

        /// <summary>
        /// Uses the instance customizer and no source row. The prompt strategy therefore throws,
        /// and the customizer is never called.
        /// </summary>
        public string NewId(string name)
        {
            return NewId(name, customizer, null);
        }

        public string NewId(string name, DataRow dataSourceRow)
        {
            return NewId(name, customizer, dataSourceRow);
        }

        public string NewId(string name, object customizer, DataRow dataSourceRow)
        {
            return NewId(name, customizer, dataSourceRow, 0);
        }

        /// <summary>
        /// Strategies are tried in order. The CLI or FOU flash settings come first, then EMB and
        /// IMM always use chrono, then the per-module setting chooses auto or chrono. Anything
        /// else, GEN included, prompts the user.
        /// </summary>
        public string NewId(string name, object customizer, DataRow dataSourceRow, int internalIncrementForChronoFlash)
        {
            string newId = "";

            // settingPrefix is the module kind name cut to three characters, except for three
            // kinds that map to fixed resource strings. It is wrapped between two resource strings
            // to form the parameter key read below.
            string settingPrefix = moduleKind.ToString();
            if (moduleKind == _SigEnum.STOCK) settingPrefix = LocalStrings.ResourceStrings.GetString(203996);
            else if (moduleKind == _SigEnum.YPREST) settingPrefix = LocalStrings.ResourceStrings.GetString(1864474);
            else if (moduleKind == _SigEnum.XLEAD) settingPrefix = LocalStrings.ResourceStrings.GetString(1864481);
            else if (settingPrefix.Length > 3) settingPrefix = settingPrefix.Substring(0, 3);

            // Flash numbering is chosen when Module is CLI or FOU and its own parameter exists and
            // holds the matching value. A missing key falls through to the next tests.
            if ((Module == _SigEnum.CLI && Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1864488)) && Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1864488)] == LocalStrings.ResourceStrings.GetString(1864509))
                || (Module == _SigEnum.FOU && Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1864520)) && Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1864520)] == LocalStrings.ResourceStrings.GetString(1864509))
                )
            {
                newId = NewIdFlash(internalIncrementForChronoFlash);
            }
            else if (Module == _SigEnum.EMB || Module == _SigEnum.IMM)
            {
                newId = NewIdChrono(internalIncrementForChronoFlash);
            }
            else if (Module != _SigEnum.GEN
                && Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1864541) + settingPrefix + LocalStrings.ResourceStrings.GetString(1864546))
                && (Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1864541) + settingPrefix + LocalStrings.ResourceStrings.GetString(1864546)] == LocalStrings.ResourceStrings.GetString(1878) || Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1864541) + settingPrefix + LocalStrings.ResourceStrings.GetString(1864546)] == ""))
            {
                // An empty per-module setting also selects NewIdAuto, the same as the explicit
                // value.
                newId = NewIdAuto(name);
            }
            else if (Module != _SigEnum.GEN
                && Globals.ParamsMap.ContainsKey(LocalStrings.ResourceStrings.GetString(1864541) + settingPrefix + LocalStrings.ResourceStrings.GetString(1864546))
                && Globals.ParamsMap[LocalStrings.ResourceStrings.GetString(1864541) + settingPrefix + LocalStrings.ResourceStrings.GetString(1864546)] == LocalStrings.ResourceStrings.GetString(1507943))
            {
                newId = NewIdChrono(internalIncrementForChronoFlash);
            }
            else
            {
                // Prompting needs a source row, so a null row raises ApplicationException instead.
                if (dataSourceRow == null)
                {
                    throw (new System.ApplicationException(LocalStrings.ResourceStrings.GetString(1864557)));
                }

                newId = PromptForId(name, dataSourceRow);
            }

            // passe par le customizer si l'interface INewSigId est ajoutee
            if (customizer != null && customizer is RennoRio.ICustomizers.INewSigId && dataSourceRow != null)
            {
                // The offset is passed to the customizer through a temporary column on the row. It
                // is removed afterwards so the table keeps its own schema. The customizer is only
                // called when a source row is given.
                if (dataSourceRow.Table.Columns.Contains(LocalStrings.ResourceStrings.GetString(1864674)) == false)
                {
                    DataColumn col = dataSourceRow.Table.Columns.Add(LocalStrings.ResourceStrings.GetString(1864674), typeof(int));
                }

                // SmartReplace writes the offset into the temporary column, so the customizer can
                // read it from the row.
                MercatorApi.Api.SmartReplace(dataSourceRow, LocalStrings.ResourceStrings.GetString(1864674), internalIncrementForChronoFlash);

                // The customizer receives the id computed above and returns the id that this
                // method finally gives back.
                newId = ((RennoRio.ICustomizers.INewSigId)customizer).NewSigId(newId, dataSourceRow);

                if (dataSourceRow.Table.Columns.Contains(LocalStrings.ResourceStrings.GetString(1864674)))
                {
                    dataSourceRow.Table.Columns.Remove(LocalStrings.ResourceStrings.GetString(1864674));
                }
            }

            return newId;
        }

        public bool Write(RennoRio.Forms.Sig.SigForm sigForm)
        {
            // Forwards to the two-argument Write with false.
            return Write(sigForm, false);
        }
    }
}
