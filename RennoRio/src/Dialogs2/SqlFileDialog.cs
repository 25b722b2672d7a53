/*
 * A modal dialog over a SqlFileView tree that either returns an existing file (GetFile) or a
 * folder plus a file name to write (PutFile), placing the result in SelectedItem and closing with
 * DialogResult.OK. The first constructor opens in GetFile mode, because that is the default value
 * of mode. The second opens in PutFile mode with a single extension. newButton_Click can switch a
 * GetFile dialog to PutFile at run time, taking the extension from the first mask. The root combo,
 * filled on Load, replaces fileView.BasePath whenever its selection changes, and okButton_Click
 * does all the validation before the dialog closes.
 */
using DevComponents.DotNetBar;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using RennoRio;
using RennoRio._BaseClasses;
using static RennoRio.Globals;
using static RennoRio._Divers;


namespace Dialogs2
{
    internal class SqlFileDialog : BaseForm2007
    {

        // ================================================================================================== constructeurs

        public SqlFileDialog(string[] masks, MercatorApi.Api.SqlFilePathRoots root, bool allowNew)
        {
            // Arrays are references, so the stripping loop below rewrites the caller's masks
            // array, which is the same array later handed to fileView.FilesMasks.
            fileMasks = masks;
            InitializeComponent();
            iconPicture.Image = GetSystemImageQuestion();
            ChangeForeColor(Description);
            namePanel.Visible = false;
            DismissButton.Text = MercatorApi.Api.Iif_langue(Langue, 1);
            fileView.HideContextMenus = true;

            string basePath;
            // Only the first mask can set the base folder: if IsPathForSqlFileView accepts it, its
            // directory plus a trailing backslash is used. Otherwise the root enum member's name
            // is embedded as "sql<name>\".
            if (fileMasks != null)
            {
                if (fileMasks.Length > 0)
                {
                    if (MercatorApi.Api.IsPathForSqlFileView(fileMasks[0]))
                    {
                        basePath = MercatorApi.Api.AddBS(MercatorApi.Api.JustPath(fileMasks[0]));
                    }
                    else
                    {
                        basePath = "sql" + root + "\\";
                    }
                }
                else
                {
                    basePath = "sql" + root + "\\";
                }
            }
            else
            {
                basePath = "sql" + root + "\\";
            }

            int index = 0;
            if (fileMasks != null)
            {
                // Removes any directory part from every mask, so "reports\*.sql" becomes "*.sql"
                // and the tree filters on file patterns only.
                foreach (string mask in fileMasks)
                {
                    if (mask.Contains("\\"))
                    {
                        fileMasks[index] = mask.Substring(mask.LastIndexOf("\\") + 1);
                    }
                    index++;
                }
            }

            fileView.FilesMasks = masks;
            fileView.BasePath = basePath;
            fileView.ActionButton.Visible = false;
            fileView.DisableDragOut = true;
            fileView.FileNodeDoubleClicked += fileView_FileNodeDoubleClicked;
            NewFileButton.Text = Iif_langue(Langue, "&Nouveau", "&New", "&Neu");
            // namePanel stays hidden (set above) until newButton_Click reveals it, so a GetFile
            // dialog shows no name box at first.
            NewFileButton.Visible = allowNew;
        }


        /// <summary>
        /// A null extension turns this dialog into a folder picker: the name panel is hidden and
        /// okButton_Click returns the selected folder instead of a file path.
        /// </summary>
        public SqlFileDialog(string extension, MercatorApi.Api.SqlFilePathRoots root)
        {
            this.extension = extension;

            mode = Mode.PutFile;

            InitializeComponent();
            iconPicture.Image = GetSystemImageQuestion();
            ChangeForeColor(Description);
            DismissButton.Text = MercatorApi.Api.Iif_langue(Langue, 1);

            fileView.HideContextMenus = true;
            // With a null extension this mask becomes "*.", because concatenating null yields an
            // empty string.
            fileView.FilesMasks = new string[] { "*." + extension };
            fileView.BasePath = "sql" + root + "\\";
            fileView.ActionButton.Visible = false;
            fileView.DisableDragOut = true;
            fileView.FileNodeDoubleClicked += fileView_FileNodeDoubleClicked;
            // In PutFile mode a click on a node copies its text into nameBox, which lets an
            // existing file be picked as the target.
            fileView.FileNodeMouseDown += fileView_FileNodeMouseDown;
            if (extension != null)
            {
                extensionLabel.Text = "*." + extension;
            }
            else
            {
                namePanel.Visible = false;
            }
        }

        // ================================================================================================== événements

        private void SqlFileDialog_Load(object sender, EventArgs e)
        {
            headerPanel.BackColor = Globals.FormBackColorValue;
            buttonPanel.BackColor = Globals.FormBackColorValue;
            namePanel.BackColor = Globals.FormBackColorValue;

            // The separator line under the caption is drawn only for an empty style name or
            // "vistaaero".
            if (Globals.StyleName == "" || Globals.StyleName == "vistaaero")
            {
                DrawLineBelowCaption = true;
            }

            var roots = new List<TorlevikComboItem>();
            roots.Add(new TorlevikComboItem(Iif_langue(Langue, "Mon dossier documents", "My documents folder", "Mein Dokumentenordner"), "users_documents"));
            roots.Add(new TorlevikComboItem(Iif_langue(Langue, "Répertoire de l'application", "Répertoire de l'application", "Anwendungsverzeichnis"), "app"));
            roots.Add(new TorlevikComboItem(Iif_langue(Langue, "Répertoire de l'application\\mercatorense", "Application folder\\mercatorense", "Anwendungsverzeichnis\\Mercatorense"), "torlevikense"));

            // The sqlN root is offered only when MercatorVersion is 830 or higher.
            if (Globals.MercatorVersion >= 830)
            {
                roots.Add(new TorlevikComboItem(Iif_langue(Langue, "Répertoire 'sqlN' de l'application", "Répertoire 'sqlN' de l'application", "Répertoire 'sqlN' de l'application"), "@sqlN"));
            }


            rootCombo.DisplayMember = "Text";
            rootCombo.ValueMember = "Value";
            rootCombo.DataSource = roots;
            // The initial value is set before the handler is attached, so populating the combo
            // does not reassign BasePath.
            rootCombo.SelectedValue = fileView.BasePath;
            rootCombo.SelectedValueChanged += rootCombo_SelectedValueChanged;
        }


        private void rootCombo_SelectedValueChanged(object sender, EventArgs e)
        {
            if (rootCombo.SelectedValue != null)
            {
                fileView.BasePath = rootCombo.SelectedValue.ToString();
            }
        }


        private void SqlFileDialog_Shown(object sender, EventArgs e)
        {
            if (mode == Mode.PutFile)
            {
                // Selecting the first node gives the tree a folder selection for PutFile, which
                // assumes the tree has at least one node.
                fileView.FileTree.SelectedNode = fileView.FileTree.Nodes[0];
                nameBox.Focus();
            }
        }


        private void okButton_Click(object sender, EventArgs e)
        {
            switch (mode)
            {
                case Mode.GetFile:

                    // If no file node is selected, DialogResult is left unset and the dialog stays
                    // open.
                    SelectedItem = fileView.SelectedFileNode;

                    if (SelectedItem != null)
                    {
                        DialogResult = DialogResult.OK;
                    }

                    break;


                default:

                    if (extension == null)
                    {
                        SelectedItem = fileView.SelectedFolderNode;

                        if (SelectedItem != null)
                        {
                            DialogResult = DialogResult.OK;
                        }
                    }
                    else
                    {
                        // When a file node is selected, the selection moves up to its parent
                        // folder, so the existence check and the returned path refer to the folder
                        // that contains it.
                        if (fileView.FileTree.SelectedNode != null)
                        {
                            if (fileView.FileTree.SelectedNode is SqlFileView.SqlFileNode)
                            {
                                if (!((SqlFileView.SqlFileNode)fileView.FileTree.SelectedNode).IsFolder)
                                {
                                    fileView.FileTree.SelectedNode = fileView.FileTree.SelectedNode.Parent;
                                }
                            }
                        }

                        if (fileView.SelectedFolderNode == null)
                        {
                            return;
                        }

                        if (nameBox.Text.Trim() == "")
                        {
                            FocusError(nameBox);
                            return;
                        }

                        // The name is normalised here because pressing Enter triggers AcceptButton
                        // without leaving nameBox, so Leave may not have fired yet. For example,
                        // with extension "sql", "report" becomes "report.sql" before the duplicate
                        // check.
                        nameBox_Leave(null, null);

                        if (FileExistsInFolder(fileView.FileTree.SelectedNode))
                        {
                            // A No answer returns without a result, keeping the dialog open so the
                            // name can be edited.
                            if (!Dialogs.AnswerYesNo(string.Format(Iif_langue(Langue, "Le fichier '{0}' existe déjà.", "File '{0}' already exists.", "Die Datei '{0}' existiert bereits."), nameBox.Text) + "\r\n" + Iif_langue(Langue, "Remplacez-vous le fichier existant par le nouveau ?", "Should the existing file be replaced by the new one?", "Soll die vorhandene Datei durch die neue ersetzt werden?")))
                            {
                                return;
                            }
                        }

                        // The result is the folder node's string form joined to the name, e.g. a
                        // folder "reports" and "q.sql" give "reports\q.sql".
                        SelectedItem = fileView.SelectedFolderNode + "\\" + nameBox.Text;
                        DialogResult = DialogResult.OK;
                    }

                    break;
            }

        }


        /// <summary>
        /// Compares upper-cased texts of the node's direct children only, with no recursion, so
        /// "Q.SQL" matches a child "q.sql" but a file in a subfolder does not.
        /// </summary>
        private bool FileExistsInFolder(DevComponents.AdvTree.Node folderNode)
        {
            string sText = nameBox.Text.ToUpper();

            foreach (DevComponents.AdvTree.Node node in folderNode.Nodes)
            {
                if (node.Text.ToUpper() == sText)
                {
                    return true;
                }
            }

            return false;
        }


        private void fileView_FileNodeDoubleClicked(object sender, SqlFileView.FileNodeDoubleClickedEventArgs e)
        {
            // The event is always cancelled. In GetFile mode a double click behaves like OK, and
            // in PutFile mode it does nothing else.
            e.Cancel = true;
            if (mode == Mode.GetFile)
            {
                okButton_Click(null, null);
            }
        }


        private void fileView_FileNodeMouseDown(object sender, SqlFileView.FileNodeMouseDownEventArgs e)
        {
            nameBox.Text = e.Node.Text;
            e.Cancel = true;
        }


        /// <summary>
        /// Trims the name and appends ".extension" unless the name already ends with it in any
        /// letter case, e.g. "DATA.SQL" is kept while "data" becomes "data.sql". An empty extension
        /// adds no suffix.
        /// </summary>
        private void nameBox_Leave(object sender, EventArgs e)
        {
            nameBox.Text = nameBox.Text.Trim();
            if (nameBox.Text != "")
            {
                if (extension != "")
                {
                    if (!nameBox.Text.ToUpper().EndsWith("." + extension.ToUpper()))
                    {
                        nameBox.Text += "." + extension;
                    }
                }
            }
        }


        /// <summary>
        /// Switches a GetFile dialog to PutFile. The button hides itself, so this runs at most once
        /// per dialog.
        /// </summary>
        private void newButton_Click(object sender, EventArgs e)
        {
            NewFileButton.Visible = false;
            namePanel.BackColor = BackColor;
            namePanel.Visible = true;
            mode = Mode.PutFile;
            // Removing the handler before adding it keeps exactly one subscription, since the
            // constructor already attached it.
            fileView.FileNodeDoubleClicked -= fileView_FileNodeDoubleClicked;
            fileView.FileNodeDoubleClicked += fileView_FileNodeDoubleClicked;
            fileView.FileNodeMouseDown += fileView_FileNodeMouseDown;

            if (fileMasks != null)
            {
                if (fileMasks.Length > 0)
                {
                    // Appending "|" gives StrExtract an end marker, so "*.sql" yields "sql". This
                    // works only because the masks were already stripped of directories.
                    extension = MercatorApi.Api.StrExtract(fileMasks[0] + "|", "*.", "|");

                    extensionLabel.Text = "*." + extension;
                }
                else
                {
                    extension = "";
                    extensionLabel.Text = "";
                }
            }
            else
            {
                extension = "";
                extensionLabel.Text = "";
            }

            // fileView.FilesMasks still holds the original masks, so the tree filter is unchanged
            // after the switch.
            fileMasks = null;

            fileView.FileTree.SelectedNode = fileView.FileTree.Nodes[0];

            nameBox.Focus();
        }


        // ================================================================================================== méthodes

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer components only on explicit disposal, then lets the base form
            // release its own resources.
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
        /// Designer generated code. 
        /// </summary>
        private void InitializeComponent()
        {
            buttonPanel = new System.Windows.Forms.Panel();
            NewFileButton = new DevComponents.DotNetBar.ButtonX();
            rootCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            DismissButton = new DevComponents.DotNetBar.ButtonX();
            okButton = new DevComponents.DotNetBar.ButtonX();
            headerPanel = new System.Windows.Forms.Panel();
            Description = new DevComponents.DotNetBar.PanelEx();
            iconPicture = new System.Windows.Forms.PictureBox();
            namePanel = new System.Windows.Forms.Panel();
            extensionLabel = new RennoRio._BaseClasses.LabelX();
            nameBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            fileView = new RennoRio._BaseClasses.SqlFileView();
            buttonPanel.SuspendLayout();
            headerPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)iconPicture).BeginInit();
            namePanel.SuspendLayout();
            SuspendLayout();
            // 
            // buttonPanel
            // 
            buttonPanel.Controls.Add(NewFileButton);
            buttonPanel.Controls.Add(rootCombo);
            buttonPanel.Controls.Add(DismissButton);
            buttonPanel.Controls.Add(okButton);
            buttonPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            buttonPanel.Location = new System.Drawing.Point(0, 415);
            buttonPanel.Name = "buttonPanel";
            buttonPanel.Size = new System.Drawing.Size(519, 45);
            buttonPanel.TabIndex = 3;
            // 
            // NewFileButton
            // 
            NewFileButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            NewFileButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            NewFileButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            NewFileButton.Location = new System.Drawing.Point(345, 11);
            NewFileButton.Name = "NewFileButton";
            NewFileButton.Size = new System.Drawing.Size(77, 24);
            NewFileButton.TabIndex = 3;
            NewFileButton.Text = "&Nouveau";
            NewFileButton.Visible = false;
            NewFileButton.Click += newButton_Click;
            // 
            // rootCombo
            // 
            rootCombo.DisplayMember = "Text";
            rootCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            rootCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            rootCombo.FormattingEnabled = true;
            rootCombo.ItemHeight = 14;
            rootCombo.Location = new System.Drawing.Point(11, 13);
            rootCombo.Name = "rootCombo";
            rootCombo.Size = new System.Drawing.Size(135, 20);
            rootCombo.Style = eDotNetBarStyle.StyleManagerControlled;
            rootCombo.TabIndex = 0;
            // 
            // DismissButton
            // 
            DismissButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            DismissButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            DismissButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            DismissButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            DismissButton.Location = new System.Drawing.Point(262, 11);
            DismissButton.Name = "DismissButton";
            DismissButton.Size = new System.Drawing.Size(77, 24);
            DismissButton.TabIndex = 2;
            DismissButton.Text = "Annuler";
            // 
            // okButton
            // 
            okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            okButton.Anchor = System.Windows.Forms.AnchorStyles.Top;
            okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Magenta;
            okButton.Location = new System.Drawing.Point(179, 11);
            okButton.Name = "okButton";
            okButton.Size = new System.Drawing.Size(77, 24);
            okButton.TabIndex = 1;
            okButton.Text = "&Ok";
            okButton.Click += okButton_Click;
            // 
            // headerPanel
            // 
            headerPanel.Controls.Add(Description);
            headerPanel.Controls.Add(iconPicture);
            headerPanel.Dock = System.Windows.Forms.DockStyle.Top;
            headerPanel.Location = new System.Drawing.Point(0, 0);
            headerPanel.Name = "headerPanel";
            headerPanel.Size = new System.Drawing.Size(519, 53);
            headerPanel.TabIndex = 0;
            // 
            // Description
            // 
            Description.AntiAlias = false;
            Description.CanvasColor = System.Drawing.SystemColors.Control;
            Description.Location = new System.Drawing.Point(53, 17);
            Description.Name = "Description";
            Description.Size = new System.Drawing.Size(454, 32);
            Description.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            Description.Style.BorderWidth = 0;
            Description.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            Description.Style.GradientAngle = 90;
            Description.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            Description.Style.WordWrap = true;
            Description.TabIndex = 8;
            // 
            // iconPicture
            // 
            iconPicture.BackColor = System.Drawing.Color.Transparent;
            iconPicture.Location = new System.Drawing.Point(10, 10);
            iconPicture.Name = "iconPicture";
            iconPicture.Size = new System.Drawing.Size(32, 32);
            iconPicture.TabIndex = 9;
            iconPicture.TabStop = false;
            // 
            // namePanel
            // 
            namePanel.Controls.Add(extensionLabel);
            namePanel.Controls.Add(nameBox);
            namePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            namePanel.Location = new System.Drawing.Point(0, 378);
            namePanel.Name = "namePanel";
            namePanel.Size = new System.Drawing.Size(519, 37);
            namePanel.TabIndex = 2;
            // 
            // extensionLabel
            // 
            extensionLabel.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            // 
            // 
            // 
            extensionLabel.BackgroundStyle.Class = "";
            extensionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            extensionLabel.Location = new System.Drawing.Point(432, 8);
            extensionLabel.Name = "extensionLabel";
            extensionLabel.Size = new System.Drawing.Size(75, 23);
            extensionLabel.TabIndex = 1;
            extensionLabel.Text = "extensionLabel";
            extensionLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            // 
            // nameBox
            // 
            nameBox.Anchor = System.Windows.Forms.AnchorStyles.Top;
            // 
            // 
            // 
            nameBox.Border.Class = "TextBoxBorder";
            nameBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            nameBox.Location = new System.Drawing.Point(151, 9);
            nameBox.Name = "nameBox";
            nameBox.Size = new System.Drawing.Size(215, 20);
            nameBox.TabIndex = 0;
            nameBox.Leave += nameBox_Leave;
            // 
            // fileView
            // 
            fileView.BasePath = "";
            fileView.Dock = System.Windows.Forms.DockStyle.Fill;
            fileView.Enabled = false;
            fileView.FilesMasks = null;
            fileView.Location = new System.Drawing.Point(0, 53);
            fileView.Name = "fileView";
            fileView.ReadOnly = true;
            fileView.Size = new System.Drawing.Size(519, 325);
            fileView.TabIndex = 1;
            // 
            // SqlFileDialog
            // 
            AcceptButton = okButton;
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            CancelButton = DismissButton;
            ClientSize = new System.Drawing.Size(519, 460);
            Controls.Add(fileView);
            Controls.Add(namePanel);
            Controls.Add(headerPanel);
            Controls.Add(buttonPanel);
            DoubleBuffered = true;
            Name = "SqlFileDialog";
            ShowIcon = false;
            Load += SqlFileDialog_Load;
            Shown += SqlFileDialog_Shown;
            buttonPanel.ResumeLayout(false);
            headerPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)iconPicture).EndInit();
            namePanel.ResumeLayout(false);
            ResumeLayout(false);
        }


        // ================================================================================================== variables globales

        internal string SelectedItem;
        /// <summary>
        /// The default value is GetFile, which the first constructor relies on.
        /// </summary>
        private Mode mode;
        /// <summary>
        /// A null extension means folder picking, an empty string means no suffix is appended, and
        /// any other value is enforced on the typed name.
        /// </summary>
        private string extension;
        /// <summary>
        /// Holds the masks after directory stripping, and is cleared once newButton_Click has read
        /// the extension from it.
        /// </summary>
        private string[] fileMasks;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Panel buttonPanel;
        internal DevComponents.DotNetBar.ButtonX DismissButton;
        private DevComponents.DotNetBar.ButtonX okButton;
        private System.Windows.Forms.Panel headerPanel;
        internal DevComponents.DotNetBar.PanelEx Description;
        private System.Windows.Forms.PictureBox iconPicture;
        private DevComponents.DotNetBar.Controls.ComboBoxEx rootCombo;
        private System.Windows.Forms.Panel namePanel;
        private RennoRio._BaseClasses.SqlFileView fileView;
        private RennoRio._BaseClasses.LabelX extensionLabel;
        internal DevComponents.DotNetBar.ButtonX NewFileButton;
        internal DevComponents.DotNetBar.Controls.TextBoxX nameBox;
        /// <summary>
        /// GetFile returns an existing file node, while PutFile returns a folder, or a folder plus
        /// a name when an extension is set.
        /// </summary>
        private enum Mode
        {
            GetFile,
            PutFile
        }  // Mode
    }
}
