/*
 * Shows a modal picker where the user chooses two entries from the exercise table, a period slot
 * and two numeric columns, then validates the choices on OK. Load fills every combo: each exercise
 * combo gets its own copy of the table, the period combo gets a table built from parameter texts,
 * and the column combos get the output of GetNumericColumnItems. The OK handler either focuses the
 * offending combo and keeps the dialog open, or sets DialogResult.OK. Cancel closes through the
 * button's own DialogResult.
 */
namespace Dialogs2
{
	using global::System;
	using global::System.Collections.Generic;
	using global::System.Data;
	using global::System.Drawing;
	using global::System.Windows.Forms;
	internal class ComboPickerDialog : RennoRio._BaseClasses.BaseForm2007
	{
		public ComboPickerDialog()
		{
			InitializeComponent();
			pictureBox1.Image = RennoRio._Divers.GetSystemImageQuestion();
			RennoRio._Divers.ChangeForeColor(panelEx1);
			panelEx1.Text = RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "Veuillez choisir les personnes ci-dessous\n(Nota: Le remplacement est possible uniquement avec des utilisateurs équivalents)", "Please choose the persons\n(Nota: speciality functions can be replaced by equivalent people)", "");
			// Replaces the caption set in InitializeComponent, so this must run after it.
			CancelButton.Text = MercatorApi.Api.Iif_langue(RennoRio.Globals.Langue,1);
		}
		private void ComboPickerDialog_Load(object sender, EventArgs e)
		{
			// ---------------------------------------------
			DataTable table = new DataTable();
			DataColumn keyColumn = table.Columns.Add("key" , typeof(string));
			DataColumn valueColumn = table.Columns.Add("value", typeof(int));
			// Row 0 is a placeholder with value 0, so the table is never empty.
			DataRow row = table.Rows.Add(new object[] { RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "-", "-", "-"), 0 });
			if(RennoRio.Globals.OptionsValue.Contains("54370"))
			{
				for(int i = 1; i <= 9; i++)
				{
					// Empty texts are skipped, so values can have gaps: if LongText2 is empty, the
					// values are 0, 1, 3, and so on.
					if(RennoRio.Globals.ParamsMap["LongText" + i.ToString()] != "")
					{
						table.Rows.Add(new object[] { RennoRio.Globals.ParamsMap["LongText" + i.ToString()], i});
					}
				}
			}
			CompanyCombo.ValueMember   = "ColNom" ;
			CompanyCombo.DisplayMember = "key" ;
			// Each combo gets its own copy, so the two selections move independently instead of
			// sharing one binding position.
			CompanyCombo.DataSource    = RennoRio.Globals.CptaExercicesTable.Copy();
			RennoRio._Divers.SelectDefaultPeriod(CompanyCombo);
			//---------------------------------------------------
			CompareCombo.ValueMember   = "ColNom" ;
			CompareCombo.DisplayMember = "key" ;
			CompareCombo.DataSource    = RennoRio.Globals.CptaExercicesTable.Copy() ;
			RennoRio._Divers.SelectDefaultPeriod(CompareCombo);
			// ---------------------------------------------
			this.PeriodCombo.DisplayMember = "key";
			this.PeriodCombo.ValueMember   = "value";
			
			this.PeriodCombo.DataSource    = table;
			// With parameter rows present, the first real entry (value 1 in the example above) is
			// selected rather than the placeholder.
			if(table.Rows.Count>1)
				PeriodCombo.SelectedValue = table.Rows[1]["value"];
			else
				PeriodCombo.SelectedValue = 0;
			// ---------------------------------------------
			this.ItemCombo.DisplayMember = "key";
			this.ItemCombo.ValueMember   = "value";
			
			this.ItemCombo.DataSource    = GetNumericColumnItems(false);
			// An empty column list leaves SelectedValue null, and OK is disabled because the click
			// handler calls ToString on it.
			if(this.ItemCombo.SelectedValue == null)
			{
				OkButton.Enabled = false;
			}
			//----
			this.AllItemsCombo.DisplayMember = "key";
			this.AllItemsCombo.ValueMember   = "value";
			
			var list = GetNumericColumnItems(true);
			// The appended entry has an empty value, so it never equals an ItemCombo value and
			// always passes the duplicate check.
			list.Add(new RennoRio._BaseClasses.TorlevikComboItem(RennoRio._Divers.Iif_langue(RennoRio.Globals.Langue, "-", "-", "-"), ""));
			this.AllItemsCombo.DataSource    = list;
		}
		/// <summary>
		/// Builds one item per double or decimal column of the Zselect result, except COLID and
		/// LONGTEXT3, shown via Proper and keyed by the upper-case name. Items depend on the user's
		/// function list: "," admits every column, an empty list admits none even when allColumns
		/// is true, and otherwise only listed columns are admitted unless allColumns is set.
		/// </summary>
		internal static System.Collections.Generic.List<RennoRio._BaseClasses.TorlevikComboItem> GetNumericColumnItems(bool allColumns)
		{
			var list = new List<RennoRio._BaseClasses.TorlevikComboItem>();

			string columnName;
			var functions = RennoRio.Globals.CurrentUser["zw_fonction"].ToString().ToUpper();
			// Wrapping in commas makes Contains match whole names: "A,B" becomes ",A,B,", which
			// matches column B as ",B," but not column AB.
			if(functions != ",")
			if(functions!="")
				functions=","+functions+",";

			var table = MercatorApi.Api.Zselect(RennoRio.Globals.RepDataValue, "");
			// A null query result yields an empty list.
			if(table == null)
				return list;

			foreach(DataColumn col in table.Tables[0].Columns)
			{
				columnName = col.ColumnName.ToUpper();
				if(col.DataType == typeof(double) || col.DataType == typeof(decimal))
				if(columnName != "COLID")
				if(columnName != "LONGTEXT3")
				if(functions != "")
				if(functions == ","|| allColumns || functions.Contains(","+columnName+","))
				list.Add(new RennoRio._BaseClasses.TorlevikComboItem(MercatorApi.Api.Proper(columnName), columnName));
			}
			return list;
		}
		private void button2_Click(object sender, EventArgs e)
		{
			// ---------------------------------------------
			if(CompanyCombo.SelectedValue == null)
			{
				RennoRio._Divers.FocusError(CompanyCombo);
				return;
			}
			// Blocks a period whose matching ColID row has zd_disabled set.
			if(MercatorController.xFunctions.xLookupLocalBool(RennoRio.Globals.CptaExercicesTable,string.Format("ColID = N{0}",CompanyCombo.SelectedValue),"zd_disabled"))
			{
				RennoRio._Divers.FocusError(CompanyCombo);
				return;
			}
			// ---------------------------------------------
			if(ItemCombo.SelectedValue.ToString() == AllItemsCombo.SelectedValue.ToString())
			if(Convert.ToInt32(CompanyCombo.SelectedValue) == Convert.ToInt32(CompareCombo.SelectedValue))
			{
				RennoRio._Divers.FocusError(CompanyCombo);
				return;
			}

			// ---------------------------------------------
			this.DialogResult = DialogResult.OK;
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		/// <summary>
		/// AcceptButton makes Enter run button2_Click, while Escape and Cancel close with
		/// DialogResult.Cancel and no handler.
		/// </summary>
		private void InitializeComponent()
		{
			this.CancelButton     = new DevComponents.DotNetBar.ButtonX();
			this.OkButton     = new DevComponents.DotNetBar.ButtonX();
			this.panelEx1     = new DevComponents.DotNetBar.PanelEx();
			this.pictureBox1  = new System.Windows.Forms.PictureBox();
			this.CompanyCombo  = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.mercatorLabelX1  = new RennoRio._BaseClasses.TorlevikLabelX();
			this.mercatorLabelX2  = new RennoRio._BaseClasses.TorlevikLabelX();
			this.PeriodCombo  = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.ItemCombo  = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.mercatorLabelX3  = new RennoRio._BaseClasses.TorlevikLabelX();
			this.AllItemsCombo  = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.mercatorLabelX4  = new RennoRio._BaseClasses.TorlevikLabelX();
			this.CompareCombo  = new DevComponents.DotNetBar.Controls.ComboBoxEx();
			this.mercatorLabelX5  = new RennoRio._BaseClasses.TorlevikLabelX();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.SuspendLayout();
			
			//--------------------
			//CancelButton
			//--------------------
			this.CancelButton.AccessibleRole    = AccessibleRole.PushButton;
			this.CancelButton.ColorTable        = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.CancelButton.DialogResult      = DialogResult.Cancel;
			this.CancelButton.Location          = new Point(188, 253);
			this.CancelButton.Name              = "buttonX1";
			this.CancelButton.Size              = new Size(77, 24);
			this.CancelButton.TabIndex          = 12;
			this.CancelButton.Text              = StringPool.GetString(8831);
			//--------------------
			//OkButton
			//--------------------
			this.OkButton.AccessibleRole     = AccessibleRole.PushButton;
			this.OkButton.ColorTable         = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
			this.OkButton.Location           = new System.Drawing.Point(105, 253);
			this.OkButton.Name               = "buttonX2";
			this.OkButton.Size               = new System.Drawing.Size(77, 24);
			this.OkButton.TabIndex           = 11;
			this.OkButton.Text               = "Ok";
			this.OkButton.Click             += new EventHandler(button2_Click);
			//--------------------
			//panelEx1
			//--------------------
			this.panelEx1.AntiAlias                      = false;
			this.panelEx1.CanvasColor                    = SystemColors.Control;
			this.panelEx1.Location                       = new System.Drawing.Point(55, 19);
			this.panelEx1.Name                           = "panelEx1";
			this.panelEx1.Size                           = new System.Drawing.Size(219, 36);
			this.panelEx1.Style.Border                   = DevComponents.DotNetBar.eBorderType.None;
			this.panelEx1.Style.BorderWidth              = 0;
			this.panelEx1.Style.ForeColor.ColorSchemePart= DevComponents.DotNetBar.eColorSchemePart.ButtonText;
			this.panelEx1.Style.GradientAngle            = 90;
			this.panelEx1.Style.LineAlignment            = StringAlignment.Near;
			this.panelEx1.Style.WordWrap                 = true;
			this.panelEx1.TabIndex                       = 0;
			//--------------------
			//pictureBox1
			//--------------------
			this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
			this.pictureBox1.Location  = new System.Drawing.Point(12, 12);
			this.pictureBox1.Name      = "pictureBox1";
			this.pictureBox1.Size      = new System.Drawing.Size(32, 32);
			this.pictureBox1.TabIndex  = 31;
			this.pictureBox1.TabStop   = false;
			//
			// CompanyCombo
			//
			this.CompanyCombo.DisplayMember = "LibTitre";
			this.CompanyCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.CompanyCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CompanyCombo.FormattingEnabled = true;
			this.CompanyCombo.ItemHeight = 14;
			this.CompanyCombo.Location = new System.Drawing.Point(141, 111);
			this.CompanyCombo.Name = "comboBoxEx1";
			this.CompanyCombo.Size = new System.Drawing.Size(185, 20);
			this.CompanyCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.CompanyCombo.TabIndex = 4;

			//
			// mercatorLabelX1
			//
			this.mercatorLabelX1.BackgroundStyle.Class = "";
			this.mercatorLabelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.mercatorLabelX1.Location = new System.Drawing.Point(12, 108);
			this.mercatorLabelX1.Name = "mercatorLabelX1";
			this.mercatorLabelX1.Size = new System.Drawing.Size(109, 23);
			this.mercatorLabelX1.TabIndex = 3;
			this.mercatorLabelX1.Text = "Fonction2";
			this.mercatorLabelX1.Text0 = "";
			this.mercatorLabelX1.TextAlignment = StringAlignment.Far;
			this.mercatorLabelX1.TextE = StringPool.GetString(1182193);
			this.mercatorLabelX1.TextN = StringPool.GetString(1182220);
			//--------------------
			// mercatorLabelX2
			//--------------------
			this.mercatorLabelX2.BackgroundStyle.Class = "";
			this.mercatorLabelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.mercatorLabelX2.Location = new System.Drawing.Point(12, 67);
			this.mercatorLabelX2.Name = "mercatorLabelX2";
			this.mercatorLabelX2.Size = new System.Drawing.Size(109, 23);
			this.mercatorLabelX2.TabIndex = 1;
			this.mercatorLabelX2.Text = "STR_PNom";
			this.mercatorLabelX2.Text0 = "";
			this.mercatorLabelX2.TextAlignment = StringAlignment.Far;
			this.mercatorLabelX2.TextE = StringPool.GetString(1181646);
			this.mercatorLabelX2.TextN = StringPool.GetString(1181669);
			//
			// PeriodCombo
			//
			this.PeriodCombo.DisplayMember = "LibTitre";
			this.PeriodCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.PeriodCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.PeriodCombo.FormattingEnabled = true;
			this.PeriodCombo.ItemHeight = 14;
			this.PeriodCombo.Location = new System.Drawing.Point(141, 70);
			this.PeriodCombo.Name = "comboBoxEx2";
			this.PeriodCombo.Size = new System.Drawing.Size(185, 20);
			this.PeriodCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.PeriodCombo.TabIndex = 2;
			//
			// ItemCombo
			//
			this.ItemCombo.DisplayMember = "LibTitre";
			this.ItemCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.ItemCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.ItemCombo.FormattingEnabled = true;
			this.ItemCombo.ItemHeight = 14;
			this.ItemCombo.Location = new System.Drawing.Point(141, 137);
			this.ItemCombo.Name = "comboBoxEx4";
			this.ItemCombo.Size = new System.Drawing.Size(185, 20);
			this.ItemCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.ItemCombo.TabIndex = 6;
			//
			// mercatorLabelX3
			//
			this.mercatorLabelX3.BackgroundStyle.Class = "";
			this.mercatorLabelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.mercatorLabelX3.Location = new System.Drawing.Point(12, 134);
			this.mercatorLabelX3.Name = "mercatorLabelX3";
			this.mercatorLabelX3.Size = new System.Drawing.Size(109, 23);
			this.mercatorLabelX3.TabIndex = 5;
			this.mercatorLabelX3.Text = "Personne2";
			this.mercatorLabelX3.Text0 = "";
			this.mercatorLabelX3.TextAlignment = StringAlignment.Far;
			this.mercatorLabelX3.TextE = StringPool.GetString(1182325);
			this.mercatorLabelX3.TextN = StringPool.GetString(1182354);
			//
			// AllItemsCombo
			//
			this.AllItemsCombo.DisplayMember = "LibTitre";
			this.AllItemsCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.AllItemsCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.AllItemsCombo.FormattingEnabled = true;
			this.AllItemsCombo.ItemHeight = 14;
			this.AllItemsCombo.Location = new System.Drawing.Point(141, 203);
			this.AllItemsCombo.Name = "comboBoxEx5";
			this.AllItemsCombo.Size = new System.Drawing.Size(185, 20);
			this.AllItemsCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.AllItemsCombo.TabIndex = 10;
			//
			// mercatorLabelX4
			//
			this.mercatorLabelX4.BackgroundStyle.Class = "";
			this.mercatorLabelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.mercatorLabelX4.Location = new System.Drawing.Point(12, 200);
			this.mercatorLabelX4.Name = "mercatorLabelX4";
			this.mercatorLabelX4.Size = new System.Drawing.Size(109, 23);
			this.mercatorLabelX4.TabIndex = 9;
			this.mercatorLabelX4.Text = "STR_FinalisePar";
			this.mercatorLabelX4.Text0 = "";
			this.mercatorLabelX4.TextAlignment = StringAlignment.Far;
			this.mercatorLabelX4.TextE = StringPool.GetString(1182451);
			this.mercatorLabelX4.TextN = StringPool.GetString(1182480);
			//
			// CompareCombo
			//
			this.CompareCombo.DisplayMember = "LibTitre";
			this.CompareCombo.DrawMode = DrawMode.OwnerDrawFixed;
			this.CompareCombo.DropDownStyle = ComboBoxStyle.DropDownList;
			this.CompareCombo.FormattingEnabled = true;
			this.CompareCombo.ItemHeight = 14;
			this.CompareCombo.Location = new System.Drawing.Point(141, 177);
			this.CompareCombo.Name = "comboBoxEx3";
			this.CompareCombo.Size = new System.Drawing.Size(185, 20);
			this.CompareCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.CompareCombo.TabIndex = 8;
			//
			// mercatorLabelX5
			//
			this.mercatorLabelX5.BackgroundStyle.Class = "";
			this.mercatorLabelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.mercatorLabelX5.Location = new System.Drawing.Point(12, 174);
			this.mercatorLabelX5.Name = "mercatorLabelX5";
			this.mercatorLabelX5.Size = new System.Drawing.Size(109, 23);
			this.mercatorLabelX5.TabIndex = 7;
			this.mercatorLabelX5.Text = "STR_PType";
			this.mercatorLabelX5.Text0 = "";
			this.mercatorLabelX5.TextAlignment = StringAlignment.Far;
			this.mercatorLabelX5.TextE = StringPool.GetString(1182587);
			this.mercatorLabelX5.TextN = StringPool.GetString(1182614);

			// --------------
			// ComboPickerDialog
			// --------------
			this.AcceptButton = this.OkButton;
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = AutoScaleMode.Font;
			base.CancelButton = this.CancelButton;
			this.ClientSize = new Size(351, 287);

			this.Controls.Add(this.AllItemsCombo);
			this.Controls.Add(this.mercatorLabelX4);
			this.Controls.Add(this.CompareCombo);
			this.Controls.Add(this.mercatorLabelX5);
			this.Controls.Add(this.ItemCombo);
			this.Controls.Add(this.mercatorLabelX3);
			this.Controls.Add(this.PeriodCombo);
			this.Controls.Add(this.mercatorLabelX2);
			this.Controls.Add(this.CompanyCombo);
			this.Controls.Add(this.mercatorLabelX1);


			this.Controls.Add(this.CancelButton);
			this.Controls.Add(this.OkButton);
			this.Controls.Add(this.panelEx1);
			this.Controls.Add(this.pictureBox1);

			this.FormBorderStyle = FormBorderStyle.FixedDialog;
			this.MaximizeBox     = false;
			this.MinimizeBox     = false;
			this.Name            = "ComboPickerDialog";
			this.StartPosition   = FormStartPosition.CenterScreen;

			this.DoubleBuffered  = true;

			this.Load += new EventHandler(ComboPickerDialog_Load);
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.ResumeLayout(false);
		}
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// Hides Form.CancelButton, so InitializeComponent assigns base.CancelButton explicitly to
		/// keep Escape working.
		/// </summary>
		public new      DevComponents.DotNetBar.ButtonX CancelButton;
		public          DevComponents.DotNetBar.ButtonX OkButton;
		private         DevComponents.DotNetBar.PanelEx panelEx1;
		private         System.Windows.Forms.PictureBox pictureBox1;
		internal        DevComponents.DotNetBar.Controls.ComboBoxEx CompanyCombo;
		private         RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX1;
		private         RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX2;
		internal        DevComponents.DotNetBar.Controls.ComboBoxEx PeriodCombo;
		internal        DevComponents.DotNetBar.Controls.ComboBoxEx ItemCombo;
		private         RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX3;
		internal        DevComponents.DotNetBar.Controls.ComboBoxEx AllItemsCombo;
		private         RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX4;
		internal        DevComponents.DotNetBar.Controls.ComboBoxEx CompareCombo;
		private         RennoRio._BaseClasses.TorlevikLabelX mercatorLabelX5;
	}
}
