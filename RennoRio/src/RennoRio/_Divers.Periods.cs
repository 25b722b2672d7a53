/*
 * Static helpers on the partial _Divers class for period and date-range screens. They set the
 * format and bounds of a pair of date inputs, make sure period tables hold a blank entry,
 * preselect a configured default row, and load tables from XML resources. Each loader reads a
 * DataSet through Globals.MainResourcesInstance.XmlToDataSet, keeps its first table, drops rows by
 * filter and adds every column from DicoMissingFields filled with its default value. The ident and
 * filtered loaders also give each row a new identifier and rewrite references to it. Behaviour
 * depends on Globals settings read at call time.
 */
namespace RennoRio {
	using StringPool = StringTable.StringPool;

	using System;
	using System.Collections.Generic;
	using System.Data;
	using System.Windows.Forms;

	using RennoRio._BaseClasses;

	public partial class _Divers {

		#region GetTopForm

		internal static System.Windows.Forms.Form GetTopForm() {
			return Globals.MainInstance.WonTopForm();
		}

		#endregion GetTopForm

		#region Date set for date ranges

		/// <summary>
		/// Same as the full overload with both flags false, so the end date becomes 2999-12-31.
		/// </summary>
		internal static void InitDateInputs(MercatorDateTimeInput dtpDu, MercatorDateTimeInput dtpAu) {
			InitDateInputs(dtpDu, dtpAu, false, false);
		}

		/// <summary>
		/// Same as the full overload with _SetInitPeriod false.
		/// </summary>
		internal static void InitDateInputs(MercatorDateTimeInput dtpDu, MercatorDateTimeInput dtpAu, bool _IgnoreValeur) {
			InitDateInputs(dtpDu, dtpAu, _IgnoreValeur, false);
		}

		internal static void InitDateInputs(MercatorDateTimeInput dtpDu, MercatorDateTimeInput dtpAu, bool _IgnoreValeur, bool _SetInitPeriod) {
            // Both inputs get the same format, picked by Globals.DateMdyFlag, so the two ends of
            // the range always display alike.
            dtpDu.CustomFormat = MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));
            dtpAu.CustomFormat = MercatorApi.Api.Iif(Globals.DateMdyFlag, StringPool.GetString(446004), StringPool.GetString(445983));
            // The start date comes from the parameter only when that key exists and _IgnoreValeur
            // is false; otherwise it is 1900-01-01, leaving the range open at the start.
            if (Globals.ParamsMap.ContainsKey(StringPool.GetString(586532)) && !_IgnoreValeur) {
		        DateTime wd = new DateTime(1900, 1, 1);
		        bool ok = DateTime.TryParse(Globals.ParamsMap[StringPool.GetString(586532)], out wd);
				dtpDu.Value = wd;
			}
			else {
				dtpDu.Value = new DateTime(1900, 1, 1);
			}
			// DateTime.MinValue marks MomentFixedValue as unset. With _SetInitPeriod the end is
			// the fixed moment's date, or else today; without it the end is 2999-12-31, so
			// InitDateInputs(a, b) yields 1900-01-01 to 2999-12-31 when the parameter is absent.
			if (_SetInitPeriod && Globals.MomentFixedValue != DateTime.MinValue) {
				dtpAu.Value = Globals.MomentFixedValue.Date;
			}
			else if (_SetInitPeriod && Globals.MomentFixedValue == DateTime.MinValue) {
				dtpAu.Value = DateTime.Today;
			}
			else {
				dtpAu.Value = new DateTime(2999, 12, 31);
			}
		}

		#endregion Date set for date ranges

		#region PopulateComboPeriode

		/// <summary>
		/// A blank row is added only when the filter matches no row. Tables with fewer than 20 rows
		/// get it appended; larger ones get it at index 0. For example, a 5-row table receives it
		/// at index 5, and a 25-row table at index 0.
		/// </summary>
		public static void InitComboPeriodes(System.Data.DataTable dt1, System.Data.DataTable dt2) {
			var r = dt1.Select(StringPool.GetString(2253208));
			if (r.Length == 0) {
				var erw = dt1.NewRow();
				erw[StringPool.GetString(74378)] = "";
				erw[StringPool.GetString(23616)] = "";
				erw[StringPool.GetString(26547)] = 0;
				erw[StringPool.GetString(352080)] = StringPool.GetString(100433);
				if (dt1.Rows.Count < 20) dt1.Rows.Add(erw);
				else dt1.Rows.InsertAt(erw, 0);
			}
			// dt2 is optional; passing null handles dt1 alone.
			if (dt2 != null) {
				var r1 = dt2.Select(StringPool.GetString(2253208));
				if (r1.Length == 0) {
					var erw1 = dt2.NewRow();
					erw1[StringPool.GetString(74378)] = "";
					erw1[StringPool.GetString(23616)] = "";
					erw1[StringPool.GetString(26547)] = 0;
					erw1[StringPool.GetString(352080)] = StringPool.GetString(100433);
					if (dt2.Rows.Count < 20) dt2.Rows.Add(erw1);
					else dt2.Rows.InsertAt(erw1, 0);
				}
			}
		}

	    #endregion  PopulateComboPeriode

		#region SelectDefaultPeriod

		/// <summary>
		/// Only DataTable sources are handled. The selection changes only when FindDefaultRowId
		/// returns a positive id; otherwise the current selection stays.
		/// </summary>
		internal static void SelectDefaultPeriod(DevComponents.DotNetBar.Controls.ComboBoxEx cb1) {
			if (!(cb1.DataSource is System.Data.DataTable)) return;
			int IdSoc = FindDefaultRowId((DataTable)cb1.DataSource);
			if (IdSoc > 0) {
				cb1.SelectedValue = IdSoc;
			}
		}

		#endregion SelectDefaultPeriod

		#region FindDefaultRowId

		/// <summary>
		/// Returns 0 whenever the default cannot apply: version below 850, missing parameter, value
		/// not positive after ValSafeInt, key column missing or not numeric, or no row matching the
		/// filter. A parameter of "12" with a matching row returns 12.
		/// </summary>
		internal static int FindDefaultRowId(DataTable dt) {
			if (Globals.VersionNumber < 850 || !Globals.ParamsMap.ContainsKey(StringPool.GetString(1174392))) return 0;
			int v = MercatorApi.Api.ValSafeInt(Globals.ParamsMap[StringPool.GetString(1174392)]);
			if (v <= 0) return 0;
			if (!dt.Columns.Contains(StringPool.GetString(74378)) || !MercatorApi.Api.TypeIsNumeric(dt.Columns[StringPool.GetString(74378)].DataType)) return 0;
			// The number is appended directly to the filter text, so that text must end where a
			// numeric value is expected.
			if (dt.Select(StringPool.GetString(357601) + v).Length == 0) return 0;
			return v;
		}

		#endregion FindDefaultRowId

		#region LoadPeriodTable

		/// <summary>
		/// Returns null when the resource yields no DataSet.
		/// </summary>
		internal static DataTable LoadPeriodTable() {
			var ds = Globals.MainResourcesInstance.XmlToDataSet(StringPool.GetString(2253225));
			if (ds == null) return null;
			DataTable dt = ds.Tables[0];
			// Each missing column takes the type of its default value and every existing row gets
			// that value. The column has no default set, so rows added later hold DBNull there.
			foreach (KeyValuePair<string, object> s in RennoRio.MovableControls.Tools.MovableStatic.DicoMissingFields()) {
				if (!dt.Columns.Contains(s.Key)) {
					DataColumn dc = dt.Columns.Add(s.Key, s.Value.GetType());
					foreach (DataRow dr in dt.Rows) dr[s.Key] = s.Value;
				}
			}

			if (Globals.ParamsMap[StringPool.GetString(249840)] == StringPool.GetString(249857)) {
				// Select returns an array, so removing rows inside the loop does not disturb the
				// enumeration.
				foreach (DataRow dr in dt.Select(StringPool.GetString(2253248))) dt.Rows.Remove(dr);
			}

			return dt;
		}

		#endregion LoadPeriodTable

		#region LoadIdentTable

		internal static DataTable LoadIdentTable(string TableSel) {
			// Only the first character of TableSel picks the resource and the filter, so TableSel
			// must not be empty.
			var ds = Globals.MainResourcesInstance.XmlToDataSet(string.Format(StringPool.GetString(2253564), TableSel.Substring(0, 1)));
			if (ds == null) return null;
			DataTable dt = ds.Tables[0];

			// Row filtering is skipped when the option is present, and only two first characters
			// have a filter.
			if (!Globals.OptionsValue.Contains(StringPool.GetString(32914))) {
				string FiltreTypRes = null;
				if (TableSel.Substring(0, 1) == StringPool.GetString(81429)) {
					FiltreTypRes = StringPool.GetString(2253601);
				} else if (TableSel.Substring(0, 1) == StringPool.GetString(10191)) {
					FiltreTypRes = StringPool.GetString(2253622);
				}
				if (FiltreTypRes != null) {
					var rs = dt.Select(string.Format(StringPool.GetString(2253643), FiltreTypRes));
					foreach (var dr in rs) {
						dt.Rows.Remove(dr);
					}
				}
			}

			foreach (KeyValuePair<string, object> s in RennoRio.MovableControls.Tools.MovableStatic.DicoMissingFields()) {
				if (!dt.Columns.Contains(s.Key)) {
					dt.Columns.Add(s.Key, s.Value.GetType());
					foreach (DataRow dr in dt.Rows) dr[s.Key] = s.Value;
				}
			}

			// Each row's old id is replaced by a fresh Ident in two columns and tagged with
			// TableSel. Every row is then scanned: text containing the old id gets it replaced,
			// and for rows of the matched kind, values ending with the old id keep their first two
			// characters and take the new id. For example, "XY"+old becomes "XY"+uid. The scan
			// covers all rows for each row, so n rows cost n² passes.
			foreach (DataRow dr in dt.Rows) {
				var newid = dr[StringPool.GetString(4610)].ToString();
				var uid = MercatorApi.Api.Ident();
				dr[StringPool.GetString(4610)] = uid;
				dr[StringPool.GetString(270815)] = uid;
				dr[StringPool.GetString(114985)] = StringPool.GetString(4744) + TableSel;
				foreach (DataRow dr1 in dt.Rows) {
					if (dr1[StringPool.GetString(1433267)].ToString().Contains(newid)) dr1[StringPool.GetString(1433267)] = dr1[StringPool.GetString(1433267)].ToString().Replace(newid, uid);
					if (dr[StringPool.GetString(1845548)].ToString() == StringPool.GetString(975112)) {
						if (dr1[StringPool.GetString(1815547)].ToString().EndsWith(newid)) dr1[StringPool.GetString(1815547)] = dr1[StringPool.GetString(1815547)].ToString().Substring(0, 2) + uid;
					}
				}
			}

			return dt;
		}

		#endregion LoadIdentTable

		#region LoadFilteredTable

		/// <summary>
		/// With bTransfoSimu the resource name is fixed. Otherwise the base name follows field's
		/// first character. L_I_G_E_T of 5 or 6 is appended as a digit and ExclureLettrage is then
		/// ignored; otherwise ExclureLettrage adds a suffix only for the tM character.
		/// </summary>
		internal static DataTable LoadFilteredTable(int L_I_G_E_T, string field, bool bSansAff, bool ExclureLettrage, bool bTransfoSimu) {
			string t1 = field.Substring(0, 1);
			string rq;
			if (bTransfoSimu) {
				rq = StringPool.GetString(142796);
			}
			else {
				rq = (t1 == StringPool.GetString(113909)) ? StringPool.GetString(305581) : StringPool.GetString(305588);
				if (L_I_G_E_T == 5 || L_I_G_E_T == 6) rq += L_I_G_E_T.ToString();
				else if (ExclureLettrage) {
					if (t1 == StringPool.GetString(113909)) rq += StringPool.GetString(266700);
				}
			}
			var ds = Globals.MainResourcesInstance.XmlToDataSet(string.Format(StringPool.GetString(2253702), rq));
			if (ds == null) return null;
			DataTable dt = ds.Tables[0];
			if (bSansAff) {
				foreach (DataRow dr in dt.Select(StringPool.GetString(2253741))) dt.Rows.Remove(dr);
			}
			// Only the first row returned by Select is checked, and its value is swapped within
			// one of two fixed pairs.
			if (!ExclureLettrage) {
				DataRow[] drs = dt.Select(StringPool.GetString(2253933));
				if (drs.Length > 0) {
					if (drs[0][StringPool.GetString(1812728)].ToString() == StringPool.GetString(2254018)) {
						drs[0][StringPool.GetString(1812728)] = StringPool.GetString(2259732);
					}
					else if (drs[0][StringPool.GetString(1812728)].ToString() == StringPool.GetString(2265446)) {
						drs[0][StringPool.GetString(1812728)] = StringPool.GetString(2271154);
					}
				}
			}

			foreach (KeyValuePair<string, object> s in RennoRio.MovableControls.Tools.MovableStatic.DicoMissingFields()) {
				if (!dt.Columns.Contains(s.Key)) {
					DataColumn dc = dt.Columns.Add(s.Key, s.Value.GetType());
					foreach (DataRow dr in dt.Rows) dr[s.Key] = s.Value;
				}
			}

			string tM = StringPool.GetString(113909);
			string tF = StringPool.GetString(12802);
			string col = StringPool.GetString(2276862);
			// For rows whose kind is one of three values, col is set from the first character (tM
			// or tF), L_I_G_E_T from 1 to 4, and bSansAff when L_I_G_E_T is 1. A value of 7
			// applies whatever the first character is. Any other combination leaves col unchanged;
			// for example, tM with 2 picks one fixed value.
			foreach (DataRow dr in dt.Rows) {
				string dest = dr[StringPool.GetString(1845548)].ToString();
				if (dest == StringPool.GetString(975112) || dest == StringPool.GetString(975095) || dest == StringPool.GetString(975131)) {
					if (t1 == tM && L_I_G_E_T == 1 && bSansAff) dr[col] = StringPool.GetString(2276883);
					else if (t1 == tM && L_I_G_E_T == 1 && !bSansAff) dr[col] = StringPool.GetString(2276906);
					else if (t1 == tM && L_I_G_E_T == 2) dr[col] = StringPool.GetString(2276933);
					else if (t1 == tM && L_I_G_E_T == 3) dr[col] = StringPool.GetString(2276960);
					else if (t1 == tM && L_I_G_E_T == 4) dr[col] = StringPool.GetString(2276977);
					else if (t1 == tF && L_I_G_E_T == 1 && bSansAff) dr[col] = StringPool.GetString(2276998);
					else if (t1 == tF && L_I_G_E_T == 1 && !bSansAff) dr[col] = StringPool.GetString(2277019);
					else if (t1 == tF && L_I_G_E_T == 2) dr[col] = StringPool.GetString(2277048);
					else if (t1 == tF && L_I_G_E_T == 3) dr[col] = StringPool.GetString(2277071);
					else if (t1 == tF && L_I_G_E_T == 4) dr[col] = StringPool.GetString(2277080);
					else if (L_I_G_E_T == 7) dr[col] = StringPool.GetString(2277095);
				}

				// Same re-identification as in LoadIdentTable, except the tag appends the full
				// field instead of TableSel.
				var newid = dr[StringPool.GetString(4610)].ToString();
				var uid = MercatorApi.Api.Ident();
				dr[StringPool.GetString(4610)] = uid;
				dr[StringPool.GetString(270815)] = uid;
				dr[StringPool.GetString(114985)] = StringPool.GetString(4744) + field;
				foreach (DataRow dr1 in dt.Rows) {
					if (dr1[StringPool.GetString(1433267)].ToString().Contains(newid)) dr1[StringPool.GetString(1433267)] = dr1[StringPool.GetString(1433267)].ToString().Replace(newid, uid);
					if (dr[StringPool.GetString(1845548)].ToString() == StringPool.GetString(975112)) {
						if (dr1[StringPool.GetString(1815547)].ToString().EndsWith(newid)) dr1[StringPool.GetString(1815547)] = dr1[StringPool.GetString(1815547)].ToString().Substring(0, 2) + uid;
					}
				}
			}

			return dt;
		}

		#endregion LoadFilteredTable

	}

}
