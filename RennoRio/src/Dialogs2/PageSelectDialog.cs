/*
 * A modal picker fills a two-column list from a pipe-separated string of pages and hands the
 * chosen page code back in SelectedPage. The constructor builds the list and preselects the first
 * row. Load stretches the form to the working-area height and records each column's share of the
 * list width. Resize then uses those shares to rescale the columns whenever the form changes size.
 * OK or a double-click copies the code of the selected row, which the caller reads after the
 * dialog closes.
 */
namespace Dialogs2 {
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using RennoRio._BaseClasses;
    using DevComponents.DotNetBar;
    
    internal class PageSelectDialog : BaseForm2007 {
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.PictureBox iconPictureBox;

        internal DevComponents.DotNetBar.PanelEx messagePanel;

        internal DevComponents.DotNetBar.ButtonX cancelButton;

        private DevComponents.DotNetBar.ButtonX okButton;

        internal TorlevikListViewEx pageList;

        /// <summary>
        /// Holds the code column of the selected row; it stays "" if no row is selected when the
        /// dialog closes.
        /// </summary>
        internal string SelectedPage = "";

        internal string DialogTitle = StringPool.GetString(10194);

        /// <summary>
        /// Until Load sets these, or if the list width was zero, Resize would give each column the
        /// full list width.
        /// </summary>
        private float column0Ratio = 1F;

        private float column1Ratio = 1F;

        public PageSelectDialog(string pages) {
            this.InitializeComponent();
            this.iconPictureBox.Image = RennoRio._Divers.GetSystemImageQuestion();
            RennoRio._Divers.ChangeForeColor(this.messagePanel);
            this.pageList.BeginUpdate();
            this.pageList.View = System.Windows.Forms.View.Details;
            this.pageList.UseCompatibleStateImageBehavior = false;
            this.pageList.MultiSelect = false;
            this.pageList.FullRowSelect = true;
            this.pageList.GridLines = true;
            this.pageList.HeaderStyle = System.Windows.Forms.ColumnHeaderStyle.None;
            // The code column has a fixed width of 80; with HeaderStyle None these header texts
            // are never shown.
            ColumnHeader r = this.pageList.Columns.Add(StringPool.GetString(24450), 80, System.Windows.Forms.HorizontalAlignment.Left);
            // The description column takes the list width minus the 80-pixel code column and 10
            // pixels of margin, e.g. 275 - 10 - 80 = 185.
            ColumnHeader x = this.pageList.Columns.Add(StringPool.GetString(24465), (this.pageList.Width - 10) - 80, System.Windows.Forms.HorizontalAlignment.Left);
            System.Windows.Forms.ImageList b = new System.Windows.Forms.ImageList();
            // A 1-pixel-wide image list only forces a 16-pixel row height without showing icons.
            b.ImageSize = new System.Drawing.Size(1, 16);
            this.pageList.SmallImageList = b;
            // Each non-empty segment is split as a five-character code plus the rest as
            // description; a segment shorter than five characters makes Substring throw, so
            // callers must pad codes to five.
            string[] @as = pages.Split(new char[] {
                        '|'});
            // For example, "AB123First page|CD456Other|" yields rows AB123/"First page" and
            // CD456/"Other"; the empty segment after the trailing pipe is skipped.
            foreach (string e in @as) {
                if ((e != "")) {
                    string[] f = new string[] {
                            e.Substring(0, 5),
                            e.Substring(5, (e.Length - 5)).TrimEnd(new char[0])};
                    // The item's Text is its first subitem, the code, which is what OK and
                    // double-click return.
                    ListViewItem h = new ListViewItem(f);
                    ListViewItem dr = this.pageList.Items.Add(h);
                }
            }
            this.pageList.EndUpdate();
            // Preselect the first row so OK works at once; with no rows OK stays disabled and only
            // Cancel can close the dialog.
            if ((this.pageList.Items.Count > 0)) {
                this.pageList.Items[0].Selected = true;
            }
            else {
                this.okButton.Enabled = false;
            }
        }

        private void PageSelectDialog_Load(object sender, EventArgs e) {
            this.Top = 80;
            // Height fills the screen minus 80 pixels top and bottom, matching Top = 80.
            this.Height = (RennoRio._Divers.GetWorkingArea().Height - 160);
            // Traite la modif de taille des colonnes en charge pour Win7
            this.pageList.Columns[0].Width = 80;
            // Setting Height above raises Resize while the ratios are still 1, which widens both
            // columns to the full list; these lines restore 80 and the remainder before the ratios
            // are captured.
            this.pageList.Columns[1].Width = (this.pageList.Width - 10) - 80;
            // Ratios capture the column share of the list width once, e.g. 80 / 275 ≈ 0.29, so
            // Resize can rescale; a zero width would divide by zero, so the defaults of 1 stay.
            if ((this.pageList.Width != 0)) {
                this.column0Ratio = ((float) this.pageList.Columns[0].Width / (float) this.pageList.Width);
                this.column1Ratio = ((float) this.pageList.Columns[1].Width / (float) this.pageList.Width);
            }
            Cursor.Show();
        }

        private void PageSelectDialog_Activated(object sender, EventArgs e) {
            // Focusing the list on each activation lets arrow keys move the selection at once, and
            // Enter fires the AcceptButton.
            this.pageList.Focus();
        }

        private void okButton_Click(object sender, EventArgs e) {
            // SelectedPage stays empty when nothing is selected; the button's DialogResult still
            // closes the form as OK.
            if ((this.pageList.SelectedItems != null)) {
                if ((this.pageList.SelectedItems.Count > 0)) {
                    // Only the first selected item counts, which is enough because MultiSelect is
                    // off.
                    this.SelectedPage = this.pageList.SelectedItems[0].Text;
                }
            }
        }

        private void pageList_DoubleClick(object sender, EventArgs e) {
            if (((this.pageList.SelectedItems == null) 
                        || (this.pageList.SelectedItems.Count == 0))) {
                return;
            }
            // Double-click sets the code and closes with the form's current DialogResult, not OK.
            this.SelectedPage = this.pageList.SelectedItems[0].Text;
            this.Close();
        }

        private void PageSelectDialog_Resize(object sender, EventArgs e) {
            // Margins keep the list and buttons in fixed offsets from the form edges; the minimum
            // form size keeps these widths positive.
            this.pageList.Size = new System.Drawing.Size((this.Width - 151), (this.Height - 129));
            // The buttons are centred on the form's midpoint: OK ends 8 pixels left of it and
            // Cancel starts 2 pixels right. At width 426 the midpoint is 213, so OK is at 128 and
            // Cancel at 215.
            this.okButton.Location = new System.Drawing.Point(((this.Width / 2) 
                            - 85), (this.Height - 70));
            this.cancelButton.Location = new System.Drawing.Point(((this.Width / 2) + 2), (this.Height - 70));
            // Traite la modif de taille des colonnes en charge pour Win7
            if ((this.pageList.Columns.Count >= 2)) {
                // The cast truncates the result, so with a ratio of 0.29 and a list 400 wide
                // column 0 becomes 116, and column 1 keeps its share in the same way.
                this.pageList.Columns[0].Width = ((int) ((this.column0Ratio 
                                * this.pageList.Width)));
                this.pageList.Columns[1].Width = ((int) ((this.column1Ratio 
                                * this.pageList.Width)));
            }
        }

        /// <summary>
        /// Disposes the designer container on explicit disposal, then lets the base form release
        /// its own resources.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing) {
                if ((this.components != null)) {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// These are initial layout values that the constructor, Load and Resize later override;
        /// AcceptButton and CancelButton map Enter to OK and Escape to Cancel.
        /// </summary>
        private void InitializeComponent() {
            this.iconPictureBox = new System.Windows.Forms.PictureBox();
            this.messagePanel = new DevComponents.DotNetBar.PanelEx();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.pageList = new RennoRio._BaseClasses.TorlevikListViewEx();
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();
            // iconPictureBox
            this.iconPictureBox.BackColor = System.Drawing.Color.Transparent;
            this.iconPictureBox.Location = new System.Drawing.Point(10, 10);
            this.iconPictureBox.Name = StringPool.GetString(22106);
            this.iconPictureBox.Size = new System.Drawing.Size(32, 32);
            this.iconPictureBox.TabIndex = 8;
            this.iconPictureBox.TabStop = false;
            // messagePanel
            this.messagePanel.AntiAlias = false;
            this.messagePanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.messagePanel.Location = new System.Drawing.Point(55, 17);
            this.messagePanel.Name = StringPool.GetString(22087);
            this.messagePanel.Size = new System.Drawing.Size(351, 23);
            this.messagePanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.messagePanel.Style.BorderWidth = 0;
            this.messagePanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.ItemTextNotSelected;
            this.messagePanel.Style.GradientAngle = 90;
            this.messagePanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.messagePanel.Style.WordWrap = true;
            this.messagePanel.TabIndex = 1;
            // cancelButton
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(211, 266);
            this.cancelButton.Name = StringPool.GetString(22157);
            this.cancelButton.Size = new System.Drawing.Size(77, 24);
            this.cancelButton.TabIndex = 4;
            this.cancelButton.Text = StringPool.GetString(8831);
            // okButton
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.okButton.Location = new System.Drawing.Point(128, 266);
            this.okButton.Name = StringPool.GetString(22179);
            this.okButton.Size = new System.Drawing.Size(77, 24);
            this.okButton.TabIndex = 3;
            this.okButton.Text = StringPool.GetString(8863);
            this.okButton.Click += new System.EventHandler(this.okButton_Click);
            // pageList
            this.pageList.Border.Class = StringPool.GetString(23623);
            this.pageList.Location = new System.Drawing.Point(70, 48);
            this.pageList.Name = StringPool.GetString(693515);
            this.pageList.Size = new System.Drawing.Size(275, 207);
            this.pageList.TabIndex = 2;
            this.pageList.UseCompatibleStateImageBehavior = false;
            this.pageList.DoubleClick += new System.EventHandler(this.pageList_DoubleClick);
            // PageSelectDialog
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(418, 302);
            this.Controls.Add(this.pageList);
            this.Controls.Add(this.messagePanel);
            this.Controls.Add(this.cancelButton);
            this.Controls.Add(this.okButton);
            this.Controls.Add(this.iconPictureBox);
            this.DoubleBuffered = true;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(426, 336);
            this.Name = StringPool.GetString(2247793);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Load += new System.EventHandler(this.PageSelectDialog_Load);
            this.Activated += new System.EventHandler(this.PageSelectDialog_Activated);
            this.Resize += new System.EventHandler(this.PageSelectDialog_Resize);
            ((System.ComponentModel.ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
