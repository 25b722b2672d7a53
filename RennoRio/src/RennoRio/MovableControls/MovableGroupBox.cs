/*
 * A GroupBox that can serve both as a movable control and as a container for other movable
 * controls. It keeps its form link, user mode, flags, expressions to refresh and tab index
 * counters in plain backing fields. The interface members are implemented explicitly and forward
 * to the inherited Control members, so a caller holding an interface reaches the same Name,
 * Enabled, Parent, Size and Controls as the box itself. Three events let handlers react around
 * reading and writing the current record, and each one is raised only through its On method.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using System.Drawing;
using RennoRio.MovableControls.Tools;
using System.ComponentModel;

namespace RennoRio.MovableControls
{
    /// <summary>
    /// Kept out of the toolbox.
    /// </summary>
    [ToolboxItem(false)]
    [DesignerCategory("")]
    public class MovableGroupBox : GroupBox, IMovableControl, IContainerForMovableControls, ISubContainerForMovableControls
    {
        IFormForMovableControls _form;

        bool _userMode = false;

        /// <summary>
        /// Internal, so same-assembly code can set it directly without going through the AfterDone
        /// property.
        /// </summary>
        internal bool afterDone = false;

        /// <summary>
        /// Starts null; nothing in this class creates the list.
        /// </summary>
        List<MovableExpression> _expressionsToRefresh;

        /// <summary>
        /// Highest tab index seen among the children. GridPropExposer.TabIndex raises it whenever a
        /// child grid's index exceeds it.
        /// </summary>
        int _maxTabIndex = 0;

        int _lastShowTabIndex = 0;

        internal bool delIfOnlyLabels = false;

        #region Movable Behaviors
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

        public int MaxTabIndex
        {
            get
            {
                return _maxTabIndex;
            }
            set
            {
                _maxTabIndex = value;
            }
        }

        public int LastShowTabIndex
        {
            get
            {
                return _lastShowTabIndex;
            }
            set
            {
                _lastShowTabIndex = value;
            }
        }

        /// <summary>
        /// Read-only and always true.
        /// </summary>
        public bool DoNotUpdateAmbientProperties
        {
            get
            {
                return true;
            }
        }

        public bool DelIfOnlyLabels
        {
            get
            {
                return delIfOnlyLabels;
            }
            set
            {
                delIfOnlyLabels = value;
            }
        }

        #endregion

        #region Events propages to the form
        public delegate void AfterReadHandler(object sender, EventArgs e);
        [Description("After reading current record value"), Browsable(true), Category("Mercator")]
        public event AfterReadHandler AfterRead;
        /// <summary>
        /// Does nothing when no handler is attached; otherwise it calls the handlers with this box
        /// as the sender.
        /// </summary>
        public virtual void OnAfterRead(EventArgs e)
        {
            if (AfterRead != null)
                AfterRead(this, e);
        }

        public delegate void BeforeWriteHandler(object sender, EventArgs e);
        [Browsable(true), Category("Mercator"), Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;
        public virtual void OnBeforeWrite(EventArgs e)
        {
            if (BeforeWrite != null)
                BeforeWrite(this, e);
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);
        [Browsable(true), Category("Mercator"), Description("After writing current record value")]
        public event AfterWriteHandler AfterWrite;
        public virtual void OnAfterWrite(EventArgs e)
        {
            if (AfterWrite != null)
                AfterWrite(this, e);
        }
        #endregion

        #region IMovableControl Members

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

        /// <summary>
        /// Maps the interface member onto the inherited Control.Enabled.
        /// </summary>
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
        /// <summary>
        /// Returns the result of Control.Focus, which is false when the box could not take focus.
        /// </summary>
        bool IMovableControl.Focus()
        {
            return base.Focus();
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

        #endregion

        #region IContainerForMovableControls Members

        /// <summary>
        /// Hands out the box's own child collection, so controls added through the interface become
        /// children of this GroupBox.
        /// </summary>
        Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return this.Controls; }
        }

        Size IContainerForMovableControls.Size
        {
            get
            {
                return this.Size;
            }
            set
            {
                this.Size = value;
            }
        }

        string IContainerForMovableControls.Name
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

        /// <summary>
        /// Converts a screen point into this box's client coordinates.
        /// </summary>
        Point IContainerForMovableControls.PointToClient(Point p)
        {
            return this.PointToClient(p);
        }

        #endregion
    };
}
