namespace RennoRio.Forms.Accounting
{
    public partial class AccountingDtaluForm : RennoRio._BaseClasses.BaseForm
    {
        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AccountingDtaluForm));
            this.bluePanel = new RennoRio.BoutonsPro.BleuPro();
            this.EditLayoutCheck = new System.Windows.Forms.CheckBox();
            this.SaveButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.closeButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.CompileButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.cancelButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.fileMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.editMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.printButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.viewMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.helpMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.mainSplitter = new System.Windows.Forms.SplitContainer();
            this.accountTree = new DevComponents.AdvTree.AdvTree();
            this.nodeConnector = new DevComponents.AdvTree.NodeConnector();
            this.nodeStyle = new DevComponents.DotNetBar.ElementStyle();
            this.MainTabs = new RennoRio._BaseClasses.TabControlClassic();
            this.GeneralTab = new System.Windows.Forms.TabPage();
            this.ValueTab = new System.Windows.Forms.TabPage();
            this.descriptionBox = new RennoRio._BaseClasses.BindableTextBox();
            this.ScriptTab = new System.Windows.Forms.TabPage();
            this.CodeEditor = new RennoRio._BaseClasses.BindableCsEditor();
            this.ExtraTab = new System.Windows.Forms.TabPage();
            this.sqlEditor = new RennoRio._BaseClasses.BindableSqlEditor();
            this.bluePanel.SuspendLayout();
            this.mainSplitter.Panel1.SuspendLayout();
            this.mainSplitter.Panel2.SuspendLayout();
            this.mainSplitter.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.accountTree)).BeginInit();
            this.MainTabs.SuspendLayout();
            this.ValueTab.SuspendLayout();
            this.ScriptTab.SuspendLayout();
            this.ExtraTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // bluePanel
            // 
            this.bluePanel.Controls.Add(this.EditLayoutCheck);
            this.bluePanel.Controls.Add(this.SaveButton);
            this.bluePanel.Controls.Add(this.closeButton);
            this.bluePanel.Controls.Add(this.CompileButton);
            this.bluePanel.Controls.Add(this.cancelButton);
            this.bluePanel.Controls.Add(this.printButton);
            this.bluePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bluePanel.Location = new System.Drawing.Point(0, 393);
            this.bluePanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bluePanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bluePanel.Name = "BasePanel";
            this.bluePanel.PrefUserName = null;
            this.bluePanel.Size = new System.Drawing.Size(899, 58);
            this.bluePanel.TabIndex = 0;
            // 
            // EditLayoutCheck
            // 
            this.EditLayoutCheck.AutoSize = true;
            this.EditLayoutCheck.Location = new System.Drawing.Point(6, 0);
            this.EditLayoutCheck.Name = "AffilierCB";
            this.EditLayoutCheck.Size = new System.Drawing.Size(94, 17);
            this.EditLayoutCheck.TabIndex = 17;
            this.EditLayoutCheck.Text = "Compte > Afficher";
            this.EditLayoutCheck.UseVisualStyleBackColor = true;
            this.EditLayoutCheck.Visible = false;
            // 
            // SaveButton
            // 
            this.SaveButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.SaveButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.SaveButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.SaveButton.Location = new System.Drawing.Point(721, 5);
            this.SaveButton.Name = "CimPrint";
            this.SaveButton.Size = new System.Drawing.Size(120, 48);
            this.SaveButton.SubItemsExpandWidth = 16;
            this.SaveButton.TabIndex = 14;
            this.SaveButton.Text = "Engine";
            this.SaveButton.TextE = "Action";
            this.SaveButton.TextN = "Engine Defaut";
            this.SaveButton.Click += new System.EventHandler(this.OnSaveClicked);
            // 
            // closeButton
            // 
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.closeButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.closeButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.closeButton.Location = new System.Drawing.Point(588, 5);
            this.closeButton.Name = "CimCancel";
            this.closeButton.Size = new System.Drawing.Size(120, 48);
            this.closeButton.SubItemsExpandWidth = 16;
            this.closeButton.TabIndex = 13;
            this.closeButton.Text = "Fermer";
            this.closeButton.TextE = "Touche  Echap";
            this.closeButton.TextN = "Fermer la page";
            this.closeButton.Click += new System.EventHandler(this.OnCloseClicked);
            // 
            // CompileButton
            // 
            this.CompileButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.CompileButton.Enabled = false;
            this.CompileButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.CompileButton.Image = global::Dialogs2.Resources2.calculatoraccept32;
            this.CompileButton.Location = new System.Drawing.Point(378, 5);
            this.CompileButton.Name = "CimOk";
            this.CompileButton.Size = new System.Drawing.Size(120, 48);
            this.CompileButton.SubItemsExpandWidth = 16;
            this.CompileButton.TabIndex = 15;
            this.CompileButton.Text = "Soumettre";
            this.CompileButton.TextE = "Envoi vers le serveur";
            this.CompileButton.TextN = "Envoyer les données";
            this.CompileButton.Click += new System.EventHandler(this.OnValidateRowClicked);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.cancelButton.Image = global::Dialogs2.Resources2.printer32;
            this.cancelButton.Location = new System.Drawing.Point(191, 6);
            this.cancelButton.Name = "CimRun";
            this.cancelButton.Size = new System.Drawing.Size(120, 48);
            this.cancelButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.fileMenuItem,
            this.editMenuItem});
            this.cancelButton.SubItemsExpandWidth = 16;
            this.cancelButton.TabIndex = 16;
            this.cancelButton.Text = "Exécuter";
            this.cancelButton.TextE = "Code, Html, Sql";
            this.cancelButton.TextN = "Exécuter le Langage";
            // 
            // fileMenuItem
            // 
            this.fileMenuItem.FlatBackColor = System.Drawing.Color.Empty;
            this.fileMenuItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.fileMenuItem.GlobalItem = false;
            this.fileMenuItem.Image = global::Dialogs2.Resources2.export16;
            this.fileMenuItem.Image32 = global::Dialogs2.Resources2.export32;
            this.fileMenuItem.Name = "CimPrintPreview";
            this.fileMenuItem.Text = "Exporter";
            this.fileMenuItem.TextE = "Vue Modifiable";
            this.fileMenuItem.TextN = "Vue Modifiable";
            this.fileMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.ExportBalanceReport);
            // 
            // editMenuItem
            // 
            this.editMenuItem.FlatBackColor = System.Drawing.Color.Empty;
            this.editMenuItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.editMenuItem.GlobalItem = false;
            this.editMenuItem.Image = global::Dialogs2.Resources2.printer16;
            this.editMenuItem.Image32 = global::Dialogs2.Resources2.printer32;
            this.editMenuItem.Name = "CimPrintDirect";
            this.editMenuItem.Text = "Imprimer";
            this.editMenuItem.TextE = "Vue Imprimée";
            this.editMenuItem.TextN = "Impression directe";
            this.editMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.PrintReport);
            // 
            // printButton
            // 
            this.printButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.printButton.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.printButton.Image = global::Dialogs2.Resources2.magic32;
            this.printButton.Location = new System.Drawing.Point(29, 5);
            this.printButton.Name = "CimEngine";
            this.printButton.Size = new System.Drawing.Size(120, 48);
            this.printButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.viewMenuItem,
            this.helpMenuItem});
            this.printButton.SubItemsExpandWidth = 16;
            this.printButton.TabIndex = 12;
            this.printButton.Text = "Engine";
            this.printButton.TextE = "Action";
            this.printButton.TextN = "Engine Defaut";
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.FlatBackColor = System.Drawing.Color.Empty;
            this.viewMenuItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.viewMenuItem.GlobalItem = false;
            this.viewMenuItem.Image = global::Dialogs2.Resources2.magic16;
            this.viewMenuItem.Image32 = global::Dialogs2.Resources2.magic32;
            this.viewMenuItem.Name = "CimEngineXmlEdit";
            this.viewMenuItem.Text = "Engine";
            this.viewMenuItem.TextE = "Action";
            this.viewMenuItem.TextN = "Engine Defaut";
            this.viewMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RefreshBalances);
            // 
            // helpMenuItem
            // 
            this.helpMenuItem.FlatBackColor = System.Drawing.Color.Empty;
            this.helpMenuItem.FlatDisabledBackColor = System.Drawing.Color.Empty;
            this.helpMenuItem.GlobalItem = false;
            this.helpMenuItem.Image = global::Dialogs2.Resources2.note16;
            this.helpMenuItem.Image32 = global::Dialogs2.Resources2.note32;
            this.helpMenuItem.Name = "CimEngineJson";
            this.helpMenuItem.Text = "Structure Json";
            this.helpMenuItem.TextE = "Informations";
            this.helpMenuItem.TextN = "Voir les descriptions du rapport Json";
            this.helpMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnAnnexeFraisClick);
            // 
            // mainSplitter
            // 
            this.mainSplitter.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainSplitter.Location = new System.Drawing.Point(0, 0);
            this.mainSplitter.Name = "SplitContainerFrame";
            // 
            // mainSplitter.Panel1
            // 
            this.mainSplitter.Panel1.Controls.Add(this.accountTree);
            // 
            // mainSplitter.Panel2
            // 
            this.mainSplitter.Panel2.Controls.Add(this.MainTabs);
            this.mainSplitter.Size = new System.Drawing.Size(899, 393);
            this.mainSplitter.SplitterDistance = 488;
            this.mainSplitter.TabIndex = 1;
            // 
            // accountTree
            // 
            this.accountTree.AccessibleRole = System.Windows.Forms.AccessibleRole.Outline;
            this.accountTree.AllowDrop = true;
            this.accountTree.BackColor = System.Drawing.SystemColors.Window;
            // 
            // 
            // 
            this.accountTree.BackgroundStyle.Class = "TreeBorderKey";
            this.accountTree.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.accountTree.Dock = System.Windows.Forms.DockStyle.Fill;
            this.accountTree.LicenseKey = "YOUR-LICENSE-KEY";
            this.accountTree.Location = new System.Drawing.Point(0, 0);
            this.accountTree.Name = "FrameReport";
            this.accountTree.NodesConnector = this.nodeConnector;
            this.accountTree.NodeStyle = this.nodeStyle;
            this.accountTree.PathSeparator = ";";
            this.accountTree.Size = new System.Drawing.Size(488, 393);
            this.accountTree.Styles.Add(this.nodeStyle);
            this.accountTree.TabIndex = 0;
            this.accountTree.AfterNodeSelect += new DevComponents.AdvTree.AdvTreeNodeEventHandler(this.OnNodeClick);
            // 
            // nodeConnector
            // 
            this.nodeConnector.LineColor = System.Drawing.SystemColors.ControlText;
            // 
            // nodeStyle
            // 
            this.nodeStyle.Class = "";
            this.nodeStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nodeStyle.Name = "elementStyle1";
            this.nodeStyle.TextColor = System.Drawing.SystemColors.ControlText;
            // 
            // MainTabs
            // 
            this.MainTabs.Controls.Add(this.GeneralTab);
            this.MainTabs.Controls.Add(this.ValueTab);
            this.MainTabs.Controls.Add(this.ScriptTab);
            this.MainTabs.Controls.Add(this.ExtraTab);
            this.MainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainTabs.Location = new System.Drawing.Point(0, 0);
            this.MainTabs.Name = "FrameContents";
            this.MainTabs.SelectedIndex = 0;
            this.MainTabs.Size = new System.Drawing.Size(407, 393);
            this.MainTabs.TabIndex = 0;
            this.MainTabs.SelectedIndexChanged += new System.EventHandler(this.OnTabChanged);
            // 
            // GeneralTab
            // 
            this.GeneralTab.AutoScroll = true;
            this.GeneralTab.Location = new System.Drawing.Point(4, 22);
            this.GeneralTab.Name = "TabView";
            this.GeneralTab.Padding = new System.Windows.Forms.Padding(3);
            this.GeneralTab.Size = new System.Drawing.Size(399, 367);
            this.GeneralTab.TabIndex = 0;
            this.GeneralTab.Text = "Visualisation";
            this.GeneralTab.UseVisualStyleBackColor = true;
            // 
            // ValueTab
            // 
            this.ValueTab.Controls.Add(this.descriptionBox);
            this.ValueTab.Location = new System.Drawing.Point(4, 22);
            this.ValueTab.Name = "TabPrintIframe";
            this.ValueTab.Padding = new System.Windows.Forms.Padding(3);
            this.ValueTab.Size = new System.Drawing.Size(399, 367);
            this.ValueTab.TabIndex = 1;
            this.ValueTab.Text = "Structure XMLish";
            this.ValueTab.UseVisualStyleBackColor = true;
            // 
            // descriptionBox
            // 
            this.descriptionBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.descriptionBox.Border.Class = "TextBoxBorder";
            this.descriptionBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.descriptionBox.Location = new System.Drawing.Point(24, 17);
            this.descriptionBox.Name = "TifPrintHtml";
            this.descriptionBox.Size = new System.Drawing.Size(362, 20);
            this.descriptionBox.Source = "$.Print";
            this.descriptionBox.TabIndex = 0;
            // 
            // ScriptTab
            // 
            this.ScriptTab.Controls.Add(this.CodeEditor);
            this.ScriptTab.Location = new System.Drawing.Point(4, 22);
            this.ScriptTab.Name = "TabCs";
            this.ScriptTab.Size = new System.Drawing.Size(399, 367);
            this.ScriptTab.TabIndex = 2;
            this.ScriptTab.Text = "C# Processor";
            this.ScriptTab.UseVisualStyleBackColor = true;
            // 
            // CodeEditor
            // 
            this.CodeEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.CodeEditor.CsCode = "";
            this.CodeEditor.Location = new System.Drawing.Point(12, 14);
            this.CodeEditor.Name = "TCsCsEditor";
            this.CodeEditor.Size = new System.Drawing.Size(383, 414);
            this.CodeEditor.Source = "$.Processors.0";
            this.CodeEditor.TabIndex = 0;
            this.CodeEditor.EnterInEditor += new System.EventHandler(this.ApplyDefaultCode);
            this.CodeEditor.LeaveFromEditor += new System.EventHandler(this.SaveCodeToRow);
            // 
            // ExtraTab
            // 
            this.ExtraTab.Controls.Add(this.sqlEditor);
            this.ExtraTab.Location = new System.Drawing.Point(4, 22);
            this.ExtraTab.Name = "TabSqlProcessor";
            this.ExtraTab.Size = new System.Drawing.Size(399, 367);
            this.ExtraTab.TabIndex = 3;
            this.ExtraTab.Text = "Sql Processor";
            this.ExtraTab.UseVisualStyleBackColor = true;
            // 
            // sqlEditor
            // 
            this.sqlEditor.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.sqlEditor.Location = new System.Drawing.Point(12, 14);
            this.sqlEditor.Name = "TspSqlProcessor";
            this.sqlEditor.Size = new System.Drawing.Size(383, 414);
            this.sqlEditor.Source = "$.Processors.1";
            this.sqlEditor.Sql = "";
            this.sqlEditor.TabIndex = 0;
            // 
            // AccountingDtaluForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(899, 451);
            this.Controls.Add(this.mainSplitter);
            this.Controls.Add(this.bluePanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "AccountingDtaluForm";
            this.Text = "Fichier Json";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.OnFormClosing);
            this.Load += new System.EventHandler(this.LoadTree);
            this.bluePanel.ResumeLayout(false);
            this.bluePanel.PerformLayout();
            this.mainSplitter.Panel1.ResumeLayout(false);
            this.mainSplitter.Panel2.ResumeLayout(false);
            this.mainSplitter.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.accountTree)).EndInit();
            this.MainTabs.ResumeLayout(false);
            this.ValueTab.ResumeLayout(false);
            this.ScriptTab.ResumeLayout(false);
            this.ExtraTab.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
