/*
 * Declares a delegate and an event-args class whose public CancelGenerate flag handlers can set
 * before generation.
 */
using System;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
        public delegate void BeforeGenerateEventHandler(object sender, BeforeGenerateEventArgs e);
        public class BeforeGenerateEventArgs : EventArgs
        {
            /// <summary>
            /// Starts false; a handler sets it to true to request that generation be cancelled.
            /// </summary>
            public bool CancelGenerate = false;
        }
    }
}
