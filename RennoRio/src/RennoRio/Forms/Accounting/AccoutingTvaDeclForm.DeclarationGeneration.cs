/*
 * Builds a tax declaration XML file from the form's current state and, when mossEnabled is set, a
 * second listing XML file with amounts per country. The method first requires identification keys
 * "1", "2" and "3" and chooses an output folder. It then assembles the main file from literal
 * tags, pooled strings, parameters, form controls, the "4510" account rows of dataSet and the
 * boxes from ComputeDeclarationBoxes. The second file is filled from BuildEntriesByCountry and
 * validated against an XSD. Any failure stops before the final message, the secondary web page
 * call and the fidu action notification.
 */
using System;
using System.IO;
using System.Data;
using System.Globalization;
using System.Diagnostics;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.Xml.XPath;
using MercatorController;
using MercatorApi;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingTvaDeclForm : RennoRio._BaseClasses.BaseForm, IPreviousFiduString
    {
        /// <summary>
        /// Reads several form members set elsewhere: tvaNumber, periodNumber, spinPeriodD,
        /// firstAmount, netInputA, checkBoxOptionB, declarationDate, dataSet and mossEnabled.
        /// </summary>
        private void GenerateTvaDeclaration()
        {
            // Because || short-circuits, an indexer below only runs on a key already found
            // present. Later code reads ParamIdentif["1"], ["2"] and ["3"] directly and relies on
            // this check having passed.
            if
            (Globals.ParamIdentif.ContainsKey("1") == false
            || Globals.ParamIdentif.ContainsKey("2") == false
            || Globals.ParamIdentif.ContainsKey("3") == false
            || Globals.ParamIdentif["1"] == ""
            || Globals.ParamIdentif["2"] == ""
            || Globals.ParamIdentif["3"] == "")
            {
                // Globals.Langue chooses one of the three texts. Nothing has been written yet when
                // the method returns here.
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                    "Les paramétres de l'identification de votre entreprise dans Mercator sont incomplets. Veuillez vérifier les chapitres 1, 2 et 3.",
                    "De identificatie-instellingen van uw onderneming in Mercator zijn onvolledig. Raadpleeg de hoofdstukken 1, 2 en 3.",
                    "The parameters of identification of your company in Mercator are incomplete. Please check the chapters 1, 2 and 3."));
                return;
            }

            // rep is the folder for the main file, and in non-DESK mode also the folder of its
            // temp path.
            string rep;

            // The key's presence is tested in ParamsMap, while its value is read from Params.
            if (Globals.ParamsMap.ContainsKey("DECL_TVA_REP") == true)
            {
                // Only the exact value "DESK" selects the pooled folder path. Any other value, or
                // an absent key, falls back to the temp subfolder of RepDataValue.
                if (Globals.Params["DECL_TVA_REP"] == "DESK")
                {
                    rep = StringPool.GetString(1285158);
                }
                else
                {
                    rep = Globals.RepDataValue + @"\temp";
                }
            }
            else
            {
                rep = Globals.RepDataValue + @"\temp";
            }

            // A false result ends the method before any file name or content is built.
            if (_Divers.EnsureDirectory(rep) == false)
            {
                return;
            }

            // Outside DESK mode a second folder under RepDataValue is ensured as well. In DESK
            // mode no extra folder is ensured here.
            if (this.mossEnabled == true)
            {
                if
                (Globals.ParamsMap.ContainsKey("DECL_TVA_REP") == false ||
                    Globals.Params["DECL_TVA_REP"] != "DESK")
                {
                    if (_Divers.EnsureDirectory(Globals.RepDataValue + StringPool.GetString(1321566)) == false)
                    {
                        return;
                    }
                }
            }

            // Now is read once so that every file name and the main file's timestamp describe the
            // same instant.
            System.DateTime now = System.DateTime.Now;
            // The result is 8 date digits followed by 6 time digits (HHmmss), so Left(nowStr, 8)
            // is the date and Substring(8) is the time. Substring(8, 2) and the later offsets
            // assume this exact layout; changing the format shifts every slice below.
            String nowStr = now.ToString(@"yyyyMMddHHmmss", CultureInfo.InvariantCulture);
            // nowStrUtc stays null unless mossEnabled is set. It is only read inside the block
            // guarded by fileEEC != null, and both are assigned in the same branch.
            string nowStrUtc = null;
            // The name is XBRL_, the key "1" value, 8 date digits, an underscore and 6 time
            // digits. Two runs within the same second therefore produce the same path.
            string fileXmlXbrl = rep + @"\XBRL_" + Globals.ParamIdentif["1"] + @"_" + Api.Left(nowStr, 8) + @"_" +
                                 nowStr.Substring(8) + @".xml";
            // A null fileEEC means no second file. Later null checks decide whether it is built
            // and whether it appears in the final message.
            String fileEEC = null;

            if (mossEnabled == true)
            {
                // The second file's envelope timestamp uses UTC, while its file name keeps the
                // local nowStr digits.
                System.DateTime utcNow = now.ToUniversalTime();
                nowStrUtc = utcNow.ToString(@"yyyyMMddHHmmss", CultureInfo.InvariantCulture);

                if (Globals.ParamsMap.ContainsKey("DECL_TVA_REP") == true && Globals.Params["DECL_TVA_REP"] == "DESK")
                {
                    fileEEC = StringPool.GetString(1321581) +
                              Globals.ParamIdentif["1"] + @"_" + Api.Left(nowStr, 8) + @"_" + nowStr.Substring(8) +
                              ".xml";
                }
                else
                {
                    // In non-DESK mode the listing goes to RepDataValue\temp with an EC_ prefix
                    // and the same key-and-time suffix as the main file.
                    fileEEC = Globals.RepDataValue + @"\temp\" + "EC_" +
                              Globals.ParamIdentif["1"] + @"_" + Api.Left(nowStr, 8) + @"_" + nowStr.Substring(8) +
                              ".xml";
                }
            }

            // The same variable is reassigned to a fresh builder for the second file once the main
            // file has been written.
            StringBuilder sb = new StringBuilder();

            sb.AppendLine(@"<?xml version=""1.0"" encoding=""UTF-8"" standalone=""yes""?>");
            sb.AppendLine(@"<pfs:regulatedFormDataSet xmlns:pfs=""http://www.minfin.fgov.be/InputTaxReturnIV"">");
            sb.AppendLine(StringPool.GetString(1267734) + Globals.ParamIdentif["1"] + @"_" + Api.Left(nowStr, 8) + @"_" +
                          nowStr.Substring(8) + StringPool.GetString(1267767));
            sb.AppendLine(StringPool.GetString(1267800));
            // The timestamp is assembled as YYYY-MM-DDThh:mm:ss from fixed slices of the local
            // nowStr.
            sb.AppendLine(StringPool.GetString(1267847) + Api.Left(nowStr, 4) + @"-" + nowStr.Substring(4, 2) + @"-" + nowStr.Substring(6, 2) + @"T" + nowStr.Substring(8, 2) + @":" + nowStr.Substring(10, 2) + @":" + nowStr.Substring(12, 2) + StringPool.GetString(1267870));
            sb.AppendLine(StringPool.GetString(1267893));
            sb.AppendLine(StringPool.GetString(1267966) + Globals.ParamIdentif["2"] + StringPool.GetString(1268009));
            sb.AppendLine(StringPool.GetString(1268052));
            sb.AppendLine(StringPool.GetString(1268077));
            sb.AppendLine(StringPool.GetString(1268156));

            // The version is read from RennoRio.exe in MainDirectory. Major and minor parts go
            // into one element, and the build part goes into the next.
            FileVersionInfo fvi = FileVersionInfo.GetVersionInfo(Globals.MainDirectory + @"\RennoRio.exe");

            sb.AppendLine(StringPool.GetString(1268260) + fvi.FileMajorPart.ToString() + @"." + fvi.FileMinorPart.ToString() + StringPool.GetString(1268299));
            sb.AppendLine(StringPool.GetString(1268336) + fvi.FileBuildPart + StringPool.GetString(1268377));

            sb.AppendLine(StringPool.GetString(1268416));
            sb.AppendLine(StringPool.GetString(1268483));
            sb.AppendLine(StringPool.GetString(1268570));
            sb.AppendLine(StringPool.GetString(1268671));
            sb.AppendLine(StringPool.GetString(1268698));
            // The same four values are written again below under other pooled prefixes: key "3",
            // tvaNumber, the uppercased ENTETE_COURBE_T2 entry and the identification value under
            // a pooled key. ENTETE_COURBE_T2 is read from ParamsMap without a presence check.
            sb.AppendLine(StringPool.GetString(1268715) + Globals.ParamIdentif["3"] + StringPool.GetString(28133));
            sb.AppendLine(StringPool.GetString(1268728) + Api.NumOnly(tvaNumber) + StringPool.GetString(1268749));
            sb.AppendLine(StringPool.GetString(1268768) +
                          Api.TransfXml(Globals.ParamsMap["ENTETE_COURBE_T2"].ToUpper(), 255) + StringPool.GetString(1268799));
            sb.AppendLine(StringPool.GetString(1268828) +
                          Api.TransfXml(Globals.ParamIdentif[StringPool.GetString(361476)], 30) + StringPool.GetString(1268855));
            sb.AppendLine(StringPool.GetString(1268880));
            sb.AppendLine(StringPool.GetString(1268899));
            sb.AppendLine(StringPool.GetString(1285185));
            sb.AppendLine(StringPool.GetString(1081648) + Globals.ParamIdentif["3"] + StringPool.GetString(28133));
            sb.AppendLine(StringPool.GetString(1285210) + Api.NumOnly(tvaNumber) + StringPool.GetString(1268749));
            sb.AppendLine(StringPool.GetString(1285233) +
                          Api.TransfXml(Globals.ParamsMap["ENTETE_COURBE_T2"].ToUpper(), 255) + StringPool.GetString(1268799));
            sb.AppendLine(StringPool.GetString(1285266) +
                          Api.TransfXml(Globals.ParamIdentif[StringPool.GetString(361476)], 30) + StringPool.GetString(1268855));

            // A positive periodNumber writes spinPeriodD and periodNumber. Otherwise firstAmount
            // and netInputA fill the same two elements. Only the opening pooled line differs
            // between the branches.
            if (periodNumber.Value > 0)
            {
                sb.AppendLine(StringPool.GetString(1321633));
                sb.AppendLine(StringPool.GetString(1192733) + spinPeriodD.Value.ToString() + StringPool.GetString(1192754));
                sb.AppendLine(StringPool.GetString(1285466) + periodNumber.Value.ToString() + StringPool.GetString(1266566));
            }

            else
            {
                sb.AppendLine(StringPool.GetString(1321684));
                sb.AppendLine(StringPool.GetString(1192733) + firstAmount.Value.ToString() + StringPool.GetString(1192754));
                sb.AppendLine(StringPool.GetString(1285466) + netInputA.Value.ToString() + StringPool.GetString(1266566));
            }

            // This closes the element opened by the period branch before the flat list of duty
            // codes follows.
            sb.AppendLine(@"          </duty>");

            // Before 2015 the codes are "3" and "5", and from then on "01" and "02". Exactly one
            // code of the pair gets <true/>: with the box checked, for example, "01" is true and
            // "02" is false.
            if (declarationDate.Year < 2015)
            {
                sb.AppendLine(@"          <duty code=""3"">" + (checkBoxOptionB.Checked ? @"<true/>" : @"<false/>") + @"</duty>");
                sb.AppendLine(@"          <duty code=""5"">" + (!checkBoxOptionB.Checked ? @"<true/>" : @"<false/>") + @"</duty>");
            }
            else
            {
                sb.AppendLine(@"          <duty code=""01"">" + (checkBoxOptionB.Checked ? @"<true/>" : @"<false/>") + @"</duty>");
                sb.AppendLine(@"          <duty code=""02"">" + (!checkBoxOptionB.Checked ? @"<true/>" : @"<false/>") + @"</duty>");
            }

            // Rows whose Compte starts with 4510 are taken in Compte order, and six pooled account
            // numbers are skipped. Each remaining account number becomes the duty code itself.
            foreach (DataRow row in dataSet.Tables[0].Select("Compte LIKE '4510%'", "Compte"))
            {
                String c = row["Compte"].ToString();

                if (c != StringPool.GetString(1321821)
                    && c != StringPool.GetString(1321826)
                    && c != StringPool.GetString(1307998)
                    && c != StringPool.GetString(1308008)
                    && c != StringPool.GetString(1321831)
                    && c != StringPool.GetString(1321836))
                {
                    sb.AppendLine(@"          <duty code=""" + c + @""">" + Api.Transform(Convert.ToDouble(row["mvBilanT"] == DBNull.Value ? row["a.bSolde"] : row["mvBilanT"]), @"0.00").Replace(@".", @"") + @"</duty>");
                }
            }

            // Each box key loses its first character, so a key like "x54" writes code "54". An
            // empty key would make Substring(1) throw. Amounts get the same period removal as the
            // account rows.
            foreach (KeyValuePair<string, double> pair in ComputeDeclarationBoxes())
            {
                sb.AppendLine(@"          <duty code=""" + pair.Key.Substring(1) + @""">" + Api.Transform(pair.Value, @"0.00").Replace(@".", @"") + @"</duty>");
            }

            sb.AppendLine(StringPool.GetString(1194266));
            sb.AppendLine(StringPool.GetString(1194297));
            sb.AppendLine(StringPool.GetString(1287701));
            sb.AppendLine(StringPool.GetString(1194359));
            sb.AppendLine(StringPool.GetString(1268961));

            // Success is judged by whether the file exists afterwards. If it is missing, a message
            // with the path is shown and no second file is attempted.
            Api.StrToFile(sb.ToString(), fileXmlXbrl);

            if (Api.FileExists(fileXmlXbrl) == false)
            {
                Dialogs.Stop(String.Format(StringPool.GetString(762085), fileXmlXbrl));
                return;
            }

            // This block is reached only when mossEnabled was set, because fileEEC is assigned
            // only in that branch.
            if (fileEEC != null)
            {
                sb = new StringBuilder();

                // This file declares iso-8859-15, while the main file declares UTF-8. The bytes
                // actually written depend on StrToFile.
                sb.AppendLine(@"<?xml version=""1.0"" encoding=""iso-8859-15"" standalone=""yes"" ?>");
                sb.AppendLine(@"<pfs:IntraClientListingSDVS xmlns:ns5=""http://www.minfin.fgov.be/StatusIC36_44"" xmlns:pfs=""http://www.minfin.fgov.be/IntraClientListingSDVS"" xmlns:xsi=""http://www.w3.org/2001/XMLSchema-instance"">");
                sb.AppendLine(@"  <ns5:Envelope>");
                sb.AppendLine(@"    <ns5:TimeStamp>" + Api.Left(nowStrUtc, 4) + @"-" + nowStrUtc.Substring(4, 2) + @"-" + nowStrUtc.Substring(6, 2) + @"T" + nowStrUtc.Substring(8, 2) + @":" + nowStrUtc.Substring(10, 2) + @":" + nowStrUtc.Substring(12, 2) + @"</ns5:TimeStamp>");
                sb.AppendLine(@"    <ns5:Comment1 xsi:type=""ns5:Comment1"">Formulaire transmis par internet</ns5:Comment1>");
                sb.AppendLine(StringPool.GetString(1322273));
                sb.AppendLine(StringPool.GetString(1322306));

                if (periodNumber.Value > 0)
                {
                    sb.AppendLine(StringPool.GetString(1322341) + spinPeriodD.Value.ToString() +
                                  StringPool.GetString(1192754));
                    // The second value comes from periodNumber through (periodNumber - 1) / 3 + 1,
                    // whereas the other branch writes netInputA unchanged.
                    sb.AppendLine(StringPool.GetString(1322360) + Convert.ToString((periodNumber.Value - 1) / 3 + 1) +
                                  StringPool.GetString(1322385));
                }

                else
                {
                    sb.AppendLine(StringPool.GetString(1322341) + firstAmount.Value.ToString() +
                                  StringPool.GetString(1192754));
                    sb.AppendLine(StringPool.GetString(1322360) + netInputA.Value.ToString() +
                                  StringPool.GetString(1322385));
                }

                sb.AppendLine(@"    <Client>");
                sb.AppendLine(@"    <ns5:L_BlocCodeType xsi:type=""ns5:L_BlocCodeType"">");
                sb.AppendLine(@"    <ns5:L_FinancingType>");

                // Each TvaAmounts entry of each country becomes one EECFin element. AppendFormat
                // adds no line break, so its child elements share a single line up to the closing
                // tag.
                foreach (KeyValuePair<MercatorController.EecCountryEnum, List<TvaAmounts>>
                    pair in BuildEntriesByCountry())
                {
                    foreach (TvaAmounts eecdata in pair.Value)
                    {
                        sb.AppendLine(@"<ns5:EECFin>");
                        sb.AppendFormat(@"<ns5:CountryEnum xsi:type=""ns5:CountryEnum"">{0}</ns5:CountryEnum>",
                            pair.Key.ToString());
                        sb.AppendFormat(@"<ns5:Rate xsi:type=""ns5:Rate"">{0}</ns5:Rate>",
                            Api.Transform(eecdata.Base, "N0"));
                        // The flag is "1" or "0" depending on whether xVatRateIsStandard accepts
                        // the country, the Base amount and declarationDate.
                        sb.AppendFormat(@"<ns5:VATRateIsStandard xsi:type=""ns5:FieldBool"">{0}</ns5:VATRateIsStandard>",
                            (MercatorController.xFunctions.xVatRateIsStandard(pair.Key, eecdata.Base,
                                this.declarationDate)
                                ? "1"
                                : "0"));
                        // Tva and Total are written through a fourteen-zero pattern, while Base
                        // above uses N0.
                        sb.AppendFormat(@"<ns5:Sum1 xsi:type=""ns5:Field"">{0}</ns5:Sum1>",
                            Api.Transform(eecdata.Tva, "00000000000000"));
                        sb.AppendFormat(@"<ns5:Sum3 xsi:type=""ns5:Field"">{0}</ns5:Sum3>",
                            Api.Transform(eecdata.Total, "00000000000000"));
                        sb.AppendLine(@"</ns5:EECFin>");
                    }
                }

                sb.AppendLine(@"    </ns5:L_FinancingType>");
                sb.AppendLine(@"    </ns5:L_BlocCodeType>");
                sb.AppendLine(@"    </Client>");
                sb.AppendLine(@"  </ns5:Envelope>");
                sb.AppendLine(@"</pfs:IntraClientListingSDVS>");

                Api.StrToFile(sb.ToString(), fileEEC);
                if (Api.FileExists(fileEEC) == false)
                {
                    Dialogs.Stop(String.Format(StringPool.GetString(762085), fileEEC));
                    return;
                }

                // The listing is written first and then validated against the XSD_VAT_INTRA
                // schema. Any reported exception turns the run into a failure.
                Api.XmlValidateRet ret = Api.XmlValidate(fileEEC, Api.XsdEnum.XSD_VAT_INTRA);

                if (ret.ListExceptions.Count > 0)
                {
                    StringBuilder sbErr = new StringBuilder();
                    // The header is chosen by language and has fileEEC substituted into it,
                    // followed by a blank line.
                    sbErr.AppendFormat(
                        _Divers.Iif_langue(Globals.Langue,
                            StringPool.GetString(10958),
                            StringPool.GetString(11033),
                            StringPool.GetString(11116)), fileEEC);
                    sbErr.AppendLine();
                    sbErr.AppendLine();

                    // Each error becomes its message, a line number and a position, with a line
                    // break between errors but none after the last one.
                    foreach (Api.XmlValidateError error in ret.ListExceptions)
                    {
                        sbErr.Append(error.Message);
                        sbErr.Append(
                            @" - " +
                            _Divers.Iif_langue(Globals.Langue, StringPool.GetString(375340),
                                StringPool.GetString(375349),
                                StringPool.GetString(375358)) +
                            @" " + error.LineNumber + @" - " +
                            _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1088230),
                                StringPool.GetString(1088247),
                                StringPool.GetString(1088230)) +
                            @" " + error.LinePosition);

                        if (error != ret.ListExceptions[ret.ListExceptions.Count - 1])
                        {
                            sbErr.AppendLine();
                        }
                    }

                    // The invalid file gets the ECERR extension, and any older file of that name
                    // is deleted first. Delete or move failures are swallowed so that the error
                    // dialog still appears.
                    string newFile = Api.ForceExt(fileEEC, @"ECERR");

                    try
                    {
                        if (File.Exists(newFile) == true)
                        {
                            File.Delete(newFile);
                        }

                        File.Move(fileEEC, newFile);
                    }
                    catch
                    {
                    }

                    Dialogs.Stop(sbErr.ToString());

                    // After a validation failure the main file stays where it was written, but the
                    // success message and the fidu action are skipped.
                    return;
                }
            }

            // The language-chosen text is followed by the main path and, when a listing was
            // written, a comma and its path.
            Dialogs.Stop
            (
                _Divers.Iif_langue(Globals.Langue,
                    StringPool.GetString(1194392),
                    StringPool.GetString(1194457),
                    StringPool.GetString(1268998)) + @" : " + fileXmlXbrl +
                (fileEEC != null ? "" + @", " + fileEEC : @"")
            );

            // This call and the fidu notification run only after every file was written and any
            // validation passed.
            _Divers.OpenSecondaryWebPageOnce(false);

            MultiStatic.ProcessFiduAction
            (
                this,
                FiduActionTypes.DECLAR_TVA
            );
        }
    }
}
