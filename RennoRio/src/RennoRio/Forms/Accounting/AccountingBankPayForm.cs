/*
 * Builds a bank payment form from a caller-supplied DataSet. The constructor keeps the data, the
 * modify flag and the account list, and builds the window title from the first row of table 0. It
 * takes the decimal count from table 3 and a reference from table 4, then removes both tables, so
 * the DataSet property exposes only the rest.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.BoutonsPro;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using RennoRio.GridPro;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		#region Variables

		private DataSet bankPayData;
		private bool allowModify;
		private BindingList<TorlevikComboItem> bankAccounts;
		private bool hasFieldListPieds;
		private int decimalPlaces;
		private string bankAccountFilter;
		private string bankReference;
		private bool isLoaded;
		private bool isBusy;
		private bool isBulkChecking;
		private BeforeGenerateEventHandler beforeGenerateHandler;
		private IContainer components;

		#endregion

		#region Constructeur

		public AccountingBankPayForm(DataSet ds, bool faire_cli, BindingList<TorlevikComboItem> list_all_num_bqe)
			: base("ComptabiliteBqePaiementModifier")
		{
			bankPayData = ds;
			allowModify = faire_cli;
			bankAccounts = list_all_num_bqe;
			hasFieldListPieds = Globals.EngineCptaInstance.FieldListPieds.ContainsKey("paie_cu_fou");
			InitializeComponent();

			// Pour supporter le redimensionnement
			if (!Globals.DesignModeFlag)
				MinimumSize = new Size(700, 400);

			// Tables 0, 3 and 4 must each hold at least one row, or the indexing here and below
			// throws.
			Text = _Divers.Iif_langue(Globals.Langue, "Paiement pour la banque ", "Payment bank ", "Bankbetaling ") +
				   " " +
				   ds.Tables[0].Rows[0]["num_lot_fin_bqe"].ToString() +
				   " / " +
				   Convert.ToDateTime(ds.Tables[0].Rows[0]["Date_mode"]).ToShortDateString();
			decimalPlaces = Convert.ToInt32(ds.Tables[3].Rows[0]["decp_euro_win"]);
			// With zero decimal places no point is appended, so the format stays "#,##0".
			bankAccountFilter = "#,##0" + (decimalPlaces > 0 ? "." : "") + Api.Replicate("0", decimalPlaces);
			bankReference = ds.Tables[4].Rows[0]["Jma"].ToString();
			// Table 4 is removed before table 3 because removing 3 first would shift the index,
			// and Tables[4] would then name a different table.
			ds.Tables.Remove(ds.Tables[4]);
			ds.Tables.Remove(ds.Tables[3]);
			captionLabel.Text = _Divers.Iif_langue(Globals.Langue, "Compte cible", "Account target", "Compte cible");
			// For these three profile values the caption is shown greyed.
			if (_Divers.Profile == "F" || _Divers.Profile == "P" || _Divers.Profile == "CH")
			{
				captionLabel.ForeColor = Color.DarkGray;
			}
		}

		public DataSet DataSet { get { return bankPayData; } }
		public MasterDetailsGrids MasterDetailsGrids { get { return detailGrids; } }

		#endregion
	}
}
