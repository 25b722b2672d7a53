using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomRestockForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
	{
		#region deleguees

		
		#region beforegenerate

		/// <summary>
		/// Adds no members: handlers for the before and after item events receive the same pair of
		/// rows, which keeps one accessor surface for both. The type only exists so the two
		/// delegates stay distinct.
		/// </summary>
		public class BeforeInsertItemEventArgs : AfterInsertItemEventArgs
		{

			public BeforeInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes) : base(dataRowStock, dataRowLignes) {}
		}

		/// <summary>
		/// Représente la méthode qui va gérer l'evenement BeforeGenerate
		/// </summary>
		/// <param name="sender">L'objet appelant l'evenement</param>
		/// <param name="e">Les arguments d'evenement</param>
		public delegate void BeforeGenerateEventHandler(object sender, BeforeGenerateEventArgs e);

		/// <summary>
		/// Représente la méthode qui va gérer l'evenement BeforeInsertItem
		/// </summary>
		/// <param name="sender">L'objet appelant l'evenement</param>
		/// <param name="e">Les arguments d'evenement</param>
		public delegate void BeforeInsertItemEventHandler(object sender, BeforeInsertItemEventArgs e);

		#endregion

		#region aftergenerate

		public partial class AfterInsertItemEventArgs : EventArgs
		{
			/// <summary>
			/// Both rows are set once by the constructor and exposed read-only, so a handler cannot
			/// swap the rows, only edit their contents.
			/// </summary>
			private DataRow itemRow;
			private DataRow linesRow;

			/// <summary>
			/// Neither row is checked for null; handlers get whatever the caller passed.
			/// </summary>
			public AfterInsertItemEventArgs(DataRow dataRowStock, DataRow dataRowLignes) 
			{
				this.itemRow = dataRowStock;
				this.linesRow = dataRowLignes;
			}

			#region Public Accessors

			public DataRow DataRowStock
			{
				get
				{
					return this.itemRow;
				}
			}
			/// <summary>
			/// The line row being inserted into the generated restock document, paired with the
			/// stock row it comes from.
			/// </summary>
			public DataRow DataRowLignes
			{
				get
				{
					return this.linesRow;
				}
			}
			#endregion
		}

		/// <summary>
		/// Représente la méthode qui va gérer l'evenement AfterGenerate
		/// </summary>
		/// <param name="sender">L'objet appelant l'evenement</param>
		/// <param name="e">Les arguments d'evenement</param>
		public delegate void AfterGenerateEventHandler(object sender, AfterGenerateEventArgs e);

		/// <summary>
		/// Représente la méthode qui va gérer l'evenement AfterInsertItem
		/// </summary>
		/// <param name="sender">L'objet appelant l'evenement</param>
		/// <param name="e">Les arguments d'evenement</param>
		public delegate void AfterInsertItemEventHandler(object sender, AfterInsertItemEventArgs e);

		#endregion

		#endregion Deleguees
	}
}
