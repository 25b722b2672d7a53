/*
 * Builds the data and parameters for a VAT report from the form's current state and then either
 * opens the report layout for editing or runs it to preview and printer. The handler branches on
 * currentAction, compared against three pooled strings, and each branch reads a different set of
 * controls. All branches read the shared dataSet.Tables[0] rows, whose TOTAL_LCA, NB_RECORDS,
 * CODE_CLIENT, CODE_LOOP and LIB_VAR columns feed both the RECAPITULATIF and RECAP tables. The
 * mossEnabled flag decides whether per-country rate rows are generated. Parameters go into one
 * dictionary, and the layout file chosen from currentAction and BuildVersion names the report.
 */
using System;
using System.Collections.Generic;

using System.Data;
using System.Text;
using System.Windows.Forms;
using MercatorController;
using MercatorApi;
#region Using directives
using RennoRio._BaseClasses;
using RennoRio.Reporting;
using System.Linq;
#endregion

using Dialogs2;



namespace RennoRio.Forms.Accounting
{
	public partial class AccoutingTvaDeclForm :  BaseForm , IPreviousFiduString
    {
        /// <summary>
        /// Event-handler signature, so it can be wired to a button or menu; it returns early
        /// without building anything when a precondition check or the user's answer stops it.
        /// </summary>
        private void PrintTvaReport(object sender, EventArgs e)
        {
            // For the first action, the declaration is printed first. When the form is editable,
            // the user is then asked whether to save values, and a No answer ends the handler
            // before the report is built.
            if (currentAction == StringPool.GetString(249857))
            {
                PrintTvaDeclaration(null, null);
                if (!isReadOnly)
                    if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez-vous sauvegarder les 'valeurs'", "Would you like to save values", "Möchten Sie die aktuellen Werte sichern") + "\n" + _Divers.Iif_langue(Globals.Langue, "pour les utiliser une autre fois ?", "to use them next time ?", "für ein andermal speichern?")))
                        return;
            }
            else if (currentAction == StringPool.GetString(361300))
            {
                // The second action is abandoned entirely when ValidateNoNegativeRows reports a
                // problem.
                if (!ValidateNoNegativeRows())
                    return;
            }

            // A one-row table with one Double column per selected row; the second loop reruns the
            // same Select with the same sort, so values land in the columns created here.
            DataTable mt1DataTable = new DataTable();
            mt1DataTable.TableName = "RECAPITULATIF";

            foreach (DataRow dr in dataSet.Tables[0].Select("TOTAL_LCA", "CODE_CLIENT"))
            {
                // Column names are "COL" plus the client code, e.g. code 1234 gives COL1234; two
                // rows with the same code would make Columns.Add throw DuplicateNameException.
                mt1DataTable.Columns.Add("COL" + dr["CODE_CLIENT"].ToString(), Type.GetType("System.Double"));
            }
            
            

            DataRow nil = mt1DataTable.NewRow();

            foreach (DataRow dr in dataSet.Tables[0].Select("TOTAL_LCA", "CODE_CLIENT"))
            {
                // TOTAL_LCA is preferred, and NB_RECORDS stands in when TOTAL_LCA is DBNull; the
                // same fallback is used everywhere an amount is read below.
                nil["COL" + dr["CODE_CLIENT"].ToString()] =
                      dr["TOTAL_LCA"] != DBNull.Value ? dr["TOTAL_LCA"] : dr["NB_RECORDS"];
            }
            mt1DataTable.Rows.Add(nil);
 
            // Path is MainDir + "Etat\" + currentAction + suffix + a pooled ending. The suffix is
            // "Cee.mt1" for the second action at BuildVersion 2013 or above, "Oss.mts" for the
            // third action at 2014 or above, and empty otherwise.
            string fileTarget = Globals.MainDir + @"Etat\" + currentAction
                + (currentAction == StringPool.GetString(361300) && BuildVersion >= 2015 ? @"Cee.mt1" : currentAction == StringPool.GetString(361300) && BuildVersion >= 2013 ? @"Cee.mt1" : (currentAction == StringPool.GetString(424947) && BuildVersion >= 2014) ? @"Oss.mts" : "") + StringPool.GetString(759914);

            DataSet atttDataSet = new DataSet();
            atttDataSet.Tables.Add(mt1DataTable);




            // RECAP gets one row per country and rate pair that has a non-zero amount; it is added
            // to the dataset even when mossEnabled is false and it stays empty.
            DataTable codeLoopTable = new DataTable("RECAP");
            codeLoopTable.Columns.Add("CODE", Type.GetType("System.String"));
            DataColumn montant = codeLoopTable.Columns.Add("TOTAL_MOSS", Type.GetType("System.Double"));
            DataColumn libelle = codeLoopTable.Columns.Add("LIB_TOT_MOSS", Type.GetType("System.String"));
            DataColumn valeurMois = codeLoopTable.Columns.Add("VALEUR_LCA_MOIS", Type.GetType("System.Double"));
            DataColumn debMois = codeLoopTable.Columns.Add("DEP_LCA_MOIS", Type.GetType("System.Double"));

            if (mossEnabled)
            {
                // Language selector for the row labels: taken from comboBoxRegime or
                // comboBoxPeriod, and left null for any other action.
                string CountryCode = null;
                if (currentAction == StringPool.GetString(249857))
                {
                    CountryCode = comboBoxRegime.SelectedValue.ToString();
                }
                else if (currentAction == StringPool.GetString(361300))
                {
                    CountryCode = comboBoxPeriod.SelectedValue.ToString();
                }

                // The enum value is formatted into the filter, so rows are matched on the enum
                // member's name in CODE_LOOP.
                foreach (MercatorController.EecCountryEnum Country in Enum.GetValues(typeof(MercatorController.EecCountryEnum)))
                {
                    foreach (DataRow dr in dataSet.Tables[0].Select(string.Format("CODE_LOOP = '{0}'", Country), "CODE_CLIENT"))
                    {
                        double Amount = Convert.ToDouble(dr["TOTAL_LCA"] != DBNull.Value ? dr["TOTAL_LCA"] : dr["NB_RECORDS"]);
                        // The companion row is the one in the same country whose LIB_VAR equals
                        // CODE_CLIENT from its fifth character on; its amount becomes
                        // AmountExcluded.
                        DataRow[] resRows = dataSet.Tables[0].Select(string.Format("CODE_LOOP = '{0}' AND LIB_VAR = '{1}'", Country, dr["CODE_CLIENT"].ToString().Substring(4)));
                        double AmountExcluded = Convert.ToDouble(resRows[0]["TOTAL_LCA"] != DBNull.Value ? resRows[0]["TOTAL_LCA"] : resRows[0]["NB_RECORDS"]);
                        // A pair is dropped only when both amounts round to zero at two decimals,
                        // e.g. 0.004 and -0.003 are both skipped.
                        if (System.Math.Round(Amount, 2) == 0 && System.Math.Round(AmountExcluded, 2) == 0)
                            continue;
                        // The rate is the numeric tail of CODE_CLIENT divided by ten: a tail of
                        // "210" gives 21.0 and "55" gives 5.5.
                        double vatRate = Convert.ToDouble(dr["CODE_CLIENT"].ToString().Substring(4)) / 10;
                        // Values follow column order: the country goes into CODE, the rate into
                        // TOTAL_MOSS, the label into LIB_TOT_MOSS, then Amount and AmountExcluded.
                        // The label depends on whether the rate is the standard one for that
                        // country at declarationDate.
                        codeLoopTable.Rows.Add(Country, vatRate
                           ,(MercatorController.xFunctions.xVatRateIsStandard(Country, vatRate, declarationDate)) ? _Divers.Iif_langue(CountryCode, "NORM FR : Ttes FNRegularTotalAmount (b)", "MwSt regulär   : Tot brut hors FN", "NORM FR : Ttes FNRegularTotalAmount (b)") :
                                                                 _Divers.Iif_langue(CountryCode, "TAUX R FR : Ttes tot brut (b)", "Reduzierte MwSt. :  Tot brut", "TVA réduite    : Tot    ht")
                           , Amount, AmountExcluded);
                    }
                }
            }

            atttDataSet.Tables.Add(codeLoopTable);

            // The dataset is filled for the layout's file stem before parameters are gathered.
            ReportingStatic.FillDataset(atttDataSet, Api.JustStem(fileTarget));

            // Dictionary.Add throws on a repeated key, so each branch adds each key once and the
            // common keys added after the branches must not appear inside them.
            Dictionary<string, object> htDicoParams = new Dictionary <string, object>();

            htDicoParams.Add("USER", this.Text);

            if (currentAction == StringPool.GetString(249857))
            {
                htDicoParams.Add("MM", this.creditInputA.Value);
                htDicoParams.Add("ANNEE", this.creditInputB.Value);
                htDicoParams.Add("ANNEE_M1", this.deductibleInputB.Value);
                htDicoParams.Add("ANNEE_M2", this.deductibleInputA.Value);
                htDicoParams.Add("TYPECALC", this.comboBoxRegime.SelectedValue);
                htDicoParams.Add(StringPool.GetString(1312754), this.dateTimeStart.Value);
                htDicoParams.Add("OPT_HISTO_VENTE", this.checkBoxSigned.Checked);
                htDicoParams.Add("OPT_HISTO_DEPENSE", this.checkBoxDraft.Checked);
                htDicoParams.Add("OPT_VALO_TAUX_VAT_RESIDENCE", this.checkBoxMoss.Checked);
                htDicoParams.Add("VENTILATION_VAT", this.emailTextBox.Text);
            }
            else if (currentAction == StringPool.GetString(361300))
            {
                // Picks the wording of LABEL_MOIS below; any value other than "fr" or "de" falls
                // to the English text.
                string strLang = this.comboBoxPeriod.SelectedValue.ToString();

                htDicoParams.Add("MM", this.periodNumber.Value);
                htDicoParams.Add("ANNEE", this.spinPeriodD.Value);
                htDicoParams.Add("ANNEE_M1", this.netInputA.Value);
                htDicoParams.Add("ANNEE_M2", this.firstAmount.Value);
                htDicoParams.Add("TYPECALC", this.comboBoxPeriod.SelectedValue);
                htDicoParams.Add(StringPool.GetString(1312754), this.dateTimeEnd.Value);
                htDicoParams.Add("OPT_HISTO_VENTE", this.checkBoxOptionA.Checked);
                htDicoParams.Add(StringPool.GetString(1312887), this.checkBoxOptionB.Checked);
                htDicoParams.Add(StringPool.GetString(1312916), this.codeTextBox.Text);
                int month;
                int year;
                // Make the date of payment
                if (periodNumber.Value != 0)
                {
                    // The due month is the month after the period, wrapping to January: period 12
                    // of year Y gives month 1 of year Y+1.
                    month = (Convert.ToInt32(periodNumber.Value) == 12 ? 1 : Convert.ToInt32(periodNumber.Value) + 1);
                    year = Convert.ToInt32(spinPeriodD.Value) + (month == 1 ? 1 : 0);

                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "MOIS DE " + Api.Iif_langue(ApiLangues.F, 100 + Convert.ToInt32(periodNumber.Value)) + " " + spinPeriodD.Value.ToString() + StringPool.GetString(1282144));
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", "MONAT " + Api.Iif_langue(ApiLangues.D, 100 + Convert.ToInt32(periodNumber.Value)).ToUpper() + StringPool.GetString(1313027) + spinPeriodD.Value.ToString());
                    else
                        htDicoParams.Add("LABEL_MOIS", "MONTH OF " + Api.Iif_langue(ApiLangues.E, 100 + Convert.ToInt32(periodNumber.Value)) + " " + spinPeriodD.Value.ToString());


                }
                else if (netInputA.Value == 1)
                {
                    // With no month chosen, netInputA picks a period in the year from firstAmount:
                    // 1, 2 and 3 give due months 4, 7 and 10 of that year, and 4 gives month 1 of
                    // the next year.
                    month = 4;
                    year = Convert.ToInt32(firstAmount.Value);
                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "ANNEE " + year + StringPool.GetString(1282144));
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1313064) + year);
                    else
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1282431) + year);
                }
                else if (netInputA.Value == 2)
                {
                    month = 7;
                    year = Convert.ToInt32(firstAmount.Value);
                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "SEMESTRE " + year + StringPool.GetString(1282144));
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1313153) + year);
                    else
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1282633) + year);
                }
                else if (netInputA.Value == 3)
                {
                    month = 10;
                    year = Convert.ToInt32(firstAmount.Value);
                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "TRIRMESTRE " + year + StringPool.GetString(1282144));
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1313242) + year);
                    else
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1282837) + year);
                }
                else if (netInputA.Value == 4)
                {
                    month = 1;
                    year = Convert.ToInt32(firstAmount.Value) + 1;
                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "MOIS ANNUEL " + firstAmount.Value + StringPool.GetString(1282144));
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1313331) + firstAmount.Value);
                    else
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1283041) + firstAmount.Value);
                }
                else
                {
                    // Any other combination still produces a date (14 January 1900) so that
                    // LABEL_DATE_SUP is always set.
                    month = 1;
                    year = 1900;
                    if (strLang == "fr")
                        htDicoParams.Add("LABEL_MOIS", "UNKNOWN MOIS");
                    else if (strLang == "de")
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1313420));
                    else
                        htDicoParams.Add("LABEL_MOIS", StringPool.GetString(1283199));
                }
                // The due date is the 14th, moved forward to Monday when it falls on a weekend:
                // Saturday adds two days and Sunday adds one.
                DateTime dt = new DateTime(year, month, 14);
                if (dt.DayOfWeek == DayOfWeek.Saturday)
                {
                    dt = dt.AddDays(2);
                }
                else if (dt.DayOfWeek == DayOfWeek.Sunday)
                {
                    dt = dt.AddDays(1);
                }
                // Month names are looked up at index 100 + month in the language parsed from
                // comboBoxPeriod.
                htDicoParams.Add("LABEL_DATE_SUP", dt.Day + " " + Api.Iif_langue(Api.ApiLangueFromString(this.comboBoxPeriod.SelectedValue.ToString()), 100 + dt.Month) + " " + dt.Year);
                // Each computed box becomes a MONTANT_DEVISE_<key> parameter.
                foreach (KeyValuePair<string, double> pair in ComputeDeclarationBoxes())
                {
                    htDicoParams.Add("MONTANT_DEVISE_" + pair.Key, pair.Value);
                }
            }
            else if (currentAction == StringPool.GetString(424947))
            {
                htDicoParams.Add("MM", this.lastInputA.Value);
                htDicoParams.Add("ANNEE", this.lastInputB.Value);
                htDicoParams.Add("ANNEE_M1", this.otherInputA.Value);
                htDicoParams.Add("ANNEE_M2", this.otherInputB.Value);
                htDicoParams.Add(StringPool.GetString(1313482), this.firstNameTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313511), this.companyTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313540), this.cityTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313569), this.faxTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313590), this.phoneTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313611), this.textBoxAddress.Text);
                htDicoParams.Add(StringPool.GetString(1313634), this.comboBoxStatus.SelectedValue);
                htDicoParams.Add(StringPool.GetString(1313661), this.lastNameTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1313700), this.addressLineTextBox.Text);
                htDicoParams.Add(StringPool.GetString(1312754), this.dateTimeDeclaration.Value);
                htDicoParams.Add(StringPool.GetString(1313721), this.comboBoxCountry.SelectedValue);
                htDicoParams.Add(StringPool.GetString(1313754), this.employeeCountInput.Value);
                htDicoParams.Add(StringPool.GetString(1313781), this.textBoxStreet.Text);

                // IS_ZERO_RATE stays true only if every row's amount rounds to zero at five
                // decimals; an empty table also yields true.
                bool bolIsZeroVat = true ;
                foreach ( DataRow dr in dataSet.Tables[0].Rows )
                {
                    double dblVatRate = Convert.ToDouble(dr["TOTAL_LCA"] == DBNull.Value ? dr["NB_RECORDS"] : dr["TOTAL_LCA"]);
                    if(Math.Round(dblVatRate,5)!=0)
                    {
                        bolIsZeroVat =false;
                        break;
                    }
                }
                htDicoParams.Add("IS_ZERO_RATE",bolIsZeroVat);

                int dueMonth;
                string periodLabel;
                // Same due-month mapping as the second action, but without a year, and with 0 as
                // the fallback month; a chosen month gives its English name in upper case as the
                // period label.
                if (lastInputA.Value != 0)
                {
                    dueMonth = (lastInputA.Value == 12 ? 1 : lastInputA.Value + 1);
                    periodLabel = Api.Iif_langue(ApiLangues.E, 100 + lastInputA.Value).ToUpper();
                }
                else if (otherInputA.Value == 1)
                {
                    dueMonth = 4;
                    periodLabel = StringPool.GetString(1313849);
                }
                else if (otherInputA.Value == 2)
                {
                    dueMonth = 7;
                    periodLabel = StringPool.GetString(1313876);
                }
                else if (otherInputA.Value == 3)
                {
                    dueMonth = 10;
                    periodLabel = StringPool.GetString(1313901);
                }
                else if (otherInputA.Value == 4)
                {
                    dueMonth = 1;
                    periodLabel = StringPool.GetString(1313926);
                }
                else
                {
                    dueMonth = 0;
                    periodLabel = StringPool.GetString(1313951);
                }
                // The due month is appended as a plain number, so month 1 gives "1" after the
                // pooled prefix.
                htDicoParams.Add(StringPool.GetString(1313962), StringPool.GetString(1313997) + dueMonth.ToString());
                htDicoParams.Add(StringPool.GetString(1314004), periodLabel);
                foreach (KeyValuePair<string, double> pair in ComputeBalanceBoxes())
                {
                    htDicoParams.Add("MONTANT_DEVISE_" + pair.Key, pair.Value);
                }
            }
            // Address label and the mossEnabled flag are added for every action.
            htDicoParams.Add("ADRESSE", BuildDisplayLabel());
            htDicoParams.Add(StringPool.GetString(1314060), mossEnabled);

            bool result;
            // When checked, the layout is read from fileTarget, opened in the editor with the
            // prepared data, and written back to the same file; nothing is printed and no fidu
            // action runs.
            if (this.checkBoxShowAll.Checked)
            {
                Api.StrToFile(ReportingStatic.Reporting.EditLayout(Api.JustStem(fileTarget), Api.FileToStr(fileTarget), atttDataSet, htDicoParams), fileTarget);
            }
            else
            {
                // Otherwise the report goes to preview and printer, and the DECLAR_TVA fidu action
                // is processed after RunReport returns, whatever it returned.
                List<OutputDescriptor> ldOutputs = new List<OutputDescriptor>();

                ldOutputs.Add(new OutputDescriptorPreview());
                ldOutputs.Add(new OutputDescriptorPrint());

                result = ReportingStatic.Reporting.RunReport(this.Text ,fileTarget, atttDataSet, ldOutputs, htDicoParams);

                MultiStatic.ProcessFiduAction(this, FiduActionTypes.DECLAR_TVA);
            }
          
        }


    }
}
