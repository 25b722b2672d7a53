/*
 * Renames or merges a structure code across the repository database in one SQL transaction, then
 * moves or merges the matching fileview folder on disk. ChangeCode and MergeCode both refuse GEN
 * structures and need CloseAllSigForms to succeed. They get the source and target codes from a
 * dialog, or from arguments in MergeCode's case. Each runs a script made of BuildScript's prefix
 * plus its own updates, with @source, @target, @source_dir and @target_dir bound as Char
 * parameters. Folder work runs only after commit, so a folder failure is reported but the SQL
 * stays. LoadFields separately builds the field list for each structure in the sig dictionary.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Text;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.ICustomizers;
using RennoRio.Sig.Tools;
using RennoRio.Delegates;

namespace RennoRio.Sig
{
	public abstract partial class SigBase
	{
		internal virtual LocalStrings.EntryList LoadFields(bool keepGenData) {
			
			LocalStrings.EntryList rows = new LocalStrings.EntryList();
			int pos = 0;


			LocalStrings.SigEnumDictionary dictionaryByOrder = CreateSigDictionary();

			// With keepGenData and more than one dictionary entry, RemoveOthers is called, except
			// for a STOCK structure whose ArtfouFields is non-null.
			if (keepGenData)
			{
				if (dictionaryByOrder.Count > 1)
				{
					// The cast to SigStock is reached only when moduleKind is STOCK, because ||
					// short-circuits.
					if(moduleKind != _SigEnum.STOCK || ((SigStock)this).ArtfouFields == null)
						dictionaryByOrder.RemoveOthers();
				}
			}

			foreach(string key in dictionaryByOrder.Keys)
			{
				// Keys are compared with the enum name, so this branch matches the structure's own
				// entry.
				if(key == moduleKind.ToString())
				{
					foreach(
						string field in FieldList.Keys)
					
						rows.Add(new LocalStrings.SigMessage(field, 0, FieldList[field].Xtype));

				}
				else
				{

					// Suffix for the query text: it stays empty except for IMM, or for STOCK from
					// version 860 when the key equals one resource value.
					string _sigTypeOrderPerLedgerPosition = "";

					if (moduleKind == _SigEnum.IMM)
					{
						_sigTypeOrderPerLedgerPosition = LocalStrings.ResourceStrings.GetString(1875549);
					}
					else if (Globals.VersionNumber >= 860 && moduleKind == _SigEnum.STOCK) {

						if (key == LocalStrings.ResourceStrings.GetString(818958)) {
							
							_sigTypeOrderPerLedgerPosition = LocalStrings.ResourceStrings.GetString(1876001); 
						
						}
					
					}



					DataSet planSig = Api.Zselect(Globals.RepData, LocalStrings.ResourceStrings.GetString(1876493) + _sigTypeOrderPerLedgerPosition,
															new MercatorApi.MercatorSqlParam("@sig", key, System.Data.SqlDbType.Char));
					
					// A null result skips this key's rows, but pos still advances below, so later
					// keys keep their dictionary position.
					if(planSig == null) continue;

					foreach(DataRow line in planSig.Tables[0].Rows) {

						// The ledger position code is upper-cased and its sequence converted to
						// int for the entry.
						rows.Add(new LocalStrings.SigMessage(line["ide_per_ledger_posi"].ToString().ToUpper(), pos, 
																			Convert.ToInt32(line["sequence"])));
					}
				

				}
				// pos counts every key, including the own one. With keys [A, own, C], A's rows get
				// 0, own fields 0, and C's rows 2.
				pos++;
			}


			return rows;
		}
		/// <summary>
		/// Builds a lock file name from Letter1, moduleKind and the next modification tag. If
		/// ModifTagCurrent(true) returns 4, the name ends in "[5].xml".
		/// </summary>
		internal string ToLabel()
		{
			return string.Format(@"verrou-{0}-{1}-[{2}].xml", Letter1, moduleKind, ModifTagCurrent(true) + 1);
		}
		#region ChangeCode
		/// <summary>
		/// Renames the current structure code chosen in RenameDialog, in the database and in the
		/// fileview folder.
		/// </summary>
		public void ChangeCode()
		{
			if (moduleKind == _SigEnum.GEN) {
				_Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type 'GEN'!", 
					"Non applicable for type structure 'GEN'!", "Nicht vorhanden für Struktur von 'GEN'.");
				// The stop message is composed in the current language and shown before returning,
				// so a GEN structure never reaches the database.
				string _ = string.Format(_Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type [{0}]!",
					"Non applicable for type structure [{0}]!", "Nicht vorhanden für Struktur von [{0}]."), 
					_Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type 'GEN'!",
					"Non applicable for type structure 'GEN'!", "Nicht vorhanden für Struktur von 'GEN'."));

				Dialogs.Stop(_);
				return;
			}

			// All open structure forms must close first; if CloseAllSigForms returns false,
			// nothing is changed.
			if (!CloseAllSigForms())
				return;


			using (LocalStrings.RenameDialog f = new LocalStrings.RenameDialog(this))
			{
				// Only OK proceeds. TargetTextBox holds the current code (@source) and
				// ValueTextBox the new one (@target).
				if (f.ShowDialog(Globals.ScreenWindow) != DialogResult.OK)
					return;

				using (MercatorSqlConnection cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
				{
					// A connection object without an underlying Connection ends the rename
					// silently.
					if (cnn.Connection == null)
						return;

					using (SqlTransaction transaction = cnn.Connection.BeginTransaction())
					{
						

				// BuildScript(false) comes first. Then tanax retail sites and smart_name folders
				// are re-pointed for rows reached through fields with a non-empty fviewdiskcode.
				// {0} becomes moduleKind in table and column names, e.g. STOCK gives cpt_STOCK and
				// ide_STOCK.
				string qlib = BuildScript(false) + string.Format(@"
update tanax set ide_retail_site = @target where ide_retail_site = @source 
update tanax set smart_name = @target_dir  where smart_name = @source_dir and ref_tanax in 
(select distinct t.ref_tanax from smart_field sf  left outer join fine__artix af  on af.ide_artix = sf.ide_artix  left outer join chan__vers cv on cv.ide_artix = af.ide_artix  left outer join dicon__procx dp  on dp.ide_procx = cv.ide_proc inner join tanax t on t.ref_tanax = sf.ref_tanax  and t.field_tanax in ('FMT','PL') inner join cpt_{0} c on c.ide_{0} = t.ide_{0}   where (isnull(sf.fviewdiskcode,'') <> '' or isnull(dp.fviewdiskcode,'') <> ''))", moduleKind);

						// A customizer that implements IStringUpdater may rewrite the whole batch,
						// including the BuildScript part, before it runs.
						if (customizer != null && customizer is IStringUpdater)
							qlib = ((IStringUpdater)customizer).StringUpdate(qlib);
						#region sql
						// One command runs the full batch inside the transaction, so all
						// statements share the four parameters and succeed or roll back together.
						using (SqlCommand sql = new SqlCommand(qlib, cnn.Connection, transaction))
						{
							sql.Parameters.AddWithValue("@source", f.TargetTextBox.Text).SqlDbType = SqlDbType.Char;
							sql.Parameters.AddWithValue("@target", f.ValueTextBox.Text).SqlDbType = SqlDbType.Char;
							// The dir parameters use SqlFileViewFolder, the database form of the
							// folder. The disk paths come from FileViewFolder further down.
							sql.Parameters.AddWithValue("@source_dir", SqlFileViewFolder(f.TargetTextBox.Text)).SqlDbType = SqlDbType.Char;
							sql.Parameters.AddWithValue("@target_dir", SqlFileViewFolder(f.ValueTextBox.Text)).SqlDbType = SqlDbType.Char;

							// On failure the transaction is rolled back and the folder is left as
							// it is.
							if(!Api.SqlExec(sql)) {

								Api.SafeRollback(transaction);
							} else {

								// The commit comes before the message and the folder move, so a
								// later folder error cannot undo the rename.
								transaction.Commit();
								Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
								// ExtraClause follows the rename only when it held the old code.
								if (ExtraClause == f.TargetTextBox.Text)
									ExtraClause = f.ValueTextBox.Text;
								#region Déplacer les fileview si le plan folder change

								string sourcePl = FileViewFolder(f.TargetTextBox.Text);
								string targetPl = FileViewFolder(f.ValueTextBox.Text);

								// The folder is moved only if the source folder exists. A failed
								// move, for instance when the target folder already exists, is
								// reported with the exception and inner-exception messages.
								if (Directory.Exists(sourcePl)) {
									try {
										Directory.Move(sourcePl, targetPl);
									} catch (Exception ex) {
										Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Renommage du fileview de structure [{0}]," +
											"\r\n\r\n  Le fileview '{1}', n'a pas pu être deplacé vers fileview '{2}'." 
											, "Renaming the fileview of structure [{0}]," +
											"\r\n\r\nThe fileview '{1}' could not be moved to fileview '{2}'." 
											, "Umbenennen der Fileview von Struktur [{0}]," +
											"\r\n\r\nDer Fileview \'{1}\' konnte nicht auf Fileview '{2}' verlegt werden."), sourcePl, targetPl)
											+ "\r\n\r\n" + ex.Message + (ex.InnerException != null ? "\r\n\r\n" + ex.InnerException.Message : ""));
									}
								}
								#endregion
							}
						}
						#endregion
					}
				}
			}
		}
		#endregion
		#region MergeCode
		/// <summary>
		/// Overloads pass null for missing arguments; a null or empty code makes the main overload
		/// prompt for it.
		/// </summary>
		public void MergeCode()
		{
			MergeCode(null, null, null);
		}

		public void MergeCode(string sourceCode)
		{
			MergeCode(sourceCode, null, null);
		}
		
		
		
		public void MergeCode(string sourceCode, string targetCode)
		{
			MergeCode(sourceCode, targetCode, null);
		}

		/// <summary>
		/// Merges sourceCode into targetCode. The optional stringUpdate delegate can rewrite the
		/// SQL batch after any customizer has done so.
		/// </summary>
		public void MergeCode(string sourceCode, string targetCode, GenericDelegateString1String stringUpdate)
		{
			if (moduleKind == _SigEnum.GEN) {
				string _t = _Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type 'GEN'!",
					"Non applicable for type structure 'GEN'!", "Nicht vorhanden für Struktur von 'GEN'.");
				string _ = string.Format(_Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type [{0}]!",
					"Non applicable for type structure [{0}]!", "Nicht vorhanden für Struktur von [{0}]."),
					_Divers.Iif_langue(Globals.Langue, "Non applicable pour structure de type 'GEN'!",
					"Non applicable for type structure 'GEN'!", "Nicht vorhanden für Struktur von 'GEN'."));

				Dialogs.Stop(_);
				return;
			}

			if (!CloseAllSigForms())
				return;

			// The dialog opens only when a code is missing. A supplied code is trimmed, looked up
			// and locked, so MergeCode("A1  ") shows a fixed "A1" and the user fills in the
			// target.
			if (string.IsNullOrEmpty(sourceCode) || string.IsNullOrEmpty(targetCode)) {

				using (LocalStrings.MergeDialog f = new LocalStrings.MergeDialog(this))
				{
					if (!string.IsNullOrEmpty(sourceCode))
					{
						f.firstTextBox.Text = sourceCode.TrimEnd();
						f.firstTextBox.ApplyLookup();
						f.firstTextBox.Enabled = false;
					}
					if (!string.IsNullOrEmpty(targetCode))
					{
						f.secondTextBox.Text = targetCode.TrimEnd();
						f.secondTextBox.ApplyLookup();
						f.secondTextBox.Enabled = false;
					}
					f.ShowDialog(Globals.ScreenWindow);
					if (f.DialogResult != DialogResult.OK)
						return;
					// The dialog values replace both arguments, including any locked ones, which
					// come back trimmed.
					sourceCode = f.firstTextBox.Text;
					targetCode = f.secondTextBox.Text;
				}
			}
			using (MercatorSqlConnection cnn = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (cnn.Connection == null)
					return;

				using (SqlTransaction transaction = cnn.Connection.BeginTransaction())
				{
					#region Query
					// BuildScript(true) comes first, then updates on referencing tables. {0} is
					// moduleKind and {1} the lower-cased Letter1. The smart, print, SP and popup
					// field updates touch only rows whose ref_cache_source equals {1}; the other
					// updates are unconditional.
					string qlib = BuildScript(true) + string.Format(@"
update smart_field set ref_smart = @target, ide_{0} = @target where ide_{0} = @source and ref_cache_source = '{1}'
update print_field set ref_print = @target, ide_{0} = @target where ide_{0} = @source and ref_cache_source = '{1}'
update SP_FIELD set ref_smart = @target, ide_{0} = @target, schema_name = @target where ide_{0} = @source and ref_cache_source = '{1}'
update chan__dest set ref_op_dest_4 = @target where ref_op_dest_4 = @source 
UPDATE ch_popup_field set ref_raw = @target, ide_{0} = @target where ide_{0} = @source and ref_cache_source = '{1}' 
update FINE__ENCHANT set ide_pl_tax = @target where ide_pl_tax = @source 
update FINE__BEVEL set ide_pl_tax = @target where ide_pl_tax = @source 
update PATRIMOINE set ref_pl = @target where ref_pl = @source 
update dico_cac__out set ref_pl = @target where ref_pl = @source 
update enchant set ide_pl_tax = @target where ide_pl_tax = @source 
update bevel set ide_pl_tax = @target where ide_pl_tax = @source ", moduleKind, Letter1.ToLower());

					if (customizer != null && customizer is IStringUpdater)
						qlib = ((IStringUpdater)customizer).StringUpdate(qlib);

					// The delegate runs after the customizer, so it sees the customizer's output.
					if (stringUpdate != null)
						qlib = stringUpdate(qlib);
					#endregion
					#region sql
					using (SqlCommand sql = new SqlCommand(qlib, cnn.Connection, transaction)) {
						sql.Parameters.AddWithValue("@source", sourceCode).SqlDbType = SqlDbType.Char;
						sql.Parameters.AddWithValue("@target", targetCode).SqlDbType = SqlDbType.Char;
						sql.Parameters.AddWithValue("@source_dir", SqlFileViewFolder(sourceCode)).SqlDbType = SqlDbType.Char;
						sql.Parameters.AddWithValue("@target_dir", SqlFileViewFolder(targetCode)).SqlDbType = SqlDbType.Char;


						// A failed batch rolls back everything, leaving the folders and
						// ExtraClause untouched.
						if (!Api.SqlExec(sql))
						{
							Api.SafeRollback(transaction);
						}
						else
						{
							transaction.Commit();
							Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
							// ExtraClause moves to the target only when it pointed at the
							// merged-away code.
							if (ExtraClause == sourceCode)
								ExtraClause = targetCode;
							#region Déplacer les fileview si le plan folder change

							string sourcePl = FileViewFolder(sourceCode);
							string targetPl = FileViewFolder(targetCode);

							if (Directory.Exists(sourcePl))
							{
								try
								{
									// Unlike ChangeCode, the folder goes to Api.MergeFolder
									// instead of being moved. Errors are reported the same way and
									// the committed merge stays.
									Api.MergeFolder(sourcePl, targetPl);
								}
								catch (Exception ex)
								{
									Dialogs.Stop(string.Format(_Divers.Iif_langue(Globals.Langue, "Renommage du fileview de structure [{0}]," +
										"\r\n\r\n  Le fileview '{1}', n'a pas pu être deplacé vers fileview '{2}'."
										, "Renaming the fileview of structure [{0}]," +
										"\r\n\r\nThe fileview '{1}' could not be moved to fileview '{2}'."
										, "Umbenennen der Fileview von Struktur [{0}]," +
										"\r\n\r\nDer Fileview \'{1}\' konnte nicht auf Fileview '{2}' verlegt werden."), sourcePl, targetPl)
										+ "\r\n\r\n" + ex.Message + (ex.InnerException != null ? "\r\n\r\n" + ex.InnerException.Message : ""));
								}
							}
							#endregion
						}
					}
					#endregion
				}


			}

		}
		#endregion
		#region GetTanaxPlFmtSql
		/// <summary>
		/// Builds the SQL prefix shared by rename (forMerge false) and merge (forMerge true). The
		/// batch always ends with option-driven updates, four fixed statements, reference updates
		/// from a query, and STOCK extras.
		/// </summary>
		internal virtual string BuildScript(bool forMerge)
		{
			StringBuilder sb = new StringBuilder();
			string q;

			if (!forMerge)
			{
				// For a rename, only tanax rows with field_tanax PL or FMT that are linked to
				// cpt_{moduleKind} get the new retail site.
				sb.AppendFormat(@"
update a set a.ide_retail_site = @target from tanax AS a inner join cpt_{0} c on c.ide_{0} = a.ide_{0} and field_tanax  in ('PL', 'FMT') where a.ide_retail_site = @source ",
					 moduleKind, Letter1.ToLower());
				#region STOCK

				if (moduleKind == _SigEnum.STOCK) {
					string q_w1 = LocalStrings.ResourceStrings.GetString(1878336);
					DataSet ds_w1 = Api.Zselect(Globals.RepDataValue, q_w1);
					if (ds_w1 != null){
						// Only the first cell of the first row of the check query decides whether
						// the ARTICLE statements are added.
						if (Convert.ToBoolean(ds_w1.Tables[0].Rows[0][0])== true) {
							// Insert(0) puts the ARTICLE update ahead of the tanax statement
							// already in the builder.
							sb.Insert(0,"update ARTICLE set REF_STOCK = @target where REF_STOCK = @source\r\n");
							sb.AppendLine();
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1878809));
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1878936));
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1879222));
						}
					}
				} else if (moduleKind == _SigEnum.ANA)
				{
					string q_w1 = LocalStrings.ResourceStrings.GetString(1879339);
					DataSet ds_w1 = Api.Zselect(Globals.RepDataValue, q_w1);
					if (ds_w1 != null)
					{
						if (Convert.ToBoolean(ds_w1.Tables[0].Rows[0][0]) == true)
						{
							sb.Insert(0, "update ARTICLE set REF_ANALY = @target where REF_ANALY = @source\r\n");
							sb.AppendLine();
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1879812));
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1879939));
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1880221));
						}
					}
				}
				#endregion

			} else
			{
				// The field query is formatted with moduleKind and Letter1, then two Replace
				// passes rewrite its text before it runs.
				string q_fields = string.Format(LocalStrings.ResourceStrings.GetString(1880338), moduleKind, Letter1)
					.Replace(LocalStrings.ResourceStrings.GetString(113273), LocalStrings.ResourceStrings.GetString(113282))
					.Replace(LocalStrings.ResourceStrings.GetString(5503) + Api.Replicate(LocalStrings.ResourceStrings.GetString(113282), 5), LocalStrings.ResourceStrings.GetString(5503));
				
				DataSet ds = Api.Zselect(Globals.RepDataValue, q_fields);

				// With no result, a SQL comment line is written, so the batch stays runnable
				// without field statements.
				if (ds == null)
				{
					sb.AppendLine();
					sb.Append("-- Pas de matching TRAMES");
				}
				else
				{
					// Cells go through Api.TrimEndDataTable before their values are formatted into
					// statements.
					Api.TrimEndDataTable(ds.Tables[0]);
					foreach (DataRow dr in ds.Tables[0].Rows)
					{
						sb.AppendLine();
						// Most rows produce one statement from a two-value template. Rows whose
						// column equals one resource value get a composed statement built from a
						// column list.
						if (dr[LocalStrings.ResourceStrings.GetString(1882487)].ToString() != LocalStrings.ResourceStrings.GetString(818958))
						{
							sb.AppendFormat(LocalStrings.ResourceStrings.GetString(1882502), 
								dr[LocalStrings.ResourceStrings.GetString(1882487)], dr[LocalStrings.ResourceStrings.GetString(1882599)]);
						}
						else
						{
							string[] columns;
							// MFACT and MFD applications use six columns; other applications use
							// the first three.
							if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
							{
								columns = new string[] { LocalStrings.ResourceStrings.GetString(971435), LocalStrings.ResourceStrings.GetString(971476), LocalStrings.ResourceStrings.GetString(214592),
									LocalStrings.ResourceStrings.GetString(971581), LocalStrings.ResourceStrings.GetString(971620), LocalStrings.ResourceStrings.GetString(971629) };
							}
							else
							{
								columns = new string[] { LocalStrings.ResourceStrings.GetString(971435), LocalStrings.ResourceStrings.GetString(971476), LocalStrings.ResourceStrings.GetString(214592) };
							}
							// The statement is a head, one formatted fragment per column, a tail
							// line and a closing fragment, in that order.
							sb.Append(LocalStrings.ResourceStrings.GetString(1882618));
							foreach (string column in columns)
							{
								sb.AppendFormat(LocalStrings.ResourceStrings.GetString(1882754), column);
							}
							sb.AppendLine(LocalStrings.ResourceStrings.GetString(1882845));
							sb.Append(LocalStrings.ResourceStrings.GetString(1882896));
						}
					}
				}
			}

			// These exports and crbasic updates are added only when the option name appears in
			// Globals.OptionsValue, and only for this structure kind.
			if (Globals.OptionsValue.Contains("REF_AUT_STRUC"))
			{
				sb.AppendLine();
				sb.AppendFormat("update BO__REQUEST_EXPORT SET REF_AUT_STRUC = @target where REF_AUT_STRUC = @source AND EXP_STRUC = '{0}' and REF_AUT_STRUC IS NOT NULL", moduleKind);
			}

			if (Globals.OptionsValue.Contains("SIG_FROM"))
			{
				sb.AppendLine();
				sb.AppendFormat("update fine__crbasic set SIG_FROM = @target where SIG_FROM = @source AND STRUCTUR_EXPORT = '{0}' and SIG_FROM IS NOT NULL", moduleKind);
			}

			// Both modes always append these four statements.
			sb.AppendLine();
			sb.AppendLine(LocalStrings.ResourceStrings.GetString(1883301));
			sb.AppendLine(LocalStrings.ResourceStrings.GetString(1883539));
			sb.AppendLine(LocalStrings.ResourceStrings.GetString(1883873));
			sb.AppendLine(LocalStrings.ResourceStrings.GetString(1884065));

			// Same rewrite pattern as the field query, but the second Replace uses 11 repetitions
			// instead of 5.
			q = string.Format(LocalStrings.ResourceStrings.GetString(1884118), moduleKind)
				.Replace(LocalStrings.ResourceStrings.GetString(113273), LocalStrings.ResourceStrings.GetString(113282))
				.Replace(LocalStrings.ResourceStrings.GetString(5503) + Api.Replicate(LocalStrings.ResourceStrings.GetString(113282), 11), LocalStrings.ResourceStrings.GetString(5503));

			// For FOU, extra text is added to the reference query before it runs.
			if (moduleKind == _SigEnum.FOU)
			{
				q += LocalStrings.ResourceStrings.GetString(1887438);
			}

			DataSet dsRefs = Api.Zselect(Globals.RepDataValue, q);

			// A null result writes a single resource line instead of reference updates.
			if (dsRefs == null)
			{
				sb.AppendLine();
				sb.Append(LocalStrings.ResourceStrings.GetString(1887908));
			}
			else
			{
				Api.TrimEndDataTable(dsRefs.Tables[0]);
				foreach (DataRow dr in dsRefs.Tables[0].Rows)
				{
					sb.AppendLine();
					// Each reference row uses the same two-value template as the merge field rows,
					// filled from two other columns.
					sb.AppendFormat(LocalStrings.ResourceStrings.GetString(1882502), 
						dr[LocalStrings.ResourceStrings.GetString(829850)], dr[LocalStrings.ResourceStrings.GetString(1888058)]);
				}
			}

			// STOCK structures under MFACT or MFD get two more statements formatted with the
			// database name.
			if (moduleKind == _SigEnum.STOCK)
			{
				if (Globals.ApplicationKind == MercatorAppl.MFACT || Globals.ApplicationKind == MercatorAppl.MFD)
				{
					sb.AppendLine();
					sb.AppendFormat(LocalStrings.ResourceStrings.GetString(1888079), Globals.DatabaseNameValue);
					sb.AppendLine();
					sb.AppendFormat(LocalStrings.ResourceStrings.GetString(1888164), Globals.DatabaseNameValue);
				}
			}

			// The result is only a prefix; ChangeCode and MergeCode append their own updates
			// before executing it.
			return sb.ToString();
		}
		#endregion
	}
}
