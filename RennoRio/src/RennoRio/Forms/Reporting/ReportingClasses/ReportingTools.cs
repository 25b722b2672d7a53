/*
 * Provides the reporting actions of a form: picking report definitions, asking the user for the
 * values their SQL templates need, running the queries, and sending the results to a file export,
 * the report engine, a tunnel command or a job assembly. ShowReportingDialog builds a
 * DialogAskReportingRet from the user's choice, and RunReportingResult takes that object and picks
 * one of four paths from its flags and templates. CreateSqlParameters rewrites the templates in
 * place and collects typed parameters by opening one dialog per placeholder family it finds.
 * GetCustomizer and FillDataset let an assembly stored with a report alter the SQL and the dataset
 * before output. All shared state (language, current user, database handles, screen owner) is read
 * from Globals.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Reflection;
using System.Text;
using System.Windows.Forms;

using MercatorApi;
using MercatorExporter;

using RennoRio.Sig;
using RennoRio.Forms.Sig;
using RennoRio.Reporting;
using RennoRio.Forms.Reporting.ReportingDialogs;
using RennoRio.ICustomizers;
using RennoRio.Wait;
using RennoRio._Dialogs;

using Dialogs2;

namespace RennoRio.Forms.Reporting.ReportingClasses
{
    /// <summary>
    /// Stateless helper class; every method reads its context from Globals and from the docum rows
    /// it is given.
    /// </summary>
    public static class ReportingTools
    {
		/// <summary>
		/// Returns null when either query fails or the list dialog closes with no selected key.
		/// Otherwise it returns the docum rows of the categories ticked in the list, bound to the
		/// calling form.
		/// </summary>
		internal static DialogAskReportingRet ShowReportingDialog(string message, SigForm sigForm, string selectionKey)
		{
			_SigEnum module = sigForm.SigData.Module;
			string innerClause = Globals.RepDataValue;
			// The WHERE clause is assembled from six fragments, and slots 1, 2 and 4 may be empty
			// so only the filters that apply are kept. For example, a user with USER_DEPOTS 99, an
			// empty ACTIVE_MODULE and the flag off gets "... where USER_ROLE<=@3 and
			// (langue01='00' or langue01={0}) and treeflag={1} order by libelle".
			string[] array = new string[6];
			array[0] = "Select state01=f00201 from sts (nolock) where ";
			string[] array2 = array;
			int num = 1;
			string ct;
			// A USER_DEPOTS value of 99 or more drops the depot filter. Below that, rows are
			// limited to depots_affectations entries whose ID_USER equals @2, and @2 is bound to
			// that same USER_DEPOTS value.
			if (Convert.ToInt32(Globals.CurrentUser["USER_DEPOTS"]) >= 99)
			{
				ct = "";
			}
			else
			{
				ct = "ID_DEPOT in (select ID from depots_affectations where ID_USER=@2) and ";
			}
			array2[num] = ct;
			// The module filter is added only when the user has a non-empty ACTIVE_MODULE,
			// although @1 is always bound to the calling form's module.
			array[2] = ((Globals.CurrentUser["ACTIVE_MODULE"].ToString() != "") ? "ACTIVE_MODULE<=@1 and " : "");
			array[3] = "USER_ROLE<=@3 and ";
			array[4] = (Globals.IsMajuroFlag ? "linkfav=1 and " : "");
			// {0} and {1} are filled by string.Format on the next line: {0} gets the current
			// language and {1} gets 1 when SqlMajorVersion is 9 or higher, else 0.
			array[5] = "(langue01='00' or langue01={0}) and treeflag={1} order by libelle";
			DataSet dataSet = MercatorApi.Api.Zselect(innerClause, string.Format(string.Concat(array), Globals.Langue, (Globals.SqlMajorVersion >= 9) ? 1 : 0), new MercatorSqlParam("@1", module, SqlDbType.Char), new MercatorSqlParam("@2", Globals.CurrentUser["USER_DEPOTS"], SqlDbType.SmallInt), new MercatorSqlParam("@3", Globals.CurrentUser["USER_ROLE"], SqlDbType.Char));
			if (dataSet == null)
			{
				return null;
			}
			MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
			// The list shows the category rows with selectionKey preselected. The later loop reads
			// CheckedRows, not SelectedKey, to build the category list.
			ListSelectionForm listForm = new ListSelectionForm(dataSet.Tables[0], selectionKey, OkOnlyi: true, MultiSelecti: false);
			listForm.HeaderPanel.Text = Dialogs.CleanMessageText(message);
			listForm.CancelBtn.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);
			listForm.OpenButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Créer à partir des documents sélectionnés", "Create from selected documents", "Erstellen Sie aus den ausgewählten Dokumenten");
			listForm.SaveButton.Tooltip = _Divers.Iif_langue(Globals.Langue, "Procéder à une modification en masse sur les documents créés à partir des documents sélectionnés", "Proceed to a mass modification on the documents created from the selected documents", "Gehen Sie zu einer Massenänderung an den Dokumenten, die aus den ausgewählten Dokumenten erstellt wurden");
			// The owner code is the module name padded to ten characters; a module named STOCK
			// gives "STOCK" followed by five spaces.
			listForm.OwnerCode = module.ToString().PadRight(10);
			listForm.DialogTitle = (Globals.Langue).ToString();
			listForm.OpenButton.Visible = true;
			listForm.SaveButton.Visible = true;
			string c = "";
			// The dialog is modal. An empty SelectedKey after it closes is treated as a cancel,
			// and the method returns null before any docum query runs.
			listForm.ShowDialog(Globals.ScreenWindow);
			c = listForm.SelectedKey;
			listForm.Dispose();
			if (c == "")
			{
				return null;
			}
			string b = "";
			// Builds the quoted, comma-separated IN list from IDF0018 of every ticked row, passing
			// each value through UnquoteSql before quoting. For example, ticked rows A1 and B2
			// give 'A1','B2'.
			foreach (DataRow row in listForm.CheckedRows)
			{
				b = b + ((b == "") ? "" : ",") + $"'{MercatorApi.Api.UnquoteSql(row["IDF0018"].ToString())}'";
			}
			string innerClause2 = Globals.RepDataValue;
			// The first branch takes reports that have a name in the current language. It skips
			// legacy rows and rows whose statelabel01 is 'N', and for IS_ALLDOCS rows it requires
			// SQL in the current language.
			string b2 = $"select REQSQL,libelle=NAME{Globals.Langue},docum.* from docum inner join reportings on docum.id_reporting=reportings.id where IDF0018 in ({b}) and IS_LEGACY=0 and (statelabel01 is null or statelabel01<>'N') and (IS_ALLDOCS=0 or (REQSQL{Globals.Langue}>'' and REQSQL{Globals.Langue} is not null)) and NAME{Globals.Langue}>'' and NAME{Globals.Langue} is not null";
			// The second branch of the union returns IS_ALLDOCS rows that lack SQL in the current
			// language, using REQSQL00 and NAME00 instead. Both branches are sorted together by
			// libelle.
			dataSet = MercatorApi.Api.Zselect(innerClause2, $"{b2}\nunion all select REQSQL00,NAME00,docum.* from docum inner join reportings on docum.id_reporting=reportings.id where IDF0018 in ({b}) and IS_LEGACY=0 and (statelabel01 is null or statelabel01<>'N') and IS_ALLDOCS<>0 and (REQSQL{Globals.Langue}='' or REQSQL{Globals.Langue} is null) \norder by libelle");
			if (dataSet == null)
			{
				return null;
			}
			MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
			// Only the calling form is registered, keyed by its module. CreateSqlParameters uses
			// this map for @DCAT_ substitution and for column-named parameters, and the legacy
			// path uses it to build its tunnel command.
			Dictionary<_SigEnum, SigForm> dictionary = new Dictionary<_SigEnum, SigForm>();
			dictionary.Add(sigForm.SigData.Module, sigForm);
			// The result carries the list form's Preview and IsFixed flags. These were read after
			// the form was disposed, so they must be plain stored values.
			DialogAskReportingRet dialogAskReportingRet = new DialogAskReportingRet(listForm.Preview, listForm.IsFixed, dataSet.Tables[0].Select("", "libelle" + Globals.Langue), dictionary);
			return dialogAskReportingRet;
		}

		/// <summary>
		/// Walks reqSqls and docum as parallel arrays, so docum needs at least reqSqls.Length rows.
		/// Templates are rewritten through the ref array, and two status columns are added to each
		/// row's table. The method returns null as soon as any dialog is cancelled; otherwise it
		/// returns every parameter the combined templates reference.
		/// </summary>
		public static List<MercatorApi.MercatorSqlParam> CreateSqlParameters(ref string[] reqSqls, DataRow[] docum, Dictionary<_SigEnum, SigForm> DicoSigForms)
		{
			// The default prompt is replaced by each row's non-empty PARAM_DESCRIPTION. Because
			// the loop runs before the @STOCK prompts, those prompts show the last non-empty
			// description.
			string prompt = _Divers.Iif_langue(Globals.Langue, "Veuillez saisir la valeur du paramètre", "Please, enter the parameter value", "Bitte, geben Sie den Wert des Parameters ein");
			// Accumulates the upper-cased, already rewritten text of every template. Placeholder
			// checks after the loop therefore see all reports at once, and each value is asked
			// only once even when several reports use it.
			string b = "";
			// Depot index taken from an @DEPOTINn token and handed to every FieldPickerForm. It
			// stays 0 when no template has one, and the last template with a digit wins.
			short num = 0;
			for (int num2 = 0; num2 < reqSqls.Length; num2++)
			{
				if (docum[num2]["PARAM_DESCRIPTION"].ToString() != "")
				{
					prompt = docum[num2]["PARAM_DESCRIPTION"].ToString();
				}
				// The status columns are created on demand so the writes below cannot fail on a
				// table that lacks them. Each row is then reset to an empty REFUSED_PARAMS and the
				// generic "Parameters" description.
				if (!docum[num2].Table.Columns.Contains("REFUSED_PARAMS"))
				{
					docum[num2].Table.Columns.Add(new DataColumn("REFUSED_PARAMS", typeof(string)));
				}
				if (!docum[num2].Table.Columns.Contains("PARAM_DESCRIPTION_RESULT"))
				{
					docum[num2].Table.Columns.Add(new DataColumn("PARAM_DESCRIPTION_RESULT", typeof(string)));
				}
				docum[num2]["REFUSED_PARAMS"] = "";
				docum[num2]["PARAM_DESCRIPTION_RESULT"] = _Divers.Iif_langue(Globals.Langue, "Paramètres", "Parameters", "Parameters");
				// Upper-cased copy used only for detection, so these checks ignore case while
				// reqSqls keeps its original casing. The @DCAT_ check below searches reqSqls
				// itself and is case-sensitive.
				string text = reqSqls[num2].ToUpper();
				// When any of these placeholders appears, the template is first handed to
				// ItemPickerForm together with the nine FOX_PARAM captions of the row.
				if (text.IndexOf("@POS") > -1 || text.IndexOf("@DATEBETWEEN1") > -1 || text.IndexOf("@MOISBETWEEN") > -1 || text.IndexOf("@EXERBETWEEN") > -1 || text.IndexOf("@DEPOTDEF") > -1 || text.IndexOf("@USERCONNECTED") > -1 || text.IndexOf("@STOCK") > -1 || text.IndexOf("@ANAFLAG") > -1 || text.IndexOf("@LIGNE") > -1)
				{
					string[] array = new string[9];
					// Fills slots 0 to 8 from columns FOX_PARAM1 to FOX_PARAM9, which must all
					// exist on the docum row.
					for (int i = 1; i <= 9; i++)
					{
						array[i - 1] = docum[num2]["FOX_PARAM" + i].ToString();
						// A multilingual caption holds one segment per language between "X=>" and
						// ">>>X" markers. Each segment is read with StrExtract, and the current
						// language's segment is used unless it is empty, in which case LangueDef's
						// is used. For example, "D=>Menge>>>D" yields "Menge" when the language is
						// D.
						if (IsMultilingualText(array[i - 1]))
						{
							Dictionary<ApiLangues, string> dictionary = new Dictionary<ApiLangues, string>();
							foreach (ApiLangues value in Enum.GetValues(typeof(ApiLangues)))
							{
								dictionary.Add(value, MercatorApi.Api.StrExtract(array[i - 1], $"{value}=>", $">>>{value}"));
							}
							if (dictionary[Globals.Langue] != "")
							{
								array[i - 1] = dictionary[Globals.Langue];
							}
							else
							{
								array[i - 1] = dictionary[Globals.LangueDef];
							}
						}
					}
					// Cancelling the picker abandons the whole parameter build. On OK the template
					// is replaced by the picker's rewritten text.
					using (ItemPickerForm itemPicker = new ItemPickerForm(reqSqls[num2], array, docum[num2]["REPORT_DESCRIPTION_" + Globals.Langue].ToString().Trim()))
					{
						if (itemPicker.ShowDialog(Globals.iw) != DialogResult.OK)
						{
							return null;
						}
						reqSqls[num2] = itemPicker.template;
					}
					// The detection copy is refreshed because the picker may have added or removed
					// placeholders.
					text = reqSqls[num2].ToUpper();
				}
				if (text.IndexOf("@RFS") > -1)
				{
					// AskRfs receives the current template and a true flag for @RFS, or false for
					// @RFSO. A cancel returns null; otherwise the template becomes the dialog's
					// sqlText.
					using (AskRfs askRfs = new AskRfs(reqSqls[num2], true))
					{
						askRfs.ShowDialog(Globals.iw);
						if (askRfs.DialogResult != DialogResult.OK)
						{
							return null;
						}
						reqSqls[num2] = askRfs.sqlText;
					}
				}
				if (text.IndexOf("@RFSO") > -1)
				{
					using (AskRfs askRfs2 = new AskRfs(reqSqls[num2], false))
					{
						askRfs2.ShowDialog(Globals.iw);
						if (askRfs2.DialogResult != DialogResult.OK)
						{
							return null;
						}
						reqSqls[num2] = askRfs2.sqlText;
					}
				}
				// For each registered form whose module-specific @DCAT_<module> token appears in
				// the template, the token is replaced. Forms with null values are skipped.
				foreach (KeyValuePair<_SigEnum, SigForm> DicoSigForm in DicoSigForms)
				{
					if (DicoSigForm.Value == null)
					{
						continue;
					}
					if (reqSqls[num2].IndexOf("@DCAT_" + DicoSigForm.Value.Sig.Module.ToString()) > -1)
					{
						// Stays at 2 when the form has no filter criteria, so no question is
						// asked. An answer of 3 aborts everything, 1 substitutes a genealogie
						// subquery over the form's FilterCriteria, and any other answer
						// substitutes the quoted marker '@DCAT@'.
						int num3 = 2;
						if (DicoSigForm.Value.FilterCriteria != "")
						{
							string value2 = DicoSigForm.Value.Sig.Caption[Globals.Langue];
							if (Globals.Langue != ApiLangues.D)
							{
								// The caption is lower-cased for the sentence, except in language
								// D where it keeps its capitals.
								value2 = value2.ToLower();
							}
							num3 = Dialogs.AnswerYesNoCancel(string.Format(_Divers.Iif_langue(Globals.Langue, "Voulez vous travailler sur les {0} sélectionnés ?", "Do you want to work on the selected {0}?", "Möchten Sie mit den ausgewählten {0} arbeiten?"), value2) + "\n\n" + DicoSigForm.Value.FilterCriteria);
							if (num3 == 3)
							{
								return null;
							}
						}
						string newValue = ((num3 == 2) ? "'@DCAT@'" : (" (select o=genoid from [genealogie] where o in (" + DicoSigForm.Value.FilterCriteria + "))"));
						reqSqls[num2] = reqSqls[num2].Replace("@DCAT_" + DicoSigForm.Value.Sig.Module.ToString(), newValue);
						// When the selection is used, the row records the substituted subquery and
						// a matching description so the output can state which records it covers.
						if (num3 == 1)
						{
							docum[num2]["REFUSED_PARAMS"] = newValue;
							docum[num2]["PARAM_DESCRIPTION_RESULT"] = _Divers.Iif_langue(Globals.Langue, "Documents correspondants aux enregistrements sélectionnés dans la liste ci-dessous", "Documents corresponding to records selected in the list below", "Dokumente, die den im folgenden Listenfeld ausgewählten Datensätzen entsprechen");
						}
					}
				}
				// The lowest digit n for which @DEPOTINn appears becomes the depot index, and that
				// token is renamed to plain @DEPOTIN. For example, "@DEPOTIN3" sets num to 3. The
				// rename is a case-sensitive Replace on reqSqls, while detection used the
				// upper-cased copy.
				if (text.Contains("@DEPOTIN"))
				{
					for (short num4 = 0; num4 <= 9; num4++)
					{
						if (text.Contains("@DEPOTIN" + num4))
						{
							num = num4;
							reqSqls[num2] = reqSqls[num2].Replace("@DEPOTIN" + num4, "@DEPOTIN");
							break;
						}
					}
				}
				// Appended only after every rewrite of this template, so the later checks see the
				// final placeholders.
				b += reqSqls[num2].ToUpper();
			}
			// These three parameters are added whatever the templates contain. @DEPOTDEF starts
			// from the user's default depot.
			List<MercatorApi.MercatorSqlParam> list = new List<MercatorApi.MercatorSqlParam>();
			list.Add(new MercatorApi.MercatorSqlParam("@LANG", Globals.Langue, SqlDbType.Char));
			list.Add(new MercatorApi.MercatorSqlParam("@COMPLEMENT", Globals.UserIdValue, SqlDbType.Char));
			list.Add(new MercatorApi.MercatorSqlParam("@DEPOTDEF", Globals.DepotDefCustom, SqlDbType.Char));
			// Every data-source column whose "@" + upper-cased name appears in any template is
			// bound to the form's current row value. A column named Ref, for example, fills @REF.
			foreach (KeyValuePair<_SigEnum, SigForm> DicoSigForm2 in DicoSigForms)
			{
				if (DicoSigForm2.Value == null)
				{
					continue;
				}
				foreach (DataColumn column in DicoSigForm2.Value.DataSource.Columns)
				{
					if (b.IndexOf("@" + column.ColumnName.ToUpper()) > -1)
					{
						list.Add(new MercatorApi.MercatorSqlParam("@" + column.ColumnName.ToUpper(), DicoSigForm2.Value.DataSourceRow[column]));
					}
				}
			}
			// Each family below follows one pattern: if only the base token appears, one value is
			// asked; if its "2" variant also appears, a pair is asked and both are bound. A null
			// from any dialog means cancel and discards the whole list.
			if (b.IndexOf("@DATEBETWEEN1") > -1)
			{
				if (b.IndexOf("@DATEBETWEEN2") == -1)
				{
					DateTime[] array2 = RennoRio.Dialogs.AskDate(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une date", "Please enter a date", "Gib ein Datum ein"));
					if (array2 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DATEBETWEEN1", array2[0], SqlDbType.DateTime));
				}
				else
				{
					DateTime[] array3 = RennoRio.Dialogs.AskDates(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une période de dates", "Please enter a period of dates", "Gib einen Datumsbereich ein"));
					if (array3 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DATEBETWEEN1", array3[0], SqlDbType.DateTime));
					list.Add(new MercatorApi.MercatorSqlParam("@DATEBETWEEN2", array3[1], SqlDbType.DateTime));
				}
			}
			// Months are bound as Char, taken from the strings the month dialogs return.
			if (b.IndexOf("@MOISBETWEEN") > -1)
			{
				if (b.IndexOf("@MOISBETWEEN2") == -1)
				{
					string text2 = RennoRio.Dialogs.AskMonthYear(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir un mois", "Please, enter a month", "Bitte, geben Sie einen Monat ein"));
					if (text2 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@MOISBETWEEN", text2, SqlDbType.Char));
				}
				else
				{
					string[] array4 = RennoRio.Dialogs.AskMonthYears(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une période de mois", "Please enter a period of month", "Gib einen Alter von Monaten ein"));
					if (array4 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@MOISBETWEEN", array4[0], SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@MOISBETWEEN2", array4[1], SqlDbType.Char));
				}
			}
			// Periods are bound by their combo Id.
			if (b.IndexOf("@POS") > -1)
			{
				if (b.IndexOf("@POS2") == -1)
				{
					DialogAskComboRet posDesc = RennoRio.Dialogs.AskPeriod(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une période", "Please enter a period", "Bitte ein Zeitraum eingeben"));
					if (posDesc == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@POS", posDesc.Id, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array5 = RennoRio.Dialogs.AskPeriods(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une période de période", "Please enter a period of period", "Bitte ein Zeitraum eingeben"));
					if (array5 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@POS", array5[0].Id, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@POS2", array5[1].Id, SqlDbType.Char));
				}
			}
			// Fiscal years are bound as SmallInt from NumericId.
			if (b.IndexOf("@EXERBETWEEN") > -1)
			{
				if (b.IndexOf("@EXERBETWEEN2") == -1)
				{
					DialogAskComboRet fiscalYearDesc = RennoRio.Dialogs.AskExercice(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une année fiscale", "Please enter a fiscal year", "Bitte Geben Sie ein Geschäftsjahr"));
					if (fiscalYearDesc == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@EXERBETWEEN", fiscalYearDesc.NumericId, SqlDbType.SmallInt));
				}
				else
				{
					DialogAskComboRet[] array6 = RennoRio.Dialogs.AskExercices(_Divers.Iif_langue(Globals.Langue, "Veuillez saisir une année fiscale", "Please enter a fiscal year", "Bitte Geben Sie ein Geschäftsjahr"));
					if (array6 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@EXERBETWEEN", array6[0].NumericId, SqlDbType.SmallInt));
					list.Add(new MercatorApi.MercatorSqlParam("@EXERBETWEEN2", array6[1].NumericId, SqlDbType.SmallInt));
				}
			}
			// Free-text stock values use the PARAM_DESCRIPTION prompt computed in the loop.
			if (b.IndexOf("@STOCK") > -1)
			{
				if (b.IndexOf("@STOCK2") == -1)
				{
					string stockValue = Dialogs.AskString(prompt, "", false, -1, true);
					if (stockValue == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@STOCK", stockValue, SqlDbType.Char));
				}
				else
				{
					string[] array7 = Dialogs.AskStrings(prompt, "", "", false, -1, true);
					if (array7 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@STOCK", array7[0], SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@STOCK2", array7[1], SqlDbType.Char));
				}
			}
			// @DEPOT binds the depot's Lib, whereas the @DEPOTDEF block further down binds its Id.
			if (b.IndexOf("@DEPOT") > -1)
			{
				if (b.IndexOf("@DEPOT2") == -1)
				{
					DialogAskComboRet depotDesc = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel dépôt vous voulez travailler", "Please select on which depot you want to work?", "Bitte wählen Sie, ob Sie an einem Depot arbeiten wollen?"));
					if (depotDesc == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOT", depotDesc.Lib, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array8 = Dialogs.AskDepots(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel dépôt vous voulez travailler", "Please select on which depot you want to work?", "Bitte wählen Sie, ob Sie an einem Depot arbeiten wollen?"));
					if (array8 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOT", array8[0].Lib, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOT2", array8[1].Lib, SqlDbType.Char));
				}
			}
			// @USER binds the user's Lib; @USERCONNECTED further down binds the Id.
			if (b.IndexOf("@USER") > -1)
			{
				if (b.IndexOf("@USER2") == -1)
				{
					DialogAskComboRet userDesc = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel utilisateur vous voulez travailler", "Please select on which user you want to work?", "Bitte wählen Sie, ob Sie an einem Nutzer arbeiten wollen?"));
					if (userDesc == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@USER", userDesc.Lib, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array9 = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel utilisateur vous voulez travailler", "Please select on which user you want to work?", "Bitte wählen Sie, ob Sie an einem Nutzer arbeiten wollen?"));
					if (array9 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@USER", array9[0].Lib, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@USER2", array9[1].Lib, SqlDbType.Char));
				}
			}
			// @REP binds the representative's Lib; @REPORT further down binds the Id.
			if (b.IndexOf("@REP") > -1)
			{
				if (b.IndexOf("@REP2") == -1)
				{
					DialogAskComboRet repDesc = Dialogs.AskRep(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel commercial vous voulez travailler", "Please select on which representative to work?", "Bitte wählen Sie, ob Sie an einer Sales-Person arbeiten wollen?"));
					if (repDesc == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@REP", repDesc.Lib, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array10 = Dialogs.AskReps(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel commercial vous voulez travailler", "Please select on which representative to work?", "Bitte wählen Sie, ob Sie an einer Sales-Person arbeiten wollen?"));
					if (array10 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@REP", array10[0].Lib, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@REP2", array10[1].Lib, SqlDbType.Char));
				}
			}
			// The pair form of @DEPOTDEF is chosen by the presence of @DEPOT2, and the second
			// depot's Id is bound to @DEPOT2.
			if (b.IndexOf("@DEPOTDEF") > -1)
			{
				if (b.IndexOf("@DEPOT2") == -1)
				{
					DialogAskComboRet depotDesc2 = Dialogs.AskDepot(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel dépôt vous voulez travailler", "Please select on which depot you want to work?", "Bitte wählen Sie, ob Sie an einem Depot arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par le dépôt de l'utilisateur mais pourra être modifiée", "The usage information will be initialized to the user's repository but can be modified", "Die Nutzungsinformationen werden an das Benutzerarchiv gerichtet, kann aber geändert werden"));
					if (depotDesc2 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOTDEF", depotDesc2.Id, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array11 = Dialogs.AskDepots(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel dépôt vous voulez travailler", "Please select on which depot you want to work?", "Bitte wählen Sie, ob Sie an einem Depot arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par le dépôt de l'utilisateur mais pourra être modifiée", "The usage information will be initialized to the user's repository but can be modified", "Die Nutzungsinformationen werden an das Benutzerarchiv gerichtet, kann aber geändert werden"));
					if (array11 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOTDEF", array11[0].Id, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@DEPOT2", array11[1].Id, SqlDbType.Char));
				}
			}
			// The pair form of @USERCONNECTED is chosen by @USER2 and binds the second user's Id
			// to @USER2.
			if (b.IndexOf("@USERCONNECTED") > -1)
			{
				if (b.IndexOf("@USER2") == -1)
				{
					DialogAskComboRet userDesc2 = Dialogs.AskUser(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel utilisateur vous voulez travailler", "Please select on which user you want to work?", "Bitte wählen Sie, ob Sie an einem Nutzer arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par l'utilisateur connecté mais pourra être modifiée", "The information used will be initialized by the logged user but can be modified", "Die genutzte Information wird von dem angemeldeten Benutzer initiiert aber kann geändert werden"));
					if (userDesc2 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@USERCONNECTED", userDesc2.Id, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array12 = Dialogs.AskUsers(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel utilisateur vous voulez travailler", "Please select on which user you want to work?", "Bitte wählen Sie, ob Sie an einem Nutzer arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par l'utilisateur connecté mais pourra être modifiée", "The information used will be initialized by the logged user but can be modified", "Die genutzte Information wird von dem angemeldeten Benutzer initiiert aber kann geändert werden"));
					if (array12 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@USERCONNECTED", array12[0].Id, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@USER2", array12[1].Id, SqlDbType.Char));
				}
			}
			if (b.IndexOf("@REPORT") > -1)
			{
				if (b.IndexOf("@REPORT2") == -1)
				{
					DialogAskComboRet repDesc2 = Dialogs.AskRep(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel commercial vous voulez travailler", "Please select on which representative to work?", "Bitte wählen Sie, ob Sie an einer Sales-Person arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par le user connecté mais pourra être modifiée", "The usage information will be initialized to the connected user's repository but can be modified", "Die Nutzungsinformationen werden an das angeschlossene Benutzerarchiv gerichtet, kann aber geändert werden"));
					if (repDesc2 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@REPORT", repDesc2.Id, SqlDbType.Char));
				}
				else
				{
					DialogAskComboRet[] array13 = Dialogs.AskReps(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel commercial vous voulez travailler", "Please select on which representative to work?", "Bitte wählen Sie, ob Sie an einer Sales-Person arbeiten wollen?") + "\n\n" + _Divers.Iif_langue(Globals.Langue, "L' information utilisée sera iniialisée par le user connecté mais pourra être modifiée", "The usage information will be initialized to the connected user's repository but can be modified", "Die Nutzungsinformationen werden an das angeschlossene Benutzerarchiv gerichtet, kann aber geändert werden"));
					if (array13 == null)
					{
						return null;
					}
					list.Add(new MercatorApi.MercatorSqlParam("@REPORT", array13[0].Id, SqlDbType.Char));
					list.Add(new MercatorApi.MercatorSqlParam("@REPORT2", array13[1].Id, SqlDbType.Char));
				}
			}
			// The accounting-plan tokens are tested from the highest count down, and the else-if
			// chain opens only one dialog. For example, a template with @PLAN and @PLAN3 asks for
			// three plans and binds @PLAN, @PLAN2 and @PLAN3.
			if (b.IndexOf("@PLAN4") > -1)
			{
				DialogAskComboRet[] array14 = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel plan comptable", "Please select on which accounting plan", "Bitte wählen Sie, wie viel auf einem Buchhaltungsplan"), 4);
				if (array14 == null)
				{
					return null;
				}
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN", array14[0].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN2", array14[1].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN3", array14[2].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN4", array14[3].NumericId, SqlDbType.SmallInt));
			}
			else if (b.IndexOf("@PLAN3") > -1)
			{
				DialogAskComboRet[] array15 = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel plan comptable", "Please select on which accounting plan", "Bitte wählen Sie, wie viel auf einem Buchhaltungsplan"), 3);
				if (array15 == null)
				{
					return null;
				}
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN", array15[0].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN2", array15[1].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN3", array15[2].NumericId, SqlDbType.SmallInt));
			}
			else if (b.IndexOf("@PLAN2") > -1)
			{
				DialogAskComboRet[] array16 = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel plan comptable", "Please select on which accounting plan", "Bitte wählen Sie, wie viel auf einem Buchhaltungsplan"), 2);
				if (array16 == null)
				{
					return null;
				}
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN", array16[0].NumericId, SqlDbType.SmallInt));
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN2", array16[1].NumericId, SqlDbType.SmallInt));
			}
			else if (b.IndexOf("@PLAN") > -1)
			{
				DialogAskComboRet[] array17 = Dialogs.AskPlans(_Divers.Iif_langue(Globals.Langue, "Veuillez sélectionner sur quel plan comptable", "Please select on which accounting plan", "Bitte wählen Sie, wie viel auf einem Buchhaltungsplan"), 1);
				if (array17 == null)
				{
					return null;
				}
				list.Add(new MercatorApi.MercatorSqlParam("@PLAN", array17[0].NumericId, SqlDbType.SmallInt));
			}
			// Each registered Sig contributes five token stems prefixed by its Letter1. A stem is
			// used as "@stem0" for a single value or "@stem0" with "@stem2" for a range. For a
			// Letter1 of X, the first stem is matched as @XID_CATEGORY0.
			foreach (SigBase item in _SigsStatic.SigRegistry)
			{
				string[] array18 = new string[5]
				{
					item.Letter1 + "ID_CATEGORY",
					item.Letter1 + "DICOLABELS",
					item.Letter1 + "DICOINUSE",
					item.Letter1 + "ACTIVATED",
					item.Letter1 + "REFUSEDFILTER"
				};
				// The STOCK module's fifth stem is BWID_DEPOT instead of the REFUSEDFILTER stem.
				if (item.Module == _SigEnum.STOCK)
				{
					array18[4] = "BWID_DEPOT";
				}
				foreach (string text2 in array18)
				{
					if (b.IndexOf("@" + text2 + "0") > -1)
					{
						// Single-value case: the picker opens with true and only the primary value
						// is bound, then continue skips the range block below.
						if (b.IndexOf("@" + text2 + "2") == -1)
						{
							using (FieldPickerForm fieldPicker = new FieldPickerForm(item, text2, true, num))
							{
								if (fieldPicker.ShowDialog(Globals.iw) != DialogResult.OK)
								{
									return null;
								}
								list.Add(new MercatorApi.MercatorSqlParam("@" + text2 + "0", fieldPicker.SelectedPrimaryValue, SqlDbType.Char));
								// Fields of the ANA module also bind the picker's SelectedId as
								// @NIVEAU0.
								if (item.Module == _SigEnum.ANA)
								{
									list.Add(new MercatorApi.MercatorSqlParam("@NIVEAU0", fieldPicker.SelectedId, SqlDbType.SmallInt));
								}
							}
							continue;
						}
					}
					// Reached when the stem is absent, which skips it, or when its "2" variant is
					// also present, which opens the range picker.
					if (b.IndexOf("@" + text2 + "0") <= -1)
					{
						continue;
					}
					// Range case: the picker opens with false and returns primary and secondary
					// values for @stem0 and @stem2.
					using (FieldPickerForm fieldPicker2 = new FieldPickerForm(item, text2, false, num))
					{
						if (fieldPicker2.ShowDialog(Globals.iw) != DialogResult.OK)
						{
							return null;
						}
						list.Add(new MercatorApi.MercatorSqlParam("@" + text2 + "0", fieldPicker2.SelectedPrimaryValue, SqlDbType.Char));
						list.Add(new MercatorApi.MercatorSqlParam("@" + text2 + "2", fieldPicker2.SelectedSecondaryValue, SqlDbType.Char));
						if (item.Module == _SigEnum.ANA)
						{
							list.Add(new MercatorApi.MercatorSqlParam("@NIVEAU0", fieldPicker2.SelectedId, SqlDbType.SmallInt));
						}
					}
				}
			}
			return list;
		}

		/// <summary>
		/// True when the text starts with a "Lang=&gt;" marker for any ApiLangues value.
		/// </summary>
		private static bool IsMultilingualText(string text)
		{
			foreach (ApiLangues value in Enum.GetValues(typeof(ApiLangues)))
			{
				// Only a prefix match counts, so a marker placed later in the text is not
				// recognised.
				if (text.StartsWith(value.ToString() + "=>"))
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Prepares a query result for the report engine by naming its tables, appending context
		/// tables and giving the customizer a final pass. Callers check customizerInfo.StopProcess
		/// afterwards.
		/// </summary>
		public static void FillDataset(DataSet ds, DataRow dr_docum, object customizer, CustomizerInfo customizerInfo)
		{
			// The dataset name is "REP" followed by the report's IDF0018 value.
			ds.DataSetName = "REP" + dr_docum["IDF0018"].ToString();
			int num = 1;
			foreach (DataTable table in ds.Tables)
			{
				// Tables are named from Proper(NAME00) plus a suffix: the first gets a bare "_",
				// then "_2", "_3" and so on.
				table.TableName = MercatorApi.Api.Proper(dr_docum["NAME00"].ToString()) + "_" + ((num > 1) ? num.ToString() : "");
				num++;
			}
			// The extra tables are added only after the renaming loop. Adding to ds.Tables while
			// foreach enumerates it would throw, and their fixed names would be overwritten.
			ds.Tables.Add(MercatorApi.Api.DataTableFromDico(Globals.ParamIdentifMap, "VARS"));
			// Copy takes the schema and every row of the table the current user row belongs to,
			// under the name USERTPLPARM.
			DataTable dataTable = Globals.CurrentUser.Table.Copy();
			dataTable.TableName = "USERTPLPARM";
			ds.Tables.Add(dataTable);
			// Clone copies the schema only. One reset row is added and merged from dr_docum, so
			// REPORTING_PARAM holds a single row detached from the source table.
			DataTable dataTable2 = dr_docum.Table.Clone();
			dataTable2.TableName = "REPORTING_PARAM";
			DataRow dataRow = dataTable2.NewRow();
			MercatorApi.Api.DataRowResetContent(dataRow);
			dataTable2.Rows.Add(dataRow);
			MercatorApi.Api.DataRowMerge(dataTable2.Rows[0], dr_docum);
			ds.Tables.Add(dataTable2);
			// The customizer may change the dataset and set flags such as StopProcess on
			// customizerInfo for the caller to act on.
			if (customizer != null && customizer is IDataSetForReportUpdater)
			{
				((IDataSetForReportUpdater)customizer).DataSetForReportUpdate(ds, customizerInfo);
			}
		}

		/// <summary>
		/// Returns null when either column is DBNull, the byte array is empty, or loading fails; a
		/// failure also shows an error. CreateInstance returns null when no class of that name
		/// exists in the Customizers namespace. The name is matched ignoring case.
		/// </summary>
		public static object GetCustomizer(DataRow dr_docum)
		{
			if (dr_docum["ASS_BYTES"] != DBNull.Value && dr_docum["ASS_CLASSNAME"] != DBNull.Value)
			{
				// ASS_BYTES must hold a byte[]; any other value type makes this cast throw outside
				// the try.
				byte[] array = (byte[])dr_docum["ASS_BYTES"];
				if (array.Length == 0)
				{
					return null;
				}
				Assembly assembly = null;
				try
				{
					assembly = Assembly.Load(array);
					return assembly.CreateInstance("RennoRio.Forms.Reporting.Customizers." + dr_docum["ASS_CLASSNAME"].ToString(), ignoreCase: true);
				}
				catch (Exception ex)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur XYZ100", "Error XYZ100", "Error XYZ100") + "\n\n" + ex.Message + ((ex.InnerException != null) ? ("\n\n" + ex.InnerException.Message) : ""));
					return null;
				}
			}
			return null;
		}

		/// <summary>
		/// Loads an assembly from bytes and calls the public static Run method with no arguments on
		/// the named class in the Jobs namespace. Errors are shown to the user rather than thrown.
		/// </summary>
		internal static void RunAssemblyEntryPoint(byte[] assemblyBytes, string typeName)
		{
			if (assemblyBytes.Length == 0)
			{
				return;
			}
			Assembly assembly = null;
			Type type = null;
			try
			{
				assembly = Assembly.Load(assemblyBytes);
				// throwOnError makes a missing or misspelled type raise an exception into the
				// first catch instead of returning null. The name match is case-sensitive.
				type = assembly.GetType("RennoRio.Forms.Reporting.Jobs." + typeName, throwOnError: true, ignoreCase: false);
			}
			catch (Exception ex)
			{
				Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur XYZ100", "Error XYZ100", "Error XYZ100") + "\n\n" + ex.Message + ((ex.InnerException != null) ? ("\n\n" + ex.InnerException.Message) : ""));
				return;
			}
			if (assembly != null && type != null)
			{
				try
				{
					// If Run is missing, method is null and the resulting exception lands in the
					// second catch. Exceptions thrown inside Run arrive wrapped, which is why the
					// inner message is appended.
					MethodInfo method = type.GetMethod("Run");
					object obj = method.Invoke(null, new object[0]);
				}
				catch (Exception ex2)
				{
					Dialogs.Stop(_Divers.Iif_langue(Globals.Langue, "Erreur XYZ100", "Error XYZ100", "Error XYZ100") + "\n\n" + ex2.Message + ((ex2.InnerException != null) ? ("\n\n" + ex2.InnerException.Message) : ""));
				}
			}
		}

		/// <summary>
		/// Uses the default outputs and asks for parameters interactively.
		/// </summary>
		internal static void RunReportingResult(DialogAskReportingRet reportingRet)
		{
			RunReportingResult(reportingRet, null, null);
		}

		/// <summary>
		/// Uses the given outputs and asks for parameters interactively.
		/// </summary>
		internal static void RunReportingResult(DialogAskReportingRet reportingRet, List<RennoRio.Reporting.OutputDescriptor> outputs)
		{
			RunReportingResult(reportingRet, outputs, null);
		}

		internal static void RunReportingResult(DialogAskReportingRet reportingRet, List<OutputDescriptor> outputs, List<MercatorApi.MercatorSqlParam> sqlParams)
		{
			if (reportingRet == null)
			{
				return;
			}
			// The status columns get an empty value only when they are created here, so values
			// already set by CreateSqlParameters are kept.
			foreach (DataRow row in reportingRet.Docum)
			{
				if (!row.Table.Columns.Contains("REFUSED_PARAMS"))
				{
					row.Table.Columns.Add(new DataColumn("REFUSED_PARAMS", typeof(string)));
					row["REFUSED_PARAMS"] = "";
				}
				if (!row.Table.Columns.Contains("PARAM_DESCRIPTION_RESULT"))
				{
					row.Table.Columns.Add(new DataColumn("PARAM_DESCRIPTION_RESULT", typeof(string)));
					row["PARAM_DESCRIPTION_RESULT"] = "";
				}
			}
			if (reportingRet.IsLegacy && Globals.TunnelInstance != null)
			{
				// Concatenates every IDF0018 padded to ten characters; "R1" and "R22" give "R1"
				// plus eight spaces followed by "R22" plus seven spaces.
				string contextDef = "";
				foreach (DataRow row2 in reportingRet.Docum)
				{
					contextDef += row2["IDF0018"].ToString().PadRight(10);
				}
				StringBuilder stringBuilder = new StringBuilder();
				// Each registered form's current row is scattered into the tunnel and its filter
				// criteria set as a variable named after the module. After the context line, each
				// module's when_define() is called, and the whole script is sent in one DoCmd.
				foreach (KeyValuePair<_SigEnum, SigForm> DicoSigForm in reportingRet.DicoSigForms)
				{
					Globals.TunnelInstance.ScatterMemVar(DicoSigForm.Value.DataSourceRow);
					stringBuilder.AppendFormat("SET @{0}='{1}'", DicoSigForm.Key.ToString(), MercatorApi.Api.UnquoteFox(DicoSigForm.Value.FilterCriteria));
				}
				stringBuilder.AppendFormat("\nPUBLIC CONTEXT='{0}'\n\n", contextDef);
				foreach (KeyValuePair<_SigEnum, SigForm> DicoSigForm2 in reportingRet.DicoSigForms)
				{
					stringBuilder.AppendFormat("{0}!when_define()\n", DicoSigForm2.Key.ToString());
				}
				Globals.TunnelInstance.DoCmd(stringBuilder.ToString(), true, true);
				return;
			}
			// A non-legacy result whose only template starts with @REPORT_RTF runs code stored in
			// TOOLS_INTERFACE, using ID_REPORTING as the class name. A DBNull there stops with an
			// error.
			if (!reportingRet.IsLegacy && reportingRet.ReqSqls.Length == 1 && reportingRet.ReqSqls[0].StartsWith("@REPORT_RTF"))
			{
				if (reportingRet.Docum[0]["TOOLS_INTERFACE"] == DBNull.Value)
				{
					Dialogs.Stop("Erreur XYZ509");
					return;
				}
				byte[] assemblyBytes = (byte[])reportingRet.Docum[0]["TOOLS_INTERFACE"];
				string typeName = reportingRet.Docum[0]["ID_REPORTING"].ToString();
				RunAssemblyEntryPoint(assemblyBytes, typeName);
			}
			else if (!reportingRet.IsLegacy && !reportingRet.AllDocuments)
			{
				string[] reqSqls = reportingRet.ReqSqls;
				// Parameters are built first because CreateSqlParameters also rewrites the
				// templates; a null means the user cancelled.
				List<MercatorApi.MercatorSqlParam> list = CreateSqlParameters(ref reqSqls, reportingRet.Docum, reportingRet.DicoSigForms);
				if (list == null)
				{
					return;
				}
				DataSet dataSet = new DataSet();
				// Each template has its @REPORT_RTF marker replaced by a fixed query text. Blank
				// templates and failed queries are skipped, and the customizer may rewrite the SQL
				// before it runs.
				for (int i = 0; i < reqSqls.Length; i++)
				{
					reqSqls[i] = reqSqls[i].Replace("@REPORT_RTF", "select XYZ=0WHERE1IS2");
					string text = reqSqls[i];
					if (text.Trim() == "")
					{
						continue;
					}
					object customizer = GetCustomizer(reportingRet.Docum[i]);
					if (customizer != null && customizer is IStringUpdater)
					{
						text = ((IStringUpdater)customizer).StringUpdate(text);
					}
					DataSet dataSet2 = MercatorApi.Api.Zselect(Globals.RepData, text, list, TracingZselect: false);
					if (dataSet2 == null)
					{
						continue;
					}
					CustomizerInfo customizerInfo = new CustomizerInfo(CustomizerInfoEnum.RunReport);
					if (customizer != null && customizer is IDataSetForReportUpdater)
					{
						((IDataSetForReportUpdater)customizer).DataSetForReportUpdate(dataSet2, customizerInfo);
					}
					// Result tables are copied and named Q plus the running table count, with any
					// LigRef column removed. A first query with two tables and a second with one
					// give Q0, Q1 and Q2.
					foreach (DataTable table in dataSet2.Tables)
					{
						DataTable dataTable = table.Copy();
						dataTable.TableName = "Q" + dataSet.Tables.Count;
						if (dataTable.Columns.Contains("LigRef"))
						{
							dataTable.Columns.Remove("LigRef");
						}
						dataSet.Tables.Add(dataTable);
					}
				}
				// If every query was blank or failed, a message is shown and nothing is exported.
				if (dataSet.Tables.Count == 0)
				{
					Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
					return;
				}
				string prompt = _Divers.Iif_langue(Globals.Langue, "Format d' export", "Export format", "Exportformat");
				ExporterFormats exporterFormats = RennoRio.Dialogs.AskExportFormat(prompt, true);
				// ExporterFormats.None means the user cancelled the format choice.
				if (exporterFormats == ExporterFormats.None)
				{
					return;
				}
				string extension = MercatorExporter.Exporter.DefaultExtension(exporterFormats);
				// The save dialog filter follows the WinForms "description|pattern" layout, built
				// from the format's default extension and followed by a second localized entry.
				string filter = MercatorApi.Api.Proper(extension) + " (*." + extension.ToLower() + ")|*." + extension.ToLower() + "|" + MercatorApi.Api.Iif_langue(Globals.Langue, 5);
				string path = RennoRio.Dialogs.PutFile(filter, prompt, StringPool.GetString(9177), "", Globals.Langue, 999999, "");
				// An empty path means the save dialog was cancelled. The wait window is cleared
				// before the result prompt, and Process.Start is given the exported file's path
				// only after a successful export and a yes answer.
				if (path != "")
				{
					WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue, "Export en cours...<br><br>Veuillez patienter un moment.", "Export in progress...<br><br>Please wait a moment.", "Export in Bearbeitung ...<br><br>Bitte warten Sie einen Moment."));
					bool flag = Exporter.Export(dataSet, exporterFormats, path);
					WaitStatic.WaitClear();
					if (flag && RennoRio.Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "L' export est terminé avec succès<br><br>Voulez vous ouvrir le dossier de destination de l' export ?", "The export was successful<br><br>Do you want to open the destination folder of the export?", "Der Export ist erfolgreich<br><br>Möchten Sie den Zielordner des Exports öffnen?"), Globals.StyleName, Globals.Langue))
					{
						try
						{
							Process.Start(path);
						}
						catch (Exception ex)
						{
							Dialogs.Stop(ex.Message);
						}
					}
				}
			}
			else
			{
				// Reached for a legacy report without a tunnel or for an all-documents report;
				// only the second case continues.
				if (reportingRet.IsLegacy || !reportingRet.AllDocuments)
				{
					return;
				}
				string[] reqSqls2 = reportingRet.ReqSqls;
				for (int j = 0; j < reqSqls2.Length; j++)
				{
					reqSqls2[j] = reqSqls2[j].Replace("@REPORT_RTF", "select XYZ=0WHERE1IS2");
				}
				// Supplied sqlParams are reused as given and no prompts appear. In that case the
				// template rewrites done by CreateSqlParameters, such as @DCAT_ and @DEPOTIN, do
				// not happen here.
				List<MercatorApi.MercatorSqlParam> list2 = ((sqlParams == null) ? CreateSqlParameters(ref reqSqls2, reportingRet.Docum, reportingRet.DicoSigForms) : sqlParams);
				if (list2 == null)
				{
					return;
				}
				// Three parallel arrays indexed like Docum hold each report's dataset, localized
				// name and page setup, so Docum and the templates must have the same length.
				DataSet[] array = new DataSet[reportingRet.Docum.Length];
				string[] array2 = new string[reportingRet.Docum.Length];
				string[] array3 = new string[reportingRet.Docum.Length];
				CustomizerInfo customizerInfo2 = new CustomizerInfo(CustomizerInfoEnum.RunReport);
				for (int k = 0; k < reportingRet.Docum.Length; k++)
				{
					string text2 = reqSqls2[k];
					object customizer2 = GetCustomizer(reportingRet.Docum[k]);
					if (customizer2 != null && customizer2 is IStringUpdater)
					{
						text2 = ((IStringUpdater)customizer2).StringUpdate(text2);
					}
					// Unlike the export path, a single failed query aborts the whole run before
					// anything is printed.
					array[k] = MercatorApi.Api.Zselect(Globals.RepData, text2, list2, TracingZselect: false);
					if (array[k] == null)
					{
						return;
					}
					// True only on the last iteration, so the customizer can tell the final
					// report; three reports give false, false, true.
					customizerInfo2.LastSelectedReportFlag = k == reportingRet.Docum.Length - 1;
					_ = (_SigEnum)Enum.Parse(typeof(_SigEnum), reportingRet.Docum[k]["BEGIN_SIG"].ToString());
					FillDataset(array[k], reportingRet.Docum[k], customizer2, customizerInfo2);
					array2[k] = reportingRet.Docum[k]["NAME_" + Globals.Langue].ToString();
					array3[k] = reportingRet.Docum[k]["PAGE_SETUP"].ToString();
					// A customizer that sets StopProcess ends the run before RunReport is called.
					if (customizerInfo2.StopProcess)
					{
						return;
					}
				}
				// Without explicit outputs the reports are previewed and printed.
				if (outputs == null)
				{
					outputs = new List<RennoRio.Reporting.OutputDescriptor>();
					outputs.Add(new OutputDescriptorPreview());
					outputs.Add(new OutputDescriptorPrint());
				}
				RennoRio.Reporting.ReportingStatic.MainReportingInstance.RunReport(array2, array3, array, outputs);
			}
		}

		/// <summary>
		/// Prints labels without stock overrides or depot.
		/// </summary>
		public static void RunLabel(DataRow dr_docum, string reqSql, bool isAllwaysQ1)
		{
			RunLabel(dr_docum, reqSql, isAllwaysQ1, null, null);
		}

		/// <summary>
		/// Prints labels with optional stock overrides but no depot.
		/// </summary>
		public static void RunLabel(DataRow dr_docum, string reqSql, bool isAllwaysQ1, DataRow drStockOverridingDataFromSql)
		{
			RunLabel(dr_docum, reqSql, isAllwaysQ1, drStockOverridingDataFromSql, null);
		}

		/// <summary>
		/// Runs the label query, optionally overlays stock data, repeats rows by their quantity
		/// column, and prints. The query must return a GENOPTION32 column even when isAllwaysQ1 is
		/// true, because that column is removed unconditionally and DataColumnCollection.Remove
		/// throws for a missing name.
		/// </summary>
		public static void RunLabel(DataRow dr_docum, string reqSql, bool isAllwaysQ1, DataRow drStockOverridingDataFromSql, string idDepot)
		{
			DataSet dataSet = MercatorApi.Api.Zselect(Globals.RepData, reqSql);
			if (dataSet == null)
			{
				return;
			}
			MercatorApi.Api.TrimEndDataTable(dataSet.Tables[0]);
			// Rows whose STOCK equals the override row's PROD_COMPLEMENT_ID receive its non-null
			// values, so live stock data can replace the values the SQL returned.
			if (drStockOverridingDataFromSql != null && drStockOverridingDataFromSql["PROD_COMPLEMENT_ID"].ToString().TrimEnd() != "")
			{
				DataRow[] array = dataSet.Tables[0].Select($"STOCK='{MercatorApi.Api.UnquoteSql(drStockOverridingDataFromSql["PROD_COMPLEMENT_ID"].ToString().TrimEnd())}'");
				foreach (DataRow dataRow in array)
				{
					MercatorApi.Api.DataRowMerge(dataRow, drStockOverridingDataFromSql, omitNull: true);
				}
			}
			DataTable dataTable;
			if (isAllwaysQ1)
			{
				dataTable = dataSet.Tables[0];
			}
			else
			{
				// The rows are copied aside, the table is cleared, and each row is imported once
				// per unit of GENOPTION32. A value of 3 gives three copies, 2.5 gives two, and 0
				// or less drops the row.
				dataTable = dataSet.Tables[0].Copy();
				dataSet.Tables[0].Rows.Clear();
				foreach (DataRow row in dataTable.Rows)
				{
					for (int j = 1; j <= Convert.ToDouble(row["GENOPTION32"]); j++)
					{
						dataSet.Tables[0].ImportRow(row);
					}
				}
			}
			dataSet.Tables[0].Columns.Remove("GENOPTION32");
			// No rows left, for example when every quantity was zero, shows a message instead of
			// printing.
			if (dataSet.Tables[0].Rows.Count == 0)
			{
				Dialogs.Stop(MercatorApi.Api.Iif_langue(Globals.Langue, 7));
				return;
			}
			object customizer = GetCustomizer(dr_docum);
			CustomizerInfo customizerInfo = new CustomizerInfo(CustomizerInfoEnum.RunReport);
			FillDataset(dataSet, dr_docum, customizer, customizerInfo);
			// Labels are sent only to the printer, and the depot is passed to the engine as the
			// ReportingDepot export parameter.
			if (!customizerInfo.StopProcess)
			{
				List<OutputDescriptor> list = new List<OutputDescriptor>();
				list.Add(new OutputDescriptorPrint());
				Dictionary<string, object> g_exportParms = new Dictionary<string, object>
				{
					{ "ReportingDepot", idDepot }
				};
				RennoRio.Reporting.ReportingStatic.MainReportingInstance.RunReport(dr_docum["ID_REPORTING"].ToString(), dr_docum["CODE"].ToString(), dataSet, list, g_exportParms);
			}
		}
	}
}
