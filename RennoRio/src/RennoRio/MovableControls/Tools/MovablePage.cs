/*
 * Hosts movable controls on a tab page and works in one of two modes fixed at construction. In
 * param mode it accepts ListViewItem drops and hands them to MovableStatic.DragDrop, tracks the
 * highest tab index of parameter controls, and clears the property-grid selection on click.
 * Otherwise it remembers the added control whose tab index is 1. FocusFirstControl focuses the
 * recorded enter-stop control, or else that first control. addDeviceVertLineIfNecessary can add a
 * vertical marker line placed from the current device's row in Globals.Devices.
 */
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using RennoRio;
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using System;
using System.Data;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Tools
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class MovablePage : UserControl, IContainerForMovableControls
    {
        /// <summary>
        /// Every override below checks this flag: drop handling, click clearing and MaxTabIndex
        /// tracking run only when it is true, and firstControl is recorded only when it is false.
        /// </summary>
        protected bool isParamMode;
        internal MovableTabItem _tabItem;
        /// <summary>
        /// int.MaxValue means no enter-stop tab index has been recorded yet, since any real tab
        /// index is smaller.
        /// </summary>
        private int _tabIndexFirstControlWithEnterStop = int.MaxValue;
        internal MercatorLine deviceVertLine;
        protected IMovableControlWithEnterStop _firstControlWithEnterStop;
        /// <summary>
        /// Set by OnControlAdded outside param mode and used by FocusFirstControl when no
        /// enter-stop control is set.
        /// </summary>
        Control firstControl;
        int _maxTabIndex;
        int _lastShowTabIndex;
        internal TouchKeyboard touchKeyboard;
        internal RennoRio.Forms.Billing.BillingObjects.TouchNumKeyboard touchNumKeyboard;

        /// <summary>
        /// AllowDrop is set in param mode because WinForms raises the drag events handled by
        /// OnDragOver and OnDragDrop only on controls that allow dropping.
        /// </summary>
        internal MovablePage(bool isParamMode)
        {
            this.isParamMode = isParamMode;
            DoubleBuffered = true;
            BackColor = Globals.FormBackColorValue;
            if (isParamMode)
            {
                AllowDrop = true;
                MovableStatic.AddContextMenu(this);
            }
        }

        //#########################################################################
        //Properties
        public MovableTabItem TabItem
        {
            get { return _tabItem; }
        }
        public IMovableControlWithEnterStop FirstControlWithEnterStop
        {
            get { return _firstControlWithEnterStop; }
            set { _firstControlWithEnterStop = value; }
        }
        public int TabIndexFirstControlWithEnterStop
        {
            get { return _tabIndexFirstControlWithEnterStop; }
            set { _tabIndexFirstControlWithEnterStop = value; }
        }
        public int MaxTabIndex
        {
            get { return _maxTabIndex; }
            set { _maxTabIndex = value; }
        }
        public int LastShowTabIndex
        {
            get { return _lastShowTabIndex; }
            set { _lastShowTabIndex = value; }
        }
        //#########################################################################
        //IContainerForMovableControls Members
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return base.Controls; }
        }
        Size IContainerForMovableControls.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }
        string IContainerForMovableControls.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        public bool DoNotUpdateAmbientProperties
        {
            get { return true; }
        }
        Point IContainerForMovableControls.PointToClient(Point p)
        {
            return base.PointToClient(p);
        }

        //#########################################################################
        //Overrides

        internal void addDeviceVertLineIfNecessary()
        {
            // The line is added only when a device id is set, the device table is loaded, a row
            // matches the id and that row's widthCat is positive; in every other case the page is
            // left unchanged.
            if (!string.IsNullOrEmpty(MovableStatic.idDevice))
            {
                if (Globals.Devices != null)
                {
                    // Single quotes are doubled so the id stays one literal in the DataTable
                    // filter, e.g. a'b becomes id = 'a''b'; only the first matching row is used.
                    DataRow[] rows = Globals.Devices.Select(string.Format("id = '{0}'", MovableStatic.idDevice.Replace("'", "''")));
                    if (rows.Length > 0)
                    {
                        // With widthCat 800 the line is placed at (800, 0), 1 pixel wide and as
                        // tall as the page is at this moment.
                        if (System.Convert.ToInt32(rows[0]["widthCat"]) > 0)
                        {
                            deviceVertLine = new MercatorLine();
                            deviceVertLine.Location = new Point(System.Convert.ToInt32(rows[0]["widthCat"]), 0);
                            deviceVertLine.Orientation = LineOrientation.Vert;
                            deviceVertLine.Size = new Size(1, Height);
                            deviceVertLine.TabStop = false;
                            // Top and bottom anchoring lets the line stretch with later height
                            // changes while keeping its x position.
                            deviceVertLine.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left;
                            this.Controls.Add(deviceVertLine);
                            deviceVertLine.BringToFront();
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Handler given to the TimerOneShot created in OnControlAdded; it raises the device line
        /// above controls added after it, and it is wired only while deviceVertLine is not null.
        /// </summary>
        void Timer_Tick(object sender, EventArgs e)
        {
            deviceVertLine.BringToFront();
        }
        /// <summary>
        /// In param mode MaxTabIndex only grows: adding parameter controls with tab indexes 3, 7
        /// and 5 leaves it at 7, and line parameter controls never count.
        /// </summary>
        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            if (isParamMode)
            {
                if (e.Control is IMovableControlParam && !(e.Control is MovableLineParam))
                {
                    var movableChk = (IMovableControlParam)e.Control;
                    if (movableChk.TabIndex > MaxTabIndex) MaxTabIndex = movableChk.TabIndex;
                }
                if (deviceVertLine != null)
                {
                    if (e.Control != deviceVertLine)
                    {
                        // Any added control other than the line itself starts a one-shot timer
                        // whose tick brings the line to the front again.
                        var t = new TimerOneShot(new EventHandler(Timer_Tick));
                    }
                }
            }
            else
            {
                // A later control with TabIndex 1 replaces an earlier one.
                if (e.Control.TabIndex == 1)
                {
                    firstControl = e.Control;
                }
            }
        }
        public void FocusFirstControl()
        {
            if (_firstControlWithEnterStop != null)
            {
                // An enter-stop control without IControlWithFocusForEnterStop must be a Control,
                // or the cast in the else branch throws InvalidCastException.
                IControlWithFocusForEnterStop iCTWFFES = _firstControlWithEnterStop as IControlWithFocusForEnterStop;
                if (iCTWFFES != null)
                {
                    iCTWFFES.FocusForEnterStop();
                }
                else
                {
                    ((Control)this._firstControlWithEnterStop).Focus();
                }
            }
            else if (firstControl != null)
            {
                // Labels, group boxes, pictures, splitters and subcontainers are not focused
                // directly. Instead the parent takes focus, and SelectNextControl moves forward
                // from firstControl to the next tab-stop control, searching nested children and
                // wrapping at the end.
                if (firstControl.CanFocus && !(
                    (firstControl is Label) ||
                    (firstControl is GroupBox) ||
                    (firstControl is PictureBox) ||
                    (firstControl is Splitter) ||
                    (firstControl is LinkLabel) ||
                    (firstControl is MovableLabel) ||
                    (firstControl is MovableControls.Interfaces.ISubContainerForMovableControls) || //if the first control of the page is a subcontainer with a label inside you must have a specific process otherwise object reference  can poping up when you click on the label
                    (firstControl is MovablePictureBox))) //if the first control of the page is a picturebox you must have a specific process otherwise object reference  can poping up when you click on the label
                {
                    firstControl.Focus();
                }
                else if (firstControl.Parent != null)
                {
                    firstControl.Parent.Focus();
                    firstControl.Parent.SelectNextControl(firstControl, true, true, true, true);
                }
            }
        }
        protected override void OnClick(EventArgs e)
        {
            base.OnClick(e);
            if (isParamMode)
            {
                // Clearing both the multi and single selection leaves the property grid empty when
                // the bare page is clicked.
                MovableStatic.PropertyGridSelectedObjects = null;
                MovableStatic.PropertyGridSelectedObject = null;
            }
        }
        protected override void OnDragOver(DragEventArgs e)
        {
            base.OnDragOver(e);
            if (isParamMode)
            {
                // Only ListViewItem data is accepted, as a move; any other data shows the no-drop
                // cursor.
                if (e.Data.GetDataPresent(typeof(ListViewItem)))
                {
                    e.Effect = DragDropEffects.Move;
                }
                else
                {
                    e.Effect = DragDropEffects.None;
                }
            }
        }
        protected override void OnDragDrop(DragEventArgs e)
        {
            base.OnDragDrop(e);
            if (isParamMode)
            {
                if (e.Data.GetDataPresent(typeof(ListViewItem)))
                {
                    var lvi = (ListViewItem)e.Data.GetData(typeof(ListViewItem));
                    // DragEventArgs X and Y are screen coordinates. They are passed on
                    // unconverted, together with the item's text rather than the item itself.
                    var pt = new Point(e.X, e.Y);
                    MovableStatic.DragDrop(lvi.Text, this, pt);
                }
            }
        }
    }
}
