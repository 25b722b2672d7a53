using System.Windows.Forms;
using DevComponents.DotNetBar;
using RennoRio;
using RennoRio.BoutonsPro;
using RennoRio._BaseClasses;

namespace RennoRio.Forms.Param
{
    partial class ParamSequencesDForm
    {
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ParamSequencesDForm));
            this.contentPanel = new System.Windows.Forms.Panel();
            this.headerLabel = new RennoRio._BaseClasses.LabelX();
            this.bluePanel = new BleuPro();
            this.confirmButton = new ButtonXPro();
            this.closeButton = new ButtonXPro();
            this.naviguer = new ButtonXPro();
            this.menuItemOpen = new ButtonItemPro();
            this.menuItemSave = new ButtonItemPro();
            this.menuItemPrint = new ButtonItemPro();
            this.menuItemDelete = new ButtonItemPro();
            this.openButton = new ButtonXPro();
            this.menuItemExport = new ButtonItemPro();
            this.menuItemImport = new ButtonItemPro();
            this.menuItemRefresh = new ButtonItemPro();
            this.actionButton = new ButtonXPro();
            this.mainTabs = new System.Windows.Forms.TabControl();
            this.generalTab = new System.Windows.Forms.TabPage();
            this.enableCheck = new RennoRio._BaseClasses.BindableCheckBox();
            this.formulaCombo = new RennoRio._BaseClasses.BindableComboBox();
            this.sequenceTypeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.isBackupCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.extraLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.directoryBox = new RennoRio._BaseClasses.BindableTextBoxDirectory();
            this.extraCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.limitInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.activeCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.isLockedCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.countInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.sequenceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.lengthInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.stepLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.rankInput = new RennoRio._BaseClasses.BindableIntegerInput();
            this.startValueLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.categoryComboBox = new RennoRio._BaseClasses.BindableComboBox();
            this.categoryLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.isEnabledCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.startDateBox = new RennoRio._BaseClasses.BindableDateTimeBox();
            this.startDateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.totalInput = new RennoRio._BaseClasses.BindableInt64Input();
            this.totalLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.countInput2 = new RennoRio._BaseClasses.BindableInt64Input();
            this.countLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.detailPage = new System.Windows.Forms.TabPage();
            this.templateFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.templateLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.logFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.logLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.configFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.configLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.schemaFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.schemaLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.outputFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.outputLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.inputFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.inputLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.exportFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.exportLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.importFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.importLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.backupFileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.backupLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.optionsTab = new System.Windows.Forms.TabPage();
            this.noteTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.noteLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.limitTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.subtitleLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.firstBox = new RennoRio._BaseClasses.BindableTextBox();
            this.prefixLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.fileTab = new System.Windows.Forms.TabPage();
            this.altPathTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.fileBox = new RennoRio._BaseClasses.BindableTextBoxFile();
            this.isActiveCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.detailsTab = new System.Windows.Forms.TabPage();
            this.descriptionTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.descriptionLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.nameTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.nameLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.codeTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.codeLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.referenceTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.referenceLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.labelTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.labelLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.commentTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.commentLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.unitTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.unitLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.quantityTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.quantityLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.weightTextBox = new RennoRio._BaseClasses.BindableTextBox();
            this.weightLabel = new RennoRio._BaseClasses.TorlevikLabelX();
            this.isCyclicCheckBox = new RennoRio._BaseClasses.BindableCheckBox();
            this.contentPanel.SuspendLayout();
            this.bluePanel.SuspendLayout();
            this.mainTabs.SuspendLayout();
            this.generalTab.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.limitInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.lengthInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.rankInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateBox)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalInput)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput2)).BeginInit();
            this.detailPage.SuspendLayout();
            this.optionsTab.SuspendLayout();
            this.fileTab.SuspendLayout();
            this.detailsTab.SuspendLayout();
            this.SuspendLayout();
            // 
            // contentPanel
            // 
            this.contentPanel.Controls.Add(this.headerLabel);
            this.contentPanel.Dock = System.Windows.Forms.DockStyle.Top;
            this.contentPanel.Location = new System.Drawing.Point(0, 0);
            this.contentPanel.Name = "TempInternesinfos";
            this.contentPanel.Size = new System.Drawing.Size(716, 41);
            this.contentPanel.TabIndex = 0;
            // 
            // headerLabel
            // 
            this.headerLabel.AutoSize = true;
            // 
            // 
            // 
            this.headerLabel.BackgroundStyle.Class = "";
            this.headerLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.headerLabel.Location = new System.Drawing.Point(12, 12);
            this.headerLabel.Name = "EnvProjetlabel";
            this.headerLabel.Size = new System.Drawing.Size(50, 15);
            this.headerLabel.TabIndex = 0;
            this.headerLabel.Text = "EnvProjetlabel";
            // 
            // bluePanel
            // 
            this.bluePanel.Controls.Add(this.confirmButton);
            this.bluePanel.Controls.Add(this.closeButton);
            this.bluePanel.Controls.Add(this.naviguer);
            this.bluePanel.Controls.Add(this.openButton);
            this.bluePanel.Controls.Add(this.actionButton);
            this.bluePanel.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bluePanel.Location = new System.Drawing.Point(0, 385);
            this.bluePanel.MaximumSize = new System.Drawing.Size(0, 0);
            this.bluePanel.MinimumSize = new System.Drawing.Size(0, 0);
            this.bluePanel.Name = "barre";
            this.bluePanel.PrefUserName = null;
            this.bluePanel.Size = new System.Drawing.Size(716, 58);
            this.bluePanel.TabIndex = 2;
            // 
            // confirmButton
            // 
            this.confirmButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.confirmButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.confirmButton.Image = global::Dialogs2.Resources2.saveclose32;
            this.confirmButton.Location = new System.Drawing.Point(563, 6);
            this.confirmButton.Name = "buttonAnnuler";
            this.confirmButton.Size = new System.Drawing.Size(120, 48);
            this.confirmButton.SubItemsExpandWidth = 16;
            this.confirmButton.TabIndex = 4;
            this.confirmButton.Text = "Valider";
            this.confirmButton.TextE = "Revenir sur le pickerler";
            this.confirmButton.TextN = "Fermer";
            this.confirmButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.OnSaveClicked);
            // 
            // closeButton
            // 
            this.closeButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.closeButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.closeButton.Image = global::Dialogs2.Resources2.cancelclose32;
            this.closeButton.Location = new System.Drawing.Point(433, 6);
            this.closeButton.Name = "buttonEnregistrer";
            this.closeButton.Size = new System.Drawing.Size(120, 48);
            this.closeButton.SubItemsExpandWidth = 16;
            this.closeButton.TabIndex = 3;
            this.closeButton.Text = "Annuler";
            this.closeButton.TextE = "Refuser les modifications";
            this.closeButton.TextN = "";
            this.closeButton.ClickInButton += new RennoRio.BoutonsPro.ButtonXPro.ClickInButtonHandler(this.OnCloseClicked);
            // 
            // naviguer
            // 
            this.naviguer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.naviguer.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.naviguer.Image = global::Dialogs2.Resources2.go_top32;
            this.naviguer.Location = new System.Drawing.Point(305, 6);
            this.naviguer.Name = "buttonNaviguer";
            this.naviguer.Naviguer = true;
            this.naviguer.Size = new System.Drawing.Size(120, 48);
            this.naviguer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemOpen,
            this.menuItemSave,
            this.menuItemPrint,
            this.menuItemDelete});
            this.naviguer.SubItemsExpandWidth = 16;
            this.naviguer.TabIndex = 2;
            this.naviguer.Text = "Présentation";
            this.naviguer.TextE = "Liste des éléments";
            this.naviguer.TextN = "Naviguer";
            // 
            // menuItemOpen
            // 
            this.menuItemOpen.GlobalItem = false;
            this.menuItemOpen.Image = global::Dialogs2.Resources2.go_top16;
            this.menuItemOpen.Image32 = global::Dialogs2.Resources2.go_top32;
            this.menuItemOpen.Name = "buttonItemDebut";
            this.menuItemOpen.Text = "Présentation";
            this.menuItemOpen.TextE = "Aller au début de la fiche";
            this.menuItemOpen.TextN = "Début";
            this.menuItemOpen.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnFirstClick);
            // 
            // menuItemSave
            // 
            this.menuItemSave.GlobalItem = false;
            this.menuItemSave.Image = global::Dialogs2.Resources2.go_prev16;
            this.menuItemSave.Image32 = global::Dialogs2.Resources2.go_prev32;
            this.menuItemSave.Name = "buttonItemPrecedente";
            this.menuItemSave.Text = "Précedente";
            this.menuItemSave.TextE = "Aller au cours précedent";
            this.menuItemSave.TextN = "Précedente";
            this.menuItemSave.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnPreviousClick);
            // 
            // menuItemPrint
            // 
            this.menuItemPrint.GlobalItem = false;
            this.menuItemPrint.Image = global::Dialogs2.Resources2.go_next16;
            this.menuItemPrint.Image32 = global::Dialogs2.Resources2.go_next32;
            this.menuItemPrint.Name = "buttonItemSuivante";
            this.menuItemPrint.Text = "Suivante";
            this.menuItemPrint.TextE = "Aller au cours suivant";
            this.menuItemPrint.TextN = "Suivante";
            this.menuItemPrint.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnNextClick);
            // 
            // menuItemDelete
            // 
            this.menuItemDelete.GlobalItem = false;
            this.menuItemDelete.Image = global::Dialogs2.Resources2.go_bottom16;
            this.menuItemDelete.Image32 = global::Dialogs2.Resources2.go_bottom32;
            this.menuItemDelete.Name = "buttonItemFin";
            this.menuItemDelete.Text = "Fin";
            this.menuItemDelete.TextE = "Trier les cours par date";
            this.menuItemDelete.TextN = "Fin";
            this.menuItemDelete.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnLastClick);
            // 
            // openButton
            // 
            this.openButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.openButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.openButton.Image = global::Dialogs2.Resources2.design32;
            this.openButton.Location = new System.Drawing.Point(169, 6);
            this.openButton.Name = "buttonAppliquer";
            this.openButton.Size = new System.Drawing.Size(120, 48);
            this.openButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.menuItemExport,
            this.menuItemImport,
            this.menuItemRefresh});
            this.openButton.SubItemsExpandWidth = 16;
            this.openButton.TabIndex = 1;
            this.openButton.Text = "Outils projets";
            this.openButton.TextE = "Page d\'accès aux outils de gestion du projet";
            this.openButton.TextN = "Projet";
            // 
            // menuItemExport
            // 
            this.menuItemExport.BeginGroup = true;
            this.menuItemExport.GlobalItem = false;
            this.menuItemExport.Image = global::Dialogs2.Resources2.design16;
            this.menuItemExport.Image32 = global::Dialogs2.Resources2.design32;
            this.menuItemExport.Name = "buttonItemDesign";
            this.menuItemExport.Text = "Outils projets";
            this.menuItemExport.TextE = "Page d\'accès aux outils de gestion du projet";
            this.menuItemExport.TextN = "Projet";
            this.menuItemExport.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnOpenClicked);
            // 
            // menuItemImport
            // 
            this.menuItemImport.GlobalItem = false;
            this.menuItemImport.Image = global::Dialogs2.Resources2.designannul16;
            this.menuItemImport.Image32 = global::Dialogs2.Resources2.designannul32;
            this.menuItemImport.Name = "buttonItemAnnuler";
            this.menuItemImport.Text = "Annuler";
            this.menuItemImport.TextE = "Recommencer les opérations d\'analyse et de réduction";
            this.menuItemImport.TextN = "Annuler";
            this.menuItemImport.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.DeleteCurrentRow);
            // 
            // menuItemRefresh
            // 
            this.menuItemRefresh.BeginGroup = true;
            this.menuItemRefresh.GlobalItem = false;
            this.menuItemRefresh.Image = global::Dialogs2.Resources2.datab16;
            this.menuItemRefresh.Image32 = global::Dialogs2.Resources2.datab32;
            this.menuItemRefresh.Name = "buttonItemDataBase";
            this.menuItemRefresh.Text = "Base de données";
            this.menuItemRefresh.TextE = "Page d\'accès aux bases de données";
            this.menuItemRefresh.TextN = "Base de données";
            this.menuItemRefresh.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OpenExternalFormClick);
            // 
            // actionButton
            // 
            this.actionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.actionButton.Font = new System.Drawing.Font("Segoe UI", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.actionButton.Image = global::Dialogs2.Resources2.browser;
            this.actionButton.Location = new System.Drawing.Point(34, 6);
            this.actionButton.Name = "buttonXPro1";
            this.actionButton.Size = new System.Drawing.Size(120, 48);
            this.actionButton.SubItemsExpandWidth = 16;
            this.actionButton.TabIndex = 0;
            this.actionButton.Text = "Utiliser";
            this.actionButton.TextE = "Utiliser ce calque";
            this.actionButton.TextN = "Utiliser";
            this.actionButton.Click += new System.EventHandler(this.OnBrowseClick);
            // 
            // mainTabs
            // 
            this.mainTabs.Controls.Add(this.generalTab);
            this.mainTabs.Controls.Add(this.detailPage);
            this.mainTabs.Controls.Add(this.optionsTab);
            this.mainTabs.Controls.Add(this.fileTab);
            this.mainTabs.Controls.Add(this.detailsTab);
            this.mainTabs.Dock = System.Windows.Forms.DockStyle.Fill;
            this.mainTabs.Location = new System.Drawing.Point(0, 41);
            this.mainTabs.Name = "tabControl1";
            this.mainTabs.SelectedIndex = 0;
            this.mainTabs.Size = new System.Drawing.Size(716, 344);
            this.mainTabs.TabIndex = 1;
            // 
            // generalTab
            // 
            this.generalTab.Controls.Add(this.isCyclicCheckBox);
            this.generalTab.Controls.Add(this.enableCheck);
            this.generalTab.Controls.Add(this.formulaCombo);
            this.generalTab.Controls.Add(this.sequenceTypeLabel);
            this.generalTab.Controls.Add(this.isBackupCheckBox);
            this.generalTab.Controls.Add(this.extraLabel);
            this.generalTab.Controls.Add(this.directoryBox);
            this.generalTab.Controls.Add(this.extraCheckBox);
            this.generalTab.Controls.Add(this.limitInput);
            this.generalTab.Controls.Add(this.activeCheckBox);
            this.generalTab.Controls.Add(this.isLockedCheckBox);
            this.generalTab.Controls.Add(this.countInput);
            this.generalTab.Controls.Add(this.sequenceLabel);
            this.generalTab.Controls.Add(this.lengthInput);
            this.generalTab.Controls.Add(this.stepLabel);
            this.generalTab.Controls.Add(this.rankInput);
            this.generalTab.Controls.Add(this.startValueLabel);
            this.generalTab.Controls.Add(this.categoryComboBox);
            this.generalTab.Controls.Add(this.categoryLabel);
            this.generalTab.Controls.Add(this.isEnabledCheckBox);
            this.generalTab.Controls.Add(this.startDateBox);
            this.generalTab.Controls.Add(this.startDateLabel);
            this.generalTab.Controls.Add(this.totalInput);
            this.generalTab.Controls.Add(this.totalLabel);
            this.generalTab.Controls.Add(this.countInput2);
            this.generalTab.Controls.Add(this.countLabel);
            this.generalTab.Location = new System.Drawing.Point(4, 22);
            this.generalTab.Name = "tabPage1";
            this.generalTab.Padding = new System.Windows.Forms.Padding(3);
            this.generalTab.Size = new System.Drawing.Size(708, 318);
            this.generalTab.TabIndex = 0;
            this.generalTab.Text = "Choix des lignes et colonnes";
            this.generalTab.UseVisualStyleBackColor = true;
            // 
            // enableCheck
            // 
            // 
            // 
            // 
            this.enableCheck.BackgroundStyle.Class = "";
            this.enableCheck.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.enableCheck.Location = new System.Drawing.Point(332, 139);
            this.enableCheck.Name = "rebootForce";
            this.enableCheck.Size = new System.Drawing.Size(89, 23);
            this.enableCheck.Source = "RebootForce";
            this.enableCheck.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.enableCheck.TabIndex = 13;
            this.enableCheck.Text = "NomProjet";
            this.enableCheck.TextE = "NomProjet";
            this.enableCheck.TextN = "Nom Projet";
            // 
            // formulaCombo
            // 
            this.formulaCombo.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.formulaCombo.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.formulaCombo.DisplayMember = "Text";
            this.formulaCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.formulaCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.formulaCombo.FormattingEnabled = true;
            this.formulaCombo.ItemHeight = 14;
            this.formulaCombo.Location = new System.Drawing.Point(136, 139);
            this.formulaCombo.Name = "bindableComboBox1";
            this.formulaCombo.Size = new System.Drawing.Size(182, 20);
            this.formulaCombo.Source = "NomProjet";
            this.formulaCombo.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.formulaCombo.TabIndex = 12;
            // 
            // sequenceTypeLabel
            // 
            // 
            // 
            // 
            this.sequenceTypeLabel.BackgroundStyle.Class = "";
            this.sequenceTypeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sequenceTypeLabel.Location = new System.Drawing.Point(60, 136);
            this.sequenceTypeLabel.Name = "torlevikLabelX11";
            this.sequenceTypeLabel.Size = new System.Drawing.Size(70, 23);
            this.sequenceTypeLabel.TabIndex = 11;
            this.sequenceTypeLabel.Text = "Projet :";
            this.sequenceTypeLabel.Text0 = "";
            this.sequenceTypeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.sequenceTypeLabel.TextE = "Nom of the project";
            this.sequenceTypeLabel.TextN = "Nom du projet :";
            // 
            // isBackupCheckBox
            // 
            // 
            // 
            // 
            this.isBackupCheckBox.BackgroundStyle.Class = "";
            this.isBackupCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.isBackupCheckBox.Location = new System.Drawing.Point(380, 182);
            this.isBackupCheckBox.Name = "usePerimetreFilter";
            this.isBackupCheckBox.Size = new System.Drawing.Size(195, 23);
            this.isBackupCheckBox.Source = "UsePerimetreFilter";
            this.isBackupCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.isBackupCheckBox.TabIndex = 15;
            this.isBackupCheckBox.Text = "Filtre de périmètre";
            this.isBackupCheckBox.TextE = "Use perimetre filter";
            this.isBackupCheckBox.TextN = "Filtre périmètre";
            // 
            // extraLabel
            // 
            // 
            // 
            // 
            this.extraLabel.BackgroundStyle.Class = "";
            this.extraLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.extraLabel.Location = new System.Drawing.Point(208, 113);
            this.extraLabel.Name = "torlevikLabelX10";
            this.extraLabel.Size = new System.Drawing.Size(78, 23);
            this.extraLabel.TabIndex = 9;
            this.extraLabel.Text = "Dossier racine";
            this.extraLabel.Text0 = "";
            this.extraLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.extraLabel.TextE = "Folder Target :";
            this.extraLabel.TextN = "Dossier racine :";
            // 
            // directoryBox
            // 
            // 
            // 
            // 
            this.directoryBox.Border.Class = "TextBoxBorder";
            this.directoryBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.directoryBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.directoryBox.ButtonCustom.Visible = true;
            this.directoryBox.DialogPrompt = "";
            this.directoryBox.InitialDirectory = "Environnement";
            this.directoryBox.Location = new System.Drawing.Point(293, 113);
            this.directoryBox.Name = "rootWorkDirectoryEx";
            this.directoryBox.Size = new System.Drawing.Size(344, 20);
            this.directoryBox.Source = "RootWorkDirectory";
            this.directoryBox.Storage = RennoRio._BaseClasses.BindableTextBoxDirectory.StorageEnum.Ask;
            this.directoryBox.TabIndex = 10;
            // 
            // extraCheckBox
            // 
            // 
            // 
            // 
            this.extraCheckBox.BackgroundStyle.Class = "";
            this.extraCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.extraCheckBox.Location = new System.Drawing.Point(44, 110);
            this.extraCheckBox.Name = "newFolder";
            this.extraCheckBox.Size = new System.Drawing.Size(110, 23);
            this.extraCheckBox.Source = "NewFolder";
            this.extraCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.extraCheckBox.TabIndex = 8;
            this.extraCheckBox.Text = "Forcer un dossier";
            this.extraCheckBox.TextE = "Force production in a new folder";
            this.extraCheckBox.TextN = "Nouveau dossier";
            this.extraCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.OnDirectoryCheckChanged);
            // 
            // limitInput
            // 
            this.limitInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.limitInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.limitInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.limitInput.Increment = 0;
            this.limitInput.Location = new System.Drawing.Point(329, 87);
            this.limitInput.MaxValue = 9;
            this.limitInput.MinValue = 0;
            this.limitInput.Name = "bindableIntegerInputEx5";
            this.limitInput.ShowUpDown = true;
            this.limitInput.Size = new System.Drawing.Size(36, 20);
            this.limitInput.Source = "MinorSequenceWorkFile";
            this.limitInput.TabIndex = 7;
            // 
            // activeCheckBox
            // 
            // 
            // 
            // 
            this.activeCheckBox.BackgroundStyle.Class = "";
            this.activeCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.activeCheckBox.Location = new System.Drawing.Point(292, 275);
            this.activeCheckBox.Name = "bindableCheckBoxX6";
            this.activeCheckBox.Size = new System.Drawing.Size(145, 23);
            this.activeCheckBox.Source = "MajSaisieDistanceAnalyse";
            this.activeCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.activeCheckBox.TabIndex = 24;
            this.activeCheckBox.Text = "Maj saisie et analyse";
            this.activeCheckBox.TextE = "Update input and distance analyse";
            this.activeCheckBox.TextN = "Maj saisie et analyse";
            // 
            // isLockedCheckBox
            // 
            // 
            // 
            // 
            this.isLockedCheckBox.BackgroundStyle.Class = "";
            this.isLockedCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.isLockedCheckBox.Location = new System.Drawing.Point(136, 275);
            this.isLockedCheckBox.Name = "flowTaupeCheckBox";
            this.isLockedCheckBox.Size = new System.Drawing.Size(89, 23);
            this.isLockedCheckBox.Source = "FlowTaupe";
            this.isLockedCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.isLockedCheckBox.TabIndex = 23;
            this.isLockedCheckBox.Text = "Flow mouse";
            this.isLockedCheckBox.TextE = "Generate flow mouse";
            this.isLockedCheckBox.TextN = "Souris taupe";
            this.isLockedCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.OnLimitCheckChanged);
            // 
            // countInput
            // 
            this.countInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.countInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.countInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.countInput.Increment = 0;
            this.countInput.Location = new System.Drawing.Point(447, 247);
            this.countInput.MaxValue = 99;
            this.countInput.MinValue = 0;
            this.countInput.Name = "bindableIntegerInputEx1";
            this.countInput.ShowUpDown = true;
            this.countInput.Size = new System.Drawing.Size(55, 20);
            this.countInput.Source = "MajSaisieDistanceAnalyseApresNb";
            this.countInput.TabIndex = 22;
            // 
            // sequenceLabel
            // 
            // 
            // 
            // 
            this.sequenceLabel.BackgroundStyle.Class = "";
            this.sequenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.sequenceLabel.Location = new System.Drawing.Point(356, 244);
            this.sequenceLabel.Name = "torlevikLabelX9";
            this.sequenceLabel.Size = new System.Drawing.Size(85, 23);
            this.sequenceLabel.TabIndex = 21;
            this.sequenceLabel.Text = "Lignes après";
            this.sequenceLabel.Text0 = "";
            this.sequenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.sequenceLabel.TextE = "After lines :";
            this.sequenceLabel.TextN = "Lignes après :";
            // 
            // lengthInput
            // 
            this.lengthInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.lengthInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.lengthInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.lengthInput.Increment = 0;
            this.lengthInput.Location = new System.Drawing.Point(292, 247);
            this.lengthInput.MaxValue = 99;
            this.lengthInput.MinValue = 0;
            this.lengthInput.Name = "bindableIntegerInputEx4";
            this.lengthInput.ShowUpDown = true;
            this.lengthInput.Size = new System.Drawing.Size(55, 20);
            this.lengthInput.Source = "MajSaisieDistanceAnalyseAvantNb";
            this.lengthInput.TabIndex = 20;
            // 
            // stepLabel
            // 
            // 
            // 
            // 
            this.stepLabel.BackgroundStyle.Class = "";
            this.stepLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.stepLabel.Location = new System.Drawing.Point(201, 244);
            this.stepLabel.Name = "torlevikLabelX7";
            this.stepLabel.Size = new System.Drawing.Size(85, 23);
            this.stepLabel.TabIndex = 19;
            this.stepLabel.Text = "Lignes avant";
            this.stepLabel.Text0 = "";
            this.stepLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.stepLabel.TextE = "Before lines :";
            this.stepLabel.TextN = "Lignes avant :";
            // 
            // rankInput
            // 
            this.rankInput.BackgroundStyle.Class = "DateTimeInputBackground";
            this.rankInput.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.rankInput.ButtonFreeText.Shortcut = DevComponents.DotNetBar.eShortcut.F2;
            this.rankInput.Increment = 0;
            this.rankInput.Location = new System.Drawing.Point(136, 247);
            this.rankInput.MaxValue = 99;
            this.rankInput.MinValue = 0;
            this.rankInput.Name = "bindableIntegerInputEx2";
            this.rankInput.ShowUpDown = true;
            this.rankInput.Size = new System.Drawing.Size(55, 20);
            this.rankInput.Source = "MajSaisieDistanceAnalyseAvantNb";
            this.rankInput.TabIndex = 18;
            // 
            // startValueLabel
            // 
            // 
            // 
            // 
            this.startValueLabel.BackgroundStyle.Class = "";
            this.startValueLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startValueLabel.Location = new System.Drawing.Point(13, 244);
            this.startValueLabel.Name = "torlevikLabelX8";
            this.startValueLabel.Size = new System.Drawing.Size(117, 23);
            this.startValueLabel.TabIndex = 17;
            this.startValueLabel.Text = "Mise à jour saisie :";
            this.startValueLabel.Text0 = "";
            this.startValueLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.startValueLabel.TextE = "Update point placement :";
            this.startValueLabel.TextN = "Mise à jour saisie";
            // 
            // categoryComboBox
            // 
            this.categoryComboBox.AutoCompleteMode = System.Windows.Forms.AutoCompleteMode.SuggestAppend;
            this.categoryComboBox.AutoCompleteSource = System.Windows.Forms.AutoCompleteSource.ListItems;
            this.categoryComboBox.DisplayMember = "Text";
            this.categoryComboBox.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.categoryComboBox.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.categoryComboBox.FormattingEnabled = true;
            this.categoryComboBox.ItemHeight = 14;
            this.categoryComboBox.Location = new System.Drawing.Point(136, 87);
            this.categoryComboBox.Name = "bindableComboBox2";
            this.categoryComboBox.Size = new System.Drawing.Size(182, 20);
            this.categoryComboBox.Source = "NomType";
            this.categoryComboBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.categoryComboBox.TabIndex = 6;
            this.categoryComboBox.SelectedValueChangedAfterValidated += new RennoRio._BaseClasses.ComboBoxExReadOnly.SelectedValueChangedAfterValidatedHandler(this.OnModeChanged);
            // 
            // categoryLabel
            // 
            // 
            // 
            // 
            this.categoryLabel.BackgroundStyle.Class = "";
            this.categoryLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.categoryLabel.Location = new System.Drawing.Point(-28, 86);
            this.categoryLabel.Name = "torlevikLabelX5";
            this.categoryLabel.Size = new System.Drawing.Size(158, 23);
            this.categoryLabel.TabIndex = 20;
            this.categoryLabel.Text = "Type (eg [Pt Planif]) :";
            this.categoryLabel.Text0 = "";
            this.categoryLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.categoryLabel.TextE = "Category of work (eg \'Planned point\') :";
            this.categoryLabel.TextN = "Type (eg [Pt Planif]) :";
            // 
            // isEnabledCheckBox
            // 
            // 
            // 
            // 
            this.isEnabledCheckBox.BackgroundStyle.Class = "";
            this.isEnabledCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.isEnabledCheckBox.Location = new System.Drawing.Point(136, 182);
            this.isEnabledCheckBox.Name = "bindableCheckBoxX5";
            this.isEnabledCheckBox.Size = new System.Drawing.Size(170, 23);
            this.isEnabledCheckBox.Source = "ClipMode";
            this.isEnabledCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.isEnabledCheckBox.TabIndex = 14;
            this.isEnabledCheckBox.Text = "Couper inconnus en fin des RE";
            this.isEnabledCheckBox.TextE = "Clip unknow datas to RE end";
            this.isEnabledCheckBox.TextN = "Couper inconnus en fin des RE";
            // 
            // startDateBox
            // 
            this.startDateBox.AutoAdvance = true;
            this.startDateBox.BackgroundStyle.Class = "DateTimeInputBackground";
            this.startDateBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.ButtonDropDown.Shortcut = DevComponents.DotNetBar.eShortcut.AltDown;
            this.startDateBox.ButtonDropDown.Visible = true;
            this.startDateBox.IsPopupCalendarOpen = false;
            this.startDateBox.Location = new System.Drawing.Point(582, 22);
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.AnnuallyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.BackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.ClearButtonVisible = true;
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground2;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorGradientAngle = 90;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.BorderTopWidth = 1;
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.CommandsBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.DisplayMonth = new System.DateTime(2012, 2, 1, 0, 0, 0, 0);
            this.startDateBox.MonthCalendar.FirstDayOfWeek = System.DayOfWeek.Monday;
            this.startDateBox.MonthCalendar.MarkedDates = new System.DateTime[0];
            this.startDateBox.MonthCalendar.MonthlyMarkedDates = new System.DateTime[0];
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorGradientAngle = 90;
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            // 
            // 
            // 
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.Class = "";
            this.startDateBox.MonthCalendar.NavigationBackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateBox.MonthCalendar.TodayButtonVisible = true;
            this.startDateBox.MonthCalendar.WeeklyMarkedDays = new System.DayOfWeek[0];
            this.startDateBox.Name = "bindableDateTimeRangBorneB";
            this.startDateBox.Size = new System.Drawing.Size(87, 20);
            this.startDateBox.Source = "MaxDateTime";
            this.startDateBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.startDateBox.TabIndex = 5;
            // 
            // startDateLabel
            // 
            // 
            // 
            // 
            this.startDateLabel.BackgroundStyle.Class = "";
            this.startDateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.startDateLabel.Location = new System.Drawing.Point(530, 20);
            this.startDateLabel.Name = "torlevikLabelX13";
            this.startDateLabel.Size = new System.Drawing.Size(45, 23);
            this.startDateLabel.TabIndex = 4;
            this.startDateLabel.Text = "Fin le";
            this.startDateLabel.Text0 = "";
            this.startDateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.startDateLabel.TextE = "Before :";
            this.startDateLabel.TextN = "Fin le";
            // 
            // totalInput
            // 
            // 
            // 
            // 
            this.totalInput.Border.Class = "TextBoxBorder";
            this.totalInput.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.totalInput.Location = new System.Drawing.Point(435, 23);
            this.totalInput.MaxValue = 9999999999L;
            this.totalInput.MinValue = 0L;
            this.totalInput.Name = "bindableIntegerInputB2";
            this.totalInput.Size = new System.Drawing.Size(81, 20);
            this.totalInput.Source = "RangeMaxEnd";
            this.totalInput.TabIndex = 3;
            this.totalInput.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // totalLabel
            // 
            // 
            // 
            // 
            this.totalLabel.BackgroundStyle.Class = "";
            this.totalLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.totalLabel.Location = new System.Drawing.Point(236, 22);
            this.totalLabel.Name = "torlevikLabelX12";
            this.totalLabel.Size = new System.Drawing.Size(193, 23);
            this.totalLabel.TabIndex = 2;
            this.totalLabel.Text = "N° de station d\'arrivée au plus";
            this.totalLabel.Text0 = "";
            this.totalLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.totalLabel.TextE = "Station after :";
            this.totalLabel.TextN = "N° de station d\'arrivée au plus";
            // 
            // countInput2
            // 
            // 
            // 
            // 
            this.countInput2.Border.Class = "TextBoxBorder";
            this.countInput2.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.countInput2.Location = new System.Drawing.Point(136, 22);
            this.countInput2.MaxValue = 9999999999L;
            this.countInput2.MinValue = 0L;
            this.countInput2.Name = "bindableIntegerInputB1";
            this.countInput2.Size = new System.Drawing.Size(81, 20);
            this.countInput2.Source = "RangeMinBegin";
            this.countInput2.TabIndex = 1;
            this.countInput2.TextAlign = System.Windows.Forms.HorizontalAlignment.Right;
            // 
            // countLabel
            // 
            // 
            // 
            // 
            this.countLabel.BackgroundStyle.Class = "";
            this.countLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.countLabel.Location = new System.Drawing.Point(13, 20);
            this.countLabel.Name = "torlevikLabelX14";
            this.countLabel.Size = new System.Drawing.Size(117, 23);
            this.countLabel.TabIndex = 0;
            this.countLabel.Text = "N° de station de départ";
            this.countLabel.Text0 = "";
            this.countLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.countLabel.TextE = "Station before :";
            this.countLabel.TextN = "N° de station de départ";
            // 
            // detailPage
            // 
            this.detailPage.Controls.Add(this.templateFileBox);
            this.detailPage.Controls.Add(this.templateLabel);
            this.detailPage.Controls.Add(this.logFileBox);
            this.detailPage.Controls.Add(this.logLabel);
            this.detailPage.Controls.Add(this.configFileBox);
            this.detailPage.Controls.Add(this.configLabel);
            this.detailPage.Controls.Add(this.schemaFileBox);
            this.detailPage.Controls.Add(this.schemaLabel);
            this.detailPage.Controls.Add(this.outputFileBox);
            this.detailPage.Controls.Add(this.outputLabel);
            this.detailPage.Controls.Add(this.inputFileBox);
            this.detailPage.Controls.Add(this.inputLabel);
            this.detailPage.Controls.Add(this.exportFileBox);
            this.detailPage.Controls.Add(this.exportLabel);
            this.detailPage.Controls.Add(this.importFileBox);
            this.detailPage.Controls.Add(this.importLabel);
            this.detailPage.Controls.Add(this.backupFileBox);
            this.detailPage.Controls.Add(this.backupLabel);
            this.detailPage.Location = new System.Drawing.Point(4, 22);
            this.detailPage.Name = "tabPage4";
            this.detailPage.Padding = new System.Windows.Forms.Padding(3);
            this.detailPage.Size = new System.Drawing.Size(708, 318);
            this.detailPage.TabIndex = 3;
            this.detailPage.Text = "Fichiers";
            this.detailPage.UseVisualStyleBackColor = true;
            // 
            // templateFileBox
            // 
            // 
            // 
            // 
            this.templateFileBox.Border.Class = "TextBoxBorder";
            this.templateFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.templateFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.templateFileBox.ButtonCustom.Visible = true;
            this.templateFileBox.DialogPrompt = "";
            this.templateFileBox.Extensions = new string[] {
        ".txt"};
            this.templateFileBox.InitialDirectory = "Environnement";
            this.templateFileBox.Location = new System.Drawing.Point(155, 229);
            this.templateFileBox.Name = "pathCompareToPointB";
            this.templateFileBox.Size = new System.Drawing.Size(282, 20);
            this.templateFileBox.Source = "PathCompareToPointB";
            this.templateFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.templateFileBox.TabIndex = 49;
            // 
            // templateLabel
            // 
            // 
            // 
            // 
            this.templateLabel.BackgroundStyle.Class = "";
            this.templateLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.templateLabel.Location = new System.Drawing.Point(30, 226);
            this.templateLabel.Name = "torlevikLabelX21";
            this.templateLabel.Size = new System.Drawing.Size(107, 23);
            this.templateLabel.TabIndex = 48;
            this.templateLabel.Text = "Points comparés B";
            this.templateLabel.Text0 = "";
            this.templateLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.templateLabel.TextE = "Compared to point B";
            this.templateLabel.TextN = "Points comparés B";
            // 
            // logFileBox
            // 
            // 
            // 
            // 
            this.logFileBox.Border.Class = "TextBoxBorder";
            this.logFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.logFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.logFileBox.ButtonCustom.Visible = true;
            this.logFileBox.DialogPrompt = "";
            this.logFileBox.Extensions = new string[] {
        ".txt"};
            this.logFileBox.InitialDirectory = "Environnement";
            this.logFileBox.Location = new System.Drawing.Point(155, 203);
            this.logFileBox.Name = "pathCompareToPoint";
            this.logFileBox.Size = new System.Drawing.Size(282, 20);
            this.logFileBox.Source = "PathCompareToPoint";
            this.logFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.logFileBox.TabIndex = 47;
            // 
            // logLabel
            // 
            // 
            // 
            // 
            this.logLabel.BackgroundStyle.Class = "";
            this.logLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.logLabel.Location = new System.Drawing.Point(30, 200);
            this.logLabel.Name = "torlevikLabelX20";
            this.logLabel.Size = new System.Drawing.Size(107, 23);
            this.logLabel.TabIndex = 46;
            this.logLabel.Text = "Points comparés";
            this.logLabel.Text0 = "";
            this.logLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.logLabel.TextE = "Compared to point";
            this.logLabel.TextN = "Points comparés";
            // 
            // configFileBox
            // 
            // 
            // 
            // 
            this.configFileBox.Border.Class = "TextBoxBorder";
            this.configFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.configFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.configFileBox.ButtonCustom.Visible = true;
            this.configFileBox.DialogPrompt = "";
            this.configFileBox.Extensions = new string[] {
        ".txt"};
            this.configFileBox.InitialDirectory = "Environnement";
            this.configFileBox.Location = new System.Drawing.Point(155, 177);
            this.configFileBox.Name = "pathComparePointB";
            this.configFileBox.Size = new System.Drawing.Size(282, 20);
            this.configFileBox.Source = "PathComparePointB";
            this.configFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.configFileBox.TabIndex = 45;
            // 
            // configLabel
            // 
            // 
            // 
            // 
            this.configLabel.BackgroundStyle.Class = "";
            this.configLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.configLabel.Location = new System.Drawing.Point(30, 174);
            this.configLabel.Name = "torlevikLabelX19";
            this.configLabel.Size = new System.Drawing.Size(107, 23);
            this.configLabel.TabIndex = 44;
            this.configLabel.Text = "Points à comparer B";
            this.configLabel.Text0 = "";
            this.configLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.configLabel.TextE = "Compare to point B";
            this.configLabel.TextN = "Points à comparer B";
            // 
            // schemaFileBox
            // 
            // 
            // 
            // 
            this.schemaFileBox.Border.Class = "TextBoxBorder";
            this.schemaFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.schemaFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.schemaFileBox.ButtonCustom.Visible = true;
            this.schemaFileBox.DialogPrompt = "";
            this.schemaFileBox.Extensions = new string[] {
        ".txt"};
            this.schemaFileBox.InitialDirectory = "Environnement";
            this.schemaFileBox.Location = new System.Drawing.Point(155, 151);
            this.schemaFileBox.Name = "pathComparePoint";
            this.schemaFileBox.Size = new System.Drawing.Size(282, 20);
            this.schemaFileBox.Source = "PathComparePoint";
            this.schemaFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.schemaFileBox.TabIndex = 43;
            // 
            // schemaLabel
            // 
            // 
            // 
            // 
            this.schemaLabel.BackgroundStyle.Class = "";
            this.schemaLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.schemaLabel.Location = new System.Drawing.Point(30, 148);
            this.schemaLabel.Name = "torlevikLabelX18";
            this.schemaLabel.Size = new System.Drawing.Size(107, 23);
            this.schemaLabel.TabIndex = 42;
            this.schemaLabel.Text = "Points à comparer";
            this.schemaLabel.Text0 = "";
            this.schemaLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.schemaLabel.TextE = "Compare to point";
            this.schemaLabel.TextN = "Points à comparer";
            // 
            // outputFileBox
            // 
            // 
            // 
            // 
            this.outputFileBox.Border.Class = "TextBoxBorder";
            this.outputFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.outputFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.outputFileBox.ButtonCustom.Visible = true;
            this.outputFileBox.DialogPrompt = "";
            this.outputFileBox.Extensions = new string[] {
        ".txt"};
            this.outputFileBox.InitialDirectory = "Environnement";
            this.outputFileBox.Location = new System.Drawing.Point(155, 125);
            this.outputFileBox.Name = "pathLabelPointB";
            this.outputFileBox.Size = new System.Drawing.Size(282, 20);
            this.outputFileBox.Source = "PathLabelPointB";
            this.outputFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.outputFileBox.TabIndex = 41;
            // 
            // outputLabel
            // 
            // 
            // 
            // 
            this.outputLabel.BackgroundStyle.Class = "";
            this.outputLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.outputLabel.Location = new System.Drawing.Point(30, 122);
            this.outputLabel.Name = "torlevikLabelX17";
            this.outputLabel.Size = new System.Drawing.Size(107, 23);
            this.outputLabel.TabIndex = 40;
            this.outputLabel.Text = "Points label B";
            this.outputLabel.Text0 = "";
            this.outputLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.outputLabel.TextE = "Label points B";
            this.outputLabel.TextN = "Points label B";
            // 
            // inputFileBox
            // 
            // 
            // 
            // 
            this.inputFileBox.Border.Class = "TextBoxBorder";
            this.inputFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.inputFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.inputFileBox.ButtonCustom.Visible = true;
            this.inputFileBox.DialogPrompt = "";
            this.inputFileBox.Extensions = new string[] {
        ".txt"};
            this.inputFileBox.InitialDirectory = "Environnement";
            this.inputFileBox.Location = new System.Drawing.Point(155, 99);
            this.inputFileBox.Name = "pathLabelPoint";
            this.inputFileBox.Size = new System.Drawing.Size(282, 20);
            this.inputFileBox.Source = "PathLabelPoint";
            this.inputFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.inputFileBox.TabIndex = 39;
            // 
            // inputLabel
            // 
            // 
            // 
            // 
            this.inputLabel.BackgroundStyle.Class = "";
            this.inputLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.inputLabel.Location = new System.Drawing.Point(30, 96);
            this.inputLabel.Name = "torlevikLabelX16";
            this.inputLabel.Size = new System.Drawing.Size(107, 23);
            this.inputLabel.TabIndex = 38;
            this.inputLabel.Text = "Points label";
            this.inputLabel.Text0 = "";
            this.inputLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.inputLabel.TextE = "Label points";
            this.inputLabel.TextN = "Points label";
            // 
            // exportFileBox
            // 
            // 
            // 
            // 
            this.exportFileBox.Border.Class = "TextBoxBorder";
            this.exportFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.exportFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.exportFileBox.ButtonCustom.Visible = true;
            this.exportFileBox.DialogPrompt = "";
            this.exportFileBox.Extensions = new string[] {
        ".txt"};
            this.exportFileBox.InitialDirectory = "Environnement";
            this.exportFileBox.Location = new System.Drawing.Point(155, 73);
            this.exportFileBox.Name = "pathPointB";
            this.exportFileBox.Size = new System.Drawing.Size(282, 20);
            this.exportFileBox.Source = "PathPointB";
            this.exportFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.exportFileBox.TabIndex = 37;
            // 
            // exportLabel
            // 
            // 
            // 
            // 
            this.exportLabel.BackgroundStyle.Class = "";
            this.exportLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.exportLabel.Location = new System.Drawing.Point(30, 70);
            this.exportLabel.Name = "torlevikLabelX15";
            this.exportLabel.Size = new System.Drawing.Size(107, 23);
            this.exportLabel.TabIndex = 36;
            this.exportLabel.Text = "Points B";
            this.exportLabel.Text0 = "";
            this.exportLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.exportLabel.TextE = "Points B";
            this.exportLabel.TextN = "Points B";
            // 
            // importFileBox
            // 
            // 
            // 
            // 
            this.importFileBox.Border.Class = "TextBoxBorder";
            this.importFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.importFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.importFileBox.ButtonCustom.Visible = true;
            this.importFileBox.DialogPrompt = "";
            this.importFileBox.Extensions = new string[] {
        ".txt"};
            this.importFileBox.InitialDirectory = "Environnement";
            this.importFileBox.Location = new System.Drawing.Point(155, 47);
            this.importFileBox.Name = "pathPoint";
            this.importFileBox.Size = new System.Drawing.Size(282, 20);
            this.importFileBox.Source = "PathPoint";
            this.importFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.importFileBox.TabIndex = 35;
            // 
            // importLabel
            // 
            // 
            // 
            // 
            this.importLabel.BackgroundStyle.Class = "";
            this.importLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.importLabel.Location = new System.Drawing.Point(30, 44);
            this.importLabel.Name = "importLabel";
            this.importLabel.Size = new System.Drawing.Size(107, 23);
            this.importLabel.TabIndex = 34;
            this.importLabel.Text = "Points";
            this.importLabel.Text0 = "";
            this.importLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.importLabel.TextE = "Points";
            this.importLabel.TextN = "Points";
            // 
            // backupFileBox
            // 
            // 
            // 
            // 
            this.backupFileBox.Border.Class = "TextBoxBorder";
            this.backupFileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.backupFileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.backupFileBox.ButtonCustom.Visible = true;
            this.backupFileBox.DialogPrompt = "";
            this.backupFileBox.Extensions = new string[] {
        ".txt"};
            this.backupFileBox.InitialDirectory = "Environnement";
            this.backupFileBox.Location = new System.Drawing.Point(155, 21);
            this.backupFileBox.Name = "backupFileBox";
            this.backupFileBox.Size = new System.Drawing.Size(282, 20);
            this.backupFileBox.Source = "PathBackup";
            this.backupFileBox.Storage = RennoRio._BaseClasses.BindableTextBoxFile.StorageEnum.Ask;
            this.backupFileBox.TabIndex = 33;
            // 
            // backupLabel
            // 
            // 
            // 
            // 
            this.backupLabel.BackgroundStyle.Class = "";
            this.backupLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.backupLabel.Location = new System.Drawing.Point(30, 18);
            this.backupLabel.Name = "backupLabel";
            this.backupLabel.Size = new System.Drawing.Size(107, 23);
            this.backupLabel.TabIndex = 32;
            this.backupLabel.Text = "Sauvegarde";
            this.backupLabel.Text0 = "";
            this.backupLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.backupLabel.TextE = "Backup";
            this.backupLabel.TextN = "Sauvegarde";
            // 
            // optionsTab
            // 
            this.optionsTab.Controls.Add(this.noteTextBox);
            this.optionsTab.Controls.Add(this.noteLabel);
            this.optionsTab.Controls.Add(this.limitTextBox);
            this.optionsTab.Controls.Add(this.subtitleLabel);
            this.optionsTab.Controls.Add(this.firstBox);
            this.optionsTab.Controls.Add(this.prefixLabel);
            this.optionsTab.Location = new System.Drawing.Point(4, 22);
            this.optionsTab.Name = "tabPage3";
            this.optionsTab.Size = new System.Drawing.Size(708, 318);
            this.optionsTab.TabIndex = 4;
            this.optionsTab.Text = "Requêtes";
            this.optionsTab.UseVisualStyleBackColor = true;
            // 
            // noteTextBox
            // 
            this.noteTextBox.AllowDrop = true;
            this.noteTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.noteTextBox.Border.Class = "TextBoxBorder";
            this.noteTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.noteTextBox.Location = new System.Drawing.Point(30, 243);
            this.noteTextBox.Multiline = true;
            this.noteTextBox.Name = "queryAfterEachSequenceB";
            this.noteTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.noteTextBox.Size = new System.Drawing.Size(649, 66);
            this.noteTextBox.Source = "QueryAfterEachSequenceB";
            this.noteTextBox.TabIndex = 11;
            this.noteTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.DragDropAppendText);
            this.noteTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnterCheckText);
            this.noteTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.NoteTextBoxKeyDown);
            // 
            // noteLabel
            // 
            // 
            // 
            // 
            this.noteLabel.BackgroundStyle.Class = "";
            this.noteLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.noteLabel.Location = new System.Drawing.Point(14, 216);
            this.noteLabel.Name = "torlevikLabelX25";
            this.noteLabel.Size = new System.Drawing.Size(79, 23);
            this.noteLabel.TabIndex = 10;
            this.noteLabel.Text = "En fin de lot :";
            this.noteLabel.Text0 = "";
            this.noteLabel.TextE = "End of sequence query :";
            this.noteLabel.TextN = "En fin de lot :";
            // 
            // limitTextBox
            // 
            this.limitTextBox.AllowDrop = true;
            this.limitTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.limitTextBox.Border.Class = "TextBoxBorder";
            this.limitTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.limitTextBox.Location = new System.Drawing.Point(30, 141);
            this.limitTextBox.Multiline = true;
            this.limitTextBox.Name = "queryBeforeEachSequenceB";
            this.limitTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.limitTextBox.Size = new System.Drawing.Size(649, 66);
            this.limitTextBox.Source = "QueryBeforeEachSequenceB";
            this.limitTextBox.TabIndex = 9;
            this.limitTextBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.DragDropAppendText);
            this.limitTextBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnterCheckText);
            this.limitTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.LimitTextBoxKeyDown);
            // 
            // subtitleLabel
            // 
            // 
            // 
            // 
            this.subtitleLabel.BackgroundStyle.Class = "";
            this.subtitleLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.subtitleLabel.Location = new System.Drawing.Point(14, 114);
            this.subtitleLabel.Name = "torlevikLabelX23";
            this.subtitleLabel.Size = new System.Drawing.Size(79, 23);
            this.subtitleLabel.TabIndex = 8;
            this.subtitleLabel.Text = "En début de lot :";
            this.subtitleLabel.Text0 = "";
            this.subtitleLabel.TextE = "Begin of sequence query :";
            this.subtitleLabel.TextN = "En début de lot :";
            // 
            // firstBox
            // 
            this.firstBox.AllowDrop = true;
            this.firstBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.firstBox.Border.Class = "TextBoxBorder";
            this.firstBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.firstBox.Location = new System.Drawing.Point(30, 41);
            this.firstBox.Multiline = true;
            this.firstBox.Name = "bindableTextBox1";
            this.firstBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.firstBox.Size = new System.Drawing.Size(649, 66);
            this.firstBox.Source = "QueryGlobal";
            this.firstBox.TabIndex = 7;
            this.firstBox.DragDrop += new System.Windows.Forms.DragEventHandler(this.DragDropAppendText);
            this.firstBox.DragEnter += new System.Windows.Forms.DragEventHandler(this.DragEnterCheckText);
            this.firstBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.FirstBoxKeyDown);
            // 
            // prefixLabel
            // 
            // 
            // 
            // 
            this.prefixLabel.BackgroundStyle.Class = "";
            this.prefixLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.prefixLabel.Location = new System.Drawing.Point(14, 14);
            this.prefixLabel.Name = "torlevikLabelX22";
            this.prefixLabel.Size = new System.Drawing.Size(79, 23);
            this.prefixLabel.TabIndex = 6;
            this.prefixLabel.Text = "Globale :";
            this.prefixLabel.Text0 = "";
            this.prefixLabel.TextE = "Global query :";
            this.prefixLabel.TextN = "Globale :";
            // 
            // fileTab
            // 
            this.fileTab.Controls.Add(this.altPathTextBox);
            this.fileTab.Controls.Add(this.fileBox);
            this.fileTab.Controls.Add(this.isActiveCheckBox);
            this.fileTab.Location = new System.Drawing.Point(4, 22);
            this.fileTab.Name = "tabPage2";
            this.fileTab.Padding = new System.Windows.Forms.Padding(3);
            this.fileTab.Size = new System.Drawing.Size(708, 318);
            this.fileTab.TabIndex = 1;
            this.fileTab.Text = "Commandes système";
            this.fileTab.UseVisualStyleBackColor = true;
            // 
            // altPathTextBox
            // 
            // 
            // 
            // 
            this.altPathTextBox.Border.Class = "TextBoxBorder";
            this.altPathTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.altPathTextBox.ButtonCustom.Visible = true;
            this.altPathTextBox.ButtonCustom2.Text = "?";
            this.altPathTextBox.ButtonCustom2.Visible = true;
            this.altPathTextBox.Location = new System.Drawing.Point(76, 70);
            this.altPathTextBox.Name = "commandLineAfterEachSequence";
            this.altPathTextBox.Size = new System.Drawing.Size(287, 20);
            this.altPathTextBox.Source = "CommandLineAfterEachSequenceB";
            this.altPathTextBox.TabIndex = 3;
            this.altPathTextBox.ButtonCustomClick += new System.EventHandler(this.OnDbPickClick);
            this.altPathTextBox.ButtonCustom2Click += new System.EventHandler(this.OnDbBrowseClick);
            this.altPathTextBox.TextChanged += new System.EventHandler(this.UpdateDbButton);
            // 
            // fileBox
            // 
            // 
            // 
            // 
            this.fileBox.Border.Class = "TextBoxBorder";
            this.fileBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.fileBox.ButtonCustom.Shortcut = DevComponents.DotNetBar.eShortcut.CtrlEnter;
            this.fileBox.ButtonCustom.Visible = true;
            this.fileBox.ButtonCustom2.Text = "?";
            this.fileBox.ButtonCustom2.Visible = true;
            this.fileBox.DialogPrompt = "";
            this.fileBox.Extensions = new string[] {
        ".exe"};
            this.fileBox.InitialDirectory = "Environnement";
            this.fileBox.Location = new System.Drawing.Point(62, 55);
            this.fileBox.Name = "commandLineBeforeEachSequence";
            this.fileBox.Size = new System.Drawing.Size(287, 20);
            this.fileBox.Source = "CommandLineBeforeEachSequenceB";
            this.fileBox.TabIndex = 4;
            this.fileBox.ButtonCustom2Click += new System.EventHandler(this.OnFileBrowseClick);
            this.fileBox.TextChanged += new System.EventHandler(this.UpdateFileButton);
            // 
            // isActiveCheckBox
            // 
            // 
            // 
            // 
            this.isActiveCheckBox.BackgroundStyle.Class = "";
            this.isActiveCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.isActiveCheckBox.Location = new System.Drawing.Point(62, 26);
            this.isActiveCheckBox.Name = "useCommandLineAfterEach";
            this.isActiveCheckBox.Size = new System.Drawing.Size(151, 23);
            this.isActiveCheckBox.Source = "UseLotStationCommandLineB";
            this.isActiveCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.isActiveCheckBox.TabIndex = 2;
            this.isActiveCheckBox.Text = "Avant les traitements et après lot station";
            this.isActiveCheckBox.TextE = "Avant les traitements et après lot station";
            this.isActiveCheckBox.TextN = "Avant les traitements et après lot station";
            this.isActiveCheckBox.CheckedChangedEx += new DevComponents.DotNetBar.Controls.CheckBoxXChangeEventHandler(this.ToggleFileFields);
            // 
            // detailsTab
            // 
            this.detailsTab.Controls.Add(this.descriptionTextBox);
            this.detailsTab.Controls.Add(this.descriptionLabel);
            this.detailsTab.Controls.Add(this.nameTextBox);
            this.detailsTab.Controls.Add(this.nameLabel);
            this.detailsTab.Controls.Add(this.codeTextBox);
            this.detailsTab.Controls.Add(this.codeLabel);
            this.detailsTab.Controls.Add(this.referenceTextBox);
            this.detailsTab.Controls.Add(this.referenceLabel);
            this.detailsTab.Controls.Add(this.labelTextBox);
            this.detailsTab.Controls.Add(this.labelLabel);
            this.detailsTab.Controls.Add(this.commentTextBox);
            this.detailsTab.Controls.Add(this.commentLabel);
            this.detailsTab.Controls.Add(this.unitTextBox);
            this.detailsTab.Controls.Add(this.unitLabel);
            this.detailsTab.Controls.Add(this.quantityTextBox);
            this.detailsTab.Controls.Add(this.quantityLabel);
            this.detailsTab.Controls.Add(this.weightTextBox);
            this.detailsTab.Controls.Add(this.weightLabel);
            this.detailsTab.Location = new System.Drawing.Point(4, 22);
            this.detailsTab.Name = "tabPage5";
            this.detailsTab.Padding = new System.Windows.Forms.Padding(3);
            this.detailsTab.Size = new System.Drawing.Size(708, 318);
            this.detailsTab.TabIndex = 2;
            this.detailsTab.Text = "Tables de références";
            this.detailsTab.UseVisualStyleBackColor = true;
            // 
            // descriptionTextBox
            // 
            this.descriptionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.descriptionTextBox.Border.Class = "TextBoxBorder";
            this.descriptionTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.descriptionTextBox.Location = new System.Drawing.Point(60, 229);
            this.descriptionTextBox.Name = "globalTableB";
            this.descriptionTextBox.Size = new System.Drawing.Size(614, 20);
            this.descriptionTextBox.Source = "GlobalTableB";
            this.descriptionTextBox.TabIndex = 35;
            // 
            // descriptionLabel
            // 
            // 
            // 
            // 
            this.descriptionLabel.BackgroundStyle.Class = "";
            this.descriptionLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.descriptionLabel.Location = new System.Drawing.Point(13, 226);
            this.descriptionLabel.Name = "bindableTextBox6";
            this.descriptionLabel.Size = new System.Drawing.Size(29, 23);
            this.descriptionLabel.TabIndex = 34;
            this.descriptionLabel.Text = "Globale";
            this.descriptionLabel.Text0 = "";
            this.descriptionLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.descriptionLabel.TextE = "GlobalTable";
            this.descriptionLabel.TextN = "Globale";
            // 
            // nameTextBox
            // 
            this.nameTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.nameTextBox.Border.Class = "TextBoxBorder";
            this.nameTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nameTextBox.Location = new System.Drawing.Point(60, 203);
            this.nameTextBox.Name = "nomTablesB";
            this.nameTextBox.Size = new System.Drawing.Size(614, 20);
            this.nameTextBox.Source = "NomTablesB";
            this.nameTextBox.TabIndex = 33;
            // 
            // nameLabel
            // 
            // 
            // 
            // 
            this.nameLabel.BackgroundStyle.Class = "";
            this.nameLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.nameLabel.Location = new System.Drawing.Point(13, 200);
            this.nameLabel.Name = "torlevikLabelX24";
            this.nameLabel.Size = new System.Drawing.Size(29, 23);
            this.nameLabel.TabIndex = 32;
            this.nameLabel.Text = "Noms des tables";
            this.nameLabel.Text0 = "";
            this.nameLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.nameLabel.TextE = "Tables names";
            this.nameLabel.TextN = "Noms des tables";
            // 
            // codeTextBox
            // 
            this.codeTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.codeTextBox.Border.Class = "TextBoxBorder";
            this.codeTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.codeTextBox.Location = new System.Drawing.Point(60, 177);
            this.codeTextBox.Name = "defMapProduitsB";
            this.codeTextBox.Size = new System.Drawing.Size(614, 20);
            this.codeTextBox.Source = "DefMapProduitsB";
            this.codeTextBox.TabIndex = 31;
            // 
            // codeLabel
            // 
            // 
            // 
            // 
            this.codeLabel.BackgroundStyle.Class = "";
            this.codeLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.codeLabel.Location = new System.Drawing.Point(13, 174);
            this.codeLabel.Name = "torlevikLabelX26";
            this.codeLabel.Size = new System.Drawing.Size(29, 23);
            this.codeLabel.TabIndex = 30;
            this.codeLabel.Text = "Def. produits";
            this.codeLabel.Text0 = "";
            this.codeLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.codeLabel.TextE = "Def. fields";
            this.codeLabel.TextN = "Def. produits";
            // 
            // referenceTextBox
            // 
            this.referenceTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.referenceTextBox.Border.Class = "TextBoxBorder";
            this.referenceTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.referenceTextBox.Location = new System.Drawing.Point(60, 151);
            this.referenceTextBox.Name = "listeCosB";
            this.referenceTextBox.Size = new System.Drawing.Size(614, 20);
            this.referenceTextBox.Source = "listeCosB";
            this.referenceTextBox.TabIndex = 29;
            // 
            // referenceLabel
            // 
            // 
            // 
            // 
            this.referenceLabel.BackgroundStyle.Class = "";
            this.referenceLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.referenceLabel.Location = new System.Drawing.Point(13, 148);
            this.referenceLabel.Name = "torlevikLabelX27";
            this.referenceLabel.Size = new System.Drawing.Size(29, 23);
            this.referenceLabel.TabIndex = 28;
            this.referenceLabel.Text = "Univers COS";
            this.referenceLabel.Text0 = "";
            this.referenceLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.referenceLabel.TextE = "COS universe";
            this.referenceLabel.TextN = "Univers COS";
            // 
            // labelTextBox
            // 
            this.labelTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.labelTextBox.Border.Class = "TextBoxBorder";
            this.labelTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelTextBox.Location = new System.Drawing.Point(60, 125);
            this.labelTextBox.Name = "refTableB";
            this.labelTextBox.Size = new System.Drawing.Size(614, 20);
            this.labelTextBox.Source = "refTableB";
            this.labelTextBox.TabIndex = 27;
            // 
            // labelLabel
            // 
            // 
            // 
            // 
            this.labelLabel.BackgroundStyle.Class = "";
            this.labelLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.labelLabel.Location = new System.Drawing.Point(13, 122);
            this.labelLabel.Name = "torlevikLabelX28";
            this.labelLabel.Size = new System.Drawing.Size(29, 23);
            this.labelLabel.TabIndex = 26;
            this.labelLabel.Text = "Table";
            this.labelLabel.Text0 = "";
            this.labelLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.labelLabel.TextE = "Table";
            this.labelLabel.TextN = "Table";
            // 
            // commentTextBox
            // 
            this.commentTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.commentTextBox.Border.Class = "TextBoxBorder";
            this.commentTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.commentTextBox.Location = new System.Drawing.Point(60, 99);
            this.commentTextBox.Name = "refValueB";
            this.commentTextBox.Size = new System.Drawing.Size(614, 20);
            this.commentTextBox.Source = "refValueB";
            this.commentTextBox.TabIndex = 25;
            // 
            // commentLabel
            // 
            // 
            // 
            // 
            this.commentLabel.BackgroundStyle.Class = "";
            this.commentLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.commentLabel.Location = new System.Drawing.Point(13, 96);
            this.commentLabel.Name = "torlevikLabelX29";
            this.commentLabel.Size = new System.Drawing.Size(29, 23);
            this.commentLabel.TabIndex = 24;
            this.commentLabel.Text = "Valeur";
            this.commentLabel.Text0 = "";
            this.commentLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.commentLabel.TextE = "Value";
            this.commentLabel.TextN = "Valeur";
            // 
            // unitTextBox
            // 
            this.unitTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.unitTextBox.Border.Class = "TextBoxBorder";
            this.unitTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.unitTextBox.Location = new System.Drawing.Point(60, 73);
            this.unitTextBox.Name = "refTableClassB";
            this.unitTextBox.Size = new System.Drawing.Size(614, 20);
            this.unitTextBox.Source = "refTableClassB";
            this.unitTextBox.TabIndex = 23;
            // 
            // unitLabel
            // 
            // 
            // 
            // 
            this.unitLabel.BackgroundStyle.Class = "";
            this.unitLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.unitLabel.Location = new System.Drawing.Point(13, 70);
            this.unitLabel.Name = "torlevikLabelX30";
            this.unitLabel.Size = new System.Drawing.Size(29, 23);
            this.unitLabel.TabIndex = 22;
            this.unitLabel.Text = "Table";
            this.unitLabel.Text0 = "";
            this.unitLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.unitLabel.TextE = "Table";
            this.unitLabel.TextN = "Table";
            // 
            // quantityTextBox
            // 
            this.quantityTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.quantityTextBox.Border.Class = "TextBoxBorder";
            this.quantityTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quantityTextBox.Location = new System.Drawing.Point(60, 47);
            this.quantityTextBox.Name = "refIdClassB";
            this.quantityTextBox.Size = new System.Drawing.Size(614, 20);
            this.quantityTextBox.Source = "refIdClassB";
            this.quantityTextBox.TabIndex = 21;
            // 
            // quantityLabel
            // 
            // 
            // 
            // 
            this.quantityLabel.BackgroundStyle.Class = "";
            this.quantityLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.quantityLabel.Location = new System.Drawing.Point(13, 44);
            this.quantityLabel.Name = "torlevikLabelX31";
            this.quantityLabel.Size = new System.Drawing.Size(29, 23);
            this.quantityLabel.TabIndex = 20;
            this.quantityLabel.Text = "Champ ID";
            this.quantityLabel.Text0 = "";
            this.quantityLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.quantityLabel.TextE = "Id Field";
            this.quantityLabel.TextN = "Champ ID";
            // 
            // weightTextBox
            // 
            this.weightTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            // 
            // 
            // 
            this.weightTextBox.Border.Class = "TextBoxBorder";
            this.weightTextBox.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.weightTextBox.Location = new System.Drawing.Point(60, 21);
            this.weightTextBox.Name = "weightTextBox";
            this.weightTextBox.Size = new System.Drawing.Size(614, 20);
            this.weightTextBox.Source = "refFieldB";
            this.weightTextBox.TabIndex = 19;
            // 
            // weightLabel
            // 
            // 
            // 
            // 
            this.weightLabel.BackgroundStyle.Class = "";
            this.weightLabel.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.weightLabel.Location = new System.Drawing.Point(13, 18);
            this.weightLabel.Name = "weightLabel";
            this.weightLabel.Size = new System.Drawing.Size(29, 23);
            this.weightLabel.TabIndex = 18;
            this.weightLabel.Text = "Champ";
            this.weightLabel.Text0 = "";
            this.weightLabel.TextAlignment = System.Drawing.StringAlignment.Far;
            this.weightLabel.TextE = "Champ";
            this.weightLabel.TextN = "Champ";
            // 
            // isCyclicCheckBox
            // 
            // 
            // 
            // 
            this.isCyclicCheckBox.BackgroundStyle.Class = "";
            this.isCyclicCheckBox.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.isCyclicCheckBox.Location = new System.Drawing.Point(136, 201);
            this.isCyclicCheckBox.Name = "useLocalProjectMetrique";
            this.isCyclicCheckBox.Size = new System.Drawing.Size(172, 23);
            this.isCyclicCheckBox.Source = "UseLocalProjectMetrique";
            this.isCyclicCheckBox.Style = DevComponents.DotNetBar.eDotNetBarStyle.StyleManagerControlled;
            this.isCyclicCheckBox.TabIndex = 16;
            this.isCyclicCheckBox.Text = "Utilisation des paramètres métrique du projet";
            this.isCyclicCheckBox.TextE = "Use project config for meric";
            this.isCyclicCheckBox.TextN = "Utilisation des paramètres métrique du projet";
            // 
            // ParamSequencesDForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(716, 443);
            this.Controls.Add(this.mainTabs);
            this.Controls.Add(this.bluePanel);
            this.Controls.Add(this.contentPanel);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "ParamSequencesDForm";
            this.Text = "Pickler >> Paramètres du calcul des séquences";
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.HandleFormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.HandleFormClosed);
            this.Load += new System.EventHandler(this.LoadSequenceData);
            this.contentPanel.ResumeLayout(false);
            this.contentPanel.PerformLayout();
            this.bluePanel.ResumeLayout(false);
            this.mainTabs.ResumeLayout(false);
            this.generalTab.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.limitInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.lengthInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.rankInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.startDateBox)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.totalInput)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.countInput2)).EndInit();
            this.detailPage.ResumeLayout(false);
            this.optionsTab.ResumeLayout(false);
            this.fileTab.ResumeLayout(false);
            this.detailsTab.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
