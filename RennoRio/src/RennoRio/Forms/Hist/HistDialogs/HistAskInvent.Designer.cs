using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Data;
using DevComponents.DotNetBar;
using DevComponents.Editors;
using RennoRio;
using RennoRio._BaseClasses;
using LabelX = RennoRio._BaseClasses.LabelX;
using MercatorApi;
using MercatorController;
using RennoRio.ICustomizers;
using Dialogs2;


namespace RennoRio.Forms.Hist.HistDialogs
{
	public class HistAskInvent : BaseForm2007
	{
		#region Private / Static
		private object Customizer = null;
		private bool IsCentral = false;
		#endregion

		#region Contrôles
		private IContainer components = null;
		private PanelEx panelEx1;
		private PictureBox pictureBoxIcon;
		private LabelX labelXType;
		private LabelX labelXSelDoc;
		private LabelX labelXSelDate;
		private ListDates listDates1;
		public ButtonX ButtonCancel;
		public ButtonX ButtonOk;
		public MercatorDateTimeInput dateTimeInput2;
		public MercatorDateTimeInput dateTimeInput1;
		private ColumnHeader columnHeader1;
		public ComboBoxExReadOnly comboBoxDepot;
		private LabelX labelDep;
		public TorlevikListViewEx listViewType;
		public Integer64InputReadOnlyPro integerInputDocMin;
		public Integer64InputReadOnlyPro integerInputDocMax;
		private TransferValue transferValueDates;
		private TransferValue transferValueDocs;
		#endregion

		#region Internal
		internal string filterText = "";  // Filtre
		#endregion

		#region Méthodes
		public HistAskInvent(object customizer)
		{
			Customizer = customizer;
		
			//
			// Requis pour la prise en charge du Concepteur Windows Forms
			InitializeComponent();
			
			// Icone
			pictureBoxIcon.Image = _Divers.GetSystemImageQuestion();
			_Divers.ChangeForeColor(panelEx1);

			// Texte du panneau
			panelEx1.Text = _Divers.Iif_langue(Globals.Langue, "Etat des stocks centralisés", "Centralized stock details", "Detalles de los stocks centralizados");
			listViewType.UseCompatibleStateImageBehavior = false;

			// Types
			for (int i = 0; i < 2; i++)
			{
				GreyableListViewItem monItemType = new GreyableListViewItem(xFunctions.xLibTypeDoc("TY_H_DOCTYPE", i, Globals.Langue));
				monItemType.Enabled = !Convert.ToBoolean(Globals.CurrentUser["PS_HISTLASTLIST" + i.ToString()]);
				listViewType.Items.Add(monItemType);
			}

			// Bouton
			ButtonCancel.Text = Api.Iif_langue(Globals.Langue, 1);

			// Libelle
			labelXType.Text = _Divers.Iif_langue(Globals.Langue, "Type :", "Type :", "Type :");
			labelXSelDoc.Text = _Divers.Iif_langue(Globals.Langue, "Du Doc :", "From Doc :", "From Doc :");
			labelDep.Text = _Divers.Iif_langue(Globals.Langue, "Dépot/agence", "Depot/Branch office", "Deposit/branch");
			labelXSelDoc.Text = _Divers.Iif_langue(Globals.Langue, "Du doc :", "Du doc :", "Du doc :");
			labelXSelDate.Text = _Divers.Iif_langue(Globals.Langue, "A la date du :", "At the date of :", "A la date du :");


			_Divers.InitDateInputs(dateTimeInput1, dateTimeInput2);

			// Liste des dépots
			string TxtFiltre = "SELECT * FROM T_DEPOT WHERE PR_DEPOT = 0 " + (Globals.CurrentUser["PU_CODE"].ToString() != "" ? " AND DE_NO = '" + Globals.CurrentUser["PU_CODE"].ToString().Replace("'", "''") + "'" : "") + " ORDER BY DE_NAME ";
			DataSet Ds = Api.Zselect(Globals.RepData, TxtFiltre);
			if (Ds == null || Ds.Tables.Count < 2)
			{
				ButtonOk.Enabled = false;
				listViewType.Enabled = false;
			}
			else
			{
				Api.TrimEndDataTable(Ds.Tables[0]);

				// Ajout dépot vide
				DataRow currentRow = Ds.Tables[0].NewRow();
				currentRow["DE_NO"] = "";
				currentRow["DE_NAME"] = _Divers.Iif_langue(Globals.Langue, "Tous les dépots", "All", "Todos los depositos");
				Ds.Tables[0].Rows.Add(currentRow);
				comboBoxDepot.DisplayMember = "DE_NAME";
				comboBoxDepot.ValueMember = "DE_NO";
				comboBoxDepot.DataSource = Ds.Tables[0];
				comboBoxDepot.SelectedValue = "";

				IsCentral = Convert.ToBoolean(Ds.Tables[1].Rows[0]["SI_CENTRAL"]);
			}

			listViewType.Tag = new ControlStateSerializer(listViewType);
			comboBoxDepot.Tag = new ControlStateSerializer(comboBoxDepot);
			integerInputDocMin.Tag = new ControlStateSerializer(integerInputDocMin);
			integerInputDocMax.Tag = new ControlStateSerializer(integerInputDocMax);
			dateTimeInput1.Tag = new ControlStateSerializer(dateTimeInput1);
			dateTimeInput2.Tag = new ControlStateSerializer(dateTimeInput2);

			int i2 = 0;
			if (Convert.ToBoolean(Globals.CurrentUser["PS_HISTLASTBIENS"])) // Bien livré
				i2 = 1;

			listViewType.Items[i2].Selected = true;
			listViewType.ButtonOkToDisable = ButtonOk;
		}

		private void HistAskInvent_Load(object sender, EventArgs e)
		{
			AdjustHeightForVfp();

			if (Customizer != null)
				if (Customizer is IDialogLoadCustomizer)
				{
					IDialogLoadCustomizer ç = (IDialogLoadCustomizer)Customizer;
					ç.DialogLoadCustomize(this);
				}
		}
	
		private void ButtonOk_Click(object sender, EventArgs e)
		{
			// Récupération du type
			string TypeDoc;
			if(listViewType.SelectedIndices.Count != 0)
			{
				int Indice = listViewType.SelectedIndices[0];
				TypeDoc = Indice.ToString();
			}
			else 
				// Sinon
				TypeDoc = "A";
			
			// Construction du filtre de base
			filterText = " DOCUMENTS.DO_CODE ";
			if (IsCentral)
				filterText += " IN ";
			else
				filterText += " = ";

			filterText += string.Format("(SELECT TY_CODE FROM T_TYPEDOC WHERE TY_INVENTORY > 0 AND TY_NATURE = {0} AND TY_MODEDOC = {1} AND TY_ACTIF <> 0", xFunctions.xLibTypeDoc("TY_H_DOCTYPE", 1, Globals.Langue), xFunctions.xLibTypeDoc("TY_H_DOCTYPE", 0, Globals.Langue)) + " AND TY_TYPE = " + TypeDoc + ")";
			if (integerInputDocMin.Value > 0)
				filterText = filterText + " AND DO_CODE >= " + integerInputDocMin.Value.ToString();
			if (integerInputDocMax.Value < 9999999999)
				filterText = filterText + " AND DO_CODE <= " + integerInputDocMax.Value.ToString();

			if (dateTimeInput1.Value > new DateTime(1900, 1, 1))
				filterText += string.Format(" AND DO_DATE >= '{0}'", Api.DateTimeSqlString(dateTimeInput1.Value));
			if (dateTimeInput2.Value < new DateTime(2999, 12, 31))
				filterText += string.Format(" AND DO_DATE <= '{0}'", Api.DateTimeSqlString(dateTimeInput2.Value));

			if (comboBoxDepot.SelectedValue.ToString() != "")
				filterText += string.Format(" AND DE_NO = '{0}'", comboBoxDepot.SelectedValue.ToString().Replace("'", "''"));
			filterText += " ";
		}
	
		private void HistAskInvent_FormClosed(object sender, FormClosedEventArgs e)
		{
			if (Customizer != null)
				if (Customizer is IDialogClosedCustomizer)
				{
					IDialogClosedCustomizer ç = (IDialogClosedCustomizer)Customizer;
					ç.DialogClosedCustomize(this);
				}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}
		#endregion

		#region Code généré par le Concepteur Windows Form
		private void InitializeComponent()
		{
			panelEx1 = new PanelEx();
			pictureBoxIcon = new PictureBox();
			ButtonCancel = new ButtonX();
			ButtonOk = new ButtonX();
			labelXType = new LabelX();
			labelXSelDoc = new LabelX();
			labelXSelDate = new LabelX();
			dateTimeInput2 = new MercatorDateTimeInput();
			dateTimeInput1 = new MercatorDateTimeInput();
			listDates1 = new ListDates();
			listViewType = new TorlevikListViewEx();
			columnHeader1 = new ColumnHeader();
			comboBoxDepot = new ComboBoxExReadOnly();
			labelDep = new LabelX();
			integerInputDocMin = new Integer64InputReadOnlyPro();
			integerInputDocMax = new Integer64InputReadOnlyPro();
			transferValueDates = new TransferValue();
			transferValueDocs = new TransferValue();
			((ISupportInitialize)pictureBoxIcon).BeginInit();
			((ISupportInitialize)dateTimeInput2).BeginInit();
			((ISupportInitialize)dateTimeInput1).BeginInit();
			((ISupportInitialize)integerInputDocMin).BeginInit();
			((ISupportInitialize)integerInputDocMax).BeginInit();
			SuspendLayout();
			// 
			// panelEx1
			// 
			panelEx1.AntiAlias = false;
			panelEx1.CanvasColor = SystemColors.Control;
			panelEx1.Location = new Point(55, 19);
			panelEx1.Name = "panelEx1";
			panelEx1.Size = new Size(258, 36);
			panelEx1.Style.Border = eBorderType.SingleLine;
			panelEx1.Style.BorderWidth = 0;
			panelEx1.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
			panelEx1.Style.GradientAngle = 90;
			panelEx1.Style.LineAlignment = StringAlignment.Near;
			panelEx1.Style.WordWrap = true;
			panelEx1.TabIndex = 0;
			// 
			// pictureBoxIcon
			// 
			pictureBoxIcon.BackColor = Color.Transparent;
			pictureBoxIcon.Location = new Point(12, 12);
			pictureBoxIcon.Name = "pictureBoxIcon";
			pictureBoxIcon.Size = new Size(32, 32);
			pictureBoxIcon.TabIndex = 5;
			pictureBoxIcon.TabStop = false;
			// 
			// ButtonCancel
			// 
			ButtonCancel.AccessibleRole = AccessibleRole.PushButton;
			ButtonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			ButtonCancel.ColorTable = eButtonColor.OrangeWithBackground;
			ButtonCancel.DialogResult = DialogResult.Cancel;
			ButtonCancel.Location = new Point(211, 492);
			ButtonCancel.Name = "ButtonCancel";
			ButtonCancel.Size = new Size(77, 24);
			ButtonCancel.TabIndex = 15;
			ButtonCancel.Text = StringPool.GetString(8831);
			// 
			// ButtonOk
			// 
			ButtonOk.AccessibleRole = AccessibleRole.PushButton;
			ButtonOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
			ButtonOk.ColorTable = eButtonColor.OrangeWithBackground;
			ButtonOk.DialogResult = DialogResult.OK;
			ButtonOk.Location = new Point(128, 492);
			ButtonOk.Name = "ButtonOk";
			ButtonOk.Size = new Size(77, 24);
			ButtonOk.TabIndex = 14;
			ButtonOk.Text = StringPool.GetString(8863);
			ButtonOk.Click += new EventHandler(ButtonOk_Click);
			// 
			// labelXType
			// 
			labelXType.BackgroundStyle.Class = "";
			labelXType.BackgroundStyle.CornerType = eCornerType.Square;
			labelXType.Location = new Point(10, 70);
			labelXType.Name = "labelXType";
			labelXType.Size = new Size(106, 23);
			labelXType.TabIndex = 1;
			labelXType.Text = StringPool.GetString(937189);
			labelXType.TextAlignment = StringAlignment.Far;
			// 
			// labelXSelDoc
			// 
			labelXSelDoc.BackgroundStyle.Class = "";
			labelXSelDoc.BackgroundStyle.CornerType = eCornerType.Square;
			labelXSelDoc.Location = new Point(26, 191);
			labelXSelDoc.Name = "labelXSelDoc";
			labelXSelDoc.Size = new Size(90, 23);
			labelXSelDoc.TabIndex = 7;
			labelXSelDoc.Text = StringPool.GetString(23818);
			labelXSelDoc.TextAlignment = StringAlignment.Far;
			// 
			// labelXSelDate
			// 
			labelXSelDate.BackgroundStyle.Class = "";
			labelXSelDate.BackgroundStyle.CornerType = eCornerType.Square;
			labelXSelDate.Location = new Point(10, 223);
			labelXSelDate.Name = "labelXSelDate";
			labelXSelDate.Size = new Size(106, 23);
			labelXSelDate.TabIndex = 10;
			labelXSelDate.Text = StringPool.GetString(695644);
			labelXSelDate.TextAlignment = StringAlignment.Far;
			// 
			// dateTimeInput2
			// 
			dateTimeInput2.AutoAdvance = true;
			dateTimeInput2.BackgroundStyle.Class = StringPool.GetString(9244);
			dateTimeInput2.BackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput2.ButtonDropDown.Visible = true;
			dateTimeInput2.CustomFormat = StringPool.GetString(445983);
			dateTimeInput2.Format = eDateTimePickerFormat.Custom;
			dateTimeInput2.IsPopupCalendarOpen = false;
			dateTimeInput2.Location = new Point(252, 226);
			dateTimeInput2.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
			dateTimeInput2.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
			dateTimeInput2.MonthCalendar.BackgroundStyle.Class = "";
			dateTimeInput2.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.Class = "";
			dateTimeInput2.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput2.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
			dateTimeInput2.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			dateTimeInput2.MonthCalendar.MarkedDates = new DateTime[0];
			dateTimeInput2.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
			dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
			dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
			dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.Class = "";
			dateTimeInput2.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput2.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
			dateTimeInput2.Name = "dateTimeInput2";
			dateTimeInput2.Size = new Size(90, 20);
			dateTimeInput2.TabIndex = 12;
			dateTimeInput2.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
			// 
			// dateTimeInput1
			// 
			dateTimeInput1.AutoAdvance = true;
			dateTimeInput1.BackgroundStyle.Class = StringPool.GetString(9244);
			dateTimeInput1.BackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput1.ButtonDropDown.Visible = true;
			dateTimeInput1.CustomFormat = StringPool.GetString(445983);
			dateTimeInput1.Format = eDateTimePickerFormat.Custom;
			dateTimeInput1.IsPopupCalendarOpen = false;
			dateTimeInput1.Location = new Point(135, 226);
			dateTimeInput1.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
			dateTimeInput1.MonthCalendar.BackgroundStyle.BackColor = SystemColors.Window;
			dateTimeInput1.MonthCalendar.BackgroundStyle.Class = "";
			dateTimeInput1.MonthCalendar.BackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = eColorSchemePart.BarBackground2;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = eColorSchemePart.BarBackground;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTop = eStyleBorderType.Solid;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = eColorSchemePart.BarDockedBorder;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.Class = "";
			dateTimeInput1.MonthCalendar.CommandsBackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput1.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
			dateTimeInput1.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
			dateTimeInput1.MonthCalendar.MarkedDates = new DateTime[0];
			dateTimeInput1.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
			dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = eColorSchemePart.PanelBackground2;
			dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
			dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = eColorSchemePart.PanelBackground;
			dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.Class = "";
			dateTimeInput1.MonthCalendar.NavigationBackgroundStyle.CornerType = eCornerType.Square;
			dateTimeInput1.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
			dateTimeInput1.Name = "dateTimeInput1";
			dateTimeInput1.Size = new Size(90, 20);
			dateTimeInput1.TabIndex = 11;
			dateTimeInput1.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
			// 
			// listDates1
			// 
			listDates1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left;
			listDates1.BackColor = Color.Transparent;
			listDates1.Location = new Point(135, 269);
			listDates1.MercatorDateTimeInput1 = dateTimeInput1;
			listDates1.MercatorDateTimeInput2 = dateTimeInput2;
			listDates1.Name = "listDates1";
			listDates1.Size = new Size(193, 201);
			listDates1.TabIndex = 13;
			// 
			// listViewType
			// 
			listViewType.Border.Class = StringPool.GetString(23623);
			listViewType.Border.CornerType = eCornerType.Square;
			listViewType.ButtonOkToDisable = null;
			listViewType.Columns.AddRange(new ColumnHeader[] { columnHeader1 });
			listViewType.FullRowSelect = true;
			listViewType.HeaderStyle = ColumnHeaderStyle.None;
			listViewType.LabelWrap = false;
			listViewType.Location = new Point(135, 70);
			listViewType.MultiSelect = false;
			listViewType.Name = "listViewType";
			listViewType.ShowGroups = false;
			listViewType.Size = new Size(153, 75);
			listViewType.TabIndex = 2;
			listViewType.UseCompatibleStateImageBehavior = false;
			listViewType.View = View.Details;
			// 
			// columnHeader1
			// 
			columnHeader1.Width = 150;
			// 
			// comboBoxDepot
			// 
			comboBoxDepot.DisplayMember = StringPool.GetString(9748);
			comboBoxDepot.DrawMode = DrawMode.OwnerDrawFixed;
			comboBoxDepot.DropDownStyle = ComboBoxStyle.DropDownList;
			comboBoxDepot.FormattingEnabled = true;
			comboBoxDepot.ItemHeight = 14;
			comboBoxDepot.Location = new Point(135, 160);
			comboBoxDepot.Name = "comboBoxDepot";
			comboBoxDepot.Size = new Size(153, 20);
			comboBoxDepot.Style = eDotNetBarStyle.StyleManagerControlled;
			comboBoxDepot.TabIndex = 4;
			// 
			// labelDep
			// 
			labelDep.BackgroundStyle.Class = "";
			labelDep.BackgroundStyle.CornerType = eCornerType.Square;
			labelDep.Location = new Point(10, 160);
			labelDep.Name = "labelDep";
			labelDep.Size = new Size(106, 23);
			labelDep.TabIndex = 3;
			labelDep.Text = StringPool.GetString(876859);
			labelDep.TextAlignment = StringAlignment.Far;
			// 
			// integerInputDocMin
			// 
			integerInputDocMin.Border.Class = StringPool.GetString(9106);
			integerInputDocMin.Border.CornerType = eCornerType.Square;
			integerInputDocMin.Location = new Point(135, 193);
			integerInputDocMin.MaxValue = 9999999999L;
			integerInputDocMin.MinValue = 0L;
			integerInputDocMin.Name = "integerInputDocMin";
			integerInputDocMin.Size = new Size(90, 20);
			integerInputDocMin.TabIndex = 8;
			integerInputDocMin.Text = StringPool.GetString(4747);
			integerInputDocMin.TextAlign = HorizontalAlignment.Right;
			// 
			// integerInputDocMax
			// 
			integerInputDocMax.Border.Class = StringPool.GetString(9106);
			integerInputDocMax.Border.CornerType = eCornerType.Square;
			integerInputDocMax.Location = new Point(255, 194);
			integerInputDocMax.MaxValue = 9999999999L;
			integerInputDocMax.MinValue = 0L;
			integerInputDocMax.Name = "integerInputDocMax";
			integerInputDocMax.Size = new Size(90, 20);
			integerInputDocMax.TabIndex = 9;
			integerInputDocMax.Text = StringPool.GetString(695733);
			integerInputDocMax.TextAlign = HorizontalAlignment.Right;
			integerInputDocMax.Value = 9999999999L;
			// 
			// transferValueDates
			// 
			transferValueDates.BackColor = SystemColors.Control;
			transferValueDates.Control1 = dateTimeInput1;
			transferValueDates.Control2 = dateTimeInput2;
			transferValueDates.Location = new Point(231, 227);
			transferValueDates.Name = "transferValueDates";
			transferValueDates.Size = new Size(15, 16);
			transferValueDates.TabIndex = 27;
			transferValueDates.TabStop = false;
			// 
			// transferValueDocs
			// 
			transferValueDocs.BackColor = SystemColors.Control;
			transferValueDocs.Control1 = integerInputDocMin;
			transferValueDocs.Control2 = integerInputDocMax;
			transferValueDocs.Location = new Point(231, 195);
			transferValueDocs.Name = "transferValueDocs";
			transferValueDocs.Size = new Size(15, 16);
			transferValueDocs.TabIndex = 26;
			transferValueDocs.TabStop = false;
			// 
			// HistAskInvent
			// 
			AcceptButton = ButtonOk;
			AutoScaleDimensions = new SizeF(6F, 13F);
			AutoScaleMode = AutoScaleMode.Font;
			CancelButton = ButtonCancel;
			ClientSize = new Size(411, 535);
			Controls.Add(transferValueDates);
			Controls.Add(transferValueDocs);
			Controls.Add(integerInputDocMax);
			Controls.Add(integerInputDocMin);
			Controls.Add(labelDep);
			Controls.Add(comboBoxDepot);
			Controls.Add(listViewType);
			Controls.Add(dateTimeInput2);
			Controls.Add(dateTimeInput1);
			Controls.Add(listDates1);
			Controls.Add(labelXSelDate);
			Controls.Add(labelXSelDoc);
			Controls.Add(labelXType);
			Controls.Add(ButtonCancel);
			Controls.Add(ButtonOk);
			Controls.Add(panelEx1);
			Controls.Add(pictureBoxIcon);
			DoubleBuffered = true;
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = false;
			MinimizeBox = false;
			Name = "HistAskInvent";
			FormClosed += new FormClosedEventHandler(HistAskInvent_FormClosed);
			Load += new EventHandler(HistAskInvent_Load);
			((ISupportInitialize)pictureBoxIcon).EndInit();
			((ISupportInitialize)dateTimeInput2).EndInit();
			((ISupportInitialize)dateTimeInput1).EndInit();
			((ISupportInitialize)integerInputDocMin).EndInit();
			((ISupportInitialize)integerInputDocMax).EndInit();
			ResumeLayout(false);
		}
		#endregion

	}

}
