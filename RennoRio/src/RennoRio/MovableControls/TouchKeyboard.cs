/*
 * Hosts a DotNetBar KeyboardControl inside a UserControl and picks its layout from the
 * "ModelDependent" position parameter. Outside design mode, the control locks its own size to the
 * keyboard's size. Key presses that reach this control are passed to the hosted keyboard through
 * PostKey. The first time Form is assigned, the control registers itself on its parent MovablePage
 * or MovablePageFlow. The AfterRead, BeforeWrite, AfterWrite and ReadOnlyChanged events fire only
 * when their On methods are called, and ReadOnly, UserMode and AfterDone only store values.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Collections.Generic;
using DevComponents.DotNetBar.Keyboard;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls
{
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class TouchKeyboard : UserControl, IMovableControl
    {
        #region Private fields

        /// <summary>
        /// Stays null until the first assignment through Form, which also registers the keyboard
        /// with its page.
        /// </summary>
        IFormForMovableControls    _form;
        bool                       _userMode;
        /// <summary>
        /// Same flag the AfterDone property reads and writes; being internal, other classes in the
        /// assembly can set it directly.
        /// </summary>
        internal bool              afterDone;
        List<MovableExpression>    _expressionsToRefresh;

        #endregion

        #region Events

        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        private AfterReadHandler _afterRead = null;
        private BeforeWriteHandler _beforeWrite = null;
        private AfterWriteHandler _afterWrite = null;

        [Category("Mercator")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead
        {
            // Adds a handler without a lock: read the current delegate, build the combined list,
            // and swap it in only if the field still holds what was read. If another thread
            // changed the field in between, CompareExchange returns the newer value and the loop
            // tries again, so no concurrent subscription is lost.
            add
            {
                AfterReadHandler current = this._afterRead;
                AfterReadHandler previous;
                do
                {
                    previous = current;
                    AfterReadHandler combined = (AfterReadHandler)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._afterRead, combined, previous);
                }
                while (current != previous);
            }
            // Delegate.Remove drops the last matching occurrence of value. If value was never
            // added, the same list comes back and the swap leaves the field unchanged.
            remove
            {
                AfterReadHandler current = this._afterRead;
                AfterReadHandler previous;
                do
                {
                    previous = current;
                    AfterReadHandler combined = (AfterReadHandler)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._afterRead, combined, previous);
                }
                while (current != previous);
            }
        }

        /// <summary>
        /// Calls every AfterRead subscriber in subscription order, with this control as sender;
        /// does nothing when there are none.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (this._afterRead != null)
            {
                this._afterRead(this, e);
            }
        }

        [Category("Mercator")]
        [Description("Before writing current record value")]
        [Browsable(true)]
        public event BeforeWriteHandler BeforeWrite
        {
            // Same lock-free combine-and-swap loop as the AfterRead add accessor.
            add
            {
                BeforeWriteHandler current = this._beforeWrite;
                BeforeWriteHandler previous;
                do
                {
                    previous = current;
                    BeforeWriteHandler combined = (BeforeWriteHandler)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._beforeWrite, combined, previous);
                }
                while (current != previous);
            }
            // Same lock-free remove-and-swap loop as the AfterRead remove accessor.
            remove
            {
                BeforeWriteHandler current = this._beforeWrite;
                BeforeWriteHandler previous;
                do
                {
                    previous = current;
                    BeforeWriteHandler combined = (BeforeWriteHandler)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._beforeWrite, combined, previous);
                }
                while (current != previous);
            }
        }

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (this._beforeWrite != null)
            {
                this._beforeWrite(this, e);
            }
        }

        [Category("Mercator")]
        [Description("After writing current record value")]
        [Browsable(true)]
        public event AfterWriteHandler AfterWrite
        {
            // Same lock-free combine-and-swap loop as the AfterRead add accessor.
            add
            {
                AfterWriteHandler current = this._afterWrite;
                AfterWriteHandler previous;
                do
                {
                    previous = current;
                    AfterWriteHandler combined = (AfterWriteHandler)System.Delegate.Combine(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._afterWrite, combined, previous);
                }
                while (current != previous);
            }
            // Same lock-free remove-and-swap loop as the AfterRead remove accessor.
            remove
            {
                AfterWriteHandler current = this._afterWrite;
                AfterWriteHandler previous;
                do
                {
                    previous = current;
                    AfterWriteHandler combined = (AfterWriteHandler)System.Delegate.Remove(previous, value);
                    current = System.Threading.Interlocked.CompareExchange(ref this._afterWrite, combined, previous);
                }
                while (current != previous);
            }
        }

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (this._afterWrite != null)
            {
                this._afterWrite(this, e);
            }
        }

        #endregion

        #region Constructor

        KeyboardControl virtualKeyboard;

        public TouchKeyboard()
        {
            InitializeComponent();

            BorderStyle = BorderStyle.None;

            // "Mercator_with_numeric_keypad" gives the numeric layout and "PC_Cinema" the function
            // layout. Any other value, or no "ModelDependent" key in ParamPosMap, falls through to
            // the main layout.
            if (Globals.ParamPosMap.ContainsKey("ModelDependent") && Globals.ParamPos["ModelDependent"] == "Mercator_with_numeric_keypad")
            {
                virtualKeyboard = new KeyboardControl(KbLayoutEnum.KeyboardNumeric);
            }
            else if (Globals.ParamPosMap.ContainsKey("ModelDependent") && Globals.ParamPos["ModelDependent"] == "PC_Cinema")
            {
                virtualKeyboard = new KeyboardControl(KbLayoutEnum.KeyboardFunction);
            }
            else
            {
                virtualKeyboard = new KeyboardControl(KbLayoutEnum.KeyboardMain);
            }
            virtualKeyboard.Location  = new Point(0 ,0);
            virtualKeyboard.Visible = true;
            virtualKeyboard.Text = "virtual_keyboard";
            // Hides the keyboard's top bar, so only the keys are shown inside this control.
            virtualKeyboard.IsTopBarVisible = false;
            Controls.Add(virtualKeyboard);
            // Setting Size, MaximumSize and MinimumSize to the keyboard's size means the control
            // cannot be resized. In design mode it keeps the 230 by 250 size set in
            // InitializeComponent.
            if (!Globals.DesignModeFlag)
            {
                Size = virtualKeyboard.Size;
                MaximumSize = Size;
                MinimumSize = Size;
            }

            // Lets physical key presses on this control drive the on-screen keyboard.
            KeyDown += new KeyEventHandler(TouchKeyboardPopup_KeyDown);
        }

        #endregion

        internal static bool IsInstanciable()
        {
            // True only when all three hold: a touch screen is in use, the current user's row
            // value at that column converts to true, and VersionNumber is at least 860. A null
            // column value converts to false.
            return Globals.TouchScreen && Convert.ToBoolean(Globals.CurrentUserRow["bb30d7dd00623d1aff000c84066839050"]) && Globals.VersionNumber >= 860;
        }

        public IFormForMovableControls Form
        {
            get
            {
                return this._form;
            }
            set
            {
                // Once _form holds a value, later assignments are ignored. Each assignment made
                // while _form is still null sets it and runs the page registration again.
                if (_form == null)
                {
                    _form = value;
                    // If the parent page is neither a MovablePage nor a MovablePageFlow, the
                    // keyboard is not registered anywhere.
                    IMovableTabPage parentTabPage = MovableStatic.ParentTabPage(this);

                    if (parentTabPage is MovablePage)
                    {
                        ((MovablePage)parentTabPage).touchKeyboard = this;
                    }
                    else
                    {
                        if (parentTabPage is MovablePageFlow)
                        {
                            ((MovablePageFlow)parentTabPage).touchKeyboard = this;
                        }
                    }
                }
            }
        }
       
        public bool UserMode
        {
            get
            {
                return _userMode;
            }
            set
            {
                _userMode = value;
            }
        }

        public bool AfterDone
        {
            get
            {
                return afterDone;
            }
            set
            {
                afterDone = value;

            }
        }

        #region IMovableControl Members

        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return this._expressionsToRefresh;
            }
            set
            {
                this._expressionsToRefresh = value;
            }
        }

        #endregion

        #region Event Members

        public event EventHandler ReadOnlyChanged;

        /// <summary>
        /// Raises the ReadOnlyChanged event.
        /// </summary>
        /// <param name="e">An EventArgs that provides the event data. </param>
        public virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, e);
            }
        }

        #endregion

        /// <summary>
        /// Setting ReadOnly does not raise ReadOnlyChanged; that event is raised only through
        /// OnReadOnlyChanged.
        /// </summary>
        private bool _readOnly = false;
        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                _readOnly = value;
            }
        }

        /// <summary>
        /// Passes the key code as an int, so pressing A sends 65. Marking the event handled stops
        /// further processing of the key.
        /// </summary>
        void TouchKeyboardPopup_KeyDown(object sender, KeyEventArgs e)
        {
            if (virtualKeyboard != null)
            {
                virtualKeyboard.PostKey((int)e.KeyCode);
                e.Handled = true;
            }
        }

        /// <summary>
        /// Disposes the components container when disposing; the base call then disposes child
        /// controls, including the hosted keyboard.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Sets the 230 by 250 default size, which the constructor replaces with the keyboard's
        /// size outside design mode.
        /// </summary>
        void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // TouchKeyboard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TouchKeyboard";
            this.Size = new System.Drawing.Size(230, 250);
            this.ResumeLayout(false);

        }

        #region IMovableControl Members

        /// <summary>
        /// The explicit IMovableControl members pass straight through to the control's own
        /// properties, so callers using the interface see the same state.
        /// </summary>
        string IMovableControl.Name
        {
            get
            {
                return this.Name;
            }
            set
            {
                this.Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return this.Enabled;
            }
            set
            {
                this.Enabled = value;
            }
        }

        Control IMovableControl.Parent
        {
            get
            {
                return this.Parent;
            }
            set
            {
                this.Parent = value;
            }
        }

        /// <summary>
        /// Returns the result of Control.Focus, which is true only if input focus was actually
        /// taken.
        /// </summary>
        bool IMovableControl.Focus()
        {
            return this.Focus();
        }

        #endregion
    }
}
