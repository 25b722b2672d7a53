/*
 * Masked text box that binds one data-table column, named by Source, to its Value, picks an input
 * mask from that source name or from an explicit mask, and reports to its host form when focus
 * arrives or leaves. Source and InputMask both write Mask, and certain source names force a fixed
 * mask. OnKeyDown marks the text as edited for validation and OnAfterRead clears that mark, so the
 * flag covers only the time since the last record read. An EnterStopDescriptor can take over the
 * Enter key to jump to the next stop, and Release removes the bindings made by MakeDataBindings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using DevComponents.DotNetBar.Controls;
using DevComponents.DotNetBar.Validator;
using RennoRio._BaseClasses;
using RennoRio.MovableControls.Interfaces;
using RennoRio.MovableControls.Tools;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Hidden from the toolbox and the designer, so instances are created and configured in code.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class MovableMaskedTextBox : MaskedTextBoxAdv, IMovableControlWithSource, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IExecScript, IReleasableMovableControl, IMovableControlWithEnterStop
    {
        /// <summary>
        /// Must never be set to null, because the Source setter reads its Length right away.
        /// </summary>
        private string _source = "";
        private bool _execScript;
        private ControlValidator _validator;
        private int _xtype;
        private bool _readOnlyOri;
        private int niveau2Ori;
        private string dept2Ori = "";
        private string _inputMask = "";
        private IFormForMovableControls _form;
        private bool _userMode;
        internal bool afterDone;
        private List<MovableExpression> _expressionsToRefresh;
        private List<MovableInlineBrowser> _boundInlineBrowsers;
        private bool _enterStop;
        private EnterStopDescriptor _enterStopDescriptor;

        /// <summary>
        /// Set by typing (see OnKeyDown) and cleared in OnAfterRead, so true means a key was
        /// pressed since the last record read.
        /// </summary>
        internal bool modifForValidator;
        /// <summary>
        /// Overwritten on each entry with the text as it was when focus arrived.
        /// </summary>
        internal string TextWhenEnter;

        /// <summary>
        /// Text and clipboard copies keep mask literals such as the slashes of a date mask, and
        /// prompt characters are hidden once focus leaves.
        /// </summary>
        public MovableMaskedTextBox()
        {
            BackgroundStyle.Class = "dateTimeInputBackground";
            BackgroundStyle.CornerType = DevComponents.DotNetBar.eCornerType.Square;

            CutCopyMaskFormat = MaskFormat.IncludeLiterals;
            InsertKeyMode = InsertKeyMode.Default;
            TextMaskFormat = MaskFormat.IncludeLiterals;
            HidePromptOnLeave = true;

        }

        public string Source
        {
            get { return _source; }
            set
            {
                _source = value;

                // Five-character names ending in _Divers.sDate, and qMemN01, get a date mask in
                // which 9 accepts a digit or a space; any other source keeps its current Mask.
                if ((_source.Length == 5 && _source.EndsWith(_Divers.sDate)) || _source == Qarc.qMemN01)
                {
                    Mask = "99/99/9999";
                }
                else if (_source == Qarc.qMemD01)
                {
                    Mask = "99:99";
                }

                else if (_source == Qarc.qMemH01 || _source == Qarc.qMemH02)
                {
                    Mask = "99999";
                }
            }
        }

        public bool ExecScript { get { return _execScript; } set { _execScript = value; } }
        public ControlValidator Validator { get { return _validator; } set { _validator = value; } }
        public int Xtype { get { return _xtype; } set { _xtype = value; } }
        public bool ReadOnlyOri { get { return _readOnlyOri; } set { _readOnlyOri = value; } }
        public int Niveau2Ori { get { return niveau2Ori; } set { niveau2Ori = value; } }
        public string Dept2Ori { get { return dept2Ori; } set { dept2Ori = value; } }
        public IFormForMovableControls Form { get { return _form; } set { _form = value; } }
        public bool UserMode { get { return _userMode; } set { _userMode = value; } }
        public bool AfterDone { get { return afterDone; } set { afterDone = value; } }
        public List<MovableExpression> ExpressionsToRefresh { get { return _expressionsToRefresh; } set { _expressionsToRefresh = value; } }

        public string InputMask
        {
            get { return _inputMask; }

            set
            {
                // A non-empty result of StrExtract with the < and > delimiters is stored and
                // applied at once; otherwise the raw value is stored and applied below.
                if (MercatorApi.Api.StrExtract(value, "<", ">") != "")
                {
                    _inputMask = MercatorApi.Api.StrExtract(value, "<", ">");
                    Mask = _inputMask;
                }
                else
                {
                    _inputMask = value;
                }

                // The time and qMemH sources get the same fixed masks as in the Source setter;
                // date sources keep whatever Mask they already hold, including one applied just
                // above.
                if (_source == Qarc.qMemD01)
                {
                    Mask = "99:99";
                }
                else if (_source == Qarc.qMemH01 || _source == Qarc.qMemH02)
                {
                    Mask = "99999";
                }
                else if (!(_source.Length == 5 && _source.EndsWith(_Divers.sDate)))
                {
                    if (!(_source == Qarc.qMemN01))
                    {
                        // Example: InputMask "AAAAA", or the source BCE_REC.UserPwd, gives a mask
                        // where > shows letters in uppercase and each L requires a letter; any
                        // other value becomes the mask as stored.
                        if (_inputMask == "AAAAA" || _source == "BCE_REC.UserPwd")
                        {
                            Mask = ">LLLLLLLLLLLLLLLLLLLLLLLLLLLLLL";
                        }
                        else
                        {
                            Mask = _inputMask;
                        }
                    }
                }
            }
        }

        public List<MovableInlineBrowser> BoundInlineBrowsers { get { return _boundInlineBrowsers; } set { _boundInlineBrowsers = value; } }
        public bool EnterStop { get { return _enterStop; } set { _enterStop = value; } }
        public EnterStopDescriptor EnterStopDescriptor { get { return _enterStopDescriptor; } set { _enterStopDescriptor = value; } }

        /// <summary>
        /// Fixed at true, with no setter.
        /// </summary>
        public bool DoNotUpdateAmbientProperties { get { return true; } }

        /// <summary>
        /// Binds Value to the column named by Source with formatting off; Source must be set first,
        /// and Release is needed before binding again, since WinForms throws when Value is bound
        /// twice.
        /// </summary>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            DataBindings.Add("Value", dataSource, Source, false, updateMode);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);

            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
            MovableStatic.ShowTouchKeyboard(this);
            // Captured after the base handling and the highlight, so it holds the text as
            // displayed on entry.
            TextWhenEnter = Text;
        }

        /// <summary>
        /// Form must be assigned before the control loses focus, because both calls below
        /// dereference it.
        /// </summary>
        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);

            _form.Highlighter.SetHighlightColor(this, eHighlightColor.None);
            _form.AfterLeaveControl(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);

            // Any key except an Alt combination or Shift alone sets the flag, so arrows and Tab
            // count as edits too: the flag means a key was pressed, not that the text changed.
            if ((!e.Alt) && !(e.Shift && e.KeyCode == Keys.ShiftKey))
            {
                modifForValidator = true;
            }
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // Enter (the key-down message 256 with Keys.Return) moves to the next enter stop
            // unless the host is a SigForm with a visible FilterButton; true swallows the key, and
            // when FocusNextEnterStop returns false the key goes on to the base handling.
            if (EnterStopDescriptor != null)
            {
                if (Form == null || !(Form is RennoRio.Forms.Sig.SigForm) || !((RennoRio.Forms.Sig.SigForm)Form).FilterButton.Visible)
                {
                    if (msg.Msg == 256 && keyData == Keys.Return)
                    {
                        if (EnterStopDescriptor.FocusNextEnterStop())
                        {
                            return true;
                        }
                    }
                }
            }

            return base.ProcessCmdKey(ref msg, keyData);
        }

        #region ®Events

        [Description("After reading current record value"), Category("Mercator"), Browsable(true)]
        public event AfterReadHandler AfterRead;
        public delegate void AfterReadHandler(object sender, EventArgs e);

        /// <summary>
        /// Clears the edit flag before raising AfterRead, so the freshly read value counts as
        /// unmodified for the handlers.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            modifForValidator = false;
            if (AfterRead != null) { AfterRead(this, e); }
        }

        [Description("Before writing current record value"), Category("Mercator"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;
        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) { BeforeWrite(this, e); }
        }

        [Description("After writing current record value"), Category("Mercator"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null) { AfterWrite(this, e); }
        }

        #endregion

        /// <summary>
        /// Clears every binding on the control, including any not made by MakeDataBindings.
        /// </summary>
        public void Release()
        {
            DataBindings.Clear();
        }

        /// <summary>
        /// These explicit interface members forward to the control's own members, so
        /// IMovableControl callers read and change the real control.
        /// </summary>
        string IMovableControl.Name
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return Enabled;
            }
            set
            {
                Enabled = value;
            }
        }

        System.Windows.Forms.Control IMovableControl.Parent
        {
            get
            {
                return Parent;
            }
            set
            {
                Parent = value;
            }
        }

        bool IMovableControl.Focus()
        {
            return Focus();
        }

        bool IMovableControlReadOnlyReadOnlyOri.ReadOnly
        {
            get
            {
                return ReadOnly;
            }
            set
            {
                ReadOnly = value;
            }
        }
    }
}
