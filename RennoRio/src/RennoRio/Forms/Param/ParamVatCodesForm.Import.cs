/*
 * Imports VAT code rows from a file into the form's dataTable when Import is chosen from the File
 * menu. The file's columns are checked first, and unknown or missing mandatory columns stop the
 * import with a dialog. Each file row is then validated and copied into a staging copy of
 * dataTable, with every message gathered in one buffer. If any message was gathered, the buffer is
 * opened as a text file and nothing is written. Otherwise each staged row is normalised, then
 * inserted or merged into the matching existing row, and the counts are shown. The code uses form
 * state shared with the rest of the class: dataTable, legislation, codeVersion, categoryComboBox
 * and buttonNext.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Param
{
	public partial class ParamVatCodesForm : BaseForm, IExternalForm, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete, IFileMenuImport, IFileMenuExport
	{
		#region IFileMenuImport Members

        public void FileMenuImport()
		{
            // The import is abandoned silently when CanNavigate returns false, before any file is
            // chosen.
            if (!CanNavigate()) return;

            // ImporterFormat is passed by reference so the importer can report which format it
            // read; the row numbering below depends on it.
            MercatorImporter.ImporterFormats ImporterFormat = default(MercatorImporter.ImporterFormats);
            _Divers.ImportTableWithMercatorImporterRet r = _Divers.ImportTableWithMercatorImporter(ref ImporterFormat);
            // A null result from the importer ends the import with no message.
            if (r == null) return;
            DataTable _imptable = r.ImportedTable;

            MercatorApi.Api.TrimEndDataTable(_imptable);

            StringBuilder SbErrors = new StringBuilder();
            // Every file column that dataTable lacks is listed. When categoryComboBox is null,
            // NomComplet is listed even if dataTable has it; the continue keeps it from being
            // listed twice.
            foreach (DataColumn _imptableColumn in _imptable.Columns)
            {
                if (this.categoryComboBox == null)
                {
                    if (_imptableColumn.ColumnName == "NomComplet")
                    {
                        SbErrors.Append("\r\n" + _imptableColumn.ColumnName);
                        continue;
                    }
                }
                
                if (!dataTable.Columns.Contains(_imptableColumn.ColumnName))
                {
                    SbErrors.Append("\r\n" + _imptableColumn.ColumnName);
                }
            }
            // Any listed column stops the whole import here, so no row is read.
            if (SbErrors.Length > 0)
            {
                Dialogs.Stop(
                    _Divers.Iif_langue(
                        Globals.Langue,
                        "The following columns from the file are unknown und will not be imported:\r\n",
                        "Les colonnes suivantes du fichier sont inconnues et ne seront pas importées:\r\n",
                        "Die folgende Spalten in der Datei sind unbekannt und werden nicht importiert:\r\n"
                        ) + SbErrors.ToString());
                return;
            }

            StringBuilder SbError2 = new StringBuilder();
            // Every dataTable column must also appear in the file, except the names in the
            // exemption test: two pooled names, the fixed names CODETYPE to LOCALCODE, and any
            // name starting with COL. The test compares upper-cased names, but the lookup in the
            // file uses the original name.
            foreach (DataColumn col_mandatory in dataTable.Columns)
            {
                string ucColumn = col_mandatory.ColumnName.ToUpper();
                if (!(ucColumn == StringTable.StringPool.GetString(1607156) || ucColumn == "CODETYPE" || ucColumn == "COUNTRY" || ucColumn == "VERSIONDATE" || ucColumn == "WITHRENEWAL" || ucColumn == "INTERVAL" || ucColumn == "RENEWALINTERVAL" || ucColumn == "LOCALCODE" || ucColumn == StringTable.StringPool.GetString(1607320) || ucColumn.StartsWith("COL")))
                {
                    if (!_imptable.Columns.Contains(col_mandatory.ColumnName))
                    {
                        SbError2.Append("\r\n" + col_mandatory.ColumnName);
                    }
                }
            }
            if (SbError2.Length > 0)
            {
                Dialogs.Stop(
                    _Divers.Iif_langue(
                        Globals.Langue,
                        "The following columns are mandatory and were not found in the file and will not be imported:\r\n",
                        "Les colonnes suivantes sont obligatoires et n'ont pas été trouvées dans le fichier:\r\n",
                        "Die folgende Spalten sind zwingend und všrden nicht in der Datei gefunden und werden nicht importieren:\r\n"
                        ) + SbError2.ToString());
                return;
            }


            // Every row already in dataTable gets a fixed VersionDate for the two Luxembourg code
            // versions; other versions leave the rows untouched. This runs before row validation,
            // so the stamp remains even if the import later stops on errors.
            if (this.codeVersion == VatCodeVersion.LuBefore2015)
            {
                DateTime datever1 = new DateTime(2014, 12, 31);
                foreach (DataRow r2 in dataTable.Rows)
                {
                    r2["VerSionDate"] = datever1;
                }
            }
            else if (this.codeVersion == VatCodeVersion.LuFrom2015)
            {
                DateTime datever2 = new DateTime(2015, 1, 1);
                foreach (DataRow r1 in dataTable.Rows)
                {
                    r1["VerSionDate"] = datever2;
                }
            }
            
            
            StringBuilder errors =new StringBuilder();
            int ImportRowIndex = 0;
            // ImportRowIndex is incremented before each row. The first file row is therefore
            // reported as 2 for the two Excel formats and as 1 for the others, and every message
            // starts with this number.
            if (ImporterFormat == MercatorImporter.ImporterFormats.ExcelExport || ImporterFormat == MercatorImporter.ImporterFormats.ExcelImport) ImportRowIndex = 1;
            // Clone copies only the schema, so imp_table starts empty and acts as a staging area;
            // rows reach dataTable only after the whole file has passed validation.
            DataTable imp_table = dataTable.Clone();

            if (imp_table.Columns.Contains("CompanyID")) imp_table.Columns.Remove("CompanyID");

            #region ----------------------------- import rows --------------------------
            // All checks for a row append to errors rather than stopping, so one run reports every
            // problem in the file. The row is staged even when it has errors.
            foreach (DataRow r3 in _imptable.Rows)
            {
                ImportRowIndex++;

                #region ------------------------ csv/excel checks ------------------------------               
                // CODETYPE is optional; when present it must equal legislation as text.
                if (_imptable.Columns.Contains("CODETYPE"))
                {
                    if (r3["CODETYPE"].ToString() != legislation) errors.AppendLine(ImportRowIndex + ": " + _Divers.Iif_langue(Globals.Langue, "permise to import only VatCodes", StringTable.StringPool.GetString(1607370), StringTable.StringPool.GetString(1607411)));
                }
                if (r3[StringTable.StringPool.GetString(33219)].ToString() == "")
                {
                    errors.AppendLine(ImportRowIndex + ": " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1547237), StringTable.StringPool.GetString(1547262), StringTable.StringPool.GetString(1547285)).TrimStart());
                }
                // The column name is built from the current UI language, so the required
                // per-language columns change with Globals.Langue. AppendFormat receives
                // Globals.Langue as its format argument.
                if (r3[StringTable.StringPool.GetString(527214) + Globals.Langue.ToString()].ToString() == "")
                {
                    errors.AppendFormat(ImportRowIndex + ": " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1607456), StringTable.StringPool.GetString(1607493), StringTable.StringPool.GetString(1607528)).TrimStart() + StringTable.StringPool.GetString(5503), Globals.Langue);
                }
                if (r3["EecKey" + Globals.Langue.ToString()].ToString() == "")
                {
                    errors.AppendFormat(ImportRowIndex + ": " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1607557), StringTable.StringPool.GetString(1607592), StringTable.StringPool.GetString(1607625)).TrimStart() + StringTable.StringPool.GetString(5503), Globals.Langue);
                }
                // An empty COUNTRY is accepted. A non-empty one must parse as an EecCountryEnum
                // name and must differ from legislation. Enum.Parse is case-sensitive and also
                // accepts numeric text, so a value like "7" passes the parse.
                if (_imptable.Columns.Contains("COUNTRY"))
                {
                    if (r3["COUNTRY"].ToString() != "")
                    {
                        // An error is reported when the country is not an EecCountryEnum name, or
                        // when it equals the legislation's own country.
                        bool parseFailed = false;
                        try
                        {
                            EecCountryEnum eec1 = (EecCountryEnum)Enum.Parse(typeof(EecCountryEnum), r3["COUNTRY"].ToString());
                        }
                        catch
                        {
                            parseFailed = true;
                        }
                        if (parseFailed || r3["COUNTRY"].ToString() == legislation)
                        {
                            errors.AppendLine(ImportRowIndex + ": " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1607652), StringTable.StringPool.GetString(1607685), StringTable.StringPool.GetString(1607736)));
                        }
                    }
                }
                // codetype starts at 1 so that a failed conversion adds only the conversion
                // message. For example, the text "abc" throws, codetype stays 1, and the 1 to 5
                // range check does not add a second error.
                int codetype = 1;
                try
                {
                    codetype = Convert.ToInt16(r3[StringTable.StringPool.GetString(26779)]);
                }
                catch (Exception ex) { errors.AppendFormat(ImportRowIndex + StringTable.StringPool.GetString(1607775) + ex.Message); }
                if (codetype < 1 || codetype > 5)
                {
                    errors.AppendLine(ImportRowIndex + StringTable.StringPool.GetString(1607796) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                }
                // interval starts at 0 for the same reason: after a failed conversion it still
                // lies in the allowed 0 to 3 range.
                int interval = 0;
                try
                {
                    interval = Convert.ToInt16(r3["Interval"]);
                }
                catch (Exception ex)
                {
                    errors.AppendLine(ImportRowIndex + StringTable.StringPool.GetString(1607815) + ex.Message);
                }
                if (interval < 0 || interval > 3) errors.AppendLine(ImportRowIndex + StringTable.StringPool.GetString(1607838) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                // When NomComplet is absent or empty, the value in the pooled column must pass
                // VatCodeExists; a filled NomComplet skips this check.
                if (!_imptable.Columns.Contains("NomComplet") || r3["NomComplet"].ToString() == "")
                {
                    if (!VatCodeExists(r3[StringTable.StringPool.GetString(72325)]))
                    {
                        errors.AppendLine(ImportRowIndex + StringTable.StringPool.GetString(1607859) + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                    }
                }

                // value also starts at 0, so an unparsable Value yields one message. A parsed
                // value must lie between 0 and 100 inclusive, for example 17 passes and 120 fails.
                double value = 0;
                try
                {
                    value = Convert.ToDouble(r3["Value"]);
                }
                catch (Exception ex)
                {
                    errors.AppendFormat(ImportRowIndex + ": Value " + ex.Message);
                }
                if (value < 0 || value > 100) errors.AppendLine(ImportRowIndex + ": Value " + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));

                // These columns are optional in the file. Any non-empty value must start with
                // legislation after trimming; missing columns are skipped.
                string[] SerieToCheck = new string[]
                { "Col1", "Col3", "Col5", "Col7", "Col9", "Col10", "Col11", "Col12", "Col13", "Col14" };
                foreach (string col in SerieToCheck)
                {
                    if (!_imptable.Columns.Contains(col)) continue;
                    if (r3[col].ToString() != "")
                    {
                        if (!r3[col].ToString().Trim().StartsWith(legislation))
                        {
                            errors.AppendLine(ImportRowIndex + ": " + col + _Divers.Iif_langue(Globals.Langue, " is not formatted with % at the end", " n'est pas formaté avec % à la fin", " wird nicht mit % am Ende formatiert"));
                        }
                    }
                }
                foreach (string col in SerieToCheck)
                {
                    if (!_imptable.Columns.Contains(col)) continue;
                    // For Col1, Col5, Col11 and Col12, a value starting with legislation plus the
                    // pooled suffix skips every later check for that column, except under the
                    // LuBefore2015 version.
                    if (col == "Col1" || col == "Col5" || col == "Col11" || col == "Col12")
                    {
                        if (r3[col].ToString().StartsWith(legislation + StringTable.StringPool.GetString(1608255)) && this.codeVersion != VatCodeVersion.LuBefore2015) continue;
                    }
                    if (r3[col].ToString() != "")
                    {
                        // A non-empty value must be found by xLookUpString. A miss records an
                        // error and moves to the next column, so the version checks below never
                        // add a second message for it.
                        if (xFunctions.xLookUpString(StringTable.StringPool.GetString(1608260), StringTable.StringPool.GetString(4610), r3[col], StringTable.StringPool.GetString(4610)).Trim() == "")
                        {
                            errors.AppendLine(ImportRowIndex + ": " + col + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                            continue;
                        }
                    }

                    // Under LuBefore2015, values starting with "0," or "TVA" are rejected. Under
                    // LuFrom2015, a non-empty value must start with one of these two prefixes.
                    if (this.codeVersion == VatCodeVersion.LuBefore2015)
                    {
                        if (r3[col].ToString().StartsWith("0,") || r3[col].ToString().StartsWith("TVA"))
                        {
                            errors.AppendLine(ImportRowIndex + ": " + col + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                            continue;
                        }
                    }
                    if (this.codeVersion == VatCodeVersion.LuFrom2015)
                    {
                        if (r3[col].ToString() != "")
                        {
                            if (!r3[col].ToString().StartsWith("0,"))
                            {
                                if (!r3[col].ToString().StartsWith("TVA"))
                                {
                                    errors.AppendLine(ImportRowIndex + ": " + col + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                                }
                            }
                        }
                    }
                }
                // ob collects the ObjID found for each object column, and these IDs are written
                // into the staged row after the plain copy, replacing the copied values.
                Dictionary<string, string> ob = new Dictionary<string, string>();

                string[] ObjsToCheck = new string[]
                { "EECKey1", "EECKey2", "EECKey3", "EECKey4", "EECKey5", StringTable.StringPool.GetString(1607156)};
                foreach (string col in ObjsToCheck)
                {
                    if (_imptable.Columns.Contains(col))
                    {
                        if (r3[col].ToString() != "")
                        {
                            // The trimmed text is cut to the MaxLenValue parameter before the
                            // lookup in lstObjects. The same cut is applied again before saving,
                            // so lookup and stored key match.
                            string objid = xFunctions.xLookUpString(StringTable.StringPool.GetString(77018), "ObjID", MercatorApi.Api.Left(r3[col].ToString().Trim(), int.Parse(Globals.ParamsMap["MaxLenValue"])), "lstObjects").TrimEnd();
                            if (objid == "")
                            {
                                errors.AppendLine(ImportRowIndex + ": " + col + _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1153283), StringTable.StringPool.GetString(1153304), StringTable.StringPool.GetString(1153343)));
                                continue;
                            }
                            ob.Add("EecKey" + col, objid);
                        }
                    }
                }
                if (_imptable.Columns.Contains(StringTable.StringPool.GetString(1607156)))
                {
                    if (r3[StringTable.StringPool.GetString(1607156)].ToString() != "")
                    {
                        // A non-empty value in the pooled country-variant column is only accepted
                        // when the VatCodeVersion parameter is "1878"; otherwise it is an error
                        // for this row.
                        if (Globals.ParamsMap["VatCodeVersion"] != "1878")
                        {
                            errors.AppendLine(ImportRowIndex + StringTable.StringPool.GetString(1608406) + _Divers.Iif_langue(Globals.Langue, "This table has no country variants (in LU)", "Cette table n'a pas des variantes de pays (au LU)", "Diese Tabelle hat keine Landes Varianten (in LU)"));
                        }
                    }
                }
                DataRow rnew = imp_table.NewRow();
                MercatorApi.Api.DataRowResetContent(rnew);
                // Only columns that dataTable knows are copied. A value the staged column cannot
                // hold is caught and recorded as an error for this row instead of stopping the
                // loop.
                foreach (DataColumn c in _imptable.Columns)
                {
                    if (dataTable.Columns.Contains(c.ColumnName))
                    {
                        try
                        {
                            rnew[c.ColumnName] = r3[c.ColumnName];
                        }
                        catch (Exception ex2)
                        {
                            errors.AppendLine(ImportRowIndex + ": " + c.ColumnName + ":" + ex2.Message);
                        }
                    }
                }
                foreach (KeyValuePair<string, string> kvp in ob)
                {
                    rnew[kvp.Key] = kvp.Value;
                }
                imp_table.Rows.Add(rnew);
                #endregion
            }
            #endregion
            // Any error opens the collected text and returns before the write loop, so dataTable
            // gets no inserted or updated rows from this file.
            if (errors.Length > 0)
            {
                _Divers.OpenTextAsFile(errors);
                return;
            }
            int countinsert = 0;
            int countupdate = 0;

            MercatorApi.Api.TrimDataTable(imp_table);
            foreach (DataRow r4 in imp_table.Rows)
            {
                // The key column is upper-cased before the lookup, so keys differing only in case
                // are treated as the same row.
                r4[StringTable.StringPool.GetString(4610)]= r4[StringTable.StringPool.GetString(4610)].ToString().ToUpper(); 
                string[] serie = new string[]
                { "EECKey1", "EECKey2", "EECKey3", "EECKey4", "EECKey5", StringTable.StringPool.GetString(1607156) };
                foreach (string col in serie)
                {
                    r4[col] = MercatorApi.Api.Left(r4[col].ToString(), int.Parse(Globals.ParamsMap["MaxLenValue"]));
                }
                // The legislation column is overwritten with the form's legislation, whatever the
                // file held.
                r4[StringTable.StringPool.GetString(363796)] = legislation;
                // For each ApiLangues value, the matching per-language column is upper-cased; the
                // loop assumes a column exists for every language.
                foreach (ApiLangues loop in Enum.GetValues(typeof(ApiLangues)))
                {
                    r4[StringTable.StringPool.GetString(350457) + loop.ToString()] = r4[StringTable.StringPool.GetString(350457) + loop.ToString()].ToString().ToUpper();
                }
                DataRow[] rwsf;
                // Single quotes are doubled because the key is embedded in a DataTable filter
                // literal; for example O'K becomes O''K, which keeps the expression valid.
                rwsf = dataTable.Select(
                    string.Format(StringTable.StringPool.GetString(72234), r4[StringTable.StringPool.GetString(4610)].ToString().Replace("'", "''")));
                // No match means ImportRow adds a copy of the staged row to dataTable. Otherwise
                // the row is merged into the first match only, and each branch adds to its own
                // counter.
                if (rwsf.Length == 0)
                {
                    dataTable.ImportRow(r4);
                    countinsert++;
                }
                else
                {
                    Api.DataRowMerge(rwsf[0], r4);
                    countupdate++;
                }
            }
            // Next is enabled and the controls are rebound only when at least one row was written
            // and the button was disabled; an enabled button is left unchanged.
            if ((countupdate + countinsert) > 0)
            {
                if (!buttonNext.Enabled)
                {
                    buttonNext.Enabled = true;
                    BindControls();
                }
            }

            // The summary dialog shows the insert and update counts as {0} and {1}.
            Api.Stop(String.Format(
                _Divers.Iif_langue(
                    Globals.Langue,
                    "The rows were imported successfully. Already existing rows were updated.\r\n\r\n{0} rows were inserted\r\n{1} rows were updated",
                    "Les lignes ont été importées avec succčs. Les lignes déjŕ existantes ont été mises ŕ jour\r\n\r\n{0} lignes ont été insérées\r\n{1} lignes ont été modifées",
                    "Die Zeilen erfolgreich importiert wurden. Falls schon vorhanden wurden sie aktualisiert\r\n\r\n{0} Zeilen wurden eingefügt\r\n{1} Zeilen wurden geändert"
                    ), countinsert, countupdate, StringTable.StringPool.GetString(26693)));
        }
        #endregion
    }
}
