/*
 * Adapts the rating-star base control to the movable-control framework, where the hosting form
 * sets and reads its configuration through the interface properties. These properties hold
 * per-control settings: the column name used for binding, the validator, the original read-only,
 * level and department values, the owning form, and the lists of expressions and inline browsers.
 * MakeDataBindings binds the star Value to the DataTable column named by Source, and Release
 * removes that binding again. Focus changes drive the form's validation highlight and after-leave
 * handling. While an enter-stop descriptor is set, Enter moves focus to the next stop instead of
 * reaching the base control.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Windows.Forms;
using System.Drawing;
using RennoRio.Validators;
using System.Xml.Serialization;
using System.ComponentModel;
using DevComponents.AdvTree;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using RennoRio.MovableControls.Interfaces;
using RennoRio.Forms.Sig;
using RennoRio.MovableControls.Tools;
using DevComponents.DotNetBar;
using RennoRio._BaseClasses;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// ToolboxItem(false) keeps the class out of the toolbox, and the empty DesignerCategory stops
    /// Visual Studio from opening it in a designer view.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false), DesignerCategory("")]
    public class MovableRatingStars : MercatorRatingStars,
        Interfaces.IMovableControlWithSource,
        Interfaces.IMovableControlReadOnlyReadOnlyOri,
        Interfaces.IExecScript,
        Interfaces.IReleasableMovableControl,
        Interfaces.IMovableControlWithEnterStop
    {
        /// <summary>
        /// The column name that MakeDataBindings passes to the binding. It starts empty rather than
        /// null.
        /// </summary>
        string _source = "";
        bool _execScript = false;
        ControlValidator _validator;
        int _xtype;
        /// <summary>
        /// These three original values are only stored and returned through their properties.
        /// Nothing in this class reads them.
        /// </summary>
        bool _readOnlyOri = false;
        int niveau2Ori;
        string dept2Ori = "";
        IFormForMovableControls _form;
        bool _userMode;
        /// <summary>
        /// Marked internal, so code in the same assembly can set it directly or through the
        /// AfterDone property, with the same effect.
        /// </summary>
        internal bool afterDone = false;
        List<MovableExpression> _expressionsToRefresh;
        List<MovableInlineBrowser> _boundInlineBrowsers;
        bool _enterStop = false;
        /// <summary>
        /// While this is null, ProcessCmdKey passes every key, Enter included, straight to the base
        /// handling.
        /// </summary>
        EnterStopDescriptor _enterStopDescriptor = null;

        /// <summary>
        /// Sets a fixed starting size, empty text and a square-cornered background with no style
        /// class.
        /// </summary>
        public MovableRatingStars()
        {
            this.Size = new System.Drawing.Size(73, 22);
            this.Text = "";
            this.BackgroundStyle.Class = "";
            this.BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;
        }

        

        public string Source
        {
            get
            {
                return _source;
            }
            set
            {
                _source = value;
            }
        }

        //
        //Interface IExecScript
        //
        public bool ExecScript
        {
            get
            {
                return _execScript;
            }
            set
            {
                _execScript = value;
            }
        }

        public ControlValidator Validator
        {
            get
            {
                return _validator;
            }
            set
            {
                _validator = value;
            }
        }

        public int Xtype
        {
            get
            {
                return _xtype;
            }
            set
            {
                _xtype = value;
            }
        }

        public bool ReadOnlyOri
        {
            get
            {
                return _readOnlyOri;
            }
            set
            {
                _readOnlyOri = value;
            }
        }

        public int Niveau2Ori
        {
            get
            {
                return niveau2Ori;
            }
            set
            {
                niveau2Ori = value;
            }
        }

        public string Dept2Ori
        {
            get
            {
                return dept2Ori;
            }
            set
            {
                dept2Ori = value;
            }
        }

        public IFormForMovableControls Form
        {
            get
            {
                return _form;
            }
            set
            {
                _form = value;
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

        public List<MovableExpression> ExpressionsToRefresh
        {
            get
            {
                return _expressionsToRefresh;
            }
            set
            {
                _expressionsToRefresh = value;
            }
        }

        public List<MovableInlineBrowser> BoundInlineBrowsers
        {
            get
            {
                return _boundInlineBrowsers;
            }
            set
            {
                _boundInlineBrowsers = value;
            }
        }

        public bool EnterStop
        {
            get
            {
                return _enterStop;
            }
            set
            {
                _enterStop = value;
    
            }
        }

        public EnterStopDescriptor EnterStopDescriptor
        {
            get
            {
                return _enterStopDescriptor;
            }
            set
            {
                _enterStopDescriptor = value;
            }
        }

        /// <summary>
        /// Binds the Value property to the column of dataSource named by Source, with formatting
        /// disabled and the caller's update mode. Source must be set before this call. Release
        /// clears the binding so the control can be bound again.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, System.Windows.Forms.DataSourceUpdateMode updateMode)
        {
            Binding bindingN = this.DataBindings.Add("Value", dataSource, this.Source, false, updateMode);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // The ReadOnly flag is passed along so the highlight can depend on whether the user
            // may edit the value.
            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Clears the highlight that was applied on entry, then hands control to the form's
            // after-leave step. Form must be assigned before the control can lose focus.
            this._form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            this._form.AfterLeaveControl(this);
        }

        /// <summary>
        /// Enter is intercepted only when an enter-stop descriptor exists and the form is not a
        /// SigForm with a visible filter button. In every other case the key goes to the base
        /// processing.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {

            //fait passer l'enter à l'exterieur du RatingStar
            if (this.EnterStopDescriptor != null)
            {
                // When the filter button of a SigForm is visible, the empty branch leaves Enter
                // alone, so it reaches the base handling.
                if (this.Form != null && this.Form is SigForm && ((SigForm)this.Form).FilterButton.Visible)
                {
                }
                else
                    if (msg.Msg == 0x100 && keyData == Keys.Return)
                    {
                        // Returning true marks the key as handled. If FocusNextEnterStop returns
                        // false, Enter falls through to the base handling.
                        if (this.EnterStopDescriptor.FocusNextEnterStop())
                            return true;
                    }

            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        public delegate void AfterReadHandler(object sender, EventArgs e);
        [Category("Mercator"), Browsable(true)]
        [Description("After reading current record value")]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// Nothing in this class raises AfterRead. Outside code calls this method after loading the
        /// record value, and it does nothing when no handler is attached.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
                AfterRead(this, e);
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        [Category("Mercator"), Browsable(true)]
        [Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        /// <summary>
        /// Outside code calls this before the value is written to the record. Like the other
        /// raisers, it is a no-op when no handler is attached.
        /// </summary>
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);
        [Category("Mercator"), Browsable(true)]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        /// <summary>
        /// Outside code calls this after the value is written to the record.
        /// </summary>
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        /// <summary>
        /// Clears every data binding on the control, including the one added by MakeDataBindings.
        /// All other state is left unchanged.
        /// </summary>
        public void Release()
        {            
            this.DataBindings.Clear();
        }

        #region IMovableControl Members

        /// <summary>
        /// The explicit IMovableControl members forward to the Control's own members, so callers
        /// using the interface see the same name, enabled state, parent and focus.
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


        bool IMovableControl.Focus()
        {
            return this.Focus();
        }
        #endregion
    }
}
