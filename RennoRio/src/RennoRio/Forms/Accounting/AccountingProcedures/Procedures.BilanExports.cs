/*
 * Builds two accounting-journal exports for a fiscal year the user picks. Both methods choose a
 * default year from the global year table, ask the user to confirm it, load an SQL script from
 * disk and run it with that year as a parameter, showing a wait window during the query. The
 * Accon/SuperFisc export then writes each result row as tagged text into a .fisc file and offers
 * to open it. The First export hands the whole result table to a generic ASCII exporter.
 */
using System;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Text;
using RennoRio._Dialogs;
using RennoRio.Sig;
using RennoRio.Wait;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {

        /// <summary>
        /// The flag only changes the dialog title; the query, file name and output layout are the
        /// same either way.
        /// </summary>
        public static void BilanExportAccon(bool isSuperFisc)
        {
            string str;
            if (isSuperFisc)
            {
                str = _Divers.Iif_langue(Globals.Langue, "نسخة الفيسك الفائق", "SuperFisc Export", "Export SuperFisc");
            }
            else
            {
                str = _Divers.Iif_langue(Globals.Langue, "تصدير سجل أكون", "Export Accon Journal", "Export Journal Accon");
            }
            // Default year: the table's default row id if there is one, else the Exe_NO of the
            // table's second row when more than one row exists, else 1. Convert.ToByte throws
            // OverflowException for values above 255, matching the TinyInt parameter below.
            byte num = 1;
            int defaultId = _Divers.FindDefaultRowId(Globals.CptaExercicesTable);
            if (defaultId > 0)
            {
                num = Convert.ToByte(defaultId);
            }
            else if (Globals.CptaExercicesTable.Rows.Count > 1)
            {
                num = Convert.ToByte(Globals.CptaExercicesTable.Rows[1]["Exe_NO"]);
            }
            RennoRio._Dialogs.DialogAskComboRet parameters = Dialogs.AskExercice(str, num);
            // A null result means the dialog was cancelled, so nothing is queried or written.
            if (parameters == null)
            {
                return;
            }
            string fileName = Dialogs.PutFile("archive.fisc", _Divers.Iif_langue(Globals.Langue, "نسخة الفيسك الفائقة | *.fisc", "Superfisc Export | *.fisc", "Exportation Fisc Super | *.fisc"), "", "", Globals.Langue, 999999, "");
            // An empty name means the save dialog was cancelled.
            if (fileName == "")
            {
                return;
            }
            // Line endings are normalized to "\n" first, so the "<<UNION>>" marker followed by six
            // newlines can be matched and collapsed to the bare marker.
            string sql = MercatorApi.Api.FileToStr("exe\\sql\\5501.sql").Replace("\r\n", "\n").Replace("<<UNION>>" + MercatorApi.Api.Replicate("\n", 6), "<<UNION>>");
            RennoRio.Sig.SigBase sig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
            // Each Replace consumes the "<<ZW_MAJ_TYPE>>" placeholder. Only the first field found
            // in this order (MAJ_TYPE, TELCFC_CLI11, MAJ_UTILIS, CNUSER) decides what is
            // substituted, and later checks find nothing left to replace.
            if (sig.FieldList.ContainsKey("MAJ_TYPE"))
            {
                sql = sql.Replace("<<ZW_MAJ_TYPE>>", "1 AS LAST_CHANGE_TYPE");
            }
            if (sig.FieldList.ContainsKey("TELCFC_CLI11"))
            {
                sql = sql.Replace("<<ZW_MAJ_TYPE>>", "TELCFC_CLI11 AS LAST_CHANGE_TYPE");
            }
            if (sig.FieldList.ContainsKey("MAJ_UTILIS"))
            {
                sql = sql.Replace("<<ZW_MAJ_TYPE>>", "MAJ_UTILIS AS LAST_CHANGE_USER");
            }
            if (sig.FieldList.ContainsKey("CNUSER"))
            {
                sql = sql.Replace("<<ZW_MAJ_TYPE>>", "CNUSER AS LAST_CHANGE_USER");
            }
            RennoRio.Wait.WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam[]
            {
                new MercatorApi.MercatorSqlParam("@EXERCICE", parameters.NumericId, SqlDbType.TinyInt)
            });
            // A null data set ends the export without writing a file. The wait window must be
            // cleared on this path too, or it stays on screen.
            if (dataSet == null)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
                return;
            }
            // Trailing spaces are trimmed from the data before they are copied into tags, so
            // padded character columns do not carry blanks into the output.
            MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
            RennoRio.Wait.WaitStatic.WaitClear();
            StringBuilder stringBuilder = new StringBuilder();
            stringBuilder.AppendLine("<report>");
            stringBuilder.AppendLine("<reportman>");
            stringBuilder.AppendLine("<version code=\"\" trace=\"\">");
            stringBuilder.AppendLine("<action>");
            string pictCpta = Globals.PictCpta;
            // Removing "###" from the accounting picture keeps the account-code format from
            // carrying those digit markers twice.
            pictCpta = pictCpta.Replace("###", "");
            IEnumerator enumerator = dataSet.Tables[0].Rows.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    DataRow dataRow = (DataRow)enumerator.Current;
                    stringBuilder.AppendLine("<status>");
                    stringBuilder.AppendLine("<succ/>");
                    stringBuilder.AppendLine("<comm value=\"" + dataRow[0].ToString() + "\"/>");
                    // The picture text serves as a composite format string for the column value.
                    // Any '#' left in the formatted result becomes '0'.
                    string accountCodeA = string.Format("0" + pictCpta + "#####", dataRow[4]).Replace("#", "0");
                    stringBuilder.AppendLine("<head tabfis=\"A\" codcpt=\"" + accountCodeA + "\">");
                    string accountCodeB = string.Format("0" + pictCpta + "#####", dataRow[10]).Replace("#", "0");
                    stringBuilder.AppendLine("<head tabfis=\"B\" codcpt=\"" + accountCodeB + "\">");
                    string nameTag = "<name>";
                    string name;
                    // Each descriptive tag falls back to the entry label ECR_LIB when the named
                    // column test fails or the preferred value is empty. Values pass through
                    // TransfXml with a limit of 100 before being written.
                    if (dataRow.Table.Columns.Contains("TELCFC_CLI11") && dataRow["TVA_TIERS"].ToString() != "")
                    {
                        name = dataRow["TVA_TIERS"].ToString();
                    }
                    else
                    {
                        name = dataRow["ECR_LIB"].ToString();
                    }
                    stringBuilder.AppendLine(nameTag + MercatorApi.Api.TransfXml(name, 100) + "</name>");
                    string nicknameTag = "<nickname>";
                    string nickname;
                    if (dataRow.Table.Columns.Contains("MAJ_TYPE") && dataRow["G_TRIG"].ToString() != "")
                    {
                        nickname = dataRow["G_TRIG"].ToString();
                    }
                    else
                    {
                        nickname = dataRow["ECR_LIB"].ToString();
                    }
                    stringBuilder.AppendLine(nicknameTag + MercatorApi.Api.TransfXml(nickname, 100) + "</nickname>");
                    string addressTag = "<address>";
                    string address;
                    if (dataRow.Table.Columns.Contains("MAJ_UTILIS") && dataRow["ADRESSE"].ToString() != "")
                    {
                        address = dataRow["ADRESSE"].ToString();
                    }
                    else
                    {
                        address = dataRow["ECR_LIB"].ToString();
                    }
                    stringBuilder.AppendLine(addressTag + MercatorApi.Api.TransfXml(address, 100) + "</address>");
                    string cityTag = "<city>";
                    string city;
                    if (dataRow.Table.Columns.Contains("CNUSER") && dataRow["G_VILLE"].ToString() != "")
                    {
                        city = dataRow["G_VILLE"].ToString();
                    }
                    else
                    {
                        city = dataRow["ECR_LIB"].ToString();
                    }
                    stringBuilder.AppendLine(cityTag + MercatorApi.Api.TransfXml(city, 100) + "</city>");
                    stringBuilder.AppendLine("</data>");
                }
            }
            finally
            {
                // This is the disposal a foreach loop would do: the row enumerator is released
                // even if writing a row throws.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
            stringBuilder.AppendLine("<possibilities testandtestbal=\"true\"/>");
            // The closing date is today's date, not a date taken from the chosen fiscal year.
            stringBuilder.AppendLine("<closingdate><![CDATA[" + AccountingBilanForm.FormatDateCompact(DateTime.Today) + "]]></closingdate>");
            stringBuilder.AppendLine("<language><![CDATA[" + _Divers.Iif_langue(Globals.Langue, "FR", "FR", "FR") + parameters.Lib + "]]></language>");
            stringBuilder.AppendLine("</report>");
            MercatorApi.Api.StrToFile(stringBuilder.ToString(), fileName);
            // The file is offered for display only if it exists after the write.
            if (File.Exists(fileName))
            {
                if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "العرض على الشاشة؟", "Display?", "Afficher à l'écran ?")))
                {
                    try
                    {
                        // Process.Start opens the file with the shell's associated program. A
                        // failure, such as no association for .fisc, is shown to the user instead
                        // of being thrown.
                        Process.Start(fileName);
                    }
                    catch (System.Exception ex)
                    {
                        Dialogs.Stop(ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// Uses the same default-year choice and cancel handling as the Accon export but runs a
        /// different script. No save dialog is shown in this method before the export.
        /// </summary>
        public static void BilanExportFirst()
        {
            byte num = 1;
            int defaultId = _Divers.FindDefaultRowId(Globals.CptaExercicesTable);
            if (defaultId > 0)
            {
                num = Convert.ToByte(defaultId);
            }
            else if (Globals.CptaExercicesTable.Rows.Count > 1)
            {
                num = Convert.ToByte(Globals.CptaExercicesTable.Rows[1]["Exe_NO"]);
            }
            RennoRio._Dialogs.DialogAskComboRet dialogAskComboRet = Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue, "Firstتصدير سجل", "Export Firstt Journal", "Export Journal Firstt"), num);
            if (dialogAskComboRet == null)
            {
                return;
            }
            string text = MercatorApi.Api.FileToStr("exe\\sql\\5506-Firstt.sql").Replace("\r\n", "\n").Replace("<<UNION>>" + MercatorApi.Api.Replicate("\n", 6), "<<UNION>>");
            RennoRio.Wait.WaitStatic.WaitWindow(MercatorApi.Api.Iif_langue(Globals.Langue, 4));
            DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepDataValue, text, new MercatorApi.MercatorSqlParam[]
            {
                new MercatorApi.MercatorSqlParam("@EXERCICE", dialogAskComboRet.NumericId, SqlDbType.TinyInt)
            });
            // A null data set ends the export, and the wait window is cleared first.
            if (dataSet == null)
            {
                RennoRio.Wait.WaitStatic.WaitClear();
                return;
            }
            MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
            RennoRio.Wait.WaitStatic.WaitClear();
            // The table is exported as ASCII with "\n" as the separator argument, and no
            // formatting is done per row here.
            _Divers.ExportDataTableToFile(dataSet.Tables[0], MercatorExporter.ExporterFormats.ASCII, "\n");
        }
    }
}
