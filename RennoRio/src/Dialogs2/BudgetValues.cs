/*
 * Captures a budget grid's ratio and amount columns into arrays so they can later be written into
 * another table of the same shape. The constructor reads either the first row alone or every row
 * but the last. WriteValues writes the values back by row position and skips one column depending
 * on ClipBoardType. It writes only when the target's single-row mode matches the mode used when
 * reading.
 */
namespace Dialogs2 { 
internal class BudgetValues { 
	/// <summary>
	/// In WriteValues, Ratio leaves the ratio column alone, Amount leaves the amount column alone,
	/// and any other value writes both columns.
	/// </summary>
	internal RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType ClipBoardType; 
	internal bool IsSingleRow; 
	internal double[] RatioValues; 
	internal decimal[] AmountValues; 
	public BudgetValues (RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType clipBoardType, bool singleRow, System.Data.DataTable table) { 
		ClipBoardType = clipBoardType; 
		IsSingleRow = singleRow; 
		if (singleRow) { 
			RatioValues = new double[1]; 
			RatioValues[0] = System.Convert.ToDouble (table.Rows[0][Dialogs2.StringPool.GetString (60299)]); 
			AmountValues = new decimal[1]; 
			AmountValues[0] = System.Convert.ToDecimal (table.Rows[0][Dialogs2.StringPool.GetString (1692608)]); 
			return; 
		} 
		// There is one slot per row except the last, so a 4-row table yields 3 values; the loop
		// reads each value by position through table.Rows rather than through the enumerated row.
		RatioValues = new double[table.Rows.Count - 1]; 
		AmountValues = new decimal[table.Rows.Count - 1]; 
		int index = 0; 
		System.Collections.IEnumerator enumerator = table.Rows.GetEnumerator (); 
		try { 
			while (index < RatioValues.Length && enumerator.MoveNext ()) { { 
					System.Data.DataRow row = (System.Data.DataRow)enumerator.Current; 
					RatioValues[index] = System.Convert.ToDouble (table.Rows[index][Dialogs2.StringPool.GetString (60299)]); 
					AmountValues[index] = System.Convert.ToDecimal (table.Rows[index][Dialogs2.StringPool.GetString (1692608)]); 
					index++; 
					if (index == table.Rows.Count - 1) { 
						break; 
					} 
				} } 
		} finally { 
			System.IDisposable disposable = enumerator as System.IDisposable; 
			if (disposable != null) { 
				disposable.Dispose (); 
			} 
		} 
	} 
	internal void WriteValues (bool singleRow, System.Data.DataTable table) { 
		// A snapshot taken in the other mode has a different array size, so nothing is written.
		if (IsSingleRow != singleRow) { 
			return; 
		} 
		if (singleRow) { 
			if (ClipBoardType != RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType.Ratio) { 
				table.Rows[0][Dialogs2.StringPool.GetString (60299)] = RatioValues[0]; 
			}
			if (ClipBoardType != RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType.Amount) { 
				table.Rows[0][Dialogs2.StringPool.GetString (1692608)] = AmountValues[0]; 
			}
			return; 
		}
		int index = 0; 
		System.Collections.IEnumerator enumerator = table.Rows.GetEnumerator (); 
		try { 
			while (index < RatioValues.Length && enumerator.MoveNext ()) { { 
					System.Data.DataRow row = (System.Data.DataRow)enumerator.Current; 
					if (ClipBoardType != RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType.Ratio) { 
						// Indexes by position; rows beyond the copied values are left untouched.
						table.Rows[index][Dialogs2.StringPool.GetString (60299)] = RatioValues[index]; 
					}
					if (ClipBoardType != RennoRio.Forms.Sig.SigGrids.BudgetClipBoardType.Amount) { 
						table.Rows[index][Dialogs2.StringPool.GetString (1692608)] = AmountValues[index]; 
					}
					index++;
					// Pasting 3 values into a 3-row table stops when index reaches 2, so only rows
					// 0 and 1 are written.
					if (index == table.Rows.Count - 1) { 
						break; 
					} 
				} } 
		} finally { 
			System.IDisposable disposable = enumerator as System.IDisposable; 
			if (disposable != null) { 
				disposable.Dispose (); 
			} 
		} 
	} 
} 
}
