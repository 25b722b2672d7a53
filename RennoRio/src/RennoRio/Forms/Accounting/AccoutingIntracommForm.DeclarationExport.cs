using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using System.IO;
using System.Text;
using System.Diagnostics;
using System.Drawing.Drawing2D;
using System.Globalization;
using MercatorTunnel;
using System.Drawing.Printing;
using RennoRio;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
    public partial class AccoutingIntracommForm : BaseForm, IPreviousFiduString
    {
        private void ExportIntracommDeclaration()
        {
            if (!Globals.ParamIdentif.ContainsKey("SIREN") || !Globals.ParamIdentif.ContainsKey("TVA") || !Globals.ParamIdentif.ContainsKey("APE") || Globals.ParamIdentif["SIREN"] == "" || Globals.ParamIdentif["TVA"] == "" || Globals.ParamIdentif["APE"] == "")
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir les données SIREN et TVA et APE", "Please enter the data SIREN TVA and APE", "Prosimo vnesite SIREN TVA in APE"));
                return;
            }
            string Folder;
            if (Globals.ParamsMap.ContainsKey("ACO_ACTIVER_INTRACOM_CO_CEE"))
            {
                if (Globals.Params["ACO_ACTIVER_INTRACOM_CO_CEE"] == "1")
                    Folder = @"M:\intracom";
                else
                    Folder = Globals.RepDataValue + "\\intracom";
            }
            else
            {
                Folder = Globals.RepDataValue + "\\intracom";
            }
            if (!_Divers.EnsureDirectory(Folder))
            {
                return;
            }
            string x = DateTime.Now.ToString("yyyyMMddHHmmss", DateTimeFormatInfo.InvariantInfo);
            string filename = Folder + "\\intracom-cee-" + Globals.ParamIdentif["SIREN"] + "-" + Api.Left(x, 8) + "-" + x.Substring(8) + ".xml";
            var dataSet = BuildReport();
            if (dataSet == null)
            {
                return;
            }
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("﻿<?xml version=\"1.0\" encoding=\"UTF-8\"?>");
            sb.AppendLine("<ICP xmlns:xsi=\"http://www.w3.org/2001/XMLSchema-instance\" xmlns:xsd=\"http://www.w3.org/2001/XMLSchema\">");
            sb.AppendLine(StringPool.GetString(1267734) + Globals.ParamIdentif["SIREN"] + "-" + Api.Left(x, 8) + "-" + x.Substring(8) + StringPool.GetString(1267767));
            sb.AppendLine(StringPool.GetString(1267800));
            sb.AppendLine(StringPool.GetString(1267847) + Api.Left(x, 4) + StringPool.GetString(100433) + x.Substring(4, 2) + StringPool.GetString(100433) + x.Substring(6, 2) + StringPool.GetString(741726) + x.Substring(8, 2) + StringPool.GetString(70254) + x.Substring(10, 2) + StringPool.GetString(70254) + x.Substring(12, 2) + StringPool.GetString(1267870));
            sb.AppendLine(StringPool.GetString(1267893));
            sb.AppendLine("\t<TVA>" + Globals.ParamIdentif["TVA"] + "</TVA>");
            sb.AppendLine(StringPool.GetString(1268052));
            sb.AppendLine(StringPool.GetString(1268077));
            sb.AppendLine(StringPool.GetString(1268156));
            FileVersionInfo version = FileVersionInfo.GetVersionInfo(Globals.MainDirectory + StringPool.GetString(1268235));
            sb.AppendLine(StringPool.GetString(1268260) + version.FileMajorPart.ToString() + "." + version.FileMinorPart.ToString() + StringPool.GetString(1268299));
            sb.AppendLine(StringPool.GetString(1268336) + version.FileBuildPart + StringPool.GetString(1268377));
            sb.AppendLine(StringPool.GetString(1268416));
            sb.AppendLine(StringPool.GetString(1268483));
            sb.AppendLine(StringPool.GetString(1268570));
            sb.AppendLine(StringPool.GetString(1268671));
            sb.AppendLine(StringPool.GetString(1268698));
            sb.AppendLine("\t\t<SIREN>" + Globals.ParamIdentif["APE"] + "</SIREN>");
            sb.AppendLine(StringPool.GetString(1268728) + Api.NumOnly(taxNumber) + StringPool.GetString(1268749));
            sb.AppendLine("\t\t<corporateName>" + Api.TransfXml(Globals.ParamsMap["RAISON_SOCIALE_1"].ToUpper(), 255) + "</corporateName>");
            sb.AppendLine("\t<corporateName>" + Api.TransfXml(Globals.ParamIdentif["LIBELLE"], 30) + "</corporateName>");
            sb.AppendLine(StringPool.GetString(1268880));
            sb.AppendLine(StringPool.GetString(1268899));
            sb.AppendLine(StringPool.GetString(1285185));
            sb.AppendLine("\t\t\t<SIREN>" + Globals.ParamIdentif["APE"] + "</SIREN>");
            sb.AppendLine(StringPool.GetString(1285210) + Api.NumOnly(taxNumber) + StringPool.GetString(1268749));
            sb.AppendLine("\t\t\t<corporateName>" + Api.TransfXml(Globals.ParamsMap["RAISON_SOCIALE_1"].ToUpper(), 255) + "</corporateName>");
            sb.AppendLine("\t\t\t<corporateName>" + Api.TransfXml(Globals.ParamIdentif["LIBELLE"], 30) + "</corporateName>");
            if (Convert.ToInt32(annualYearPicker.Value) > 0)
            {
                sb.AppendFormat(@"<period periodicityTypeCode=""{0}"">", (intracommType == IntracommType.Sale) ? "Semestriel" : "Annuel");
                sb.AppendLine(StringPool.GetString(1192733) + annualYearPicker.Value.ToString() + StringPool.GetString(1192754));
                sb.AppendLine("\t\t\t</period>");
            }
            else if (Convert.ToInt32(fourthValueBox.Value) > 0)
            {
                sb.AppendFormat(@"<period periodicityTypeCode=""{0}"">", (intracommType == IntracommType.Sale) ? "Semestriel" : "Annuel");
                sb.AppendLine(StringPool.GetString(1192733) + periodMonthYearPicker.Value.ToString() + StringPool.GetString(1192754));
                sb.AppendLine("\t\t\t\t<startDate>" + fourthValueBox.Value.ToString() + "</startDate>");
            }
            else
            {
                sb.AppendFormat(@"<period periodicityTypeCode=""{0}"">", (intracommType == IntracommType.Sale) ? "Semestriel" : "Annuel");
                sb.AppendLine(StringPool.GetString(1192733) + firstAmount.Value.ToString() + StringPool.GetString(1192754));
                sb.AppendLine("\t\t\t\t<startDate>" + periodBox.Value.ToString() + "</startDate>");
            }
            sb.AppendLine("\t\t\t<declarationsSubject amountReference=\"Euro\" currency=\"EUR\">");

            int i = 1;
            double total = 0;
            foreach (DataRow item in dataSet.Tables[0].Rows)
            {
                if (item["ID_COMPTE"].ToString() == "")
                {
                    continue;
                }
                if (Math.Round((Api.ConvertToDouble(item["_SOLDE_DA_N_"])),Globals.DEC_DEV_C) == 0)
                {
                    continue;
                }
                sb.AppendFormat(@"<declaration partnerTypeCode=""{1}"">", i, Api.Left(item["ID_COMPTE"].ToString(), 2));
                sb.AppendFormat(@"<number declarationNumber=""{0}"">{1}</number>", i, item["ID_COMPTE"].ToString().Substring(2));
                sb.AppendFormat(@"<amount amountNumber=""{0}"" amountReference=""Euro"" currency=""EUR"" amountTypeCode=""SH"">{1}</amount>", i, Api.Transform(Convert.ToDouble(item["_SOLDE_DA_N_"]), "ffffffff.ff").Replace(".", "-"));
                i++;
                total += Convert.ToDouble(item["_SOLDE_DA_N_"]);
            }
            sb.AppendFormat("<totalAmount amountReference=\"Euro\" currency=\"EUR\">{0}</totalAmount>", Api.Transform(total, "ffffffff.ff").Replace(".", "-"));
            if (intracommType == IntracommType.Purchase)
            {
                i = 1;
                total = 0;
                foreach (DataRow item in dataSet.Tables[1].Rows)
                {
                    if (item["ID_COMPTE"].ToString() == "")
                    {
                        continue;
                    }
                    if (Math.Round((Api.ConvertToDouble(item["_SOLDE_DA_N_"])),Globals.DEC_DEV_C) == 0)
                    {
                        continue;
                    }
                    sb.AppendFormat(@"<declaration partnerTypeCode=""{1}"">", i, Api.Left(item["ID_COMPTE"].ToString(), 2));
                    sb.AppendFormat(@"<number declarationNumber=""{0}"">{1}</number>", i, item["ID_COMPTE"].ToString().Substring(2));
                    sb.AppendFormat(@"<amount amountNumber=""{0}"" amountReference=""Euro"" currency=""EUR"" amountTypeCode=""RP"">{1}</amount>", i, Api.Transform(Convert.ToDouble(item["_SOLDE_DA_N_"]), "ffffffff.ff").Replace(".", "-"));
                    i++;
                    total += Convert.ToDouble(item["_SOLDE_DA_N_"]);
                }
                sb.AppendFormat("<totalAmount amountReference=\"Euro\" currency=\"EUR\">{0}</totalAmount>", Api.Transform(total, "ffffffff.ff").Replace(".", "-"));
            }
            i = 1;
            total = 0;
            foreach (DataRow item in dataSet.Tables[intracommType == IntracommType.Purchase ? 2 : 1].Rows)
            {
                int PartnerCountry = Api.ConvertToInt32(item["ISO_PARTENAIRE"]);
                int Year = Api.ConvertToInt32(item["ANNEE_FACTURE"]);
                if (item["ID_COMPTE"].ToString() == "")
                {
                    continue;
                }
                if (PartnerCountry == 0)
                {
                    continue;
                }
                if (Year < 1900)
                {
                    continue;
                }
                if (Math.Round((Api.ConvertToDouble(item["_SOLDE_DA_N_"])),Globals.DEC_DEV_C) == 0)
                {
                    continue;
                }
                sb.AppendFormat(@"<transfers declarationNumber=""{0}"" partnerTypeCode=""{1}"">", i, Api.Left(item["ID_COMPTE"].ToString(), 2));
                sb.AppendFormat(@"<invoice invoiceNumber=""{0}"" partnerTypeCode=""{1}"">", i, item["ID_COMPTE"].ToString().Substring(2));
                sb.AppendFormat(@"<partnerVAT partnerVATNumber=""{1}"">", i, Year);
                if (PartnerCountry > 4) {
                    sb.AppendFormat(@"<countryCode countryCode=""{1}"">{1}</countryCode>", i, PartnerCountry - 4);
                }
                else{
                    sb.AppendFormat(@"<countryCode countryCode=""{1}"">{1}</countryCode>", i, PartnerCountry);
                }
                sb.AppendFormat(@"<partnerVATID partnerVATIDNumber=""{0}"">{1}</partnerVATID>", i, item[StringPool.GetString(30338)].ToString());
                sb.AppendFormat(@"<amount amountNumber=""{0}"" amountReference=""Euro"" currency=""EUR"" amountTypeCode=""SH"">{1}</amount>", i, Api.Transform(Convert.ToDouble(item["_SOLDE_DA_N_"]), "ffffffff.ff").Replace(".", "-"));
                if (intracommType == IntracommType.Purchase) { if (item["AO_TP"]!=DBNull.Value){ if (Convert.ToBoolean(item["AO_TP"])) sb.AppendFormat(@"<amount amountNumber=""{0}"" amountReference=""Euro"" currency=""EUR"" amountTypeCode=""RP"">0</amount>", i);}}

                i++;
                if (item[StringPool.GetString(30338)].ToString() == StringPool.GetString(100433))
                {
                    total -= Convert.ToDouble(item["_SOLDE_DA_N_"]);
                }
                else
                {
                    total += Convert.ToDouble(item["_SOLDE_DA_N_"]);
                }
            }
            sb.AppendFormat("<totalAmount amountReference=\"Euro\" currency=\"EUR\">{0}</totalAmount>", Api.Transform(total, "ffffffff.ff").Replace(".", "-"));
            sb.AppendLine("\t\t\t</declarationsSubject>");
            sb.AppendLine("\t\t</ICPSend>");
            sb.AppendLine("\t</ICPSends>");
            sb.AppendLine("</ICP>");
            sb.AppendLine(StringPool.GetString(1268961));
            Api.StrToFile(sb.ToString(), filename);

            if (!Api.FileExists(filename))
            {
                Dialogs.Stop(string.Format("Le fichier CSV des écritures n'a pas été généré. \n{0}", filename));
                return;
            }
            Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Fichier généré : \r\n", "File generated : \r\n", "") + "\r\n" + filename);
            _Divers.OpenSecondaryWebPageOnce(false);
            MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_CEE);
        }

    }
}
