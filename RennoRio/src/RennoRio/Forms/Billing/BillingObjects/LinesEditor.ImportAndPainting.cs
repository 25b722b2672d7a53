using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects
{
	/// <summary>
	/// Summary description for LinesEditor.
	/// From a DataTable of lines, an Billing engine and a DataGridView construct a fastly working linesEditor.
	/// The engine deals with the logic of the table. 
	/// The DataGridView is the visual part. 
	/// Ths LinesEditor is the code that bridges the two.
	/// </summary>
	public partial class LinesEditor : System.Windows.Forms.UserControl, IMovableControl, IMovableControlWithEnterStop, IControlWithFocusForEnterStop
	{

		#region Initiation function
		/// <summary>
		/// Imports the given rows into the lines table
		/// </summary>
		/// <param name="dataTable">The table that holds the lines values to import</param>
		/// <param name="rowIndex">The index of the line that receives the first imported row</param>
		/// <param name="addAtLast">True is new lines has to be added after the last line, not after the selected line</param>
		internal int ImportRows(System.Data.DataTable dataTable, int rowIndex, bool addAtLast)
		{
			int typeGenerateNumArt = MercatorApi.Api.ValSafeInt(Globals.ParamsMap[StringTable.StringPool.GetString(2608)]);

			int retSelectedRowIndex = -1;
			System.Data.DataRow selectedDataRow = null;
			foreach(System.Data.DataRow dataRow in dataTable.Rows)
			{
				int rowValueIndex;
				bool lineReserved = !(selectedDataRow == null && rowIndex< LinesTable.Rows.Count);
				// The first imported row overwrites the line at rowIndex when that line exists.
				// Every later row is appended after the last line written (selectedDataRow), so
				// imported rows keep their source order.
				if(selectedDataRow == null && rowIndex< LinesTable.Rows.Count)
					rowValueIndex = rowIndex;
				else
					rowValueIndex = this.Engine.AppendLine(selectedDataRow);

				// A row without an article is treated as free text, so only its label is copied
				// and the engine is not called.
				if (dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName].ToString() == "")
					LinesTable.Rows[rowValueIndex][RennoRio.Engine.Erp.Billing.BillingProvider.libelleSqlFieldName] = dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.libelleSqlFieldName];
				else
				{
					if (! this.Engine.InsertBillingItem(dataRow,LinesTable.Rows[rowValueIndex],null,0,0,0,Convert.ToDouble(dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.forcedUnitPriceTaxFreeSqlFieldName]), true, true, true, this.ForceRecalc, false, null,null,null))
					{
						// When the engine refuses the article, the line reserved for it is
						// removed. The continue skips the selection update, so a refused row never
						// becomes the anchor for the next append.
						if (lineReserved)
							LinesTable.Rows.Remove(LinesTable.Rows[rowValueIndex]);
						continue;
					}
					else
					{
						LinesTable.Rows[rowValueIndex][RennoRio.Engine.Erp.Billing.BillingProvider.libelleSqlFieldName] = dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.libelleSqlFieldName];
						// When the parameter read above equals 3, the imported code is cleared
						// instead of copied.
						if(typeGenerateNumArt == 3)
						{
							LinesTable.Rows[rowValueIndex][RennoRio.Engine.Erp.Billing.BillingProvider.codeSqlFieldName] = "";
						}
						else
						{
							LinesTable.Rows[rowValueIndex][RennoRio.Engine.Erp.Billing.BillingProvider.codeSqlFieldName] = dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.codeSqlFieldName];
						}
						// isparent is copied only when this option is enabled. Otherwise the line
						// keeps the value the engine gave it.
						if(Globals.OptionsValue.Contains(StringTable.StringPool.GetString(3193)))
						{
							LinesTable.Rows[rowValueIndex]["isparent"] = dataRow["isparent"];
						}
					}
				}
				// retSelectedRowIndex keeps the highest index written so far, and selectedDataRow
				// follows it so the next AppendLine inserts below it.
				if(rowValueIndex > retSelectedRowIndex)
				{
					retSelectedRowIndex = rowValueIndex;
					selectedDataRow = LinesTable.Rows[rowValueIndex];
				}
			}
			if (addAtLast==false && retSelectedRowIndex >= 0) // put the selection on the line we just import
			{
				// With a single imported article the focus stays where it is; only multi-row
				// imports move it.
				if (dataTable.Rows.Count > 1) // = do not set the focus if only one article is imported
					ScheduleFocus(retSelectedRowIndex);
			}
			// Returns -1 when no row was imported, either because the table was empty or because
			// every article was refused.
			return retSelectedRowIndex;
		}



		/// <summary>
		/// A way to set back the focus onto the grid
		/// </summary>
		/// <param name="rowIndex"></param>
		internal void ScheduleFocus(int rowIndex)
		{
			// The focus move is deferred through a one-shot timer rather than done inline.
			// OnFocusTimerTick receives rowIndex back from the timer.
			new RennoRio._BaseClasses.TimerOneShot(new System.EventHandler(this.OnFocusTimerTick), rowIndex);
		}

		/// <summary>
		/// An event sent to signal that we must set the focus back to the datagrid
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void OnFocusTimerTick(object sender, EventArgs e)
		{
			RennoRio._BaseClasses.TimerOneShot tos = (RennoRio._BaseClasses.TimerOneShot) sender;
			// The row index given to ScheduleFocus travels in the timer's Tag.
			int rowIndex = Convert.ToInt32(tos.Tag);
			// Runs later than ScheduleFocus, so rowIndex must still be a valid index in
			// LinesTable. A fresh line is appended after it and the current cell moves to that
			// line's first column.
			int newRow = this.Engine.AppendLine(LinesTable.Rows[rowIndex]);
			this.grid.CurrentCell = this.grid.Rows[newRow].Cells[0];

		}
		#endregion

		#region Parent lookup
		private DataRow FindParentRow(DataRow dataRow)
		{
			if (dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName].ToString() != "")
			{
				// The article value is passed through UnquoteSql because it is embedded between
				// single quotes in the Select filter expression.
				DataRow[] dataRow1 = LinesTable.Select(string.Format("{0}.{1} = '{2}'" , RennoRio.Engine.Erp.Billing.BillingProvider.mainTableAlias , RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName , MercatorApi.Api.UnquoteSql(dataRow[RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName].ToString())));
				if (dataRow1.Length == 0)
					return null;
				// While the matched line still carries an article, the lookup recurses on that
				// line.
				if (dataRow1[0][RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName].ToString() != "")
					return FindParentRow(dataRow1[0]);
				return dataRow1[0];
			}
			else if (Convert.ToBoolean(dataRow["isparent"]))
				return dataRow;

			return null;
		}

		#endregion 
		#region Custom cell editing
		#region Button article

		private void PaintFirstHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				if (col.Name == "btnErp")
				{
					// If the grid has no such column, the icon and enabled state are left as they
					// were.
					if (this.grid.Columns.Contains("cdartef"))
					{
						// An empty code shows the lookup icon, which is enabled only on an
						// editable grid. A filled code shows the other icon, which stays enabled
						// even when the grid is read-only. In both cases buttonsDisabled on the
						// owner form turns the button off.
						if (this.grid.Rows[e.RowIndex].Cells["cdartef"].Value == null ||
							this.grid.Rows[e.RowIndex].Cells["cdartef"].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button article

		#region Button Reference
		private void PaintSecondHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				if (col.Name == "btnErpRef")
				{
					if (this.grid.Columns.Contains("reffou"))
					{
						if (this.grid.Rows[e.RowIndex].Cells["reffou"].Value == null ||
							this.grid.Rows[e.RowIndex].Cells["reffou"].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button Reference
		#region Button Designation
		private void PaintThirdHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				if (col.Name == "btnErpDesignation")
				{
					if (this.grid.Columns.Contains("cdartef"))
					{
						if (this.grid.Rows[e.RowIndex].Cells["cdartef"].Value == null ||
							this.grid.Rows[e.RowIndex].Cells["cdartef"].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button Designation
		#region Button fourth
		private void PaintFourthHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				if (col.Name == StringTable.StringPool.GetString(1353220))
				{
					if (this.grid.Columns.Contains(StringTable.StringPool.GetString(189192)))
					{
						if (this.grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(189192)].Value == null ||
							this.grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(189192)].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button fourth
		#region Button fifth
		private void PaintFifthHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				if (col.Name == StringTable.StringPool.GetString(1353241))
				{
					if (this.grid.Columns.Contains(StringTable.StringPool.GetString(1353199)))
					{
						if (this.grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1353199)].Value == null ||
							this.grid.Rows[e.RowIndex].Cells[StringTable.StringPool.GetString(1353199)].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button fifth
		#region Button Tax
		private void PaintSixthHidableButton(object sender, DevComponents.DotNetBar.Controls.BeforeCellPaintEventArgs e)
		{
			GridPro.DataGridViewHidableButtonXColumn col = sender as GridPro.DataGridViewHidableButtonXColumn;
			if (col != null)
			{
				// The button name uses the lower-cased TypeVA, but the cell column name uses
				// TypeVA exactly as ToString returns it.
				if (col.Name == "btnErpVA" + this.Engine.TypeVA.ToString().ToLower())
				{

					if (this.grid.Columns.Contains("cdvat" + this.Engine.TypeVA.ToString()))
					{
						if (this.grid.Rows[e.RowIndex].Cells["cdvat" + this.Engine.TypeVA.ToString()].Value == null ||
							this.grid.Rows[e.RowIndex].Cells["cdvat" + this.Engine.TypeVA.ToString()].Value.ToString().Trim() == "")
						{
							col.Image = Dialogs2.Resources2.zoom;
							col.Enabled = (this.grid.ReadOnly == false) && (this.OwnerForm.buttonsDisabled == false);
						}
						else
						{
							col.Image = Dialogs2.Resources2._catch;
							col.Enabled = (this.OwnerForm.buttonsDisabled == false);
						}
					}
				}
			}
		}
		#endregion Button Tax

		/// <summary>
		/// This event changes the back color of the parent lines
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HighlightFlaggedRows(object sender, DataGridViewCellPaintingEventArgs e)
		{
			// Negative indexes are header cells, which have no line to test.
			if (e.RowIndex > -1)
				if (e.ColumnIndex > -1)
					if (Convert.ToBoolean(this.grid.Rows[e.RowIndex].Cells["isparent"].Value))
					{
						// Parent lines get a light amber background; other lines keep the grid's
						// style.
						e.CellStyle.BackColor = Color.FromArgb(255, 226, 140);
					}
		}

		/// <summary>
		/// Shows in italic the calculated amount of parent lines
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ItalicizeEmptyLines(object sender, DataGridViewCellFormattingEventArgs e)
		{
			if (e.RowIndex > -1)
				if (e.ColumnIndex > -1)
					if (this.Engine.TypeVAP == RennoRio.Engine.Gescom.Billing.TypeVAPEnum.Proforma)
						if (this.grid.Columns[e.ColumnIndex].Name.ToLower() == this.Engine.quantityColumn)
							if (this.Engine.Type == 2 || this.Engine.Type == 3)
								if (this.Engine.LIGNES.Rows[e.RowIndex][RennoRio.Engine.Erp.Billing.BillingProvider.articleSqlFieldName].ToString() == "")
									// utilisation d'un parent ou texte libre
									if (Convert.ToBoolean(this.Engine.LIGNES.Rows[e.RowIndex]["isparent"]))
									{
										// en italic pour le moment
										e.CellStyle.Font = new Font(e.CellStyle.Font, System.Drawing.FontStyle.Italic);

									}

		}

		/// <summary>
		/// Cancels the edition of total lines
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CancelEditOfLockedCell(object sender, DataGridViewCellCancelEventArgs e)
		{
			// Null and DBNull are both ruled out before ToString. Any code starting with
			// "##total##" marks a total line, and editing is cancelled for every cell of that
			// line.
			if (this.grid.Rows[e.RowIndex].Cells["cdArtEF"].Value != null)
				if (this.grid.Rows[e.RowIndex].Cells["cdArtEF"].Value != DBNull.Value)
					if (this.grid.Rows[e.RowIndex].Cells["cdArtEF"].Value.ToString().StartsWith("##total##"))
						e.Cancel = true;
		}

		/// <summary>
		/// hold the value of the cell being edited
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void CaptureCellValue(object sender, DataGridViewCellEventArgs e)
		{
			// Keeps the cell value as it was when editing began, in emptyValue.
			this.emptyValue = this.grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
		}


		private void OnEnterPressed(object sender, RennoRio.GridPro.EnterPressedEventArgs e)
		{
			if(enterStopDescriptor != null)
			{
				try
				{
					// Any exception from the enter-stop navigation is swallowed, so pressing Enter
					// never fails the grid. AddRowAtEnd is passed as the callback that adds a line
					// at the end.
					enterStopDescriptor.FocusInLinesEditor(this.grid, e, new System.EventHandler(this.AddRowAtEnd));
				}
				catch
				{
				}
			}
		}
		#endregion Custom cell editing

	}
	 
}
