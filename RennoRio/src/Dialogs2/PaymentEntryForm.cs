/*
 * Dialog that collects a client, an amount and a date, and closes with OK only once a client row
 * has passed its checks. The constructor pre-fills the search box and calls ApplyLookup on it.
 * SelectedRow is the shared state: a successful lookup sets it, a failed check or a text edit that
 * no longer matches the client's code clears it, and OK reads it.
 */
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RennoRio;
using RennoRio.Sig;
using RennoRio._BaseClasses;
using System;
using System.Data;
using System.Windows.Forms;

namespace Dialogs2
{
	partial class PaymentEntryForm: BaseForm2007
	{
		/// <summary>
		/// Null until a lookup passes every check in BankSearchBox_SuccessSearch; while it is null,
		/// OkButton_Click will not close the dialog.
		/// </summary>
		internal DataRow SelectedRow;

		public PaymentEntryForm(int id, string searchText, string displayFormat)
		{
			InitializeComponent();
			questionPictureBox.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(messagePanel);
			messagePanel.Text = _Divers.Iif_langue(Globals.Langue, StringPool.GetString(1176515), StringPool.GetString(1176556), StringPool.GetString(1176615));
			CancelBtn.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
			// The input accepts zero, but OkButton_Click rejects 0, so only amounts above zero get
			// through.
			AmountInput.MinValue = 0.0;
			AmountInput.DisplayFormat = displayFormat;
			BankSearchBox.Text = searchText;
			BankSearchBox.ApplyLookup();
			// Overrides the value set in InitializeComponent with today's date.
			DateInput.Value = DateTime.Today;
		}

		private void OnShown(object sender, EventArgs e)
		{
			// A pre-filled client code sends the user straight to the amount.
			if (BankSearchBox.Text == "")
			{
				BankSearchBox.Focus();
				return;
			}
			AmountInput.Focus();
		}

		private void OkButton_Click(object sender, EventArgs e)
		{
			// Text alone is not enough: text typed without a successful lookup leaves SelectedRow
			// null.
			if (BankSearchBox.Text == "" || this.SelectedRow == null)
			{
				_Divers.FocusError(BankSearchBox);
				return;
			}
			if (AmountInput.Value <= 0.0)
			{
				_Divers.FocusError(AmountInput);
				return;
			}
			// Cancel needs no handler, because CancelBtn carries DialogResult.Cancel.
			base.DialogResult = DialogResult.OK;
		}

		private void BankSearchBox_TextChanged(object sender, EventArgs e)
		{
			BankSearchBox.ButtonCustom.Enabled = (BankSearchBox.Text == "");
			// The chosen client is dropped when the text no longer is its code; the lookup itself
			// sets the text to the found code after SelectedRow is filled.
			if (this.SelectedRow != null && this.SelectedRow[_SigsStatic.SigByModule(BankSearchBox.TargetSig).Letter1 + "_ID"].ToString().Trim().ToUpper() != BankSearchBox.Text.Trim().ToUpper())
				this.SelectedRow = null;
		}

		/// <summary>
		/// Runs when the lookup finds a client. Any failed check sets e.Cancel, so the lookup is
		/// rejected, and SelectedRow is cleared.
		/// </summary>
		private void BankSearchBox_SuccessSearch(object sender, BindableTextBoxTargetSig.SuccessSearchEventArgs e)
		{
			this.SelectedRow = e.DataRowSig;
			if (this.SelectedRow[StringPool.GetString(1056311)].ToString() == "")
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1175714), StringPool.GetString(1175817), StringPool.GetString(1175906)));
				e.Cancel = true;
				this.SelectedRow = null;
				// Refocusing is deferred through TimerOneShot instead of being called while the
				// lookup event is still running.
				new TimerOneShot(new EventHandler(this.FocusBankSearch));
				return;
			}
			if (this.SelectedRow[StringPool.GetString(1176015)].ToString() == "" || !RennoRio.Validators.ControlValidator.CheckIbanBic(this.SelectedRow[StringPool.GetString(1176015)].ToString()))
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1176034), StringPool.GetString(1176085), StringPool.GetString(984560)));
				e.Cancel = true;
				this.SelectedRow = null;
				new TimerOneShot(new EventHandler(this.FocusBankSearch));
				return;
			}
			// A year of 1900 or earlier is treated as an unset date.
			if (Convert.ToDateTime(this.SelectedRow[StringPool.GetString(1056290)]).Year <= 1900)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1176136), StringPool.GetString(1176187), StringPool.GetString(1176240)));
				e.Cancel = true;
				this.SelectedRow = null;
				new TimerOneShot(new EventHandler(this.FocusBankSearch));
			}
		}

		private void FocusBankSearch(object sender, EventArgs e)
		{
			BankSearchBox.Focus();
		}
	}
}
