/*
 * A fixed-size UserControl that hosts a DotNetBar numeric on-screen keyboard and takes part in the
 * movable-control framework through IMovableControl. The constructor builds the keyboard, docks it
 * at the top-left corner and, outside design mode, locks the control's size to the keyboard's
 * size. Physical key presses on the control are passed on to the keyboard. The first time Form is
 * set, the control registers itself with its parent movable page. The read and write events fire
 * only when the matching On methods are called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevComponents.DotNetBar.Keyboard;
using RennoRio;
using RennoRio.MovableControls;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.Forms.Billing.BillingObjects
{
    /// <summary>
    /// ToolboxItem(false) keeps the control out of the designer Toolbox.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class TouchNumKeyboard : UserControl, IMovableControl
    {
        /// <summary>
        /// Assigned once by the Form setter; while it is non-null, later assignments are ignored.
        /// </summary>
        private IFormForMovableControls _Form = null;
        private bool _UserMode = false;
        /// <summary>
        /// Backing field for AfterDone. It is internal, so code in the same assembly can also set
        /// it directly.
        /// </summary>
        internal bool afterDoneFlag = false;
        private List<MovableExpression> _ExpressionsToRefresh = null;
        private KeyboardControl keyboardControl1;
        private System.ComponentModel.IContainer components = null;
        
        public TouchNumKeyboard()
        {
            // This runs first, so its 230x250 default size stays in effect only in design mode and
            // is replaced by the keyboard's size below.
            InitializeComponent();
            this.BorderStyle = BorderStyle.None;
            keyboardControl1 = new KeyboardControl(KbLayoutEnum.Numeric);
            keyboardControl1.Location = new System.Drawing.Point(0, 0);
            keyboardControl1.Visible = true;
            // The caption is looked up by key in the shared helper rather than written out here.
            keyboardControl1.Text = Globals.HelperInstance["S7831"];
            keyboardControl1.IsTopBarVisible = false;
            this.Controls.Add(keyboardControl1);
            // With MinimumSize and MaximumSize both equal to the keyboard's size, the control
            // cannot be resized at runtime. In design mode it stays resizable at 230x250.
            if (!Globals.DesignModeFlag)
            {
                this.Size = keyboardControl1.Size;
                this.MaximumSize = this.Size;
                this.MinimumSize = this.Size;
            }
            this.KeyDown += new KeyEventHandler(TouchNumKeyboard_KeyDown);
        }

        /// <summary>
        /// Both conditions must hold. For example, a version number of 859 returns false even when
        /// the options contain the token.
        /// </summary>
        internal static bool IsKeyboardAvailable()
        {
            return Globals.OptionsValue.Contains("PEG4") && Globals.VersionNumber >= 860;
        }

        #region Properties
        /// <summary>
        /// Implement IMovableControl interface
        /// </summary>
        public IFormForMovableControls Form
        {
            get
            {
                return _Form;
            }
            set
            {
                // Assignment and page registration happen only while _Form is still null.
                // Assigning null therefore leaves the property open to a later real assignment.
                if (_Form == null)
                {
                    _Form = value;
                    IMovableTabPage tPage = RennoRio.MovableControls.Tools.MovableStatic.ParentTabPage(this);
                    // Any other page is cast to MovablePageFlow; another page type throws
                    // InvalidCastException here. Without a page nothing is registered.
                    if (tPage is RennoRio.MovableControls.Tools.MovablePage)
                        ((RennoRio.MovableControls.Tools.MovablePage)tPage).touchNumKeyboard = this;
                    else if (tPage != null)
                        ((RennoRio.MovableControls.Tools.MovablePageFlow)tPage).touchNumKeyboard = this;
                }
            }
        }
        /// <summary>
        /// Implement IMovableControl interface
        /// </summary>
        public Boolean UserMode
        {
            get { return this._UserMode; }
            set { _UserMode = value; }
        }
        /// <summary>
        /// Implement IMovableControl interface
        /// </summary>
        public Boolean AfterDone { get { return this.afterDoneFlag; } set { this.afterDoneFlag = value; } }
        /// <summary>
        /// Implement IMovableControl interface
        /// </summary>
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _ExpressionsToRefresh; }
            set { _ExpressionsToRefresh = value; }
        }    
        #endregion

        #region Custom Events

        public delegate void AfterReadHandler(object sender, EventArgs e);
        [Browsable(true)]
        [Category("Torlevik")]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// With no subscribers, AfterRead is null and the call does nothing. The same pattern is
        /// used by the other On methods below.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
            {
                AfterRead(this, e);
            }
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        [Browsable(true)]
        [Category("Torlevik")]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
            {
                BeforeWrite(this, e);
            }
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);
        [Browsable(true)]
        [Category("Torlevik")]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
            {
                AfterWrite(this, e);
            }
        }

        public event EventHandler ReadOnlyChanged;

        public virtual void OnReadOnlyChanged(EventArgs e)
        {
            if (ReadOnlyChanged != null)
            {
                ReadOnlyChanged(this, e);
            }
        }

        /// <summary>
        /// Holds the ReadOnly value despite its name.
        /// </summary>
        private bool _EditMode;
        public bool ReadOnly
        {
            // The setter only stores the flag; ReadOnlyChanged is raised only when
            // OnReadOnlyChanged is called.
            get { return _EditMode; }
            set { _EditMode = value; }
        }
        #endregion

        void TouchNumKeyboard_KeyDown(object sender, KeyEventArgs e)
        {
            if (keyboardControl1 != null)
            {
                // The Keys value is cast to its integer code and posted to the hosted keyboard.
                // Setting Handled stops further default processing of the key.
                keyboardControl1.PostKey((int)e.KeyCode);
                e.Handled = true;
            }
        }

        protected override void Dispose(bool disposing)
        {
            // Disposes the designer container only if one was created, then lets the base class
            // dispose the child controls, including the keyboard.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Sets font-based autoscaling and the default design size; the constructor later overrides
        /// the size at runtime.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "";
            this.Size = new System.Drawing.Size(230, 250);
            this.ResumeLayout(false);
        }
    }
}
