/*
 * Builds a module's field metadata and SQL fragments from the database when a SigBase is
 * constructed. It creates the module's customizer by reflection and sets isAlternateLetter from
 * parameters. It then assembles one batched query: an optional #VAINSTRUMENT setup, an optional
 * module script, and, under IsMajuroFlag, caption, parameter and field inserts. That batch runs
 * once through Api.Zselect. Table 0 feeds _fieldList, columnList, displayName, description,
 * keyField, fieldsForSelect and insertSql, and STOCK also reads trailing tables into SigStock
 * dictionaries. Afterwards it marks reset values for non-duplicable columns, may run an extra
 * statement, loads column configs, closes a connection it opened itself, and calls the
 * customizer's SigCreated hook last.
 */
namespace RennoRio.Sig
{
	using MercatorApi;
	using RennoRio.ICustomizers;
	using RennoRio.Sig.Tools;
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.IO;
	using System.Text;

	public abstract partial class SigBase
	{
		internal string ExtraClause = "";
		private string Prefix = "";

		/// <summary>
		/// oConn may be null, and then a connection is opened and closed inside this constructor. A
		/// non-null dt_ctl adds one part to the query and is passed on to ExecuteSqlForRows.
		/// </summary>
		public SigBase(_SigEnum module, MercatorSqlConnection oConn, DataTable dt_ctl)
		{
			this.moduleKind = module;
			// In Multi mode only moduleKind and the two field initializers are set. No customizer,
			// query or field list is loaded.
			if (Globals.RunningPartValue == RunningPartEnum.Multi)
			{
				return;
			}
			else
			{
				// The customizer is created before any fallback connection is opened, so it
				// receives the caller's oConn, which may still be null. Both the type name and the
				// Init name are built from "c" plus Api.Proper of the module name.
				this.customizer = _Divers.InstanciateObjectWithReflection("c" + Api.Proper(this.moduleKind.ToString()), "c" + Api.Proper(this.moduleKind.ToString()) + ".Init", oConn);
				if (module != _SigEnum.STOCK)
				{
					// STOCK skips this assignment and keeps whatever filter it already had.
					this.filter = this.Letter1 + "CREATION";
				}
				bool ownsConnection = false;
				// If the caller passes no connection, one is opened here and ownsConnection marks
				// it as owned. It is then closed at the end of the constructor. If opening fails, an
				// error is shown and construction stops with nothing loaded.
				if (oConn == null)
				{
					oConn = new MercatorSqlConnection(Globals.RepData);
					if (oConn.Connection == null)
					{
						// By this point the customizer and filter are already set, but no fields
						// are loaded.
						Dialogs.Stop(Api.GetLastError());
						oConn = null;
						return;
					}
					ownsConnection = true;
				}
				if (module == _SigEnum.STOCK)
				{
					// The first matching branch wins. Unlike the YPREST branch, STOCK reads its
					// key without a ContainsKey check. Every branch sets isAlternateLetter only to
					// true, and only on the exact text "9.50".
					this.isAlternateLetter = Globals.ParamsMap[StringTable.StringPool.GetString(1936784)] == "9.50";
				}
				else if (module == _SigEnum.YPREST)
				{
					this.isAlternateLetter = Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(1936805)) && (Globals.ParamsMap[StringTable.StringPool.GetString(1936805)] == "9.50");
				}
				else if ((module == _SigEnum.EMB) || (module == _SigEnum.IMM))
				{
					this.isAlternateLetter = true;
				}
				else if (Globals.ParamsMap.ContainsKey(string.Format("{0}Version", this.moduleKind.ToString().Substring(0, 3))))
				{
					// The key is built from the first three characters of the module name plus
					// "Version", so CLI reads "CLIVersion".
					if (Globals.ParamsMap[string.Format("{0}Version", this.moduleKind.ToString().Substring(0, 3))] == "9.50")
					{
						this.isAlternateLetter = true;
					}
				}
				// The STOCK additions below are appended as or-conditions on tabl3d_nom, so they
				// extend whatever condition this query text ends with.
				string strRequete = StringTable.StringPool.GetString(1936847);
				if (dt_ctl != null)
				{
					strRequete = strRequete + StringTable.StringPool.GetString(1937423);
				}
				bool isStock = this.moduleKind == _SigEnum.STOCK;
				if (isStock)
				{
					strRequete = strRequete + " or tabl3d_nom='STBAT'";
				}
				bool hasArtfouTable = false;
				if (this.moduleKind == _SigEnum.STOCK)
				{
					if ((Globals.ApplicationKind == MercatorAppl.MFACT) || (Globals.ApplicationKind == MercatorAppl.MFD))
					{
						strRequete = strRequete + " or tabl3d_nom='STBATEML'";
						// hasArtfouTable means one more result table, ARTFOU, follows the stock rows.
						// That moves the ArtliensFields and DispoFields source from the last table to
						// the one before it.
						hasArtfouTable = true;
					}
				}
				if (Globals.IsMajuroFlag)
				{
					// The temp-table setup and CreateTableQuery are placed in front of the
					// existing query. The whole batch then runs in one Zselect on one session,
					// where #VAINSTRUMENT stays visible. Its default typeinstrument is "GLO" for
					// STOCK and the module name otherwise.
					string format = string.Format("if object_id ('tempdb..#VAINSTRUMENT','U') is not null drop table #VAINSTRUMENT create table #VAINSTRUMENT (typeinstrument char(3) default '{0}')", (this.moduleKind == _SigEnum.STOCK) ? "GLO" : this.moduleKind.ToString()).Replace(StringTable.StringPool.GetString(113273), StringTable.StringPool.GetString(113282)).Replace("\n" + Api.Replicate(StringTable.StringPool.GetString(113282), 6), "\n") + StringTable.StringPool.GetString(347471) + this.CreateTableQuery + StringTable.StringPool.GetString(347471) + strRequete;
					strRequete = format;
				}
				// @typeinstrument is sent on every run, whether or not the IsMajuroFlag setup
				// above was added.
				MercatorSqlParam parameter = new MercatorSqlParam("@typeinstrument", this.moduleKind.ToString(), SqlDbType.Char);
				List<MercatorSqlParam> parameters = new List<MercatorSqlParam> {
					parameter
				};
				// For CLI the path is RepDataValue + "cli.sql". If that file exists, its contents
				// go to the server as @blob.
				string path = Globals.RepDataValue + this.moduleKind.ToString().ToLower() + ".sql";
				bool hasModuleScript = false;
				if (File.Exists(path))
				{
					strRequete = strRequete + StringTable.StringPool.GetString(1940974);
					parameters.Add(new MercatorSqlParam("@blob", Api.FileToStr(path)));
					hasModuleScript = true;
				}
				if (Globals.IsMajuroFlag)
				{
					// Each of the four captions (F, N, E, D) is combined with a pooled prefix, cut
					// to 50 characters by Api.Left and passed through Api.UnquoteSql.
					string captionInsert = string.Format(StringTable.StringPool.GetString(1941278),
						StringTable.StringPool.GetString(806702) + this.moduleKind.ToString().Substring(0, 1),
						Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1941726) + this.Caption[ApiLangues.F].ToLower(), 50)),
						Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1941755) + this.Caption[ApiLangues.N].ToLower(), 50)),
						Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1941808) + this.Caption[ApiLangues.E].ToLower() + StringTable.StringPool.GetString(1941823), 50)),
						Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1941840) + this.Caption[ApiLangues.D], 50)));
					strRequete = strRequete + StringTable.StringPool.GetString(1835) + captionInsert;
					// Modules not named below keep linkedCode null, and the second caption insert
					// is skipped. For the six listed modules the code is the first three letters
					// of the module name, so PROJ gives "PRO" and DEST gives "DES".
					string linkedCode = null;
					if (this.moduleKind == _SigEnum.XLEAD)
					{
						linkedCode = StringTable.StringPool.GetString(1864481);
					}
					else if (this.moduleKind == _SigEnum.YPREST)
					{
						linkedCode = StringTable.StringPool.GetString(1864474);
					}
					else if (this.moduleKind == _SigEnum.STOCK)
					{
						linkedCode = StringTable.StringPool.GetString(203996);
					}
					else if ((this.moduleKind == _SigEnum.CLI) || (this.moduleKind == _SigEnum.FOU) || (this.moduleKind == _SigEnum.ANA) || (this.moduleKind == _SigEnum.DEST) || (this.moduleKind == _SigEnum.TACT) || (this.moduleKind == _SigEnum.PROJ))
					{
						linkedCode = this.moduleKind.ToString().Substring(0, 3);
					}
					if (linkedCode != null)
					{
						strRequete = strRequete + string.Format(StringTable.StringPool.GetString(1941873),
							StringTable.StringPool.GetString(1864541) + linkedCode + StringTable.StringPool.GetString(1864546),
							Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1942327) + this.Caption[ApiLangues.F].ToLower() + StringTable.StringPool.GetString(1942338), 50)),
							Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1942363) + this.Caption[ApiLangues.N].ToLower() + StringTable.StringPool.GetString(1942390), 50)),
							Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1942401) + this.Caption[ApiLangues.E].ToLower() + StringTable.StringPool.GetString(1942390), 50)),
							Api.UnquoteSql(Api.Left(StringTable.StringPool.GetString(1942422) + this.Caption[ApiLangues.D] + StringTable.StringPool.GetString(107768), 50)));
					}
					Dictionary<string, string> extraFields = new Dictionary<string, string> {
						{ StringTable.StringPool.GetString(10194), StringTable.StringPool.GetString(1615383) },
						{ StringTable.StringPool.GetString(10197), StringTable.StringPool.GetString(1615368) },
						{ StringTable.StringPool.GetString(10200), StringTable.StringPool.GetString(1567356) },
						{ StringTable.StringPool.GetString(30349), StringTable.StringPool.GetString(1942451) }
					};
					// Four entries over three levels append 12 formatted statements, each built
					// from level, Letter1 and the entry key.
					foreach (KeyValuePair<string, string> extraField in extraFields)
					{
						for (int level = 1; level <= 3; level++)
						{
							strRequete = strRequete + string.Format(StringTable.StringPool.GetString(1942470), string.Format(StringTable.StringPool.GetString(1942908), level, this.Letter1, extraField.Key), extraField.Value, level);
						}
					}
					// Each key ends with up to the first five characters of the module name, so
					// YPREST gives "YPRES" and CLI stays "CLI". Two of the four entries are added
					// only when OptionsValue contains the pooled option.
					Dictionary<string, string> paramDefaults = new Dictionary<string, string>();
					paramDefaults.Add(StringTable.StringPool.GetString(1515582) + Api.Left(this.moduleKind.ToString(), 5), StringTable.StringPool.GetString(81429));
					if (Globals.OptionsValue.Contains(StringTable.StringPool.GetString(802100)))
					{
						paramDefaults.Add(StringTable.StringPool.GetString(1515169) + Api.Left(this.moduleKind.ToString(), 5), StringTable.StringPool.GetString(476092));
						paramDefaults.Add(StringTable.StringPool.GetString(1515180) + Api.Left(this.moduleKind.ToString(), 5), StringTable.StringPool.GetString(1394662));
					}
					paramDefaults.Add(StringTable.StringPool.GetString(1942937) + Api.Left(this.moduleKind.ToString(), 5), StringTable.StringPool.GetString(10951));
					foreach (KeyValuePair<string, string> paramDefault in paramDefaults)
					{
						strRequete = strRequete + string.Format(StringTable.StringPool.GetString(1942948), paramDefault.Key, paramDefault.Value);
					}
					strRequete = strRequete + string.Format(StringTable.StringPool.GetString(1943378), this.moduleKind, this.moduleKind.ToString().Substring(0, 1), Api.Left(this.moduleKind.ToString(), 5));
				}
				// The entire batch runs in one call. A null result means failure: nothing is
				// parsed and _fieldList stays empty.
				DataSet ds = Api.Zselect(oConn, strRequete, parameters);
				if (ds != null)
				{
					// The script file is deleted only after a non-null result, so a failed run
					// leaves it for the next construction to send again. Deletion errors are
					// ignored.
					if (hasModuleScript)
					{
						try
						{
							File.Delete(path);
						}
						catch
						{
						}
					}
				}
				// The list is created before the null check, so after a failed query it is empty
				// rather than null. The Count check further down depends on that.
				this._fieldList = new Dictionary<string, FieldDescriptor>();
				if (ds != null)
				{
					if (ds.Tables[0].Rows.Count != 0)
					{
						// keyField gathers "KEY=excluded.KEY," for each column except the module's
						// first letter + "CTL". prefixedColumns follows the same rule.
						this.keyField = "update instrument set taba_nom='" + module.ToString() + "',";
						string prefixedColumns = "";
						StringBuilder builder = new StringBuilder();
						StringBuilder builder2 = new StringBuilder();
						StringBuilder builder3 = new StringBuilder();
						IEnumerator enumerator = ds.Tables[0].Rows.GetEnumerator();
						try
						{
							while (enumerator.MoveNext())
							{
								DataRow current = (DataRow)enumerator.Current;
								// Keys are trimmed and upper-cased. Two rows that normalise to the
								// same name would make Add throw.
								string key = current["COLUMN_NAME"].ToString().Trim().ToUpper();
								int xtype = Convert.ToInt32(current[StringTable.StringPool.GetString(270824)]);
								FieldDescriptor descriptor = new FieldDescriptor(Convert.ToInt32(current[StringTable.StringPool.GetString(270835)]), xtype, current["COLUMN_NAME"].ToString().Trim(), current["IS_NULLABLE"].ToString().Trim());
								this._fieldList.Add(key, descriptor);
								if (key != (module.ToString().Substring(0, 1) + "CTL"))
								{
									this.keyField = this.keyField + key + "=excluded." + key + ",";
									prefixedColumns = prefixedColumns + StringTable.StringPool.GetString(84286) + key + ",";
								}
								// columnList takes non-string columns and string columns whose
								// length is neither 0 nor 0x7fffffff (int.MaxValue). Byte columns
								// are always left out.
								if (!descriptor.IsString || ((descriptor.Length != 0x7fffffff) && (descriptor.Length != 0)))
								{
									if (!descriptor.IsBytes)
									{
										builder.Append(((builder.Length > 0) ? "," : "") + key);
									}
								}
								// This test uses Letter1 + "CTL", while the keyField test above
								// uses the module's first letter. Matching columns get the pooled
								// format in both builders and skip the branches below through
								// continue.
								if ((xtype == 0xaf) && (key != (this.Letter1 + "CTL")))
								{
									builder3.AppendFormat(StringTable.StringPool.GetString(1944238), this.moduleKind, key);
									builder2.AppendFormat(StringTable.StringPool.GetString(1944238), this.moduleKind, key);
									continue;
								}
								builder3.AppendFormat("{0}.{1},", this.moduleKind, key);
								// A byte column reaches description only when the per-module
								// parameter is absent or equals the pooled compare value. Every
								// other column always goes in.
								if (!descriptor.IsBytes || !Globals.Params.ContainsKey(StringTable.StringPool.GetString(1942937) + Api.Left(this.moduleKind.ToString(), 5)))
								{
									builder2.AppendFormat("{0}.{1},", this.moduleKind, key);
								}
								else if (Globals.Params[StringTable.StringPool.GetString(1942937) + Api.Left(this.moduleKind.ToString(), 5)] == StringTable.StringPool.GetString(1878))
								{
									builder2.AppendFormat("{0}.{1},", this.moduleKind, key);
								}
							}
						}
						finally
						{
							IDisposable disposable = enumerator as IDisposable;
							if (disposable != null)
							{
								disposable.Dispose();
							}
						}
						this.columnList = builder.ToString();
						// Each "{0}.{1}," append leaves a trailing comma, and Length-- removes the
						// final character.
						builder3.Length--;
						this.displayName = builder3.ToString();
						builder2.Length--;
						this.description = builder2.ToString();
						// The trailing comma of keyField is removed before the closing clause,
						// which is built with Letter1 twice, is appended.
						this.keyField = this.keyField.Substring(0, this.keyField.Length - 1) + StringTable.StringPool.GetString(1870574) + this.Letter1 + StringTable.StringPool.GetString(1944308) + this.Letter1 + StringTable.StringPool.GetString(1338766);
						// prefixedColumns loses its trailing comma here.
						// fieldsForSelect uses the same list with the prefix stripped out.
						prefixedColumns = prefixedColumns.Substring(0, prefixedColumns.Length - 1);
						this.fieldsForSelect = this.Letter1 + StringTable.StringPool.GetString(1859412) + prefixedColumns.Replace(StringTable.StringPool.GetString(84286), "");
						this.insertSql = StringTable.StringPool.GetString(1743135) + module.ToString() + StringTable.StringPool.GetString(140014) + this.fieldsForSelect + StringTable.StringPool.GetString(1944319) + this.Letter1 + StringTable.StringPool.GetString(1859412) + prefixedColumns + StringTable.StringPool.GetString(16911);
						// label copies insertSql before any marker is added, so label never
						// carries the marker.
						this.label = this.insertSql;
						if (prefixedColumns.IndexOf(StringTable.StringPool.GetString(84286) + module.ToString().Substring(0, 1) + StringTable.StringPool.GetString(729108)) > -1)
						{
							// The doubled braces are format escapes. With module CLI this gives
							// "{" + Letter1 + "CLI}", which is then placed in front of both
							// insertSql and keyField.
							string marker = string.Format("{{{0}{1}}}", this.Letter1, module);
							this.insertSql = marker + this.insertSql;
							this.keyField = marker + this.keyField;
						}
						if (this.moduleKind == _SigEnum.GEN)
						{
							// If this literal text is absent, Replace leaves keyField unchanged.
							this.keyField = this.keyField.Replace(string.Format("update GEN set {0}MESSACTION='', ", this.Letter1), "");
						}
						if ((this.moduleKind == _SigEnum.CLI) || (this.moduleKind == _SigEnum.FOU) || (this.moduleKind == _SigEnum.GEN))
						{
							this.keyField = this.keyField.Replace(string.Format(StringTable.StringPool.GetString(1944781), this.Letter1), "");
						}
					}
				}
				if (isStock && (ds != null))
				{
					// The cast assumes every STOCK instance is a SigStock. Any other type would
					// throw InvalidCastException here.
					SigStock stock = (SigStock)this;
					stock.ArtliensFields = new Dictionary<string, FieldDescriptor>();
					// The source table is counted from the end: the last table normally, the
					// second-to-last when the ARTFOU table follows. Rows are filtered by
					// DataTable.Select with pooled expressions.
					foreach (DataRow row2 in ds.Tables[ds.Tables.Count - (hasArtfouTable ? 2 : 1)].Select(StringTable.StringPool.GetString(1944824)))
					{
						string str7 = row2["COLUMN_NAME"].ToString().Trim().ToUpper();
						stock.ArtliensFields.Add(str7, new FieldDescriptor(Convert.ToInt32(row2[StringTable.StringPool.GetString(270835)]), Convert.ToInt32(row2[StringTable.StringPool.GetString(270824)]), row2["COLUMN_NAME"].ToString().Trim(), row2["IS_NULLABLE"].ToString().Trim()));
					}
					stock.DispoFields = new Dictionary<string, FieldDescriptor>();
					foreach (DataRow row3 in ds.Tables[ds.Tables.Count - (hasArtfouTable ? 2 : 1)].Select(StringTable.StringPool.GetString(1944865)))
					{
						string str8 = row3["COLUMN_NAME"].ToString().Trim().ToUpper();
						stock.DispoFields.Add(str8, new FieldDescriptor(Convert.ToInt32(row3[StringTable.StringPool.GetString(270835)]), Convert.ToInt32(row3[StringTable.StringPool.GetString(270824)]), row3["COLUMN_NAME"].ToString().Trim(), row3["IS_NULLABLE"].ToString().Trim()));
					}
				}
				if (hasArtfouTable && (ds != null))
				{
					SigStock stock2 = (SigStock)this;
					stock2.ArtfouFields = new Dictionary<string, FieldDescriptor>();
					// The ARTFOU table is always the last one and is read without a filter.
					foreach (DataRow row4 in ds.Tables[ds.Tables.Count - 1].Rows)
					{
						string str9 = row4["COLUMN_NAME"].ToString().Trim().ToUpper();
						stock2.ArtfouFields.Add(str9, new FieldDescriptor(Convert.ToInt32(row4[StringTable.StringPool.GetString(270835)]), Convert.ToInt32(row4[StringTable.StringPool.GetString(270824)]), row4["COLUMN_NAME"].ToString().Trim(), row4["IS_NULLABLE"].ToString().Trim()));
					}
				}
				if (ds != null)
				{
					// The expected table count is 3, plus 1 for STOCK, plus 1 with hasArtfouTable.
					// For example, STOCK under MFACT expects 5 tables. The extra statement runs
					// only when that count matches, the flag in table 1 is true and the version is
					// 740 or later.
					if ((ds.Tables.Count == ((3 + (isStock ? 1 : 0)) + (hasArtfouTable ? 1 : 0))) && (Convert.ToBoolean(ds.Tables[1].Rows[0]["dolibarr"]) && (Globals.VersionNumber >= 740)))
					{
						// The statement text comes from table 2, row 0. ") 1,-1)" is rewritten
						// into an INCREMENT/MINVALUE/MAXVALUE clause before it runs on the same
						// connection, while an owned connection is still open.
						strRequete = ds.Tables[2].Rows[0][StringTable.StringPool.GetString(940200)].ToString().Replace(") 1,-1)", ")INCREMENT 1 MINVALUE 1 MAXVALUE 9999999999 START WITH 1 CACHE 20)").Replace(") 1,-1) NOT NULL", ") NOT NULL");
						this.ExecuteSqlForRows(strRequete, oConn, dt_ctl);
					}
				}
				if (this._fieldList.Count > 0)
				{
					// The Letter1 + "CTL" column is read with the indexer, so table 0 must contain
					// it or a KeyNotFoundException is thrown. The values passed fit each column's
					// kind: "" for text, 0 for numbers, false, or 1900-01-01.
					this._fieldList[this.Letter1 + "CTL"].SetNonDuplicable("");
					if (this._fieldList.ContainsKey(this.Letter1 + "CODE_ENTREPRISE"))
					{
						this._fieldList[this.Letter1 + "CODE_ENTREPRISE"].SetNonDuplicable(0);
					}
					if (this._fieldList.ContainsKey(this.Letter1 + "CODE_MODULE"))
					{
						this._fieldList[this.Letter1 + "CODE_MODULE"].SetNonDuplicable(0);
					}
					if (this._fieldList.ContainsKey(this.Letter1 + "PARAM_CODE"))
					{
						this._fieldList[this.Letter1 + "PARAM_CODE"].SetNonDuplicable("");
					}
					if (this.moduleKind == _SigEnum.IMM)
					{
						if (this._fieldList.ContainsKey("INACTIVE"))
						{
							this._fieldList["INACTIVE"].SetNonDuplicable(false);
						}
						if (this._fieldList.ContainsKey("STATUS"))
						{
							this._fieldList["STATUS"].SetNonDuplicable("");
						}
					}
					else if (this.moduleKind == _SigEnum.FOU)
					{
						if (this._fieldList.ContainsKey("BALANCE_LIMIT"))
						{
							this._fieldList["BALANCE_LIMIT"].SetNonDuplicable(0);
						}
					}
					else if (this.moduleKind == _SigEnum.CLI)
					{
						if (this._fieldList.ContainsKey(StringTable.StringPool.GetString(527024)))
						{
							this._fieldList[StringTable.StringPool.GetString(527024)].SetNonDuplicable(0);
						}
						// CLI checks suffixes 1 to 50 for both column families, and missing
						// columns are skipped.
						for (int i = 1; i <= 50; i++)
						{
							if (this._fieldList.ContainsKey("TABR_OCCASION_DATE" + i.ToString()))
							{
								this._fieldList["TABR_OCCASION_DATE" + i.ToString()].SetNonDuplicable(new DateTime(1900, 1, 1));
							}
							if (this._fieldList.ContainsKey("TABR_OCCASION_ORDER" + i.ToString()))
							{
								this._fieldList["TABR_OCCASION_ORDER" + i.ToString()].SetNonDuplicable(0);
							}
						}
					}
					else if (this.moduleKind == _SigEnum.GEN)
					{
						if (this._fieldList.ContainsKey("CATEGORY"))
						{
							this._fieldList["CATEGORY"].SetNonDuplicable("");
						}
					}
					else if (this.moduleKind == _SigEnum.STOCK)
					{
						if (Globals.ParamsMap.ContainsKey(StringTable.StringPool.GetString(970022)))
						{
							int result = 0;
							// If parsing fails, result stays 0 and no column is marked. Only
							// values 1 to 3 pick a column, named the pooled prefix plus that
							// digit.
							int.TryParse(Globals.ParamsMap[StringTable.StringPool.GetString(970022)], out result);
							if ((result >= 1) && (result <= 3))
							{
								this._fieldList[StringTable.StringPool.GetString(970043) + result.ToString()].SetNonDuplicable("");
							}
						}
						// These STOCK columns are read without ContainsKey, so each one must exist
						// in table 0.
						this._fieldList["ECO_LOT_QUANTITY"].SetNonDuplicable(0);
						this._fieldList["CONVERSION_FACTOR"].SetNonDuplicable(0);
						this._fieldList["CONVERSION_ROUNDING"].SetNonDuplicable(0);
						this._fieldList["RECONDITIONNING_FACTOR"].SetNonDuplicable(0);
						this._fieldList["RECONDITIONNING_ROUNDING"].SetNonDuplicable(0);
						this._fieldList["RECONDITIONNING_NB_PLANNED"].SetNonDuplicable(0);
						this._fieldList["RESULTCOST"].SetNonDuplicable(0);
						for (int j = 1; j <= 9; j++)
						{
							if (this._fieldList.ContainsKey($"ACTIVITY_RATE{j}"))
							{
								this._fieldList[$"ACTIVITY_RATE{j}"].SetNonDuplicable("");
							}
						}
					}
					if (this.moduleKind == _SigEnum.STOCK)
					{
						// The shared FieldsStock map is replaced on every STOCK construction. It
						// maps each column key to its Xtype.
						MercatorController.Globals.FieldsStock = new Dictionary<string, int>();
						foreach (KeyValuePair<string, FieldDescriptor> pair in this._fieldList)
						{
							MercatorController.Globals.FieldsStock.Add(pair.Key, pair.Value.Xtype);
						}
					}
				}
				// The count runs only when all four PARAM_ columns exist. Convert.ToBoolean turns
				// any non-zero count into true. A null result leaves GammesUsedFlag unchanged.
				if ((this.moduleKind == _SigEnum.STOCK) && (this._fieldList.ContainsKey("PARAM_IDENT") && (this._fieldList.ContainsKey("PARAM_DESIGN") && this._fieldList.ContainsKey("PARAM_SUPERVISOR"))))
				{
					string str11;
					DataSet set;
					if (this._fieldList.ContainsKey("PARAM_FAMILY"))
					{
						str11 = "select count(1) forceblob from tractions where tracclas_code_classe=' COLORS'";
						set = Api.Zselect(oConn, str11);
						if (set != null)
						{
							((SigStock)this).GammesUsedFlag = Convert.ToBoolean(set.Tables[0].Rows[0]["forceblob"]);
						}
					}
				}
				// This runs before the owned connection is closed, so LoadColumnConfigs can still
				// use oConn.
				if (_Divers.IsModuleSelnora("kitaruba") || (Globals.TunnelObject == null))
				{
					this.LoadColumnConfigs(oConn);
				}
				// A connection supplied by the caller is left open. Close and Dispose errors on an
				// owned connection are ignored.
				if (ownsConnection)
				{
					try
					{
						oConn.Connection.Close();
						oConn.Connection.Dispose();
					}
					catch
					{
					}
				}
				// SigCreated runs last, after loading and cleanup. An exception from it is shown
				// as a message with any inner message and is not rethrown, so construction still
				// completes.
				if (this.customizer != null)
				{
					if (this.customizer is ISigCreated)
					{
						ISigCreated created = (ISigCreated)this.customizer;
						try
						{
							created.SigCreated(this);
						}
						catch (Exception exception)
						{
							Dialogs.Stop("c" + Api.Proper(this.moduleKind.ToString()) + ".SigCreated:" + exception.Message + ((exception.InnerException != null) ? ("\n" + exception.InnerException.Message) : ""));
						}
					}
				}
			}
		}
	}
}
