/*
 * Shows the label layouts the current user may print and reports which print button closed the
 * dialog. The constructor runs one query to fill the list and ReportTable with the same rows in
 * the same order. When the query returns a second result table, that table is bound to the depot
 * combo. After the dialog closes, callers read the choice through GetSelectedRow and the control
 * properties. Both print buttons go through ButtonChoix_Click, which keeps the dialog open while a
 * visible depot combo has no value; otherwise buttonChoix closes it with Yes and buttonDisponible
 * with OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;

using MercatorApi;
using RennoRio.Sig;

using DevComponents.DotNetBar;

namespace RennoRio.Forms.Reporting.ReportingDialogs
{
    public class AskLabel : _BaseClasses.BaseForm2007
    {
        /// <summary>
        /// Holds the first result table in the same row order as the list items, so GetSelectedRow
        /// can map a list index to a row; it stays null when the query returns no data set.
        /// </summary>
        internal System.Data.DataTable ReportTable;
        /// <summary>
        /// Set true only when more than one depot row is loaded and the combo is shown.
        /// </summary>
        internal bool DepotsShown;
        /// <summary>
        /// Same as the full constructor with onlySelnoraLabels false.
        /// </summary>
        public AskLabel(SigBase sig, bool fromRightClick, bool hideEnCours)
            : this(sig, fromRightClick, hideEnCours, false)
        {
        }

        /// <summary>
        /// Loads the label layouts the current user may print into the list and the depots into the
        /// combo, then sets which buttons are enabled from the result.
        /// </summary>
        public AskLabel(SigBase sig, bool fromRightClick, bool hideEnCours, bool onlySelnoraLabels)
        {
            // Must run first, because every following line uses controls that are created here.
            InitializeComponent();

            // Layout stays suspended until every control is configured and filled, and is resumed
            // at the end.
            SuspendLayout();

            pictureBox1.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(MessagePanel);
            _Divers.ChangeForeColor(HintPanel);

            // Iif_langue picks the French, English or Russian text according to Globals.Langue.
            MessagePanel.Text = _Divers.Iif_langue(Globals.Langue, "Choix d'une étiquette", "Choice of a label", "Введите ЭТИКЕТКУ");
            HintPanel.Text = _Divers.Iif_langue(Globals.Langue, "Référence", "Reference", "Наименование");
            labelDepots.Text = _Divers.Iif_langue(Globals.Langue, "Ligne", "Line", "Строка") + " :";
            labelLine.Text = _Divers.Iif_langue(Globals.Langue, "Encours", "Undones", "Активных") + " :";
            EncoursCheck.Text = _Divers.Iif_langue(Globals.Langue, "Uniquement les positions avec un solde en stock", "Only positions with a balance in stock", "Только позиции с остатком на складе");
            // The same button reads "Stock / Undones" from a right click, otherwise "Undones".
            if (fromRightClick)
            {
                buttonDisponible.Text = _Divers.Iif_langue(Globals.Langue, "Stock / Encours", "Stock / Undones", "Наличие / Активный");
            }
            else
            {
                buttonDisponible.Text = _Divers.Iif_langue(Globals.Langue, "Encours", "Undones", "Активный");
            }
            buttonChoix.Text = _Divers.Iif_langue(Globals.Langue, "Stock seulement", "Stock only", "Только наличие");
            BtnCancel.Text = Api.Iif_langue(Globals.Langue, 1);

            // Hides the stock-balance filter; the box is still checked by default.
            if (hideEnCours)
            {
                EncoursCheck.Visible = false;
            }

            //Style liste des lignes
            listView1.BeginUpdate();
            // Details view with the header hidden shows each label as one full-width row without a
            // column caption.
            listView1.View = System.Windows.Forms.View.Details;
            listView1.UseCompatibleStateImageBehavior = false;
            listView1.MultiSelect = false;
            listView1.FullRowSelect = true;
            listView1.GridLines = true;
            listView1.HeaderStyle = ColumnHeaderStyle.None;
            // One header-less column, 18 pixels narrower than the list; at the designer width of
            // 231 that gives 213.
            listView1.Columns.Add("", listView1.Width - 18, HorizontalAlignment.Left);

            //Charge liste des lignes disponibles pour l'utilisateur
            string query = string.Format("SELECT " + (!onlySelnoraLabels ? "'_' AS {0}, P.ModuleIndex AS Module, M.ModuleName, M.ModuleDesc" : "") + " FROM _Params_MercatorReportingParamUser P LEFT OUTER JOIN _Params_MercatorSystemModule M ON P.ModuleIndex = M.ModuleIndex WHERE UserId = {2} AND ModuleType LIKE '%LABEL%' AND EnabledUser=1", Globals.Langue, sig.Module, Globals.CurrentUser["UserId"]) + Api.Iif(sig.Module == _SigEnum.STOCK && !fromRightClick, " AND (M.ModuleTables LIKE '%000000%'" + Api.Iif(Globals.CurrentUser["UserName"].ToString() != "", " OR M.ModuleTables LIKE '%" + Globals.CurrentUser["UserName"].ToString().Replace("'", "''")
                + "%'", "") + ") ORDER BY Line", "");

            // Both replacements must match the query text exactly; if they do not, the query runs
            // unchanged.
            if (_Divers.IsModuleSelnora("SELNORA"))
            {
                query = query.Replace("'_' AS [ ],P.ModuleIndex AS Module", "'' + RTRIM(P.[ArupaIndice]) AS [ ], P.ModuleIndex AS Module");
                query = query.Replace("ORDER BY Line", "ORDER BY [ArupaIndice]");
            }

            // If no data set comes back, the list stays empty and the else branch below disables
            // both print buttons.
            DataSet ds = Api.Zselect(Globals.RepData, query);

            if (ds != null)
            {
                ReportTable = ds.Tables[0];
                Api.TrimEndDataTable(ReportTable);
                foreach (System.Data.DataRow dr in ds.Tables[0].Rows)
                {
                    string[] str = new string[1];
                    // The first column holds the label text shown, trimmed of surrounding blanks.
                    str[0] = dr[ds.Tables[0].Columns[0].ColumnName].ToString().Trim();

                    System.Windows.Forms.ListViewItem item = new ListViewItem(str);

                    // The Active column is only read in this mode; inactive layouts are shown in
                    // italics.
                    if (_Divers.IsModuleSelnora("SELNORA"))
                    {
                        // Convert.ToBoolean throws on DBNull, so every row must carry a non-null
                        // Active value in this mode.
                        if (!Convert.ToBoolean(dr["Active"]))
                        {
                            // Builds an italic copy of the item's current font, keeping its family
                            // and size.
                            item.Font = new System.Drawing.Font(item.Font, System.Drawing.FontStyle.Italic);
                        }
                    }

                    System.Windows.Forms.ListViewItem lvItem = listView1.Items.Add(item);
                }
                // A second result table, when the query returns one, holds the depots; the combo
                // binds to its Depot and Description columns.
                if (ds.Tables.Count == 2)
                {
                    DepotCombo.DataSource = ds.Tables[1];
                    DepotCombo.DisplayMember = "Description";
                    DepotCombo.ValueMember = "Depot";
                    // With one depot or none the combo stays hidden, so ButtonChoix_Click skips
                    // the depot check and DepotsShown stays false.
                    if (ds.Tables[1].Rows.Count > 1)
                    {
                        // Preselects the user's default depot by its row position in the depot
                        // table.
                        DepotCombo.SelectedIndex = Api.FindRowInDataTable(ds.Tables[1], "Depot", Globals.DepotDefCustom);
                        DepotCombo.Visible = true;
                        labelDepots.Visible = true;
                        DepotsShown = true;
                    }
                }
            }

            listView1.EndUpdate();
            if (listView1.Items.Count > 0)
            {
                // Preselecting the first row lets Enter print at once; GetSelectedRow then returns
                // row 0.
                listView1.Items[0].Selected = true;
                // Outside the stock module only the stock button is usable, and Enter is moved to
                // it from buttonDisponible.
                if (sig.Module != _SigEnum.STOCK)
                {
                    buttonDisponible.Enabled = false;
                    // Replaces the designer's AcceptButton, which is buttonDisponible.
                    this.AcceptButton = buttonChoix;
                }
            }
            else
            {
                // With no label to choose, both print buttons are disabled and only Cancel
                // remains.
                buttonChoix.Enabled = false;
                buttonDisponible.Enabled = false;
            }
            // Passing false resumes layout without forcing an immediate layout pass.
            this.ResumeLayout(false);
        }

        /// <summary>
        /// These properties expose the private controls so callers can read the user's choices
        /// after the dialog closes.
        /// </summary>
        public ButtonX ButtonCancel
        {
            get { return this.BtnCancel; }
        }

        public ButtonX ButtonDisponible
        {
            get { return this.buttonDisponible; }
        }

        public ButtonX ButtonChoix
        {
            get { return this.buttonChoix; }
        }

        /// <summary>
        /// Checked by default with CheckValue "Y"; it stays checked when hideEnCours hides it.
        /// </summary>
        public _BaseClasses.CheckBoxX CheckBoxEncours
        {
            get { return this.EncoursCheck; }
        }

        /// <summary>
        /// The designer limits the quantity to 1 through 9999, starting at 1.
        /// </summary>
        public DevComponents.Editors.IntegerInput IntegerInputQ
        {
            get { return this.QuantityInput; }
        }

        /// <summary>
        /// SelectedValue comes from the Depot column of the second result table, when that table
        /// exists.
        /// </summary>
        public DevComponents.DotNetBar.Controls.ComboBoxEx ComboBoxDepots
        {
            get { return this.DepotCombo; }
        }

        public _BaseClasses.TorlevikListViewEx ListView
        {
            get { return this.listView1; }
        }

        private void AskLabel_Activated(object sender, EventArgs e)
        {
            // Focusing the list on each activation lets arrow keys and Enter work at once.
            bool b = listView1.Focus();
        }

        /// <summary>
        /// Returns null when no table was loaded or no single item is selected.
        /// </summary>
        internal DataRow GetSelectedRow()
        {
            DataRow dr = null;
            if (ReportTable != null)
            {
                if (listView1.SelectedItems != null)
                {
                    // MultiSelect is false, so the count is 0 or 1; the check also covers the case
                    // where nothing is selected.
                    if (listView1.SelectedIndices.Count == 1)
                    {
                        // Valid only while list items and ReportTable rows stay in the same order,
                        // one item per row; sorting or filtering the list would return the wrong
                        // row.
                        dr = ReportTable.Rows[listView1.SelectedIndices[0]];
                    }
                }
            }
            return dr;
        }

        /// <summary>
        /// Shared by both print buttons, so both apply the same depot check before closing with OK,
        /// or Yes for buttonChoix.
        /// </summary>
        private void ButtonChoix_Click(object sender, EventArgs e)
        {
            // The depot is only required when the combo is shown.
            if (DepotCombo.Visible)
            {
                if (DepotCombo.SelectedValue == null)
                {
                    // Setting the form's DialogResult to None keeps the dialog open so the user
                    // can pick a depot.
                    this.DialogResult = DialogResult.None;
                    _Divers.FocusError(DepotCombo);
                    return;
                }
            }
            // Callers can tell the buttons apart: buttonChoix closes the dialog with Yes and
            // buttonDisponible with OK. buttonDisponible has no DialogResult of its own.
            this.DialogResult = sender == buttonChoix ? DialogResult.Yes : DialogResult.OK;
        }

        #region Code généré par le Concepteur Windows Form

        /// <summary>
        /// Disposes the designer's component container when called explicitly, then lets the base
        /// form release its controls.
        /// </summary>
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
        /// The Text values set here are placeholders that the constructor overwrites. The
        /// constructor may also replace AcceptButton; Escape maps to BtnCancel through
        /// CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.MessagePanel = new DevComponents.DotNetBar.PanelEx();
            this.BtnCancel = new DevComponents.DotNetBar.ButtonX();
            this.buttonDisponible = new DevComponents.DotNetBar.ButtonX();
            this.HintPanel = new DevComponents.DotNetBar.PanelEx();
            this.QuantityInput = new DevComponents.Editors.IntegerInput();
            this.EncoursCheck = new RennoRio._BaseClasses.CheckBoxX();
            this.buttonChoix = new DevComponents.DotNetBar.ButtonX();
            this.DepotCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.listView1 = new RennoRio._BaseClasses.TorlevikListViewEx();
            this.labelDepots = new RennoRio._BaseClasses.LabelX();
            this.labelLine = new RennoRio._BaseClasses.LabelX();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuantityInput)).BeginInit();
            this.SuspendLayout();
            // pictureBox1
            this.pictureBox1.BackColor = System.Drawing.Color.Transparent;
            this.pictureBox1.Location = new System.Drawing.Point(10, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(32, 32);
            this.pictureBox1.TabIndex = 8;
            this.pictureBox1.TabStop = false;
            // MessagePanel
            this.MessagePanel.AntiAlias = false;
            this.MessagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.MessagePanel.Location = new System.Drawing.Point(55, 17);
            this.MessagePanel.Name = "panelEx1";
            this.MessagePanel.Size = new System.Drawing.Size(260, 23);
            this.MessagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.MessagePanel.Style.BorderWidth = 0;
            this.MessagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.MessagePanel.Style.GradientAngle = 90;
            this.MessagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.MessagePanel.Style.WordWrap = true;
            this.MessagePanel.TabIndex = 0;
            // BtnCancel
            this.BtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.BtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.BtnCancel.Location = new System.Drawing.Point(356, 266);
            this.BtnCancel.Name = "buttonCancel";
            this.BtnCancel.Size = new System.Drawing.Size(77, 24);
            this.BtnCancel.TabIndex = 9;
            this.BtnCancel.Text = "Annuler";
            // buttonDisponible
            this.buttonDisponible.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonDisponible.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonDisponible.Location = new System.Drawing.Point(190, 266);
            this.buttonDisponible.Name = "buttonDisponible";
            this.buttonDisponible.Size = new System.Drawing.Size(77, 24);
            this.buttonDisponible.TabIndex = 7;
            this.buttonDisponible.Text = "Stock";
            this.buttonDisponible.Click += new System.EventHandler(this.ButtonChoix_Click);
            // HintPanel
            this.HintPanel.AntiAlias = false;
            this.HintPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.HintPanel.Location = new System.Drawing.Point(356, 17);
            this.HintPanel.Name = "panelEx2";
            this.HintPanel.Size = new System.Drawing.Size(283, 23);
            this.HintPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.HintPanel.Style.BorderWidth = 0;
            this.HintPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.HintPanel.Style.GradientAngle = 90;
            this.HintPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.HintPanel.Style.WordWrap = true;
            this.HintPanel.TabIndex = 1;
            // QuantityInput
            this.QuantityInput.BackgroundStyle.Class = "IntegerInputBackground";
            this.QuantityInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.QuantityInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.QuantityInput.Location = new System.Drawing.Point(499, 119);
            this.QuantityInput.MaxValue = 9999;
            this.QuantityInput.MinValue = 1;
            this.QuantityInput.Name = "integerInput1";
            this.QuantityInput.ShowUpDown = true;
            this.QuantityInput.Size = new System.Drawing.Size(60, 20);
            this.QuantityInput.TabIndex = 6;
            this.QuantityInput.Value = 1;
            // EncoursCheck
            this.EncoursCheck.BackgroundStyle.Class = "";
            this.EncoursCheck.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.EncoursCheck.Checked = true;
            this.EncoursCheck.CheckState = System.Windows.Forms.CheckState.Checked;
            this.EncoursCheck.CheckValue = "Y";
            this.EncoursCheck.Location = new System.Drawing.Point(374, 215);
            this.EncoursCheck.Name = "checkBoxX1";
            this.EncoursCheck.Size = new System.Drawing.Size(100, 23);
            this.EncoursCheck.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.EncoursCheck.TabIndex = 7;
            this.EncoursCheck.Text = "En cours";
            // buttonChoix
            this.buttonChoix.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonChoix.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonChoix.DialogResult = System.Windows.Forms.DialogResult.Yes;
            this.buttonChoix.Location = new System.Drawing.Point(273, 266);
            this.buttonChoix.Name = "buttonChoix";
            this.buttonChoix.Size = new System.Drawing.Size(77, 24);
            this.buttonChoix.TabIndex = 8;
            this.buttonChoix.Text = "Encours";
            this.buttonChoix.Click += new System.EventHandler(this.ButtonChoix_Click);
            // DepotCombo
            this.DepotCombo.DisplayMember = "Text";
            this.DepotCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.DepotCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.DepotCombo.FormattingEnabled = true;
            this.DepotCombo.ItemHeight = 14;
            this.DepotCombo.Location = new System.Drawing.Point(499, 93);
            this.DepotCombo.MaxDropDownItems = 99;
            this.DepotCombo.Name = "comboBoxDepots";
            this.DepotCombo.Size = new System.Drawing.Size(140, 20);
            this.DepotCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.DepotCombo.TabIndex = 4;
            this.DepotCombo.Visible = false;
            // listView1
            this.listView1.Border.Class = "ListViewBorder";
            this.listView1.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listView1.ButtonOkToDisable = null;
            this.listView1.Location = new System.Drawing.Point(70, 48);
            this.listView1.Name = "listView1";
            this.listView1.Size = new System.Drawing.Size(231, 199);
            this.listView1.TabIndex = 2;
            this.listView1.UseCompatibleStateImageBehavior = false;
            // labelDepots
            this.labelDepots.BackgroundStyle.Class = "";
            this.labelDepots.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelDepots.Location = new System.Drawing.Point(322, 90);
            this.labelDepots.Name = "labelDepots";
            this.labelDepots.Size = new System.Drawing.Size(171, 23);
            this.labelDepots.TabIndex = 3;
            this.labelDepots.Text = "Dépot === _____ ___ :";
            this.labelDepots.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelDepots.Visible = false;
            // labelLine
            this.labelLine.BackgroundStyle.Class = "";
            this.labelLine.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelLine.Location = new System.Drawing.Point(322, 116);
            this.labelLine.Name = "labelLine";
            this.labelLine.Size = new System.Drawing.Size(171, 23);
            this.labelLine.TabIndex = 5;
            this.labelLine.Text = "labelX1";
            this.labelLine.TextAlignment = System.Drawing.StringAlignment.Far;
            // AskLabel
            this.AcceptButton = this.buttonDisponible;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.BtnCancel;
            this.ClientSize = new System.Drawing.Size(651, 310);
            this.Controls.Add(this.labelLine);
            this.Controls.Add(this.labelDepots);
            this.Controls.Add(this.DepotCombo);
            this.Controls.Add(this.buttonChoix);
            this.Controls.Add(this.EncoursCheck);
            this.Controls.Add(this.QuantityInput);
            this.Controls.Add(this.HintPanel);
            this.Controls.Add(this.listView1);
            this.Controls.Add(this.MessagePanel);
            this.Controls.Add(this.BtnCancel);
            this.Controls.Add(this.buttonDisponible);
            this.Controls.Add(this.pictureBox1);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(426, 336);
            this.Name = "AskLabel";
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Activated += new System.EventHandler(this.AskLabel_Activated);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.QuantityInput)).EndInit();
            this.ResumeLayout(false);

        }
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox pictureBox1;
        internal DevComponents.DotNetBar.PanelEx MessagePanel;
        internal DevComponents.DotNetBar.ButtonX BtnCancel;
        private DevComponents.DotNetBar.ButtonX buttonDisponible;
        internal DevComponents.DotNetBar.PanelEx HintPanel;
        internal RennoRio._BaseClasses.CheckBoxX EncoursCheck;
        internal DevComponents.Editors.IntegerInput QuantityInput;
        private DevComponents.DotNetBar.ButtonX buttonChoix;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx DepotCombo;
        private _BaseClasses.TorlevikListViewEx listView1;
        private _BaseClasses.LabelX labelDepots;
        private _BaseClasses.LabelX labelLine;

        #endregion
    }
}
