/*
 * A picture box on a movable-control form binds one column of a DataTable, named by Source, either
 * to its displayed Image or, for two Xtype values, to its Tag. It forwards Name, Enabled, Parent
 * and Focus through explicit IMovableControl members and holds settings for the surrounding form:
 * original read-only flag, level and department values, owning form, user mode, expressions and
 * inline browsers. AfterRead, BeforeWrite and AfterWrite fire only when their On methods are
 * called. Entering the control applies validation highlighting through the owning form and leaving
 * it clears the highlight, so Form must be set before the control gains or loses focus. Release
 * removes every binding that MakeDataBindings added.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using RennoRio;
using RennoRio.Validators;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Hidden from the designer toolbox; instances are configured through the properties below.
    /// </summary>
    [ToolboxItem(false)]
    [System.ComponentModel.DesignerCategory("")]
    public class MovablePictureBox : RennoRio._BaseClasses.MercatorPictureBox, IMovableControlWithSource, IMovableControl, IDisposable, IMovableControlReadOnlyReadOnlyOri, IReleasableMovableControl
    {
        // Nécessaire pour implémenter l'interface IMovableControl

        #region IMovableControl
        string IMovableControl.Name
        {
            // Each explicit IMovableControl member forwards to the inherited Control member of the
            // same name, so a change made through the interface changes the control itself.
            get { return Name; }
            set { Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        Control IMovableControl.Parent
        {
            get { return Parent; }
            set { Parent = value; }
        }

        bool IMovableControl.Focus()
        {
            return Focus();
        }

        #endregion

        // Contrôle validateur
        private ControlValidator _validator;

        /// <summary>
        /// Internal backing field for AfterDone, also reachable directly by other code in the
        /// assembly.
        /// </summary>
        internal bool afterDone;
        /// <summary>
        /// Used as the data member in MakeDataBindings, so it must name a column of the bound table
        /// before binding; it starts empty.
        /// </summary>
        private string _source = "";
        int _xtype;
        bool _readOnlyOri;
        string dept2Ori = "";
        int niveau2Ori;
        private IFormForMovableControls _form;
        private bool _userMode;
        /// <summary>
        /// Neither list is created here; both stay null until a caller assigns them.
        /// </summary>
        List<MovableExpression> _expressionsToRefresh;
        private List<MovableInlineBrowser> _boundInlineBrowsers;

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

        /// <summary>
        /// Constructeur
        /// </summary>
        public MovablePictureBox()
        {
        }

        /// <summary>
        /// Création du DataBinder
        /// </summary>
        /// <param name="dataSource"></param>
        /// <param name="updateMode"></param>
        public void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode)
        {
            // Xtype 34 and 165 bind the column to Tag, so the picture shown is not driven by the
            // data; every other value, including the default 0, binds Image. For example, Xtype 34
            // with Source "Photo" binds Tag to the Photo column. Each call adds one more Binding,
            // and binding a property that is already bound throws ArgumentException, so call
            // Release before binding again.
            if (Xtype != 34 && Xtype != 165)
            {
                // The returned Binding is not kept; it stays reachable through DataBindings, which
                // Release clears.
                Binding myBinding = DataBindings.Add("Image", dataSource, Source, false, updateMode);
            }
            else
            {
                Binding myBinding = DataBindings.Add("Tag", dataSource, Source, false, updateMode);
            }
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Runs after the base handler so focus is already inside; the current ReadOnly state
            // is passed so the helper can treat a read-only control differently.
            _Divers.ApplyValidationHighlight(this, _form, ReadOnly);
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Resets the highlight to None whatever the validation result, which requires Form to
            // be non-null here.
            _form.Highlighter.SetHighlightColor(this, DevComponents.DotNetBar.Validator.eHighlightColor.None);
        }

        #region Evènements (Interface IMovableControlWithSource)

        public delegate void AfterReadHandler(object sender, EventArgs e);
        /// <summary>
        /// Holds the AfterRead handler chain; null while nobody is subscribed.
        /// </summary>
        AfterReadHandler cd;

        [Category("Torlevik")]
        [Description("After reading current record value")]
        [Browsable(true)]
        public event AfterReadHandler AfterRead
        {
            add
            {
                // Lock-free add: snapshot the chain, build the combined chain, and swap it in only
                // if the field still holds the snapshot.
                AfterReadHandler afterReadHandler = cd;
                do
                {
                    AfterReadHandler afterReadHandler2 = afterReadHandler;
                    // CompareExchange returns the field's value before the call; if another thread
                    // changed the chain in between, that newer value becomes the next snapshot and
                    // the loop retries, so no subscription is lost.
                    afterReadHandler = System.Threading.Interlocked.CompareExchange<AfterReadHandler>(ref cd, (AfterReadHandler)Delegate.Combine(afterReadHandler2, value), afterReadHandler);
                    // Equality with the snapshot means the swap took effect.
                    if (object.ReferenceEquals(afterReadHandler, afterReadHandler2))
                    {
                        break;
                    }
                }
                while (true);
            }
            remove
            {
                // Same loop as add; Delegate.Remove on a handler that is not subscribed returns
                // the chain unchanged, so removal is harmless.
                AfterReadHandler afterReadHandler = cd;
                do
                {
                    AfterReadHandler e = afterReadHandler;
                    afterReadHandler = System.Threading.Interlocked.CompareExchange<AfterReadHandler>(ref cd, (AfterReadHandler)Delegate.Remove(e, value), afterReadHandler);
                    if (object.ReferenceEquals(afterReadHandler, e))
                    {
                        break;
                    }
                }
                while (true);
            }
        }

        public virtual void OnAfterRead(EventArgs e)
        {
            // With no subscribers nothing happens; otherwise each handler runs in order of
            // subscription, with this control as sender.
            if (cd != null)
            {
                cd(this, e);
            }
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        /// <summary>
        /// Holds the BeforeWrite chain; its add and remove use the same compare-and-swap loop as
        /// AfterRead.
        /// </summary>
        BeforeWriteHandler ce;

        [Browsable(true)]
        [Description("Before writing current record value")]
        [Category("Torlevik")]
        public event BeforeWriteHandler BeforeWrite
        {
            add
            {
                BeforeWriteHandler beforeWriteHandler = ce;
                do
                {
                    BeforeWriteHandler beforeWriteHandler2 = beforeWriteHandler;
                    beforeWriteHandler = System.Threading.Interlocked.CompareExchange<BeforeWriteHandler>(ref ce, (BeforeWriteHandler)Delegate.Combine(beforeWriteHandler2, value), beforeWriteHandler);
                    if (object.ReferenceEquals(beforeWriteHandler, beforeWriteHandler2))
                    {
                        break;
                    }
                }
                while (true);
            }
            remove
            {
                BeforeWriteHandler beforeWriteHandler = ce;
                do
                {
                    BeforeWriteHandler e = beforeWriteHandler;
                    beforeWriteHandler = System.Threading.Interlocked.CompareExchange<BeforeWriteHandler>(ref ce, (BeforeWriteHandler)Delegate.Remove(e, value), beforeWriteHandler);
                    if (object.ReferenceEquals(beforeWriteHandler, e))
                    {
                        break;
                    }
                }
                while (true);
            }
        }

        public virtual void OnBeforeWrite(EventArgs e)
        {
            // Raises BeforeWrite only when at least one handler is subscribed.
            if (ce != null)
            {
                ce(this, e);
            }
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);
        /// <summary>
        /// Holds the AfterWrite chain, managed by the same retrying swap as the other two events.
        /// </summary>
        AfterWriteHandler cf;

        [Browsable(true)]
        [Category("Torlevik")]
        [Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite
        {
            add
            {
                AfterWriteHandler afterWriteHandler = cf;
                do
                {
                    AfterWriteHandler afterWriteHandler2 = afterWriteHandler;
                    afterWriteHandler = System.Threading.Interlocked.CompareExchange<AfterWriteHandler>(ref cf, (AfterWriteHandler)Delegate.Combine(afterWriteHandler2, value), afterWriteHandler);
                    if (object.ReferenceEquals(afterWriteHandler, afterWriteHandler2))
                    {
                        break;
                    }
                }
                while (true);
            }
            remove
            {
                AfterWriteHandler afterWriteHandler = cf;
                do
                {
                    AfterWriteHandler e = afterWriteHandler;
                    afterWriteHandler = System.Threading.Interlocked.CompareExchange<AfterWriteHandler>(ref cf, (AfterWriteHandler)Delegate.Remove(e, value), afterWriteHandler);
                    if (object.ReferenceEquals(afterWriteHandler, e))
                    {
                        break;
                    }
                }
                while (true);
            }
        }

        public virtual void OnAfterWrite(EventArgs e)
        {
            // Raises AfterWrite with this control as sender; a null chain means no call.
            if (cf != null)
            {
                cf(this, e);
            }
        }

        #endregion

        public void Release()
        {
            // Clears every binding on the control, Image or Tag, so it no longer reads from or
            // writes to the table; MakeDataBindings may then be called again without a
            // duplicate-binding error.
            DataBindings.Clear();
        }
    }
}
