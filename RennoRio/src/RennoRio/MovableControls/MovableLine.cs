/*
 * A line control that can be placed on movable-control forms. It implements IMovableControl on top
 * of MercatorLine. The explicit interface members forward Name, Enabled, Parent and Focus to the
 * inherited Control members. It also holds the form, the user-mode flag, the AfterDone flag and a
 * list of expressions to refresh. Its read and write events are raised only through the matching
 * On methods.
 */
using System;
using System.Windows.Forms;
using System.Collections.Generic;
using System.ComponentModel;
using MercatorApi;

namespace RennoRio.MovableControls
{
	[ToolboxItem(false)]
	[DesignerCategory("")]
	public class MovableLine : RennoRio._BaseClasses.MercatorLine, Interfaces.IMovableControl
	{
		#region Variables

		/// <summary>
		/// Owning form; held as given and not used by this class itself.
		/// </summary>
		Interfaces.IFormForMovableControls _form;
		bool _userMode = false;
		/// <summary>
		/// Internal so code in the same assembly can set the flag directly as well as through
		/// AfterDone.
		/// </summary>
		internal bool afterDone = false;
		/// <summary>
		/// Not created by the constructor, so it stays null until a list is assigned through
		/// ExpressionsToRefresh.
		/// </summary>
		List<MovableExpression> _expressionsToRefresh;

		#endregion

		#region Constructors

		public MovableLine()
		{

		}

		#endregion

		#region Interface_Properties

		public Interfaces.IFormForMovableControls Form
		{
			get
			{
				return this._form;
			}
			set
			{
				this._form = value;
			}
		}

		public bool UserMode
		{
			get
			{
				return this._userMode;
			}
			set
			{
				this._userMode = value;
			}
		}

		public bool AfterDone
		{
			get
			{
				return this.afterDone;
			}
			set
			{
				this.afterDone = value;
			}
		}

		#endregion

		#region IMovableControl Interface

		public List<MovableExpression> ExpressionsToRefresh
		{
			get { return _expressionsToRefresh; }
			set { _expressionsToRefresh = value; }
		}

		#region EVT_AfterRead

		public delegate void AfterReadHandler(object sender, System.EventArgs e);

		[Category("Mercator")]
		[Description("After reading current record value")]
		[Browsable(true)]
		public event AfterReadHandler AfterRead;

		public virtual void OnAfterRead(System.EventArgs e)
		{
			// With no subscribers the event is null and nothing happens; the same check guards
			// BeforeWrite and AfterWrite.
			if(AfterRead != null)AfterRead(this,e);
		}
		#endregion

		#region EVT_BeforeWrite

		public delegate void BeforeWriteHandler(object sender, System.EventArgs e);

		[Category("Mercator")]
		[Description("Before writing current record value")]
		[Browsable(true)]
		public event BeforeWriteHandler BeforeWrite;

		public virtual void OnBeforeWrite(System.EventArgs e)
		{
			if(BeforeWrite != null)BeforeWrite(this,e);
		}
		#endregion

		#region EVT_AfterWrite

		public delegate void AfterWriteHandler(object sender, System.EventArgs e);

		[Category("Mercator")]
		[Description("After writing current record value")]
		[Browsable(true)]
		public event AfterWriteHandler AfterWrite;

		public virtual void OnAfterWrite(System.EventArgs e)
		{
			if(AfterWrite != null)AfterWrite(this,e);
		}
		#endregion

		#endregion

		#region Members of interface IMovableControl

		/// <summary>
		/// Explicit implementation is reachable only through an IMovableControl reference, and it
		/// reads and writes the ordinary Control.Name.
		/// </summary>
		string RennoRio.MovableControls.Interfaces.IMovableControl.Name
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

		bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled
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

		System.Windows.Forms.Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent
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

		/// <summary>
		/// Returns Control.Focus, which is false when the control could not take focus; this is
		/// likely since MercatorLine sets TabStop off.
		/// </summary>
		bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus()
		{
			return base.Focus();
		}

		#endregion
	}
}
