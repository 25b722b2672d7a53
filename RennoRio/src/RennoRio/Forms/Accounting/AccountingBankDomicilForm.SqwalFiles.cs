/*
 * Builds XML direct-debit files from the rows of DomicilTable, one file per row returned by a
 * configured query, and returns a descriptor for each file that CreateFile accepts. It first
 * checks the BBANs built from the second settings table, and it stops with an empty list if one
 * BBAN is shared by two different bank codes. For each query row it skips a file that already
 * exists or has no matching domicil rows. Otherwise it groups the matching rows by three pooled
 * columns and writes one block per group, with one transaction per row. The finished text, the ite
 * map and the DirectDebit schema choice are then handed to CreateFile. The method closes the form
 * at the end of a normal run.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Accounting.AccountingClasses;
using System.Text;
using System.IO;
using System.Data;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankDomicilForm : _BaseClasses.BaseForm, Interfaces.IEditMenuNew, Interfaces.IEditMenuDelete, Interfaces.IEditMenuNewDuplicateDelete, 
                                                Interfaces.IPrintableForm, Interfaces.IStandardPrintableForm
    {
        /// <summary>
        /// The list returned holds only the files that CreateFile accepted. It comes back empty,
        /// with no progress bar and without closing the form, when the BBAN check fails or the
        /// query returns null. silent only controls the closing message.
        /// </summary>
        private List<XmlFileDescriptor> BuildDirectDebitFiles(bool silent)
        {
            List<XmlFileDescriptor> ret = new List<XmlFileDescriptor>();

            // Keys are BBANs in upper case, and each value is the bank code first seen with that
            // BBAN, so later rows can be checked against it.
            Dictionary<string, string> bbanUsedList = new Dictionary<string, string>();

            foreach (DataRow di in DomicilTable.Rows)
            {
                // Only the first matching settings row is used. Its DESCR and REF columns frame
                // the account number to form the BBAN.
                DataRow[] dv = dataSet.Tables[1].Select(string.Format("CODE_ORIGINE = '{0}'", Api.UnquoteSql(di["BANK_CODE"].ToString())));
                if (dv.Length > 0)
                {
                    // For example, DESCR "AB", C_C "123" and REF "X" give the BBAN "AB123 X".
                    string bban = dv[0]["DESCR"] + di["C_C"].ToString() + " " + dv[0]["REF"];
                    // ToUpper makes the check case-insensitive. The same BBAN seen again with the
                    // same bank code is accepted, since DomicilTable can hold many rows for one
                    // bank code.
                    if (!bbanUsedList.ContainsKey(bban.ToUpper()))
                        bbanUsedList.Add(bban.ToUpper(), di["BANK_CODE"].ToString());
                    else
                    {
                        // Only a clash between two different bank codes aborts. The placeholder in
                        // the message is replaced by the BBAN wrapped in two pooled strings, and
                        // nothing has been added to ret at this point.
                        if (bbanUsedList[bban.ToUpper()] != di["BANK_CODE"].ToString())
                        {
                            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Il BBAN  \n#BBAN2REPLACE#\ne' stato utilizzato per piři distinte nelle impostazioni della distinta\nOperazione annullata", "The BBAN  \n#BBAN2REPLACE#.\nis used for more than one distinct in cbi settings.\nOperation aborted", "BBAN  \n#BBAN2REPLACE#.\nis used for more than one distinct in cbi settings.\nOperation aborted").Replace("#BBAN2REPLACE#", StringTable.StringPool.GetString(1077389) + bban + StringTable.StringPool.GetString(268)), this);
                            return ret;
                        }
                    }
                }
            }

            string sqlQuery;
            // A value in Globals.ParamsMap selects one of two pooled query texts. Both branches
            // apply the same two Replace calls, and the second one collapses a pooled prefix
            // followed by five copies of a pooled string into the prefix alone.
            if (Globals.ParamsMap[StringTable.StringPool.GetString(249840)] != StringTable.StringPool.GetString(361300))
                sqlQuery = StringTable.StringPool.GetString(1077394).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 5), StringTable.StringPool.GetString(5503));
            else
                sqlQuery = StringTable.StringPool.GetString(1085465).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace(StringTable.StringPool.GetString(5503) + Api.Replicate(StringTable.StringPool.GetString(113282), 5), StringTable.StringPool.GetString(5503));

            // The query runs against Globals.RepDataValue. Every file built below comes from one
            // row of its first table.
            DataSet dss = Api.Zselect(Globals.RepDataValue, sqlQuery);

            if (dss == null)
                return ret;

            // This runs before any value of the result is joined into file paths or filters.
            Api.TrimEndDataSet(dss);

            // The bar is sized by the count of all DomicilTable rows and advances once for each
            // transaction written below.
            Progress.ProgressCreate(DomicilTable.Rows.Count);

            // Each query row can produce at most one file, keyed by its BANK_CODE and C_C.
            foreach (DataRow di in dss.Tables[0].Rows)
            {
                // The builder starts empty for each file and is passed to CreateFile, and nothing
                // in this method writes to it.
                StringBuilder sbAcceptDeclines = new StringBuilder();

                // The file is named after the account number C_C with a pooled suffix, inside the
                // folder given in FINAL_FILE_PATH.
                string FileNameWithPath = Api.AddBS(di["FINAL_FILE_PATH"].ToString()) + di["C_C"].ToString() + StringTable.StringPool.GetString(361271);

                // An existing file is never overwritten. The user is shown the path, and the loop
                // moves on without adding a descriptor.
                if (File.Exists(FileNameWithPath))
                {
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(1080866), StringTable.StringPool.GetString(1080917), StringTable.StringPool.GetString(1080960)) + FileNameWithPath + " ", this);
                    continue;
                }

                // The count of these rows goes into the file-level ProdMsgIdentifier. When no row
                // matches, no file is written for this query row.
                DataRow[] drp2 = DomicilTable.Select(string.Format("BANK_CODE = '{0}' and C_C = '{1}'", Api.UnquoteSql(di["BANK_CODE"].ToString()), Api.UnquoteSql(di["C_C"].ToString())));

                if (drp2.Length == 0)
                    continue;

                StringBuilder document = new StringBuilder();

                // The text declares iso-8859-1, and the bytes actually written depend on
                // CreateFile.
                document.AppendLine("<?xml version=\"1.0\" encoding=\"iso-8859-1\" ?>");
                document.AppendLine(StringTable.StringPool.GetString(1087045));
                document.AppendLine(StringTable.StringPool.GetString(1087285));
                document.AppendLine(StringTable.StringPool.GetString(1081251));
                // The pooled prefix and a new id are cut to 30 characters, so each file gets its
                // own identifier. Groups use the same rule, and transactions use it with 35
                // characters.
                document.AppendLine(StringTable.StringPool.GetString(1081270) + Api.Left(StringTable.StringPool.GetString(1081289) + Api.NewId(), 30) + StringTable.StringPool.GetString(1081308));
                // The timestamp fields are written without padding, so month 3, hour 9 and minute
                // 5 appear as 3, 9 and 5.
                document.AppendFormat("<!-- *   CBI Direct Debit Transaction {0}-{1}-{2} {3}:{4}:{5}  -->\n", DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second);
                // This count covers every domicil row of the bank code and account, while each
                // group block carries its own row count.
                document.AppendLine("<ProdMsgIdentifier>" + drp2.Length + "</ProdMsgIdentifier>");
                document.AppendLine(StringTable.StringPool.GetString(1081597));
                // ID_DD is passed through TransfXml with a length argument of 70, and the same
                // value is repeated in every group block.
                document.AppendLine(StringTable.StringPool.GetString(1081622) + Api.TransfXml(di["ID_DD"].ToString(), 70) + StringTable.StringPool.GetString(1081637));
                document.AppendLine(StringTable.StringPool.GetString(1081648));
                document.AppendLine(StringTable.StringPool.GetString(1081663));
                document.AppendLine(StringTable.StringPool.GetString(1087324));
                // The value comes from Globals.ParamIdentifMap with spaces and two pooled strings
                // removed.
                document.AppendLine(StringTable.StringPool.GetString(1081715) + Globals.ParamIdentifMap[StringTable.StringPool.GetString(1087347)].Replace(" ", "").Replace(StringTable.StringPool.GetString(100433), "").Replace(StringTable.StringPool.GetString(5243), "") + StringTable.StringPool.GetString(28133));
                document.AppendLine(StringTable.StringPool.GetString(1087360));
                document.AppendLine(StringTable.StringPool.GetString(1087405));
                document.AppendLine(StringTable.StringPool.GetString(1081820));
                document.AppendLine(StringTable.StringPool.GetString(1081845));
                document.AppendLine(StringTable.StringPool.GetString(1081862));
                document.AppendLine(StringTable.StringPool.GetString(1081889));

                string groupFilter = string.Format("BANK_CODE = '{0}' and C_C = '{1}'", Api.UnquoteSql(di["BANK_CODE"].ToString()), Api.UnquoteSql(di["C_C"].ToString()));
                // ToTable(true, ...) keeps only distinct combinations of the three pooled columns,
                // so each combination of flag, date and third value becomes one group block.
                DataTable groups = new DataView(DomicilTable, groupFilter, "", DataViewRowState.CurrentRows).ToTable(true, new string[] { StringTable.StringPool.GetString(1055856), StringTable.StringPool.GetString(60604), StringTable.StringPool.GetString(1074777) });
                // Maps each item's _MAIN_FORMS value to the identifier generated for it. It is
                // shared by every group in the file, and when the same _MAIN_FORMS value appears
                // twice in one file only its first identifier is kept.
                Dictionary<string, string> ite = new Dictionary<string, string>();

                foreach (DataRow group in groups.Rows)
                {
                    // The pooled filter format receives the bank code, the account, the flag
                    // column as 1 or 0, the group date formatted by DateTimeSelectString, and the
                    // third column as it stands.
                    DataRow[] groupRows = DomicilTable.Select(string.Format(StringTable.StringPool.GetString(1082693), Api.UnquoteSql(di["BANK_CODE"].ToString()), Api.UnquoteSql(di["C_C"].ToString()), Convert.ToBoolean(group[StringTable.StringPool.GetString(1055856)]) ? 1 : 0, Api.DateTimeSelectString(Convert.ToDateTime(group[StringTable.StringPool.GetString(60604)])), group[StringTable.StringPool.GetString(1074777)]));

                    document.AppendLine(StringTable.StringPool.GetString(1081910));
                    document.AppendLine(StringTable.StringPool.GetString(1081929) + Api.Left(StringTable.StringPool.GetString(1081289) + Api.NewId(), 30) + StringTable.StringPool.GetString(1081954));
                    document.AppendLine(StringTable.StringPool.GetString(1081977));
                    document.AppendLine(StringTable.StringPool.GetString(1081455));
                    document.AppendLine("<ProdMsgIdentifier>" + groupRows.Length + "</ProdMsgIdentifier>");
                    document.AppendLine(StringTable.StringPool.GetString(1082020));
                    document.AppendLine(StringTable.StringPool.GetString(1082045));
                    document.AppendLine(StringTable.StringPool.GetString(1082068));
                    document.AppendLine(StringTable.StringPool.GetString(1082103));
                    document.AppendLine(StringTable.StringPool.GetString(1082128));
                    // When the group's value in this column is an empty string, the query row's
                    // column of the same name is written instead.
                    document.AppendLine(StringTable.StringPool.GetString(1082157) + (group[StringTable.StringPool.GetString(1074777)].ToString() == "" ? di[StringTable.StringPool.GetString(1074777)] : group[StringTable.StringPool.GetString(1074777)]) + StringTable.StringPool.GetString(1082174));
                    document.AppendLine(StringTable.StringPool.GetString(1082185));
                    // The flag column chooses between two pooled values.
                    document.AppendLine(StringTable.StringPool.GetString(1082216) + (Convert.ToBoolean(group[StringTable.StringPool.GetString(1055856)]) ? StringTable.StringPool.GetString(1055873) : StringTable.StringPool.GetString(1082237)) + StringTable.StringPool.GetString(1082246));
                    document.AppendLine(StringTable.StringPool.GetString(1082263));
                    DateTime groupDate = Convert.ToDateTime(group[StringTable.StringPool.GetString(60604)]);
                    // The group date is written through a pooled format that takes the year, month
                    // and day as separate numbers.
                    document.AppendFormat(StringTable.StringPool.GetString(1082290), groupDate.Year, groupDate.Month, groupDate.Day);
                    document.AppendLine(StringTable.StringPool.GetString(1082393));
                    document.AppendLine(StringTable.StringPool.GetString(1081622) + Api.TransfXml(di["ID_DD"].ToString(), 70) + StringTable.StringPool.GetString(1081637));
                    document.AppendLine(StringTable.StringPool.GetString(1082410));
                    document.AppendLine(StringTable.StringPool.GetString(1082429));
                    document.AppendLine(StringTable.StringPool.GetString(1081648));
                    string s1 = di["BANK_CODE"].ToString();
                    // The bank code is written with one pooled string removed.
                    document.AppendLine(StringTable.StringPool.GetString(1082454) + s1.Replace(StringTable.StringPool.GetString(100433), "") + StringTable.StringPool.GetString(1031802));
                    document.AppendLine(StringTable.StringPool.GetString(1081845));
                    document.AppendLine(StringTable.StringPool.GetString(1082475));
                    document.AppendLine(StringTable.StringPool.GetString(1082502));
                    document.AppendLine(StringTable.StringPool.GetString(1082525));
                    document.AppendLine(StringTable.StringPool.GetString(1082556) + di[StringTable.StringPool.GetString(1087430)] + StringTable.StringPool.GetString(1082575));
                    document.AppendLine(StringTable.StringPool.GetString(1082588));
                    document.AppendLine(StringTable.StringPool.GetString(1082621));
                    document.AppendLine(StringTable.StringPool.GetString(1082646));
                    document.AppendLine(StringTable.StringPool.GetString(1087451));
                    document.AppendLine(StringTable.StringPool.GetString(1084828));
                    document.AppendLine(StringTable.StringPool.GetString(1087484));
                    document.AppendLine(StringTable.StringPool.GetString(1087511));
                    // This value comes from the query row, not from the domicil rows, so it is the
                    // same for every group in the file.
                    document.AppendLine(StringTable.StringPool.GetString(1083574) + di[StringTable.StringPool.GetString(1084355)].ToString() + StringTable.StringPool.GetString(28133));
                    document.AppendLine(StringTable.StringPool.GetString(1087536));
                    document.AppendLine(StringTable.StringPool.GetString(1087569));
                    document.AppendLine(StringTable.StringPool.GetString(1087624));
                    document.AppendLine(StringTable.StringPool.GetString(1087659));
                    document.AppendLine(StringTable.StringPool.GetString(1087686));
                    document.AppendLine(StringTable.StringPool.GetString(1084868));
                    document.AppendLine(StringTable.StringPool.GetString(1087715));

                    // Each domicil row in the group becomes one transaction. A DBNull in AMOUNT or
                    // ORDER_DATE makes the Convert calls throw, which ends the whole method.
                    foreach (DataRow dr in groupRows)
                    {
                        Progress.ProgressIncrement(1);

                        document.AppendLine(StringTable.StringPool.GetString(1082883));
                        document.AppendLine(StringTable.StringPool.GetString(1082916));
                        // Dl identifies this transaction. It is also the value that ite can keep
                        // for the row's _MAIN_FORMS.
                        string Dl = Api.Left(StringTable.StringPool.GetString(1081289) + Api.NewId(), 35);
                        document.AppendLine(StringTable.StringPool.GetString(1082937) + Dl + StringTable.StringPool.GetString(1082970));
                        document.AppendLine(StringTable.StringPool.GetString(1082997));
                        // The amount is formatted with the pattern "#0.00" and placed next to a
                        // pooled column of the row.
                        document.AppendFormat(StringTable.StringPool.GetString(1083020), dr[StringTable.StringPool.GetString(1072147)], Api.Transform(Convert.ToDouble(dr["AMOUNT"]), "#0.00"));
                        document.AppendLine(StringTable.StringPool.GetString(1083134));
                        document.AppendLine(StringTable.StringPool.GetString(1083163));
                        document.AppendLine("<ContractNo>" + dr["ORDER_NUM"].ToString() + "</ContractNo>");
                        DateTime Data = Convert.ToDateTime(dr["ORDER_DATE"]);
                        document.AppendFormat(StringTable.StringPool.GetString(1083244), Data.Year, Data.Month, Data.Day);
                        document.AppendLine(StringTable.StringPool.GetString(1084179));
                        document.AppendLine(StringTable.StringPool.GetString(1084549));
                        string Ori = dr["N_DOCUM"].ToString();

                        string textAfterDot;
                        string textBeforeDot;
                        // The test is "> 0", so a dot in the first position counts as no dot. For
                        // "12.A", textAfterDot is "A" and textBeforeDot is "12" with the pooled
                        // characters removed.
                        if (Ori.IndexOf(".") > 0)
                        {
                            // When there is no usable dot, textAfterDot becomes the literal "Non
                            // disponibile" and textBeforeDot is the whole N_DOCUM with only one
                            // pooled string removed.
                            textAfterDot = Ori.Substring(Ori.IndexOf(".") + 1);
                            textBeforeDot = Api.Left(Ori, Ori.IndexOf(".")).Replace(StringTable.StringPool.GetString(5243), "").Replace(StringTable.StringPool.GetString(100433), "");
                        }
                        else
                        {
                            textAfterDot = "Non disponibile";
                            textBeforeDot = Ori.Replace(StringTable.StringPool.GetString(100433), "");
                        }
                        document.AppendLine(StringTable.StringPool.GetString(1084603));
                        document.AppendLine(StringTable.StringPool.GetString(1084628));
                        // The part after the dot goes into this element, and the part before the
                        // dot is written further down in the same transaction.
                        document.AppendLine(StringTable.StringPool.GetString(1084661) + textAfterDot + StringTable.StringPool.GetString(1082575));
                        document.AppendLine(StringTable.StringPool.GetString(1084682));
                        document.AppendLine(StringTable.StringPool.GetString(1084717));
                        document.AppendLine(StringTable.StringPool.GetString(1084744));
                        document.AppendLine(StringTable.StringPool.GetString(1084763) + Api.TransfXml(dr["CUST_NAME"].ToString(), 70) + StringTable.StringPool.GetString(1081637));
                        document.AppendLine(StringTable.StringPool.GetString(1084780));
                        document.AppendLine(StringTable.StringPool.GetString(1084801));
                        document.AppendLine(StringTable.StringPool.GetString(1084828));
                        document.AppendLine(StringTable.StringPool.GetString(1084845) + textBeforeDot + StringTable.StringPool.GetString(1031802));
                        document.AppendLine(StringTable.StringPool.GetString(1084868));
                        document.AppendLine(StringTable.StringPool.GetString(1084887));

                        // A non-empty digit-only form of IDENT_FROM_CBI takes precedence, and the
                        // address is then not used for this transaction.
                        string Nom = dr["IDENT_FROM_CBI"].ToString();

                        if (Api.NumOnly(Nom) != "")
                        {
                            document.AppendLine(StringTable.StringPool.GetString(1084916));
                            document.AppendLine(StringTable.StringPool.GetString(1084939));
                            document.AppendLine(StringTable.StringPool.GetString(1084960));
                            document.AppendLine(StringTable.StringPool.GetString(1084995));
                            document.AppendLine(StringTable.StringPool.GetString(1085030));
                            document.AppendLine(StringTable.StringPool.GetString(1085071));
                            document.AppendLine(StringTable.StringPool.GetString(1085118));
                            // Only the digits of IDENT_FROM_CBI are written, as returned by
                            // NumOnly.
                            document.AppendLine(StringTable.StringPool.GetString(1085155) + Api.NumOnly(Nom) + StringTable.StringPool.GetString(1085186));
                            document.AppendLine(StringTable.StringPool.GetString(1085207));
                            document.AppendLine(StringTable.StringPool.GetString(1085244));
                            document.AppendLine(StringTable.StringPool.GetString(1085267));
                        }
                        else
                        {
                            // The address is built from _INDIRIZZO, a pooled separator and
                            // _CIVICO, trimmed, then passed through TransfXml with a length
                            // argument of 140.
                            string addressLine = Api.TransfXml((dr["_INDIRIZZO"].ToString() + StringTable.StringPool.GetString(5243) + dr["_CIVICO"].ToString()).Trim(), 140);
                            // With the pooled string removed, the value must be exactly 20
                            // characters, end with "IT" and have 14 numeric characters from index
                            // 3. StartsWith is tested on the unstripped line. For example,
                            // "ITA12345678901234BIT" passes and is written in its stripped form.
                            if (addressLine.Replace(StringTable.StringPool.GetString(5243), "").Length == 20 && addressLine.StartsWith("IT") && addressLine.Replace(StringTable.StringPool.GetString(5243), "").EndsWith("IT") && Api.IsNumeric(addressLine.Replace(StringTable.StringPool.GetString(5243), "").Substring(3, 14)))
                            {
                                document.AppendLine(StringTable.StringPool.GetString(1084916));
                                document.AppendLine(StringTable.StringPool.GetString(1084939));
                                document.AppendLine(StringTable.StringPool.GetString(1084960));
                                document.AppendLine(StringTable.StringPool.GetString(1087750));
                                document.AppendLine(StringTable.StringPool.GetString(1087771));
                                document.AppendLine(StringTable.StringPool.GetString(1087808));
                                document.AppendLine(StringTable.StringPool.GetString(1087851));
                                document.AppendLine(StringTable.StringPool.GetString(1087890));
                                document.AppendLine(StringTable.StringPool.GetString(1087913) + addressLine.Replace(StringTable.StringPool.GetString(5243), "") + StringTable.StringPool.GetString(1087936));
                                document.AppendLine(StringTable.StringPool.GetString(1085207));
                                document.AppendLine(StringTable.StringPool.GetString(1085244));
                                document.AppendLine(StringTable.StringPool.GetString(1085267));
                            }
                            else
                            {
                                // An empty address leaves this transaction without any block here.
                                if (addressLine != "")
                                {
                                    document.AppendLine(StringTable.StringPool.GetString(1084916));
                                    document.AppendLine(StringTable.StringPool.GetString(1085309) + addressLine + StringTable.StringPool.GetString(1085332));
                                    document.AppendLine(StringTable.StringPool.GetString(1085267));
                                }
                            }
                        }

                        document.AppendLine(StringTable.StringPool.GetString(1085349));

                        if (!ite.ContainsKey(dr["_MAIN_FORMS"].ToString()))
                            ite.Add(dr["_MAIN_FORMS"].ToString(), Dl);
                    }

                    // This closes the group block opened at the start of the group loop.
                    document.AppendLine(StringTable.StringPool.GetString(1085384));
                }
                document.AppendLine(StringTable.StringPool.GetString(1087949));
                document.AppendLine(StringTable.StringPool.GetString(1085442));

                // CreateFile gets the bank code, the path, the finished text, the ite map and the
                // DirectDebit schema choice. A descriptor is added only when it returns true,
                // carrying the IBAN that xIbanFromBban derives from the bank code and the XMLDD
                // format.
                if (CreateFile(di["BANK_CODE"].ToString(), FileNameWithPath, document, ite, sbAcceptDeclines, Api.XsdEnum.DirectDebit)) // Final validation is done here
                    ret.Add(new XmlFileDescriptor(FileNameWithPath, MercatorController.xFunctions.xIbanFromBban(di["BANK_CODE"].ToString()), XmlFileDescriptor.XmlFileFormat.XMLDD));  // if validated, the file is added to the list
            }

            // The progress bar is only created and destroyed on this path, since both early
            // returns happen before it exists.
            Progress.ProgressDestroy();

            // The closing message is suppressed when silent is true, for example when the
            // caller reports results itself.
            if (silent == false)
                Dialogs.Stop(Api.Iif_langue(Globals.Langue, 25), this);

            // The form closes after every run that gets this far, even when no file was produced,
            // and the list is still returned to the caller.
            this.Close();

            return ret;
        }
    }
}
