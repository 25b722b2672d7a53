/*
 * Navigation, field browsing and third-party lookup for the bank transfer form, all working on the
 * current row of virementTable through its CurrencyManager. The Move handlers and ShowBrowseDialog
 * go through CheckBindingReady and then UpdateRowState. CheckBindingReady clears isInitialized,
 * which RefreshBankLabel and OnBankSelectionChanged check before doing anything. Choosing an entry
 * in the third-party combo runs a search in OnSigTypeSelected and passes the result to FillFromSig
 * through a TimerOneShot. FillFromSig copies name, address, account and SEPA data into the
 * controls, then writes the access type and number onto the current row.
 */
using System;
using System.Data;
using System.Drawing.Printing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorApi;
using MercatorController;
using RennoRio._BaseClasses;
using RennoRio.Interfaces;
using RennoRio.GridPro;
using RennoRio.Validators;
using RennoRio.Sig;

namespace RennoRio.Forms.Accounting
{
	/// <summary>
	/// Formulaire de création/modification d'un virement bancaire
	/// </summary>
	public partial class AccountingBankVirementForm : BaseForm, IEditMenuNew, IEditMenuDelete, IEditMenuNewDuplicateDelete, IPrintableForm, IStandardPrintableForm
	{

	/// <summary>
	/// En déplacement,
	/// évite les Change en séquence.
	/// </summary>
	private Boolean CheckBindingReady()
	{
		// The manager is fetched but not used; the method always returns true, so callers never
		// take their early return.
		CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];

		// Because isInitialized is now false, the bank label and bank selection handlers do
		// nothing until something sets it back to true.
		isInitialized = false;

		return true;
	}

	/// <summary>
	/// Bouton [Montrer les champs de la pièce]
	/// </summary>
	private void ShowBrowseDialog(object o, EventArgs e)
	{
		if (virementTable.Rows.Count == 0) return;

		if (!CheckBindingReady()) return;

		// Commits pending edits in the bound controls before the dialog reads the same rows.
		BindingContext[virementTable].EndCurrentEdit();

		// The browse columns appear in array order: heading, length, the two sources, type image,
		// value, control, and finally the hidden type id.
		DataGridViewTextBoxColumn c1 = new DataGridViewTextBoxColumn();
		c1.HeaderText = _Divers.Iif_langue(Globals.Langue, "Intitulé", "Heading", "Bezeichn.");
		c1.Width = 130;
		c1.DataPropertyName = "RowHeading";

		DataGridViewTextBoxColumn c2 = new DataGridViewTextBoxColumn();
		c2.HeaderText = _Divers.Iif_langue(Globals.Langue, "Taille", "Length", "Taille");
		c2.Width = 75;
		c2.DataPropertyName = "RowLength";

		DataGridViewTextBoxColumn c3 = new DataGridViewTextBoxColumn();
		c3.HeaderText = _Divers.Iif_langue(Globals.Langue, "Source", "Source", "Source");
		c3.Width = 130;
		c3.DataPropertyName = "RowValueSource";

		DataGridViewTextBoxColumn c4 = new DataGridViewTextBoxColumn();
		c4.HeaderText = _Divers.Iif_langue(Globals.Langue, "Source", "Source", "Source");
		c4.Width = 130;
		c4.DataPropertyName = "RowValueSource2";

		DataGridViewTextBoxColumn c = new DataGridViewTextBoxColumn();
		c.HeaderText = "";
		c.Width = 40;
		c.DataPropertyName = "RowTypeImage";

		// The value column is named so that FormatCountCell can find it.
		DataGridViewDoubleTextBoxColumn c5 = new DataGridViewDoubleTextBoxColumn();
		c5.Name = "RowValue";
		c5.HeaderText = _Divers.Iif_langue(Globals.Langue, "Valeur", "Value", "Wert");
		c5.Width = 90;
		c5.DisplayFormat = Globals.PictBase;
		c5.DataPropertyName = "RowValue";
		c5.Increment = 0;
		c5.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleRight;

		DataGridViewTextBoxColumn c6 = new DataGridViewTextBoxColumn();
		c6.HeaderText = _Divers.Iif_langue(Globals.Langue, "Contrôle", "Contrôle", "Kontrolle");
		c6.Width = 100;
		c6.DataPropertyName = "RowControl";

		// Hidden, but FormatCountCell reads it to choose how many decimals RowValue shows.
		DataGridViewTextBoxColumn c7 = new DataGridViewTextBoxColumn();
		c7.DataPropertyName = "RowTypeID";
		c7.Name="RowTypeID";
		c7.Visible = false;

		DataGridViewColumn [] dgc =  new DataGridViewColumn [] {c1, c2, c3, c4, c, c5, c6, c7};

		// The dialog is given the form's own CurrencyManager rather than a copy of the data.
		using( BrowseForm bf = new BrowseForm( null, (CurrencyManager)BindingContext[virementTable], dgc))
		{
			bf.CellFormatting += new DataGridViewCellFormattingEventHandler(FormatCountCell);

			DialogResult dr = bf.ShowDialog(Globals.iw);

			// Runs whatever the dialog result is, so the form's display matches the row that is
			// now current.
			UpdateRowState();

			// Detaches the handler before the dialog is disposed.
			bf.CellFormatting -= new DataGridViewCellFormattingEventHandler(FormatCountCell);
		}
	}

	/// <summary>
	/// Formate les cellules d'affichage des champs.
	/// </summary>
	private void FormatCountCell(object sender, DataGridViewCellFormattingEventArgs e)
	{
		DataGridView dg = (DataGridView) sender;

		if (dg.Columns [e.ColumnIndex].Name == "RowValue")
		{
			// RowTypeID sets the decimal count: 2 gives "### ### ##0.00", and 0 or less gives "###
			// ### ##0" with no decimal point.
			int nd = Convert.ToInt32(dg.Rows[e.RowIndex].Cells["RowTypeID"].Value);

			e.CellStyle.Format = "### ### ##0" + (nd > 0 ? "." : "") + Api.Replicate("0", nd);
		}
	}

	/// <summary>
	/// Bouton [Pièces liées]
	/// </summary>
	private void ShowLinkedPieces(object o, EventArgs e)
	{
		CurrencyManager cm = (CurrencyManager) BindingContext [virementTable];

		if (cm.Count == 0) return;

		// Uses the RowNo of the current position as the transfer id; a row with an empty RowNo
		// opens nothing.
		string IdVirement = virementTable.Rows[cm.Position] ["RowNo"].ToString();

		if (IdVirement == "") return;

		using (PiecesLieesForm f = new PiecesLieesForm(StringTable.StringPool.GetString(29574), IdVirement))
		{
			DialogResult dr = f.ShowDialog(Globals.ScreenWindow);
		}
	}

	/// <summary>
	/// Va au premier enregistrement
	/// </summary>
	private void MoveFirst(object o, EventArgs e)
	{
		if (!CheckBindingReady()) return;

		CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];
		// On an empty table the position is left alone.
		if (cm.Count != 0) cm.Position = 0;

		UpdateRowState();
	}

	/// <summary>
	/// Va à l'enregistrement précédent
	/// </summary>
	private void MovePrevious(object o, EventArgs e)
	{
		if (!CheckBindingReady()) return;

		CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];
		// Already on the first row, nothing moves, but UpdateRowState still runs.
		if (cm.Position > 0) cm.Position--;

		UpdateRowState();
	}

	/// <summary>
	/// Va à l'enregistrement suivant
	/// </summary>
	private void MoveNext(object o, EventArgs e)
	{
		if (!CheckBindingReady()) return;

		CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];


		// With Count at 0 the bound is -1, so an empty table never moves.
		if (cm.Position < cm.Count - 1) cm.Position++;

		UpdateRowState();
	}

	/// <summary>
	/// Va au dernier enregistrement
	/// </summary>
	private void MoveLast(object o, EventArgs e)
	{
		if (!CheckBindingReady()) return;

		CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];
		if (cm.Count != 0) cm.Position = cm.Count - 1;

		UpdateRowState();
	}

	/// <summary>
	/// Bascule entre la zone de saisie masquée et les coordonnées bancaires détaillées
	/// </summary>
	private void OnPaymentModeChanged (object o, CheckBoxXChangeEventArgs e)
	{
		// When checked, only the masked entry is shown; when unchecked, the four detailed bank
		// fields are shown instead.
		maskedTextBox.Visible = e.NewChecked.Checked;
		accountTextBox.Visible = !e.NewChecked.Checked;
		bicTextBox.Visible = !e.NewChecked.Checked;
		ibanTextBox.Visible = !e.NewChecked.Checked;
		holderTextBox.Visible = !e.NewChecked.Checked;
	}

	/// <summary>
	/// Bascule entre la saisie IBAN/BIC et la saisie hors SEPA
	/// </summary>
	private void OnIbanModeChanged (object o, CheckBoxXChangeEventArgs e)
	{
		// Checked means non-SEPA entry: the bank combo is enabled, and the foreign box is disabled
		// and cleared.
		sepaFlagCheckBox.Visible = e.NewChecked.Checked;
		bankComboBox.Enabled = e.NewChecked.Checked;
		foreignCheckBox.Enabled = !e.NewChecked.Checked;
		if (foreignCheckBox.Enabled == false) {
			if (foreignCheckBox.Checked) {
				foreignCheckBox.Checked = false;
			}
		}
		// Unchecked disables the bank combo and forces it to the accounting currency parameter,
		// assigning only when the value differs.
		if (bankComboBox.Enabled == false ) {
			if (bankComboBox.SelectedValue.ToString() != Globals.ParamsMap [ "RowCurrencyAccounting"]) {
				bankComboBox.SelectedValue = Globals.ParamsMap [ "RowCurrencyAccounting"];
			}
		}
		// Sets the account box validator to the matching mode: NonSepa when checked, IbanBic
		// otherwise.
		if (e.NewChecked.Checked)
			accountNumberBox.StandardValidator = BindableTextBox.StandardValidatorEnum.NonSepa;
		else
			accountNumberBox.StandardValidator = BindableTextBox.StandardValidatorEnum.IbanBic;
	}

	/// <summary>
	/// Basculement du compte de crédit saisi avec celui de la bibliothèque des RIB société
	/// </summary>
	private void OnAccountModeChanged (object o, CheckBoxXChangeEventArgs e)
	{
		accountComboBox.Visible = e.NewChecked.Checked;
		accountNumberBox.Visible = !e.NewChecked.Checked;
		// In historic mode the beneficiary combo stays hidden in both account modes.
		beneficiaryComboBox.Visible = !e.NewChecked.Checked && !isHistoric;
	}

	/// <summary>
	/// Changement du tiers dans la combo [Tiers]
	/// </summary>
	private void OnSigTypeSelected(object o, EventArgs e)
	{
		if (beneficiaryComboBox.SelectedValue != null)
		{
			if (beneficiaryComboBox.SelectedValue.ToString() != "")
			{
				string num_tiers = beneficiaryComboBox.SelectedValue.ToString();

				string Data1 = null;
				string Data2 = null;
				int module = -1;

				SigBase sig = null;

				// Each of the three pool entries picks its own sig module, prompt and module code
				// (1, 2 or 3); only the GEN case fills a second search value.
				if (num_tiers == StringTable.StringPool.GetString(104453))
				{
					sig = _SigsStatic.SigByModule(_SigEnum.GEN);

					Data1 = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Nom du tiers", "Name of the third party", "Namen des dritten Teils"), "", true, 25, true);
					Data2 = StringTable.StringPool.GetString(1072295);
					module = 1;
				}
				else if (num_tiers == StringTable.StringPool.GetString(26582))
				{
					sig = _SigsStatic.SigByModule(_SigEnum.CLI);

					Data1 = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Nom du client", "Client name", "Kunden Name"), "", true, 25, true);
					Data2 = "";
					module = 2;
				}
				else if (num_tiers == StringTable.StringPool.GetString(26589))
				{
					sig = _SigsStatic.SigByModule(_SigEnum.FOU);
					
					Data1 = Dialogs.AskString(_Divers.Iif_langue(Globals.Langue, "Nom du fournisseur", "Supplier name", "Lieferant Name"), "", true, 25, true);
					Data2 = "";
					module = 3;
				}

				DataRow rowTiers = null;

				// If no entry matched, Data1 stays null, so there is no search and rowTiers stays
				// null.
				if (Data1 != null) 
				{
					rowTiers = sig.Search(Data1, Data2, this);
				}

				// The timer is created even without a result, so FillFromSig still runs and resets
				// the combo; its Tag carries sig, module and row in this order.
				new TimerOneShot(FillFromSig, new object[] {sig, module, rowTiers });
			}
		}
	}

	/// <summary>
	/// Reporte les données du tiers choisi dans le virement
	/// </summary>
	private void FillFromSig(object o, EventArgs e)
	{
		// The object array is unpacked in the order OnSigTypeSelected built it.
		TimerOneShot tm = (TimerOneShot) o;
		object[] values = (object []) tm.Tag;

		SigBase sig = (SigBase) values[0];
		int module = Convert.ToInt32(values[1]);
		DataRow rowTiers = (DataRow) values[2];

		if (rowTiers != null) 
		{
			CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];

			// The position is read before any edit, so the direct row writes below target the row
			// that was current when the fill started.
			int position = cm.Position;

			// Field names are the sig's Letter1 prefix plus a suffix; GEN appends "1" to Nature.
			// Each value is cut to the target box's MaxLength.
			nameTextBox.Text = Api.Left(rowTiers [ sig.Letter1 + "Nature" + (sig.Module==_SigEnum.GEN ? "1" : "")].ToString(), nameTextBox.MaxLength);
			addressTextBox2.Text = Api.Left(rowTiers [ sig.Letter1 + "SocialTitle"].ToString(), addressTextBox2.MaxLength);
			zipTextBox.Text = Api.Left(rowTiers [ sig.Letter1 + "Zip"].ToString(), zipTextBox.MaxLength);
			cityTextBox.Text = Api.Left(rowTiers [ sig.Letter1 + "City"].ToString(), cityTextBox.MaxLength);

			// Recipient fields are tried in table order; one is taken only if the sig has that
			// field and its value passes CheckIbanBic.
			DataTable dtIban = StringTable.RecipientLists.LoadRecipientTable(sig.Module);
			if (dtIban != null)
			{
				// le premier champ qui correspond au format d'un iban est sélectionné
				foreach (DataRow biRow in dtIban.Rows)
				{
					string flatname = biRow [ "RowFlatName"].ToString();
					if (sig.FieldList.ContainsKey(flatname)) 
					{
						if (Validators.ControlValidator.CheckIbanBic(rowTiers [ flatname ].ToString()))
						{
							accountNumberBox.Text = rowTiers [ flatname ].ToString();
							break;
						}
					}
				}
			}

			// A BlockPm value that is neither empty nor "0" switches to the masked entry and
			// clears the four detailed bank fields.
			if (sig.FieldList.ContainsKey(sig.Letter1 + "BlockPm"))
				if (rowTiers [ sig.Letter1 + "BlockPm"].ToString() != "")
					if (rowTiers [ sig.Letter1 + "BlockPm"].ToString() != "0")
					{
						sepaCheckBox.Checked = true;
						maskedTextBox.Text = rowTiers [ sig.Letter1 + "BlockPm"].ToString();
						accountTextBox.Text = "";
						bicTextBox.Text = "";
						ibanTextBox.Text = "";
						holderTextBox.Text = "";
					}
			// The foreign box is cleared even when no account was found.
			foreignCheckBox.Checked = false;

			// Commits the control values into the row before the two access columns are written
			// directly on the DataRow.
			BindingContext[virementTable].EndCurrentEdit();
			
			virementTable.Rows[position] ["RowAccessType"] = module;
			virementTable.Rows[position] ["RowAccessNo"] = rowTiers [ sig.Letter1 + "Number"];
		}

		// Resetting the combo, even after a failed search, lets the same entry be picked again.
		beneficiaryComboBox.SelectedValue = "";
	}

	/// <summary>
	/// Affiche le libellé correspondant à la banque choisie
	/// </summary>
	private void RefreshBankLabel(object o, EventArgs e)
	{
		if (isInitialized)
		{
			if (templateComboBox.SelectedValue != null)
			{
				if (templateComboBox.SelectedValue.ToString() != "")
				{
					// RowNo is matched against the template value, escaped by UnquoteSql inside
					// the quoted filter; only the first match is used.
					DataRow[] res = bankDataSet.Tables[1].Select(string.Format("RowNo='{0}'", Api.UnquoteSql(templateComboBox.SelectedValue.ToString())));

					if (res.Length > 0)
					{
						// The address comes from the column whose name is given by pool entry
						// 17453.
						addressTextBox.Text = res[0] [StringTable.StringPool.GetString(17453)].ToString();
					}
				}
			}
		}
	}

	/// <summary>
	/// Reporte le compte bancaire choisi dans le virement
	/// </summary>
	private void OnBankSelectionChanged(object o, ComboBoxExReadOnly.SelectedValueChangedAfterValidatedEventArgs e)
	{
		if (isInitialized)
		{
			if (templateComboBox.SelectedValue != null)
			{
				if (templateComboBox.SelectedValue.ToString() != "")
				{
					// Uses the same lookup as RefreshBankLabel; the match only confirms that the
					// bank exists, and the heading is built from the selected value itself.
					DataRow[] res = bankDataSet.Tables[1].Select(string.Format("RowNo='{0}'", Api.UnquoteSql(templateComboBox.SelectedValue.ToString())));

					if (res.Length > 0)
					{
						CurrencyManager cm = (CurrencyManager) BindingContext[virementTable];

						DataRow row = virementTable.Rows[cm.Position];

						// Only when RowSocialForm equals the pool value and the selected value has
						// a valid check digit is it turned from a BBAN into an IBAN; otherwise it
						// is stored as selected.
						if (Globals.ParamsMap [ "RowSocialForm"] == StringTable.StringPool.GetString(249857) && RennoRio.Validators.ControlValidator.HasValidCheckDigit(templateComboBox.SelectedValue.ToString()))
						{
							Api.SmartReplace(row, "RowHeading", MercatorController.xFunctions.xIbanFromBban(templateComboBox.SelectedValue.ToString()));
						}
						else
						{
							Api.SmartReplace(row, "RowHeading", templateComboBox.SelectedValue);
						}

						// Commits the edit so the bound controls show the new heading.
						BindingContext[virementTable].EndCurrentEdit();
					}
				}
			}
		}
	}

	}

}
