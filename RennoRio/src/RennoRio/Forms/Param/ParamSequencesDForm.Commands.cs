/*
 * Handles the commands of a sequence-parameter form: opening a transfer or inventory editor for
 * the selected device, deleting that device's stored configuration, compiling a formula script
 * into an assembly, saving edited rows and guarding the form's closure. A device number of 7 or
 * more stands for an inventory with index number minus 7, and a lower number stands for a
 * transfer. Only one child editor is kept open at a time, because openButton stays disabled until
 * that editor's FormClosed handler re-enables it. Saving and closing both use HasPendingChanges,
 * and isDataLoaded is set after a commit so the close that follows is not prompted.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Dialogs2;
using MercatorApi;
using MercatorCompiler;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Inventory;
using RennoRio.Forms.Inventory.InventoryClasses;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Transfer.TransferClasses;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio._BaseClasses;
using static RennoRio._BaseClasses.ComboBoxExReadOnly;

namespace RennoRio.Forms.Param
{
	public partial class ParamSequencesDForm : BaseForm, IExternalForm, IDisposable
	{
		private void OnOpenClicked(object sender, EventArgs e)
		{
			// Nothing opens when the table is empty or when MovableStatic.Form is already set.
			if (sequenceTable.Rows.Count == 0)
			{
				return;
			}
			if (MovableStatic.Form != null)
			{
				return;
			}
			// Example: CurrentId 9 opens InventoryForm 2 under the key "Param=Inventory=2", while
			// CurrentId 3 opens TransferForm 3 under "Param=Transfer=3".
			if (CurrentId >= 7)
			{
				// A false answer from askDevice stops here before any form is created, so
				// openButton stays enabled.
				if (!MovableStatic.askDevice("Param=Inventory=" + (CurrentId - 7).ToString(), false))
				{
					return;
				}
				inventoryForm = new InventoryForm(CurrentId - 7, InventoryFormMode.Param, null, null);
				inventoryForm.bottomBar.Visible = false;
				inventoryForm.Show(Globals.iw);
				inventoryForm.FormClosed += OnInventoryFormClosed;
			}
			else
			{
				if (!MovableStatic.askDevice("Param=Transfer=" + CurrentId, false))
				{
					return;
				}
				transferForm = new TransferForm(CurrentId, TransferFormMode.Param, null, null);
				transferForm.bottomBar.Visible = false;
				transferForm.Show(Globals.iw);
				transferForm.FormClosed += OnTransferFormClosed;
			}
			// The button stays disabled until the child editor's FormClosed handler runs, which
			// prevents a second editor from opening.
			openButton.Enabled = false;
		}

		private void OnTransferFormClosed(object sender, FormClosedEventArgs e)
		{
			// The handler is detached before the reference is dropped, so the closed form keeps no
			// link back to this form.
			transferForm.FormClosed -= OnTransferFormClosed;
			transferForm = null;
			openButton.Enabled = true;
		}

		private void OnInventoryFormClosed(object sender, FormClosedEventArgs e)
		{
			inventoryForm.FormClosed -= OnInventoryFormClosed;
			inventoryForm = null;
			openButton.Enabled = true;
		}

		/// <summary>
		/// Deletes the selected device's TRANSFER_XML data only after three Yes/No confirmations
		/// and an askDevice call with true, and any refusal leaves the data unchanged.
		/// </summary>
		private void DeleteCurrentRow(object sender, EventArgs e)
		{
			CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[bindingSource];
			if (currencyManager.Position < 0)
			{
				return;
			}
			int num = Convert.ToInt32(sequenceTable.Rows[currencyManager.Position]["DEVICE_NUMBER"]);
			if (!Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, StringPool.GetString(959394), StringPool.GetString(959469), StringPool.GetString(959580)), StringPool.GetString(15361) + sequenceTable.Rows[currencyManager.Position]["DEVICE_TYPE"].ToString() + StringPool.GetString(15361))))
			{
				return;
			}
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Vous confirmez ?", "You confirm ?", "ParamSequencesForm_BtnEndClick")))
			{
				return;
			}
			if (!Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, "Par accuracy it is on an action which is usually irreversible.", "Souhaitez vous continuer l'opération ?", StringPool.GetString(960142))))
			{
				return;
			}
			// This builds the same key as OnOpenClicked, so device 8 gives "Param=Inventory=1".
			string text = (num >= 7) ? "Param=Inventory=" + Convert.ToString(num - 7) : "Param=Transfer=" + num;
			if (!MovableStatic.askDevice(text, true))
			{
				return;
			}
			// The text returned by _Divers.GetDeviceStatus is appended to the WHERE clause.
			using (SqlCommand sqlCommand = new SqlCommand("DELETE TRANSFER_XML WHERE DEVICE_NUMBER=@DEVICE_NUMBER" + _Divers.GetDeviceStatus("", true)))
			{
				sqlCommand.Parameters.AddWithValue("@DEVICE_NUMBER", text).SqlDbType = SqlDbType.Char;
				Api.SqlExec(Globals.RepDataValue, sqlCommand);
			}
			Dialogs.Stop(Api.Iif_langue(Globals.Langue, 14));
		}

		private void OnCloseClicked(object sender, EventArgs e)
		{
			this.Close();
		}

		/// <summary>
		/// Returns the compiled assembly bytes on success; it returns null for ThirdFormula without
		/// the "*" option and on a compile error.
		/// </summary>
		private byte[] BuildFormulaAssembly(string groupName, bool ShowResult, FormulaEnum formulaEnum, string FilePath)
		{
			CurrencyManager currencyManager = (CurrencyManager)this.BindingContext[bindingSource];
			int num = Convert.ToInt32(sequenceTable.Rows[currencyManager.Position]["DEVICE_NUMBER"]);
			// ThirdFormula requires "*" in OptionsValue, and without it nothing is compiled.
			if (formulaEnum == FormulaEnum.ThirdFormula && !Globals.OptionsValue.Contains("*"))
			{
				return null;
			}
			// Appends "\\!psq" unless the path already ends with it or contains the pooled marker,
			// so "C:\\x" becomes "C:\\x\\!psq".
			if (!FilePath.EndsWith("\\!psq"))
			{
				if (!FilePath.Contains(StringPool.GetString(960359)))
				{
					FilePath += "\\!psq";
				}
			}
			// ThirdFormula is scripted from detailTable2, and every other kind from detailTable.
			DataTableToScriptRet dataTableToScriptRet = ((formulaEnum != FormulaEnum.ThirdFormula) ? Api.DataTableToScript(detailTable) : Api.DataTableToScript(detailTable2));
			IDictionary<string, string> dictionary = dataTableToScriptRet.Dictionnary;
			// The generated script prefix plus a SendToServerCls call with the path replaces
			// @SCRIPT_BEGIN in the template.
			string str = dataTableToScriptRet.ScriptBegin + "SendToServerCls(\"" + FilePath + "\");";
			// ThirdFormula takes template _l, FirstFormula takes _q, and any other kind takes _t.
			string rule = ((formulaEnum != FormulaEnum.ThirdFormula) ? ((formulaEnum != FormulaEnum.FirstFormula) ? Resources2.class_transfer_formule_t : Resources2.class_transfer_formule_q) : Resources2.class_transfer_formule_l);
			using (StringReader stringReader = new StringReader(rule))
			{
				rule = stringReader.ReadToEnd();
			}
			if (num >= 7)
			{
				// For inventory devices, "//@ACQ//" becomes "ACQ" and two commented PSEQ field
				// entries are uncommented.
				rule = rule.Replace("//@ACQ//", "ACQ").Replace("//PSEQ@INV_PAGE_WIDTH,", "PSEQ@INV_PAGE_WIDTH,").Replace("//PSEQ@BAT_LABEL,", "PSEQ@BAT_LABEL");
			}
			rule = rule.Replace("@BEGIN_LINE_CODE", "BEGIN_LINE_CODE" + groupName);
			rule = rule.Replace("@SCRIPT_BEGIN", str);
			MercatorCompilerResult mercatorCompilerResult = MercatorCompiler.MercatorCompiler.CompileToBytes(rule, "");
			if (mercatorCompilerResult.IsOk)
			{
				if (ShowResult)
				{
					Dialogs.Stop("L'export a réussi");
				}
				return mercatorCompilerResult.Assembly;
			}
			// On a compile failure the source and errors are shown in a results form created by
			// reflection, and if that form cannot be created the method only returns null.
			object obj = _Divers.InstanciateObjectWithReflection("RennoRio.Forms.EditorResultsForm", "RennoRio");
			if (obj != null)
			{
				IEditorResultsForm editorResultsForm = (IEditorResultsForm)obj;
				editorResultsForm.PassParam(rule, mercatorCompilerResult.MsgErrors);
				((IExternalModalForm)editorResultsForm).ShowDialog(Globals.ScreenWindow);
				editorResultsForm.Dispose();
			}
			return null;
		}

		private bool HasPendingChanges()
		{
			// Nothing is pending once the data has been saved or while confirmButton is disabled.
			if (isDataLoaded || !confirmButton.Enabled)
			{
				return false;
			}
			// EndCurrentEdit pushes the bound controls' edit into the row first, so that row's
			// change is visible in RowState.
			this.BindingContext[bindingSource].EndCurrentEdit();
			if (sequenceTable == null)
			{
				return false;
			}
			foreach (DataRow row in sequenceTable.Rows)
			{
				DataRowState rowState = row.RowState;
				if (rowState == DataRowState.Modified || rowState == DataRowState.Added)
				{
					return true;
				}
			}
			return false;
		}

		private void OnSaveClicked(object sender, EventArgs e)
		{
			// If nothing is pending the form just closes. Otherwise each Added or Modified row is
			// written in one transaction, and the first failure rolls everything back and keeps
			// the form open.
			if (!ValidateAndEncodeRows())
			{
				return;
			}
			if (!HasPendingChanges())
			{
				this.Close();
				return;
			}
			using (MercatorSqlConnection mercatorSqlConnection = new MercatorSqlConnection(Globals.RepDataValue, true))
			{
				if (mercatorSqlConnection.Connection == null)
				{
					return;
				}
				using (SqlTransaction sqlTransaction = mercatorSqlConnection.Connection.BeginTransaction())
				{
					using (SqlCommand sqlCommand = new SqlCommand("", mercatorSqlConnection.Connection, sqlTransaction))
					{
						// This upper-cased copy is used only to test which columns the statement
						// names.
						string text = currentFilter.ToString().ToUpper();
						foreach (DataRow row in sequenceTable.Rows)
						{
							if (row.RowState != DataRowState.Added && row.RowState != DataRowState.Modified)
							{
								continue;
							}
							// The statement is reset from currentFilter for each row because the
							// removals below change it per row.
							sqlCommand.CommandText = currentFilter;
							bool flag = false;
							// For an existing row whose ID_USER_MODIF equals its original value,
							// "_ID_USER_MODIF_," is removed from the statement and the column gets
							// no parameter, and DATE_MODIF is handled the same way below; Added
							// rows always keep both.
							if (row.RowState != DataRowState.Added && Api.ConvertToInt64(row["ID_USER_MODIF"]) == Api.ConvertToInt64(row["ID_USER_MODIF", DataRowVersion.Original]))
							{
								sqlCommand.CommandText = sqlCommand.CommandText.Replace("_ID_USER_MODIF_,", "");
								flag = true;
							}
							bool flag2 = false;
							if (row.RowState != DataRowState.Added && Api.ConvertToInt64(row["DATE_MODIF"]) == Api.ConvertToInt64(row["DATE_MODIF", DataRowVersion.Original]))
							{
								sqlCommand.CommandText = sqlCommand.CommandText.Replace("_DATE_MODIF_,", "");
								flag2 = true;
							}
							foreach (DataColumn column in sequenceTable.Columns)
							{
								string text2 = column.ColumnName.ToUpper();
								if ((flag && text2 == "ID_USER_MODIF") || (flag2 && text2 == "DATE_MODIF"))
								{
									continue;
								}
								// DEVICE_NUMBER and DEVICE_DIRECTORY…_OVERWRITE columns are bound
								// as Char and *_BITMAP columns as Image, while any other column is
								// bound untyped only when "NAME," appears in the statement.
								if (text2 == "DEVICE_NUMBER")
								{
									sqlCommand.Parameters.Add(new SqlParameter("@" + column.ColumnName, row[column.ColumnName]))
										.SqlDbType = SqlDbType.Char;
								}
								else if (text2.EndsWith("_BITMAP"))
								{
									sqlCommand.Parameters.Add(new SqlParameter("@" + column.ColumnName, row[column.ColumnName]))
										.SqlDbType = SqlDbType.Image;
								}
								else
								{
									if (text2.StartsWith("DEVICE_DIRECTORY"))
									{
										if (text2.EndsWith("_OVERWRITE"))
										{
											sqlCommand.Parameters.Add(new SqlParameter("@" + column.ColumnName, row[column.ColumnName]))
												.SqlDbType = SqlDbType.Char;
											continue;
										}
									}
									if (text.Contains(text2 + ","))
									{
										sqlCommand.Parameters.Add(new SqlParameter("@" + column.ColumnName, row[column.ColumnName]));
									}
								}
							}
							// A customizer implementing ISqlCommandUpdater can alter the command
							// after binding and before execution.
							if (customizer != null && customizer is ISqlCommandUpdater)
							{
								ISqlCommandUpdater sqlCommandUpdater = (ISqlCommandUpdater)customizer;
								sqlCommandUpdater.SqlCommandUpdate(sqlCommand, this);
							}
							if (!Api.SqlExec(sqlCommand))
							{
								Api.SafeRollback(sqlTransaction);
								return;
							}
							// Parameters are cleared so the next row does not inherit this row's
							// values.
							sqlCommand.Parameters.Clear();
						}
					}
					sqlTransaction.Commit();
				}
			}
			// Marking the data as saved makes HasPendingChanges false, so HandleFormClosing does
			// not prompt.
			isDataLoaded = true;
			this.Close();
		}

		private void HandleFormClosing(object sender, FormClosingEventArgs e)
		{
			if (!HasPendingChanges())
			{
				return;
			}
			// Answering Yes closes the form and discards the changes, and answering No cancels the
			// close.
			if (Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8)))
			{
				return;
			}
			e.Cancel = true;
		}

		private void HandleFormClosed(object sender, FormClosedEventArgs e)
		{
			// Only the event links are removed here; a child editor that is still open is not
			// closed.
			if (transferForm != null)
			{
				transferForm.FormClosed -= OnTransferFormClosed;
				transferForm = null;
			}
			if (inventoryForm != null)
			{
				inventoryForm.FormClosed -= OnInventoryFormClosed;
				inventoryForm = null;
			}
			if (customizer != null && customizer is IFormClosedCustomizer)
			{
				IFormClosedCustomizer formClosedCustomizer = (IFormClosedCustomizer)customizer;
				formClosedCustomizer.FormClosedCustomize(this);
			}
		}

		private void OnLimitCheckChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			// activeCheckBox is usable only while the limit box is checked, and unchecking the
			// limit also clears it.
			activeCheckBox.Enabled = e.NewChecked.Checked;
			if (!e.NewChecked.Checked && activeCheckBox.Checked)
			{
				activeCheckBox.Checked = false;
			}
		}

		private void OnModeChanged(object sender, SelectedValueChangedAfterValidatedEventArgs e)
		{
			// With no selection the value -1 is passed, which disables the limit.
			int num = -1;
			if (categoryComboBox.SelectedValue != null)
			{
				num = Convert.ToInt32(categoryComboBox.SelectedValue);
			}
			ApplyMode(num);
		}

		private void ApplyMode(int intValeur)
		{
			// Only modes 2 and 4 allow a limit, and other modes reset the value to 0.
			limitInput.Enabled = intValeur == 2 || intValeur == 4;
			if (!limitInput.Enabled && limitInput.Value != 0)
			{
				limitInput.Value = 0;
			}
		}

		private void OnDirectoryCheckChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
		{
			// The directory box is enabled only when the box is checked and OptionsValue contains
			// the pooled option, and unchecking the box empties its text.
			directoryBox.Enabled = e.NewChecked.Checked && Globals.OptionsValue.Contains(StringPool.GetString(215610));
			if (!e.NewChecked.Checked && directoryBox.Text != "")
			{
				directoryBox.Text = "";
			}
		}
	}
}
