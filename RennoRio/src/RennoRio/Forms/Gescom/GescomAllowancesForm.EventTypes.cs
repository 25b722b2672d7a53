/*
 * Defines the event argument classes and matching delegate types for the allowances form; each
 * args class holds rows or an import mode set once in its constructor, and two of them add a
 * writable flag that starts false.
 */
using System;
using System.Data;

using RennoRio._BaseClasses;
using RennoRio.Interfaces;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomAllowancesForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		public enum ImportItemsMode{FromBarcodeTerm,FromItemsFilter}
		public class NewRowFilledEventArgs : EventArgs
		{
			private int rowIndex;
			private DataRow lignesRow;
			
			/// <summary>
			/// Internal, so only code in this assembly can build these args, while handlers
			/// anywhere can read them.
			/// </summary>
			internal NewRowFilledEventArgs(int index, DataRow dataRowLigne)
			{
				rowIndex = index;
				lignesRow = dataRowLigne;
			}

			public int Index
			{
				get{return rowIndex;}
			}

			public DataRow DataRowLignes
			{
				get{return lignesRow;}
			}
		}
		
		public delegate void NewRowFilledEventHandler(object sender,NewRowFilledEventArgs e);
		
		public class AfterInsertItemEventArgs : EventArgs
		{
			private DataRow stockRow;
			private DataRow lignesRow;
			/// <summary>
			/// The args object is shared by reference with every handler, so if a handler sets this
			/// to true, the code that raised the event can read that value back.
			/// </summary>
			public bool CancelInsertItem = false; 
			
			internal AfterInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes)
			{
				stockRow = dataRowStock;
				lignesRow = dataRowLignes;
			}

			public DataRow DataRowStock
			{
				get{return stockRow;}
			}

			public DataRow DataRowLignes
			{
				get{return lignesRow;}
			}
		}
		public delegate void AfterInsertItemEventHandler(object sender,GescomAllowancesForm.AfterInsertItemEventArgs e);

		public class AfterImportItemsEventArgs : EventArgs
		{
			private ImportItemsMode importMode;
			private DataRow[] stockRows;
			private DataRow[] lignesRows;
			
			/// <summary>
			/// The arrays are stored as passed, not copied, so the raiser and handlers see the same
			/// arrays.
			/// </summary>
			internal AfterImportItemsEventArgs(ImportItemsMode mode, DataRow[] dataRowsStock, DataRow[] dataRowsLignes)
			{
				importMode = mode;
				stockRows = dataRowsStock;
				lignesRows = dataRowsLignes;
			}

			public ImportItemsMode Mode
			{
				get{return importMode;}
			}

			public DataRow[] DataRowsStock
			{
				get{return stockRows;}
			}

			public DataRow[] DataRowLignes
			{
				get{return lignesRows;}
			}
		}
		public delegate void AfterImportItemsEventHandler(object sender,GescomAllowancesForm.AfterImportItemsEventArgs e);

		public class BeforeSaveEventArgs : EventArgs
		{
			/// <summary>
			/// Works like CancelInsertItem: it starts false, and a handler's change is visible to
			/// the raiser.
			/// </summary>
			public bool CancelSave = false; 
			
			public BeforeSaveEventArgs()
			{
			}
		}
		public delegate void BeforeSaveEventHandler(object sender,GescomAllowancesForm.BeforeSaveEventArgs e);
	}
}
