/*
 * Nested event-argument types and delegates for AccountingRemindersForm: one pairs a header
 * DataRow and attachment path with a settable Cancel flag, the other wraps a SqlCommand with a
 * settable RollBackTransaction flag.
 */
using System;
using System.Windows.Forms;
using System.Data.SqlClient;
using System.Data;
using DevComponents.DotNetBar;

namespace RennoRio.Forms.Accounting
{
	public partial class AccountingRemindersForm : RennoRio._BaseClasses.BaseForm
	{
		public class SendingMailEventArgs:System.EventArgs
		{
			private DataRow drHeader;
			private string attachmentPath;
			/// <summary>
			/// Public field rather than property, so any handler receiving these arguments can set
			/// it; it starts false.
			/// </summary>
			public bool Cancel;

			public SendingMailEventArgs(DataRow dr_header,string attachment)
			{
				this.drHeader=dr_header;
				this.attachmentPath=attachment;
			}
			public DataRow DrHeader { get { return drHeader; } }
			public string Attachment { get { return attachmentPath; } }
		}
		public class AfterGenerateEventArgs:System.EventArgs
		{
			private SqlCommand sqlCommand;
			/// <summary>
			/// Starts false; any handler receiving these arguments can set it.
			/// </summary>
			public bool RollBackTransaction;

			public AfterGenerateEventArgs(SqlCommand cmd)
			{
				this.sqlCommand=cmd;
			}
			/// <summary>
			/// Returns the same SqlCommand reference passed to the constructor, not a copy.
			/// </summary>
			public SqlCommand Cmd { get { return sqlCommand; } }
		}
		public delegate void AfterGenerateEventHandler(object sender,AfterGenerateEventArgs e);
		public delegate void SendingMailEventHandler(object sender,SendingMailEventArgs e);
	}
}
