/*
 * Shows a dialog for picking one calendar or task entry, optionally narrowed to a module and a
 * target record. On load it runs one query and keeps the first result table in pimTable. It also
 * fills SigCombo with a blank choice plus the qualifying registered sigs. Every change of SigCombo
 * resets the target box and refilters pimTable in memory into ValueCombo, so there is no further
 * query. OK accepts only when the chosen inputs are complete.
 */
namespace Dialogs2 {
	using System;
	using System.Collections.Generic;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing;
	using System.Windows.Forms;
	using MercatorApi;
	using RennoRio;
	using RennoRio._BaseClasses;
	using RennoRio.Sig;
	
	/// <summary>
	/// Task/Calendar
	/// </summary>
	internal class PimSelectionForm : BaseForm2007 {
		
		#region enums
		
		/// <summary>
		/// The query at load inserts 2 for Calendar (value 0) and 3 for any other value.
		/// </summary>
		internal enum PimType {
			Calendar,
			Task,
		}
		
		#endregion
		
		#region variables
		
		/// <summary>
		/// Holds the load query's first table and is filtered by FillValueCombo; it stays null if
		/// the query returned nothing.
		/// </summary>
		private DataTable pimTable;
		
		private PimType pimType;
		
		#endregion
		
		#region constructors
		
		public PimSelectionForm(PimType type) {
			this.pimType = type;
			// Controls must exist before the texts and the image below are assigned.
			this.InitializeComponent();
			((Control)this.buttonLocalConfig).Text = Api.Iif_langue(Globals.Langue, 1);
			this.PictureBox1.Image = RennoRio._Divers.GetSystemImage(MessageBoxIcon.Question);
			((Control)this.m_MainPanel).Text = RennoRio._Divers.Iif_langue(Globals.Langue, StringPool.GetString(120329), StringPool.GetString(120358), StringPool.GetString(120385));
		}
		
		#endregion
		
		#region methods
		
		private void OnFormLoad(object sender, EventArgs e) {
			string text = Globals.RepDataValue;
			DataSet dataSet;
			List<TorlevikComboItem> list;
			SigBase sig;
			// The language is spliced into the query three times, and the flag adds one extra
			// fragment only when set.
			dataSet = Api.Zselect(text, StringPool.GetString(32967) + Globals.Langue + StringPool.GetString(1380765) + ((this.pimType != 0) ? 3 : 2) + StringPool.GetString(1380880) + Globals.Langue + StringPool.GetString(1380903) + (Globals.IsMajuroFlag ? StringPool.GetString(736505) : "") + StringPool.GetString(1380914) + Globals.Langue);
			// On a null result the inputs and OK are disabled and the change handler is never
			// attached, so FillValueCombo, which needs pimTable, is not reached.
			if (dataSet == null) {
				((Control)this.ValueCombo).Enabled = false;
				((Control)this.SigCombo).Enabled = false;
				((Control)this.okButton).Enabled = false;
			}
			else {
				Api.TrimEndDataSet(dataSet);
				this.pimTable = dataSet.Tables[0];
				list = new List<TorlevikComboItem>();
				// The first item has an empty id, which the rest of the form treats as "no module
				// chosen".
				list.Add(new TorlevikComboItem(RennoRio._Divers.Iif_langue(Globals.Langue, StringPool.GetString(1380955), StringPool.GetString(10212), StringPool.GetString(1170745)), ""));
				using (List<SigBase>.Enumerator enumerator = _SigsStatic.SigRegistry.GetEnumerator()) {
					for (; enumerator.MoveNext(); ) {
						sig = enumerator.Current;
						// Only sigs whose field list has a key made of Letter1 plus a fixed suffix
						// are offered. Their value is the module's name, which is parsed back into
						// _SigEnum at selection.
						if (sig.FieldList.ContainsKey(sig.Letter1 + StringPool.GetString(1380974)))
							list.Add(new TorlevikComboItem(sig.Caption[Globals.Langue], ((object)sig.Module).ToString()));
					}
				}
				this.SigCombo.DisplayMember = StringPool.GetString(9685);
				this.SigCombo.ValueMember = StringPool.GetString(9708);
				((ComboBox)this.SigCombo).DataSource = list;
				this.SigCombo.SelectedValue = "";
				((ComboBox)this.SigCombo).SelectedValueChanged += new EventHandler(this.SigCombo_SelectedValueChanged);
				this.FillValueCombo();
			}
		}
		
		private void SigCombo_SelectedValueChanged(object sender, EventArgs e) {
			((Control)this.TargetTextBox).Text = "";
			// Clearing and reapplying the lookup first keeps the target from pointing at the
			// previous module.
			this.TargetTextBox.ApplyLookup();
			if (this.SigCombo.SelectedValue.ToString() == "")
				((Control)this.TargetTextBox).Enabled = false;
			else {
				((Control)this.TargetTextBox).Enabled = true;
				// Enum.Parse throws if the module name is not an _SigEnum member.
				this.TargetTextBox.TargetSig = (_SigEnum)Enum.Parse(typeof(_SigEnum), this.SigCombo.SelectedValue.ToString());
			}
			this.FillValueCombo();
		}
		
		/// <summary>
		/// Uses one fixed filter when no module is chosen; otherwise the module id sits between two
		/// fragments. The filter is applied with DataTable.Select.
		/// </summary>
		private void FillValueCombo() {
			string text;
			if (this.SigCombo.SelectedValue.ToString() == "")
				text = StringPool.GetString(1380983);
			else
				text = StringPool.GetString(1380990) + this.SigCombo.SelectedValue.ToString() + StringPool.GetString(1381009);
			List<TorlevikComboItem> list = new List<TorlevikComboItem>();
			DataRow[] array = this.pimTable.Select(text);
			foreach (DataRow dataRow in array) {
				list.Add(new TorlevikComboItem(dataRow[StringPool.GetString(17453)].ToString(), dataRow[StringPool.GetString(4610)].ToString()));
				// Rows whose id lacks a fixed prefix are drawn in italic.
				if (!dataRow[StringPool.GetString(4610)].ToString().StartsWith(StringPool.GetString(118810)))
					list[list.Count - 1].Italic = true;
			}
			// Members are set only on the first fill, while no data source exists yet.
			if (((ComboBox)this.ValueCombo).DataSource == null) {
				this.ValueCombo.DisplayMember = StringPool.GetString(9685);
				this.ValueCombo.ValueMember = StringPool.GetString(9708);
			}
			((ComboBox)this.ValueCombo).DataSource = list;
			// An empty list leaves SelectedValue null, which OK then rejects.
			if (list.Count > 0)
				this.ValueCombo.SelectedValue = list[0].Id;
		}
		
		private void OkButton_Click(object sender, EventArgs e) {
			// A target is required only when a module is chosen.
			if (this.SigCombo.SelectedValue.ToString() != "" && ((Control)this.TargetTextBox).Text == "") {
				RennoRio._Divers.FocusError(this.TargetTextBox);
				return;
			}
			// Reached only when the target check passes, so the target error is shown first.
			if (this.ValueCombo.SelectedValue == null) {
				RennoRio._Divers.FocusError(this.ValueCombo);
				return;
			}
			((Form)this).DialogResult = DialogResult.OK;
		}
		
		protected override void Dispose(bool disposing) {
			if (disposing && this.components != null)
				this.components.Dispose();
			base.Dispose(disposing);
		}
		
		/// <summary>
		/// Wires Load to OnFormLoad and makes buttonLocalConfig the Cancel button, closing with
		/// DialogResult.Cancel.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PimSelectionForm));
			this.m_MainPanel = new DevComponents.DotNetBar.PanelEx();
			this.PictureBox1 = new System.Windows.Forms.PictureBox();
			this.buttonLocalConfig = new DevComponents.DotNetBar.ButtonX();
			this.okButton = new DevComponents.DotNetBar.ButtonX();
			this.SigCombo = new RennoRio._BaseClasses.ComboBoxExReadOnly();
			this.MercatorLabelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.MercatorLabelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.TargetTextBox = new RennoRio._BaseClasses.BindableTextBoxTargetSig();
			this.MercatorLabelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.ValueCombo = new RennoRio._BaseClasses.ComboBoxExReadOnly();
			((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).BeginInit();
			((Control)this).SuspendLayout();
			this.m_MainPanel.AntiAlias = false;
			this.m_MainPanel.CanvasColor = System.Drawing.SystemColors.Control;
			((Control)this.m_MainPanel).Location = new System.Drawing.Point(55, 19);
			((Control)this.m_MainPanel).Name = StringPool.GetString(22087);
			((Control)this.m_MainPanel).Size = new System.Drawing.Size(342, 32);
			this.m_MainPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
			this.m_MainPanel.Style.BorderWidth = 0;
			this.m_MainPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
			this.m_MainPanel.Style.GradientAngle = 90;
			this.m_MainPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
			this.m_MainPanel.Style.WordWrap = true;
			((Control)this.m_MainPanel).TabIndex = 0;
			this.PictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.PictureBox1.Location = new System.Drawing.Point(12, 12);
			this.PictureBox1.Name = StringPool.GetString(22106);
			this.PictureBox1.Size = new System.Drawing.Size(32, 32);
			this.PictureBox1.TabIndex = 13;
			this.PictureBox1.TabStop = false;
			((Control)this.buttonLocalConfig).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonLocalConfig.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			this.buttonLocalConfig.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			((Control)this.buttonLocalConfig).Location = new System.Drawing.Point(274, 204);
			((Control)this.buttonLocalConfig).Name = StringPool.GetString(8806);
			((Control)this.buttonLocalConfig).Size = new System.Drawing.Size(77, 24);
			((Control)this.buttonLocalConfig).TabIndex = 8;
			((Control)this.buttonLocalConfig).Text = StringPool.GetString(8831);
			((Control)this.okButton).AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
			((Control)this.okButton).Location = new System.Drawing.Point(191, 204);
			((Control)this.okButton).Name = StringPool.GetString(8846);
			((Control)this.okButton).Size = new System.Drawing.Size(77, 24);
			((Control)this.okButton).TabIndex = 7;
			((Control)this.okButton).Text = StringPool.GetString(8863);
			((Control)this.okButton).Click += new System.EventHandler(this.OkButton_Click);
			this.SigCombo.AllowDelete = false;
			this.SigCombo.DisplayMember = StringPool.GetString(9748);
			((System.Windows.Forms.ComboBox)(this.SigCombo)).DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((System.Windows.Forms.ComboBox)(this.SigCombo)).DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.SigCombo.FormattingEnabled = true;
			((System.Windows.Forms.ComboBox)(this.SigCombo)).ItemHeight = 14;
			((Control)this.SigCombo).Location = new System.Drawing.Point(161, 85);
			((Control)this.SigCombo).Name = StringPool.GetString(1381044);
			((Control)this.SigCombo).Size = new System.Drawing.Size(130, 20);
			((Control)this.SigCombo).TabIndex = 2;
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX2).BackgroundStyle.Class = "";
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX2).BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			((Control)this.MercatorLabelX2).Location = new System.Drawing.Point(-2, 82);
			((Control)this.MercatorLabelX2).Name = StringPool.GetString(12517);
			((Control)this.MercatorLabelX2).Size = new System.Drawing.Size(157, 23);
			((Control)this.MercatorLabelX2).TabIndex = 1;
			((Control)this.MercatorLabelX2).Text = StringPool.GetString(1381067);
			this.MercatorLabelX2.Text0 = System.Convert.ToString(((object)""));
			this.MercatorLabelX2.TextAlignment = System.Drawing.StringAlignment.Far;
			this.MercatorLabelX2.TextE = StringPool.GetString(1381096);
			this.MercatorLabelX2.TextN = StringPool.GetString(1381119);
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX1).BackgroundStyle.Class = "";
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX1).BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			((Control)this.MercatorLabelX1).Location = new System.Drawing.Point(-2, 111);
			((Control)this.MercatorLabelX1).Name = StringPool.GetString(8926);
			((Control)this.MercatorLabelX1).Size = new System.Drawing.Size(157, 23);
			((Control)this.MercatorLabelX1).TabIndex = 3;
			((Control)this.MercatorLabelX1).Text = StringPool.GetString(1381158);
			this.MercatorLabelX1.Text0 = System.Convert.ToString(((object)""));
			this.MercatorLabelX1.TextAlignment = System.Drawing.StringAlignment.Far;
			this.MercatorLabelX1.TextE = StringPool.GetString(1381173);
			this.MercatorLabelX1.TextN = StringPool.GetString(1381190);
			this.TargetTextBox.Border.Class = StringPool.GetString(9106);
			this.TargetTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.TargetTextBox.ButtonCustom.Image = ((System.Drawing.Image)(resources.GetObject(StringPool.GetString(25348))));
			this.TargetTextBox.ButtonCustom.Shortcut = (DevComponents.DotNetBar.eShortcut)(System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.Enter);
			this.TargetTextBox.ButtonCustom.Visible = true;
			((System.Windows.Forms.TextBox)(this.TargetTextBox)).CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			((Control)this.TargetTextBox).Enabled = false;
			((Control)this.TargetTextBox).Location = new System.Drawing.Point(161, 114);
			((Control)this.TargetTextBox).Name = StringPool.GetString(1381209);
			((Control)this.TargetTextBox).Size = new System.Drawing.Size(130, 20);
			((Control)this.TargetTextBox).TabIndex = 4;
			this.TargetTextBox.TargetSig = RennoRio.Sig._SigEnum._none;
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX3).BackgroundStyle.Class = "";
			((DevComponents.DotNetBar.BaseItemControl)this.MercatorLabelX3).BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			((Control)this.MercatorLabelX3).Location = new System.Drawing.Point(-2, 140);
			((Control)this.MercatorLabelX3).Name = StringPool.GetString(9022);
			((Control)this.MercatorLabelX3).Size = new System.Drawing.Size(157, 23);
			((Control)this.MercatorLabelX3).TabIndex = 5;
			((Control)this.MercatorLabelX3).Text = StringPool.GetString(1381260);
			this.MercatorLabelX3.Text0 = System.Convert.ToString(((object)""));
			this.MercatorLabelX3.TextAlignment = System.Drawing.StringAlignment.Far;
			this.MercatorLabelX3.TextE = StringPool.GetString(1381260);
			this.MercatorLabelX3.TextN = StringPool.GetString(1381279);
			this.ValueCombo.AllowDelete = false;
			this.ValueCombo.DisplayMember = StringPool.GetString(9748);
			((System.Windows.Forms.ComboBox)(this.ValueCombo)).DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			((System.Windows.Forms.ComboBox)(this.ValueCombo)).DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.ValueCombo.FormattingEnabled = true;
			((System.Windows.Forms.ComboBox)(this.ValueCombo)).ItemHeight = 14;
			((Control)this.ValueCombo).Location = new System.Drawing.Point(161, 143);
			((Control)this.ValueCombo).Name = StringPool.GetString(1381296);
			((Control)this.ValueCombo).Size = new System.Drawing.Size(371, 20);
			((Control)this.ValueCombo).TabIndex = 6;
			((Form)this).AcceptButton = this.okButton;
			((System.Windows.Forms.ContainerControl)this).AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			((System.Windows.Forms.ContainerControl)this).AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			((Form)this).CancelButton = this.buttonLocalConfig;
			((Form)this).ClientSize = new System.Drawing.Size(553, 243);
			((Control)this).Controls.Add(this.MercatorLabelX3);
			((Control)this).Controls.Add(this.ValueCombo);
			((Control)this).Controls.Add(this.TargetTextBox);
			((Control)this).Controls.Add(this.MercatorLabelX1);
			((Control)this).Controls.Add(this.MercatorLabelX2);
			((Control)this).Controls.Add(this.SigCombo);
			((Control)this).Controls.Add(this.m_MainPanel);
			((Control)this).Controls.Add(this.PictureBox1);
			((Control)this).Controls.Add(this.buttonLocalConfig);
			((Control)this).Controls.Add(this.okButton);
			this.DoubleBuffered = true;
			((Form)this).FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			((Form)this).MaximizeBox = false;
			((Form)this).MinimizeBox = false;
			((Control)this).Name = StringPool.GetString(1381329);
			((Form)this).Load += new System.EventHandler(this.OnFormLoad);
			((System.ComponentModel.ISupportInitialize)(this.PictureBox1)).EndInit();
			((Control)this).ResumeLayout(false);
			((Control)this).PerformLayout();
		}
		
		#endregion

		#region subs
		private global::System.ComponentModel.IContainer components = null;
		
		private global::DevComponents.DotNetBar.PanelEx m_MainPanel;
		
		private global::System.Windows.Forms.PictureBox PictureBox1;
		
		private global::DevComponents.DotNetBar.ButtonX buttonLocalConfig;
		
		private global::DevComponents.DotNetBar.ButtonX okButton;
		
		private global::RennoRio._BaseClasses.TorlevikLabelX MercatorLabelX2;
		
		private global::RennoRio._BaseClasses.TorlevikLabelX MercatorLabelX1;
		
		private global::RennoRio._BaseClasses.TorlevikLabelX MercatorLabelX3;
		
		/// <summary>
		/// Internal, so code elsewhere in the assembly can read the selections after the dialog
		/// closes.
		/// </summary>
		internal global::RennoRio._BaseClasses.ComboBoxExReadOnly SigCombo;
		
		internal global::RennoRio._BaseClasses.BindableTextBoxTargetSig TargetTextBox;
		
		internal global::RennoRio._BaseClasses.ComboBoxExReadOnly ValueCombo;
		#endregion
	}
}
