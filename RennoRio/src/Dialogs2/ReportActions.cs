/*
 * Lists previously generated report files for a table row and opens the one the user picks, and
 * runs a report for a code chosen from yp_syracuse into a timestamped PDF. PickAndOpenFile
 * resolves a base folder from a lookup, with a fallback chosen by the Customizer parameter, then
 * lists matching files and shows each with the date parsed from its stem. RunSelectedReport picks
 * a SuiCod, automatically when only one exists, and reads its data inside a transaction. It then
 * renders the CustomReport.js layout to PDF and commits only when that file exists on disk.
 * Problems are reported to the user through Dialogs.Stop before returning.
 */
using System;
using System.Collections.Generic;
using RennoRio._Dialogs;
using RennoRio;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using RennoRio.MovableControls.Tools;
using System.IO;
using System.Globalization;
using RennoRio.Reporting;
using MercatorController;
using Globals = RennoRio.Globals;
using MercatorOutlook;
using MercatorApi;

namespace Dialogs2
{
    internal static class ReportActions
    {
        /// <summary>
        /// Looks up the stored folder for sqlTable, lists the files under SqlConnection\sqlTable\id
        /// in it and lets the user open one; any exception in that work, including a badly named
        /// file, ends in a Dialogs.Stop message.
        /// </summary>
        internal static void PickAndOpenFile(String SqlConnection, String sqlTable, long id)
        {
            //get path name of generated report
            Object o = MercatorController.xFunctions.xLookUp("c_filename", "names", sqlTable, "c_sqltable");
            // A non-empty LastErrorXLookUp means the lookup failed, so o is never read and the
            // error text is shown instead.
            if (MercatorController.xFunctions.LastErrorXLookUp != "")
            {
                Dialogs.Stop(MercatorController.xFunctions.LastErrorXLookUp);
                return;
            }
            try
            {
                //path name
                string pathName = o.ToString().Trim();
                // Drops one trailing backslash so that later joins with "\\" do not produce a
                // doubled separator.
                if (pathName.EndsWith("\\")){ pathName = pathName.Substring(0, pathName.Length - 1);}
                // An empty stored folder falls back to a fixed folder when Customizer is
                // "Simple_Graph", and otherwise to CustomReports under RepData; the ContainsKey
                // test sends a missing key to the second branch.
                if (pathName == "")
                {
                    if (Globals.ParamsMap.ContainsKey("Customizer") && Globals.ParamsMap["Customizer"] == "Simple_Graph")
                    {
                        pathName = "C:\\TorlevikReports";
                    }
                    else
                    {
                        pathName = Globals.RepData + "\\CustomReports";
                    }
                }
                // For table "orders " and id 42 this gives SqlConnection + "\orders\42\*.*"; the
                // table name is trimmed, so a padded database value still matches the folder name.
                String wildcard = SqlConnection + "\\" + sqlTable.Trim()
                    + "\\" + id.ToString().Trim() + "\\*.*";
                //file name
                string[] files = MercatorApi.Api.GetFiles(pathName, wildcard);
                // The two columns feed AskList: name is the text the user sees and pathName is the
                // value handed back.
                DataTable dataTable = new DataTable();
                DataColumn dataColumn1 = dataTable.Columns.Add("name", typeof(string));
                DataColumn dataColumn2 = dataTable.Columns.Add("pathName", typeof(string));
                foreach (string pn in files)
                {
                    string nf = MercatorApi.Api.JustStem(pn);
                    // The last 14 characters of the stem must be digits laid out as
                    // yyyyMMddHHmmss; anything else makes int.Parse or the DateTime constructor
                    // throw, and the catch below shows that message, so nothing is listed.
                    string d = MercatorApi.Api.Right(nf, 14);
                    DateTime dt = new DateTime(int.Parse(MercatorApi.Api.Left(d, 4)),
                                    int.Parse(d.Substring(4, 2)),
                                    int.Parse(d.Substring(6, 2)),
                                    int.Parse(d.Substring(8, 2)),
                                    int.Parse(d.Substring(10, 2)),
                                    int.Parse(d.Substring(12, 2)));
                    DataRow dataRow = dataTable.NewRow();
                    // Display text is the stem without its 14-digit stamp, a × separator, then the
                    // stamp rewritten month-first or day-first according to DateMDY, with
                    // invariant formatting so the separators never follow the machine culture.
                    dataRow["name"] = nf.Substring(0, nf.Length - 14) + "×"
                        + dt.ToString(Globals.DateMDY ? "MM/dd/yyyy HH:mm:ss" : "dd/MM/yyyy HH:mm:ss", DateTimeFormatInfo.InvariantInfo);
                    dataRow["pathName"] = pn;
                    dataTable.Rows.Add(dataRow);
                }
                if (dataTable.Rows.Count == 0)
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No reports file",
                        "Pas de fichier qui avait été généré", "Doelloze всех"));
                    return;
                }
                else
                {
                    // The first row's path is passed as the default choice; an empty trimmed
                    // result counts as no choice, so nothing is opened.
                    String s = Dialogs.AskList(_Divers.Iif_langue(Globals.Langue, "Choose a report",
                            "Choisir le report", "Окно той о"), "tt", Globals.Langue.ToString(), dataTable.Rows[0]["pathName"].ToString(), null, dataTable).Trim();
                    if (s != "")
                    {
                        bool u = Api.FileStart(s);
                    }
                }
            }
            catch (Exception e)
            {
                Dialogs.Stop(e.Message);
            }
        }

        /// <summary>
        /// Chooses a SuiCod from yp_syracuse, confirms it with the user, then builds its PDF inside
        /// a SQL transaction that is committed only once the output file is found on disk.
        /// </summary>
        internal static void RunSelectedReport()
        {
            DataSet dataSet = Api.Zselect(Globals.RepDataValue, "select SuiCod,SuiLib from dbo.yp_syracuse with(readuncommitted) order by SuiCod");
            // A null DataSet ends silently; only an empty table gets a message.
            if (dataSet == null) { return; }
            if (dataSet.Tables[0].Rows.Count == 0)
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Table empty", "Table vide", "Таблица была empty") + "\r\n" +
                    _Divers.Iif_langue(Globals.Langue, "Please contact Torlevik", "S.V.P. Contactez Torlevik", "Разгрузка контакте Меркатор"));
                return;
            }
            String t = _Divers.Iif_langue(Globals.Langue, "Choose an option", "Quel option choisissez-vous", "Совершите option");
            int suicod;
            // With exactly one code the combo is skipped and that code is used directly; a null
            // combo result means the user cancelled.
            if (dataSet.Tables[0].Rows.Count == 1)
            {
                suicod = Convert.ToInt32(dataSet.Tables[0].Rows[0]["SuiCod"]);
            }
            else
            {
                DialogAskComboRet dialogAskComboRet = Dialogs.AskCombo(t, dataSet.Tables[0], "SuiLib", "SuiCod");
                if (dialogAskComboRet == null) { return; }
                suicod = dialogAskComboRet.NumericId;
            }
            // Declining the confirmation returns before any connection is opened.
            if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Please confirm Syracuse", "Confirmez-vous pour Syracuse", "Синракоуз")
                + "\r\n\r\n" + t.Replace("\n\n", "\n--> Number " + suicod.ToString())))
            {
                return;
            }
            using (MercatorSqlConnection torlevikSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
            {
                // A null Connection means no connection was opened, so there is nothing to roll
                // back yet.
                if (torlevikSqlConnection.Connection == null) { return; }
                using (SqlTransaction transaction = torlevikSqlConnection.Connection.BeginTransaction())
                {
                    string select = "select * from dbo.yp_syracuse as syr with (readuncommitted) where SuiCod=@suiCod";
                    using (SqlCommand command = new SqlCommand(select, torlevikSqlConnection.Connection, transaction))
                    {
                        SqlParameter paramDocAno = command.Parameters.AddWithValue("@suiCod", suicod);
                        DataSet ds = MercatorApi.Api.Zselect(torlevikSqlConnection.Connection, command);
                        if (ds == null) { Api.SafeRollback(transaction); return; }
                        // At least two result tables are required: the first supplies lowIndex and
                        // the next holds the report data.
                        if (ds.Tables.Count < 2) { Api.SafeRollback(transaction); Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7)); return; }
                        int indexMin;
                        if (ds.Tables[0].Rows.Count > 0)
                        {
                            // The report starts one past the stored lowIndex, so 41 gives 42; with
                            // no row it starts at 1.
                            indexMin = 1 + Convert.ToInt32(ds.Tables[0].Rows[0]["lowIndex"]);
                        }
                        else
                        {
                            indexMin = 1;
                        }
                        // Removing the lowIndex table shifts the data table to index 0, where it
                        // is renamed ENQUETE for the layout.
                        ds.Tables.RemoveAt(0);
                        ds.Tables[0].TableName = "ENQUETE";
                        string pathName;
                        // As in PickAndOpenFile, a missing "Customizer" key selects the
                        // CustomReports folder under RepData.
                        if (Globals.ParamsMap["Customizer"] == "Simple_Graph")
                        {
                            // Each code gets its own folder and each run a yyMMddHHmmss file name,
                            // so runs for code 5 made in different seconds sit side by side under
                            // ...\5\.
                            pathName = @"C:\TorlevikSyracuse\" + suicod.ToString() + "\\" + DateTime.Now.ToString("yyMMddHHmmss", DateTimeFormatInfo.InvariantInfo) + ".pdf";
                        }
                        else
                        {
                            pathName = Globals.RepData + @"\CustomReports\" + suicod.ToString() + "\\" + DateTime.Now.ToString("yyMMddHHmmss", DateTimeFormatInfo.InvariantInfo) + ".pdf";
                        }
                        // lowIndex and SuiCod reach the layout as named parameters beside the data
                        // set.
                        Dictionary<string, object> dico = new Dictionary<string, object>();
                        dico.Add("lowIndex", indexMin);
                        dico.Add("SuiCod", suicod);
                        // With vbsLayoutCustomReport set, the layout is edited against this data
                        // and saved back instead of being run; the transaction is then disposed
                        // without Commit, which rolls it back.
                        if (Globals.ParamsMap.ContainsKey("vbsLayoutCustomReport"))
                        {
                            string s = ReportingStatic.Reporting.EditLayout("CustomReport", Api.FileToStr(Globals.MainDirectory + @"\ReportDefaultLayouts\CustomReport.js"), ds, dico);
                            Api.StrToFile(s, Globals.MainDirectory + @"\ReportDefaultLayouts\CustomReport.js");
                        }
                        else
                        {
                            // Directory creation is skipped for paths that IsPathForSqlFileView
                            // accepts, and a failure to create is swallowed; the FileExists check
                            // below decides success either way.
                            if (!Api.IsPathForSqlFileView(pathName))
                            {
                                if (!Directory.Exists(Path.GetDirectoryName(pathName)))
                                {
                                    try
                                    {
                                        DirectoryInfo dInfo = Directory.CreateDirectory(Path.GetDirectoryName(pathName));
                                    }
                                    catch
                                    {
                                    }
                                }
                            }
                            List<OutputDescriptor> outputs = new List<OutputDescriptor>();
                            // This constructor sets showOptionsDialog to false, so the export goes
                            // straight to pathName with no options dialog and OpenAfter stays at
                            // its Prompt default.
                            outputs.Add(new OutputDescriptorExport(ExportReportEnum.PDF, pathName, false));
                            Boolean b = ReportingStatic.Reporting.RunReport(
                                _Divers.Iif_langue(Globals.Langue,
                                        "Syracuse in progress",
                                        "Syracuse en cours", "Siljevan cette cours"),
                                        @"\ReportDefaultLayouts\CustomReport.js",
                                        ds, outputs, dico);
                            // Success is judged by whether the PDF now exists: with no file the
                            // transaction is rolled back, otherwise it is committed and the PDF is
                            // opened.
                            if (!Api.FileExists(pathName))
                            {
                                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "No Syracuse chart created.\r\n\r\nPlease contact Torlevik. (c.)",
                                    "Pas de fichier de Syracuse qui avait été généré.\r\n\r\nS.V.P. Contactez Torlevik.", "Фихьер не Siljevan brot реализован.\r\n\r\nРазгрузка контакте Меркатор"));
                                Api.SafeRollback(transaction);
                            }
                            else
                            {
                                transaction.Commit();
                                Api.FileStart(pathName);
                            }
                        }
                    }
                }
            }
        }
    }
}
