namespace RennoRio.Forms.Param
{
	partial class ParamRisForm
	{
		private System.ComponentModel.IContainer components = null;

		private RennoRio.BoutonsPro.BleuPro bleuPro1;
		private RennoRio.BoutonsPro.ButtonXPro buttonAccept;
		private RennoRio.BoutonsPro.ButtonXPro buttonCancel;
		private RennoRio._BaseClasses.TabControlClassic tabControl1;
		private System.Windows.Forms.TabPage tabPage1;
		private RennoRio._BaseClasses.TorlevikLabelX labelX7;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox10;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox4;
		private RennoRio._BaseClasses.TorlevikLabelX labelX6;
		private RennoRio._BaseClasses.TorlevikLabelX labelX5;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox9;
		private RennoRio._BaseClasses.TorlevikLabelX labelX4;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox8;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox7;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox6;
		private RennoRio._BaseClasses.TorlevikLabelX labelX3;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox3;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox2;
		private RennoRio._BaseClasses.TorlevikLabelX labelX2;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox1;
		private RennoRio._BaseClasses.TorlevikLabelX labelX1;
		private System.Windows.Forms.TabPage tabPage2;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox15;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox14;
		private RennoRio._BaseClasses.TorlevikLabelX labelX10;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox13;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox12;
		private RennoRio._BaseClasses.TorlevikLabelX labelX9;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox11;
		private RennoRio._BaseClasses.TorlevikLabelX labelX8;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox16;
		private RennoRio._BaseClasses.TorlevikLabelX labelX12;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox5;
		private RennoRio._BaseClasses.TorlevikLabelX labelX11;
		private RennoRio._BaseClasses.BindableDoubleInput bindableDoubleInput1;
		private RennoRio._BaseClasses.TorlevikLabelX labelX15;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox18;
		private RennoRio._BaseClasses.TorlevikLabelX labelX14;
		private RennoRio._BaseClasses.BindableTextBox bindableTextBox17;
		private RennoRio._BaseClasses.TorlevikLabelX labelX13;
		private RennoRio._BaseClasses.BindableCheckBox bindableCheckBox1;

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

		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamRisForm));
			this.bleuPro1 = new RennoRio.BoutonsPro.BleuPro();
			this.buttonAccept = new RennoRio.BoutonsPro.ButtonXPro();
			this.buttonCancel = new RennoRio.BoutonsPro.ButtonXPro();
			this.tabControl1 = new RennoRio._BaseClasses.TabControlClassic();
			this.tabPage1 = new System.Windows.Forms.TabPage();
			this.bindableCheckBox1 = new RennoRio._BaseClasses.BindableCheckBox();
			this.bindableTextBox16 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX12 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox5 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX11 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox15 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox14 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX10 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox13 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox12 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX9 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox11 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX8 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.labelX7 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox10 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox4 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX6 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.labelX5 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox9 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX4 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox8 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox7 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox6 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX3 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox3 = new RennoRio._BaseClasses.BindableTextBox();
			this.bindableTextBox2 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX2 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox1 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX1 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.tabPage2 = new System.Windows.Forms.TabPage();
			this.bindableDoubleInput1 = new RennoRio._BaseClasses.BindableDoubleInput();
			this.labelX15 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox18 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX14 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bindableTextBox17 = new RennoRio._BaseClasses.BindableTextBox();
			this.labelX13 = new RennoRio._BaseClasses.TorlevikLabelX();
			this.bleuPro1.SuspendLayout();
			this.tabControl1.SuspendLayout();
			this.tabPage1.SuspendLayout();
			this.tabPage2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.bindableDoubleInput1)).BeginInit();
			this.SuspendLayout();
			// 
			// bleuPro1
			// 
			this.bleuPro1.Controls.Add(this.buttonAccept);
			this.bleuPro1.Controls.Add(this.buttonCancel);
			this.bleuPro1.Dock = System.Windows.Forms.DockStyle.Bottom;
			this.bleuPro1.Location = new System.Drawing.Point(0, 501);
			this.bleuPro1.MaximumSize = new System.Drawing.Size(0, 0);
			this.bleuPro1.MinimumSize = new System.Drawing.Size(0, 0);
			this.bleuPro1.Name = Dialogs2.StringPool.GetString(352758);
			this.bleuPro1.PrefUserName = null;
			this.bleuPro1.Size = new System.Drawing.Size(471, 58);
			this.bleuPro1.TabIndex = 1;
			// 
			// buttonAccept
			// 
			this.buttonAccept.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonAccept.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonAccept.Image = Dialogs2.Resources2.saveclose32;
			this.buttonAccept.Location = new System.Drawing.Point(297, 6);
			this.buttonAccept.Name = Dialogs2.StringPool.GetString(675186);
			this.buttonAccept.Size = new System.Drawing.Size(120, 48);
			this.buttonAccept.SubItemsExpandWidth = 16;
			this.buttonAccept.TabIndex = 3;
			this.buttonAccept.Text = Dialogs2.StringPool.GetString(352808);
			this.buttonAccept.TextE = Dialogs2.StringPool.GetString(352831);
			this.buttonAccept.TextN = Dialogs2.StringPool.GetString(352840);
			this.buttonAccept.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.OnAcceptClick);
			// 
			// buttonCancel
			// 
			this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
			this.buttonCancel.Font = new System.Drawing.Font(Dialogs2.StringPool.GetString(21598), 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.buttonCancel.Image = Dialogs2.Resources2.cancelclose32;
			this.buttonCancel.Location = new System.Drawing.Point(165, 6);
			this.buttonCancel.Name = Dialogs2.StringPool.GetString(352855);
			this.buttonCancel.Size = new System.Drawing.Size(120, 48);
			this.buttonCancel.SubItemsExpandWidth = 16;
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = Dialogs2.StringPool.GetString(8831);
			this.buttonCancel.TextE = Dialogs2.StringPool.GetString(22144);
			this.buttonCancel.TextN = Dialogs2.StringPool.GetString(352888);
			this.buttonCancel.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.OnCancelClick);
			// 
			// tabControl1
			// 
			this.tabControl1.Controls.Add(this.tabPage1);
			this.tabControl1.Controls.Add(this.tabPage2);
			this.tabControl1.Dock = System.Windows.Forms.DockStyle.Fill;
			this.tabControl1.Location = new System.Drawing.Point(0, 0);
			this.tabControl1.Name = Dialogs2.StringPool.GetString(713842);
			this.tabControl1.SelectedIndex = 0;
			this.tabControl1.Size = new System.Drawing.Size(471, 501);
			this.tabControl1.TabIndex = 0;
			// 
			// tabPage1
			// 
			this.tabPage1.BackColor = System.Drawing.Color.White;
			this.tabPage1.Controls.Add(this.bindableCheckBox1);
			this.tabPage1.Controls.Add(this.bindableTextBox16);
			this.tabPage1.Controls.Add(this.labelX12);
			this.tabPage1.Controls.Add(this.bindableTextBox5);
			this.tabPage1.Controls.Add(this.labelX11);
			this.tabPage1.Controls.Add(this.bindableTextBox15);
			this.tabPage1.Controls.Add(this.bindableTextBox14);
			this.tabPage1.Controls.Add(this.labelX10);
			this.tabPage1.Controls.Add(this.bindableTextBox13);
			this.tabPage1.Controls.Add(this.bindableTextBox12);
			this.tabPage1.Controls.Add(this.labelX9);
			this.tabPage1.Controls.Add(this.bindableTextBox11);
			this.tabPage1.Controls.Add(this.labelX8);
			this.tabPage1.Controls.Add(this.labelX7);
			this.tabPage1.Controls.Add(this.bindableTextBox10);
			this.tabPage1.Controls.Add(this.bindableTextBox4);
			this.tabPage1.Controls.Add(this.labelX6);
			this.tabPage1.Controls.Add(this.labelX5);
			this.tabPage1.Controls.Add(this.bindableTextBox9);
			this.tabPage1.Controls.Add(this.labelX4);
			this.tabPage1.Controls.Add(this.bindableTextBox8);
			this.tabPage1.Controls.Add(this.bindableTextBox7);
			this.tabPage1.Controls.Add(this.bindableTextBox6);
			this.tabPage1.Controls.Add(this.labelX3);
			this.tabPage1.Controls.Add(this.bindableTextBox3);
			this.tabPage1.Controls.Add(this.bindableTextBox2);
			this.tabPage1.Controls.Add(this.labelX2);
			this.tabPage1.Controls.Add(this.bindableTextBox1);
			this.tabPage1.Controls.Add(this.labelX1);
			this.tabPage1.Location = new System.Drawing.Point(4, 22);
			this.tabPage1.Name = Dialogs2.StringPool.GetString(876744);
			this.tabPage1.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage1.Size = new System.Drawing.Size(463, 475);
			this.tabPage1.TabIndex = 0;
			this.tabPage1.Text = "Information générals";
			// 
			// bindableCheckBox1
			// 
			this.bindableCheckBox1.BackgroundStyle.Class = "";
			this.bindableCheckBox1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableCheckBox1.Location = new System.Drawing.Point(117, 444);
			this.bindableCheckBox1.Name = Dialogs2.StringPool.GetString(725132);
			this.bindableCheckBox1.Size = new System.Drawing.Size(100, 23);
			this.bindableCheckBox1.Source = Dialogs2.StringPool.GetString(1360836);
			this.bindableCheckBox1.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
			this.bindableCheckBox1.TabIndex = 28;
			this.bindableCheckBox1.Text = Dialogs2.StringPool.GetString(1532949);
			this.bindableCheckBox1.TextE = Dialogs2.StringPool.GetString(1532972);
			this.bindableCheckBox1.TextN = Dialogs2.StringPool.GetString(1532993);
			// 
			// bindableTextBox16
			// 
			this.bindableTextBox16.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox16.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox16.Location = new System.Drawing.Point(117, 411);
			this.bindableTextBox16.Name = Dialogs2.StringPool.GetString(965969);
			this.bindableTextBox16.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox16.Source = Dialogs2.StringPool.GetString(1363853);
			this.bindableTextBox16.TabIndex = 27;
			// 
			// labelX12
			// 
			this.labelX12.BackgroundStyle.Class = "";
			this.labelX12.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX12.Location = new System.Drawing.Point(6, 408);
			this.labelX12.Name = Dialogs2.StringPool.GetString(963083);
			this.labelX12.Size = new System.Drawing.Size(102, 23);
			this.labelX12.TabIndex = 26;
			this.labelX12.Text = Dialogs2.StringPool.GetString(1533016);
			this.labelX12.Text0 = "";
			this.labelX12.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX12.TextE = Dialogs2.StringPool.GetString(1533047);
			this.labelX12.TextN = Dialogs2.StringPool.GetString(1533078);
			// 
			// bindableTextBox5
			// 
			this.bindableTextBox5.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox5.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox5.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.bindableTextBox5.Location = new System.Drawing.Point(117, 358);
			this.bindableTextBox5.Name = Dialogs2.StringPool.GetString(1533109);
			this.bindableTextBox5.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox5.Source = Dialogs2.StringPool.GetString(1360787);
			this.bindableTextBox5.TabIndex = 25;
			// 
			// labelX11
			// 
			this.labelX11.BackgroundStyle.Class = "";
			this.labelX11.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX11.Location = new System.Drawing.Point(6, 355);
			this.labelX11.Name = Dialogs2.StringPool.GetString(963212);
			this.labelX11.Size = new System.Drawing.Size(102, 23);
			this.labelX11.TabIndex = 24;
			this.labelX11.Text = Dialogs2.StringPool.GetString(1533132);
			this.labelX11.Text0 = "";
			this.labelX11.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX11.TextE = Dialogs2.StringPool.GetString(1499042);
			this.labelX11.TextN = Dialogs2.StringPool.GetString(1533147);
			// 
			// bindableTextBox15
			// 
			this.bindableTextBox15.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox15.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox15.Location = new System.Drawing.Point(207, 332);
			this.bindableTextBox15.Name = Dialogs2.StringPool.GetString(885246);
			this.bindableTextBox15.Size = new System.Drawing.Size(227, 20);
			this.bindableTextBox15.Source = Dialogs2.StringPool.GetString(1533170);
			this.bindableTextBox15.TabIndex = 23;
			// 
			// bindableTextBox14
			// 
			this.bindableTextBox14.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox14.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox14.Location = new System.Drawing.Point(117, 332);
			this.bindableTextBox14.Name = Dialogs2.StringPool.GetString(966499);
			this.bindableTextBox14.Size = new System.Drawing.Size(84, 20);
			this.bindableTextBox14.Source = Dialogs2.StringPool.GetString(1360804);
			this.bindableTextBox14.TabIndex = 22;
			// 
			// labelX10
			// 
			this.labelX10.BackgroundStyle.Class = "";
			this.labelX10.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX10.Location = new System.Drawing.Point(6, 329);
			this.labelX10.Name = Dialogs2.StringPool.GetString(704538);
			this.labelX10.Size = new System.Drawing.Size(102, 23);
			this.labelX10.TabIndex = 21;
			this.labelX10.Text = Dialogs2.StringPool.GetString(1499204);
			this.labelX10.Text0 = "";
			this.labelX10.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX10.TextE = Dialogs2.StringPool.GetString(1499221);
			this.labelX10.TextN = Dialogs2.StringPool.GetString(1499236);
			// 
			// bindableTextBox13
			// 
			this.bindableTextBox13.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox13.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox13.Location = new System.Drawing.Point(117, 306);
			this.bindableTextBox13.Name = Dialogs2.StringPool.GetString(966059);
			this.bindableTextBox13.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox13.Source = Dialogs2.StringPool.GetString(1533191);
			this.bindableTextBox13.TabIndex = 20;
			// 
			// bindableTextBox12
			// 
			this.bindableTextBox12.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox12.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox12.Location = new System.Drawing.Point(117, 280);
			this.bindableTextBox12.Name = Dialogs2.StringPool.GetString(966147);
			this.bindableTextBox12.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox12.Source = Dialogs2.StringPool.GetString(1533208);
			this.bindableTextBox12.TabIndex = 19;
			// 
			// labelX9
			// 
			this.labelX9.BackgroundStyle.Class = "";
			this.labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX9.Location = new System.Drawing.Point(6, 277);
			this.labelX9.Name = Dialogs2.StringPool.GetString(885489);
			this.labelX9.Size = new System.Drawing.Size(102, 23);
			this.labelX9.TabIndex = 18;
			this.labelX9.Text = Dialogs2.StringPool.GetString(1499282);
			this.labelX9.Text0 = "";
			this.labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX9.TextE = Dialogs2.StringPool.GetString(1499303);
			this.labelX9.TextN = Dialogs2.StringPool.GetString(1499324);
			// 
			// bindableTextBox11
			// 
			this.bindableTextBox11.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox11.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox11.Location = new System.Drawing.Point(117, 254);
			this.bindableTextBox11.Name = Dialogs2.StringPool.GetString(965789);
			this.bindableTextBox11.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox11.Source = Dialogs2.StringPool.GetString(1533225);
			this.bindableTextBox11.TabIndex = 17;
			// 
			// labelX8
			// 
			this.labelX8.BackgroundStyle.Class = "";
			this.labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX8.Location = new System.Drawing.Point(6, 251);
			this.labelX8.Name = Dialogs2.StringPool.GetString(1092149);
			this.labelX8.Size = new System.Drawing.Size(102, 23);
			this.labelX8.TabIndex = 16;
			this.labelX8.Text = Dialogs2.StringPool.GetString(1533242);
			this.labelX8.Text0 = "";
			this.labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX8.TextE = Dialogs2.StringPool.GetString(1533279);
			this.labelX8.TextN = Dialogs2.StringPool.GetString(1533314);
			// 
			// labelX7
			// 
			this.labelX7.BackgroundStyle.Class = "";
			this.labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX7.Location = new System.Drawing.Point(6, 211);
			this.labelX7.Name = Dialogs2.StringPool.GetString(704718);
			this.labelX7.Size = new System.Drawing.Size(102, 23);
			this.labelX7.TabIndex = 14;
			this.labelX7.Text = Dialogs2.StringPool.GetString(1533349);
			this.labelX7.Text0 = "";
			this.labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX7.TextE = Dialogs2.StringPool.GetString(1533382);
			this.labelX7.TextN = Dialogs2.StringPool.GetString(1533415);
			// 
			// bindableTextBox10
			// 
			this.bindableTextBox10.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox10.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox10.Location = new System.Drawing.Point(117, 214);
			this.bindableTextBox10.Name = Dialogs2.StringPool.GetString(966235);
			this.bindableTextBox10.Size = new System.Drawing.Size(53, 20);
			this.bindableTextBox10.Source = Dialogs2.StringPool.GetString(1360819);
			this.bindableTextBox10.TabIndex = 15;
			// 
			// bindableTextBox4
			// 
			this.bindableTextBox4.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox4.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox4.CharacterCasing = System.Windows.Forms.CharacterCasing.Upper;
			this.bindableTextBox4.Location = new System.Drawing.Point(117, 188);
			this.bindableTextBox4.Name = Dialogs2.StringPool.GetString(1498940);
			this.bindableTextBox4.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox4.Source = Dialogs2.StringPool.GetString(1360772);
			this.bindableTextBox4.TabIndex = 13;
			// 
			// labelX6
			// 
			this.labelX6.BackgroundStyle.Class = "";
			this.labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX6.Location = new System.Drawing.Point(6, 185);
			this.labelX6.Name = Dialogs2.StringPool.GetString(1499005);
			this.labelX6.Size = new System.Drawing.Size(102, 23);
			this.labelX6.TabIndex = 12;
			this.labelX6.Text = Dialogs2.StringPool.GetString(1533132);
			this.labelX6.Text0 = "";
			this.labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX6.TextE = Dialogs2.StringPool.GetString(1499042);
			this.labelX6.TextN = Dialogs2.StringPool.GetString(1533147);
			// 
			// labelX5
			// 
			this.labelX5.BackgroundStyle.Class = "";
			this.labelX5.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX5.Location = new System.Drawing.Point(6, 149);
			this.labelX5.Name = Dialogs2.StringPool.GetString(12517);
			this.labelX5.Size = new System.Drawing.Size(102, 23);
			this.labelX5.TabIndex = 10;
			this.labelX5.Text = Dialogs2.StringPool.GetString(1499082);
			this.labelX5.Text0 = "";
			this.labelX5.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX5.TextE = Dialogs2.StringPool.GetString(1499097);
			this.labelX5.TextN = Dialogs2.StringPool.GetString(1499082);
			// 
			// bindableTextBox9
			// 
			this.bindableTextBox9.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox9.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox9.Location = new System.Drawing.Point(117, 152);
			this.bindableTextBox9.Name = Dialogs2.StringPool.GetString(966323);
			this.bindableTextBox9.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox9.Source = Dialogs2.StringPool.GetString(1533452);
			this.bindableTextBox9.TabIndex = 11;
			// 
			// labelX4
			// 
			this.labelX4.BackgroundStyle.Class = "";
			this.labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX4.Location = new System.Drawing.Point(6, 123);
			this.labelX4.Name = Dialogs2.StringPool.GetString(12353);
			this.labelX4.Size = new System.Drawing.Size(102, 23);
			this.labelX4.TabIndex = 8;
			this.labelX4.Text = Dialogs2.StringPool.GetString(1499122);
			this.labelX4.Text0 = "";
			this.labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX4.TextE = Dialogs2.StringPool.GetString(1499137);
			this.labelX4.TextN = Dialogs2.StringPool.GetString(1499154);
			// 
			// bindableTextBox8
			// 
			this.bindableTextBox8.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox8.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox8.Location = new System.Drawing.Point(117, 126);
			this.bindableTextBox8.Name = Dialogs2.StringPool.GetString(966411);
			this.bindableTextBox8.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox8.Source = Dialogs2.StringPool.GetString(1533467);
			this.bindableTextBox8.TabIndex = 9;
			// 
			// bindableTextBox7
			// 
			this.bindableTextBox7.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox7.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox7.Location = new System.Drawing.Point(207, 90);
			this.bindableTextBox7.Name = Dialogs2.StringPool.GetString(1499169);
			this.bindableTextBox7.Size = new System.Drawing.Size(227, 20);
			this.bindableTextBox7.Source = Dialogs2.StringPool.GetString(1533482);
			this.bindableTextBox7.TabIndex = 7;
			// 
			// bindableTextBox6
			// 
			this.bindableTextBox6.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox6.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox6.Location = new System.Drawing.Point(117, 90);
			this.bindableTextBox6.Name = Dialogs2.StringPool.GetString(1435268);
			this.bindableTextBox6.Size = new System.Drawing.Size(84, 20);
			this.bindableTextBox6.Source = Dialogs2.StringPool.GetString(1533501);
			this.bindableTextBox6.TabIndex = 6;
			// 
			// labelX3
			// 
			this.labelX3.BackgroundStyle.Class = "";
			this.labelX3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX3.Location = new System.Drawing.Point(6, 87);
			this.labelX3.Name = Dialogs2.StringPool.GetString(9387);
			this.labelX3.Size = new System.Drawing.Size(102, 23);
			this.labelX3.TabIndex = 5;
			this.labelX3.Text = Dialogs2.StringPool.GetString(1499204);
			this.labelX3.Text0 = "";
			this.labelX3.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX3.TextE = Dialogs2.StringPool.GetString(1499221);
			this.labelX3.TextN = Dialogs2.StringPool.GetString(1499236);
			// 
			// bindableTextBox3
			// 
			this.bindableTextBox3.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox3.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox3.Location = new System.Drawing.Point(117, 64);
			this.bindableTextBox3.Name = Dialogs2.StringPool.GetString(1055014);
			this.bindableTextBox3.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox3.Source = Dialogs2.StringPool.GetString(1533514);
			this.bindableTextBox3.TabIndex = 4;
			// 
			// bindableTextBox2
			// 
			this.bindableTextBox2.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox2.Location = new System.Drawing.Point(117, 38);
			this.bindableTextBox2.Name = Dialogs2.StringPool.GetString(1499251);
			this.bindableTextBox2.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox2.Source = Dialogs2.StringPool.GetString(1533529);
			this.bindableTextBox2.TabIndex = 3;
			// 
			// labelX2
			// 
			this.labelX2.BackgroundStyle.Class = "";
			this.labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX2.Location = new System.Drawing.Point(6, 35);
			this.labelX2.Name = Dialogs2.StringPool.GetString(9022);
			this.labelX2.Size = new System.Drawing.Size(102, 23);
			this.labelX2.TabIndex = 2;
			this.labelX2.Text = Dialogs2.StringPool.GetString(1499282);
			this.labelX2.Text0 = "";
			this.labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX2.TextE = Dialogs2.StringPool.GetString(1499303);
			this.labelX2.TextN = Dialogs2.StringPool.GetString(1499324);
			// 
			// bindableTextBox1
			// 
			this.bindableTextBox1.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox1.Location = new System.Drawing.Point(117, 12);
			this.bindableTextBox1.Name = Dialogs2.StringPool.GetString(1055124);
			this.bindableTextBox1.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox1.Source = Dialogs2.StringPool.GetString(1533544);
			this.bindableTextBox1.TabIndex = 1;
			// 
			// labelX1
			// 
			this.labelX1.BackgroundStyle.Class = "";
			this.labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX1.Location = new System.Drawing.Point(6, 9);
			this.labelX1.Name = Dialogs2.StringPool.GetString(8926);
			this.labelX1.Size = new System.Drawing.Size(102, 23);
			this.labelX1.TabIndex = 0;
			this.labelX1.Text = Dialogs2.StringPool.GetString(1499341);
			this.labelX1.Text0 = "";
			this.labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX1.TextE = Dialogs2.StringPool.GetString(1499354);
			this.labelX1.TextN = Dialogs2.StringPool.GetString(1499369);
			// 
			// tabPage2
			// 
			this.tabPage2.Controls.Add(this.bindableDoubleInput1);
			this.tabPage2.Controls.Add(this.labelX15);
			this.tabPage2.Controls.Add(this.bindableTextBox18);
			this.tabPage2.Controls.Add(this.labelX14);
			this.tabPage2.Controls.Add(this.bindableTextBox17);
			this.tabPage2.Controls.Add(this.labelX13);
			this.tabPage2.Location = new System.Drawing.Point(4, 22);
			this.tabPage2.Name = Dialogs2.StringPool.GetString(877462);
			this.tabPage2.Padding = new System.Windows.Forms.Padding(3);
			this.tabPage2.Size = new System.Drawing.Size(463, 475);
			this.tabPage2.TabIndex = 1;
			this.tabPage2.Text = "in Deutch";
			this.tabPage2.UseVisualStyleBackColor = true;
			// 
			// bindableDoubleInput1
			// 
			this.bindableDoubleInput1.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableDoubleInput1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableDoubleInput1.DisplayFormat = Dialogs2.StringPool.GetString(1533559);
			this.bindableDoubleInput1.Location = new System.Drawing.Point(117, 64);
			this.bindableDoubleInput1.Name = Dialogs2.StringPool.GetString(1531134);
			this.bindableDoubleInput1.Size = new System.Drawing.Size(80, 20);
			this.bindableDoubleInput1.Source = Dialogs2.StringPool.GetString(1366234);
			this.bindableDoubleInput1.TabIndex = 5;
			this.bindableDoubleInput1.Text = Dialogs2.StringPool.GetString(1533582);
			this.bindableDoubleInput1.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
			// 
			// labelX15
			// 
			this.labelX15.BackgroundStyle.Class = "";
			this.labelX15.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX15.Location = new System.Drawing.Point(6, 61);
			this.labelX15.Name = Dialogs2.StringPool.GetString(1333797);
			this.labelX15.Size = new System.Drawing.Size(102, 23);
			this.labelX15.TabIndex = 4;
			this.labelX15.Text = Dialogs2.StringPool.GetString(1533595);
			this.labelX15.Text0 = "";
			this.labelX15.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX15.TextE = Dialogs2.StringPool.GetString(1533624);
			this.labelX15.TextN = Dialogs2.StringPool.GetString(1533655);
			// 
			// bindableTextBox18
			// 
			this.bindableTextBox18.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox18.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox18.Location = new System.Drawing.Point(117, 38);
			this.bindableTextBox18.Name = Dialogs2.StringPool.GetString(1498701);
			this.bindableTextBox18.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox18.Source = Dialogs2.StringPool.GetString(1366179);
			this.bindableTextBox18.TabIndex = 3;
			// 
			// labelX14
			// 
			this.labelX14.BackgroundStyle.Class = "";
			this.labelX14.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX14.Location = new System.Drawing.Point(6, 35);
			this.labelX14.Name = Dialogs2.StringPool.GetString(8868);
			this.labelX14.Size = new System.Drawing.Size(102, 23);
			this.labelX14.TabIndex = 2;
			this.labelX14.Text = Dialogs2.StringPool.GetString(1533688);
			this.labelX14.Text0 = "";
			this.labelX14.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX14.TextE = Dialogs2.StringPool.GetString(1533721);
			this.labelX14.TextN = Dialogs2.StringPool.GetString(1533756);
			// 
			// bindableTextBox17
			// 
			this.bindableTextBox17.Border.Class = Dialogs2.StringPool.GetString(9106);
			this.bindableTextBox17.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.bindableTextBox17.Location = new System.Drawing.Point(117, 12);
			this.bindableTextBox17.Name = Dialogs2.StringPool.GetString(1498632);
			this.bindableTextBox17.Size = new System.Drawing.Size(317, 20);
			this.bindableTextBox17.Source = Dialogs2.StringPool.GetString(1366133);
			this.bindableTextBox17.TabIndex = 1;
			// 
			// labelX13
			// 
			this.labelX13.BackgroundStyle.Class = "";
			this.labelX13.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
			this.labelX13.Location = new System.Drawing.Point(6, 9);
			this.labelX13.Name = Dialogs2.StringPool.GetString(1334038);
			this.labelX13.Size = new System.Drawing.Size(102, 23);
			this.labelX13.TabIndex = 0;
			this.labelX13.Text = Dialogs2.StringPool.GetString(1533787);
			this.labelX13.Text0 = "";
			this.labelX13.TextAlignment = System.Drawing.StringAlignment.Far;
			this.labelX13.TextE = Dialogs2.StringPool.GetString(1533820);
			this.labelX13.TextN = Dialogs2.StringPool.GetString(1533847);
			// 
			// ParamRisForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(471, 559);
			this.Controls.Add(this.tabControl1);
			this.Controls.Add(this.bleuPro1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject(Dialogs2.StringPool.GetString(9451))));
			this.Name = Dialogs2.StringPool.GetString(767045);
			this.Text = "Parameter de la DES";
			this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
			this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.OnFormClosed);
			this.Load += new System.EventHandler(this.OnFormLoad);
			this.Resize += new System.EventHandler(this.OnResize);
			this.bleuPro1.ResumeLayout(false);
			this.tabControl1.ResumeLayout(false);
			this.tabPage1.ResumeLayout(false);
			this.tabPage2.ResumeLayout(false);
			((System.ComponentModel.ISupportInitialize)(this.bindableDoubleInput1)).EndInit();
			this.ResumeLayout(false);
		}
	}
}
