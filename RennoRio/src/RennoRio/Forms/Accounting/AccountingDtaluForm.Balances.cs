/*
 * Recomputes the value of each row in the form's row table for a year the user picks, then shows
 * each result in that row's editor page. RefreshBalances reads the stored year and type from the
 * first row of a settings table and confirms them through YearSelectForm. It then asks the
 * database for the period bounds of that year and a flag; when the flag is false it opens
 * AccoutingTvaDeclForm instead. After every row passes ValidateRow, each row gets a value from up
 * to nine signed filter sets, or else from a fixed text, a method in an assembly stored in the
 * row, or the row's own query. Values are written both into the row and into the RowFieldEditor
 * hosted by the row's tree node, with a progress bar spanning the loop.
 */
namespace RennoRio.Forms.Accounting
{
    using System;
    using System.Data;
    using System.Reflection;
    using System.Text;
    using System.Windows.Forms;
    using Dialogs2;
    using MercatorApi;
    using MercatorController;
    using Globals = RennoRio.Globals;
    using RennoRio._BaseClasses;

    public partial class AccountingDtaluForm : BaseForm
    {
        /// <summary>
        /// The steps run in a fixed order: choose the year, look up the period, validate every row,
        /// then recompute. Any return before the title is set leaves the dataset unchanged. A
        /// return inside the recompute loop leaves earlier rows already updated and later rows with
        /// their old values.
        /// </summary>
        private void RefreshBalances(object sender, EventArgs e)
        {
            // A stored year of 0 means no year has been chosen yet, so the previous calendar year
            // is offered as the default.
            this.ReportYear = Convert.ToInt32(this.dataSet.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(1187493)]);
            if (this.ReportYear == 0)
            {
                this.ReportYear = DateTime.Today.Year - 1;
            }
            this.balanceType = this.dataSet.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(12464)].ToString();
            // The dialog opens with the stored year and type. Any result other than OK ends the
            // method with nothing changed. The finally block disposes the dialog on both paths,
            // including that early return. The chosen values are read before the dialog is
            // disposed.
            YearSelectForm yearForm = new YearSelectForm(this.ReportYear, this.balanceType);
            try
            {
                if (yearForm.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
                {
                    return;
                }
                this.ReportYear = yearForm.YearInput.Value;
                this.balanceType = yearForm.TypeCombo.SelectedValue.ToString();
            }
            finally
            {
                if (yearForm != null)
                {
                    yearForm.Dispose();
                }
            }
            // The query receives the first and last day of the chosen year as date parameters.
            // Only its first row is read, for two period-bound strings and a flag. A null result
            // aborts silently.
            string xRqt = StringPool.GetString(1187502);
            DataSet xres1 = Api.Zselect(Globals.RepDataValue, xRqt, new MercatorSqlParam(StringPool.GetString(1188628), new DateTime(this.ReportYear, 1, 1)), new MercatorSqlParam(StringPool.GetString(1188641), new DateTime(this.ReportYear, 12, 31)));
            if (xres1 == null)
            {
                return;
            }
            string periodStart = xres1.Tables[0].Rows[0][StringPool.GetString(1188650)].ToString();
            string periodEnd = xres1.Tables[0].Rows[0][StringPool.GetString(1188669)].ToString();
            // A false flag stops the refresh with a localized message and opens
            // AccoutingTvaDeclForm for the period just returned. No row is touched on this path.
            if (!Convert.ToBoolean(xres1.Tables[0].Rows[0][StringPool.GetString(107352)]))
            {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1188688), StringPool.GetString(1188759), StringPool.GetString(1188844)));
                AccoutingTvaDeclForm.ShowStatic(this.vatNumber, periodStart, periodEnd);
                return;
            }

            // Every row is checked before any row is modified. The first row that fails has its
            // tree node selected, so the user lands on it, and the method stops.
            foreach (DataRow rw in this.dataSet.Tables[StringPool.GetString(1187373)].Rows)
            {
                if (!this.ValidateRow(rw))
                {
                    this.accountTree.SelectedNode = (RowNode) rw[StringPool.GetString(991496)];
                    return;
                }
            }

            // The title is localized text plus a pooled separator and the year. Writing the year
            // and type back to the settings row makes them the defaults for the next refresh.
            this.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1188937), StringPool.GetString(1188972), StringPool.GetString(1189019)) + StringPool.GetString(5243) + this.ReportYear.ToString();
            this.dataSet.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(1187493)] = this.ReportYear;
            this.dataSet.Tables[StringPool.GetString(1187480)].Rows[0][StringPool.GetString(12464)] = this.balanceType;
            // The progress range equals the row count, and each row advances it by exactly one.
            Progress.ProgressCreate(this.dataSet.Tables[StringPool.GetString(1187373)].Rows.Count);
            foreach (DataRow rw in this.dataSet.Tables[StringPool.GetString(1187373)].Rows)
            {
                Progress.ProgressIncrement(1);
                // Both value columns and the marker column are reset first. A row whose sources
                // yield nothing therefore ends with 0, empty text and marker 0 instead of stale
                // results.
                rw[StringPool.GetString(1172461)] = 0;
                rw[StringPool.GetString(1172440)] = "";
                rw[StringPool.GetString(1189068)] = 0;
                object valeur = null;
                string txtrqtcolval = rw[StringPool.GetString(1450)].ToString().Trim();
                string txtrqtautonumcol = rw[StringPool.GetString(1189077)].ToString().Trim();
                string txtrqtautocol = rw[StringPool.GetString(1189090)].ToString().Trim();
                bool foundprecalc = false;
                double solde = 0.0;
                // Each row carries nine numbered filter sets. Their column names are pooled
                // prefixes with the digit 1 to 9 appended. Each set holds paired bounds for
                // several dimensions and a boolean that sets the sign: true adds the set's amount,
                // false subtracts it. Example: set 1 true with 500 and set 2 false with 200 give a
                // total of 300.
                for (int i = 1; i <= 9; i++)
                {
                    string txtrqteditcol1 = rw[StringPool.GetString(1189105) + i.ToString()].ToString();
                    string txtrqteditcol2 = rw[StringPool.GetString(1189120) + i.ToString()].ToString();
                    string section1txt = rw[StringPool.GetString(1189135) + i.ToString()].ToString();
                    string section2txt = rw[StringPool.GetString(1189154) + i.ToString()].ToString();
                    string canal1txt = rw[StringPool.GetString(1189173) + i.ToString()].ToString();
                    string canal2txt = rw[StringPool.GetString(1189190) + i.ToString()].ToString();
                    string classe1txt = rw[StringPool.GetString(1189207) + i.ToString()].ToString();
                    string classe2txt = rw[StringPool.GetString(1189224) + i.ToString()].ToString();
                    string compte1txt = rw[StringPool.GetString(1189241) + i.ToString()].ToString();
                    string compte2txt = rw[StringPool.GetString(1189258) + i.ToString()].ToString();
                    string account1txt = rw[StringPool.GetString(1189275) + i.ToString()].ToString();
                    string account2txt = rw[StringPool.GetString(1189294) + i.ToString()].ToString();
                    bool precalc = Convert.ToBoolean(rw[StringPool.GetString(1189313) + i.ToString()]);
                    int sign = precalc ? 1 : -1;

                    // Each set takes one of three paths. If only account bounds are filled,
                    // xFunctions.xBalance is used. If there are no edit bounds but some other
                    // filter is filled, the first query is built, with period start and end as
                    // parameters. If edit bounds are present, the second query is built, with a
                    // combined period key. A set whose fields are all empty is skipped.
                    bool noFilter = txtrqteditcol1 == "" && txtrqteditcol2 == "" && section1txt == "" && section2txt == ""
                        && canal1txt == "" && canal2txt == "" && classe1txt == "" && classe2txt == "" && compte1txt == "" && compte2txt == "";
                    if (noFilter && (account1txt != "" || account2txt != ""))
                    {
                        rw[StringPool.GetString(1189068)] = 1;
                        // A rule that repeats for every dimension: when both bounds are filled, a
                        // two-value range is used; when only one is filled, that single value is
                        // used. For xBalance, the single value serves as both ends, so account1
                        // "400" with an empty account2 becomes xBalance(General, "400", "400",
                        // ...).
                        if (account1txt != "" && account2txt != "")
                        {
                            solde += xFunctions.xBalance(TypeAccountEnum.General, account1txt, account2txt, periodStart, periodEnd) * sign;
                        }
                        else if (account1txt != "")
                        {
                            solde += xFunctions.xBalance(TypeAccountEnum.General, account1txt, account1txt, periodStart, periodEnd) * sign;
                        }
                        else
                        {
                            solde += xFunctions.xBalance(TypeAccountEnum.General, account2txt, account2txt, periodStart, periodEnd) * sign;
                        }
                        foundprecalc = true;
                        // continue keeps the query branches below from also running for this set.
                        continue;
                    }

                    if (txtrqteditcol1 == "" && txtrqteditcol2 == "")
                    {
                        if (account1txt == "" && account2txt == "" && section1txt == "" && section2txt == "" && canal1txt == "" && canal2txt == ""
                            && classe1txt == "" && classe2txt == "" && compte1txt == "" && compte2txt == "")
                        {
                            continue;
                        }
                        rw[StringPool.GetString(1189068)] = 1;
                        // The query text is three fixed pooled lines, then one format fragment per
                        // filled dimension. Filter values pass through Api.UnquoteSql before being
                        // inserted into the format text. The period bounds go in separately, as
                        // Char(6) parameters.
                        StringBuilder rqttxt1 = new StringBuilder();
                        rqttxt1.AppendLine(StringPool.GetString(1189326));
                        rqttxt1.AppendLine(StringPool.GetString(1189389));
                        rqttxt1.AppendLine(StringPool.GetString(1189543));
                        if (account1txt != "" && account2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1189911), Api.UnquoteSql(account1txt), Api.UnquoteSql(account2txt));
                        }
                        else if (account1txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190028), Api.UnquoteSql(account1txt));
                        }
                        else if (account2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190028), Api.UnquoteSql(account2txt));
                        }
                        if (section1txt != "" && section2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190085), Api.UnquoteSql(section1txt), Api.UnquoteSql(section2txt));
                        }
                        else if (section1txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190255), Api.UnquoteSql(section1txt));
                        }
                        else if (section2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190255), Api.UnquoteSql(section2txt));
                        }
                        if (canal1txt != "" && canal2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190338), Api.UnquoteSql(canal1txt), Api.UnquoteSql(canal2txt));
                        }
                        else if (canal1txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190435), Api.UnquoteSql(canal1txt));
                        }
                        else if (canal2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190435), Api.UnquoteSql(canal2txt));
                        }
                        if (classe1txt != "" && classe2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190482), Api.UnquoteSql(classe1txt), Api.UnquoteSql(classe2txt));
                        }
                        else if (classe1txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190579), Api.UnquoteSql(classe1txt));
                        }
                        else if (classe2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190579), Api.UnquoteSql(classe2txt));
                        }
                        if (compte1txt != "" && compte2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190626), Api.UnquoteSql(compte1txt), Api.UnquoteSql(compte2txt));
                        }
                        else if (compte1txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190723), Api.UnquoteSql(compte1txt));
                        }
                        else if (compte2txt != "")
                        {
                            rqttxt1.AppendFormat(StringPool.GetString(1190723), Api.UnquoteSql(compte2txt));
                        }
                        DataSet resultsub = Api.Zselect(Globals.RepDataValue, rqttxt1.ToString(), new MercatorSqlParam(StringPool.GetString(1190770), periodStart, SqlDbType.Char, 6), new MercatorSqlParam(StringPool.GetString(1190791), periodEnd, SqlDbType.Char, 6));
                        // A null or empty result adds nothing, but the set still counts as found.
                        // The row then shows the accumulated total even when that total is 0.
                        if (resultsub != null && resultsub.Tables[0].Rows.Count > 0)
                        {
                            solde += Api.ConvertToDouble(resultsub.Tables[0].Rows[0][StringPool.GetString(107352)]) * sign;
                        }
                        foundprecalc = true;
                        continue;
                    }

                    // This branch is reached only when at least one edit bound is filled. That is
                    // why the final else can use txtrqteditcol2 without checking it.
                    rw[StringPool.GetString(1189068)] = 1;
                    StringBuilder rqttxt2 = new StringBuilder();
                    rqttxt2.AppendLine(StringPool.GetString(1190812));
                    rqttxt2.AppendLine(StringPool.GetString(1190923));
                    rqttxt2.AppendLine(StringPool.GetString(1191319));
                    rqttxt2.AppendLine(StringPool.GetString(1191426));
                    if (txtrqteditcol1 != "" && txtrqteditcol2 != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1191513), Api.UnquoteSql(txtrqteditcol1), Api.UnquoteSql(txtrqteditcol2));
                    }
                    else if (txtrqteditcol1 != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1191610), Api.UnquoteSql(txtrqteditcol1));
                    }
                    else
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1191610), Api.UnquoteSql(txtrqteditcol2));
                    }
                    // The other dimensions are added in the same both-bounds or single-bound
                    // pattern as in the first query, here after the edit-bound fragment.
                    if (section1txt != "" && section2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190085), Api.UnquoteSql(section1txt), Api.UnquoteSql(section2txt));
                    }
                    else if (section1txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190255), Api.UnquoteSql(section1txt));
                    }
                    else if (section2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190255), Api.UnquoteSql(section2txt));
                    }
                    if (account1txt != "" && account2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1189911), Api.UnquoteSql(account1txt), Api.UnquoteSql(account2txt));
                    }
                    else if (account1txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190028), Api.UnquoteSql(account1txt));
                    }
                    else if (account2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190028), Api.UnquoteSql(account2txt));
                    }
                    if (canal1txt != "" && canal2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190338), Api.UnquoteSql(canal1txt), Api.UnquoteSql(canal2txt));
                    }
                    else if (canal1txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190435), Api.UnquoteSql(canal1txt));
                    }
                    else if (canal2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190435), Api.UnquoteSql(canal2txt));
                    }
                    if (classe1txt != "" && classe2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190482), Api.UnquoteSql(classe1txt), Api.UnquoteSql(classe2txt));
                    }
                    else if (classe1txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1191657), Api.UnquoteSql(classe1txt));
                    }
                    else if (classe2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190579), Api.UnquoteSql(classe2txt));
                    }
                    if (compte1txt != "" && compte2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190626), Api.UnquoteSql(compte1txt), Api.UnquoteSql(compte2txt));
                    }
                    else if (compte1txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190723), Api.UnquoteSql(compte1txt));
                    }
                    else if (compte2txt != "")
                    {
                        rqttxt2.AppendFormat(StringPool.GetString(1190723), Api.UnquoteSql(compte2txt));
                    }
                    // The key joins the first 3 characters of periodStart with the last 3 of
                    // periodStart and the last 3 of periodEnd. In the two tail parts, one pooled
                    // string is replaced by another. The result is passed as a single Char(9)
                    // parameter.
                    string periodKey = Api.Left(periodStart, 3)
                        + Api.Right(periodStart, 3).Replace(StringPool.GetString(5243), StringPool.GetString(4747))
                        + Api.Right(periodEnd, 3).Replace(StringPool.GetString(5243), StringPool.GetString(4747));
                    DataSet dsentiers = Api.Zselect(Globals.RepDataValue, rqttxt2.ToString(), new MercatorSqlParam(StringPool.GetString(108798), periodKey, SqlDbType.Char, 9));
                    // As in the first query, an empty or null result still marks the set as found,
                    // so it contributes 0 to the total.
                    if (dsentiers != null && dsentiers.Tables[0].Rows.Count > 0)
                    {
                        solde += Api.ConvertToDouble(dsentiers.Tables[0].Rows[0][StringPool.GetString(107352)]) * sign;
                    }
                    foundprecalc = true;
                }

                // The order of precedence is: any active filter set, then the fixed text (marker
                // 2), then the assembly method (marker 3), then the row query (marker 4). Only the
                // first source that applies is used.
                if (foundprecalc)
                {
                    valeur = solde;
                }
                else if (txtrqtcolval != "")
                {
                    rw[StringPool.GetString(1189068)] = 2;
                    valeur = txtrqtcolval;
                }
                else if (txtrqtautonumcol != "")
                {
                    rw[StringPool.GetString(1189068)] = 3;
                    // The row stores raw assembly bytes and a type-name suffix. With an empty byte
                    // array, typ stays null and nothing is invoked, so the row keeps its reset
                    // values.
                    byte[] assemblyb = (byte[]) rw[StringPool.GetString(716787)];
                    string assemblyxt = rw[StringPool.GetString(716804)].ToString();
                    Type typ = null;
                    if (assemblyb.Length > 0)
                    {
                        // GetType is called with throwOnError true, so a missing type lands in the
                        // catch. Like a load failure, it selects the row's node, shows a localized
                        // message with a row field and the exception messages, and aborts the rest
                        // of the refresh.
                        try
                        {
                            Assembly assemblyobj = Assembly.Load(assemblyb);
                            typ = assemblyobj.GetType(StringPool.GetString(1191702) + assemblyxt, true, false);
                        }
                        catch (Exception exp)
                        {
                            this.accountTree.SelectedNode = (RowNode) rw[StringPool.GetString(991496)];
                            string err = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1191751), StringPool.GetString(1191798), StringPool.GetString(1191837)) + StringPool.GetString(5503) + rw[StringPool.GetString(74378)].ToString() + StringPool.GetString(5503) + exp.Message + ((exp.InnerException != null) ? (StringPool.GetString(5503) + exp.InnerException.Message) : "");
                            Dialogs.Stop(err);
                            return;
                        }
                    }
                    if (typ != null)
                    {
                        try
                        {
                            // The method name is a pooled prefix plus one of two suffixes. The
                            // suffix is chosen by the same boolean column that later decides
                            // between text and numeric output. The method is invoked as static
                            // with the whole dataset as its only argument. A null MethodInfo makes
                            // Invoke throw, which the catch reports like any other failure.
                            MethodInfo method = typ.GetMethod(StringPool.GetString(1191888) + (Convert.ToBoolean(rw[StringPool.GetString(1187386)]) ? StringPool.GetString(1191918) : StringPool.GetString(1191905)));
                            valeur = method.Invoke(null, new object[] { this.dataSet });
                        }
                        catch (Exception exp2)
                        {
                            this.accountTree.SelectedNode = (RowNode) rw[StringPool.GetString(991496)];
                            string err2 = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1191751), StringPool.GetString(1191798), StringPool.GetString(1191837)) + StringPool.GetString(5503) + rw[StringPool.GetString(74378)].ToString() + StringPool.GetString(5503) + exp2.Message + ((exp2.InnerException != null) ? (StringPool.GetString(5503) + exp2.InnerException.Message) : "");
                            Dialogs.Stop(err2);
                            return;
                        }
                    }
                }
                else if (txtrqtautocol != "")
                {
                    // The row's own query runs only when its uppercased text contains a pooled
                    // marker; otherwise valeur stays null. The query gets the period bounds as
                    // Char parameters. A null result selects the row's node and aborts the
                    // refresh. The first cell of the first row becomes the value.
                    if (txtrqtautocol.ToUpper().Contains(StringPool.GetString(1191931)))
                    {
                        rw[StringPool.GetString(1189068)] = 4;
                        DataSet resultrqtautocol = Api.Zselect(Globals.RepDataValue, txtrqtautocol, new MercatorSqlParam(StringPool.GetString(1190770), periodStart, SqlDbType.Char), new MercatorSqlParam(StringPool.GetString(1190791), periodEnd, SqlDbType.Char));
                        if (resultrqtautocol == null)
                        {
                            this.accountTree.SelectedNode = (RowNode) rw[StringPool.GetString(991496)];
                            return;
                        }
                        if (resultrqtautocol.Tables[0].Rows.Count > 0 && resultrqtautocol.Tables[0].Columns.Count > 0)
                        {
                            valeur = resultrqtautocol.Tables[0].Rows[0][0];
                        }
                    }
                }

                // A null or DBNull value leaves the reset values in place. The boolean column
                // decides whether the value goes to the text column and the page's TextInput, or
                // to the numeric column and ValueInput.
                if (valeur != null && valeur != DBNull.Value)
                {
                    RowNode nd = (RowNode) rw[StringPool.GetString(991496)];
                    RowFieldEditor page = (RowFieldEditor) nd.HostedControl;
                    if (Convert.ToBoolean(rw[StringPool.GetString(1187386)]))
                    {
                        rw[StringPool.GetString(1172440)] = valeur.ToString();
                        page.TextInput.Text = valeur.ToString();
                    }
                    else
                    {
                        // If conversion fails, -999.99 is kept and written to both the row and the
                        // editor. For example, a query returning "abc" shows -999.99.
                        double dbales = -999.99;
                        try
                        {
                            dbales = Convert.ToDouble(valeur);
                        }
                        catch
                        {
                        }
                        rw[StringPool.GetString(1172461)] = dbales;
                        page.ValueInput.Value = dbales;
                    }
                }
            }
            // The progress bar is removed once every row has been processed.
            Progress.ProgressDestroy();
        }
    }
}
