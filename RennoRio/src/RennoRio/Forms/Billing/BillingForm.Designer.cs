#pragma warning disable 1591

namespace RennoRio.Forms.Billing
{
    using System;
    using System.Windows.Forms;

    public partial class BillingForm
    {
        /// <summary>
        /// Tab strip on top (the pages are built on load), the button bar at the bottom: lines,
        /// others, transform, previous/next, close and save.
        /// </summary>
        private void InitializeComponent()
        {
            this.tabStrip = new RennoRio._BaseClasses.TabStrip();
            this.hiddenButton = new System.Windows.Forms.Button();
            this.accentButton = new RennoRio.BoutonsPro.BleuPro();
            this.actionButton = new RennoRio.BoutonsPro.ButtonXPro();
            this.others = new RennoRio.BoutonsPro.ButtonXPro();
            this.transformer = new RennoRio.BoutonsPro.ButtonXPro();
            this.updown = new RennoRio.BoutonsPro.ButtonXPro();
            this.annuler = new RennoRio.BoutonsPro.ButtonXPro();
            this.valider = new RennoRio.BoutonsPro.ButtonXPro();
            this.printMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.exportMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.deleteMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.newMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.duplicateMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.copyMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.pasteMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.ConfirmButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.ConfirmAltButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.autoPayButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.othersMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.tabMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.upDownMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.transformMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.saveCloseButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.cancelMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.tabStrip.SuspendLayout();
            this.accentButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // tabStrip
            // 
            this.tabStrip.AutoSelectAttachedControl = true;
            this.tabStrip.CanReorderTabs = false;
            this.tabStrip.CloseButtonVisible = false;
            this.tabStrip.Controls.Add(this.hiddenButton);
            this.tabStrip.Dock = System.Windows.Forms.DockStyle.Top;
            this.tabStrip.Location = new System.Drawing.Point(0, 0);
            this.tabStrip.Name = "tabStrip";
            this.tabStrip.SelectedTabFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.tabStrip.Size = new System.Drawing.Size(849, 38);
            this.tabStrip.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.tabStrip.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
            this.tabStrip.TabIndex = 0;
            this.tabStrip.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.tabStrip.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.OnTabChanged);
            // 
            // hiddenButton
            // 
            this.hiddenButton.Location = new System.Drawing.Point(364, 0);
            this.hiddenButton.Name = "hiddenButton";
            this.hiddenButton.Size = new System.Drawing.Size(75, 23);
            this.hiddenButton.TabIndex = 0;
            this.hiddenButton.UseVisualStyleBackColor = true;
            this.hiddenButton.Visible = false;
            // 
            // accentButton
            // 
            this.accentButton.Controls.Add(this.valider);
            this.accentButton.Controls.Add(this.annuler);
            this.accentButton.Controls.Add(this.updown);
            this.accentButton.Controls.Add(this.transformer);
            this.accentButton.Controls.Add(this.others);
            this.accentButton.Controls.Add(this.actionButton);
            this.accentButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.accentButton.Location = new System.Drawing.Point(0, 466);
            this.accentButton.Name = "bleuPro";
            this.accentButton.PrefUserName = null;
            this.accentButton.Size = new System.Drawing.Size(849, 58);
            this.accentButton.TabIndex = 1;
            // 
            // actionButton
            // 
            this.actionButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.actionButton.Enabled = false;
            this.actionButton.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.actionButton.Image = Dialogs2.Resources2.wadd32;
            this.actionButton.Location = new System.Drawing.Point(12, 5);
            this.actionButton.Name = "actionButton";
            this.actionButton.Size = new System.Drawing.Size(120, 48);
            this.actionButton.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.printMenuItem,
            this.exportMenuItem,
            this.deleteMenuItem,
            this.newMenuItem});
            this.actionButton.SubItemsExpandWidth = 16;
            this.actionButton.TabIndex = 0;
            this.actionButton.Text = "Lignes";
            this.actionButton.TextE = "Lines";
            this.actionButton.TextN = "Lijnen";
            // 
            // printMenuItem
            // 
            this.printMenuItem.GlobalItem = false;
            this.printMenuItem.Image = Dialogs2.Resources2.wadd16;
            this.printMenuItem.Image32 = Dialogs2.Resources2.wadd32;
            this.printMenuItem.Name = "printMenuItem";
            this.printMenuItem.Text = "Ajouter une ligne";
            this.printMenuItem.TextE = "Add a line";
            this.printMenuItem.TextN = "Lijn toevoegen";
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.GlobalItem = false;
            this.exportMenuItem.Image = Dialogs2.Resources2.wins16;
            this.exportMenuItem.Image32 = Dialogs2.Resources2.wins32;
            this.exportMenuItem.Name = "exportMenuItem";
            this.exportMenuItem.Text = "Insérer une ligne";
            this.exportMenuItem.TextE = "Insert a line";
            this.exportMenuItem.TextN = "Lijn invoegen";
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.GlobalItem = false;
            this.deleteMenuItem.Image = Dialogs2.Resources2.wrem16;
            this.deleteMenuItem.Image32 = Dialogs2.Resources2.wrem32;
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Text = "Supprimer la ligne";
            this.deleteMenuItem.TextE = "Remove the line";
            this.deleteMenuItem.TextN = "Lijn verwijderen";
            // 
            // newMenuItem
            // 
            this.newMenuItem.GlobalItem = false;
            this.newMenuItem.Image = Dialogs2.Resources2.wdel16;
            this.newMenuItem.Image32 = Dialogs2.Resources2.wdel32;
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.Text = "Supprimer les lignes sélectionnées";
            this.newMenuItem.TextE = "Remove the selected lines";
            this.newMenuItem.TextN = "Geselecteerde lijnen verwijderen";
            // 
            // others
            // 
            this.others.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.others.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.others.Image = Dialogs2.Resources2.pda32;
            this.others.Location = new System.Drawing.Point(153, 5);
            this.others.Name = "others";
            this.others.Size = new System.Drawing.Size(120, 48);
            this.others.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.duplicateMenuItem,
            this.copyMenuItem,
            this.pasteMenuItem});
            this.others.SubItemsExpandWidth = 16;
            this.others.TabIndex = 1;
            this.others.Text = "Autres";
            this.others.TextE = "Others";
            this.others.TextN = "Andere";
            // 
            // duplicateMenuItem
            // 
            this.duplicateMenuItem.GlobalItem = false;
            this.duplicateMenuItem.Image = Dialogs2.Resources2.cash16;
            this.duplicateMenuItem.Image32 = Dialogs2.Resources2.cash32;
            this.duplicateMenuItem.Name = "duplicateMenuItem";
            this.duplicateMenuItem.Text = "Paiements";
            this.duplicateMenuItem.TextE = "Payments";
            this.duplicateMenuItem.TextN = "Betalingen";
            this.duplicateMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandlePaymentsUpdate);
            // 
            // copyMenuItem
            // 
            this.copyMenuItem.GlobalItem = false;
            this.copyMenuItem.Image = Dialogs2.Resources2.pda16;
            this.copyMenuItem.Image32 = Dialogs2.Resources2.pda32;
            this.copyMenuItem.Name = "copyMenuItem";
            this.copyMenuItem.Text = "Terminal";
            this.copyMenuItem.TextE = "Terminal";
            this.copyMenuItem.TextN = "Terminal";
            // 
            // pasteMenuItem
            // 
            this.pasteMenuItem.GlobalItem = false;
            this.pasteMenuItem.Image = Dialogs2.Resources2.piecesliees16;
            this.pasteMenuItem.Image32 = Dialogs2.Resources2.piecesliees32;
            this.pasteMenuItem.Name = "pasteMenuItem";
            this.pasteMenuItem.Text = "Historique du document";
            this.pasteMenuItem.TextE = "Document history";
            this.pasteMenuItem.TextN = "Documentgeschiedenis";
            this.pasteMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnShowDocumentHistory);
            // 
            // transformer
            // 
            this.transformer.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.transformer.Enabled = false;
            this.transformer.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.transformer.Image = Dialogs2.Resources2.transform_up32;
            this.transformer.Location = new System.Drawing.Point(284, 5);
            this.transformer.Name = "transformer";
            this.transformer.Size = new System.Drawing.Size(120, 48);
            this.transformer.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.ConfirmButton,
            this.ConfirmAltButton,
            this.autoPayButton});
            this.transformer.SubItemsExpandWidth = 16;
            this.transformer.TabIndex = 2;
            this.transformer.Text = "Transformer";
            this.transformer.TextE = "Transform";
            this.transformer.TextN = "Transformeren";
            // 
            // ConfirmButton
            // 
            this.ConfirmButton.GlobalItem = false;
            this.ConfirmButton.Image = Dialogs2.Resources2.transform_up16;
            this.ConfirmButton.Image32 = Dialogs2.Resources2.transform_up32;
            this.ConfirmButton.Name = "ConfirmButton";
            this.ConfirmButton.Text = "Transformer haut";
            this.ConfirmButton.TextE = "Transform up";
            this.ConfirmButton.TextN = "Transformer naar boven";
            this.ConfirmButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleTransformUp);
            // 
            // ConfirmAltButton
            // 
            this.ConfirmAltButton.GlobalItem = false;
            this.ConfirmAltButton.Image = Dialogs2.Resources2.transform_next16;
            this.ConfirmAltButton.Image32 = Dialogs2.Resources2.transform_next32;
            this.ConfirmAltButton.Name = "ConfirmAltButton";
            this.ConfirmAltButton.Text = "Transformer égal";
            this.ConfirmAltButton.TextE = "Transform equal";
            this.ConfirmAltButton.TextN = "Transformer gelijk";
            this.ConfirmAltButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleTransformEqual);
            // 
            // autoPayButton
            // 
            this.autoPayButton.GlobalItem = false;
            this.autoPayButton.Image = Dialogs2.Resources2.transform_down16;
            this.autoPayButton.Image32 = Dialogs2.Resources2.transform_down32;
            this.autoPayButton.Name = "autoPayButton";
            this.autoPayButton.Text = "Transformer bas";
            this.autoPayButton.TextE = "Transform down";
            this.autoPayButton.TextN = "Transformer naar beneden";
            this.autoPayButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleTransformDown);
            // 
            // updown
            // 
            this.updown.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.updown.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.updown.Image = Dialogs2.Resources2.up32;
            this.updown.Location = new System.Drawing.Point(413, 5);
            this.updown.Name = "updown";
            this.updown.Size = new System.Drawing.Size(120, 48);
            this.updown.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.othersMenuItem,
            this.tabMenuItem});
            this.updown.SubItemsExpandWidth = 16;
            this.updown.TabIndex = 3;
            this.updown.Text = "Haut / Bas\r\nCtrl + Haut/Bas";
            this.updown.TextE = "Prev/Next \r\nCtrl + Up/Down";
            this.updown.TextN = "Opwaarts / Beneden\r\nCtrl + Opwaarts / Neerwaarts";
            // 
            // othersMenuItem
            // 
            this.othersMenuItem.GlobalItem = false;
            this.othersMenuItem.Image = Dialogs2.Resources2.up16;
            this.othersMenuItem.Image32 = Dialogs2.Resources2.up32;
            this.othersMenuItem.Name = "othersMenuItem";
            this.othersMenuItem.Text = "Précédent";
            this.othersMenuItem.TextE = "Previous";
            this.othersMenuItem.TextN = "Vorige";
            this.othersMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnPrevClick);
            // 
            // tabMenuItem
            // 
            this.tabMenuItem.GlobalItem = false;
            this.tabMenuItem.Image = Dialogs2.Resources2.down16;
            this.tabMenuItem.Image32 = Dialogs2.Resources2.down32;
            this.tabMenuItem.Name = "tabMenuItem";
            this.tabMenuItem.Text = "Suivant";
            this.tabMenuItem.TextE = "Next";
            this.tabMenuItem.TextN = "Volgende";
            this.tabMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnNextClick);
            // 
            // annuler
            // 
            this.annuler.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.annuler.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.annuler.Image = Dialogs2.Resources2.cancelclose32;
            this.annuler.Location = new System.Drawing.Point(544, 5);
            this.annuler.Name = "annuler";
            this.annuler.Size = new System.Drawing.Size(120, 48);
            this.annuler.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.upDownMenuItem,
            this.transformMenuItem});
            this.annuler.SubItemsExpandWidth = 16;
            this.annuler.TabIndex = 4;
            this.annuler.Text = "Fermer";
            this.annuler.TextE = "Exit";
            this.annuler.TextN = "Sluiten";
            // 
            // upDownMenuItem
            // 
            this.upDownMenuItem.GlobalItem = false;
            this.upDownMenuItem.Image = Dialogs2.Resources2.cancelclose16;
            this.upDownMenuItem.Image32 = Dialogs2.Resources2.cancelclose32;
            this.upDownMenuItem.Name = "upDownMenuItem";
            this.upDownMenuItem.Text = "Fermer";
            this.upDownMenuItem.TextE = "Exit";
            this.upDownMenuItem.TextN = "Sluiten";
            this.upDownMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnCloseClick);
            // 
            // transformMenuItem
            // 
            this.transformMenuItem.GlobalItem = false;
            this.transformMenuItem.Image = Dialogs2.Resources2.cancelnoclose16;
            this.transformMenuItem.Image32 = Dialogs2.Resources2.cancelnoclose32;
            this.transformMenuItem.Name = "transformMenuItem";
            this.transformMenuItem.Text = "Annuler les modifications";
            this.transformMenuItem.TextE = "Undo modifications";
            this.transformMenuItem.TextN = "Veranderingen ongedaan maken";
            this.transformMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnRevertClick);
            // 
            // valider
            // 
            this.valider.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.valider.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.valider.Image = Dialogs2.Resources2.saveclose32;
            this.valider.Location = new System.Drawing.Point(673, 5);
            this.valider.Name = "valider";
            this.valider.Size = new System.Drawing.Size(120, 48);
            this.valider.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.saveCloseButton,
            this.cancelMenuItem});
            this.valider.SubItemsExpandWidth = 16;
            this.valider.TabIndex = 5;
            this.valider.Text = "Enregistrer\r\n& Fermer";
            this.valider.TextE = "Save\r\n& Exit";
            this.valider.TextN = "Bewaren \r\n& Sluiten";
            // 
            // saveCloseButton
            // 
            this.saveCloseButton.GlobalItem = false;
            this.saveCloseButton.Image = Dialogs2.Resources2.saveclose16;
            this.saveCloseButton.Image32 = Dialogs2.Resources2.saveclose32;
            this.saveCloseButton.Name = "saveCloseButton";
            this.saveCloseButton.Text = "Enregistrer\r\n& Fermer";
            this.saveCloseButton.TextE = "Save\r\n& Exit";
            this.saveCloseButton.TextN = "Bewaren \r\n& Sluiten";
            this.saveCloseButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleSaveClose);
            // 
            // cancelMenuItem
            // 
            this.cancelMenuItem.GlobalItem = false;
            this.cancelMenuItem.Image = Dialogs2.Resources2.saveonly16;
            this.cancelMenuItem.Image32 = Dialogs2.Resources2.saveonly32;
            this.cancelMenuItem.Name = "cancelMenuItem";
            this.cancelMenuItem.Text = "Enregistrer";
            this.cancelMenuItem.TextE = "Save";
            this.cancelMenuItem.TextN = "Bewaren";
            this.cancelMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.HandleSaveOnly);
            // 
            // BillingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(849, 524);
            this.Controls.Add(this.accentButton);
            this.Controls.Add(this.tabStrip);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "BillingForm";
            this.Text = "BillingForm";
            this.FullInitialized += new System.EventHandler(this.OnLinesEditorInvalidate);
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandleKeyNavigation);
            this.tabStrip.ResumeLayout(false);
            this.accentButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
