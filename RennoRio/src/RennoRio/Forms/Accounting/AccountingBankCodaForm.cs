/*
 * Hosts a Windows Forms screen for importing a CODA bank statement, built on a caller-supplied
 * DataSet and three field strings that the constructor stores. The constructor builds the
 * controls, then adjusts the caption, layout and visible fields from global settings. The
 * properties give outside code the DataSet, its LignesC table and the grid.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankCodaForm : BaseForm
	{
		/// <summary>
		/// Held by reference as passed in, so changes made here are visible to the caller's
		/// DataSet.
		/// </summary>
		DataSet bankDataSet;
		// champs num client à gerere
		string clientFields;
		// champs num fournisseur à gerere
		string supplierFields;
		// champs num champs code comptable
		string generalFields;
		ToolStripMenuItem deleteMenuItem;
		ToolStripMenuItem menuItemTwo;
		ToolStripMenuItem menuItemThree;
		bool cellEditPending = false;
		bool isRefreshing = false;
		/// <summary>
		/// Static, so these two handlers are shared by every instance of the form rather than held
		/// per window.
		/// </summary>
		private static AfterCodaRecognitionEventHandler afterCodaRecognitionHandler;
		private static LineInsertedInLignesCEventHandler lineInsertedHandler;
		private IContainer components;
		private BleuPro bleuProButton;
		private ButtonXPro buttonXPro;
		private Panel mainPanel;
		private Panel secondaryPanel;
		private DataGridViewXPro bankGrid;
		private ComboBoxExReadOnly accountComboBox;
		private BindableTextBox accountCodeBox;
		private BindableTextBox descriptionBox;
		private BindableTextBox amountBox;
		private BindableTextBox dateBox;
		private TorlevikLabelX dateLabel;
		private BindableTextBox referenceBox;
		private TorlevikLabelX referenceLabel;
		private BindableTextBox balanceBox;
		private TorlevikLabelX amountLabel;
		private BindableTextBox currencyBox;
		private TorlevikLabelX balanceLabel;
		private DevComponents.DotNetBar.Controls.TextBoxX debitTextBox;
		private TorlevikLabelX currencyLabel;
		private DevComponents.DotNetBar.Controls.TextBoxX creditTextBox;
		private TorlevikLabelX descriptionLabel;

		public AccountingBankCodaForm(DataSet ds, string champs_cli, string champs_fou, string champs_gen) : base("Bank coda")
		{
			bankDataSet = ds;
			clientFields = champs_cli;
			supplierFields = champs_fou;
			generalFields = champs_gen;
			InitializeComponent();
			// Minimum size and touch-control registration are applied only at run time, not when
			// the form is opened in the designer.
			if (Globals.DesignModeFlag == false)
			{
				this.MinimumSize = new Size(700, 350);
                TouchControls.AddRange(new Control[] { mainPanel, secondaryPanel });
			}
			
			// Globals.Langue selects one of the three captions.
			Text = _Divers.Iif_langue(Globals.Langue, "Import relevé bancaire coda", "Import coda bank statement", "Import d'un extrait compte bancaire coda");
			// When parameter "42" is "3", the date label, date box and amount box are taken out of
			// the secondary panel after InitializeComponent has added them.
			if (Globals.ParamsMap["42"] == "3")
			{
				secondaryPanel.Controls.Remove(dateLabel);
				secondaryPanel.Controls.Remove(dateBox);
				secondaryPanel.Controls.Remove(amountBox);
			}
			if (Globals.StyleName == "FRWPBO" || Globals.StyleName == "FRWPBP")
				DrawLineBelowCaption = true;
		}

		#region Properties
		/// <summary>
		/// Gets the DataSet
		/// </summary>
		public DataSet DataSet
		{
			get { return bankDataSet; }
		}

		/// <summary>
		/// Gets the table LignesC repository
		/// </summary>
		DataTable CodaTable
		{
			// Looked up by name on each access, so it returns null if the DataSet holds no LignesC
			// table.
			get { return bankDataSet.Tables["LignesC"]; }
		}

		/// <summary>
		/// Gets the Grid witch shows records
		/// </summary>
		public DataGridViewXPro Grid
		{
			get { return bankGrid; }
		}
		#endregion
	}
}
