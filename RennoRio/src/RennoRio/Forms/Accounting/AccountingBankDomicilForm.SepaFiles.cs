/*
 * Builds ISO 20022 direct-debit XML files, one per active batch header, from the rows in
 * DomicilTable, and returns a descriptor for each file that was written. First it checks every row
 * for a reference that would collide across banks, and stops before writing anything if one is
 * found. Next it loads the headers, skips any header whose target file already exists or that has
 * no rows, and groups each header's rows by three distinct columns into payment blocks. Within
 * each block it writes one transaction per row, collecting BIC entries and instruction ids for
 * CreateFile to write out. After the loop it closes the form.
 */
using System;
using System.IO;
using System.Data;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Text;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.Forms.Accounting.AccountingClasses;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Returns the files written so far. An early exit on a reference collision or a failed
        /// header query gives an empty list and leaves the form open. When silent is true, the
        /// final completion message is suppressed.
        /// </summary>
        private List<XmlFileDescriptor> GenerateDirectDebitFiles(bool silent)
        {
            // Files are added only when CreateFile reports success, so a header that is skipped or
            // fails leaves no entry.
            List<XmlFileDescriptor> filesCreated = new List<XmlFileDescriptor>();
            // Vérification des duplicates de référence de domiciliation
            Dictionary<string, string> referencesCheck = new Dictionary<string, string>();
            // This pass runs over all rows before any XML is built, so one collision stops the
            // whole run rather than just one header.
            foreach (DataRow drPrel in DomicilTable.Rows)
            {
                // Rows whose banq_guid has no match in the second table are left out of the
                // duplicate check.
                DataRow[] drBanque = dataSet.Tables[1].Select(string.Format("[banq_guid] = '{0}'", Api.UnquoteSql(drPrel["banq_guid"].ToString())));
                if (drBanque.Length > 0)
                {
                    // The reference joins a bank column, the row's invrun_guid, a slash and a
                    // second bank column. The key is upper-cased, so two references that differ
                    // only in letter case count as the same.
                    string ufr = drBanque[0][StringTable.StringPool.GetString(1077082)].ToString() + drPrel["invrun_guid"].ToString() + "/" + drBanque[0][StringTable.StringPool.GetString(1077099)].ToString();
                    // The dictionary maps each reference to the first banq_guid seen for it. Rows
                    // from the same bank may share a reference. For example, two rows of bank A
                    // with equal references pass, but a bank B row producing that same reference
                    // stops the run.
                    if (!referencesCheck.ContainsKey(ufr.ToUpper()))
                        referencesCheck.Add(ufr.ToUpper(), drPrel["banq_guid"].ToString()); // Référence non présente, on l'intègre à la hashtable car elle n'a pas encore été utilisée
                    else if (referencesCheck[ufr.ToUpper()] != drPrel["banq_guid"].ToString()) //  Si la référence existe et que sa valeur est différente de la banque courante, on interrompt le traitement.
                    {
                        // The message shows the colliding reference in place of the [%1] token.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Duplicate de référence,\n\nUne vérification des composants de la référence doit être effectuée.\n\n[%1]", "夕夕夕", "夕夕夕夕夕").Replace("[%1]", "ufr: [" + ufr + "]"), this);
                        return filesCreated;
                    }
                }
            }

            // Etape 1 : Sélection de l'entête.
            string zentetSql = " SELECT * FROM _bank_tran_batch_hdr_v ttb INNER JOIN _bankacct_v b ON ttb.invrun_banqcmptcp = b.banq_boost_guid WHERE ttb.invrun_actif=1  AND ttb.invrun_cptagnt IS NOT NULL AND ttb.invrun_cptagnt <>'' ORDER BY banq_cleremesses";
            // The query text is rewritten with pooled strings: one token is replaced by another,
            // then a pooled prefix followed by five copies of that replacement is collapsed back
            // to the prefix alone.
            zentetSql = zentetSql.Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + MercatorApi.Api.Replicate(StringTable.StringPool.GetString(113282), 5), StringTable.StringPool.GetString(5503));
            // A null result means the query gave nothing usable; the method then returns the empty
            // list without showing progress or closing the form.
            DataSet zentet = MercatorApi.Api.Zselect(Globals.RepDataValue, zentetSql);
            if (zentet == null)
                return filesCreated;

            // Trailing spaces are removed first, so filenames and filter values built from these
            // fields carry no padding.
            Api.TrimEndDataSet(zentet); // Suppression des espaces en fin de champ caractères

            // Etape 3 : Pour chaque tête
            List<string> alreadySent = new List<string>();
            // Permet de compter le nb de prélèvements.
            Progress.ProgressCreate(DomicilTable.Rows.Count);
            // Headers come in banq_cleremesses order. Only active rows with a non-empty
            // invrun_cptagnt are included, as set by the WHERE clause.
            foreach (DataRow drEntet in zentet.Tables[0].Rows)
            {
                // BIC entries are gathered per file, but the alreadySent list outlives each
                // header. A BIC written for an earlier header is therefore not repeated in a later
                // file.
                StringBuilder strBicInformation = new StringBuilder();
                // The path joins the bank's banq_cleremesses value, through Api.AddBS, with the
                // run guid and E01.XML. Each header maps to one fixed name, so rerunning a header
                // is caught by the existence check below.
                string fileName = Api.AddBS(drEntet["banq_cleremesses"].ToString()) + drEntet["invrun_guid"].ToString() + "E01.XML";
                if (File.Exists(fileName))
                {
                    // The existing file is reported and this header is skipped; the file is not
                    // overwritten.
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Un fichier XML semble déjà avoir été généré pour cette tête.\nSVP contrôlez que la banque ait une clé valide,\n\nFichier XML déjà présent:\n", "夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕夕\nSVP バンクにキーがあることを確認してください\n\n夕夕夕夕夕XML:\n", StringTable.StringPool.GetString(1080960)) + fileName + "/", this);
                    continue;
                }
                // Etape 4 : On récupère les prélèvements qui concerne cette tête.
                DataRow[] drPrelevs = DomicilTable.Select(string.Format("banq_guid='{0}' AND invrun_guid = '{1}'", Api.UnquoteSql(drEntet["banq_guid"].ToString()), Api.UnquoteSql(drEntet["invrun_guid"].ToString())));
                // A header with no matching rows produces no file and no message.
                if (drPrelevs.Length == 0)
                    continue;

                // The whole document for one header is built in memory and handed to CreateFile
                // only once it is complete.
                StringBuilder strBatchInformation = new StringBuilder();
                // Etape 5 : Construtions de toutes les parties constantes des prélèvements.
                // Construction de 'l'enveloppe d'enregistrement'

                #region "Intro"
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1009494));
                // The pooled lines in this region form the message header and the start of the
                // payment information. Their order is the XML element order, so inserting lines
                // elsewhere changes the document structure.
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081011));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1031719));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081251));
                // The message id is "fromvb" plus a new id, cut to 30 characters. The same recipe
                // is used for each payment block id and for each instruction id (cut to 35).
                string param = Api.Left("fromvb" + Api.NewId(), 30); // Max 30
                strBatchInformation.AppendLine("   <MsgId>" + param + "</MsgId>");
                // Date parts are written with zero padding. Month 3 is written as "03", not
                // "3".
                strBatchInformation.AppendFormat("   <CreDtTm>{0}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}</CreDtTm>", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081455));
                // The transaction count is the number of rows matched for this header by the same
                // bank and run filter used to pick them.
                strBatchInformation.AppendLine("   <NbOfTxs>" + drPrelevs.Length.ToString() + "</NbOfTxs>");
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081558));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081597));
                // The bank name goes through Api.TransfXml with a limit of 70 before being placed
                // in the element.
                strBatchInformation.AppendLine("    <Nm>" + Api.TransfXml(drEntet["banq_nom"].ToString(), 70) + "</Nm>");
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081648));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081663));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081686));
                // The code comes from the srt_bk identification parameter, passed through
                // Api.NumOnly.
                strBatchInformation.AppendLine("     <Cd>" + MercatorApi.Api.NumOnly(Globals.ParamIdentifMap["srt_bk"]) + "</Cd>");
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081736));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081789));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081820));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081845));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081862));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081889));
                #endregion
                // Etape : Construction de chaque prélèvement
                DataTable drLignesTable;
                // The filter keeps this header's bank and run rows for the grouping view below.
                string filter = string.Format("banq_guid='{0}' AND invrun_guid = '{1}'", drEntet["banq_guid"], Api.UnquoteSql(drEntet["invrun_guid"].ToString()));
                // ToTable with distinct=true gives one row per distinct combination of the three
                // pooled columns (a flag, a date and a third value). Each combination becomes one
                // payment block. For example, five rows sharing two combinations yield two blocks.
                drLignesTable = new DataView(DomicilTable, filter, "", DataViewRowState.CurrentRows).ToTable(true, new string[] { StringTable.StringPool.GetString(1055856), StringTable.StringPool.GetString(60604), StringTable.StringPool.GetString(1074777) });

                // This dictionary maps citi_id to the instruction id written for that row, and is
                // passed to CreateFile.
                Dictionary<String, string> refLignes = new Dictionary<String, string>();

                foreach (DataRow drLigne in drLignesTable.Rows)
                {
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081910));
                    // Each payment block gets its own generated id.
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081929) + Api.Left("fromvb" + Api.NewId(), 30) + StringTable.StringPool.GetString(1081954));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081977));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082020));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082045));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082068));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082103));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082128));
                    // An empty value in the group row falls back to the header's value in the same
                    // column.
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082157) + (drLigne[StringTable.StringPool.GetString(1074777)].ToString() == "" ? drEntet[StringTable.StringPool.GetString(1074777)] : drLigne[StringTable.StringPool.GetString(1074777)]) + StringTable.StringPool.GetString(1082174));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082185));
                    // The group's boolean column chooses between two pooled values, so rows with
                    // different flag values never share a block.
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082216) + (Convert.ToBoolean(drLigne[StringTable.StringPool.GetString(1055856)]) ? StringTable.StringPool.GetString(1055873) : StringTable.StringPool.GetString(1082237)) + StringTable.StringPool.GetString(1082246));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082263));
                    // The group date must be convertible; a DBNull here makes Convert.ToDateTime
                    // throw.
                    DateTime dateLigne = Convert.ToDateTime(drLigne[StringTable.StringPool.GetString(60604)]);
                    strBatchInformation.AppendFormat(StringTable.StringPool.GetString(1082290), dateLigne.Year, dateLigne.Month, dateLigne.Day);
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082393));
                    strBatchInformation.AppendLine("    <Nm>" + Api.TransfXml(drEntet["banq_nom"].ToString(), 70) + "</Nm>");
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082410));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082429));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081648));
                    string banqGuid = drEntet["banq_guid"].ToString();
                    // The creditor IBAN and BIC lines are both computed by xFunctions helpers from
                    // the header's banq_guid, not from the row.
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082454) + MercatorController.xFunctions.xIbanFromBban(banqGuid) + "</IBAN>");
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1081845));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082475));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082502));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082525));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082556) + MercatorController.xFunctions.xBicBe(banqGuid) + StringTable.StringPool.GetString(1082575));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082588));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082621));
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082646));
                    // This filter selects the rows of the current group, matching bank, run, the
                    // flag written as 1 or 0, the date through Api.DateTimeSelectString, and the
                    // third grouping column.
                    string filterLigne = string.Format(StringTable.StringPool.GetString(1082693), Api.UnquoteSql(drEntet["banq_guid"].ToString()), Api.UnquoteSql(drEntet["invrun_guid"].ToString()), Convert.ToBoolean(drLigne[StringTable.StringPool.GetString(1055856)]) ? 1 : 0, Api.DateTimeSelectString(Convert.ToDateTime(drLigne[StringTable.StringPool.GetString(60604)])), drLigne[StringTable.StringPool.GetString(1074777)]);
                    foreach (DataRow drPrelev in DomicilTable.Select(filterLigne))
                    {
                        // Progress advances once per written transaction. Its total is every row
                        // in DomicilTable, so rows belonging to skipped headers leave the bar
                        // short of full.
                        Progress.ProgressIncrement(1);
                        strBatchInformation.AppendLine("  <DrctDbtTxInf>");
                        strBatchInformation.AppendLine("   <PmtId>");
                        string instructionId = Api.Left("fromvb" + Api.NewId(), 35); // Max 35
                        strBatchInformation.AppendLine("    <InstrId>" + instructionId + "</InstrId>");
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1082997));
                        // The amount is formatted with the F2 pattern; the currency attribute
                        // comes from the row's banq_devise.
                        string instructedAmount = Api.Transform(Convert.ToDouble(drPrelev["montant_total_prelev"]), "F2");
                        strBatchInformation.AppendFormat("   <InstdAmt Ccy=\"{0}\">{1}</InstdAmt>", drPrelev["banq_devise"], instructedAmount);
                        strBatchInformation.AppendLine("   <DrctDbtTx>");
                        strBatchInformation.AppendLine("    <MndtRltdInf>");
                        // The mandate id is copied as-is from invrun_beneficwfb, and its signature
                        // date from sli_dated.
                        string mandateId = drPrelev["invrun_beneficwfb"].ToString();
                        strBatchInformation.AppendLine("     <MndtId>" + mandateId + "</MndtId>");
                        DateTime date = Convert.ToDateTime(drPrelev["sli_dated"]);
                        strBatchInformation.AppendFormat("     <DtOfSgntr>{0}-{1:00}-{2:00}</DtOfSgntr>", date.Year, date.Month, date.Day);
                        #region "Creditor"
                        string cdtr = drPrelev["ADNR"].ToString();
                        // The creditor-scheme block is written only when the pkeyagnc parameter
                        // equals "pcset" and ADNR is not empty. A row whose ADNR equals "CENTRALE
                        // D" also gets no block.
                        if (Globals.ParamsMap["pkeyagnc"] == "pcset" && cdtr != "")
                        {
                            if (cdtr != "CENTRALE D")
                            {
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083341));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083406));
                                // Only the Api.NumOnly form of ADNR is written as the id.
                                strBatchInformation.AppendLine("         <Id>" + MercatorApi.Api.NumOnly(drPrelev["ADNR"].ToString()) + "</Id>");
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083525));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083574));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083597));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083630));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083665) + MercatorApi.Api.NumOnly(drEntet[StringTable.StringPool.GetString(1083704)].ToString()) + "</Cd>");
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083719));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083774));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083811));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083846));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083871));
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1083922));
                                // A BIC entry is added only for rows with a non-empty nodom_bic
                                // that no earlier row in this run has already sent. The entry is
                                // keyed by the row's citi_id.
                                if (drPrelev["nodom_bic"].ToString() != "")
                                {
                                    if (!alreadySent.Contains(drPrelev["nodom_bic"].ToString()))
                                    {
                                        strBicInformation.AppendFormat("  <BIC id=\"{0}\" bic=\"{1}\"/>\n", drPrelev["citi_id"], Api.UnquoteSql(drPrelev["nodom_bic"].ToString()));
                                        alreadySent.Add(drPrelev["nodom_bic"].ToString());
                                    }
                                }
                            }
                        }
                        #endregion
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084179));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084216));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084251));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084270));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084299));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084330) + drEntet[StringTable.StringPool.GetString(1084355)].ToString() + "</Cd>");
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084376));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084427));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084460));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084491));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084512));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084549));
                        // The account string is split into a head and a country part at the pooled
                        // separator, but only when the separator appears after position 0.
                        string compte = drPrelev["cpt_int"].ToString();
                        string remContry;
                        string remHead;
                        // With a one-character separator S, the value "AB 12-3SXY9" gives remHead
                        // "AB123" (spaces and hyphens removed) and remContry "XY9". A separator at
                        // position 0, or no separator at all, takes the else branch.
                        if (compte.IndexOf(StringTable.StringPool.GetString(70254)) > 0)
                        {
                            remContry = compte.Substring(compte.IndexOf(StringTable.StringPool.GetString(70254)) + 1);
                            remHead = Api.Left(compte, compte.IndexOf(StringTable.StringPool.GetString(70254))).Replace(" ", "").Replace("-", "");
                        }
                        else
                        {
                            // Without a usable separator, remContry is the literal "FR99" and only
                            // hyphens are stripped. For example, "12-34 5" gives "1234 5".
                            remContry = "FR99";
                            remHead = compte.Replace("-", "");
                        }
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084603));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084628));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084661) + remContry + StringTable.StringPool.GetString(1082575));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084682));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084717));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084744));
                        // The debtor name uses a pooled column of the row, run through
                        // Api.TransfXml with a limit of 70.
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084763) + Api.TransfXml(drPrelev[StringTable.StringPool.GetString(601441)].ToString(), 70) + "</Nm>");
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084780));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084801));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084828));
                        // remHead is written as the debtor IBAN; remContry was written a few lines
                        // earlier inside the pooled element.
                        strBatchInformation.AppendLine("     <IBAN>" + remHead + "</IBAN>");
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084868));
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1084887));
                        string remittanceReference = drPrelev["slip_comprem"].ToString();
                        // A remittance reference that still has content after Api.NumOnly becomes
                        // a structured REMI reference holding only that NumOnly value.
                        if (Api.NumOnly(remittanceReference) != "")
                        {
                            strBatchInformation.AppendLine("    <Strd>");
                            strBatchInformation.AppendLine("     <RfrdDocInf>");
                            strBatchInformation.AppendLine("      <Tp>");
                            strBatchInformation.AppendLine("       <CdOrPrtry>");
                            strBatchInformation.AppendLine("        <Prtry>REMI</Prtry>");
                            strBatchInformation.AppendLine("       </CdOrPrtry>");
                            strBatchInformation.AppendLine("      </Tp>");
                            strBatchInformation.AppendLine("      <Nb>" + Api.NumOnly(remittanceReference) + "</Nb>");
                            strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085207));
                            strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085244));
                            strBatchInformation.AppendLine("    </Strd>");
                        }
                        else
                        {
                            // Otherwise, idtva and polnum are joined with a space, trimmed and
                            // limited to 140 through Api.TransfXml. When both are empty, no Strd
                            // element is written.
                            string remittanceText = Api.TransfXml((drPrelev["idtva"].ToString() + " " + drPrelev["polnum"].ToString()).Trim(), 140);
                            if (remittanceText != "")
                            {
                                strBatchInformation.AppendLine("    <Strd>");
                                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085309) + remittanceText + StringTable.StringPool.GetString(1085332));
                                strBatchInformation.AppendLine("    </Strd>");
                            }
                        }
                        strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085349));
                        // Dictionary.Add throws if the same citi_id appears twice within one
                        // header's rows.
                        refLignes.Add(drPrelev["citi_id"].ToString(), instructionId);
                    }
                    // This closes the current payment block after all its transactions have been
                    // written.
                    strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085384));
                }
                // These two pooled lines close the last open elements of the document.
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085405));
                strBatchInformation.AppendLine(StringTable.StringPool.GetString(1085442));

                // Génération du fichier
                if (CreateFile(drEntet["banq_guid"].ToString(), fileName, strBatchInformation, refLignes, strBicInformation, Api.XsdEnum._pain008001002))
                {
                    // The descriptor records the path, the IBAN derived from the header's
                    // banq_guid, and the XMLDD format. It is added only when CreateFile returns
                    // true.
                    filesCreated.Add(new XmlFileDescriptor(fileName, MercatorController.xFunctions.xIbanFromBban(drEntet["banq_guid"].ToString()), XmlFileDescriptor.XmlFileFormat.XMLDD));
                }
            }
            // The progress bar is removed only on this normal path; the early returns happen
            // before it is created.
            Progress.ProgressDestroy();
            if (!silent)
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 25), this);
            // The form closes after the loop even if every header was skipped and no file was
            // written.
            this.Close();

            return filesCreated;
        }
    }
}
