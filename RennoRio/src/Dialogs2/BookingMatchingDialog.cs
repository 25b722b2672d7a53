/*
 * Splits a booking line's balance across up to six amount fields and lets OK through only when the
 * fields add up to the balance. Fields 1 to 5 post to accounts named in ParamsMap, and field 6
 * posts to an account the user picks. The constructor enables fields and builds the Enter-key
 * focus chain from ParamsMap. The Load handler then restores a stored split in edit mode, or seeds
 * field 4 with the preset amount. Each amount change runs UpdateTotals; okButton_Click turns the
 * amounts into the BookingLedger in matchSet, with per-field analytic DataSets from analyticSets
 * attached.
 */
using System;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using MercatorController;
using RennoRio.Forms.Booking.BookingDialogs;
using RennoRio.Engine.Cpta;

namespace Dialogs2 {
	internal partial class BookingMatchingDialog: RennoRio._BaseClasses.BaseForm2007 {

        /// <summary>
        /// Set in Load from the stored split in edit mode and replaced in okButton_Click; it stays
        /// null if neither runs.
        /// </summary>
        internal BookingLedger matchSet;

		private RennoRio.Engine.Cpta.BookingEngine bookingEngine;
		private long entryId;
		private string reference;
		private bool editMode;
		private double presetAmount;
		private int lineIndex;
		private bool analyticsEnabled;
		/// <summary>
		/// Holds only fields 1 to 4, whose account depends on the sign of the amount, so it can
		/// only be indexed 0 to 3; fields 5 and 6 are handled separately.
		/// </summary>
		private RennoRio._BaseClasses.DoubleInputReadOnlyPro[] amountInputs;
		/// <summary>
		/// One DataSet slot per amount field (0 to 5). It is only created when the "PC" option is
		/// on, which is also the only case where the analysis buttons are visible.
		/// </summary>
		private System.Data.DataSet[] analyticSets;
		/// <summary>
		/// Set by any keystroke other than Return or Tab in the account box and cleared on Leave,
		/// so tabbing through without typing keeps the current account unchecked.
		/// </summary>
		private bool accountEdited;
		/// <summary>
		/// Multiplies each amount before the sign test and the negation. With 1, a field value of
		/// -50 picks the signe_ account and is stored as +50.
		/// </summary>
		private int signFactor = 1;
		/// <summary>
		/// The AcceptButton in effect when the account box gained focus; the Leave handler puts it
		/// back.
		/// </summary>
		private IButtonControl savedAcceptButton;
		#region events

		public BookingMatchingDialog(double balance,
            bool editMode,
			double presetAmount,
            long entryId,
			string title,
			RennoRio.Engine.Cpta.BookingEngine bookingEngine,
			string reference,
			int lineIndex) {
			this.bookingEngine = bookingEngine;
			this.entryId = entryId;
			this.editMode = editMode;
			this.presetAmount = presetAmount;
			this.reference = reference;
			this.lineIndex = lineIndex;

			// This call is required by the Windows Form Designer.
			InitializeComponent();
			// Built after InitializeComponent because the field references are null until then.
			amountInputs = new RennoRio._BaseClasses.DoubleInputReadOnlyPro[] {
				amountInput1,
				amountInput2,
				amountInput3,
				amountInput4
			};
			Text = title;

			remainderButton.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "(reste spread)", "Spreiding", "reste_commentaire");
			cancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			totalInput.Value = balance;
			totalInput.DisplayFormat = RennoRio.Globals.PictBase;
			amountInput1.DisplayFormat = totalInput.DisplayFormat;
			amountInput2.DisplayFormat = totalInput.DisplayFormat;
			amountInput3.DisplayFormat = totalInput.DisplayFormat;
			amountInput4.DisplayFormat = totalInput.DisplayFormat;
			amountInput5.DisplayFormat = totalInput.DisplayFormat;
			amountInput6.DisplayFormat = totalInput.DisplayFormat;

			// Fields 1 to 4 need both their signe_ and rubrique_ entries, since okButton_Click
			// picks one or the other by sign. Field 5 only ever posts to rubrique_5. Field 6's
			// state is set in Load from the account box.
			amountInput1.Enabled = RennoRio.Globals.ParamsMap["signe_1"] != "" && RennoRio.Globals.ParamsMap["rubrique_1"] != "";
			amountInput2.Enabled = RennoRio.Globals.ParamsMap["signe_2"] != "" && RennoRio.Globals.ParamsMap["rubrique_2"] != "";
			amountInput3.Enabled = RennoRio.Globals.ParamsMap["signe_3"] != "" && RennoRio.Globals.ParamsMap["rubrique_3"] != "";
			amountInput4.Enabled = RennoRio.Globals.ParamsMap["signe_4"] != "" && RennoRio.Globals.ParamsMap["rubrique_4"] != "";
			amountInput5.Enabled = RennoRio.Globals.ParamsMap["rubrique_5"] != "";
			#region rt001_receivers
            // Enter moves to the next enabled field and falls back to the account box. For
            // example, with fields 2 and 3 disabled, Enter in field 1 goes to field 4.
            amountInput1.ControlToFocusWhenEnterPressed = amountInput2.Enabled ? amountInput2 : (amountInput3.Enabled ? amountInput3 : (amountInput4.Enabled ? amountInput4 : (amountInput5.Enabled ? amountInput5 : accountTextBox)));
            amountInput2.ControlToFocusWhenEnterPressed = amountInput3.Enabled ? amountInput3 : (amountInput4.Enabled ? amountInput4 : (amountInput5.Enabled ? amountInput5 : accountTextBox));
            amountInput3.ControlToFocusWhenEnterPressed = amountInput4.Enabled ? amountInput4 : (amountInput5.Enabled ? amountInput5 : accountTextBox);
			amountInput4.ControlToFocusWhenEnterPressed = amountInput5.Enabled ? amountInput5 : accountTextBox;
			amountInput5.ControlToFocusWhenEnterPressed = accountTextBox;
			// Initial target only; UpdateTotals recomputes it on every call, pointing at OK when
			// the split balances and at the remainder button otherwise.
			amountInput6.ControlToFocusWhenEnterPressed = okButton.Enabled ? okButton : ((DevComponents.DotNetBar.ButtonX)remainderButton);
			#endregion
			sumInput.DisplayFormat = totalInput.DisplayFormat;
			differenceInput.DisplayFormat = totalInput.DisplayFormat;
			// Analysis button n starts enabled exactly when amount field n is; button 6 is set
			// later from whether an account is chosen.
			if (RennoRio.Globals.OptionsValue.Contains("PC")) {
				analysisButton1.Visible = true;
				analysisButton2.Visible = true;
				analysisButton3.Visible = true;
				analysisButton4.Visible = true;
				analysisButton5.Visible = true;
				analysisButton6.Visible = true;
				analyticsEnabled = true;
				analysisButton1.Enabled = amountInput1.Enabled;
				analysisButton2.Enabled = amountInput2.Enabled;
				analysisButton3.Enabled = amountInput3.Enabled;
				analysisButton4.Enabled = amountInput4.Enabled;
				analysisButton5.Enabled = amountInput5.Enabled;
				// Reuses the DataSet array already stored on the line so earlier analytic edits
				// carry over; otherwise it starts a fresh six-slot array. Both DBNull and null are
				// treated as absent.
				if (this.bookingEngine != null
					&& this.bookingEngine.LIGNES_C.Rows[lineIndex]["datalist_analytiques"] != System.DBNull.Value
					&& this.bookingEngine.LIGNES_C.Rows[lineIndex]["datalist_analytiques"] != null) {
					analyticSets = (DataSet[])this.bookingEngine.LIGNES_C.Rows[lineIndex]["datalist_analytiques"];
				} else {
					analyticSets = new DataSet[6];
				}
			}
			// Clears the designer placeholder; Load fills the name from the account code when one
			// is restored.
			accountNameLabel.Text = "";
		}

		/// <summary>
		/// The TextChanged hook is attached before accountNameLabel is filled later in this method,
		/// so restoring an account also enables field 6 and its analysis button.
		/// </summary>
		private void BookingMatchingDialog_Load(object sender, EventArgs e) {
			accountTextBox.ButtonCustomClick += new EventHandler(accountTextBox_ButtonCustomClick);
			accountTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(accountTextBox_KeyDown);
			accountTextBox.Leave += new EventHandler(accountTextBox_Leave);
			accountNameLabel.TextChanged += new EventHandler(accountNameLabel_TextChanged);
			// The VAT combo only appears when modeparinput is "C", the entry has an id or the
			// reference has an underscore past position 5, and the engine Type is 3. The form then
			// widens by 70 px, plus 30 with analytics, shifts the three buttons 25 px right, and
			// moves left by 25 px (10 with analytics).
			if (RennoRio.Globals.ParamsMap.ContainsKey("modeparinput")) {
				if (RennoRio.Globals.ParamsMap["modeparinput"] == "C") {
					if (entryId != 0 || reference.IndexOf('_') > 5) {

						if (bookingEngine.Type == 3) {
							vatCodeCombo.Visible = true;
							Width = Width + (70 + (analyticsEnabled ? 30 : 0));
							if (analyticsEnabled) {
								vatCodeCombo.Left = vatCodeCombo.Left + 30;
							}
							okButton.Left = okButton.Left + 25;
							remainderButton.Left = remainderButton.Left + 25;
							cancelButton.Left = cancelButton.Left + 25;
							Left = Left - (25 - (analyticsEnabled ? 15 : 0));

							vatCodeCombo.DropDownWidth = 250;
							vatCodeCombo.MinimumColumnWidth = 54;
							vatCodeCombo.DisplayMembers = "Text";
							vatCodeCombo.DisplayMember = "Value";
							vatCodeCombo.ValueMember = "Key";
							vatCodeCombo.DataSource = bookingEngine.TVACODES;
							vatCodeCombo.KeyPress += new KeyPressEventHandler(vatCodeCombo_KeyPress);

							// For a new split this preselects a VAT code. The line's opc_side
							// decides which ParamsMap entry is the model and which rate column is
							// looked up by NO_GL; a result of 0 or 6 falls back to 1. That number
							// selects the analytics_account_name column of the first matching row,
							// whose value is then looked up as an analytics_account_id to get the
							// code.
							if (!editMode) {
								string signe;
								int indice;

								if (Convert.ToInt32(bookingEngine.LIGNES_C.Rows[lineIndex]["opc_side"]) == 2) {
									signe = RennoRio.Globals.ParamsMap["signe_1"];
									indice = MercatorController.xFunctions.xLookUpInt("tvagest.tva_gested", "SYS_SEQUENCE", bookingEngine.LIGNES_C.Rows[lineIndex]["NO_GL"].ToString(), "T145_ID_RATE_D");
								} else if (Convert.ToInt32(bookingEngine.LIGNES_C.Rows[lineIndex]["opc_side"]) == 3) {
									signe = RennoRio.Globals.ParamsMap["rubrique_1"];
									indice = MercatorController.xFunctions.xLookUpInt("tvagest.tva_gested", "SYS_SEQUENCE", bookingEngine.LIGNES_C.Rows[lineIndex]["NO_GL"].ToString(), "T145_ID_RATE_C");
								} else {
									signe = RennoRio.Globals.ParamsMap["rubrique_1"];
									indice = 1;
								}
								if (indice == 0 || indice == 6) {
									indice = 1;
								}

								// Nothing is preselected when the query returns null or no rows.
								DataSet ds = MercatorApi.Api.Zselect(RennoRio.Globals.RepData, "SELECT analytics.* FROM ecriture INNER JOIN analytics on ecriture.analytics=analytics.analytics_account_id WHERE model=@m;", new MercatorApi.MercatorSqlParam("@m", signe, SqlDbType.Char, 10));
								if (ds != null) {
									if (ds.Tables[0].Rows.Count > 0) {
										vatCodeCombo.SelectedValue = MercatorController.xFunctions.xLookUpString("analytics", "analytics_account_id", ds.Tables[0].Rows[0]["analytics_account_name" + indice.ToString()].ToString(), "analytics_account_code");
									}
								}
							}
						}
					}
				}
			}
			// Each stored row's "devise" says which field receives its "valeur". A devise of 91
			// carries the VAT code instead of an amount, and 6 also restores the account text.
			// Other devise values are read but placed nowhere.
			if (editMode && bookingEngine.LIGNES_C.Rows[lineIndex]["datalist_cotations"].ToString() != "") {
				matchSet = new BookingLedger(bookingEngine.LIGNES_C.Rows[lineIndex]["datalist_cotations"].ToString());
				int trdr;
				double yoi;
				foreach (DataRow rt in matchSet.Table.Rows) {
					trdr = Convert.ToInt32(rt["devise"]);
					if (trdr == 91) {
						vatCodeCombo.SelectedValue = rt["account"].ToString().TrimEnd();
					} else {
						if (trdr == 6) {
							accountTextBox.Text = rt["account"].ToString().TrimEnd();
						}
						yoi = Convert.ToDouble(rt["valeur"]);

						if (trdr == 1) {
							amountInput1.Value = yoi;
						} else if (trdr == 2) {
							amountInput2.Value = yoi;
						} else if (trdr == 3) {
							amountInput3.Value = yoi;
						} else if (trdr == 4) {
							amountInput4.Value = yoi;
						} else if (trdr == 5) {
							amountInput5.Value = yoi;
						} else if (trdr == 6) {
							amountInput6.Value = yoi;
						}
					}
				}
			} else if (presetAmount != 0) {
				amountInput4.Value = presetAmount;
			}

			// Setting the name fires accountNameLabel_TextChanged, which enables field 6; without
			// an account, field 6 and its analysis button start disabled.
			if (accountTextBox.Text != "") {
				accountNameLabel.Text = MercatorController.xFunctions.xNom("compte", accountTextBox.Text);
			} else {
				amountInput6.Enabled = false;
				analysisButton6.Enabled = false;
			}
			// Runs even when no value changed, so the difference and OK state reflect the balance.
			// For example, a balance of 100 with all fields empty shows a difference of 100 and
			// leaves OK disabled.
			UpdateTotals();
		}

		/// <summary>
		/// Only ASCII lowercase letters are uppercased; accented letters and other characters pass
		/// unchanged.
		/// </summary>
		private void vatCodeCombo_KeyPress(object sender, KeyPressEventArgs e) {
			if ("abcdefghijklmnopqrstuvwxyz".Contains(e.KeyChar.ToString())) {
				e.KeyChar = e.KeyChar.ToString().ToUpper().ToCharArray()[0];
			}
		}

		/// <summary>
		/// OK is enabled only when the difference rounds to zero at five decimals. For example, 100
		/// - 99.999999 leaves 0.000001, which rounds to 0 and enables OK. AcceptButton follows OK,
		/// so Enter accepts only a balanced split. The VAT combo is usable only while field 1 is
		/// non-zero.
		/// </summary>
		private void UpdateTotals() {
			sumInput.Value = amountInput1.Value +
				amountInput2.Value +
				amountInput3.Value +
				amountInput4.Value +
				amountInput5.Value +
				amountInput6.Value;
			differenceInput.Value = totalInput.Value - sumInput.Value;
			okButton.Enabled = Math.Round(differenceInput.Value, 5) == 0;
			if (okButton.Enabled) {
				AcceptButton = okButton;
			} else {
				AcceptButton = null;
			}
			if (vatCodeCombo.Visible) {
				vatCodeCombo.Enabled = amountInput1.Value != 0;
			}
			amountInput6.ControlToFocusWhenEnterPressed = okButton.Enabled ? okButton : ((DevComponents.DotNetBar.ButtonX)remainderButton);
		}

		/// <summary>
		/// Return validates at once by calling the Leave handler with null event args, since Return
		/// does not leave the box.
		/// </summary>
		private void accountTextBox_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode != System.Windows.Forms.Keys.Return &&
				e.KeyCode != System.Windows.Forms.Keys.Tab) {
				accountEdited = true;
			}
			if (e.KeyCode == System.Windows.Forms.Keys.Return) {
				accountTextBox_Leave(sender, null);
			}
		}

		private void accountTextBox_Enter(object sender, EventArgs e) {
			// while in the account box, return should behave "normally"
			savedAcceptButton = AcceptButton;
			AcceptButton = null;
		}

		/// <summary>
		/// The search runs only after an edit. An empty or unmatched entry clears both code and
		/// name, and the cleared name disables field 6 and zeroes it through TextChanged. A match
		/// replaces the text with the found code and name and moves focus to field 6.
		/// </summary>
		private void accountTextBox_Leave(object sender, EventArgs e) {
			AcceptButton = savedAcceptButton;

			RennoRio.Sig.SigBase mySig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);
			if (accountEdited) {

				accountEdited = false;

				DataRow dr = null;
				if (accountTextBox.Text.Trim() != "") {
					dr = mySig.Search(accountTextBox.Text.Trim(), mySig.SearchDefaultWhereClause, this);
				}
				if (dr == null) {
					accountTextBox.Text = "";
					accountNameLabel.Text = "";
					return;
				}
				accountTextBox.Text = dr[mySig.Letter1 + "_CODE"].ToString();
				accountNameLabel.Text = dr[mySig.Letter1 + "_LIBELLE"].ToString();
				amountInput6.Focus();
			}
		}

		/// <summary>
		/// With text present it only shows that account. Otherwise a search result fills code and
		/// name, and the filled name enables field 6 through TextChanged.
		/// </summary>
		private void accountTextBox_ButtonCustomClick(object sender, EventArgs e) {
			RennoRio.Sig.SigBase mySig = RennoRio.Sig._SigsStatic.SigByModule(RennoRio.Sig._SigEnum.GEN);

			if (accountTextBox.Text.Trim() != "") {
				mySig.Show(accountTextBox.Text.Trim());
			} else {
				DataRow dr = mySig.Search2(mySig.Module != RennoRio.Sig._SigEnum.GEN ? "" : "S=T[SLIMITATION]='G'");
				if (dr != null) {
					accountTextBox.Text = dr[mySig.Letter1 + "_CODE"].ToString();
					accountNameLabel.Text = dr[mySig.Letter1 + "_LIBELLE"].ToString();
				}
			}
		}
		#endregion

		#region events

		/// <summary>
		/// The account name drives field 6. A non-empty name disables the lookup button and enables
		/// the field; an empty name reverses this and zeroes the field so it drops out of the sum
		/// through ValueChanged and UpdateTotals.
		/// </summary>
		private void accountNameLabel_TextChanged(object sender, EventArgs e) {
			if (accountNameLabel.Text != "") {
				accountTextBox.ButtonCustom.Image = Resources2._catch;
				accountTextBox.ButtonCustom.Enabled = false;

				amountInput6.Enabled = true;
				analysisButton6.Enabled = true;
			} else {
				accountTextBox.ButtonCustom.Image = Resources2.zoom;
				accountTextBox.ButtonCustom.Enabled = true;

				amountInput6.Enabled = false;
				analysisButton6.Enabled = false;
				if (amountInput6.Value != 0) {
					amountInput6.Value = 0;
				}
			}
		}

		/// <summary>
		/// Runs before the dialog closes with OK, since the designer gives okButton
		/// DialogResult.OK. For fields 1 to 4, a negative value times signFactor gives signe_n, a
		/// positive one gives rubrique_n, and zero gives "". The amount is stored negated: field 2
		/// = 40 becomes rubrique_2 with -40. Fields 5 and 6 are negated without signFactor.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e) {
			string[] accounts = new string[6];
			double[] amounts = new double[6];
			int i;
			for (i = 1; i <= 4; i++) {
				if (amountInputs[i - 1].Value * signFactor < 0) {
					accounts[i - 1] = RennoRio.Globals.ParamsMap["signe_" + i.ToString() + ""];
				} else if (amountInputs[i - 1].Value * signFactor > 0) {
					accounts[i - 1] = RennoRio.Globals.ParamsMap["rubrique_" + i.ToString() + ""];
				} else {
					accounts[i - 1] = "";
				}
				amounts[i - 1] = -signFactor * amountInputs[i - 1].Value;
			}
			if (amountInput5.Value != 0) {
				accounts[4] = RennoRio.Globals.ParamsMap["rubrique_5"];
			} else {
				accounts[4] = "";
			}
			amounts[4] = -amountInput5.Value;
			if (amountInput6.Value != 0) {
				accounts[5] = accountTextBox.Text;
			} else {
				accounts[5] = "";
			}
			amounts[5] = -amountInput6.Value;
			// The VAT code stays null unless the combo is visible and enabled, field 1 is non-zero
			// and the selection is non-empty.
			string vatCode = null;
			if (vatCodeCombo.Visible) {
				if (vatCodeCombo.Enabled) {
					if (amountInput1.Value != 0) {
						if (vatCodeCombo.SelectedValue != null) {
							if (vatCodeCombo.SelectedValue.ToString() != "") {
								vatCode = vatCodeCombo.SelectedValue.ToString();
							}
						}
					}
				}
			}
			matchSet = new BookingLedger(accounts, amounts, vatCode, entryId);
			// Sets is given the analyticSets array itself, so clearing the slots of zero or
			// disabled fields also clears them in analyticSets. Controls are found through the
			// designer names "amountInputN" and "analysisButtonN".
			if (analyticsEnabled) {
				matchSet.Sets = analyticSets;
				for (int n = 1; n <= 6; n++) {
					double amount = ((RennoRio._BaseClasses.DoubleInputReadOnlyPro)Controls["amountInput" + n.ToString()]).Value;
					System.Windows.Forms.Control button = (System.Windows.Forms.Control)Controls["analysisButton" + n.ToString()];
					if (amount == 0 || !button.Enabled) {
						matchSet.Sets[n - 1] = null;
					}
				}
			}
		}

		private void amountInput_ValueChanged(object sender, EventArgs e) {
			UpdateTotals();
		}

		/// <summary>
		/// The slot index is the last character of the button name (1 to 6). An empty account, a
		/// null result or no rows ends the handler; no rows also shows a stop message. For each
		/// level 1 to 9 with a non-empty rubrique_ entry, a ma_N mode of 1 or 2 flags that level
		/// and adds a copy of the second result table, named ma_N, to the slot's DataSet unless it
		/// is already there. This keeps earlier entries for that level.
		/// </summary>
		private void analysisButton_Click(object sender, EventArgs e) {
			System.Windows.Forms.Control button = (System.Windows.Forms.Control)sender;
			int index = int.Parse(MercatorApi.Api.Right(button.Name, 1));
			string account = GetAnalysisAccount(index);
			if (account == "") {
				return;
			}
			// retrieve analytics setup for this account
			string sql = "SELECT distribution_mode,balanced_account_to_drop,analytics_account_id FROM analytics WHERE analytics_account_code=@csa";
			DataSet ds = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, sql, new MercatorApi.MercatorSqlParam("@csa", account, SqlDbType.Char, 10));
			if (ds == null) {
				return;
			}
			if (ds.Tables[0].Rows.Count == 0) {
				RennoRio.Dialogs.Stop(MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 7));
				return;
			}
			bool[] analysisFlags = new bool[9];
			bool anyAnalysis = false;
			int level;
			string suffix;
			int mode;
			for (level = 1; level <= 9; level++) {
				suffix = level.ToString();
				if (RennoRio.Globals.ParamsMap["rubrique_" + suffix] != "") {
					mode = Convert.ToInt32(ds.Tables[0].Rows[0]["ma_" + suffix]);
					analysisFlags[level - 1] = mode == 1 || mode == 2;
					anyAnalysis = (anyAnalysis || analysisFlags[level - 1]);
					if (analysisFlags[level - 1] && analyticSets[index - 1] == null) {
						analyticSets[index - 1] = new DataSet();
						analyticSets[index - 1].Tables.Add(ds.Tables[1].Copy());
						analyticSets[index - 1].Tables[0].TableName = "ma_" + suffix;
					} else if (analysisFlags[level - 1]) {
						if (!analyticSets[index - 1].Tables.Contains("ma_" + suffix)) {
							analyticSets[index - 1].Tables.Add(ds.Tables[1].Copy());
							analyticSets[index - 1].Tables[analyticSets[index - 1].Tables.Count - 1].TableName = "ma_" + suffix;
						}
					}
				} else {
					analysisFlags[level - 1] = false;
				}
			}
			if (!anyAnalysis) {
				// no analytic applicable
				return;
			}
			// The sub-dialog receives the slot's DataSet object, the same one okButton_Click later
			// attaches. The wording falls back to ten spaces when there is no engine.
			double amount = ((RennoRio._BaseClasses.DoubleInputReadOnlyPro)Controls["amountInput" + index.ToString()]).Value;
			string wording = bookingEngine != null ? bookingEngine.LIGNES_C.Rows[lineIndex]["wording"].ToString() : MercatorApi.Api.Space(10);
			using (RennoRio.Forms.Booking.BookingDialogs.BookingMatchingEquilibrageAna dialog = new RennoRio.Forms.Booking.BookingDialogs.BookingMatchingEquilibrageAna(analysisFlags, analyticSets[index - 1], RennoRio.Globals.PictBase, amount, account, ds.Tables[0].Rows[0]["datalist_hamc"].ToString(), 1, int.Parse(RennoRio.Globals.ParamsMap["mode_accrual"]), wording, index)) {
				dialog.ShowDialog(this);
			}
		}

		/// <summary>
		/// Picks the account the same way okButton_Click does, so the analytic setup matches where
		/// the amount will post. For example, field 3 = -12 returns signe_3, and a zero amount
		/// returns "".
		/// </summary>
		private string GetAnalysisAccount(int index) {
			if (index == 6) {
				if (amountInput6.Value != 0) {
					return accountTextBox.Text;
				}
				return "";
			}
			if (index == 5) {
				if (amountInput5.Value != 0) {
					return RennoRio.Globals.ParamsMap["rubrique_5"];
				}
				return "";
			}
			if (amountInputs[index - 1].Value * signFactor < 0) {
				return RennoRio.Globals.ParamsMap["signe_" + index.ToString() + ""];
			} else if (amountInputs[index - 1].Value * signFactor > 0) {
				return RennoRio.Globals.ParamsMap["rubrique_" + index.ToString() + ""];
			}
			return "";
		}

		/// <summary>
		/// End confirms: OK when the split balances, otherwise the remainder button, which closes
		/// with DialogResult.Yes.
		/// </summary>
		private void BookingMatchingDialog_KeyDown(object sender, KeyEventArgs e) {
			if (e.KeyCode == System.Windows.Forms.Keys.End) {
				if (okButton.Enabled) {
					okButton.PerformClick();
					return;
				}
				if (remainderButton.Enabled) {
					remainderButton.PerformClick();
				}
			}
		}
		#endregion
	}
}
