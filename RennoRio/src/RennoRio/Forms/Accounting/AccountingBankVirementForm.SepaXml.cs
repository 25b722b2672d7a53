/*
 * Builds ISO 20022 pain.001.001.03 credit-transfer XML files from the rows of virementTable, one
 * file per distinct pair of CodePos and XmlFile. It first checks that no output path is claimed by
 * two different CodePos values. It then lets the user choose pairs through IbanSelectDialog and,
 * for each chosen pair flagged FichierEntier, assembles the document in a StringBuilder from the
 * matching transfer rows and the CodePos settings row in bankDataSet.Tables[1]. Each document goes
 * to CreateXmlFile together with a map of per-transfer group ids, and every file it accepts is
 * returned as an XmlFileDescriptor. A progress bar spans the generation, and on the normal path a
 * closing message and the form's Close follow.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorController;
using RennoRio.Forms.Accounting.AccountingClasses;
using RennoRio.Validators;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew, IEditMenuDelete,
        IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        #region Générations
        /// <summary>
        /// Returns the descriptors of the files actually written. The list is empty when a path
        /// conflict is found or the selection dialog returns null. The silent flag only suppresses
        /// the final message; conflicts and existing-file stops are shown either way.
        /// </summary>
        private List<XmlFileDescriptor> BuildVirementXmlFiles(bool silent)
        {
            // The same list instance is returned on every exit, so an early return hands back an
            // empty list rather than null.
            var xmlFilenamesList = new List<XmlFileDescriptor>();

            // Maps an upper-cased output path to the CodePos that first produced it. Upper-casing
            // makes the comparison case-insensitive, so "C:\Out\F1/a.xml" and "c:\out\f1/A.XML"
            // count as the same file.
            var distinctFichiersPays = new Dictionary<string, string>();
            // Runs over all transfer rows before any progress bar or dialog, so a conflict stops
            // the work before anything is written.
            foreach (DataRow rowTranfer in virementTable.Rows)
            {
                // The CodePos value passes through Api.UnquoteSql before it is placed inside the
                // quoted DataTable filter. A row whose CodePos has no settings row is skipped here
                // and takes no part in the conflict check.
                DataRow[] rowsTransferCodePosFile = bankDataSet.Tables[1].Select(string.Format("CodePos = '{0}'", Api.UnquoteSql(rowTranfer["CodePos"].ToString())));
                if (rowsTransferCodePosFile.Length > 0)
                {
                    // The key joins DirOut, the row's XmlFile folder and the settings NomFichier.
                    // For example, "C:\Out\" + "F1" + "/" + "pay.xml" gives "C:\Out\F1/pay.xml".
                    var key = (rowsTransferCodePosFile[0]["DirOut"].ToString() + rowTranfer["XmlFile"].ToString() + "/" + rowsTransferCodePosFile[0]["NomFichier"].ToString()); // set key
                    // The first row that reaches a path registers its CodePos. Later rows with the
                    // same path and the same CodePos pass without any message.
                    if (!distinctFichiersPays.ContainsKey(key.ToUpper()))
                    {
                        distinctFichiersPays.Add(key.ToUpper(), rowTranfer["CodePos"].ToString());
                    }
                    else if (distinctFichiersPays[key.ToUpper()] != rowTranfer["CodePos"].ToString())
                    {
                        // Replace turns any "<br>" in the chosen language text into a line break
                        // followed by the conflicting path, so the user can see which file is
                        // shared.
                        Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                    "Un même fichier XML est impliqué dans deux pays de paiements!",
                                                    "Un même fichier XML est impliqué dans deux pays de paiements!",
                                                    "Un même fichier XML est impliqué dans deux pays de paiements!"
                                         ).Replace("<br>", "\n" + "...chemin '" + key + "'..."), this);
                        // The first conflict aborts the whole generation, and no file is built for
                        // any pair.
                        return xmlFilenamesList;
                    }
                }
            }

            // The maximum is the total number of transfer rows. Increments happen once per
            // transaction written, so pairs that are deselected or skipped leave the bar short of
            // its maximum.
            Progress.ProgressCreate(virementTable.Rows.Count);
            // ToTable with distinct=true keeps one row per CodePos/XmlFile combination. Rows
            // (A,F1), (A,F1), (B,F2) yield two rows.
            var distinctFichiers = new DataView(virementTable).ToTable(true, new string[] { "CodePos", "XmlFile" });

            // The dialog's result replaces the distinct table, and the loop below reads a
            // FichierEntier column from it. A null result means the user declined, and nothing is
            // generated.
            distinctFichiers = IbanSelectDialog.ShowIbanSelection(distinctFichiers, this);
            if (distinctFichiers == null) { return xmlFilenamesList; }

            foreach (DataRow distinctFichier in distinctFichiers.Rows)
            {
                // Only pairs whose FichierEntier flag is true are turned into files; all other
                // pairs are passed over silently.
                if (Convert.ToBoolean(distinctFichier["FichierEntier"]))
                {
                    // The settings row is looked up again for this pair because its DirOut,
                    // NomFichier and Nom values feed the path, the headers and each transaction.
                    DataRow[] rowsTransferCodePosFile = bankDataSet.Tables[1].Select(string.Format("CodePos = '{0}'", Api.UnquoteSql(distinctFichier["CodePos"].ToString())));
                    if (rowsTransferCodePosFile.Length > 0)
                    {
                        // Unlike the conflict key above, DirOut goes through Api.AddBS before the
                        // XmlFile folder and the file name are appended.
                        var xmlPathFileName = Api.AddBS(rowsTransferCodePosFile[0]["DirOut"].ToString()) + distinctFichier["XmlFile"].ToString() + "/" + rowsTransferCodePosFile[0]["NomFichier"].ToString();
                        // An existing file at the target path is never overwritten. The user is
                        // told and the loop moves on to the next pair, so other files can still be
                        // produced.
                        if (File.Exists(xmlPathFileName))
                        {
                            Dialogs.Stop(_Divers.Iif_langue
                             (Globals.Langue,
                              "Les fichiers ne sont pas tous issus du même vircht.",
                              "Les fichiers ne sont pas tous issus du même vircht.",
                              "Les fichiers ne sont pas tous issus du même vircht."
                             ) + xmlPathFileName + "/", this);
                            continue;
                        }

                        // Collecte des enregistrements
                        var rows = virementTable.Select(string.Format("CodePos = '{0}' AND XmlFile = '{1}'", Api.UnquoteSql(distinctFichier["CodePos"].ToString()), Api.UnquoteSql(distinctFichier["XmlFile"].ToString())));
                        // Gathers the transfers of this exact CodePos/XmlFile pair, with both
                        // values passed through Api.UnquoteSql. An empty result writes no file and
                        // adds no descriptor.
                        if (rows.Length > 0)
                        {
                            // Création du fichier XML et GroupHeader
                            var xml = new StringBuilder();
                            // The header and the root element fix the pain.001.001.03 namespace
                            // that CreateXmlFile is later asked to check against through
                            // Api.XsdEnum.ISO20022.
                            xml.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
                            xml.AppendLine("<Document xmlns=\"urn:iso:std:iso:20022:tech:xsd:pain.001.001.03\" xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xsi:schemaLocation=\"urn:iso:std:iso:20022:tech:xsd:pain.001.001.03 file.xsd\">");
                            xml.AppendLine("<CstmrCdtTrfInitn>");

                            xml.AppendLine("<GrpHdr>");
                            var MsgId = Api.Left("MSG" + Api.NewId(), 30); // Evite les doublons sur des messages créés en même temps. Limité à 30 caractères
                            xml.AppendLine("<MsgId>" + MsgId + "</MsgId>");
                            // Each date and time component is padded to at least two digits, so
                            // month 3 and minute 5 appear as 03 and 05. AppendFormat adds no line
                            // break, so the next element follows on the same line.
                            xml.AppendFormat("<CreDtTm>{0:00}-{1:00}-{2:00}T{3:00}:{4:00}:{5:00}</CreDtTm>", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                            xml.AppendLine("<Authstn><Cd>AUTH</Cd></Authstn>");
                            // NbOfTxs equals rows.Length because the loop below emits exactly one
                            // CdtTrfTxInf block per collected row.
                            xml.AppendLine("<NbOfTxs>" + rows.Length.ToString() + "</NbOfTxs>");
                            xml.AppendLine("<CtrlSum>0</CtrlSum>");
                            xml.AppendLine("<InitgPty>");
                            // The initiating party name comes from the settings row's Nom, passed
                            // through Api.TransfXml with a limit of 70. The same value is repeated
                            // inside every transaction.
                            xml.AppendLine("<Nm>" + Api.TransfXml(rowsTransferCodePosFile[0]["Nom"].ToString(), 70) + "</Nm>");
                            xml.AppendLine("</InitgPty>");
                            xml.AppendLine("</GrpHdr>");
                            xml.AppendLine("<PmtInf>");
                            // The debtor account id is the "Boekh" identifier reduced by
                            // Api.NumOnly. The closing tags that follow come from the string pool.
                            xml.AppendLine("<DbtrAcct><Id><Othr><Id>" + Api.NumOnly(Globals.ParamIdentifMap["Boekh"]) + StringPool.GetString(28133));
                            xml.AppendLine("<DbtrAgt>");
                            xml.AppendLine("<FinInstnId><Othr><Id>NOTPROVIDED</Id></Othr></FinInstnId>");
                            xml.AppendLine(StringPool.GetString(1081820));
                            xml.AppendLine(StringPool.GetString(1081845));
                            xml.AppendLine(StringPool.GetString(1081862));
                            xml.AppendLine(StringPool.GetString(1081889));

                            // Début de la boucle de création du fichier, enregistrements 
                            var groupIdsByTransfer = new Dictionary<string, string>();
                            for (int i = 0; i < rows.Length; i++)
                            {
                                DataRow rowTransfer = rows[i];
                                // Advances the shared progress bar once per transaction, across
                                // all files.
                                Progress.ProgressIncrement(1);
                                xml.AppendLine("<CdtTrfTxInf>");
                                xml.AppendLine("<PmtId><EndToEndId>NOTPROVIDED</EndToEndId></PmtId>");
                                xml.AppendLine(StringPool.GetString(1082020));
                                // The first branch covers rows whose Devise equals the "Monnaie"
                                // parameter and that are not EtrangerMMI. Every other row takes
                                // the second branch, where the Ccy attribute is one of two pooled
                                // values chosen by a boolean column.
                                if (rowTransfer["Devise"].ToString() == Globals.ParamsMap["Monnaie"] && !(Convert.ToBoolean(rowTransfer["EtrangerMMI"])))
                                {
                                    xml.AppendLine("<Amt><InstdAmt Ccy=\"EUR\">0.00</InstdAmt></Amt>");
                                    xml.AppendLine("</CdtTrfTxInf>");
                                    xml.AppendLine(StringPool.GetString(1082103));
                                }
                                else
                                {
                                    xml.AppendLine("<Amt><InstdAmt Ccy=\"" + (Convert.ToBoolean(rowTransfer[StringPool.GetString(1119535)]) ? StringPool.GetString(1119557) : StringPool.GetString(1119548)) + StringPool.GetString(1119566));
                                    xml.AppendLine(StringPool.GetString(1119591));
                                }
                                xml.AppendLine(StringPool.GetString(1082263));
                                DateTime dateExecution;
                                // Convert.ToDateTime throws on a DBNull DateExecution, and that
                                // exception leaves this method with the current file unwritten.
                                dateExecution = Convert.ToDateTime(rowTransfer["DateExecution"]);
                                // The year is padded to four digits and the month and day to two,
                                // with the time fixed at midnight.
                                xml.AppendFormat("<ReqdExctnDt>{0:0000}-{1:00}-{2:00}T00:00:00</ReqdExctnDt>", dateExecution.Year, dateExecution.Month, dateExecution.Day);
                                xml.AppendLine(StringPool.GetString(1119747));
                                xml.AppendLine("<Nm>" + Api.TransfXml(rowsTransferCodePosFile[0]["Nom"].ToString(), 70) + "</Nm>");
                                xml.AppendLine(StringPool.GetString(1119764));
                                xml.AppendLine(StringPool.GetString(1119783));
                                xml.AppendLine("</InitgPty>");
                                var creditTransferDestination = rowTransfer["CodePos"].ToString();
                                // A CodePos that passes HasValidCheckDigit is written as the IBAN
                                // derived by xIbanFromBban. Any other CodePos is written
                                // unchanged.
                                xml.AppendLine(StringPool.GetString(1082454) + (ControlValidator.HasValidCheckDigit(creditTransferDestination) ? xFunctions.xIbanFromBban(creditTransferDestination) : creditTransferDestination) + StringPool.GetString(1031802));
                                xml.AppendLine(StringPool.GetString(1081845));
                                xml.AppendLine(StringPool.GetString(1119808));
                                xml.AppendLine(StringPool.GetString(1119835));
                                xml.AppendLine(StringPool.GetString(1082525));
                                // The BIC uses the same test: a valid CodePos gives xBicBe's
                                // result, and any other CodePos takes the BIC column of the
                                // settings row.
                                xml.AppendLine(StringPool.GetString(1082556) + (ControlValidator.HasValidCheckDigit(creditTransferDestination) ? xFunctions.xBicBe(creditTransferDestination) : rowsTransferCodePosFile[0][StringPool.GetString(1087430)].ToString()) + StringPool.GetString(1082575));
                                xml.AppendLine(StringPool.GetString(1082588));
                                xml.AppendLine(StringPool.GetString(1119858));
                                var canal = rowTransfer["Canal"].ToString();
                                // Canal values "T", "L" and "F" each select their own fragment.
                                // Any other value, including an empty one, falls to the last
                                // fragment.
                                if (canal == "T")
                                    xml.AppendLine(StringPool.GetString(1119883));
                                else if (canal == "L")
                                    xml.AppendLine(StringPool.GetString(1119930));
                                else if (canal == "F")
                                    xml.AppendLine(StringPool.GetString(1119977));
                                else
                                    xml.AppendLine(StringPool.GetString(1082646));
                                xml.AppendLine(StringPool.GetString(1120024));
                                xml.AppendLine(StringPool.GetString(1082916));

                                // Unlike MsgId, which is drawn once per file, a new id is drawn
                                // for every transaction and recorded in groupIdsByTransfer at the
                                // end of the loop.
                                var groupId = Api.Left("MSG" + Api.NewId(), 35); // Evite les doublons sur des messages créés en même temps. Limité à 35 caractères
                                xml.AppendLine(StringPool.GetString(1082937) + groupId + StringPool.GetString(1082970));
                                xml.AppendLine(StringPool.GetString(1082997));
                                xml.AppendLine(StringPool.GetString(1120055));
                                // The pooled format receives the row's key column and the Montant
                                // text. Read as a .NET-style pattern, "#########0.00" keeps at
                                // least one integer digit and two decimals, so 1234.5 would read
                                // 1234.50.
                                xml.AppendFormat(StringPool.GetString(1120072), rowTransfer[StringPool.GetString(1072147)], Api.Transform(Convert.ToDouble(rowTransfer["Montant"]), "#########0.00"));
                                xml.AppendLine(StringPool.GetString(1120155));
                                xml.AppendLine(StringPool.GetString(1120174));
                                xml.AppendLine(StringPool.GetString(1084628));

                                // Stays empty unless a third segment is split off below, and its
                                // value decides whether CdtrAgt carries a postal address.
                                var virementCommunicationTransfert = "";
                                // Mandate rows read their destination from a pooled column, and
                                // all other rows read the IBAN column.
                                var creditTransferDestinationFull = Convert.ToBoolean(rowTransfer["Mandat"]) ? rowTransfer[StringPool.GetString(1118599)].ToString() : rowTransfer["IBAN"].ToString();
                                string creditTransferDestinationAccount;
                                string creditTransferDestinationBic;
                                // A mandate whose value passes the check digit is rebuilt as IBAN,
                                // separator and BIC, so the split below always finds a BIC for it.
                                if (Convert.ToBoolean(rowTransfer["Mandat"]) && ControlValidator.HasValidCheckDigit(creditTransferDestinationFull))
                                {
                                    creditTransferDestinationFull = xFunctions.xIbanFromBban(creditTransferDestinationFull) + StringPool.GetString(70254) + xFunctions.xBicBe(creditTransferDestinationFull);
                                }

                                // IndexOf > 0 treats a separator at position 0 as absent, so such
                                // a value goes to the else branch. With <sep> as the separator,
                                // "BE12 3456-78<sep>BIC1" gives account "BE12345678" and BIC
                                // "BIC1".
                                if (creditTransferDestinationFull.IndexOf(StringPool.GetString(70254)) > 0)
                                {
                                    creditTransferDestinationBic = creditTransferDestinationFull.Substring(creditTransferDestinationFull.IndexOf(StringPool.GetString(70254)) + 1);
                                    creditTransferDestinationAccount = Api.Left(creditTransferDestinationFull, creditTransferDestinationFull.IndexOf(StringPool.GetString(70254))).Replace(" ", "").Replace("-", "");
                                    // A second separator inside the BIC part, as in
                                    // "ACC<sep>BIC1<sep>TEXT", leaves "BIC1<sep>TEXT" as the BIC
                                    // text at this point.
                                    if (creditTransferDestinationBic.IndexOf(StringPool.GetString(70254)) > 0)
                                    {
                                        // The remainder after the second separator is split off
                                        // into the communication only for EtrangerMMI rows, which
                                        // gives BIC "BIC1" and communication "TEXT".
                                        if (Convert.ToBoolean(rowTransfer["EtrangerMMI"]))
                                        {
                                            virementCommunicationTransfert = creditTransferDestinationBic.Substring(creditTransferDestinationBic.IndexOf(StringPool.GetString(70254)) + 1);
                                            creditTransferDestinationBic = Api.Left(creditTransferDestinationBic, creditTransferDestinationBic.IndexOf(StringPool.GetString(70254)));
                                        }
                                    }
                                }
                                else
                                {
                                    // With no separator, the BIC becomes eleven "X" characters and
                                    // the whole value, without spaces and hyphens, becomes the
                                    // account.
                                    creditTransferDestinationBic = Api.Replicate("X", 11);
                                    creditTransferDestinationAccount = creditTransferDestinationFull.Replace(" ", "").Replace("-", "");
                                }

                                // Without a split-off text the creditor agent is written on one
                                // line. Otherwise it is written as a block whose StrtNm carries
                                // that text.
                                if (virementCommunicationTransfert == "")
                                {
                                    xml.AppendLine("<CdtrAgt><FinInstnId><BIC>" + creditTransferDestinationBic + StringPool.GetString(1082575));
                                }
                                else
                                {
                                    xml.AppendLine("<CdtrAgt>");
                                    xml.AppendLine("<FinInstnId><BIC>" + creditTransferDestinationBic + StringPool.GetString(1082575));
                                    xml.AppendLine("<PstlAdr>");
                                    xml.AppendLine("<StrtNm>" + virementCommunicationTransfert + StringPool.GetString(28133));
                                    xml.AppendLine("</PstlAdr>");
                                    xml.AppendLine("</CdtrAgt>");
                                }
                                xml.AppendLine(StringPool.GetString(1084682));
                                xml.AppendLine(StringPool.GetString(1120362));
                                xml.AppendLine(StringPool.GetString(1120389));
                                // The creditor name comes from a pooled column and passes through
                                // Api.TransfXml with a limit of 70.
                                xml.AppendLine(StringPool.GetString(1084763) + Api.TransfXml(rowTransfer[StringPool.GetString(1116526)].ToString(), 70) + "</Nm>");
                                // The address block is written only when at least one of three
                                // address columns is non-empty. Blank columns add no AdrLine.
                                if (rowTransfer[StringPool.GetString(1093479)].ToString() != "" || rowTransfer[StringPool.GetString(1093496)].ToString() != "" || rowTransfer[StringPool.GetString(1093513)].ToString() != "")
                                {
                                    xml.AppendLine(StringPool.GetString(1120408));
                                    if (rowTransfer[StringPool.GetString(1093479)].ToString() != "")
                                    {
                                        xml.AppendLine(StringPool.GetString(1120435) + Api.TransfXml(rowTransfer[StringPool.GetString(1093479)].ToString(), 70) + StringPool.GetString(1120464));
                                    }
                                    // The second and third columns are joined with a space and
                                    // trimmed, so "1000" and "" give "1000", and two blanks give
                                    // nothing.
                                    if ((rowTransfer[StringPool.GetString(1093496)].ToString() + " " + rowTransfer[StringPool.GetString(1093513)].ToString()).Trim() != "")
                                    {
                                        xml.AppendLine(StringPool.GetString(1120435) + Api.TransfXml((rowTransfer[StringPool.GetString(1093496)].ToString() + " " + rowTransfer[StringPool.GetString(1093513)].ToString()).Trim(), 70) + StringPool.GetString(1120464));
                                    }
                                    // This line holds the first two characters of the stripped
                                    // creditor account.
                                    xml.AppendLine("<AdrLine>" + Api.Left(creditTransferDestinationAccount, 2) + "</AdrLine>");
                                    xml.AppendLine(StringPool.GetString(1120523));
                                }
                                xml.AppendLine(StringPool.GetString(1120552));
                                xml.AppendLine(StringPool.GetString(1120573));
                                xml.AppendLine("<CdtrAcct>");
                                xml.AppendLine("<Id><Othr><Id>" + creditTransferDestinationAccount + StringPool.GetString(1031802));
                                xml.AppendLine("</CdtrAcct>");
                                xml.AppendLine(StringPool.GetString(1120600));

                                // Foreign-account rows that are not EtrangerMMI get a fixed block
                                // whose only variable part is a pooled column reduced by
                                // Api.NumOnly.
                                if (Convert.ToBoolean(rowTransfer["CompteEtranger"]) && !(Convert.ToBoolean(rowTransfer["EtrangerMMI"])))
                                {
                                    xml.AppendLine(StringPool.GetString(1084916));
                                    xml.AppendLine(StringPool.GetString(1084939));
                                    xml.AppendLine(StringPool.GetString(1084960));
                                    xml.AppendLine(StringPool.GetString(1084995));
                                    xml.AppendLine(StringPool.GetString(1085030));
                                    xml.AppendLine(StringPool.GetString(1085071));
                                    xml.AppendLine(StringPool.GetString(1085118));
                                    xml.AppendLine(StringPool.GetString(1085155) + Api.NumOnly(rowTransfer[StringPool.GetString(1118634)].ToString()) + StringPool.GetString(1085186));
                                    xml.AppendLine(StringPool.GetString(1085207));
                                    xml.AppendLine(StringPool.GetString(1085244));
                                    xml.AppendLine(StringPool.GetString(1085267));
                                }
                                else
                                {
                                    string communicationNameLines;
                                    // The four columns are joined with single spaces and the
                                    // result is trimmed afterwards. "A", "", "B", "" give "A  B",
                                    // and the inner double space is kept.
                                    communicationNameLines = rowTransfer[StringPool.GetString(1085292)].ToString() + " " + rowTransfer[StringPool.GetString(734122)].ToString() + " " + rowTransfer[StringPool.GetString(1120629)].ToString() + " " + rowTransfer[StringPool.GetString(1120646)].ToString();
                                    communicationNameLines = Api.TransfXml(communicationNameLines.Trim(), 140);
                                    // An empty result writes no remittance block at all.
                                    if (communicationNameLines != "")
                                    {
                                        xml.AppendLine(StringPool.GetString(1084916));
                                        xml.AppendLine(StringPool.GetString(1085309) + communicationNameLines + StringPool.GetString(1085332));
                                        xml.AppendLine(StringPool.GetString(1085267));
                                    }
                                }
                                xml.AppendLine(StringPool.GetString(1120663));
                                xml.AppendLine(StringPool.GetString(1085384));
                                // Dictionary.Add throws on a duplicate key, so two rows with the
                                // same key in one file end the generation before that file is
                                // written.
                                groupIdsByTransfer.Add(rowTransfer[StringPool.GetString(4610)].ToString(), groupId);
                            }
                            // Fin de la boucle de création du fichier, enregistrements 

                            // Fin du GroupHeader, fin du fichier
                            xml.AppendLine("</CstmrCdtTrfInitn>");
                            xml.AppendLine("</Document>");

                            // Ecriture du fichier
                            if (CreateXmlFile(distinctFichier["CodePos"].ToString(), xmlPathFileName, xml, groupIdsByTransfer, Api.XsdEnum.ISO20022))
                            {
                                // A descriptor is added only when CreateXmlFile reports success.
                                // It carries the path, the IBAN derived from CodePos and the XMLCT
                                // format.
                                xmlFilenamesList.Add(new XmlFileDescriptor(xmlPathFileName, xFunctions.xIbanFromBban(distinctFichier["CodePos"].ToString()), XmlFileDescriptor.XmlFileFormat.XMLCT));
                            }
                        }
                    }
                }
            }

            // Reached only after every selected pair has been processed. The early returns above
            // exit before this line.
            Progress.ProgressDestroy();

            // The closing message is shown only when silent is false.
            if (!(silent))
            {
                // The message appears even when no file was written, for example when every pair
                // was skipped.
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 25), this);
            }

            // Closing the form happens only on this path. A conflict or a null dialog result
            // returns earlier and leaves the form open.
            Close();
            return xmlFilenamesList;
        }
        #endregion
    }
}
