/*
 * Runs the form's intracomm actions: a check query, a listing report and exports. RunCheck builds
 * a query for the current form kind, runs it over the period from GetPeriodRange and sets the
 * shared checkPassed flag. RunListing, RunStandard and RunSecondary each call RunCheck with null
 * arguments first and go on only if the check passed. The check passes only when the query returns
 * no rows; otherwise the returned rows are shown as a check report, or its layout is opened for
 * editing, and the caller stops. RunListing then fills a listing from BuildReport with parameters
 * read from the form's controls, while the other two hand off to export methods chosen by form
 * kind.
 */
using System;
using System.Collections.Generic;
using MercatorApi;
using System.Data;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Drawing.Imaging;
using RennoRio._BaseClasses;
using RennoRio.Reporting;
using Dialogs2;

namespace RennoRio.Forms.Accounting
{
	// ------------------------------------------------------------------------
    /// <summary>
    /// Intracomm (CEE) report
    /// </summary>
    /// ============================================================================================================================================================
	public partial class AccoutingIntracommForm : BaseForm, IPreviousFiduString
    {
        // ------------------------------------------------------------------------
        private void RunCheck(object sender, EventArgs e)
        {
            checkPassed = false;
            // checkPassed stays false on every early return, including a null period range, an
            // unknown form kind or a failed query, so RunListing, RunStandard and RunSecondary then
            // stop.
            string[] referag = GetPeriodRange();
            // A null range means no usable period was chosen, so nothing is queried.
            if (referag == null)
                return;
            string intracommquery;
            // The query text depends on the form kind; any kind other than these two ends the
            // check unpassed.
            if (formKind == StringPool.GetString(249857))
            {
                // The base query is adjusted by two text replacements before use; the second
                // replaces a prefix followed by six repeats of one string.
                intracommquery = StringPool.GetString(1274905).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
            }
            else if (formKind == StringPool.GetString(361300))
            {
                intracommquery = StringPool.GetString(1278975).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
                // Sale declarations swap one part of the query for another.
                if (intracommType == IntracommType.Sale)
                    intracommquery = intracommquery.Replace(StringPool.GetString(1281213), StringPool.GetString(1281256));
                // The largest of the three year values is tested, so any one of them being 2015 or
                // later switches the query text.
                if (Api.Max(Api.Max(annualYearPicker.Value, firstAmount.Value), periodMonthYearPicker.Value) >= 2015)
                    intracommquery = intracommquery.Replace(StringPool.GetString(1281297), StringPool.GetString(1281308));
            }
            else
                return;
            // Both period bounds are passed as six-character char parameters built from
            // GetPeriodRange.
            DataSet queryintracomm = Api.Zselect(Globals.RepDataValue, intracommquery,
                                    new MercatorSqlParam(StringPool.GetString(1281329), referag[0], System.Data.SqlDbType.Char, 6),
                                    new MercatorSqlParam(StringPool.GetString(1281340), referag[1], System.Data.SqlDbType.Char, 6));
            // A failed query leaves checkPassed false, so the follow-on actions do not run.
            if (queryintracomm == null)
                return;
            // An empty result means nothing was flagged, so the check passes.
            if (queryintracomm.Tables[0].Rows.Count == 0)
            {
                // The stop message shows only when the check was started from the form's own
                // event; the Run methods pass a null sender, so they continue silently to their
                // own output.
                if (sender != null)
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281351), StringPool.GetString(1281410), StringPool.GetString(1281485)));
                checkPassed = true;
                return;
            }
            // Rows were returned, so they are reported and checkPassed stays false; this also
            // happens when RunCheck is called from RunListing, RunStandard or RunSecondary, which
            // then stop.
            string reportname = Globals.MainDir + StringPool.GetString(1281558);
            // The dataset is registered under the report file's name without extension, the same
            // name passed to EditLayout.
            ReportingStatic.FillDataset(queryintracomm, Api.JustStem(reportname));
            var parameters = new Dictionary<string, object>();
            // The title joins the form caption, the period text from GetPeriodRange and a
            // language-dependent suffix.
            var titlev = Text + StringPool.GetString(5243) + referag[2] + StringPool.GetString(5496) + _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281640), StringPool.GetString(1281651), StringPool.GetString(1281670));
            parameters.Add(StringPool.GetString(1281597), titlev);
            // In layout-editing mode the report is not run; the edited layout is written back over
            // the report file.
            if (editLayoutCheck.Checked)
            {
                string layout = ReportingStatic.Reporting.EditLayout(Api.JustStem(reportname), Api.FileToStr(reportname), queryintracomm, parameters);
                Api.StrToFile(layout, reportname);
                return;
            }
            // The check report is offered both as a preview and as a print output.
            var renderedreports = new List<OutputDescriptor>();
            renderedreports.Add(new OutputDescriptorPreview());
            renderedreports.Add(new OutputDescriptorPrint());
            var is_ok = ReportingStatic.Reporting.RunReport(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1281689), StringPool.GetString(1281708), StringPool.GetString(1281735)), reportname, queryintracomm, renderedreports, parameters);
        }
        // ------------------------------------------------------------------------
        private void RunListing(object sender, EventArgs e)
        {
            // The null sender suppresses the check's empty-result message.
            RunCheck(null, null);
            if (!checkPassed)
                return;
            // BuildReport supplies the listing data; a null result ends the action before any
            // report work.
            DataSet rapportintracomm = BuildReport();
            if (rapportintracomm == null)
                return;
            // The layout file name includes the intracomm type (except _none) and the form kind,
            // so each combination has its own layout.
            string listingpath = Globals.MainDir + StringPool.GetString(1281762) + (intracommType != IntracommType._none ? intracommType.ToString() : "") + formKind + StringPool.GetString(759914);
            // As in RunCheck, the dataset name is the layout file name without extension.
            ReportingStatic.FillDataset(rapportintracomm, Api.JustStem(listingpath));
            var parameters = new Dictionary<string, Object>();
            parameters.Add(StringPool.GetString(1281781), this.Text);
            // Both form kinds fill several parameters under the same names, each from different
            // controls.
            if (formKind == StringPool.GetString(249857))
            {
                parameters.Add(StringPool.GetString(1281814), amountBox4.Value);
                parameters.Add(StringPool.GetString(1281841), amountBox3.Value);
                parameters.Add(StringPool.GetString(1281872), amountBox2.Value);
                parameters.Add(StringPool.GetString(1281899), amountBox1.Value);
                parameters.Add(StringPool.GetString(1281930), countryCombo.SelectedValue);
                parameters.Add(StringPool.GetString(1281961), dateBox.Value);
                parameters.Add(StringPool.GetString(1281988), contactEmail.Text);
            }
            else if (formKind == StringPool.GetString(361300))
            {
                // The selected destination value picks both the wording of the period label and,
                // for the due date, its language.
                string periodtype = destinationComboBox.SelectedValue.ToString();
                parameters.Add(StringPool.GetString(1282015), annualYearPicker.Value);
                parameters.Add(StringPool.GetString(1281814), fourthValueBox.Value);
                parameters.Add(StringPool.GetString(1281841), periodMonthYearPicker.Value);
                parameters.Add(StringPool.GetString(1281872), periodBox.Value);
                parameters.Add(StringPool.GetString(1281899), firstAmount.Value);
                parameters.Add(StringPool.GetString(1281930), periodtype);
                parameters.Add(StringPool.GetString(1281961), dateBox2.Value);
                int monthfrom;
                int yearfrom;
                // Annual, then monthly, then quarterly period is tried, in that order; the first
                // set value wins and gives the month and year the due date falls in.
                if (annualYearPicker.Value != 0)
                {
                    monthfrom = 1;
                    // An annual period is due in January of the following year.
                    yearfrom = annualYearPicker.Value + 1;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282083) + annualYearPicker.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282161) + annualYearPicker.Value.ToString());
                }
                else if (fourthValueBox.Value != 0)
                {
                    monthfrom = fourthValueBox.Value == 12 ? 1 : fourthValueBox.Value + 1; // Le mois n+1 tombe l'année n+1
                    yearfrom = periodMonthYearPicker.Value + (monthfrom == 1 ? 1 : 0); // Le mois n+1 tombe l'année n+1
                    // The month is passed offset by 100, the same form used for the due date
                    // month.
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282224) + Api.Iif_langue(ApiLangues.F, 100 + fourthValueBox.Value) + StringPool.GetString(5243) + periodMonthYearPicker.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282277) + Api.Iif_langue(ApiLangues.N, 100 + fourthValueBox.Value) + StringPool.GetString(5243) + periodMonthYearPicker.Value.ToString());
                }
                else if (periodBox.Value == 1)
                {
                    // Quarter 1 is due in April of the same year, quarter 2 in July and quarter 3
                    // in October.
                    monthfrom = 4;
                    yearfrom = firstAmount.Value;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282328) + firstAmount.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282431) + firstAmount.Value.ToString());
                }
                else if (periodBox.Value == 2)
                {
                    monthfrom = 7;
                    yearfrom = firstAmount.Value;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282530) + firstAmount.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282633) + firstAmount.Value.ToString());
                }
                else if (periodBox.Value == 3)
                {
                    monthfrom = 10;
                    yearfrom = firstAmount.Value;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282734) + firstAmount.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282837) + firstAmount.Value.ToString());
                }
                else if (periodBox.Value == 4)
                {
                    // Quarter 4 rolls over to January of the next year.
                    monthfrom = 1;
                    yearfrom = firstAmount.Value + 1;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1282938) + firstAmount.Value.ToString() + StringPool.GetString(1282144));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1283041) + firstAmount.Value.ToString());
                }
                else
                {
                    // With no period set, the due date is built from January 1900 and a fixed
                    // label is used.
                    monthfrom = 1;
                    yearfrom = 1900;
                    if (periodtype == StringPool.GetString(30349))
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1283142));
                    else
                        parameters.Add(StringPool.GetString(1282044), StringPool.GetString(1283199));
                }
                // The due date is the 14th of the month after the period; for a monthly period 12
                // of year Y, monthfrom becomes 1 and yearfrom Y+1.
                DateTime duedate = new DateTime(yearfrom, monthfrom, 14);
                // A 14th on a Saturday moves to Monday the 16th; a 14th on a Sunday moves to
                // Monday the 15th.
                if (duedate.DayOfWeek == DayOfWeek.Saturday)
                    duedate = duedate.AddDays(2);
                else if (duedate.DayOfWeek == DayOfWeek.Sunday)
                    duedate = duedate.AddDays(1);
                // The due date text is day, month name and year, the month name taken in the
                // language derived from the destination value.
                parameters.Add(StringPool.GetString(1283240), duedate.Day.ToString() + StringPool.GetString(5243) + Api.Iif_langue(Api.ApiLangueFromString(periodtype), 100 + duedate.Month) + StringPool.GetString(5243) + duedate.Year.ToString());
            }
            // Layout editing saves the layout and returns before the report runs and before the
            // follow-up action.
            if (editLayoutCheck.Checked)
            {
                string layout = ReportingStatic.Reporting.EditLayout(Api.JustStem(listingpath), Api.FileToStr(listingpath), rapportintracomm, parameters);
                Api.StrToFile(layout, listingpath);
                return;
            }
            var renderedreports = new List<OutputDescriptor>();
            renderedreports.Add(new OutputDescriptorPreview());
            renderedreports.Add(new OutputDescriptorPrint());
            // The listing is offered as preview and print, titled with the form caption.
            bool is_ok = ReportingStatic.Reporting.RunReport(Text, listingpath, rapportintracomm, renderedreports, parameters);
            // The follow-up action for this listing runs after RunReport returns, whatever it
            // returns.
            MultiStatic.ProcessFiduAction(this, FiduActionTypes.LISTIN_CEE);
        }
        // ------------------------------------------------------------------------
        private void RunStandard(object sender, EventArgs e)
        {
            // Exports run only after the check passed for the current period.
            RunCheck(null, null);
            if (!checkPassed)
                return;
            // The first form kind exports a file and returns, so the declaration export below
            // cannot also run.
            if (formKind == StringPool.GetString(249857))
            {
                ExportIntracommFile();
                return;
            }
            // The second kind exports a declaration; any other kind does nothing here.
            if (formKind == StringPool.GetString(361300))
                ExportIntracommDeclaration();
        }
        // ------------------------------------------------------------------------
        private void RunSecondary(object sender, EventArgs e)
        {
            // RunSecondary repeats the check rather than relying on an earlier result, since
            // checkPassed reflects only the last run.
            RunCheck(null, null);
            if (!checkPassed)
                return;
            // Only the second form kind has a secondary export; for the other kinds the passed
            // check leads to nothing.
            if (formKind == StringPool.GetString(361300))
                ExportIntracommReport();
        }
        // ------------------------------------------------------------------------
    }
}
