/*
 * Lets the user choose a start and end period, optionally narrowed to one year. The constructor
 * picks one of two global period tables and binds a copy of the global year table to the year
 * combo. Choosing a year fills both period trees from that table filtered by the year; no year, or
 * a year of zero, lists all periods with grouping. The updating flag is raised while code sets
 * selections itself, so the LostFocus handlers, which swap start and end when they are out of
 * order, stay idle. When fixedPeriods is true, Delete and Backspace clear nothing and
 * InitComboPeriodes is skipped.
 */
namespace Dialogs2
{
    internal class PeriodSelectionForm : RennoRio._BaseClasses.BaseForm2007
    {
        #region Private vars
        /// <summary>
        /// When true, Delete and Backspace leave selections alone, InitComboPeriodes is not called,
        /// and the default end period is the last row instead of the second-to-last.
        /// </summary>
        private bool fixedPeriods;
        /// <summary>
        /// Chosen once in the constructor; each rebuild of the trees filters or copies this table
        /// and never binds it directly.
        /// </summary>
        private System.Data.DataTable periodsTable;
        /// <summary>
        /// Set while the code changes tree selections itself, so the LostFocus handlers skip their
        /// order check.
        /// </summary>
        private bool updating = false;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox iconPictureBox;
        private DevComponents.DotNetBar.ButtonX okButton;
        internal DevComponents.DotNetBar.PanelEx infoPanel;
        internal DevComponents.DotNetBar.ButtonX cancelButton;
        internal DevComponents.DotNetBar.Controls.ComboTree endPeriodTree;
        internal DevComponents.DotNetBar.Controls.ComboTree startPeriodTree;
        internal DevComponents.DotNetBar.Controls.ComboBoxEx yearComboBox;
        #endregion

        public PeriodSelectionForm(bool fixedPeriods, bool withoutOpening)
        {
            this.fixedPeriods = fixedPeriods;

            if (withoutOpening)
            {
                // withoutOpening decides which of the two global period tables feeds both trees
                // for the life of the form.
                periodsTable = RennoRio.Globals.CptaPeriodesNoOpenTable;
            }
            else
            {
                periodsTable = RennoRio.Globals.CptaPeriodesTable;
            }

            // Must run before the lines below, which use controls it creates.
            InitializeComponent();
            iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(infoPanel);
            yearComboBox.ValueMember = StringPool.GetString(74378);
            yearComboBox.DisplayMember = StringPool.GetString(23616);
            // Bound to a copy, so selecting here works on a separate table from the global one.
            yearComboBox.DataSource = RennoRio.Globals.CptaExercicesTable.Copy();
        }

        /// <summary>
        /// Mise à jour des périodes selon l'exercice choisi
        /// </summary>
        private void yearComboBox_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // A null selection or a value of zero falls through to the all-periods branch below.
            if (yearComboBox.SelectedValue != null)
            {
                if (System.Convert.ToInt32(yearComboBox.SelectedValue) != 0)
                {
                    System.Data.DataTable startTable = MercatorApi.Api.DataTableFilter(periodsTable, StringPool.GetString(352065) + yearComboBox.SelectedValue.ToString());
                    // The end tree gets its own copy, so the two trees never share one table.
                    var endTable = startTable.Copy();

                    if (!fixedPeriods)
                    {
                        RennoRio._Divers.InitComboPeriodes(startTable, endTable);
                    }

                    startPeriodTree.DataSource = startTable;
                    startPeriodTree.ValueMember = StringPool.GetString(74378);
                    startPeriodTree.DisplayMembers = StringPool.GetString(23616);
                    // Grouping is off for a single year, whereas the all-periods branch groups by
                    // a pooled column.
                    startPeriodTree.GroupingMembers = null;

                    endPeriodTree.DataSource = endTable;
                    endPeriodTree.ValueMember = StringPool.GetString(74378);
                    endPeriodTree.DisplayMembers = StringPool.GetString(23616);
                    endPeriodTree.GroupingMembers = null;

                    updating = true;
                    // Defaults span the year: the first row starts it, and the end is the last row
                    // when fixedPeriods is true, else the second-to-last; with 13 rows that is
                    // index 12 or 11. With one row or none, both selections are cleared.
                    if (startTable.Rows.Count > 1)
                    {
                        startPeriodTree.SelectedValue = startTable.Rows[0][StringPool.GetString(74378)].ToString();
                        endPeriodTree.SelectedValue = endTable.Rows[endTable.Rows.Count - (fixedPeriods ? 1 : 2)][StringPool.GetString(74378)].ToString();
                    }
                    else
                    {
                        startPeriodTree.SelectedValue = "";
                        endPeriodTree.SelectedValue = "";
                    }
                    updating = false;
                    // Returning skips the all-periods rebuild below.
                    return;
                }
            }
            // Reached with no year or year zero; each tree lists every period from its own copy.
            var allStartTable = periodsTable.Copy();
            var allEndTable = periodsTable.Copy();

            if (!fixedPeriods)
            {
                RennoRio._Divers.InitComboPeriodes(allStartTable, allEndTable);
            }

            startPeriodTree.DataSource = allStartTable;
            startPeriodTree.ValueMember = StringPool.GetString(74378);
            startPeriodTree.DisplayMembers = StringPool.GetString(23616);
            startPeriodTree.GroupingMembers = StringPool.GetString(352080);

            endPeriodTree.DataSource = allEndTable;
            endPeriodTree.ValueMember = StringPool.GetString(74378);
            endPeriodTree.DisplayMembers = StringPool.GetString(23616);
            endPeriodTree.GroupingMembers = StringPool.GetString(352080);
        }

        /// <summary>
        /// Permet de gérer le bouton "Supprimer"
        /// </summary>
        private void yearComboBox_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
            {
                if (!fixedPeriods)
                {
                    // Resets the year to zero, then rebuilds both trees from fresh copies of all
                    // periods with empty selections.
                    yearComboBox.SelectedValue = 0;
                    var startTable = periodsTable.Copy();
                    var endTable = startTable.Copy();
                    RennoRio._Divers.InitComboPeriodes(startTable, endTable);
                    startPeriodTree.DataSource = startTable;
                    endPeriodTree.DataSource = endTable;
                    startPeriodTree.SelectedValue = "";
                    endPeriodTree.SelectedValue = "";
                }
            }
        }

        /// <summary>
        /// Permet de gérer le bouton "Supprimer"
        /// </summary>
        private void periodTree_KeyUp(object sender, System.Windows.Forms.KeyEventArgs e)
        {
            if (e.KeyCode == System.Windows.Forms.Keys.Delete || e.KeyCode == System.Windows.Forms.Keys.Back)
            {
                if (!fixedPeriods)
                {
                    // Both trees share this handler, so the sender decides which selection is
                    // cleared.
                    var tree = (DevComponents.DotNetBar.Controls.ComboTree)sender;
                    tree.SelectedValue = "";
                }
            }
        }

        private void startPeriodTree_LostFocus(object sender, System.EventArgs e)
        {
            // Acts only when both trees hold non-empty values and no programmatic update is
            // running; values compare as strings, so with start "P05" and end "P03" the two are
            // swapped to start "P03", end "P05".
            if (!updating && startPeriodTree.SelectedValue != null && endPeriodTree.SelectedValue != null && startPeriodTree.SelectedValue.ToString() != "" && endPeriodTree.SelectedValue.ToString() != "")
            {
                if (startPeriodTree.SelectedValue.ToString().CompareTo(endPeriodTree.SelectedValue.ToString()) > 0)
                {
                    // The flag is held during the exchange so neither handler acts on the
                    // half-swapped pair.
                    updating = true;
                    var previous = endPeriodTree.SelectedValue;
                    endPeriodTree.SelectedValue = startPeriodTree.SelectedValue;
                    startPeriodTree.SelectedValue = previous;
                    updating = false;
                }
            }
        }

        private void endPeriodTree_LostFocus(object sender, System.EventArgs e)
        {
            // Mirror of the start check: an end that sorts before the start is exchanged with it.
            if (!updating && startPeriodTree.SelectedValue != null && endPeriodTree.SelectedValue != null && startPeriodTree.SelectedValue.ToString() != "" && endPeriodTree.SelectedValue.ToString() != "")
            {
                if (endPeriodTree.SelectedValue.ToString().CompareTo(startPeriodTree.SelectedValue.ToString()) < 0)
                {
                    updating = true;
                    var previous = startPeriodTree.SelectedValue;
                    startPeriodTree.SelectedValue = endPeriodTree.SelectedValue;
                    endPeriodTree.SelectedValue = previous;
                    updating = false;
                }
            }
        }

        #region Windows Form Designer generated code
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unbinds the three controls from their tables before the rest of disposal runs.
                yearComboBox.DataSource = null;
                startPeriodTree.DataSource = null;
                endPeriodTree.DataSource = null;
            }
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both period trees share periodTree_KeyUp but each has its own LostFocus handler; OK and
        /// Cancel are the form's accept and cancel buttons, so Enter and Escape close it with the
        /// matching DialogResult.
        /// </summary>
        private void InitializeComponent()
        {
            this.infoPanel = new DevComponents.DotNetBar.PanelEx();
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.endPeriodTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.startPeriodTree = new DevComponents.DotNetBar.Controls.ComboTree();
            this.yearComboBox = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // infoPanel
            // 
            this.infoPanel.AntiAlias = false;
            this.infoPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.infoPanel.Location = new System.Drawing.Point(53, 17);
            this.infoPanel.Name = StringPool.GetString(22087);
            this.infoPanel.Size = new System.Drawing.Size(306, 53);
            this.infoPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
            this.infoPanel.Style.BorderWidth = 0;
            this.infoPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.infoPanel.Style.GradientAngle = 90;
            this.infoPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.infoPanel.Style.WordWrap = true;
            this.infoPanel.TabIndex = 0;
            // 
            // iconPictureBox
            // 
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(10, 10);
            this.iconPictureBox.Name = StringPool.GetString(22106);
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 7;
            this.iconPictureBox.TabStop = false;
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(201, 155);
            this.cancelButton.Name = StringPool.GetString(22157);
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = StringPool.GetString(8831);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(118, 155);
            this.okButton.Name = StringPool.GetString(22179);
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 4;
            this.okButton.Text = StringPool.GetString(8863);
            // 
            // endPeriodTree
            // 
            this.endPeriodTree.BackColor = System.Drawing.SystemColors.Window;
            this.endPeriodTree.BackgroundStyle.Class = StringPool.GetString(9106);
            this.endPeriodTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.endPeriodTree.ButtonDropDown.Visible = true;
            this.endPeriodTree.ColumnsVisible = false;
            this.endPeriodTree.FormattingEnabled = true;
            this.endPeriodTree.LicenseKey = StringPool.GetString(22605);
            this.endPeriodTree.Location = new System.Drawing.Point(201, 102);
            this.endPeriodTree.Name = StringPool.GetString(1035655);
            this.endPeriodTree.Size = new System.Drawing.Size(130, 20);
            this.endPeriodTree.TabIndex = 3;
            this.endPeriodTree.LostFocus += new System.EventHandler(this.endPeriodTree_LostFocus);
            this.endPeriodTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.periodTree_KeyUp);
            // 
            // startPeriodTree
            // 
            this.startPeriodTree.BackColor = System.Drawing.SystemColors.Window;
            this.startPeriodTree.BackgroundStyle.Class = StringPool.GetString(9106);
            this.startPeriodTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startPeriodTree.ButtonDropDown.Visible = true;
            this.startPeriodTree.ColumnsVisible = false;
            this.startPeriodTree.FormattingEnabled = true;
            this.startPeriodTree.LicenseKey = StringPool.GetString(22605);
            this.startPeriodTree.Location = new System.Drawing.Point(65, 102);
            this.startPeriodTree.Name = StringPool.GetString(352116);
            this.startPeriodTree.Size = new System.Drawing.Size(130, 20);
            this.startPeriodTree.TabIndex = 2;
            this.startPeriodTree.LostFocus += new System.EventHandler(this.startPeriodTree_LostFocus);
            this.startPeriodTree.KeyUp += new System.Windows.Forms.KeyEventHandler(this.periodTree_KeyUp);
            // 
            // yearComboBox
            // 
            this.yearComboBox.DisplayMember = StringPool.GetString(9748);
            this.yearComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.yearComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.yearComboBox.FormattingEnabled = true;
            this.yearComboBox.ItemHeight = 14;
            this.yearComboBox.Location = new System.Drawing.Point(65, 76);
            this.yearComboBox.Name = StringPool.GetString(352141);
            this.yearComboBox.Size = new System.Drawing.Size(130, 20);
            this.yearComboBox.TabIndex = 1;
            this.yearComboBox.SelectedIndexChanged += new System.EventHandler(this.yearComboBox_SelectedIndexChanged);
            this.yearComboBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.yearComboBox_KeyUp);
            // 
            // PeriodSelectionForm
            // 
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(371, 195);
            this.Controls.Add(this.endPeriodTree);
            this.Controls.Add(this.startPeriodTree);
            this.Controls.Add(this.yearComboBox);
            this.Controls.Add(this.infoPanel);
            this.Controls.Add(this.iconPictureBox);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.DoubleBuffered = true;
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = StringPool.GetString(1035680);
            this.ShowIcon = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
		#endregion Windows Form Designer generated code
	}
}
