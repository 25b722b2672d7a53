/*
 * Adds a start-hour and end-hour range to the base recurrence dialog and turns the rule into
 * one-hour slot rows in the shared date table. On OK, it walks the dates the rule produces between
 * the start and end date pickers. For each date it adds one row per hour in the range. Each new
 * row carries the item, amount and slot times taken from the form's inherited controls.
 */
using System;
using System.Data;
namespace Dialogs2
{
	internal class HourSlotDialog : RecurrenceDialog2
	{
		System.ComponentModel.IContainer components = null;
	
		protected RennoRio._BaseClasses.LabelX InfoLabel;
		private RennoRio._BaseClasses.IntegerInputReadOnly startHourInput;
		private RennoRio._BaseClasses.IntegerInputReadOnly endHourInput;

		public HourSlotDialog(RennoRio.Sig.SigBase sig, RennoRio._BaseClasses.ComboBoxExReadOnly combo, string source, System.Data.DataTable table) : base(sig, combo, source, table)
		{
			InitializeComponent();

			InfoLabel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(1649526), StringPool.GetString(1649543), StringPool.GetString(1649420));
			startHourInput.Increment = 1;
			endHourInput.Increment = 1;
		}

		protected override void OnOkClick(object sender, System.EventArgs e)
		{
			string rule = BuildRecurrenceRule();

			// An empty rule leaves the dialog open and adds nothing.
			if (rule == "")
			{
				return;
			}

			DateTime current;
			DateTime firstDate = startDate.Value;
			current = MercatorController.General.CrmFreqNextDate(firstDate.AddDays(-1), rule);

			bool added = false;
			// Adding one day to the end date keeps occurrences that fall on the end date itself.
			while (current < endDate.Value.AddDays(1))
			{
				// Both bounds are inclusive, so hours 8 to 10 give slots at 08, 09 and 10 for each
				// date. If the start hour is greater than the end hour, no rows are added.
				for (int hour = startHourInput.Value; hour <= endHourInput.Value; hour++)
				{
					string filter = string.Format(StringPool.GetString(1649327), new object[] { current.Year, current.Month, current.Day, hour.ToString().PadLeft(2, '0') });
					DataRow[] rows = dateTable.Select(filter);
					// A slot that already matches a row is skipped, so pressing OK again does not
					// duplicate rows.
					if (rows.Length == 0)
					{
						DataRow row = dateTable.NewRow();
						MercatorApi.Api.DataRowResetContent(row);
						row[StringPool.GetString(114985)] = signature.Module;
						row[StringPool.GetString(114998)] = sourceCode;
						row[StringPool.GetString(4610)] = MercatorApi.Api.Ident();
						row[StringPool.GetString(1648498)] = itemCombo.SelectedValue;
						row[StringPool.GetString(214581)] = amountInput.Value;
						row[StringPool.GetString(23616)] = current.ToString(StringPool.GetString(445983)) + StringPool.GetString(5243) + hour.ToString().PadLeft(2, '0') + StringPool.GetString(1649390);
						row[StringPool.GetString(219507)] = current.AddHours(hour);
						// Each slot ends 59 minutes after it starts, so 09 covers 09:00 to 09:59.
						row[StringPool.GetString(1648507)] = current.AddHours(hour).AddMinutes(59);
						dateTable.Rows.Add(row);
						// After the first row is added, the item choice can no longer be changed.
						if (itemCombo.Enabled)
						{
							itemCombo.Enabled = false;
						}
						added = true;
					}
				}
				current = MercatorController.General.CrmFreqNextDate(current, rule);
			}

			// The table is sorted by slot start only when rows were actually added.
			if (added)
			{
				MercatorApi.Api.DataTableSort(dateTable, StringPool.GetString(219507));
			}

			DialogResult = System.Windows.Forms.DialogResult.OK;
			Close();
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
					components.Dispose();
			}
			base.Dispose(disposing);
		}
		private void InitializeComponent()
		{
			this.InfoLabel = new RennoRio._BaseClasses.LabelX();
			this.startHourInput = new RennoRio._BaseClasses.IntegerInputReadOnly();
			this.endHourInput = new RennoRio._BaseClasses.IntegerInputReadOnly();
			this.frequencyGroup.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.amountInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.endDate)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.startHourInput)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.endHourInput)).BeginInit();
			this.SuspendLayout();
			this.periodLabel.BackgroundStyle.Class = "";
			this.periodLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.periodLabel.Location = new System.Drawing.Point(87, 311);
			this.periodLabel.TabIndex = 6;
			this.amountInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.amountInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.amountInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.amountInput.Location = new System.Drawing.Point(211, 312);
			this.amountInput.TabIndex = 7;
			this.startDate.BackgroundStyle.Class = StringPool.GetString(9244);
			this.startDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.startDate.ButtonDropDown.Visible = true;
			this.startDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.startDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.startDate.MonthCalendar.BackgroundStyle.Class = "";
			this.startDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.startDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.startDate.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.startDate.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.startDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.startDate.MonthCalendar.MarkedDates = new System.DateTime[0];
			this.startDate.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
			this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.startDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.startDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.startDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.startDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
			this.startDate.TabIndex = 9;
			this.endDate.BackgroundStyle.Class = StringPool.GetString(9244);
			this.endDate.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.endDate.ButtonDropDown.Visible = true;
			this.endDate.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
			this.endDate.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
			this.endDate.MonthCalendar.BackgroundStyle.Class = "";
			this.endDate.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			this.endDate.MonthCalendar.CommandsBackgroundStyle.Class = "";
			this.endDate.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.endDate.MonthCalendar.DisplayMonth = new System.DateTime(2009, 2, 1, 0, 0, 0, 0);
			this.endDate.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
			this.endDate.MonthCalendar.MarkedDates = new System.DateTime[0];
			this.endDate.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
			this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
			this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			this.endDate.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
			this.endDate.MonthCalendar.NavigationBackgroundStyle.Class = "";
			this.endDate.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.endDate.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
			this.endDate.TabIndex = 10;
			this.rangeLabel.BackgroundStyle.Class = "";
			this.rangeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.rangeLabel.TabIndex = 8;
			this.okButton.Click += this.OnOkClick;
			this.InfoLabel.BackgroundStyle.Class = "";
			this.InfoLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.InfoLabel.Location = new System.Drawing.Point(87, 282);
			this.InfoLabel.Name = StringPool.GetString(1649397);
			this.InfoLabel.Size = new System.Drawing.Size(106, 23);
			this.InfoLabel.TabIndex = 3;
			this.InfoLabel.Text = StringPool.GetString(1649420);
			this.InfoLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			this.startHourInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.startHourInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.startHourInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.startHourInput.Location = new System.Drawing.Point(211, 284);
			this.startHourInput.MaxValue = 23;
			this.startHourInput.MinValue = 0;
			this.startHourInput.Name = StringPool.GetString(1649437);
			this.startHourInput.ShowUpDown = true;
			this.startHourInput.Size = new System.Drawing.Size(48, 20);
			this.startHourInput.TabIndex = 4;
			this.endHourInput.BackgroundStyle.Class = StringPool.GetString(9244);
			this.endHourInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.endHourInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
			this.endHourInput.Location = new System.Drawing.Point(272, 284);
			this.endHourInput.MaxValue = 23;
			this.endHourInput.MinValue = 0;
			this.endHourInput.Name = StringPool.GetString(1649466);
			this.endHourInput.ShowUpDown = true;
			this.endHourInput.Size = new System.Drawing.Size(48, 20);
			this.endHourInput.TabIndex = 5;
			this.endHourInput.Value = 23;
			this.ClientSize = new System.Drawing.Size(755, 395);
			this.Controls.Add(this.endHourInput);
			this.Controls.Add(this.startHourInput);
			this.Controls.Add(this.InfoLabel);
			this.Name = StringPool.GetString(1649495);
			this.Controls.SetChildIndex(this.okButton, 0);
			this.Controls.SetChildIndex(this.frequencyGroup, 0);
			this.Controls.SetChildIndex(this.detailsGroup, 0);
			this.Controls.SetChildIndex(this.periodLabel, 0);
			this.Controls.SetChildIndex(this.rangeLabel, 0);
			this.Controls.SetChildIndex(this.startDate, 0);
			this.Controls.SetChildIndex(this.endDate, 0);
			this.Controls.SetChildIndex(this.dateRangeLink, 0);
			this.Controls.SetChildIndex(this.amountInput, 0);
			this.Controls.SetChildIndex(this.InfoLabel, 0);
			this.Controls.SetChildIndex(this.startHourInput, 0);
			this.Controls.SetChildIndex(this.endHourInput, 0);
			this.frequencyGroup.ResumeLayout(false);
			this.frequencyGroup.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.amountInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.endDate)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.startHourInput)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.endHourInput)).EndInit();
			this.ResumeLayout(false);
		}

	}
}
