/*
 * Loads two linked tables of bank lines from the database, opens them in a new form, and supplies
 * them to a report. ShowStatic runs a first query, optionally asks the user for a date and a
 * combo-box value, and builds a second query from pooled SQL fragments. It then reshapes the
 * returned rows and opens a form over them. For printing, PrintPrev hands the form to the standard
 * report runner, while DataSourceForReport and ParametersForReport expose a prepared copy of the
 * data and its parameters. ResetAndRollback and FindRowCoveringAmount serve the rest of the form:
 * one undoes a transaction and clears row flags, the other finds a row large enough for an amount.
 */
namespace RennoRio.Forms.Accounting
{
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Data.SqlClient;
    using System.Text;
    using System.Threading;
    using System.Windows.Forms;
    using Dialogs2;
    using Mercator;
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.GridPro;
    using RennoRio.Interfaces;
    using RennoRio.Reporting;
    using RennoRio.Sig;
    using RennoRio.Wait;

    public partial class AccountingBankDomForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        /// <summary>
        /// Sets VALIDE to false on every row of the first two tables, so no row stays marked after
        /// the rollback. It then rolls back, closes and disposes the connection, and destroys the
        /// progress display, so the caller must not reuse either object afterwards.
        /// </summary>
        private void ResetAndRollback(SqlTransaction transaction, SqlConnection connection)
        {
            foreach (DataRow row in this.dataSet.Tables[0].Rows)
            {
                row["VALIDE"] = false;
            }
            foreach (DataRow row in this.dataSet.Tables[1].Rows)
            {
                row["VALIDE"] = false;
            }
            MercatorApi.Api.SafeRollback(transaction);
            connection.Close();
            connection.Dispose();
            Progress.ProgressDestroy();
        }

        /// <summary>
        /// Scans rows in table order and returns the first whose TEMMHT plus TEMTVA reaches the
        /// amount, or null if none does. Both sides are rounded to decimalPlaces so tiny
        /// floating-point differences do not decide the test. Example with 2 places: a row with
        /// 10.004 and 0 rounds to 10.00, which covers an amount of 10.001 (also 10.00). The rows
        /// are not sorted, so the match is the first large enough, not the smallest.
        /// </summary>
        private DataRow FindRowCoveringAmount(DataTable table, double amount)
        {
            foreach (DataRow row in table.Rows)
            {
                if (Math.Round(Convert.ToDouble(row["TEMMHT"]) + Convert.ToDouble(row["TEMTVA"]), this.decimalPlaces) >= Math.Round(amount, this.decimalPlaces))
                {
                    return row;
                }
            }
            return null;
        }

        public DataSet DataSourceForReport
        {
            get
            {
                // The master grid's current cell is kept here and put back at the end, so building
                // the copy leaves the user's position unchanged.
                DataGridViewCell currentCell = null;
                if (null != this.detailGrids.GridMaster.CurrentCell)
                {
                    currentCell = this.detailGrids.GridMaster.CurrentCell;
                }
                // Committing pending edits on both grids pushes typed values into the bound tables
                // before they are copied.
                this.detailGrids.GridMaster.EndEdit();
                this.detailGrids.GridDetails.EndEdit();
                DataSet set = this.dataSet.Copy();
                // For tables 0 and 1, MONTANT is copied back from the live tables row by row,
                // matched by position. This relies on the copy having the same row order and count
                // as the live data.
                for (int i = 0; i <= 1; i++)
                {
                    int index = 0;
                    foreach (DataRow row in set.Tables[i].Rows)
                    {
                        row["MONTANT"] = this.dataSet.Tables[i].Rows[index]["MONTANT"];
                        index++;
                    }
                }
                // The report receives exactly two tables, named CLIS and CLII, with the third
                // table dropped and no relations between them.
                set.Tables[0].TableName = "CLIS";
                set.Tables[1].TableName = "CLII";
                set.Tables.RemoveAt(2);
                set.Relations.Clear();
                if (null != currentCell)
                {
                    this.detailGrids.GridMaster.CurrentCell = currentCell;
                }
                return set;
            }
        }

        public Dictionary<string, object> ParametersForReport
        {
            get
            {
                // A new dictionary is built on each read, with the dialog caption under MILLESIME,
                // the decimal places under DECMONT and the window title under TITRE.
                return new Dictionary<string, object> { 
                    { "MILLESIME", this.dialogCaption },
                    { "DECMONT", this.decimalPlaces },
                    { "TITRE", this.Text }
                 };
            }
        }

        public StandardPrintableFormEnum StandardPrintableFormType
        {
            get
            {
                return StandardPrintableFormEnum.BankDirectDebits;
            }
        }

        /// <summary>
        /// Lock-free subscription: read the handler, combine it with the new one, and store the
        /// result only if the field still holds what was read; otherwise retry with the fresh
        /// value, so concurrent subscribers are not lost.
        /// </summary>
        public event BeforeGenerateEventHandler BeforeGenerate
        {
            add
            {
                BeforeGenerateEventHandler previous;
                BeforeGenerateEventHandler current = this.beforeGenerateHandler;
                do
                {
                    previous = current;
                    BeforeGenerateEventHandler combined = (BeforeGenerateEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange<BeforeGenerateEventHandler>(ref this.beforeGenerateHandler, combined, previous);
                }
                while (current != previous);
            }
            // Mirrors the add accessor, using Delegate.Remove inside the same compare-and-retry
            // loop.
            remove
            {
                BeforeGenerateEventHandler previous;
                BeforeGenerateEventHandler current = this.beforeGenerateHandler;
                do
                {
                    previous = current;
                    BeforeGenerateEventHandler combined = (BeforeGenerateEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange<BeforeGenerateEventHandler>(ref this.beforeGenerateHandler, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Passes this form and the chosen mode to the shared report runner.
        /// </summary>
        public void PrintPrev(PrintPrevEnum PrintMode)
        {
            ReportingStatic.RunStandardReportFromForm(this, PrintMode);
        }

        /// <summary>
        /// Entry point that queries the data, optionally asks for a date and a value, and opens a
        /// new form on the result. Every path out of it, after the wait window appears, clears that
        /// window again.
        /// </summary>
        public static void ShowStatic()
        {
            string cWhenNot;
            // When the pooled setting equals "O" and IsBankSepa is false, the method only shows a
            // stop message and returns.
            if (Globals.ParamsMap[StringPool.GetString(249840)] == "O" && !Globals.IsBankSepa)
            {
                Dialogs.Stop("Ligne autorisée uniquement en Bank Dom V3 ou Bank Individuelle");
            }
            else
            {
                // Normalises the pooled SQL text: carriage returns become spaces, and a newline
                // followed by six spaces becomes a bare newline. For example, "a\r\n      b"
                // becomes "a \nb".
                cWhenNot = StringPool.GetString(1064831).Replace("\r", " ").Replace("\n" + Api.Replicate(" ", 6), "\n");
                DataSet set = Api.Zselect(Globals.RepDataValue, cWhenNot);
                if (set == null)
                {
                    return;
                }
                // Reads NBEMP from the first row, so the first query must return at least one row.
                // Only a count of exactly 1 asks the question. An answer of 3 ends the method and
                // an answer of 2 skips the dialog; any other count always shows the dialog.
                int companyCount = Convert.ToInt32(set.Tables[0].Rows[0]["NBEMP"]);
                bool skipSelection = false;
                if (companyCount == 1)
                {
                    int answer = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, "Sélectionner une société spécifique?", "Select a particular company?", "Seleccionar una sociedad específica?"));
                    if (answer == 3)
                    {
                        return;
                    }
                    skipSelection = answer == 2;
                }
                DateTime valueDate;
                // The dialog's default date is the date part of the fixed moment when one is set,
                // and today otherwise.
                if (Globals.MomentFixedValue != DateTime.MinValue)
                {
                    valueDate = Globals.MomentFixedValue.Date;
                }
                else
                {
                    valueDate = DateTime.Today;
                }
                SigBase sig = _SigsStatic.SigByModule(_SigEnum.CLI);
                StringBuilder builder = new StringBuilder();
                List<MercatorSqlParam> parameters = new List<MercatorSqlParam>();
                // Only this branch appends the first fragment and adds parameters. When the dialog
                // is skipped, the query consists of the trailing fragments alone and runs with an
                // empty parameter list.
                if (!skipSelection)
                {
                    using (DatePickerDialog dialog = new DatePickerDialog())
                    {
                        dialog.DateInput.Value = valueDate;
                        dialog.ValueComboBox.DisplayMember = "ISNAMEE";
                        dialog.ValueComboBox.ValueMember = "ISCODE";
                        dialog.ValueComboBox.DataSource = set.Tables[1];
                        dialog.ValueComboBox.SelectedValue = Globals.ParamsMap[StringPool.GetString(67324)];
                        dialog.ShowDialog(Globals.ScreenWindow);
                        if (dialog.DialogResult != DialogResult.OK)
                        {
                            return;
                        }
                        builder = builder.Append(StringPool.GetString(1065948).Replace("\r", " ").Replace("\n" + Api.Replicate(" ", 6), "\n"));
                        string cFiltLib = sig.SelectFilter();
                        // @FILTLIB is replaced only when the filter is non-empty. The later
                        // ATTRIB_HIDE replacement works only on a placeholder that is still
                        // present, so it has no effect once a filter has been inserted.
                        if (cFiltLib != "")
                        {
                            builder = builder.Replace("@FILTLIB", " " + cFiltLib + " \n");
                        }
                        // With the setting at "O", @ISCODE is renamed so it binds to @prmISCODE;
                        // otherwise a pooled fragment is removed from the text.
                        if (Globals.ParamsMap[StringPool.GetString(249840)] == "O")
                        {
                            builder = builder.Replace("@ISCODE", "@prmISCODE");
                        }
                        else
                        {
                            builder.Replace(StringPool.GetString(1070364), "");
                        }
                        if (sig.FieldList.ContainsKey("ATTRIB_HIDE"))
                        {
                            builder = builder.Replace("@FILTLIB", " AND TRF.ATTRIB_HIDE IN (' ','') ");
                        }
                        // Binds the selected value as Char(10), the combo box's displayed text as
                        // VarChar, and the picked date as DateTime.
                        parameters.Add(new MercatorSqlParam("@prmISCODE", dialog.ValueComboBox.SelectedValue, SqlDbType.Char, 10));
                        parameters.Add(new MercatorSqlParam("@prmVALUEDTE", dialog.ValueComboBox.Text, SqlDbType.VarChar));
                        parameters.Add(new MercatorSqlParam("@prmDTVALEUR", dialog.DateInput.Value, SqlDbType.DateTime));
                        builder.AppendLine();
                        builder.AppendLine();
                    }
                }
                builder.AppendLine(StringPool.GetString(1070655));
                builder.AppendLine(StringPool.GetString(1070696));
                builder.AppendLine(StringPool.GetString(1070801));
                builder.AppendLine(StringPool.GetString(1070882));
                builder.AppendLine(StringPool.GetString(1071046));
                builder.AppendLine();
                builder.AppendLine(StringPool.GetString(1071306));
                builder.AppendLine(StringPool.GetString(1071530));
                builder.AppendLine(StringPool.GetString(1071704));
                WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
                set = Api.Zselect(Globals.RepDataValue, builder.ToString(), parameters);
                if (set == null)
                {
                    WaitStatic.WaitClear();
                    return;
                }
                // An empty first table only shows a stop message, and no form is opened.
                if (set.Tables[0].Rows.Count == 0)
                {
                    WaitStatic.WaitClear();
                    Dialogs.Stop(Api.Iif_langue(Globals.Langue, 7));
                }
                else
                {
                    Api.TrimEndDataSet(set, false, true);
                    // Keeps only the digits of VRIBLBL and regroups them as first 3, next 7 from
                    // index 3, and last 2. For example, "123456789012" becomes "123 4567890 12".
                    // Fewer than 10 digits make Substring throw, and the field is then set to
                    // empty.
                    foreach (DataRow row in set.Tables[0].Rows)
                    {
                        string digits = Api.NumOnly(row["VRIBLBL"].ToString());
                        if (digits != "")
                        {
                            try
                            {
                                row["VRIBLBL"] = Api.Left(digits, 3) + " " + digits.Substring(3, 7) + " " + Api.Right(digits, 2);
                            }
                            catch
                            {
                                row["VRIBLBL"] = "";
                            }
                        }
                    }
                    // Makes AUTOINC plus TEMCLASS non-null and the key of the first table, then
                    // relates the first table to the second on those columns. Any failure shows
                    // the message, including the inner one, and ends without opening a form.
                    try
                    {
                        set.Tables[0].Columns["AUTOINC"].AllowDBNull = false;
                        set.Tables[0].Columns["TEMCLASS"].AllowDBNull = false;
                        set.Tables[0].PrimaryKey = new DataColumn[] { set.Tables[0].Columns["AUTOINC"], set.Tables[0].Columns["TEMCLASS"] };
                        set.Tables[1].Columns["AUTOINC"].AllowDBNull = false;
                        set.Tables[1].Columns["TEMCLASS"].AllowDBNull = false;
                        set.Relations.Add(new DataRelation("RELATION clis/clii", new DataColumn[] { set.Tables[0].Columns["AUTOINC"], set.Tables[0].Columns["TEMCLASS"] }, new DataColumn[] { set.Tables[1].Columns["AUTOINC"], set.Tables[1].Columns["TEMCLASS"] }));
                    }
                    catch (Exception exception)
                    {
                        Dialogs.Stop("Erreur pendant la création du dataset:\n" + exception.Message + ((exception.InnerException != null) ? ("\n" + exception.InnerException.Message) : ""));
                        WaitStatic.WaitClear();
                        return;
                    }
                    // The form is built before the wait window is cleared, and is then shown
                    // modelessly, owned by the screen window.
                    AccountingBankDomForm form = new AccountingBankDomForm(set);
                    WaitStatic.WaitClear();
                    form.Show(Globals.ScreenWindow);
                }
            }
        }

        /// <summary>
        /// Disposes the designer components only on an explicit dispose, then defers to the base
        /// form.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
