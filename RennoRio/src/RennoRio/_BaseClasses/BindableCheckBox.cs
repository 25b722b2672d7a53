/*
 * Extends CheckBoxXReadOnly so that a form can bind one of its properties, Checked by default, to
 * a named column of a DataTable. The column is reached either directly from a table or through a
 * BindingSource whose DataSource is a DataSet. CreateBinding adds the binding at most once per
 * cycle and enables the control only when Source names an existing column. ClearBinding removes
 * the bindings, disables the control and re-arms CreateBinding, so the calls run bind, clear, bind
 * when the data changes. On the first parent visibility change at run time, the caption may be
 * replaced by a language-dependent text built from TextE and TextN. The IControl members forward
 * to the base control so that code holding the interface reaches the underlying WinForms control.
 */
using System;
using System.Windows.Forms;
using System.Data;
using System.ComponentModel;
using System.Drawing;
using MercatorApi;

namespace RennoRio._BaseClasses
{
    /// <summary>
    /// ToolboxItem(false) keeps this class out of the designer toolbox. The Description, Category
    /// and DefaultValue attributes on the properties below only affect how the property grid shows
    /// them and whether the designer serializes a value that equals its default.
    /// </summary>
    [ToolboxItem(false), DesignerCategory("")]
    public class BindableCheckBox : CheckBoxXReadOnly, RennoRio.Interfaces.IBindableControl
    {
        /// <summary>
        /// Set once either CreateBinding overload has added a binding, and cleared only by
        /// ClearBinding. While it is true, further CreateBinding calls do nothing. This keeps a
        /// second binding on the same property out of DataBindings, where WinForms would reject it.
        /// </summary>
        private bool CheckBoundComplete;
        /// <summary>
        /// Makes the caption step in OnParentVisibleChanged run only once per instance. Nothing in
        /// the shown code resets it, and no event handler is attached through it; it only records
        /// that the step has run.
        /// </summary>
        private bool AddEventHandlerComplete;

        public BindableCheckBox()
        {
        }

        /// <summary>
        /// Column name in the bound DataTable. An empty value makes both CreateBinding overloads
        /// skip binding. Changing it after a binding exists has no effect until ClearBinding resets
        /// the guard.
        /// </summary>
        private string strSource = "";
        [Description("Mercator : field in the bounded DataTable"), DefaultValue(""), Category("Data"),]
        public string Source
        {
            get { return strSource; }
            set { strSource = value; }
        }

        /// <summary>
        /// Name of this control's property that receives the column value, passed unchanged to
        /// DataBindings.Add, so it must name a property of this control. ClearBinding resets the
        /// checked state only while this is still "Checked".
        /// </summary>
        private string strBindedProperty = "Checked";
        [Description("Mercator : binded property of this control"), DefaultValue("Checked"), Category("Data"),]
        public string BindedProperty
        {
            get { return strBindedProperty; }
            set { strBindedProperty = value; }
        }

        /// <summary>
        /// A non-empty TextN is what triggers the caption step in OnParentVisibleChanged. A TextE
        /// set without a TextN is therefore never applied.
        /// </summary>
        private string strTextN = "";

        [Description("Text en NL"), Category("Appearance"), DefaultValue("")]
        public string TextN
        {
            get { return strTextN; }
            set { strTextN = value; }
        }

        private string strTextE = "";
        /// <summary>
        /// Read only when TextN is non-empty. It is then passed together with TextN, Globals.Langue
        /// and the current Text to _Divers.Iif_langue.
        /// </summary>
        [Description("Text en EN"), DefaultValue(""), Category("Appearance")]
        public string TextE
        {
            get { return strTextE; }
            set { strTextE = value; }
        }

        /// <summary>
        /// Binds through a BindingSource, so the control follows that source's current row together
        /// with other controls sharing it. The DataSet and table checks run before the guard, so
        /// they throw even when the control is already bound. An empty Source, an existing binding
        /// or a missing column all end quietly with nothing changed. Example: a DataSet holding
        /// table "Orders", DataMember "Orders" and Source "Paid" binds Checked to the Paid column;
        /// without a Paid column the control keeps its previous Enabled state.
        /// </summary>
        public void CreateBinding(BindingSource bindingSource)
        {
            // The is test is also false for a null DataSource, so a BindingSource with no data
            // throws here.
            if (!(bindingSource.DataSource is DataSet))
                throw new ApplicationException("BindingSource must contain a DataSet as 'DataSource'.");
            DataSet ds = (DataSet)bindingSource.DataSource;
            // DataMember must be the exact name of a table in that DataSet; otherwise the
            // exception reports the DataMember that was not found.
            if (!ds.Tables.Contains(bindingSource.DataMember))
                throw new ApplicationException(string.Format("DataTable '{0}' not in 'bindingSource.DataSource'.", bindingSource.DataMember));
            DataTable dt = ds.Tables[bindingSource.DataMember];
            // Binding goes ahead only when all three conditions hold: Source is non-empty after
            // Api.IsNull, no binding is in place yet, and the table has a column of that name.
            if (Api.IsNull(strSource) != "" && !CheckBoundComplete && dt.Columns.Contains(strSource))
            {
                // formattingEnabled is false, so no formatting or parsing is applied between the
                // column and the property. OnValidation writes the control's value back to the row
                // when the control validates, rather than on every change.
                Binding binding = this.DataBindings.Add(strBindedProperty, bindingSource, strSource, false, DataSourceUpdateMode.OnValidation);
                // Enabling happens only here and in the other overload. A control whose Source
                // cannot be matched therefore stays as it was, which is disabled after a
                // ClearBinding.
                this.Enabled = true;
                CheckBoundComplete = true;
            }
        }
        /// <summary>
        /// Binds straight to a DataTable, with no DataSet or DataMember checks. The position is
        /// then tracked by the control's BindingContext for that table, which is separate from any
        /// BindingSource placed over the same table. An empty Source, an existing binding or a
        /// missing column leave the control unchanged.
        /// </summary>
        public void CreateBinding(DataTable dt)
        {
            if (Api.IsNull(strSource) != "" && !CheckBoundComplete)
            {
                if (dt.Columns.Contains(strSource))
                {
                    // Uses the same options as the BindingSource overload: no formatting, and
                    // write-back on validation.
                    Binding binding = this.DataBindings.Add(strBindedProperty, dt, strSource, false, DataSourceUpdateMode.OnValidation);
                    this.Enabled = true;
                    CheckBoundComplete = true;
                }
            }
        }
        /// <summary>
        /// Undoes a CreateBinding so that another source can be bound. The guard is reset, and the
        /// control stays disabled until a later CreateBinding finds its column.
        /// </summary>
        public void ClearBinding()
        {
            // Removes every binding in DataBindings, including any that CreateBinding did not add.
            // It runs before the reset below, so the cleared checked state has no binding through
            // which it could reach the previous row.
            this.DataBindings.Clear();
            // Only the checked state is reset. When BindedProperty names another property, that
            // property keeps its last bound value.
            if (strBindedProperty == "Checked")
                this.Checked = false;
            this.Enabled = false;
            this.CheckBoundComplete = false;
        }

        #region Evenement du composant

        /// <summary>
        /// Runs on every parent visibility change but does its work only the first time it is
        /// called at run time, when Globals.DesignModeFlag is false. The base call comes first so
        /// the base control's own handling of the change still happens.
        /// </summary>
        protected override void OnParentVisibleChanged(EventArgs e)
        {
            base.OnParentVisibleChanged(e);

            //Gestion de la langues des libellés
            if (!AddEventHandlerComplete && !Globals.DesignModeFlag)
            {
                // The flag is set before the TextN test. If TextN is empty at that moment, the
                // caption is never revisited, even if TextN is set later.
                AddEventHandlerComplete = true;
                // With TextN set, Text becomes the result of _Divers.Iif_langue(Globals.Langue,
                // TextE, TextN, current Text) with every "MercatorError" occurrence removed. For
                // example, a result of "MercatorError" alone leaves an empty caption.
                if (Api.IsNull(strTextN) != "")
                    this.Text = _Divers.Iif_langue(Globals.Langue, strTextE, strTextN, this.Text).Replace("MercatorError", "");

            }
        }

        #endregion

        #region Implementation du meta-composant Mercator réutilisable

        //Propriétés de l'interface Icontrol
        string RennoRio.Interfaces.IControl.AccessibleDefaultActionDescription { get { return base.AccessibleDefaultActionDescription; } set { base.AccessibleDefaultActionDescription = value; } }
        /// <summary>
        /// Each IControl member in this region is an explicit interface implementation that
        /// forwards to the inherited member of the same name. Callers holding an IControl therefore
        /// read and change this same checkbox, and these members are reachable only through the
        /// interface.
        /// </summary>
        string RennoRio.Interfaces.IControl.AccessibleDescription { get { return base.AccessibleDescription; } set { base.AccessibleDescription = value; } }
        string RennoRio.Interfaces.IControl.AccessibleName { get { return base.AccessibleName; } set { base.AccessibleName = value; } }
        AccessibleRole RennoRio.Interfaces.IControl.AccessibleRole { get { return base.AccessibleRole; } set { base.AccessibleRole = value; } }
        int RennoRio.Interfaces.IControl.Bottom { get { return base.Bottom; } }

        /// <summary>
        /// Bounds is write-only through the interface because it has no getter. Callers read
        /// position and size through Location, Size or the edge properties.
        /// </summary>
        Rectangle RennoRio.Interfaces.IControl.Bounds
        {
            set { base.Bounds = value; }
        }

        bool RennoRio.Interfaces.IControl.CanFocus { get { return base.CanFocus; } }
        bool RennoRio.Interfaces.IControl.CanSelect { get { return base.CanSelect; } }
        bool RennoRio.Interfaces.IControl.Capture { get { return base.Capture; } set { base.Capture = value; } }
        bool RennoRio.Interfaces.IControl.CausesValidation { get { return base.CausesValidation; } set { base.CausesValidation = value; } }
        Rectangle RennoRio.Interfaces.IControl.ClientRectangle { get { return base.ClientRectangle; } }
        Size RennoRio.Interfaces.IControl.ClientSize { get { return base.ClientSize; } set { base.ClientSize = value; } }
        string RennoRio.Interfaces.IControl.CompanyName { get { return base.CompanyName; } }
        bool RennoRio.Interfaces.IControl.ContainsFocus { get { return base.ContainsFocus; } }
        Control.ControlCollection RennoRio.Interfaces.IControl.Controls { get { return base.Controls; } }
        bool RennoRio.Interfaces.IControl.Created { get { return base.Created; } }

        bool RennoRio.Interfaces.IControl.IsDisposed { get { return base.IsDisposed; } }
        bool RennoRio.Interfaces.IControl.Disposing { get { return base.Disposing; } }
        /// <summary>
        /// Setting Enabled through the interface bypasses CreateBinding and ClearBinding, so it can
        /// enable a control that has no binding.
        /// </summary>
        bool RennoRio.Interfaces.IControl.Enabled { get { return base.Enabled; } set { base.Enabled = value; } }
        bool RennoRio.Interfaces.IControl.HasChildren { get { return base.HasChildren; } }
        int RennoRio.Interfaces.IControl.Height { get { return base.Height; } set { base.Height = value; } }
        bool RennoRio.Interfaces.IControl.IsHandleCreated { get { return base.IsHandleCreated; } }
        bool RennoRio.Interfaces.IControl.IsAccessible { get { return base.IsAccessible; } set { base.IsAccessible = value; } }
        bool RennoRio.Interfaces.IControl.IsMirrored { get { return base.IsMirrored; } }
        int RennoRio.Interfaces.IControl.Left { get { return base.Left; } set { base.Left = value; } }
        Point RennoRio.Interfaces.IControl.Location { get { return base.Location; } set { base.Location = value; } }
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Margin { get { return base.Margin; } set { base.Margin = value; } }
        string RennoRio.Interfaces.IControl.Name { get { return base.Name; } set { base.Name = value; } }
        /// <summary>
        /// Setting Parent through the interface re-parents this control exactly as setting
        /// Control.Parent would.
        /// </summary>
        Control RennoRio.Interfaces.IControl.Parent { get { return base.Parent; } set { base.Parent = value; } }
        string RennoRio.Interfaces.IControl.ProductName { get { return base.ProductName; } }
        string RennoRio.Interfaces.IControl.ProductVersion { get { return base.ProductVersion; } }
        bool RennoRio.Interfaces.IControl.RecreatingHandle { get { return base.RecreatingHandle; } }
        System.Drawing.Region RennoRio.Interfaces.IControl.Region { get { return base.Region; } set { base.Region = value; } }
        int RennoRio.Interfaces.IControl.Right { get { return base.Right; } }
        Size RennoRio.Interfaces.IControl.Size { get { return base.Size; } set { base.Size = value; } }
        int RennoRio.Interfaces.IControl.TabIndex { get { return base.TabIndex; } set { base.TabIndex = value; } }
        bool RennoRio.Interfaces.IControl.TabStop { get { return base.TabStop; } set { base.TabStop = value; } }
        object RennoRio.Interfaces.IControl.Tag { get { return base.Tag; } set { base.Tag = value; } }
        int RennoRio.Interfaces.IControl.Top { get { return base.Top; } set { base.Top = value; } }
        Control RennoRio.Interfaces.IControl.TopLevelControl { get { return base.TopLevelControl; } }
        bool RennoRio.Interfaces.IControl.UseWaitCursor { get { return base.UseWaitCursor; } set { base.UseWaitCursor = value; } }
        bool RennoRio.Interfaces.IControl.Visible { get { return base.Visible; } set { base.Visible = value; } }
        int RennoRio.Interfaces.IControl.Width { get { return base.Width; } set { base.Width = value; } }
        Size RennoRio.Interfaces.IControl.PreferredSize { get { return base.PreferredSize; } }
        System.Windows.Forms.Padding RennoRio.Interfaces.IControl.Padding { get { return base.Padding; } set { base.Padding = value; } }
        System.Windows.Forms.ImeMode RennoRio.Interfaces.IControl.ImeMode { get { return base.ImeMode; } set { base.ImeMode = value; } }

        //Evenements de l'interface Icontrol
        event EventHandler RennoRio.Interfaces.IControl.AutoSizeChanged { add { base.AutoSizeChanged += value; } remove { base.AutoSizeChanged -= value; } }
        /// <summary>
        /// Each event accessor hands the delegate straight to the base event. Handlers added
        /// through IControl are therefore the same subscriptions as those added on the control, and
        /// removing the same delegate by either path detaches them.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.BackColorChanged { add { base.BackColorChanged += value; } remove { base.BackColorChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageChanged { add { base.BackgroundImageChanged += value; } remove { base.BackgroundImageChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.BackgroundImageLayoutChanged { add { base.BackgroundImageLayoutChanged += value; } remove { base.BackgroundImageLayoutChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.BindingContextChanged { add { base.BindingContextChanged += value; } remove { base.BindingContextChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.CausesValidationChanged { add { base.CausesValidationChanged += value; } remove { base.CausesValidationChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ClientSizeChanged { add { base.ClientSizeChanged += value; } remove { base.ClientSizeChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ContextMenuChanged { add { base.ContextMenuChanged += value; } remove { base.ContextMenuChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ContextMenuStripChanged { add { base.ContextMenuStripChanged += value; } remove { base.ContextMenuStripChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.CursorChanged { add { base.CursorChanged += value; } remove { base.CursorChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.DockChanged { add { base.DockChanged += value; } remove { base.DockChanged -= value; } }
        /// <summary>
        /// Fires when CreateBinding enables the control or ClearBinding disables it, provided the
        /// state actually changes.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.EnabledChanged { add { base.EnabledChanged += value; } remove { base.EnabledChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.FontChanged { add { base.FontChanged += value; } remove { base.FontChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ForeColorChanged { add { base.ForeColorChanged += value; } remove { base.ForeColorChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.LocationChanged { add { base.LocationChanged += value; } remove { base.LocationChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.MarginChanged { add { base.MarginChanged += value; } remove { base.MarginChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.RegionChanged { add { base.RegionChanged += value; } remove { base.RegionChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.RightToLeftChanged { add { base.RightToLeftChanged += value; } remove { base.RightToLeftChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.SizeChanged { add { base.SizeChanged += value; } remove { base.SizeChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.TabIndexChanged { add { base.TabIndexChanged += value; } remove { base.TabIndexChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.TabStopChanged { add { base.TabStopChanged += value; } remove { base.TabStopChanged -= value; } }
        /// <summary>
        /// Subscribers also see the caption step in OnParentVisibleChanged whenever it changes
        /// Text.
        /// </summary>
        event EventHandler RennoRio.Interfaces.IControl.TextChanged { add { base.TextChanged += value; } remove { base.TextChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.VisibleChanged { add { base.VisibleChanged += value; } remove { base.VisibleChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Click { add { base.Click += value; } remove { base.Click -= value; } }
        event ControlEventHandler RennoRio.Interfaces.IControl.ControlAdded { add { base.ControlAdded += value; } remove { base.ControlAdded -= value; } }
        event ControlEventHandler RennoRio.Interfaces.IControl.ControlRemoved { add { base.ControlRemoved += value; } remove { base.ControlRemoved -= value; } }
        event DragEventHandler RennoRio.Interfaces.IControl.DragDrop { add { base.DragDrop += value; } remove { base.DragDrop -= value; } }
        event DragEventHandler RennoRio.Interfaces.IControl.DragEnter { add { base.DragEnter += value; } remove { base.DragEnter -= value; } }
        event DragEventHandler RennoRio.Interfaces.IControl.DragOver { add { base.DragOver += value; } remove { base.DragOver -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.DragLeave { add { base.DragLeave += value; } remove { base.DragLeave -= value; } }
        event GiveFeedbackEventHandler RennoRio.Interfaces.IControl.GiveFeedback { add { base.GiveFeedback += value; } remove { base.GiveFeedback -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.HandleCreated { add { base.HandleCreated += value; } remove { base.HandleCreated -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.HandleDestroyed { add { base.HandleDestroyed += value; } remove { base.HandleDestroyed -= value; } }
        event HelpEventHandler RennoRio.Interfaces.IControl.HelpRequested { add { base.HelpRequested += value; } remove { base.HelpRequested -= value; } }
        event InvalidateEventHandler RennoRio.Interfaces.IControl.Invalidated { add { base.Invalidated += value; } remove { base.Invalidated -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.PaddingChanged { add { base.PaddingChanged += value; } remove { base.PaddingChanged -= value; } }
        event PaintEventHandler RennoRio.Interfaces.IControl.Paint { add { base.Paint += value; } remove { base.Paint -= value; } }
        event QueryContinueDragEventHandler RennoRio.Interfaces.IControl.QueryContinueDrag { add { base.QueryContinueDrag += value; } remove { base.QueryContinueDrag -= value; } }
        event QueryAccessibilityHelpEventHandler RennoRio.Interfaces.IControl.QueryAccessibilityHelp { add { base.QueryAccessibilityHelp += value; } remove { base.QueryAccessibilityHelp -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.DoubleClick { add { base.DoubleClick += value; } remove { base.DoubleClick -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Enter { add { base.Enter += value; } remove { base.Enter -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.GotFocus { add { base.GotFocus += value; } remove { base.GotFocus -= value; } }
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyDown { add { base.KeyDown += value; } remove { base.KeyDown -= value; } }
        event KeyPressEventHandler RennoRio.Interfaces.IControl.KeyPress { add { base.KeyPress += value; } remove { base.KeyPress -= value; } }
        event KeyEventHandler RennoRio.Interfaces.IControl.KeyUp { add { base.KeyUp += value; } remove { base.KeyUp -= value; } }
        event LayoutEventHandler RennoRio.Interfaces.IControl.Layout { add { base.Layout += value; } remove { base.Layout -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Leave { add { base.Leave += value; } remove { base.Leave -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.LostFocus { add { base.LostFocus += value; } remove { base.LostFocus -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseClick { add { base.MouseClick += value; } remove { base.MouseClick -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDoubleClick { add { base.MouseDoubleClick += value; } remove { base.MouseDoubleClick -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.MouseCaptureChanged { add { base.MouseCaptureChanged += value; } remove { base.MouseCaptureChanged -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseDown { add { base.MouseDown += value; } remove { base.MouseDown -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.MouseEnter { add { base.MouseEnter += value; } remove { base.MouseEnter -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.MouseLeave { add { base.MouseLeave += value; } remove { base.MouseLeave -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.MouseHover { add { base.MouseHover += value; } remove { base.MouseHover -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseMove { add { base.MouseMove += value; } remove { base.MouseMove -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseUp { add { base.MouseUp += value; } remove { base.MouseUp -= value; } }
        event MouseEventHandler RennoRio.Interfaces.IControl.MouseWheel { add { base.MouseWheel += value; } remove { base.MouseWheel -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Move { add { base.Move += value; } remove { base.Move -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Resize { add { base.Resize += value; } remove { base.Resize -= value; } }
        event UICuesEventHandler RennoRio.Interfaces.IControl.ChangeUICues { add { base.ChangeUICues += value; } remove { base.ChangeUICues -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.StyleChanged { add { base.StyleChanged += value; } remove { base.StyleChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.SystemColorsChanged { add { base.SystemColorsChanged += value; } remove { base.SystemColorsChanged -= value; } }
        event CancelEventHandler RennoRio.Interfaces.IControl.Validating { add { base.Validating += value; } remove { base.Validating -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.Validated { add { base.Validated += value; } remove { base.Validated -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ParentChanged { add { base.ParentChanged += value; } remove { base.ParentChanged -= value; } }
        event EventHandler RennoRio.Interfaces.IControl.ImeModeChanged { add { base.ImeModeChanged += value; } remove { base.ImeModeChanged -= value; } }

        /// <summary>
        /// The methods below forward in the same way. ResetBindings calls Control.ResetBindings and
        /// leaves CheckBoundComplete and Enabled untouched, so it does not re-arm CreateBinding the
        /// way ClearBinding does.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetBindings() { base.ResetBindings(); }
        /// <summary>
        /// As on Control, BeginInvoke and Invoke run the delegate on the thread that owns the
        /// control's handle.
        /// </summary>
        IAsyncResult RennoRio.Interfaces.IControl.BeginInvoke(Delegate method) { return base.BeginInvoke(method); }
        void RennoRio.Interfaces.IControl.BringToFront() { base.BringToFront(); }
        bool RennoRio.Interfaces.IControl.Contains(Control ctl) { return base.Contains(ctl); }
        Graphics RennoRio.Interfaces.IControl.CreateGraphics() { return base.CreateGraphics(); }
        void RennoRio.Interfaces.IControl.CreateControl() { base.CreateControl(); }
        DragDropEffects RennoRio.Interfaces.IControl.DoDragDrop(object Data, DragDropEffects allowedEffects) { return base.DoDragDrop(Data, allowedEffects); }
        void RennoRio.Interfaces.IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds) { base.DrawToBitmap(bitmap, targetBounds); }
        Form RennoRio.Interfaces.IControl.FindForm() { return base.FindForm(); }
        bool RennoRio.Interfaces.IControl.Focus() { return base.Focus(); }
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skip) { return base.GetChildAtPoint(pt, skip); }
        Control RennoRio.Interfaces.IControl.GetChildAtPoint(Point pt) { return base.GetChildAtPoint(pt); }
        IContainerControl RennoRio.Interfaces.IControl.GetContainerControl() { return base.GetContainerControl(); }
        Control RennoRio.Interfaces.IControl.GetNextControl(Control ctl, bool forward) { return base.GetNextControl(ctl, forward); }
        void RennoRio.Interfaces.IControl.Hide() { base.Hide(); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region) { base.Invalidate(region); }
        void RennoRio.Interfaces.IControl.Invalidate(System.Drawing.Region region, bool invalidateChildren) { base.Invalidate(region, invalidateChildren); }
        void RennoRio.Interfaces.IControl.Invalidate() { base.Invalidate(); }
        void RennoRio.Interfaces.IControl.Invalidate(bool invalidateChildren) { base.Invalidate(invalidateChildren); }
        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc) { base.Invalidate(rc); }
        void RennoRio.Interfaces.IControl.Invalidate(Rectangle rc, bool invalidateChildren) { base.Invalidate(rc, invalidateChildren); }
        object RennoRio.Interfaces.IControl.Invoke(Delegate method) { return base.Invoke(method); }
        void RennoRio.Interfaces.IControl.PerformLayout() { base.PerformLayout(); }
        void RennoRio.Interfaces.IControl.PerformLayout(Control affectedControl, string affectedProperty) { base.PerformLayout(affectedControl, affectedProperty); }
        Point RennoRio.Interfaces.IControl.PointToClient(Point p) { return base.PointToClient(p); }
        Point RennoRio.Interfaces.IControl.PointToScreen(Point p) { return base.PointToScreen(p); }
        Rectangle RennoRio.Interfaces.IControl.RectangleToClient(Rectangle r) { return base.RectangleToClient(r); }
        Rectangle RennoRio.Interfaces.IControl.RectangleToScreen(Rectangle r) { return base.RectangleToScreen(r); }
        /// <summary>
        /// SuspendLayout and ResumeLayout must still be paired as on Control, because the forwards
        /// add no bookkeeping of their own.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResumeLayout() { base.ResumeLayout(); }
        void RennoRio.Interfaces.IControl.ResumeLayout(bool performLayout) { base.ResumeLayout(performLayout); }
        void RennoRio.Interfaces.IControl.Scale(SizeF ratio) { base.Scale(ratio); }
        void RennoRio.Interfaces.IControl.Select() { base.Select(); }
        bool RennoRio.Interfaces.IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap) { return base.SelectNextControl(ctl, forward, tabStopOnly, nested, wrap); }
        void RennoRio.Interfaces.IControl.SendToBack() { base.SendToBack(); }
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height) { base.SetBounds(x, y, width, height); }
        void RennoRio.Interfaces.IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified) { base.SetBounds(x, y, width, height, specified); }
        void RennoRio.Interfaces.IControl.Show() { base.Show(); }
        void RennoRio.Interfaces.IControl.SuspendLayout() { base.SuspendLayout(); }
        void RennoRio.Interfaces.IControl.Update() { base.Update(); }

        /// <summary>
        /// Like every forward in this region, ResetImeMode adds no logic of its own.
        /// </summary>
        void RennoRio.Interfaces.IControl.ResetImeMode() { base.ResetImeMode(); }




        #endregion


    }
}
