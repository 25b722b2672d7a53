/*
 * Detachable container that is both a movable control and a container for movable controls. The
 * interface members for name, enabled state, parent, focus, child controls, size and point
 * conversion are implemented explicitly and forward to the control's own members, so both views
 * always agree. It also stores the hosting form, user mode, expressions to refresh, tab-index
 * counters and flags. It raises AfterRead, BeforeWrite and AfterWrite when the matching On methods
 * are called.
 */
using RennoRio.MovableControls.Interfaces;
using RennoRio._BaseClasses;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace RennoRio.MovableControls
{
    [DesignerCategory(""), ToolboxItem(false)]
    public class MovableDetachable : DetachableContainer, IMovableControl, IContainerForMovableControls, ISubContainerForMovableControls
    {
        public MovableDetachable()
        {
            // The container itself is skipped by Tab navigation, while its child controls can
            // still take focus.
            TabStop = false;
        }

        private IFormForMovableControls _form;

        /// <summary>
        /// Reference to the hosting movable-controls form; it is null until assigned from outside.
        /// </summary>
        public new IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }

        private bool _userMode;

        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        /// <summary>
        /// The internal field and the public AfterDone property share this storage, so writes
        /// through either one are seen by both; delIfOnlyLabels works the same way.
        /// </summary>
        internal bool afterDone = false;
        /// <summary>
        /// Null until assigned through ExpressionsToRefresh; this class never creates the list.
        /// </summary>
        List<MovableExpression> _expressionsToRefresh;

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

        int _maxTabIndex;

        public int MaxTabIndex
        {
            get { return _maxTabIndex; }
            set { _maxTabIndex = value; }
        }

        int _lastShowTabIndex;

        public int LastShowTabIndex
        {
            get { return _lastShowTabIndex; }
            set { _lastShowTabIndex = value; }
        }

        internal bool delIfOnlyLabels = false;

        public bool DelIfOnlyLabels
        {
            get { return delIfOnlyLabels; }
            set { delIfOnlyLabels = value; }
        }

        public delegate void AfterReadHandler(object sender, EventArgs e);
        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        public delegate void AfterWriteHandler(object sender, EventArgs e);

        [Description("After reading current record value"), Category("Mercator"), Browsable(true)]
        public event AfterReadHandler AfterRead;

        /// <summary>
        /// Raises AfterRead with this container as sender; with no subscribers the call does
        /// nothing, and a subclass can override it to add work around the raise.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
                AfterRead(this, e);
        }

        [Description("Before writing current record value"), Category("Mercator"), Browsable(true)]
        public event BeforeWriteHandler BeforeWrite;

        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        [Description("After writing current record value"), Category("Mercator"), Browsable(true)]
        public event AfterWriteHandler AfterWrite;

        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }

        /// <summary>
        /// Explicit implementations are reachable only through an interface reference, and each
        /// forwards to the inherited Control member of the same name.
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

        Control IMovableControl.Parent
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

        /// <summary>
        /// Returns Control.Focus's result, which is true only if focus was actually taken.
        /// </summary>
        bool IMovableControl.Focus()
        {
            return Focus();
        }

        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return Controls; }
        }

        System.Drawing.Size IContainerForMovableControls.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        string IContainerForMovableControls.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        Point IContainerForMovableControls.PointToClient(Point b)
        {
            return PointToClient(b);
        }
    }
}
