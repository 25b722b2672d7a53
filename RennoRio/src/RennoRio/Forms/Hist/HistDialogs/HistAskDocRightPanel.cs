/*
 * Builds a scrollable filter panel for document history: a date range, five lookup combos, an
 * external reference box, and one old-reference label with a new-reference text box per document
 * line. The constructor runs InitializeComponent, adds blank "no filter" rows to the caller's
 * lookup tables and binds the combos, then loads the line table either from XML in a seventh table
 * or through the tunnel. Each line row in documentTable keeps its own entry box, which the caller
 * reads back along with the public input fields.
 */
namespace RennoRio.Forms.Hist.HistDialogs
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using RennoRio._BaseClasses;
    using Dialogs2;

    /// <summary>
    /// Instances are created in code with a DataSet, so the class is kept out of the designer
    /// toolbox.
    /// </summary>
    [ToolboxItem(false)]
    public class HistAskDocRightPanel : UserControl
    {
        internal bool initialized;
        private HistFormTypes _type;
        /// <summary>
        /// Stays null unless the XML or tunnel path yields a table. Once set, it gains a
        /// NEW_REF_WIDGET column that holds the TextBoxX for each row.
        /// </summary>
        internal DataTable documentTable;
        private IContainer components;
        /// <summary>
        /// dateTimeInput3 is the start date (x=138) and dateTimeInput4 the end date (x=253).
        /// InitializeComponent sets both to 2099-12-31 before InitDateInputs runs.
        /// </summary>
        public MercatorDateTimeInput dateTimeInput4;
        public MercatorDateTimeInput dateTimeInput3;
        private LabelX labelX4;
        private LabelX labelX6;
        private LabelX labelX7;
        private LabelX labelX9;
        private LabelX labelX2;
        private LabelX labelX1;
        public ComboBoxExReadOnly comboBoxDev;
        public ComboBoxExReadOnly comboBoxDepot;
        public ComboBoxExReadOnly comboBoxRep;
        public ComboBoxExReadOnly comboBoxCondit;
        public ComboBoxExReadOnly comboBoxUser;
        private MercatorLine mercatorGroupBox1;
        public DevComponents.DotNetBar.Controls.TextBoxX textBoxRef;
        private LabelX labelX8;
        /// <summary>
        /// Its Control1 and Control2 are the two date inputs, and it sits between them at x=232.
        /// </summary>
        private TransferValue transferValue1;

        /// <summary>
        /// The constructor expects ds to hold lookup tables at indexes 1 to 5. Tables 1, 2, 3 and 5
        /// need CODE and LIB columns, and table 4 needs LIB and MODE. A seventh table, if present,
        /// carries the stored line references.
        /// </summary>
        public HistAskDocRightPanel(HistFormTypes type, DataSet ds)
        {
            // Stored before InitializeComponent because the tunnel branch below reads it to choose
            // the line table.
            _type = type;
            // Must run first: every control used below is created here, and the label texts it
            // sets are placeholders replaced just after.
            InitializeComponent();
            // The three arguments are the English, French and German texts, chosen by
            // Globals.Langue.
            labelX4.Text = _Divers.Iif_langue(Globals.Langue, "Period from:", "Date de:", "Periode von:");
            labelX6.Text = _Divers.Iif_langue(Globals.Langue, "to:", "à:", "bis:");
            labelX7.Text = _Divers.Iif_langue(Globals.Langue, "Device:", "Dispositif:", "Gerät:");
            labelX9.Text = _Divers.Iif_langue(Globals.Langue, "Sell to:", "Vendu à:", "Verkauft an:");
            labelX2.Text = _Divers.Iif_langue(Globals.Langue, "Sales Representative:", "Représentant comm.:", "Geschaftvertreter:");
            labelX1.Text = _Divers.Iif_langue(Globals.Langue, "Sales Manager:", "Gérant vente:", "Verkaufsleiter:");
            labelX8.Text = _Divers.Iif_langue(Globals.Langue, "External reference:", "Référence externe:", "Externe Referenz:");
            // Runs after the designer values, so anything it sets on the two date inputs overrides
            // them.
            _Divers.InitDateInputs(dateTimeInput3, dateTimeInput4, true);

            DataRow nr;

            // Each lookup table gets a blank row so the combo can start on "no filter". Setting
            // SelectedValue to "" selects that row. The row is added to the caller's DataSet, so
            // building the panel twice on the same set adds a second blank row.
            AddEmptyRow(ds.Tables[1]);
            comboBoxDev.DisplayMember = "LIB";
            comboBoxDev.ValueMember = "CODE";
            comboBoxDev.DataSource = ds.Tables[1];
            comboBoxDev.SelectedValue = "";

            AddEmptyRow(ds.Tables[2]);
            comboBoxDepot.DisplayMember = "LIB";
            comboBoxDepot.ValueMember = "CODE";
            comboBoxDepot.DataSource = ds.Tables[2];
            comboBoxDepot.SelectedValue = "";

            AddEmptyRow(ds.Tables[3]);
            comboBoxRep.DisplayMember = "LIB";
            comboBoxRep.ValueMember = "CODE";
            comboBoxRep.DataSource = ds.Tables[3];
            comboBoxRep.SelectedValue = "";

            // Table 4 is keyed by MODE rather than CODE, so its blank row uses 0 as the "no
            // filter" value instead of "".
            nr = ds.Tables[4].NewRow(); nr["LIB"] = ""; nr["MODE"] = 0; ds.Tables[4].Rows.Add(nr);
            comboBoxCondit.DisplayMember = "LIB";
            comboBoxCondit.ValueMember = "MODE";
            comboBoxCondit.DataSource = ds.Tables[4];
            comboBoxCondit.SelectedValue = 0;

            AddEmptyRow(ds.Tables[5]);
            comboBoxUser.DisplayMember = "LIB";
            comboBoxUser.ValueMember = "CODE";
            comboBoxUser.DataSource = ds.Tables[5];
            comboBoxUser.SelectedValue = "";

            ((Control)dateTimeInput3).Tag = new ControlStateSerializer(dateTimeInput3);
            ((Control)dateTimeInput4).Tag = new ControlStateSerializer(dateTimeInput4);
            ((Control)comboBoxDev).Tag = new ControlStateSerializer(comboBoxDev);
            ((Control)comboBoxDepot).Tag = new ControlStateSerializer(comboBoxDepot);
            ((Control)comboBoxRep).Tag = new ControlStateSerializer(comboBoxRep);
            ((Control)comboBoxCondit).Tag = new ControlStateSerializer(comboBoxCondit);
            ((Control)comboBoxUser).Tag = new ControlStateSerializer(comboBoxUser);
            ((Control)textBoxRef).Tag = new ControlStateSerializer(textBoxRef);


            // With a seventh table, the line references come from the LIN_PIV XML in its first
            // row. Without one, they are fetched through the tunnel.
            if (ds.Tables.Count >= 7)
            {
                // If the seventh table is empty or LIN_PIV is blank, documentTable stays null and
                // the tunnel is not tried as a fallback.
                if (ds.Tables[6].Rows.Count > 0)
                {
                    if (ds.Tables[6].Rows[0]["LIN_PIV"].ToString().TrimEnd() != "")
                    {
                        DataSet dsLines = MercatorApi.Api.DataSetFromXmlString(ds.Tables[6].Rows[0]["LIN_PIV"].ToString());
                        if (dsLines != null)
                        {
                            // The XML is accepted only when it holds exactly one table whose name
                            // starts with HIST_DETAIL_ENTETE. Otherwise documentTable stays null
                            // and no per-line boxes are built.
                            if ((dsLines.Tables.Count == 1) && (dsLines.Tables[0].TableName.StartsWith("HIST_DETAIL_ENTETE")) )
                            {
                                documentTable = dsLines.Tables[0];
                            }
                        }
                    }
                }
            }
            else
            {
                // With fewer than seven tables and no tunnel instance, documentTable stays null
                // and only the fixed filters are shown.
                if( Globals.TunnelInstance != null)
                {
                    // Type 0 reads order lines (FORDERL) and any other type reads invoice lines
                    // (INVOICEL). The result must be read from APP_IN before the next command
                    // drops the work table.
                    Globals.TunnelInstance.DoCmd(string.Format("{{TABLE=*HIST_DETAIL_ENTETE|{0}}}", _type == HistFormTypes.V ? "FORDERL" : "INVOICEL"), true);
                    documentTable = Globals.TunnelInstance.DataTableFromXml("TABLE=APP_IN");
                    Globals.TunnelInstance.DoCmd("{SQL=DROP TABLE HIST_DETAIL_ENTETE}", true);
                    if (documentTable != null)
                    {
                        // Trailing spaces are trimmed only on this tunnel path. The XML path keeps
                        // values as parsed.
                        MercatorApi.Api.TrimEndDataTable(documentTable);
                    }
                }
            }

            if (documentTable != null)
            {
                // This column stores each row's entry box, so the new reference for a line can be
                // read back from the same row that holds its old reference.
                DataColumn xTextBox = documentTable.Columns.Add("NEW_REF_WIDGET", typeof(DevComponents.DotNetBar.Controls.TextBoxX));
                // posY starts at 1, which puts the first line one 32-pixel step below the external
                // reference row. For example, the labels land at 223 + 32 = 255, then 287.
                int posY = 1;
                // Row n places its label at y = 223 + 32n and its box at y = 226 + 32n. For two
                // rows, the boxes sit at 258 and 290, with tab indexes 16 and 18.
                foreach (DataRow dtLine in documentTable.Rows)
                {
                    LabelX xlbl = new LabelX();
                    xlbl.BackgroundStyle.Class = "";
                    xlbl.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                    xlbl.Location = new System.Drawing.Point(13, labelX8.Top + posY * 32);
                    xlbl.Name = "LabelX" + posY.ToString();
                    xlbl.Size = new System.Drawing.Size( 106, 23 );
                    // Labels take odd tab indexes (15, 17, ...) and boxes take even ones (16, 18,
                    // ...), so tabbing alternates along each row after textBoxRef (14).
                    xlbl.TabIndex = labelX8.TabIndex + posY * 2;
                    xlbl.Text = dtLine["OLD_REFERENCE"].ToString();
                    xlbl.TextAlignment = System.Drawing.StringAlignment.Far;
                    DevComponents.DotNetBar.Controls.TextBoxX xTxt = new DevComponents.DotNetBar.Controls.TextBoxX();
                    xTxt.Border.Class = "TextBoxBorder";
                    xTxt.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                    xTxt.Location = new System.Drawing.Point(138, textBoxRef.Top + posY * 32);
                    xTxt.Name = "TextBoxX" + posY.ToString();
                    xTxt.Size = new System.Drawing.Size(205, 20);
                    xTxt.TabIndex = textBoxRef.TabIndex + posY * 2;
                    // The Tag gets a state serializer, matching the fixed inputs above.
                    xTxt.Tag = new ControlStateSerializer(xTxt);
                    // Storing the box in its own row keeps the old reference (OLD_REFERENCE) and
                    // the new-reference input paired, even after the controls are added to the
                    // panel.
                    dtLine["NEW_REF_WIDGET"] = xTxt;
                    // AutoScroll is set in InitializeComponent, so lines past the 607-pixel height
                    // can be reached by scrolling.
                    Controls.AddRange(new System.Windows.Forms.Control[] {
                        xlbl,
                        xTxt});
                    posY++;
                }
                // A blank label one step below the last line enlarges the auto-scroll area, so the
                // last box is not flush with the bottom edge.
                LabelX xlbl2 = new LabelX();
                xlbl2.BackgroundStyle.Class = "";
                xlbl2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                xlbl2.Location = new System.Drawing.Point(13, labelX8.Top + posY * 32);
                xlbl2.Name = "LabelX" + posY.ToString();
                xlbl2.Size = new System.Drawing.Size( 106, 23 );
                // Continues the same numbering, so after n lines this filler label takes tab index
                // 13 + 2(n + 1).
                xlbl2.TabIndex = labelX8.TabIndex + posY * 2;
                xlbl2.Text = "";
                Controls.Add(xlbl2);
            }
        }

        /// <summary>
        /// The table must have CODE and LIB columns. The empty strings serve as the "no selection"
        /// value.
        /// </summary>
        private void AddEmptyRow(DataTable table)
        {
            // The row is appended last, so the blank entry appears at the end of the combo list
            // unless the table's default view is sorted.
            DataRow nr = table.NewRow();
            nr["CODE"] = "";
            nr["LIB"] = "";
            table.Rows.Add(nr);
        }

        /// <summary>
        /// Child controls, including the per-line labels and boxes added in the constructor, are
        /// disposed through base.Dispose with the Controls collection.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Fixed labels are spaced 34 pixels apart from y=21 to y=223, with tab indexes 0 to 14
        /// that the per-line controls continue. The combos' DisplayMember of "Text" set here is
        /// replaced by "LIB" in the constructor. The vertical line is anchored top and bottom, so
        /// it stretches with the panel's height.
        /// </summary>
        private void InitializeComponent()
        {
            labelX4 = new LabelX();
            labelX6 = new LabelX();
            labelX7 = new LabelX();
            labelX9 = new LabelX();
            labelX2 = new LabelX();
            labelX1 = new LabelX();
            mercatorGroupBox1 = new MercatorLine();
            comboBoxUser = new ComboBoxExReadOnly();
            comboBoxCondit = new ComboBoxExReadOnly();
            comboBoxRep = new ComboBoxExReadOnly();
            comboBoxDepot = new ComboBoxExReadOnly();
            comboBoxDev = new ComboBoxExReadOnly();
            dateTimeInput4 = new MercatorDateTimeInput();
            dateTimeInput3 = new MercatorDateTimeInput();
            textBoxRef = new DevComponents.DotNetBar.Controls.TextBoxX();
            labelX8 = new LabelX();
            transferValue1 = new TransferValue();
            ((ISupportInitialize)dateTimeInput4).BeginInit();
            ((ISupportInitialize)dateTimeInput3).BeginInit();
            SuspendLayout();

            labelX4.BackgroundStyle.Class = "";
            labelX4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX4.Location = new System.Drawing.Point(29, 21);
            labelX4.Name = "labelX4";
            labelX4.Size = new System.Drawing.Size(90, 23);
            labelX4.TabIndex = 0;
            labelX4.Text = "labelX1";
            labelX4.TextAlignment = System.Drawing.StringAlignment.Far;
            labelX6.BackgroundStyle.Class = "";
            labelX6.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX6.Location = new System.Drawing.Point(13, 55);
            labelX6.Name = "labelX6";
            labelX6.Size = new System.Drawing.Size(106, 23);
            labelX6.TabIndex = 3;
            labelX6.Text = "labelX3";
            labelX6.TextAlignment = System.Drawing.StringAlignment.Far;
            labelX7.BackgroundStyle.Class = "";
            labelX7.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX7.Location = new System.Drawing.Point(13, 89);
            labelX7.Name = "labelX7";
            labelX7.Size = new System.Drawing.Size(106, 23);
            labelX7.TabIndex = 5;
            labelX7.Text = "labelX4";
            labelX7.TextAlignment = System.Drawing.StringAlignment.Far;
            labelX9.BackgroundStyle.Class = "";
            labelX9.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX9.Location = new System.Drawing.Point(13, 123);
            labelX9.Name = "labelX9";
            labelX9.Size = new System.Drawing.Size(106, 23);
            labelX9.TabIndex = 7;
            labelX9.Text = "labelX9";
            labelX9.TextAlignment = System.Drawing.StringAlignment.Far;
            labelX2.BackgroundStyle.Class = "";
            labelX2.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX2.Location = new System.Drawing.Point(13, 157);
            labelX2.Name = "labelX2";
            labelX2.Size = new System.Drawing.Size(106, 23);
            labelX2.TabIndex = 9;
            labelX2.Text = "labelX2";
            labelX2.TextAlignment = System.Drawing.StringAlignment.Far;
            labelX1.BackgroundStyle.Class = "";
            labelX1.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX1.Location = new System.Drawing.Point(13, 191);
            labelX1.Name = "labelX1";
            labelX1.Size = new System.Drawing.Size(106, 23);
            labelX1.TabIndex = 11;
            labelX1.Text = "labelX1";
            labelX1.TextAlignment = System.Drawing.StringAlignment.Far;
            mercatorGroupBox1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left));
            mercatorGroupBox1.BackColor = System.Drawing.SystemColors.Control;
            mercatorGroupBox1.LineColor = System.Drawing.Color.Gray;
            mercatorGroupBox1.Location = new System.Drawing.Point(13, 21);
            mercatorGroupBox1.Name = "mercatorGroupBox1";
            mercatorGroupBox1.Orientation = LineOrientation.Vert;
            mercatorGroupBox1.Size = new System.Drawing.Size(10, 545);
            mercatorGroupBox1.TabIndex = 0;
            mercatorGroupBox1.TabStop = false;
            mercatorGroupBox1.Text = "mercatorGroupBox1";
            comboBoxUser.DisplayMember = "Text";
            comboBoxUser.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxUser.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxUser.FormattingEnabled = true;
            comboBoxUser.ItemHeight = 14;
            comboBoxUser.Location = new System.Drawing.Point(138, 194);
            comboBoxUser.Name = "comboBoxUser";
            comboBoxUser.Size = new System.Drawing.Size(205, 20);
            comboBoxUser.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            comboBoxUser.TabIndex = 12;
            comboBoxCondit.DisplayMember = "Text";
            comboBoxCondit.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxCondit.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxCondit.FormattingEnabled = true;
            comboBoxCondit.ItemHeight = 14;
            comboBoxCondit.Location = new System.Drawing.Point(138, 160);
            comboBoxCondit.Name = "comboBoxCondit";
            comboBoxCondit.Size = new System.Drawing.Size(205, 20);
            comboBoxCondit.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            comboBoxCondit.TabIndex = 10;
            comboBoxRep.DisplayMember = "Text";
            comboBoxRep.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxRep.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxRep.FormattingEnabled = true;
            comboBoxRep.ItemHeight = 14;
            comboBoxRep.Location = new System.Drawing.Point(138, 126);
            comboBoxRep.Name = "comboBoxRep";
            comboBoxRep.Size = new System.Drawing.Size(205, 20);
            comboBoxRep.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            comboBoxRep.TabIndex = 8;
            comboBoxDepot.DisplayMember = "Text";
            comboBoxDepot.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxDepot.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDepot.FormattingEnabled = true;
            comboBoxDepot.ItemHeight = 14;
            comboBoxDepot.Location = new System.Drawing.Point(138, 92);
            comboBoxDepot.Name = "comboBoxDepot";
            comboBoxDepot.Size = new System.Drawing.Size(205, 20);
            comboBoxDepot.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            comboBoxDepot.TabIndex = 6;
            comboBoxDev.DisplayMember = "Text";
            comboBoxDev.DrawMode = DrawMode.OwnerDrawFixed;
            comboBoxDev.DropDownStyle = ComboBoxStyle.DropDownList;
            comboBoxDev.FormattingEnabled = true;
            comboBoxDev.ItemHeight = 14;
            comboBoxDev.Location = new System.Drawing.Point(138, 58);
            comboBoxDev.Name = "comboBoxDev";
            comboBoxDev.Size = new System.Drawing.Size(90, 20);
            comboBoxDev.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            comboBoxDev.TabIndex = 4;

            dateTimeInput4.AutoAdvance = true;
            dateTimeInput4.BackgroundStyle.Class = "DateTimeInputBackground";
            dateTimeInput4.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput4.ButtonDropDown.Visible = true;
            dateTimeInput4.CustomFormat = "dd/MM/yyyy";
            dateTimeInput4.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            dateTimeInput4.IsPopupCalendarOpen = false;
            dateTimeInput4.Location = new System.Drawing.Point(253, 24);
            dateTimeInput4.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            dateTimeInput4.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            dateTimeInput4.MonthCalendar.BackgroundStyle.Class = "";
            dateTimeInput4.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.Class = "";
            dateTimeInput4.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput4.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            dateTimeInput4.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            dateTimeInput4.MonthCalendar.MarkedDates = new DateTime[0];
            dateTimeInput4.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            dateTimeInput4.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            dateTimeInput4.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            dateTimeInput4.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            dateTimeInput4.MonthCalendar.NavigationBackgroundStyle.Class = "";
            dateTimeInput4.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput4.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            dateTimeInput4.Name = "dateTimeInput4";
            dateTimeInput4.Size = new System.Drawing.Size(90, 20);
            dateTimeInput4.TabIndex = 2;
            dateTimeInput4.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            dateTimeInput3.AutoAdvance = true;
            dateTimeInput3.BackgroundStyle.Class = "DateTimeInputBackground";
            dateTimeInput3.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput3.ButtonDropDown.Visible = true;
            dateTimeInput3.CustomFormat = "dd/MM/yyyy";
            dateTimeInput3.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            dateTimeInput3.IsPopupCalendarOpen = false;
            dateTimeInput3.Location = new System.Drawing.Point(138, 24);
            dateTimeInput3.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            dateTimeInput3.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            dateTimeInput3.MonthCalendar.BackgroundStyle.Class = "";
            dateTimeInput3.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.Class = "";
            dateTimeInput3.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput3.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            dateTimeInput3.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            dateTimeInput3.MonthCalendar.MarkedDates = new DateTime[0];
            dateTimeInput3.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            dateTimeInput3.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground2;
            dateTimeInput3.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            dateTimeInput3.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemPressedBackground;
            dateTimeInput3.MonthCalendar.NavigationBackgroundStyle.Class = "";
            dateTimeInput3.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            dateTimeInput3.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            dateTimeInput3.Name = "dateTimeInput3";
            dateTimeInput3.Size = new System.Drawing.Size(90, 20);
            dateTimeInput3.TabIndex = 1;
            dateTimeInput3.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // textBoxRef
            textBoxRef.Border.Class = "TextBoxBorder";
            textBoxRef.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            textBoxRef.Location = new System.Drawing.Point(138, 226);
            textBoxRef.Name = "textBoxRef";
            textBoxRef.Size = new System.Drawing.Size(205, 20);
            textBoxRef.TabIndex = 14;
            // labelX8
            labelX8.BackgroundStyle.Class = "";
            labelX8.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            labelX8.Location = new System.Drawing.Point(29, 223);
            labelX8.Name = "labelX8";
            labelX8.Size = new System.Drawing.Size(90, 23);
            labelX8.TabIndex = 13;
            labelX8.Text = "labelX8";
            labelX8.TextAlignment = System.Drawing.StringAlignment.Far;
            transferValue1.BackColor = System.Drawing.SystemColors.Control;
            transferValue1.Control1 = dateTimeInput3;
            transferValue1.Control2 = dateTimeInput4;
            transferValue1.Location = new System.Drawing.Point(232, 26);
            transferValue1.Name = "transferValue1";
            transferValue1.Size = new System.Drawing.Size(15, 16);
            transferValue1.TabIndex = 26;
            transferValue1.TabStop = false;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            AutoScroll = true;
            Controls.Add(transferValue1);
            Controls.Add(textBoxRef);
            Controls.Add(labelX8);
            Controls.Add(mercatorGroupBox1);
            Controls.Add(comboBoxUser);
            Controls.Add(comboBoxCondit);
            Controls.Add(comboBoxRep);
            Controls.Add(comboBoxDepot);
            Controls.Add(comboBoxDev);
            Controls.Add(labelX1);
            Controls.Add(labelX2);
            Controls.Add(labelX9);
            Controls.Add(labelX7);
            Controls.Add(labelX6);
            Controls.Add(dateTimeInput4);
            Controls.Add(dateTimeInput3);
            Controls.Add(labelX4);
            Name = "HistAskDocRightPanel";
            Size = new System.Drawing.Size(378, 607);
            ((ISupportInitialize)dateTimeInput4).EndInit();
            ((ISupportInitialize)dateTimeInput3).EndInit();
            ResumeLayout(false);
        }
    }
}
