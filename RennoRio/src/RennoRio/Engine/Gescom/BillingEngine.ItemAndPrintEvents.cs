/*
 * Declares the events of BillingEngine that let subscribers take part in applying a
 * customer/supplier or CliLiv, closing, inserting items, payment, print preview, mail sending,
 * installment entry and line paste/import. Each internal or public On method raises its event only
 * when a handler is attached, so raising with no subscribers is a no-op. Where the caller passes
 * its own args object, handlers share that instance, so values they set are read back by the code
 * after the raise. AskInstallment and OnAfterInsertItem act on those values themselves.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using MercatorController;
using RennoRio.Forms.Billing;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Gescom
{
    public partial class BillingEngine:IEngineGescom,IBillingEngine
    {
        #region Attributs

        #region BeforeApplyCustomerSupplier


        /// <summary>
        /// Handlers get the caller's args instance, so any field they change is visible to the
        /// caller once OnBeforeApplyCustomerSupplier returns.
        /// </summary>
        public event BeforeApplyCustomerSupplierEventHandler BeforeApplyCustomerSupplier;

        internal void OnBeforeApplyCustomerSupplier(BeforeApplyCustomerSupplierEventArgs e)
        {
            if (BeforeApplyCustomerSupplier != null)
                BeforeApplyCustomerSupplier(this, e);
        }
        #endregion

        #region AfterApplyCustomerSupplier


        public event AfterApplyCustomerSupplierEventHandler AfterApplyCustomerSupplier;

        /// <summary>
        /// Args are built here from the code alone, so nothing a handler sets comes back to the
        /// caller.
        /// </summary>
        internal void OnAfterApplyCustomerSupplier(string code)
        {
            if (AfterApplyCustomerSupplier != null)
                AfterApplyCustomerSupplier(this, new AfterApplyCustomerSupplierEventArgs(code));
        }
        #endregion

        #region BeforeApplyCliLiv


        public event BeforeApplyCliLivEventHandler BeforeApplyCliLiv;

        internal void OnBeforeApplyCliLiv(BeforeApplyCliLivEventArgs e)
        {
            if (BeforeApplyCliLiv != null)
                BeforeApplyCliLiv(this, e);
        }
        #endregion

        #region AfterApplyCliLiv


        public event AfterApplyCliLivEventHandler AfterApplyCliLiv;

        internal void OnAfterApplyCliLiv(string code)
        {
            if (AfterApplyCliLiv != null)
                AfterApplyCliLiv(this, new AfterApplyCliLivEventArgs(code));
        }
        #endregion

        #region BeforeClose

        /// <summary>
        /// Raised with a fresh empty EventArgs, so handlers receive no data and cannot return any.
        /// </summary>
        public event EventHandler BeforeClose;

        internal void OnBeforeClose()
        {
            if (BeforeClose != null)
                BeforeClose(this, new EventArgs());
        }
        #endregion

        #region AfterClose

        public event EventHandler AfterClose;

        internal void OnAfterClose()
        {
            if (AfterClose != null)
                AfterClose(this, new EventArgs());
        }
        #endregion



        #region BeforeInsertItem


        public event BeforeInsertItemEventHandler BeforeInsertItem;

        internal void OnBeforeInsertItem(BeforeInsertItemEventArgs e)
        {
            if (BeforeInsertItem != null)
                BeforeInsertItem(this, e);
        }
        #endregion

        #region NotFoundItem


        public event NotFoundItemEventHandler NotFoundItem;

        internal void OnNotFoundItem(NotFoundItemEventArgs e)
        {
            if (NotFoundItem != null)
                NotFoundItem(this, e);
        }
        #endregion

        #region AfterInsertItem


        public event AfterInsertItemEventHandler AfterInsertItem;

        /// <summary>
        /// The read-only column helper receives the stock and line rows from the args together with
        /// the grid, this engine and the editor's tooltip text.
        /// </summary>
        internal void OnAfterInsertItem(AfterInsertItemEventArgs e)
        {
            if (AfterInsertItem != null)
                AfterInsertItem(this, e);
            // Runs after the handlers so a handler setting CancelInsertItem stops the read-only
            // column update; each step also needs the form, its lines editor and the control-based
            // editor mode, and only applies when ActiveEditor is 0.
            if (!e.CancelInsertItem)
                if (billingForm != null)
                    if (billingForm.LinesEditor != null)
                        if (billingForm.LinesEditor.canInsert)
                            if (billingForm.ActiveEditor == 0)
                                MovableControls.CommonObjects.LinesEditorReadOnlyColumnStatic.afterAfterInsertItem(e.DataRowStock, e.DataRowLignes, billingForm.LinesEditor.Grid, this, billingForm.LinesEditor.tooltipText);
        }
        #endregion

        #region BeforePayment

        public event EventHandler BeforePayment;

        internal void OnBeforePayment()
        {
            if (BeforePayment != null)
                BeforePayment(this, new EventArgs());
        }
        #endregion

        #region PrintPrevPrepared


        public event PrintPrevPreparedEventHandler PrintPrevPrepared;

        /// <summary>
        /// Builds the args from the prepared DataSet, the parameters dictionary and the layout
        /// name. The overload below forwards an args object the caller already built.
        /// </summary>
        public void OnPrintPrevPrepared(DataSet dataSet, Dictionary<string, object> parameters, string layout)
        {
            if (PrintPrevPrepared != null)
                PrintPrevPrepared(this, new PrintPrevPreparedEventArgs(dataSet, parameters, layout));
        }

        public void OnPrintPrevPrepared(PrintPrevPreparedEventArgs e)
        {
            if (PrintPrevPrepared != null)
                PrintPrevPrepared(this, e);
        }
        #endregion

        #region PrintPrevDone


        public event PrintPrevDoneEventHandler PrintPrevDone;

        /// <summary>
        /// Handlers receive the list of produced file names and the kind of preview or print that
        /// made them.
        /// </summary>
        internal void OnPrintPrevDone(List<string> fileNames, PrintPrevEnum printPrevType)
        {
            if (PrintPrevDone != null)
                PrintPrevDone(this, new PrintPrevDoneEventArgs(fileNames, printPrevType));
        }
        #endregion

        #region SendingMail


        public event SendingMailEventHandler SendingMail;

        /// <summary>
        /// Passes the table of PDF files on to the handlers.
        /// </summary>
        internal void OnSendingMail(DataTable pdfFilesDataTable)
        {
            if (SendingMail != null)
                SendingMail(this, new SendingMailEventArgs(pdfFilesDataTable));
        }
        #endregion

        #region PdfDuplicateCreated


        public event PdfDuplicateCreatedEventHandler PdfDuplicateCreated;
        #endregion

        #region BeforeSendMail


        public event BeforeSendMailEventHandler BeforeSendMail;
        #endregion

        #region AskingInstallment


        public event AskingInstallmentEventHandler AskingInstallment;

        /// <summary>
        /// Returns the installment to use, or double.MinValue when a handler cancels, so callers
        /// must treat double.MinValue as "cancelled".
        /// </summary>
        internal double AskInstallment(AskingInstallmentEventArgs.AskingInstallmentEnum code, string message, double installment, string title)
        {
            var args = new AskingInstallmentEventArgs(installment, code, message);
            if (AskingInstallment != null)
                AskingInstallment(this, args);
            // Cancel is checked first, so it wins even if a handler also set a desired installment
            // or HideDialog.
            if (args.Cancel)
                return double.MinValue;
            // A DesiredInstallment of double.MinValue means no handler proposed a value. For
            // example, with installment 100 and a handler setting 80 with HideDialog, this returns
            // 80 without any dialog.
            if (args.DesiredInstallment != double.MinValue && args.HideDialog)
                return args.DesiredInstallment;
            // Same example without HideDialog: 80 becomes the dialog's default value, and the user
            // can still change it.
            if (args.DesiredInstallment != double.MinValue && !args.HideDialog)
                installment = args.DesiredInstallment;
            // If HideDialog is set and no value was proposed, the original 100 comes back
            // unchanged. Otherwise the dialog shows the message and title, and its entry is
            // returned.
            return args.HideDialog ? installment : Dialogs.AskDouble(message, installment, title);
        }
        #endregion

        #region LinesPasted / Imported


        public event LinesPastedImportedEventHandler LinesPastedImported;

        /// <summary>
        /// Tells handlers whether lines were pasted or imported, whether an item was inserted, and
        /// which template table was used.
        /// </summary>
        internal void OnLinesPastedImported(LinesPastedImportedEnum pastedImported, bool isItemInserted, DataTable template)
        {
            if (LinesPastedImported != null)
                LinesPastedImported(this, new LinesPastedImportedEventArgs(pastedImported,isItemInserted,template));
        }

        #endregion


        #endregion
    }
}
