/*
 * Shows a modal folder picker over the SQL file store, listing only the folders under one project
 * root. The constructor points the file view at the root it is given. On load, the combo box is
 * filled with three roots and preselected to match that path, and later selections re-point the
 * view. OK or a double click copies the view's selected folder node into SelectedFolder and closes
 * with OK only when that node is non-null. Cancel closes through the button's own DialogResult.
 */
namespace Dialogs2
{
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using MercatorApi;
    using RennoRio;
    using RennoRio._BaseClasses;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    /// <summary>
    /// Dialog that lets the user choose a folder in the SQL file store.
    /// </summary>
    internal class SqlFolderPickerForm : BaseForm2007
    {
        /// <summary>
        /// The selected folder.
        /// </summary>
        internal string SelectedFolder;

        private System.ComponentModel.IContainer components;

        private Panel bottomPanel;

        private Panel headerPanel;

        internal PanelEx PathDisplay;

        private PictureBox iconPictureBox;

        private ComboBoxEx rootComboBox;

        /// <summary>
        /// ButtonCancel
        /// </summary>
        internal ButtonX CancelButtonX;

        private ButtonX okButton;

        private SqlFileView fileView;

        /// <summary>
        /// Initializes a new instance of the SqlFolderPickerForm class.
        /// </summary>
        /// <param name="root">
        /// The root of the file store to browse.
        /// </param>
        public SqlFolderPickerForm(Api.SqlFilePathRoots root)
        {
            InitializeComponent();
            this.iconPictureBox.Image = _Divers.GetSystemImageQuestion();
            _Divers.ChangeForeColor(this.PathDisplay);
            this.CancelButtonX.Text = Api.Iif_langue(Globals.Langue, 1);
            this.fileView.HideContextMenus = true;
            this.fileView.OnlyDir = true;
            // The root's name forms the path, so a root named Envi gives "/Projects/Envi/". That
            // is the same string the matching combo item holds as its value, which lets OnFormLoad
            // preselect it.
            this.fileView.BasePath = "/Projects/" + root.ToString() + "/";
            this.fileView.ActionButton.Visible = false;
            this.fileView.DisableDragOut = true;
            this.fileView.FileNodeDoubleClicked += this.OnFileNodeDoubleClicked;
        }

        private void OnFormLoad(object sender, EventArgs e)
        {
            this.headerPanel.BackColor = Globals.FormBackColorValue;
            this.bottomPanel.BackColor = Globals.FormBackColorValue;
            if (Globals.StyleName == "frmDocLib2007" || Globals.StyleName == "frmDocLib2010")
            {
                base.DrawLineBelowCaption = true;
            }

            List<TorlevikComboItem> items = new List<TorlevikComboItem>();
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Envi", "Envi", "Resources/Images/16x16/Envi.png"), "/Projects/Envi/"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Trailers !", "Trailers !", "Resources/Images/16x16/Trailer.png"), "/Projects/Trailers/"));
            items.Add(new TorlevikComboItem(_Divers.Iif_langue(Globals.Langue, "Galeries", "Galeries", "Resources/Images/16x16/Images.png"), "/Projects/Galeries/"));
            this.rootComboBox.DisplayMember = "c55c201de6b4552505a90da37207d27a3";
            this.rootComboBox.ValueMember = "ce5161ec89c574adad401a27ad567b554";
            this.rootComboBox.DataSource = items;
            // Selects the item whose value equals the constructor's BasePath; a root with no
            // matching item leaves the view on that path anyway.
            this.rootComboBox.SelectedValue = this.fileView.BasePath;
            // Attached only after DataSource and SelectedValue are assigned, so the change events
            // those assignments raise do not reach OnRootChanged.
            this.rootComboBox.SelectedValueChanged += this.OnRootChanged;
        }

        private void OnRootChanged(object sender, EventArgs e)
        {
            // Skips the update while no item is selected, keeping the current BasePath.
            if (this.rootComboBox.SelectedValue != null)
            {
                this.fileView.BasePath = this.rootComboBox.SelectedValue.ToString();
            }
        }

        private void OnOkClick(object sender, EventArgs e)
        {
            this.SelectedFolder = this.fileView.SelectedFolderNode;
            // With no folder node selected, DialogResult stays unset and the form remains open,
            // because the OK button carries no DialogResult of its own.
            if (this.SelectedFolder != null)
            {
                this.DialogResult = DialogResult.OK;
            }
        }

        private void OnFileNodeDoubleClicked(object sender, SqlFileView.FileNodeDoubleClickedEventArgs e)
        {
            // Cancels the view's own handling of the double click and treats it as a press of OK,
            // with the same null check.
            e.Cancel = true;
            this.OnOkClick(null, null);
        }

        /// <summary>
        /// Dispose
        /// </summary>
        /// <param name="disposing">
        /// The disposing.
        /// </param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.bottomPanel = new Panel();
            this.rootComboBox = new ComboBoxEx();
            this.CancelButtonX = new ButtonX();
            this.okButton = new ButtonX();
            this.headerPanel = new Panel();
            this.PathDisplay = new PanelEx();
            this.iconPictureBox = new PictureBox();
            this.fileView = new SqlFileView();
            this.bottomPanel.SuspendLayout();
            this.headerPanel.SuspendLayout();
            ((ISupportInitialize)(this.iconPictureBox)).BeginInit();
            this.SuspendLayout();

            // panel1
            this.bottomPanel.Controls.Add(this.rootComboBox);
            this.bottomPanel.Controls.Add(this.CancelButtonX);
            this.bottomPanel.Controls.Add(this.okButton);
            this.bottomPanel.Dock = DockStyle.Bottom;
            this.bottomPanel.Location = new Point(0, 415);
            this.bottomPanel.Name = "panel1";
            this.bottomPanel.Size = new Size(519, 45);
            this.bottomPanel.TabIndex = 3;

            // ComboCommande
            this.rootComboBox.DisplayMember = "Text";
            this.rootComboBox.DrawMode = DrawMode.OwnerDrawFixed;
            this.rootComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
            this.rootComboBox.FormattingEnabled = true;
            this.rootComboBox.ItemHeight = 14;
            this.rootComboBox.Location = new Point(11, 13);
            this.rootComboBox.Name = "ComboCommande";
            this.rootComboBox.Size = new Size(135, 20);
            this.rootComboBox.Style = eDotNetBarStyle.StyleManagerControlled;
            this.rootComboBox.TabIndex = 0;

            // ButtonCancel
            this.CancelButtonX.AccessibleRole = AccessibleRole.PushButton;
            this.CancelButtonX.Anchor = AnchorStyles.Top;
            this.CancelButtonX.ColorTable = eButtonColor.Flat;
            this.CancelButtonX.DialogResult = DialogResult.Cancel;
            this.CancelButtonX.Location = new Point(262, 11);
            this.CancelButtonX.Name = "ButtonCancel";
            this.CancelButtonX.Size = new Size(77, 24);
            this.CancelButtonX.TabIndex = 2;
            this.CancelButtonX.Text = "Annuler";

            // buttonSelectFolder
            this.okButton.AccessibleRole = AccessibleRole.PushButton;
            this.okButton.Anchor = AnchorStyles.Top;
            this.okButton.ColorTable = eButtonColor.Flat;
            this.okButton.Location = new Point(179, 11);
            this.okButton.Name = "buttonSelectFolder";
            this.okButton.Size = new Size(77, 24);
            this.okButton.TabIndex = 1;
            this.okButton.Text = "OK";
            this.okButton.Click += this.OnOkClick;

            // panelImageHeader
            this.headerPanel.Controls.Add(this.PathDisplay);
            this.headerPanel.Controls.Add(this.iconPictureBox);
            this.headerPanel.Dock = DockStyle.Top;
            this.headerPanel.Location = new Point(0, 0);
            this.headerPanel.Name = "panelImageHeader";
            this.headerPanel.Size = new Size(519, 53);
            this.headerPanel.TabIndex = 0;

            // panelInfosText
            this.PathDisplay.AntiAlias = false;
            this.PathDisplay.CanvasColor = SystemColors.Control;
            this.PathDisplay.Location = new Point(53, 17);
            this.PathDisplay.Name = "panelInfosText";
            this.PathDisplay.Size = new Size(454, 32);
            this.PathDisplay.Style.Border = eBorderType.None;
            this.PathDisplay.Style.BorderWidth = 0;
            this.PathDisplay.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.PathDisplay.Style.GradientAngle = 90;
            this.PathDisplay.Style.LineAlignment = StringAlignment.Near;
            this.PathDisplay.Style.WordWrap = true;
            this.PathDisplay.TabIndex = 8;

            // pictureBoxIcon
            this.iconPictureBox.BackColor = Color.Transparent;
            this.iconPictureBox.Location = new Point(10, 10);
            this.iconPictureBox.Name = "pictureBoxIcon";
            this.iconPictureBox.Size = new Size(32, 32);
            this.iconPictureBox.TabIndex = 9;
            this.iconPictureBox.TabStop = false;

            // file
            this.fileView.BasePath = "";
            this.fileView.Dock = DockStyle.Fill;
            this.fileView.Enabled = false;
            this.fileView.FilesMasks = null;
            this.fileView.Location = new Point(0, 53);
            this.fileView.Name = "file";
            this.fileView.ReadOnly = true;
            this.fileView.Size = new Size(519, 362);
            this.fileView.TabIndex = 1;

            // FormOpenFolder
            this.AcceptButton = this.okButton;
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.CancelButtonX;
            this.ClientSize = new Size(519, 460);
            this.Controls.Add(this.fileView);
            this.Controls.Add(this.headerPanel);
            this.Controls.Add(this.bottomPanel);
            this.DoubleBuffered = true;
            this.Name = "FormOpenFolder";
            this.ShowIcon = false;
            this.Load += this.OnFormLoad;
            this.bottomPanel.ResumeLayout(false);
            this.headerPanel.ResumeLayout(false);
            ((ISupportInitialize)(this.iconPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
