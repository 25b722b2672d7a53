/*
 * Bundles an account, a file name, an XML StringBuilder and a schema kind into event arguments
 * with a writable Cancel flag, and declares the matching handler delegate.
 */
using System;
using System.Text;
using static MercatorApi.Api;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
namespace RennoRio.Forms.Accounting
{
    public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
    {
        #region BeforeCreateFileEventHandler
        public class BeforeCreateFileEventArgs : EventArgs
        {
            /// <summary>
            /// Values are stored as given, with no null or format checks.
            /// </summary>
            public BeforeCreateFileEventArgs(string compte,  string fichier, StringBuilder xml, XsdEnum xsdEnum)
            {
                account = compte;
                fileName = fichier;
                xmlBuilder = xml;
                xsdType = xsdEnum;
            }

            private string account;
            private string fileName;
            /// <summary>
            /// The getter hands out this same StringBuilder instance, so a handler can change its
            /// contents.
            /// </summary>
            private StringBuilder xmlBuilder;
            private XsdEnum xsdType;
            /// <summary>
            /// Starts false and is the only member a handler can set.
            /// </summary>
            public bool Cancel = false;

            public string Compte
            {
                get { return account; }
            }

            public string Fichier
            {
                get { return fileName; }
            }

            public StringBuilder Xml
            {
                get { return xmlBuilder; }
            }

            public XsdEnum XsdEnum {
                get { return xsdType; }
            }

        }
        /// <summary>
        /// Follows the standard sender-plus-arguments event pattern.
        /// </summary>
        public delegate void BeforeCreateFileEventHandler(object sender, AccountingBankVirementForm.BeforeCreateFileEventArgs e);
        #endregion
    }
}
