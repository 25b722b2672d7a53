/*
 * Lets a user control move its child controls into a separate floating window and back, driven by
 * its right-click menu or by Undock and Redock. DoDetach builds a floating form, moves every child
 * into it and shows it; the form's OnShown calls LocateDeltaPoint to place it. DoUndetach moves
 * the children back, closes and disposes that form and resets the menu. _FormWhenUndocked is the
 * shared state: it is non-null only while the children float, and CurrentDockState raises
 * DockStateChanged on each real change. Both nested form classes forward keys to the owning form
 * and clear control highlighting when deactivated.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using DevComponents.DotNetBar;
using Validator = DevComponents.DotNetBar.Validator;
using DevComponents.DotNetBar.Metro;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio._BaseClasses
{
    [ToolboxItem(false)]
    public class DetachableContainer : UserControl
    {
        public DetachableContainer()
        {
            InitializeComponent();
            this.BackColor = Globals.FormBackColorValue;
            this.BorderStyle = BorderStyle.None;


            // The docked menu offers a single Float entry; its label is chosen by Globals.Langue
            // from the French, English and Spanish texts.
            this.ContextMenu = new ContextMenu(
                new System.Windows.Forms.MenuItem[] { new MenuItem(_Divers.Iif_langue(Globals.Langue, "&Flotter", "&Float", "&Flotar"),
                                                    new EventHandler(DoDetach))});
            this.ContextMenu.Popup += new EventHandler(ContextMenu_Popup);
        }

        void ContextMenu_Popup(object sender, EventArgs e)
        {
            // Float is disabled while the hosting form is shown modally.
            this.ContextMenu.MenuItems[0].Enabled = this.ParentForm.Modal == false;
        }

        public void Undock()
        {
            DoDetach(null, null);
        }

        void DoDetach(object sender, EventArgs e)
        {
            
            // The docked menu is replaced by one with Restore and Bring to front entries while the
            // children float.
            ContextMenu.Dispose();
            ContextMenu = new ContextMenu(
                new System.Windows.Forms.MenuItem[] {
                                                    new MenuItem(_Divers.Iif_langue(Globals.Langue, "&Intégrer", "&Restore", "&Integrar"), new EventHandler(DoUndetach)),
                                                     new MenuItem(_Divers.Iif_langue(Globals.Langue, "Mettre au premier &plan", "BringToA&head", "Traer al frente"), new EventHandler(DoBringToAhead))});

            // The style name picks the window class: MAC or LNX gets the metro form, any other
            // value the plain form.
            if (Globals.StyleName == "MAC" || Globals.StyleName == "LNX")
            {
                _FormWhenUndocked = new DetachableMetroForm(this);
            }
            else
            {
                _FormWhenUndocked = new DetachableForm(this);
            }

            _FormWhenUndocked.Text = Text;
            _FormWhenUndocked.ShowIcon = false;
            _FormWhenUndocked.ShowInTaskbar = false;
            _FormWhenUndocked.Size = this.Size; ;
            _FormWhenUndocked.MaximizeBox = false;
            _FormWhenUndocked.MinimizeBox = false;
            _FormWhenUndocked.FormBorderStyle = FormBorderStyle.SizableToolWindow;
            _FormWhenUndocked.BackColor = this.BackColor;
            // KeyPreview lets the floating form's OnKeyDown see keys before the focused child
            // does, so they can be forwarded to the owning form.
            _FormWhenUndocked.KeyPreview = true;


            // SetParent is skipped when there is no screen handle or when IsMajuroFlag is set; in
            // the Majuro case the form is given Globals.ScreenWindow as owner when shown.
            if ((Globals.ScreenHandle != IntPtr.Zero) && (!Globals.IsMajuroFlag))
                MercatorWM.WMdll.SetParent(_FormWhenUndocked.Handle, Globals.ScreenHandle);




            _FormWhenUndocked.ContextMenu = new ContextMenu(
                new MenuItem[] { new MenuItem(_Divers.Iif_langue(Globals.Langue, "&Intégrer", "&Restore", "&Integrar"), new EventHandler(DoUndetach)) });



            // This handler turns closing the floating window into a redock instead of a plain
            // close.
            _FormWhenUndocked.FormClosing += new FormClosingEventHandler(_FormWhenUndocked_FormClosing);

            if (Controls.Count > 0)
            {
                SuspendLayout();
                _FormWhenUndocked.SuspendLayout();
                // Children are copied to an array first, because setting Parent removes each one
                // from Controls and would change the collection during the loop.
                Control[] controlsCopy = new Control[Controls.Count];

                Controls.CopyTo(controlsCopy, 0);
                foreach (Control item in controlsCopy)
                {
                    item.Parent = _FormWhenUndocked;
                }
                ResumeLayout(false);
                _FormWhenUndocked.ResumeLayout(false);
            }



            ParentForm.FormClosed += new FormClosedEventHandler(ParentForm_FormClosed);
            if (Globals.HostedInVfp)
                ParentForm.Move += new EventHandler(ParentForm_Move);

            // The state changes and DockStateChanged fires before the form is shown, so handlers
            // already see Undocked.
            CurrentDockState = DockStateEnum.Undocked;
            if (Globals.IsMajuroFlag) _FormWhenUndocked.Show(Globals.ScreenWindow);
                else _FormWhenUndocked.Show();
            

        }

        void _FormWhenUndocked_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (_FormWhenUndocked != null)
            {
                // Closing is cancelled and the children are moved back; DoUndetach then closes the
                // form itself after detaching this handler.
                e.Cancel = true; 
                
                DoUndetach(null, null);
            }
        }

        void ParentForm_Move(object sender, EventArgs e)
        {
            if (DockState == DockStateEnum.Undocked)
            {
                Form form = (Form)sender;
                form.Invalidate();//hack pour refresh la fenêtre undockée, quand elle est hosté vfp
            }


        }

        /// <summary>
        /// Places the floating form at DeltaLocationWenDetached, an offset in this control's client
        /// coordinates. Example: offset (10,20) with this control's client origin at screen
        /// (100,200) gives (110,220); when HostedInVfp and the screen window's rectangle starts at
        /// (50,60), the result is (60,160), relative to that window.
        /// </summary>
        private void LocateDeltaPoint()
        {
            if (!Globals.HostedInVfp)
                _FormWhenUndocked.Location = PointToScreen(_DeltaLocationOnScreen);
            else
            {
                Rectangle rect = MercatorWM.WMdll.GetWindowRectangle(Globals.ScreenHandle);
                Point deltaPoint = PointToScreen(_DeltaLocationOnScreen);

                _FormWhenUndocked.Location = new Point(deltaPoint.X - rect.Left, deltaPoint.Y - rect.Top);
            }
            _FormWhenUndocked.Show();
            _FormWhenUndocked.BringToFront();
        }

        /// <summary>
        /// Close runs the FormClosing handler, which redocks the children and disposes the floating
        /// form; the field is cleared afterwards in every case.
        /// </summary>
        void ParentForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            if ((_FormWhenUndocked != null) && (_FormWhenUndocked.Disposing == false))
            {
                _FormWhenUndocked.Close();

            }
            _FormWhenUndocked = null;
        }

        public void Redock()
        {
            DoUndetach(null, null);
        }

        /// <summary>
        /// Assumes a floating form exists; calling it while docked dereferences a null
        /// _FormWhenUndocked.
        /// </summary>
        void DoUndetach(object sender, EventArgs e)
        {
            ContextMenu = new ContextMenu(
                new MenuItem[] { new MenuItem(_Divers.Iif_langue(Globals.Langue, "&Flotter", "&Float", "&Flotar"),
                                                    new EventHandler(DoDetach))});

            SuspendLayout();
            _FormWhenUndocked.SuspendLayout();
            Control[] controlsCopy = new Control[_FormWhenUndocked.Controls.Count];

            _FormWhenUndocked.Controls.CopyTo(controlsCopy, 0);
            foreach (Control item in controlsCopy)
            {
                item.Parent = this;
            }
            ResumeLayout(false);

            // The handler is removed first; otherwise Close would reach
            // _FormWhenUndocked_FormClosing, which cancels the close and calls DoUndetach again.
            _FormWhenUndocked.FormClosing -= new FormClosingEventHandler(_FormWhenUndocked_FormClosing);
            _FormWhenUndocked.Close();
            _FormWhenUndocked.Dispose();
            _FormWhenUndocked = null;


            CurrentDockState = DockStateEnum.Docked;


        }

        void DoBringToAhead(object sender, EventArgs e)
        {
            if (_FormWhenUndocked != null)
            {
                _FormWhenUndocked.BringToFront();
            }
        }



        public enum DockStateEnum { Docked, Undocked }
        private DockStateEnum _DockState = DockStateEnum.Docked;
        /// <summary>
        /// Assigning the current value raises no event; DockStateChanged fires only when the state
        /// actually flips.
        /// </summary>
        internal DockStateEnum CurrentDockState
        {
            get { return _DockState; }
            set
            {
                bool changed = value != _DockState;
                _DockState = value;
                if (changed)
                {
                    if (DockStateChanged != null)
                    {
                        DockStateChanged(this, new EventArgs());
                    }
                }
            }


        }

        public DockStateEnum DockState
        {
            get { return CurrentDockState; }
        }

        public event EventHandler DockStateChanged;

        private string _Text = "";
        /// <summary>
        /// Text is kept in its own field rather than in the base control; DoDetach copies it as the
        /// floating window's caption.
        /// </summary>
        public override string Text
        {
            get
            {
                return _Text;
            }
            set
            {
                _Text = value;
            }
        }

        /// <summary>
        /// A new width repaints only when the control has a parent.
        /// </summary>
        private int _BorderSize = 1;
        [DefaultValue(1)]
        public int BorderSize
        {
            get
            {
                return _BorderSize;
            }
            set
            {
                if (value != _BorderSize)
                {
                    _BorderSize = value;
                    if (Parent != null) Invalidate();
                }
            }
        }

        private Color _BorderColor = Color.Black;
        [DefaultValue(typeof(Color), "Black")]
        public Color BorderColor
        {
            get
            {
                return _BorderColor;
            }
            set
            {
                if (value != _BorderColor)
                {
                    _BorderColor = value;
                    if (Parent != null) Invalidate();
                }
            }
        }

        /// <summary>
        /// Non-null exactly while the children are shown in the floating window.
        /// </summary>
        private Form _FormWhenUndocked = null;
        public Form FormWhenUndocked
        {
            get { return _FormWhenUndocked; }
        }

        /// <summary>
        /// Offset from this control's client origin where the floating window is placed when shown.
        /// </summary>
        private Point _DeltaLocationOnScreen = Point.Empty;
        public Point DeltaLocationWenDetached
        {
            get { return _DeltaLocationOnScreen; }
            set { _DeltaLocationOnScreen = value; }
        }

        /// <summary>
        /// Keeps the floating window the same size as the container, so a resize of the docked
        /// placeholder also resizes the floating copy.
        /// </summary>
        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            if (_FormWhenUndocked != null)
            {
                _FormWhenUndocked.Size = Size;
            }
            Invalidate();
        }
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            using (Pen pen = new Pen(_BorderColor, _BorderSize))
            {
                // The pen is BorderSize wide and the rectangle is inset by BorderSize-1. For
                // BorderSize 1 it starts at (0,0) and spans Width-1 by Height-1, so the outline
                // sits on the outermost pixel rows and columns.
                e.Graphics.DrawRectangle(pen, _BorderSize - 1, _BorderSize - 1,
                    this.Width - _BorderSize, this.Height - _BorderSize);

            }

        }

        /// <summary>
        /// Always returns true; it has no setter.
        /// </summary>
        public bool DoNotUpdateAmbientProperties { get { return true; } }


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        #region Component Designer generated code
        private System.ComponentModel.IContainer components = null;
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // DetachableContainer
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "DetachableContainer";
            this.Size = new System.Drawing.Size(395, 311);
            this.ResumeLayout(false);

        }
        #endregion


        /// <summary>
        /// Gives code holding a floating window access to the container it came from and to that
        /// container's parent, which still holds the now-empty container.
        /// </summary>
        public interface IDetachableForm
        {
            DetachableContainer DetachableContainer { get; }
            Control VirtualParent { get; }
        }

        internal class DetachableMetroForm : MetroForm, IDetachableForm
        {
            private DetachableContainer _detachableContainer;

            public DetachableMetroForm(DetachableContainer detachableContainer)
                : base()
            {
                _detachableContainer = detachableContainer;
            }

            public DetachableContainer DetachableContainer
            { get { return _detachableContainer; } }

            /// <summary>
            /// Returns the container's current parent, i.e. where the children return when
            /// redocked.
            /// </summary>
            public Control VirtualParent
            { get { return (Control)_detachableContainer.Parent; } }

            public bool IsMetroHosted { get { return true; } }


            /// <summary>
            /// Positioning happens in OnShown rather than before Show, so LocateDeltaPoint works on
            /// a form that already has a handle and a parent.
            /// </summary>
            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                _detachableContainer.LocateDeltaPoint();

            }

            protected override void OnKeyDown(KeyEventArgs e)
            {


                // Keys reach the owning form only when it implements IFormForMovableControls;
                // others just get the normal handling.
                if (_detachableContainer.ParentForm is IFormForMovableControls)
                {
                    ((IFormForMovableControls)_detachableContainer.ParentForm).PassKeyDown(e);
                }
                base.OnKeyDown(e);


            }

            /// <summary>
            /// When the floating window loses activation, the focused control's highlight is
            /// cleared and the owning form is told the control was left, but only for
            /// MovableDetachable containers.
            /// </summary>
            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                if (ActiveControl != null)
                {
                    if ((_detachableContainer != null) && (_detachableContainer is MovableDetachable))
                    {
                        IFormForMovableControls f = ((MovableDetachable)_detachableContainer).Form;
                        f.Highlighter.SetHighlightColor(ActiveControl, Validator.eHighlightColor.None);
                        f.AfterLeaveControl(ActiveControl);
                    }
                }
            }
        }

        /// <summary>
        /// Plain-form counterpart of DetachableMetroForm with the same shown, key and deactivation
        /// behaviour, used for any style other than MAC or LNX.
        /// </summary>
        internal class DetachableForm : Form, IDetachableForm
        {
            private DetachableContainer _detachableContainer;

            public DetachableForm(DetachableContainer detachableContainer) : base()
            {
                _detachableContainer = detachableContainer;
            }

            public DetachableContainer DetachableContainer
            { get { return _detachableContainer; } }

            public Control VirtualParent
            { get { return (Control)_detachableContainer.Parent; } }


            protected override void OnShown(EventArgs e)
            {
                base.OnShown(e);
                // Same placement as the metro form: LocateDeltaPoint runs once the window is first
                // shown.
                _detachableContainer.LocateDeltaPoint();

            }

            protected override void OnKeyDown(KeyEventArgs e)
            {


                if (_detachableContainer.ParentForm is IFormForMovableControls)
                {
                    ((IFormForMovableControls)_detachableContainer.ParentForm).PassKeyDown(e);
                }
                base.OnKeyDown(e);


            }

            /// <summary>
            /// Mirrors the metro form: leaving the window clears the active control's highlight and
            /// notifies the owning form via AfterLeaveControl.
            /// </summary>
            protected override void OnDeactivate(EventArgs e)
            {
                base.OnDeactivate(e);
                if (ActiveControl != null)
                {
                    if ((_detachableContainer != null) && (_detachableContainer is MovableDetachable))
                    {
                        IFormForMovableControls f = ((MovableDetachable)_detachableContainer).Form;
                        f.Highlighter.SetHighlightColor(ActiveControl, Validator.eHighlightColor.None);
                        f.AfterLeaveControl(ActiveControl);
                    }
                }
            }
        }
    }
}
