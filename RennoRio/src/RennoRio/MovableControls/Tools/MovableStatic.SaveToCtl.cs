/*
 * Saves the layout of a form built from movable controls to the database, and numbers the tab
 * order of those controls. SaveToCtl asks the user to confirm, then opens a transaction on the
 * shared connection and keeps it in the static Transaction field. Inside it, it writes a module
 * statement, one statement per tab, an optional tab-strip font statement, and then lets each
 * movable control parameter save itself, committing only if every step succeeded.
 * DoSqlCommandSaveToCtl builds a statement from a command's parameter names and runs it under that
 * Transaction, numbering rows with the static Recno that SaveToCtl resets. GenerateTabIndex
 * numbers controls separately inside each container, recursing into nested ones.
 */
using System;
using System.Data;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Tools
{
	/// <summary>
	/// Provides some useful procedures for movable controls
	/// </summary>                            
	static partial class MovableStatic
	{
		#region Save to database

		/// <summary>
		/// Save the parameters in the database (it's: the button "SAVE" has been clicked)
		/// </summary>
		/// <returns>true if the parameters were saved, otherwise false</returns>
		internal static bool SaveToCtl()
		{
			// Declining the prompt returns true without opening a transaction or writing anything,
			// so the result looks the same as a successful save.
			if(!Dialogs.AnswerYesNo(MercatorApi.Api.Iif_langue(Globals.Langue, 9)))
				return true;

			// Kept in a static field so DoSqlCommandSaveToCtl can attach its commands to this same
			// transaction while the save is running.
			Transaction = dbConn.Connection.BeginTransaction();
			// Stays true only while every statement succeeds. Commit depends on it.
			bool allSaved = true;

			// Resets the shared row counter that DoSqlCommandSaveToCtl increments before each
			// statement, so numbering starts again at 1 for every save.
			Recno = 0;
			// The first statement combines a pooled SQL string with the device status fragment,
			// and gets the module code plus its 6-character short form.
			string SQL = StringTable.StringPool.GetString(960274) + _Divers.GetDeviceStatus("", true);
			using(SqlCommand cmd = new SqlCommand(SQL, dbConn.Connection, Transaction))
			{
				cmd.Parameters.AddWithValue("@p_module", Form.Smodule).SqlDbType = SqlDbType.Char;
				cmd.Parameters.AddWithValue("@p_smodule", ShortModuleForAssemblies(Form.Smodule)).SqlDbType = SqlDbType.Char;
				if(!MercatorApi.Api.SqlExec(cmd))
					allSaved = false;
					
				// A local 1-based position for each tab in strip order, separate from the static
				// Recno.
				int recno = 1;
				foreach(DevComponents.DotNetBar.TabItem tab in Form.TabStrip.Tabs)
				{
					Interfaces.IMovableTabItem mtab = (Interfaces.IMovableTabItem)tab;

					SQL = StringTable.StringPool.GetString(1853919);
					// The tab statement is rewritten only when a device id is set and differs from
					// the pooled value. The second replacement inserts the device id followed by a
					// closing bracket.
					if(!string.IsNullOrEmpty(idDevice))
						if(idDevice != StringTable.StringPool.GetString(1836122))
							SQL = SQL.Replace(StringTable.StringPool.GetString(1854615), StringTable.StringPool.GetString(1854628)).Replace(StringTable.StringPool.GetString(1854661), StringTable.StringPool.GetString(1854676) + idDevice + "]");
					// One command object is reused for every tab, so its parameters are cleared
					// before each tab's values are added.
					cmd.Parameters.Clear();
					cmd.CommandText = SQL;
					cmd.Parameters.AddWithValue("@p_module", Form.Smodule).SqlDbType = SqlDbType.Char;
					// Drops the first 8 characters of the tab name; a 12-character name keeps its
					// last 4. Names shorter than 8 characters throw here. The same value is also
					// sent as @p_ident.
					cmd.Parameters.AddWithValue("@p_qongl", mtab.Name.Substring(8, mtab.Name.Length - 8)).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@p_ident", mtab.Name.Substring(8, mtab.Name.Length - 8)).SqlDbType = SqlDbType.Char;
					SqlParameter width = cmd.Parameters.AddWithValue("@p_width", tab.AttachedControl.Size.Width);
					SqlParameter height = cmd.Parameters.AddWithValue("@p_height", tab.AttachedControl.Size.Height);
					// Null texts become empty strings and are then cut to the column lengths held
					// in the Ctl*Length fields.
					cmd.Parameters.AddWithValue("@p_textf", MercatorApi.Api.Truncate(MercatorApi.Api.IsNull(mtab.TextF, ""), CtlTextFLength)).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@p_textn", MercatorApi.Api.Truncate(MercatorApi.Api.IsNull(mtab.TextN, ""), CtlTextNLength)).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@p_texte", MercatorApi.Api.Truncate(MercatorApi.Api.IsNull(mtab.TextE, ""), CtlTextELength)).SqlDbType = SqlDbType.Char;
					cmd.Parameters.AddWithValue("@p_textd", MercatorApi.Api.Truncate(MercatorApi.Api.IsNull(mtab.TextD, ""), CtlTextDLength)).SqlDbType = SqlDbType.Char;
					SqlParameter niveau = cmd.Parameters.AddWithValue("@p_niveau", mtab.Niveau);
					cmd.Parameters.AddWithValue("@p_dept", mtab.Dept).SqlDbType = SqlDbType.Char;
					// Boolean flags are stored as the strings "1" and "0".
					cmd.Parameters.AddWithValue("@p_isaccount", mtab.RequireAccounting ? "1" : "0");
					SqlParameter isgescom = cmd.Parameters.AddWithValue("@p_isgescom", mtab.RequireGescom ? "1" : "0");
					SqlParameter color = cmd.Parameters.AddWithValue("@p_color", mtab.PredefinedColor.ToString());
					SqlParameter pTabColor = cmd.Parameters.AddWithValue("@p_pagecolortab", mtab.PageColoredAsTab);
					// For versions below 870 the scroll, padding and flow-direction columns get
					// fixed defaults instead of the tab's real values.
					if(Globals.MercatorVersion < 870)
					{
						SqlParameter autoscroll = cmd.Parameters.AddWithValue("@p_autoscroll", false);
						cmd.Parameters.AddWithValue("@p_padding", "").SqlDbType = SqlDbType.Char;
						cmd.Parameters.AddWithValue("@p_flowdirection", "").SqlDbType = SqlDbType.Char;
					}
					else
					{
						SqlParameter autoscroll = cmd.Parameters.AddWithValue("@p_autoscroll", mtab.AutoScroll);
						cmd.Parameters.AddWithValue("@p_padding", MercatorConverter.StringConverter.FromPadding(mtab.Padding)).SqlDbType = SqlDbType.Char;
						// LeftToRight is stored as an empty string; any other direction is stored
						// by its enum name.
						cmd.Parameters.AddWithValue("@p_flowdirection", mtab.FlowDirection == FlowDirection.LeftToRight ? "" : mtab.FlowDirection.ToString()).SqlDbType = SqlDbType.Char;
					}
					SqlParameter pRecno = cmd.Parameters.AddWithValue("@p_recno", recno);
					recno++;
					// A failing tab only clears allSaved. The loop goes on, so the remaining tabs
					// are still attempted.
					if(!MercatorApi.Api.SqlExec(cmd))
						allSaved = false;
				}
				// Font settings are written only from version 820 on, and only when at least one
				// font differs from its pooled default string.
				if(Globals.VersionNumber >= 820)
					if(MercatorConverter.StringConverter.FromFont(Form.TabStrip.Font) != StringTable.StringPool.GetString(1854727) || MercatorConverter.StringConverter.FromFont(Form.TabStrip.SelectedTabFont) != StringTable.StringPool.GetString(1854784))
					{
						cmd.Parameters.Clear();
						cmd.CommandText = StringTable.StringPool.GetString(1854865);
						cmd.Parameters.AddWithValue("@p_module", Form.Smodule).SqlDbType = SqlDbType.Char;
						// Unlike the tab statements, the identifier here comes from Api.Ident()
						// and not from a tab name.
						cmd.Parameters.AddWithValue("@p_qongl", MercatorApi.Api.Ident()).SqlDbType = SqlDbType.Char;
						// Each font is sent only if it differs from its default; otherwise an
						// empty string is stored for it.
						if(MercatorConverter.StringConverter.FromFont(Form.TabStrip.Font) != StringTable.StringPool.GetString(1854727))
						{
							cmd.Parameters.AddWithValue("@p_tabstripfont", MercatorConverter.StringConverter.FromFont(Form.TabStrip.Font)).SqlDbType = SqlDbType.Char;
						}
						else
						{
							cmd.Parameters.AddWithValue("@p_tabstripfont", "").SqlDbType = SqlDbType.Char;
						}

						if(MercatorConverter.StringConverter.FromFont(Form.TabStrip.SelectedTabFont) != StringTable.StringPool.GetString(1854784))
						{
							cmd.Parameters.AddWithValue("@p_tabstripsfont", MercatorConverter.StringConverter.FromFont(Form.TabStrip.SelectedTabFont)).SqlDbType = SqlDbType.Char;
						}
						else
						{
							cmd.Parameters.AddWithValue("@p_tabstripsfont", "").SqlDbType = SqlDbType.Char;
						}

						if(!MercatorApi.Api.SqlExec(cmd))
							allSaved = false;
					}
			}
			#region save TabPages
			// Walks only two levels: the direct children of each container on the form, and the
			// children of containers nested one level inside them. Each control is saved under its
			// parent's name.
			foreach(Control ctrl1 in Form.Controls)
			if(ctrl1 is Interfaces.IContainerForMovableControls)
			{
				foreach(Control ctrl2 in ctrl1.Controls)
				{
					if(ctrl2 is Interfaces.IMovableControlParam)
					{
						Interfaces.IMovableControlParam param1 = (Interfaces.IMovableControlParam)ctrl2;
						// Because && short-circuits, once anything has failed the remaining
						// controls' SaveToCtl is no longer called.
						allSaved = allSaved && param1.SaveToCtl(Form.Smodule, ctrl2.Parent.Name);
					}
					if(ctrl2 is Interfaces.IContainerForMovableControls)
						foreach(Control ctrl3 in ctrl2.Controls)
						{
							if(ctrl3 is Interfaces.IMovableControlParam)
							{
								Interfaces.IMovableControlParam param2 = (Interfaces.IMovableControlParam)ctrl3;
								allSaved = allSaved && param2.SaveToCtl(Form.Smodule, ctrl3.Parent.Name);
							}
						}
				}
			}
			#endregion
			if(allSaved)
			{
				Transaction.Commit();
				// After a commit the cached device check is reset to a default pair (null key,
				// false).
				_Divers.lastDeviceCheck = new KeyValuePair<string, bool>();
			}
			else
			{
				MercatorApi.Api.SafeRollback(Transaction);
			}
			// Cleared after commit or rollback so the static field never holds a finished
			// transaction.
			Transaction.Dispose();
			Transaction = null;
			// This runs whatever the outcome of the save. It refreshes the first open
			// ParamSequencesForm whose current code equals the billing module without its first
			// character; for module "XABC" that is "ABC".
			if(Form is Forms.Billing.BillingForm)
			{
				Forms.Billing.BillingForm billingForm = (Forms.Billing.BillingForm)Form;
				Forms.Param.ParamSequencesForm psf = null;
				List<Form> psfForms = _Divers.OpenFormsByType(typeof(Forms.Param.ParamSequencesForm));
				foreach(Form f in psfForms)
				{
					Forms.Param.ParamSequencesForm temp = (Forms.Param.ParamSequencesForm)f;
					if(temp.GetCurrentCode() == billingForm.Smodule.Substring(1))
					{
						psf = temp;
						break;
					}
				}
				if(psf != null)
				{
					psf.RefreshRowState();
				}
			}
			return allSaved;
		}

		/// <summary>
		/// Individual save to CTL
		/// </summary>
		/// <param name="cmd">SqlCommand containing parameters to be saved in the database</param>
		/// <returns>true if the parameters were saved, otherwise false</returns>
		internal static bool DoSqlCommandSaveToCtl(SqlCommand cmd)
		{
			// Added before the lists are built, so the loops below see this parameter as well.
			if(InsertInCtlTmp)
			{
				SqlParameter forceSearch = cmd.Parameters.AddWithValue("@pForceSearch", true);
			}
			// Incremented before use, so the first call after SaveToCtl resets it writes row
			// number 1.
			Recno ++;
			string sql = StringTable.StringPool.GetString(1433524);
			// Builds the column list: each parameter name without its leading '@' goes in
			// brackets, followed by a pooled suffix. Three pooled names are skipped here and in
			// the value list, which keeps the two lists aligned.
			foreach(SqlParameter param in cmd.Parameters)
			{
                if (param.ParameterName == StringTable.StringPool.GetString(1434066))
                {
                    continue;
                }
                else if (param.ParameterName == StringTable.StringPool.GetString(1434055))
                {
                    continue;
                }
                else if (param.ParameterName == StringTable.StringPool.GetString(1785110))
                {
                    continue;
                }
                else
                {
                    sql += ", [" + param.ParameterName.Substring(1, param.ParameterName.Length - 1) + StringTable.StringPool.GetString(1855088);
                    if (param.ParameterName.ToLower() == StringTable.StringPool.GetString(1785208))
                        sql += StringTable.StringPool.GetString(1855093);
                }
            }
			// A device column is added only for non-temporary writes when a device id is set.
			if(!InsertInCtlTmp)
			{
				if(!string.IsNullOrEmpty(idDevice))
					sql += StringTable.StringPool.GetString(1855110);
			}
			sql += StringTable.StringPool.GetString(1855131);
			// Builds the value list in the same order, referencing each parameter by name. The one
			// parameter that matches a pooled name gets an extra formatted value that depends on
			// the form type.
			foreach(SqlParameter param in cmd.Parameters)
			{
                if (param.ParameterName == StringTable.StringPool.GetString(1434066))
                {
                    continue;
                }
                else if (param.ParameterName == StringTable.StringPool.GetString(1434055))
                {
                    continue;
                }
                else if (param.ParameterName == StringTable.StringPool.GetString(1785110))
                {
                    continue;
                }
                else
                {
                    sql += param.ParameterName + ", ";
                    if (param.ParameterName.ToLower() == StringTable.StringPool.GetString(1785208))
                        if (Form is Forms.Booking.BookingForm) // BOOKING FORM
                            sql += string.Format(StringTable.StringPool.GetString(1855168), StringTable.StringPool.GetString(26596));
                        else if (Form is Forms.Transfer.TransferForm || Form is Forms.Inventory.InventoryForm) // TRANSFER FORM
                            sql += string.Format(StringTable.StringPool.GetString(1855168), StringTable.StringPool.GetString(267708));
                        else if (Form is Forms.Billing.BillingForm) // BILLING FORM
                            sql += string.Format(StringTable.StringPool.GetString(1855168), StringTable.StringPool.GetString(122198) + Form.Smodule.Substring(0, 1));
                        else if (Form is Forms.Action.ActionForm) // ACTION FORM
                            sql += string.Format(StringTable.StringPool.GetString(1855168), StringTable.StringPool.GetString(114682));
                        else // OTHER FORM
                            sql += string.Format(StringTable.StringPool.GetString(1855168), Form.Smodule);
                }
            }
			if(!InsertInCtlTmp)
			{
				// The device value is a fixed pooled fragment when the id equals the pooled value,
				// and is formatted with the id for any other non-empty id.
				if(idDevice == StringTable.StringPool.GetString(1836122))
					sql += StringTable.StringPool.GetString(1855231);
				else if(!string.IsNullOrEmpty(idDevice))
					sql += string.Format(StringTable.StringPool.GetString(1855242), idDevice);
			}
			// Non-temporary writes expect the command to carry an @p_ident parameter; temporary
			// writes embed Api.Ident() between pooled delimiters.
			if(!InsertInCtlTmp)
				sql += "@p_ident";
			else
				sql += StringTable.StringPool.GetString(716892) + MercatorApi.Api.Ident() + StringTable.StringPool.GetString(716892);
			// The row number is written as a literal, not as a parameter.
			sql += ", " + Recno.ToString() + StringTable.StringPool.GetString(16911);
			// The extra fragment is appended only for non-temporary writes whose command carries
			// all three skipped parameters plus @p_tabstripsfont.
			if(!InsertInCtlTmp)
				if(cmd.Parameters.Contains(StringTable.StringPool.GetString(1434066)))
					if(cmd.Parameters.Contains(StringTable.StringPool.GetString(1434055)))
						if(cmd.Parameters.Contains(StringTable.StringPool.GetString(1785110)))
							if(cmd.Parameters.Contains("@p_tabstripsfont"))
								sql += StringTable.StringPool.GetString(1855255);
			cmd.CommandText = sql;
			// Rebinds the command to the shared connection and the transaction opened by
			// SaveToCtl.
			cmd.Connection = dbConn.Connection;
			cmd.Transaction = Transaction;
			if(!MercatorApi.Api.SqlExec(cmd))
				return false;

			return true;
		}

		/// <summary>
		/// Get the short module (6 chars)
		/// </summary>
		/// <returns>Returns the short module for garbages</returns>
		internal static string ShortModuleForAssemblies(string moduleWithoutDot)
		{
			// Codes with the pooled prefix keep their last 6 characters. Others are trimmed and
			// padded to 6, so "AB " becomes "AB" plus four spaces; codes longer than 6 are not
			// shortened.
			if(moduleWithoutDot.StartsWith(StringTable.StringPool.GetString(1855439)))
				return MercatorApi.Api.Right(moduleWithoutDot, 6);
			else
				return moduleWithoutDot.TrimEnd().PadRight(6);
		}
		#endregion

		#region Tab Index

		/// <summary>
		/// Generate tabindex of all controls in container
		/// </summary>
		/// <param name="container">The container for which tabIndexes should be generated</param>
		internal static void GenerateTabIndex(Interfaces.IContainerForMovableControls container)
		{
			// Line parameters are skipped, and so are not recursed into. A control that is both a
			// parameter and a container is numbered here and also gets its own numbering inside.
			List<ControlParamForTabIndex> paramList = new List<ControlParamForTabIndex>();
			foreach(Control ctrl in container.Controls)
			{   //  skip line params; they doesn't have tab index...
				if(ctrl is MovableLineParam)
					continue;
                if (ctrl is Interfaces.IMovableControlParam)
					paramList.Add(new ControlParamForTabIndex((Interfaces.IMovableControlParam)ctrl));
                if (ctrl is Interfaces.IContainerForMovableControls)
                    GenerateTabIndex((Interfaces.IContainerForMovableControls)ctrl);
            }
            // Comparing c2 to c1 sorts in the reverse of ControlParamForTabIndex's own ordering.
            paramList.Sort(delegate(ControlParamForTabIndex c1, ControlParamForTabIndex c2)
            {
                return c2.CompareTo(c1);
            }
            );

			// Indexes run from 1 to n within this container only. For three parameters MaxTabIndex
			// becomes 4, and for an empty container it becomes 1.
			int i = 1;
			foreach(ControlParamForTabIndex c in paramList)
			{
				c.MovableControlParam.TabIndex = i;
				i++;
			}
			container.MaxTabIndex = i;
		}
		#endregion
	}
}
