/*
 * Provides a numeric input control, built on DoubleInputReadOnlyPro, that can be attached to a
 * data source by naming a source member and a control property. Callers set Source and
 * BindedProperty, then call one CreateBinding overload, which adds the binding and enables the
 * control. Later, ClearBinding drops every binding, resets the value and disables the control. The
 * IControl region exposes inherited Control properties and events through the IControl interface
 * by forwarding each one straight to the base class, so code that only holds an IControl can still
 * size, place, enable and listen to this control.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Security.Permissions;
using System.Security.Cryptography;
using MercatorApi;
using RennoRio.Interfaces;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// ToolboxItem(false) keeps the class from appearing in the designer Toolbox.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableDoubleInput : DoubleInputReadOnlyPro, IBindableControl, IControl
    {
        public BindableDoubleInput()
            : base()
        {
            // Increment is set here in the constructor, so any value a designer or caller assigns
            // afterward replaces this zero.
            this.Increment = 0;
        }
        
        /// <summary>
        /// Backing field for Source. It starts as an empty string to match the DefaultValue
        /// attribute, so the designer only serializes Source once it has been changed.
        /// </summary>
        private string defaultSource = "";
        [DefaultValue("")]
        [Category("Data")]
        [Description("Mercator : field in the bounded DataTable")]
        public string Source
        {
            get { return defaultSource; }
            set { defaultSource = value; }
        }

        /// <summary>
        /// Backing field for BindedProperty. It starts as Value to match its DefaultValue
        /// attribute, and ClearBinding compares it against that same literal.
        /// </summary>
        private string defaultBindedProperty = "Value";
        [Description("Mercator : binded property of this control")]
        [DefaultValue("Value")]
        [Category("Data")]
        public string BindedProperty
        {
            get { return defaultBindedProperty; }
            set { defaultBindedProperty = value; }
        }

        /// <summary>
        /// Binds through a BindingSource, so the control follows that source's current item. Calls
        /// should alternate with ClearBinding, because DataBindings does not accept two bindings
        /// for the same control property.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // Binding when it has a Source
            if ( Api.IsNull(defaultSource) != "" )
            {
                // Passing false turns off formatting on the Binding. OnValidation writes the
                // control's value back to the source only when the control validates, for example
                // when focus leaves it, rather than on every change.
                Binding binding1 = this.DataBindings.Add(defaultBindedProperty, bindingSource, defaultSource, false, DataSourceUpdateMode.OnValidation);
            }
            // Enabling happens even when no binding was added, so an instance with an empty Source
            // still becomes editable after CreateBinding.
            this.Enabled = true;
        }

        /// <summary>
        /// Same steps as the BindingSource overload, but binds straight to a DataTable. The
        /// position then comes from the BindingContext entry for the table itself, which is
        /// separate from the entry for any BindingSource wrapping the same table.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            // Binding when it has a Source
            if ( Api.IsNull(defaultSource) != "" )
            {
                // Same arguments as the other overload, so the binding behaves the same once it is
                // made: no formatting, and the value is written back on validation.
                Binding binding1 = this.DataBindings.Add(defaultBindedProperty, dt, defaultSource, false, DataSourceUpdateMode.OnValidation);
            }
            this.Enabled = true;
        }

        /// <summary>
        /// Undoes CreateBinding by removing every entry in DataBindings, including any added
        /// outside this class, then resets and disables the control. The bindings go first so that
        /// the reset below no longer belongs to the previously bound row.
        /// </summary>
        public void ClearBinding()
        {
            this.DataBindings.Clear();
            // With any BindedProperty other than Value, the control keeps the number it last
            // showed, though it is still disabled on the next line.
            if ( defaultBindedProperty == "Value" ) Value = 0;
            // Disabling mirrors the enable in CreateBinding, so an unbound control cannot be
            // edited until the next CreateBinding call.
            this.Enabled = false;
        }

        #region IControl Members

        /// <summary>
        /// Each IControl member is implemented explicitly, so it is reachable only through an
        /// IControl reference. The getter and setter forward to the inherited Control member
        /// through base, which keeps the call from resolving back to this explicit implementation.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get
            {
                return base.AccessibleDefaultActionDescription;
            }
            set
            {
                base.AccessibleDefaultActionDescription = value;
            }
        }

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
        /// Members such as Bottom expose only a getter through IControl, because the inherited
        /// value is computed from the control's position and size.
        /// </summary>
        int IControl.Bottom
        {
            get { return base.Bottom; }
        }

        /// <summary>
        /// Bounds is set-only through IControl. Reading the bounds needs a Control reference or the
        /// separate Location and Size members.
        /// </summary>
        Rectangle IControl.Bounds { set => base.Bounds = value; }

        bool IControl.CanFocus
        {
            get { return base.CanFocus; }
        }

        bool IControl.CanSelect
        {
            get { return base.CanSelect; }
        }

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

        Rectangle IControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }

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

        string IControl.CompanyName
        {
            get { return base.CompanyName; }
        }

        bool IControl.ContainsFocus
        {
            get { return base.ContainsFocus; }
        }

        Control.ControlCollection IControl.Controls
        {
            get { return base.Controls; }
        }

        bool IControl.Created
        {
            get { return base.Created; }
        }

        bool IControl.IsDisposed
        {
            get { return base.IsDisposed; }
        }

        bool IControl.Disposing
        {
            get { return base.Disposing; }
        }

        /// <summary>
        /// Setting Enabled through IControl reaches the same base property that CreateBinding and
        /// ClearBinding switch. A caller holding an IControl can therefore change the enabled state
        /// those methods leave behind.
        /// </summary>
        bool IControl.Enabled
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

        bool IControl.HasChildren
        {
            get { return base.HasChildren; }
        }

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

        bool IControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }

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

        bool IControl.IsMirrored
        {
            get { return base.IsMirrored; }
        }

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

        Padding IControl.Margin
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
        /// Name forwards to the inherited control name. It plays no part in binding, which uses
        /// Source and BindedProperty instead.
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
        /// Assigning Parent through IControl behaves as the inherited property does, moving the
        /// control into that parent's Controls collection.
        /// </summary>
        Control IControl.Parent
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

        string IControl.ProductName
        {
            get { return base.ProductName; }
        }

        string IControl.ProductVersion
        {
            get { return base.ProductVersion; }
        }

        bool IControl.RecreatingHandle
        {
            get { return base.RecreatingHandle; }
        }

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

        int IControl.Right
        {
            get { return base.Right; }
        }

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

        Control IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }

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

        Size IControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }

        Padding IControl.Padding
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
        /// Event accessors forward to the inherited public event of the same name. Inside an
        /// explicit implementation, this.AutoSizeChanged resolves to the Control event rather than
        /// the interface event, so a handler added through IControl is stored with handlers added
        /// directly and can be removed either way.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { this.AutoSizeChanged += value; }
            remove { this.AutoSizeChanged -= value; }
        }


        event EventHandler IControl.BackColorChanged
        {
            add { this.BackColorChanged += value; }
            remove { this.BackColorChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageChanged
        {
            add { this.BackgroundImageChanged += value; }
            remove { this.BackgroundImageChanged -= value; }
        }

        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { this.BackgroundImageLayoutChanged += value; }
            remove { this.BackgroundImageLayoutChanged -= value; }
        }

        event EventHandler IControl.BindingContextChanged
        {
            add { this.BindingContextChanged += value; }
            remove { this.BindingContextChanged -= value; }
        }

        event EventHandler IControl.CausesValidationChanged
        {
            add { this.CausesValidationChanged += value; }
            remove { this.CausesValidationChanged -= value; }
        }

        event EventHandler IControl.ClientSizeChanged
        {
            add { this.ClientSizeChanged += value; }
            remove { this.ClientSizeChanged -= value; }
        }

        event EventHandler IControl.ContextMenuChanged
        {
            add { this.ContextMenuChanged += value; }
            remove { this.ContextMenuChanged -= value; }
        }

        event EventHandler IControl.ContextMenuStripChanged
        {
            add { this.ContextMenuStripChanged += value; }
            remove { this.ContextMenuStripChanged -= value; }
        }

        event EventHandler IControl.CursorChanged
        {
            add { this.CursorChanged += value; }
            remove { this.CursorChanged -= value; }
        }

        event EventHandler IControl.DockChanged
        {
            add { this.DockChanged += value; }
            remove { this.DockChanged -= value; }
        }

        /// <summary>
        /// Handlers added here through IControl also run when CreateBinding or ClearBinding changes
        /// Enabled.
        /// </summary>
        event EventHandler IControl.EnabledChanged
        {
            add { this.EnabledChanged += value; }
            remove { this.EnabledChanged -= value; }
        }

        event EventHandler IControl.FontChanged
        {
            add { this.FontChanged += value; }
            remove { this.FontChanged -= value; }
        }

        event EventHandler IControl.ForeColorChanged
        {
            add { this.ForeColorChanged += value; }
            remove { this.ForeColorChanged -= value; }
        }

        event EventHandler IControl.LocationChanged
        {
            add { this.LocationChanged += value; }
            remove { this.LocationChanged -= value; }
        }

        event EventHandler IControl.MarginChanged
        {
            add { this.MarginChanged += value; }
            remove { this.MarginChanged -= value; }
        }

        event EventHandler IControl.RegionChanged
        {
            add { this.RegionChanged += value; }
            remove { this.RegionChanged -= value; }
        }

        event EventHandler IControl.RightToLeftChanged
        {
            add { this.RightToLeftChanged += value; }
            remove { this.RightToLeftChanged -= value; }
        }

        event EventHandler IControl.SizeChanged
        {
            add { this.SizeChanged += value; }
            remove { this.SizeChanged -= value; }
        }

        event EventHandler IControl.TabIndexChanged
        {
            add { this.TabIndexChanged += value; }
            remove { this.TabIndexChanged -= value; }
        }

        event EventHandler IControl.TabStopChanged
        {
            add { this.TabStopChanged += value; }
            remove { this.TabStopChanged -= value; }
        }

        event EventHandler IControl.TextChanged
        {
            add { this.TextChanged += value; }
            remove { this.TextChanged -= value; }
        }

        event EventHandler IControl.VisibleChanged
        {
            add { this.VisibleChanged += value; }
            remove { this.VisibleChanged -= value; }
        }

        event EventHandler IControl.Click
        {
            add { this.Click += value; }
            remove { this.Click -= value; }
        }

        event ControlEventHandler IControl.ControlAdded
        {
            add { this.ControlAdded += value; }
            remove { this.ControlAdded -= value; }
        }

        event ControlEventHandler IControl.ControlRemoved
        {
            add { this.ControlRemoved += value; }
            remove { this.ControlRemoved -= value; }
        }

        event DragEventHandler IControl.DragDrop
        {
            add { this.DragDrop += value; }
            remove { this.DragDrop -= value; }
        }

        event DragEventHandler IControl.DragEnter
        {
            add { this.DragEnter += value; }
            // This remove accessor omits this, but the name resolves to the same inherited
            // DragEnter event as the add accessor.
            remove { DragEnter -= value; }
        }

        event DragEventHandler IControl.DragOver
        {
            add { this.DragOver += value; }
            remove { this.DragOver -= value; }
        }

        event EventHandler IControl.DragLeave
        {
            add { this.DragLeave += value; }
            remove { this.DragLeave -= value; }
        }

        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { this.GiveFeedback += value; }
            remove { this.GiveFeedback -= value; }
        }

        event EventHandler IControl.HandleCreated
        {
            add { this.HandleCreated += value; }
            remove { this.HandleCreated -= value; }
        }

        event EventHandler IControl.HandleDestroyed
        {
            add { this.HandleDestroyed += value; }
            remove { this.HandleDestroyed -= value; }
        }

        event HelpEventHandler IControl.HelpRequested
        {
            add { this.HelpRequested += value; }
            remove { this.HelpRequested -= value; }
        }

        event InvalidateEventHandler IControl.Invalidated
        {
            add { this.Invalidated += value; }
            remove { this.Invalidated -= value; }
        }

        event EventHandler IControl.PaddingChanged
        {
            add { this.PaddingChanged += value; }
            remove { this.PaddingChanged -= value; }
        }

        event PaintEventHandler IControl.Paint
        {
            add { this.Paint += value; }
            remove { this.Paint -= value; }
        }

        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { this.QueryContinueDrag += value; }
            remove { this.QueryContinueDrag -= value; }
        }

        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { this.QueryAccessibilityHelp += value; }
            remove { this.QueryAccessibilityHelp -= value; }
        }

        event EventHandler IControl.DoubleClick
        {
            add { this.DoubleClick += value; }
            remove { this.DoubleClick -= value; }
        }

        event EventHandler IControl.Enter
        {
            add { this.Enter += value; }
            remove { this.Enter -= value; }
        }

        event EventHandler IControl.GotFocus
        {
            add { this.GotFocus += value; }
            remove { this.GotFocus -= value; }
        }

        event KeyEventHandler IControl.KeyDown
        {
            add { this.KeyDown += value; }
            remove { this.KeyDown -= value; }
        }

        event KeyPressEventHandler IControl.KeyPress
        {
            add { this.KeyPress += value; }
            remove { this.KeyPress -= value; }
        }

        event KeyEventHandler IControl.KeyUp
        {
            add { this.KeyUp += value; }
            remove { this.KeyUp -= value; }
        }

        event LayoutEventHandler IControl.Layout
        {
            add { this.Layout += value; }
            remove { this.Layout -= value; }
        }

        event EventHandler IControl.Leave
        {
            add { this.Leave += value; }
            remove { this.Leave -= value; }
        }

        event EventHandler IControl.LostFocus
        {
            add { this.LostFocus += value; }
            remove { this.LostFocus -= value; }
        }

        event MouseEventHandler IControl.MouseClick
        {
            add { this.MouseClick += value; }
            remove { this.MouseClick -= value; }
        }

        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { this.MouseDoubleClick += value; }
            remove { this.MouseDoubleClick -= value; }
        }

        event EventHandler IControl.MouseCaptureChanged
        {
            add { this.MouseCaptureChanged += value; }
            remove { this.MouseCaptureChanged -= value; }
        }

        event MouseEventHandler IControl.MouseDown
        {
            add { this.MouseDown += value; }
            remove { this.MouseDown -= value; }
        }

        event EventHandler IControl.MouseEnter
        {
            add { this.MouseEnter += value; }
            remove { this.MouseEnter -= value; }
        }

        event EventHandler IControl.MouseLeave
        {
            add { this.MouseLeave += value; }
            remove { this.MouseLeave -= value; }
        }

        event EventHandler IControl.MouseHover
        {
            add { this.MouseHover += value; }
            remove { this.MouseHover -= value; }
        }

        event MouseEventHandler IControl.MouseMove
        {
            add { this.MouseMove += value; }
            remove { this.MouseMove -= value; }
        }

        event MouseEventHandler IControl.MouseUp
        {
            add { this.MouseUp += value; }
            remove { this.MouseUp -= value; }
        }

        event MouseEventHandler IControl.MouseWheel
        {
            add { this.MouseWheel += value; }
            remove { this.MouseWheel -= value; }
        }

        event EventHandler IControl.Move
        {
            add { this.Move += value; }
            remove { this.Move -= value; }
        }

        event EventHandler IControl.Resize
        {
            add { this.Resize += value; }
            remove { this.Resize -= value; }
        }

        event UICuesEventHandler IControl.ChangeUICues
        {
            add { this.ChangeUICues += value; }
            remove { this.ChangeUICues -= value; }
        }

        event EventHandler IControl.StyleChanged
        {
            add { this.StyleChanged += value; }
            remove { this.StyleChanged -= value; }
        }

        event EventHandler IControl.SystemColorsChanged
        {
            add { this.SystemColorsChanged += value; }
            remove { this.SystemColorsChanged -= value; }
        }

        /// <summary>
        /// Validating and Validated forward like the other events. Validation of this control is
        /// also when the bindings made by CreateBinding write the value back, since they use
        /// DataSourceUpdateMode.OnValidation.
        /// </summary>
        event CancelEventHandler IControl.Validating
        {
            add { this.Validating += value; }
            remove { this.Validating -= value; }
        }

        event EventHandler IControl.Validated
        {
            add { this.Validated += value; }
            remove { this.Validated -= value; }
        }

        event EventHandler IControl.ParentChanged
        {
            add { this.ParentChanged += value; }
            remove { this.ParentChanged -= value; }
        }

        /// <summary>
        /// ImeModeChanged is the last forwarded event. Any member added to IControl needs a
        /// matching explicit forwarder in this class, or the class will not compile.
        /// </summary>
        event EventHandler IControl.ImeModeChanged
        {
            add { this.ImeModeChanged += value; }
            remove { this.ImeModeChanged -= value; }
        }

        #endregion
    }
}
