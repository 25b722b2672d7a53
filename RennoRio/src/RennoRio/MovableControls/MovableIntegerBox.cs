/*
 * An integer input for forms of movable controls: its Value is bound to the DataTable column named
 * by Source, and a Source of "jour" or "heure" also sets the allowed range and shows the spinner.
 * Key presses set modifForValidator, and OnAfterRead clears it, so the flag means the user has
 * typed since the last record was read. Entering the control applies the form's validation
 * highlight and shows the touch keyboard; leaving it clears the highlight and notifies the form.
 * With an EnterStopDescriptor, Return moves focus to the next enter stop. AfterRead, BeforeWrite
 * and AfterWrite are raised only when outside code calls the matching On method.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Validator;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
    [ToolboxItem(false)]
    [DesignerCategory("")] // to suppress the Designer property

    public class MovableIntegerBox : _BaseClasses.IntegerInputReadOnly, IMovableControlWithSource, IMovableControl, IExecScript, IMovableControlReadOnlyReadOnlyOri, IReleasableMovableControl, IMovableControlWithEnterStop
    {
        #region Interface property implementation

        private string _source = "";

        bool _execScript;
        ControlValidator _validator;
        int _xtype;
        bool _readOnlyOri;
        int niveau2Ori;
        string dept2Ori = "";

        IFormForMovableControls _form; // window form where this control is placed
        bool _userMode;
        List<MovableExpression> _expressionsToRefresh;
        List<MovableInlineBrowser> _boundInlineBrowsers;
        bool _enterStop;
        EnterStopDescriptor _enterStopDescriptor;

        public MovableIntegerBox()
        {
            #region .Net Designer Stuff

            // The style settings are made between BeginInit and EndInit, the base control's
            // initialization bracket.
            this.BeginInit();
            //
            // Unit1
            //
            this.BackgroundStyle.Class = "DateTimeInputBackground";
            this.BackgroundStyle.CornerType = eCornerType.Square;
            // The spinner is off by default; only the "jour" and "heure" sources turn it on.
            this.ShowUpDown = false;
            this.EndInit();

            #endregion .Net Designer Stuff
        }
        public string Source
        {
            get { return _source; }
            set
            {
                // The value is stored before the range logic. Any other value leaves MinValue,
                // MaxValue, Increment and ShowUpDown unchanged, so switching from "jour" to
                // another source keeps the range -1 to 19. Source "heure" gives 0 to 999 with step
                // 1.
                this._source = value;

                if (value == "jour")
                {
                    this.MinValue = -1;
                    this.MaxValue = 19;
                    this.Increment = 1;
                    this.ShowUpDown = true;
                }
                else
                    if (value == "heure")
                    {
                        this.MinValue = 0;
                        this.MaxValue = 999;
                        this.Increment = 1;
                        this.ShowUpDown = true;
                    }
            }
        }

        public bool ExecScript
        {
            get { return _execScript; }
            set { _execScript = value; }
        }

        public ControlValidator Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        public int Xtype
        {
            get { return _xtype; }
            set { _xtype = value; }
        }

        public bool ReadOnlyOri
        {
            get { return _readOnlyOri; }
            set { _readOnlyOri = value; }
        }

        public int Niveau2Ori
        {
            get { return niveau2Ori; }
            set { niveau2Ori = value; }
        }

        public string Dept2Ori
        {
            get { return dept2Ori; }
            set { dept2Ori = value; }
        }

        public IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }

        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        internal bool afterDone = false;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            get { return _boundInlineBrowsers; }
            set { _boundInlineBrowsers = value; }
        }
        public bool EnterStop
        {
            get { return _enterStop; }
            set { _enterStop = value; }
        }
        public EnterStopDescriptor EnterStopDescriptor
        {
            get { return _enterStopDescriptor; }
            set { _enterStopDescriptor = value; }
        }
        /// <summary>
        /// This is a constant true; there is no setter.
        /// </summary>
        public bool DoNotUpdateAmbientProperties
        {
            get { return true; }
        }

        /// <summary>
        /// Binds Value to the column named by Source, with formatting disabled, so Source must be
        /// set first. Calling this twice without Release adds a second binding to Value, which the
        /// binding collection rejects with an exception.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            Binding bnd = this.DataBindings.Add("Value", dataSource, this.Source, false, updateMode);
        }

        /// <summary>
        /// Set by OnKeyDown and cleared by OnAfterRead; values changed in code never set it.
        /// </summary>
        internal bool modifForValidator = false;

        #endregion Interface property implementation

        #region OnEnter and OnLeave

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // The highlight depends on the current ReadOnly state, and the touch keyboard is shown
            // after the highlight is applied.
            _Divers.ApplyValidationHighlight(this, _form, this.ReadOnly);

            MovableStatic.ShowTouchKeyboard(this);
        }
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Form must be assigned before the control can lose focus, because _form is
            // dereferenced here without a check.
            _form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            _form.AfterLeaveControl(this);
        }

        #endregion OnEnter and OnLeave

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Alt combinations never mark the control as modified. Shift alone does not mark it
            // (Shift is down and the key is ShiftKey), but Shift+A does (the key is A), and a
            // plain "5" does because Shift is up.
            if (!e.Alt)
            {
                if ((e.Shift == false) || (e.KeyCode != Keys.ShiftKey))
                    this.modifForValidator = true;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // With no descriptor, or on a SigForm whose filter button is visible, keys follow the
            // normal path and Return does not jump to the next enter stop.
            if (this.EnterStopDescriptor == null)
                return base.ProcessCmdKey(ref msg, keyData);

            if (this.Form is SigForm)
                if (((SigForm)this.Form).FilterButton.Visible) 
                    return base.ProcessCmdKey(ref msg, keyData);

            // Only key-down messages are handled. keyData includes modifiers, so Shift+Return is
            // not equal to Keys.Return and falls through.
            if (msg.Msg == 0x0100) // WM_KEYDOWN
            {
                if (keyData == Keys.Return)
                {
                    // Return is consumed only when the descriptor actually moved focus; otherwise
                    // the base class handles it.
                    if (this.EnterStopDescriptor.FocusNextEnterStop())
                        return true;
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region AfterRead

        public delegate void AfterReadHandler(object sender, System.EventArgs e);
        /// <summary>
        /// Backing delegate for the explicit add and remove accessors below.
        /// </summary>
        AfterReadHandler AfterRead_C;

        [Category("Mercator"), Browsable(true), Description("After reading current record value")]
        public event AfterReadHandler AfterRead
        {
            add { AfterRead_C += value; }
            remove { AfterRead_C -= value; }
        }
        public virtual void OnAfterRead(System.EventArgs e)
        {
            // The flag is cleared before the handlers run, so a freshly read record starts as
            // unmodified even if a handler changes Value in code.
            modifForValidator = false;

            if (AfterRead_C != null)
                AfterRead_C(this, e);
        }

        #endregion AfterRead

        #region BeforeWrite

        public delegate void BeforeWriteHandler(object sender, System.EventArgs e);
        BeforeWriteHandler BeforeWrite_C;

        [Category("Mercator"), Browsable(true), Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite
        {
            add {this.BeforeWrite_C += value; }
            remove { this.BeforeWrite_C -= value; }
        }
        public virtual void OnBeforeWrite(System.EventArgs e)
        {

            // With no subscribers this does nothing.
            if (BeforeWrite_C != null)
                BeforeWrite_C(this, e);
        }

        #endregion BeforeWrite

        #region AfterWrite

        public delegate void AfterWriteHandler(object sender, System.EventArgs e);
        AfterWriteHandler AfterWrite_C;

        [Browsable(true), Category("Mercator"), Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite
        {
            add { this.AfterWrite_C += value; }
            remove { this.AfterWrite_C -= value; }
        }
        public virtual void OnAfterWrite(System.EventArgs e)
        {
            if (this.AfterWrite_C != null)
                AfterWrite_C(this, e);
        }

        #endregion AfterWrite

        #region IReleasableMovableControl membres

        public void Release()
        {
            // Removing every binding lets MakeDataBindings be called again without a duplicate
            // Value binding.
            this.DataBindings.Clear();
        }

        #endregion


        #region IMovableControl membres

        /// <summary>
        /// These explicit implementations forward to the base Control members, so code that holds
        /// an IMovableControl reads and sets the same Name, Enabled and Parent.
        /// </summary>
        string IMovableControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        bool IMovableControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        System.Windows.Forms.Control IMovableControl.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
        }

        /// <summary>
        /// Returns the base result, which is false when the control cannot take focus.
        /// </summary>
        bool IMovableControl.Focus()
        {
            return base.Focus();
        }
        #endregion
    }
}
