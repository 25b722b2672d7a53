/*
 * Handles editing in the form: a tree node click picks a tab from whichever column of its row is
 * filled, and the code editor is kept in step with the MenuItemName column of the current
 * DURALMENURECORD row, which holds C# source. ValidateRow checks that source's namespaces, renames
 * the placeholder namespace after a hash, compiles it, and stores the bytes and the hash back in
 * the row. Saving writes a copy of the data set to XmlFilePath only when rows were added or
 * modified. Printing fills a report template chosen by ReportYear.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;

using MercatorApi;
using MercatorCompiler;
using MercatorTunnel;

using RennoRio.BoutonsPro;
using RennoRio;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using RennoRio.Reporting;

namespace RennoRio.Forms.Accounting
    {
    public partial class AccountingDtaluForm : BaseForm
        {
        #region réactions aux évènements

        /// <summary>
        /// The checks run in a fixed order, so a row with both DocumentListX and MenuItemName
        /// filled opens ValueTab. A row with none of the three columns filled falls through to
        /// GeneralTab, and nodes that are not RowNode leave the tab unchanged.
        /// </summary>
        private void OnNodeClick(object sender, DevComponents.AdvTree.AdvTreeNodeEventArgs e)
            {
            if (e.Node is RowNode)
                {
                RowNode dmi = (RowNode)e.Node;

                if (dmi.Row["DocumentListX"].ToString() != "")
                    {
                    MainTabs.SelectedTab = ValueTab;
                    return;
                    }

                if (dmi.Row["MenuItemName"].ToString() != "")
                    {
                    MainTabs.SelectedTab = ScriptTab;
                    return;
                    }

                if (dmi.Row["Percentages"].ToString() != "")
                    {
                    MainTabs.SelectedTab = ExtraTab;
                    return;
                    }

                MainTabs.SelectedTab = GeneralTab;
                return;
                }
            }

        private void OnTabChanged(object sender, EventArgs e)
            {
            // Compiling only makes sense while the script editor is visible, so the button follows
            // the selected tab.
            CompileButton.Enabled = MainTabs.SelectedTab == ScriptTab;
            }


        private void OnValidateRowClicked(object sender, EventArgs e)
            {
            // The CurrencyManager's Position is the index of the row currently shown by the
            // controls bound to the table.
            CurrencyManager cm = (CurrencyManager)BindingContext[dataSet.Tables["DURALMENURECORD"]];

            if (ValidateRow(dataSet.Tables["DURALMENURECORD"].Rows[cm.Position]))
                {
                Dialogs.Stop(LocStatique.StringNameAlreadyExists);
                }
            }


        private bool ValidateRow(DataRow Ligne)
            {
            string name = Ligne["MenuItemName"].ToString();

            // The condition means the row has no real code: the text is blank, or it equals the
            // default template for its UserApplication flag.
            if (name.Trim() == "" || Convert.ToBoolean(Ligne["UserApplication"]) && name == DefaultCodeTrue || !Convert.ToBoolean(Ligne["UserApplication"]) && name == DefaultCodeFalse)
                {
                // Only a row that was compiled before has a hash in DefaultValue, so only then are
                // the stale hash, assembly and source cleared.
                if (Ligne["DefaultValue"].ToString() != "")
                    {
                    Ligne["DefaultValue"] = "";
                    Ligne["Report"] = DBNull.Value;
                    Ligne["MenuItemName"] = "";
                    }

                return true;
                }

            // The placeholder namespace is required because it is later replaced with a name
            // unique to this source.
            if (!name.Contains("namespace abcdef"))
                {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le code-source ne contient pas " + "<" + "name sp" + "ace abcdef", 
                                                                "The source code does not contain " + "<" + "name sp" + "ace abcdef", 
                                                                "Quelltext enthält nicht " + "<" + "name sp" + "ace abcdef")
                                                                + ">");
                
                return false;
                }

            string ex;

            // The second required namespace depends on the row's UserApplication flag, "Dtalu"
            // when true and "Application" when false.
            if (Convert.ToBoolean(Ligne["UserApplication"]))
                ex = "namespace Dtalu";
            else
                ex = "namespace Application";

            if (!name.Contains(ex))
                {
                Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Le code-source ne contient pas " + "<" + ex + ">", 
                                                                "The source code does not contain " + "<" + ex + ">", 
                                                                "Quelltext enthält nicht " + "<" + ex + ">"));
                return false;
                }

            // The first 36 characters of the digest, lower-cased, identify this exact source text.
            // Any change to the code gives a new namespace name.
            string hash = Api.Xsha1(name).Substring(0, 36).ToLower();

            // Every occurrence of the placeholder becomes "namespace _" plus the hash. The
            // underscore keeps the name from starting with a digit.
            name = name.Replace("namespace abcdef", "namespace _" + hash);

            MercatorCompilerResult Result = MercatorCompiler.MercatorCompiler.CompileToBytes(name, "");

            // On success the compiled bytes go to Report and the hash to DefaultValue, so each one
            // matches the source that produced it.
            if (Result.IsOk)
                {
                Ligne["Report"] = Result.Assembly;
                Ligne["DefaultValue"] = hash;
                return true;
                }

            // The error viewer is created by name through reflection. If it cannot be created, the
            // compile errors are not shown, and the result is still false.
            object o = _Divers.InstanciateObjectWithReflection(Globals.AppName, "RennoRio.Forms.Editors.CreationEditResult");

            if (o != null)
                {
                IEditorResultsForm Form = (IEditorResultsForm)o;

                Form.PassParam(name, Result.MsgErrors);
                Form.ShowDialog(Globals.ScreenWindow);
                Form.Dispose();
                }
            return false;
            }

        private void ApplyDefaultCode(object sender, EventArgs e)
            {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataSet.Tables["DURALMENURECORD"]];

            // The template is inserted only into an empty editor, so existing code is never
            // overwritten.
            if (CodeEditor.CsCode.Trim() == "")
                CodeEditor.CsCode = Convert.ToBoolean(dataSet.Tables["DURALMENURECORD"].Rows[cm.Position]["UserApplication"]) ? DefaultCodeTrue : DefaultCodeFalse;
            }

        private void SaveCodeToRow(object sender, EventArgs e)
            {
            CurrencyManager cm = (CurrencyManager)BindingContext[dataSet.Tables["DURALMENURECORD"]];

            string cs = CodeEditor.CsCode;

            // Source equal to the default template is stored as an empty string, which ValidateRow
            // treats as no code.
            if (cs == (Convert.ToBoolean(dataSet.Tables["DURALMENURECORD"].Rows[cm.Position]["UserApplication"]) ? DefaultCodeTrue : DefaultCodeFalse))
                CodeEditor.CsCode = "";

            Api.SmartReplace(dataSet.Tables["DURALMENURECORD"].Rows[cm.Position], "MenuItemName", CodeEditor.CsCode);
            }



        private void OnCloseClicked(object sender, EventArgs e)
            {
            Close();
            }

        private bool HasPendingChanges()
            {
            // An already saved form or a disabled Save button counts as having nothing to save.
            if (IsSaved || !SaveButton.Enabled)
                {
                return false;
                }

            // Ending the current edit pushes values still held by bound controls into the row, so
            // its RowState reflects them.
            BindingContext[dataSet.Tables["DURALMENURECORD"]].EndCurrentEdit();

            foreach (DataTable dt in dataSet.Tables)
                {
                foreach (DataRow row in dt.Rows)
                    {
                    // Only modified or added rows count, so a table whose only change is a deleted
                    // row reports no pending changes.
                    if (row.RowState == DataRowState.Modified || row.RowState == DataRowState.Added)
                        return true;
                    }
                }

            return false;
            }

        private void OnSaveClicked(object sender, EventArgs e)
            {
            if (!HasPendingChanges())
                {
                Close();
                return;
                }

            // The copy lets the CleanCs column be dropped from the saved file without removing it
            // from the table the form is bound to.
            DataSet ds = dataSet.Copy();

            ds.Tables["DURALMENURECORD"].Columns.Remove("CleanCs");

            try
                {
                Api.DataSetToXmlFile(ds, XmlFilePath);
                }
            catch (Exception Exception)
                {
                // On failure the form stays open and IsSaved stays false, so the user can retry.
                Dialogs.Stop(Exception.Message);
                return;
                }

            IsSaved = true;
            Close();
            }

        private void PrintReport(object sender, EventArgs e)
            {
            // A ReportYear of 0 means no year is known yet, so the balances are refreshed before
            // the template is chosen.
            if (ReportYear == 0)
                {
                RefreshBalances(null, null);
                }

            string fname;

            // Example: 2016 uses the 2014 template, 2013 or 2014 uses the 2012 one, and 2012 or
            // earlier uses the 2011 XML file.
            if (ReportYear >= 2015)
                fname = Globals.MainDir + "Data/2014/In/EtatAccounting.tgx";
            else if (ReportYear >= 2013)
                fname = Globals.MainDir + "Data/2012/In/EtatAccounting.tgx";
            else
                fname = Globals.MainDir + "Data/2011/In/EtatAccounting.xml";

            DataSet DataSet3 = new DataSet();

            DataSet3 = BuildReportDataSet();

            ReportingStatic.FillDataset(DataSet3, Api.JustStem(fname));


            Dictionary<string, object> obj = new Dictionary<string, object>();

            obj.Add("ReportTitle", Text);
            // Both parameters come from the table's first row, not from the row currently
            // selected.
            obj.Add("_UiConnector", dataSet.Tables["DURALMENURECORD"].Rows[0]["ReportName"]);
            obj.Add("_Beginning", dataSet.Tables["DURALMENURECORD"].Rows[0]["DefaultValue"]);

            // The "Pourcent_" parameters are added only for the 2015 and later template, one per
            // key returned by ComputeBalanceTotals.
            if (ReportYear >= 2015)
                {
                foreach (KeyValuePair<string, double> kvp in ComputeBalanceTotals())
                    obj.Add("Pourcent_" + kvp.Key, kvp.Value);
                }


            // In layout mode the edited layout is written back over the template file and nothing
            // is printed.
            if (EditLayoutCheck.Checked)
                {
                string sReport = ReportingStatic.Reporting.EditLayout(Api.JustStem(fname), Api.FileToStr(fname), DataSet3, obj);

                Api.StrToFile(sReport, fname);
                return;
                }

            // Two outputs are requested, a preview and a print.
            List<OutputDescriptor> outputDescriptors = new List<OutputDescriptor>();

            outputDescriptors.Add(new OutputDescriptorPreview());
            outputDescriptors.Add(new OutputDescriptorPrint());

            bool ok = (ReportingStatic.Reporting.RunReport(Text, fname, DataSet3, outputDescriptors, obj));
            }

        #endregion
        }
    }
