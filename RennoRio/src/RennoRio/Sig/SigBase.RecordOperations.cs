/*
 * Creates, copies, moves, deletes and saves the single record shown on a SigForm, and prepares the
 * form's blank row and controls for each case. Transfer writes the current record, opens a new one
 * in another module and copies over the columns that match. Duplicate keeps the loaded row but
 * resets its non-duplicable fields, so it can be saved as a new record. Delete runs under a
 * transaction, asks first about attached files, then chooses where the form goes next. The
 * save-before-leaving path sends only the non-empty columns to a stored procedure as XML.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Sig.Tools;
using RennoRio.Forms.Sig.SigObjects;
using Dialogs2;

namespace RennoRio.Sig
{
	public abstract partial class SigBase
	{
		/// <summary>
		/// Returns the new target form, or null when the write of the source or the creation of the
		/// target record fails.
		/// </summary>
		public SigForm RecordTransfer(SigForm sigForm, _SigEnum targetSigModule)
		{
			// The source is written first, so the values copied below match what is stored.
			if ( ! Write(sigForm)) return null;
			SigBase targetSig = _SigsStatic.SigByModule(targetSigModule);
			SigForm targetSigform = targetSig.RecordNew();
			if (targetSigform == null) return null;
			// Source columns listed in _fieldList that are not duplicable are skipped. Columns
			// missing from _fieldList are always copied.
			foreach ( DataColumn col in sigForm.SourceTable.Columns)
			{
				if (_fieldList.ContainsKey(col.ColumnName))
					if ( ! _fieldList[col.ColumnName].IsDuplicable) continue;
				string s = col.ColumnName;
				// The first letter of the column name is the module prefix and is replaced by the
				// target's prefix. For example, "XNAME" becomes "YNAME" when targetSig.Letter1 is
				// "Y". A column whose name or type has no match in the target is skipped.
				string t = targetSig.Letter1 + s.Substring(1, s.Length - 1);
				if (!targetSigform.SourceTable.Columns.Contains(t)) continue;
				if (col.DataType != targetSigform.SourceTable.Columns[t].DataType) continue;
				targetSigform.DataSourceRow[t] = sigForm.DataSourceRow[s];
			}
			// Only these two source modules act on the source after the copy. Every other module
			// leaves the source record as it is.
			if (moduleKind == _SigEnum.TACT)
			{
				if ( Convert.ToBoolean( Globals.CurrentUser["PREFPoseAuto"]))
				{
					if (Dialogs.AnswerYesNo(_Divers.Iif_langue(
						Globals.Langue,
						"Voulez vous effacer l'affaire initiale",
						"Do you want to delete the initial record ?",
						"Voulez vous effacer l'affaire initiale"
						)))
						RecordDelete(sigForm, true);
				}
			}
			else if (moduleKind == _SigEnum.XLEAD)
			{
				// The user is asked only when PREFPoseAuto is set, and ignoreConfirm is true only
				// when that preference is set and the user answers Yes.
				bool ignoreConfirm = Convert.ToBoolean(Globals.CurrentUser["PREFPoseAuto"]) &&
				                     Dialogs.AnswerYesNo(_Divers.Iif_langue(
				                     	Globals.Langue,
				                     	"Voulez vous effacer la manif initiale",
				                     	"Do you want to delete the initial record ?",
				                     	"Voulez vous effacer la manif initiale"
				                     	));
				// The XLEAD source is not deleted here. The source form, its code and the user's
				// answer go to the target form as a SigLaunchInfo.
				targetSigform.SigHelperInstance = new SigLaunchInfo(moduleKind, sigForm, sigForm.DataSourceRow[Letter1 + FieldsList.CODE].ToString(), ignoreConfirm, null);
			}
			return targetSigform;
		}

		/// <summary>
		/// The current row stays loaded and becomes a new record. Only the fields marked not
		/// duplicable go back to their defaults, and the screen is refreshed from the result.
		/// </summary>
		public void RecordDuplicate(SigForm sigForm)
		{
			// Grids that support new records are loaded for the current code before anything
			// changes, unless they already hold that code's data. This lets them carry their rows
			// into the duplicate.
			foreach (Control ctrl in sigForm.ControlsByName.Values)
			{
				if (ctrl is MovableGrid)
				{
					if (ctrl is IMovableGridWithNewRecordSupport)
					{
						MovableGrid mg = (MovableGrid) ctrl;
						if (mg._grid.DataSource != null)
						{
							if (mg.LastIdFilled == sigForm.DataSourceRow[Letter1 + FieldsList.CODE].ToString()) continue;
						}
						mg.FillWithData();
					}
				}
			}
			// A subscriber can set Cancel to stop the duplication before anything on the form
			// changes.
			if (beforeRecordDuplicateHandler != null)
			{
				BeforeRecordDuplicateEventArgs e = new BeforeRecordDuplicateEventArgs(sigForm.DataSourceRow, sigForm);
				beforeRecordDuplicateHandler(this, e);
				if (e.Cancel) return;
			}
			
			SetUserMode(sigForm, false);

			// Resetting these fields clears the fields that identify the record, for example the
			// code, so that the row is no longer tied to the stored record.
			foreach ( KeyValuePair<string, FieldDescriptor> kvp in _fieldList)
				if ( ! kvp.Value.IsDuplicable)
					sigForm.DataSourceRow[kvp.Key] = kvp.Value.DefautlValue;

			sigForm.TitleLabel.Text = "";
			sigForm.StatusLabel.Text = "";
			sigForm.SubtitleLabel.Text = "";

			sigForm.Sig.FilterClear(sigForm);
			// Each control in ControlsByName is cast to IMovableControl below, so each one must
			// implement it, or the cast throws.
			foreach (Control ctrl in sigForm.ControlsByName.Values)
			{
				bool grid1 = false;
				if (ctrl is IMovableGridWithNewRecordSupport)
				{
					IMovableGridWithNewRecordSupport mg = (IMovableGridWithNewRecordSupport) ctrl;
					// The empty string is passed as the code, because the duplicate does not have
					// one yet.
					mg.NewRecordSupport("");
					grid1 = true;
					((MovableGrid) ctrl).doNotFillWithDataInAfterRead = true;
				}
				else
				{
					if (ctrl is MovableGrid)
					{
						MovableGrid mg = (MovableGrid) ctrl;
						if (mg._grid.DataSource != null)
						{
							// Other grids lose their rows. AcceptChanges then clears the row
							// state, so the removals are not pending changes.
							DataTable dt = (DataTable) mg._grid.DataSource;
							dt.Rows.Clear();
							dt.AcceptChanges();
						}
					}
					else if(ctrl is MovableTextBox)
					{
						MovableTextBox textBox = (MovableTextBox) ctrl;
						if (textBox.labelTargetSig != null)
						{
							// The linked label is refreshed only when the text box is bound to a
							// field that was just reset.
							if( !string.IsNullOrEmpty( textBox.Source))
								if(_fieldList.ContainsKey( textBox.Source))
									if(!_fieldList[textBox.Source].IsDuplicable)
										textBox.labelTargetSig.UpdateContent();
						}
					}
				}
				IMovableControl movableCtrl = (IMovableControl) ctrl;
				movableCtrl.OnAfterRead(new EventArgs());
				// The flag is set only while OnAfterRead runs, so that the grid keeps its rows
				// instead of reloading them for the empty code. It is then cleared for later
				// reads.
				if (grid1) ((MovableGrid) ctrl).doNotFillWithDataInAfterRead = false;
				movableCtrl.UserMode = true;
			}
			// ApplyToForm runs after every control has handled OnAfterRead and is back in user
			// mode.
			ApplyToForm(sigForm);

			if (afterRecordDuplicateHandler != null)
				afterRecordDuplicateHandler(this, new AfterRecordDuplicateEventArgs(sigForm.DataSourceRow, sigForm));

			sigForm.FocusFirstControlInCurrentTab();
		}

		public void RecordDelete(SigForm sigForm)
		{
			RecordDelete(sigForm, false);
		}

		public void RecordDelete(SigForm sigForm, bool ignoreConfirm)
		{
			// A record with a blank code has nothing stored to delete, so the form simply moves to
			// the next record.
			if (sigForm.DataSourceRow[Letter1 + FieldsList.CODE].ToString().Trim() == "")
				Naviguate(NavigateInSig.Next, sigForm);
			else
			{
				if (beforeRecordDeleteHandler != null)
				{
					BeforeRecordDeleteEventArgs e = new BeforeRecordDeleteEventArgs(sigForm.DataSourceRow, sigForm);
					beforeRecordDeleteHandler(this, e);
					if (e.Cancel) return;
				}

				bool recordispending = false;
				bool repairsrecordispending = false;

				// A caller passing ignoreConfirm true skips this prompt, as the TACT transfer does
				// after its own question. The attachment prompt below is still shown.
				if (ignoreConfirm || Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Voulez vous effacer l'enregistrement", "Are you sure to delete this record ?", "Voulez vous effacer l'enregistrement")))
				{
					// On supprime File Attaché s'il y en a
					if(!ConfirmAttachmentsDeletion( sigForm))
						return;
					
					// Each delete opens its own connection. A null connection ends the method
					// silently.
					MercatorSqlConnection cnx = new MercatorSqlConnection(Globals.RepDataValue, true);
					if (cnx.Connection == null) return;
					using (SqlTransaction tran = cnx.Connection.BeginTransaction())
					{
						bool b = true;
						using (SqlCommand cmd = new SqlCommand(RecordDeleteReqSql(), cnx.Connection))
						{
							cmd.CommandTimeout = Globals.SqlTimeoutSeconds;
							// The delete statement comes from RecordDeleteReqSql and takes the
							// record code as @code.
							cmd.Parameters.AddWithValue("@code", sigForm.DataSourceRow[Letter1 + FieldsList.CODE]);
							cmd.Transaction = tran;
							try
							{
								int retval = cmd.ExecuteNonQuery();
							}
							catch (SqlException ex)
							{
								// On a SQL error the message is shown, b stays false and the
								// transaction is rolled back below.
								MercatorApi.Api.Zstoperror("", cmd, ex,
								                           _Divers.Iif_langue(Globals.Langue,
								                                              "Erreur lors de la suppression",
								                                              "Error while deleting",
								                                              "Erreur lors de la suppression"));
								b = false;
							}
						}
						if (b)
						{
							tran.Commit();
							string where = "";
							AddDeptNiveauInWhereClause(ref where);
							// After the commit, TOP 1 checks whether any record of the module
							// remains under the department filter. A second query, added only when
							// a filter is active, checks the filtered set through the join with
							// REPAIRS. The filter text is appended as is after the join.
							string sql = string.Format("SELECT TOP 1 1 recordIsPending FROM [{0}] {1}", moduleKind,
							                           (where != "" ? " WHERE " + where + " " : ""));
							if (sigForm.FilterCriteria != "")
								sql += string.Format("; SELECT TOP 1 1 recordIsPending FROM [{0}] INNER JOIN REPAIRS ON [{0}].CODE=REPAIRS.GCODE {1}", moduleKind,
								                     (sigForm.FilterCriteria + (where != "" ? " AND " + where + " " : "")));
							DataSet ds = Api.Zselect(cnx, sql);
							if (ds != null)
							{
								// An empty result means no record remains.
								if (ds.Tables[0].Rows.Count == 0 || !Convert.ToBoolean(ds.Tables[0].Rows[0]["recordIsPending"])) recordispending = true;
								if (ds.Tables.Count == 2)
								{
									if (ds.Tables[1].Rows.Count == 0 || !Convert.ToBoolean(ds.Tables[1].Rows[0]["recordIsPending"])) repairsrecordispending = true;
								}
							}
						}
						else
						{
							// Nothing was deleted, so the form stays on the record.
							Api.SafeRollback(tran);
						}
						try
						{
							cnx.Connection.Close();
							cnx.Connection.Dispose();
						}
						catch
						{
						}
						
						if (b)
						{
							// If no record remains, the form closes. If only the filtered set is
							// empty, the filter is cleared and the form shows the first record.
							// Otherwise it moves to the next record, or to the first if there is
							// no next one.
							if (recordispending)
							{
								sigForm.Close();
							}
							else
							{
								if (repairsrecordispending)
								{
									sigForm.FilterCriteria = "";
									Naviguate(NavigateInSig.Top, sigForm);
								}
								else
								{
									if (!Naviguate(NavigateInSig.Next, sigForm))
										Naviguate(NavigateInSig.Top, sigForm);
								}
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns false to stop the delete, and true to go ahead. Only the first kind of
		/// attachment view found on the form is handled: folder files first, then document rows.
		/// </summary>
		internal bool ConfirmAttachmentsDeletion( SigForm sigForm)
		{
			// Regarde s'il y a du File Attaché
			if(sigForm.FindMovableControlsByType(typeof(MovableFileView)).Count != 0)
			{
				// The folder that cannot be opened or listed, and the empty folder, both count as
				// having nothing to delete.
				string folder = FileViewFolder( sigForm);

				DirectoryInfo dirInfo = null;
				try
				{
					dirInfo = new DirectoryInfo(folder);
				}
				catch
				{
					return true;
				}


				FileInfo[] fileInfo = null;
				try
				{
					fileInfo = dirInfo.GetFiles("*.*");
					if(fileInfo.Length == 0)
						return true;
				}
				catch
				{
					return true;
				}

				int reponse = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, "Voulez vous effacer les pièces jointes", "Do you want to delete attached files", "Voulez vous effacer les pièces jointes"));
				// Answer 1 deletes the files and the folder. Answer 2 keeps them but lets the
				// record delete go ahead. Any other answer cancels the delete.
				if(reponse == 1)
				{
					// On efface tous les fichiers attachés
					foreach(FileInfo fi in fileInfo)
					{
						try
						{
							File.Delete(fi.FullName);
						}
						catch(Exception ex)
						{
							// A file that cannot be deleted is reported, and the loop goes on with
							// the remaining files.
							Dialogs.Stop(fi.FullName + "\r\n" + ex.Message);
						}
					}

					// On efface le répertoire si car si non pb pour le prochain create
					try
					{
						// Errors here are ignored, for example when a file that could not be
						// deleted keeps the folder from being empty.
						Directory.Delete( folder);
					}
					catch
					{
					}
					return true;
				}
				else if(reponse == 2)
					return true;
				else
					return false;
			}
			else if( sigForm.FindMovableControlsByType(typeof(MovableSqlFileView)).Count != 0)
			{
				string ownerCode = SqlFileViewFolder( sigForm);

				// On regarde s'il y en a plusieurs
				DataSet ds = Api.Zselect( Globals.RepDataValue, @"SELECT COUNT(*) FROM Documents WHERE ownercode=@ownercode", new MercatorApi.MercatorSqlParam("@ownercode", ownerCode, SqlDbType.VarChar));
				// A failed count query stops the record delete.
				if(ds == null) return false;
				// The prompt appears when at least one document shares this owner code; with
				// zero the delete goes ahead without asking.
				if(Convert.ToInt32(ds.Tables[0].Rows[0][0]) == 0) return true;

				int reponse = Dialogs.AnswerYesNoCancel(_Divers.Iif_langue(Globals.Langue, "Voulez vous effacer la pièce jointe", "Do you want to delete attached file", "Voulez vous effacer la pièce jointe"));

				if(reponse == 1)
				{
					// On efface la pièce attachée
					using(SqlCommand cmd = new SqlCommand(@"DELETE FROM Documents WHERE ownercode=@ownercode"))
					{
						cmd.Parameters.AddWithValue("@ownercode", ownerCode).SqlDbType = SqlDbType.VarChar;

						// A failed DELETE also returns false, so the record is kept when its
						// documents could not be removed.
						if( !Api.SqlExec( Globals.RepDataValue, cmd)) 
							return false;
					}
					return true;
				}
				else if(reponse == 2)
					return true;
				else
					return false;
			}
			else 
				return true;
		}

		/// <summary>
		/// The query with WHERE 1=0 returns no rows but gives the table's columns and types. One
		/// reset row is added to it, and the module defaults are merged over it.
		/// </summary>
		internal bool InitializeNewRecord(SigForm sigForm)
		{
			DataSet ds = Api.Zselect(Globals.RepData,
			                         "SELECT * FROM " + moduleKind.ToString() + " WHERE 1=0");
			if (ds == null) return false;
			DataRow row = ds.Tables[0].NewRow();
			Api.DataRowResetContent(row, true);
			ds.Tables[0].Rows.Add(row);
			sigForm.SourceTable = ds.Tables[0];
			DataRow defaultRow = DefaultValues();
			if (defaultRow != null) Api.DataRowMerge(sigForm.SourceTable.Rows[0], defaultRow);
			// The blank row merged with the defaults is marked unchanged, so it becomes the row's
			// starting state.
			sigForm.SourceTable.AcceptChanges();
			if (moduleKind == _SigEnum.IMM)
			{
				// The IMM update comes after AcceptChanges, so it leaves the row with a pending
				// change.
				if (sigForm.DataSourceRow["SUPPLEMENT"].ToString() != Globals.ParamsMap["NN"])
				{
					sigForm.DataSourceRow["SUPPLEMENT"] = Globals.ParamsMap["NN"];
				}
			}
			// A new SignatureToolbar is docked to the bottom of the form each time this runs.
			sigForm.ControlHelperInstance = new SignatureToolbar(sigForm);
			sigForm.ControlHelperInstance.Dock = DockStyle.Bottom;
		    sigForm.ControlHelperInstance.Location = new System.Drawing.Point(0, 506);
		    sigForm.ControlHelperInstance.Name = "onBeforeFormIsDisplayedAndReadyToBeRenderingFlush";
		    sigForm.ControlHelperInstance.PrefUserName = null;
		    sigForm.ControlHelperInstance.Size = new System.Drawing.Size(784, 58);
			sigForm.ControlHelperInstance.TabIndex = 0;
			sigForm.Controls.Add(sigForm.ControlHelperInstance);
			return true;
		}

		/// <summary>
		/// Only the first TarifQ or OutputSelector found is notified, and only in the module and
		/// settings checked here.
		/// </summary>
		internal void NotifyControlsAfterRead(SigForm sigForm)
		{
			if (moduleKind == _SigEnum.STOCK)
			{
				if (Globals.ParamsMap["CURRENCY"] == "F")
				{
					List<Control> tarifs = sigForm.FindMovableControlsByType(typeof (TarifQ));
					if (tarifs.Count > 0)
					{
						TarifQ t = (TarifQ) tarifs[0];
						t.OnAfterRead(new EventArgs());
					}
				}
			}
			if (moduleKind == _SigEnum.CLI || moduleKind == _SigEnum.FOU)
			{
				if (_fieldList.ContainsKey(Letter1 + "NCODE"))
				{
					List<Control> c = sigForm.FindMovableControlsByType(typeof (OutputSelector));
					if (c.Count > 0)
					{
						OutputSelector os = (OutputSelector) c[0];
						os.OnAfterRead(new EventArgs());
					}
				}
			}
		}

		/// <summary>
		/// Returns false only when the save fails. It returns true when nothing changed, when the
		/// user declines, and when the save succeeds.
		/// </summary>
		internal bool SaveModifiedRecord(SigForm sigForm)
		{
			if (IsModified(sigForm))
			{
				if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 9)))
				{
					if (moduleKind == _SigEnum.STOCK)
					{
						if (Globals.ParamsMap["CURRENCY"] == "F")
						{
							List<Control> tarifs = sigForm.FindMovableControlsByType(typeof (TarifQ));
							if (tarifs.Count > 0)
							{
								TarifQ t = (TarifQ) tarifs[0];
								t.OnBeforeWrite(new EventArgs());
							}
							// The TarifQ values are pushed into the bound row first, so the copy
							// below includes them.
							sigForm.BindingContext[sigForm.DataSource].EndCurrentEdit();
						}
					}
					// The copy keeps every column, and empty columns are removed from it. Empty
					// means a blank string, false, a numeric zero, a date on or before 1900-01-01,
					// or a null or zero-length byte array. For example, an Int32 column holding 0
					// is not sent.
					DataTable dt = sigForm.DataSource.Copy();
					foreach (DataColumn dc in sigForm.DataSource.Columns)
					{
						if (dc.DataType == typeof (string))
						{
							if (sigForm.DataSource.Rows[0][dc].ToString().Trim() == "")
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (bool))
						{
							if ( ! Convert.ToBoolean(sigForm.DataSource.Rows[0][dc]))
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Byte))
						{
							if (Convert.ToByte(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Int16))
						{
							if (Convert.ToInt16(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Int32))
						{
							if (Convert.ToInt32(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Int64))
						{
							if (Convert.ToInt64(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Decimal))
						{
							if (Convert.ToDecimal(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Single))
						{
							if (Convert.ToSingle(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (Double))
						{
							if (Convert.ToDouble(sigForm.DataSource.Rows[0][dc]) == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (DateTime))
						{
							if (Convert.ToDateTime(sigForm.DataSource.Rows[0][dc]) <= new DateTime(1900, 1, 1))
							{
								dt.Columns.Remove(dc.ColumnName);
								continue;
							}
						}
						if (dc.DataType == typeof (byte[]))
						{
							if (sigForm.DataSource.Rows[0][dc] == DBNull.Value ||
							    ((byte[]) sigForm.DataSource.Rows[0][dc]).Length == 0)
							{
								dt.Columns.Remove(dc.ColumnName);
							}
						}
					}
					using (SqlCommand cmd = new SqlCommand())
					{
						if (dt.Columns.Count == 0)
						{
							// When every column is empty, a trivial query runs instead of the
							// update.
							cmd.CommandText = "SELECT 1 ";
						}
						else
						{
							cmd.CommandText = "xp_lib_update_table_1_enreg_xmldata";
							cmd.Parameters.AddWithValue("@xmlData", Api.DataTableToXmlString(dt));
						}
						// @sigle carries the module name, so the stored procedure can find the
						// table.
						cmd.Parameters.AddWithValue("@sigle", "" + moduleKind.ToString()).SqlDbType = SqlDbType.Char;
						if ( ! Api.SqlExec(Globals.RepDataValue, cmd)) return false;
					}
				}
			}
			return true;
		}
	
		/// <summary>
		/// Builds a dictionary with one entry: the module's own name, paired with a null item.
		/// </summary>
		internal virtual SigEnumDictionary CreateSigDictionary()
		{
			return new SigEnumDictionary(moduleKind) { { moduleKind.ToString(), (SigEnumItem) null } };
		}
	}
}
