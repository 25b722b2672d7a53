/*
 * Edits one table of codes bound to this form's controls: record navigation, a browse dialog, a
 * guard against closing with unsaved work, a transactional save and a file export. Every step
 * works through the form's CurrencyManager for dataTable, so the browser, the navigation buttons
 * and the bound controls all share one current row. Pending work is the Added or Modified rows of
 * dataTable plus the codes queued in codeList for deletion. SaveChanges runs the deletes before
 * the upserts in one transaction and sets isLoading before closing, so the closing check does not
 * ask the user again.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Diagnostics;
using System.Windows.Forms;
using MercatorApi;
using RennoRio.Wait;
using MercatorExporter;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;
using Dialogs2;


namespace RennoRio.Forms.Param
{
	public partial class ParamVatCodesForm : BaseForm, IExternalForm
		, IEditMenuNew, IEditMenuDuplicate, IEditMenuDelete, IEditMenuNewDuplicateDelete
		, IFileMenuImport, IFileMenuExport
		{
			#region ClearBindings
			/// <summary>
			/// Clears the text and bindings of the two labels and of each IBindableControl placed
			/// directly in a formPanels container; controls nested deeper are not reached.
			/// </summary>
			private void ClearBindings()
			{
				labelSecondary.Text = "";
				labelSecondary.DataBindings.Clear();
				firstLabel.Text = "";
				firstLabel.DataBindings.Clear();
				foreach (Control ContainerControl in formPanels)
				{
					foreach (Control ctrl in ContainerControl.Controls)
					{
						if (ctrl is IBindableControl)
						{
							((IBindableControl)ctrl).ClearBinding();
						}
					}
				}
			}
			#endregion
			#region BrowseCodes
			private void BrowseCodes(System.Object sender, System.EventArgs e)
			{
				// Commits the edit in progress before the browser opens, because the browser can
				// move the shared position and would otherwise leave a half-edited row behind.
				this.BindingContext[dataTable].EndCurrentEdit();
				DataGridViewTextBoxColumn colNome= new DataGridViewTextBoxColumn();
				colNome.HeaderText=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(670383),StringPool.GetString(670383),StringPool.GetString(670383));
				colNome.Width=70;
				// The bound column name ends with the language number, so each language shows its
				// own column of the table.
				colNome.DataPropertyName=StringPool.GetString(350457) + Globals.Langue.ToString();
				DataGridViewTextBoxColumn colDescr= new DataGridViewTextBoxColumn();
				colDescr.HeaderText=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(572000),StringPool.GetString(571991),StringPool.GetString(571984));
				colDescr.Width=240;
				colDescr.DataPropertyName=StringPool.GetString(114952)+Globals.Langue.ToString();
				DataGridViewColumn[] columns=new DataGridViewColumn[]{colNome,colDescr};
				// The browser gets this form's own CurrencyManager, so picking a row moves the
				// form's current record directly.
				BrowseForm frmBrowse = new BrowseForm(null,(CurrencyManager)this.BindingContext[dataTable], columns);
				try
				{
					DialogResult dr=frmBrowse.ShowDialog(Globals.iw);
					if (frmBrowse.DialogResult==DialogResult.OK)
					{
						RefreshPosition();
					}
				}
				finally
				{
					if(frmBrowse != null)
						frmBrowse.Dispose();
				}
			}
			#endregion
			#region BrowseNavigator
			#region MoveFirst
			private void MoveFirst(System.Object sender, System.EventArgs e) 
			{
				if (!CanNavigate())
				{
					return;
				}
				CurrencyManager thisCM=(CurrencyManager)this.BindingContext[dataTable];
				// On an empty table the position is left alone rather than set to 0.
				if (thisCM.Count !=0)
				{
					thisCM.Position=0;
				}
				RefreshPosition();
			}
			#endregion
			#region MovePrevious
			private void MovePrevious(System.Object sender, System.EventArgs e) 
			{
				if (!CanNavigate())
				{
					return;
				}
				CurrencyManager thisCM=(CurrencyManager)this.BindingContext[dataTable];
				// At the first row the position is unchanged; MoveNext below stops at Count-1 in
				// the same way.
				if (thisCM.Position>0)
				{
					thisCM.Position-=1;

				}
				RefreshPosition();
			}
			#endregion
			#region MoveNext
			private void MoveNext(System.Object sender, System.EventArgs e) 
			{
				if (!CanNavigate())
				{
					return;
				}
				CurrencyManager thisCM=(CurrencyManager)this.BindingContext[dataTable];
				// With 3 rows and Position 2 the test 2 < 2 fails, so the position stays on the
				// last row.
				if (thisCM.Position< thisCM.Count-1)
				{
					thisCM.Position+=1;
				}
				RefreshPosition();
			}
			#endregion
			#region MoveLast
			private void MoveLast(System.Object sender, System.EventArgs e) 
			{
				if (!CanNavigate())
				{
					return;
				}
				CurrencyManager thisCM=(CurrencyManager)this.BindingContext[dataTable];
				if (thisCM.Count !=0)
				{
					thisCM.Position=thisCM.Count-1;
				}
				RefreshPosition();
			}
			#endregion
			#endregion
			#region RefreshPosition
			private void RefreshPosition()
			{
				CurrencyManager thisCM=(CurrencyManager)this.BindingContext[dataTable];
			}

			#endregion
			#region CanNavigate
			private bool CanNavigate() 
			{
				return true;
			}
			#endregion
			#region HasPendingChanges() True=Modified
			/// <summary>
			/// Returns true when deletions are queued in codeList or when any row is Added or
			/// Modified; while isLoading is set it always reports no changes.
			/// </summary>
			private bool HasPendingChanges()
			{
				if (isLoading==true)
				{
					return false;
				}
				if (codeList.Count>0)
				{
					return true;
				}
				bool dm=false;
				if (dataTable == null )
				{
					return false;
				}
				// Pushes the bound edit in progress into its DataRow so that RowState reflects it
				// before the loop reads it.
				this.BindingContext[dataTable].EndCurrentEdit();
				foreach (DataRow dr in dataTable.Rows)
				{
					if (dr.RowState == DataRowState.Modified || dr.RowState == DataRowState.Added )
					{
						dm=true;
						break;
					}
				}
				return dm;
			}
			#endregion
			#region ConfirmUnsavedOnClose
			/// <summary>
			/// Runs on FormClosing and cancels the close only if there are pending changes and the
			/// user answers no.
			/// </summary>
			private void ConfirmUnsavedOnClose(object sender, FormClosingEventArgs e) 
			{
				if (HasPendingChanges() == true)
				{
					if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue,8)))
					{
						e.Cancel = true;
					}
				}
			}
			#endregion
			#region NotifyFormClosed
			/// <summary>
			/// Runs after the form has closed and lets a customizer implementing
			/// IFormClosedCustomizer react to it.
			/// </summary>
			private void NotifyFormClosed(object sender, FormClosedEventArgs e) 
			{
				if (customizer!=null 
					&& customizer is IFormClosedCustomizer)
				{
					IFormClosedCustomizer Customizer=(IFormClosedCustomizer) customizer;
					Customizer.FormClosedCustomize(this);
				}
			}
			#endregion
			#region CloseForm
			private void CloseForm(System.Object sender, System.EventArgs e) 
			{
				this.Close();
			}
			#endregion

			#region SaveChanges
			/// <summary>
			/// With nothing pending the form simply closes; on any SQL failure the transaction is
			/// rolled back and the method returns, leaving the form open with its edits intact.
			/// </summary>
			private void SaveChanges(System.Object sender, System.EventArgs e) 
			{
				if (!CanNavigate())
				{
					return;
				}
				if (!HasPendingChanges())
				{
					this.Close();
					return;
				}

				using (MercatorApi.MercatorSqlConnection sqlConn = new MercatorSqlConnection(Globals.RepDataValue,true))
				{

					// Without a connection nothing is written and the form stays open.
					if (sqlConn.Connection==null)
					{
						return;
					}
					using (SqlTransaction myTransaction = sqlConn.Connection.BeginTransaction())
					{

						#region Delete Rows in codeList
						using (SqlCommand qDelete = new SqlCommand(StringPool.GetString(1600879), sqlConn.Connection, myTransaction))
						{

							// One command is reused for every queued code, so its parameter is
							// cleared after each run before being added again for the next code.
							foreach(string cod in codeList)
							{
								string s=cod;
								qDelete.Parameters.Add(StringPool.GetString(30963), SqlDbType.Char).Value=s;
								// The message text is set before each execution so that a failure
								// report names the code being deleted.
								Api.ZstoperrorString2=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(708850),StringPool.GetString(708917),StringPool.GetString(708994)) + s;
								if (!Api.SqlExec(qDelete))
								{
									Api.SafeRollback(myTransaction);
									sqlConn.Connection.Close();
									sqlConn.Connection.Dispose();
									return;
								}
								qDelete.Parameters.Clear();
							}
						}
						#endregion
						#region Aggiornamento delle Righe Modificate o Nuove
						using (SqlCommand qUpdate = new SqlCommand(defaultText,sqlConn.Connection,myTransaction))
						{
							foreach(DataRow dr in dataTable.Rows)
							{
								// Unchanged rows are skipped; rows deleted from the grid are
								// handled only through codeList above.
								if  (dr.RowState !=DataRowState.Added
									&& dr.RowState !=DataRowState.Modified)
								{
									continue;
								}
								// When the flag column of the row is not 1, the optional column is
								// emptied before saving.
								if (Convert.ToInt32(dr[StringPool.GetString(26779)]) !=1)
								{
									if  (dataTable.Columns.Contains(StringPool.GetString(152209)))
									{
										if  (dr[StringPool.GetString(152209)].ToString() != "")
										{
											dr[StringPool.GetString(152209)]="";
										}
									}
								}
								foreach(DataColumn dc in dataTable.Columns)
								{
									// A row with no identifier gets one from Api.Ident before its
									// parameters are built.
									if  (dr[StringPool.GetString(4610)] ==System.DBNull.Value || dr[StringPool.GetString(4610)].ToString() == "")
									{
										dr[StringPool.GetString(4610)]=Api.Ident();
									}
									if  (dr[StringPool.GetString(103523)].ToString().TrimEnd() !="")
									{
										if  (Globals.ParamsMap[StringPool.GetString(100878)]!=StringPool.GetString(1878))
										{
											dr[StringPool.GetString(103523)]="";
										}
									}
									// A column gets a parameter only if the upper-cased command
									// text contains the pooled prefix, the upper-cased column name
									// and one of two pooled suffixes; any other column sends
									// nothing, and the identifier column always supplies the key
									// parameter.
									if (dc.ColumnName.ToLower() == StringPool.GetString(4610))
									{
										qUpdate.Parameters.Add(new SqlParameter(StringPool.GetString(30963),dr[StringPool.GetString(4610)]));
									}
									else if (defaultText.ToUpper().IndexOf(StringPool.GetString(84286)+ dc.ColumnName.ToUpper() +StringPool.GetString(1283)) > -1
										|| defaultText.ToUpper().IndexOf(StringPool.GetString(84286)+ dc.ColumnName.ToUpper() +StringPool.GetString(16911)) > -1)
									{
										SqlParameter p1= qUpdate.Parameters.Add(new SqlParameter(StringPool.GetString(84286)+ dc.ColumnName,dr[dc.ColumnName]));

									}

								}
								#region Custom Sql Update Parameters Customizer
								// A customizer implementing ISqlCommandUpdater sees the command
								// after the row's parameters are added and before it runs, so it
								// can add or change parameters.
								if (customizer!=null
									&& customizer is ISqlCommandUpdater)
								{
									ISqlCommandUpdater sqlCommandUpdater=(ISqlCommandUpdater) customizer;
									sqlCommandUpdater.SqlCommandUpdate(qUpdate, this);
								}
								#endregion Custom Sql Update Parameters Customizer
								Api.ZstoperrorString2=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(709814),StringPool.GetString(709875),StringPool.GetString(709950)) +  dr[StringPool.GetString(350457) + Globals.Langue.ToString()].ToString();
								if (!Api.SqlExec(qUpdate) )
								{
									Api.SafeRollback(myTransaction);
									return;
								};
								qUpdate.Parameters.Clear();
							}
							// When the category combo is present, one extra statement using the
							// legislation parameter runs inside the same transaction after all
							// rows.
							if  (categoryComboBox!=null)
							{
								qUpdate.CommandText=StringPool.GetString(1600946).Replace(StringPool.GetString(113273),StringPool.GetString(113282)).Replace(StringPool.GetString(5503) + Api.Replicate(StringPool.GetString(113282),8),StringPool.GetString(5503));
								qUpdate.Parameters.AddWithValue(StringPool.GetString(1329287),legislation).SqlDbType=SqlDbType.Char;
								if (!Api.SqlExec(qUpdate))
								{
									Api.SafeRollback(myTransaction);
									return;
								}
							}
						}
						#endregion
						myTransaction.Commit();
					}
					// After the commit the shared VatRatesTable is reloaded and trimmed so that
					// other forms see the saved values.
					if (categoryComboBox!=null)
					{
						DataSet dsLK=Api.Zselect(sqlConn,StringPool.GetString(1606510));
						if (dsLK!=null)
						{
							Api.TrimDataTable(dsLK.Tables[0]);
							Globals.VatRatesTable=dsLK.Tables[0];
						}
					}
				}
				// Setting isLoading makes HasPendingChanges return false, so Close runs without
				// the unsaved-changes prompt.
				isLoading=true;
				this.Close();
			}
			#endregion
			#region FileMenuExport
			public void FileMenuExport()
			{
				if (!CanNavigate())
				{
					return;
				}
				// Asks for an export format and then a target file, and stops when either dialog
				// is cancelled.
				string FileTitle=_Divers.Iif_langue(Globals.Langue,StringPool.GetString(1048770),StringPool.GetString(1048797),StringPool.GetString(1048832));

				ExporterFormats exportFormat=Dialogs.AskExportFormat(FileTitle);
				if (exportFormat!=ExporterFormats.Null)
				{
					string extension=MercatorExporter.Exporter.DefaultExtension(exportFormat);
					string Filter=Api.Proper(extension) + StringPool.GetString(15476) + extension.ToLower() + StringPool.GetString(15495) + extension.ToLower()   +StringPool.GetString(15504);
					string FileName=Filter;
					string selectPathFile=Dialogs.PutFile(FileName,FileTitle,StringPool.GetString(9177),"",Globals.Langue,999999,"");
					if (selectPathFile!="")
					{
						WaitStatic.WaitWindow(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(726711),StringPool.GetString(1547053),StringPool.GetString(726783)));
						// The export works on a copy so that removing columns leaves the bound
						// table untouched; the first six removals assume those columns exist,
						// because Remove throws when a name is missing.
						DataTable dtExport=dataTable.Copy();
						dtExport.Columns.Remove(StringPool.GetString(1606984));
						dtExport.Columns.Remove(StringPool.GetString(1607013));
						dtExport.Columns.Remove(StringPool.GetString(1607042));
						dtExport.Columns.Remove(StringPool.GetString(1607071));
						dtExport.Columns.Remove(StringPool.GetString(1607100));
						dtExport.Columns.Remove(StringPool.GetString(1607129));
						if(dtExport.Columns.Contains(StringPool.GetString(138305)))
						{
							dtExport.Columns.Remove(StringPool.GetString(138305));
						}
						// Without the category combo the optional column is dropped from the
						// export as well.
						if  (this.categoryComboBox==null)
						{
							if  (dtExport.Columns.Contains(StringPool.GetString(152209)))
							{
								dtExport.Columns.Remove(StringPool.GetString(152209));
							}
						}


						bool res=MercatorExporter.Exporter.Export(dtExport,exportFormat,selectPathFile);

						// The wait window is cleared before the result is checked, so the question
						// below is not hidden behind it.
						WaitStatic.WaitClear();
						if (res)
						{
							if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue,StringPool.GetString(357062),StringPool.GetString(357147),StringPool.GetString(357240))))
							{
								try
								{
									// Opens the exported file with the program the shell
									// associates with it; any failure is shown to the user instead
									// of being thrown.
									Process proc = Process.Start(selectPathFile);
								}
								catch (Exception ex)
								{
									Dialogs.Stop(ex.Message);
								}
							}
						}
					}
				}
			}
			#endregion
		}
}
