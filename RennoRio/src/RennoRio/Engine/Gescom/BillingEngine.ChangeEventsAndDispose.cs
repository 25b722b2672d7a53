/*
 * Exposes the billing engine's notifications as events and fires them through internal Raise
 * methods. Two of those methods first push the new tariff number into the attached billing form.
 * Every event's add and remove accessors update their backing delegate field with a
 * compare-and-swap loop, so concurrent subscriptions are not lost. Dispose closes the engine if
 * needed, tells Disposed subscribers, then disposes Tag and SavedInstallment. The other helpers
 * append SQL fragments to a StringBuilder or a string, picking clauses from global settings, and
 * the GenerateDocument overloads forward to InitializeBilling.
 */
#region

using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms; 
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Sig;
using RennoRio.Engine.Gescom.Tools;

#endregion

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine : IEngineGescom, IEngine, IDisposable, IBillingEngine
    {
        #region DigitTauxChanged

        /// <summary>
        /// Updates the form before any subscriber runs, so regimeChangedHandler handlers see a form
        /// that already shows tarifNo. oldTarifNo reaches only the subscribers; the form receives
        /// just the new number, with a null sender.
        /// </summary>
        internal void RaiseRegimeChangedByCustomerSupplier(int tarifNo, int oldTarifNo)
        {

            // The form is optional: when none is attached, only the subscribers are told of the
            // change.
            if (billingForm != null) billingForm.HandleSelectedTvaChanged(null, new ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs(tarifNo)); 
            if (regimeChangedHandler != null)
                regimeChangedHandler(this,
                                     new RegimeChangedByCustomerSupplierEventArgs(tarifNo, oldTarifNo));
        }
        #endregion


        #region TarifChanged

        /// <summary>
        /// Subscribing combines value with a snapshot of the field and publishes the result only if
        /// the field still holds that snapshot. Every event in this class uses this same loop. A
        /// handler added by another thread between the read and the swap is therefore kept rather
        /// than overwritten.
        /// </summary>
        public event TarifChangedByCustomerSupplierEventHandler TarifChangedByCustomerSupplier
        {
            add
            {
                // handler always holds the field value most recently observed; the loop compares
                // it with the snapshot it combined into.
                TarifChangedByCustomerSupplierEventHandler handler = tarifChangedByCustomerSupplier;
                TarifChangedByCustomerSupplierEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    TarifChangedByCustomerSupplierEventHandler combined = (TarifChangedByCustomerSupplierEventHandler)Delegate.Combine(snapshot, value);
                    // CompareExchange returns the field's value before the call, so equality with
                    // snapshot means the swap happened. Example: this thread reads null while
                    // another thread stores h1 first; the call returns h1, which is not null, so
                    // the loop retries and combines h1 with value.
                    handler = Interlocked.CompareExchange(ref tarifChangedByCustomerSupplier, combined, snapshot);
                }
                while (handler != snapshot);
            }

            // Removal uses the same retry loop as add, so a concurrent add cannot be dropped while
            // a handler is being removed.
            remove
            {
                TarifChangedByCustomerSupplierEventHandler handler = tarifChangedByCustomerSupplier;
                TarifChangedByCustomerSupplierEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    // Delegate.Remove drops the last occurrence of value from the invocation list
                    // and leaves the list unchanged when value is absent. Removing the only
                    // handler yields null, which makes the Raise method skip invocation.
                    TarifChangedByCustomerSupplierEventHandler removed = (TarifChangedByCustomerSupplierEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref tarifChangedByCustomerSupplier, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }
        /// <summary>
        /// Follows the same order as the regime notification: the form's
        /// OnSelectedValueChangedAfterValidated runs first with the new tariff, then subscribers
        /// receive both the new and the old number.
        /// </summary>
        internal void RaiseTarifChangedByCustomerSupplier(int tarifNo, int oldTarifNo)
        {

            // The null sender and the args built from tarifNo feed the form the same path a
            // validated combo selection takes.
            if (billingForm != null) billingForm.OnSelectedValueChangedAfterValidated(null, new ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs(tarifNo));
            if (tarifChangedByCustomerSupplier != null)
                tarifChangedByCustomerSupplier(this,
                                               new TarifChangedByCustomerSupplierEventArgs(tarifNo, oldTarifNo));
        }
        #endregion



        #region CurrencyChangedByCustomerSupplier
        /// <summary>
        /// Same lock-free add/remove pattern, here for the currencyChangedByCustomerSupplier field.
        /// </summary>
        public event CurrencyChangedByCustomerSupplierEventHandler CurrencyChangedByCustomerSupplier
        {
            add
            {
                CurrencyChangedByCustomerSupplierEventHandler handler = currencyChangedByCustomerSupplier;
                CurrencyChangedByCustomerSupplierEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    CurrencyChangedByCustomerSupplierEventHandler combined = (CurrencyChangedByCustomerSupplierEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref currencyChangedByCustomerSupplier, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                CurrencyChangedByCustomerSupplierEventHandler handler = currencyChangedByCustomerSupplier;
                CurrencyChangedByCustomerSupplierEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    CurrencyChangedByCustomerSupplierEventHandler removed = (CurrencyChangedByCustomerSupplierEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref currencyChangedByCustomerSupplier, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }
        #endregion


        #region Currency changed

        /// <summary>
        /// Same lock-free add/remove pattern, here for the currencyChanged field.
        /// </summary>
        public event CurrencyChangedEventHandler CurrencyChanged
        {
            add
            {
                CurrencyChangedEventHandler handler = currencyChanged;
                CurrencyChangedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    CurrencyChangedEventHandler combined = (CurrencyChangedEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref currencyChanged, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                CurrencyChangedEventHandler handler = currencyChanged;
                CurrencyChangedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    CurrencyChangedEventHandler removed = (CurrencyChangedEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref currencyChanged, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        /// <summary>
        /// The arguments are passed old first, then new, and the engine itself is the sender; with
        /// no subscriber nothing happens.
        /// </summary>
        internal void RaiseCurrencyChanged(string oldCurrency, string newCurrency)
        {
            if (currencyChanged != null)
                currencyChanged(this, new CurrencyChangedEventArgs(oldCurrency, newCurrency));
        }
        #endregion

        #region SubTotal added

        /// <summary>
        /// Same lock-free add/remove pattern, here for the subTotalAdded field.
        /// </summary>
        public event SubTotalAddedEventHandler SubTotalAdded
        {
            add
            {
                SubTotalAddedEventHandler handler = subTotalAdded;
                SubTotalAddedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    SubTotalAddedEventHandler combined = (SubTotalAddedEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref subTotalAdded, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                SubTotalAddedEventHandler handler = subTotalAdded;
                SubTotalAddedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    SubTotalAddedEventHandler removed = (SubTotalAddedEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref subTotalAdded, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }
        /// <summary>
        /// The row drF is wrapped unchanged in the event args, so handlers work on the caller's
        /// DataRow instance.
        /// </summary>
        internal void RaiseSubTotalAdded(DataRow drF)
        {
            if (subTotalAdded != null)
                subTotalAdded(this, new SubTotalAddedEventArgs(drF));
        }
        #endregion

        #region BillingFormLoaded

        /// <summary>
        ///   Raised when the billing form is loaded
        /// </summary>
        public event EventHandler BillingFormLoaded
        {
            // Same lock-free add/remove pattern, here for the billingFormLoaded field.
            add
            {
                EventHandler handler = billingFormLoaded;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref billingFormLoaded, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                EventHandler handler = billingFormLoaded;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler removed = (EventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref billingFormLoaded, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        internal void RaiseBillingFormLoaded()
        {
            // A fresh EventArgs is created on each raise; with no subscriber nothing happens.
            if (billingFormLoaded != null) billingFormLoaded(this, new EventArgs());
        }
        #endregion

        #region ProviderTimePanelLoaded

        /// <summary>
        /// Raised when the provider time panel is loaded
        /// </summary>
        public event ProviderTimePanelLoadedEventHandler ProviderTimePanelLoaded
        {
            // Same lock-free add/remove pattern, here for the providerTimePanelLoaded field.
            add
            {
                ProviderTimePanelLoadedEventHandler handler = providerTimePanelLoaded;
                ProviderTimePanelLoadedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    ProviderTimePanelLoadedEventHandler combined = (ProviderTimePanelLoadedEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref providerTimePanelLoaded, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                ProviderTimePanelLoadedEventHandler handler = providerTimePanelLoaded;
                ProviderTimePanelLoadedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    ProviderTimePanelLoadedEventHandler removed = (ProviderTimePanelLoadedEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref providerTimePanelLoaded, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        /// <summary>
        /// The panel that loaded travels inside the event args, while the engine is the sender.
        /// </summary>
        internal void RaiseProviderTimePanelLoaded(ProviderTimePanel sender)
        {
            if (providerTimePanelLoaded != null)
                providerTimePanelLoaded(this, new ProviderTimePanelLoadedEventArgs(sender));
        }
        #endregion

        #region ProviderTimeBeforeOk

        /// <summary>
        /// Raised when the provider time form is ok before closing
        /// </summary>
        public event ProviderTimeBeforeOkEventHandler ProviderTimeBeforeOk
        {
            // Same lock-free add/remove pattern, here for the providerTimeBeforeOk field.
            add
            {
                ProviderTimeBeforeOkEventHandler handler = providerTimeBeforeOk;
                ProviderTimeBeforeOkEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    ProviderTimeBeforeOkEventHandler combined = (ProviderTimeBeforeOkEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref providerTimeBeforeOk, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                ProviderTimeBeforeOkEventHandler handler = providerTimeBeforeOk;
                ProviderTimeBeforeOkEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    ProviderTimeBeforeOkEventHandler removed = (ProviderTimeBeforeOkEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref providerTimeBeforeOk, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        /// <summary>
        /// The caller builds the args object, and it is handed on as-is rather than created here.
        /// The caller therefore holds the same instance after every handler has run.
        /// </summary>
        internal void RaiseProviderTimeBeforeOk(ProviderTimeBeforeOkEventArgs args)
        {
            if (providerTimeBeforeOk != null) providerTimeBeforeOk(this, args);
        }
        #endregion

        #region TargetSigValidated

        /// <summary>
        /// Raised when the validation of the target sig is done
        /// </summary>
        public event TargetSigValidatedEventHandler TargetSigValidated
        {
            // Same lock-free add/remove pattern, here for the targetSigValidated field.
            add
            {
                TargetSigValidatedEventHandler handler = targetSigValidated;
                TargetSigValidatedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    TargetSigValidatedEventHandler combined = (TargetSigValidatedEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref targetSigValidated, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                TargetSigValidatedEventHandler handler = targetSigValidated;
                TargetSigValidatedEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    TargetSigValidatedEventHandler removed = (TargetSigValidatedEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref targetSigValidated, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        /// <summary>
        /// The sig and both customer/supplier rows are passed unchanged into the event args.
        /// </summary>
        internal void RaiseTargetSigValidated(SigBase sig, DataRow drCustomerSupplier, DataRow drCustomerSupplierTarget)
        {
            if (targetSigValidated != null)
                targetSigValidated(this, new TargetSigValidatedEventArgs(sig, drCustomerSupplier, drCustomerSupplierTarget));
        }
        #endregion

        #region LinesEditorPrefApplying

        /// <summary>
        /// Raised when the ApplyingPref of lines Editor
        /// </summary>
        public event LinesEditorPrefApplyingEventHandler LinesEditorPrefApplying
        {
            // Same lock-free add/remove pattern, here for the linesEditorPrefApplying field.
            add
            {
                LinesEditorPrefApplyingEventHandler handler = linesEditorPrefApplying;
                LinesEditorPrefApplyingEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    LinesEditorPrefApplyingEventHandler combined = (LinesEditorPrefApplyingEventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref linesEditorPrefApplying, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                LinesEditorPrefApplyingEventHandler handler = linesEditorPrefApplying;
                LinesEditorPrefApplyingEventHandler snapshot;
                do
                {
                    snapshot = handler;
                    LinesEditorPrefApplyingEventHandler removed = (LinesEditorPrefApplyingEventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref linesEditorPrefApplying, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        internal void RaiseLinesEditorPrefApplying(DataGridViewXPro gdPro)
        {
            // Handlers receive the grid itself inside the args, so they act on the grid that is
            // having its preferences applied.
            if (linesEditorPrefApplying != null) linesEditorPrefApplying(this, new LinesEditorPrefApplyingEventArgs(gdPro));
        }
        #endregion

        #region Disposed

        /// <summary>
        /// Permet d'exécuter un code personnalisé avant le dispose du control
        /// </summary>
        public event EventHandler Disposed
        {
            // Same lock-free add/remove pattern, here for the disposed field that Dispose fires.
            add
            {
                EventHandler handler = disposed;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler combined = (EventHandler)Delegate.Combine(snapshot, value);
                    handler = Interlocked.CompareExchange(ref disposed, combined, snapshot);
                }
                while (handler != snapshot);
            }

            remove
            {
                EventHandler handler = disposed;
                EventHandler snapshot;
                do
                {
                    snapshot = handler;
                    EventHandler removed = (EventHandler)Delegate.Remove(snapshot, value);
                    handler = Interlocked.CompareExchange(ref disposed, removed, snapshot);
                }
                while (handler != snapshot);
            }
        }

        /// <summary>
        /// Fonction pour disposer
        /// </summary>
        public void Dispose()
        {
            // Close runs only while the engine is not yet closed, and it runs before Disposed
            // subscribers are told. Handlers therefore always see a closed engine.
            if (!isClosed) Close();
            // Disposed handlers run before Tag and SavedInstallment are disposed, so both objects
            // are still usable inside those handlers.
            if (disposed != null) disposed(this, new EventArgs());
            // The non-short-circuit & evaluates both sides; since "is IDisposable" is false for
            // null, the test passes only for a non-null disposable Tag.
            if (Tag != null & Tag is IDisposable) ((IDisposable)Tag).Dispose();
            // SavedInstallment is set to null after disposal, so a second Dispose call skips it.
            if (SavedInstallment != null) { SavedInstallment.Dispose(); SavedInstallment = null; }
        }
        #endregion

        /// <summary>
        /// Appends the accounting restriction for the given currency. Only one path adds the Id IN
        /// (...) subquery: a tunnel instance exists, ExtraFlagB and TorlevikComptaAvailable are
        /// both set, the footer field is present, and the currency's journal file holds a non-empty
        /// filter. Every other path appends " AND account=0".
        /// </summary>
        private void AppendComptaSummary(StringBuilder sb, string devise)
        {
            // The nested ifs form a single conjunction. Only when all four conditions hold does
            // the journal-filter path run, and that path always returns.
            if (Globals.TunnelInstance != null)
                if (Globals.ExtraFlagB)
                    if (Globals.MercatorComptaAvailable)
                        if (billing.FieldListPieds.ContainsKey("962537b361f7"))
                        {
                            // b records whether the Id IN subquery was appended; without it the
                            // fallback clause is written instead.
                            bool b = false;
                            // Looks up the journal name for the currency and trims trailing
                            // spaces; an empty name skips the file check entirely.
                            string n = MercatorController.xFunctions.xLookUpString("devise", "rate", devise, "journal").TrimEnd();
                            // For example, n = "7" leads to the file Globals.RepDataValue +
                            // "journal7.txt".
                            if (n != "")
                                if (File.Exists(Globals.RepDataValue + "journal" + n + ".txt"))
                                {
                                    // The text between the filter tags is extracted and trimmed;
                                    // it becomes the WHERE clause of the account subquery.
                                    string filtre = MercatorApi.Api.StrExtract(
                                        MercatorApi.Api.FileToStr(Globals.RepDataValue + "journal" + n +
                                                                  ".txt"), "<filter>", "</filter>").Trim();
                                    if (filtre != "")
                                    {
                                        sb.AppendLine(@" AND Id IN (SELECT id FROM account WHERE " + filtre + ")");
                                        b = true;
                                    }
                                }
                            // Reached when the name is empty, the file is missing, or the filter
                            // is blank.
                            if (!b) sb.AppendLine(" AND account=0");
                            // Returning here keeps the later blocks from appending a second
                            // account clause.
                            return;
                        }
            // Whether or not this block matches, the appended text is the same " AND account=0".
            if (Globals.ExtraFlagB && Globals.MercatorComptaAvailable)
                if (billing.FieldListPieds.ContainsKey("962537b361f7"))
                {
                    sb.AppendLine(" AND account=0");
                    return;
                }
            sb.AppendLine(" AND account=0");
        }

        /// <summary>
        /// This has a side effect on cashAccessControl, which is overwritten with the current
        /// Globals.CashAccessControl setting. Callers that read cashAccessControl afterwards get
        /// that setting.
        /// </summary>
        private void AppendCashAccessStatus(StringBuilder sb)
        {
            cashAccessControl = Globals.CashAccessControl;
            // The alternative line begins with "--", so in SQL text it reads as a comment.
            if (cashAccessControl) sb.AppendLine(Resources2.StringTable.GetString(146048));
            else sb.AppendLine("--AccessControl");
        }

        /// <summary>
        /// Only a Sale regime with a present, non-empty ParamsMap["000"] gets the compound block.
        /// Every other case appends " AND account=0".
        /// </summary>
        private void AppendVatRegimeInfo(StringBuilder sb, Billing.TypeVAEnum regime)
        {
            // ContainsKey is checked before the indexer, so a missing "000" key falls through to
            // the default clause instead of throwing.
            if (regime == Billing.TypeVAEnum.Sale)
                if (Globals.ParamsMap.ContainsKey("000"))
                    if (Globals.ParamsMap["000"] != "")
                    {
                        sb.AppendLine(" AND (account=0");
                        // The parameter value passes through UnquoteSql before being formatted
                        // into string-table entry 146307.
                        sb.AppendFormat(Resources2.StringTable.GetString(146307), MercatorApi.Api.UnquoteSql(Globals.ParamsMap["000"]));
                        sb.AppendLine(Resources2.StringTable.GetString(146445));
                        sb.AppendLine(" AND State<>'X'");
                        sb.AppendLine(" AND Type4=3");
                        sb.AppendLine(Resources2.StringTable.GetString(146555));
                        // Returning here prevents the default " AND account=0" from being appended
                        // after the compound block.
                        return;
                    }
            sb.AppendLine(" AND account=0");
        }


        /// <summary>
        /// ssTmp is passed by ref because string concatenation builds a new string, which must be
        /// assigned back to the caller's variable.
        /// </summary>
        private void AppendClosingDate(ref string ssTmp, DateTime date)
        {
            // With cash access control off, only the destinationId condition is appended, and the
            // date is not used.
            if (!Globals.CashAccessControl)
            {
                ssTmp = ssTmp + " AND(destinationId=0 OR destinationId IS NULL OR destinationId IS NULL)";
                return;
            }
            string fName;
            // Drawer value 0 uses the bare destination column; any other value qualifies it with
            // an alias. For example, drawer 2 gives A2.destination. Globals.Langue selects one of
            // the three Iif_langue forms.
            if (Globals.CashDrawerValue == 0)
                fName = string.Format(_Divers.Iif_langue(Globals.Langue, "CAST(destination AS {0})", "destination", "CONVERT(destination,{0})"),
                                       date.ToShortDateString());
            else
                fName = string.Format(_Divers.Iif_langue(Globals.Langue, "CAST(A{0}.destination AS {1})", "A{0}.destination", "CONVERT(A{0}.destination,{1})"),
                                       Globals.CashDrawerValue, date.ToShortDateString());
            // Argument 0 is the drawer number, 1 is the date's SQL string, and 2 is the column
            // expression built above, passed through UnquoteSql.
            ssTmp = ssTmp + string.Format(Resources2.StringTable.GetString(147352),
                                          Globals.CashDrawerValue,
                                          MercatorApi.Api.DateTimeSqlString(date.Date),
                                          MercatorApi.Api.UnquoteSql(fName));
        }

        /// <summary>
        /// Only when the setting keyed by string-table entry 2608 equals entry 2627 are two
        /// sections appended, both formatted with typeVa. Otherwise sb is left unchanged.
        /// </summary>
        internal void AppendTypeVaSection(StringBuilder sb)
        {
            if (Globals.ParamsMap[Resources2.StringTable.GetString(2608)] == Resources2.StringTable.GetString(2627))
            {
                // The blank line keeps the appended sections separate from whatever sb already
                // holds.
                sb.AppendLine();
                sb.AppendFormat(Resources2.StringTable.GetString(147886), typeVa);
                sb.AppendFormat(Resources2.StringTable.GetString(148328), typeVa);
            }
        }

        /// <summary>
        /// silent defaults to false and the third argument to null.
        /// </summary>
        internal void GenerateDocument(bool cancelable)
        {
            InitializeBilling(cancelable, false, null);
        }

        /// <summary>
        /// Passes silent through unchanged; the third argument is null, as in the single-argument
        /// overload.
        /// </summary>
        internal void GenerateDocument(bool cancelable, bool silent)
        {
            InitializeBilling(cancelable, silent, null);
        }

    }
}
