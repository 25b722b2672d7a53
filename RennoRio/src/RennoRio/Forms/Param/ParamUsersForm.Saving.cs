/*
 * Handles closing, saving and a few field events of the user parameter form. On close, an attached
 * customizer gets a callback first. Then, depending on global flags, the form either reopens the
 * login through the main instance, or asks for an access key, looks it up in the form's data table
 * and sends a filter command through the tunnel. Saving runs up to three command batches in one
 * transaction on a fresh connection: rights rows, selected logins, then each added or modified
 * data-table row. A failed execution rolls back and abandons the save, while a complete pass
 * commits, marks the form initialized and closes it.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

using DevComponents.DotNetBar.Controls;

using MercatorApi;

using RennoRio;
using RennoRio._BaseClasses;
using RennoRio.Forms.Login;
using RennoRio.ICustomizers;

namespace RennoRio.Forms.Param {
	
	public partial class ParamUsersForm : BaseForm, RennoRio.Interfaces.IExternalForm, RennoRio.Interfaces.IEditMenuNew, RennoRio.Interfaces.IEditMenuDuplicate, RennoRio.Interfaces.IEditMenuDelete, RennoRio.Interfaces.IEditMenuNewDuplicateDelete, RennoRio.Interfaces.IFileMenuExport, RennoRio.Interfaces.IFileMenuImport {
		
		private void HandleFormClosed(object sender, FormClosedEventArgs e)
		{
			// The customizer runs before any hiding or re-login below, so it still sees the form
			// in its closing state.
			if (this.CurrentItem != null && this.CurrentItem is IFormClosedCustomizer)
			{
				IFormClosedCustomizer iFormClosedCustomizer = (IFormClosedCustomizer) this.CurrentItem;
				iFormClosedCustomizer.FormClosedCustomize(this);
			}

			Rectangle lastPosition;
			// The screen window's rectangle is captured once so the key prompt and the stop dialog
			// open with the same position and size.
			lastPosition = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
			// This path applies only to an initialized, existing user: the form is hidden and the
			// login is relaunched from the menu, carrying the read-only state.
			if (Globals.IsMajuroFlag && this.IsInitialized && !this.IsNewUser)
			{
				this.Visible = false;
				Globals.MainInstance.Login(LoginModeEnum.FromMenu, null, this.IsReadOnly);
			}
			else
			{
				// The key prompt runs only when a tunnel exists and the hosted-in-VFP flag is set,
				// again only for an initialized, existing user.
				if (!this.IsNewUser && this.IsInitialized && Globals.TunnelInstance != null && Globals.HostedInVfpFlag)
				{
					this.Visible = false;
					String AccessType =
						LoginAskFormStatic.Show(Globals.ParamsMap[StringTable.StringPool.GetString(27538)], _Divers.Iif_langue(Globals.ParamsMap[StringTable.StringPool.GetString(27538)], "Code accès", "Access key", "Deutsch in Arbeit"), Globals.StyleName, this.CurrentRowIndex, lastPosition.X, lastPosition.Y, lastPosition.Width, lastPosition.Height, (int) (IntPtr) Globals.ScreenHandle, false, true);
					if (AccessType != "")
					{
						// The answer is cut to CurrentRowIndex characters, trimmed at the end and
						// uppercased to match the normalized name column; with a length of 10,
						// "abc       " becomes "ABC".
						AccessType = AccessType.Substring(0, this.CurrentRowIndex).TrimEnd().ToUpper();
						Boolean found = false;
						String description = null;
						String accessDescription = null;
						// This is a linear scan where the first matching row wins, so later rows
						// with the same name are never reached.
						foreach (DataRow row in this.dataTable.Rows)
						{
							String name = row[StringTable.StringPool.GetString(107768)].ToString().TrimEnd().ToUpper();
							if (name == AccessType)
							{
								accessDescription = row[StringTable.StringPool.GetString(12464)].ToString();
								description = row[StringTable.StringPool.GetString(17453)].ToString().TrimEnd();
								found = true;
								break;
							}
						}

						// An unknown key only shows a stop message; the filter command below is
						// still sent with the typed key.
						if (!found)
						{
							Dialogs.Stop(_Divers.Iif_langue(Globals.ParamsMap[StringTable.StringPool.GetString(27538)], "Le code d'accès spécifié n'existe pas!", "The specified key doesn't exist!", "Deutsch in Arbeit"));
						}
						else
						{
							// The message prefix depends on whether the matched row's access
							// description equals one pooled value, and the row's description is
							// appended to it.
							LoginStopFormStatic.Show(Api.Iif(accessDescription == StringTable.StringPool.GetString(30349), StringTable.StringPool.GetString(741169), StringTable.StringPool.GetString(741154)) + description + StringTable.StringPool.GetString(268), Globals.StyleName, lastPosition.X, lastPosition.Y, lastPosition.Width, lastPosition.Height, (int) (IntPtr) Globals.ScreenHandle);
						}
					}
					else
					{
						// An empty answer is replaced by "NODROIT", so the tunnel always receives
						// a filter value.
						AccessType = "NODROIT";
					}

					// The key goes through Api.UnquoteFox before being placed in the FILTER
					// command, and UseBeginInvoke is set before DoCmd sends it.
					String command = string.Format("FILTER cts_ctel_actcod = {0}", Api.UnquoteFox(AccessType));
					Globals.TunnelInstance.UseBeginInvoke = true;
					Globals.TunnelInstance.DoCmd(command);
				}
			}

			// When an existing user closes without data changes, that user's rows in
			// V_UTILISATEURTEL are deleted for the database identified by Globals.SpIdValue. The
			// finally block disposes the command even if SqlExec throws.
			if (!this.IsDataChanged && !this.IsNewUser)
			{
				SqlCommand command = new SqlCommand("delete from V_UTILISATEURTEL where cts_mcd_dbname = @database");
				try
				{
					command.Parameters.AddWithValue("@database", Globals.SpIdValue);
					Api.SqlExec(Globals.RepDataValue, command);
				}
				finally
				{
					if (command != null)
					{
						command.Dispose();
					}
				}
			}
		}

		private void HandleCancelClick(Object sender, EventArgs e) {
			this.Close();
		}
		
		private void HandleSaveClick(Object sender, EventArgs e) {
			// Saving stops if the current row cannot be left. If nothing is unsaved, the form just
			// closes, which still runs HandleFormClosed.
			if (!this.CanMoveToRow()) {
				return;
			}
			if (!this.HasUnsavedChanges()) {
				this.Close();
				return;
			}
			MercatorSqlConnection workConnection = new MercatorSqlConnection(Globals.RepDataValue, true);
			// If no connection could be opened, the handler returns quietly and the form stays
			// open.
			if (workConnection.Connection == null) {
				return;
			}
			// All three batches share this transaction, so a failure in any batch undoes the
			// earlier ones as well.
			using (SqlTransaction transaction = workConnection.Connection.BeginTransaction()) {
				if (this.RightsTable != null) {
					String commandText = StringTable.StringPool.GetString(1572576);
					using (SqlCommand sqlCommand = new SqlCommand(commandText, workConnection.Connection, transaction)) {
						// One command is reused for every row; its parameters are rebuilt for each
						// row and cleared after execution so the next row does not add duplicate
						// names.
						foreach (DataRow row in this.RightsTable.Rows) {
							sqlCommand.Parameters.Add(StringTable.StringPool.GetString(30963), System.Data.SqlDbType.Char).Value = row[StringTable.StringPool.GetString(4610)];
							sqlCommand.Parameters.Add(StringTable.StringPool.GetString(1434055), System.Data.SqlDbType.Char).Value = row[StringTable.StringPool.GetString(716804)];
							sqlCommand.Parameters.Add(StringTable.StringPool.GetString(33120), System.Data.SqlDbType.Char).Value = row[StringTable.StringPool.GetString(107768)];
							sqlCommand.Parameters.Add(StringTable.StringPool.GetString(1434066), System.Data.SqlDbType.Image).Value = row[StringTable.StringPool.GetString(716787)];
							// The error context text is set before each execution so it names the
							// ident of the row being written.
							Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(709814), StringTable.StringPool.GetString(709875), StringTable.StringPool.GetString(709950)) + "\r\nApplication type : Torlevik\r\nident : " + row[StringTable.StringPool.GetString(4610)].ToString();
							// On failure the transaction is rolled back and the connection closed
							// and disposed, and the form stays open with its edits.
							if (!Api.SqlExec(sqlCommand)) {
								Api.SafeRollback(transaction);
								workConnection.Connection.Close();
								workConnection.Connection.Dispose();
								return;
							}
							sqlCommand.Parameters.Clear();
						}
					}
				}

				{
					String commandText = StringTable.StringPool.GetString(1573059);
					if (!this.IsNewUser) {
						// For an existing user an update is appended to the same batch, moving
						// V_UTILISATEURTEL rows from the old type, actor and default-file values
						// to the new ones.
						commandText += @" update V_UTILISATEURTEL set cts_util_typeaff = @cts_util_typeaff, cts_util_acteur = @cts_util_acteur, cts_util_ident = @cts_util_ident where cts_util_typeaff=@oldcts_util_typeaff and cts_util_acteur=@oldcts_util_acteur and cts_util_fichdefaut=@oldcts_util_fichdefaut";
					}
					using (SqlCommand sqlCommand = new SqlCommand(commandText, workConnection.Connection, transaction)) {
						try {
							// The batch executes once for each selected login, with only that
							// login bound on each pass.
							foreach (String currentAccessDroit in this.SelectedLogins) {
								sqlCommand.Parameters.Add(StringTable.StringPool.GetString(30963), System.Data.SqlDbType.Char).Value = currentAccessDroit;
								Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, "Numéro d'erreur : AGATE-201/", "Error no : AGATE-201/", "Deutsch in Arbeit") + currentAccessDroit;
								if (!Api.SqlExec(sqlCommand)) {
									Api.SafeRollback(transaction);
									workConnection.Connection.Close();
									workConnection.Connection.Dispose();
									return;
								}
								sqlCommand.Parameters.Clear();
							}
						}
						finally {
							if (sqlCommand != null) {
								sqlCommand.Dispose();
							}
						}
					}
				}
				
				{
					// The command text is CurrentLogin itself; the column loop below binds only
					// the "@name" placeholders that this text contains.
					String commandText = this.CurrentLogin;
					if (Globals.IsMajuroFlag) {
						// With the Majuro flag set, the batch also clears cts_acteur_ftel on the
						// actor that had the old ident.
						commandText += " update TACTEUR set cts_acteur_ftel = null where cts_acteur_code = @oldIdent";
					}
					using (SqlCommand sqlCommand = new SqlCommand(commandText, workConnection.Connection, transaction)) {
						{
							try {
								foreach (DataRow row in this.dataTable.Rows) {
									// Only added or modified rows are written; unchanged and
									// deleted rows are skipped.
									if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified) {
										continue;
									}
									foreach (DataColumn column in this.dataTable.Columns) {
										// An empty ident is taken from another column when that
										// column is non-empty, or else from Api.Ident(). Under the
										// Majuro flag, three text columns have the quoted old
										// value replaced by the quoted new ident; for example
										// "'X'" becomes "'N1'".
										if (row[StringTable.StringPool.GetString(4610)].ToString() == "") {
											row[StringTable.StringPool.GetString(4610)] = row[StringTable.StringPool.GetString(1571251)].ToString() != "" ? row[StringTable.StringPool.GetString(1571251)] : Api.Ident();
											if (Globals.IsMajuroFlag) {
												if (row[StringTable.StringPool.GetString(350468)].ToString() != "") {
													row[StringTable.StringPool.GetString(1573698)] = row[StringTable.StringPool.GetString(1573698)].ToString().Replace(String.Format("'{0}'", row[StringTable.StringPool.GetString(350468)]), String.Format("'{0}'", row[StringTable.StringPool.GetString(4610)]));
													row[StringTable.StringPool.GetString(1573760)] = row[StringTable.StringPool.GetString(1573760)].ToString().Replace(String.Format("'{0}'", row[StringTable.StringPool.GetString(350468)]), String.Format("'{0}'", row[StringTable.StringPool.GetString(4610)]));
													row[StringTable.StringPool.GetString(1573777)] = row[StringTable.StringPool.GetString(1573777)].ToString().Replace(String.Format("'{0}'", row[StringTable.StringPool.GetString(350468)]), String.Format("'{0}'", row[StringTable.StringPool.GetString(4610)]));
												}
											}
										}

										// One pooled column is skipped unless the Majuro flag is
										// set; in that case it is bound under its own parameter
										// name and nothing else is done with it.
										if (Globals.IsMajuroFlag || !(column.ColumnName.ToLower() == StringTable.StringPool.GetString(350468))) {
											if (Globals.IsMajuroFlag && (column.ColumnName.ToLower() == StringTable.StringPool.GetString(350468))) {
												SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1573792), row[StringTable.StringPool.GetString(350468)]));
												continue;
											}
											if (!(column.ColumnName.ToLower() == StringTable.StringPool.GetString(1571251))) {
												// For the default application kind, three columns
												// get fixed boolean values. These checks come before
												// the Compta checks, so they win when both
												// conditions hold.
												if (Globals.ApplicationKind == default(MercatorAppl)) {
													if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(1431568)) {
														SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(1573807), false));
														continue;
													}
												}
												if (Globals.ApplicationKind == default(MercatorAppl)) {
													if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(739792)) {
														SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(741360), false));
														continue;
													}
												}
												if (Globals.ApplicationKind == default(MercatorAppl)) {
													if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(739805)) {
														SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(741345), true));
														continue;
													}
												}
												// Without Compta, two of those columns get the
												// opposite fixed values.
												if (!Globals.MercatorComptaAvailable) {
													if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(739792)) {
														SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(741360), true));
														continue;
													}
												}
												if (!Globals.MercatorComptaAvailable) {
													if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(739805)) {
														SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(741345), false));
														continue;
													}
												}
												if (column.ColumnName.ToLower() == StringTable.StringPool.GetString(107768)) {
													// This column is stored through Api.CryptStr, using
													// its value padded to CurrentRowIndex characters and
													// the ident padded to 10.
													sqlCommand.Parameters.Add(new SqlParameter(StringTable.StringPool.GetString(33120), Api.CryptStr(row[StringTable.StringPool.GetString(107768)].ToString().PadRight(this.CurrentRowIndex), row[StringTable.StringPool.GetString(4610)].ToString().PadRight(10))));
												}
												else if (this.CurrentLogin.ToUpper().IndexOf("@" + column.ColumnName.ToUpper() + "\r") > -1 || this.CurrentLogin.ToUpper().IndexOf("@" + column.ColumnName.ToUpper() + ",") > -1) {
													SqlParameter parameter = sqlCommand.Parameters.Add(new SqlParameter("@" + column.ColumnName.ToLower(), row[column.ColumnName]));
												}
											}
										}
									}

									// A customizer can change the fully bound command just before
									// it executes.
									if (this.CurrentItem != null && this.CurrentItem is ISqlCommandUpdater) {
										ISqlCommandUpdater iSqlCommandUpdater = (ISqlCommandUpdater) this.CurrentItem;
										iSqlCommandUpdater.SqlCommandUpdate(sqlCommand, this);
									}
									Api.ZstoperrorString2 = _Divers.Iif_langue(Globals.Langue, StringTable.StringPool.GetString(709814), StringTable.StringPool.GetString(709875), StringTable.StringPool.GetString(709950)) + row[StringTable.StringPool.GetString(17453)].ToString();
									if (!Api.SqlExec(sqlCommand)) {
										Api.SafeRollback(transaction);
										workConnection.Connection.Close();
										workConnection.Connection.Dispose();
										return;
									}
									sqlCommand.Parameters.Clear();
								}
							}
							finally {
								if (sqlCommand != null) {
									sqlCommand.Dispose();
								}
							}
						}
						// The commit happens only after every row has succeeded. Setting
						// IsInitialized before Close makes HandleFormClosed take its re-login or
						// key-prompt path.
						transaction.Commit();
						workConnection.Connection.Close();
						workConnection.Connection.Dispose();
						this.IsInitialized = true;
						this.Close();
					}
				}
			}
		}
		
		private void HandleCheckChanged(Object sender, CheckBoxXChangeEventArgs e) {
			// A checked box disables both the depot choice and the file path; unchecking it
			// enables them again.
			this.DefaultDepotComboBox.Enabled = ! e.NewChecked.Checked;
			this.FilePathTextBox.Enabled = ! e.NewChecked.Checked;
		}
		
		private void HandleTypeChanged(Object sender, EventArgs e) {
			if (this.DefaultDepotComboBox.SelectedValue != null) {
				// A selected value of 5 restricts the path box to "bmp"; any other value, or no
				// selection, restricts it to "link".
				if (Convert.ToInt16(this.DefaultDepotComboBox.SelectedValue) == 5) {
					this.FilePathTextBox.Extensions = new String[] {"bmp"};
				} else {
					this.FilePathTextBox.Extensions = new String[] {"link"};
				}
			} else {
				this.FilePathTextBox.Extensions = new String[] {"link"};
			}
		}
		
		private void HandlePlaySoundClick(Object sender, EventArgs e) {
			// A sound plays only when the trimmed path is non-blank and the file exists; any
			// exception from loading or playing is shown in a stop dialog.
			if (this.AvatarPathTextBox.Text.Trim() != "") {
				if (File.Exists(this.AvatarPathTextBox.Text.Trim())) {
					try {
						System.Media.SoundPlayer Son = 
									new System.Media.SoundPlayer(
												this.AvatarPathTextBox.Text.Trim());
						Son.Play();
					} catch (Exception ex) {
						Dialogs.Stop(ex.Message);
					}
				}
			}
		}
	}
}
