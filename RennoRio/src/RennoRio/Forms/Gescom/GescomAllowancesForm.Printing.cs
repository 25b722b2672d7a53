/*
 * Loads the allowance data for sales or purchases, opens or reuses the matching
 * GescomAllowancesForm, and supplies that form's report data. ShowStatic first brings forward an
 * already open form of the same type (and the same id_pied when one is given). Otherwise it checks
 * that opening is allowed, builds and runs one SQL batch inside a transaction, and reshapes the
 * returned tables before passing them to the constructor. DataSourceForReport then copies the grid
 * table and fills extra text columns from the ChangeSet lookup tables and ComboItems. PrintPrev
 * hands the form to the shared reporting code, which reads these properties.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Data;
using System.Data.SqlClient;
using System.Data.SqlTypes;
using System.Text;
using System.Xml.Serialization;
using Dialogs2;
using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine;
using static RennoRio.Engine.Gescom.Billing;
using RennoRio.GridPro;
using RennoRio.Interfaces;
using RennoRio.Reporting;
using MercatorApi;

namespace RennoRio.Forms.Gescom
{
	public partial class GescomAllowancesForm : BaseForm, IPrintableForm, IStandardPrintableForm
	{
		public DataSet DataSourceForReport
		{
			get
			{
				// Works on a copy of Dt, so the added description columns and values never reach
				// the grid's own table.
				DataSet metseries = new DataSet();
				DataTable table = Dt.Copy();
				
				metseries.Tables.Add(table);
				// Purchase adds two description columns and Sale adds one, so the report's column
				// set differs by vaType.
				table.Columns.Add(StringPool.GetString(866358), typeof(string));
				if (vaType == TypeVAEnum.Purchase)
				{
					table.Columns.Add(StringPool.GetString(866373), typeof(string));
					table.Columns.Add(StringPool.GetString(866396), typeof(string));
				}
				else
				{
					table.Columns.Add(StringPool.GetString(866415), typeof(string));
				}
				table.Columns.Add(StringPool.GetString(866438), typeof(string));
				table.Columns.Add(StringPool.GetString(60248), typeof(string));
				
				foreach (DataRow row in table.Rows)
				{
					// An empty key skips the lookup and leaves the description null. Only the
					// first matching row of each lookup table is used.
					if (row[StringPool.GetString(860366)].ToString() != "")
					{
						DataRow[] placeRows =
							ChangeSet.Tables[1].Select(
								string.Format(
									StringPool.GetString(72234),
									Api.UnquoteSql(row[StringPool.GetString(860366)].ToString())
								)
							);
						if (placeRows.Length > 0)
						{
							row[StringPool.GetString(866358)] = placeRows[0][StringPool.GetString(23616)];
						}
					}
					
					if (vaType == TypeVAEnum.Purchase)
					{
						if (row[StringPool.GetString(861264)].ToString() != "")
						{
							DataRow[] productRows =
								ChangeSet.Tables[3].Select(
									string.Format(
										StringPool.GetString(72234),
										Api.UnquoteSql(row[StringPool.GetString(861264)].ToString())
									)
								);
							if (productRows.Length > 0)
							{
								row[StringPool.GetString(866373)] = productRows[0][StringPool.GetString(23616)];
							}
						}
						
						// Zero marks a row with no detail to resolve. This lookup is filtered on
						// the raw value rather than an unquoted string key.
						if (Convert.ToInt32(row[StringPool.GetString(139225)]) != 0)
						{
							DataRow[] detailRows =
								ChangeSet.Tables[5].Select(
									string.Format(
										StringPool.GetString(866463),
										row[StringPool.GetString(139225)]
									)
								);
							if (detailRows.Length > 0)
							{
								row[StringPool.GetString(866396)] = detailRows[0][StringPool.GetString(17453)];
							}
						}
					}
					else
					{
						// Sale resolves this key against ChangeSet.Tables[3], the same table
						// Purchase uses for its other key, under a different key column.
						if (row[StringPool.GetString(861354)].ToString() != "")
						{
							DataRow[] groupRows =
								ChangeSet.Tables[3].Select(
									string.Format(
										StringPool.GetString(72234),
										Api.UnquoteSql(row[StringPool.GetString(861354)].ToString())
									)
								);
							if (groupRows.Length > 0)
							{
								row[StringPool.GetString(866415)] = groupRows[0][StringPool.GetString(23616)];
							}
						}
					}
					
					if (row[StringPool.GetString(1892)].ToString() != "")
					{
						DataRow[] stateRows =
							ChangeSet.Tables[4].Select(
								string.Format(
									StringPool.GetString(72234),
									Api.UnquoteSql(row[StringPool.GetString(1892)].ToString())
								)
							);
						if (stateRows.Length > 0)
						{
							row[StringPool.GetString(60248)] = stateRows[0][StringPool.GetString(17453)];
						}
					}
					
					if (row[StringPool.GetString(171147)].ToString() != "")
					{
						// Scans ComboItems in order and stops at the first Id that equals the key.
						// An unmatched key leaves the description empty.
						string comboId = row[StringPool.GetString(171147)].ToString();
						
						foreach (TorlevikComboItem comboItem in ComboItems)
						{
							if (comboItem.Id == comboId)
							{
								row[StringPool.GetString(866438)] = comboItem.Description;
								break;
							}
						}
					}
				}
				
				return metseries;
			}
		}

		public Dictionary<string, object> ParametersForReport
		{
			get
			{
				// Gives the report the window caption and the type name, for example "Purchase"
				// when vaType is TypeVAEnum.Purchase.
				Dictionary<string, object> parameters = new Dictionary<string, object>
				{
					{StringPool.GetString(866484), Text},
					{StringPool.GetString(866519), vaType.ToString()}
				};
				
				return parameters;
			}
		}

		public StandardPrintableFormEnum StandardPrintableFormType
		{
			get {return StandardPrintableFormEnum.Allowances;}
		}
		
		public void PrintPrev(PrintPrevEnum PrintMode)
		{
			// Called before the report reads DataSourceForReport, so an open grid edit is
			// concluded first.
			grid.EndEditForFlush(annuler);
			ReportingStatic.RunStandardReportFromForm(this, PrintMode);
		}
		
		public static void ShowStatic()
		{
			// Defaults to Sale with no id_pied, which reuses any open Sale allowance form.
			GescomAllowancesForm.ShowStatic(TypeVAEnum.Sale, null);
		}
		
		public static void ShowStatic(TypeVAEnum typeVA, string id_pied)
		{
			// Without id_pied, any open form of the same type is reused. With it, the form's
			// IdPied must also match, so each id_pied gets its own window.
			if (String.IsNullOrEmpty(id_pied)) {
				foreach (Form form in _Divers.OpenFormsByType(typeof(GescomAllowancesForm)))
				{
					if (((GescomAllowancesForm)form).TypeVA == typeVA)
					{
						form.BringToFront();
						return;
					}
				}
			} else {
				foreach (Form form in _Divers.OpenFormsByType(typeof(GescomAllowancesForm)))
				{
					if (((GescomAllowancesForm)form).TypeVA == typeVA && ((GescomAllowancesForm)form).IdPied == id_pied)
					{
						form.BringToFront();
						return;
					}
				}
			}
			
			// Purchase opens only under MFACT or MFD, and even then only with an id_pied. A
			// Purchase call without one returns silently.
			if (typeVA == TypeVAEnum.Purchase && Globals.ApplicationKind != MercatorAppl.MFACT && Globals.ApplicationKind != MercatorAppl.MFD)
			{
				return;
			}
			else if (typeVA == TypeVAEnum.Purchase)
			{
				if (String.IsNullOrEmpty(id_pied))
				{
					return;
				}
			}
			
			// A true value in this user field stops the form from opening, without any message.
			if (Convert.ToBoolean(Globals.CurrentUser[StringPool.GetString(677725)]))
				return;
			
			// The batch is assembled from fixed fragments. The helper key gains a suffix for
			// Purchase, and two fragments switch when SqlMajorVersion is below 9. The user filter
			// is added only when that user field is non-empty.
			string query_sql =
				string.Format(
					StringPool.GetString(866548),
					Globals.Langue, 
					String.IsNullOrEmpty(id_pied) ? "" : StringPool.GetString(866942),
					Globals.HelperInstance
						[StringPool.GetString(691310)
						+ ((typeVA == TypeVAEnum.Purchase) ? StringPool.GetString(12802) : "")]
				)
				+ string.Format(
					StringPool.GetString(866987),
					(Globals.SqlMajorVersion < 9 ? StringPool.GetString(837036) : StringPool.GetString(867185)),
					(Globals.SqlMajorVersion < 9 ? StringPool.GetString(867192) : StringPool.GetString(867185))
				)
				+ StringPool.GetString(867199)
				+ (Globals.CurrentUser[StringPool.GetString(24301)].ToString() != "" ? (StringPool.GetString(873187) + Api.UnquoteSql(Globals.CurrentUser[StringPool.GetString(24301)].ToString()) + StringPool.GetString(873230)) : "")
				+ StringPool.GetString(873239)
				+ (
					(String.IsNullOrEmpty(id_pied)) ? StringPool.GetString(873851)
					: string.Format(StringPool.GetString(873403), typeVA)
				)
				+ StringPool.GetString(873981);
			
			if (typeVA == TypeVAEnum.Purchase)
			{
				// Each Replace works on the result of the previous one, so the order of these five
				// substitutions matters if their texts overlap.
				query_sql =
					query_sql
					.Replace(StringPool.GetString(874098), StringPool.GetString(874201))
					.Replace(StringPool.GetString(874304), StringPool.GetString(874319))
					.Replace(StringPool.GetString(874336), StringPool.GetString(874351))
					.Replace(StringPool.GetString(874366), StringPool.GetString(874385))
					.Replace(StringPool.GetString(874404), StringPool.GetString(874487));
			}
			
			var sqlParams = new List<MercatorSqlParam>();
			sqlParams.Add(
				new MercatorSqlParam(
					StringPool.GetString(26502),
					Globals.SpIdValue
				)
			);
			// With id_pied, the tail is formatted with the type name and id_pied is sent as a
			// Char(10) parameter alongside the SpId parameter.
			if (String.IsNullOrEmpty(id_pied)) {
				query_sql += StringPool.GetString(874558);
			} else {
				query_sql += string.Format(StringPool.GetString(875102), typeVA);
				sqlParams.Add(
					new MercatorSqlParam(
						StringPool.GetString(875930),
						id_pied,
						SqlDbType.Char,
						10
					)
				);
			}
			
			// The customizer rewrites the complete query only after every fragment has been
			// appended.
			if (Globals.MainInstance.Customizer != null && Globals.MainInstance.Customizer is ICustomizers.IStringUpdater) {
				query_sql = ((ICustomizers.IStringUpdater)Globals.MainInstance.Customizer).StringUpdate(query_sql);
			}
			
			DataSet ds = null;
			
			// If the connection has no open Connection, the whole block is skipped and ds stays
			// null, which the check below turns into a return.
			using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true))
				if (connection.Connection != null)
				using (SqlTransaction transaction = connection.Connection.BeginTransaction())
				using (SqlCommand command = new SqlCommand(query_sql, connection.Connection, transaction))
			{
				
				// A null result rolls the transaction back and ends without opening a form.
				// Otherwise the first table is trimmed before the commit.
				ds = Api.Zselect(connection.Connection, command, sqlParams);
				if (ds == null)
				{
					Api.SafeRollback(transaction);
					return;
				}
				
				Api.TrimEndDataTable(ds.Tables[0]);
				Api.SafeCommit(transaction);
			}
			
			if (ds == null)
				return;
			
			bool allowToLoad;
			// The last result table carries only the allow-to-load flag from its first row. It is
			// removed so the remaining tables keep the positions the code below relies on.
			allowToLoad = Convert.ToBoolean(ds.Tables[ds.Tables.Count - 1].Rows[0][StringPool.GetString(693261)]);
			ds.Tables.RemoveAt(ds.Tables.Count - 1);
			
			if (! String.IsNullOrEmpty(id_pied))
			{
				// For a single id_pied, an empty ninth table stops with a localized message.
				// Otherwise that table is renamed for the form.
				if (ds.Tables[8].Rows.Count == 0)
				{
					Dialogs.Stop(Api.Iif_langue(Globals.Langue, 10));
					return;
				}
					ds.Tables[8].TableName = StringPool.GetString(579062);
			}
			
			if (typeVA == TypeVAEnum.Purchase)
			{
				// Purchase needs this column as short. If it arrives with another type, it is
				// renamed, a short column is added, the values are copied row by row, and the
				// renamed column is dropped.
				if (ds.Tables[0].Columns[StringPool.GetString(139225)].DataType != typeof(short))
				{
					ds.Tables[0].Columns[StringPool.GetString(139225)].ColumnName = StringPool.GetString(875947);
					ds.Tables[0].Columns.Add(StringPool.GetString(139225), typeof(short));
					
					foreach (DataRow row in ds.Tables[0].Rows)
					{
						row[StringPool.GetString(139225)] = row[StringPool.GetString(875947)];
					}
					
					ds.Tables[0].Columns.Remove(StringPool.GetString(875947));
				}
			}
			
			if (ds.Tables[0].Columns.Contains(StringPool.GetString(138305))) {
				ds.Tables[0].Columns.Remove(StringPool.GetString(138305));
			}
			
			Api.TrimEndDataSet(ds);
			
			// Clears one column on the rows matching the fixed filter, leaving the other rows as
			// loaded.
			foreach (DataRow row in ds.Tables[0].Select(StringPool.GetString(875980)))
			{
				row[StringPool.GetString(4661)] = DBNull.Value;
			}
			
			// Adds a row of two empty strings to table 4, so the lookup holds an entry for an
			// empty key.
			var emptyRow = ds.Tables[4].Rows.Add("", "");
			
			{
				if (Globals.VersionNumber >= 860)
				{
					// From version 860 on, every row gets a new boolean column initialised to
					// false before the form is built.
					DataColumn flagColumn = ds.Tables[0].Columns.Add(StringPool.GetString(25986), typeof(bool));
					foreach (DataRow row in ds.Tables[0].Rows) {
						row[StringPool.GetString(25986)] = false;
					}
				}
				GescomAllowancesForm allowances = new GescomAllowancesForm(ds, typeVA, id_pied, allowToLoad);
				allowances.Show(Globals.ScreenWindow);
			}
		}
		
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (Components != null)
				{
					Components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
