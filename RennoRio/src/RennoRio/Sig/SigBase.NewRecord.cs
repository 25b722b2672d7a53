/*
 * Opens the module's signature form in search or creation mode, turns the user's choice into one
 * data row read back from the module's table, and prepares tables and forms for entering a new
 * record. Search2 builds an extra filter from the event handler, the user's settings and the
 * container form's code. It then either takes the key the form reports or runs the browse form
 * with that filter. LoadColumnConfigs builds the browse columns and select text, while
 * FillNewRecord and RecordNew reset a table or form to defaults before editing. Each path that
 * opens a SigForm calls NotifyFormClosedCustomizer and ReleaseIFormForMovableControls before
 * leaving.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using RennoRio.Forms;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Sig;
using RennoRio.Forms.Sig.SigClasses;
using RennoRio.Forms.Transfer;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Sig.SigClasses;
using RennoRio.Sig.Tools;

namespace RennoRio.Sig
{
	public abstract partial class SigBase
	{
		/// <summary>
		/// Returns the chosen row, or null when the signature definitions cannot be read, the user
		/// cancels, no key is picked or the key matches no row.
		/// </summary>
		public DataRow Search2(string compl_where, Form formContext)
		{
			// A subscriber may rewrite the filter, and its ComplWhere replaces the caller's text
			// before any conditions are appended.
			if (beforeSearch2Handler != null)
			{
				var e = new BeforeSearch2EventArgs(compl_where, formContext);
				beforeSearch2Handler(this, e);
				compl_where = e.ComplWhere;
			}

			var codeBc = GetPiedsCode(formContext);

			// The filter is kept with a leading " and " so later conditions can be chained; e.g.
			// "x=1" becomes " and (x=1)". That 5-character prefix is removed later with
			// Substring(5).
			if (compl_where.Trim() != "") compl_where = " and (" + compl_where + ")";

			// GEN module records are limited to iowner=0.
			if (Module == _SigEnum.GEN) compl_where += " and inv.iowner=0 ";

			// When the module has the 0080X field and the "sig"+Module parameter equals "1", rows
			// whose 0080X is non-zero are excluded.
			if (_fieldList.ContainsKey(Letter1 + "0080X"))
			{
				if (Globals.ParamsMap.ContainsKey("sig" + Module.ToString()))
					if (Globals.ParamsMap["sig" + Module.ToString()] == "1")
						compl_where = compl_where + " and (" + Letter1 + "0080X=0 or " + Letter1 + "0080X is null)";
			}

			// A user with an accounting code sees only rows whose 0401T is empty or equals that
			// code, or whose 0000V is listed for that code in userexpert with usernum 200. Quotes
			// are doubled before the code is embedded.
			if (Globals.CurrentUser["ucodecompta"].ToString() != "")
				if (_fieldList.ContainsKey(Letter1 + "0000V"))
					compl_where = compl_where + " and (" + Letter1 + "0401T is null or " + Letter1 + "0401T='' or " + Letter1 + "0401T='" +
								  Globals.CurrentUser["ucodecompta"].ToString().Replace("'", "''") + "' or " + Letter1.ToLower() + "0000V in (select tiers from userexpert where usernum=200 and " + Letter1.ToLower() + "0000V=tiers and vendexpuser='" + Globals.CurrentUser["ucodecompta"].ToString().Replace("'", "''") + "'))";
			// Profiles below 99 are limited to rows whose 0335T equals the profile number.
			if (Convert.ToInt32(Globals.CurrentUser["uprofilnum"]) < 99)
				if (_fieldList.ContainsKey(Letter1 + "0335T"))
					compl_where = compl_where + " and (" + Letter1.ToLower() + "0335T=" + Globals.CurrentUser["uprofilnum"].ToString() + ")";
			// A code from GetPiedsCode, when present, limits results to rows whose 0341Z matches
			// it.
			if (!string.IsNullOrEmpty(codeBc))
				if (_fieldList.ContainsKey(Letter1 + "0341Z"))
					compl_where += string.Format(" and {0}" + "0341Z='{1}' ", Letter1.ToLower(), codeBc.Replace("'", "''"));

			// Loads the module's field definitions; a blank row is added so the form has an empty
			// record to take the search criteria.
			var search = Api.Zselect(Globals.RepData, "select * from sig where sigmodule=" + moduleKind.ToString() + " and trim(sigfield)<>''");

			if (search == null) return null;

			var row = search.Tables[0].NewRow();
			Api.DataRowResetContent(row, true);

			search.Tables[0].Rows.Add(row);

			using (SigForm sigForm = new SigForm(this, SigFormMode.Search, search.Tables[0]))
			{
				sigForm.BlueTheme.Visible = false;
				sigForm.parentForm = formContext;

				DialogResult sigFormResult = sigForm.ShowDialog(Globals.ScreenWindow);

				// Only an OK close continues; any other result falls through to cleanup and null.
				if (sigForm.DialogResult == DialogResult.OK)
				{
					string rtrimTable;

					// A non-empty ModuleLabelText is used directly as the 0001V key, and the
					// browse form is skipped.
					if (!string.IsNullOrEmpty(sigForm.ModuleLabelText))
					{
						rtrimTable = sigForm.ModuleLabelText;
					}
					else
					{
						string complWhere = "";

						if (sigForm.CustomerRecord != null)
						{
							// With a customer record and a non-zero 0004Z, the search filters on
							// that number alone; otherwise BuildWhereClause derives the filter
							// from the form.
							if (Convert.ToInt64(sigForm.DataSourceRow[Letter1 + "0004Z"]) != 0L)
							{
								complWhere = string.Format(" and " + Letter1.ToLower() + "0004Z={0} ",
											 Convert.ToInt64(sigForm.DataSourceRow[Letter1 + "0004Z"]));
							}
							else
								complWhere = BuildWhereClause(sigForm);
						}
						else complWhere = BuildWhereClause(sigForm);

						// With only the preset filter, its leading " and " is removed; with both,
						// the preset is appended. The next check strips a leading " and " from
						// either source so the text can follow "where".
						if (complWhere == "" && compl_where != "")
							complWhere = compl_where.Substring(5, compl_where.Length - 5);
						else if (complWhere != "")
							complWhere = complWhere + compl_where;
						if (complWhere.StartsWith(" and "))
							complWhere = complWhere.Substring(5, complWhere.Length - 5);

						string asc;
						// The sort column comes from a non-empty "limcod"+Letter1 parameter,
						// otherwise from the 0000V field.
						if (Globals.ParamsMap.ContainsKey("limcod" + Letter1))
							if (Globals.ParamsMap["limcod" + Letter1] != "")
								asc = Globals.ParamsMap["limcod" + Letter1];
							else
								asc = Letter1 + "0000V";
						else
							asc = Letter1 + "0000V";

						// An empty string back from the browse form means nothing was chosen.
						rtrimTable = ShowBrowseForm(complWhere, asc, "",
												SigBrowseSearchType.FilterSearch, "", sigForm);
					}

					if (rtrimTable == "")
					{
						sigForm.NotifyFormClosedCustomizer();
						MovableStatic.ReleaseIFormForMovableControls(sigForm);
						return null;
					}

					// Reads the chosen record again by its 0001V key, passed as a parameter,
					// selecting the columns held in description.
					DataSet resDataSet = Api.Zselect(Globals.RepDataValue,
										"select " + description + " from " + Module.ToString() + " where " + Letter1 + "0001V=@param0",
                                        new MercatorSqlParam("param0", rtrimTable, SqlDbType.Char ));

					if (resDataSet == null || resDataSet.Tables[0].Rows.Count == 0)
					{
						sigForm.NotifyFormClosedCustomizer();
						MovableStatic.ReleaseIFormForMovableControls(sigForm);

						return null;
					}

					//Suppression des blancs et z?ros ? droite
					Api.TrimEndDataTable(resDataSet.Tables[0], false, new[] { Letter1 + "0000V" });

					sigForm.NotifyFormClosedCustomizer();
					MovableStatic.ReleaseIFormForMovableControls(sigForm);

					// Only the first row is returned, even if several rows share the key.
					return resDataSet.Tables[0].Rows[0];
				}

				sigForm.NotifyFormClosedCustomizer();
				MovableStatic.ReleaseIFormForMovableControls(sigForm);
			}

			return null;
		}

		/// <summary>
		/// Creates a record with no forced values and the default parent window.
		/// </summary>
		public DataRow NewRecordInModalForm()
		{
			return NewRecordInModalForm(new Dictionary<string, object>());
		}

		/// <summary>
		/// Permet de forcer des valeurs Get pour la cr?ation du nouvel enregistrement
		/// </summary>
		/// <param name="forcedValues">Dictionaire des valeurs Get ? forcer ("nom du champ", Valeur)</param>
		/// <returns></returns>
		public DataRow NewRecordInModalForm(Dictionary<string, object> forcedValues)
		{
			return NewRecordInModalForm(forcedValues, null);
		}

		/// <summary>
		/// Permet de forcer des valeurs Get pour la cr?ation du nouvel enregistrement avec le formContext sp?cifi?
		/// </summary>
		/// <param name="forcedValues">Dictionaire des valeurs Get ? forcer ("nom du champ", Valeur)</param>
		/// <param name="formContext">formulaire parent que le formulaire modal prendra en r?f?rence. En l'occurence "Globals.ScreenWindow" si null</param>
		/// <returns></returns>
		public DataRow NewRecordInModalForm(Dictionary<string, object> forcedValues, Form formContext)
		{
			// Unlike Search2, this has no preset filter or browse step; only a key reported in
			// ModuleLabelText leads to a row.
			var search = Api.Zselect(Globals.RepDataValue, "select * from sig where sigmodule=" + moduleKind.ToString() + " and trim(sigfield)<>''");
			if (search == null) return null;

			var row = search.Tables[0].NewRow();
			Api.DataRowResetContent(row, true);

			search.Tables[0].Rows.Add(row);

			using (SigForm sigForm = new SigForm(this, SigFormMode.Search, search.Tables[0], forcedValues))
			{
				sigForm.BlueTheme.Visible = false;
				sigForm.parentForm = formContext;

				sigForm.ShowDialog(formContext == null ? Globals.ScreenWindow : formContext);

				if (sigForm.DialogResult == DialogResult.OK)
				{
					// An OK close with an empty ModuleLabelText yields null, as a cancel does.
					if (!string.IsNullOrEmpty(sigForm.ModuleLabelText))
					{
						// Selects FieldsListForSelectRtrim, not the description columns that
						// Search2 uses.
						var resDataSet =
							Api.Zselect(Globals.RepDataValue, "select " + FieldsListForSelectRtrim + " from " +
										 Module.ToString() + " where " + Letter1 + "0001V=@param0",
										 new MercatorSqlParam("param0", sigForm.ModuleLabelText, SqlDbType.Char));

						if (resDataSet == null || resDataSet.Tables[0].Rows.Count == 0)
						{
							sigForm.NotifyFormClosedCustomizer();
							MovableStatic.ReleaseIFormForMovableControls(sigForm);

							return null;
						}

						//Suppression des blancs et z?ros ? droite
						Api.TrimEndDataTable(resDataSet.Tables[0], false, new[] { Letter1 + "0000V" });

						sigForm.NotifyFormClosedCustomizer();
						MovableStatic.ReleaseIFormForMovableControls(sigForm);

						return resDataSet.Tables[0].Rows[0];
					}
				}

				sigForm.NotifyFormClosedCustomizer();
				MovableStatic.ReleaseIFormForMovableControls(sigForm);
			}

			return null;
		}

		/// <summary>
		/// Returns null for any other form type, and for a transfer form whose codes fail both
		/// tests below.
		/// </summary>
		internal string GetPiedsCode(Form containerForm)
		{
			string codeBc = null;
			
		    if (containerForm is BookingForm) {
                // Booking forms read d0326t from PIEDS_C, and billing forms read it from PIEDS.
                codeBc = (((BookingForm)containerForm)).BookingEngine.PIEDS_C["d0326t"].ToString();
		    }
		    else if (containerForm is BillingForm) {
				codeBc = (((BillingForm)containerForm)).BillingEngine.PIEDS["d0326t"].ToString();
			}
		    else if (containerForm is TransferForm) {
		        var engine = (((TransferForm)containerForm)).TransferEngine;
                var d0374t = engine.PIEDS_D["d0374t"].ToString();
                var d0370t = engine.PIEDS_D["d0370t"].ToString();
		        // d0370t is used when it is set, is not "DEV" and d0374t is empty; otherwise
		        // d0374t is used if it is set and not "DEV". E.g. d0370t="A1", d0374t="" gives
		        // "A1"; d0370t="A1", d0374t="B2" gives "B2"; d0370t="DEV", d0374t="" gives null.
		        if (d0370t != "" && d0374t == "" && d0370t != "DEV") codeBc = d0370t;
		        else if (d0374t != "" && d0374t != "DEV") codeBc = d0374t;
		    }

		    return codeBc;
		}
			
		/// <summary>
		/// Rebuilds columnConfigs and browseSql from the signature rows in group 1 or 2, ordered by
		/// sigordre, with the 0001V key as the first column.
		/// </summary>
		internal void LoadColumnConfigs(MercatorSqlConnection sqlConnection)
		{
			columnConfigs = new List<ListeConfig>();
			string fieldsList = " " + Letter1 + "0001V ";

			// Without the 0080X field, 0410Y is selected as an empty literal so the column exists
			// either way.
			if (_fieldList.ContainsKey(Letter1 + "0080X"))
				fieldsList = fieldsList + "," + Letter1 + "0410Y";
			else
				fieldsList += ",'' as " + Letter1 + "0410Y" + " ";

			DataSet resDataSetA = Api.Zselect(sqlConnection, "select * from sig const where sigmodule=@param0 and (siggroup=1 or siggroup=2) order by sigordre ", new MercatorSqlParam("param0", Module, SqlDbType.Char));

			if (resDataSetA != null)
			{
				SignatureTables.SeedDetailRows(resDataSetA.Tables[0], Module);

				foreach (DataRow unRow in resDataSetA.Tables[0].Rows)
				{
					string alias;
					// The alias is "X" for $SqlSubQuery or "A" otherwise, followed by the first 11
					// characters of the lowercased Xsha1 of the field expression.
					if (unRow["sigfield"].ToString().Trim() == "$SqlSubQuery")
						alias = "X" + Api.Xsha1(unRow["sigfield"].ToString().Trim()).ToLower().Substring(0, 11);
					else
						alias = "A" + Api.Xsha1(unRow["sigfield"].ToString().Trim()).ToLower().Substring(0, 11);

					fieldsList = fieldsList + "," + unRow["sigfield"].ToString().Trim() + " as " + alias;

					// The last flag is true only when sigched1 is not null and equals 34 or 165.
					columnConfigs.Add(new ListeConfig(alias,
														 unRow["sigfield"].ToString().Trim(),
														 Convert.ToInt32(unRow["sigtri"]),
														 Convert.ToInt32(unRow["sigticon"]),
														 unRow["sigettext"].ToString().Trim(),
														 unRow["sigttext1"].ToString().Trim(),
														 unRow["sigttext2"].ToString().Trim(),
														 unRow["sigttext3"].ToString().Trim(),
														 unRow["sigttext4"].ToString().Trim(),
														 ((unRow["sigched1"] != DBNull.Value) && ((Convert.ToInt32(unRow["sigched1"]) == 34) || (Convert.ToInt32(unRow["sigched1"]) == 165)))));
				}
			}
			
			// browseSql starts at the column list and ends after the table name, with no "select"
			// keyword or where clause.
			browseSql = string.Concat(new object[] { fieldsList, " from ", Module });
		}

		/// <summary>
		/// Defaults are stored as XML in the sig row with an empty sigfield. A row is returned only
		/// when that XML yields exactly one table with exactly one row; otherwise null.
		/// </summary>
		public DataRow DefaultValues()
		{
			var search = Api.Zselect(Globals.RepDataValue, "select sigdefxml from sig where sigmodule=@param0 and sigfield=''", new MercatorSqlParam("param0", moduleKind.ToString(), SqlDbType.Char));

			if (search == null || search.Tables[0].Rows.Count == 0)
				return null;

			var rowsSch = search.Tables[0].Rows[0];

			DataSet resDataSetA = Api.DataSetFromXmlString(rowsSch["sigdefxml"].ToString());

			if (resDataSetA != null)
			{
				if (resDataSetA.Tables.Count == 1)
				{
					if (resDataSetA.Tables[0].Rows.Count == 1)
					{
						return resDataSetA.Tables[0].Rows[0];
					}
				}
			}

			return null;
		}

		/// <summary>
		/// Makes sure a first row exists, clears it unless keepCurrentData is set, and overlays the
		/// stored defaults.
		/// </summary>
		public void FillNewRecord(DataTable dt, bool keepCurrentData)
		{
			if (dt.Rows.Count == 0)
				dt.Rows.Add(dt.NewRow());

			if (!keepCurrentData)
				Api.DataRowResetContent(dt.Rows[0], true);

			var defaultValuesRow = DefaultValues();
			// The snapshot is taken before the defaults are merged, so with keepCurrentData the
			// earlier values can be merged back over them.
			var rowFilled = dt.Copy().Rows[0];

			if (defaultValuesRow != null)
				Api.DataRowMerge(dt.Rows[0], defaultValuesRow);

			if (keepCurrentData)
				Api.DataRowMerge(dt.Rows[0], rowFilled, false, true);

			// IMM records get fixed starting values, and i0600n is set to 5 only when
			// PeriodicityImmValue is zero.
			if (moduleKind == _SigEnum.IMM)
			{
				dt.Rows[0]["i0504z"] = Globals.ParamsMap["limint"];
				dt.Rows[0]["i0002n"] = -999;
				dt.Rows[0]["i0042n"] = -999;

				if ( (int)Globals.PeriodicityImmValue  == 0)
					dt.Rows[0]["i0600n"] = 5;
			}

			// AcceptChanges marks the filled row as unchanged, so the defaults are not pending
			// changes.
			dt.AcceptChanges();
		}

		/// <summary>
		/// Reads the field definitions, opens the form through Read with no record and clears it
		/// for a new entry. Returns null if the definitions or the form cannot be obtained.
		/// </summary>
		public SigForm RecordNew()
		{
			string sigSearch = "select * from sig where sigmodule=" + Module.ToString() + " and trim(sigfield)<>''";
			var search = Api.Zselect(Globals.RepData, sigSearch);
			if (search == null) return null;
			
			var sigForm = Read(null, search.Tables[0]);

			if (sigForm != null)
				RecordNew(sigForm);

			return sigForm;
		}

		public void RecordNew(SigForm sigForm)
		{
			// SetUserMode is called with false before filling, and each control's UserMode is set
			// back to true in the loop below.
			SetUserMode(sigForm, false);

			FillNewRecord(sigForm.SourceTable, false);

			sigForm.TitleLabel.Text = "";
			sigForm.StatusLabel.Text = "";
			sigForm.SubtitleLabel.Text = "";

			//Important de le mettre ? apr?s le remplissage de SourceTable
			sigForm.Sig.FilterClear(sigForm);

			// Every control in ControlsByName is cast to IMovableControl below, so a control
			// without that interface would throw InvalidCastException.
			foreach (Control movableControl in sigForm.ControlsByName.Values)
			{
				if (movableControl is MovableGrid)
				{
					var movableGrid = (MovableGrid)movableControl;
					if (movableGrid._grid.DataSource != null)
					{
						var dataTable = (DataTable)movableGrid._grid.DataSource;
						// AcceptChanges after clearing leaves the grid's table with no pending
						// deletions.
						dataTable.Rows.Clear();
						dataTable.AcceptChanges();
					}
				}
				else if (movableControl is MovableTextBox)
				{
					//Permet d'initialiser les SigLabel avant le OnAfterRead
					var movableTextBox = (MovableTextBox) movableControl;
					if (movableTextBox.labelTargetSig != null)
					{
						movableTextBox.labelTargetSig.UpdateContent();
					}
				}
					
				if (movableControl is IMovableGridWithNewRecordSupport)
				{
					var controlWithNew = (IMovableGridWithNewRecordSupport) movableControl;
					// Grids that support new records get NewRecordSupport with an empty string
					// before OnAfterRead runs.
					controlWithNew.NewRecordSupport("");
				}

				var movableControlInterface = (IMovableControl) movableControl;
				movableControlInterface.OnAfterRead(new EventArgs());
				movableControlInterface.UserMode = true;
			}

			ApplyToForm(sigForm);

			sigForm.FocusFirstControlInCurrentTab();
		}		
	}
}
