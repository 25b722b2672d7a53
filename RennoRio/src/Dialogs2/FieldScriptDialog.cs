/*
 * A dialog that writes one new value into a chosen numeric column of every PRODS row, or into the
 * rows under one tree level, inside a single SQL transaction. On load it binds one combo to a
 * country table read from the database. It binds a second combo to a field table built by
 * filtering sig.FieldList. It binds a third to the VAT rates. Choosing a field swaps the free-text
 * value box for the VAT combo. OK builds the UPDATE, asks for confirmation, runs it and may run a
 * second update through sig before committing. Open and Save keep the three selections in a small
 * tagged text file.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Data.SqlClient;

using MercatorApi;
using RennoRio;
using RennoRio._BaseClasses;

namespace Dialogs2
{
	class FieldScriptDialog : RennoRio._BaseClasses.BaseForm2007
	{
		/// <summary>
		/// LIKE pattern matched against NIVCOM_DALPHA to limit the update to one tree level; an
		/// empty string applies the update to every PRODS row.
		/// </summary>
		private string levelAlpha;
		/// <summary>
		/// Supplies the candidate fields (FieldList) and the extra update
		/// (ScriptsApplyToSomeRecords) run inside this dialog's transaction.
		/// </summary>
		private RennoRio.Sig.SigBase sig;
		private System.ComponentModel.IContainer components;

		public FieldScriptDialog(RennoRio.Sig.SigBase sigParam, string levelAlphaParam)
		{
			sig = sigParam;
			levelAlpha = levelAlphaParam;
			InitializeComponent();
			iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
			RennoRio._Divers.ChangeForeColor(promptPanel);
			RennoRio._Divers.ChangeForeColor(warningPanel);
			cancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 1);
			promptPanel.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, "Select a field and its associated\t@new value@:", "Sélectionnez le champ et la\t@nouvelle valeur@ associées :", "Seleccione un campo y el\t@nuevo valor@ asociados:");
			warningPanel.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, "WARNING: the modification is applied to the current\tand\tall subordinate levels from the tree view.", "AVERTISSEMENT: La modification s'applique au\tniveau\tet à tous les niveaux subordonnés.", "ADVERTENCIA: La modificación se aplica al nivel actual\tde la tree view\ty\ttodos los niveles subordinados.");
			replaceEmployeesCheckBox.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Replace employees!", "Remplacer les vendeurs !", "Sustituir a los empleados!");
			// The checkbox is usable only when the field list has SAL_UTILES. Its starting state
			// then comes from the "asusers" parameter being exactly "1".
			if (!sigParam.FieldList.ContainsKey("SAL_UTILES"))
			{
				replaceEmployeesCheckBox.Enabled = false;
			}
			else
			{
				replaceEmployeesCheckBox.Checked = RennoRio.Globals.ParamsMap.ContainsKey("asusers") && RennoRio.Globals.ParamsMap["asusers"] == "1";
			}
		}

		private void FieldScriptDialog_Load(object sender, System.EventArgs e)
		{
			string query = "select PAYS.PAY_CLE, PAYS.PAY, PAYS.LANGUE from ";
			// The inner select keeps only countries whose LANGUE has a row in PARAMS. The outer
			// filter matches the current language. When selected_route is "1", rows are ordered by
			// have_route descending and then by name.
			query = query + string.Format("(SELECT PAYS.PAY_CLE, PAYS.PAY, PAYS.LANGUE FROM PAYS LEFT JOIN PARAMS on PAYS.LANGUE=PARAMS.LANGUE WHERE PARAMS.LANGUE IS NOT NULL) AS PAYS WHERE PAYS.LANGUE LIKE '{0}' ORDER BY {1}", RennoRio.Globals.Langue, MercatorApi.Api.Iif(RennoRio.Globals.ParamsMap["selected_route"] == "1", "have_route DESC, PAY", "PAY"));
			DataSet ds1 = MercatorApi.Api.Zselect(RennoRio.Globals.RepData, query);
			// Without country data the combos stay unbound and OK is disabled, so no update can be
			// started.
			if (ds1 == null)
			{
				okButton.Enabled = false;
				return;
			}
			MercatorApi.Api.TrimEndDataSet(ds1);
			// Tables[1] holds the selectable fields: RT is the label shown, RT_CLE is the PRODS
			// column name and RT_DEC is a number of decimals.
			ds1.Tables.Add().Columns.AddRange(new DataColumn[] { new DataColumn("RT"), new DataColumn("RT_CLE"), new DataColumn("RT_DEC") });
			// Only numeric fields pass. The nested tests drop the VAT-inclusive price keys and
			// BONUS before version 850. They also drop the PROD_* totals, STONUM, SAL_* and
			// DEVPRK_* keys, and DEOK_* keys unless selected_route is "1". Keys like "DEV_.X",
			// whose fifth character is a dot, are dropped too, while "DEV_1" passes.
			foreach (System.Collections.Generic.KeyValuePair<string, RennoRio.Sig.Tools.FieldDescriptor> kvp in sig.FieldList)
			{
				if (kvp.Value.IsNumeric)
				{
					if (!(kvp.Key == "PRICE_VAT_DEV"))
					{
						if (!(kvp.Key == "PRICE_INT_VAT_DEV"))
						{
							if (!(kvp.Key == "BONUS") || RennoRio.Globals.VersionNumber >= 850)
							{
								if (!(kvp.Key == "PROD_COUNT") && !(kvp.Key == "PROD_TOTAL_VAT") && !(kvp.Key == "PROD_TOTAL_VAT_DEV") && !(kvp.Key == "STONUM") && !(kvp.Key.StartsWith("DEV_") && kvp.Key.Length > 4 && kvp.Key.Substring(4, 1) == "."))
								{
									if (!(kvp.Key.StartsWith("SAL_")))
									{
										if (!(kvp.Key.StartsWith("DEVPRK_")))
										{
											if (RennoRio.Globals.ParamsMap["selected_route"] == "1" || !(kvp.Key.StartsWith("DEOK_")))
											{
												// The branches below only choose the label and
												// decimals. Labels from Iif_langue have colons
												// stripped with Replace.
												if (kvp.Key == "PRICE_HT_DEV")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Device (\"Price\" field)", "Devise (champ \"Prix\")", "Dispositivo (campo \"Precio\")").Replace(":", ""),
											kvp.Key,
											RennoRio.Globals.DEC_DEV_B
										});
												}
												else if (kvp.Key == "BONUS")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Internal price (HT) in the reference currency", "Prix interne (HT) dans la monnaie de référence", "Precio interno (HT) en la moneda de referencia"),
											kvp.Key,
											2
										});
												}
												else if (kvp.Key == "PRICE_INT_DEV")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Internal price (HT) in the device", "Prix interne (HT) dans la devise", "Precio interno (HT) en el dispositivo").Replace(":", ""),
											kvp.Key,
											RennoRio.Globals.DEC_DEV_B
										});
												}
												else if (kvp.Key == "PRICE_DEV")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Price in the device", "Prix dans la devise", "Precio en el dispositivo").Replace(":", ""),
											kvp.Key,
											RennoRio.Globals.DEC_DEV_B
										});
												}
												else if (kvp.Key == "MARGIN" || kvp.Key == "MARGIN_DEV" || kvp.Key == "PROD_MARGIN" || kvp.Key == "STS_PMPP")
												{
													// Margin fields show their raw key. Their decimals
													// come from dec_margin, which must hold an integer
													// string or int.Parse throws and aborts the load.
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											kvp.Key, kvp.Key, int.Parse(RennoRio.Globals.ParamsMap["dec_margin"])
										});
												}
												else if (kvp.Key == "HOWMANY")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Purchasing volume (HT) in the reference currency", "Volume d'achat (HT) dans la monnaie de référence", "Volumen de compra (HT) en la moneda de referencia"),
											kvp.Key,
											int.Parse(RennoRio.Globals.ParamsMap["ref_dec_dev"])
										});
												}
												else if (kvp.Key == "HOWMANY_DEV")
												{
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Purchasing volume (HT) in the device", "Volume d'achat (HT) dans la devise", "Volumen de compra (HT) en el dispositivo"),
											kvp.Key,
											int.Parse(RennoRio.Globals.ParamsMap["ref_dec_dev"])
										});
												}
												else
												{
													// Any other numeric field shows its key as label
													// with 5 decimals.
													DataRow drw = ds1.Tables[1].Rows.Add(new object[] {
											kvp.Key, kvp.Key, 5
										});
												}
											}
										}
									}
								}
							}
						}
					}
				}
			}
			recordCombo.DisplayMember = "PAY";
			recordCombo.ValueMember = "PAY_CLE";
			recordCombo.DataSource = ds1.Tables[0];
			// Preselects the row whose PAY_CLE equals the ref_country_key parameter.
			recordCombo.SelectedIndex = MercatorApi.Api.FindRowInDataTable(ds1.Tables[0], "PAY_CLE", RennoRio.Globals.ParamsMap["ref_country_key"]);
			recordTypeCombo.DisplayMember = "RT";
			recordTypeCombo.ValueMember = "RT_CLE";
			recordTypeCombo.DataSource = ds1.Tables[1];
			// The handler is attached after DataSource is set, so binding does not run it. The
			// designer states (country combo disabled, VAT combo hidden) hold until the user
			// changes the field.
			recordTypeCombo.SelectedIndexChanged += new EventHandler(recordTypeCombo_SelectedIndexChanged);
			List<TorlevikComboItem> li = new List<TorlevikComboItem>();
			// When VatRates has a VAT_RATE_USE column, only rows flagged true are offered.
			// Otherwise the empty filter returns every row.
			foreach (DataRow drw in RennoRio.Globals.VatRates.Select(RennoRio.Globals.VatRates.Columns.Contains("VAT_RATE_USE") ? "VAT_RATE_USE=true" : ""))
			{
				// Text and value are the same Transform output, so a BONUS update writes the
				// formatted rate string, not the raw double.
				li.Add(new TorlevikComboItem(MercatorApi.Api.Transform(System.Convert.ToDouble(drw["VAT_RATE"]), "RetVAT"), MercatorApi.Api.Transform(System.Convert.ToDouble(drw["VAT_RATE"]), "RetVAT")));
			}
			vatRateCombo.DisplayMember = "Text";
			vatRateCombo.ValueMember = "Value";
			vatRateCombo.DataSource = li;
		}

		private void recordTypeCombo_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The country combo is enabled only for SAL_ keys. For BONUS the VAT combo takes the
			// place of the text box, which shares its location, and the file buttons are disabled.
			recordCombo.Enabled = recordTypeCombo.SelectedValue != null && recordTypeCombo.SelectedValue.ToString().StartsWith("SAL_");
			var isBonus = recordTypeCombo.SelectedValue != null && recordTypeCombo.SelectedValue.ToString() == "BONUS";
			vatRateCombo.Visible = isBonus;
			valueTextBox.Visible = !isBonus;
			infoPictureBox.Visible = !isBonus;
			openButton.Enabled = !isBonus;
			saveButton.Enabled = !isBonus;
		}

		/// <summary>
		/// Validates the inputs, builds the SQL, confirms with the user, then runs everything on
		/// one connection and transaction. The dialog closes with OK only when no step failed.
		/// </summary>
		private void okButton_Click(object sender, System.EventArgs e)
		{
			var isBonus = recordTypeCombo.SelectedValue != null && recordTypeCombo.SelectedValue.ToString() == "BONUS";
			string newValue;
			if (!isBonus)
			{
				if (recordTypeCombo.SelectedValue == null)
				{
					RennoRio._Divers.FocusError(recordTypeCombo);
					return;
				}
				newValue = valueTextBox.Text.Trim();
			}
			else
			{
				if (vatRateCombo.SelectedValue == null)
				{
					RennoRio._Divers.FocusError(vatRateCombo);
					return;
				}
				newValue = vatRateCombo.SelectedValue.ToString();
			}
			// A country must be selected on every path, because @payCle is always bound when a
			// value is given.
			if (recordCombo.SelectedValue == null)
			{
				RennoRio._Divers.FocusError(recordCombo);
				return;
			}
			// An empty value with the checkbox clear leaves nothing to do, so the method returns
			// without a message.
			if (newValue == "" && !replaceEmployeesCheckBox.Checked)
			{
				return;
			}
			string text;
			if (newValue != "")
			{
				// The sales-person line appears only for SAL_ keys. It shows the text of the
				// country combo.
				string question = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Do you really want to apply to all these rows the follow modification:", "Voulez-vous vraiment appliquer à toutes ces lignes la modification suivante :", "Quieres aplicar realmente a todas estas filas siguiente modificación: ") + recordTypeCombo.Text + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "\r\nto:", "\r\nà :", "\r\na:") + "\r" + newValue + "\r\nfor:" + (recordTypeCombo.SelectedValue.ToString().StartsWith("SAL_") ? (RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "\r\nsales person:", "\r\ncommercial :", "\r\nvendedor:") + recordCombo.Text) : "") + " ?";
				text = question;
			}
			else
			{
				text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Do you really want to replace all this\r\nrows employee with:", "Voulez-vous vraiment remplacer tous ces\r\nvendeurs avec :", "Quieres se sustituyen todos estos\r\nempleadas con :");
			}
			if (!RennoRio.Dialogs.AnswerYesNo(text))
			{
				return;
			}
			if (newValue != "")
			{
				int salesId;
				salesId = 0;
				// The sales id is whatever follows the first 8 characters of the key. For
				// "SAL_XYZ_42" the tail "42" parses to 42, so id_sal=42 and pay_cle are also set.
				// A tail that does not parse leaves salesId at 0, and only the field itself is
				// set.
				if (recordTypeCombo.SelectedValue.ToString().StartsWith("SAL_"))
				{
					bool parsed = int.TryParse(recordTypeCombo.SelectedValue.ToString().Substring(8, recordTypeCombo.SelectedValue.ToString().Length - 8), out salesId);
				}
				// The column name is concatenated from RT_CLE, which came from the field table
				// built on load. The value itself is passed as a parameter.
				string update = "update PRODS set " + recordTypeCombo.SelectedValue.ToString() + "=@newValue" + (salesId > 0 ? (", id_sal=" + salesId.ToString() + ", pay_cle=@payCle") : "");
				text = update;
				// The UPDATE ... FROM join limits the update to PRODS rows whose level code
				// matches the pattern. Without it every PRODS row is changed.
				if (levelAlpha != "")
				{
					text = text + " from NIVCOM where PRODS.NIVCOM_CLE=nivcom.NIVCOM_CLE and PRODS.NIVCOM_DALPHA like @levelAlpha";
				}
			}
			else
			{
				// With an empty value only SAL_ID is cleared, using the same level restriction.
				text = "update PRODS set SAL_ID=NULL" + (levelAlpha != "" ? " from NIVCOM where PRODS.NIVCOM_CLE=nivcom.NIVCOM_CLE and PRODS.NIVCOM_DALPHA like @levelAlpha" : "");
			}
			int count = 0;
			// A null connection ends the method silently, with no transaction started.
			MercatorApi.MercatorSqlConnection connection = new MercatorApi.MercatorSqlConnection(RennoRio.Globals.RepDataValue, true);
			if (connection.Connection == null)
			{
				return;
			}
			bool failed = false;
			using (SqlTransaction transaction = connection.Connection.BeginTransaction())
			{
				using (SqlCommand cmd = new SqlCommand(text, connection.Connection))
				{
					cmd.Transaction = transaction;
					if (newValue != "")
					{
						// On the value path all three parameters are added, even when the text
						// does not reference @payCle or @levelAlpha.
						cmd.Parameters.AddWithValue("@newValue", newValue);
						cmd.Parameters.AddWithValue("@payCle", recordCombo.SelectedValue.ToString());
						cmd.Parameters.AddWithValue("@levelAlpha", levelAlpha);
					}
					else if (levelAlpha != "")
					{
						cmd.Parameters.AddWithValue("@levelAlpha", levelAlpha);
					}
					try
					{
						// count starts as the row total of the first statement. It is passed by
						// ref below, so the sig call can change the figure shown at the end.
						count = cmd.ExecuteNonQuery();
						if (replaceEmployeesCheckBox.Checked)
						{
							// The second update runs on the same connection and transaction, so
							// both commit or roll back together. Its level filter inlines
							// levelAlpha through UnquoteSql instead of a parameter. A false result
							// marks the whole operation failed.
							failed = !(sig.ScriptsApplyToSomeRecords("update PRODS set SAL_ID=@sed.first, PAY_CLE=@sed.second" + (levelAlpha != "" ? " from PRODS join NIVCOM on PRODS.NIVCOM_CLE=nivcom.NIVCOM_CLE" : "") + " join (SELECT DISTINCT SAL_ID, PRODS.PAY_CLE as second, PRODS.ART_CLE as first FROM PRODS WHERE SAL_ID not in (SELECT SAL_ID FROM SALESPERSONS) ) AS sed on PRODS.ART_CLE=sed.first" + (levelAlpha != "" ? (" where PRODS.NIVCOM_DALPHA like '" + MercatorApi.Api.UnquoteSql(levelAlpha) + "'") : ""), connection, transaction, true, newValue == "", ref count));
						}
						if (!failed)
						{
							transaction.Commit();
						}
						else
						{
							MercatorApi.Api.SafeRollback(transaction);
						}
					}
					catch (System.Data.SqlClient.SqlException errorOtherException)
					{
						MercatorApi.Api.SafeRollback(transaction);
						MercatorApi.Api.Zstoperror("", cmd, errorOtherException);
						return;
					}
					finally
					{
						// Runs on success, failure and exception alike. It ends the progress
						// display and releases the connection before the using blocks dispose the
						// command and transaction.
						RennoRio.Progress.ProgressDestroy();
						connection.Connection.Close();
						connection.Connection.Dispose();
					}
				}
			}
			// A failed sig update was rolled back above. In that case the dialog stays open with
			// no message from this method.
			if (!failed)
			{
				RennoRio.Dialogs.Stop(MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue, 14) + "- " + RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Modifications done in:", "Modifications effectuées dans :", "Modificaciones realizadas en:") + count.ToString());
				DialogResult = System.Windows.Forms.DialogResult.OK;
				Close();
			}
		}

		/// <summary>
		/// Reads a file written by saveButton_Click and restores the field, the country and the
		/// value by their keys, not their labels. The form title becomes the file name without its
		/// extension.
		/// </summary>
		private void openButton_Click(object sender, System.EventArgs e)
		{
			string fileName = RennoRio.Dialogs.GetFile("BBi", RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Data caption setting (*.dcs)\t*.dcs\tAll files (*.*)\t*.*\t", "Légende des données (*.dcs)\t*.dcs\tTous les fichiers (*.*)\t*.*\t", "Leyenda de datos (*.dcs)\t*.dcs\tTodos archivos (*.*)\t*.*\t"), RennoRio.Globals.RepData, false, RennoRio.Globals.Langue, RennoRio.Globals.MercatorVersion, RennoRio.Globals.RepData);
			if (fileName != "")
			{
				if (System.IO.File.Exists(fileName))
				{
					string content = MercatorApi.Api.FileToStr(fileName);
					string recordTypeKey = MercatorApi.Api.StrExtract(content, "[recordTypeCombo]", "[/recordTypeCombo]");
					string recordKey = MercatorApi.Api.StrExtract(content, "[recordCombo]", "[/recordCombo]");
					string newValue = MercatorApi.Api.StrExtract(content, "[valueTextBox]", "[/valueTextBox]");
					// Fill the combobox with the key and not the name
					if (recordTypeKey != "")
					{
						int recordTypeIndex = MercatorApi.Api.FindRowInDataTable((System.Data.DataTable)recordTypeCombo.DataSource, "RT_CLE", recordTypeKey);
						// An index that is negative or past the last row leaves the current
						// selection unchanged.
						if (recordTypeIndex >= 0)
						{
							if (recordTypeIndex < ((System.Data.DataTable)recordTypeCombo.DataSource).Rows.Count)
							{
								recordTypeCombo.SelectedIndex = recordTypeIndex;
							}
						}
					}
					if (recordKey != "")
					{
						int recordIndex = MercatorApi.Api.FindRowInDataTable((System.Data.DataTable)recordCombo.DataSource, "PAY_CLE", recordKey);
						if (recordIndex >= 0)
						{
							if (recordIndex < ((System.Data.DataTable)recordCombo.DataSource).Rows.Count)
							{
								recordCombo.SelectedIndex = recordIndex;
							}
						}
					}
					// An empty value in the file keeps whatever the text box already holds.
					if (newValue != "")
					{
						valueTextBox.Text = newValue;
					}
					Text = MercatorApi.Api.JustStem(fileName);
				}
			}
		}

		/// <summary>
		/// Writes the field key, the country key and the trimmed value between the tags that
		/// openButton_Click extracts. Nothing is written unless both combos have a selection.
		/// </summary>
		private void saveButton_Click(object sender, System.EventArgs e)
		{
			if (recordTypeCombo.SelectedValue == null || recordCombo.SelectedValue == null)
			{
				return;
			}
			string fileName;
			// Under VirtualUI there is no save dialog. The file goes to a temporary name and is
			// then sent to the browser through DownloadFile.
			if ((object)RennoRio.Globals.VirtualUI == null)
			{
				fileName = RennoRio.Dialogs.PutFile("BBi", RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Data caption setting (*.dcs)\t*.dcs\tAll files (*.*)\t*.*\t", "Légende des données (*.dcs)\t*.dcs\tTous les fichiers (*.*)\t*.*\t", "Leyenda de datos (*.dcs)\t*.dcs\tTodos archivos (*.*)\t*.*\t"), RennoRio.Globals.RepData, "", RennoRio.Globals.Langue, RennoRio.Globals.MercatorVersion, "");
			}
			else
			{
				fileName = MercatorApi.Api.TmpFilename("dcs");
			}
			if (fileName != "")
			{
				MercatorApi.Api.StrToFile("[recordTypeCombo]" + recordTypeCombo.SelectedValue + "[/recordTypeCombo]\n" + "[recordCombo]" + recordCombo.SelectedValue + "[/recordCombo]\n" + "[valueTextBox]" + valueTextBox.Text.Trim() + "[/valueTextBox]", fileName);
			}
			if ((object)RennoRio.Globals.VirtualUI != null)
			{
				RennoRio.Globals.VirtualUI.DownloadFile(fileName, MercatorApi.Api.JustFName(fileName), "MassEdit");
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		private DevComponents.DotNetBar.PanelEx promptPanel;
		private System.Windows.Forms.PictureBox iconPictureBox;
		protected internal DevComponents.DotNetBar.ButtonX cancelButton;
		protected internal DevComponents.DotNetBar.ButtonX okButton;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx recordTypeCombo;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx recordCombo;
		private DevComponents.DotNetBar.PanelEx warningPanel;
		private DevComponents.DotNetBar.Controls.TextBoxX valueTextBox;
		private System.Windows.Forms.PictureBox infoPictureBox;
		private DevComponents.DotNetBar.ButtonX openButton;
		private DevComponents.DotNetBar.ButtonX saveButton;
		private RennoRio._BaseClasses.CheckBoxX replaceEmployeesCheckBox;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx vatRateCombo;
		/// <summary>
		/// Designer layout. valueTextBox and vatRateCombo share location (92, 186), so the handler
		/// swaps them by visibility. recordCombo starts disabled and vatRateCombo hidden.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FieldScriptDialog));
			this.promptPanel = new DevComponents.DotNetBar.PanelEx();
			this.iconPictureBox = new System.Windows.Forms.PictureBox();
			this.cancelButton = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.recordTypeCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.recordCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.warningPanel = new DevComponents.DotNetBar.PanelEx();
			this.valueTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
			this.infoPictureBox = new System.Windows.Forms.PictureBox();
			this.openButton = new DevComponents.DotNetBar.ButtonX();
			this.saveButton = new DevComponents.DotNetBar.ButtonX();
			this.replaceEmployeesCheckBox = new RennoRio._BaseClasses.CheckBoxX();
			this.vatRateCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).BeginInit();
			this.SuspendLayout();
			// promptPanel
			this.promptPanel.AntiAlias = false;
			this.promptPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.promptPanel.Location = new System.Drawing.Point(55, 19);
			this.promptPanel.Name = "promptPanel";
			this.promptPanel.Size = new System.Drawing.Size(258, 25);
			this.promptPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.promptPanel.Style.BorderWidth = 0;
			this.promptPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.promptPanel.Style.GradientAngle = 90;
			this.promptPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.promptPanel.Style.WordWrap = true;
			this.promptPanel.TabIndex = 0;
			// iconPictureBox
			this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.iconPictureBox.Location = new System.Drawing.Point(12, 12);
			this.iconPictureBox.Name = "iconPictureBox";
			this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
			this.iconPictureBox.TabIndex = 5;
			this.iconPictureBox.TabStop = false;
			// cancelButton
			this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.cancelButton.Location = new System.Drawing.Point(175, 394);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new System.Drawing.Size(77, 24);
			this.cancelButton.TabIndex = 9;
			this.cancelButton.Text = "Cancel";
			// okButton
			this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.okButton.Location = new System.Drawing.Point(92, 394);
			this.okButton.Name = "okButton";
			this.okButton.Size = new System.Drawing.Size(77, 24);
			this.okButton.TabIndex = 8;
			this.okButton.Text = "Ok";
			this.okButton.Click += new System.EventHandler(this.okButton_Click);
			// recordTypeCombo
			this.recordTypeCombo.DisplayMember = "Text";
			this.recordTypeCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.recordTypeCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.recordTypeCombo.FormattingEnabled = true;
			this.recordTypeCombo.ItemHeight = 14;
			this.recordTypeCombo.Location = new System.Drawing.Point(92, 60);
			this.recordTypeCombo.MaxDropDownItems = 99;
			this.recordTypeCombo.Name = "recordTypeCombo";
			this.recordTypeCombo.Size = new System.Drawing.Size(160, 20);
			this.recordTypeCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.recordTypeCombo.TabIndex = 1;
			// recordCombo
			this.recordCombo.DisplayMember = "Text";
			this.recordCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.recordCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.recordCombo.Enabled = false;
			this.recordCombo.FormattingEnabled = true;
			this.recordCombo.ItemHeight = 14;
			this.recordCombo.Location = new System.Drawing.Point(92, 91);
			this.recordCombo.MaxDropDownItems = 99;
			this.recordCombo.Name = "recordCombo";
			this.recordCombo.Size = new System.Drawing.Size(64, 20);
			this.recordCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.recordCombo.TabIndex = 2;
			// warningPanel
			this.warningPanel.AntiAlias = false;
			this.warningPanel.CanvasColor = System.Drawing.SystemColors.Control;
			this.warningPanel.Location = new System.Drawing.Point(55, 138);
			this.warningPanel.Name = "warningPanel";
			this.warningPanel.Size = new System.Drawing.Size(258, 23);
			this.warningPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.warningPanel.Style.BorderWidth = 0;
			this.warningPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.warningPanel.Style.GradientAngle = 90;
			this.warningPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.warningPanel.Style.WordWrap = true;
			this.warningPanel.TabIndex = 3;
			// valueTextBox
			this.valueTextBox.Border.Class = "TextBoxBorder";
			this.valueTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.valueTextBox.Location = new System.Drawing.Point(92, 186);
			this.valueTextBox.Multiline = true;
			this.valueTextBox.Name = "valueTextBox";
			this.valueTextBox.Size = new System.Drawing.Size(221, 110);
			this.valueTextBox.TabIndex = 4;
			// infoPictureBox
			this.infoPictureBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
			this.infoPictureBox.BackColor = System.Drawing.Color.Transparent;
			this.infoPictureBox.Image = ((System.Drawing.Image)(resources.GetObject("infoPictureBox.Image")));
			this.infoPictureBox.Location = new System.Drawing.Point(297, 164);
			this.infoPictureBox.Name = "infoPictureBox";
			this.infoPictureBox.Size = new System.Drawing.Size(16, 16);
			this.infoPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
			this.infoPictureBox.TabIndex = 13;
			this.infoPictureBox.TabStop = false;
			// openButton
			this.openButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.openButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.openButton.Image = global::Dialogs2.Resources2.open16;
			this.openButton.Location = new System.Drawing.Point(144, 353);
			this.openButton.Name = "openButton";
			this.openButton.Size = new System.Drawing.Size(25, 25);
			this.openButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.openButton.TabIndex = 6;
			this.openButton.Click += new System.EventHandler(this.openButton_Click);
			// saveButton
			this.saveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.saveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
			this.saveButton.Image = global::Dialogs2.Resources2.save16;
			this.saveButton.Location = new System.Drawing.Point(175, 353);
			this.saveButton.Name = "saveButton";
			this.saveButton.Size = new System.Drawing.Size(25, 25);
			this.saveButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.saveButton.TabIndex = 7;
			this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
			// replaceEmployeesCheckBox
			this.replaceEmployeesCheckBox.BackgroundStyle.Class = "";
			this.replaceEmployeesCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.replaceEmployeesCheckBox.Location = new System.Drawing.Point(92, 313);
			this.replaceEmployeesCheckBox.Name = "replaceEmployeesCheckBox";
			this.replaceEmployeesCheckBox.Size = new System.Drawing.Size(169, 23);
			this.replaceEmployeesCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.replaceEmployeesCheckBox.TabIndex = 5;
			this.replaceEmployeesCheckBox.Text = "replaceEmployeesCheckBox";
			// vatRateCombo
			this.vatRateCombo.DisplayMember = "Text";
			this.vatRateCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.vatRateCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.vatRateCombo.FormattingEnabled = true;
			this.vatRateCombo.ItemHeight = 14;
			this.vatRateCombo.Location = new System.Drawing.Point(92, 186);
			this.vatRateCombo.MaxDropDownItems = 99;
			this.vatRateCombo.Name = "vatRateCombo";
			this.vatRateCombo.Size = new System.Drawing.Size(77, 20);
			this.vatRateCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
			this.vatRateCombo.TabIndex = 4;
			this.vatRateCombo.Visible = false;
			// FormMassEdit
			this.AcceptButton = this.okButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.cancelButton;
			this.ClientSize = new System.Drawing.Size(337, 431);
			this.Controls.Add(this.vatRateCombo);
			this.Controls.Add(this.replaceEmployeesCheckBox);
			this.Controls.Add(this.saveButton);
			this.Controls.Add(this.openButton);
			this.Controls.Add(this.infoPictureBox);
			this.Controls.Add(this.valueTextBox);
			this.Controls.Add(this.warningPanel);
			this.Controls.Add(this.recordCombo);
			this.Controls.Add(this.recordTypeCombo);
			this.Controls.Add(this.cancelButton);
			this.Controls.Add(this.okButton);
			this.Controls.Add(this.promptPanel);
			this.Controls.Add(this.iconPictureBox);
			this.DoubleBuffered = true;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FormMassEdit";
			this.Load += new System.EventHandler(this.FieldScriptDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.infoPictureBox)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}

		#endregion
	}
}
