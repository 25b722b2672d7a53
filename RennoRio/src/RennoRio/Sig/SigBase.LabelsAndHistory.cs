/*
 * Runs label printing, history-action browsing and browse-form lookups for the record shown in a
 * SigForm. Labels and ShowHistoryActions both call Write on the form first and stop if it returns
 * false. Each then either sends a formatted command string through Globals.TunnelInstance or
 * builds a query in-process and hands it to ReportingTools or the history forms. In Labels, the
 * AskLabel dialog's result (OK or Yes), its check box, quantity and depot choice feed every string
 * it builds. The three ShowBrowseForm overloads fill the missing arguments with null or false and
 * forward to Sig_.
 */
using System;
using System.Data;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Hist;
using RennoRio.Forms.Hist.HistDialogs;
using RennoRio.Forms.Reporting.ReportingClasses;
using RennoRio.Forms.Reporting.ReportingDialogs;
using RennoRio.ICustomizers;

namespace RennoRio.Sig
{
    public abstract partial class SigBase
    {
        /// <summary>
        /// ignoreWrite skips saving the form first; drStockOverridingDataFromSql is never read here
        /// and is only handed on to ReportingTools.RunLabel.
        /// </summary>
        public void Labels(SigForm sigForm, bool ignoreWrite, DataRow drStockOverridingDataFromSql)
        {
            if (!ignoreWrite)
            {
                // A failed Write ends the method before any dialog is shown, so labels are never
                // printed from unsaved data.
                if (!Write(sigForm))
                {
                    return;
                }
            }
            using (AskLabel dlgLabel = new AskLabel(this, false, false))
            {
                DialogResult result = dlgLabel.ShowDialog(Globals.ScreenWindow);
                // Both OK and Yes continue, and later steps branch on which one was returned; any
                // other result does nothing.
                if (dlgLabel.DialogResult == DialogResult.OK || dlgLabel.DialogResult == DialogResult.Yes)
                {
                    DataRow drLabelChoice = dlgLabel.GetSelectedRow();

                    // If no label row is selected, the method exits silently.
                    if (drLabelChoice == null)
                    {
                        return;
                    }
                    // The boolean column of the chosen label row picks the path: false sends a
                    // command through the tunnel, true builds a where clause and runs the report
                    // locally.
                    if (!Convert.ToBoolean(drLabelChoice[Dialogs2.StringPool.GetString(758605)]))
                    {
                        // When there is no tunnel instance, the false path does nothing at all.
                        if (Globals.TunnelInstance != null)
                        {
                            string javaScriptString = Dialogs2.StringPool.GetString(1913788);

                            // Ten values fill placeholders {0} to {9}, with text values passed
                            // through UnquoteFox. The depot falls back to a Globals.ParamsMap
                            // entry when the depot combo is hidden or has no selection.
                            string javaScriptExecute = string.Format(
                                javaScriptString,
                                this.Module,
                                Api.UnquoteFox(sigForm.FilterCriteria),
                                this.Letter1,
                                Api.UnquoteFox(sigForm.DataSourceRow[this.Letter1 + Dialogs2.StringPool.GetString(716470)].ToString()),
                                Api.Iif(dlgLabel.DialogResult == DialogResult.OK, Dialogs2.StringPool.GetString(81429), Dialogs2.StringPool.GetString(10191)),
                                Api.Iif(dlgLabel.EncoursCheck.Checked, Dialogs2.StringPool.GetString(1914052), Dialogs2.StringPool.GetString(1914059)),
                                dlgLabel.QuantityInput.Value,
                                Api.UnquoteFox(drLabelChoice[Dialogs2.StringPool.GetString(33219)].ToString()),
                                Api.UnquoteFox(drLabelChoice[Dialogs2.StringPool.GetString(1623563)].ToString()),
                                Api.UnquoteFox(dlgLabel.DepotsShown && dlgLabel.DepotCombo.SelectedValue != null ? dlgLabel.DepotCombo.SelectedValue.ToString() : Globals.ParamsMap[Dialogs2.StringPool.GetString(752011)]));

                            Globals.TunnelInstance.DoCmd(javaScriptExecute, true, true);
                        }
                    }
                    else
                    {
                        if (Convert.ToBoolean(drLabelChoice[Dialogs2.StringPool.GetString(758605)]))
                        {
                            // psSelector stays null on the Yes path, so RunLabel then receives a
                            // null selector.
                            string sActionsWhereClause = null;
                            string psSelector = null;
                            string sActionCode = "";
                            // Precedence: when the check box is ticked, the filter is the current
                            // row's key value. Otherwise it is the form's filter criteria if
                            // non-empty, and otherwise it stays empty.
                            if (dlgLabel.EncoursCheck.Checked)
                            {
                                sActionCode = string.Format(Dialogs2.StringPool.GetString(1914066), this.Letter1,
                                                        Api.UnquoteSql(sigForm.DataSourceRow[this.Letter1 + Dialogs2.StringPool.GetString(716470)].ToString()));
                            }
                            else if (sigForm.FilterCriteria != "")
                            {
                                sActionCode = Dialogs2.StringPool.GetString(933019) + sigForm.FilterCriteria + Dialogs2.StringPool.GetString(16911);
                            }
                            if (_fieldList.ContainsKey(this.Letter1 + Dialogs2.StringPool.GetString(1914107)))
                            {
                                // The separator before the extra condition depends on whether
                                // sActionCode is still empty, so the condition is prefixed
                                // correctly in both cases.
                                sActionCode += (sActionCode == "" ? Dialogs2.StringPool.GetString(578395) : Dialogs2.StringPool.GetString(140003)) + string.Format(Dialogs2.StringPool.GetString(1914118), this.Letter1);
                            }
                            // Yes builds the clause around the dialog's quantity; OK builds it
                            // around the depot selector instead.
                            if (dlgLabel.DialogResult == DialogResult.Yes)
                            {

                                sActionsWhereClause = string.Format(Dialogs2.StringPool.GetString(1914143),
                                                              moduleKind, sActionCode, dlgLabel.QuantityInput.Value, this.Letter1.ToLower());
                            }
                            else
                            {
                                psSelector = (dlgLabel.DepotsShown && dlgLabel.DepotCombo.SelectedValue != null ? dlgLabel.DepotCombo.SelectedValue.ToString() : Globals.ParamsMap[Dialogs2.StringPool.GetString(752011)]);


                                sActionsWhereClause = string.Format(Dialogs2.StringPool.GetString(1914275),
                                                                  moduleKind, sActionCode, this.Letter1.ToLower(), Api.UnquoteSql(psSelector));
                                // This is the same field test as above; when it holds, part of the
                                // depot clause is replaced with a Letter1-specific fragment.
                                if (_fieldList.ContainsKey(this.Letter1 + Dialogs2.StringPool.GetString(1914107)))
                                {
                                    sActionsWhereClause = sActionsWhereClause.Replace(Dialogs2.StringPool.GetString(1914595), string.Format(
                                        Dialogs2.StringPool.GetString(1914640),
                                                                                          this.Letter1));
                                }
                            }
                            // This suffix is appended on both the Yes and OK paths, before any
                            // customizer sees the clause.
                            sActionsWhereClause += string.Format(Dialogs2.StringPool.GetString(1914759), this.moduleKind);
                            // A customizer implementing IStringUpdater gets the last chance to
                            // rewrite the whole clause; other customizers leave it as is.
                            if (this.customizer != null)
                            {
                                if (this.customizer is IStringUpdater)
                                {
                                    sActionsWhereClause = ((IStringUpdater)this.customizer).StringUpdate(sActionsWhereClause);
                                }
                            }
                            // The third argument is true only for Yes with a quantity of exactly
                            // 1. For example, Yes with quantity 3 passes false, and OK always
                            // passes false.
                            ReportingTools.RunLabel(drLabelChoice, sActionsWhereClause,
                            (dlgLabel.DialogResult == DialogResult.Yes && dlgLabel.QuantityInput.Value == 1),
                            drStockOverridingDataFromSql, psSelector);
                        }

                    }
                }
            }
        }



        /// <summary>
        /// The data is saved first, then access is checked, then actions are shown either through
        /// the tunnel or through local history dialogs.
        /// </summary>
        internal void ShowHistoryActions(SigForm sigForm)
        {
            if (!Write(sigForm))
            {
                return;
            }
            // The rights column name is built from Api.Left(moduleKind.ToString(), 5) between two
            // pooled strings. If the current user's table lacks that column, the check is skipped
            // and access is allowed.
            if (Globals.CurrentUser.Table.Columns.Contains(Dialogs2.StringPool.GetString(577143) + Api.Left(moduleKind.ToString(), 5) + Dialogs2.StringPool.GetString(113909)))
            {
                if (!Convert.ToBoolean(Globals.CurrentUser[Dialogs2.StringPool.GetString(577143) + Api.Left(moduleKind.ToString(), 5) + Dialogs2.StringPool.GetString(113909)]))
                {
                    // The stop message is picked from three texts according to Globals.Langue, and
                    // the method then ends.
                    Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,
                                                        Dialogs2.StringPool.GetString(115934),
                                                            Dialogs2.StringPool.GetString(115977),
                                                            Dialogs2.StringPool.GetString(116020)));
                    return;
                }
            }
            // The non-Selnora branch acts only when Globals.TunnelObject is set; otherwise the
            // method ends without doing anything.
            if (!_Divers.IsModuleSelnora(Dialogs2.StringPool.GetString(115011)))
            {
                //Tunnel mode
                if (Globals.TunnelObject != null)
                {
                    string javaScriptString = string.Format(Dialogs2.StringPool.GetString(1914810), Module,
                        Api.UnquoteFox(sigForm.FilterCriteria));

                    // UseBeginInvoke is set on the tunnel instance before DoCmd is called.
                    Globals.TunnelInstance.UseBeginInvoke = true;
                    Globals.TunnelInstance.DoCmd(javaScriptString, true, true);
                    return;
                }
            }
            else
            {
                #region module selnora history integration
                 //Actions
                using (HistAskActions dlgAsk = new HistAskActions(moduleKind, customizer, sigForm))
                        {
                            DialogResult result = dlgAsk.ShowDialog(Globals.iw);

                            if (dlgAsk.DialogResult == DialogResult.OK)
                            {
                                string objectName = Dialogs2.StringPool.GetString(762927);
                                object objectCurrent = null;
                                // The reflected object is shared by LoadActionsTable and the form
                                // it opens, so both work against the same instance.
                                objectCurrent = _Divers.InstanciateObjectWithReflection(
                                    objectName, objectName + Dialogs2.StringPool.GetString(762832));

                                string sWhere = dlgAsk.query;
                                // sWhere is passed by ref, so whatever LoadActionsTable leaves in
                                // it, rather than dlgAsk.query, is what the opened form receives.
                                DataTable dtHistActions = HistActionsForm.LoadActionsTable(ref sWhere, objectCurrent);

                                // A null table means nothing is shown.
                                if (dtHistActions != null)
                                {
                                    // The tree check box chooses between a flat HistActionsForm
                                    // and a HistParentActionsForm; both are shown modeless over
                                    // Globals.ScreenWindow.
                                    if (!dlgAsk.checkBoxTree.Checked)
                                    {
                                        HistActionsForm newForm = new HistActionsForm(dtHistActions, moduleKind, Dialogs2.HistDialogHelper.CollectText(dlgAsk), objectCurrent, sWhere, sigForm, null);
                                        newForm.Show(Globals.ScreenWindow);
                                    }
                                    else
                                    {
                                        HistParentActionsForm newForm = new HistParentActionsForm(dtHistActions, moduleKind, sWhere, Dialogs2.HistDialogHelper.CollectText(dlgAsk), objectCurrent, sigForm);
                                        newForm.Show(Globals.ScreenWindow);
                                    }
                                }
                            }
                        }
                        #endregion
                    
            }
        }

     /// <summary>
     /// This overload has no search form and shows the browse form normally.
     /// </summary>
     public string ShowBrowseForm(string WhereClause, string OrderClause, string IdDefaultRow, SigBrowseSearchType searchType, string parameters)
    {
        return ShowBrowseForm(WhereClause, OrderClause, IdDefaultRow, searchType, parameters, null, false);
    }

    public string ShowBrowseForm(string WhereClause, string OrderClause, string IdDefaultRow, SigBrowseSearchType searchType, string parameters, SigForm sigFormSearch)
    {
        return ShowBrowseForm(WhereClause, OrderClause, IdDefaultRow, searchType, parameters, sigFormSearch, false);
    }

    public string ShowBrowseForm(string WhereClause, string OrderClause, string IdDefaultRow, SigBrowseSearchType searchType, string parameters,
                                    SigForm sigFormSearch, bool doNotShowBrowseFormAndTakeFirstRecord)
    {
        // All overloads end here, forwarding to Sig_ with a trailing null argument.
        return Sig_(WhereClause, OrderClause, IdDefaultRow, searchType, parameters, sigFormSearch, doNotShowBrowseFormAndTakeFirstRecord, null);
    }
    }
}
