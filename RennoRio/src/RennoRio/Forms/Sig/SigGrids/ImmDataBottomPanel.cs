/*
 * A strip of three buttons lets the user add, remove or clear rows in the fixed-asset grid owned
 * by an ImmData instance, and reads its header values from the SigForm's DataSourceRow. Adding
 * first checks the exercise combo box, the analytic code and the amount. It then builds a row
 * whose period code and amount depend on whether the grid is already empty. The Add button's
 * context menu offers three asset kinds, which are enabled only while an analytic code is set.
 * Remove and clear edit the grid's bound DataTable directly and set ImmData.ModifDeleted.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Resources;
using System.Windows.Forms;

namespace RennoRio.Forms.Sig.SigGrids
{
	/// <summary>
	/// Hidden from the designer toolbox, because the panel needs a SigForm and an ImmData through
	/// its constructor.
	/// </summary>
	[ToolboxItem(false)]
	public class ImmDataBottomPanel : UserControl
	{
		private SigForm _sigForm;

		private ImmData _immData;

		private IContainer components;

		private DevComponents.DotNetBar.ButtonX _addButton;

		private DevComponents.DotNetBar.ButtonX _removeButton;

		private DevComponents.DotNetBar.ButtonX _clearButton;

		private DevComponents.DotNetBar.ButtonItem _exerciseButtonItem;

		public ImmDataBottomPanel(SigForm sigForm, ImmData immData)
		{
			_sigForm = sigForm;
			_immData = immData;
			// Must run before the tooltip and menu assignments below, because it creates the
			// buttons they touch.
			InitializeComponent();
			BackColor = Globals.FormBackColorValue;
			_addButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Ajouter une immobilisation", "Agregar una inmovilizacion", "Add a new fixed asset");
			_removeButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Supprimer la ligne sélectionnée", "Eliminar la línea seleccionada", "Delete the selected line");
			_clearButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Effacer tout", "Borrar todo", "Delete everything");
			// Item positions 0, 1 and 2 map to kinds 0 (intangible), 1 (tangible) and 2
			// (financial) through their handlers.
			_addButton.ContextMenu = new ContextMenu(new MenuItem[3]
			{
				new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Ajouter une immobilisation incorporelle", "Agregar una inmovilizacion intangible", "Add an intangible fixed asset"), AddIntangible_Click),
				new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Ajouter une immobilisation corporelle", "Agregar una inmovilizacion corporal", "Add a corporal fixed asset"), AddTangible_Click),
				new Dialogs2.OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue, "Ajouter une immobilisation financière", "Agregar una inmovilizacion financiera", "Add a financial fixed asset"), AddFinancial_Click)
			});
			_addButton.ContextMenu.Popup += AddMenu_Popup;
		}

		/// <summary>
		/// Runs each time the menu opens, so an analytic code entered after construction takes
		/// effect. All three items share one condition: COIN_ANALYMMO greater than 0.
		/// </summary>
		private void AddMenu_Popup(object sender, EventArgs e)
		{
			_addButton.ContextMenu.MenuItems[0].Enabled = Convert.ToInt32(_sigForm.DataSourceRow["COIN_ANALYMMO"]) > 0;
			_addButton.ContextMenu.MenuItems[1].Enabled = Convert.ToInt32(_sigForm.DataSourceRow["COIN_ANALYMMO"]) > 0;
			_addButton.ContextMenu.MenuItems[2].Enabled = Convert.ToInt32(_sigForm.DataSourceRow["COIN_ANALYMMO"]) > 0;
		}

		private void AddIntangible_Click(object sender, EventArgs e)
		{
			AddLine(0);
		}

		private void AddTangible_Click(object sender, EventArgs e)
		{
			AddLine(1);
		}

		private void AddFinancial_Click(object sender, EventArgs e)
		{
			AddLine(2);
		}

		/// <summary>
		/// A plain click adds kind 0, the same as the first menu item.
		/// </summary>
		private void AddButton_Click(object sender, EventArgs e)
		{
			AddLine(0);
		}

		private void AddLine(int kind)
		{
			// Called before any check, so a rejected add still flags the form as modified.
			_immData.MarkFormAsModified();
			int exercise = Convert.ToInt32(_sigForm.DataSourceRow["EXOC_NUM"]);
			int analyticCode = Convert.ToInt32(_sigForm.DataSourceRow["COIN_ANALYMMO"]);
			double amount = Convert.ToDouble(_sigForm.DataSourceRow["COIN_MONT"]);
			int depreciationMode = Convert.ToInt32(_sigForm.DataSourceRow["COIN_MODEAMOR"]);
			List<Control> exerciseControls = _sigForm.FindMovableControlsBySource("EXOC_NUM");
			if (exerciseControls.Count == 0 || !(exerciseControls[0] is RennoRio.MovableControls.MovableComboBox))
			{
				Dialogs.Stop("Problème d'interface, veuillez contacter l'assistance téléphonique");
				return;
			}
			// Emptiness is judged by the combo box text, not by the EXOC_NUM value.
			if (((RennoRio.MovableControls.MovableComboBox)exerciseControls[0]).Text.Trim() == "")
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Veuillez renseigner l'exercice", "Favor informar el ejercicio", "Please enter the exercise"));
				_sigForm.FocusControl(exerciseControls[0]);
				return;
			}
			if (analyticCode == 0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Veuillez renseigner le code analytique", "Favor informar el codigo analítico", "Please enter the analytical code"));
				List<Control> analyticControls = _sigForm.FindMovableControlsBySource("COIN_ANALYMMO");
				if (analyticControls.Count > 0)
				{
					_sigForm.FocusControl(analyticControls[0]);
				}
				return;
			}
			if (amount == 0.0)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Veuillez renseigner un montant", "Favor informar un monto", "Please enter an amount"));
				List<Control> amountControls = _sigForm.FindMovableControlsBySource("COIN_MONT");
				if (amountControls.Count > 0)
				{
					_sigForm.FocusControl(amountControls[0]);
				}
				return;
			}
			DataTable dataTable = (DataTable)_immData._grid.DataSource;
			string periodCode;
			double lineAmount;
			// The first row takes the full amount. Its period code is the exercise and the
			// analytic code, each left-padded to width 3: exercise 5 and code 12 give "  5 12".
			if (dataTable.Rows.Count == 0)
			{
				periodCode = exercise.ToString().PadLeft(3) + analyticCode.ToString().PadLeft(3);
				lineAmount = amount;
			}
			else
			{
				// The last row's COIN_CODT must match an ENDE_CODT in PeriodesCptaImm, because
				// periods[0] is read without a count check.
				string lastPeriodCode = dataTable.Rows[dataTable.Rows.Count - 1]["COIN_CODT"].ToString();
				DataRow[] periods = Globals.PeriodesCptaImm.Select(string.Format("ENDE_CODT='{0}'", lastPeriodCode));
				int periodIndex = Convert.ToInt32(periods[0]["EXOC_NUM"]);
				// Step size: 4 when PeriodicityImmValue is 0. Otherwise 6 for mode 4, 12 for mode
				// 5, and the mode value itself for any other mode. Example: start 10 with a
				// non-zero periodicity and mode 4 gives index 16.
				periodIndex = ((Globals.PeriodicityImmValue != 0) ? ((depreciationMode != 4) ? ((depreciationMode != 5) ? (periodIndex + depreciationMode) : (periodIndex + 12)) : (periodIndex + 6)) : (periodIndex + 4));
				// The stepped index is used as a row position, so an index past the row count
				// of PeriodesCptaImm stops the add.
				if (periodIndex >= Globals.PeriodesCptaImm.Rows.Count)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Aucune période disponible", "Ningún período disponible", "No period available"));
					return;
				}
				periodCode = Globals.PeriodesCptaImm.Rows[periodIndex]["ENDE_CODT"].ToString();
				// Only the first line carries the amount. Later lines start at zero.
				lineAmount = 0.0;
			}
			DataRow dataRow = dataTable.NewRow();
			dataRow["COIN_IDT"] = MercatorApi.Api.Ident();
			dataRow["COIN_IDT_LIG"] = _sigForm.DataSourceRow["LIGC_IDT"];
			dataRow["COIN_CODT"] = periodCode;
			dataRow["COIN_MONT"] = lineAmount;
			dataRow["COIN_ANALYMMO"] = _sigForm.DataSourceRow["COIN_ANALYMMO"];
			dataRow["NUM_INDEX"] = kind;
			dataRow["COIN_SENS"] = 0;
			dataRow["COIN_ARCHIVE"] = 0;
			dataRow["COIN_DESC"] = "";
			dataRow["COIN_TYPE"] = GetKindLabel(kind);
			dataTable.Rows.Add(dataRow);
			// Balances are recomputed once the row is in the table, so the new line is included.
			_immData.RecalculateBalances();
		}

		/// <summary>
		/// Kind 1 maps to "COR" and kind 2 to "FIN". Any other value, 0 included, maps to "INC".
		/// </summary>
		internal static string GetKindLabel(int kind)
		{
			if (kind == 1)
			{
				return "COR";
			}
			if (kind == 2)
			{
				return "FIN";
			}
			return "INC";
		}

		private void RemoveButton_Click(object sender, EventArgs e)
		{
			// Only the first selected cell's row is used, so multi-selection still removes a
			// single row.
			if (_immData._grid.SelectedCells == null || _immData._grid.SelectedCells.Count <= 0)
			{
				return;
			}
			_immData.ModifDeleted = true;
			_immData.MarkFormAsModified();
			DataTable dataTable = (DataTable)_immData._grid.DataSource;
			// Rejects a row index at or beyond the table's row count, such as the grid's new-row
			// placeholder.
			if (_immData._grid.SelectedCells[0].RowIndex < dataTable.Rows.Count)
			{
				MercatorApi.Api.DataTableNumIndexAdd(_immData._grid);
				// The row removed is the DataTable position read from the num_index_YYY cell after
				// the call above, not the grid's visual row index.
				int rowIndex = Convert.ToInt32(_immData._grid.Rows[_immData._grid.SelectedCells[0].RowIndex].Cells["num_index_YYY"].Value);
				dataTable.Rows.Remove(dataTable.Rows[rowIndex]);
			}
		}

		/// <summary>
		/// Clears every row without asking. Unlike add and remove, it calls neither
		/// MarkFormAsModified nor RecalculateBalances.
		/// </summary>
		private void ClearButton_Click(object sender, EventArgs e)
		{
			DataTable dataTable = (DataTable)_immData._grid.DataSource;
			dataTable.Rows.Clear();
			_immData.ModifDeleted = true;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The buttons are 26 px squares placed 32 px apart at y 7, inside a 114 by 40 panel.
		/// </summary>
		private void InitializeComponent()
		{
			_addButton = new DevComponents.DotNetBar.ButtonX();
			_removeButton = new DevComponents.DotNetBar.ButtonX();
			_clearButton = new DevComponents.DotNetBar.ButtonX();
			_exerciseButtonItem = new DevComponents.DotNetBar.ButtonItem();
			SuspendLayout();
			_addButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_addButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_addButton.Image = Dialogs2.Resources2.wins16;
			_addButton.Location = new System.Drawing.Point(14, 7);
			_addButton.Name = "bou_plus";
			_addButton.Size = new System.Drawing.Size(26, 26);
			_addButton.TabIndex = 1;
			_addButton.Click += AddButton_Click;
			_removeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_removeButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_removeButton.Image = Dialogs2.Resources2.wrem16;
			_removeButton.Location = new System.Drawing.Point(46, 7);
			_removeButton.Name = "bou_suppr";
			_removeButton.Size = new System.Drawing.Size(26, 26);
			_removeButton.TabIndex = 2;
			_removeButton.Click += RemoveButton_Click;
			_clearButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			_clearButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			_clearButton.Image = Dialogs2.Resources2.wdel16;
			_clearButton.Location = new System.Drawing.Point(78, 7);
			_clearButton.Name = "bou_efacer";
			_clearButton.Size = new System.Drawing.Size(26, 26);
			_clearButton.TabIndex = 3;
			_clearButton.Click += ClearButton_Click;
			_exerciseButtonItem.GlobalItem = false;
			_exerciseButtonItem.Name = "Exercice_COM";
			_exerciseButtonItem.Text = "Exercice_COM";
			AutoScaleDimensions = new System.Drawing.SizeF(6f, 13f);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			Controls.Add(_clearButton);
			Controls.Add(_removeButton);
			Controls.Add(_addButton);
			Name = "FormImmEdit_CTL_G2B";
			Size = new System.Drawing.Size(114, 40);
			ResumeLayout(false);
		}
	}
}
