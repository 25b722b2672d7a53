/*
 * Sets up a form around a caller-supplied DataSet for either a sale or a purchase, with the grid
 * as its main editor and a window title about discounts on payment terms. When an id_pied is given
 * (full mode), the grid moves into a second tab, and a header tab binds combo boxes to columns of
 * the footer table, hiding absent ones and moving the rows below up. Without it, the tab control
 * is dropped and the grid fills the form. The constructor also builds a GammesSubEngine wired to
 * three of the form's row callbacks, and from version 850 it adds extra sub-items under the gomme
 * button.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using Dialogs2;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.GridPro;
using RennoRio.Engine.Gescom;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Interfaces;
using RennoRio.Sig;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomAllowancesForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// The constructor reads tables here by index: 6 in full mode, and 3 and 4 only when the
		/// matching footer columns exist. Dt always uses table 0, and DtPied looks its table up by
		/// name.
		/// </summary>
		internal DataSet							ChangeSet;
		private bool								OpenAsReadOnly			= false;
		private bool								IsDirty					= false;
		private bool								IsReady					= false;
		/// <summary>
		/// Created in the constructor with TryFillRowByCode, InsertRowAfter and ResetRowContent as
		/// its callbacks.
		/// </summary>
		private GammesSubEngine						GammesEngine;
		private SigBase								TargetSig;
		private string								Caption;
		private string								ItemCode;
		private ToolStripMenuItem					ContextMenuItem;
		private List<TorlevikComboItem>				ComboItems;
		private TypeVAEnum							vaType;
		/// <summary>
		/// An empty or null value switches the whole form out of full mode; see FullMode.
		/// </summary>
		private string								PiedId;
		internal List<DataRow>						SelectedRows;
		internal List<DataRow>						PendingRows;
		private ToolStripMenuItem					SecondaryMenuItem;
		private ToolStripMenuItem					TertiaryMenuItem;
		private DataGridViewColumn					GridColumn;

		private	NewRowFilledEventHandler			NewRowFilledHandler;
		private	AfterInsertItemEventHandler			afterInsertItemHandler;
		private	AfterImportItemsEventHandler		afterImportItemsHandler;
		private	BeforeSaveEventHandler				beforeSaveHandler;

		#region----- Class controls
		#region----- VARIABLES
		private IContainer							Components;
		internal BleuPro							BluePanel;
		public 	 ButtonXPro							valider;
		private ButtonItemPro						ValidateMenuItem;
		private ButtonItemPro						CancelMenuItem;
		public 	 ButtonXPro							annuler;
		private ButtonItemPro						DeleteMenuItem;
		internal ButtonItemPro						SelectItem;
		public 	 ButtonXPro							gomme;
		internal ButtonXPro							ToolbarButton;
		private ButtonItemPro						ReportMenuItem;
		private ButtonItemPro						PrintMenuItem;
		private ButtonItemPro						FilterMenuItem;
		private ButtonItemPro						ImportMenuItem;
		private DataGridViewXPro					grid;
		private TabControl							MainTabs;
		private TabPage								FirstTabPage;
		private TabPage								SecondTabPage;
		private TorlevikLabelX						HeaderLabel;
		private BindableTextBoxTargetSig			TargetSigTextBox;
		private TorlevikLabelX						TypeVaLabel;
		private BindableDateTimeBox					StartDateBox;
		private TorlevikLabelX						StartDateLabel;
		private BindableDateTimeBox					EndDateBox;
		private TorlevikLabelX						EndDateLabel;
		private BindableTextBox						CodeTextBox;
		private TorlevikLabelX						ReferenceLabel;
		private TorlevikLabelX						CategoryLabel;
		private TorlevikLabelX						DepositLabel;
		private BindableComboBox					CategoryComboBox;
		private BindableComboBox					SubCategoryComboBox;
		private BindableComboBox					ReferenceComboBox;
		#endregion
		#endregion

		/// <summary>
		/// Runs before the constructor body. The cast throws if the STOCK module's object is not a
		/// SigStock.
		/// </summary>
		SigStock	StockSig						= (SigStock) _SigsStatic.SigByModule(_SigEnum.STOCK);
		object		EmptyValue						= DBNull.Value;

		/// <summary>
		/// The name passed to the base class is "GescomAllowancesForm" for Sale and
		/// "GescomAllowancesFormInvoice" for any other type.
		/// </summary>
		public GescomAllowancesForm(DataSet ds, TypeVAEnum typeVA, string id_pied, bool openAsReadOnly)
		: base(("GescomAllowancesForm") + (typeVA == TypeVAEnum.Sale ? "" : "Invoice"))
		{
			ChangeSet = ds;
			OpenAsReadOnly = openAsReadOnly;

			vaType = typeVA;
			// Must be stored before the FullMode checks below, because FullMode is computed from
			// PiedId.
			PiedId = id_pied;

			// Sale targets the CLI module, and every other type targets FOU.
			TargetSig = typeVA == TypeVAEnum.Sale ? _SigsStatic.SigByModule(_SigEnum.CLI) : _SigsStatic.SigByModule(_SigEnum.FOU);

			// Must run before any control field below is touched, since those fields are only
			// created here.
			InitializeComponent();

			if (!Globals.DesignModeFlag)
			{
				MinimumSize = new System.Drawing.Size(600, 500);
				TouchControls.AddRange(new Control[] { FirstTabPage, SecondTabPage });
			}

			Text = _Divers.Iif_langue(Globals.Langue,
				"Remises sur délais de paiement",
				"Remises sur délais de paiement",
				"Rabatt bei Zahlungsfrist"
			);

			// Only full mode gets a suffix: Sale adds the invoice word and Purchase adds the
			// credit-note word, each followed by "n°". Any other type keeps the bare title.
			if (FullMode && vaType == TypeVAEnum.Sale)
				Text += " : " + _Divers.Iif_langue(Globals.Langue, "Facture", "Invoice", "Rechnung") + " n°";
			else if (FullMode && vaType == TypeVAEnum.Purchase)
				Text += " : " + _Divers.Iif_langue(Globals.Langue, "Avoir", "Credit Note", "Gutschrift") + " n°";
		
			GammesEngine = new GammesSubEngine(TryFillRowByCode, InsertRowAfter, ResetRowContent);
			if (!FullMode)
			{
				// After this, the TabControl property returns null, so callers must handle that
				// outside full mode.
				Controls.Remove(MainTabs);
				MainTabs = null;
				grid.Dock = DockStyle.Fill;
			}
			else
			{
				// Re-parenting moves the grid from the form into the detail tab.
				grid.Parent = SecondTabPage;
				MainTabs.Dock = DockStyle.Fill;
				grid.Dock = DockStyle.Fill;
				FirstTabPage.Text = _Divers.Iif_langue(Globals.Langue, "Entête", "Header", "Kopf");
				SecondTabPage.Text = _Divers.Iif_langue(Globals.Langue, "Détail", "Détail", "Detail");

				if (typeVA == TypeVAEnum.Purchase)
				{
					TargetSigTextBox.TargetSig = _SigEnum.FOU;
					TargetSigTextBox.Source = StringPool.GetString(83541);
					TypeVaLabel.Text = _Divers.Iif_langue(Globals.Langue,
						"Fournisseur :",
						"Wholesaler:",
						"Großhändler:"
					);
					ReferenceLabel.Text = _Divers.Iif_langue(Globals.Langue,
						"Créé le",
						"Created on",
						"Geschaffen am"
					) + " :";
				}

				// Uses row 0 of table 6, so an empty table throws here.
				CodeTextBox.MaxLength = Convert.ToInt32(ChangeSet.Tables[6].Rows[0]["laby_datalength_vl_ref"]);

				// The category combo appears only for sales whose footer has id_fam. Otherwise it
				// is hidden, and the rows below it move up 26 pixels to close the gap.
				if (typeVA == TypeVAEnum.Sale && DtPied.Columns.Contains("id_fam"))
				{
					CategoryComboBox.Source = "id_fam";
					CategoryComboBox.DisplayMember = "vl_ref";
					CategoryComboBox.ValueMember = "id";
					CategoryComboBox.DataSource = BuildComboItems();
				}
				else
				{
					CategoryLabel.Visible = false;
					CategoryComboBox.Visible = false;
					// The shifts add up: if both the category and reference columns are missing,
					// DepositLabel and SubCategoryComboBox move up 26 + 26 = 52 pixels.
					ReferenceLabel.Top -= 26;
					ReferenceComboBox.Top -= 26;
					DepositLabel.Top -= 26;
					SubCategoryComboBox.Top -= 26;
				}

				// The column name is "pied_langue" plus a pooled suffix that depends on the type.
				// The reference combo is shown only if the footer has that column.
				string pied_langue = "pied_langue" + (typeVA == TypeVAEnum.Sale ? StringPool.GetString(171931) : StringPool.GetString(171924));
				if (DtPied.Columns.Contains(pied_langue))
				{
					ReferenceComboBox.Source = pied_langue;
					ReferenceComboBox.DisplayMember = "vl_ref";
					ReferenceComboBox.ValueMember = "id";
					// DataTable.Copy gives the combo its own table with the same rows, so binding
					// it does not tie the combo to the DataSet's table.
					ReferenceComboBox.DataSource = ChangeSet.Tables[3].Copy();
				}
				else
				{
					ReferenceLabel.Visible = false;
					ReferenceComboBox.Visible = false;
					DepositLabel.Top -= 26;
					SubCategoryComboBox.Top -= 26;
				}

				// When id_gamme is missing, nothing sits below, so the controls are only hidden
				// and nothing is moved.
				if (DtPied.Columns.Contains("id_gamme"))
				{
					SubCategoryComboBox.Source = "id_gamme";
					SubCategoryComboBox.DisplayMember = "vl_ref";
					SubCategoryComboBox.ValueMember = "id";
					SubCategoryComboBox.DataSource = ChangeSet.Tables[4].Copy();
				}
				else
				{
					DepositLabel.Visible = false;
					SubCategoryComboBox.Visible = false;
				}
			}

			// From version 850, RemoveRowsByDate is detached from the button's own click and
			// attached to a sub-item instead. That sub-item is enabled only outside full mode.
			if (Globals.VersionNumber >= 850)
			{
				gomme.Click -= RemoveRowsByDate;

				ButtonItemPro itemGommeBarcodetrm = new ButtonItemPro();
				itemGommeBarcodetrm.GlobalItem = false;
				itemGommeBarcodetrm.Image = Resources2.poubelle16;
				itemGommeBarcodetrm.Image32 = Resources2.poubelle32;
				itemGommeBarcodetrm.Name = "gomme_barcode_trm";
				itemGommeBarcodetrm.Text = gomme.Text;
				itemGommeBarcodetrm.TextE = gomme.TextE;
				itemGommeBarcodetrm.TextN = gomme.TextN;
				itemGommeBarcodetrm.Enabled = !FullMode;
				itemGommeBarcodetrm.Execute += RemoveRowsByDate;

				ButtonItemPro itemInspectionLigne = new ButtonItemPro();
				itemInspectionLigne.GlobalItem = false;
				itemInspectionLigne.Image = Resources2.chercher16;
				itemInspectionLigne.Image32 = Resources2.chercher32;
				itemInspectionLigne.Name = "modifier_ligne";
				itemInspectionLigne.Text = "Modifier cette ligne";
				itemInspectionLigne.TextE = "Modify this line";
				itemInspectionLigne.TextN = "Ändere diese Zeile";
				// Choosing this item runs the same handler as a current-cell change.
				itemInspectionLigne.Execute += OnCurrentCellChanged;

				ButtonItemPro itemBarcodetrmImport = new ButtonItemPro();
				itemBarcodetrmImport.GlobalItem = false;
				itemBarcodetrmImport.Image = Resources2.filtrerimport16;
				itemBarcodetrmImport.Image32 = Resources2.filtrerimport32;
				itemBarcodetrmImport.Name = "menu_barcodetrm_import";
				itemBarcodetrmImport.Text = "Importer une base de données Mercator PDA";
				itemBarcodetrmImport.TextE = "Import a Mercator PDA database";
				itemBarcodetrmImport.TextN = "Ein Mercator-Datenbank-PDA importieren";
				itemBarcodetrmImport.Execute += ImportFromItemsFilter;

				gomme.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { itemGommeBarcodetrm, itemInspectionLigne, itemBarcodetrmImport });
				// The session item is added only when at least one barcode term is configured. It
				// is wired to ImportFromBarcodeTerm.
				if (Globals.BarcodeTerms.Count > 0)
				{
					var itemCreerBarcodeSessionColl = new ButtonItemPro();
					gomme.SubItems.Add(itemCreerBarcodeSessionColl);
					itemCreerBarcodeSessionColl.GlobalItem = false;
					itemCreerBarcodeSessionColl.Image = Resources2.pda16;
					itemCreerBarcodeSessionColl.Image32 = Resources2.pda32;
					itemCreerBarcodeSessionColl.Name = "menu_barcode_trm_session_coll";
					BarcodeTerm.BarcodeTerm.ConfigureBarcodeTermButton(itemCreerBarcodeSessionColl, ImportFromBarcodeTerm, false);
				}
			}
		}

		public DataTable Dt
		{
			get { return ChangeSet.Tables[0]; }
		}

		public DataTable DtPied
		{
			get { return ChangeSet.Tables[StringPool.GetString(579062)]; }
		}

		public DataGridViewXPro Grid
		{
			get { return grid; }
		}

		public TabControl TabControl
		{
			get { return MainTabs; }
		}

		public TypeVAEnum TypeVA
		{
			get { return vaType; }
		}

		public string IdPied
		{
			get { return PiedId; }
		}

		public bool FullMode
		{
			// True for any non-null, non-empty id_pied given to the constructor, which makes it
			// fixed for the form's lifetime.
			get { return !string.IsNullOrEmpty(PiedId); }
		}
	}
}
