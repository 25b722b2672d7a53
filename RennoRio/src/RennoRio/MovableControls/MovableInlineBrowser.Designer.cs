namespace RennoRio.MovableControls
{
    using System;
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.ComponentModel;
    using System.Data;

    using MercatorHtml;
    using RennoRio;
    using RennoRio.MovableControls.Interfaces;
    using RennoRio.MovableControls.Tools;
    using RennoRio.Validators;



    [DesignerCategory(""), ToolboxItem(false)]
    public class MovableInlineBrowser : InlineBrowser, IMovableControlWithSource, IMovableControl, IMovableControlReadOnlyReadOnlyOri, IReleasableMovableControl
    {
        #region Membres

        private string _source = "";

        private ControlValidator _validator;

        private Int32 _xtype;
        private bool _readOnlyOri;
        private Int32 _niveau2Ori;
        private string _dept2Ori = "";
        private IFormForMovableControls _form;

        private bool _userMode;

        internal bool _afterDone;

        private List<MovableExpression> _expressionsToRefresh;
        private List<MovableInlineBrowser> _boundInlineBrowsers;

        public delegate void AfterReadHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("After reading current record value")]
		[Browsable(true)]
		public event AfterReadHandler AfterRead;

		public delegate void BeforeWriteHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("Before writing current record value")]
		[Browsable(true)]
		public event BeforeWriteHandler BeforeWrite;

		public delegate void AfterWriteHandler(object sender, EventArgs e);
		[Category("Mercator")]
		[Description("After writing current record value")]
		[Browsable(true)]
		public event AfterWriteHandler AfterWrite;

        #endregion

        #region Propriétés

        public string Source
        {
            get { return _source; }
            set { _source = value; }
        }

        public ControlValidator Validator
        {
            get { return _validator; }
            set { _validator = value; }
        }

        public Int32 Xtype
        {
            get { return _xtype; }
            set { _xtype = value; }
        }
        
        public bool ReadOnlyOri
        {
            get { return _readOnlyOri; }
            set { _readOnlyOri = value; }
        }

        public Int32 Niveau2Ori
        {
            get { return _niveau2Ori; }
            set { _niveau2Ori = value; }
        }

        public string Dept2Ori
        {
            get { return _dept2Ori; }
            set { _dept2Ori = value; }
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

        public bool AfterDone
        {
            get { return _afterDone; }
            set { _afterDone = value; }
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

        #endregion

        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            Binding b = DataBindings.Add("Url", dataSource, Source, false,
                DataSourceUpdateMode.Never);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            _Divers.ApplyValidationHighlight(this, this._form, this.ReadOnly);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            _form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);
        }

        public virtual void OnAfterRead(EventArgs e)
        {
            if (string.IsNullOrEmpty(_source)) Url = "about:blank"; 
            if (AfterRead != null) AfterRead(this, e);
        }

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null) BeforeWrite(this, e);
        }

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null) AfterWrite(this, e);
        }

        #region IReleasableMovableControl Membres

        public void Release()
        {
            if (_source != "")
            {
                List<Control> boundControls = Form.FindMovableControlsBySource(_source);
                foreach (Control c in boundControls)
                {
                    c.Validated -= MovableStatic.ValidatedForInlineBrowsers;
                }
            }
            this.Release2();
        }

        #endregion


        #region IMovableControl Membres

        string IMovableControl.Name
        {
            get
            {
                return base.Name;
            }
            set
            {
                base.Name = value;
            }
        }

        bool IMovableControl.Enabled
        {
            get
            {
                return base.Enabled;
            }
            set
            {
                base.Enabled = value;
            }
        }

        Control IMovableControl.Parent
        {
            get
            {
                return base.Parent;
            }
            set
            {
                base.Parent = value;
            }
        }

        bool IMovableControl.Focus()
        {
            return base.Focus();
        }

        #endregion

        #region IMovableControlReadOnlyReadOnlyOri Membres

        bool IMovableControlReadOnlyReadOnlyOri.ReadOnly
        {
            get
            {
                return base.ReadOnly;
            }
            set
            {
                base.ReadOnly = value;
            }
        }

        #endregion

    }
}
