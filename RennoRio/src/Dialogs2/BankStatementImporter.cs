/*
 * Reads bank statement files from every folder named in the balPercorso column of _omsoccorsi and
 * appends their contents to three tables of the same DataSet: one row per accepted file in
 * _omsoccorsidet, account rows in _omsoccorsicon and movement rows in _omsoccorsimov.
 * ImportRecordFiles reads fixed-width files that start with a 128-character header, and
 * ImportTextFiles reads tagged text files located by a <BS_CTATRASP marker; both open every file
 * in each folder and skip those whose header does not match. Within a file, lines that open an
 * account or a movement add a row, and later lines write into the most recently added row, so line
 * order decides which row receives each value. The private helpers parse two date layouts with a
 * year-1900 fallback, resolve account codes through lookups and cut values out of tagged text.
 */
namespace Dialogs2 {
    using RennoRio;
    using System.IO;
    using System.Data;
    using MercatorApi;
    using System.Text;
    using RennoRio.Validators;
    using MercatorHtml;
    using System;
    using System.Globalization;
    using System.Linq;
    using MercatorController;
    using Globals = RennoRio.Globals;
    
    
    /// <summary>
    /// Holds no state of its own; its methods work only on the DataSet passed in, on lookups
    /// through xFunctions and Api, and on RennoRio.Globals.ParamsMap.
    /// </summary>
    internal static class BankStatementImporter {
        
        /// <summary>
        /// Appends to the three statement tables without clearing them, so every row added here
        /// carries the file's full path in foiEspo. Files whose header version is below 2 pass all
        /// the header checks but add no rows.
        /// </summary>
        internal static void ImportRecordFiles(DataSet dataSet) {
            foreach (DataRow pathRow in dataSet.Tables["_omsoccorsi"].Rows) {
                string folder = Api.AddBS(pathRow["balPercorso"].ToString());
                // Each _omsoccorsi row names one folder; a folder that does not exist is passed
                // over without error.
                if (Directory.Exists(folder)) {
                    DirectoryInfo directory = new DirectoryInfo(folder);
                    // Every file is opened whatever its extension; only the header checks below
                    // decide whether it is a statement.
                    FileInfo[] files = directory.GetFiles("*.*");
                    foreach (FileInfo file in files) {
                        // The encoding is chosen per file: UTF-8 when Api.IsFileUtf8 reports it,
                        // otherwise the system default code page.
                        string[] lines = System.IO.File.ReadAllLines(file.FullName, (Api.IsFileUtf8(file.FullName) ? Encoding.UTF8 : Encoding.Default));
                        // A statement needs the header and at least one record, so files with
                        // fewer than two lines are skipped.
                        if ((lines.Length < 2)) {
                            continue;
                        }
                        // The header must be exactly 128 characters, because the fixed offsets
                        // below reach up to characters 125 to 127 for the version.
                        if ((lines[0].Length != 128)) {
                            continue;
                        }
                        if (!(lines[0].StartsWith("IT-BANINF"))) {
                            continue;
                        }
                        // Characters 14 and 15 of the header must both be spaces, otherwise the
                        // file is rejected.
                        if ((lines[0].Substring(14, 2) != "  ")) {
                            continue;
                        }
                        else {
                            // The statement date sits at header characters 5 to 10 as ddMMyy; a
                            // date that does not parse skips the whole file instead of taking the
                            // year-1900 fallback that ParseShortDate gives to record dates.
                            DateTime statementDate;
                            try {
                                string dateText = lines[0].Substring(5, 2) + "/" + lines[0].Substring(7, 2) + "/" + lines[0].Substring(9, 2);
                                statementDate = DateTime.ParseExact(dateText, "dd/MM/yy", DateTimeFormatInfo.InvariantInfo);
                            }
                            catch  {
                                continue;
                            }
                            // The last three header characters hold the layout version; only 2 or
                            // higher produces rows.
                            int version = Api.ValSafeInt(lines[0].Substring(125, 3));
                            if ((2 <= version)) {
                                // One detail row per accepted file, identified by the full path in
                                // foiEspo, which the account and movement rows of the same file
                                // store as well.
                                DataRow detailRow = dataSet.Tables["_omsoccorsidet"].NewRow();
                                Api.DataRowResetContent(detailRow);
                                detailRow["foiEspo"] = file.FullName;
                                detailRow["balData"] = statementDate;
                                // Header characters 34 to 59, 60 to 70 and 71 to 81 are copied as
                                // fixed-width text, padding included; trailing spaces are only
                                // removed by TrimEndDataSet at the end.
                                detailRow["balCabNum"] = lines[0].Substring(34, 26);
                                detailRow["balCCNumDesc"] = lines[0].Substring(60, 11);
                                detailRow["balCCNum"] = lines[0].Substring(71, 11);
                                detailRow["balEurVersCont"] = version;
                                dataSet.Tables["_omsoccorsidet"].Rows.Add(detailRow);
                                // These three counters are reset for each file and deal with the
                                // 10000th movement of that file, where row numbers may no longer
                                // fit in four digits.
                                int movementCount = 0;
                                int offset = 0;
                                int movementBase = 0;
                                // The header line is visited again here, but starting with
                                // IT-BANINF it matches none of the prefixes below and adds
                                // nothing.
                                foreach (string line in lines) {
                                    // A line starting with '-' opens an account; later 30 and 70
                                    // lines write to the latest row of _omsoccorsicon, so they
                                    // belong to the '-' line that precedes them.
                                    if (line.StartsWith("-")) {
                                        DataRow accountRow = dataSet.Tables["_omsoccorsicon"].NewRow();
                                        Api.DataRowResetContent(accountRow);
                                        accountRow["foiEspo"] = file.FullName;
                                        // The account row number is the three characters at 2 to
                                        // 4.
                                        accountRow["balRigNum"] = Api.ValSafeInt(line.Substring(2, 3));
                                        bool isIban = false;
                                        // Three account layouts: an IBAN at 5 to 38 when character
                                        // 1 is 2 or more and characters 5 and 6 are not numeric; a
                                        // bank code plus account at 9 to 20 when character 1 is 2
                                        // or more and character 17 is not blank; otherwise the
                                        // layout at 5 to 16, which also supplies a movement
                                        // reference at 17 to 26.
                                        if (((2 <= version) 
                                                    && (!Api.IsNumeric(line.Substring(5, 2)) 
                                                    && (Api.ValSafeInt(line.Substring(1, 1)) >= 2)))) {
                                            if ((line.Substring(5, 2) == "IT")) {
                                                // Italian IBANs are converted through
                                                // xFunctions.xIbanToBban; any other IBAN is stored
                                                // as read, with trailing spaces removed.
                                                accountRow["banContoBanca"] = xFunctions.xIbanToBban(line.Substring(5, 34).TrimEnd(), true);
                                            }
                                            else {
                                                accountRow["banContoBanca"] = line.Substring(5, 34).TrimEnd();
                                            }
                                            isIban = true;
                                        }
                                        else if (((2 <= version) 
                                                    && (Api.ValSafeInt(line.Substring(1, 1)) >= 2) 
                                                    && (line.Substring(17, 1).Trim() != ""))) {
                                            // Joins the 3, 7 and 2 characters found at 9, 12 and
                                            // 19 as 'xxx-xxxxxxx-xx'.
                                            accountRow["banContoBanca"] = ((((line.Substring(9, 3) + "-") 
                                                        + (line.Substring(12, 7) + ("-" + line.Substring(19, 2))))));
                                        }
                                        else {
                                            // Same 'xxx-xxxxxxx-xx' shape, taken from characters
                                            // 5, 8 and 15.
                                            accountRow["banContoBanca"] = ((((line.Substring(5, 3) + "-") 
                                                        + (line.Substring(8, 7) + ("-" + line.Substring(15, 2))))));
                                            accountRow["balRifMovFString"] = line.Substring(17, 10);
                                        }
                                        // In the IBAN layout characters 27 to 41 overlap the
                                        // 34-character IBAN field, so balDescListino keeps the
                                        // value given by DataRowResetContent.
                                        if (!(isIban)) {
                                            accountRow["balDescListino"] = line.Substring(27, 15).Trim();
                                        }
                                        // Sign at character 42 and 15 digits at 43 with three
                                        // implied decimals: '-' followed by '000000000123450'
                                        // gives 123450 / 1000 = -123.45.
                                        accountRow["balImporto"] = ((decimal)(((((line.Substring(42, 1) == "-")) 
                                                                ? -1 : 1)) * ((Api.ValSafeDecimal(line.Substring(43, 15)) / new decimal(1000)))));
                                        // Date at 58 to 63 as ddMMyy; an unreadable date becomes
                                        // the year-1900 value from ParseShortDate.
                                        accountRow["banData"] = ParseShortDate((((line.Substring(58, 2) + ("/" + line.Substring(60, 2))) 
                                                            + ("/" + line.Substring(62, 2)))));
                                        accountRow["balCCNum"] = line.Substring(64, 26);
                                        accountRow["banDescCli"] = line.Substring(90, 35);
                                        // The fields up to here reach character 127, so every
                                        // account line is expected to be at least 128 characters
                                        // long.
                                        accountRow["banVersCont"] = Api.ValSafeInt(line.Substring(125, 3));
                                        // When AnagConti has an entry keyed by the account plus
                                        // '/' plus the description, that suffixed form replaces
                                        // the plain account code; otherwise the code stays as
                                        // built above.
                                        if ((accountRow["balDescListino"].ToString() != "")) {
                                            if ((xFunctions.xLookUpString("AnagConti", "auto", accountRow["banContoBanca"].ToString().TrimEnd() 
                                                                + ("/" + accountRow["balDescListino"].ToString()), "auto").TrimEnd() != "")) {
                                                accountRow["banContoBanca"] = ((((accountRow["banContoBanca"].ToString().TrimEnd() + "/") 
                                                            + accountRow["balDescListino"].ToString().TrimEnd())));
                                            }
                                        }
                                        // Characters 18 to 20 are used as a bank code. When it
                                        // differs from ParamsMap["ChiaviDitteDefault"] and
                                        // _AnagMasterDitteBanche gives it a country, '/' plus the
                                        // code is appended if AnagConti has that combined key.
                                        // Because this lookup starts from the value already
                                        // updated above, both suffixes can apply, giving
                                        // account/description/code.
                                        string bankCode = line.Substring(18, 3).TrimEnd();
                                        if ((object.Equals(bankCode, Globals.ParamsMap["ChiaviDitteDefault"]) == false)) {
                                            string country = xFunctions.xLookUpString("_AnagMasterDitteBanche", "BanPaese", bankCode, "_None").TrimEnd();
                                            if ((country != "")) {
                                                if ((xFunctions.xLookUpString("AnagConti", "auto", accountRow["banContoBanca"].ToString().TrimEnd() 
                                                                + ("/" + bankCode), "auto", "#" + country + "#").TrimEnd() != "")) {
                                                    accountRow["banContoBanca"] = ((((accountRow["banContoBanca"].ToString().TrimEnd() + "/") 
                                                                + bankCode)));
                                                }
                                            }
                                        }
                                        dataSet.Tables["_omsoccorsicon"].Rows.Add(accountRow);
                                    }
                                    else if (line.StartsWith("30")) {
                                        // On the 10000th movement a row number field of '9999'
                                        // sets offset to 1, which shifts every later field of this
                                        // and the following 30, 51 to 54 and 70 lines one
                                        // character right, since row numbers are then read as five
                                        // digits. Otherwise movementBase becomes 10000 and is
                                        // added to the four-digit number, so a field of '0000'
                                        // gives 10000. The test runs only once per file.
                                        movementCount = (movementCount + 1);
                                        if ((movementCount == 10000)) {
                                            if ((line.Substring(2, 4) == "9999")) {
                                                offset = 1;
                                            }
                                            else {
                                                movementBase = movementCount;
                                            }
                                        }
                                        DataRow movementRow = dataSet.Tables["_omsoccorsimov"].NewRow();
                                        Api.DataRowResetContent(movementRow);
                                        // The account code is copied from the latest row in
                                        // _omsoccorsicon, a table that also holds rows from
                                        // earlier files, so the movement takes the account of the
                                        // nearest preceding '-' line.
                                        movementRow["banContoBanca"] = dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)]["banContoBanca"];
                                        movementRow["foiEspo"] = file.FullName;
                                        // Row number is movementBase plus four digits, or five
                                        // once offset is 1.
                                        movementRow["balRigNum"] = ((movementBase + Api.ValSafeInt(line.Substring(2, (4 + offset)))));
                                        movementRow["balFlussoNum"] = Api.ValSafeInt(line.Substring((6 + offset), 4));
                                        movementRow["balRifMovFString"] = line.Substring((10 + offset), 13);
                                        movementRow["balDescListino"] = line.Substring((23 + offset), 8);
                                        // Same sign and 15-digit scheme as the account amount, at
                                        // 31 and 32, divided by 1000.
                                        movementRow["banAmount"] = ((decimal)(((((line.Substring((31 + offset), 1) == "-")) 
                                                                ? -1 : 1)) * ((Api.ValSafeDecimal(line.Substring((32 + offset), 15)) / new decimal(1000)))));
                                        movementRow["banValueData"] = ParseShortDate((((line.Substring((47 + offset), 2) + ("/" + line.Substring((49 + offset), 2))) 
                                                            + ("/" + line.Substring((51 + offset), 2)))));
                                        movementRow["balCodiceDitta"] = line.Substring((53 + offset), 8);
                                        // Character 61 is '-' both when balIsContabilizata starts
                                        // out true and when the rest of the line is examined as a
                                        // note.
                                        movementRow["balIsContabilizata"] = (line.Substring((61 + offset), 1) == "-");
                                        if ((line.Substring((61 + offset), 1) == "-")) {
                                            // The note begins at character 62; only notes that
                                            // start with '11+' and are at least 51 characters long
                                            // are turned into text.
                                            string note = line.Substring((62 + offset));
                                            StringBuilder noteText = new StringBuilder();
                                            if (note.StartsWith("11+")) {
                                                if ((51 <= note.Length)) {
                                                    // After '11+' is removed, the first character picks
                                                    // the label: '-' gives ES.PARZ, '0' gives SCAD.,
                                                    // anything else n. bol. Characters 1 to 6 follow,
                                                    // then the dates at 16 to 21 and 28 to 33 shown as
                                                    // dd/mm/yy, then the text at 35 to 49.
                                                    note = note.Substring(3);
                                                    noteText.Append("Pag.");
                                                    noteText.Append(((note.Substring(0, 1) == "-")) 
                                                                ? " <ES.PARZ>" : ((note.Substring(0, 1) == "0")) 
                                                                    ? " <SCAD.>" : " <n. bol.>");
                                                    noteText.Append((" <" 
                                                                    + note.Substring(1, 6)));
                                                    noteText.Append((" <EMESSO IL: " 
                                                                + (note.Substring(16, 2) 
                                                                + ("/" 
                                                                + (note.Substring(18, 2) 
                                                                + ("/" 
                                                                + note.Substring(20, 2)))))));
                                                    noteText.Append((" <PAGATO IL: " 
                                                                + (note.Substring(28, 2) 
                                                                + ("/" 
                                                                + (note.Substring(30, 2) 
                                                                + ("/" 
                                                                + note.Substring(32, 2)))))));
                                                    noteText.Append(("> " 
                                                                + note.Substring(35, 15).TrimEnd()));
                                                }
                                            }
                                            // A built note sets balIsContabilizata back to false,
                                            // so it stays true only for a '-' at character 61 with
                                            // no usable '11+' note.
                                            if ((0 < noteText.Length)) {
                                                movementRow["balIsContabilizata"] = false;
                                                // The NoteRigaOmsoc column is created on first use,
                                                // so _omsoccorsimov has it only once some call has
                                                // built at least one note.
                                                if ((dataSet.Tables["_omsoccorsimov"].Columns.Contains("NoteRigaOmsoc") == false)) {
                                                    dataSet.Tables["_omsoccorsimov"].Columns.Add("NoteRigaOmsoc", typeof(string));
                                                }
                                                movementRow["NoteRigaOmsoc"] = noteText.ToString();
                                            }
                                        }
                                        // The 53 characters from 62 are kept raw in
                                        // balCripticoDefault whether or not a note was built.
                                        movementRow["balCripticoDefault"] = line.Substring((62 + offset), 53);
                                        movementRow["_txpmtora"] = ParseShortDate((((line.Substring((115 + offset), 2) + ("/" + line.Substring((117 + offset), 2))) 
                                                                + ("/" + line.Substring((119 + offset), 2)))));
                                        // Characters 121 to 123 hold a three-digit number and 124
                                        // to 127 four single-digit values, each read with
                                        // ValSafeInt.
                                        movementRow["balCodiceABI"] = Api.ValSafeInt(line.Substring((121 + offset), 3));
                                        movementRow["_ctmpfcmp"] = Api.ValSafeInt(line.Substring((124 + offset), 1));
                                        movementRow["_ctmpfile"] = Api.ValSafeInt(line.Substring((125 + offset), 1));
                                        movementRow["_ctmpfble"] = Api.ValSafeInt(line.Substring((126 + offset), 1));
                                        movementRow["_ctmpvrsn"] = Api.ValSafeInt(line.Substring((127 + offset), 1));
                                        dataSet.Tables["_omsoccorsimov"].Rows.Add(movementRow);
                                    }
                                    else if (line.StartsWith("51")) {
                                        DataRow lastMovement = dataSet.Tables["_omsoccorsimov"].Rows[(dataSet.Tables["_omsoccorsimov"].Rows.Count - 1)];
                                        // Character ranges 10 to 62, 63 to 97 and 98 to 108 are
                                        // copied as fixed-width text.
                                        lastMovement["balCodiceDitta1"] = line.Substring((10 + offset), 53);
                                        lastMovement["_ctmpcoda"] = line.Substring((63 + offset), 35);
                                        lastMovement["balCodFiscale"] = line.Substring((98 + offset), 11);
                                    }
                                    else if (line.StartsWith("52")) {
                                        DataRow lastMovement = dataSet.Tables["_omsoccorsimov"].Rows[(dataSet.Tables["_omsoccorsimov"].Rows.Count - 1)];
                                        string iban = line.Substring((10 + offset), 34).TrimEnd();
                                        lastMovement["balIBANBancaClien"] = iban;
                                        // A 16-character value starting with IT is shown as
                                        // 'xxx-xxxxxxx-xx' from its characters 4 to 15. Otherwise,
                                        // when the first 12 characters pass
                                        // ControlValidator.HasValidCheckDigit, those 12 are shown
                                        // in the same shape; any other value stays as read.
                                        if ((iban.StartsWith("IT") 
                                                    && (iban.Length == 16))) {
                                            lastMovement["balIBANBancaClien"] = ((((iban.Substring(4, 3) + "-") 
                                                            + (iban.Substring(7, 7) + ("-" + iban.Substring(14, 2))))));
                                        }
                                        else if (((12 <= iban.Length) 
                                                    && ControlValidator.HasValidCheckDigit(iban.Substring(0, 12)))) {
                                            lastMovement["balIBANBancaClien"] = ((((iban.Substring(0, 3) + "-") 
                                                            + (iban.Substring(3, 7) + ("-" + iban.Substring(10, 2))))));
                                        }
                                        // Characters 47 to 72 and 82 to 124 are stored as read;
                                        // characters 44 to 46 and 73 to 81 are not used.
                                        lastMovement["balCabNum"] = line.Substring((47 + offset), 26);
                                        lastMovement["_ctmpbacs"] = line.Substring((82 + offset), 43);
                                    }
                                    else if (line.StartsWith("53")) {
                                        DataRow lastMovement = dataSet.Tables["_omsoccorsimov"].Rows[(dataSet.Tables["_omsoccorsimov"].Rows.Count - 1)];
                                        // A type 53 line contributes only the 73 characters
                                        // starting at 40.
                                        lastMovement["_ctmpfac"] = line.Substring((40 + offset), 73);
                                    }
                                    else if (line.StartsWith("54")) {
                                        DataRow lastMovement = dataSet.Tables["_omsoccorsimov"].Rows[(dataSet.Tables["_omsoccorsimov"].Rows.Count - 1)];
                                        // A type 54 line contributes the 105 characters starting
                                        // at 10.
                                        lastMovement["_ctmpminf"] = line.Substring((10 + offset), 105);
                                    }
                                    else if (line.StartsWith("70")) {
                                        DataRow lastAccount = dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)];
                                        lastAccount["balImpDaInc"] = ((decimal)(((((line.Substring((41 + offset), 1) == "-")) 
                                                                ? -1 : 1)) * ((Api.ValSafeDecimal(line.Substring((42 + offset), 15)) / new decimal(1000)))));
                                        lastAccount["_txpmtvra"] = ParseShortDate((((line.Substring((57 + offset), 2) + ("/" + line.Substring((59 + offset), 2))) 
                                                                + ("/" + line.Substring((61 + offset), 2)))));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Runs once after every folder has been read: trailing spaces are removed across the
            // DataSet, then _omsoccorsimov is passed to Api.DataTableSort with value date, causal
            // number and amount as keys.
            Api.TrimEndDataSet(dataSet);
            Api.DataTableSort(dataSet.Tables["_omsoccorsimov"], "banValueData,banCausaliNum,banAmount");
        }
        
        /// <summary>
        /// Parses a dd/MM/yy string with the invariant culture; any failure, blank fields included,
        /// returns the year-1900 value, which callers store unchanged.
        /// </summary>
        private static System.DateTime ParseShortDate(string value) {
            try {
                return System.DateTime.ParseExact(value, "dd/MM/yy", System.Globalization.DateTimeFormatInfo.InvariantInfo);
            }
            catch  {
                return new System.DateTime(1900, 1, 1);
            }
        }
        
        /// <summary>
        /// Reads each file twice: a first reader checks the header and adds the detail row, then a
        /// second reader starts again from the top to extract accounts and movements. Rows are
        /// appended to the existing tables, as in ImportRecordFiles.
        /// </summary>
        internal static void ImportTextFiles(DataSet dataSet) {
            foreach (DataRow pathRow in dataSet.Tables["_omsoccorsi"].Rows) {
                string folder = Api.AddBS(pathRow["balPercorso"].ToString());
                if (Directory.Exists(folder)) {
                    DirectoryInfo directory = new DirectoryInfo(folder);
                    FileInfo[] files = directory.GetFiles("*.*");
                    foreach (FileInfo file in files) {
                        using (StreamReader reader = new StreamReader(file.FullName)) {
                            // Moves to the first line that starts with <BS_CTATRASP; when the
                            // marker is missing or is on the last line the stream is at its end
                            // and the file is skipped.
                            string line = reader.ReadLine();
                            while ((!(reader.EndOfStream) 
                                        && !(line.StartsWith("<BS_CTATRASP"))))
 {
                                line = reader.ReadLine();
                            }
                            if (reader.EndOfStream) {
                                continue;
                            }
                            // The line right after the marker must start with BS_RIBA, otherwise
                            // the file is skipped.
                            line = reader.ReadLine();
                            if (!(line.StartsWith("BS_RIBA"))) {
                                continue;
                            }
                            // Files with a BS_CODDITTA line among the ten lines after BS_RIBA are
                            // left out; reaching end of file only makes the scan stop early.
                            bool hasCompanyCode = false;
                            for (int lineIndex = 1; (lineIndex <= 10); lineIndex++) {
                                line = reader.ReadLine();
                                if ((line != null)) {
                                    if (line.StartsWith("BS_CODDITTA")) {
                                        hasCompanyCode = true;
                                        break;
                                    }
                                }
                            }
                            if (hasCompanyCode) {
                                continue;
                            }
                            // The detail row starts with the year-1900 value as a placeholder
                            // date, which the first movement of the file replaces with its own
                            // value date.
                            DataRow detailRow = dataSet.Tables["_omsoccorsidet"].NewRow();
                            Api.DataRowResetContent(detailRow);
                            detailRow["foiEspo"] = file.FullName;
                            detailRow["balData"] = new DateTime(1900, 1, 1);
                            dataSet.Tables["_omsoccorsidet"].Rows.Add(detailRow);
                        }
                        // rowNumber counts movements inside the current BS_RIBA block, causalCode
                        // carries that block's three-character code to its movements, and
                        // pendingText is put in front of the next line read.
                        int rowNumber = 0;
                        string causalCode = "";
                        string pendingText = null;
                        using (StreamReader statementReader = new StreamReader(file.FullName)) {
                            string line;
                            while ((statementReader.EndOfStream == false)) {
                                line = statementReader.ReadLine();
                                if ((pendingText != null)) {
                                    line = (pendingText + line);
                                    pendingText = null;
                                }
                                // Lines whose first ten characters are blank are ignored.
                                if (!(Api.Left(line, 10).Trim() == "")) {
                                    if (line.StartsWith("<BS_CTATRASP")) {
                                        continue;
                                    }
                                    else if (line.StartsWith("BS_RIBA")) {
                                        // A BS_RIBA line starts an account and uses the two lines
                                        // after it, which are read here and do not go through the
                                        // branch tests.
                                        DataRow accountRow = dataSet.Tables["_omsoccorsicon"].NewRow();
                                        Api.DataRowResetContent(accountRow);
                                        accountRow["foiEspo"] = file.FullName;
                                        // The text after the first '/' is resolved to an account
                                        // code; with no '/' IndexOf gives -1 and the whole line is
                                        // used.
                                        accountRow["banContoBanca"] = ResolveBankAccount(line.Substring((line.IndexOf("/") + 1)));
                                        // The next line carries the row number: read from
                                        // character 5 when it starts with BS_PROGRS, otherwise
                                        // from character 4.
                                        line = statementReader.ReadLine();
                                        if (line.StartsWith("BS_PROGRS")) {
                                            accountRow["balRigNum"] = Api.ValSafeInt(line.Substring(5));
                                        }
                                        else {
                                            accountRow["balRigNum"] = Api.ValSafeInt(line.Substring(4));
                                        }
                                        // The third line holds the sign at 5, a yyMMdd date at 6
                                        // to 11, the causal code at 12 to 14 and a 15-character
                                        // amount at 15 with a decimal comma; the 15 appended
                                        // spaces let the fixed Substring calls run on a shorter
                                        // amount. Unlike the record format no division is applied,
                                        // so '-' with '1234,50' gives -1234.50.
                                        line = (statementReader.ReadLine() + Api.Space(15));
                                        accountRow["balImporto"] = ((decimal)(((((line.Substring(5, 1) == "-")) 
                                                                ? -1 : 1)) * Api.ValSafeDecimal(line.Substring(15, 15).Replace(",", "."))));
                                        accountRow["banData"] = ParseCompactDate(line.Substring(6, 6));
                                        causalCode = line.Substring(12, 3).TrimEnd();
                                        dataSet.Tables["_omsoccorsicon"].Rows.Add(accountRow);
                                        // Movements of the new account are numbered again from 1.
                                        rowNumber = 1;
                                    }
                                    else if (line.StartsWith("BS_DATORD")) {
                                        DataRow movementRow = dataSet.Tables["_omsoccorsimov"].NewRow();
                                        Api.DataRowResetContent(movementRow);
                                        movementRow["banContoBanca"] = dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)]["banContoBanca"];
                                        movementRow["foiEspo"] = file.FullName;
                                        movementRow["balRigNum"] = rowNumber;
                                        // The 13-character reference starts two characters after
                                        // where BS_RIFPERD begins; without that text IndexOf gives
                                        // -1 and the reference starts at character 1.
                                        movementRow["balRifMovFString"] = Api.Left(line.Substring((line.IndexOf("BS_RIFPERD") + 2)), 13);
                                        int amountStart;
                                        // A '+' or '-' at 14 puts the amount start at 15,
                                        // otherwise at 11; the sign is read from the character
                                        // just before that start. If the character at the start is
                                        // not numeric, the digits begin one further on. Example:
                                        // '+' at 14 and a space at 15 give sign '+' and digits
                                        // from 16.
                                        if (((line.Substring(14, 1) == "-") 
                                                    || (line.Substring(14, 1) == "+"))) {
                                            amountStart = 15;
                                        }
                                        else {
                                            amountStart = 11;
                                        }
                                        int signWidth = 2;
                                        if (Api.IsNumeric(line.Substring(amountStart, 1))) {
                                            signWidth = 1;
                                        }
                                        movementRow["banAmount"] = ((decimal)(((((line.Substring((amountStart - 1), 1) == "-")) 
                                                                ? -1 : 1)) * Api.ValSafeDecimal(line.Substring((amountStart 
                                                                        + (signWidth - 1)), 15).Replace(",", "."))));
                                        // The value date is read from characters 4 to 9 as yyMMdd.
                                        movementRow["banValueData"] = ParseCompactDate(line.Substring(4, 6));
                                        // The tags follow on later lines: the next line is read
                                        // and then extended one character at a time, line breaks
                                        // included, until it ends with /BS_PALOIG or the stream
                                        // runs out.
                                        line = statementReader.ReadLine();
                                        while (!(line.EndsWith("/BS_PALOIG"))) {
                                            int nextChar = statementReader.Read();
                                            if ((nextChar >= 0)) {
                                                line = (line + Api.Chr(nextChar));
                                            }
                                            else {
                                                break;
                                            }
                                        }
                                        // The marker is placed in front of the next line read, so
                                        // the rest of the physical line after the marker begins
                                        // with '/' and matches no branch.
                                        pendingText = "/BS_PALOIG";
                                        // Drops the last two characters and removes the BS_CAUSALE
                                        // tag text before the tag values are cut out.
                                        line = Api.Left(line, (line.Length - 2)).Replace(("PALOIG> <BS_CAUSALE"), "").Replace(("BS_CAUSALE"), "");
                                        movementRow["balCripticoDefault"] = ExtractTagValue(line, "60");
                                        movementRow["balCodiceDitta1"] = ExtractTagValue(line, "BS_CODDITTA");
                                        movementRow["_ctmpbacs"] = ExtractTagValue(line, "BS_TXTAV");
                                        movementRow["_ctmpfac"] = ExtractTagValue(line, "BS_CODCOMM");
                                        // _txpmtora repeats the value date of the BS_DATORD line.
                                        movementRow["_txpmtora"] = movementRow["banValueData"];
                                        // While the file's detail row still holds the year-1900
                                        // placeholder, this movement's date replaces it; a
                                        // movement whose date failed to parse carries the same
                                        // value and leaves the placeholder for the next one.
                                        if ((System.Convert.ToDateTime(dataSet.Tables["_omsoccorsidet"].Rows[(dataSet.Tables["_omsoccorsidet"].Rows.Count - 1)]["balData"]) == new DateTime(1900, 1, 1))) {
                                            dataSet.Tables["_omsoccorsidet"].Rows[(dataSet.Tables["_omsoccorsidet"].Rows.Count - 1)]["balData"] = movementRow["_txpmtora"];
                                        }
                                        // balCodiceABI receives the row number read for the
                                        // current BS_RIBA block.
                                        movementRow["balCodiceABI"] = dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)]["balRigNum"];
                                        movementRow["banCausaliNum"] = causalCode;
                                        movementRow["banImpDocum"] = movementRow["banAmount"];
                                        movementRow["balCabNum"] = ExtractTagValue(line, "BS_CRO");
                                        movementRow["_ctmpcdsa"] = ExtractTagValue(line, "BS_CODSIA");
                                        dataSet.Tables["_omsoccorsimov"].Rows.Add(movementRow);
                                        rowNumber = (rowNumber + 1);
                                        // Text between BS_IMPUTI1 and BS_IMPUTI2 is read as an
                                        // extra amount. When it is not zero, two copies of the
                                        // movement are added: flow 1 with the amount plus the
                                        // extra, and flow 2 with the negated extra, both with
                                        // banImpDocum set to the gross figure. For a movement of
                                        // 100 and an extra of 5 the three rows hold 100, 105 and
                                        // -5.
                                        decimal extraAmount = Api.ValSafeDecimal(Api.StrExtract(line, "BS_IMPUTI1", "BS_IMPUTI2").Replace(",", ".").Trim());
                                        if ((extraAmount != new decimal(0))) {
                                            DataRow grossRow = dataSet.Tables["_omsoccorsimov"].NewRow();
                                            Api.DataRowMerge(grossRow, movementRow);
                                            grossRow["balFlussoNum"] = 1;
                                            grossRow["banAmount"] = (System.Convert.ToDecimal(grossRow["banAmount"]) + extraAmount);
                                            grossRow["banImpDocum"] = grossRow["banAmount"];
                                            dataSet.Tables["_omsoccorsimov"].Rows.Add(grossRow);
                                            DataRow offsetRow = dataSet.Tables["_omsoccorsimov"].NewRow();
                                            Api.DataRowMerge(offsetRow, movementRow);
                                            offsetRow["balFlussoNum"] = 2;
                                            offsetRow["banAmount"] = (-extraAmount);
                                            offsetRow["banImpDocum"] = grossRow["banAmount"];
                                            // The offset row is marked with balRigCod 1 and the
                                            // causal code held in ParamsMap["CodiceVBiffa"].
                                            offsetRow["balRigCod"] = 1;
                                            offsetRow["balRifMovFCha"] = RennoRio.Globals.ParamsMap["CodiceVBiffa"];
                                            // The name looked up in _CauCont is cut to the
                                            // MaxLength of the banDescCli column.
                                            offsetRow["banDescCli"] = Api.Left(xFunctions.xNom("_CauCont", RennoRio.Globals.ParamsMap["CodiceVBiffa"]), dataSet.Tables["_omsoccorsimov"].Columns["banDescCli"].MaxLength);
                                            dataSet.Tables["_omsoccorsimov"].Rows.Add(offsetRow);
                                        }
                                    }
                                    else if (line.StartsWith("BONIF")) {
                                        line = (line + Api.Space(15));
                                        dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)]["balImpDaInc"] = ((decimal)(((((line.Substring(5, 1) == "-")) 
                                                        ? -1 : 1)) * Api.ValSafeDecimal(line.Substring(15, 15).Replace(",", "."))));
                                        dataSet.Tables["_omsoccorsicon"].Rows[(dataSet.Tables["_omsoccorsicon"].Rows.Count - 1)]["_txpmtvra"] = ParseCompactDate(line.Substring(6, 6));
                                        // Lines are then read and dropped until one ends with the
                                        // ESPOSIZ marker or the stream ends; setting that marker
                                        // as pendingText makes the line read next start with it,
                                        // so that line matches no branch.
                                        while ((!(statementReader.EndOfStream) 
                                                    && !(statementReader.ReadLine().EndsWith("ESPOSIZ> <BS_ESPOSIZR> <BS_ESPOSIZ"))))
 {
                                            int nextChar = statementReader.Read();
                                            if ((nextChar >= 0)) {
                                                line = (line + Api.Chr(nextChar));
                                            }
                                        }
                                        pendingText = "ESPOSIZ> <BS_ESPOSIZR> <BS_ESPOSIZ";
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // After all files, trailing spaces are trimmed and ParamsMap["ABIBANCA"] is set to IT,
            // even when no file was imported.
            Api.TrimEndDataSet(dataSet);
            RennoRio.Globals.ParamsMap["ABIBANCA"] = "IT";
        }
        
        /// <summary>
        /// Trims the code and, when its fourth character is 'T', drops the first four characters,
        /// so at least four characters are expected after trimming. It then tries AnagConti and
        /// falls back to the banContoBanca of the first _AnagVarieBanche row at level 3 with that
        /// code, returning an empty string when neither lookup finds it.
        /// </summary>
        private static string ResolveBankAccount(string value) {
            value = value.Trim();
            if ((value.Substring(3, 1) == "T")) {
                value = value.Substring(4);
            }
            string account = xFunctions.xLookUpString("AnagConti", "auto", value, "auto").TrimEnd();
            if ((account != "")) {
                return account;
            }
            string query = "SELECT * FROM _AnagVarieBanche WHERE BanLivello=3 AND BanCodice=@BanCodice;";
            // The code goes in as a Char parameter instead of being placed in the SQL text.
            DataSet result = Api.Zselect(RennoRio.Globals.RepDataValue, query, new MercatorApi.MercatorSqlParam("@BanCodice", value, System.Data.SqlDbType.Char));
            if (((result == null) 
                        || (result.Tables[0].Rows.Count == 0))) {
                return "";
            }
            return result.Tables[0].Rows[0]["banContoBanca"].ToString().TrimEnd();
        }
        
        /// <summary>
        /// Reads six characters as a two-digit year, month and day and adds 2000 to the year, so a
        /// year field of 99 gives 2099. Any parse or range failure returns the year-1900 value that
        /// ImportTextFiles treats as an unset date.
        /// </summary>
        private static System.DateTime ParseCompactDate(string value) {
            try {
                return new System.DateTime((2000 + int.Parse(Api.Left(value, 2).Trim())), int.Parse(value.Substring(2, 2).Trim()), int.Parse(Api.Right(value, 2).Trim()));
            }
            catch  {
                return new System.DateTime(1900, 1, 1);
            }
        }
        
        /// <summary>
        /// Returns an empty string when the tag is absent. Otherwise the value starts three
        /// characters past the first occurrence of the tag, whatever the tag's length, and ends
        /// before the next '&lt;/', or runs to the end of the text. For tag 60 in
        /// 'x60&gt;abc&lt;/60&gt;' the value starts at index 4 and the result is 'abc'.
        /// </summary>
        private static string ExtractTagValue(string text, string tag) {
            if ((text.Contains(tag) == false)) {
                return "";
            }
            text = text.Substring((text.IndexOf(tag) + 3));
            int end = text.IndexOf("</");
            if ((end == -1)) {
                return text;
            }
            return Api.Left(text, end);
        }
    }
}
