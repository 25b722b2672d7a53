/*
 * A modal dialog where the user picks a period, a zone-type slot and a numeric column of the
 * ecogest table. The constructor sets the localized header and cancel text. The Load handler then
 * fills the three combo boxes: periods from a copy of the global exercises table, slots from the
 * non-empty ZTYP1 to ZTYP9 parameters, and columns from LoadNumericColumnItems, which reads only
 * the table's schema. OK checks the chosen period and sets DialogResult only when it passes. The
 * combo boxes are internal and keep the selections after the dialog closes.
 */
using System;
using System.Collections.Generic;


using System.Management;
using System.Security.Principal;

using System.Windows.Forms;
using System.Drawing;

using System.Data;
using System.Data.OleDb;

using RennoRio._BaseClasses;

namespace Dialogs2
{
	class ColumnSelectionDialog : RennoRio._BaseClasses.BaseForm2007 {

	#region Variables

		private System.ComponentModel.IContainer components = null;

	#endregion

	#region controls

		public DevComponents.DotNetBar.ButtonX cancelButton;
		public DevComponents.DotNetBar.ButtonX okButton;
		private DevComponents.DotNetBar.PanelEx headerPanel;
		private PictureBox iconPictureBox;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx tableComboBox;
		private TorlevikLabelX tableLabel;
		private TorlevikLabelX slotLabel;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx slotComboBox;
		internal DevComponents.DotNetBar.Controls.ComboBoxEx columnComboBox;
		private TorlevikLabelX columnLabel;
	#endregion

		/// <summary>
		/// InitializeComponent has to run first, because it creates the picture box, panel and
		/// button that the following lines set.
		/// </summary>
		public ColumnSelectionDialog() {
			InitializeComponent();
			iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion ();

			RennoRio._Divers.ChangeForeColor(headerPanel);
			headerPanel.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Choix du code à réattribuer:", "Select the code to be reassigned:", "Seleccionar el Código a reasignar");
			cancelButton.Text = MercatorApi.Api.Iif_langue (RennoRio.Globals.Langue, 1);
		}


		private void ColumnSelectionDialog_Load(object sender, EventArgs e)
		{
			// The column names match the DisplayMember and ValueMember that Load later assigns to
			// slotComboBox.
			DataTable zoneTypes = new DataTable ();
			zoneTypes.Columns.Add ("_display",typeof(string));
			zoneTypes.Columns.Add ("_value",typeof(int));
			// Row 0 (value 0) is the "all codes" entry; slots 1 to 9 follow only when the xZones
			// option is on and ZTYPn is non-empty, so values may skip numbers.
			zoneTypes.Rows.Add (new object[] {RennoRio._Divers.Iif_langue (RennoRio.Globals.Langue,"Tous les codes","All codes","Todos los códigos"),0});
			if (RennoRio.Globals.OptionsValue.Contains ("xZones")){
				for (int i = 1; i <= 9; i++) {
					if (RennoRio.Globals.ParamsMap["ZTYP" + i.ToString ()]!=""){
						DataRow row = zoneTypes.Rows.Add(new object [] {RennoRio.Globals.ParamsMap["ZTYP" + i.ToString ()],i});
					}				
				}
			}
			tableComboBox.ValueMember = "_value"; //$NON-NLS-1$
			tableComboBox.DisplayMember = "_display"; //$NON-NLS-1$
			// Binding a copy gives this combo its own table, so selection and currency changes
			// here stay off the shared global table.
			tableComboBox.DataSource = RennoRio.Globals.CptaExercicesTable.Copy ();
			RennoRio._Divers.SelectDefaultPeriod(tableComboBox);

			slotComboBox.DisplayMember = "_display"; //$NON-NLS-1$
			slotComboBox.ValueMember = "_value"; //$NON-NLS-1$
			slotComboBox.DataSource = zoneTypes;
			// Preselects the first real slot when one exists, otherwise the "all codes" row.
			if (zoneTypes.Rows.Count > 1) {
				slotComboBox.SelectedValue = zoneTypes.Rows [1] ["_value"];
			} else {
				slotComboBox.SelectedValue = 0;
			}

			columnComboBox.DisplayMember = "_display"; //$NON-NLS-1$
			columnComboBox.ValueMember = "_value"; //$NON-NLS-1$
			columnComboBox.DataSource = LoadNumericColumnItems (false);
			// With no numeric column to choose, OK is disabled for the whole life of the dialog.
			if (columnComboBox.SelectedValue==null) {
				okButton.Enabled = false;
			}
		}


		/// <summary>
		/// Builds combo items whose display text is the Proper form of the column name and whose
		/// value is the upper-case name. For example, the setting "ca|cb" becomes "|CA|CB|". A
		/// double column CA is then listed, while a double column CC is listed only when includeAll
		/// is true.
		/// </summary>
		internal static System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> LoadNumericColumnItems(bool includeAll)
		{
			System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> items = new System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem>();

			// An empty setting stays empty, so no column is listed; "TORLEVIKCOMMUNES" lists every
			// numeric column; any other value is wrapped as "|A|B|" so membership is tested by
			// whole names.
			string zonesTable = RennoRio.Globals.CurrentUser["TORLEVIKXZONESTABLE"].ToString().ToUpper();
			if (zonesTable!="TORLEVIKCOMMUNES"){
				if (zonesTable!=""){
					zonesTable = "|" + zonesTable + "|";
				}
			}

			// "top 0" returns no rows, only the column definitions that the loop below inspects.
			DataSet dataSet = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue,"select top 0 * from ecogest");
			// A failed query yields an empty list, which leaves the OK button disabled in the Load
			// handler.
			if (dataSet==null) {return items;}

			// Only the schema of the result is used, so every double or decimal column except
			// CINSEE and CQUAL becomes a choice.
			foreach(DataColumn column in dataSet.Tables[0].Columns) {
				string columnName = column.ColumnName.ToUpper();
				if (column.DataType==typeof(double) || column.DataType==typeof(Decimal)) {
					if (columnName!="CINSEE") {
						if (columnName!="CQUAL") {
							if (zonesTable!="") {
								// Matching on "|NAME|" keeps a column named "AB" from matching
								// inside "|XAB|"; includeAll only widens the list when the setting
								// is non-empty.
								if (zonesTable=="TORLEVIKCOMMUNES" || includeAll || zonesTable.Contains ("|"+ columnName+ "|")) {
									items.Add (new RennoRio._BaseClasses.TorlevikComboItem (MercatorApi.Api.Proper (columnName),columnName));
								}
							}
						}
					}
				}
			}
			return items;
		}


		/// <summary>
		/// The designer gives okButton no DialogResult, so the form stays open after each early
		/// return. Only the final assignment closes it with OK.
		/// </summary>
		private void okButton_Click(object sender, EventArgs e)
		{
			if (tableComboBox.SelectedValue==null) {
				RennoRio._Divers.FocusError(tableComboBox);
				return;
			}

			// A period whose zok flag is set is refused the same way as no selection: focus
			// returns to the period list and the dialog stays open.
			if (MercatorController.xFunctions.xLookupLocalBool(RennoRio.Globals.CptaExercicesTable,string.Format("zindex={0}",tableComboBox.SelectedValue),"zok")){
				RennoRio._Divers.FocusError(tableComboBox);
				return;
			}

			DialogResult = DialogResult.OK;
		}


	#region Windows Form Designer generated code


		/// <summary>
		/// Disposes the designer container only when called from Dispose, not from the finalizer.
		/// </summary>
		protected override void Dispose( bool disposing ) {
			if( disposing ) {
				if (components != null) {
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		/// <summary>
		/// The "xzone" DisplayMember set here on each combo is replaced by "_display" in the Load
		/// handler before any data is bound.
		/// </summary>
		private void InitializeComponent() {
			cancelButton = new DevComponents.DotNetBar.ButtonX();
			okButton = new DevComponents.DotNetBar.ButtonX();
			headerPanel = new DevComponents.DotNetBar.PanelEx();
			iconPictureBox = new PictureBox();
			tableComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			tableLabel = new TorlevikLabelX();
			slotLabel = new TorlevikLabelX();
			slotComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			columnComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			columnLabel = new TorlevikLabelX();
			((System.ComponentModel.ISupportInitialize)iconPictureBox).BeginInit();
			SuspendLayout();
			// btnCancel
			cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			cancelButton.Location = new System.Drawing.Point (188, 180);
			cancelButton.Name = "btnCancel";
			cancelButton.Size = new System.Drawing.Size (77, 24);
			cancelButton.TabIndex = 8;
			cancelButton.Text = "Annuler";
			// btnUpdate
			okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			okButton.Location = new System.Drawing.Point (105, 180);
			okButton.Name = "btnUpdate";
			okButton.Size = new System.Drawing.Size (77, 24);
			okButton.TabIndex = 7;
			okButton.Text = "Mise à jour";
			okButton.Click += new System.EventHandler (okButton_Click);
			// panelEx1
			headerPanel.AntiAlias = false;
			headerPanel.CanvasColor = System.Drawing.SystemColors.Control;
			headerPanel.Location = new System.Drawing.Point (55, 19);
			headerPanel.Name = "panelEx1";
			headerPanel.Size = new System.Drawing.Size (219, 36);
			headerPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			headerPanel.Style.BorderWidth = 0;
			headerPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			headerPanel.Style.GradientAngle = 90;
			headerPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			headerPanel.Style.WordWrap = true;
			headerPanel.TabIndex = 0;
			// pictureBox1
			iconPictureBox.BackColor = System.Drawing.Color.Transparent;
			iconPictureBox.Location = new System.Drawing.Point (12, 12);
			iconPictureBox.Name = "pictureBox1";
			iconPictureBox.Size = new System.Drawing.Size (32, 32);
			iconPictureBox.TabIndex = 31;
			iconPictureBox.TabStop = false;
			// cboCarte
			tableComboBox.DisplayMember = "xzone"; //$NON-NLS-1$
			tableComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			tableComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			tableComboBox.FormattingEnabled = true;
			tableComboBox.ItemHeight = 14;
			tableComboBox.Location = new System.Drawing.Point (141, 73);
			tableComboBox.Name = "cboCarte";
			tableComboBox.Size = new System.Drawing.Size (185, 20);
			tableComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			tableComboBox.TabIndex = 2;
			// labelX11
			tableLabel.BackgroundStyle.Class = "";
			tableLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			tableLabel.Location = new System.Drawing.Point (12, 70);
			tableLabel.Name = "labelX11";
			tableLabel.Size = new System.Drawing.Size (109, 23);
			tableLabel.TabIndex = 1;
			tableLabel.Text = "Cartographie :";
			tableLabel.Text0 = "";
			tableLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			tableLabel.TextE = "Mapping :";
			tableLabel.TextN = "Cartografía :";
			// labelX4
			slotLabel.BackgroundStyle.Class = "";
			slotLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			slotLabel.Location = new System.Drawing.Point (12, 99);
			slotLabel.Name = "labelX4";
			slotLabel.Size = new System.Drawing.Size (109, 23);
			slotLabel.TabIndex = 3;
			slotLabel.Text = "CP INSEE :";
			slotLabel.Text0 = "";
			slotLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			slotLabel.TextE = "CP INSEE :";
			slotLabel.TextN = "CP INSEE :";
			// cboZtypcommune
			slotComboBox.DisplayMember = "xzone"; //$NON-NLS-1$
			slotComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			slotComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			slotComboBox.FormattingEnabled = true;
			slotComboBox.ItemHeight = 14;
			slotComboBox.Location = new System.Drawing.Point (141, 102);
			slotComboBox.Name = "cboZtypcommune";
			slotComboBox.Size = new System.Drawing.Size (185, 20);
			slotComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			slotComboBox.TabIndex = 4;
			// columnComboBox
			columnComboBox.DisplayMember = "xzone"; //$NON-NLS-1$
			columnComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			columnComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			columnComboBox.FormattingEnabled = true;
			columnComboBox.ItemHeight = 14;
			columnComboBox.Location = new System.Drawing.Point (141, 132);
			columnComboBox.Name = "columnComboBox";
			columnComboBox.Size = new System.Drawing.Size (185, 20);
			columnComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			columnComboBox.TabIndex = 6;
			// labelX1
			columnLabel.BackgroundStyle.Class = "";
			columnLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			columnLabel.Location = new System.Drawing.Point (12, 129);
			columnLabel.Name = "labelX1";
			columnLabel.Size = new System.Drawing.Size (109, 23);
			columnLabel.TabIndex = 5;
			columnLabel.Text = "Nom zone :";
			columnLabel.Text0 = "";
			columnLabel.TextAlignment = System.Drawing.StringAlignment.Far;
			columnLabel.TextE = "Zone name :";
			columnLabel.TextN = "Nombre de zona :";
			// ColumnSelectionDialog
			AcceptButton = okButton;
			AutoScaleDimensions = new System.Drawing.SizeF (6F, 13F);
			AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			CancelButton = cancelButton;
			ClientSize = new System.Drawing.Size (351, 216);
			Controls.Add (columnComboBox);
			Controls.Add (columnLabel);
			Controls.Add (slotComboBox);
			Controls.Add (slotLabel);
			Controls.Add (tableComboBox);
			Controls.Add (tableLabel);
			Controls.Add (cancelButton);
			Controls.Add (okButton);
			Controls.Add (headerPanel);
			Controls.Add (iconPictureBox);
			DoubleBuffered = true;
			FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "ColumnSelectionDialog";
			StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			Load += new System.EventHandler (ColumnSelectionDialog_Load);
			((System.ComponentModel.ISupportInitialize)iconPictureBox).EndInit();
			ResumeLayout(false);
		}


	#endregion
	}
}
