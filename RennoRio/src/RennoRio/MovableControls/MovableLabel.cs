/*
 * A DotNetBar label that implements IMovableControl, holding its form, user mode, after-done flag
 * and expressions to refresh as plain settable state. When it first gets a parent, it copies the
 * parent's background colour. If its text then starts and ends with two pooled marker strings and
 * is longer than three characters, the text becomes a parameter value plus a pooled suffix. It
 * also exposes three record events that callers raise through the On methods.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Collections.Generic;
using RennoRio._BaseClasses;
using MercatorApi;
using RennoRio.MovableControls.Interfaces;

namespace RennoRio.MovableControls
{
	[ToolboxItem(false)]
	[DesignerCategory("")]
	public class MovableLabel : LabelX, IMovableControl
	{
		#region Properties

		private IFormForMovableControls _form;
		public IFormForMovableControls Form
		{
			get{return _form;}
			set{_form=value;}
		}

		private bool _userMode;
		public bool UserMode
		{
			get{return _userMode;}
			set{_userMode=value;}
		}

		internal bool afterDone;
		public bool AfterDone
		{
		    get{return afterDone;}
			set{afterDone=value;}
		}

		private List<MovableExpression> _expressionsToRefresh;
		public List<MovableExpression> ExpressionsToRefresh
		{
			get{return _expressionsToRefresh;}
			set{_expressionsToRefresh=value;}
		}

		#endregion


		public MovableLabel () : base()
		{
			// AutoSize is off, so the label keeps the size it is given instead of fitting its
			// text.
			this.AutoSize=false;
			this.BackColor=Globals.FormBackColorValue;
			this.ParentChanged+=new EventHandler(MovableLabel_ParentChanged);
		}

		void MovableLabel_ParentChanged(object sender, EventArgs e)
		{
			if (Parent!=null)
			{
				// Unsubscribing on the first non-null parent makes the colour copy and text
				// substitution run only once, and later reparenting does not repeat them.
				this.ParentChanged-=new EventHandler(MovableLabel_ParentChanged);
				this.BackColor=this.Parent.BackColor;
				if (this.Text.StartsWith(Dialogs2.StringPool.GetString(571275)))
					if (this.Text.EndsWith(Dialogs2.StringPool.GetString(571278)))
						if (this.Text.Length>3)
						{
							// Drops exactly one character from each end, so a text of length 6
							// yields its middle 4 characters as the parameter name.
							string paramname=this.Text.Substring(1,this.Text.Length-2);
							// The name is looked up in ParamsMap, and the value is read from
							// Params.
							if (Globals.ParamsMap.ContainsKey(paramname))
								this.Text=Globals.Params[paramname]+Dialogs2.StringPool.GetString(518576);
						}
			}
		}


		#region EVENT : AFTER READ RECORD
		public delegate void AfterReadHandler (object sender, EventArgs e);

		[Category("Mercator")]
		[Description("After reading current record value")]
		[Browsable(true)]
		public event AfterReadHandler AfterRead;

		public virtual void OnAfterRead (EventArgs e)
		{
			// The null check makes raising with no subscribers a no-op; BeforeWrite and AfterWrite
			// follow the same pattern.
			if (AfterRead!=null)
				AfterRead(this,e);
		}
		#endregion

		#region EVENT : BEFORE WRITE RECORD
		public delegate void BeforeWriteHandler (object sender, EventArgs e);

		[Category("Mercator")]
		[Description("Before writing current record value")]
		[Browsable(true)]
		public event BeforeWriteHandler BeforeWrite;

		public virtual void OnBeforeWrite (EventArgs e)
		{
			if (BeforeWrite!=null)
				BeforeWrite(this,e);
		}
		#endregion

		#region EVENT : AFTER WRITE RECORD
		public delegate void AfterWriteHandler (object sender, EventArgs e);

		[Category("Mercator")]
		[Description("After writing current record value")]
		[Browsable(true)]
		public event AfterWriteHandler AfterWrite;

		public virtual void OnAfterWrite (EventArgs e)
		{
			if (AfterWrite!=null)
				AfterWrite(this,e);
		}
		#endregion


		#region IMovableControl Members

		/// <summary>
		/// Explicit interface members forward to the Control members of the same name, so code that
		/// sees only IMovableControl can still name, enable, reparent and focus the label.
		/// </summary>
		string RennoRio.MovableControls.Interfaces.IMovableControl.Name
		{
			get{return this.Name;}
			set{this.Name=value;}
		}

		bool RennoRio.MovableControls.Interfaces.IMovableControl.Enabled
		{
			get{return this.Enabled;}
			set{this.Enabled=value;}
		}
		
		Control RennoRio.MovableControls.Interfaces.IMovableControl.Parent
		{
			get{return this.Parent;}
			set{this.Parent=value;}
		}

		bool RennoRio.MovableControls.Interfaces.IMovableControl.Focus()
		{
			return this.Focus();
		}


		#endregion


	}
}
