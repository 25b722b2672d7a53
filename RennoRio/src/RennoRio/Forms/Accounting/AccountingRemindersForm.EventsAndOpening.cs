/*
 * Builds output file paths for generated reminder documents, exposes two events whose
 * subscriptions are updated without locks, and opens the accounting reminders form. ShowStatic
 * reuses an open instance if there is one. Otherwise it runs a first query whose flag decides
 * whether the user is asked a Yes/No/Cancel question or given a date-and-amount dialog, then loads
 * a three-table DataSet. It adjusts that DataSet, links its first two tables with a relation, and
 * passes it to a new form. Dispose releases the designer components.
 */
using Dialogs2;
using MercatorApi;
using RennoRio.Forms.Param;
using RennoRio.Wait;
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Management;
using System.Resources;
using System.Text;
using System.Threading;
using System.Windows.Forms;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingRemindersForm : RennoRio._BaseClasses.BaseForm
	{
		/// <summary>
		/// Attachment paths start from a pooled prefix plus the cleaned customer code. Other paths
		/// start from a configured folder, or Globals.RepData, plus a pooled segment and the code.
		/// An optional subfolder may be appended, then a file name made of a prefix and a
		/// timestamp.
		/// </summary>
		private string BuildOutputPath(string customerCode, string label, string reportModel, bool attachment)
		{
			string text;
			if (attachment)
			{
				text = Api.AddBS(StringPool.GetString(1249986) + Api.CleanRep(customerCode.Trim()));
			}
			else
			{
				// ContainsKey is checked before the indexer so a missing key does not throw; a
				// missing key and an empty value both fall back to Globals.RepData.
				text = Api.AddBS(Api.Iif(Globals.Params.ContainsKey(StringPool.GetString(115705)) && Globals.Params[StringPool.GetString(115705)] != "", Globals.Params[StringPool.GetString(115705)], Globals.RepData)) + StringPool.GetString(235161) + Api.CleanRep(customerCode.Trim());
			}
			try
			{
				Directory.CreateDirectory(text);
			}
			catch
			{
			}
			// str stays empty when there is no tunnel instance, so the path is then left as built
			// above.
			string str = "";
			if (Globals.TunnelInstance != null)
			{
				str = Globals.TunnelInstance.EvalString(StringPool.GetString(1250009));
			}
			if (str != "")
			{
				text = Api.AddBS(text + str);
			}
			bool flag = Api.DirectoryCreate(text);
			string prefix;
			// With no report model, the prefix is chosen by language from label; otherwise the
			// report model is flattened into the prefix by replacing one separator string with
			// another.
			if (!(reportModel != ""))
			{
				prefix = _Divers.Iif_langue(label, StringPool.GetString(1248793), StringPool.GetString(1248812), StringPool.GetString(1248837));
			}
			else
			{
				prefix = reportModel.Replace(StringPool.GetString(5243), StringPool.GetString(115331)) + StringPool.GetString(115331);
			}
			// The timestamp is formatted with the invariant culture, so the file name does not
			// depend on the user's regional settings.
			string fileName = prefix + DateTime.Now.ToString(StringPool.GetString(139523), DateTimeFormatInfo.InvariantInfo);
			return Api.AddBS(text) + Api.CleanRep(fileName) + StringPool.GetString(139819);
		}

		/// <summary>
		/// Each accessor reads the current delegate, builds the combined list, and swaps it in only
		/// if the field still holds the value that was read. If another thread changed it in
		/// between, the loop retries with the newer value, so concurrent subscriptions are not
		/// lost.
		/// </summary>
		public event SendingMailEventHandler SendingMail
		{
			add
			{
				SendingMailEventHandler sendingMailEventHandler = sendingMailHandler;
				SendingMailEventHandler sendingMailEventHandler2;
				do
				{
					sendingMailEventHandler2 = sendingMailEventHandler;
					SendingMailEventHandler value2 = (SendingMailEventHandler)Delegate.Combine(sendingMailEventHandler2, value);
					sendingMailEventHandler = Interlocked.CompareExchange(ref sendingMailHandler, value2, sendingMailEventHandler2);
				}
				while ((object)sendingMailEventHandler != sendingMailEventHandler2);
			}
			remove
			{
				SendingMailEventHandler sendingMailEventHandler = sendingMailHandler;
				SendingMailEventHandler sendingMailEventHandler2;
				do
				{
					sendingMailEventHandler2 = sendingMailEventHandler;
					SendingMailEventHandler value2 = (SendingMailEventHandler)Delegate.Remove(sendingMailEventHandler2, value);
					sendingMailEventHandler = Interlocked.CompareExchange(ref sendingMailHandler, value2, sendingMailEventHandler2);
				}
				while ((object)sendingMailEventHandler != sendingMailEventHandler2);
			}
		}

		/// <summary>
		/// The same compare-exchange retry loop as SendingMail, applied to afterGenerateHandler.
		/// </summary>
		public event AfterGenerateEventHandler AfterGenerate
		{
			add
			{
				AfterGenerateEventHandler afterGenerateEventHandler = afterGenerateHandler;
				AfterGenerateEventHandler afterGenerateEventHandler2;
				do
				{
					afterGenerateEventHandler2 = afterGenerateEventHandler;
					AfterGenerateEventHandler value2 = (AfterGenerateEventHandler)Delegate.Combine(afterGenerateEventHandler2, value);
					afterGenerateEventHandler = Interlocked.CompareExchange(ref afterGenerateHandler, value2, afterGenerateEventHandler2);
				}
				while ((object)afterGenerateEventHandler != afterGenerateEventHandler2);
			}
			remove
			{
				AfterGenerateEventHandler afterGenerateEventHandler = afterGenerateHandler;
				AfterGenerateEventHandler afterGenerateEventHandler2;
				do
				{
					afterGenerateEventHandler2 = afterGenerateEventHandler;
					AfterGenerateEventHandler value2 = (AfterGenerateEventHandler)Delegate.Remove(afterGenerateEventHandler2, value);
					afterGenerateEventHandler = Interlocked.CompareExchange(ref afterGenerateHandler, value2, afterGenerateEventHandler2);
				}
				while ((object)afterGenerateEventHandler != afterGenerateEventHandler2);
			}
		}

		/// <summary>
		/// Only one reminders form is kept open: if one exists it is brought to front and no query
		/// runs.
		/// </summary>
		public static void ShowStatic()
		{
			foreach (System.Windows.Forms.Form openForm in System.Windows.Forms.Application.OpenForms)
			{
				if (openForm is AccountingRemindersForm)
				{
					openForm.BringToFront();
					return;
				}
			}
			// The first query template is adjusted by two string replacements before running. A
			// returned null DataSet ends the method silently.
			string text = StringPool.GetString(1250056).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
			DataSet dataSet = Api.Zselect(Globals.RepDataValue, text);
			if (dataSet == null)
			{
				return;
			}
			int num;
			bool flag;
			// When the first row's flag is true, the user chooses. Answer 3 cancels, answer 2 sets
			// flag, and any other answer leaves it false. When the row's flag is false, flag is
			// false without asking.
			if (Convert.ToBoolean(dataSet.Tables[0].Rows[0][StringPool.GetString(1065455)]))
			{
				num = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(1250486), StringPool.GetString(1250644), StringPool.GetString(1250788)));
				if (num == 3)
				{
					return;
				}
				flag = (num == 2);
			}
			else
			{
				flag = false;
			}
			text = "";
			List<MercatorSqlParam> list = new List<MercatorSqlParam>();
			// With flag false, the date/amount dialog must be confirmed. The query is then swapped
			// for a second template with three parameters: the date, the amount and an integer
			// taken from ParamsMap. A non-empty selection filter is spliced into the template's
			// placeholder.
			if (!flag)
			{
				using (DateAmountDialog dateAmountDialog = new DateAmountDialog())
				{
					if (dateAmountDialog.ShowDialog(Globals.ScreenWindow) != System.Windows.Forms.DialogResult.OK)
					{
						return;
					}
					text = StringPool.GetString(1250928).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
					list.Add(new MercatorSqlParam(StringPool.GetString(94209), dateAmountDialog.dateInput.Value));
					list.Add(new MercatorSqlParam(StringPool.GetString(1261870), dateAmountDialog.amountInput.Value));
					list.Add(new MercatorSqlParam(StringPool.GetString(1261889), Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(1261904)])));
					string text2 = Globals.MainInstance.SigSelectFilter(StringPool.GetString(26582));
					if (text2 != "")
					{
						text = text.Replace(StringPool.GetString(1261925), StringPool.GetString(1261968) + text2 + StringPool.GetString(16911));
					}
				}
			}
			// This suffix is appended in both branches, so the final SQL always ends with it
			// before the optional edits below.
			text += StringPool.GetString(1262023);
			if (Globals.ParamsMap[StringPool.GetString(1264245)] == StringPool.GetString(1878))
			{
				text = text.Replace(StringPool.GetString(1264266), StringPool.GetString(1264325));
			}
			if (ParamRemindersForm.selnoraEnabled)
			{
				text += StringPool.GetString(1264400);
			}
			// From here on, every exit (null result, relation failure, normal end) calls WaitClear
			// so the wait window is not left showing.
			WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
			dataSet = Api.Zselect(Globals.RepDataValue, text, list);
			if (dataSet == null)
			{
				WaitStatic.WaitClear();
				return;
			}
			Api.TrimEndDataSet(dataSet, false, true);
			// The added boolean column records which rows held -1 in the source column, and that
			// value is then reset to 0. For example, a row with -1 becomes 0 and true, while a row
			// with 5 stays 5 and gets false.
			dataSet.Tables[1].Columns.Add(StringPool.GetString(1245457), typeof(bool));
			foreach (DataRow row in dataSet.Tables[1].Rows)
			{
				if (Convert.ToInt32(row[StringPool.GetString(1244986)]) == -1)
				{
					row[StringPool.GetString(1244986)] = 0;
					row[StringPool.GetString(1245457)] = true;
				}
				else
				{
					row[StringPool.GetString(1245457)] = false;
				}
			}
			if (dataSet.Tables[0].Columns.Contains(StringPool.GetString(138305)))
			{
				dataSet.Tables[0].Columns.Remove(StringPool.GetString(138305));
			}
			if (dataSet.Tables[2].Columns.Contains(StringPool.GetString(138305)))
			{
				dataSet.Tables[2].Columns.Remove(StringPool.GetString(138305));
			}
			dataSet.DataSetName = StringPool.GetString(1264846);
			dataSet.Tables[0].TableName = StringPool.GetString(1264869);
			dataSet.Tables[1].TableName = StringPool.GetString(1264902);
			dataSet.Tables[2].TableName = StringPool.GetString(1264935);
			// Every row of the first table receives the same value from ParamsMap.
			foreach (DataRow row2 in dataSet.Tables[0].Rows)
			{
				row2[StringPool.GetString(360879)] = Globals.ParamsMap[StringPool.GetString(182119)];
			}
			// The first table gets a primary key on the shared column, and a relation links it to
			// the second table. Adding the relation also enforces that each child value matches a
			// parent key, so a child row without a parent throws here. That error is reported
			// together with any inner message, and the form is not opened.
			try
			{
				dataSet.Tables[0].Columns[StringPool.GetString(83528)].AllowDBNull = false;
				dataSet.Tables[0].PrimaryKey = new DataColumn[1]
				{
					dataSet.Tables[0].Columns[StringPool.GetString(83528)]
				};
				dataSet.Tables[1].Columns[StringPool.GetString(83528)].AllowDBNull = false;
				DataRelation relation = new DataRelation(StringPool.GetString(1071817), dataSet.Tables[0].Columns[StringPool.GetString(83528)], dataSet.Tables[1].Columns[StringPool.GetString(83528)]);
				dataSet.Relations.Add(relation);
			}
			catch (Exception ex)
			{
				Dialogs.Stop(StringPool.GetString(1071860) + ex.Message + ((ex.InnerException != null) ? (StringPool.GetString(5503) + ex.InnerException.Message) : ""));
				WaitStatic.WaitClear();
				return;
			}
			// AcceptChanges commits the edits made above as the rows' original state, so later
			// row-state changes reflect only what happens in the form.
			dataSet.AcceptChanges();
			// The form is built before the wait window is cleared and is then shown owned by
			// Globals.ScreenWindow.
			AccountingRemindersForm accountingRemindersForm2 = new AccountingRemindersForm(dataSet);
			WaitStatic.WaitClear();
			accountingRemindersForm2.Show(Globals.ScreenWindow);
		}

		/// <summary>
		/// components is released only on explicit disposal, not from a finalizer path; base
		/// disposal always runs.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
