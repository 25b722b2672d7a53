/*
 * Reads column metadata for the actions table and view and for the action template table in one
 * batch. It turns that metadata into a descriptor dictionary keyed by column name, plus two SQL
 * select-list fragments that join every column into one '~'-separated string. The constructor also
 * builds selectFromClause from two single-row results and sets up a disabled one-minute WinForms
 * timer whose ticks are forwarded to the main instance. EnableTimer gates that timer, and Dispose
 * stops and releases it, after which EnableTimer does nothing.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.Engine.Crm
{
	public partial class Crm : IDisposable
	{
		#region Private fields ####################################################

		/// <summary>
		/// Keyed by the trimmed, upper-cased column name; stays null when the metadata query
		/// returns no DataSet.
		/// </summary>
		private Dictionary<string, Tools.FieldDescriptor> _FieldListActions;
		/// <summary>
		/// Select-list fragment over alias ja, with one term per action column, built in the
		/// constructor.
		/// </summary>
		private string _FieldsListActionsForSelectRtrim;
		private string _FieldsListActTemplForSelectRtrim;
		/// <summary>
		/// Set only when at least one action column was found; otherwise it stays null.
		/// </summary>
		internal string selectFromClause;
		/// <summary>
		/// Dispose sets this to null, and EnableTimer checks for that before touching it.
		/// </summary>
		internal System.Windows.Forms.Timer refreshTimer;

		#endregion Private fields -----------------------------------------------

		#region Constructors #####################################################

		public Crm()
		{
			string sql = @"
SELECT c.[name]
      ,c.length
	  ,c.xtype
	  ,c.collation
FROM

dbo.syscolumns c
JOIN dbo.sysobjects o ON c.id =o.id

Where
(1=1)
AND o.[name] in ('pimActionsCreated','msf_v_pim_Actions') /* table and view */
/* AND o.xtype='s' do not specify object type; views can be used */
AND o.uid=1 /* owner DBO */
AND LEFT(c.[name],1) NOT IN ('$') /* not virtual */
AND c.[name] NOT IN ('ComputerName_','InstallId_','DateModified_') /* specific */

ORDER BY c.colid ASC

SELECT
SUBSTRING(db_name(),5,20) AS dbname
FROM Public.C460300038

SELECT
[Description] AS OpenId1
FROM Public.C460300038

SELECT c.[name]
	  ,c.xtype
FROM dbo.syscolumns c
JOIN dbo.sysobjects o ON c.id =o.id
Where o.[name]='ACTTEMPL' AND o.uid=1 AND LEFT(c.[name],1) NOT IN ('$') AND c.[name] NOT IN ('ComputerName_','InstallId_','DateModified_')
ORDER BY c.colid ASC
";
			// Result sets come back in batch order: 0 column list, 1 and 2 single-row values used
			// for selectFromClause, 3 the template column list. When the call returns null the
			// dictionary and both fragments stay null.
			DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, sql);
			if (ds != null)
			{
				this._FieldListActions = new Dictionary<string, Tools.FieldDescriptor>();
				StringBuilder sb = new StringBuilder();
				// Rows arrive in colid order, so the fragment keeps the column order. A name that
				// appears twice after trimming and upper-casing, for example in both the table and
				// the view, makes Add throw and the constructor fail.
				foreach (DataRow row in ds.Tables[0].Rows /* pimActions */)
				{
					string fieldName = row["name"].ToString().Trim().ToUpper();
					int xtype = Convert.ToInt32(row["xtype"]);
					this._FieldListActions.Add(fieldName, new Tools.FieldDescriptor(
						Convert.ToInt32(row["length"]),
						xtype,
						row["name"].ToString().Trim(),
						row["collation"].ToString().Trim()
						));
					// Xtype 175 maps to CHAR in FieldDescriptor.SqlType, so its padding is trimmed
					// and null becomes ''. Every other type is cast to varchar(max) with null as
					// -1, so each term yields text for the '+' chain.
					if (xtype == 175)
					{
						sb.AppendFormat(" RTRIM(Isnull(ja.[{0}],''))+'~'+", fieldName);
					}
					else
					{
						sb.AppendFormat(" Convert(varchar(max),Isnull(ja.[{0}],-1))+'~'+", fieldName);
					}
				}
				StringBuilder sb2 = new StringBuilder();
				if (sb.Length > 0)
				{
					// Drops the trailing '+'. With columns NAME (CHAR) and ID (INT) the result is
					// " RTRIM(Isnull(ja.[NAME],''))+'~'+
					// Convert(varchar(max),Isnull(ja.[ID],-1))+'~'".
					sb.Length -= 1;
					// Reads the first row of result sets 2 and 1, so both must hold a row. The
					// dbname value is db_name() from its fifth character on, so "ABCDXYZ" gives
					// "XYZ".
					this.selectFromClause = "c" + ds.Tables[2].Rows[0]["OpenId1"].ToString() + StringTable.StringPool.GetString(276630) + ds.Tables[1].Rows[0]["dbname"].ToString() + "0001";
				}
				else
				{
					// This placeholder keeps the fragment a valid select-list item when no columns
					// were found.
					sb.Append(" Convert(int,1) ");
				}
				this._FieldsListActionsForSelectRtrim = sb.ToString();
				// Template columns come from table index 3, the fourth result set of the batch.
				foreach (DataRow row in ds.Tables[3].Rows /* pimActionTemplates */)
				{
					string fieldName = row["name"].ToString().Trim().ToUpper();
					int xtype = Convert.ToInt32(row["xtype"]);
					if (xtype == 175)
					{
						sb2.AppendFormat(" RTRIM(Isnull(jat.[{0}],''))+'~'+", fieldName);
					}
					else
					{
						sb2.AppendFormat(" Convert(varchar(max),Isnull(jat.[{0}],-1))+'~'+", fieldName);
					}
				}
				if (sb2.Length > 0)
				{
					sb2.Length -= 1;
				}
				else
				{
					// Same placeholder rule as for the actions fragment, with a different
					// constant.
					sb2.Append(" Convert(int,2) ");
				}
				this._FieldsListActTemplForSelectRtrim = sb2.ToString();
			}
			// The timer is created even when the metadata query failed; it starts disabled and
			// only EnableTimer switches it on.
			this.refreshTimer = new System.Windows.Forms.Timer();
			this.refreshTimer.Enabled = false;
			this.refreshTimer.Interval = 60000; // 60 seconds = 1 minute by default
			this.refreshTimer.Tick += new System.EventHandler(this.TimerActionsCreated_Tick);
		}

		#endregion Constructors --------------------------------------------------

		#region Properties   #####################################################

		public Dictionary<string, Tools.FieldDescriptor> FieldListActions
		{
			get { return this._FieldListActions; }
		}

		public string FieldsListActionsForSelectRtrim
		{
			get { return this._FieldsListActionsForSelectRtrim; }
		}
		public string FieldsListActTemplForSelectRtrim
		{
			get { return this._FieldsListActTemplForSelectRtrim; }
		}

		#endregion Properties ----------------------------------------------------

		#region Methods      #####################################################

		public void EnableTimer(bool enabled)
		{
			if (this.refreshTimer != null) // Not Disposed
			{
				// The timer runs only when the caller asks for it and the module check passes;
				// passing false always stops it.
				this.refreshTimer.Enabled = enabled && _Divers.IsModuleSelnora("006300000716");
			}
		}

		private void TimerActionsCreated_Tick(object _sender, EventArgs _e)
		{
			// A WinForms timer raises Tick on the UI thread, so this call runs there with the
			// global repository, main form and user id values.
			Globals.MainInstance.PimTimerTick(Globals.RepDataValue, Globals.StarterMainFormInstance, Globals.UserIdValue);
		}

		#endregion Methods -------------------------------------------------------

		#region IDisposable Members ###############################################

		public void Dispose()
		{
			if (this.refreshTimer != null)
			{
				this.refreshTimer.Enabled = false;
				// A new delegate for the same method and instance compares equal, so this removes
				// the handler added in the constructor.
				this.refreshTimer.Tick -= new System.EventHandler(TimerActionsCreated_Tick);
				this.refreshTimer.Dispose();
				// Setting this to null makes a second Dispose call, and any later EnableTimer
				// call, do nothing.
				this.refreshTimer = null;
			}
		}

		#endregion IDisposable Members ------------------------------------------
	}
}
