/*
 * Writes fixed-layout bank transfer text files from virementTable, one per company, bank and date
 * the user picks. A first pass builds each target path from the company's row in
 * bankDataSet.Tables[1] and stops before anything is written if one path would serve two companies
 * or dates. The picked combinations then turn their matching rows into a header, one record block
 * per transfer and a trailer with count and total. The text and the transfer IDs are passed to
 * CreateXmlFile.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Validators;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// The conflict check must cover every row first, so a clash aborts the run before any file
        /// is created.
        /// </summary>
        private void BuildFlatTransferFiles()
        {
            // Check
            Dictionary<string, string> dicIdentConditions = new Dictionary<string, string>();
            // Keys are upper-cased file paths and values are company id, "_" and short date. A
            // path seen again with the same value is accepted, so several transfers can share one
            // file.
            foreach (DataRow row in virementTable.Rows)
            {
                var date = Convert.ToDateTime(row[Convert_VirementSepa.TbVirementFile.Date]);
                // Only the first settings row of the company is used, here and below; a company
                // without one is skipped silently.
                var rowsBank = bankDataSet.Tables[1].Select(string.Format("soc = '{0}'", Api.UnquoteSql(row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString())));
                if (rowsBank.Length > 0)
                {
                    // For example, outputpath out\, bank id 001 and ext txt give out\001.txt, so
                    // two companies or two dates using bank 001 with these settings collide.
                    var ident = rowsBank[0]["outputpath"].ToString() + row[Convert_VirementSepa.TbVirementFile.BankId].ToString() + "." +
                                rowsBank[0]["ext"].ToString();
                    // Upper-casing makes the path comparison case-insensitive.
                    if (!dicIdentConditions.ContainsKey(ident.ToUpper()))
                    {
                        dicIdentConditions.Add(ident.ToUpper(), row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString() + "_" + date.ToShortDateString());
                    }
                    else if (dicIdentConditions[ident.ToUpper()] !=
                             row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString() + "_" + date.ToShortDateString())
                    {
                        // %1 in the message for the current language is replaced by the
                        // conflicting path.
                        Dialogs.Stop(
                            _Divers.Iif_langue(Globals.Langue,
                                @"Mauvaise gestion du fichier virement bancaire : la banque %1 ne peut pas être utilisée pour plusieurs sociétés ou plusieurs opérations le même jour.
Veuillez saisir plusieurs numéro d'identification externe utilisateur.",
                                @"Error in the bank virement file management : the bank %1 can not be used to manage several companies or several operation in the same day.
Thank you to insert several user acryonyms.",
                                @"Error no italian F231").Replace("%1", ident),
                            this);
                        // This return comes before Progress.ProgressCreate, so no progress window
                        // is open yet.
                        return;
                    }
                }
            }
            //
            Progress.ProgressCreate(virementTable.Rows.Count);
            // ToTable(true, ...) keeps distinct company, bank and date triples, so the dialog
            // offers one line per future file rather than one per transfer.
            var sort = new DataView(virementTable);
            var tbVirementAchats = IbanSelectDialog.ShowIbanSelection(sort.ToTable(true,
                Convert_VirementSepa.TbVirementFile.CompanyId, Convert_VirementSepa.TbVirementFile.BankId, Convert_VirementSepa.TbVirementFile.Date), this);
            // A null table means the dialog returned no selection and nothing is written.
            if (tbVirementAchats == null) return;
            foreach (DataRow row in tbVirementAchats.Rows)
            {
                if (System.Convert.ToBoolean(row[Convert_VirementSepa.TbVirementFile.Selected])) //virement approuvé
                {
                    //empeche les fichiers à 0
                    var rowsBank = bankDataSet.Tables[1].Select(string.Format("soc = '{0}'", Api.UnquoteSql(row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString())));
                    // Without a settings row there is no output path, so the combination is
                    // skipped.
                    if (rowsBank.Length == 0) continue;
                    //
                    var fileNameToSave = Api.AddBS(rowsBank[0]["outputpath"].ToString()) + row[Convert_VirementSepa.TbVirementFile.BankId].ToString() + @"." +
                                         rowsBank[0]["ext"].ToString();
                    //contrôle si le fichier à déjà été crée
                    if (File.Exists(fileNameToSave))
                    {
                        // An existing file is never overwritten; the user is told and the next
                        // combination is processed.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "XML de virement bancaire existant : ", "Bank virement XML existing : ", "Bank virement XML existing : ") + fileNameToSave + @".", this);
                        continue;
                    }
                    var date = Convert.ToDateTime(row[Convert_VirementSepa.TbVirementFile.Date]);
                    // Gets this combination's transfers back from virementTable; Api.UnquoteSql
                    // and Api.DateTimeSelectString shape the values for the filter syntax.
                    var currentRows = virementTable.Select(string.Format(
                        Convert_VirementSepa.TbVirementFile.CompanyId + " = '{0}' AND " +
                        Convert_VirementSepa.TbVirementFile.BankId + " = '{1}' AND " +
                        Convert_VirementSepa.TbVirementFile.Date + " = {2}",
                        Api.UnquoteSql(row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString()),
                        Api.UnquoteSql(row[Convert_VirementSepa.TbVirementFile.BankId].ToString()),
                        Api.DateTimeSelectString(date)));
                    if (currentRows.Length == 0)
                        continue;
                    var rowBanque = rowsBank[0];
                    var sbBankXML = new System.Text.StringBuilder();
                    sbBankXML.AppendLine(rowBanque["ident"].ToString());
                    sbBankXML.AppendLine(rowBanque["fiscalid"].ToString());
                    // The header holds the ident and fiscalid lines, then the run date as
                    // two-digit day, month and year with invariant digits.
                    sbBankXML.AppendLine("                                    " + date.ToString("ddMMyy", DateTimeFormatInfo.InvariantInfo));
                    var listCorrespondingBV = new Dictionary<string, string>();
                    // i is the 1-based record number inside this file; Totalvalue sums the amounts
                    // for the trailer.
                    int i = 1;
                    double Totalvalue = 0;
                    foreach (DataRow currentRow in currentRows)
                    {
                        Progress.ProgressIncrement(1);
                        // The bank id comes from the selected combination, which equals the
                        // current row's through the filter. The sequence is padded to five digits,
                        // e.g. 7 becomes 00007.
                        sbBankXML.AppendLine("                61100   " + row[Convert_VirementSepa.TbVirementFile.BankId].ToString() + "   " + i.ToString().PadLeft(5, '0'));
                        // The TB_GLT002_FILE value is padded to three characters. The formatted
                        // amount is padded left to 15 and stripped of commas and dots, so the
                        // field carries no decimal separator.
                        sbBankXML.AppendLine("                                " + currentRow[MercatorDb.DbSchemaGen.TB_GLT002_FILE].ToString().PadRight(3) + Api.Transform(Convert.ToDouble(currentRow["montantTxt"]), "0000000000,00").PadLeft(15).Replace(",", "").Replace(".", ""));
                        // These ordering lines come from the bank settings row, not the transfer.
                        // Empty values add no line, so record blocks vary in length.
                        sbBankXML.AppendLine("                       " + rowBanque[Convert_VirementSepa.TbVirementFile.CompanyId].ToString().Replace(" ", ""));
                        if (rowBanque[MercatorDb.DbSchemaGen.TB_GLT002_NAM3].ToString() != "")
                        {
                            sbBankXML.AppendLine(rowBanque[MercatorDb.DbSchemaGen.TB_GLT002_NAM3].ToString());
                        }
                        if (rowBanque["cra"].ToString() != "")
                            sbBankXML.AppendLine(rowBanque["cra"].ToString());
                        if ((rowBanque[MercatorDb.DbSchemaGen.TB_GLT002_COD].ToString() + @" " + rowBanque["vil"].ToString()).Trim() != "")
                        {
                            sbBankXML.AppendLine((rowBanque[MercatorDb.DbSchemaGen.TB_GLT002_COD].ToString() + @" " + rowBanque["vil"].ToString()).Trim());
                        }
                        // Contrôle du format du numéro de compte
                        string BBAN = Convert.ToBoolean(currentRow["bv_convert_if_iban"]) ? currentRow["bv_BBAN"].ToString() : currentRow["bban"].ToString();
                        // The converted form is used only when bv_convert_if_iban is set and
                        // ControlValidator.HasValidCheckDigit accepts the value; otherwise the
                        // value read from bv_BBAN or bban stays as is.
                        if (Convert.ToBoolean(currentRow["bv_convert_if_iban"]) && ControlValidator.HasValidCheckDigit(BBAN))
                        {
                            // After conversion the value reads IBAN, a slash, then the xBicBe
                            // result, which the split below relies on.
                            BBAN = xFunctions.xIbanFromBban(BBAN) + "/" + xFunctions.xBicBe(BBAN);
                        }
                        //
                        string strBankCountryCode, strBankIdent;
                        // Text before the first slash becomes the account line and text after it
                        // the line above it; after conversion that text is the xBicBe result,
                        // whatever the variable name says.
                        if (BBAN.StartsWith("BE"))
                        {
                            // IndexOf > 0 needs a slash after at least one character; a BE value
                            // without one keeps the whole value minus spaces and gets no extra
                            // line.
                            if (BBAN.IndexOf("/") > 0)
                            {
                                strBankCountryCode = BBAN.Substring(BBAN.IndexOf("/") + 1);
                                strBankIdent = Api.Left(BBAN, BBAN.IndexOf("/")).Replace("/", "").Replace(" ", "");
                            }
                            else
                            {
                                strBankCountryCode = "";
                                strBankIdent = BBAN.Replace(" ", "");
                            }
                        }
                        else
                        {
                            strBankCountryCode = BBAN.Substring(BBAN.IndexOf("/") + 1);
                            strBankIdent = Api.Left(BBAN, BBAN.IndexOf("/")).Replace("/", "").Replace(" ", "");
                        }

                        // Empty text after the slash, e.g. a value ending in "/", writes no line.
                        if (strBankCountryCode != "")
                            sbBankXML.AppendLine("                                " + strBankCountryCode);
                        sbBankXML.AppendLine("                                " + strBankIdent);
                        if (currentRow["dnom"].ToString() != "")
                            sbBankXML.AppendLine(currentRow["dnom"].ToString());
                        if (currentRow["dpm"].ToString() != "")
                            sbBankXML.AppendLine(currentRow["dpm"].ToString());
                        if ((currentRow["dpt"].ToString() + " " + currentRow["dpst"].ToString()).Trim() != "")
                        {
                            sbBankXML.AppendLine((currentRow["dpt"].ToString() + " " + currentRow["dpst"].ToString()).Trim());
                        }
                        // The adr1 line is always written, even when empty; address lines are cut
                        // to 35 characters.
                        sbBankXML.AppendLine("                                " + Api.Left(currentRow["adr1"].ToString(), 35));
                        if (currentRow["adr2"].ToString() != "")
                            sbBankXML.AppendLine(Api.Left(currentRow["adr2"].ToString(), 35));
                        if (currentRow["ccbc"].ToString() != "")
                            sbBankXML.AppendLine(Api.Left(currentRow["ccbc"].ToString(), 35));
                        if (currentRow["ccpo"].ToString() != "")
                            sbBankXML.AppendLine(Api.Left(currentRow["ccpo"].ToString(), 35));
                        // For non-BE accounts, an rpt that is neither "0" nor blank adds a line
                        // starting with the account's first two characters.
                        if (!BBAN.StartsWith("BE"))
                        {
                            if (currentRow["rpt"].ToString() != "0")
                            {
                                if (currentRow["rpt"].ToString().TrimEnd() != "")
                                    sbBankXML.AppendLine("                                " + Api.Left(BBAN, 2) + " " + currentRow["rpt"].ToString());
                            }
                        }

                        // The currency, padded to three characters, closes each record block.
                        sbBankXML.AppendLine("                                " + currentRow["devisetxt"].ToString().PadRight(3));
                        i++;
                        Totalvalue += Convert.ToDouble(currentRow["montantTxt"]);
                        // Dictionary.Add throws ArgumentException if one GTL001_001_ID appears
                        // twice in a file, which ends the run.
                        listCorrespondingBV.Add(currentRow["GTL001_001_ID"].ToString(), "");
                    }
                    // i was advanced past the last record, so it is decremented to the count:
                    // three transfers leave i at 4, and the trailer reads 00003.
                    i--;
                    sbBankXML.AppendLine("57003   " + i.ToString().PadLeft(5, '0'));
                    // The total is formatted like the single amounts but padded left to 17.
                    sbBankXML.AppendLine("                 " + Api.Transform(Totalvalue, "0000000000,00").PadLeft(17).Replace(",", "").Replace(".", ""));
                    // The transfer IDs go as dictionary keys with empty values, together with
                    // default(Api.XsdEnum).
                    CreateXmlFile(row[Convert_VirementSepa.TbVirementFile.CompanyId].ToString(), fileNameToSave, sbBankXML,
                        listCorrespondingBV, default(Api.XsdEnum));
                }
            }
            // Reached after every picked combination, including skipped ones; message 25 is shown
            // and the form closes.
            Progress.ProgressDestroy();
            Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 25), this);
            Close();
        }
    }
}
