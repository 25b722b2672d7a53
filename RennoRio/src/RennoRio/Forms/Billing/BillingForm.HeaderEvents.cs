/*
 * Handles header events of the billing form: Page Up/Down and End keys, changes to the date box
 * and combo tree, and rebuilding the window title. The date and combo handlers may ask the user a
 * question and then rewrite values in the engine.PIEDS row with Api.SmartReplace. Both then call
 * CheckExchangeRate, which may ask again and recompute amounts through engine.UpdateAmounts.
 * CommitEdits pushes pending binding edits into the data source before amounts are recalculated.
 * The hasLoaded and isComboHandling flags keep their handlers from re-entering while they change
 * bound values.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio.MovableControls;
using RennoRio.Engine.Gescom;
using System.Globalization;
using MercatorController;
using MercatorApi;

namespace RennoRio.Forms.Billing
{
public partial class BillingForm : RennoRio._BaseClasses.BaseForm, RennoRio.MovableControls.Interfaces.IFormForMovableControls, IWin32Window, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete, RennoRio.Interfaces.IExchangeEmit, RennoRio.Interfaces.IPrintableForm
{
    #region Events Consumed
    /// <summary>
    /// Page keys go to MovableStatic's tab paging and return at once. Ctrl+End appends a sub-total
    /// line. A bare End goes to actionForm when one is set, otherwise to this form's EndKeyAction.
    /// </summary>
    private void HandleKeyNavigation(object sender, KeyEventArgs e)
    {
        if (e.KeyCode == Keys.Next)
	    {
            // Page Down is only intercepted when there are at least two tabs, while Page Up below
            // needs just one. In both cases a tab must be selected, otherwise the key falls
            // through to the End checks.
            if (tabStrip.Tabs.Count > 1)
            {
                if (tabStrip.SelectedTab != null)
                {
                    RennoRio.MovableControls.Tools.MovableStatic.InterceptPageDown(this, e);
                    return ;
                }
            }
	    }
        if (e.KeyCode == Keys.Prior)
	    {
            if (tabStrip.Tabs.Count != 0)
            {
                if (tabStrip.SelectedTab != null)
                {
                    RennoRio.MovableControls.Tools.MovableStatic.InterceptPageUp(this, e);
                    return ;
                }
            }
	    }

        if (e.KeyCode == Keys.End && e.Modifiers == System.Windows.Forms.Keys.Control)
        {
            BillingObjects.SubTotalButton.AppendBillingLine(this);
            e.Handled = true;
        }

        // The zero-modifier test keeps Ctrl+End, already handled above, from also firing the plain
        // End action.
        if (e.KeyCode == Keys.End && (int)e.Modifiers == 0 && actionForm == null)
            EndKeyAction(e);
	    else if (e.KeyCode == Keys.End && (int)e.Modifiers == 0 && actionForm != null)
		    actionForm.EndKeyAction (e);
    }
    #endregion Events Consumed

    //##########################################################
    #region Routines
    private void UpdateTitle()
    {
        // A nonzero value is shown as the document number. Zero shows the next number from
        // engine.SEQUENC for the document date, wrapped in two pool strings.
        long RESTE = Convert.ToInt64(engine.PIEDS[Dialogs2.StringPool.GetString(26560)]);
        // The user name prefix is left out only when the current user's field matches the pool
        // string.
        if (Globals.CurrentUser[Dialogs2.StringPool.GetString(17453)].ToString() != Dialogs2.StringPool.GetString(940333))
            Text = engine.UserName + " - ";
        else
            Text = "";
        Text += xFunctions.xLibTypeDoc((engine.TypeVAP).ToString(), Type, Globals.Langue);
        // The date uses invariant separators, d/M/yyyy when Globals.DateMDY is set and d-M-yyyy
        // otherwise, so the title does not depend on the machine culture.
        Text += " - " + _Divers.GetLocalizedLabel(engine.SEQUENC) + " - " + (RESTE != 0 ? RESTE.ToString() : Dialogs2.StringPool.GetString(24846) + _Divers.GetNextNumber(engine.SEQUENC, Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)])) + Dialogs2.StringPool.GetString(940379)) + " - " + Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)]).ToString(Globals.DateMDY ? "d/M/yyyy" : "d-M-yyyy", DateTimeFormatInfo.InvariantInfo) + " - " + engine.PIEDS[Dialogs2.StringPool.GetString(70131)].ToString();
    }
    /// <summary>
    /// Each step has its own try, so a failed EndCurrentEdit still lets UpdateAmounts run on
    /// whatever values reached the data source. Errors are reported with Dialogs.Stop and not
    /// rethrown.
    /// </summary>
    internal void CommitEdits()
    {
        try
        {
            BindingContext[DataSource].EndCurrentEdit();
        }
        catch
        {
            Dialogs.Stop("Error in Form : EndCurrentEdit");
        }
        try
        {
            bool functionReturnValue = engine.UpdateAmounts();
        }
        catch
        {
            Dialogs.Stop("Error in Form : UpdateAmounts");
        }
        // payments is optional, and its totals are refreshed only after the engine amounts are up
        // to date.
        if (payments != null)
        {
            payments.UpdateAmounts();
        }
    }
    /// <summary>
    /// Runs only when the document currency differs from the parameter value. It compares the
    /// stored rate with xFunctions.xCours for the document date and, if the user agrees, stores the
    /// new rate and recomputes amounts.
    /// </summary>
    private void CheckExchangeRate()
    {
        if (engine.PIEDS[Dialogs2.StringPool.GetString(33167)].ToString() !=
            Globals.ParamsMap[Dialogs2.StringPool.GetString(67324)])
        {
            double COUREUR = Convert.ToDouble(engine.PIEDS[Dialogs2.StringPool.GetString(29513)]);
            // With ConverInv the stored rate is the inverse, so it is flipped before comparing.
            // For example, a stored 2.0 is compared as 0.5. Rounding to 10 places avoids dividing
            // by a zero rate.
            if (engine.ConverInv)
                if (Math.Round(COUREUR, 10) != 0)
                    COUREUR = 1 / COUREUR;
            double NewCOUREUR = xFunctions.xCours(engine.PIEDS[Dialogs2.StringPool.GetString(33167)].ToString(), Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)]));
            // Differences below this tolerance count as equal, so float noise does not trigger the
            // prompt.
            if (Math.Abs(COUREUR - NewCOUREUR) > 0.0000000009)
            {
                if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1345382), Dialogs2.StringPool.GetString(1345435), Dialogs2.StringPool.GetString(1345490))))
                {
                    // The new rate is inverted back when ConverInv is set, so it is stored in the
                    // same form as it was read.
                    engine.PIEDS[Dialogs2.StringPool.GetString(29513)] = engine.ConverInv ? 1 / NewCOUREUR : NewCOUREUR;
                    bool functionReturnValue = engine.UpdateAmounts();
                }
            }
        }
    } // End Method CheckExchangeRate
    private void OnDateBoxChanged(object sender, EventArgs e)
    {
        // hasLoaded acts as a re-entry guard. Values set through SmartReplace below could raise
        // this event again while it runs.
        if (hasLoaded) return ;
        hasLoaded = true;
        MovableDateTimeBox peMovableDateTimeBox = (MovableDateTimeBox)sender;
        if (!peMovableDateTimeBox.ReadOnly)
        {
            if (peMovableDateTimeBox.Value != peMovableDateTimeBox.ValueWhenEnter)
            {
                //########### TVA :
                if (engine.PIEDS.Table.Columns.Contains(Dialogs2.StringPool.GetString(70151)))
		        {
			        if (engine.PIEDS[Dialogs2.StringPool.GetString(70151)].ToString() != "")
			        {
			            if (Globals.MercatorComptaAvailable)
			            {
                            // Looks up the current VAT code's row in ResolvedTable to get its
                            // validity range, FRMV_DATE_DEBUT to FRMV_DATE_FIN.
                            DataRow[] drs = engine.ResolvedTable.Select(string.Format("LETTRE = '{0}'", engine.PIEDS[Dialogs2.StringPool.GetString(70151)]));
				            if (drs.Length > 0)
				            {
                                DateTime FRMV_DATE_DEBUT = Convert.ToDateTime(drs[0]["FRMV_DATE_DEBUT"]);
                                DateTime FRMV_DATE_FIN = Convert.ToDateTime(drs[0]["FRMV_DATE_FIN"]);
                                if (peMovableDateTimeBox.Value < FRMV_DATE_DEBUT || peMovableDateTimeBox.Value > FRMV_DATE_FIN)
                                {
                                    int rep;
                                    rep = Dialogs.Answer3Buttons(Api.Iif_langue(Globals.Langue, 39), _Divers.Iif_langue(Globals.Langue, "Mise à jour TVA", "Refresh VAT", "VAT Erneuern"), _Divers.Iif_langue(Globals.Langue, "Taux courant", "Actuals VAT Rate", "Aktual USt-Satz"), Api.Iif_langue(Globals.Langue, 1));
                                    bool SearchNewTVA = true ;
                                    if (rep == 1)
                                    {
                                        // With reply 1, the handler checks whether any code in
                                        // ResolvedTable covers the new date, using
                                        // DataTable.Select date literals in #yyyy/MM/dd# form.
                                        SearchNewTVA = (engine.ResolvedTable.Select(string.Format("FRMV_DATE_DEBUT <= #{0:yyyy/MM/dd}# AND FRMV_DATE_FIN >= #{0:yyyy/MM/dd}#", peMovableDateTimeBox.Value)).Length > 0);
                                    }
                                    // Reply 3, or reply 1 with no code covering the new date, puts
                                    // the date back to the value it had on entry.
                                    if (rep == 3 || ! SearchNewTVA)
                                    {
                                        Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(33195), peMovableDateTimeBox.ValueWhenEnter);
                                    }
                                    else if (rep == 1)
                                    {
                                        // Otherwise the VAT code is replaced by the first code
                                        // whose range contains the new date. The check above
                                        // guarantees there is at least one.
                                        Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(70151), engine.ResolvedTable.Select(string.Format("FRMV_DATE_DEBUT <= #{0:yyyy/MM/dd}# AND FRMV_DATE_FIN >= #{0:yyyy/MM/dd}#", peMovableDateTimeBox.Value))[0]["LETTRE"]);
                                    }
                                }
				            }
			            }
			        }
		        }
            }
        }
        // fin TVA
        if (!peMovableDateTimeBox.ReadOnly)
        {
            if (peMovableDateTimeBox.Value != peMovableDateTimeBox.ValueWhenEnter)
            {
                // For type 1 documents with a TIERS row, the derived date field is recomputed from
                // the new date. Api.AddDate applies the TIERS column whose name starts with
                // signature.Letter1.
                if (engine.Type == 1)
                {
                    if (engine.TIERS != null)
                    {
                        if (peMovableDateTimeBox.Value != peMovableDateTimeBox.ValueWhenEnter || Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(60604)]) == DateTime.MinValue)
                        {
                            Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(60604), Api.AddDate(peMovableDateTimeBox.Value, engine.TIERS[engine.signature.Letter1 + Dialogs2.StringPool.GetString(151856)].ToString()));
                        }
                    }
                }
                // The rate check uses the updated date, so it must run after the date changes
                // above, and the title is rebuilt from the same values.
                CheckExchangeRate();
                UpdateTitle();
                if (linesEditor != null)
                {

                    // The VAT code combo's source is refreshed only when the lines grid has that
                    // column and engine.COD_TVA is loaded.
                    if (linesEditor.Grid.Columns.Contains(Dialogs2.StringPool.GetString(219492)))
                    {
                        if (engine.COD_TVA != null)
                        {
                            CodTvaComboUpdateDatasource();
                        }
                    }
                }
            }
        }
        // The guard is cleared only here, at the end of the handler.
        hasLoaded = false;
    }
    
    internal void OnComboTreeChanged(object sender, System.EventArgs e)
    {
        // isComboHandling blocks nested runs, for example when the selection is reset to its entry
        // value below.
        if (isComboHandling) return;
        isComboHandling = true;
        MovableComboTree peMovableComboTree = (MovableComboTree)sender;
        if (!peMovableComboTree.ReadOnly)
        {
            // Nothing happens unless there is a non-empty selection that differs from the value on
            // entry.
            if (peMovableComboTree.SelectedValue != null && peMovableComboTree.SelectedValueWhenEnter != null)
            {
                if (peMovableComboTree.SelectedValue.ToString() != "")
                {
                    if (peMovableComboTree.SelectedValue.ToString() != peMovableComboTree.SelectedValueWhenEnter.ToString())
                    {
                        bool ChangeDate = false;
                        int rep;
                        rep = Dialogs.Answer3Buttons(Api.Iif_langue(Globals.Langue, 38), _Divers.Iif_langue(Globals.Langue, "Mise à jour TVA", "Refresh VAT", "VAT Erneuern"), _Divers.Iif_langue(Globals.Langue, "Taux courant", "Actuals VAT Rate", "Aktual USt-Satz"), Api.Iif_langue(Globals.Langue, 1));
                        if (rep == 1)
                        {
                            DataRow[] drs = engine.ResolvedTable.Select(string.Format("LETTRE = '{0}'", peMovableComboTree.SelectedValue));
                            DateTime DAT_TRANSACTION = Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)]);
                            // Reply 1 clamps the transaction date into the chosen code's range. A
                            // date after FRMV_DATE_FIN becomes FRMV_DATE_FIN, and one before
                            // FRMV_DATE_DEBUT becomes FRMV_DATE_DEBUT.
                            if (DAT_TRANSACTION > Convert.ToDateTime(drs[0]["FRMV_DATE_FIN"]))
                            {
                                Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(33195), drs[0]["FRMV_DATE_FIN"]);
                            }
                            else if (DAT_TRANSACTION < Convert.ToDateTime(drs[0]["FRMV_DATE_DEBUT"]))
                            {
                                Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(33195), drs[0]["FRMV_DATE_DEBUT"]);
                            }
                            // The derived date is then recomputed from the possibly clamped date.
                            // The offset comes from engine.Client for type 1 and from
                            // engine.Header for type 2.
                            if (Type == 1 && engine.Client != null)
                            {
                                Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(60604), Api.AddDate(Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)]), engine.Client[Dialogs2.StringPool.GetString(83485)].ToString()));
                            }
                            else if (Type == 2)
                            {
                                if (engine.Header != null)
                                {
                                    Api.SmartReplace(engine.PIEDS, Dialogs2.StringPool.GetString(60604), Api.AddDate(Convert.ToDateTime(engine.PIEDS[Dialogs2.StringPool.GetString(33195)]), engine.Header[Dialogs2.StringPool.GetString(83500)].ToString()));
                                }
                            }
                            ChangeDate = true;
                        }
                        else if (rep == 3)
                        {
                            // Reply 3 restores the code selected on entry, and the date is left
                            // unchanged.
                            peMovableComboTree.SelectedValue = peMovableComboTree.SelectedValueWhenEnter;
                        }
                        // Only the clamping path can change the date, so the exchange rate is
                        // rechecked only then.
                        if (ChangeDate)
                        {
                            CheckExchangeRate();
                        }
                    }
                }
            }
        }
        isComboHandling = false;
    }
    #endregion Routines

}
}
