/*
 * Manages the rows of the grid's backing table Dt: removing the selected row, all rows or those
 * updated on a chosen day, importing items picked by a stock filter, filling a row from an item
 * code, inserting blank rows, and detecting unsaved edits. The removal and import paths set
 * IsDirty, and the bulk removals call AddNewRow when Dt ends up empty so the grid keeps a row to
 * type into. PopulateItemRow is the shared step that copies an item into a row and lets
 * afterInsertItemHandler veto it; filter import and code lookup both rely on it. HasPendingChanges
 * combines IsDirty, the footer row and row states.
 */
namespace RennoRio.Forms.Gescom
{
    using System;
    using System.Collections;
    using System.Data;
    using System.Windows.Forms;
    using MercatorApi;
    using RennoRio._BaseClasses;
    using RennoRio;
    using RennoRio.BoutonsPro;
    using RennoRio.Interfaces;
    using RennoRio.GridPro;
    using System.Linq;
    using System.Collections.Generic;
    using RennoRio.Sig;
    public partial class GescomAllowancesForm : BaseForm, IPrintableForm, IStandardPrintableForm
    {
		/// <summary>
		/// Only the row of the first selected cell is removed; the index check skips a grid row
		/// that has no matching row in Dt.
		/// </summary>
		private void RemoveSelectedRow(object sender, System.EventArgs e)
		{
			if (this.grid.SelectedCells != null)
			{
				if (this.grid.SelectedCells.Count > 0)
				{
					if (this.grid.SelectedCells[0].RowIndex < this.Dt.Rows.Count)
					{
						this.Dt.Rows.Remove(this.Dt.Rows[this.grid.SelectedCells[0].RowIndex]);
					}
				}
			}
			// IsDirty is set even when nothing was removed.
			this.IsDirty = true;
		}

		private void ConfirmAndDeleteRows(object sender, System.EventArgs e)
		{
			System.Data.DataRow[] array;
			// Below 860 every row of Dt is removed after one prompt. From 860 only rows with
			// deleted = 0 are taken; when there are none, a plainer prompt follows and the rows of
			// ChangeSet.Tables[0] are used instead.
			if (Globals.VersionNumber < 860)
			{
				if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Supprimer toutes les lignes ?", "Delete all lines ?", "¿ Borrar todas las lineas ?"), null))
				{
					return;
				}
				array = this.Dt.Select();
			}
			else
			{
				array = this.Dt.Select("deleted = 0");
				if (array.Length == 0)
				{
					if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Supprimer toutes les lignes ?", "Delete all lines ?", "¿ Borrar todas las lineas ?"), null))
					{
						return;
					}
					array = this.ChangeSet.Tables[0].Select();
				}
				else if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "ATTENTION, supprimer toutes les lignes affichées à l'écran ?", "WARNING, delete all lines displayed on screen ?", "ATENCIÓN, borrar las líneas visibilizadas ?"), null))
				{
					return;
				}
			}
			// Cleared first so the grid does not keep a current cell on a row that is being
			// removed.
			this.grid.CurrentCell = null;
			System.Data.DataRow[] array2 = array;
			for (int i = 0; i < array2.Length; i++)
			{
				System.Data.DataRow dataRow = array2[i];
				this.Dt.Rows.Remove(dataRow);
			}
			// An emptied table gets a blank row back through AddNewRow.
			if (this.Dt.Rows.Count == 0)
			{
				this.AddNewRow(null, null);
			}
			this.IsDirty = true;
		}

		private void RemoveRowsByDate(object sender, System.EventArgs e)
		{
			System.DateTime[] array = Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue, "Jour où les remises ont été éditées", "Day when related allowings were released", "Día cuando los descuentos han sidos editados"), System.DateTime.Today);
			if (array != null)
			{
				this.grid.CurrentCell = null;
				// Only the first returned date is used. The window runs from 00:00:01 to 23:59:58
				// of that day, so a row stamped exactly 00:00:00 or 23:59:59 is not removed.
				System.Data.DataRow[] array2 = this.Dt.Select(string.Format("(UpdDate >= '{0} 00:00:01') and (UpdDate <= '{0} 23:59:58')", Api.DateTimeSelectString(array[0])));
				for (int i = 0; i < array2.Length; i++)
				{
					System.Data.DataRow dataRow = array2[i];
					this.Dt.Rows.Remove(dataRow);
					this.IsDirty = true;
				}
				if (this.Dt.Rows.Count == 0)
				{
					this.AddNewRow(null, null);
				}
				else
				{
					// The first cell is made current again after the removals; the empty catch
					// ignores a failure to set it.
					this.grid.Focus();
					try
					{
						this.grid.CurrentCell = this.grid.Rows[0].Cells[0];
					}
					catch
					{
					}
				}
			}
		}

		private void OnCurrentCellChanged(object sender, System.EventArgs e)
		{
			// Any move to a real cell refreshes the column; clearing CurrentCell, as the removal
			// methods do, does not.
			if (this.grid.CurrentCell != null)
			{
				this.RefreshGridColumn(null, null);
			}
		}

		private void ImportFromItemsFilter(object sender, System.EventArgs e)
		{
			SigBase sig = _SigsStatic.SigByModule(_SigEnum.STOCK);
			string text = sig.SelectFilter(true);
			// A null filter ends silently, while an empty filter is reported as an empty
			// selection.
			if (text == null)
			{
				return;
			}
			if (text == "")
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "La sélection sur les articles de vente est vide", "Selection over products is empty", "la selección sobre artículos de venta está vacía"), (IWin32Window)null);
				return;
			}
			// The filter text is appended as a condition on the language-specific user-column
			// table joined to Items by id.
			System.Data.DataSet dataSet = Api.Zselect(Globals.RepData, string.Format("select I.* from Items I, {0}_Item_UserColumns IX where I.id = IX.lid and IX.{1}", Globals.Langue, text));
			if (dataSet == null)
			{
				return;
			}
			Api.TrimEndDataTable(dataSet.Tables[0]);
			// The two lists are built only when a handler listens: SelectedRows collects source
			// item rows, PendingRows the new Dt rows, in matching order.
			if (this.afterImportItemsHandler != null)
			{
				this.SelectedRows = new System.Collections.Generic.List<System.Data.DataRow>();
				this.PendingRows = new System.Collections.Generic.List<System.Data.DataRow>();
			}
			Progress.ProgressCreate(dataSet.Tables[0].Rows.Count);
			System.Collections.IEnumerator enumerator = dataSet.Tables[0].Rows.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					System.Data.DataRow dataRow = (System.Data.DataRow)enumerator.Current;
					Progress.ProgressIncrement(1);
					System.Data.DataRow dataRow2 = this.Dt.NewRow();
					Api.DataRowResetContent(dataRow2);
					// An item vetoed by PopulateItemRow is dropped and never added to Dt.
					if (this.PopulateItemRow(dataRow2, dataRow))
					{
						this.Dt.Rows.Add(dataRow2);
						if (this.afterImportItemsHandler != null)
						{
							this.SelectedRows.Add(dataRow);
							this.PendingRows.Add(dataRow2);
						}
					}
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			Progress.ProgressDestroy();
			if (this.afterImportItemsHandler != null)
			{
				// The handler receives array copies, after which both lists are released.
				this.afterImportItemsHandler(this, new AfterImportItemsEventArgs(ImportItemsMode.FromItemsFilter, this.SelectedRows.ToArray(), this.PendingRows.ToArray()));
				this.SelectedRows = null;
				this.PendingRows = null;
			}
		}

		private void ResetRowContent(System.Data.DataRow dr)
		{
			Api.DataRowResetContent(dr);
		}

		/// <summary>
		/// Sets article, description and an empty Quantity, then offers the pair to
		/// afterInsertItemHandler; if it sets CancelInsertItem, article and description are blanked
		/// and false is returned, while Quantity stays empty.
		/// </summary>
		internal bool PopulateItemRow(System.Data.DataRow New_ARRow, System.Data.DataRow Orig_ARRow)
		{
			New_ARRow["article"] = Orig_ARRow["id"];
			New_ARRow["L12Bri"] = this.StockSig.ResolveLocalizedText(Orig_ARRow, Globals.Langue.ToString());
			New_ARRow["Quantity"] = "";
			GescomAllowancesForm.AfterInsertItemEventArgs afterInsertItemEventArgs = new GescomAllowancesForm.AfterInsertItemEventArgs(Orig_ARRow, New_ARRow);
			if (this.afterInsertItemHandler != null)
			{
				this.afterInsertItemHandler(this, afterInsertItemEventArgs);
			}
			if (afterInsertItemEventArgs.CancelInsertItem)
			{
				New_ARRow["article"] = "";
				New_ARRow["L12Bri"] = "";
			}
			return !afterInsertItemEventArgs.CancelInsertItem;
		}

		/// <summary>
		/// Looks the item up by its code; when no item is found the row is reset to empty content
		/// and false is returned, otherwise the result of PopulateItemRow.
		/// </summary>
		private bool TryFillRowByCode(string id, System.Data.DataRow the12Brule, double Quantity, bool FromUser)
		{
			System.Data.DataSet dataSet = Api.Zselect(Globals.RepDataValue, "select * from Items where id = @p1", new MercatorSqlParam("p1", id, System.Data.SqlDbType.Char));
			if (dataSet == null || dataSet.Tables[0].Rows.Count == 0)
			{
				this.ResetRowContent(the12Brule);
				return false;
			}
			Api.TrimEndDataTable(dataSet.Tables[0]);
			return this.PopulateItemRow(the12Brule, dataSet.Tables[0].Rows[0]);
		}

		private void DoNothing()
		{
		}

		/// <summary>
		/// A null row or the last row of Dt appends; any other row inserts just after it. Example:
		/// with five rows and current12Brule at index 2 the blank row goes to index 3 and 3 is
		/// returned. Either way RaiseNewRowFilled is called on the new row.
		/// </summary>
		internal int InsertRowAfter(System.Data.DataRow current12Brule)
		{
			System.Data.DataRow dataRow = this.Dt.NewRow();
			this.ResetRowContent(dataRow);
			int result;
			if (current12Brule == null || object.ReferenceEquals(current12Brule, this.Dt.Rows[this.Dt.Rows.Count - 1]))
			{
				this.Dt.Rows.Add(dataRow);
				this.RaiseNewRowFilled(dataRow);
				result = this.Dt.Rows.Count - 1;
			}
			else
			{
				int num = Api.DataRowIndexInDataTable(current12Brule);
				this.Dt.Rows.InsertAt(dataRow, num + 1);
				this.RaiseNewRowFilled(dataRow);
				result = num + 1;
			}
			return result;
		}

		/// <summary>
		/// The row index travels in the timer's Tag, so the insertion and focus happen later in
		/// FocusInsertedRow instead of during the current call.
		/// </summary>
		internal void ScheduleRowFocus(int newRowIndex)
		{
			new TimerOneShot(new System.EventHandler(this.FocusInsertedRow), newRowIndex);
		}

		private void FocusInsertedRow(object sender, System.EventArgs e)
		{
			TimerOneShot timerOneShot = (TimerOneShot)sender;
			int index = System.Convert.ToInt32(timerOneShot.Tag);
			// Inserts after the row at the scheduled index and makes the first cell of the new row
			// current.
			int rowIndex = this.InsertRowAfter(this.Dt.Rows[index]);
			this.grid.CurrentCell = this.grid.Rows[rowIndex].Cells[0];
		}

		/// <summary>
		/// Copies no and deleted from the source row, zeroes Carton and empties L12Bri.
		/// </summary>
		private void ApplyDefaultValues(System.Data.DataRow New_ARRow, System.Data.DataRow Orig_ARRow)
		{
			Api.SmartReplace(New_ARRow, "no", Orig_ARRow["no"]);
			Api.SmartReplace(New_ARRow, "deleted", Orig_ARRow["deleted"]);
			Api.SmartReplace(New_ARRow, "Carton", (short)0);
			Api.SmartReplace(New_ARRow, "L12Bri", "");
		}

		/// <summary>
		/// Here no is taken from the source row's article column, along with its Quantity.
		/// </summary>
		private void ApplyDetailDefaults(System.Data.DataRow New_ARRow, System.Data.DataRow Orig_ARRow)
		{
			Api.SmartReplace(New_ARRow, "no", Orig_ARRow["article"]);
			Api.SmartReplace(New_ARRow, "Quantity", Orig_ARRow["Quantity"]);
			Api.SmartReplace(New_ARRow, "L12Bri", "");
		}

		private bool HasPendingChanges()
		{
			// Nothing counts as pending when IsReady is set or the validate button is disabled.
			if (this.IsReady || !this.valider.Enabled)
			{
				return false;
			}
			if (this.FullMode)
			{
				((CurrencyManager)base.BindingContext[this.DtPied]).EndCurrentEdit();
				if (this.DtPied.Rows[0].RowState == System.Data.DataRowState.Modified)
				{
					return true;
				}
			}
			// IsDirty covers removals, which leave no row state behind to inspect.
			if (this.IsDirty)
			{
				return true;
			}
			System.Collections.IEnumerator enumerator = this.Dt.Rows.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					System.Data.DataRow dataRow = (System.Data.DataRow)enumerator.Current;
					// Any Added or Modified row in Dt counts as a pending change; Unchanged rows
					// are skipped.
					if (dataRow.RowState != System.Data.DataRowState.Added)
					{
						if (dataRow.RowState != System.Data.DataRowState.Modified)
						{
							continue;
						}
					}
					return true;
				}
			}
			finally
			{
				System.IDisposable disposable = enumerator as System.IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return false;
		}
    }
}
