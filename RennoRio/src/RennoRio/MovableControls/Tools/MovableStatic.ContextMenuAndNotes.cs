/*
 * Gives the movable controls on the editing forms a shared context menu (cut, copy, paste, delete
 * and, for rectangles, grouping) and a small note picker that fills a control with a stored note
 * label. AddContextMenu builds the menu and hooks Popup and Disposed. ContextMenu_Popup enables
 * each item from the shared property-grid selection every time the menu opens, and the Click
 * handlers pass the work to PerformCopy, PerformPaste, the property grid or group.
 * addNoteComboToControl creates a ComboBoxNote and stores it on the note control, adds it to the
 * parent once the control has one, moves it with the control and unhooks everything when it is
 * disposed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using RennoRio;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;
using DevComponents.DotNetBar.Controls;
using RennoRio.Forms.Booking;
using RennoRio.Forms.Billing;
using RennoRio.Forms.Transfer;
using RennoRio.Forms.Inventory;
using RennoRio._BaseClasses;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Statics partagées entre les différents formulaire de declaration des controles
    /// </summary>
    internal static partial class MovableStatic
    {
        #region méthodes

        #region contextmenus
        /// <summary>
        /// Ajouter les contextmenu aux controles
        /// </summary>
        /// <param name="control"></param>
        internal static void AddContextMenu(Control control)
        {
            // Item order is fixed and relied on elsewhere: 0 cut, 1 copy, 2 paste, 3 separator, 4
            // delete. control_Disposed and ContextMenu_Popup address items by these indexes, so
            // inserting or reordering items here means updating both.
            control.ContextMenu = new ContextMenu(new MenuItem[]
				{
					new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_Cut, LangueMsg.en_CMS_Cut, LangueMsg.de_CMS_Cut), 
                        new EventHandler(mi_Cut), Resources2.contextmenu_cut),
					new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_Copy, LangueMsg.en_CMS_Copy, LangueMsg.de_CMS_Copy), 
                        new EventHandler(mi_Copy), Resources2.contextmenu_copy),
					new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_Paste, LangueMsg.en_CMS_Paste, LangueMsg.de_CMS_Paste), 
                        new EventHandler(mi_Paste), Resources2.contextmenu_copy),
					new OwnerDrawMenuItem("-"),
					new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_Delete, LangueMsg.en_CMS_Delete, LangueMsg.de_CMS_Delete), 
                        new EventHandler(mi_Clear), Resources2.contextmenu_clear)
				});

            // Only rectangles get the grouping items, and only above the version threshold. They
            // become indexes 5 (separator), 6 (horizontal) and 7 (vertical).
            if (control is MovableRectangleParam)
            {
                if (Globals.VersionNumber >= 820)
                {
                    control.ContextMenu.MenuItems.AddRange(
                        new MenuItem[] 
                    {
                        new OwnerDrawMenuItem("-"),
                        new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_GroupHoriz, LangueMsg.en_CMS_GroupHoriz, LangueMsg.de_CMS_GroupHoriz), new EventHandler(mi_GroupHoriz), Resources2.attach_horiz16),
                        new OwnerDrawMenuItem(_Divers.Iif_langue(Globals.Langue,LangueMsg.CMS_GroupVert, LangueMsg.en_CMS_GroupVert, LangueMsg.de_CMS_GroupVert), new EventHandler(mi_GroupVert), Resources2.attach_vert16)
                    }); 
                }
            }

            // Enabled states are not set here but recomputed on every Popup, so they follow the
            // current selection.
            control.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

            // Unhooking on Disposed removes the static handlers from this control's menu items.
            control.Disposed += new EventHandler(control_Disposed);

        }

        /// <summary>
        /// Unhooks by position, so it depends on the layout built in AddContextMenu. The test
        /// guarding indexes 6 and 7 repeats the one that added those items; if the two conditions
        /// differ, index 6 may not exist or the handlers stay attached.
        /// </summary>
        private static void control_Disposed(object sender, EventArgs e)
        {
            Control control = (Control)sender;

            // The handler removes itself first, so it runs once per control.
            control.Disposed -= new EventHandler(control_Disposed);

            control.ContextMenu.Popup -= new EventHandler(ContextMenu_Popup);
            control.ContextMenu.MenuItems[0].Click -= new EventHandler(mi_Cut);
            control.ContextMenu.MenuItems[1].Click -= new EventHandler(mi_Copy);
            control.ContextMenu.MenuItems[2].Click -= new EventHandler(mi_Paste);
            control.ContextMenu.MenuItems[4].Click -= new EventHandler(mi_Clear);
            if (control is MovableRectangleParam && Globals.VersionNumber >= 820)
            {
                control.ContextMenu.MenuItems[6].Click -= new EventHandler(mi_GroupHoriz);
                control.ContextMenu.MenuItems[7].Click -= new EventHandler(mi_GroupVert);
            }
        }

        /// <summary>
        /// Runs each time a menu opens and decides which items are usable, using the shared
        /// property-grid selection rather than the clicked control alone.
        /// </summary>
        private static void ContextMenu_Popup(object sender, EventArgs e)
        {
            // Cursor.Position is in screen coordinates and is captured at the moment the menu
            // opens, before any item is clicked.
            contextMenuMousePosition = Cursor.Position;

            ContextMenu cm = (ContextMenu)sender;
            // SourceControl is the control the menu was opened on; the items below are read from
            // its menu.
            Control parent = cm.SourceControl;


            // ok holds when the first selected grid object is a PropExposer wrapping a non-null
            // Control. Every item is also disabled while tabIndexGripsVisible is set. Paste is
            // enabled only on an IContainerForMovableControls and only when copiedControlExposers
            // is non-null.
            bool ok = (PropertyGridSelectedObjects != null && PropertyGridSelectedObjects.Length > 0 && PropertyGridSelectedObjects[0] is PropExposer && ((PropExposer)PropertyGridSelectedObjects[0]).Control != null);

            // cut copy
            parent.ContextMenu.MenuItems[0].Enabled = ok && !tabIndexGripsVisible;
            // Copy uses the same rule as cut.
            parent.ContextMenu.MenuItems[1].Enabled = ok && !tabIndexGripsVisible;

            // paste
            if (parent is IContainerForMovableControls)
                parent.ContextMenu.MenuItems[2].Enabled = (copiedControlExposers != null && !tabIndexGripsVisible);
            else
                parent.ContextMenu.MenuItems[2].Enabled = false;

            // These three types are tested before the container check, so they follow the
            // selection rule even if they also implement IContainerForMovableControls. Any other
            // container never offers delete, and a plain control follows the selection rule.
            if (parent is MovableRectangleParam || parent is MovableGroupBoxParam || parent is MovableDetachableParam)
                parent.ContextMenu.MenuItems[4].Enabled = ok && !tabIndexGripsVisible;
            else if (parent is IContainerForMovableControls)
                parent.ContextMenu.MenuItems[4].Enabled = false;
            else
                parent.ContextMenu.MenuItems[4].Enabled = ok && !tabIndexGripsVisible;

            // The same guard as AddContextMenu protects indexes 6 and 7, which exist only under
            // these conditions.
            if (parent is MovableRectangleParam && Globals.VersionNumber >= 820)
            {
                MenuItem menuItem1 = parent.ContextMenu.MenuItems[6];
                // Grouping needs exactly two selected RectanglePropExposer objects with the same
                // Parent, where neither rectangle already has an attachedRectangle. For example,
                // three selected rectangles, or two where one is already attached, leave both
                // items disabled.
                menuItem1.Enabled = PropertyGridSelectedObjects != null && PropertyGridSelectedObjects.Length == 2 &&
                    PropertyGridSelectedObjects[0] is RectanglePropExposer &&
                    PropertyGridSelectedObjects[1] is RectanglePropExposer &&
                    ((RectanglePropExposer)PropertyGridSelectedObjects[0]).Control.Parent == ((RectanglePropExposer)PropertyGridSelectedObjects[1]).Control.Parent &&
                    ((MovableRectangleParam)((RectanglePropExposer)PropertyGridSelectedObjects[0]).Control).attachedRectangle == null &&
                    ((MovableRectangleParam)((RectanglePropExposer)PropertyGridSelectedObjects[1]).Control).attachedRectangle == null;
                // Vertical grouping has the same precondition as horizontal.
                parent.ContextMenu.MenuItems[7].Enabled = parent.ContextMenu.MenuItems[6].Enabled;
            }
        }

        /// <summary>
        /// Cut and copy both go through PerformCopy; cut passes true and copy passes false.
        /// </summary>
        private static void mi_Cut(object sender, EventArgs e)
        {
            bool ok = PerformCopy(true);
        }
        private static void mi_Copy(object sender, EventArgs e)
        {
            bool ok = PerformCopy(false);
        }
        private static void mi_Paste(object sender, EventArgs e)
        {
            // Paste always passes true to PerformPaste.
            bool ok = PerformPaste(true);
        }
        private static void mi_Clear(object sender, EventArgs e)
        {
            // Delete reuses the property grid's remove-button handler with null arguments; with no
            // grid, nothing happens.
            if (PropertyGrid != null)
                PropertyGrid.buttonRemove_Click(null, null);
        }

        private static void mi_GroupHoriz(object sender, EventArgs e)
        {
            group(Orientation.Horizontal);
        }
        private static void mi_GroupVert(object sender, EventArgs e)
        {
            group(Orientation.Vertical);
        }
        /// <summary>
        /// Reads PropertyGridSelectedObjects[0] and [1] directly, without checks. It relies on
        /// ContextMenu_Popup enabling the grouping items only when exactly two unattached
        /// rectangles with the same parent are selected.
        /// </summary>
        private static void group(Orientation orientation)
        {
            MovableRectangleParam m1 = (MovableRectangleParam)((RectanglePropExposer)PropertyGridSelectedObjects[0]).Control;
            MovableRectangleParam m2 = (MovableRectangleParam)((RectanglePropExposer)PropertyGridSelectedObjects[1]).Control;

            // The attach dialog is a child control of the rectangles' shared parent (checked in
            // Popup), not a separate window. BringToFront keeps it above the controls it overlaps.
            RectanglesAttach dialog = new RectanglesAttach(orientation, m1, m2);
            m1.Parent.Controls.Add(dialog);
            dialog.BringToFront();

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Dispose d'un MovableTabItem
        /// </summary>
        internal static void TabItemDispose(MovableTabItem movableTabItem)
        {
            // Undo
            if (movableTabItem.ListUndo != null)
            {
                // Each undo entry is disposed before the list is dropped. Setting the list to null
                // makes a second call skip this block.
                foreach (UndoRedoBase u in movableTabItem.ListUndo)
                    u.Dispose();
                movableTabItem.ListUndo = null;
            }
            // Redo
            if (movableTabItem.ListRedo != null)
            {
                // Redo entries are cleaned up the same way as undo entries.
                foreach (UndoRedoBase u in movableTabItem.ListRedo)
                    u.Dispose();
                movableTabItem.ListRedo = null;
            }

        }

        #endregion
        #region key tabs

        /// <summary>
        /// PageDown and PageUp only move through the form's TabStrip; the key handling itself is in
        /// _Divers.
        /// </summary>
        internal static void InterceptPageDown(IFormForMovableControls form, KeyEventArgs e)
        {

            _Divers.TabStripNextTabOnKey(form.TabStrip, e);
        }
        internal static void InterceptPageUp(IFormForMovableControls form, KeyEventArgs e)
        {
            _Divers.TabStripPreviousTabOnKey(form.TabStrip, e);
        }

        #endregion
        #region combo note
        /// <summary>
        /// Runs only when the shared Form is a booking, billing, transfer or inventory form whose
        /// engine exists and is not read-only, and when Globals.NotesTable is loaded. If a branch
        /// matches but the note query returns no rows, the method returns and no combo is created.
        /// </summary>
        internal static void addNoteComboToControl(Control controlNote)
        {

            BookingForm bookingForm = Form as BookingForm;
            if (bookingForm != null)
                if (bookingForm.BookingEngine != null)
                    if (!bookingForm.BookingEngine.ReadOnly && Globals.NotesTable != null)
                    {
                        // filtrer sur le typenote
                        string typenote;
                        // The booking type picks the note types: invoices (FactureHotel) get BCL
                        // or NT notes, quotes (DevisHotel) get BCL or DIS notes, and any other
                        // type gets an empty filter, which selects every note.
                        switch (bookingForm.BookingEngine.Type)
                        {
                            case (int)BookingForm.TypeBookingEnum.FactureHotel:
                                typenote = "(type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_BCL) + " OR type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_NT) + ")";
                                break;
                            case (int)BookingForm.TypeBookingEnum.DevisHotel:
                                typenote = "(type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_BCL) + " OR type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_DIS) + ")";
                                break;
                            default:
                                typenote = "";
                                break;
                        }

                        // DataTable.Select takes a filter expression and a sort, so the rows come
                        // back ordered by Code.
                        DataRow[] rows = Globals.NotesTable.Select(typenote, "Code");
                        if (rows.Length == 0)
                            return;

                        List<TorlevikComboItem> dataSource = new List<TorlevikComboItem>();

                        // A blank first entry lets the combo show no note at first, and it is
                        // where the combo returns after each pick.
                        dataSource.Add(new TorlevikComboItem("", ""));
                        foreach (DataRow row in rows)
                            dataSource.Add(new TorlevikComboItem(row["Code"].ToString(), row["Libelle"].ToString()));

                        // The combo is only an arrow button 19 pixels wide with no tab stop. Its
                        // 250-pixel drop-down list shows the note labels.
                        ComboBoxNote comboBoxNote = new ComboBoxNote(controlNote);
                        comboBoxNote.DrawMode = DrawMode.OwnerDrawFixed;
                        comboBoxNote.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBoxNote.FormattingEnabled = true;
                        comboBoxNote.ItemHeight = 14;
                        comboBoxNote.Size = new Size(19, 20);
                        // Sits 2 pixels above the note control: with Top 100 and a combo height of
                        // 20, Y = 100 - 20 - 2 = 78. controlNote_LocationChanged uses the same
                        // formula.
                        comboBoxNote.Location = new Point(controlNote.Left, controlNote.Top - comboBoxNote.Height - 2);
                        comboBoxNote.Name = "comboxBoxNote";
                        comboBoxNote.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
                        comboBoxNote.TabStop = false;
                        comboBoxNote.DropDownWidth = 250;
                        // Items are built from Code then Libelle. The combo displays Value and
                        // reports Key as SelectedValue, which the selection handler looks up as a
                        // Code.
                        comboBoxNote.DisplayMember = "Value";
                        comboBoxNote.ValueMember = "Key";
                        comboBoxNote.DataSource = dataSource;
                        // The blank item is selected and the DataSource is bound before
                        // SelectedValueChanged is hooked, so setup raises no note insertion.
                        comboBoxNote.SelectedValue = "";
                        comboBoxNote.SelectedValueChanged += new EventHandler(comboBoxNote_SelectedValueChanged);

                        comboBoxNote.Disposed += new EventHandler(comboBoxNote_Disposed);

                        // The combo's Tag leads the selection handler to the note control. The
                        // field set on MovableHtmlBox or MovableTextBox leads the parent and
                        // location handlers back to the combo.
                        comboBoxNote.Tag = controlNote;
                        if (controlNote is MovableHtmlBox)
                            ((MovableHtmlBox)controlNote).comboBoxNote = comboBoxNote;
                        else if (controlNote is MovableTextBox)
                            ((MovableTextBox)controlNote).comboBoxNote = comboBoxNote;
                        // The combo is not placed on a parent here; controlNote_ParentChanged adds
                        // it once the note control gets a parent.
                        controlNote.ParentChanged += new EventHandler(controlNote_ParentChanged);
                    }

            BillingForm billingForm = Form as BillingForm;
            if (billingForm != null)
                if (billingForm.BillingEngine != null)
                    if (!billingForm.BillingEngine.ReadOnly && Globals.NotesTable != null)
                    {
                        // filtrer sur le typenote
                        string typenote;
                        // Billing follows the same pattern as booking: sales get BCL or NT notes,
                        // purchases get BCL or DIS notes, and any other TypeVA lists every note.
                        if (billingForm.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Sale)
                            typenote = "(type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_BCL) + " OR type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_NT) + ")";
                        else if (billingForm.BillingEngine.TypeVA == RennoRio.Engine.Gescom.Billing.TypeVAEnum.Purchase)
                            typenote = "(type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_BCL) + " OR type=" + MercatorApi.Api.QuoteSql(Globals.TypeNote_DIS) + ")";
                        else
                            typenote = "";

                        DataRow[] rows = Globals.NotesTable.Select(typenote, "Code");
                        if (rows.Length == 0)
                            return;

                        List<TorlevikComboItem> dataSource = new List<TorlevikComboItem>();

                        dataSource.Add(new TorlevikComboItem("", ""));
                        foreach (DataRow row in rows)
                            dataSource.Add(new TorlevikComboItem(row["Code"].ToString(), row["Libelle"].ToString()));

                        // Builds the combo exactly as in the booking branch.
                        ComboBoxNote comboBoxNote = new ComboBoxNote(controlNote);
                        comboBoxNote.DrawMode = DrawMode.OwnerDrawFixed;
                        comboBoxNote.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBoxNote.FormattingEnabled = true;
                        comboBoxNote.ItemHeight = 14;
                        comboBoxNote.Size = new Size(19, 20);
                        comboBoxNote.Location = new Point(controlNote.Left, controlNote.Top - comboBoxNote.Height - 2);
                        comboBoxNote.Name = "comboxBoxNote";
                        comboBoxNote.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
                        comboBoxNote.TabStop = false;
                        comboBoxNote.DropDownWidth = 250;
                        comboBoxNote.DisplayMember = "Value";
                        comboBoxNote.ValueMember = "Key";
                        comboBoxNote.DataSource = dataSource;
                        comboBoxNote.SelectedValue = "";
                        comboBoxNote.SelectedValueChanged += new EventHandler(comboBoxNote_SelectedValueChanged);

                        comboBoxNote.Disposed += new EventHandler(comboBoxNote_Disposed);

                        comboBoxNote.Tag = controlNote;
                        if (controlNote is MovableHtmlBox)
                            ((MovableHtmlBox)controlNote).comboBoxNote = comboBoxNote;
                        else if (controlNote is MovableTextBox)
                            ((MovableTextBox)controlNote).comboBoxNote = comboBoxNote;
                        controlNote.ParentChanged += new EventHandler(controlNote_ParentChanged);
                    }

            TransferForm transferForm = Form as TransferForm;
            if (transferForm != null)
                if (transferForm.TransferEngine != null)
                    if (!transferForm.TransferEngine.ReadOnly && Globals.NotesTable != null)
                    {
                        // Transfer forms apply no note-type filter and list every note sorted by
                        // Code.
                        DataRow[] rows = Globals.NotesTable.Select("", "Code");
                        if (rows.Length == 0)
                            return;

                        List<TorlevikComboItem> dataSource = new List<TorlevikComboItem>();

                        dataSource.Add(new TorlevikComboItem("", ""));
                        foreach (DataRow row in rows)
                            dataSource.Add(new TorlevikComboItem(row["Code"].ToString(), row["Libelle"].ToString()));

                        // Builds the combo exactly as in the booking branch.
                        ComboBoxNote comboBoxNote = new ComboBoxNote(controlNote);
                        comboBoxNote.DrawMode = DrawMode.OwnerDrawFixed;
                        comboBoxNote.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBoxNote.FormattingEnabled = true;
                        comboBoxNote.ItemHeight = 14;
                        comboBoxNote.Size = new Size(19, 20);
                        comboBoxNote.Location = new Point(controlNote.Left, controlNote.Top - comboBoxNote.Height - 2);
                        comboBoxNote.Name = "comboxBoxNote";
                        comboBoxNote.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
                        comboBoxNote.TabStop = false;
                        comboBoxNote.DropDownWidth = 250;
                        comboBoxNote.DisplayMember = "Value";
                        comboBoxNote.ValueMember = "Key";
                        comboBoxNote.DataSource = dataSource;
                        comboBoxNote.SelectedValue = "";
                        comboBoxNote.SelectedValueChanged += new EventHandler(comboBoxNote_SelectedValueChanged);

                        comboBoxNote.Disposed += new EventHandler(comboBoxNote_Disposed);

                        comboBoxNote.Tag = controlNote;
                        if (controlNote is MovableHtmlBox)
                            ((MovableHtmlBox)controlNote).comboBoxNote = comboBoxNote;
                        else if (controlNote is MovableTextBox)
                            ((MovableTextBox)controlNote).comboBoxNote = comboBoxNote;
                        controlNote.ParentChanged += new EventHandler(controlNote_ParentChanged);
                    }

            InventoryForm inventoryForm = Form as InventoryForm;
            if (inventoryForm != null)
                if (inventoryForm.InventoryEngine != null)
                    if (!inventoryForm.InventoryEngine.ReadOnly && Globals.NotesTable != null)
                    {
                        // Inventory forms, like transfers, list every note without a type filter.
                        DataRow[] rows = Globals.NotesTable.Select("", "Code");
                        if (rows.Length == 0)
                            return;

                        List<TorlevikComboItem> dataSource = new List<TorlevikComboItem>();

                        dataSource.Add(new TorlevikComboItem("", ""));
                        foreach (DataRow row in rows)
                            dataSource.Add(new TorlevikComboItem(row["Code"].ToString(), row["Libelle"].ToString()));

                        // Builds the combo exactly as in the booking branch.
                        ComboBoxNote comboBoxNote = new ComboBoxNote(controlNote);
                        comboBoxNote.DrawMode = DrawMode.OwnerDrawFixed;
                        comboBoxNote.DropDownStyle = ComboBoxStyle.DropDownList;
                        comboBoxNote.FormattingEnabled = true;
                        comboBoxNote.ItemHeight = 14;
                        comboBoxNote.Size = new Size(19, 20);
                        comboBoxNote.Location = new Point(controlNote.Left, controlNote.Top - comboBoxNote.Height - 2);
                        comboBoxNote.Name = "comboxBoxNote";
                        comboBoxNote.Style = DevComponents.DotNetBar.eDotNetBarStyle.Metro;
                        comboBoxNote.TabStop = false;
                        comboBoxNote.DropDownWidth = 250;
                        comboBoxNote.DisplayMember = "Value";
                        comboBoxNote.ValueMember = "Key";
                        comboBoxNote.DataSource = dataSource;
                        comboBoxNote.SelectedValue = "";
                        comboBoxNote.SelectedValueChanged += new EventHandler(comboBoxNote_SelectedValueChanged);

                        comboBoxNote.Disposed += new EventHandler(comboBoxNote_Disposed);

                        comboBoxNote.Tag = controlNote;
                        if (controlNote is MovableHtmlBox)
                            ((MovableHtmlBox)controlNote).comboBoxNote = comboBoxNote;
                        else if (controlNote is MovableTextBox)
                            ((MovableTextBox)controlNote).comboBoxNote = comboBoxNote;
                        controlNote.ParentChanged += new EventHandler(controlNote_ParentChanged);
                    }
        }

        /// <summary>
        /// A one-shot handler: the first parent change adds the combo to the note control's new
        /// parent and starts tracking the control's position.
        /// </summary>
        private static void controlNote_ParentChanged(object sender, EventArgs e)
        {
            Control control = (Control)sender;

            control.ParentChanged -= new EventHandler(controlNote_ParentChanged);

            ComboBoxNote comboBoxNote = null;
            if (control is MovableHtmlBox)
                comboBoxNote = ((MovableHtmlBox)control).comboBoxNote;
            else if (control is MovableTextBox)
                comboBoxNote = ((MovableTextBox)control).comboBoxNote;

            // The note control's own Tag is cleared here; the combo's Tag still points to the
            // control.
            control.Tag = null;
            control.Parent.Controls.Add(comboBoxNote);

            // From here on, every move of the note control moves its combo.
            control.LocationChanged += new EventHandler(controlNote_LocationChanged);
        }

        /// <summary>
        /// Repositions the combo with the same formula used at creation, so it stays 2 pixels above
        /// the control's top edge.
        /// </summary>
        private static void controlNote_LocationChanged(object sender, EventArgs e)
        {
            Control control = (Control)sender;
            ComboBoxNote comboBoxNote = null;
            if (control is MovableHtmlBox)
                comboBoxNote = ((MovableHtmlBox)control).comboBoxNote;
            else if (control is MovableTextBox)
                comboBoxNote = ((MovableTextBox)control).comboBoxNote;

            comboBoxNote.Location = new Point(control.Left, control.Top - comboBoxNote.Height - 2);
        }

        /// <summary>
        /// Detaches the disposed combo from its handlers and from the note control. Removing the
        /// LocationChanged delegate has no effect if it was never added, for example when the
        /// control never got a parent.
        /// </summary>
        private static void comboBoxNote_Disposed(object sender, EventArgs e)
        {
            ComboBoxNote comboBoxNote = (ComboBoxNote)sender;

            comboBoxNote.SelectedValueChanged -= new EventHandler(comboBoxNote_SelectedValueChanged);

            comboBoxNote.Disposed -= new EventHandler(comboBoxNote_Disposed);

            comboBoxNote._associatedNote.LocationChanged -= new EventHandler(controlNote_LocationChanged);
            comboBoxNote._associatedNote = null;
        }

        /// <summary>
        /// Inserts the chosen note's Libelle into the associated control, then resets the combo.
        /// </summary>
        private static void comboBoxNote_SelectedValueChanged(object sender, EventArgs e)
        {
            ComboBoxNote comboBoxNote = (ComboBoxNote)sender;
            Control controlNote = (Control)comboBoxNote.Tag;

            // A missing notes table or the blank entry stops here. This includes the reset at the
            // end of this method, which raises this event again with an empty value.
            if (Globals.NotesTable == null || comboBoxNote.SelectedValue == null || comboBoxNote.SelectedValue.ToString() == "")
                return;

            // The selected code is embedded in a Select filter expression after passing through
            // QuoteSql.
            DataRow[] rows = Globals.NotesTable.Select(string.Format("Code={0}", MercatorApi.Api.QuoteSql(comboBoxNote.SelectedValue.ToString())));
            // An unknown code changes nothing. When codes are duplicated, the first matching row
            // is used.
            if (rows.Length > 0)
            {
                // For an HTML box the label goes into the bound data instead of Text. It is
                // written to row 0 of the form's DataSource in the column named by Source, and
                // only when Source is set and that column exists.
                if (controlNote is MovableHtmlBox)
                {
                    // htmlbox
                    MovableHtmlBox mhb = (MovableHtmlBox)controlNote;
                    if (!string.IsNullOrEmpty(mhb.Source))
                    {
                        if (mhb.Form.DataSource.Columns.Contains(mhb.Source))
                            mhb.Form.DataSource.Rows[0][mhb.Source] = rows[0]["Libelle"].ToString();
                    }
                }
                else
                {
                    // Any other control has its whole Text replaced by the label, not added to.
                    controlNote.Text = rows[0]["Libelle"].ToString();
                }
            }
            // Returning to the blank item means picking the same note again still counts as a
            // change and inserts it again.
            comboBoxNote.SelectedValue = "";
        }

        #endregion

        #endregion
    }
}
