using System;
using System.Data.OleDb;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using Mercator;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.Forms.Param
{
    public partial class ParamOptionsForm : RennoRio._BaseClasses.BaseForm, RennoRio.Interfaces.IExternalForm
    {
        #region Components et initialisation
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamOptionsForm));
            this.acceptButton = new RennoRio.BoutonsPro.BleuPro();
            this.cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.importButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.detailSplitter = new System.Windows.Forms.SplitContainer();
            this.optionsTree = new DevComponents.AdvTree.AdvTree();
            this.headerNode = new Dialogs2.DescribedNode();
            this.rowNode = new Dialogs2.DescribedNode();
            this.optionNode = new Dialogs2.DescribedNode();
            this.summaryNode = new Dialogs2.DescribedNode();
            this.footerNode = new Dialogs2.DescribedNode();
            this.detailNode = new Dialogs2.DescribedNode();
            this.remarkNode = new Dialogs2.DescribedNode();
            this.advancedNode = new Dialogs2.DescribedNode();
            this.helpNode = new Dialogs2.DescribedNode();
            this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
            this.elementStyle = new DevComponents.DotNetBar.ElementStyle();
            this.sidePanel = new System.Windows.Forms.Panel();
            this.applyButton = new DevComponents.DotNetBar.ButtonX();
            this.okButton = new DevComponents.DotNetBar.ButtonX();
            this.filterCombo = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.searchBox = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.firstLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.secondLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.copyPanel = new RennoRio._BaseClasses.TextPanelWithCopy();
            this.acceptButton.SuspendLayout();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.Panel2.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            this.detailSplitter.Panel1.SuspendLayout();
            this.detailSplitter.Panel2.SuspendLayout();
            this.detailSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.optionsTree)).BeginInit();
            this.sidePanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // acceptButton
            // 
            this.acceptButton.Controls.Add(this.cancelButton);
            this.acceptButton.Controls.Add(this.importButton);
            this.acceptButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.acceptButton.Location = new System.Drawing.Point(0, 501);
            this.acceptButton.MaximumSize = new System.Drawing.Size(0, 0);
            this.acceptButton.MinimumSize = new System.Drawing.Size(0, 0);
            this.acceptButton.Name = "bottomPanel";
            this.acceptButton.PrefUserName = null;
            this.acceptButton.Size = new System.Drawing.Size(892, 58);
            this.acceptButton.TabIndex = 1;
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.cancelButton.Location = new System.Drawing.Point(297, 6);
            this.cancelButton.Name = "cancelButton";
            this.cancelButton.Size = new System.Drawing.Size(120, 48);
            this.cancelButton.SubItemsExpandWidth = 16;
            this.cancelButton.TabIndex = 3;
            this.cancelButton.Text = "Enregistrer et fermer";
            this.cancelButton.TextE = "Save and close";
            this.cancelButton.TextN = "Annuler";
            this.cancelButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.ApplyParamsOnClick);
            // 
            // importButton
            // 
            this.importButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.importButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.importButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.importButton.Location = new System.Drawing.Point(165, 6);
            this.importButton.Name = "okButton";
            this.importButton.Size = new System.Drawing.Size(120, 48);
            this.importButton.SubItemsExpandWidth = 16;
            this.importButton.TabIndex = 2;
            this.importButton.Text = "Fermer";
            this.importButton.TextE = "Close";
            this.importButton.TextN = "Quitter";
            this.importButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.CloseForm);
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.Location = new System.Drawing.Point(0, 0);
            this.mainSplitter.Name = "FormDessousSplit";
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.Controls.Add(this.detailSplitter);
            // 
            // mainSplitter.Panel2
            // 
            this.mainSplitter.Panel2.Controls.Add(this.copyPanel);
            this.mainSplitter.Size = new System.Drawing.Size(892, 501);
            this.mainSplitter.SplitterDistance = 571;
            this.mainSplitter.TabIndex = 2;
            // 
            // detailSplitter
            // 
            this.detailSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.detailSplitter.Location = new System.Drawing.Point(0, 0);
            this.detailSplitter.Name = "FormDessusSplit";
            this.detailSplitter.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // detailSplitter.Panel1
            // 
            this.detailSplitter.Panel1.Controls.Add(this.optionsTree);
            // 
            // detailSplitter.Panel2
            // 
            this.detailSplitter.Panel2.Controls.Add(this.sidePanel);
            this.detailSplitter.Size = new System.Drawing.Size(571, 501);
            this.detailSplitter.SplitterDistance = 424;
            this.detailSplitter.TabIndex = 3;
            // 
            // optionsTree
            // 
            this.optionsTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.optionsTree.AllowDrop = true;
            this.optionsTree.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.optionsTree.BackgroundStyle.Class = "TreeBorderKey";
            this.optionsTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.optionsTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.optionsTree.LicenseKey = "YOUR-ADVTREE-LICENSE-KEY";
            this.optionsTree.Location = new System.Drawing.Point(0, 0);
            this.optionsTree.Name = "parametresTree";
            this.optionsTree.Nodes.AddRange(new DevComponents.AdvTree.Node[] {
            this.headerNode,
            this.rowNode,
            this.optionNode,
            this.summaryNode,
            this.footerNode,
            this.detailNode,
            this.remarkNode,
            this.advancedNode,
            this.helpNode});
            this.optionsTree.NodesConnector = this.nodeConnector;
            this.optionsTree.NodeStyle = this.elementStyle;
            this.optionsTree.PathSeparator = ";";
            this.optionsTree.Size = new System.Drawing.Size(571, 424);
            this.optionsTree.Styles.Add(this.elementStyle);
            this.optionsTree.TabIndex = 0;
            this.optionsTree.Text = "advTree1";
            // 
            // headerNode
            // 
            this.headerNode.Image = global::Dialogs2.Resources2.folder16;
            this.headerNode.Name = "node9";
            this.headerNode.Description = null;
            this.headerNode.Text = "Système";
            // 
            // rowNode
            // 
            this.rowNode.Image = global::Dialogs2.Resources2.folder16;
            this.rowNode.Name = "node10";
            this.rowNode.Description = null;
            this.rowNode.Text = "Base de données";
            // 
            // optionNode
            // 
            this.optionNode.Image = global::Dialogs2.Resources2.folder16;
            this.optionNode.Name = "node11";
            this.optionNode.Description = null;
            this.optionNode.Text = "Liens externes";
            // 
            // summaryNode
            // 
            this.summaryNode.Image = global::Dialogs2.Resources2.folder16;
            this.summaryNode.Name = "node12";
            this.summaryNode.Description = null;
            this.summaryNode.Text = "Prairies";
            // 
            // footerNode
            // 
            this.footerNode.Image = global::Dialogs2.Resources2.folder16;
            this.footerNode.Name = "node13";
            this.footerNode.Description = null;
            this.footerNode.Text = "Cartographie";
            // 
            // detailNode
            // 
            this.detailNode.Image = global::Dialogs2.Resources2.folder16;
            this.detailNode.Name = "node14";
            this.detailNode.Description = null;
            this.detailNode.Text = "Echantillons";
            // 
            // remarkNode
            // 
            this.remarkNode.Image = global::Dialogs2.Resources2.folder16;
            this.remarkNode.Name = "node15";
            this.remarkNode.Description = null;
            this.remarkNode.Text = "Apparence";
            // 
            // advancedNode
            // 
            this.advancedNode.Image = global::Dialogs2.Resources2.folder16;
            this.advancedNode.Name = "node16";
            this.advancedNode.Description = null;
            this.advancedNode.Text = "Export";
            // 
            // helpNode
            // 
            this.helpNode.Image = global::Dialogs2.Resources2.folder16;
            this.helpNode.Name = "node17";
            this.helpNode.Description = null;
            this.helpNode.Text = "Normes qualité";
            // 
            // nodeConnector
            // 
            this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // elementStyle
            // 
            this.elementStyle.Class = "";
            this.elementStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.elementStyle.Name = "elementStyle1";
            this.elementStyle.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // sidePanel
            // 
            this.sidePanel.BackColor = System.Drawing.Color.White;
            this.sidePanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.sidePanel.Controls.Add(this.applyButton);
            this.sidePanel.Controls.Add(this.okButton);
            this.sidePanel.Controls.Add(this.filterCombo);
            this.sidePanel.Controls.Add(this.searchBox);
            this.sidePanel.Controls.Add(this.firstLabel);
            this.sidePanel.Controls.Add(this.secondLabel);
            this.sidePanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.sidePanel.Location = new System.Drawing.Point(0, 0);
            this.sidePanel.Name = "panel2";
            this.sidePanel.Size = new System.Drawing.Size(571, 73);
            this.sidePanel.TabIndex = 0;
            // 
            // applyButton
            // 
            this.applyButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.applyButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.applyButton.Enabled = false;
            this.applyButton.Image = global::Dialogs2.Resources2.filtrer_remove32;
            this.applyButton.Location = new System.Drawing.Point(448, 15);
            this.applyButton.Name = "nextButtonX";
            this.applyButton.Size = new System.Drawing.Size(40, 40);
            this.applyButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.applyButton.TabIndex = 5;
            this.applyButton.Click += new System.EventHandler(this.ShowAllOptions);
            // 
            // okButton
            // 
            this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.okButton.Enabled = false;
            this.okButton.Image = global::Dialogs2.Resources2.filtrer32;
            this.okButton.Location = new System.Drawing.Point(387, 15);
            this.okButton.Name = "previousButtonX";
            this.okButton.Size = new System.Drawing.Size(40, 40);
            this.okButton.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.okButton.TabIndex = 4;
            this.okButton.Click += new System.EventHandler(this.RunSearch);
            // 
            // filterCombo
            // 
            this.filterCombo.DisplayMember = "Text";
            this.filterCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.filterCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.filterCombo.FormattingEnabled = true;
            this.filterCombo.ItemHeight = 14;
            this.filterCombo.Location = new System.Drawing.Point(149, 44);
            this.filterCombo.Name = "comboBoxExSearchType";
            this.filterCombo.Size = new System.Drawing.Size(197, 20);
            this.filterCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.filterCombo.TabIndex = 3;
            // 
            // searchBox
            // 
            // 
            // 
            // 
            this.searchBox.Border.Class = "TextBoxBorder";
            this.searchBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.searchBox.Location = new System.Drawing.Point(149, 15);
            this.searchBox.Name = "textBoxXSearch";
            this.searchBox.Size = new System.Drawing.Size(197, 20);
            this.searchBox.TabIndex = 2;
            this.searchBox.TextChanged += new System.EventHandler(this.UpdateSearchButton);
            this.searchBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.OnSearchKeyDown);
            // 
            // firstLabel
            // 
            this.firstLabel.BackgroundStyle.Class = "";
            this.firstLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.firstLabel.Location = new System.Drawing.Point(11, 41);
            this.firstLabel.Name = "mercatorLabelSearchType";
            this.firstLabel.Size = new System.Drawing.Size(132, 23);
            this.firstLabel.TabIndex = 1;
            this.firstLabel.Text = "Type recherche";
            this.firstLabel.Text0 = "";
            this.firstLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.firstLabel.TextE = "Search type";
            this.firstLabel.TextN = "Type recherche";
            // 
            // secondLabel
            // 
            this.secondLabel.BackgroundStyle.Class = "";
            this.secondLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.secondLabel.Location = new System.Drawing.Point(11, 12);
            this.secondLabel.Name = "mercatorLabelXSearch";
            this.secondLabel.Size = new System.Drawing.Size(132, 23);
            this.secondLabel.TabIndex = 0;
            this.secondLabel.Text = "Chercher";
            this.secondLabel.Text0 = "";
            this.secondLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.secondLabel.TextE = "Search";
            this.secondLabel.TextN = "Chercher";
            // 
            // copyPanel
            // 
            this.copyPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.copyPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.copyPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.copyPanel.Location = new System.Drawing.Point(0, 0);
            this.copyPanel.Name = "AideRTF";
            this.copyPanel.Size = new System.Drawing.Size(317, 501);
            // 
            // 
            // 
            this.copyPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.copyPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.copyPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.copyPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.copyPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.copyPanel.Style.GradientAngle = 90;
            this.copyPanel.Style.LineAlignment = System.Drawing.StringAlignment.Near;
            this.copyPanel.Style.MarginBottom = 5;
            this.copyPanel.Style.MarginLeft = 10;
            this.copyPanel.Style.MarginRight = 10;
            this.copyPanel.Style.MarginTop = 5;
            this.copyPanel.Style.WordWrap = true;
            this.copyPanel.TabIndex = 1;
            this.copyPanel.Text = "AideRTF";
            // 
            // ParamOptionsForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(892, 559);
            this.Controls.Add(this.mainSplitter);
            this.Controls.Add(this.acceptButton);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamOptionsForm";
            this.Text = "Fiche recherche";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HandleFormClosed);
            this.Load += new System.EventHandler(this.PopulateOptionsTree);
            this.Resize += new System.EventHandler(this.PositionButtons);
            this.acceptButton.ResumeLayout(false);
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.Panel2.ResumeLayout(false);
            this.mainSplitter.ResumeLayout(false);
            this.detailSplitter.Panel1.ResumeLayout(false);
            this.detailSplitter.Panel2.ResumeLayout(false);
            this.detailSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.optionsTree)).EndInit();
            this.sidePanel.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion
    }
}
