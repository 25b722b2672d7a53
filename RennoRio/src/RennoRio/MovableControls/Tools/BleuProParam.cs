/*
 * Builds the button strip for the movable-control editor whose form is held in MovableStatic.Form,
 * and turns button clicks into actions on that shared static state. The constructor creates five
 * 120-pixel drop-down buttons: save, cancel, tool windows, tab-index tools, and XML open/save. Two
 * of them are re-anchored to the right edge on every resize. The handlers read and write
 * MovableStatic fields: the Modif flag, the property grid selection, the tab-index grips and their
 * visibility flag, and the three tool window references. Showing the tab-index grips locks the
 * editing buttons until the grips are hidden again.
 */
namespace RennoRio.MovableControls.Tools
{
    using RennoRio.BoutonsPro;
    using RennoRio.Forms.Sig;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Windows.Forms;

    [ToolboxItem(false), DesignerCategory("")]
    internal class BleuProParam : RennoRio.BoutonsPro.BleuPro
    {
        /// <summary>
        /// Internal rather than private, so other code in the assembly can reach the main save
        /// button. Its drop-down holds saveclose and saveonly.
        /// </summary>
        internal RennoRio.BoutonsPro.ButtonXPro buttonXProValide;
        private ButtonItemPro saveclose;
        private ButtonItemPro saveonly;
        private RennoRio.BoutonsPro.ButtonXPro buttonXProCancel;
        private RennoRio.BoutonsPro.ButtonXPro buttonXProTools;
        private ButtonItemPro buttonItemShowTabIndex;
        private ButtonItemPro buttonItemAutoTabIndex;
        private RennoRio.BoutonsPro.ButtonXPro buttonXProOpenSave;
        /// <summary>
        /// Created here, so it is non-null unless something later clears it. Dispose releases it
        /// only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components = new System.ComponentModel.Container();

        public BleuProParam()
        {
            // Each item receives three caption properties, Text, TextE and TextN, all taken from
            // the string pool. The save items use three distinct strings, while the tool items
            // further down pass one pooled string to all three.
            this.saveclose = new ButtonItemPro();
            this.saveclose.GlobalItem = false;
            this.saveclose.Image = Dialogs2.Resources2.saveclose16;
            this.saveclose.Image32 = Dialogs2.Resources2.saveclose32;
            this.saveclose.Name = Dialogs2.StringPool.GetString(876018);
            this.saveclose.Text = Dialogs2.StringPool.GetString(693369);
            this.saveclose.TextE = Dialogs2.StringPool.GetString(693412);
            this.saveclose.TextN = Dialogs2.StringPool.GetString(693441);
            this.saveclose.Execute += new ButtonItemPro.ExecuteHandler(this.saveclose_Execute);
            this.saveonly = new ButtonItemPro();
            this.saveonly.GlobalItem = false;
            this.saveonly.Image = Dialogs2.Resources2.saveonly16;
            this.saveonly.Image32 = Dialogs2.Resources2.saveonly32;
            this.saveonly.Name = Dialogs2.StringPool.GetString(876037);
            this.saveonly.Text = Dialogs2.StringPool.GetString(352808);
            this.saveonly.TextE = Dialogs2.StringPool.GetString(352831);
            this.saveonly.TextN = Dialogs2.StringPool.GetString(352840);
            this.saveonly.Execute += new ButtonItemPro.ExecuteHandler(this.saveonly_Execute);
            // The face of this button reuses the saveclose image and captions, so it reads as
            // save-and-close. The saveonly choice is reached through its drop-down.
            this.buttonXProValide = new ButtonXPro();
            this.buttonXProValide.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXProValide.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonXProValide.Image = Dialogs2.Resources2.saveclose32;
            // Offset 0x94 (148) from the right, with a width of 120, leaves a 28-pixel margin. For
            // a width of 1000 the button spans 852 to 972. OnSizeChanged repeats this calculation,
            // because Width here is only the initial width.
            this.buttonXProValide.Location = new System.Drawing.Point(this.Width - 0x94, 5);
            this.buttonXProValide.Name = Dialogs2.StringPool.GetString(352775);
            this.buttonXProValide.Size = new System.Drawing.Size(120, 0x30);
            this.buttonXProValide.SubItemsExpandWidth = 0x10;
            this.buttonXProValide.TabIndex = 5;
            this.buttonXProValide.Text = Dialogs2.StringPool.GetString(693369);
            this.buttonXProValide.TextE = Dialogs2.StringPool.GetString(693412);
            this.buttonXProValide.TextN = Dialogs2.StringPool.GetString(693441);
            this.buttonXProValide.SubItems.AddRange(new ButtonItemPro[] { this.saveclose, this.saveonly });
            this.buttonXProCancel = new ButtonXPro();
            this.buttonXProCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            // Besides this DialogResult, the Click handler closes MovableStatic.Form directly,
            // without setting Saved.
            this.buttonXProCancel.DialogResult = DialogResult.Cancel;
            this.buttonXProCancel.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonXProCancel.Image = Dialogs2.Resources2.cancelclose32;
            // Width - 290 places the right edge at Width - 170, which leaves a 22-pixel gap before
            // the save button at Width - 148.
            this.buttonXProCancel.Location = new System.Drawing.Point(this.Width - 290, 5);
            this.buttonXProCancel.Name = Dialogs2.StringPool.GetString(352855);
            this.buttonXProCancel.Size = new System.Drawing.Size(120, 0x30);
            this.buttonXProCancel.SubItemsExpandWidth = 0x10;
            this.buttonXProCancel.TabIndex = 4;
            this.buttonXProCancel.Text = Dialogs2.StringPool.GetString(876069);
            this.buttonXProCancel.TextE = Dialogs2.StringPool.GetString(876104);
            this.buttonXProCancel.TextN = Dialogs2.StringPool.GetString(876137);
            this.buttonXProCancel.Click += new EventHandler(this.buttonXProCancel_Click);
            ButtonItemPro item = new ButtonItemPro();
            item.GlobalItem = false;
            // The tool item images come from manifest resources of the executing assembly, looked
            // up by pooled names. Construction therefore depends on those resources being embedded
            // under exactly those names.
            System.IO.Stream manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1818679));
            item.Image = System.Drawing.Image.FromStream(manifestResourceStream);
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1818790));
            item.Image32 = System.Drawing.Image.FromStream(manifestResourceStream);
            item.Name = Dialogs2.StringPool.GetString(1818901);
            item.Text = Dialogs2.StringPool.GetString(1818952);
            item.TextE = Dialogs2.StringPool.GetString(1818952);
            item.TextN = Dialogs2.StringPool.GetString(1818952);
            item.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemToolBoxControls_Execute);
            ButtonItemPro pro2 = new ButtonItemPro();
            pro2.GlobalItem = false;
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1818985));
            pro2.Image = System.Drawing.Image.FromStream(manifestResourceStream);
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819100));
            pro2.Image32 = System.Drawing.Image.FromStream(manifestResourceStream);
            pro2.Name = Dialogs2.StringPool.GetString(1819215);
            pro2.Text = Dialogs2.StringPool.GetString(1819270);
            pro2.TextE = Dialogs2.StringPool.GetString(1819270);
            pro2.TextN = Dialogs2.StringPool.GetString(1819270);
            pro2.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemToolBoxProperties_Execute);
            ButtonItemPro pro3 = new ButtonItemPro();
            pro3.GlobalItem = false;
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819307));
            pro3.Image = System.Drawing.Image.FromStream(manifestResourceStream);
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819414));
            pro3.Image32 = System.Drawing.Image.FromStream(manifestResourceStream);
            pro3.Name = Dialogs2.StringPool.GetString(1819521);
            pro3.Text = Dialogs2.StringPool.GetString(1819568);
            pro3.TextE = Dialogs2.StringPool.GetString(1819568);
            pro3.TextN = Dialogs2.StringPool.GetString(1819568);
            pro3.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemToolBoxLayout_Execute);
            // This button is kept only in a local variable, so after construction it is reachable
            // only through Controls. The left group sits at x = 27, 169 (0xa9) and 311 (0x137).
            // Each step is 142 pixels, which gives the same 22-pixel gaps as the right-hand pair.
            ButtonXPro pro4 = new ButtonXPro();
            pro4.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            pro4.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            pro4.Location = new System.Drawing.Point(0x1b, 5);
            pro4.Name = Dialogs2.StringPool.GetString(1819597);
            pro4.Size = new System.Drawing.Size(120, 0x30);
            pro4.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { item, pro2, pro3 });
            pro4.SubItemsExpandWidth = 0x10;
            pro4.TabIndex = 0;
            // Extra items are added only when the edited form is a SigForm and
            // Globals.IsEidAvailable is set. This guarantees the casts in buttonItemEid_Execute
            // and buttonItemFreedelity_Execute find a SigForm.
            if (MovableStatic.Form is SigForm)
            {
                if (Globals.IsEidAvailable)
                {
                    ButtonItemPro pro5 = new ButtonItemPro();
                    // BeginGroup sets this item apart as a new group after the three tool window
                    // items.
                    pro5.BeginGroup = true;
                    pro5.GlobalItem = false;
                    pro5.Image = Dialogs2.Resources2.eid16;
                    pro5.Image32 = Dialogs2.Resources2.eid32;
                    pro5.Name = Dialogs2.StringPool.GetString(1819636);
                    pro5.Text = Dialogs2.StringPool.GetString(1675616);
                    pro5.TextE = Dialogs2.StringPool.GetString(1675698);
                    pro5.TextN = Dialogs2.StringPool.GetString(1675657);
                    pro5.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemEid_Execute);
                    int num = pro4.SubItems.Add(pro5);
                    // The second SigForm item also needs Globals.VersionNumber to be at least 860
                    // and Globals.FreedelityFlag to be set. Otherwise the drop-down ends with
                    // pro5.
                    if ((Globals.VersionNumber >= 860) && Globals.FreedelityFlag)
                    {
                        ButtonItemPro pro6 = new ButtonItemPro();
                        pro6.GlobalItem = false;
                        pro6.Image = Dialogs2.Resources2.freedelity16;
                        pro6.Image32 = Dialogs2.Resources2.freedelity32;
                        pro6.Name = Dialogs2.StringPool.GetString(1819663);
                        pro6.Text = Dialogs2.StringPool.GetString(1551522);
                        pro6.TextE = Dialogs2.StringPool.GetString(1551522);
                        pro6.TextN = Dialogs2.StringPool.GetString(1551522);
                        pro6.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemFreedelity_Execute);
                        pro4.SubItems.Add(pro6);
                    }
                }
            }
            // These two items are fields, not locals, because buttonItemShowTabIndex_Execute
            // changes the caption of one and the Enabled state of the other.
            this.buttonItemAutoTabIndex = new ButtonItemPro();
            this.buttonItemAutoTabIndex.GlobalItem = false;
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819704));
            this.buttonItemAutoTabIndex.Image = System.Drawing.Image.FromStream(manifestResourceStream);
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819809));
            this.buttonItemAutoTabIndex.Image32 = System.Drawing.Image.FromStream(manifestResourceStream);
            this.buttonItemAutoTabIndex.Name = Dialogs2.StringPool.GetString(1819914);
            this.buttonItemAutoTabIndex.Text = Dialogs2.StringPool.GetString(1819959);
            this.buttonItemAutoTabIndex.TextE = Dialogs2.StringPool.GetString(1819959);
            this.buttonItemAutoTabIndex.TextN = Dialogs2.StringPool.GetString(1819959);
            this.buttonItemAutoTabIndex.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemAutoTabIndex_Execute);
            this.buttonItemShowTabIndex = new ButtonItemPro();
            this.buttonItemShowTabIndex.GlobalItem = false;
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1819986));
            this.buttonItemShowTabIndex.Image = System.Drawing.Image.FromStream(manifestResourceStream);
            manifestResourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(Dialogs2.StringPool.GetString(1820091));
            this.buttonItemShowTabIndex.Image32 = System.Drawing.Image.FromStream(manifestResourceStream);
            this.buttonItemShowTabIndex.Name = Dialogs2.StringPool.GetString(1820196);
            // This starting caption is the same string the show/hide handler restores when it
            // hides the grips. The item therefore starts in the grips-hidden state, matching
            // tabIndexGripsVisible being false.
            this.buttonItemShowTabIndex.Text = Dialogs2.StringPool.GetString(1818652);
            this.buttonItemShowTabIndex.TextE = Dialogs2.StringPool.GetString(1818652);
            this.buttonItemShowTabIndex.TextN = Dialogs2.StringPool.GetString(1818652);
            this.buttonItemShowTabIndex.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemShowTabIndex_Execute);
            // The open and save items act on the page of the selected tab, through
            // MovableStatic.XmlOpen and MovableStatic.XmlSave.
            ButtonItemPro pro7 = new ButtonItemPro();
            pro7.GlobalItem = false;
            pro7.Image = Dialogs2.Resources2.open16;
            pro7.Image32 = Dialogs2.Resources2.open32;
            pro7.Name = Dialogs2.StringPool.GetString(1231805);
            pro7.Text = Dialogs2.StringPool.GetString(1820241);
            pro7.TextE = Dialogs2.StringPool.GetString(1820268);
            pro7.TextN = Dialogs2.StringPool.GetString(1820287);
            pro7.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemOpen_Execute);
            ButtonItemPro pro8 = new ButtonItemPro();
            pro8.GlobalItem = false;
            pro8.Image = Dialogs2.Resources2.save16;
            pro8.Image32 = Dialogs2.Resources2.save32;
            pro8.Name = Dialogs2.StringPool.GetString(1231847);
            pro8.Text = Dialogs2.StringPool.GetString(1820308);
            pro8.TextE = Dialogs2.StringPool.GetString(1820345);
            pro8.TextN = Dialogs2.StringPool.GetString(1820364);
            pro8.Execute += new ButtonItemPro.ExecuteHandler(this.buttonItemSave_Execute);
            this.buttonXProTools = new ButtonXPro();
            this.buttonXProTools.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXProTools.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonXProTools.Location = new System.Drawing.Point(0xa9, 5);
            this.buttonXProTools.Name = Dialogs2.StringPool.GetString(1820387);
            this.buttonXProTools.Size = new System.Drawing.Size(120, 0x30);
            this.buttonXProTools.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { this.buttonItemAutoTabIndex, this.buttonItemShowTabIndex });
            this.buttonXProTools.SubItemsExpandWidth = 0x10;
            this.buttonXProTools.TabIndex = 1;
            this.buttonXProOpenSave = new ButtonXPro();
            this.buttonXProOpenSave.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.buttonXProOpenSave.Font = new Font(Dialogs2.StringPool.GetString(21598), 8.25f, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.buttonXProOpenSave.Location = new System.Drawing.Point(0x137, 5);
            this.buttonXProOpenSave.Name = Dialogs2.StringPool.GetString(1231744);
            this.buttonXProOpenSave.Size = new System.Drawing.Size(120, 0x30);
            this.buttonXProOpenSave.SubItems.AddRange(new DevComponents.DotNetBar.BaseItem[] { pro7, pro8 });
            this.buttonXProOpenSave.SubItemsExpandWidth = 0x10;
            this.buttonXProOpenSave.TabIndex = 2;
            // The right-hand pair is added first. Dispose later walks this same Controls
            // collection to dispose the buttons.
            base.Controls.Add(this.buttonXProValide);
            base.Controls.Add(this.buttonXProCancel);
            base.Controls.Add(pro4);
            base.Controls.Add(this.buttonXProTools);
            base.Controls.Add(this.buttonXProOpenSave);
        }

        /// <summary>
        /// Handlers attached to fields are detached first. Child controls are then disposed
        /// whatever the value of disposing, while the components container is disposed only when
        /// disposing is true, and the base class runs last.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            this.buttonXProCancel.Click -= new EventHandler(this.buttonXProCancel_Click);
            this.buttonItemAutoTabIndex.Execute -= new ButtonItemPro.ExecuteHandler(this.buttonItemAutoTabIndex_Execute);
            this.buttonItemShowTabIndex.Execute -= new ButtonItemPro.ExecuteHandler(this.buttonItemShowTabIndex_Execute);
            this.saveclose.Execute -= new ButtonItemPro.ExecuteHandler(this.saveclose_Execute);
            this.saveonly.Execute -= new ButtonItemPro.ExecuteHandler(this.saveonly_Execute);
            foreach (System.Windows.Forms.Control control in this.Controls)
            {
                control.Dispose();
            }
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Asks a yes/no question whose text _Divers.Iif_langue picks by Globals.Langue from three
        /// pooled strings. Nothing changes on a no answer.
        /// </summary>
        private void buttonItemAutoTabIndex_Execute(object sender, EventArgs e)
        {
            if (Dialogs.AnswerYesNo(_Divers.Iif_langue(Globals.Langue, Dialogs2.StringPool.GetString(1818131), Dialogs2.StringPool.GetString(1818291), Dialogs2.StringPool.GetString(1818445))))
            {
                // Both property grid selections are cleared before the renumbering, so no control
                // stays selected in the grid while its tab order changes.
                MovableStatic.PropertyGridSelectedObjects = null;
                MovableStatic.PropertyGridSelectedObject = null;
                // A null SelectedTab casts to null without error, so the check below handles the
                // case of no tab.
                MovableTabItem selectedTab = (MovableTabItem) MovableStatic.Form.TabStrip.SelectedTab;
                if (selectedTab != null)
                {
                    MovableStatic.GenerateTabIndex((RennoRio.MovableControls.Interfaces.IContainerForMovableControls)selectedTab.Page);
                    // Setting Modif makes the save handlers call SaveToCtl; without it they would
                    // skip saving.
                    MovableStatic.Modif = true;
                }
            }
        }

        private void buttonItemEid_Execute(object sender, EventArgs e)
        {
            // The cast relies on this handler being attached only when MovableStatic.Form is a
            // SigForm.
            SigForm form = (SigForm) MovableStatic.Form;
            SigEidForm form2 = new SigEidForm(form.Sig);
            // Shown modally, owned by Globals.ScreenWindow, using the Sig of the current form. The
            // dialog is disposed once it closes.
            DialogResult result = form2.ShowDialog(Globals.ScreenWindow);
            form2.Dispose();
        }

        private void buttonItemFreedelity_Execute(object sender, EventArgs e)
        {
            SigForm form = (SigForm) MovableStatic.Form;
            SigFreedelityForm form2 = new SigFreedelityForm(form.Sig);
            DialogResult result = form2.ShowDialog(Globals.ScreenWindow);
            form2.Dispose();
        }

        private void buttonItemOpen_Execute(object sender, EventArgs e)
        {
            // Clears the property grid selection before loading, then hands the selected tab's
            // page to MovableStatic.XmlOpen. With no selected tab, nothing happens apart from
            // clearing the selection.
            MovableStatic.PropertyGridSelectedObjects = null;
            MovableStatic.PropertyGridSelectedObject = null;
            DevComponents.DotNetBar.TabItem selectedTab = MovableStatic.Form.TabStrip.SelectedTab;
            if (selectedTab != null)
            {
                MovableStatic.XmlOpen((RennoRio.MovableControls.Interfaces.IContainerForMovableControls)((RennoRio.MovableControls.Interfaces.IMovableTabItem) selectedTab).Page);
            }
        }

        private void buttonItemSave_Execute(object sender, EventArgs e)
        {
            // Mirrors buttonItemOpen_Execute, but writes the selected page through
            // MovableStatic.XmlSave.
            MovableStatic.PropertyGridSelectedObjects = null;
            MovableStatic.PropertyGridSelectedObject = null;
            DevComponents.DotNetBar.TabItem selectedTab = MovableStatic.Form.TabStrip.SelectedTab;
            if (selectedTab != null)
            {
                MovableStatic.XmlSave((RennoRio.MovableControls.Interfaces.IContainerForMovableControls)((RennoRio.MovableControls.Interfaces.IMovableTabItem) selectedTab).Page);
            }
        }

        private void buttonItemShowTabIndex_Execute(object sender, EventArgs e)
        {
            if (MovableStatic.tabIndexGripsVisible)
            {
                foreach (TabIndexGrip grip in MovableStatic.tabIndexGrips)
                {
                    grip.Hide();
                }
                // The caption is swapped on both the menu item and the Tools button, so the closed
                // button also shows the current action.
                this.buttonItemShowTabIndex.Text = Dialogs2.StringPool.GetString(1818652);
                this.buttonXProTools.Text = Dialogs2.StringPool.GetString(1818652);
            }
            else
            {
                foreach (TabIndexGrip grip2 in MovableStatic.tabIndexGrips)
                {
                    grip2.Show();
                }
                this.buttonItemShowTabIndex.Text = Dialogs2.StringPool.GetString(1818625);
                this.buttonXProTools.Text = Dialogs2.StringPool.GetString(1818625);
                // The property grid selection is cleared only when the grips are shown, not when
                // they are hidden.
                MovableStatic.PropertyGridSelectedObjects = null;
                MovableStatic.PropertyGridSelectedObject = null;
            }
            MovableStatic.tabIndexGripsVisible = !MovableStatic.tabIndexGripsVisible;
            // While the grips are visible, auto-numbering, save, open/save and the tool windows
            // are disabled, and they are re-enabled when the grips hide. Cancel stays usable in
            // both states.
            this.buttonItemAutoTabIndex.Enabled = !MovableStatic.tabIndexGripsVisible;
            this.buttonXProValide.Enabled = !MovableStatic.tabIndexGripsVisible;
            this.buttonXProOpenSave.Enabled = !MovableStatic.tabIndexGripsVisible;
            // The tool windows are created only on demand and may have been closed, so each one is
            // touched only if it exists and is not disposed.
            if ((MovableStatic.toolBoxControls != null) && !MovableStatic.toolBoxControls.IsDisposed)
            {
                MovableStatic.toolBoxControls.Enabled = !MovableStatic.tabIndexGripsVisible;
            }
            if ((MovableStatic.toolBoxProperties != null) && !MovableStatic.toolBoxProperties.IsDisposed)
            {
                MovableStatic.toolBoxProperties.Enabled = !MovableStatic.tabIndexGripsVisible;
            }
            if ((MovableStatic.toolBoxLayout != null) && !MovableStatic.toolBoxLayout.IsDisposed)
            {
                MovableStatic.toolBoxLayout.Enabled = !MovableStatic.tabIndexGripsVisible;
            }
        }

        /// <summary>
        /// Keeps at most one controls tool window through MovableStatic.toolBoxControls. A new
        /// window is created when the reference is null or the window was disposed. It is shown
        /// modelessly, owned by a wrapper around the editor form's handle. Otherwise the existing
        /// window is brought to the front.
        /// </summary>
        private void buttonItemToolBoxControls_Execute(object sender, EventArgs e)
        {
            if ((MovableStatic.toolBoxControls == null) || MovableStatic.toolBoxControls.IsDisposed)
            {
                MovableStatic.toolBoxControls = new ToolBoxControls();
                MercatorTunnel.WindowWrapper owner = new MercatorTunnel.WindowWrapper(MovableStatic.Form.Handle);
                MovableStatic.toolBoxControls.Show(owner);
            }
            else
            {
                MovableStatic.toolBoxControls.BringToFront();
            }
        }

        private void buttonItemToolBoxLayout_Execute(object sender, EventArgs e)
        {
            // Follows the same single-window pattern as buttonItemToolBoxControls_Execute, using
            // MovableStatic.toolBoxLayout.
            if ((MovableStatic.toolBoxLayout == null) || MovableStatic.toolBoxLayout.IsDisposed)
            {
                MovableStatic.toolBoxLayout = new ToolBoxLayout();
                MovableStatic.toolBoxLayout.Show(new MercatorTunnel.WindowWrapper(MovableStatic.Form.Handle));
            }
            else
            {
                MovableStatic.toolBoxLayout.BringToFront();
            }
        }

        private void buttonItemToolBoxProperties_Execute(object sender, EventArgs e)
        {
            // Follows the same single-window pattern, using MovableStatic.toolBoxProperties.
            if ((MovableStatic.toolBoxProperties == null) || MovableStatic.toolBoxProperties.IsDisposed)
            {
                MovableStatic.toolBoxProperties = new ToolBoxProperties();
                MovableStatic.toolBoxProperties.Show(new MercatorTunnel.WindowWrapper(MovableStatic.Form.Handle));
            }
            else
            {
                MovableStatic.toolBoxProperties.BringToFront();
            }
        }

        private void buttonXProCancel_Click(object sender, EventArgs e)
        {
            // Closes the editor form without saving and without setting Saved, unlike
            // saveclose_Execute.
            MovableStatic.Form.Close();
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            // The base call runs first, then only the right-anchored pair is moved. The left group
            // keeps its fixed positions. The null checks let this run while those buttons are not
            // yet created.
            base.OnSizeChanged(e);
            if (this.buttonXProCancel != null)
            {
                this.buttonXProCancel.Left = this.Width - 290;
            }
            if (this.buttonXProValide != null)
            {
                this.buttonXProValide.Left = this.Width - 0x94;
            }
        }

        private void saveclose_Execute(object sender, EventArgs e)
        {
            // Short-circuit evaluation means SaveToCtl runs only when Modif is true. An unmodified
            // form closes directly. A modified form closes only if SaveToCtl returns true; on
            // false, it stays open with Saved unchanged.
            if (!MovableStatic.Modif || MovableStatic.SaveToCtl())
            {
                MovableStatic.Form.Saved = true;
                MovableStatic.Form.Close();
            }
        }

        private void saveonly_Execute(object sender, EventArgs e)
        {
            // Same test as saveclose_Execute, but the form stays open. Modif is cleared after a
            // successful save, so an immediate second click skips SaveToCtl. After a failed save
            // Modif stays true.
            if (!MovableStatic.Modif || MovableStatic.SaveToCtl())
            {
                MovableStatic.Modif = false;
            }
        }
    }
}
