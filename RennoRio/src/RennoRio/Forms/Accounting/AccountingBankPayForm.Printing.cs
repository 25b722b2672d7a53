/*
 * This part of a bank payment form feeds the standard report pipeline: a copied data set whose
 * first two tables are named Master and Detail, report parameters, and the report type, with
 * PrintPrev handing the form to the standard report runner. It also clears Temp_Paid flags before
 * rolling back a transaction, finds the first row whose credit plus debit reaches an amount, and
 * exposes a BeforeGenerate event whose handler field is updated without locks.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Threading;
using System.Windows.Forms;
using MercatorApi;
using RennoRio._BaseClasses;
using RennoRio.GridPro;
using System.Collections.Generic;
using RennoRio.Interfaces;
using RennoRio.Reporting;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingBankPayForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{

		/// <summary>
		/// Resets Temp_Paid on every master and detail row so nothing stays marked as paid, then
		/// rolls back, closes and disposes the connection and removes the progress display; tran
		/// and con are unusable afterwards.
		/// </summary>
		private void RollbackAndClose(SqlTransaction tran, SqlConnection con)
		{
			DataRow DataRow;
			var enumerator = bankPayData.Tables[0].Rows.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					DataRow = (DataRow)enumerator.Current;
					DataRow["Temp_Paid"] = false;
				}
			}
			finally
			{
				var disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			var enumerator2 = bankPayData.Tables[1].Rows.GetEnumerator();
			try
			{
				while (enumerator2.MoveNext())
				{
					DataRow = (DataRow)enumerator2.Current;
					DataRow["Temp_Paid"] = false;
				}
			}
			finally
			{
				var disposable2 = enumerator2 as IDisposable;
				if (disposable2 != null)
				{
					disposable2.Dispose();
				}
			}
			Api.SafeRollback(tran);
			con.Close();
			con.Dispose();
			Progress.ProgressDestroy();
		}

		/// <summary>
		/// Scans in table order and returns the first row whose Credit plus Debit, rounded to
		/// decimalPlaces, is at least the rounded value, or null; with 2 places, 10.004 rounds to
		/// 10.00 and matches a row with Credit 6 and Debit 4.
		/// </summary>
		private DataRow FindMatchingRow(DataTable table, double value)
		{
			var enumerator = table.Rows.GetEnumerator();
			try
			{
				while (enumerator.MoveNext())
				{
					var row = (DataRow)enumerator.Current;
					if (Math.Round(Convert.ToDouble(row["Credit"]) + Convert.ToDouble(row["Debit"]), decimalPlaces) >= Math.Round(value, decimalPlaces))
					{
						return (row);
					}
				}
			}
			finally
			{
				var disposable = enumerator as IDisposable;
				if (disposable != null)
				{
					disposable.Dispose();
				}
			}
			return null;
		}

		public DataSet DataSourceForReport
		{
			get
			{
				var activeCell = (DataGridViewCell)null;
				if (detailGrids.GridMaster.CurrentCell != null)
				{
					activeCell = detailGrids.GridMaster.CurrentCell;
				}
				// Commits pending grid edits so the copy includes values still being typed.
				var flag = detailGrids.GridMaster.EndEdit();
				flag = detailGrids.GridDetails.EndEdit();
				var dataSet = bankPayData.Copy();
				// Copies Header and Footer from the live tables by row position, which assumes
				// each copied table keeps its source's row order and count.
				for (var i = 0; i <= 1; i++)
				{
					var rowIndex = 0;
					var enumerator = dataSet.Tables[i].Rows.GetEnumerator();
					try
					{
						while (enumerator.MoveNext())
						{
							var row = (DataRow)enumerator.Current;
							row["Header"] = bankPayData.Tables[i].Rows[rowIndex]["Header"];
							row["Footer"] = bankPayData.Tables[i].Rows[rowIndex]["Footer"];
							rowIndex++;
						}
					}
					finally
					{
						var disposable = enumerator as IDisposable;
						if (disposable != null)
						{
							disposable.Dispose();
						}
					}
				}
				dataSet.Tables[0].TableName = "Master";
				dataSet.Tables[1].TableName = "Detail";
				// Leaves only the first two tables, with no relations, for the report; RemoveAt(2)
				// throws if there are fewer than three tables.
				dataSet.Tables.RemoveAt(2);
				dataSet.Relations.Clear();
				// Puts back the cell that was current before EndEdit.
				if (activeCell != null)
				{
					detailGrids.GridMaster.CurrentCell = activeCell;
				}
				return (dataSet);
			}
		}

		public Dictionary<string, object> ParametersForReport
		{
			get
			{
				// Hands the report the bank account filter under the EMail key, the rounding
				// precision and the form caption.
				return new Dictionary<string, object>
				{
					{
						"EMail",
						bankAccountFilter
					},
					{
						"DecimalPointSize",
						decimalPlaces
					},
					{
						"Name",
						Text
					}
				};
			}
		}

		public StandardPrintableFormEnum StandardPrintableFormType
		{
			get { return StandardPrintableFormEnum.BankPayments; }
		}

		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}

		public event BeforeGenerateEventHandler BeforeGenerate
		{
			add
			{
				// Combines with a snapshot and retries whenever another thread has swapped the
				// handler in the meantime, so concurrent subscriptions are not lost.
				BeforeGenerateEventHandler current = beforeGenerateHandler;
				BeforeGenerateEventHandler previous;
				do
				{
					previous = current;
					var combined = (BeforeGenerateEventHandler)Delegate.Combine(previous, value);
					current = Interlocked.CompareExchange(ref beforeGenerateHandler, combined, previous);
				}
				while (current != previous);
			}
			remove
			{
				// Same retry loop for removal.
				BeforeGenerateEventHandler current = beforeGenerateHandler;
				BeforeGenerateEventHandler previous;
				do
				{
					previous = current;
					var removed = (BeforeGenerateEventHandler)Delegate.Remove(previous, value);
					current = Interlocked.CompareExchange(ref beforeGenerateHandler, removed, previous);
				}
				while (current != previous);
			}
		}
	}
}
