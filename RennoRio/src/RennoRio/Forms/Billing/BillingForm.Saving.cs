/*
 * Saves the billing document shown in the form and, on the save-and-close path, closes the form.
 * DoSaveClose runs its gates in order: engine and field validation, tab activation, a confirmation
 * for changed existing documents, and payment preparation. Any gate returning false stops the
 * save, sometimes after moving focus so the user can finish input. SaveDocument tells every
 * movable control before and after the engine write, may open the cash drawer, prints, and locks
 * some fields. The flags ignoreChanges, PaymentsConfirmed, IsSaving and Enabled persist between
 * attempts, so a gate that stopped one attempt can pass on the next.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;

using Dialogs2;

using RennoRio._BaseClasses;
using RennoRio.Engine.Gescom.Tools;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Reporting;

namespace RennoRio.Forms.Billing
{
    /// <summary>
    /// Form used to view and update and entry, order, delivery note, invoice, ...
    /// </summary>
    public partial class BillingForm: BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit, IPrintableForm
    {
        #region Events

        #region Closing
        /// <summary>
        /// Returns false to stop the save: the engine rejects the data, a parameter-driven footer
        /// check fails, or serial or lot entry is incomplete. The transform step in the middle
        /// never stops validation.
        /// </summary>
        private bool ValidateBeforeSave()
        {
            // On engine rejection the engine's own error text is shown as is.
            if (!engine.Validate())
            {
                Dialogs.Stop(engine.lastError);
                return false;
            }
            // Blocks only when both tests hold: the first parameter equals the constant, and the
            // footer field's text equals the second parameter's value.
            if (
                Globals.ParamsMap[StringPool.GetString(851348)] == StringPool.GetString(1878)
                &&
                engine.PIEDS[StringPool.GetString(33167)].ToString() == Globals.ParamsMap[StringPool.GetString(786890)]
                )
            {
                // The lookup can return an empty list, so focus moves only when a control bound to
                // that source exists.
                List<Control> lstControls = FindMovableControlsBySource(StringPool.GetString(152082));
                if (lstControls.Count > 0)
                {
                    MovableStatic.SuperFocus((IMovableControl)lstControls[0], true);
                }
                // Iif_langue picks one of three texts by Globals.Langue, and the chosen text
                // serves as the format string that receives the parameter value.
                Dialogs.Stop(string.Format(
                    _Divers.Iif_langue(
                    Globals.Langue,
                    StringPool.GetString(1348199), 
                    StringPool.GetString(1348260), 
                    StringPool.GetString(1348341)), 
                    Globals.ParamsMap[StringPool.GetString(568036)]));
                return false;
            }
            // When this sequence flag is set, the transform whose button is enabled runs with null
            // arguments: Type above 1 uses HandleTransformUp, Type 1 uses HandleTransformEqual,
            // and lower types run neither.
            if (Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(1349081)]))
            {
                if (engine.Type > 1 && ConfirmButton.Enabled)
                {
                    HandleTransformUp(null, null);
                }
                if (engine.Type == 1 && ConfirmAltButton.Enabled)
                {
                    HandleTransformEqual(null, null);
                }
            }
            // Complete() returning false aborts silently here, so any message has to come from the
            // serial engine itself.
            if (engine.SerialsRequired)
            {
                if (!engine.SerialEngine.Complete())
                {
                    return false;
                }
            }
            if (engine.LotsRequired)
            {
                if (!engine.lotEngine.Complete())
                {
                    return false;
                }
            }
            return true;
        }
        private bool IsSaveAllowed()
        {
            return true;
        }
        /// <summary>
        /// On the first save of an editable document that has a billing tab, this only shows that
        /// tab, focuses its first control and returns false. Because ignoreChanges stays true,
        /// every later call returns true at once, as it does for read-only documents or forms
        /// without a billing tab.
        /// </summary>
        private bool CheckActiveTab()
        {
            if (!ignoreChanges)
            {
                if (!engine.DataReadOnly)
                {
                    if (billingTab != null)
                    {
                        ignoreChanges = true;
                        if (tabStrip.SelectedTab != billingTab)
                        {
                            billingTab.PerformClick();
                        }
                        billingTab.Page.FocusFirstControl();
                        return false;
                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Returns false to pause the save so the user can review payments. This gate applies only
        /// while payments are unconfirmed, the document is editable, the sequence flag is set, the
        /// payments control exists and NiveauBO is 0.
        /// </summary>
        private bool PreparePayments()
        {
            if (!PaymentsConfirmed)
            {
                if (!engine.DataReadOnly)
                {
                    if (Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(1349102)])
                    &&
                    payments != null)
                    {
                        if (engine.NiveauBO == 0)
                        {
                            // Amounts are recalculated right after preparation, so the checks
                            // below see the state the preparation produced.
                            payments.PreparePayment();
                            payments.UpdateAmounts(true);
                            if (payments.PrepareState == Payments.PrepareEnum.Cancel)
                            {
                                return false;
                            }
                            // The Ok state focuses the payments control and sets
                            // PaymentsConfirmed, so the next save attempt skips this gate. Any
                            // state other than Cancel or Ok lets the save continue.
                            if (payments.PrepareState == Payments.PrepareEnum.Ok)
                            {
                                payments.AdvancedPaymentsEnabled = true;
                                payments.SkipEnter = true;
                                MovableStatic.SuperFocus((IMovableControl)payments);
                                PaymentsConfirmed = true;
                                return false;
                            }
                        }

                    }
                }
            }
            return true;
        }
        /// <summary>
        /// Decides whether any flagged payment row has a nonzero amount in the footer. It returns
        /// true at the first match over i = 0..99.
        /// </summary>
        private bool ShouldOpenCashDrawer()
        {
            // nConf defaults to 1. int.TryParse writes 0 into nConf when the parameter text is not
            // a number.
            int nConf = 1;
            if (Globals.VersionNumber >= 860)
                if (Globals.ParamsMap.ContainsKey(StringPool.GetString(579262)))
                    int.TryParse(Globals.ParamsMap[StringPool.GetString(579262)], out nConf);
            for (int i = 0; i <= 99; i++)
            {
                int nSousPied;

                // Pass 0 checks the configured row nConf; passes 1..99 check rows by their own
                // number, so row nConf is examined twice.
                if (i == 0)
                    nSousPied = nConf;
                else
                    nSousPied = i;

                // The filter is a fixed prefix followed by the number. A missing row gives an
                // empty array and is skipped.
                DataRow[] r = engine.PAIEM.Select(StringPool.GetString(23590) + nSousPied.ToString());
                if (r.Length > 0)
                {
                    // Only the first matching row's flag column counts.
                    if (Convert.ToBoolean(r[0][StringPool.GetString(142609)]))
                    {

                        // The conditional operator binds loosest, so pass 0 tests a single amount.
                        // Other passes test the whole OR chain: && groups each slot column with
                        // its paired amount before ||. For example, with i = 4, a second slot
                        // equal to 4 and its amount at 12.5, the result is true. Rounding to 5
                        // decimals treats residues below 0.000005 as zero.
                        if (i == 0 ?
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(135789)]), 5) != 0
                            :
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(219594)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151250)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349119)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151271)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349140)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151292)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349161)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151313)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349182)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151334)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349203)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151355)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349224)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151376)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(1349245)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151397)]), 5) != 0
                            ||
                            Convert.ToInt32(engine.PIEDS[StringPool.GetString(853952)]) == i
                            &&
                            Math.Round(Convert.ToDouble(engine.PIEDS[StringPool.GetString(151418)]), 5) != 0
                            )
                            return true;

                    }

                }
            }
            return false;
        }
        /// <summary>
        /// Returns the engine's save result. Every document type except 5 needs a lines editor;
        /// without one, nothing is written.
        /// </summary>
        private bool SaveDocument(bool bTryToCallAction)
        {
            if (engine.Type != 5)
            {
                if (linesEditor == null)
                {
                    return false;
                }
            }
            if (payments != null)
            {
                // Payments that were prepared but fail validation undo the busy state and get
                // focus back, and the method returns before any write.
                if (payments.PrepareState != Payments.PrepareEnum.NotYetPrepared && !payments.ValidatePayments())
                {
                    payments.AdvancedPaymentsEnabled = true;
                    Enabled = true;
                    IsSaving = false;
                    payments.SkipEnter = true;
                    MovableStatic.SuperFocus((IMovableControl)payments);
                    return false;
                }
                // The drawer opens only when payment preparation was not cancelled. One parameter
                // value opens it always, another opens it only when ShouldOpenCashDrawer agrees,
                // and any other value never opens it.
                if (payments.PrepareState != Payments.PrepareEnum.Cancel)
                {
                    if (Globals.ParamsMap[StringPool.GetString(851790)] == StringPool.GetString(10191))
                    {
                        string sRefEcrDecl = Payments.OpenCashDrawer(engine.Journal, engine.Tiroir);
                    }
                    else if (Globals.ParamsMap[StringPool.GetString(851790)] == StringPool.GetString(2627))
                    {
                        if (ShouldOpenCashDrawer())
                        {
                            string sRefEcrDecl = Payments.OpenCashDrawer(engine.Journal, engine.Tiroir);
                        }
                    }
                }
            }
            _Divers.RunRandomCheck(Convert.ToDateTime(engine.PIEDS[StringPool.GetString(33195)]));
            // Every entry of Controls2 is cast to IMovableControl, so each must implement it or
            // the cast throws. Each control is notified and leaves user mode before the write.
            foreach (Control oControl in Controls2.Values)
            {
                IMovableControl oMovableControl = (IMovableControl)oControl;
                oMovableControl.OnBeforeWrite(new EventArgs());
                oMovableControl.UserMode = false;
            }
            bool bContinue;
            string sMessageLimitWarning;
            // The limit warning is shown whether the write succeeded or not.
            bContinue = engine.SaveCoreWithError(bTryToCallAction, null, null, out sMessageLimitWarning);
            if (!string.IsNullOrEmpty(sMessageLimitWarning))
            {
                Dialogs.Stop(sMessageLimitWarning);
            }
            // The grid is refreshed after the write even on failure, since the engine may have
            // changed line data.
            if ((linesEditor != null)
            &&
            (linesEditor.ShowDetails))
            {
                linesEditor.ApplyRowVisibility();
            }
            if ((linesEditor != null)
            &&
            (linesEditor.captionText != null))
            {
                LinesEditorReadOnlyColumnStatic.changeAllLines(linesEditor.Grid, engine, linesEditor.captionText);
            }
            if ((bContinue == true)
            &&
            (payments != null)
            &&
            (payments.PrepareState != Payments.PrepareEnum.Cancel))
            {
                // The balloon shows only for a positive delta after rounding to engine.NDec
                // places. For example, with NDec = 2, a delta of 0.004 rounds to 0 and no balloon
                // appears.
                if (Math.Round(payments.DeltaValue, engine.NDec) > 0)
                    ToastBalloon.ShowBalloon(
                        MercatorApi.Api.Transform(payments.DeltaValue, engine.DisplayFormat),
                        engine.currencyLabel);
            }
            // OnAfterWrite runs only after a successful write. An exception from one control is
            // reported and the loop moves on, and every control returns to user mode either way.
            foreach (Control oControl in Controls2.Values)
                {
                    IMovableControl oMovableControl = (IMovableControl)oControl;
                    if (bContinue == true)
                    {
                        try
                        {
                            oMovableControl.OnAfterWrite(new EventArgs());
                        }
                        catch (Exception ex)
                        {
                            Dialogs.ShowException(string.Format(StringPool.GetString(1349266), oMovableControl.Name), ex);
                        }
                    }
                    oMovableControl.UserMode = true;
                }
            if (bContinue)
            {
                if (Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(1349383)]))
                {
                    Globals.MainInstance.LabelsTiers(engine.signature.Module.ToString(), engine.TIERS[engine.signature.Letter1 + StringPool.GetString(716470)].ToString(), true);
                }
                if (Convert.ToBoolean(engine.SEQUENC[StringPool.GetString(940514)]))
                {
                    engine.RunItemLabels(false);
                }
                // The document and any saved installment print here only when no action form
                // exists.
                if (actionForm == null)
                {
                    engine.CanPrint(PrintPrevEnum.Print, false, false);
                    if (engine.SavedInstallment != null)
                    {
                        engine.SavedInstallment.CanPrint(PrintPrevEnum.Print, false, false);
                    }
                }
                if (engine.DocDescriptors != null)
                {
                    // Queued descriptors print once each, and the list is cleared so a later save
                    // does not print them again.
                    foreach (BillingDocDescriptor oBillDoc in engine.DocDescriptors)
                    {
                        ReportingStatic.PrintBilling(oBillDoc, PrintPrevEnum.Print);
                    }
                    engine.DocDescriptors = null;
                }
            }
            // This runs even when the write failed. When an action is requested, the payments
            // control and the controls bound to the listed sources become read-only, and the
            // double box only for type 5 documents.
            if (engine.BillingEngineAutoInstallment != null)
            {
                engine.SavedInstallment.Dispose();
                engine.SavedInstallment = null;

                if (bTryToCallAction)
                {
                    foreach (Control oControl in Controls2.Values)
                    {
                        if (oControl is Payments)
                        {
                            ((Payments)oControl).ReadOnly = true;
                        }
                        else if (oControl is MovableTextBox)
                        {
                            MovableTextBox oTextBox = (MovableTextBox)oControl;
                            if (oTextBox.Source == StringPool.GetString(78909))
                            {
                                oTextBox.ReadOnly = true;
                            }
                        }
                        else if (oControl is MovableComboTree)
                        {
                            MovableComboTree oComboTree = (MovableComboTree)oControl;
                            if (oComboTree.Source == StringPool.GetString(142897))
                            {
                                oComboTree.ReadOnly = true;
                            }
                        }
                        else if (oControl is MovableComboBox)
                        {
                            MovableComboBox oComboBox = (MovableComboBox)oControl;
                            if (oComboBox.Source == StringPool.GetString(152082))
                            {
                                oComboBox.ReadOnly = true;
                            }
                        }
                        else if (oControl is MovableDateTimeBox)
                        {
                            MovableDateTimeBox oDateBox = (MovableDateTimeBox)oControl;
                            if (oDateBox.Source == StringPool.GetString(94200))
                            {
                                oDateBox.ReadOnly = true;
                            }
                        }
                        else if (oControl is MovableDoubleBox)
                        {
                            MovableDoubleBox oDoubleBox = (MovableDoubleBox)oControl;
                            if (oDoubleBox.Source == StringPool.GetString(138728))
                            {
                                if (engine.Type == 5)
                                {
                                    oDoubleBox.ReadOnly = true;
                                }
                            }
                        }
                    }
                }

            }
            // After a failure or an action call with details shown, row visibility is applied
            // again on a one-shot timer, after the current event has finished.
            if (!bContinue || bTryToCallAction)
            {
                if (linesEditor != null)
                {
                    if (linesEditor.ShowDetails)
                    {
                        new TimerOneShot(
                            new EventHandler(OnDeferredLinesReady));
                    }
                }
            }
            return bContinue;
        }
        /// <summary>
        /// Timer callback. It expects linesEditor to still be assigned when it fires.
        /// </summary>
        private void OnDeferredLinesReady(object sender, EventArgs e)
        {
            linesEditor.ApplyRowVisibility();
        }
        /// <summary>
        /// Does nothing while the save-and-close button is disabled. Passing this as sender lets a
        /// successful save close the form.
        /// </summary>
        public void SaveClose()
        {
            if (saveCloseButton.Enabled == true)
            {
                HandleSaveClose(this, null);
            }
        }
        /// <summary>
        /// The busy state is always reset after DoSaveClose, whatever path it returned by, even
        /// after Close.
        /// </summary>
        internal void HandleSaveClose(object sender, EventArgs e)
        {
            DoSaveClose(sender, e);
            Enabled = true;
            IsSaving = false;
        }
        private void DoSaveClose(object sender, EventArgs e)
        {
            if (!ValidateBeforeSave())
            {
                return;
            }
            if (!CheckActiveTab())
            {
                return;
            }
            // The confirmation applies only to existing documents, outside silent mode and before
            // payments were confirmed; answering No cancels the save.
            if (IsModified)
            {
                if (engine.IsNew == false && !PaymentsConfirmed && !isSilent)
                {
                    if (!Dialogs.AnswerYesNo(
                        MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
                    {
                        return;
                    }
                }
            }
            if (!PreparePayments())
            {
                return;
            }
            // The form is disabled before any write so the user cannot start a second save.
            IsSaving = true;
            Enabled = false;
            // When nothing changed and no action form exists, the document counts as saved without
            // a write. A null sender leaves the form open.
            if (!IsModified && actionForm == null)
            {
                Saved = true;
                if (sender != null)
                {
                    Close();
                }
                return;
            }
            if (!IsSaveAllowed())
            {
                return;
            }
            bool bOk = SaveDocument(false);
            if (bOk)
            {
                Saved = true;
                if (sender != null)
                {
                    Close();
                    return;
                }
            }
            else
            {
                // With no engine error the failure stays silent here, because the earlier steps
                // inform the user themselves.
                if (engine.hasError)
                {
                    Dialogs.Stop(engine.LastError);
                }
            }
        }
        /// <summary>
        /// Does nothing while the cancel menu item is disabled. The null sender keeps the form
        /// open.
        /// </summary>
        public void SaveOnly()
        {
            if (cancelMenuItem.Enabled == true)
            {
                HandleSaveOnly(null, null);
            }
        }
        /// <summary>
        /// Like HandleSaveClose, this always resets Enabled and IsSaving after the save attempt.
        /// </summary>
        internal void HandleSaveOnly(object sender, EventArgs e)
        {
            OnSaveClick(sender, e);
            Enabled = true;
            IsSaving = false;
        }
        #endregion

        #endregion
    }
}
