/*
 * Shows a modal dialog where the user ticks which entries of a sequence table to post and picks a
 * date range, then writes each tick into the table's POSTED column. The constructor adds a "row"
 * column to the caller's table, builds the controls and presets the range to the current month.
 * The Load handler fills a two-level checkbox tree from rows whose SEQUENC is 1 or 2 and stores
 * each child node in its row. _tree_AfterCheck pushes check states down the tree and sums them up
 * into the parent. OK copies the states into POSTED, and the caller reads the same table back
 * through DtSequenc.
 */
using System;

namespace RennoRio.Forms.Accounting.AccountingDialogs
{

    public class AccountingAskPostIntoAccouting : RennoRio._BaseClasses.BaseForm2007
    {
        /// <summary>
        /// The caller's own table, not a copy: the "row" column and the POSTED values written here
        /// are visible to the caller after the dialog closes.
        /// </summary>
        private System.Data.DataTable _dt_sequenc;
        /// <summary>
        /// Guards against re-entry, because setting CheckState inside _tree_AfterCheck can raise
        /// AfterCheck again; while it is true, nested calls return at once.
        /// </summary>
        private bool _suppressEvent;

        System.ComponentModel.IContainer components;

        public DevComponents.DotNetBar.ButtonX buttonCancel;
        public DevComponents.DotNetBar.ButtonX buttonOk;
        private DevComponents.DotNetBar.PanelEx panelEx3;
        private System.Windows.Forms.PictureBox pictureBox5;
        private DevComponents.AdvTree.AdvTree tree;
        private DevComponents.AdvTree.NodeConnector nodeConnector1;
        private DevComponents.DotNetBar.ElementStyle elementStyle1;
        private DevComponents.AdvTree.ColumnHeader columnHeader3;
        private DevComponents.AdvTree.ColumnHeader columnHeader4;
        private RennoRio._BaseClasses.TransferValue transferValue3;
        internal RennoRio._BaseClasses.MercatorDateTimeInput DateFrom;
        internal RennoRio._BaseClasses.MercatorDateTimeInput DateTo;
        private RennoRio._BaseClasses.ListDates listDates1;
        private DevComponents.DotNetBar.PanelEx panelEx2;

        public AccountingAskPostIntoAccouting(System.Data.DataTable dt_sequenc)
        {
            _dt_sequenc = dt_sequenc;

            // Changes the passed table. Columns.Add throws if a column named "row" already exists,
            // so the same table cannot be given to a second instance.
            System.Data.DataColumn colp = _dt_sequenc.Columns.Add("row", typeof(RennoRio._BaseClasses.DataRowNode));

            InitializeComponent();

            pictureBox5.Image = _Divers.GetSystemImageQuestion();

            _Divers.ChangeForeColor(panelEx2);

            _Divers.ChangeForeColor(panelEx3);

            panelEx2.Text = _Divers.Iif_langue(Globals.Langue,
                "Posting of movements",
                "Bouchement des écritures",
                "Afspraakbeveiliging der verrichtingen");
            panelEx3.Text = _Divers.Iif_langue(Globals.Langue,
                "Choice of files",
                "Choix des fichiers",
                "Keus der scripten");

            // Overwrites the "&Cancel" caption set in InitializeComponent, so it must run after
            // that call.
            buttonCancel.Text = MercatorApi.Api.Iif_langue(Globals.Langue, 1);//flag 1 for cancel

            // Example: on 17 March, DateFrom is 1 March and DateTo is 1 April minus one day, which
            // is 31 March; February and leap years come out right the same way.
            DateFrom.Value = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
            DateTo.Value = DateFrom.Value.AddMonths(1).AddDays(-1);
        }

        public System.Data.DataTable DtSequenc { get { return _dt_sequenc; } }

        public DevComponents.DotNetBar.ButtonX ButtonCancel { get { return buttonCancel; } }

        public DevComponents.DotNetBar.ButtonX ButtonOk { get { return buttonOk; } }

        public DevComponents.AdvTree.AdvTree Tree { get { return tree; } }


        private void _Form_AskPostIntoAccouting_Load(object sender, EventArgs e)
        {
            tree.BeginUpdate();

            tree.AllowDrop = false;

            tree.Columns[0].Text = _Divers.Iif_langue(Globals.Langue, "Account", "Account", "Account");
            tree.Columns[1].Text = _Divers.Iif_langue(Globals.Langue, "Account name", "Intitulé de compte", "Rekening benaming");

            //<SEQUENC>1</SEQUENC><---flag 1 for the files, 2 for the reporting
            for (int sequence = 1; sequence <= 2; sequence++)
            {
                // Rows with any SEQUENC other than 1 or 2 are never shown, so OK cannot mark them
                // as posted.
                System.Data.DataRow[] rows = _dt_sequenc.Select("SEQUENC=" + sequence.ToString());

                if (rows.Length > 0)
                {
                    DevComponents.AdvTree.Node node;

                    // The parent node is labelled as files for sequence 1 and as specialized
                    // reports for sequence 2, and it starts checked like its children.
                    node = new DevComponents.AdvTree.Node(sequence == 1 ? _Divers.Iif_langue(Globals.Langue, "Publishing of files", "Édition de fichiers", "Scripten drukken") : _Divers.Iif_langue(Globals.Langue, "Specialized reports", "États spécialisés", "Verscheidene reekuitdrukken"));
                    node.CheckBoxVisible = true;
                    node.CheckState = System.Windows.Forms.CheckState.Checked;

                    foreach (System.Data.DataRow row in rows)
                    {
                        RennoRio._BaseClasses.DataRowNode node_rows;

                        // Column 0 shows NAMEINTERFACE and column 1 shows MAINTITLE; the node also
                        // keeps the DataRow, which _ButtonOk_Click writes to.
                        node_rows = new RennoRio._BaseClasses.DataRowNode(row["NAMEINTERFACE"].ToString(), row);

                        int ipos = node_rows.Cells.Add(new DevComponents.AdvTree.Cell());

                        node_rows.Cells[1].Text = row["MAINTITLE"].ToString();

                        node_rows.CheckBoxVisible = true;
                        node_rows.CheckState = System.Windows.Forms.CheckState.Checked;

                        // Stores a reference back from the data row to its tree node in the column
                        // added by the constructor.
                        row["row"] = node_rows;

                        int ipos1 = node.Nodes.Add(node_rows);
                    }

                    int ipos2 = tree.Nodes.Add(node);
                }
            }

            tree.ExpandAll();

            // Subscribed only after the tree is filled, so the initial Checked states set above do
            // not trigger propagation.
            tree.AfterCheck += new DevComponents.AdvTree.AdvTreeCellEventHandler(this._tree_AfterCheck);

             tree.EndUpdate();

             // When no row has SEQUENC 1 or 2, OK is disabled and only Cancel can close the
             // dialog.
             if (tree.Nodes.Count == 0)
             {
                 buttonOk.Enabled = false;
             }


             // Only the first cell of the first table is read; if Zselect returns null, listDates1
             // keeps its existing MaxDateGeneral.
             System.Data.DataSet ds = MercatorApi.Api.Zselect(Globals.RepDataValue, "MIN_D9");

             if (ds != null)
             {
                 listDates1.MaxDateGeneral = Convert.ToDateTime(ds.Tables[0].Rows[0][0]);
             }
        }

        private void _tree_AfterCheck(object sender, DevComponents.AdvTree.AdvTreeCellEventArgs e)
        {
            if (_suppressEvent) return;
            _suppressEvent = true;

            // Downward pass: copies the new state to the enabled children of the changed node, and
            // to their children and grandchildren, up to three levels down. Indeterminate is not
            // pushed down.
            if (e.Cell.CheckState != System.Windows.Forms.CheckState.Indeterminate)
            {
                foreach (DevComponents.AdvTree.Node node1 in e.Cell.Parent.Nodes)
                {
                    if (node1.Enabled)
                    {
                        node1.CheckState = e.Cell.CheckState;

                        foreach (DevComponents.AdvTree.Node node2 in node1.Nodes)
                        {
                            if (node2.Enabled)
                            {
                                node2.CheckState = e.Cell.CheckState;

                                foreach (DevComponents.AdvTree.Node node3 in node2.Nodes)
                                {
                                    if (node3.Enabled)
                                    {
                                        node3.CheckState = e.Cell.CheckState;
                                    }
                                }
                            }
                        }
                    }
                }
            }

            if (e.Cell.CheckState != System.Windows.Forms.CheckState.Indeterminate)
            {
                // Upward pass, one level only. Example: unchecking one of three file entries turns
                // the group node Indeterminate, and unchecking all three turns it Unchecked.
                if (e.Cell.Parent.Parent != null)
                {
                    System.Windows.Forms.CheckState cs = e.Cell.CheckState;

                    bool b = false;

                    foreach (DevComponents.AdvTree.Node node in e.Cell.Parent.Parent.Nodes)
                    {
                        if (node.CheckState != cs)
                        {
                            e.Cell.Parent.Parent.CheckState = System.Windows.Forms.CheckState.Indeterminate; b = true;
                            break;
                        }
                    }
                    if (b == false)
                    {
                        e.Cell.Parent.Parent.CheckState = e.Cell.CheckState;
                    }
                }
            }

            _suppressEvent = false;
       }

        private void _ButtonOk_Click(object sender, EventArgs e)
        {
            foreach (DevComponents.AdvTree.Node node in tree.Nodes)
            {
                // Every child of a top-level node is cast to DataRowNode. POSTED becomes true only
                // for Checked, never for Indeterminate.
                foreach (RennoRio._BaseClasses.DataRowNode row in node.Nodes)
                {
                    row.dataRow["POSTED"] = (row.CheckState == System.Windows.Forms.CheckState.Checked);
                }
            }

            // If nothing is ticked, the result is Cancel, exactly as the Cancel button gives, so
            // the caller cannot tell the two cases apart.
            if (_dt_sequenc.Select("POSTED=True").Length == 0)
            {
                this.DialogResult = System.Windows.Forms.DialogResult.Cancel;

                return;
            }

            this.DialogResult = System.Windows.Forms.DialogResult.OK;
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

        /// <summary>
        /// Several values set here are replaced at run time: both date Values by the constructor,
        /// tree.AllowDrop and the column captions by the Load handler.
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonOk = new DevComponents.DotNetBar.ButtonX();
            this.panelEx3 = new DevComponents.DotNetBar.PanelEx();
            this.pictureBox5 = new System.Windows.Forms.PictureBox();
            this.tree = new DevComponents.AdvTree.AdvTree();
            this.columnHeader3 = new DevComponents.AdvTree.ColumnHeader();
            this.columnHeader4 = new DevComponents.AdvTree.ColumnHeader();
            this.nodeConnector1 = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle1 = new DevComponents.DotNetBar.ElementStyle();
            this.transferValue3 = new RennoRio._BaseClasses.TransferValue();
            this.DateFrom = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.DateTo = new RennoRio._BaseClasses.MercatorDateTimeInput();
            this.listDates1 = new RennoRio._BaseClasses.ListDates();
            this.panelEx2 = new DevComponents.DotNetBar.PanelEx();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFrom)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateTo)).BeginInit();
            this.SuspendLayout();
            // 
            // buttonCancel
            // 
            this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(372, 345);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(77, 24);
            this.buttonCancel.TabIndex = 8;
            this.buttonCancel.Text = "&Cancel";
            // 
            // buttonOk
            // 
            this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonOk.Location = new System.Drawing.Point(289, 345);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(77, 24);
            this.buttonOk.TabIndex = 7;
            this.buttonOk.Text = "&OK";
            this.buttonOk.Click += new System.EventHandler(this._ButtonOk_Click);
            // 
            // panelEx3
            // 
            this.panelEx3.AntiAlias = false;
            this.panelEx3.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx3.Location = new System.Drawing.Point(343, 12);
            this.panelEx3.Name = "panelEx3";
            this.panelEx3.Size = new System.Drawing.Size(342, 36);
            this.panelEx3.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.panelEx3.Style.BorderWidth = 0;
            this.panelEx3.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelEx3.Style.GradientAngle = 90;
            this.panelEx3.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.panelEx3.Style.WordWrap = true;
            this.panelEx3.TabIndex = 5;
            // 
            // pictureBox5
            // 
            this.pictureBox5.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox5.Location = new System.Drawing.Point(12, 12);
            this.pictureBox5.Name = "pictureBox5";
            this.pictureBox5.Size = new System.Drawing.Size(32, 32);
            this.pictureBox5.TabIndex = 21;
            this.pictureBox5.TabStop = false;
            // 
            // tree
            // 
            this.tree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.tree.AllowDrop = true;
            this.tree.BackColor = System.Drawing.SystemColors.Window;
            this.tree.BackgroundStyle.Class = "TreeBorderKey";
            this.tree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.tree.Columns.Add(this.columnHeader3);
            this.tree.Columns.Add(this.columnHeader4);
            this.tree.ColumnsVisible = false;
            this.tree.GridColumnLines = false;
            this.tree.LicenseKey = "F962CEC7-CD8F-4911-A9E9-CAB39962FC1F";
            this.tree.Location = new System.Drawing.Point(343, 64);
            this.tree.Name = "tree";
            this.tree.NodesConnector = this.nodeConnector1;
            this.tree.NodeStyle = this.elementStyle1;
            this.tree.PathSeparator = ";";
            this.tree.Size = new System.Drawing.Size(393, 245);
            this.tree.Styles.Add(this.elementStyle1);
            this.tree.TabIndex = 6;
            this.tree.Text = "tree";
            // 
            // columnHeader3
            // 
            this.columnHeader3.Name = "columnHeader3";
            this.columnHeader3.Text = "Account";
            this.columnHeader3.Width.Absolute = 130;
            // 
            // columnHeader4
            // 
            this.columnHeader4.Name = "columnHeader4";
            this.columnHeader4.Text = "Rekening benaming";
            this.columnHeader4.Width.Absolute = 220;
            // 
            // nodeConnector1
            // 
            this.nodeConnector1.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle1
            // 
            this.elementStyle1.Class = "";
            this.elementStyle1.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle1.Name = "elementStyle1";
            this.elementStyle1.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // transferValue3
            // 
            this.transferValue3.BackColor = System.Drawing.SystemColors.Control;
            this.transferValue3.Control1 = this.DateFrom;
            this.transferValue3.Control2 = this.DateTo;
            this.transferValue3.Location = new System.Drawing.Point(182, 64);
            this.transferValue3.Name = "transferValue3";
            this.transferValue3.Size = new System.Drawing.Size(15, 16);
            this.transferValue3.TabIndex = 2;
            this.transferValue3.TabStop = false;
            // 
            // DateFrom
            // 
            this.DateFrom.AutoAdvance = true;
            this.DateFrom.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateFrom.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateFrom.ButtonDropDown.Visible = true;
            this.DateFrom.CustomFormat = "dd/MM/yyyy";
            this.DateFrom.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.DateFrom.IsPopupCalendarOpen = false;
            this.DateFrom.Location = new System.Drawing.Point(87, 62);
            this.DateFrom.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.DateFrom.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateFrom.MonthCalendar.BackgroundStyle.Class = "";
            this.DateFrom.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateFrom.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateFrom.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateFrom.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.DateFrom.MonthCalendar.MarkedDates = new DateTime[0];
            this.DateFrom.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.DateFrom.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateFrom.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateFrom.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateFrom.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateFrom.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateFrom.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.DateFrom.Name = "mercatorDateTimeInput1";
            this.DateFrom.Size = new System.Drawing.Size(90, 20);
            this.DateFrom.TabIndex = 1;
            this.DateFrom.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // DateTo
            // 
            this.DateTo.AutoAdvance = true;
            this.DateTo.BackgroundStyle.Class = "DateTimeInputBackground";
            this.DateTo.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateTo.ButtonDropDown.Visible = true;
            this.DateTo.CustomFormat = "dd/MM/yyyy";
            this.DateTo.Format = DevComponents.Editors.eDateTimePickerFormat.Custom;
            this.DateTo.IsPopupCalendarOpen = false;
            this.DateTo.Location = new System.Drawing.Point(203, 62);
            this.DateTo.MonthCalendar.AnnuallyMarkedDates = new DateTime[0];
            this.DateTo.MonthCalendar.BackgroundStyle.BackColor = System.Drawing.SystemColors.Window;
            this.DateTo.MonthCalendar.BackgroundStyle.Class = "";
            this.DateTo.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.DateTo.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateTo.MonthCalendar.DisplayMonth = new DateTime(2009, 2, 1, 0, 0, 0, 0);
            this.DateTo.MonthCalendar.FirstDayOfWeek = DayOfWeek.Monday;
            this.DateTo.MonthCalendar.MarkedDates = new DateTime[0];
            this.DateTo.MonthCalendar.MonthlyMarkedDates = new DateTime[0];
            this.DateTo.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.DateTo.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.DateTo.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.DateTo.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.DateTo.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.DateTo.MonthCalendar.WeeklyMarkedDays = new DayOfWeek[0];
            this.DateTo.Name = "mercatorDateTimeInput2";
            this.DateTo.Size = new System.Drawing.Size(90, 20);
            this.DateTo.TabIndex = 3;
            this.DateTo.Value = new DateTime(2099, 12, 31, 0, 0, 0, 0);
            // 
            // listDates1
            // 
            this.listDates1.BackColor = System.Drawing.Color.Transparent;
            this.listDates1.Location = new System.Drawing.Point(87, 105);
            this.listDates1.MercatorDateTimeInput1 = this.DateFrom;
            this.listDates1.MercatorDateTimeInput2 = this.DateTo;
            this.listDates1.Name = "listDates1";
            this.listDates1.Size = new System.Drawing.Size(193, 199);
            this.listDates1.TabIndex = 4;
            // 
            // panelEx2
            // 
            this.panelEx2.AntiAlias = false;
            this.panelEx2.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx2.Location = new System.Drawing.Point(87, 12);
            this.panelEx2.Name = "panelEx2";
            this.panelEx2.Size = new System.Drawing.Size(209, 36);
            this.panelEx2.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.panelEx2.Style.BorderWidth = 0;
            this.panelEx2.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemText;
            this.panelEx2.Style.GradientAngle = 90;
            this.panelEx2.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.panelEx2.Style.WordWrap = true;
            this.panelEx2.TabIndex = 0;
            // 
            // AccountingAskPostIntoAccouting
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(762, 384);
            this.Controls.Add(this.panelEx2);
            this.Controls.Add(this.transferValue3);
            this.Controls.Add(this.DateTo);
            this.Controls.Add(this.DateFrom);
            this.Controls.Add(this.listDates1);
            this.Controls.Add(this.tree);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.Controls.Add(this.panelEx3);
            this.Controls.Add(this.pictureBox5);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Name = "AccountingAskPostIntoAccouting";
            this.Load += new EventHandler(this._Form_AskPostIntoAccouting_Load);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox5)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.tree)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateFrom)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.DateTo)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
