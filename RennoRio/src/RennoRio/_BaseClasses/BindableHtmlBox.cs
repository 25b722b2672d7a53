using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using MercatorApi;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
	/// <summary>
	/// The base class used by the control wizard.
	/// </summary>
	[ToolboxItem( false )]
	[DesignerCategory( "" )]
	public class BindableHtmlBox : MercatorHtml.HtmlEditor, IBindableControl, IControl
	{
		#region constructors
		/// <summary>
		/// Constructor
		/// </summary>
		public BindableHtmlBox()
		{
		}

		#endregion constructors

		#region properties
		/// <summary>
		/// binded field in the DataTable
		/// </summary>
		string source = "";
		/// <summary>
		/// binded field in the DataTable
		/// </summary>
		[Category( "Data" ), Description( "Mercator : field in the bounded DataTable" )]
		[DefaultValue( "" )]
		public string Source
		{
			get { return source; }
			set { source = value; }
		}

		/// <summary>
		/// binded property of the control
		/// </summary>
		string bindedProperty = StringTable.StringPool.GetString( 1501218 );
		/// <summary>
		/// binded property of the control
		/// </summary>
		[Category( "Data" ), Description( "Mercator : binded property of this control" )]
		[DefaultValue("HtmlText")]
		public string BindedProperty
		{
			get { return bindedProperty; }
			set { bindedProperty = value; }
		}

		#endregion

		#region methods
		/// <summary>
		/// method for deserializing Layouts
		/// </summary>
		public void CreateBinding( BindingSource bindingSource )
		{
			// Binding happens only when Source names a field. With an empty Source the control is
			// left unbound and its Enabled state is not changed, so a field that ClearBinding
			// disabled stays disabled.
			if ( MercatorApi.Api.IsNull( source ) != "" )
			{
				// Formatting is off and the update mode is OnValidation, so edits reach the
				// binding source only when the control validates, not on every keystroke. Windows
				// Forms rejects a second binding on the same property, so call ClearBinding before
				// binding again.
				DataBindings.Add( bindedProperty, bindingSource, source, false, DataSourceUpdateMode.OnValidation );
				// The field is enabled only after the binding was added. If Add throws, for
				// example because the field name is unknown, the control keeps its previous
				// Enabled state.
				Enabled = true;
			}
		}

		/// <summary>
		/// method for deserializing Layouts
		/// </summary>
		public void CreateBinding( DataTable dt )
		{
			// Same rule as the BindingSource overload: an empty Source leaves the control unbound
			// and untouched.
			if ( MercatorApi.Api.IsNull( source ) != "" )
			{
				// The binding is made straight on the DataTable, so the current row comes from the
				// form's BindingContext for that table. It also writes back only on validation.
				Binding b = DataBindings.Add( bindedProperty, dt, source, false, DataSourceUpdateMode.OnValidation );
				Enabled = true;
			}
		}

		/// <summary>
		/// clear all the bindings created on this control
		/// </summary>
		public void ClearBinding()
		{
			// The bindings are removed before the text is reset, so the empty text cannot be
			// pushed back into the data source by a later validation.
			DataBindings.Clear();
			// The text is emptied only while the bound property is still the initial pooled one.
			// If BindedProperty was changed to another property, the displayed text is kept.
			if ( bindedProperty == StringTable.StringPool.GetString( 1501218 ) )
			{
				HtmlText = "";
			}
			// The field is always left disabled after clearing, even if it had no bindings. Only a
			// later CreateBinding with a non-empty Source enables it again.
			Enabled = false;
		}

		/// <summary>
		/// Accessible default action description
		/// </summary>
		string IControl.AccessibleDefaultActionDescription
		{
			get
			{
				// The IControl members below are explicit implementations that forward to the
				// inherited control members. Callers going through the interface get exactly the
				// base behaviour.
				return base.AccessibleDefaultActionDescription;
			}

			set
			{
				base.AccessibleDefaultActionDescription = value;
			}
		}

		/// <summary>
		/// Accessible description
		/// </summary>
		string IControl.AccessibleDescription
		{
			get
			{
				return base.AccessibleDescription;
			}

			set
			{
				base.AccessibleDescription = value;
			}
		}

		/// <summary>
		/// Accessible name
		/// </summary>
		string IControl.AccessibleName
		{
			get
			{
				return base.AccessibleName;
			}

			set
			{
				base.AccessibleName = value;
			}
		}

		/// <summary>
		/// Accessible role
		/// </summary>
		AccessibleRole IControl.AccessibleRole
		{
			get
			{
				return base.AccessibleRole;
			}

			set
			{
				base.AccessibleRole = value;
			}
		}

		/// <summary>
		/// Bottom
		/// </summary>
		int IControl.Bottom
		{
			get
			{
				return base.Bottom;
			}
		}

		/// <summary>
		/// Bounds
		/// </summary>
		Rectangle IControl.Bounds
		{
			set
			{
				// Through IControl, Bounds can only be set, not read. The value goes to the
				// inherited Bounds, so location and size change together.
				Bounds = value;
			}
		}

		/// <summary>
		/// Can focus
		/// </summary>
		bool IControl.CanFocus
		{
			get
			{
				return base.CanFocus;
			}
		}

		/// <summary>
		/// Can select
		/// </summary>
		bool IControl.CanSelect
		{
			get
			{
				return base.CanSelect;
			}
		}

		/// <summary>
		/// Capture
		/// </summary>
		bool IControl.Capture
		{
			get
			{
				return base.Capture;
			}

			set
			{
				base.Capture = value;
			}
		}

		/// <summary>
		/// Causes validation
		/// </summary>
		bool IControl.CausesValidation
		{
			get
			{
				return base.CausesValidation;
			}

			set
			{
				base.CausesValidation = value;
			}
		}

		/// <summary>
		/// Client rectangle
		/// </summary>
		Rectangle IControl.ClientRectangle
		{
			get
			{
				return base.ClientRectangle;
			}
		}

		/// <summary>
		/// Client size
		/// </summary>
		Size IControl.ClientSize
		{
			get
			{
				return base.ClientSize;
			}

			set
			{
				base.ClientSize = value;
			}
		}

		/// <summary>
		/// Company name
		/// </summary>
		string IControl.CompanyName 
		{
			get
			{
				// CompanyName, ProductName and ProductVersion come from the assembly's attributes,
				// which Windows Forms reads for the control's own type.
				return base.CompanyName;
			}
		}

		/// <summary>
		/// Contains focus
		/// </summary>
		bool IControl.ContainsFocus
		{
			get
			{
				return base.ContainsFocus;
			}
		}

		/// <summary>
		/// Controls collection
		/// </summary>
		System.Windows.Forms.Control.ControlCollection IControl.Controls
		{
			get
			{
				return base.Controls;
			}
		}

		/// <summary>
		/// Indicates whether a control's resources have been created
		/// </summary>
		bool IControl.Created
		{
			get
			{
				// Created is true only once the control and its handle exist. Callers through
				// IControl can check it before using Invoke or BeginInvoke.
				return base.Created;
			}
		}

        /// <summary>
        /// Indicates whether a control's is disposed
        /// </summary>
        bool IControl.IsDisposed
        {
            get
            {
                return base.IsDisposed;
            }
        }

        /// <summary>
        /// Indicates whether a control is disposing
        /// </summary>
        bool IControl.Disposing
        {
            get
            {
                // Disposing is true only while the dispose call is in progress. After that,
                // IsDisposed reports the final state.
                return base.Disposing;
            }
        }

		/// <summary>
		/// Indicates if this is enabled
		/// </summary>
		bool IControl.Enabled
		{
			get
			{
				// Going through IControl bypasses CreateBinding and ClearBinding, so enabling here
				// does not add a binding, and disabling here does not clear one.
				return base.Enabled;
			}
			set
			{
				base.Enabled = value;
			}
		}

		/// <summary>
		/// Has children
		/// </summary>
		bool IControl.HasChildren
		{
			get
			{
				return base.HasChildren;
			}
		}

		/// <summary>
		/// Height
		/// </summary>
		int IControl.Height
		{
			get
			{
				return base.Height;
			}
			set
			{
				base.Height = value;
			}
		}

		/// <summary>
		/// Is handle created
		/// </summary>
		bool IControl.IsHandleCreated
		{
			get
			{
				return base.IsHandleCreated;
			}
		}

		/// <summary>
		/// Is Accessible
		/// </summary>
		bool IControl.IsAccessible
		{
			get
			{
				return base.IsAccessible;
			}

			set
			{
				base.IsAccessible = value;
			}
		}

		/// <summary>
		/// Is Mirrored
		/// </summary>
		bool IControl.IsMirrored
		{
			get
			{
				return base.IsMirrored;
			}
		}

		/// <summary>
		/// Indicates X position
		/// </summary>
		int IControl.Left
		{
			get
			{
				return base.Left;
			}
			set
			{
				base.Left = value;
			}
		}

		/// <summary>
		/// Indicates X and Y position
		/// </summary>
		Point IControl.Location
		{
			get
			{
				return base.Location;
			}
			set
			{
				base.Location = value;
			}
		}

		/// <summary>
		/// Margin
		/// </summary>
		System.Windows.Forms.Padding IControl.Margin
		{
			get
			{
				return base.Margin;
			}
			set
			{
				base.Margin = value;
			}
		}

		/// <summary>
		/// Name
		/// </summary>
		string IControl.Name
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

		/// <summary>
		/// Parent
		/// </summary>
		System.Windows.Forms.Control IControl.Parent
		{
			get
			{
				return base.Parent;
			}
			set
			{
				// Setting Parent adds the control to that parent's Controls collection. Null
				// removes it from its current parent.
				base.Parent = value;
			}
		}

		/// <summary>
		/// Product name
		/// </summary>
		string IControl.ProductName
		{
			get
			{
				return base.ProductName;
			}
		}

		/// <summary>
		/// Product version
		/// </summary>
		string IControl.ProductVersion
		{
			get
			{
				return base.ProductVersion;
			}
		}

		/// <summary>
		/// Recreating handle
		/// </summary>
		bool IControl.RecreatingHandle
		{
			get
			{
				return base.RecreatingHandle;
			}
		}

		/// <summary>
		/// Region
		/// </summary>
		Region IControl.Region
		{
			get
			{
				return base.Region;
			}

			set
			{
				base.Region = value;
			}
		}

		/// <summary>
		/// Far right position of the control
		/// </summary>
		int IControl.Right
		{
			get
			{
				return base.Right;
			}
		}

		/// <summary>
		/// Size
		/// </summary>
		Size IControl.Size
		{
			get
			{
				return base.Size;
			}
			set
			{
				base.Size = value;
			}
		}

		/// <summary>
		/// Tab index
		/// </summary>
		int IControl.TabIndex
		{
			get
			{
				return base.TabIndex;
			}

			set
			{
				base.TabIndex = value;
			}
		}

		/// <summary>
		/// Indicates if you can tab into this control
		/// </summary>
		bool IControl.TabStop
		{
			get
			{
				return base.TabStop;
			}
			set
			{
				base.TabStop = value;
			}
		}

		/// <summary>
		/// A tag
		/// </summary>
		object IControl.Tag
		{
			get
			{
				return base.Tag;
			}
			set
			{
				base.Tag = value;
			}
		}

		/// <summary>
		/// Top
		/// </summary>
		int IControl.Top
		{
			get
			{
				return base.Top;
			}
			set
			{
				base.Top = value;
			}
		}

		/// <summary>
		/// Top level control
		/// </summary>
		System.Windows.Forms.Control IControl.TopLevelControl
		{
			get
			{
				return base.TopLevelControl;
			}
		}

		/// <summary>
		/// Use wait cursor
		/// </summary>
		bool IControl.UseWaitCursor
		{
			get
			{
				return base.UseWaitCursor;
			}
			set
			{
				base.UseWaitCursor = value;
			}
		}

		/// <summary>
		/// Indicate whether this control is visible
		/// </summary>
		bool IControl.Visible
		{
			get
			{
				return base.Visible;
			}

			set
			{
				base.Visible = value;
			}
		}

		/// <summary>
		/// Width
		/// </summary>
		int IControl.Width
		{
			get
			{
				return base.Width;
			}
			set
			{
				base.Width = value;
			}
		}

		/// <summary>
		/// Preferred size
		/// </summary>
		System.Drawing.Size IControl.PreferredSize
		{
			get
			{
				return base.PreferredSize;
			}
		}

		/// <summary>
		/// Padding
		/// </summary>
		System.Windows.Forms.Padding IControl.Padding
		{
			get
			{
				return base.Padding;
			}
			set
			{
				base.Padding = value;
			}
		}

		/// <summary>
		/// Ime mode
		/// </summary>
		ImeMode IControl.ImeMode
		{
			get
			{
				return base.ImeMode;
			}
			set
			{
				base.ImeMode = value;
			}
		}

		/// <summary>
		/// Reset bindings
		/// </summary>
		void IControl.ResetBindings()
		{
			// This rebinds only the control's own bindings. It does not touch Source or
			// BindedProperty.
			base.ResetBindings();
		}

		/// <summary>
		/// Invoke a delegat
		/// </summary>
		IAsyncResult IControl.BeginInvoke( Delegate method )
		{
			// Windows Forms requires a window handle for BeginInvoke, either on this control or on
			// a parent. Without one it throws, so call it only after the control has been created.
			return base.BeginInvoke( method );
		}

		/// <summary>
		/// Bring control to the front
		/// </summary>
		void IControl.BringToFront()
		{
			base.BringToFront();
		}

		/// <summary>
		/// Contains a control
		/// </summary>
		bool IControl.Contains( Control control )
		{
			return base.Contains( control );
		}

		/// <summary>
		/// Create a graphical object
		/// </summary>
		Graphics IControl.CreateGraphics()
		{
			// The caller owns the Graphics that is returned and must dispose it.
			return base.CreateGraphics();
		}

		/// <summary>
		/// Create a control
		/// </summary>
		void IControl.CreateControl()
		{
			base.CreateControl();
		}

		/// <summary>
		/// Do drag drop
		/// </summary>
		DragDropEffects IControl.DoDragDrop( object data, DragDropEffects allowedEffects )
		{
			return base.DoDragDrop( data, allowedEffects );
		}

		/// <summary>
		/// Draw to bitmap
		/// </summary>
		void IControl.DrawToBitmap( Bitmap bitmap, Rectangle targetBounds )
		{
			base.DrawToBitmap( bitmap, targetBounds );
		}

		/// <summary>
		/// Find form
		/// </summary>
		Form IControl.FindForm()
		{
			return base.FindForm();
		}

		/// <summary>
		/// SetFocus
		/// </summary>
		bool IControl.Focus()
		{
			return base.Focus();
		}

		/// <summary>
		/// Get child at point
		/// </summary>
		Control IControl.GetChildAtPoint( Point point, GetChildAtPointSkip skipValue )
		{
			return base.GetChildAtPoint( point, skipValue );
		}

		/// <summary>
		/// Get child at point
		/// </summary>
		Control IControl.GetChildAtPoint( Point point )
		{
			return base.GetChildAtPoint( point );
		}

		/// <summary>
		/// Get container control
		/// </summary>
		IContainerControl IControl.GetContainerControl()
		{
			return base.GetContainerControl();
		}

		/// <summary>
		/// Get next control
		/// </summary>
		Control IControl.GetNextControl( Control control, bool forward )
		{
			return base.GetNextControl( control, forward );
		}

		/// <summary>
		/// Hide
		/// </summary>
		void IControl.Hide()
		{
			base.Hide();
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate( Region region )
		{
			base.Invalidate( region );
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate( Region region, bool invalidateChildren )
		{
			base.Invalidate( region, invalidateChildren );
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate()
		{
			base.Invalidate();
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate( bool invalidateChildren )
		{
			base.Invalidate( invalidateChildren );
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate( Rectangle rectangle )
		{
			base.Invalidate( rectangle );
		}

		/// <summary>
		/// Invalidate
		/// </summary>
		void IControl.Invalidate( Rectangle rectangle, bool invalidateChildren )
		{
			base.Invalidate( rectangle, invalidateChildren );
		}

		/// <summary>
		/// Invoke
		/// </summary>
		object IControl.Invoke( Delegate method )
		{
			// Invoke blocks until the delegate has run on the thread that owns the handle. Calling
			// it from that same thread runs the delegate directly.
			return base.Invoke( method );
		}

		/// <summary>
		/// Perform layout
		/// </summary>
		void IControl.PerformLayout()
		{
			base.PerformLayout();
		}

		/// <summary>
		/// Perform layout
		/// </summary>
		void IControl.PerformLayout( Control affectedControl, string affectedProperty )
		{
			base.PerformLayout( affectedControl, affectedProperty );
		}

		/// <summary>
		/// Point to client
		/// </summary>
		Point IControl.PointToClient( Point point )
		{
			return base.PointToClient( point );
		}

		/// <summary>
		/// Point to screen
		/// </summary>
		Point IControl.PointToScreen( Point point )
		{
			return base.PointToScreen( point );
		}

		/// <summary>
		/// Rectangle to client
		/// </summary>
		Rectangle IControl.RectangleToClient( Rectangle rectangle )
		{
			return base.RectangleToClient( rectangle );
		}

		/// <summary>
		/// Rectangle to screen
		/// </summary>
		Rectangle IControl.RectangleToScreen( Rectangle rectangle )
		{
			return base.RectangleToScreen( rectangle );
		}

		/// <summary>
		/// Resume layout
		/// </summary>
		void IControl.ResumeLayout()
		{
			// Each ResumeLayout must match an earlier SuspendLayout. Layout runs again only when
			// the count returns to zero.
			base.ResumeLayout();
		}

		/// <summary>
		/// Resume layout
		/// </summary>
		void IControl.ResumeLayout( bool performLayout )
		{
			base.ResumeLayout( performLayout );
		}

		/// <summary>
		/// Scale
		/// </summary>
		void IControl.Scale( SizeF factor )
		{
			base.Scale( factor );
		}

		/// <summary>
		/// Set focus
		/// </summary>
		void IControl.Select()
		{
			base.Select();
		}

		/// <summary>
		/// Select next control
		/// </summary>
		bool IControl.SelectNextControl( Control control, bool forward, bool tabStopOnly, bool nested, bool wrap )
		{
			return base.SelectNextControl( control, forward, tabStopOnly, nested, wrap );
		}

		/// <summary>
		/// Send to back
		/// </summary>
		void IControl.SendToBack()
		{
			base.SendToBack();
		}

		/// <summary>
		/// Set bounds
		/// </summary>
		void IControl.SetBounds( int x, int y, int width, int height )
		{
			base.SetBounds( x, y, width, height );
		}

		/// <summary>
		/// Set bounds
		/// </summary>
		void IControl.SetBounds( int x, int y, int width, int height, BoundsSpecified specified )
		{
			base.SetBounds( x, y, width, height, specified );
		}

		/// <summary>
		/// Show
		/// </summary>
		void IControl.Show()
		{
			base.Show();
		}

		/// <summary>
		/// Suspend layout
		/// </summary>
		void IControl.SuspendLayout()
		{
			// Layout stays suspended until a matching ResumeLayout, so every call here needs one.
			base.SuspendLayout();
		}

		/// <summary>
		/// Update
		/// </summary>
		void IControl.Update()
		{
			base.Update();
		}

		/// <summary>
		/// Reset ime mode
		/// </summary>
		void IControl.ResetImeMode()
		{
			base.ResetImeMode();
		}

		/// <summary>
		/// Auto size changed
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
		{
			add
			{
				// Every interface event adds and removes on the inherited control event. A handler
				// attached through IControl is the same subscription as one attached directly, and
				// removing it needs the same delegate.
				AutoSizeChanged += value;
			}

			remove
			{
				AutoSizeChanged -= value;
			}
		}

		/// <summary>
		/// OnBackColorChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.BackColorChanged
		{
			add
			{
				BackColorChanged += value;
			}

			remove
			{
				BackColorChanged -= value;
			}
		}

		/// <summary>
		/// OnBackgroundImageChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
		{
			add
			{
				BackgroundImageChanged += value;
			}

			remove
			{
				BackgroundImageChanged -= value;
			}
		}

		/// <summary>
		/// OnBackgroundImageLayoutChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
		{
			add
			{
				BackgroundImageLayoutChanged += value;
			}

			remove
			{
				BackgroundImageLayoutChanged -= value;
			}
		}

		/// <summary>
		/// OnBindingContextChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
		{
			add
			{
				BindingContextChanged += value;
			}

			remove
			{
				BindingContextChanged -= value;
			}
		}

		/// <summary>
		/// OnCausesValidationChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
		{
			add
			{
				CausesValidationChanged += value;
			}

			remove
			{
				CausesValidationChanged -= value;
			}
		}

		/// <summary>
		/// OnClientSizeChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
		{
			add
			{
				ClientSizeChanged += value;
			}

			remove
			{
				ClientSizeChanged -= value;
			}
		}

		/// <summary>
		/// OnContextMenuChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
		{
			add
			{
				ContextMenuChanged += value;
			}

			remove
			{
				ContextMenuChanged -= value;
			}
		}

		/// <summary>
		/// OnContextMenuStripChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
		{
			add
			{
				ContextMenuStripChanged += value;
			}

			remove
			{
				ContextMenuStripChanged -= value;
			}
		}

		/// <summary>
		/// OnCursorChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.CursorChanged
		{
			add
			{
				CursorChanged += value;
			}

			remove
			{
				CursorChanged -= value;
			}
		}

		/// <summary>
		/// OnDockChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.DockChanged
		{
			add
			{
				DockChanged += value;
			}

			remove
			{
				DockChanged -= value;
			}
		}

		/// <summary>
		/// OnEnabledChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.EnabledChanged
		{
			add
			{
				EnabledChanged += value;
			}

			remove
			{
				EnabledChanged -= value;
			}
		}

		/// <summary>
		/// OnFontChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.FontChanged
		{
			add
			{
				FontChanged += value;
			}

			remove
			{
				FontChanged -= value;
			}
		}

		/// <summary>
		/// OnForeColorChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
		{
			add
			{
				ForeColorChanged += value;
			}

			remove
			{
				ForeColorChanged -= value;
			}
		}

		/// <summary>
		/// OnLocationChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.LocationChanged
		{
			add
			{
				LocationChanged += value;
			}

			remove
			{
				LocationChanged -= value;
			}
		}

		/// <summary>
		/// OnMarginChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.MarginChanged
		{
			add
			{
				MarginChanged += value;
			}

			remove
			{
				MarginChanged -= value;
			}
		}

		/// <summary>
		/// OnRegionChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.RegionChanged
		{
			add
			{
				RegionChanged += value;
			}

			remove
			{
				RegionChanged -= value;
			}
		}

		/// <summary>
		/// OnRightToLeftChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
		{
			add
			{
				RightToLeftChanged += value;
			}

			remove
			{
				RightToLeftChanged -= value;
			}
		}

		/// <summary>
		/// OnSizeChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.SizeChanged
		{
			add
			{
				SizeChanged += value;
			}

			remove
			{
				SizeChanged -= value;
			}
		}

		/// <summary>
		/// OnTabIndexChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
		{
			add
			{
				TabIndexChanged += value;
			}

			remove
			{
				TabIndexChanged -= value;
			}
		}

		/// <summary>
		/// OnTabStopChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.TabStopChanged
		{
			add
			{
				TabStopChanged += value;
			}

			remove
			{
				TabStopChanged -= value;
			}
		}

		/// <summary>
		/// OnTextChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.TextChanged
		{
			add
			{
				TextChanged += value;
			}

			remove
			{
				TextChanged -= value;
			}
		}

		/// <summary>
		/// OnVisibleChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.VisibleChanged
		{
			add
			{
				VisibleChanged += value;
			}

			remove
			{
				VisibleChanged -= value;
			}
		}

		/// <summary>
		/// Click
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Click
		{
			add
			{
				Click += value;
			}

			remove
			{
				Click -= value;
			}
		}

		/// <summary>
		/// ControlAdded
		/// </summary>
		event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
		{
			add
			{
				ControlAdded += value;
			}

			remove
			{
				ControlAdded -= value;
			}
		}

		/// <summary>
		/// ControlRemoved
		/// </summary>
		event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
		{
			add
			{
				ControlRemoved += value;
			}

			remove
			{
				ControlRemoved -= value;
			}
		}

		/// <summary>
		/// DragDrop
		/// </summary>
		event DragEventHandler RennoRio.Interfaces.IControl.DragDrop
		{
			add
			{
				DragDrop += value;
			}

			remove
			{
				DragDrop -= value;
			}
		}

		/// <summary>
		/// DragEnter
		/// </summary>
		event DragEventHandler RennoRio.Interfaces.IControl.DragEnter
		{
			add
			{
				DragEnter += value;
			}

			remove
			{
				DragEnter -= value;
			}
		}

		/// <summary>
		/// DragOver
		/// </summary>
		event DragEventHandler RennoRio.Interfaces.IControl.DragOver
		{
			add
			{
				DragOver += value;
			}

			remove
			{
				DragOver -= value;
			}
		}

		/// <summary>
		/// OnDragLeave
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.DragLeave
		{
			add
			{
				DragLeave += value;
			}

			remove
			{
				DragLeave -= value;
			}
		}

		/// <summary>
		/// GiveFeedback
		/// </summary>
		event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
		{
			add
			{
				GiveFeedback += value;
			}

			remove
			{
				GiveFeedback -= value;
			}
		}

		/// <summary>
		/// OnHandleCreated
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.HandleCreated
		{
			add
			{
				HandleCreated += value;
			}

			remove
			{
				HandleCreated -= value;
			}
		}

		/// <summary>
		/// OnHandleDestroyed
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
		{
			add
			{
				HandleDestroyed += value;
			}

			remove
			{
				HandleDestroyed -= value;
			}
		}

		/// <summary>
		/// HelpRequested
		/// </summary>
		event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
		{
			add
			{
				HelpRequested += value;
			}

			remove
			{
				HelpRequested -= value;
			}
		}

		/// <summary>
		/// Invalidated
		/// </summary>
		event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
		{
			add
			{
				Invalidated += value;
			}

			remove
			{
				Invalidated -= value;
			}
		}

		/// <summary>
		/// OnPaddingChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.PaddingChanged
		{
			add
			{
				PaddingChanged += value;
			}

			remove
			{
				PaddingChanged -= value;
			}
		}

		/// <summary>
		/// OnPaint
		/// </summary>
		event PaintEventHandler RennoRio.Interfaces.IControl.Paint
		{
			add
			{
				Paint += value;
			}

			remove
			{
				Paint -= value;
			}
		}

		/// <summary>
		/// OnQueryContinueDrag
		/// </summary>
		event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
		{
			add
			{
				QueryContinueDrag += value;
			}

			remove
			{
				QueryContinueDrag -= value;
			}
		}

		/// <summary>
		/// QueryAccessibilityHelp
		/// </summary>
		event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
		{
			add
			{
				QueryAccessibilityHelp += value;
			}

			remove
			{
				QueryAccessibilityHelp -= value;
			}
		}

		/// <summary>
		/// DoubleClick
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.DoubleClick
		{
			add
			{
				DoubleClick += value;
			}

			remove
			{
				DoubleClick -= value;
			}
		}

		/// <summary>
		/// Enter
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Enter
		{
			add
			{
				Enter += value;
			}

			remove
			{
				Enter -= value;
			}
		}

		/// <summary>
		/// GotFocus
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.GotFocus
		{
			add
			{
				GotFocus += value;
			}

			remove
			{
				GotFocus -= value;
			}
		}

		/// <summary>
		/// OnKeyDown
		/// </summary>
		event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
		{
			add
			{
				KeyDown += value;
			}

			remove
			{
				KeyDown -= value;
			}
		}

		/// <summary>
		/// OnKeyPress
		/// </summary>
		event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
		{
			add
			{
				KeyPress += value;
			}

			remove
			{
				KeyPress -= value;
			}
		}

		/// <summary>
		/// OnKeyUp
		/// </summary>
		event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
		{
			add
			{
				KeyUp += value;
			}

			remove
			{
				KeyUp -= value;
			}
		}

		/// <summary>
		/// OnLayout
		/// </summary>
		event LayoutEventHandler RennoRio.Interfaces.IControl.Layout
		{
			add
			{
				Layout += value;
			}

			remove
			{
				Layout -= value;
			}
		}

		/// <summary>
		/// Leave
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Leave
		{
			add
			{
				Leave += value;
			}

			remove
			{
				Leave -= value;
			}
		}

		/// <summary>
		/// LostFocus
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.LostFocus
		{
			add
			{
				LostFocus += value;
			}

			remove
			{
				LostFocus -= value;
			}
		}

		/// <summary>
		/// MouseClick
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
		{
			add
			{
				MouseClick += value;
			}

			remove
			{
				MouseClick -= value;
			}
		}

		/// <summary>
		/// MouseDoubleClick
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
		{
			add
			{
				MouseDoubleClick += value;
			}

			remove
			{
				MouseDoubleClick -= value;
			}
		}

		/// <summary>
		/// MouseCaptureChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
		{
			add
			{
				MouseCaptureChanged += value;
			}

			remove
			{
				MouseCaptureChanged -= value;
			}
		}

		/// <summary>
		/// OnMouseDown
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
		{
			add
			{
				MouseDown += value;
			}

			remove
			{
				MouseDown -= value;
			}
		}

		/// <summary>
		/// OnMouseEnter
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.MouseEnter
		{
			add
			{
				MouseEnter += value;
			}

			remove
			{
				MouseEnter -= value;
			}
		}

		/// <summary>
		/// OnMouseLeave
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.MouseLeave
		{
			add
			{
				MouseLeave += value;
			}

			remove
			{
				MouseLeave -= value;
			}
		}

		/// <summary>
		/// OnMouseHover
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.MouseHover
		{
			add
			{
				MouseHover += value;
			}

			remove
			{
				MouseHover -= value;
			}
		}

		/// <summary>
		/// OnMouseMove
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
		{
			add
			{
				MouseMove += value;
			}

			remove
			{
				MouseMove -= value;
			}
		}

		/// <summary>
		/// MouseUp
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
		{
			add
			{
				MouseUp += value;
			}

			remove
			{
				MouseUp -= value;
			}
		}

		/// <summary>
		/// MouseWheel
		/// </summary>
		event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
		{
			add
			{
				MouseWheel += value;
			}

			remove
			{
				MouseWheel -= value;
			}
		}

		/// <summary>
		/// Move
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Move
		{
			add
			{
				Move += value;
			}

			remove
			{
				Move -= value;
			}
		}

		/// <summary>
		/// Resize
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Resize
		{
			add
			{
				Resize += value;
			}

			remove
			{
				Resize -= value;
			}
		}

		/// <summary>
		/// ChangeUICues
		/// </summary>
		event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
		{
			add
			{
				ChangeUICues += value;
			}

			remove
			{
				ChangeUICues -= value;
			}
		}

		/// <summary>
		/// OnStyleChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.StyleChanged
		{
			add
			{
				StyleChanged += value;
			}

			remove
			{
				StyleChanged -= value;
			}
		}

		/// <summary>
		/// OnSystemColorsChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
		{
			add
			{
				SystemColorsChanged += value;
			}

			remove
			{
				SystemColorsChanged -= value;
			}
		}

		/// <summary>
		/// Validating
		/// </summary>
		event CancelEventHandler RennoRio.Interfaces.IControl.Validating
		{
			add
			{
				// Handlers on Validating can cancel validation. When they do, the OnValidation
				// bindings created above do not write the edited text back to the source.
				Validating += value;
			}

			remove
			{
				Validating -= value;
			}
		}

		/// <summary>
		/// Validated
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.Validated
		{
			add
			{
				// Validated is raised after the value was accepted. By then the bound field
				// already holds the edited text.
				Validated += value;
			}

			remove
			{
				Validated -= value;
			}
		}

		/// <summary>
		/// OnParentChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ParentChanged
		{
			add
			{
				ParentChanged += value;
			}

			remove
			{
				ParentChanged -= value;
			}
		}

		/// <summary>
		/// OnImeModeChanged
		/// </summary>
		event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
		{
			add
			{
				ImeModeChanged += value;
			}

			remove
			{
				ImeModeChanged -= value;
			}
		}
		#endregion
	}
}
