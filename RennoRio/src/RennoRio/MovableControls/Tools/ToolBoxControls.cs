/*
 * Shows a tool window that lists draggable tool items and adds new tab pages to whichever designer
 * form MovableStatic.Form holds. The constructor picks tool names by that form's concrete type,
 * loads one embedded PNG per name and wires dragging, so a left-button drag hands the ListViewItem
 * to the drop target. The new-page button builds a matching page and tab pair, adds them to the
 * shared form and its tab strip, and defers a click on the tab through a one-shot timer.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Tools
{
    public class ToolBoxControls : RennoRio._BaseClasses.BaseForm
    {
        private System.ComponentModel.IContainer components = null;
        private DevComponents.DotNetBar.Controls.ListViewEx listView;
        private System.Windows.Forms.ColumnHeader columnHeader1;
        private DevComponents.DotNetBar.ButtonX buttonXNewTab;

        public ToolBoxControls()
            : base("Controls ToolBox", true)
        {
            // Must run first, because it creates listView and its only column, which the next
            // lines configure and size.
            InitializeComponent();

            this.listView.View = View.Details;
            this.listView.FullRowSelect = true;
            this.listView.HeaderStyle = ColumnHeaderStyle.None;
            // With the header hidden, the single column is stretched to nearly the form width so
            // each row reads as one entry.
            this.listView.Columns[0].Width = this.Width - 10;

            // create some items with images to drag
            this.listView.SmallImageList = new ImageList();

            // Tool names to show. The SigForm set has 15 names because it adds "_champlibre2",
            // while the other five form types share the same 14; an unmatched form type leaves the
            // list empty apart from "_contacts".
            List<string> li = new List<string>();
            if (MovableStatic.Form is Forms.Sig.SigForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre2", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }
            else if (MovableStatic.Form is Forms.Booking.BookingForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }
            else if (MovableStatic.Form is Forms.Billing.BillingForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }
            else if (MovableStatic.Form is Forms.Transfer.TransferForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }
            else if (MovableStatic.Form is Forms.Inventory.InventoryForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }
            else if (MovableStatic.Form is Forms.Action.ActionForm)
            {
                li.AddRange(new string[] { "_torlevik", "_pad", "_macro", "_libre", "_eval", "_ligne1", "_ligne2", "_champlibre", "_champlibre3", "_champlibre4", "_champlibre5", "_champlibre10", "_champlibre20", "_night" });
            }

            // "_contacts" is appended for every form type once Globals.VersionNumber reaches 820,
            // so it also needs its own embedded image.
            if (Globals.VersionNumber >= 820)
                li.Add("_contacts");

            foreach (string nom in li)
            {
                // Each name must have an embedded PNG. For example, "_ligne1" loads
                // "RennoRio.MovableControls.Images.tool__ligne1.png", with a double underscore.
                using (Stream s = Assembly.GetExecutingAssembly().GetManifestResourceStream(String.Format("RennoRio.MovableControls.Images.tool_{0}.png", nom.ToLower())))
                {
                    // The Bitmap copy is what gets stored, because an image read by
                    // Image.FromStream depends on its stream, and both the stream and img are
                    // disposed when these using blocks end.
                    using (Image img = Image.FromStream(s))
                        this.listView.SmallImageList.Images.Add(new Bitmap(img));

                    // Count - 1 is the index of the image added just above, so item i shows image
                    // i; the item text is the raw tool name.
                    ListViewItem item = new ListViewItem(nom, this.listView.SmallImageList.Images.Count - 1);
                    ListViewItem li1 = this.listView.Items.Add(item);
                }
            }

            listView.ItemDrag += new ItemDragEventHandler(listView_ItemDrag);
            // Replaces the German designer text with the caption chosen for Globals.Langue.
            this.buttonXNewTab.Text = _Divers.Iif_langue(Globals.Langue, "+ New Page", "+ Nouvelle Page", "+ Neue Seite");
        }

        /// <summary>
        /// Starts a move drag only for the left button, passing the ListViewItem itself as drag
        /// data so the drop target can read the tool name from its Text.
        /// </summary>
        void listView_ItemDrag(object sender, ItemDragEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                if (e.Item is ListViewItem)
                {
                    ListViewItem item = (ListViewItem)e.Item;

                    DoDragDrop(item, DragDropEffects.Move);
                }
            }
        }

        /// <summary>
        /// Adds a blank page and tab of the same family as MovableStatic.Form; Modif is raised
        /// before anything else, so it stays set even when an unknown form type makes the method
        /// throw.
        /// </summary>
        private void buttonXNewTab_Click(object sender, EventArgs e)
        {
            MovableStatic.Modif = true;

            MovablePage p;
            Interfaces.IMovableTabItem tab;

            if (MovableStatic.Form is Forms.Sig.SigForm)
            {
                Forms.Sig.SigForm form = (Forms.Sig.SigForm)MovableStatic.Form;

                p = new Forms.Sig.SigClasses.SigPage(form, true);
                tab = new Forms.Sig.SigClasses.SigTabItem(form.ComponentContainer, (Forms.Sig.SigClasses.SigPage)p, form.FormMode);
            }
            else if (MovableStatic.Form is Forms.Booking.BookingForm)
            {
                Forms.Booking.BookingForm form = (Forms.Booking.BookingForm)MovableStatic.Form;

                p = new Forms.Booking.BookingClasses.BookingPage(form, true);
                tab = new Forms.Booking.BookingClasses.BookingTabItem(form.components, (Forms.Booking.BookingClasses.BookingPage)p, form.formMode);
            }
            else if (MovableStatic.Form is Forms.Billing.BillingForm)
            {
                Forms.Billing.BillingForm form = (Forms.Billing.BillingForm)MovableStatic.Form;

                p = new Forms.Billing.BillingClasses.BillingPage(form, true);
                tab = new Forms.Billing.BillingClasses.BillingTabItem(form.componentContainer, (Forms.Billing.BillingClasses.BillingPage)p, form.formMode);
            }
            else if (MovableStatic.Form is Forms.Transfer.TransferForm)
            {
                Forms.Transfer.TransferForm form = (Forms.Transfer.TransferForm)MovableStatic.Form;

                p = new Forms.Transfer.TransferClasses.TransferPage(form, true);
                tab = new Forms.Transfer.TransferClasses.TransferTabItem(form.componentContainer, (Forms.Transfer.TransferClasses.TransferPage)p, form.formMode);
            }
            else if (MovableStatic.Form is Forms.Inventory.InventoryForm)
            {
                Forms.Inventory.InventoryForm form = (Forms.Inventory.InventoryForm)MovableStatic.Form;

                p = new Forms.Inventory.InventoryClasses.InventoryPage(form, true);
                tab = new Forms.Inventory.InventoryClasses.InventoryTabItem(form.componentContainer, (Forms.Inventory.InventoryClasses.InventoryPage)p, form.formMode);
            }
            else if (MovableStatic.Form is Forms.Action.ActionForm)
            {
                Forms.Action.ActionForm form = (Forms.Action.ActionForm)MovableStatic.Form;

                p = new Forms.Action.ActionClasses.ActionPage(form, true);
                tab = new Forms.Action.ActionClasses.ActionTabItem(form.ComponentContainer, (Forms.Action.ActionClasses.ActionPage)p, form.FormMode);
            }
            else
            {
                throw new ApplicationException("Unknow MovableStatic Form " + MovableStatic.Form.GetType().ToString());
            }
            // One identifier names both the page and the tab, so the two names share a suffix,
            // e.g. "pageControlPage_X" and "tabItem_X".
            string id = MercatorApi.Api.Ident();

            p.Location = new Point(100, 400);
            p.Name = "pageControlPage_" + id;
            p.Size = new System.Drawing.Size(100, 100);
            // The page is added and brought to the front before docking to Fill, so among docked
            // siblings it takes the space left over; the location and size set above apply only
            // until docking.
            MovableStatic.Form.Controls.Add(p);
            p.BringToFront();
            p.Dock = DockStyle.Fill;
            p.addDeviceVertLineIfNecessary();

            MovableTabItem movableTab = (MovableTabItem)tab;
            movableTab.Name = "tabItem_" + id;
            movableTab._textF = "Nouvel onglet";
            movableTab._textN = "Neuer Register";
            movableTab._textE = "New Tab";
            movableTab._textD = "Nouvelle Page";
            // All four caption variants stay on the tab, and Text is picked among them by
            // Globals.Langue.
            movableTab.Text = MercatorApi.Api.Iif_langue(Globals.Langue, movableTab._textD, movableTab._textE, movableTab._textN, movableTab._textF);
            Int32 nombre_de_pages = MovableStatic.Form.TabStrip.Tabs.Add(movableTab);
            MovableStatic.Form.TabStrip.RecalcSize();
            MovableStatic.Form.TabStrip.Invalidate();

            // Pour les fenêtres de sélection de contrôles
            // les dimensions de panel_dessous, dans pageControlPage ne sont pas encore déterminées.
            // il faut le faire un peu plus tard...
            MovableStatic.Form.TabStrip.SelectedTab = movableTab;

            // The tab travels as the timer's Tag; timer_new_tab_Tick casts it back to
            // MovableTabItem, so whatever is passed here must be one.
            new RennoRio._BaseClasses.TimerOneShot(new EventHandler(this.timer_new_tab_Tick), tab);
        }
        /// <summary>
        /// Pour les fenêtres de sélection de contrôles
        /// les dimensions de panel_dessous, dans pageControlPage ne sont pas encore déterminées.
        /// il faut le faire un peu plus tard...
        /// </summary>
        private void timer_new_tab_Tick(object sender, EventArgs e)
        {
            RennoRio._BaseClasses.TimerOneShot timer = (RennoRio._BaseClasses.TimerOneShot)sender;

            MovableTabItem tab = (MovableTabItem)timer.Tag;
            tab.PerformClick();
        }

        private void ToolBoxControls_Shown(object sender, EventArgs e)
        {
            // Height grows by 17 pixels per tool item above a 67-pixel base, e.g. 15 items give 67
            // + 15 * 17 = 322, with a fixed width of 126.
            this.Size = new System.Drawing.Size(126, 67 + this.listView.Items.Count * 17);
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Only Ctrl+Z and Ctrl+Y go to MovableStatic.ProcessCmdKey; a true result consumes the
            // key, and any other result or key falls through to the base form.
            if (keyData == (Keys.Z | Keys.Control) || keyData == (Keys.Y | Keys.Control))
            {
                if (MovableStatic.ProcessCmdKey(keyData))
                    return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout: the list docks to fill the space above the bottom-docked button, and
        /// the button's fixed text is replaced in the constructor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ToolBoxControls));
            this.listView = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.columnHeader1 = new System.Windows.Forms.ColumnHeader();
            this.buttonXNewTab = new DevComponents.DotNetBar.ButtonX();
            this.SuspendLayout();
            // 
            // listView
            // 
            this.listView.Border.Class = "ListViewBorder";
            this.listView.Border.CornerType = DevComponents.DotNetBar.eCornerType.Square;
            this.listView.Columns.AddRange(new System.Windows.Forms.ColumnHeader[] {
            this.columnHeader1});
            this.listView.Dock = System.Windows.Forms.DockStyle.Fill;
            this.listView.Location = new System.Drawing.Point(0, 0);
            this.listView.Name = "listView";
            this.listView.Size = new System.Drawing.Size(120, 286);
            this.listView.TabIndex = 0;
            this.listView.UseCompatibleStateImageBehavior = false;
            // 
            // buttonXNewTab
            // 
            this.buttonXNewTab.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXNewTab.ColorTable = DevComponents.DotNetBar.eButtonColor.BlueWithBackground;
            this.buttonXNewTab.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.buttonXNewTab.Image = ((System.Drawing.Image)(resources.GetObject("buttonXNewTab.Image")));
            this.buttonXNewTab.Location = new System.Drawing.Point(0, 286);
            this.buttonXNewTab.Name = "buttonXNewTab";
            this.buttonXNewTab.Size = new System.Drawing.Size(120, 36);
            this.buttonXNewTab.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
            this.buttonXNewTab.TabIndex = 1;
            this.buttonXNewTab.Text = "+ Neue Seite";
            this.buttonXNewTab.Click += new System.EventHandler(this.buttonXNewTab_Click);
            // 
            // ToolBoxControls
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(120, 322);
            this.Controls.Add(this.listView);
            this.Controls.Add(this.buttonXNewTab);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Controls ToolBox";
            this.Text = "ToolBox";
            this.Shown += new System.EventHandler(this.ToolBoxControls_Shown);
            this.ResumeLayout(false);
        }
    }
}
