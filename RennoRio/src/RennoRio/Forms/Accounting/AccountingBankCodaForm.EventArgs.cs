/*
 * Declares two nested event-argument types with matching delegates on the form: one hands a whole
 * movements table to handlers, the other pairs a movement row with a LignesC row.
 */
using System;
using System.Data;
using System.Windows.Forms;
using RennoRio._BaseClasses;

using System.ComponentModel.Design;


namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : BaseForm
	{
		#region EventArgs et delegates
		/// <summary>
		/// Unlike the second delegate, handlers receive no sender, only the argument object.
		/// </summary>
		public delegate void AfterCodaRecognitionEventHandler(AfterCodaRecognitionEventArgs e);
		public class AfterCodaRecognitionEventArgs : EventArgs
		{
			private DataTable movements;
			public AfterCodaRecognitionEventArgs(DataTable dtMouvements)
			{
				this.movements = dtMouvements;
			}
			public DataTable DtMouvements
			{
				get {return this.movements;}
			}
		}

		public delegate void LineInsertedInLignesCEventHandler(object sender, LineInsertedInLignesCEventArgs e);
		public class LineInsertedInLignesCEventArgs : EventArgs
		{
			private System.Data.DataRow movementRow;
			private System.Data.DataRow lineCRow;
			/// <summary>
			/// Both rows are stored as given, with no null check, and exposed read-only.
			/// </summary>
			public LineInsertedInLignesCEventArgs(DataRow drMouvements, DataRow drLignesC)
			{
				this.movementRow = drMouvements;
				this.lineCRow = drLignesC;
			}
			public System.Data.DataRow DrMouvements
			{
				get {return this.movementRow;}
			}
			public System.Data.DataRow DrLignesC
			{
				get {return this.lineCRow;}
			}
		}
		#endregion
	}
}
