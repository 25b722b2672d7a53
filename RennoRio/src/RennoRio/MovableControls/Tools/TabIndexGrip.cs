/*
 * Adds a small label to a movable control to show its tab index and to let the user number
 * controls by clicking. Show resets the parent container's LastShowTabIndex to 0. Each left click
 * then raises that counter and gives the new value to the control, so clicks after Show number the
 * controls 1, 2, 3. Every grip registers in MovableStatic.tabIndexGrips so that renumbering a
 * group can refresh the labels of its children. For controls that support it, a context menu
 * toggles EnterStop. A red border marks support and a red background marks the setting as on.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;

using MercatorApi;
using Dialogs2;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Controls showing the index of tab,
    /// and which allow for changing the order of tabulation of controls.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class TabIndexGrip : Label
    {
        readonly Control LinkedControl;
        /// <summary>
        /// Assigned only when EnterStopDescriptor accepts the control. The EnterStop property and
        /// its setter treat null as "not supported".
        /// </summary>
        readonly IMovableControlParamWithEnterStop LinkedControlWithEnterStop; // may be null.
        MenuItem menuItemToggleEnterStop;

        //--------------
        #region CONST       
        //--------------

        private static Color red = Color.FromArgb(238, 149, 151);
        
        #endregion

        //-------------
        #region FIELD
        //-------------

        private Color BorderColor = Color.Black;
        
        #endregion

        /// <summary>
        /// Constructor.
        /// </summary>
        public TabIndexGrip(Control linkedControl)
        {
            LinkedControl = linkedControl;
            this.AutoSize = false;
            this.BackColor = SystemColors.ActiveCaption;
            this.ForeColor = Color.Gray;
            this.BorderStyle = BorderStyle.None;
            // Vertical offset follows the linked control's height: 16 px or less gives y = 0,
            // exactly 17 gives y = 1 and anything taller gives y = 2.
            if (LinkedControl.Height <= 16)
                this.Location = new Point(2, 0);
            else if (LinkedControl.Height <= 17)
                this.Location = new Point(2, 1);
            else
                this.Location = new Point(2, 2);
            this.Height = 14;
            this.Font = new Font("Microsoft Sans Serif", 6.75F, FontStyle.Regular, GraphicsUnit.Point, (byte)(0));
            this.TabStop = false;
            this.Text = LinkedControl.TabIndex.ToString();
            this.Cursor = Cursors.Arrow;
            this.ForeColor = Color.Navy;
            this.Visible = false;

            menuItemToggleEnterStop = new OwnerDrawMenuItem("", mi_toggleEnterStop, Resources2.enter_stop);
            this.ContextMenu = new ContextMenu(new MenuItem[] { menuItemToggleEnterStop });
            this.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);

            if (EnterStopDescriptor.IsControlEnterStop(linkedControl))
            {
                LinkedControlWithEnterStop = (IMovableControlParamWithEnterStop)linkedControl;
                // This reads the property, so it must come after LinkedControlWithEnterStop is
                // assigned. Before that it would always return false.
                if (EnterStop)
                    this.BackColor = red;
                BorderColor = Color.Red;
            }

            MovableStatic.tabIndexGrips.Add(this);

            // Added as a child of the linked control, so the grip is drawn inside the control's
            // top-left corner.
            LinkedControl.Controls.Add(this);
        }

        //----------
        #region PROP
        //----------

        /// <summary>
        /// Stop of Enter. 
        /// </summary>
        internal bool EnterStop
        {
            get
            {
                if (LinkedControlWithEnterStop == null)
                    return false;
                else
                    return LinkedControlWithEnterStop.EnterStop;
            }
            set
            {
                if (LinkedControlWithEnterStop != null)
                {
                    // The colour changes after the control's flag. Turning the flag on keeps a
                    // LightCyan background and otherwise uses red, while turning it off restores
                    // ActiveCaption.
                    LinkedControlWithEnterStop.EnterStop = value;
                    if (value)
                    {
                        if (this.BackColor != Color.LightCyan)
                            this.BackColor = red;
                    }
                    else if (!value)
                    {
                        if (this.BackColor != SystemColors.ActiveCaption)
                            this.BackColor = SystemColors.ActiveCaption;
                    }
                }
            }
        }
        #endregion

        //--------------
        #region EVENTS
        //--------------

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);

            if (e.Button == MouseButtons.Left)
            {
                ( (IContainerForMovableControls)LinkedControl.Parent ).LastShowTabIndex++;
                // Takes the next number from the parent's shared counter, so the order of clicks
                // becomes the tab order. The white text marks grips that were clicked, and Show
                // sets it back to Navy.
                LinkedControl.TabIndex = ( (IContainerForMovableControls)LinkedControl.Parent ).LastShowTabIndex;
                UpdateText();

                this.ForeColor = Color.White;

                // refreshes all tabindex grips which belong to a group
                if (LinkedControl is MovableRectangleParam || LinkedControl is MovableGroupBoxParam || LinkedControl is MovableDetachableParam)
                {
                    foreach (var tig in MovableStatic.tabIndexGrips)
                        if (tig.LinkedControl.Parent != null)
                            if (tig.LinkedControl.Parent.Name == this.LinkedControl.Name)
                                tig.UpdateText();
                }

                MovableStatic.Modif = true;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (Pen pen = new Pen(BorderColor, 1))
            {
                Rectangle rect = e.ClipRectangle;
                // Subtracting 1 from the width and height keeps the right and bottom edges of the
                // 1 px border inside the painted area.
                rect = new Rectangle(rect.X, e.ClipRectangle.Y, e.ClipRectangle.Width - 1, e.ClipRectangle.Height - 1);
                e.Graphics.DrawRectangle(pen, rect);
            }
        }

        #endregion

        //------------------
        #region PUBLIC API
        //------------------

        /// <summary>
        /// Shows the index.
        /// </summary>
        public new void Show()
        {
            if (LinkedControl.Parent is IContainerForMovableControls)
            {
                this.ForeColor = Color.Navy;

                // Border and background are worked out again from the current state on each Show,
                // as the same colours were set in the constructor and by the EnterStop setter.
                if (EnterStopDescriptor.IsControlEnterStop(LinkedControl))
                    BorderColor = Color.Red;
                else
                    BorderColor = Color.Black;
                if (EnterStopDescriptor.IsControlEnterStop(LinkedControl) && LinkedControlWithEnterStop != null)
                {
                    if (LinkedControlWithEnterStop.EnterStop)
                        this.BackColor = red;
                    else
                        this.BackColor = SystemColors.ActiveCaption;
                }
                else
                    this.BackColor = SystemColors.ActiveCaption;
                UpdateText();
                base.Show();

                ( (IContainerForMovableControls)LinkedControl.Parent ).LastShowTabIndex = 0;
            }
        }
        #endregion

        private void UpdateText()
        {
            // Children of a rectangle or group box show "parent.child": parent index 3 and child
            // index 2 give "3.2". Other controls show only their own index.
            if (LinkedControl.Parent is MovableRectangleParam || LinkedControl.Parent is MovableGroupBoxParam)
                this.Text = LinkedControl.Parent.TabIndex.ToString() + "." + LinkedControl.TabIndex.ToString();
            else
                this.Text = LinkedControl.TabIndex.ToString();
            System.Drawing.Graphics gfx = this.CreateGraphics();
            // The label is sized to the measured text width plus 4 px of padding, or plus 5 px
            // when the text holds a dot.
            this.Width = (int)gfx.MeasureString(Text, this.Font).Width + (Text.Contains(".") ? 5 : 4);
            gfx.Dispose();
        }

        // side event: EnterStop toggling
        private void mi_toggleEnterStop(object sender, EventArgs e)
        {
            // This goes through the EnterStop property, so the background colour updates too. It
            // has no effect for controls without EnterStop support.
            EnterStop = !EnterStop;
            MovableStatic.Modif = true;
        }
        private void ContextMenu_Popup(object sender, EventArgs e)
        {
            // The item is enabled only for controls that support EnterStop. Its caption, in the
            // language set by Globals.Langue, depends on the current EnterStop value.
            menuItemToggleEnterStop.Enabled = EnterStopDescriptor.IsControlEnterStop(LinkedControl);
            if (EnterStop)
                menuItemToggleEnterStop.Text = _Divers.Iif_langue(Globals.Langue, "Enter Stop (Enable)", "Fermar Enter (Activado)", "Enter Stop (Включить)");
            else
                menuItemToggleEnterStop.Text = _Divers.Iif_langue(Globals.Langue, "Enter Stop (Disable)", "Fermar Enter (Desactivado)", "Enter Stop (Выключить)");
        }
    }
}
