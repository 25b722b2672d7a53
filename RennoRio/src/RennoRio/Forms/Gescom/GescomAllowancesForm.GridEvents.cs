/*
 * Event handlers for the allowances grid and for the form closing. On close, the form asks before
 * dropping pending changes. After close it saves the column layout, runs any closed-form
 * customizer and, unless read-only, deletes its HSYSTEM row. When a combo editor opens in one of
 * five columns, one SelectedValueChanged handler is attached, and it clears or resets related
 * cells of the current row. Other handlers store the clicked column and a cell value in the fields
 * GridColumn and EmptyValue, or pass Ctrl+B and Enter on to other methods of the form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;
using RennoRio;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.Forms;
using RennoRio.GridPro;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using MercatorApi;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomAllowancesForm : RennoRio._BaseClasses.BaseForm, IPrintableForm, IStandardPrintableForm
	{
		/// <summary>
		/// The question is only asked when HasPendingChanges returns true. Answering no sets
		/// e.Cancel, so the form stays open with the edits intact. The prompt text is entry 8 from
		/// Api.Iif_langue for the current Globals.Langue.
		/// </summary>
		private void ConfirmClose(Object sender, FormClosingEventArgs e)
		{
			if (HasPendingChanges())
			{
				if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
				{
					e.Cancel = true;
				}
			}
		}

		#region "Events"
		private void CleanUpOnClosed(Object sender, FormClosedEventArgs e)
		{
			// The layout is saved before the customizer runs and before the database call, so a
			// failure in the later steps does not lose it.
			grid.SaveColumnLayout();
			if (Globals.MainInstance.Customizer != null)
			{
				if (Globals.MainInstance.Customizer is IFormClosedCustomizer) {
					IFormClosedCustomizer formClosedHandler = (IFormClosedCustomizer)Globals.MainInstance.Customizer;
					formClosedHandler.FormClosedCustomize(this);
				}
			}

			// The delete matches this connection's Globals.SpIdValue and an argument built from
			// vaType and PiedId. With no PiedId the argument is empty. Otherwise it is "CPT" +
			// vaType + PiedId; for example, vaType "F" and PiedId "12" give "CPTF12".
			if (!OpenAsReadOnly)
			{
				using (SqlCommand oCommand = new SqlCommand("DELETE FROM HSYSTEM WHERE " + Api.PROCESSCOMMAND + " = @" + Api.PROCESSCOMMAND + " AND " + Api.PROCESS_ARG1 + " = @" + Api.PROCESS_ARG1))
				{
					oCommand.Parameters.AddWithValue("@" + Api.PROCESSCOMMAND, Globals.SpIdValue);

					if (string.IsNullOrEmpty(PiedId))
					{
						oCommand.Parameters.AddWithValue("@" + Api.PROCESS_ARG1, "").SqlDbType = SqlDbType.Char;
					} else {
						oCommand.Parameters.AddWithValue("@" + Api.PROCESS_ARG1, string.Format("CPT{0}{1}", vaType, PiedId)).SqlDbType = SqlDbType.Char;
					}

					Api.SqlExec(Globals.RepDataValue, oCommand);
				}
			}
		}

		/// <summary>
		/// The list starts with a blank item of value 0, then adds one item per row of
		/// ChangeSet.Tables[5], with LBTYPP as text and NUL as an Int16 value. Convert.ToInt16
		/// throws if NUL is DBNull or falls outside the Int16 range.
		/// </summary>
		private List<RennoRio._BaseClasses.TorlevikComboItem> BuildComboItems()
		{
			List<RennoRio._BaseClasses.TorlevikComboItem> source = new List<RennoRio._BaseClasses.TorlevikComboItem>();

			source.Add(new RennoRio._BaseClasses.TorlevikComboItem("", (short)0));
			foreach (DataRow r in ChangeSet.Tables[5].Rows)
			{
				source.Add(new RennoRio._BaseClasses.TorlevikComboItem(r["LBTYPP"].ToString(), Convert.ToInt16(r["NUL"])));
			}

			return source;
		}

		/// <summary>
		/// The body is empty, so any grid data error routed here is ignored without a message.
		/// </summary>
		private void HandleDataError(object sender, DataGridViewDataErrorEventArgs e)
		{
		}
		#endregion

		/// <summary>
		/// Keeps DBNull in CIDLOTRTIR while LBLOTTIER has a non-empty value. This matches
		/// ClearNullOnChange, which writes DBNull there when LBLOTTIER is chosen.
		/// </summary>
		private void HandleRemovingDbNull(object sender, RennoRio.GridPro.RemovingDbNullEventArgs e)
		{
			if (grid.Columns[e.ColumnIndex].Name == "CIDLOTRTIR")
			{
				if (grid.Rows[e.RowIndex].Cells["LBLOTTIER"].Value != null)
				{
					if (grid.Rows[e.RowIndex].Cells["LBLOTTIER"].Value.ToString() != "")
					{
						e.Cancel = true;
					}
				}
			}
		}

		private void HandleCtrlBKey(object sender, System.Windows.Forms.KeyEventArgs e)
		{
			// Modifiers must equal Control exactly, so Ctrl+Shift+B does nothing. The toggle also
			// needs a current cell; ToggleCurrentRow gets null arguments.
			if (e.KeyCode == Keys.B)
			{
				if (e.Modifiers == Keys.Control)
				{
					if (grid.CurrentCell != null)
					{
						ToggleCurrentRow(null, null);
					}
				}
			}
		}

		/// <summary>
		/// The grid can reuse one combo editor across columns, so each handler is first removed and
		/// then added, which keeps to one subscription per handler. A handler added for one column
		/// can still fire while another column is being edited. For that reason each handler checks
		/// the current column name again.
		/// </summary>
		private void AttachComboHandlers(object sender, System.Windows.Forms.DataGridViewEditingControlShowingEventArgs e)
		{
			if (e.Control is ComboBoxEx)
			{
				if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "FTRLIB")
				{
					//First remove event handler to keep from attaching multiple:
					((ComboBoxEx)e.Control).SelectedValueChanged -= ClearRowOnPrimaryChange;
					((ComboBoxEx)e.Control).SelectedValueChanged += ClearRowOnPrimaryChange;
					return;
				}
			}
			if (e.Control is ComboBoxEx)
			{
				if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LBLOTTIER")
				{
					//First remove event handler to keep from attaching multiple:
					((ComboBoxEx)e.Control).SelectedValueChanged -= ClearNullOnChange;
					((ComboBoxEx)e.Control).SelectedValueChanged += ClearNullOnChange;
					return;
				}
			}

			if (e.Control is ComboBoxEx)
			{
				if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LTTRLIB")
				{
					//First remove event handler to keep from attaching multiple:
					((ComboBoxEx)e.Control).SelectedValueChanged -= ResetRowOnCodeChange;
					((ComboBoxEx)e.Control).SelectedValueChanged += ResetRowOnCodeChange;
					return;
				}
			}
			if (e.Control is ComboBoxEx)
			{
				if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LCONTRATCODE")
				{
					//First remove event handler to keep from attaching multiple:
					((ComboBoxEx)e.Control).SelectedValueChanged -= ClearRowOnSecondaryChange;
					((ComboBoxEx)e.Control).SelectedValueChanged += ClearRowOnSecondaryChange;
					return;
				}
			}

			if (e.Control is ComboBoxEx)
			{
				if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "FCTELCODE")
				{
					//First remove event handler to keep from attaching multiple:
					((ComboBoxEx)e.Control).SelectedValueChanged -= ResetRowOnTypeChange;
					((ComboBoxEx)e.Control).SelectedValueChanged += ResetRowOnTypeChange;
				}
			}
		}

		/// <summary>
		/// Only a non-zero value clears NLOTTIER, NLOTTTPVL and LTTRLIB. The value 0 is the blank
		/// item from BuildComboItems, and choosing it leaves the row unchanged. Convert.ToInt16
		/// throws if the selected value is not numeric.
		/// </summary>
		private void ResetRowOnTypeChange(object sender, EventArgs e)
		{
			ComboBoxEx comboBox = (ComboBoxEx)sender;
			Control ctrl = comboBox.Parent;
			if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "FCTELCODE")
			{
				if (comboBox.SelectedValue != null)
				{
					if (Convert.ToInt16(comboBox.SelectedValue) != 0)
					{
						grid.CurrentRow.Cells["NLOTTIER"].Value = "";
						grid.CurrentRow.Cells["NLOTTTPVL"].Value = "";
						grid.CurrentRow.Cells["LTTRLIB"].Value = "";
					}
				}
			}
		}

		/// <summary>
		/// A non-empty code clears the same two cells and sets FCTELCODE to (short)0, the value of
		/// the blank entry. This keeps FCTELCODE and LTTRLIB from both holding a choice.
		/// </summary>
		private void ResetRowOnCodeChange(object sender, EventArgs e)
		{
			ComboBoxEx comboBox = (ComboBoxEx)sender;
			if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LTTRLIB")
			{
				if (comboBox.SelectedValue != null)
				{
					if (comboBox.SelectedValue.ToString() != "")
					{
						grid.CurrentRow.Cells["NLOTTIER"].Value = "";
						grid.CurrentRow.Cells["NLOTTTPVL"].Value = "";
						grid.CurrentRow.Cells["FCTELCODE"].Value = (short)0;
					}
				}
			}
		}

		/// <summary>
		/// Writes DBNull into CIDLOTRTIR. HandleRemovingDbNull then keeps that DBNull while
		/// LBLOTTIER is non-empty.
		/// </summary>
		private void ClearNullOnChange(object sender, EventArgs e)
		{
			ComboBoxEx comboBox = (ComboBoxEx)sender;
			if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LBLOTTIER")
			{
				if (comboBox.SelectedValue != null)
				{
					if (comboBox.SelectedValue.ToString() != "")
					{
						grid.CurrentRow.Cells["CIDLOTRTIR"].Value = DBNull.Value;
					}
				}
			}
		}

		/// <summary>
		/// A non-empty LCONTRATCODE clears FTRLIB and LBLOTTIER. Empty or null selections leave
		/// them as they are.
		/// </summary>
		private void ClearRowOnSecondaryChange(object sender, EventArgs e)
		{
			ComboBoxEx comboBox = (ComboBoxEx)sender;
			if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "LCONTRATCODE")
			{
				if (comboBox.SelectedValue != null)
				{
					if (comboBox.SelectedValue.ToString() != "")
					{
						grid.CurrentRow.Cells["FTRLIB"].Value = "";
						grid.CurrentRow.Cells["LBLOTTIER"].Value = "";
					}
				}
			}
		}

		/// <summary>
		/// A non-empty FTRLIB clears LBLOTTIER and LIBLTTP.
		/// </summary>
		private void ClearRowOnPrimaryChange(object sender, EventArgs e)
		{
			ComboBoxEx comboBox = (ComboBoxEx)sender;
			if (grid.Columns[grid.CurrentCell.ColumnIndex].Name == "FTRLIB")
			{
				if (comboBox.SelectedValue != null)
				{
					if (comboBox.SelectedValue.ToString() != "")
					{
						grid.CurrentRow.Cells["LBLOTTIER"].Value = "";
						grid.CurrentRow.Cells["LIBLTTP"].Value = "";
					}
				}
			}
		}

		private void CaptureCellValue(object sender, DataGridViewCellEventArgs e)
		{
			// Stores the cell's current value in the EmptyValue field, overwriting whatever it
			// held before.
			EmptyValue = grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
		}

		private void CaptureClickedColumn(object sender, DataGridViewCellEventArgs e)
		{
			// A column header or row header has index -1, so clicks there leave GridColumn
			// unchanged.
			if (e.ColumnIndex > -1)
			{
				if (e.RowIndex > -1)
				{
					GridColumn = grid.Columns[e.ColumnIndex];
				}
			}
		}

		private void ForwardEnterPressed(object sender, DataGridViewCellEventArgs e)
		{
			// The column and row indexes are copied into the Enter-specific event args.
			HandleEnterPressed(sender, new DataGridViewCellEventArgsForEnterPressed(e.ColumnIndex, e.RowIndex));
		}
	}
}
