/*
 * Asks for an account number and an entry from the supplied accounts table, and closes with OK
 * only once both pass validation. The constructor sets texts, binds AccountComboBox and calls
 * UpdateMask, which picks the input mask and enables AlternateTextBox from NoIbanCheckBox and a
 * stored parameter. Toggling the check box runs UpdateMask again. IsabelGoButton, when shown,
 * fills IbanTextBox and SelectedAccountRow from an external account list, and any later text
 * change clears that row.
 */
using System;
using System.Data;
using System.Windows.Forms;

using RennoRio;

namespace Dialogs2
{
	internal partial class BankAccountDialog : RennoRio._BaseClasses.BaseForm2007
	{
		/// <summary>
		/// Read by the fallback mask, which repeats one mask character ibanLength-2 times, so a
		/// length of 16 gives the prefix plus 14 positions.
		/// </summary>
		private int                    ibanLength=0;
		internal DataRow               SelectedAccountRow;

#region Ctor

		public BankAccountDialog(DataTable accountsTable,int length)
		{
			InitializeComponent();
			ibanLength=length;
			IconPictureBox.Image= RennoRio._Divers.GetSystemImageQuestion();
			MessagePanel.Text=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1487121),StringPool.GetString(1487158),StringPool.GetString(1487201));
			AlternateLabel.Text=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1487252),StringPool.GetString(1487299),StringPool.GetString(1486928));
			NoIbanCheckBox.Text=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1456745),StringPool.GetString(1456760),StringPool.GetString(1456785));

			RennoRio._Divers.ChangeForeColor(MessagePanel);

			AccountComboBox.DisplayMember=StringPool.GetString(17453);
			AccountComboBox.ValueMember=StringPool.GetString(4610);
			AccountComboBox.DataSource=accountsTable;
			AccountComboBox.SelectedValue=Globals.ParamsMap[StringPool.GetString(67324)];

			// Must run after ibanLength is assigned, because the fallback mask reads it.
			UpdateMask();

			if (_Divers.IsModuleSelnora(StringPool.GetString(60805)))
			{
				if (Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857))
				{
					IsabelGoButton.Visible=true;
					IsabelGoButton.Tooltip=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1487350),StringPool.GetString(1487387),StringPool.GetString(1487430));
				}
			}
		}

#endregion

#region Events

		private void OkButton_Click(object sender,EventArgs e)
		{
			// The trimmed text is checked as an IBAN only when NoIbanCheckBox is not ticked.
			if (!NoIbanCheckBox.Checked && !MercatorApi.Api.CheckIban(IbanTextBox.Text.Trim()))
			{
				_Divers.FocusError(IbanTextBox);
				return;
			}
			if (AccountComboBox.SelectedValue==null)
			{
				_Divers.FocusError(AccountComboBox);
				return;
			}
			// Reached only when both checks pass; on a failure the control in error gets focus and
			// the dialog stays open.
			DialogResult=System.Windows.Forms.DialogResult.OK;
		}

		void UpdateMask()
		{
			if (NoIbanCheckBox.Checked) IbanTextBox.Mask="";
			else
			{
				if (Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857)) IbanTextBox.Mask=StringPool.GetString(1486597);
				else if (Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(361300)) IbanTextBox.Mask=StringPool.GetString(1486636);
				else IbanTextBox.Mask=StringPool.GetString(1486685)+MercatorApi.Api.Replicate(StringPool.GetString(29574),ibanLength-2);
			}
			// Enabled only under the same parameter value that shows IsabelGoButton; when disabled
			// it is also cleared so no stale text remains.
			AlternateTextBox.Enabled=!NoIbanCheckBox.Checked && Globals.ParamsMap[StringPool.GetString(249840)]==StringPool.GetString(249857);
			if (!AlternateTextBox.Enabled) AlternateTextBox.Text="";
		}

		private void NoIbanCheckBox_CheckedChangedEx(object sender,DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			UpdateMask();
		}

		private void IsabelGoButton_Click(object sender, EventArgs e)
		{
			DataTable accounts;
			accounts = RennoRio.Forms.Accounting.AccountingIsaGo.IsaGo.GetAccounts(false);
			if (accounts==null) return;
			if (accounts.Rows.Count==0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1486690),StringPool.GetString(1486737),StringPool.GetString(1486794)));
				return;
			}
			var choice=Dialogs.AskCombo(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1059567),StringPool.GetString(1059616),StringPool.GetString(1059657)),accounts,StringPool.GetString(1486855),StringPool.GetString(1486855));

			if (choice==null) return;
			// Setting the text raises TextChanged, which nulls SelectedAccountRow, so the row is
			// looked up afterwards; [0] takes the first row matching choice.Id.
			IbanTextBox.Text=choice.Id;
			SelectedAccountRow=accounts.Select(string.Format(StringPool.GetString(1006637),choice.Id))[0];
		}

		private void IbanTextBox_TextChanged(object sender,EventArgs e)
		{
			// Any change, typed or set in code, drops a row picked earlier from the external list.
			SelectedAccountRow=null;
		}
#endregion
	}
}
