using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using RennoRio.MovableControls.Interfaces;
using System.Collections.Generic;

namespace RennoRio.MovableControls
{
	/// <summary>
	/// Summary description for MovableRectangle.
	/// </summary>
	[ToolboxItem(false)]
    [DesignerCategory("")]
	public class MovableRectangle : _BaseClasses.MercatorRectangle, IMovableControl, IDisposable, IContainerForMovableControls, ISubContainerForMovableControls
	{
  		/// <summary>
  		/// A rectangle that holds movable controls, acts as a sub-container for them and raises
  		/// read and write events.
  		/// </summary>
  		public MovableRectangle() : base()
		{
			// The rectangle itself is left out of tab navigation; the controls inside it still
			// take focus.
			TabStop = false;
		}

        #region IContainerForMovableControls implementation
        private IFormForMovableControls _form;
        public IFormForMovableControls Form
        {
            get { return _form; }
            set { _form = value; }
        }

        bool _userMode;
        public bool UserMode
        {
            get { return _userMode; }
            set { _userMode = value; }
        }

        internal bool afterDone;
        public bool AfterDone
        {
            get { return afterDone; }
            set { afterDone = value; }
        }

        /// <summary>
        /// The list is stored as given and may be null until something assigns it.
        /// </summary>
        private List<MovableExpression> _expressionsToRefresh;
        public List<MovableExpression> ExpressionsToRefresh
        {
            get { return _expressionsToRefresh; }
            set { _expressionsToRefresh = value; }
        }

        /// <summary>
        /// Only written through this setter; the rating-star exposer raises it as larger tab
        /// indexes are set on children.
        /// </summary>
        private int _maxTabIndex;
        public int MaxTabIndex
        {
            get { return _maxTabIndex; }
            set { _maxTabIndex = value; }
        }

        private int _lastShowTabIndex;
        public int LastShowTabIndex
        {
            get { return _lastShowTabIndex; }
            set { _lastShowTabIndex = value; }
        }

        #endregion

        #region ISubContainerForMovableControls implementation

        internal bool delIfOnlyLabels;
        public bool DelIfOnlyLabels
        {
            get { return delIfOnlyLabels; }
            set { delIfOnlyLabels = value; }
        }

        #endregion

        #region events launched at read and write time

		// delegate is used to state what the event method looks like
		public delegate void AfterReadHandler(object sender, EventArgs e);

		/// <description>Event can be hooked up and alerted to from a generated form.</description>
		[Category("Torlevik"),
        Browsable(true),
		Description("After reading current record value")] 
		public event AfterReadHandler AfterRead;
		
		// This method calls all of the attached funtions 
		public virtual void OnAfterRead(EventArgs e) 
		{
			// Raised by outside code after the current record value is read; with no subscribers
			// nothing happens.
			if (AfterRead != null) 
			{
				// call all the attached subscribers
				AfterRead(this,e);
			}
		}

        public delegate void BeforeWriteHandler(object sender, EventArgs e);

        /// <description>Event can be hooked up and alerted to from a generated form.</description>
        [Category("Torlevik"),
        Browsable(true),
        Description("Before writing current record value")]
        public event BeforeWriteHandler BeforeWrite;

        // This method calls all of the attached funtions 
        public virtual void OnBeforeWrite(EventArgs e)
        {
            // Raised before the current record value is written; with no subscribers nothing
            // happens.
            if (BeforeWrite != null)
            {
                // call all the attached subscribers
                BeforeWrite(this, e);
            }
        }

        public delegate void AfterWriteHandler(object sender, EventArgs e);

        /// <description>Event can be hooked up and alerted to from a generated form.</description>
		[Category("Torlevik"),
        Browsable(true),
		Description("After writing current record value")] 
		public event AfterWriteHandler AfterWrite;
		
		// This method calls all of the attached funtions 
		public virtual void OnAfterWrite(EventArgs e) 
		{
			// Raised after the current record value is written; with no subscribers nothing
			// happens.
			if (AfterWrite != null) 
			{
				// call all the attached subscribers
				AfterWrite(this,e);
			}
		}
        #endregion

        #region IMovableControl implements

        internal string attachedRectangleId;
        internal Orientation attachOrientation;

        /// <summary>
        /// The explicit interface members below forward to the inherited Control members, so
        /// callers holding only an interface reach the same state as callers using the control
        /// directly.
        /// </summary>
        string IMovableControl.Name
        {
            get { return Name; }
            set { Name = value; }
        }

        bool IMovableControl.Enabled
        {
            get { return Enabled; }
            set { Enabled = value; }
        }

        /// <summary>
        /// Exposes the control's own child collection, so adding through the interface places
        /// controls inside this rectangle.
        /// </summary>
        System.Windows.Forms.Control.ControlCollection IContainerForMovableControls.Controls
        {
            get { return Controls; }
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

        Size IContainerForMovableControls.Size
        {
            get { return Size; }
            set { Size = value; }
        }

        string IContainerForMovableControls.Name
        {
            get { return Name; }
            set { Name = value; }
        }
        
        #endregion

        /// <summary>
        /// Converts a screen point to this rectangle's client coordinates, for placing children by
        /// their screen position.
        /// </summary>
        Point IContainerForMovableControls.PointToClient(Point b)
        {
            return PointToClient(b);
        }
    }
}
