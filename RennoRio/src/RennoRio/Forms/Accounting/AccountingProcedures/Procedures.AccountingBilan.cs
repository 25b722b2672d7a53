/*
 * Reads the choices on a BalanceSelectionForm, assembles up to three SQL statements from pooled
 * text and runs them as one batch with Api.Zselect. The first result table is the working table:
 * rows from the second table, and from the third when the secondary comparison is checked, are
 * matched into it, appended or imported. The method then drops zero rows, reports some rows to the
 * user and removes them, recomputes amounts from label formulas, and adjusts signs. The merged
 * table is passed to a new AccountingBilanForm, which is shown non-modally. The selection form's
 * controls are read throughout, so they must still hold the user's choices while this runs.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Windows.Forms;

using Dialogs2;
using MercatorApi;
using A = MercatorApi;
using P = RennoRio;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
	public static partial class Procedures
	{
		/// <summary>
		/// The query text and the parameter list are built in step: every fragment that adds a
		/// parameter placeholder (the secondary exercise and the four reference values) is added
		/// under the same condition as its MercatorSqlParam below, so changing one without the
		/// other breaks the query.
		/// </summary>
		private static void ShowAccountingBilan(BalanceSelectionForm selectionForm)
		{
			string type_mode = ((ListControl)selectionForm.ResultCombo).SelectedValue.ToString();
			// The two chained replacements run in this order: the first swaps one token for
			// another, and the second then collapses a prefix followed by six copies of that token
			// back to the bare prefix.
			string sql = StringPool.GetString(453435)
				.Replace(StringPool.GetString(113273), StringPool.GetString(113282))
				.Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503))
			;
			// The same test on type_mode decides the substitution in the main statement, in the
			// second statement and later in the secondary statement, so the three stay consistent.
			if (type_mode != StringPool.GetString(10194))
			{
				sql = sql.Replace(StringPool.GetString(360823), StringPool.GetString(114952) + type_mode.ToLower());
			}
			string s_format_sql = StringPool.GetString(453121);
			if (type_mode != StringPool.GetString(10194))
			{
				s_format_sql = s_format_sql.Replace(StringPool.GetString(360823), StringPool.GetString(114952) + type_mode.ToLower());
			}
			P.Sig.SigBase oSig = P.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
			// Two conditions must both hold for the column substitution: type_mode must differ
			// from the configured value, and the GEN module's field list must contain the matching
			// field key.
			if (type_mode != Globals.ParamsMap[StringPool.GetString(27538)])
			{
				if (oSig.FieldList.ContainsKey(StringPool.GetString(32667) + type_mode))
				{
					sql = sql.Replace(StringPool.GetString(356555), StringPool.GetString(440377) + type_mode.ToLower() + StringPool.GetString(440410) + type_mode.ToLower() + StringPool.GetString(454765));
				}
			}
			string s_ageb_cpte_filter;
			// In period mode, each non-empty tree selection adds its own filter fragment right
			// after the marker, and the marker is kept. Otherwise the marker itself is replaced by
			// a date range taken from the two exercise pickers.
			if (selectionForm.SelectionMode == BilanSelection.ByPeriods)
			{
				s_ageb_cpte_filter = "";
				if (selectionForm.PeriodTree.SelectedValue.ToString() != "") { s_ageb_cpte_filter += string.Format(StringPool.GetString(442463), selectionForm.PeriodTree.SelectedValue); }
				if (selectionForm.PeriodTreeCopy.SelectedValue.ToString() != "") { s_ageb_cpte_filter += string.Format(StringPool.GetString(442613), selectionForm.PeriodTreeCopy.SelectedValue); }
				if (s_ageb_cpte_filter != "")
				{
					sql = sql.Replace(StringPool.GetString(442763), StringPool.GetString(442763) + s_ageb_cpte_filter);
				}
			}
			else
			{
				sql = sql.Replace(StringPool.GetString(442763), string.Format(StringPool.GetString(442812), Api.DateTimeSqlString(selectionForm.ExerciseStartPicker.Value), Api.DateTimeSqlString(selectionForm.ExerciseEndPicker.Value)));
			}
			// yAgeb_ref becomes true only when all four parameter keys are present and all four
			// values are non-empty. Each key is checked for presence before its value is read. The
			// flag later decides whether the four matching SQL parameters are added.
			bool yAgeb_ref = false;
			if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427138)))
			{
				if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427159)))
				{
					if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427180)))
					{
						if (Globals.ParamsMap.ContainsKey(StringPool.GetString(427201)))
						{
							if (Globals.ParamsMap[StringPool.GetString(427138)] != "")
							{
								if (Globals.ParamsMap[StringPool.GetString(427159)] != "")
								{
									if (Globals.ParamsMap[StringPool.GetString(427180)] != "")
									{
										if (Globals.ParamsMap[StringPool.GetString(427201)] != "")
										{
											string m = StringPool.GetString(454776).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 7), StringPool.GetString(5503));
											sql += m;
											yAgeb_ref = true;
										}
									}
								}
							}
						}
					}
				}
			}
			sql += StringPool.GetString(456738);
			string s_format_sql2 = "";
			// When the secondary check is off, s_format_sql2 stays empty, so the batch carries no
			// third statement and Tables[2] is never read.
			if (selectionForm.SecondarySelectCheck.Checked == true)
			{
				s_format_sql2 = StringPool.GetString(456827).Replace(StringPool.GetString(113273), StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282), 6), StringPool.GetString(5503));
				if (type_mode != StringPool.GetString(10194))
				{
					s_format_sql2 = s_format_sql2.Replace(StringPool.GetString(360823), StringPool.GetString(114952) + type_mode.ToLower());
				}
				if (type_mode != Globals.ParamsMap[StringPool.GetString(27538)])
				{
					if (oSig.FieldList.ContainsKey(StringPool.GetString(32667) + type_mode))
					{
						s_format_sql2 = s_format_sql2
							.Replace(StringPool.GetString(440360), StringPool.GetString(440377) + type_mode.ToLower() + StringPool.GetString(440410) + type_mode.ToLower() + StringPool.GetString(440461))
							.Replace(StringPool.GetString(440478), StringPool.GetString(440517) + type_mode)
							;
					}
				}
				if (selectionForm.SelectionMode == BilanSelection.ByPeriods)
				{
					s_ageb_cpte_filter = "";
					if (selectionForm.SecondaryTree.SelectedValue.ToString() != "") { s_ageb_cpte_filter += string.Format(StringPool.GetString(442463), selectionForm.SecondaryTree.SelectedValue); }
					if (selectionForm.SecondaryTreeCopy.SelectedValue.ToString() != "") { s_ageb_cpte_filter += string.Format(StringPool.GetString(442613), selectionForm.SecondaryTreeCopy.SelectedValue); }
					if (s_ageb_cpte_filter != "")
					{
						s_format_sql2 = s_format_sql2.Replace(StringPool.GetString(442911), StringPool.GetString(442911) + s_ageb_cpte_filter);
					}
				}
				else
				{
					s_format_sql2 = s_format_sql2.Replace(StringPool.GetString(442911), string.Format(StringPool.GetString(442812), Api.DateTimeSqlString(selectionForm.SecondaryStartPicker.Value), Api.DateTimeSqlString(selectionForm.SecondaryEndPicker.Value)));
				}
			}
			// The wait window stays up until WaitClear, which is called both on the null-result
			// return and before the stop dialog.
			P.Wait.WaitStatic.WaitWindow(Api.Iif_langue(Globals.Langue, 4));
			List<A.MercatorSqlParam> pa = new List<A.MercatorSqlParam>();
			pa.Add(new A.MercatorSqlParam(StringPool.GetString(442981), Globals.Params[StringPool.GetString(249840)], SqlDbType.Char));
			pa.Add(new A.MercatorSqlParam(StringPool.GetString(355336), ((ListControl)selectionForm.ExerciseCombo).SelectedValue, SqlDbType.TinyInt));
			if (selectionForm.SecondarySelectCheck.Checked == true)
			{
				pa.Add(new A.MercatorSqlParam(StringPool.GetString(443017), ((ListControl)selectionForm.SecondaryCombo).SelectedValue, SqlDbType.TinyInt));
			}
			if (yAgeb_ref == true)
			{
				pa.Add(new A.MercatorSqlParam(StringPool.GetString(443040),
					Globals.ParamsMap[StringPool.GetString(427138)], SqlDbType.Char));
				pa.Add(new A.MercatorSqlParam(StringPool.GetString(443063),
					Globals.ParamsMap[StringPool.GetString(427159)], SqlDbType.Char));
				pa.Add(new A.MercatorSqlParam(StringPool.GetString(443086),
					Globals.ParamsMap[StringPool.GetString(427180)], SqlDbType.Char));
				pa.Add(new A.MercatorSqlParam(StringPool.GetString(443109),
					Globals.ParamsMap[StringPool.GetString(427201)], SqlDbType.Char));
			}
			// The three statements are joined with a pooled separator. The code reads Tables[0],
			// [1] and [2] in that order, one per statement.
			DataSet ds = A.Api.Zselect(Globals.RepDataValue, sql + StringPool.GetString(347471) + s_format_sql + StringPool.GetString(347471) + s_format_sql2, pa);
			if (ds == null)
			{
				P.Wait.WaitStatic.WaitClear();
				return;
			}
			A.Api.TrimEndDataSet(ds);
			// For each working row, the inner loop scans the second table for a row whose code is
			// two characters with a non-numeric first character and whose label is not empty. The
			// label is normalized into a filter that selects a working row. The first row that
			// filter finds receives that row's values, and the scan then stops through the break.
			foreach (DataRow ag in ds.Tables[0].Rows)
			{
				string _rougail1 = ag[StringPool.GetString(71954)].ToString();
				foreach (DataRow ar in ds.Tables[1].Rows)
				{
					string bt = ar[StringPool.GetString(443302)].ToString();
					if (bt.Length == 2)
					{
						if (!Api.IsNumeric(bt.Substring(0, 1)))
						{
							if (ar[StringPool.GetString(443291)].ToString() != "")
							{
								string ow = NormalizeLabel(ar[StringPool.GetString(443291)].ToString()).Replace(StringPool.GetString(457709), StringPool.GetString(443396));
								DataRow[] rows = ds.Tables[0].Select(string.Format(StringPool.GetString(457720), _rougail1, ow));
								if (rows.Length > 0)
								{
									rows[0][StringPool.GetString(443302)] = ar[StringPool.GetString(443302)];
									// The sort value is the row's value plus the working row's key
									// taken as an integer, so a value of 100 with key "3" gives
									// 103.
									rows[0][StringPool.GetString(457765)] = System.Convert.ToInt64(ar[StringPool.GetString(457765)]) + Api.ValSafeInt64(_rougail1);
									rows[0][StringPool.GetString(443291)] = ar[StringPool.GetString(443291)];
									rows[0][StringPool.GetString(30338)] = ar[StringPool.GetString(30338)];
									rows[0][StringPool.GetString(443422)] = ar[StringPool.GetString(443422)];
									rows[0][StringPool.GetString(457776)] = ar[StringPool.GetString(457776)];
									break;
								}
							}
						}
					}
				}
			}
			// Repeats the matching for the secondary table, building the filter with the secondary
			// amount column instead of the primary one.
			if (selectionForm.SecondarySelectCheck.Checked == true)
			{
				foreach (DataRow mr in ds.Tables[2].Rows)
				{
					string bhr = mr[StringPool.GetString(71954)].ToString();
					foreach (DataRow nr in ds.Tables[1].Rows)
					{
						string btr = nr[StringPool.GetString(443302)].ToString();
						if (btr.Length == 2 && Api.IsNumeric(btr.Substring(0, 1)) == false)
						{
							if (nr[StringPool.GetString(443291)].ToString() != "")
							{
								string owr = NormalizeLabel(nr[StringPool.GetString(443291)].ToString()).Replace(StringPool.GetString(457709), StringPool.GetString(443409));
								DataRow[] atr = ds.Tables[2].Select(string.Format(StringPool.GetString(457720), bhr, owr));
								if (atr.Length > 0)
								{
									atr[0][StringPool.GetString(443302)] = nr[StringPool.GetString(443302)];
									atr[0][StringPool.GetString(457765)] = System.Convert.ToInt64(nr[StringPool.GetString(457765)]) + Api.ValSafeInt64(bhr);
									atr[0][StringPool.GetString(443291)] = nr[StringPool.GetString(443291)];
									atr[0][StringPool.GetString(30338)] = nr[StringPool.GetString(30338)];
									atr[0][StringPool.GetString(443422)] = nr[StringPool.GetString(443422)];
									atr[0][StringPool.GetString(457776)] = nr[StringPool.GetString(457776)];
									break;
								}
							}
						}
					}
				}
			}
			// Every row of the second table is appended to the working table, whether or not it
			// matched above. Only these eight columns are copied into the new row.
			foreach (DataRow csr in ds.Tables[1].Rows)
			{
				DataRow newRow = ds.Tables[0].NewRow();
				newRow[StringPool.GetString(443302)] = csr[StringPool.GetString(443302)];
				newRow[StringPool.GetString(443291)] = csr[StringPool.GetString(443291)];
				newRow[StringPool.GetString(30338)] = csr[StringPool.GetString(30338)];
				newRow[StringPool.GetString(443422)] = csr[StringPool.GetString(443422)];
				newRow[StringPool.GetString(457776)] = csr[StringPool.GetString(457776)];
				newRow[StringPool.GetString(457765)] = csr[StringPool.GetString(457765)];
				newRow[StringPool.GetString(23616)] = csr[StringPool.GetString(23616)];
				newRow[StringPool.GetString(24437)] = csr[StringPool.GetString(24437)];
				ds.Tables[0].Rows.Add(newRow);
			}
			// A secondary row whose code and key already exist in the working table only supplies
			// its secondary amount. Otherwise it is imported whole and becomes the last row, and
			// that row's primary amount is set to 0.
			if (selectionForm.SecondarySelectCheck.Checked == true)
			{
				foreach (DataRow csr in ds.Tables[2].Rows)
				{
					DataRow[] row = ds.Tables[0].Select(string.Format(StringPool.GetString(457785), new object[] { csr[StringPool.GetString(443302)], csr[StringPool.GetString(71954)] }));
					if (row.Length > 0)
					{
						row[0][StringPool.GetString(443409)] = csr[StringPool.GetString(443409)];
					}
					else
					{
						ds.Tables[0].ImportRow(csr);
						ds.Tables[0].Rows[ds.Tables[0].Rows.Count - 1][StringPool.GetString(443396)] = 0;
					}
				}
			}
			// Rows are gathered first and removed afterwards, because removing rows from a
			// DataRowCollection while enumerating it throws. A row goes when its type value is 9
			// and both amounts round to zero at DEC_DEV_C decimals; with 2 decimals, 0.004 counts
			// as zero.
			List<DataRow> ki = new List<DataRow>();
			foreach (DataRow lr in ds.Tables[0].Rows)
			{
				if (System.Convert.ToInt32(lr[StringPool.GetString(24437)]) == 9)
				{
					if (Math.Round(System.Convert.ToDouble(lr[StringPool.GetString(443396)]), Globals.DEC_DEV_C) == 0.0 && Math.Round(System.Convert.ToDouble(lr[StringPool.GetString(443409)]), Globals.DEC_DEV_C) == 0.0)
					{
						ki.Add(lr);
					}
				}
			}
			foreach (DataRow kr in ki)
			{
				ds.Tables[0].Rows.Remove(kr);
			}
			Api.DataTableSort(ds.Tables[0], StringPool.GetString(457765));
			StringBuilder oi = new StringBuilder();
			List<DataRow> ls = new List<DataRow>();
			// The loop stops at the first row whose type value is not 9. Only a leading run of
			// such rows, in the order set by the sort, is listed in the message and removed.
			foreach (DataRow nfr in ds.Tables[0].Rows)
			{
				if (System.Convert.ToInt32(nfr[StringPool.GetString(24437)]) != 9)
				{
					break;
				}
				oi.AppendFormat(StringPool.GetString(457852), nfr[StringPool.GetString(71954)]);
				ls.Add(nfr);
			}
			foreach (DataRow qfr in ls)
			{
				ds.Tables[0].Rows.Remove(qfr);
			}
			P.Wait.WaitStatic.WaitClear();
			if (oi.Length > 0) { Dialogs.Stop(StringPool.GetString(457871) + oi.ToString()); }
			// Rows with a type value below 9 and a non-empty label get their amounts recomputed
			// with DataTable.Compute over the whole working table. The label is normalized into a
			// filter on the primary column, and on the secondary column when the secondary check
			// is on. Without it, the secondary amount is forced to 0.
			foreach (DataRow rfr in ds.Tables[0].Rows)
			{
				if (System.Convert.ToInt32(rfr[StringPool.GetString(24437)]) < 9)
				{
					if (rfr[StringPool.GetString(443291)].ToString() != "")
					{
						string t_converted_nature = NormalizeLabel(rfr[StringPool.GetString(443291)].ToString()).Replace(StringPool.GetString(457709), StringPool.GetString(443396));
						double _DBAmount = Api.ConvertToDouble(ds.Tables[0].Compute(StringPool.GetString(443319), StringPool.GetString(443342) + t_converted_nature));
						double _CRAmount = 0;
						if (selectionForm.SecondarySelectCheck.Checked == true)
						{
							t_converted_nature = NormalizeLabel(rfr[StringPool.GetString(443291)].ToString()).Replace(StringPool.GetString(457709), StringPool.GetString(443409));
							_CRAmount = Api.ConvertToDouble(ds.Tables[0].Compute(StringPool.GetString(443373), StringPool.GetString(443342) + t_converted_nature));
						}
						rfr[StringPool.GetString(443396)] = _DBAmount;
						rfr[StringPool.GetString(443409)] = _CRAmount;
					}
				}
			}
			// Rounded amounts on the wrong side of zero for the row's sign value are set to 0.
			// These checks come before the negation, so they look at the sign as it came from the
			// data and not as flipped below.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				double _DBAmount = Api.ConvertToDouble(dr[StringPool.GetString(443396)]);
				double _CRAmount = Api.ConvertToDouble(dr[StringPool.GetString(443409)]);
				string _sign = dr[StringPool.GetString(30338)].ToString();
				if (Math.Round(_DBAmount, Globals.DEC_DEV_C) < 0.0) { if (_sign == StringPool.GetString(1280)) { _DBAmount = 0; } }
				if (Math.Round(_DBAmount, Globals.DEC_DEV_C) > 0.0) { if (_sign == StringPool.GetString(100433)) { _DBAmount = 0; } }
				if (Math.Round(_CRAmount, Globals.DEC_DEV_C) < 0.0) { if (_sign == StringPool.GetString(1280)) { _CRAmount = 0; } }
				if (Math.Round(_CRAmount, Globals.DEC_DEV_C) > 0.0) { if (_sign == StringPool.GetString(100433)) { _CRAmount = 0; } }
				if (dr[StringPool.GetString(443422)].ToString() == StringPool.GetString(30349))
				{
					_DBAmount = -_DBAmount;
					_CRAmount = -_CRAmount;
				}
				dr[StringPool.GetString(443396)] = _DBAmount;
				dr[StringPool.GetString(443409)] = _CRAmount;
			}
			// The code is blanked on rows with type value 9 and on rows whose code is not a
			// two-character value starting with a non-digit. These are the same code conditions
			// that decided matching above.
			foreach (DataRow dr in ds.Tables[0].Rows)
			{
				string bt = dr[StringPool.GetString(443302)].ToString();
				if (System.Convert.ToInt32(dr[StringPool.GetString(24437)]) == 9 || (bt.Length != 2 || Api.IsNumeric(bt.Substring(0, 1)) == true))
				{
					dr[StringPool.GetString(443302)] = "";
				}
			}
			string Rfu_lib = _Divers.Iif_langue(type_mode,
				 StringPool.GetString(445823),
				 StringPool.GetString(445868),
				 StringPool.GetString(445909)
			 );
			// The form receives the merged table itself, not a copy, along with type_mode and the
			// selection mode chosen on the selection form.
			AccountingBilanForm f
				= new AccountingBilanForm(AccountingBilanForm.BilanType.Interne, Rfu_lib, BuildColumns(selectionForm, type_mode),
					ds.Tables[0], false, AccountingBilanForm.BilanLegalSubtype._none, type_mode, selectionForm.SelectionMode, null);
			f.Show(Globals.ScreenWindow);
		}

	}

}
