/*
 * Event handlers and helpers for a billing form that behaves one way in Param mode (layout
 * editing) and another in Normal mode (working on a document). Load, focus, key and close events
 * act on state the form shares: the engine, the standard and comparison line editors, and the
 * payments object. On close, Normal mode saves configuration, closes the engine, may schedule a
 * follow-up billing form through a one-shot timer, and may talk to a point-of-sale process. The
 * End key disables the current tab and leaves the validate clicks to a one-shot timer.
 * LoadBillingData is static: it copies filtered rows through a templated insert, then returns a
 * select filtered by journal.
 */
using Dialogs2;
using MercatorApi;
using MercatorPos;
using RennoRio._BaseClasses;
using RennoRio.BoutonsPro;
using RennoRio.Engine.Gescom;
using RennoRio.Forms.Action;
using RennoRio.Forms.Billing.BillingClasses;
using RennoRio.Forms.Billing.BillingObjects;
using RennoRio.ICustomizers;
using RennoRio.Interfaces;
using RennoRio.MovableControls;
using RennoRio.MovableControls.CommonObjects;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Windows.Forms;

namespace RennoRio.Forms.Billing {
	public partial class BillingForm : BaseForm, IFormForMovableControls, IWin32Window, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit, IPrintableForm {
		/// <summary>
		/// Any totals change is answered by pushing pending edits through CommitEdits.
		/// </summary>
		private void OnTotalsUpdate(object sender, EventArgs e) {
			CommitEdits();
		}

		private void OnLinesCheckBoxClick(object sender, EventArgs e) {
			// With no line row of TYPE=2 there is nothing to cancel, so the checkbox toggles
			// without a prompt.
			if (engine.LIGNES.Select("TYPE=2").Length == 0) {
				return;
			}

			MovableCheckBox sender_sender = (MovableCheckBox)sender;
			// The third caption is passed as null when sender is null. Result 2 keeps the new
			// check state and changes nothing, result 3 undoes the click, and any other result
			// goes on to reprice the lines.
			int result = Dialogs.Answer3Buttons(_Divers.Iif_langue(Globals.Langue, "Annuler les autres règlements enregistrés ?", "Cancel the other payments done yet ?", "Esborrar els altres pagaments fets ?"), Api.Iif_langue(Globals.Langue, 2), Api.Iif_langue(Globals.Langue, 3), sender == null ? null : Api.Iif_langue(Globals.Langue, 1));
			if (result == 2) {
				return;
			} else if (result == 3) {
				sender_sender.Checked = !sender_sender.Checked;
				return;
			}

			// The checked state becomes the flag "X" and the unchecked state becomes an empty
			// string for ApplyPricingToLines.
			if (sender_sender.Checked) {
				ApplyPricingToLines("X");
			} else {
				ApplyPricingToLines("");
			}
		}

		private void OnPaymentsRefresh(object sender, EventArgs e) {
			payments.PreparePayment();
		}

		private void OnOpenCashDrawerClick(object sender, EventArgs e) {
			string result = Payments.OpenCashDrawer(engine.Journal, engine.Tiroir);
		}

		private void OnEditorFocusChanged(object sender, EventArgs e) {
			if (linesEditor != null) {
				// The standard editor is checked first, so it wins if both grids report focus.
				// When neither has focus, ActiveEditor keeps its last value.
				if (linesEditor.Grid.ContainsFocus) {
					ActiveEditor = BillingFormActiveLinesEditor.Standard;
					return;
				}
			}
			// The comparison editor becomes active only when its grid has focus and the standard
			// grid did not already claim it above.
			if (comparison != null) {
				if (comparison.Editor.Grid.ContainsFocus) {
					ActiveEditor = BillingFormActiveLinesEditor.Comparison;
				}
			}
		}

		/// <summary>
		/// Returns null if the connection could not be opened or the template query failed.
		/// Otherwise it returns the final select, even when the insert loop stopped early.
		/// </summary>
		internal static DataSet LoadBillingData(int billingType, string journal, string selectSql, bool withoutDisplay, bool excludeLettering, bool simulationTransform) {
			using (MercatorSqlConnection connection = new MercatorSqlConnection(Globals.RepDataValue, true)) {
				if (connection.Connection == null) {
					return null;
				}

				DataSet template = Api.Zselect(connection, StringPool.GetString(940093));
				if (template == null) {
					return null;
				}

				// The insert statement is read from the first row of the template result, and
				// three text replacements are applied before it is used.
				string insertSql = template.Tables[0].Rows[0][StringPool.GetString(940200)].ToString()
					.Replace(StringPool.GetString(940213), StringPool.GetString(940224))
					.Replace(StringPool.GetString(940239), StringPool.GetString(940252))
					.Replace(StringPool.GetString(940269), StringPool.GetString(940290));

				DataTable source = _Divers.LoadFilteredTable(billingType, journal, withoutDisplay, excludeLettering, simulationTransform);

				using (SqlCommand command = new SqlCommand(insertSql)) {
					command.Connection = connection.Connection;
					command.CommandTimeout = Globals.SqlTimeoutSeconds;

					// Each source row that is kept gives one execution of the insert, with
					// parameters named by a fixed prefix followed by the column name.
					foreach (DataRow row in source.Rows) {
						string[] excluded = GetExcludedFieldNames();
						string fieldName = row[StringPool.GetString(940299)].ToString().Trim();

						// For journals starting with either prefix, a row with a non-empty field
						// name is skipped unless that name is in the matching engine's
						// FieldListPieds or in the excluded-name list.
						if (journal.StartsWith(StringPool.GetString(113909)) && fieldName != "" && !Globals.EngineBillingV.FieldListPieds.ContainsKey(fieldName) && !Api.StringArrayContains(excluded, fieldName)) {
							continue;
						}
						if (journal.StartsWith(StringPool.GetString(12802)) && fieldName != "" && !Globals.EngineBillingA.FieldListPieds.ContainsKey(fieldName) && !Api.StringArrayContains(excluded, fieldName)) {
							continue;
						}

						foreach (DataColumn column in source.Columns) {
							command.Parameters.AddWithValue(StringPool.GetString(84286) + column.ColumnName, row[column]);
						}

						Api.ZstoperrorString1 = StringPool.GetString(940312);
						// The first failed execution ends the loop, so later rows are not
						// inserted.
						if (!Api.SqlExec(command)) {
							break;
						}
						// Parameters are cleared after each success so that the next row can add
						// the same names again.
						command.Parameters.Clear();
					}
				}

				return Api.Zselect(connection, selectSql, new MercatorSqlParam(StringPool.GetString(939842), journal, SqlDbType.Char));
			}
		}

		/// <summary>
		/// Field names that LoadBillingData keeps even when they are absent from the footer field
		/// list.
		/// </summary>
		internal static string[] GetExcludedFieldNames() {
			return new string[] { StringPool.GetString(148878), StringPool.GetString(148901), StringPool.GetString(148924) };
		}

		/// <summary>
		/// In Param mode MovableStatic sees each key first. Returning true marks the key handled
		/// and skips the base form.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData) {
			if (formMode == BillingFormMode.Param) {
				if (RennoRio.MovableControls.Tools.MovableStatic.ProcessCmdKey(keyData)) {
					return true;
				}
			}
			return base.ProcessCmdKey(ref msg, keyData);
		}

		public List<Control> FindMovableControlsByType(Type t) {
			List<Control> ret = new List<Control>();
			foreach (Control c in MovableControls.Values) {
				// Exact type comparison, so instances of subclasses of t are not returned.
				if (c.GetType() == t) {
					ret.Add(c);
				}
			}
			return ret;
		}
		public List<Control> FindMovableControlsBySource(string source) {
			List<Control> ret = new List<Control>();
			foreach (Control c in MovableControls.Values) {
				if (c is IMovableControlWithSource) {
					// The comparison is case-insensitive through ToUpper. Controls that do not
					// implement IMovableControlWithSource are ignored.
					if (((IMovableControlWithSource)c).Source.ToUpper() == source.ToUpper()) {
						ret.Add(c);
					}
				}
			}
			return ret;
		}

		/// <summary>
		/// Edits are ended in the detachable fixup and then in the binding. Only after that does a
		/// double box commit, and dependent expressions re-evaluate against the committed values.
		/// </summary>
		public void AfterLeaveControl(Control control) {
			MovableStatic.endCurrentEditFixForDetachables(control, dataTable);
			this.BindingContext[DataSource].EndCurrentEdit();

			if (control is MovableDoubleBox) {
				CommitEdits();
			}

			if (control is IMovableControl) {
				IMovableControl imc = (IMovableControl)(control);

				if (imc.ExpressionsToRefresh != null) {
					foreach (MovableExpression me in imc.ExpressionsToRefresh) {
						me.Text = me.Evaluate();
					}
				}
			}
		}

		private void OnFormLoad(object sender, EventArgs e) {
			if (formMode == BillingFormMode.Normal) {
				// The window is maximized only when the SEQUENC flag ETAT is true.
				if (Convert.ToBoolean(engine.SEQUENC["ETAT"])) {
					WindowState = FormWindowState.Maximized;
				}
			}

			if (payments != null) {
				payments.Loaded();
			}

			if (tabStrip.SelectedTab != null) {
				((BillingTabItem)(tabStrip.SelectedTab)).Page.FocusFirstControl();
			}

			if (formMode == BillingFormMode.Normal) {
				// When hosted in VFP and the payments control is not on the first tab, its amounts
				// are refreshed at load.
				if (Globals.HostedInVfpFlag) {
					if (payments != null) {
						if (tabStrip.Tabs.Count > 0) {
							if (MovableStatic.ParentTabPage(payments) != tabStrip.Tabs[0]) {
								payments.UpdateAmounts();
							}
						}
					}
				}
			}

			if (formMode == BillingFormMode.Normal) {
				if (linesEditor != null) {
					if (linesEditor.Grid.Columns.Contains("NUMLIG") && linesEditor.ShowDetails) {
						linesEditor.ApplyRowVisibility();
					}
				}
			}

			if (formMode == BillingFormMode.Normal) {
				if (this.linesEditor != null) {
					if (linesEditor.Grid.Columns.Contains("RLVCOD") && linesEditor.canInsert) {
						LinesEditorReadOnlyColumnStatic.retInit ret = LinesEditorReadOnlyColumnStatic.init(engine, linesEditor.Grid);
						linesEditor.captionText = ret.reqSqlAllColumns;
						linesEditor.tooltipText = ret.reqSqlAfterInsertItem;
						linesEditor.errorMessage = ret.reqSqlChangeDepotAllLines;
						linesEditor.DepotColumn = ret.reqSqlChangeDepotOneLine;
					}
				}
			}

			// A modal form has all its buttons disabled once loading finishes.
			if (Modal) {
				DisableAllButtons();
			}
		}

		private void OnLinesEditorInvalidate(object sender, EventArgs e) {
			if (linesEditor != null) {
				linesEditor.Grid.Invalidate();
			}
		}

		private void HandleFormClosing(object sender, FormClosingEventArgs e) {
			// In Param mode the user is asked only about unsaved layout changes. Answering No
			// cancels the close.
			if (formMode == BillingFormMode.Param) {
				if (MovableStatic.Modif) {
					if (!Saved) {
						if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) {
							e.Cancel = true;
						}
					}
				}
				return;
			}

			// With an action form attached, closing never prompts. Otherwise modified, unsaved
			// data prompts, and No cancels.
			if (actionForm == null) {
				if (IsModified) {
					if (!Saved) {
						if (!Dialogs.AnswerYesNo(Api.Iif_langue(Globals.Langue, 8))) {
							e.Cancel = true;
						}
					}
				}
			}
		}

		private void HandleFormClosed(object sender, FormClosedEventArgs e) {
			if (formMode == BillingFormMode.Param) {
				// Param mode only ends the parameter session and skips all Normal-mode cleanup.
				MovableStatic.EndParam();
				return;
			}

			if (formMode == BillingFormMode.Normal) {
				accentButton.save_config();

				if (engine != null) {
					// From version 860, when BOUCLAGE is set, the grid checks its fictive line
					// before the engine is closed.
					if (Globals.VersionNumber >= 860) {
						if (Convert.ToBoolean(engine.SEQUENC["BOUCLAGE"])) {
							if (linesEditor != null) {
								linesEditor.Grid.CheckManageFictiveLine();
							}
						}
					}

					engine.RegimeChangedByCustomerSupplier -= new BillingEngine.RegimeChangedByCustomerSupplierEventHandler(OnRegimeChangedByCustomerSupplier);

					if (isBouclageRequested && !engine.createdForExistingBilling) {
						if (engine.Bouclage) {
							// The follow-up billing form is opened from a one-shot timer, not
							// inside the close handler.
							new TimerOneShot(OnBouclageTimerElapsed);
						}
					}

					// A customizer that implements IFormClosedCustomizer gets a hook before the
					// engine closes.
					if (engine.customizer != null && engine.customizer is IFormClosedCustomizer) {
						IFormClosedCustomizer IFormClosedCustomizer_ = (IFormClosedCustomizer)engine.customizer;
						IFormClosedCustomizer_.FormClosedCustomize(this);
					}

					engine.Close();
				}

				if (this.journalCode != null) {
					if (engine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale) {
						// When Api.Occurs reports at least 2 for the POS parameter, a plugin is
						// invoked. Otherwise the POS process is started, sent the evaluated delay
						// value, and stopped.
						if (Api.Occurs("TorlevikPos.exe", Globals.ParamPosMap["POS"]) >= 2) {
							_Divers.InvokePlugin("");
						} else if (MercatorPos.Pos.Start(Globals.ParamPosMap["POS"])) {
							bool ret = MercatorPos.Pos.Send(MercatorPos.Pos.Evaluate(Globals.ParamPosMap["POS_SUICIDE_DELAI"]));
							MercatorPos.Pos.Stop();
						}

						// For sales, the global timer is enabled again after the form closes.
						if (Globals.TimerInstance != null) {
							Globals.TimerInstance.Enabled = true;
						}
					}
				}
			}
		}

		private void OnBouclageTimerElapsed(object sender, EventArgs e) {
			TimerOneShot tm = (TimerOneShot)sender;
			// The next billing form is opened from the engine's bouclage type and journal, with
			// the flag set to true.
			Globals.MainInstance.ShowBillingFromCommand(((object)engine.TypeVA).ToString(), engine.TypeForBouclage, engine.JournalForBouclage, true);
		}

		/// <summary>
		/// Only buttons are disabled, including those embedded in text boxes and file views. The
		/// input fields themselves stay enabled.
		/// </summary>
		public void DisableAllButtons() {
			foreach (Control c in Controls2.Values) {
				if (c is MovableButton) {
					((MovableButton)c).Enabled = false;
					continue;
				}

				if (c is MovableTextBox) {
					((MovableTextBox)c).ButtonCustom.Enabled = false;
					((MovableTextBox)c).ButtonCustom2.Enabled = false;
					continue;
				}

				if (c is MovableFileView) {
					((MovableFileView)c).UpButton.Enabled = false;
					((MovableFileView)c).ScannerButton.Enabled = false;
					((MovableFileView)c).pieceLinkComboBox.Enabled = false;
					continue;
				}

				if (c is MovableSqlFileView) {
					((MovableSqlFileView)c).AddButton.Enabled = false;
					((MovableSqlFileView)c).ActionButton.Enabled = false;
					continue;
				}

				if (c is CostsButton) {
					((CostsButton)c).Enabled = false;
					continue;
				}

				if (c is SubTotalButton) {
					((SubTotalButton)c).Enabled = false;
					continue;
				}

			}
			
			buttonsDisabled = true;

			// The grid is repainted after buttonsDisabled is set.
			if (linesEditor != null) linesEditor.Grid.Invalidate();
		}

		public void EndKeyAction(KeyEventArgs e) {
			// In Param mode, End validates the parameter panel by focusing its validate button and
			// clicking it.
			if (formMode == BillingFormMode.Param) {
				e.Handled = true;
				MovableStatic.bleuProParam.buttonXProValide.Focus();
				MovableStatic.bleuProParam.buttonXProValide.PerformClickInButton();
				return;
			}

			if (valider.Enabled) {
				// inEditMode blocks repeated End presses until the timer resets it.
				if (!inEditMode) {
					e.Handled = true;
					this.inEditMode = true;

					bool _done = ControlValidator.ValidateSelectedTab(tabStrip);

					ControlState state = new ControlState(_done);

					if (this.tabStrip.SelectedTab != null) {
						if (this.tabStrip.SelectedTab.AttachedControl != null) {
							// The tab's control is disabled only if it was enabled, and it is
							// recorded so the timer re-enables exactly that control.
							if (this.tabStrip.SelectedTab.AttachedControl.Enabled) {
								state.hostControl = this.tabStrip.SelectedTab.AttachedControl;
								this.tabStrip.SelectedTab.AttachedControl.Enabled = false;
							}
						}
					}

					new TimerOneShot(OnKeyActionTimerElapsed, state);
				}
			}
		}

		private void OnKeyActionTimerElapsed(object sender, EventArgs e) {
			TimerOneShot tm = (TimerOneShot)sender;
			ControlState state = (ControlState)tm.Tag;

			if (state.hostControl != null) {
				state.hostControl.Enabled = true;
			}

			if (actionForm != null) {
				// An attached action form is validated before the form's own validate button.
				actionForm.valider.PerformClickInButton();
			}

			valider.Focus();
			// The main validate button is clicked only when state.isActive is false. It is focused
			// either way.
			if (!state.isActive) {
				valider.PerformClickInButton();
			}

			// Resetting the flag lets the next End key start a new validation.
			inEditMode = false;
		}

		public void PassKeyDown(KeyEventArgs e) {
			// Key navigation is delegated with the form itself as the sender.
			HandleKeyNavigation(this, e);
		}
	}
}
