/*
 * Exports the balance of one closed accounting exercise to a file the user picks. It asks for the
 * exercise and the target path, then builds the query text from pooled strings, adjusting it to
 * the fields that the general module's signature declares. It runs the query with the chosen
 * exercise as a parameter and writes an XML document holding one Account element for each row
 * whose two amounts differ. Finally it offers to open the saved file.
 */
using MercatorApi;
using MercatorTunnel;
using RennoRio;
using RennoRio.Sig;
using RennoRio.Wait;
using System;
using System.Data;
using System.IO;
using System.Text;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        static bool exercisesFormNeeded = false;
        private static FaiaCreatingEventHandler faiaCreatingHandler;

        public static void BilanExportSofisk()
        {
        
        // The signature is only used to test which optional fields exist, and those tests shape
        // the query below.
        SigBase sig = _SigsStatic.SigByModule(_SigEnum.GEN);
        System.Int32 dec = Globals.DEC_DEV_C;
        string Bilan = _Divers.Iif_langue(Globals.Langue, "Bilan annuel, exercice(s) déja bouclé(s)", "Annual balance sheet, closed exercise(s)", "Jahresabschluss, bereits abgeschlossene Geschäftsjahr(e)");
        // The default exercise is 1. A positive default row id replaces it, so a return of 3 gives
        // 3. Otherwise, when the table has at least two rows, the second row's Annee is used.
        byte annee = 1;
        System.Int32 rows = _Divers.FindDefaultRowId(Globals.CptaExercicesTable);
        if (rows > 0) annee = Convert.ToByte(rows);
        else if (Globals.CptaExercicesTable.Rows.Count > 1) annee = Convert.ToByte(Globals.CptaExercicesTable.Rows[1]["Annee"]);
        RennoRio._Dialogs.DialogAskComboRet DialogAskComboRet = Dialogs.AskExercice(Bilan, annee);
        // A null result means the dialog was cancelled, so nothing is exported.
        if (DialogAskComboRet == null) return;
        string filePut = Dialogs.PutFile("*.csv", _Divers.Iif_langue(Globals.Langue, "Export balance annuel", "Annual trial balance export", "Export Jahresabschluss Probebilanz"), StringPool.GetString(9177), "", Globals.Langue, 999999, "");
        // An empty path means the file dialog was cancelled.
        if (filePut == "") return;
        string ERR48_sql = StringPool.GetString(354010).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
        // This line and the next replace the same placeholder. When both fields exist, the first
        // replacement wins unless its inserted text contains the placeholder again.
        if (sig.FieldList.ContainsKey("DecompteValeur")) ERR48_sql = ERR48_sql.Replace(StringPool.GetString(355039), StringPool.GetString(355076));
        if (sig.FieldList.ContainsKey("DecompteVariabilité")) ERR48_sql = ERR48_sql.Replace(StringPool.GetString(355039), StringPool.GetString(355148));
        // Without DC_Nature, one fragment is swapped and another removed. With it, that second
        // fragment gets other text instead.
        if (!sig.FieldList.ContainsKey("DC_Nature")) ERR48_sql = ERR48_sql.Replace(StringPool.GetString(355218), StringPool.GetString(355237)).Replace(StringPool.GetString(355288), "");
        else ERR48_sql = ERR48_sql.Replace(StringPool.GetString(355288), StringPool.GetString(355315));
        // The wait window has to be cleared on both the null and the success path, or it stays on
        // screen.
        WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
        // The exercise id is sent as a TinyInt parameter, not spliced into the SQL text.
        DataSet DataSetRet = Api.Zselect(Globals.RepDataValue, ERR48_sql, new MercatorSqlParam(StringPool.GetString(355336), DialogAskComboRet.NumericId, SqlDbType.TinyInt));
        if (DataSetRet == null)
        {
            WaitStatic.WaitClear();
            return;
        }
        // Trailing spaces are trimmed before values are copied into the XML.
        Api.TrimEndDataTable(DataSetRet.Tables[0]);
        WaitStatic.WaitClear();
        // The dialog filters on *.csv, but the content built here is XML whose declaration names
        // ISO-8859-15.
        StringBuilder files = new StringBuilder();
        files.AppendLine("<?xml version=\"1.0\" encoding=\"ISO-8859-15\" ?>");
        files.AppendLine("<?xml-stylesheet type=\"text/css\" href=\"DefaultStyling.css\"?>");
        files.AppendLine("<AccountingData Version=\"MP202\">");
        files.AppendLine(StringPool.GetString(355771));
        // Spaces are stripped from the identification value before it is written.
        files.AppendFormat(StringPool.GetString(355798), Globals.ParamIdentifMap[StringPool.GetString(138563)].Replace(" ", ""));
        files.AppendFormat("  <GeneralLedgerAccounts PERIOD=\"{0}\">\r\n", Globals.ParamIdentifMap[StringPool.GetString(138531)]);
        files.AppendLine(StringPool.GetString(356053));
        files.AppendLine(StringPool.GetString(356082));
        files.AppendLine(StringPool.GetString(356117));
        files.AppendLine(StringPool.GetString(356182));
        files.AppendLine(StringPool.GetString(356293));
        files.AppendLine(StringPool.GetString(356330));

        // The accounting picture, without spaces, is spliced between two pooled fragments to form
        // the numeric format pattern for every amount below.
        string DEV_CPT_Code = Globals.PictCpta.Replace(" ", "");
        foreach (System.Data.DataRow stUp in DataSetRet.Tables[0].Rows)
        {
            // A row is written only if the first column minus the second, rounded to dec places,
            // is non-zero. For example, 100.004 and 100.001 with dec 2 differ by 0.003, which
            // rounds to 0, so that row is skipped.
            if (System.Math.Round(Convert.ToDouble(stUp[StringPool.GetString(26513)]) - Convert.ToDouble(stUp[StringPool.GetString(356393)]), dec) != 0)
            {
                files.AppendLine("    <Account>");
                // Escape turns XML special characters in the text into entities so they cannot
                // break the markup.
                files.AppendLine("      <CurrencyTypeCodeBase currencyCodeISO4217=\"" + System.Security.SecurityElement.Escape(stUp["r_intitulé"].ToString()) + "\" />");
                // The pooled column is used when the result has a DecompteVariabilité column and
                // that value is non-empty. Otherwise CompteGen is used.
                string primarySelector = (DataSetRet.Tables[0].Columns.Contains("DecompteVariabilité") && stUp[StringPool.GetString(356542)].ToString() != "") ? stUp[StringPool.GetString(356542)].ToString() : stUp["CompteGen"].ToString();
                files.AppendLine("      <PrimarySelector>" + MercatorApi.Api.TransfXml(primarySelector, 100) + "</PrimarySelector>");

                string alternativeSelector = (DataSetRet.Tables[0].Columns.Contains("DecompteValeur") && stUp[StringPool.GetString(356640)].ToString() != "") ? stUp[StringPool.GetString(356640)].ToString() : stUp["CompteGen"].ToString();
                files.AppendLine("      <AlternativeSelector>" + MercatorApi.Api.TransfXml(alternativeSelector, 100) + "</AlternativeSelector>");

				// A numeric LiasseRnr is zero-padded to four digits, so 12 becomes 0012.
				string presentationRef = string.Format("{0:0000}", stUp["LiasseRnr"]);
                files.AppendLine("      <StandardPresentationRef>" + presentationRef + "</StandardPresentationRef>");

				// This difference is second minus first, the reverse of the subtraction used in
				// the filter above.
				string differenceAmount = string.Format(StringPool.GetString(356796) + DEV_CPT_Code + StringPool.GetString(356803), Convert.ToDouble(stUp[StringPool.GetString(356393)]) - Convert.ToDouble(stUp[StringPool.GetString(26513)]));
                files.AppendLine(StringPool.GetString(356806) + differenceAmount + StringPool.GetString(356827));

				// The raw column values are formatted with the same pattern as the difference.
				string firstAmount = string.Format(StringPool.GetString(356796) + DEV_CPT_Code + StringPool.GetString(356803), stUp[StringPool.GetString(26513)]);
                files.AppendLine(StringPool.GetString(356844) + firstAmount + StringPool.GetString(356867));

				string secondAmount = string.Format(StringPool.GetString(356796) + DEV_CPT_Code + StringPool.GetString(356803), stUp[StringPool.GetString(356393)]);
                files.AppendLine(StringPool.GetString(356886) + secondAmount + StringPool.GetString(356907));
                files.AppendLine("    </Account>");
                files.AppendLine("    ");
            }
        }
        files.AppendLine("  </GeneralLedgerAccounts>");
        files.AppendLine("</AccountingData>");

        Api.StrToFile(files.ToString(), filePut);
        // The offer to open the file only appears if the file exists after writing.
        if (File.Exists(filePut))
        {
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Ouvrir ce fichier maintenant ?", "Open this file now ?", "Diese Datei jetzt öffnen ?"))) try
            {
                // Any failure to start the file is shown in a stop dialog rather than thrown to
                // the caller.
                System.Diagnostics.Process.Start(filePut);
            }
            catch (System.Exception ex)
            {
                Dialogs.Stop(ex.Message);
            }
        }
    }
}
}
