/*
 * Adds a daily, weekly or monthly choice to the base recurrence dialog and, on OK, adds rows to
 * dateTable for each occurrence between startDate and endDate. Each next date comes from
 * CrmFreqNextDate, given the previous date and the rule from BuildRecurrenceRule. Daily adds a row
 * with main_civil suffix 080000, weekly one with suffix 160000, and monthly both.
 */
namespace Dialogs2{
	using System;
	using System.Data;
	using System.Windows.Forms;

	using DevComponents.Editors;
	using MercatorApi;
	using RennoRio;
	using RennoRio.Sig;
	using RennoRio._BaseClasses;

	internal partial class RecurrenceDialog : RecurrenceDialog2 { public RecurrenceDialog(SigBase _Sig, ComboBoxExReadOnly _Cbb_Action, string sModule, DataTable oDtGle) : base(_Sig, _Cbb_Action, sModule, oDtGle)
		{
			InitializeComponent();

			// Picks one of the three strings according to Globals.Langue.
			gbFreq.Text = _Divers.Iif_langue(Globals.Langue, "Fréquence de récurrence", "Frequency of recurrence", "Häufigkeit des Wiederauftretens");
			rbMonthly.Text = _Divers.Iif_langue(Globals.Langue, "Mensuelle", "Monthly", "Monatlich");
			rbDaily.Text = _Divers.Iif_langue(Globals.Langue, "Quotidienne", "Daily", "Täglich");
			rbWeekly.Text = _Divers.Iif_langue(Globals.Langue, "Hebdomadaire", "Weekly", "Wchentlich");

			rbDaily.ForeColor = periodLabel.ForeColor;
			rbWeekly.ForeColor = periodLabel.ForeColor;
			rbMonthly.ForeColor = periodLabel.ForeColor;
		}protected override void OnOkClick(object sender, EventArgs e)
		{
			string sFrequency = BuildRecurrenceRule();
			// With an empty rule, the dialog stays open and the table is unchanged.
			if (sFrequency == "")
				return;

			DateTime dtValue;
			bool bCallback = false;
			DataRow[] aDr;
			DataRow oRow;
			DataRow oRow2;

			DateTime dt = startDate.Value;
			dtValue = MercatorController.General.CrmFreqNextDate(dt.AddDays(-1), sFrequency);
			// The bound is one day past endDate, so dates on the end day are kept: an end of 10
			// March gives a bound of 11 March.
			while (dtValue < endDate.Value.AddDays(1))
			{
				if (rbDaily.Checked || rbMonthly.Checked)
				{
					// A row with the same main_civil and main_server 0 means this slot exists
					// already, so overlapping runs add no duplicates.
					aDr = dateTable.Select(string.Format("main_civil='{0}080000' and main_server=0", dtValue.ToString("yyyyMMdd")));
					if (aDr.Length == 0)
					{
						oRow = dateTable.NewRow();
						Api.DataRowResetContent(oRow);

						oRow["main_module"] = signature.Module;
						oRow["main_cdmessage"] = sourceCode;
						oRow["main_fk_confirm"] = Api.Ident();
						oRow["main_fk_action"] = itemCombo.SelectedValue;
						oRow["main_qui"] = amountInput.Value;
						oRow["main_civil"] = dtValue.ToString("yyyyMMdd") + "080000";
						oRow["main_alerte"] = dtValue;
						// This row spans dtValue to 43199 seconds later; the 160000 row runs from
						// 43200 to 86399 seconds after dtValue, so the two never overlap.
						oRow["main_fin"] = dtValue.AddSeconds(43199);

						dateTable.Rows.Add(oRow);
						if (itemCombo.Enabled)
							itemCombo.Enabled = false;
						bCallback = true;
					}
				}
				if (rbWeekly.Checked || rbMonthly.Checked)
				{
					aDr = dateTable.Select(string.Format("main_civil='{0}160000' and main_server=0", dtValue.ToString("yyyyMMdd")));
					if (aDr.Length == 0)
					{
						oRow2 = dateTable.NewRow();
						Api.DataRowResetContent(oRow2);

						oRow2["main_module"] = signature.Module;
						oRow2["main_cdmessage"] = sourceCode;
						oRow2["main_fk_confirm"] = Api.Ident();
						oRow2["main_fk_action"] = itemCombo.SelectedValue;
						oRow2["main_qui"] = amountInput.Value;
						oRow2["main_civil"] = dtValue.ToString("yyyyMMdd") + "160000";
						oRow2["main_alerte"] = dtValue.AddSeconds(43200);
						oRow2["main_fin"] = dtValue.AddSeconds(86399);

						dateTable.Rows.Add(oRow2);
						if (itemCombo.Enabled)
							itemCombo.Enabled = false;
						bCallback = true;
					}
				}
				dtValue = MercatorController.General.CrmFreqNextDate(dtValue, sFrequency);
			}
			// The table is sorted only when rows were added.
			if (bCallback)
				Api.DataTableSort(dateTable, "main_alerte");

			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		private void dialogForm_Load(object sender, EventArgs e)
		{
			detailsGroup.Top = 203;
			foreach (Control ctl in frequencyPanels)
				ctl.Top = 203;
		}
	}
}
