/*
 * Carries an account, a file name, an XML builder and an XSD kind to handlers of the delegate
 * below, which may set a cancel flag.
 */
using System;
using System.Text;
using static MercatorApi.Api;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankDomicilForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm 
	{
		public class BeforeCreateFileEventArgs : EventArgs
		{
			string account;
			string fichier;
			StringBuilder xmlBuilder;
			XsdEnum xsdKind;
			/// <summary>
			/// The only member a handler can change; the other values are fixed at construction.
			/// </summary>
			public bool Cancel;

			public BeforeCreateFileEventArgs(string compte, string fichier, StringBuilder xml, XsdEnum xsdEnum)
			{
				this.account = compte;
				this.fichier = fichier;
				this.xmlBuilder = xml;
				this.xsdKind = xsdEnum;
			}
			public string Compte { get { return account; } }
			public string Fichier { get { return fichier; }	}
			/// <summary>
			/// Returns the constructor's builder itself, so a handler's edits reach its other
			/// holders.
			/// </summary>
			public StringBuilder Xml { get {	return xmlBuilder;	} }
			public XsdEnum XsdEnum { get { return xsdKind; } }
		}
		public delegate void BeforeCreateFileEventHandler(object sender, BeforeCreateFileEventArgs e);
	}
}
