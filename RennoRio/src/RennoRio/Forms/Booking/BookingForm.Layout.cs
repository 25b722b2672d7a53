/*
 * Builds the booking form's layout and its document-lock button. InitializeComponent docks a tab
 * strip at the top and a bar of five split buttons at the bottom, each with sub-items wired to the
 * form's handlers. ConfigureValidateButton turns the save button into a lock button that calls
 * OnValidateButtonClick. That handler looks up the CASTLOCK row for the booking's lock identifier.
 * With no row, it reopens the booking in a new form at the same place; with a row, it names the
 * holder and offers to reset the state.
 */
namespace RennoRio.Forms.Booking
{
    using System;
    using System.Data;
    using System.Drawing;
    using System.Windows.Forms;
    using RennoRio;
    using RennoRio._BaseClasses;
    using RennoRio.BoutonsPro;
    using RennoRio.Engine.Cpta;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.Interfaces;

	public partial class BookingForm : BaseForm, IFormForMovableControls, IEditMenuDelete, IEditMenuNewDuplicateDelete, IExchangeEmit
	{
        #region Initialisation
        internal void AttachVisibleChangedHandler()
        {
            // Contains is a substring test, so any options value that holds the token anywhere
            // skips the subscription.
            if (!Globals.OptionsValue.Contains("@BOOKING_VALIDER"))
            {
                this.VisibleChanged += new EventHandler(OnVisibleChanged);
            }
        }

        private void OnVisibleChanged(object sender, EventArgs e)
        {
        }

        private void ConfigureValidateButton()
        {
            this.valider.Enabled = true;
            this.valider.ShowSubItems = false;
            // Clearing the sub-items drops the save-and-close and save-only entries set in
            // InitializeComponent, so the button only raises Click.
            this.valider.SubItems.Clear();
            this.valider.Config = false;
            this.valider.Image = Dialogs2.Resources2.unlock32;
            this.valider.Text = "Lock account";
            this.valider.TextN = "unlock account";
            this.valider.TextE = "unlock account";
            this.valider.Click += new EventHandler(OnValidateButtonClick);
        }

        private void OnValidateButtonClick(object sender, EventArgs e)
        {
            const string mySql = @"Select * From CASTLOCK where IDENT=@DOCUMENT";
            // Reads the CASTLOCK rows for this booking's document lock identifier. A null result leaves the
            // form unchanged.
            var myData = MercatorApi.Api.Zselect(Globals.RepDataValue, mySql,
                new MercatorApi.MercatorSqlParam("@IDENT", Globals.SpIdValue),
                new MercatorApi.MercatorSqlParam("@DOCUMENT", this.bookingEngine.DocLockIdent, SqlDbType.VarChar)); // SQL to execute on server
            if (myData == null)
            {
            }
            else
            {
                // No CASTLOCK row for the identifier: the booking is reopened from its type, year,
                // journal and piece, with this form passed as the caller.
                if (myData.Tables[0].Rows.Count == 0)
                {
                    BookingForm newForm = Globals.MainInstance.OpenExistingBooking(this.bookingEngine.Type, this.bookingEngine.NumEx, this.bookingEngine.Journal, this.bookingEngine.Piece, "", "", this);
                    if (newForm != null)
                    {
                        // On ferme la fenêtre actuelle en injectant sa position et sa taille dans la fenêtre de remplacement
                        newForm.Location = this.Location;
                        newForm.Size = this.Size;
                        // This form closes only after the replacement has opened and taken its
                        // bounds; a null result leaves it open.
                        this.Close();
                    }
                }
                else
                {
                    // Only the first row's NOM is shown, trimmed of trailing spaces, in the
                    // message for the current language.
                    if (Dialogs.AnswerYesNo(string.Format(_Divers.Iif_langue(Globals.Langue, "{0} was locked by {1}.\n\nDo you want to reset this state ?", "{0} a été verrouillé par {1}.\n\nVoulez-vous remettre cette pièce à l'état normal ?", "{0} wurde gesperrt über {1}.\n\nMöchten Sie diesen Beleg auf normale Zustand zurückzuführen?"),
                                this.bookingEngine.Piece, myData.Tables[0].Rows[0]["NOM"].ToString().TrimEnd())))
                    {
                        // Runs only when the user answers Yes; the same lock identifier used in
                        // the query is passed on.
                        Roaming.AcquireTypedDocLock(Roaming.DocType.Booking, this.bookingEngine.DocLockIdent);
                    }
                }
            }
        }

        #endregion
        #region private void InitializeComponent()
        /// <summary>
        /// Tab strip on top (the pages are built on load), the button bar at the bottom: lines,
        /// analytic/Intrastat views, previous/next, close and save.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.pageTabs = new RennoRio._BaseClasses.TabStrip();
            this.hiddenButton = new System.Windows.Forms.Button();
            this.bleuButton = new RennoRio.BoutonsPro.BleuPro();
            this.valider = new RennoRio.BoutonsPro.ButtonXPro();
            this.annuler = new RennoRio.BoutonsPro.ButtonXPro();
            this.updown = new RennoRio.BoutonsPro.ButtonXPro();
            this.anaistatliee = new RennoRio.BoutonsPro.ButtonXPro();
            this.actionButtonX = new RennoRio.BoutonsPro.ButtonXPro();
            this.saveCloseButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.deleteMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.newMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.duplicateMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.printMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.emitButtonItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.anaButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.emitMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.editMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.viewMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.addLineButton = new RennoRio.BoutonsPro.ButtonItemPro();
            this.closeMenuItem = new RennoRio.BoutonsPro.ButtonItemPro();
            this.pageTabs.SuspendLayout();
            this.bleuButton.SuspendLayout();
            this.SuspendLayout();
            // 
            // pageTabs
            // 
            this.pageTabs.AutoSelectAttachedControl = true;
            this.pageTabs.CanReorderTabs = false;
            this.pageTabs.CloseButtonVisible = false;
            this.pageTabs.Controls.Add(this.hiddenButton);
            this.pageTabs.Dock = System.Windows.Forms.DockStyle.Top;
            this.pageTabs.Location = new System.Drawing.Point(0, 0);
            this.pageTabs.Name = "pageTabs";
            this.pageTabs.SelectedTabFont = new System.Drawing.Font("Segoe UI", 8.25F);
            this.pageTabs.Size = new System.Drawing.Size(849, 38);
            this.pageTabs.Style = DevComponents.DotNetBar.eTabStripStyle.Office2007Dock;
            this.pageTabs.TabAlignment = DevComponents.DotNetBar.eTabStripAlignment.Left;
            this.pageTabs.TabIndex = 0;
            this.pageTabs.TabLayoutType = DevComponents.DotNetBar.eTabLayoutType.FixedWithNavigationBox;
            this.pageTabs.SelectedTabChanged += new DevComponents.DotNetBar.TabStrip.SelectedTabChangedEventHandler(this.OnTabStripTabChanged);
            // 
            // hiddenButton
            // 
            this.hiddenButton.Location = new System.Drawing.Point(364, 0);
            this.hiddenButton.Name = "hiddenButton";
            this.hiddenButton.Size = new System.Drawing.Size(75, 23);
            this.hiddenButton.TabIndex = 0;
            this.hiddenButton.UseVisualStyleBackColor = true;
            this.hiddenButton.Visible = false;
            this.hiddenButton.Click += new System.EventHandler(this.OnViewDataRequested);
            // 
            // bleuButton
            // 
            this.bleuButton.Controls.Add(this.valider);
            this.bleuButton.Controls.Add(this.annuler);
            this.bleuButton.Controls.Add(this.updown);
            this.bleuButton.Controls.Add(this.anaistatliee);
            this.bleuButton.Controls.Add(this.actionButtonX);
            this.bleuButton.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.bleuButton.Location = new System.Drawing.Point(0, 466);
            this.bleuButton.Name = "bleuPro";
            this.bleuButton.PrefUserName = null;
            this.bleuButton.Size = new System.Drawing.Size(849, 58);
            this.bleuButton.TabIndex = 1;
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
            this.deleteMenuItem});
            this.valider.SubItemsExpandWidth = 16;
            this.valider.TabIndex = 4;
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
            this.saveCloseButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RunSaveClose);
            // 
            // deleteMenuItem
            // 
            this.deleteMenuItem.GlobalItem = false;
            this.deleteMenuItem.Image = Dialogs2.Resources2.saveonly16;
            this.deleteMenuItem.Image32 = Dialogs2.Resources2.saveonly32;
            this.deleteMenuItem.Name = "deleteMenuItem";
            this.deleteMenuItem.Text = "Enregistrer";
            this.deleteMenuItem.TextE = "Save";
            this.deleteMenuItem.TextN = "Bewaren";
            this.deleteMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RunSaveOnly);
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
            this.newMenuItem,
            this.duplicateMenuItem});
            this.annuler.SubItemsExpandWidth = 16;
            this.annuler.TabIndex = 3;
            this.annuler.Text = "Fermer";
            this.annuler.TextE = "Exit";
            this.annuler.TextN = "Sluiten";
            // 
            // newMenuItem
            // 
            this.newMenuItem.GlobalItem = false;
            this.newMenuItem.Image = Dialogs2.Resources2.cancelclose16;
            this.newMenuItem.Image32 = Dialogs2.Resources2.cancelclose32;
            this.newMenuItem.Name = "newMenuItem";
            this.newMenuItem.Text = "Fermer";
            this.newMenuItem.TextE = "Exit";
            this.newMenuItem.TextN = "Sluiten";
            this.newMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.CloseForm);
            // 
            // duplicateMenuItem
            // 
            this.duplicateMenuItem.GlobalItem = false;
            this.duplicateMenuItem.Image = Dialogs2.Resources2.cancelnoclose16;
            this.duplicateMenuItem.Image32 = Dialogs2.Resources2.cancelnoclose32;
            this.duplicateMenuItem.Name = "duplicateMenuItem";
            this.duplicateMenuItem.Text = "Annuler les modifications";
            this.duplicateMenuItem.TextE = "Undo modifications";
            this.duplicateMenuItem.TextN = "Veranderingen ongedaan maken";
            this.duplicateMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.CancelChanges);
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
            this.printMenuItem,
            this.emitButtonItem});
            this.updown.SubItemsExpandWidth = 16;
            this.updown.TabIndex = 2;
            this.updown.Text = "Haut / Bas\r\nCtrl + Haut/Bas";
            this.updown.TextE = "Prev/Next \r\nCtrl + Up/Down";
            this.updown.TextN = "Opwaarts / Beneden\r\nCtrl + Opwaarts / Neerwaarts";
            // 
            // printMenuItem
            // 
            this.printMenuItem.GlobalItem = false;
            this.printMenuItem.Image = Dialogs2.Resources2.up16;
            this.printMenuItem.Image32 = Dialogs2.Resources2.up32;
            this.printMenuItem.Name = "printMenuItem";
            this.printMenuItem.Text = "Précédent";
            this.printMenuItem.TextE = "Previous";
            this.printMenuItem.TextN = "Vorige";
            this.printMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnPreviousClicked);
            // 
            // emitButtonItem
            // 
            this.emitButtonItem.GlobalItem = false;
            this.emitButtonItem.Image = Dialogs2.Resources2.down16;
            this.emitButtonItem.Image32 = Dialogs2.Resources2.down32;
            this.emitButtonItem.Name = "emitButtonItem";
            this.emitButtonItem.Text = "Suivant";
            this.emitButtonItem.TextE = "Next";
            this.emitButtonItem.TextN = "Volgende";
            this.emitButtonItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnNextClicked);
            // 
            // anaistatliee
            // 
            this.anaistatliee.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.anaistatliee.Enabled = false;
            this.anaistatliee.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.anaistatliee.Image = Dialogs2.Resources2.ana32;
            this.anaistatliee.Location = new System.Drawing.Point(153, 5);
            this.anaistatliee.Name = "anaistatliee";
            this.anaistatliee.Size = new System.Drawing.Size(120, 48);
            this.anaistatliee.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.anaButton,
            this.emitMenuItem});
            this.anaistatliee.SubItemsExpandWidth = 16;
            this.anaistatliee.TabIndex = 1;
            this.anaistatliee.Text = "Analytique\r\nIntrastat";
            this.anaistatliee.TextE = "Analytic\r\nIntrastat";
            this.anaistatliee.TextN = "Analytisch\r\nIntrastat";
            // 
            // anaButton
            // 
            this.anaButton.GlobalItem = false;
            this.anaButton.Image32 = Dialogs2.Resources2.ana32;
            this.anaButton.Name = "anaButton";
            this.anaButton.Text = "Analytique";
            this.anaButton.TextE = "Analytic";
            this.anaButton.TextN = "Analytisch";
            this.anaButton.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.RefreshLinesEditor);
            // 
            // emitMenuItem
            // 
            this.emitMenuItem.GlobalItem = false;
            this.emitMenuItem.Image = Dialogs2.Resources2.intrastat16;
            this.emitMenuItem.Image32 = Dialogs2.Resources2.intrastat32;
            this.emitMenuItem.Name = "emitMenuItem";
            this.emitMenuItem.Text = "Intrastat";
            this.emitMenuItem.TextE = "Intrastat";
            this.emitMenuItem.TextN = "Intrastat";
            this.emitMenuItem.Execute += new RennoRio.BoutonsPro.ButtonItemPro.ExecuteHandler(this.OnLinesEditorValidated);
            // 
            // actionButtonX
            // 
            this.actionButtonX.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.actionButtonX.Enabled = false;
            this.actionButtonX.Font = new System.Drawing.Font("Segoe UI", 8.25F);
            this.actionButtonX.Image = Dialogs2.Resources2.wadd32;
            this.actionButtonX.Location = new System.Drawing.Point(12, 5);
            this.actionButtonX.Name = "actionButtonX";
            this.actionButtonX.Size = new System.Drawing.Size(120, 48);
            this.actionButtonX.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] {
            this.editMenuItem,
            this.viewMenuItem,
            this.addLineButton,
            this.closeMenuItem});
            this.actionButtonX.SubItemsExpandWidth = 16;
            this.actionButtonX.TabIndex = 0;
            this.actionButtonX.Text = "Lignes";
            this.actionButtonX.TextE = "Lines";
            this.actionButtonX.TextN = "Lijnen";
            // 
            // editMenuItem
            // 
            this.editMenuItem.GlobalItem = false;
            this.editMenuItem.Image = Dialogs2.Resources2.wadd16;
            this.editMenuItem.Image32 = Dialogs2.Resources2.wadd32;
            this.editMenuItem.Name = "editMenuItem";
            this.editMenuItem.Text = "Ajouter une ligne";
            this.editMenuItem.TextE = "Add a line";
            this.editMenuItem.TextN = "Lijn toevoegen";
            // 
            // viewMenuItem
            // 
            this.viewMenuItem.GlobalItem = false;
            this.viewMenuItem.Image = Dialogs2.Resources2.wins16;
            this.viewMenuItem.Image32 = Dialogs2.Resources2.wins32;
            this.viewMenuItem.Name = "viewMenuItem";
            this.viewMenuItem.Text = "Insérer une ligne";
            this.viewMenuItem.TextE = "Insert a line";
            this.viewMenuItem.TextN = "Lijn invoegen";
            // 
            // addLineButton
            // 
            this.addLineButton.GlobalItem = false;
            this.addLineButton.Image = Dialogs2.Resources2.wrem16;
            this.addLineButton.Image32 = Dialogs2.Resources2.wrem32;
            this.addLineButton.Name = "addLineButton";
            this.addLineButton.Text = "Supprimer la ligne";
            this.addLineButton.TextE = "Remove the line";
            this.addLineButton.TextN = "Lijn verwijderen";
            // 
            // closeMenuItem
            // 
            this.closeMenuItem.GlobalItem = false;
            this.closeMenuItem.Image = Dialogs2.Resources2.wdel16;
            this.closeMenuItem.Image32 = Dialogs2.Resources2.wdel32;
            this.closeMenuItem.Name = "closeMenuItem";
            this.closeMenuItem.Text = "Supprimer toutes les lignes";
            this.closeMenuItem.TextE = "Remove all lines";
            this.closeMenuItem.TextN = "Alle lijnen verwijderen";
            // 
            // BookingForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(849, 524);
            this.Controls.Add(this.bleuButton);
            this.Controls.Add(this.pageTabs);
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(800, 560);
            this.Name = "BookingForm";
            this.Text = "BookingForm";
            this.KeyDown += new System.Windows.Forms.KeyEventHandler(this.HandlePageKeys);
            this.pageTabs.ResumeLayout(false);
            this.bleuButton.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The container is created in InitializeComponent, so this check covers a form
                // where it was never set.
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
	}
}
