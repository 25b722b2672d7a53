/*
 * Wraps a date-time input control so it can be bound by name to a column of a DataTable or a
 * BindingSource, unbound again, and driven through the IControl interface. Callers set Source to a
 * column name and BindedProperty to the control property to bind ("Value" by default), then call
 * one of the CreateBinding overloads. Through these methods the box is enabled once a binding is
 * added, and disabled after ClearBinding removes every binding and resets the date. Everything
 * after the methods is an explicit IControl implementation that forwards each property, method and
 * event to the inherited control member of the same name.
 */
using System;
using System.Drawing;
using System.Data;
using System.Windows.Forms;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.ComponentModel.Design;

using MercatorApi;
using RennoRio.Interfaces;


namespace RennoRio._BaseClasses
{
   /// <summary>
   /// The attributes keep the class out of the designer toolbox and give it an empty designer
   /// category. It inherits all of its date editing from MercatorDateTimeInput and adds only the
   /// binding helpers and the IControl forwarding below.
   /// </summary>
   [ToolboxItem(false)][DesignerCategory("")]public class
   BindableDateTimeBox : MercatorDateTimeInput, IBindableControl
   {
      #region Variables


      /// <summary>
      /// Name of the data column to bind. Both CreateBinding overloads pass it as the data member,
      /// and they add nothing while the guard on it fails, as with the empty initial value.
      /// </summary>
      private string _Source      = ""        ;
      /// <summary>
      /// Name of the control property passed to DataBindings.Add. It must name a public property of
      /// this control, or WinForms rejects the binding when it is added. ClearBinding also compares
      /// it with "Value" using exact, case-sensitive string equality.
      /// </summary>
      private string _BindedProp  = "Value"   ;

      #endregion

//========================================================================================
//========================================================================================
//========================================================================================

      #region Public



      public
      BindableDateTimeBox()
      {
      }


      #region Properties

      /// <summary>
      /// Plain stored setting with no validation. Changing it does not touch an existing binding;
      /// the new name is used only on the next CreateBinding call, so a rebind needs ClearBinding
      /// first, then CreateBinding.
      /// </summary>
      [Category("Data"), Description("Mercator : field in the bounded DataTable"), DefaultValue("")]public string
      Source
      {
         get { return _Source; }
         set { _Source = value; }
      }



      /// <summary>
      /// The DefaultValue attribute matches the field initializer, so the designer treats "Value"
      /// as the unchanged default. As with Source, a change only affects bindings created
      /// afterwards.
      /// </summary>
      [Category("Data"), Description("Mercator : binded property of this control"), DefaultValue("Value")]
      public string
      BindedProperty
      {
         get { return _BindedProp; }
         set { _BindedProp = value; }
      }


      #endregion



//========================================================================================
//========================================================================================
//========================================================================================


      #region Methods


      public void
      CreateBinding(BindingSource bindingSource)
      {
         // The binding is made only when Api.IsNull, applied to the column name, returns a
         // non-empty string. Otherwise the method does nothing at all, and Enabled keeps whatever
         // value it had.
         if(Api.IsNull(_Source) != "")
         {
            // The false argument turns off the binding's formatting step.
            // DataSourceUpdateMode.OnValidation means the edited value is written to the row only
            // when the control validates, usually as focus leaves it, not on every keystroke.
            // WinForms rejects a second binding to the same property, so calling this twice
            // without ClearBinding in between fails.
            Binding b = DataBindings.Add(_BindedProp, bindingSource, _Source, false, DataSourceUpdateMode.OnValidation);

            // Enabling happens only after the binding was added, so an exception from
            // DataBindings.Add leaves the control's enabled state unchanged.
            Enabled = true;
         }
      }



      /// <summary>
      /// Same steps as the BindingSource overload, but bound straight to the table. The current row
      /// then follows the position of the CurrencyManager that the form's BindingContext keeps for
      /// that table, not the position of any BindingSource.
      /// </summary>
      public void
      CreateBinding(DataTable dt)
      {
         // Same guard as the other overload: without a usable column name, no binding is made and
         // Enabled is not touched.
         if(Api.IsNull(_Source) != "")
         {
            // Same update mode as the other overload, so edits reach the DataTable row only when
            // the control validates.
            DataBindings.Add(_BindedProp, dt, _Source, false, DataSourceUpdateMode.OnValidation);

            Enabled = true;
         }
      }



      public void
      ClearBinding()
      {
         // Removes every binding on the control, including any added outside this class, not only
         // the one CreateBinding made. Clearing before the reset below detaches the data source,
         // so the placeholder date cannot be written back to a row.
         DataBindings.Clear();

         // When another property was bound, Value is left as the last bound value. Only the
         // enabled state changes in that case.
         if(_BindedProp == "Value")
			{
				 // Puts a fixed date of 1 January 1900 in the now unbound box. A later
				 // CreateBinding replaces it with the row's value.
				 Value = new DateTime(1900, 1, 1);
			}

         // Disabling after the clear pairs with the Enabled = true in CreateBinding, so an unbound
         // box cannot be edited until it is bound again.
         Enabled = false;
      }

      #endregion
      #endregion
//========================================================================================
//========================================================================================
//========================================================================================

   #region IControl Members
   string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription
   {
   	// Every IControl member from here on is an explicit implementation. It can be reached only
   	// through an IControl reference, and it calls the inherited member through base, so each one
   	// behaves exactly like the underlying control member it names.
   	get
   	{
   		return base.AccessibleDefaultActionDescription;
   	}
   	set
   	{
   		base.AccessibleDefaultActionDescription = value;
   	}
   }

   string RennoRio.Interfaces.IControl.AccessibleDescription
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

   string RennoRio.Interfaces.IControl.AccessibleName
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

   System.Windows.Forms.AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole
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
   /// Read-only through the interface. The value is computed by the control from Top plus Height,
   /// so it changes whenever either of those changes.
   /// </summary>
   int RennoRio.Interfaces.IControl.Bottom
   {
   	get
   	{
   		return base.Bottom;
   	}
   }

   /// <summary>
   /// The interface exposes Bounds as set-only. Code that holds only an IControl reads position and
   /// size through Location, Size, Left, Top, Width and Height instead.
   /// </summary>
   System.Drawing.Rectangle RennoRio.Interfaces.IControl.Bounds
   {
   	set
   	{
   		base.Bounds = value;
   	}
   }

   bool RennoRio.Interfaces.IControl.CanFocus
   {
   	get
   	{
   		return base.CanFocus;
   	}
   }

   bool RennoRio.Interfaces.IControl.CanSelect
   {
   	get
   	{
   		return base.CanSelect;
   	}
   }

   /// <summary>
   /// Setting this to true routes mouse input to this control even while the pointer is outside it.
   /// </summary>
   bool RennoRio.Interfaces.IControl.Capture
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
   /// When this is false, leaving the box does not raise validation. The OnValidation bindings made
   /// by CreateBinding then have no validation step to write edited dates back on.
   /// </summary>
   bool RennoRio.Interfaces.IControl.CausesValidation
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

   System.Drawing.Rectangle RennoRio.Interfaces.IControl.ClientRectangle
   {
   	get
   	{
   		return base.ClientRectangle;
   	}
   }

   System.Drawing.Size RennoRio.Interfaces.IControl.ClientSize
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
   /// Along with ProductName and ProductVersion below, this is read by WinForms from the attributes
   /// of the assembly that defines the control's type, not from the data.
   /// </summary>
   string RennoRio.Interfaces.IControl.CompanyName
   {
   	get
   	{
   		return base.CompanyName;
   	}
   }

   bool RennoRio.Interfaces.IControl.ContainsFocus
   {
   	get
   	{
   		return base.ContainsFocus;
   	}
   }

   /// <summary>
   /// Returns the control's live child collection, so adding or removing through it changes the
   /// control itself.
   /// </summary>
   System.Windows.Forms.Control.ControlCollection RennoRio.Interfaces.IControl.Controls
   {
   	get
   	{
   		return base.Controls;
   	}
   }

   bool RennoRio.Interfaces.IControl.Created
   {
   	get
   	{
   		return base.Created;
   	}
   }

   bool RennoRio.Interfaces.IControl.IsDisposed
   {
   	get
   	{
   		return base.IsDisposed;
   	}
   }

   bool RennoRio.Interfaces.IControl.Disposing
   {
   	get
   	{
   		return base.Disposing;
   	}
   }

   /// <summary>
   /// This is the same flag that CreateBinding sets and ClearBinding clears, so a value set here is
   /// overwritten by the next bind or unbind.
   /// </summary>
   bool RennoRio.Interfaces.IControl.Enabled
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

   bool RennoRio.Interfaces.IControl.HasChildren
   {
   	get
   	{
   		return base.HasChildren;
   	}
   }

   int RennoRio.Interfaces.IControl.Height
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
   /// False until the native window exists. Invoke and BeginInvoke below need a created handle to
   /// marshal calls.
   /// </summary>
   bool RennoRio.Interfaces.IControl.IsHandleCreated
   {
   	get
   	{
   		return base.IsHandleCreated;
   	}
   }

   bool RennoRio.Interfaces.IControl.IsAccessible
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

   bool RennoRio.Interfaces.IControl.IsMirrored
   {
   	get
   	{
   		return base.IsMirrored;
   	}
   }

   int RennoRio.Interfaces.IControl.Left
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

   System.Drawing.Point RennoRio.Interfaces.IControl.Location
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

   System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin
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
   /// Renames the control itself. The name has no link to Source or to the bound column.
   /// </summary>
   string RennoRio.Interfaces.IControl.Name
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
   /// Setting Parent adds the control to the new parent's Controls collection and removes it from
   /// the old one.
   /// </summary>
   System.Windows.Forms.Control RennoRio.Interfaces.IControl.Parent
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

   string RennoRio.Interfaces.IControl.ProductName
   {
   	get
   	{
   		return base.ProductName;
   	}
   }

   string RennoRio.Interfaces.IControl.ProductVersion
   {
   	get
   	{
   		return base.ProductVersion;
   	}
   }

   bool RennoRio.Interfaces.IControl.RecreatingHandle
   {
   	get
   	{
   		return base.RecreatingHandle;
   	}
   }

   /// <summary>
   /// A non-null Region clips the control's visible and clickable area to that shape.
   /// </summary>
   System.Drawing.Region RennoRio.Interfaces.IControl.Region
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

   int RennoRio.Interfaces.IControl.Right
   {
   	get
   	{
   		return base.Right;
   	}
   }

   System.Drawing.Size RennoRio.Interfaces.IControl.Size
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

   int RennoRio.Interfaces.IControl.TabIndex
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

   bool RennoRio.Interfaces.IControl.TabStop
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

   object RennoRio.Interfaces.IControl.Tag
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

   int RennoRio.Interfaces.IControl.Top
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

   System.Windows.Forms.Control RennoRio.Interfaces.IControl.TopLevelControl
   {
   	get
   	{
   		return base.TopLevelControl;
   	}
   }

   bool RennoRio.Interfaces.IControl.UseWaitCursor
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

   bool RennoRio.Interfaces.IControl.Visible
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

   int RennoRio.Interfaces.IControl.Width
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

   System.Drawing.Size RennoRio.Interfaces.IControl.PreferredSize
   {
   	get
   	{
   		return base.PreferredSize;
   	}
   }

   System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding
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

   System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode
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
   /// Forwards straight to the base implementation. Unlike ClearBinding, this member itself neither
   /// resets Value nor touches Enabled.
   /// </summary>
   void RennoRio.Interfaces.IControl.ResetBindings()
   {
   	base.ResetBindings();
   }

   /// <summary>
   /// Queues the delegate to run on the thread that owns the control's handle and returns at once.
   /// Invoke below blocks the caller until the delegate has run.
   /// </summary>
   System.IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(System.Delegate method)
   {
   	return base.BeginInvoke(method);
   }

   void RennoRio.Interfaces.IControl.BringToFront()
   {
   	base.BringToFront();
   }

   bool RennoRio.Interfaces.IControl.Contains(System.Windows.Forms.Control ctl)
   {
   	return base.Contains(ctl);
   }

   /// <summary>
   /// Returns a new Graphics for the control's surface that the caller owns and must dispose.
   /// </summary>
   System.Drawing.Graphics RennoRio.Interfaces.IControl.CreateGraphics()
   {
   	return base.CreateGraphics();
   }

   void RennoRio.Interfaces.IControl.CreateControl()
   {
   	base.CreateControl();
   }

   System.Windows.Forms.DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object data, System.Windows.Forms.DragDropEffects allowedEffects)
   {
   	return base.DoDragDrop(data, allowedEffects);
   }

   /// <summary>
   /// Renders the control into the given bitmap at targetBounds, which is useful for previews and
   /// printing.
   /// </summary>
   void RennoRio.Interfaces.IControl.DrawToBitmap(System.Drawing.Bitmap bitmap, System.Drawing.Rectangle targetBounds)
   {
   	base.DrawToBitmap(bitmap, targetBounds);
   }

   System.Windows.Forms.Form RennoRio.Interfaces.IControl.FindForm()
   {
   	return base.FindForm();
   }

   /// <summary>
   /// Returns false when the control cannot take focus, for example while ClearBinding has left it
   /// disabled.
   /// </summary>
   bool RennoRio.Interfaces.IControl.Focus()
   {
   	return base.Focus();
   }

   /// <summary>
   /// Returns the child control under a client-area point, or null when there is none. The skip
   /// flags let invisible or disabled children be passed over.
   /// </summary>
   System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt, System.Windows.Forms.GetChildAtPointSkip skip)
   {
   	return base.GetChildAtPoint(pt, skip);
   }

   System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetChildAtPoint(System.Drawing.Point pt)
   {
   	return base.GetChildAtPoint(pt);
   }

   System.Windows.Forms.IContainerControl RennoRio.Interfaces.IControl.GetContainerControl()
   {
   	return base.GetContainerControl();
   }

   System.Windows.Forms.Control RennoRio.Interfaces.IControl.GetNextControl(System.Windows.Forms.Control ctl, bool forward)
   {
   	return base.GetNextControl(ctl, forward);
   }

   void RennoRio.Interfaces.IControl.Hide()
   {
   	base.Hide();
   }

   /// <summary>
   /// The Invalidate overloads all mark an area for repainting and return without painting. The
   /// overloads with invalidateChildren decide whether child controls are repainted too.
   /// </summary>
   void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region)
   {
   	base.Invalidate(region);
   }

   void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren)
   {
   	base.Invalidate(region, invalidateChildren);
   }

   void RennoRio.Interfaces.IControl.Invalidate()
   {
   	base.Invalidate();
   }

   void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren)
   {
   	base.Invalidate(invalidateChildren);
   }

   void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc)
   {
   	base.Invalidate(rc);
   }

   void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Rectangle rc, bool invalidateChildren)
   {
   	base.Invalidate(rc, invalidateChildren);
   }

   object RennoRio.Interfaces.IControl.Invoke(System.Delegate method)
   {
   	return base.Invoke(method);
   }

   /// <summary>
   /// Forces an immediate layout pass. The overload taking a control and property name reports what
   /// triggered the layout.
   /// </summary>
   void RennoRio.Interfaces.IControl.PerformLayout()
   {
   	base.PerformLayout();
   }

   void RennoRio.Interfaces.IControl.PerformLayout(System.Windows.Forms.Control affectedControl, string affectedProperty)
   {
   	base.PerformLayout(affectedControl, affectedProperty);
   }

   System.Drawing.Point RennoRio.Interfaces.IControl.PointToClient(System.Drawing.Point p)
   {
   	return base.PointToClient(p);
   }

   System.Drawing.Point RennoRio.Interfaces.IControl.PointToScreen(System.Drawing.Point p)
   {
   	return base.PointToScreen(p);
   }

   System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToClient(System.Drawing.Rectangle r)
   {
   	return base.RectangleToClient(r);
   }

   System.Drawing.Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(System.Drawing.Rectangle r)
   {
   	return base.RectangleToScreen(r);
   }

   /// <summary>
   /// Pairs with SuspendLayout further down. The overload without arguments performs any layout
   /// that was held back; ResumeLayout(false) only lifts the suspension.
   /// </summary>
   void RennoRio.Interfaces.IControl.ResumeLayout()
   {
   	base.ResumeLayout();
   }

   void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout)
   {
   	base.ResumeLayout(performLayout);
   }

   /// <summary>
   /// Scales location and size by the given ratio. For example, a ratio of 2 doubles a 100 by 20
   /// box to 200 by 40.
   /// </summary>
   void RennoRio.Interfaces.IControl.Scale(System.Drawing.SizeF ratio)
   {
   	base.Scale(ratio);
   }

   void RennoRio.Interfaces.IControl.Select()
   {
   	base.Select();
   }

   /// <summary>
   /// Moves focus from ctl to the next or previous control, following the flags for tab stops,
   /// nesting and wrapping. It returns whether a control was selected.
   /// </summary>
   bool RennoRio.Interfaces.IControl.SelectNextControl(System.Windows.Forms.Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
   {
   	return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
   }

   void RennoRio.Interfaces.IControl.SendToBack()
   {
   	base.SendToBack();
   }

   void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height)
   {
   	base.SetBounds(x, y, width, height);
   }

   /// <summary>
   /// The specified flags choose which of x, y, width and height are applied, so the other values
   /// are ignored.
   /// </summary>
   void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, System.Windows.Forms.BoundsSpecified specified)
   {
   	base.SetBounds(x, y, width, height, specified);
   }

   void RennoRio.Interfaces.IControl.Show()
   {
   	base.Show();
   }

   /// <summary>
   /// Each call should be matched by a ResumeLayout call, or layout stays suspended.
   /// </summary>
   void RennoRio.Interfaces.IControl.SuspendLayout()
   {
   	base.SuspendLayout();
   }

   /// <summary>
   /// Processes any pending paint messages at once, instead of waiting for the message loop.
   /// </summary>
   void RennoRio.Interfaces.IControl.Update()
   {
   	base.Update();
   }

   void RennoRio.Interfaces.IControl.ResetImeMode()
   {
   	base.ResetImeMode();
   }

   /// <summary>
   /// Each event accessor from here on attaches or detaches the handler directly on the control's
   /// own event. A handler added through IControl therefore also fires for subscribers of the
   /// class, and it is removed only by passing the same delegate instance.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged
   {
   	add
   	{
   		base.AutoSizeChanged += value;
   	}
   	remove
   	{
   		base.AutoSizeChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.BackColorChanged
   {
   	add
   	{
   		base.BackColorChanged += value;
   	}
   	remove
   	{
   		base.BackColorChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged
   {
   	add
   	{
   		base.BackgroundImageChanged += value;
   	}
   	remove
   	{
   		base.BackgroundImageChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged
   {
   	add
   	{
   		base.BackgroundImageLayoutChanged += value;
   	}
   	remove
   	{
   		base.BackgroundImageLayoutChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.BindingContextChanged
   {
   	add
   	{
   		base.BindingContextChanged += value;
   	}
   	remove
   	{
   		base.BindingContextChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged
   {
   	add
   	{
   		base.CausesValidationChanged += value;
   	}
   	remove
   	{
   		base.CausesValidationChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged
   {
   	add
   	{
   		base.ClientSizeChanged += value;
   	}
   	remove
   	{
   		base.ClientSizeChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged
   {
   	add
   	{
   		base.ContextMenuChanged += value;
   	}
   	remove
   	{
   		base.ContextMenuChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged
   {
   	add
   	{
   		base.ContextMenuStripChanged += value;
   	}
   	remove
   	{
   		base.ContextMenuStripChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.CursorChanged
   {
   	add
   	{
   		base.CursorChanged += value;
   	}
   	remove
   	{
   		base.CursorChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.DockChanged
   {
   	add
   	{
   		base.DockChanged += value;
   	}
   	remove
   	{
   		base.DockChanged -= value;
   	}
   }

   /// <summary>
   /// Fires when CreateBinding or ClearBinding changes Enabled, as well as on any other change to
   /// the flag.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.EnabledChanged
   {
   	add
   	{
   		base.EnabledChanged += value;
   	}
   	remove
   	{
   		base.EnabledChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.FontChanged
   {
   	add
   	{
   		base.FontChanged += value;
   	}
   	remove
   	{
   		base.FontChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.ForeColorChanged
   {
   	add
   	{
   		base.ForeColorChanged += value;
   	}
   	remove
   	{
   		base.ForeColorChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.LocationChanged
   {
   	add
   	{
   		base.LocationChanged += value;
   	}
   	remove
   	{
   		base.LocationChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.MarginChanged
   {
   	add
   	{
   		base.MarginChanged += value;
   	}
   	remove
   	{
   		base.MarginChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.RegionChanged
   {
   	add
   	{
   		base.RegionChanged += value;
   	}
   	remove
   	{
   		base.RegionChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged
   {
   	add
   	{
   		base.RightToLeftChanged += value;
   	}
   	remove
   	{
   		base.RightToLeftChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.SizeChanged
   {
   	add
   	{
   		base.SizeChanged += value;
   	}
   	remove
   	{
   		base.SizeChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.TabIndexChanged
   {
   	add
   	{
   		base.TabIndexChanged += value;
   	}
   	remove
   	{
   		base.TabIndexChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.TabStopChanged
   {
   	add
   	{
   		base.TabStopChanged += value;
   	}
   	remove
   	{
   		base.TabStopChanged -= value;
   	}
   }

   /// <summary>
   /// The control raises this when its text changes, so a listener here sees date changes made by
   /// the user and by bound data alike.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.TextChanged
   {
   	add
   	{
   		base.TextChanged += value;
   	}
   	remove
   	{
   		base.TextChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.VisibleChanged
   {
   	add
   	{
   		base.VisibleChanged += value;
   	}
   	remove
   	{
   		base.VisibleChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.Click
   {
   	add
   	{
   		base.Click += value;
   	}
   	remove
   	{
   		base.Click -= value;
   	}
   }

   event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded
   {
   	add
   	{
   		base.ControlAdded += value;
   	}
   	remove
   	{
   		base.ControlAdded -= value;
   	}
   }

   event System.Windows.Forms.ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved
   {
   	add
   	{
   		base.ControlRemoved += value;
   	}
   	remove
   	{
   		base.ControlRemoved -= value;
   	}
   }

   event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragDrop
   {
   	add
   	{
   		base.DragDrop += value;
   	}
   	remove
   	{
   		base.DragDrop -= value;
   	}
   }

   event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragEnter
   {
   	add
   	{
   		base.DragEnter += value;
   	}
   	remove
   	{
   		base.DragEnter -= value;
   	}
   }

   event System.Windows.Forms.DragEventHandler RennoRio.Interfaces.IControl.DragOver
   {
   	add
   	{
   		base.DragOver += value;
   	}
   	remove
   	{
   		base.DragOver -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.DragLeave
   {
   	add
   	{
   		base.DragLeave += value;
   	}
   	remove
   	{
   		base.DragLeave -= value;
   	}
   }

   event System.Windows.Forms.GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback
   {
   	add
   	{
   		base.GiveFeedback += value;
   	}
   	remove
   	{
   		base.GiveFeedback -= value;
   	}
   }

   /// <summary>
   /// HandleCreated and HandleDestroyed mark the life of the native window. The handle can be
   /// recreated during the control's lifetime, so these can fire more than once.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.HandleCreated
   {
   	add
   	{
   		base.HandleCreated += value;
   	}
   	remove
   	{
   		base.HandleCreated -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.HandleDestroyed
   {
   	add
   	{
   		base.HandleDestroyed += value;
   	}
   	remove
   	{
   		base.HandleDestroyed -= value;
   	}
   }

   event System.Windows.Forms.HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested
   {
   	add
   	{
   		base.HelpRequested += value;
   	}
   	remove
   	{
   		base.HelpRequested -= value;
   	}
   }

   event System.Windows.Forms.InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated
   {
   	add
   	{
   		base.Invalidated += value;
   	}
   	remove
   	{
   		base.Invalidated -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.PaddingChanged
   {
   	add
   	{
   		base.PaddingChanged += value;
   	}
   	remove
   	{
   		base.PaddingChanged -= value;
   	}
   }

   /// <summary>
   /// Handlers receive a Graphics owned by the paint cycle, and they must not dispose it.
   /// </summary>
   event System.Windows.Forms.PaintEventHandler RennoRio.Interfaces.IControl.Paint
   {
   	add
   	{
   		base.Paint += value;
   	}
   	remove
   	{
   		base.Paint -= value;
   	}
   }

   event System.Windows.Forms.QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag
   {
   	add
   	{
   		base.QueryContinueDrag += value;
   	}
   	remove
   	{
   		base.QueryContinueDrag -= value;
   	}
   }

   event System.Windows.Forms.QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp
   {
   	add
   	{
   		base.QueryAccessibilityHelp += value;
   	}
   	remove
   	{
   		base.QueryAccessibilityHelp -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.DoubleClick
   {
   	add
   	{
   		base.DoubleClick += value;
   	}
   	remove
   	{
   		base.DoubleClick -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.Enter
   {
   	add
   	{
   		base.Enter += value;
   	}
   	remove
   	{
   		base.Enter -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.GotFocus
   {
   	add
   	{
   		base.GotFocus += value;
   	}
   	remove
   	{
   		base.GotFocus -= value;
   	}
   }

   /// <summary>
   /// KeyDown and KeyUp carry key codes and modifiers, while KeyPress below carries the typed
   /// character.
   /// </summary>
   event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyDown
   {
   	add
   	{
   		base.KeyDown += value;
   	}
   	remove
   	{
   		base.KeyDown -= value;
   	}
   }

   event System.Windows.Forms.KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress
   {
   	add
   	{
   		base.KeyPress += value;
   	}
   	remove
   	{
   		base.KeyPress -= value;
   	}
   }

   event System.Windows.Forms.KeyEventHandler RennoRio.Interfaces.IControl.KeyUp
   {
   	add
   	{
   		base.KeyUp += value;
   	}
   	remove
   	{
   		base.KeyUp -= value;
   	}
   }

   event System.Windows.Forms.LayoutEventHandler RennoRio.Interfaces.IControl.Layout
   {
   	add
   	{
   		base.Layout += value;
   	}
   	remove
   	{
   		base.Layout -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.Leave
   {
   	add
   	{
   		base.Leave += value;
   	}
   	remove
   	{
   		base.Leave -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.LostFocus
   {
   	add
   	{
   		base.LostFocus += value;
   	}
   	remove
   	{
   		base.LostFocus -= value;
   	}
   }

   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseClick
   {
   	add
   	{
   		base.MouseClick += value;
   	}
   	remove
   	{
   		base.MouseClick -= value;
   	}
   }

   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick
   {
   	add
   	{
   		base.MouseDoubleClick += value;
   	}
   	remove
   	{
   		base.MouseDoubleClick -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged
   {
   	add
   	{
   		base.MouseCaptureChanged += value;
   	}
   	remove
   	{
   		base.MouseCaptureChanged -= value;
   	}
   }

   /// <summary>
   /// The mouse events from here on carry the button and the position in client coordinates.
   /// </summary>
   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseDown
   {
   	add
   	{
   		base.MouseDown += value;
   	}
   	remove
   	{
   		base.MouseDown -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.MouseEnter
   {
   	add
   	{
   		base.MouseEnter += value;
   	}
   	remove
   	{
   		base.MouseEnter -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.MouseLeave
   {
   	add
   	{
   		base.MouseLeave += value;
   	}
   	remove
   	{
   		base.MouseLeave -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.MouseHover
   {
   	add
   	{
   		base.MouseHover += value;
   	}
   	remove
   	{
   		base.MouseHover -= value;
   	}
   }

   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseMove
   {
   	add
   	{
   		base.MouseMove += value;
   	}
   	remove
   	{
   		base.MouseMove -= value;
   	}
   }

   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseUp
   {
   	add
   	{
   		base.MouseUp += value;
   	}
   	remove
   	{
   		base.MouseUp -= value;
   	}
   }

   event System.Windows.Forms.MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel
   {
   	add
   	{
   		base.MouseWheel += value;
   	}
   	remove
   	{
   		base.MouseWheel -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.Move
   {
   	add
   	{
   		base.Move += value;
   	}
   	remove
   	{
   		base.Move -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.Resize
   {
   	add
   	{
   		base.Resize += value;
   	}
   	remove
   	{
   		base.Resize -= value;
   	}
   }

   event System.Windows.Forms.UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues
   {
   	add
   	{
   		base.ChangeUICues += value;
   	}
   	remove
   	{
   		base.ChangeUICues -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.StyleChanged
   {
   	add
   	{
   		base.StyleChanged += value;
   	}
   	remove
   	{
   		base.StyleChanged -= value;
   	}
   }

   event System.EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged
   {
   	add
   	{
   		base.SystemColorsChanged += value;
   	}
   	remove
   	{
   		base.SystemColorsChanged -= value;
   	}
   }

   /// <summary>
   /// A handler that sets Cancel keeps focus in the box. This is the validation step that the
   /// OnValidation bindings from CreateBinding use to write edited dates back to the data source.
   /// </summary>
   event System.ComponentModel.CancelEventHandler RennoRio.Interfaces.IControl.Validating
   {
   	add
   	{
   		base.Validating += value;
   	}
   	remove
   	{
   		base.Validating -= value;
   	}
   }

   /// <summary>
   /// Fires only after Validating finished without being cancelled.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.Validated
   {
   	add
   	{
   		base.Validated += value;
   	}
   	remove
   	{
   		base.Validated -= value;
   	}
   }

   /// <summary>
   /// Fires when Parent changes, including when the control is added to or removed from a
   /// container.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.ParentChanged
   {
   	add
   	{
   		base.ParentChanged += value;
   	}
   	remove
   	{
   		base.ParentChanged -= value;
   	}
   }

   /// <summary>
   /// Last of the forwarded events. Any member added to IControl needs a matching explicit
   /// forwarder here before the class compiles again.
   /// </summary>
   event System.EventHandler RennoRio.Interfaces.IControl.ImeModeChanged
   {
   	add
   	{
   		base.ImeModeChanged += value;
   	}
   	remove
   	{
   		base.ImeModeChanged -= value;
   	}
   }
   #endregion
}
}
