/*
 * Edits a barcode terminal's setup row and writes a line-based configuration file for it.
 * Form_Load reads a DataTable from the terminal, fills three fixed combo lists, and binds each
 * IBindableControl among the form's direct controls to that table. The Save handler checks an
 * option flag, trims and validates input, commits the edit, and saves the table through the
 * terminal. It then builds the file from form values and global settings. Outside Disconnected
 * mode the file goes to the temp directory and is copied to the device; in Disconnected mode the
 * user picks the path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using RennoRio.BarcodeTerm.BarcodeTermClasses;
using _Divers = RennoRio._Divers;
using RennoRio.BarcodeTerm.BarcodeTermInterfaces;
using MercatorApi;

namespace Dialogs2
{
	internal class BarcodeTermSetupForm : RennoRio._BaseClasses.BaseForm2007, IBarcodeTermSetUpForm
	{
		#region Variables locales

		/// <summary>
		/// Source of the setup table and target of the save; the Save handler also casts it to
		/// BarcodeTermPTPDA to read PocketId.
		/// </summary>
		private RennoRio.BarcodeTerm.BarcodeTerm theBarcodeTerm;
		/// <summary>
		/// Chooses where the configuration file is written and whether it is copied to the device.
		/// </summary>
		private BarcodeTermSetupEnum setupMode;
		/// <summary>
		/// Filled in Form_Load and shared by all bound controls; row 0 is the row the Save handler
		/// edits.
		/// </summary>
		private DataTable tbl;

		#endregion

		#region Controles

		private System.ComponentModel.IContainer components;
		protected internal DevComponents.DotNetBar.ButtonX SaveButton;
		protected internal DevComponents.DotNetBar.ButtonX ExitButton;
		private RennoRio._BaseClasses.BindableComboBox connectionTypeComboBox;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_SerialNumber;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_ConnectionType;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_Value;
		private RennoRio._BaseClasses.BindableTextBox txt_SerialNumber;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_Type;
		private RennoRio._BaseClasses.ComboBoxExReadOnly typeComboBox;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_Hardware;
		private RennoRio._BaseClasses.BindableComboBox hardwareComboBox;
		private RennoRio._BaseClasses.BindableDoubleInput dbl_Value;
		private RennoRio._BaseClasses.TorlevikLabelX lbl_ComPort;
		private RennoRio._BaseClasses.BindableTextBox txt_ComPort;

		#endregion

		public BarcodeTermSetupForm(RennoRio.BarcodeTerm.BarcodeTerm barcodeTerm, BarcodeTermSetupEnum setup)
		{
			theBarcodeTerm = barcodeTerm;
			setupMode = setup;

			// Must run before the next lines, which set text on controls created here.
			InitializeComponent();

			ExitButton.Text = Api.Iif_langue(RennoRio.Globals.Langue, 1);
			// The title is a language-dependent prefix, a separator and the terminal's Text; a
			// non-empty PocketId is appended after the same separator.
			Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(9580), StringPool.GetString(9580), StringPool.GetString(9515)) + StringPool.GetString(9625) + barcodeTerm.Text;

			if (barcodeTerm is RennoRio.BarcodeTerm.BarcodeTermPTPDA)
			{
				if (!String.IsNullOrEmpty(((RennoRio.BarcodeTerm.BarcodeTermPTPDA) barcodeTerm).PocketId))
				{
					Text = Text + StringPool.GetString(9625) + ((RennoRio.BarcodeTerm.BarcodeTermPTPDA) barcodeTerm).PocketId;
				}
			}
		}

		#region Accesseurs

		public DataTable ItemTable { get { return tbl; } }

		#endregion

		//********************************************************************************
		//
		// Form load
		//
		#region Form_load

		private void Form_Load(object sender, EventArgs e)
		{
			tbl = theBarcodeTerm.SetupDataRead(true);
			// Marks the freshly read rows as unchanged, so only later edits count as pending
			// changes.
			tbl.AcceptChanges();

			// Types
			var dt = new List<RennoRio._BaseClasses.TorlevikComboItem>();
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10191), StringPool.GetString(10191)));
			typeComboBox.DisplayMember = StringPool.GetString(9685);
			typeComboBox.ValueMember = StringPool.GetString(9708);
			typeComboBox.DataSource = dt;
			// The type list has a single fixed entry, preselected and disabled so it cannot be
			// changed.
			typeComboBox.SelectedValue = StringPool.GetString(10191);
			typeComboBox.Enabled = false;
			
			// Matériels
			dt = new List<RennoRio._BaseClasses.TorlevikComboItem>();
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10194), StringPool.GetString(10194)));
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10197), StringPool.GetString(10197)));
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10200), StringPool.GetString(10200)));
			hardwareComboBox.DisplayMember = StringPool.GetString(9685);
			hardwareComboBox.ValueMember = StringPool.GetString(9708);
			hardwareComboBox.DataSource = dt;
			
			// Type de connexion
			dt = new List<RennoRio._BaseClasses.TorlevikComboItem>();
			// Connection types carry short values 1 to 3; value 3 enables the COM port field and
			// selects the connection-string line in the file.
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(10203), StringPool.GetString(10212), StringPool.GetString(10221)).Replace(StringPool.GetString(1283), ""), (short)1));
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10236), (short)2));
			dt.Add(new RennoRio._BaseClasses.TorlevikComboItem(StringPool.GetString(10249), (short)3));
			connectionTypeComboBox.DisplayMember = StringPool.GetString(9685);
			connectionTypeComboBox.ValueMember = StringPool.GetString(10197);
			connectionTypeComboBox.DataSource = dt;

			dbl_Value.DisplayFormat = RennoRio.Globals.PictQ;

			// Lien des controles
			foreach (Control c in Controls)
			{
				// Only the form's direct children are visited, so a bindable control nested in a
				// container would stay unbound.
				if (c is RennoRio.Interfaces.IBindableControl)
				{
					((RennoRio.Interfaces.IBindableControl) c).CreateBinding(tbl);
				}
			}
		}

		#endregion

		//********************************************************************************
		//
		// Evenements des controles
		//
		#region Evenements_des_controles

		private void cbo_numtype_SelectedIndexChanged(object sender, EventArgs e)
		{
			// The port field is editable only for connection type 3. Choosing the value-2 item,
			// for example, disables it and clears its text, so no port line is written on save.
			txt_ComPort.Enabled = (connectionTypeComboBox.SelectedValue != null && Convert.ToInt16(connectionTypeComboBox.SelectedValue) == 3);

			if (!txt_ComPort.Enabled)
			{
				if (txt_ComPort.Text != "") txt_ComPort.Text = "";
			}
		}

		private void cmdOK_Click(object sender, EventArgs e)
		{
			// Saving is refused unless OptionsValue contains this flag; the same flag marks where
			// the option item is extracted further down.
			if (!RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(10270)))
			{
				RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(10277), StringPool.GetString(10354), StringPool.GetString(10435)));
				return;
			}
			// Trimming comes before the empty check below, so a serial number made only of spaces
			// is rejected.
			txt_ComPort.Text = txt_ComPort.Text.Trim().Trim();
			txt_SerialNumber.Text = txt_SerialNumber.Text.Trim();
			// The table's row 0 gets the PocketId, or a pooled default when PocketId is empty.
			if (String.IsNullOrEmpty(((RennoRio.BarcodeTerm.BarcodeTermPTPDA) theBarcodeTerm).PocketId))
			{
				tbl.Rows[0][StringPool.GetString(10524)] = StringPool.GetString(10541);
			}
			else
			{
				tbl.Rows[0][StringPool.GetString(10524)] = ((RennoRio.BarcodeTerm.BarcodeTermPTPDA) theBarcodeTerm).PocketId;
			}

			// Pushes pending control edits into tbl before the checks and the save.
			BindingContext[tbl].EndCurrentEdit();

			// A failed check focuses the field and returns with the form still open; tbl keeps its
			// edits but nothing is saved.
			if (txt_SerialNumber.Text == "")
			{
				_Divers.FocusError(txt_SerialNumber);
				return;
			}

			if (hardwareComboBox.SelectedValue == null)
			{
				_Divers.FocusError(hardwareComboBox);
				return;
			}
			if (connectionTypeComboBox.SelectedValue == null)
			{
				_Divers.FocusError(connectionTypeComboBox);
				return;
			}

			// When the terminal refuses the table, no folder or file is created and the form stays
			// open.
			if (!theBarcodeTerm.SaveSetupDataTable(tbl))
			{
				return;
			}

			if (setupMode != BarcodeTermSetupEnum.Disconnected) // Mode local uniquement
			{
				// The folder named by the serial number becomes the copy destination at the end.
				PluginLoader.CreateFolder(txt_SerialNumber.Text);
			}

			string sFichierConfigSrc;
			if (setupMode != BarcodeTermSetupEnum.Disconnected) // Mode local uniquement
			{
				sFichierConfigSrc = Api.AddBS(Api.TmpDirectory()) + StringPool.GetString(10544);
			}
			else
			{
				sFichierConfigSrc = RennoRio.Dialogs.PutFile(StringPool.GetString(10575), "", StringPool.GetString(9177), StringPool.GetString(10544), RennoRio.Globals.Langue, 999999, "");
			}

			// An empty path ends the handler without writing anything.
			if (String.IsNullOrEmpty(sFichierConfigSrc)) return;
			// The order of the appends below is the file layout; each value takes its own line.
			var fichierXml = new System.Text.StringBuilder();

			fichierXml.AppendLine(StringPool.GetString(10191));
			fichierXml.AppendLine(hardwareComboBox.SelectedValue.ToString());
			fichierXml.AppendLine(RennoRio.Globals.ApplicationKind.ToString());
			fichierXml.AppendLine("Univgest");
			fichierXml.AppendLine(RennoRio.Globals.NomUtilValue);
			// double.ToString uses the current culture, so the decimal separator follows it.
			fichierXml.AppendLine(dbl_Value.Value.ToString());

			var iNumType = Convert.ToInt32(connectionTypeComboBox.SelectedValue);

			string sConnectionString;
			if (RennoRio.Globals.SqlServerIsDynamic)
			{
				string serreur;
				// A non-empty error text from the dynamic lookup stops the save before the file is
				// written.
				sConnectionString = MercatorSqlConnection.GetDynamicSqlServer(MercatorSqlConnection.DynamicSqlServerContext.BarcodeTerm, RennoRio.Globals.RepDataValue, out serreur);
				if (!String.IsNullOrEmpty(serreur))
				{
					RennoRio.Dialogs.Stop(serreur);
					return;
				}
			}
			else
			{
				sConnectionString = RennoRio.Globals.SqlServerName;
			}


			if (iNumType == 3)
			{
				// AppendFormat adds no line break of its own, unlike the other two branches.
				fichierXml.AppendFormat(StringPool.GetString(10660), sConnectionString, RennoRio.Globals.DatabaseNameValue);
			}
			else if (iNumType == 2)
			{
				fichierXml.AppendLine(StringPool.GetString(10890));
			}
			else
			{
				fichierXml.AppendLine(StringPool.GetString(10921));
			}

			fichierXml.AppendLine(RennoRio.Globals.ComplSqlPwd);

			// The terminator is appended to OptionsValue so the closing delimiter exists even when
			// the flag is the last entry; the result is wrapped in a pooled delimiter.
			string item = StringPool.GetString(1280) + Api.StrExtract(RennoRio.Globals.OptionsValue + StringPool.GetString(10948), StringPool.GetString(10270), StringPool.GetString(10948)) + StringPool.GetString(1280);
			fichierXml.AppendLine(item);

			if (RennoRio.Globals.OptionsValue.Contains(StringPool.GetString(3193)))
			{
				fichierXml.AppendLine(RennoRio.Globals.ParamsMap[StringPool.GetString(3200)]);
			}
			else
			{
				fichierXml.AppendLine(StringPool.GetString(10951));
			}

			// Hashes user name, application kind and the option item together, so changing any of
			// them without recomputing gives a different digest.
			fichierXml.AppendLine(Api.Xsha1(RennoRio.Globals.NomUtilValue + RennoRio.Globals.ApplicationKind.ToString() + item));

			if (txt_ComPort.Text != "")
			{
				// Written only when a port was entered, with two pooled substrings removed.
				fichierXml.AppendLine(txt_ComPort.Text.Replace(StringPool.GetString(1312), "").Replace(StringPool.GetString(1315), ""));
			}

			if (Api.FileExists(sFichierConfigSrc))
			{
				// Any existing file is removed first, so the existence check after writing shows
				// whether this write succeeded.
				Api.FileDelete(sFichierConfigSrc);
			}

			Api.StrToFile(fichierXml.ToString(), sFichierConfigSrc);
			if (!Api.FileExists(sFichierConfigSrc))
			{
				RennoRio.Dialogs.Stop(String.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(10958), StringPool.GetString(11033), StringPool.GetString(11116)), sFichierConfigSrc));
				return;
			}

			// Disconnected mode shows the path and still closes with OK; otherwise a non-zero copy
			// result keeps the form open.
			if (setupMode == BarcodeTermSetupEnum.Disconnected) // mode déconnecté
			{
				RennoRio.Dialogs.Stop(String.Format(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(11195), StringPool.GetString(11335), StringPool.GetString(11458)), sFichierConfigSrc));
			}
			else if (PluginLoader.CopyToDevice(sFichierConfigSrc, Api.AddBS(txt_SerialNumber.Text) + StringPool.GetString(10544)) != 0)
			{
				RennoRio.Dialogs.Stop(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, StringPool.GetString(11596), StringPool.GetString(11701), StringPool.GetString(11814)));
				return;
			}

			// Ok, on peut fermer
			DialogResult = DialogResult.OK;
		}

		#endregion

		//********************************************************************************
		//
		// Dispose
		//
		#region Dispose

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				// components holds designer-created parts and may be null.
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		#endregion

		//********************************************************************************
		//
		// InitializeComponent
		//
		#region InitializeComponent

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BarcodeTermSetupForm));
			this.ExitButton = new DevComponents.DotNetBar.ButtonX();
			this.SaveButton = new DevComponents.DotNetBar.ButtonX();
			this.connectionTypeComboBox = new RennoRio._BaseClasses.BindableComboBox();
			this.lbl_SerialNumber = new RennoRio._BaseClasses.TorlevikLabelX();
			this.lbl_ConnectionType = new RennoRio._BaseClasses.TorlevikLabelX();
			this.lbl_Value = new RennoRio._BaseClasses.TorlevikLabelX();
			this.txt_SerialNumber = new RennoRio._BaseClasses.BindableTextBox();
			this.lbl_Type = new RennoRio._BaseClasses.TorlevikLabelX();
			this.typeComboBox = new RennoRio._BaseClasses.ComboBoxExReadOnly();
			this.lbl_Hardware = new RennoRio._BaseClasses.TorlevikLabelX();
			this.hardwareComboBox = new RennoRio._BaseClasses.BindableComboBox();
			this.dbl_Value = new RennoRio._BaseClasses.BindableDoubleInput();
			this.lbl_ComPort = new RennoRio._BaseClasses.TorlevikLabelX();
			this.txt_ComPort = new RennoRio._BaseClasses.BindableTextBox();
			((System.ComponentModel.ISupportInitialize)(this.dbl_Value)).BeginInit();
			this.SuspendLayout();
			// 
			// ExitButton
			// 
			this.ExitButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.ExitButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.ExitButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.ExitButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.ExitButton.Location = new System.Drawing.Point(288, 280);
			this.ExitButton.Name = StringPool.GetString(8806);
			this.ExitButton.Size = new System.Drawing.Size(77, 24);
			this.ExitButton.TabIndex = 13;
			this.ExitButton.Text = StringPool.GetString(8831);
			// 
			// SaveButton
			// 
			this.SaveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.SaveButton.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
			this.SaveButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.SaveButton.Location = new System.Drawing.Point(205, 280);
			this.SaveButton.Name = StringPool.GetString(8846);
			this.SaveButton.Size = new System.Drawing.Size(77, 24);
			this.SaveButton.TabIndex = 12;
			this.SaveButton.Text = StringPool.GetString(8863);
			this.SaveButton.Click += new System.EventHandler(this.cmdOK_Click);
			// 
			// connectionTypeComboBox
			// 
			this.connectionTypeComboBox.DisplayMember = StringPool.GetString(9748);
			this.connectionTypeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.connectionTypeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.connectionTypeComboBox.FormattingEnabled = true;
			this.connectionTypeComboBox.ItemHeight = 14;
			this.connectionTypeComboBox.Location = new System.Drawing.Point(114, 111);
			this.connectionTypeComboBox.Name = StringPool.GetString(11921);
			this.connectionTypeComboBox.Size = new System.Drawing.Size(177, 20);
			this.connectionTypeComboBox.Source = StringPool.GetString(11958);
			this.connectionTypeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.connectionTypeComboBox.TabIndex = 7;
			this.connectionTypeComboBox.SelectedIndexChanged += new System.EventHandler(this.cbo_numtype_SelectedIndexChanged);
			// 
			// lbl_SerialNumber
			// 
			this.lbl_SerialNumber.BackgroundStyle.Class = "";
			this.lbl_SerialNumber.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_SerialNumber.Location = new System.Drawing.Point(12, 44);
			this.lbl_SerialNumber.Name = StringPool.GetString(8868);
			this.lbl_SerialNumber.Size = new System.Drawing.Size(96, 23);
			this.lbl_SerialNumber.TabIndex = 2;
			this.lbl_SerialNumber.Text = StringPool.GetString(9871);
			this.lbl_SerialNumber.Text0 = "";
			this.lbl_SerialNumber.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_SerialNumber.TextE = StringPool.GetString(9896);
			this.lbl_SerialNumber.TextN = StringPool.GetString(9919);
			// 
			// lbl_ConnectionType
			// 
			this.lbl_ConnectionType.BackgroundStyle.Class = "";
			this.lbl_ConnectionType.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_ConnectionType.Location = new System.Drawing.Point(12, 110);
			this.lbl_ConnectionType.Name = StringPool.GetString(8926);
			this.lbl_ConnectionType.Size = new System.Drawing.Size(96, 23);
			this.lbl_ConnectionType.TabIndex = 6;
			this.lbl_ConnectionType.Text = StringPool.GetString(11979);
			this.lbl_ConnectionType.Text0 = "";
			this.lbl_ConnectionType.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_ConnectionType.TextE = StringPool.GetString(12022);
			this.lbl_ConnectionType.TextN = StringPool.GetString(12059);
			// 
			// lbl_Value
			// 
			this.lbl_Value.BackgroundStyle.Class = "";
			this.lbl_Value.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_Value.Location = new System.Drawing.Point(-5, 144);
			this.lbl_Value.Name = StringPool.GetString(9022);
			this.lbl_Value.Size = new System.Drawing.Size(113, 23);
			this.lbl_Value.TabIndex = 8;
			this.lbl_Value.Text = StringPool.GetString(12106);
			this.lbl_Value.Text0 = "";
			this.lbl_Value.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_Value.TextE = StringPool.GetString(12139);
			this.lbl_Value.TextN = StringPool.GetString(12166);
			// 
			// txt_SerialNumber
			// 
			this.txt_SerialNumber.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txt_SerialNumber.Border.Class = StringPool.GetString(9106);
			this.txt_SerialNumber.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.txt_SerialNumber.Location = new System.Drawing.Point(114, 45);
			this.txt_SerialNumber.Name = StringPool.GetString(9720);
			this.txt_SerialNumber.Size = new System.Drawing.Size(447, 20);
			this.txt_SerialNumber.Source = StringPool.GetString(9741);
			this.txt_SerialNumber.TabIndex = 3;
			// 
			// lbl_Type
			// 
			this.lbl_Type.BackgroundStyle.Class = "";
			this.lbl_Type.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_Type.Location = new System.Drawing.Point(-7, 12);
			this.lbl_Type.Name = StringPool.GetString(9387);
			this.lbl_Type.Size = new System.Drawing.Size(115, 23);
			this.lbl_Type.TabIndex = 0;
			this.lbl_Type.Text = StringPool.GetString(12201);
			this.lbl_Type.Text0 = "";
			this.lbl_Type.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_Type.TextE = StringPool.GetString(12240);
			this.lbl_Type.TextN = StringPool.GetString(12279);
			// 
			// typeComboBox
			// 
			this.typeComboBox.DisplayMember = StringPool.GetString(9748);
			this.typeComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.typeComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.typeComboBox.FormattingEnabled = true;
			this.typeComboBox.ItemHeight = 14;
			this.typeComboBox.Location = new System.Drawing.Point(114, 13);
			this.typeComboBox.Name = StringPool.GetString(12322);
			this.typeComboBox.Size = new System.Drawing.Size(53, 20);
			this.typeComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.typeComboBox.TabIndex = 1;
			// 
			// lbl_Hardware
			// 
			this.lbl_Hardware.BackgroundStyle.Class = "";
			this.lbl_Hardware.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_Hardware.Location = new System.Drawing.Point(12, 77);
			this.lbl_Hardware.Name = StringPool.GetString(12353);
			this.lbl_Hardware.Size = new System.Drawing.Size(96, 23);
			this.lbl_Hardware.TabIndex = 4;
			this.lbl_Hardware.Text = StringPool.GetString(12384);
			this.lbl_Hardware.Text0 = "";
			this.lbl_Hardware.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_Hardware.TextE = StringPool.GetString(12401);
			this.lbl_Hardware.TextN = StringPool.GetString(12422);
			// 
			// hardwareComboBox
			// 
			this.hardwareComboBox.DisplayMember = StringPool.GetString(9748);
			this.hardwareComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.hardwareComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.hardwareComboBox.FormattingEnabled = true;
			this.hardwareComboBox.ItemHeight = 14;
			this.hardwareComboBox.Location = new System.Drawing.Point(114, 78);
			this.hardwareComboBox.Name = StringPool.GetString(12435);
			this.hardwareComboBox.Size = new System.Drawing.Size(53, 20);
			this.hardwareComboBox.Source = StringPool.GetString(12464);
			this.hardwareComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.hardwareComboBox.TabIndex = 5;
			// 
			// dbl_Value
			// 
			this.dbl_Value.Border.Class = StringPool.GetString(9106);
			this.dbl_Value.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.dbl_Value.Location = new System.Drawing.Point(114, 146);
			this.dbl_Value.Name = StringPool.GetString(12477);
			this.dbl_Value.Size = new System.Drawing.Size(82, 20);
			this.dbl_Value.Source = StringPool.GetString(12508);
			this.dbl_Value.TabIndex = 9;
			this.dbl_Value.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// lbl_ComPort
			// 
			this.lbl_ComPort.BackgroundStyle.Class = "";
			this.lbl_ComPort.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.lbl_ComPort.Location = new System.Drawing.Point(-5, 180);
			this.lbl_ComPort.Name = StringPool.GetString(12517);
			this.lbl_ComPort.Size = new System.Drawing.Size(113, 23);
			this.lbl_ComPort.TabIndex = 10;
			this.lbl_ComPort.Text = StringPool.GetString(12548);
			this.lbl_ComPort.Text0 = "";
			this.lbl_ComPort.TextAlignment = System.Drawing.StringAlignment.Far;
			this.lbl_ComPort.TextE = StringPool.GetString(12575);
			this.lbl_ComPort.TextN = StringPool.GetString(12600);
			// 
			// txt_ComPort
			// 
			this.txt_ComPort.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.txt_ComPort.Border.Class = StringPool.GetString(9106);
			this.txt_ComPort.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.txt_ComPort.Location = new System.Drawing.Point(114, 183);
			this.txt_ComPort.Multiline = true;
			this.txt_ComPort.Name = StringPool.GetString(12625);
			this.txt_ComPort.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
			this.txt_ComPort.Size = new System.Drawing.Size(447, 69);
			this.txt_ComPort.Source = StringPool.GetString(12650);
			this.txt_ComPort.TabIndex = 11;
			// 
			// BarcodeTermSetupForm
			// 
			this.AcceptButton = this.SaveButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.ExitButton;
			this.ClientSize = new System.Drawing.Size(573, 317);
			this.Controls.Add(this.txt_ComPort);
			this.Controls.Add(this.lbl_ComPort);
			this.Controls.Add(this.dbl_Value);
			this.Controls.Add(this.lbl_Hardware);
			this.Controls.Add(this.hardwareComboBox);
			this.Controls.Add(this.typeComboBox);
			this.Controls.Add(this.lbl_Type);
			this.Controls.Add(this.txt_SerialNumber);
			this.Controls.Add(this.lbl_Value);
			this.Controls.Add(this.lbl_ConnectionType);
			this.Controls.Add(this.lbl_SerialNumber);
			this.Controls.Add(this.connectionTypeComboBox);
			this.Controls.Add(this.ExitButton);
			this.Controls.Add(this.SaveButton);
			this.DoubleBuffered = true;
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(StringPool.GetString(9451))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = StringPool.GetString(12661);
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = StringPool.GetString(9515);
			this.Load += new System.EventHandler(this.Form_Load);
			((System.ComponentModel.ISupportInitialize)(this.dbl_Value)).EndInit();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
