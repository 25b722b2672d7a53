/*
 * Edits a floating-point number inside a DataGridView cell as formatted text, with the number kept
 * only in Text: the Value getter parses Text, and the setter clamps to MinValue/MaxValue and
 * writes formatted text back. On focus the text loses its commas and is fully selected, and on
 * leave it is reformatted with DisplayFormat. Key presses and paste messages go through
 * DoubleInputReadOnlyPro helpers with the current bounds and digit counts, refused keys are
 * reported to the owning column, and every key release clamps the value. The shared Updating flag
 * keeps internal rewrites of Text from raising TextChanged or ValueChanged. Ctrl+M opens a
 * reusable calculator popup, and the IControl members at the end forward to the inherited Control
 * members.
 */
using System;
using System.Data;
using System.Drawing;
using DevComponents.Editors;
using DevComponents.DotNetBar;
using System.ComponentModel;
using System.Windows.Forms;
using System.ComponentModel.Design;
using Dialogs2;
using RennoRio.Interfaces;
using RennoRio._BaseClasses;

namespace RennoRio.GridPro
{
    /// <summary>
    /// Hidden from the designer and the toolbox; Column and Row are internal fields, so only code
    /// in this assembly can attach the control to a column and row.
    /// </summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class DataGridViewDoubleTextBoxEditingControl : DataGridViewTextBoxEditingControl, IRangeValueControl, IControl
    {        
        /// <summary>
        /// Owning column, used without a null check in OnKeyPress whenever a key is refused, so it
        /// must be set before the user can type a refused character.
        /// </summary>
        internal DataGridViewDoubleTextBoxColumn Column;
        /// <summary>
        /// Backing delegate for the public ValueChanged event; OnValueChanged invokes it only while
        /// Updating is false.
        /// </summary>
        event EventHandler _ValueChanged;
        /// <summary>
        /// Calculator popup, created on the first Ctrl+M and reused until Dispose clears it.
        /// </summary>
        PopupCalculatorForm _Calculator;
        /// <summary>
        /// True only around the single Text assignment in ApplyFormat and OnEnter; while set,
        /// OnTextChanged and OnValueChanged do nothing, so reformatting is not reported as a user
        /// edit. Each place that sets it resets it to false right after that assignment.
        /// </summary>
        bool Updating;
        /// <summary>
        /// Grid row being edited; -1 until assigned, returned by RowIndex and passed to
        /// Column.OnKeyPressedRefused.
        /// </summary>
        internal int Row = -1;
        /// <summary>
        /// Decimal places and digit limit handed to the key-press and paste filters; they are
        /// recomputed only when DisplayFormat is changed through its property, so until then these
        /// starting values apply.
        /// </summary>
        int __NoOfDecimalPlaces = 2;
        int __TotalNoOfDigits = 12;
        /// <summary>
        /// Custom numeric format: '#' shows a digit only when one exists, '0' always shows one, and
        /// the spaces are literal, which is why every place that applies it trims leading blanks.
        /// </summary>
        string __DisplayFormat = "### ### ### ##0.00";
        /// <summary>
        /// Bounds start at the Int32 range rather than the double range; the Value setter,
        /// CheckMaxMinValue and both input filters compare against these two fields.
        /// </summary>
        double __MaxValue = 2147483647d;
        double __MinValue = -2147483648d;
        /// <summary>
        /// Exposed only through ButtonFreeText and BackgroundStyle; no other member of this class
        /// reads them.
        /// </summary>
        readonly InputButtonSettings __ButtonFreeText = new InputButtonSettings();
        readonly ElementStyle __BackgroundStyle = new ElementStyle();
        /// <summary>
        /// Right-aligns the number and swaps in an empty context menu. Outside design mode,
        /// ApplyFormat turns the initially empty Text into a formatted zero: '' parses to 0, and
        /// the default format gives '0.00'.
        /// </summary>
        public DataGridViewDoubleTextBoxEditingControl ()
        {
            TextAlign = HorizontalAlignment.Right;
            ContextMenu = new ContextMenu(); //To hide Copy/ Cut menu
            if (!Globals.DesignModeFlag)
                ApplyFormat();
        }

        /// <summary>
        /// Retrieves current row index
        /// </summary>
        public int RowIndex
        {
            get { return Row; }
        }

        /// <summary>
        /// Returns the owning cell column.
        /// </summary>
        public DataGridViewDoubleTextBoxColumn OwningColumn
        {
            get { return Column; }
        }

        /// <summary>
        /// Occurs when Value has been changed by the user.
        /// </summary>
        [Browsable(true)]
        public event EventHandler ValueChanged
        {
            // Subscriptions go straight into _ValueChanged, which OnValueChanged invokes.
            add { _ValueChanged += value; }
            remove { _ValueChanged -= value; }
        }

        /// <summary>
        /// Gets or sets the value associated with the DoubleInput, 
        /// converted to a Double.
        /// </summary>
        [DefaultValue(0.0d)]
        [Description("Indicates value displayed in the control.")]
        public double Value
        {
            // Reads the number back out of Text on every call, so the control stores no separate
            // value.
            get
            {
                double Value = 0.0d;
                // Only commas are stripped before parsing with the current culture. The parse
                // result is returned whether or not parsing succeeded, so text that fails, such as
                // an empty box, reads as 0.
                bool Parsed = double.TryParse(Text.Replace(",", ""), out Value);
                return Value;
            }
            set
            {
                double OldValue = Value;
                // A value outside the bounds is replaced by the nearer bound before formatting;
                // with MaxValue 100, assigning 250 shows '100.00' under the default format. This
                // Text assignment is not wrapped in Updating, so it raises TextChanged and
                // ValueChanged when the control is in a grid.
                if (value > __MaxValue)
                    Text = string.Format("{0:" + __DisplayFormat + "}", __MaxValue).TrimStart();
                else if (value < __MinValue)
                    Text = string.Format("{0:" + __DisplayFormat + "}", __MinValue).TrimStart();
                else
                    Text = string.Format("{0:" + __DisplayFormat + "}", value).TrimStart();
            }
        }

            /// <summary>
        /// Gets or sets a value indicating the format used to display the values.
        /// </summary>
        [DefaultValue("### ### ### ##0.00")]
        [Description("Indicates Numeric String Format that is used to format the numeric value entered for display purpose.")]
        public string DisplayFormat
        {
            get { return __DisplayFormat; }
            set
            {
                // An unchanged format returns early, so the text is not reformatted.
                if (__DisplayFormat == value)
                    return;
                __DisplayFormat = value;
                // Decimal places and total digits are derived from the pattern for the key-press
                // and paste filters.
                __NoOfDecimalPlaces = DoubleInputReadOnlyPro.CountDecimalPlaces(__DisplayFormat);
                // Total digits is the pattern length without commas, minus the decimal places and
                // minus one for the point; spaces still count. For '### ### ### ##0.00' with 2
                // decimal places that is 18 - 2 - 1 = 15.
                __TotalNoOfDigits = __DisplayFormat.Replace(",", "").Length - __NoOfDecimalPlaces
                    - (__DisplayFormat.Contains(".") ? 1 : 0);
                // Reformats the current text with the new pattern without raising change events.
                ApplyFormat();
            }
        }
        /// <summary>
        /// Always reports false, and assignments are ignored.
        /// </summary>
        [DefaultValue(false)]
        public bool ShowUpDown
        {
            get { return false; }
            set { }
        }

        /// <summary>
        /// Always reports 0, and assignments are ignored.
        /// </summary>
        [DefaultValue(0d)]
        public double Increment
        {
            get { return 0d; }
            set { }
        }
        /// <summary>
        /// Gets or sets the maximum value allowed for the DoubleInput.
        /// </summary>
        [Description("Indicates maximum value that can be entered.")]
        [DefaultValue(double.MaxValue)]
        public double MaxValue
        {
            // Setting a bound does not reclamp the current text; that happens on the next key
            // release, CheckMaxMinValue call or Value assignment. Nothing here keeps MinValue at
            // or below MaxValue.
            get { return __MaxValue; }
            set { __MaxValue = value; }
        }

        /// <summary>
        /// Gets or sets the minimum value allowed for the DoubleInput.
        /// </summary>
        [Description("Indicates minimum value that can be entered.")]
        [DefaultValue(double.MinValue)]
        public double MinValue
        {
            get { return __MinValue; }
            set { __MinValue = value; }
        }

        /// <summary>
        /// Gets access to the free text entry button settings.
        /// </summary>
        public InputButtonSettings ButtonFreeText
        {
            get { return __ButtonFreeText; }
        }

        /// <summary>
        /// Gets access to the control's background style.
        /// </summary>
        public ElementStyle BackgroundStyle
        {
            get { return __BackgroundStyle; }
        }

        /// <summary>
        /// Handles windows messages.
        /// </summary>
        /// <param name="m">Windows message.</param>
        protected override void WndProc(ref Message m)
        {
            // Paste handling goes to the shared helper with the current bounds and digit limits.
            // When the helper returns true the message is consumed and never reaches the base text
            // box.
            if (DoubleInputReadOnlyPro.HandlePasteMessage(ref m, this, __MinValue, __MaxValue, __NoOfDecimalPlaces, __TotalNoOfDigits))
                return;
            base.WndProc(ref m);
        }

        /// <summary>
        /// Called when key is pressed.  Handles key press for keys that are valid for input.
        /// </summary>
        /// <param name="e">Event parameters.</param>
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // The filter marks disallowed characters as handled, and the refused character and row
            // are then reported to the owning column. base.OnKeyPress still runs afterwards, so
            // KeyPress subscribers see the key with Handled already set.
            DoubleInputReadOnlyPro.FilterKeyPress(e, this, __MinValue, __MaxValue, __NoOfDecimalPlaces, __TotalNoOfDigits);
            if (e.Handled)
                Column.OnKeyPressedRefused(Row, e.KeyChar);
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Creates the calculator once and reuses it. Each call moves it next to this control, then
        /// shows it with Globals.ScreenWindow as owner, or brings it to the front if it is already
        /// visible.
        /// </summary>
        internal void ShowValuePopup()
        {
            if (_Calculator == null)
                _Calculator = new PopupCalculatorForm();
            _Calculator.PositionNearControl(this);
            if (!_Calculator.Visible)
                _Calculator.Show(Globals.ScreenWindow);
            else
                _Calculator.BringToFront();
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Matches only plain Ctrl+M, because Modifiers must equal Control exactly;
            // Ctrl+Shift+M does not match.
            if (e.KeyCode == Keys.M && e.Modifiers == Keys.Control)
            {
                if (!ReadOnly)
                    ShowValuePopup();
                // Marked handled even when ReadOnly blocks the popup, so the key combination never
                // reaches the text box.
                e.Handled = true;
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Clamping runs after the base handler on every key release, so an out-of-range entry
            // is replaced right after the key that caused it. Typing a third 9 into '99' with
            // MaxValue 100 turns '999' into '100.00'.
            base.OnKeyUp(e);
            CheckMaxMinValue();
        }

        protected override void Dispose(bool disposing)
        {
            // The calculator is disposed after the base control. The Disposing check skips a popup
            // that is already being torn down, and the field is cleared so a later ShowValuePopup
            // builds a new one.
            base.Dispose(disposing);
            if (_Calculator != null)
            {
                if (!_Calculator.Disposing)
                    _Calculator.Dispose();
            }
            _Calculator = null;
        }

        protected override void OnTextChanged(EventArgs e)
        {
            // Outside a grid, or while Updating, the change is swallowed entirely. Neither
            // TextChanged, the grid value-change notification done by the base text box editing
            // control, nor ValueChanged is raised.
            if (EditingControlDataGridView != null)
                if (!Updating)
                {
                    base.OnTextChanged(e);
                    // Raised for every change that passes the guard, including typing, Value
                    // assignments and clamping by CheckMaxMinValue.
                    OnValueChanged(new EventArgs());
                }
        }

        /// <summary>
        /// Raises the ValueChanged event.
        /// </summary>
        /// <param name="e">A <see cref="System.EventArgs"/> that contains the event data.</param>
        protected virtual void OnValueChanged(EventArgs e)
        {
            // Repeats the Updating check from OnTextChanged, so a call from a derived class is
            // also silenced during reformatting.
            if (_ValueChanged != null)
                if (!Updating)
                _ValueChanged(this, e);
        }

        protected override void OnEnter(EventArgs e)
        {
            base.OnEnter(e);
            // Commas are removed while Updating, so switching to the edit text is not reported as
            // a change; the format's spaces stay in place. SelectAll then lets the first keystroke
            // replace the whole number.
            Updating = true;
            Text = Text.Replace(",", "");
            Updating = false;
            SelectAll();
        }

        protected override void OnLeave(EventArgs e)
        {
            base.OnLeave(e);
            // Reformats when focus leaves; '1234.5' becomes '1 234.50' under the default format.
            ApplyFormat();
        }

        /// <summary>
        /// Rewrites Text through the current format with no clamping and no change events. Text
        /// that does not parse becomes the formatted zero.
        /// </summary>
        private void ApplyFormat()
        {
            Updating = true;
            Text = string.Format("{0:" + __DisplayFormat + "}", Value).TrimStart();
            Updating = false;
        }

        /// <summary>
        /// If Value is above MaxValue or below MinValue, MaxValue or MinValue will be set to control.
        /// </summary>
        public void CheckMaxMinValue()
        {
            // Each comparison parses Text again through Value. Assigning a bound formats it into
            // Text and, because Updating is not set, raises ValueChanged when the control is in a
            // grid.
            if (Value > __MaxValue)
                Value = __MaxValue;
            if (Value < __MinValue)
                Value = __MinValue;
        }

        #region C# Materials
        /// <summary>
        /// Explicit IControl implementation in which each member forwards to the matching inherited
        /// Control member. These members are reachable only through an IControl reference, and they
        /// give it the standard WinForms behaviour of this text box.
        /// </summary>
        string IControl.AccessibleDefaultActionDescription
        {
            get { return base.AccessibleDefaultActionDescription; }
            set { base.AccessibleDefaultActionDescription = value; }
        }
        string IControl.AccessibleDescription
        {
            get { return base.AccessibleDescription; }
            set { base.AccessibleDescription = value; }
        }
        string IControl.AccessibleName
        {
            get { return base.AccessibleName; }
            set { base.AccessibleName = value; }
        }
        AccessibleRole IControl.AccessibleRole
        {
            get { return base.AccessibleRole; }
            set { base.AccessibleRole = value; }
        }
        int IControl.Bottom
        {
            get { return base.Bottom; }
        }
        /// <summary>
        /// Only a setter is supplied here; it forwards to Control.Bounds.
        /// </summary>
        Rectangle IControl.Bounds
        {
            set { base.Bounds = value; }
        }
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
            get { return base.Capture; }
            set { base.Capture = value; }
        }
        bool IControl.CausesValidation
        {
            get { return base.CausesValidation; }
            set { base.CausesValidation = value; }
        }
        Rectangle IControl.ClientRectangle
        {
            get { return base.ClientRectangle; }
        }
        Size IControl.ClientSize
        {
            get { return base.ClientSize; }
            set { base.ClientSize = value; }
        }
        /// <summary>
        /// CompanyName, ProductName and ProductVersion are read-only and come straight from the
        /// base Control.
        /// </summary>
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
        bool IControl.Enabled
        {
            get { return base.Enabled; }
            set { base.Enabled = value; }
        }
        bool IControl.HasChildren
        {
            get { return base.HasChildren; }
        }
        int IControl.Height
        {
            get { return base.Height; }
            set { base.Height = value; }
        }
        bool IControl.IsHandleCreated
        {
            get { return base.IsHandleCreated; }
        }
        bool IControl.IsAccessible
        {
            get { return base.IsAccessible; }
            set { base.IsAccessible = value; }
        }
        bool IControl.IsMirrored
        {
            get { return base.IsMirrored; }
        }
        int IControl.Left
        {
            get { return base.Left; }
            set { base.Left = value; }
        }
        Point IControl.Location
        {
            get { return base.Location; }
            set { base.Location = value; }
        }
        Padding IControl.Margin
        {
            get { return base.Margin; }
            set { base.Margin = value; }
        }
        string IControl.Name
        {
            get { return base.Name; }
            set { base.Name = value; }
        }
        Control IControl.Parent
        {
            get { return base.Parent; }
            set { base.Parent = value; }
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
            get { return base.Region; }
            set { base.Region = value; }
        }
        int IControl.Right
        {
            get { return base.Right; }
        }
        Size IControl.Size
        {
            get { return base.Size; }
            set { base.Size = value; }
        }
        int IControl.TabIndex
        {
            get { return base.TabIndex; }
            set { base.TabIndex = value; }
        }
        bool IControl.TabStop
        {
            get { return base.TabStop; }
            set { base.TabStop = value; }
        }
        object IControl.Tag
        {
            get { return base.Tag; }
            set { base.Tag = value; }
        }
        int IControl.Top
        {
            get { return base.Top; }
            set { base.Top = value; }
        }
        Control IControl.TopLevelControl
        {
            get { return base.TopLevelControl; }
        }
        bool IControl.UseWaitCursor
        {
            get { return base.UseWaitCursor; }
            set { base.UseWaitCursor = value; }
        }
        bool IControl.Visible
        {
            get { return base.Visible; }
            set { base.Visible = value; }
        }
        int IControl.Width
        {
            get { return base.Width; }
            set { base.Width = value; }
        }
        Size IControl.PreferredSize
        {
            get { return base.PreferredSize; }
        }
        Padding IControl.Padding
        {
            get { return base.Padding; }
            set { base.Padding = value; }
        }
        ImeMode IControl.ImeMode
        {
            get { return base.ImeMode; }
            set { base.ImeMode = value; }
        }
        /// <summary>
        /// The methods below call the instance members directly rather than through base. This
        /// class does not override them, so the same Control implementations run.
        /// </summary>
        void IControl.ResetBindings()
        {
            base.ResetBindings();
        }
        /// <summary>
        /// BeginInvoke and Invoke run the delegate on the thread that owns this control's window
        /// handle.
        /// </summary>
        IAsyncResult IControl.BeginInvoke(Delegate a)
        {
            return BeginInvoke(a);
        }
        void IControl.BringToFront()
        {
            BringToFront();
        }
        bool IControl.Contains(Control ctl)
        {
            return Contains(ctl);
        }
        Graphics IControl.CreateGraphics()
        {
            return CreateGraphics();
        }
        void IControl.CreateControl()
        {
            CreateControl();
        }
        DragDropEffects IControl.DoDragDrop(object data, DragDropEffects allowedEffects)
        {
            return DoDragDrop(data, allowedEffects);
        }
        void IControl.DrawToBitmap(Bitmap bitmap, Rectangle targetBounds)
        {
            DrawToBitmap(bitmap, targetBounds);
        }
        Form IControl.FindForm()
        {
            return FindForm();
        }
        bool IControl.Focus()
        {
            return Focus();
        }
        Control IControl.GetChildAtPoint(Point pt, GetChildAtPointSkip skipValue)
        {
            return GetChildAtPoint(pt, skipValue);
        }
        Control IControl.GetChildAtPoint(Point pt)
        {
            return GetChildAtPoint(pt);
        }
        IContainerControl IControl.GetContainerControl()
        {
            return GetContainerControl();
        }
        Control IControl.GetNextControl(Control ctl, bool forward)
        {
            return GetNextControl(ctl, forward);
        }
        void IControl.Hide()
        {
            Hide();
        }
        void IControl.Invalidate(Region region)
        {
            Invalidate(region);
        }
        void IControl.Invalidate(Region region, bool invalidateChildren)
        {
            Invalidate(region, invalidateChildren);
        }
        void IControl.Invalidate()
        {
            Invalidate();
        }
        void IControl.Invalidate(bool invalidateChildren)
        {
            Invalidate(invalidateChildren);
        }
        void IControl.Invalidate(Rectangle rc)
        {
            Invalidate(rc);
        }
        void IControl.Invalidate(Rectangle rc, bool invalidateChildren)
        {
            Invalidate(rc, invalidateChildren);
        }
        object IControl.Invoke(Delegate a)
        {
            return Invoke(a);
        }
        void IControl.PerformLayout()
        {
            PerformLayout();
        }
        void IControl.PerformLayout(Control affectedControl, string affectedProperty)
        {
            PerformLayout(affectedControl, affectedProperty);
        }
        Point IControl.PointToClient(Point p)
        {
            return PointToClient(p);
        }
        Point IControl.PointToScreen(Point p)
        {
            return PointToScreen(p);
        }
        Rectangle IControl.RectangleToClient(Rectangle r)
        {
            return RectangleToClient(r);
        }
        Rectangle IControl.RectangleToScreen(Rectangle r)
        {
            return RectangleToScreen(r);
        }
        void IControl.ResumeLayout()
        {
            ResumeLayout();
        }
        void IControl.ResumeLayout(bool performLayout)
        {
            ResumeLayout(performLayout);
        }
        void IControl.Scale(SizeF ratio)
        {
            Scale(ratio);
        }
        void IControl.Select()
        {
            Select();
        }
        bool IControl.SelectNextControl(Control ctl, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            return SelectNextControl(ctl, forward, tabStopOnly, nested, wrap);
        }
        void IControl.SendToBack()
        {
            SendToBack();
        }
        void IControl.SetBounds(int x, int y, int width, int height)
        {
            SetBounds(x, y, width, height);
        }
        void IControl.SetBounds(int x, int y, int width, int height, BoundsSpecified specified)
        {
            SetBounds(x, y, width, height, specified);
        }
        void IControl.Show()
        {
            Show();
        }
        void IControl.SuspendLayout()
        {
            SuspendLayout();
        }
        void IControl.Update()
        {
            Update();
        }
        void IControl.ResetImeMode()
        {
            base.ResetImeMode();
        }
        /// <summary>
        /// The event accessors attach and detach handlers directly on the base Control events, so
        /// subscribing through IControl is the same as subscribing on the control.
        /// </summary>
        event EventHandler IControl.AutoSizeChanged
        {
            add { base.AutoSizeChanged += value; }
            remove { base.AutoSizeChanged -= value; }
        }
        event EventHandler IControl.BackColorChanged
        {
            add { base.BackColorChanged += value; }
            remove { base.BackColorChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageChanged
        {
            add { base.BackgroundImageChanged += value; }
            remove { base.BackgroundImageChanged -= value; }
        }
        event EventHandler IControl.BackgroundImageLayoutChanged
        {
            add { base.BackgroundImageLayoutChanged += value; }
            remove { base.BackgroundImageLayoutChanged -= value; }
        }
        event EventHandler IControl.BindingContextChanged
        {
            add { base.BindingContextChanged += value; }
            remove { base.BindingContextChanged -= value; }
        }
        event EventHandler IControl.CausesValidationChanged
        {
            add { base.CausesValidationChanged += value; }
            remove { base.CausesValidationChanged -= value; }
        }
        event EventHandler IControl.ClientSizeChanged
        {
            add { base.ClientSizeChanged += value; }
            remove { base.ClientSizeChanged -= value; }
        }
        event EventHandler IControl.ContextMenuChanged
        {
            add { base.ContextMenuChanged += value; }
            remove { base.ContextMenuChanged -= value; }
        }
        event EventHandler IControl.ContextMenuStripChanged
        {
            add { base.ContextMenuStripChanged += value; }
            remove { base.ContextMenuStripChanged -= value; }
        }
        event EventHandler IControl.CursorChanged
        {
            add { base.CursorChanged += value; }
            remove { base.CursorChanged -= value; }
        }
        event EventHandler IControl.DockChanged
        {
            add { base.DockChanged += value; }
            remove { base.DockChanged -= value; }
        }
        event EventHandler IControl.EnabledChanged
        {
            add { base.EnabledChanged += value; }
            remove { base.EnabledChanged -= value; }
        }
        event EventHandler IControl.FontChanged
        {
            add { base.FontChanged += value; }
            remove { base.FontChanged -= value; }
        }
        event EventHandler IControl.ForeColorChanged
        {
            add { base.ForeColorChanged += value; }
            remove { base.ForeColorChanged -= value; }
        }
        event EventHandler IControl.LocationChanged
        {
            add { base.LocationChanged += value; }
            remove { base.LocationChanged -= value; }
        }
        event EventHandler IControl.MarginChanged
        {
            add { base.MarginChanged += value; }
            remove { base.MarginChanged -= value; }
        }
        event EventHandler IControl.RegionChanged
        {
            add { base.RegionChanged += value; }
            remove { base.RegionChanged -= value; }
        }
        event EventHandler IControl.RightToLeftChanged
        {
            add { base.RightToLeftChanged += value; }
            remove { base.RightToLeftChanged -= value; }
        }
        event EventHandler IControl.SizeChanged
        {
            add { base.SizeChanged += value; }
            remove { base.SizeChanged -= value; }
        }
        event EventHandler IControl.TabIndexChanged
        {
            add { base.TabIndexChanged += value; }
            remove { base.TabIndexChanged -= value; }
        }
        event EventHandler IControl.TabStopChanged
        {
            add { base.TabStopChanged += value; }
            remove { base.TabStopChanged -= value; }
        }
        /// <summary>
        /// Handlers added here fire only when OnTextChanged passes the change on, that is, when the
        /// control is in a grid and not Updating.
        /// </summary>
        event EventHandler IControl.TextChanged
        {
            add { base.TextChanged += value; }
            remove { base.TextChanged -= value; }
        }
        event EventHandler IControl.VisibleChanged
        {
            add { base.VisibleChanged += value; }
            remove { base.VisibleChanged -= value; }
        }
        event EventHandler IControl.Click
        {
            add { base.Click += value; }
            remove { base.Click -= value; }
        }
        event ControlEventHandler IControl.ControlAdded
        {
            add { base.ControlAdded += value; }
            remove { base.ControlAdded -= value; }
        }
        event ControlEventHandler IControl.ControlRemoved
        {
            add { base.ControlRemoved += value; }
            remove { base.ControlRemoved -= value; }
        }
        event DragEventHandler IControl.DragDrop
        {
            add { base.DragDrop += value; }
            remove { base.DragDrop -= value; }
        }
        event DragEventHandler IControl.DragEnter
        {
            add { base.DragEnter += value; }
            remove { base.DragEnter -= value; }
        }
        event DragEventHandler IControl.DragOver
        {
            add { base.DragOver += value; }
            remove { base.DragOver -= value; }
        }
        event EventHandler IControl.DragLeave
        {
            add { base.DragLeave += value; }
            remove { base.DragLeave -= value; }
        }
        event GiveFeedbackEventHandler IControl.GiveFeedback
        {
            add { base.GiveFeedback += value; }
            remove { base.GiveFeedback -= value; }
        }
        event EventHandler IControl.HandleCreated
        {
            add { base.HandleCreated += value; }
            remove { base.HandleCreated -= value; }
        }
        event EventHandler IControl.HandleDestroyed
        {
            add { base.HandleDestroyed += value; }
            remove { base.HandleDestroyed -= value; }
        }
        event HelpEventHandler IControl.HelpRequested
        {
            add { base.HelpRequested += value; }
            remove { base.HelpRequested -= value; }
        }
        event InvalidateEventHandler IControl.Invalidated
        {
            add { base.Invalidated += value; }
            remove { base.Invalidated -= value; }
        }
        event EventHandler IControl.PaddingChanged
        {
            add { base.PaddingChanged += value; }
            remove { base.PaddingChanged -= value; }
        }
        event PaintEventHandler IControl.Paint
        {
            add { base.Paint += value; }
            remove { base.Paint -= value; }
        }
        event QueryContinueDragEventHandler IControl.QueryContinueDrag
        {
            add { base.QueryContinueDrag += value; }
            remove { base.QueryContinueDrag -= value; }
        }
        event QueryAccessibilityHelpEventHandler IControl.QueryAccessibilityHelp
        {
            add { base.QueryAccessibilityHelp += value; }
            remove { base.QueryAccessibilityHelp -= value; }
        }
        event EventHandler IControl.DoubleClick
        {
            add { base.DoubleClick += value; }
            remove { base.DoubleClick -= value; }
        }
        /// <summary>
        /// Enter handlers run inside base.OnEnter, before the commas are stripped and the text is
        /// selected.
        /// </summary>
        event EventHandler IControl.Enter
        {
            add { base.Enter += value; }
            remove { base.Enter -= value; }
        }
        event EventHandler IControl.GotFocus
        {
            add { base.GotFocus += value; }
            remove { base.GotFocus -= value; }
        }
        event KeyEventHandler IControl.KeyDown
        {
            add { base.KeyDown += value; }
            remove { base.KeyDown -= value; }
        }
        /// <summary>
        /// KeyPress handlers receive keys after DoubleInputReadOnlyPro.FilterKeyPress, with Handled
        /// already set for refused characters.
        /// </summary>
        event KeyPressEventHandler IControl.KeyPress
        {
            add { base.KeyPress += value; }
            remove { base.KeyPress -= value; }
        }
        /// <summary>
        /// KeyUp handlers run before CheckMaxMinValue clamps, so they can still see an out-of-range
        /// number in Text.
        /// </summary>
        event KeyEventHandler IControl.KeyUp
        {
            add { base.KeyUp += value; }
            remove { base.KeyUp -= value; }
        }
        event LayoutEventHandler IControl.Layout
        {
            add { base.Layout += value; }
            remove { base.Layout -= value; }
        }
        /// <summary>
        /// Leave handlers run inside base.OnLeave, before ApplyFormat reformats the text.
        /// </summary>
        event EventHandler IControl.Leave
        {
            add { base.Leave += value; }
            remove { base.Leave -= value; }
        }
        event EventHandler IControl.LostFocus
        {
            add { base.LostFocus += value; }
            remove { base.LostFocus -= value; }
        }
        event MouseEventHandler IControl.MouseClick
        {
            add { base.MouseClick += value; }
            remove { base.MouseClick -= value; }
        }
        event MouseEventHandler IControl.MouseDoubleClick
        {
            add { base.MouseDoubleClick += value; }
            remove { base.MouseDoubleClick -= value; }
        }
        event EventHandler IControl.MouseCaptureChanged
        {
            add { base.MouseCaptureChanged += value; }
            remove { base.MouseCaptureChanged -= value; }
        }
        event MouseEventHandler IControl.MouseDown
        {
            add { base.MouseDown += value; }
            remove { base.MouseDown -= value; }
        }
        event EventHandler IControl.MouseEnter
        {
            add { base.MouseEnter += value; }
            remove { base.MouseEnter -= value; }
        }
        event EventHandler IControl.MouseLeave
        {
            add { base.MouseLeave += value; }
            remove { base.MouseLeave -= value; }
        }
        event EventHandler IControl.MouseHover
        {
            add { base.MouseHover += value; }
            remove { base.MouseHover -= value; }
        }
        event MouseEventHandler IControl.MouseMove
        {
            add { base.MouseMove += value; }
            remove { base.MouseMove -= value; }
        }
        event MouseEventHandler IControl.MouseUp
        {
            add { base.MouseUp += value; }
            remove { base.MouseUp -= value; }
        }
        event MouseEventHandler IControl.MouseWheel
        {
            add { base.MouseWheel += value; }
            remove { base.MouseWheel -= value; }
        }
        event EventHandler IControl.Move
        {
            add { base.Move += value; }
            remove { base.Move -= value; }
        }
        event EventHandler IControl.Resize
        {
            add { base.Resize += value; }
            remove { base.Resize -= value; }
        }
        event UICuesEventHandler IControl.ChangeUICues
        {
            add { base.ChangeUICues += value; }
            remove { base.ChangeUICues -= value; }
        }
        event EventHandler IControl.StyleChanged
        {
            add { base.StyleChanged += value; }
            remove { base.StyleChanged -= value; }
        }
        event EventHandler IControl.SystemColorsChanged
        {
            add { base.SystemColorsChanged += value; }
            remove { base.SystemColorsChanged -= value; }
        }
        event CancelEventHandler IControl.Validating
        {
            add { base.Validating += value; }
            remove { base.Validating -= value; }
        }
        event EventHandler IControl.Validated
        {
            add { base.Validated += value; }
            remove { base.Validated -= value; }
        }
        event EventHandler IControl.ParentChanged
        {
            add { base.ParentChanged += value; }
            remove { base.ParentChanged -= value; }
        }
        event EventHandler IControl.ImeModeChanged
        {
            add { base.ImeModeChanged += value; }
            remove { base.ImeModeChanged -= value; }
        }
        #endregion
    }
}
