// Stand-in for DevComponents DotNetBar.Controls (outside library): styled grid and its column types, only the members the project uses.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using DevComponents.Editors;
using DevComponents.Editors.DateTimeAdv;

namespace DevComponents.DotNetBar.Controls
{
    public class DataGridViewX : DataGridView { }

    public class BeforeCellPaintEventArgs : EventArgs
    {
        public BeforeCellPaintEventArgs(int rowIndex, int columnIndex) { RowIndex = rowIndex; ColumnIndex = columnIndex; }
        public int RowIndex { get; private set; }
        public int ColumnIndex { get; private set; }
    }

    // Columns whose cells ask the column, through BeforeCellPaint, to adjust its settings before each cell is drawn.
    internal interface IBeforeCellPaint { void RaiseBeforeCellPaint(int rowIndex, int columnIndex); }

    internal static class CellPaint
    {
        public static void Before(DataGridViewCell cell, int rowIndex)
        {
            var col = cell.OwningColumn as IBeforeCellPaint;
            if (col != null && rowIndex >= 0) col.RaiseBeforeCellPaint(rowIndex, cell.ColumnIndex);
        }
    }

    // Common part of the editing controls that the grid hosts.
    internal static class EditingControl
    {
        public static bool WantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            switch (keyData & Keys.KeyCode)
            {
                case Keys.Left: case Keys.Right: case Keys.Home: case Keys.End: case Keys.Delete: case Keys.Back: return true;
                default: return !dataGridViewWantsInputKey;
            }
        }
        public static void ApplyStyle(Control c, DataGridViewCellStyle style)
        {
            c.Font = style.Font;
            if (style.BackColor.A == 255) c.BackColor = style.BackColor;
            c.ForeColor = style.ForeColor;
        }
        public static void Notify(IDataGridViewEditingControl c, ref bool changed)
        {
            if (changed || c.EditingControlDataGridView == null) return;
            changed = true;
            c.EditingControlDataGridView.NotifyCurrentCellDirty(true);
        }
    }

    public class DataGridViewComboBoxExColumn : DataGridViewComboBoxColumn, IBeforeCellPaint
    {
        public DataGridViewComboBoxExColumn() { CellTemplate = new DataGridViewComboBoxExCell(); }
        public ComboBoxStyle DropDownStyle { get; set; } = ComboBoxStyle.DropDownList;
        public DrawMode DrawMode { get; set; }
        public Image Image { get; set; }
        public bool Enabled { get; set; } = true;
        public AutoCompleteSource AutoCompleteSource { get; set; } = AutoCompleteSource.None;
        public AutoCompleteMode AutoCompleteMode { get; set; } = AutoCompleteMode.None;
        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;
        void IBeforeCellPaint.RaiseBeforeCellPaint(int rowIndex, int columnIndex) { BeforeCellPaint?.Invoke(this, new BeforeCellPaintEventArgs(rowIndex, columnIndex)); }
        public override object Clone()
        {
            var c = (DataGridViewComboBoxExColumn)base.Clone();
            c.DropDownStyle = DropDownStyle; c.DrawMode = DrawMode; c.Image = Image; c.Enabled = Enabled; c.AutoCompleteSource = AutoCompleteSource; c.AutoCompleteMode = AutoCompleteMode;
            return c;
        }
    }

    public class DataGridViewComboBoxExCell : DataGridViewComboBoxCell
    {
        public override Type EditType { get { return typeof(DataGridViewComboBoxExEditingControl); } }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            var col = OwningColumn as DataGridViewComboBoxExColumn;
            var ctl = DataGridView.EditingControl as ComboBox;
            if (col != null && ctl != null) { ctl.DrawMode = col.DrawMode; ctl.DropDownStyle = col.DropDownStyle; ctl.Enabled = col.Enabled; ctl.AutoCompleteSource = col.AutoCompleteSource; ctl.AutoCompleteMode = col.AutoCompleteMode; }
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    public class DataGridViewComboBoxExEditingControl : ComboBoxEx, IDataGridViewEditingControl
    {
        private bool _changed;
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get { return _changed; } set { _changed = value; } }
        public Cursor EditingPanelCursor { get { return Cursors.Default; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }
        public object EditingControlFormattedValue
        {
            get { return Text; }
            set { var s = value as string; if (s != null) { Text = s; if (string.Compare(s, Text, true, CultureInfo.CurrentCulture) != 0) SelectedIndex = -1; } }
        }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return Text; }
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { EditingControl.ApplyStyle(this, style); }
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            if ((keyData & Keys.KeyCode) == Keys.Down || (keyData & Keys.KeyCode) == Keys.Up || (DroppedDown && (keyData & Keys.KeyCode) == Keys.Escape) || (keyData & Keys.KeyCode) == Keys.Enter && DroppedDown) return true;
            return !dataGridViewWantsInputKey;
        }
        public void PrepareEditingControlForEdit(bool selectAll) { if (selectAll && DropDownStyle != ComboBoxStyle.DropDownList) SelectAll(); }
        protected override void OnSelectedIndexChanged(EventArgs e)
        {
            base.OnSelectedIndexChanged(e);
            if (SelectedIndex != -1) EditingControl.Notify(this, ref _changed);
        }
    }

    public class DataGridViewIntegerInputColumn : DataGridViewColumn, IBeforeCellPaint
    {
        public DataGridViewIntegerInputColumn() : base(new DataGridViewIntegerInputCell()) { }
        public int MinValue { get; set; } = int.MinValue;
        public int MaxValue { get; set; } = int.MaxValue;
        public int Increment { get; set; } = 1;
        public bool ShowUpDown { get; set; }
        public string DisplayFormat { get; set; } = "";
        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;
        void IBeforeCellPaint.RaiseBeforeCellPaint(int rowIndex, int columnIndex) { BeforeCellPaint?.Invoke(this, new BeforeCellPaintEventArgs(rowIndex, columnIndex)); }
        public override object Clone()
        {
            var c = (DataGridViewIntegerInputColumn)base.Clone();
            c.MinValue = MinValue; c.MaxValue = MaxValue; c.Increment = Increment; c.ShowUpDown = ShowUpDown; c.DisplayFormat = DisplayFormat;
            return c;
        }
    }

    public class DataGridViewIntegerInputCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(DataGridViewIntegerInputEditingControl); } }
        public override Type ValueType { get { return base.ValueType ?? typeof(int); } }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The text box cell's own set-up is skipped: on Mono it would swap in a plain text box.
            var ctl = DataGridView.EditingControl as DataGridViewIntegerInputEditingControl;
            var col = OwningColumn as DataGridViewIntegerInputColumn;
            if (ctl == null) return;
            if (col != null) { ctl.MinValue = col.MinValue; ctl.MaxValue = col.MaxValue; ctl.Increment = col.Increment; ctl.ShowUpDown = col.ShowUpDown; ctl.DisplayFormat = col.DisplayFormat; }
            object v = GetValue(rowIndex);
            ctl.ValueObject = v == null || v == DBNull.Value ? null : v;
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    public class DataGridViewIntegerInputEditingControl : IntegerInput, IDataGridViewEditingControl
    {
        private bool _changed;
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get { return _changed; } set { _changed = value; } }
        public Cursor EditingPanelCursor { get { return Cursors.IBeam; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }
        public object EditingControlFormattedValue
        {
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            set { int v; var s = value as string; if (string.IsNullOrWhiteSpace(s)) ValueObject = null; else if (int.TryParse(s, NumberStyles.Any, CultureInfo.CurrentCulture, out v)) Value = v; }
        }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return IsEmpty ? "" : Value.ToString(); }
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { EditingControl.ApplyStyle(this, style); }
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) { return EditingControl.WantsInputKey(keyData, dataGridViewWantsInputKey); }
        public void PrepareEditingControlForEdit(bool selectAll) { if (selectAll) SelectAll(); }
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditingControl.Notify(this, ref _changed); }
    }

    public class DataGridViewDateTimeInputColumn : DataGridViewColumn
    {
        public DataGridViewDateTimeInputColumn() : base(new DataGridViewDateTimeInputCell())
        {
            ButtonDropDown = new InputButtonSettings { Visible = true };
        }
        public eDateTimePickerFormat Format { get; set; } = eDateTimePickerFormat.Short;
        public string CustomFormat { get; set; }
        public DateTime MinDate { get; set; } = DateTimeGroup.MinDateTime;
        public DateTime MaxDate { get; set; } = DateTimeGroup.MaxDateTime;
        public bool AutoAdvance { get; set; }
        public bool HideDatesBeforeJan1st1900 { get; set; }
        public InputButtonSettings ButtonDropDown { get; private set; }
        public override object Clone()
        {
            var c = (DataGridViewDateTimeInputColumn)base.Clone();
            c.Format = Format; c.CustomFormat = CustomFormat; c.MinDate = MinDate; c.MaxDate = MaxDate; c.AutoAdvance = AutoAdvance; c.HideDatesBeforeJan1st1900 = HideDatesBeforeJan1st1900;
            return c;
        }
    }

    public class DataGridViewDateTimeInputCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(DataGridViewDateTimeInputEditingControl); } }
        public override Type ValueType { get { return base.ValueType ?? typeof(DateTime); } }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The text box cell's own set-up is skipped: on Mono it would swap in a plain text box.
            var ctl = DataGridView.EditingControl as DataGridViewDateTimeInputEditingControl;
            var col = OwningColumn as DataGridViewDateTimeInputColumn;
            if (ctl == null) return;
            if (col != null) { ctl.Format = col.Format; if (col.CustomFormat != null) ctl.CustomFormat = col.CustomFormat; ctl.MinDate = col.MinDate; ctl.MaxDate = col.MaxDate; }
            object v = GetValue(rowIndex);
            ctl.ValueObject = v is DateTime ? v : null;
        }
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            var col = OwningColumn as DataGridViewDateTimeInputColumn;
            if (value is DateTime && col != null)
            {
                var d = (DateTime)value;
                if (d == DateTime.MinValue || (col.HideDatesBeforeJan1st1900 && d < new DateTime(1900, 1, 1))) return "";
                if (string.IsNullOrEmpty(cellStyle.Format))
                    return d.ToString(col.Format == eDateTimePickerFormat.Custom ? col.CustomFormat : col.Format == eDateTimePickerFormat.Long ? "D" : col.Format == eDateTimePickerFormat.Time ? "T" : "d");
            }
            return base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    public class DataGridViewDateTimeInputEditingControl : DateTimeInput, IDataGridViewEditingControl
    {
        private bool _changed;
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get { return _changed; } set { _changed = value; } }
        public Cursor EditingPanelCursor { get { return Cursors.Default; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }
        public object EditingControlFormattedValue
        {
            get { return GetEditingControlFormattedValue(DataGridViewDataErrorContexts.Formatting); }
            set { DateTime d; var s = value as string; if (string.IsNullOrEmpty(s)) IsEmpty = true; else if (DateTime.TryParse(s, out d)) Value = d; }
        }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return IsEmpty ? "" : Value.ToString(); }
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { EditingControl.ApplyStyle(this, style); }
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) { return EditingControl.WantsInputKey(keyData, dataGridViewWantsInputKey) || (keyData & Keys.KeyCode) == Keys.Up || (keyData & Keys.KeyCode) == Keys.Down; }
        public void PrepareEditingControlForEdit(bool selectAll) { }
        protected override void OnValueChanged(EventArgs e) { base.OnValueChanged(e); EditingControl.Notify(this, ref _changed); }
    }

    public class DataGridViewMaskedTextBoxAdvColumn : DataGridViewColumn
    {
        public DataGridViewMaskedTextBoxAdvColumn() : base(new DataGridViewMaskedTextBoxAdvCell())
        {
            ButtonClear = new InputButtonSettings();
            ButtonCustom = new InputButtonSettings();
        }
        public string Mask { get; set; } = "";
        public InputButtonSettings ButtonClear { get; private set; }
        public InputButtonSettings ButtonCustom { get; private set; }
        public event EventHandler<EventArgs> ButtonCustomClick;
        internal void RaiseButtonCustomClick(object sender) { ButtonCustomClick?.Invoke(sender, EventArgs.Empty); }
        public override object Clone() { var c = (DataGridViewMaskedTextBoxAdvColumn)base.Clone(); c.Mask = Mask; return c; }
    }

    public class DataGridViewMaskedTextBoxAdvCell : DataGridViewTextBoxCell
    {
        public override Type EditType { get { return typeof(DataGridViewMaskedTextBoxAdvEditingControl); } }
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The text box cell's own set-up is skipped: on Mono it would swap in a plain text box.
            var ctl = DataGridView.EditingControl as DataGridViewMaskedTextBoxAdvEditingControl;
            var col = OwningColumn as DataGridViewMaskedTextBoxAdvColumn;
            if (ctl == null) return;
            if (col != null) { ctl.Mask = col.Mask; ctl.ButtonCustom.Visible = col.ButtonCustom.Visible; ctl.ButtonCustom.Shortcut = col.ButtonCustom.Shortcut; }
            ctl.Text = initialFormattedValue as string;
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
        }
    }

    public class DataGridViewMaskedTextBoxAdvEditingControl : MaskedTextBoxAdv, IDataGridViewEditingControl
    {
        private bool _changed;
        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get { return _changed; } set { _changed = value; } }
        public Cursor EditingPanelCursor { get { return Cursors.IBeam; } }
        public bool RepositionEditingControlOnValueChange { get { return false; } }
        public object EditingControlFormattedValue { get { return Text; } set { Text = value as string; } }
        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) { return Text; }
        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle style) { EditingControl.ApplyStyle(this, style); }
        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey) { return EditingControl.WantsInputKey(keyData, dataGridViewWantsInputKey); }
        public void PrepareEditingControlForEdit(bool selectAll) { if (selectAll) SelectAll(); }
        protected override void OnTextChanged(EventArgs e) { base.OnTextChanged(e); EditingControl.Notify(this, ref _changed); }
        protected override void OnButtonCustomClick(EventArgs e)
        {
            base.OnButtonCustomClick(e);
            var col = EditingControlDataGridView?.CurrentCell?.OwningColumn as DataGridViewMaskedTextBoxAdvColumn;
            col?.RaiseButtonCustomClick(this);
        }
    }

    public class DataGridViewButtonXColumn : DataGridViewButtonColumn, IBeforeCellPaint
    {
        public DataGridViewButtonXColumn() { CellTemplate = new DataGridViewButtonXCell(); UseColumnTextForButtonValue = true; }
        public bool Enabled { get; set; } = true;
        public Image Image { get; set; }
        public eButtonColor ColorTable { get; set; }
        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;
        void IBeforeCellPaint.RaiseBeforeCellPaint(int rowIndex, int columnIndex) { BeforeCellPaint?.Invoke(this, new BeforeCellPaintEventArgs(rowIndex, columnIndex)); }
        public override object Clone() { var c = (DataGridViewButtonXColumn)base.Clone(); c.Enabled = Enabled; c.Image = Image; c.ColorTable = ColorTable; return c; }
    }

    public class DataGridViewButtonXCell : DataGridViewButtonCell
    {
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            var col = OwningColumn as DataGridViewButtonXColumn;
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (col == null) return;
            if (col.Image != null && (paintParts & DataGridViewPaintParts.ContentForeground) != 0)
            {
                int size = Math.Min(col.Image.Width, Math.Min(cellBounds.Width, cellBounds.Height) - 4);
                if (size > 0) graphics.DrawImage(col.Image, cellBounds.X + (cellBounds.Width - size) / 2, cellBounds.Y + (cellBounds.Height - size) / 2, size, size);
            }
            if (!col.Enabled)
                using (var b = new SolidBrush(Color.FromArgb(120, SystemColors.Control))) graphics.FillRectangle(b, cellBounds);
        }
        protected override void OnClick(DataGridViewCellEventArgs e)
        {
            var col = OwningColumn as DataGridViewButtonXColumn;
            if (col != null && !col.Enabled) return;
            base.OnClick(e);
        }
    }

    public class DataGridViewCheckBoxXColumn : DataGridViewCheckBoxColumn, IBeforeCellPaint
    {
        public DataGridViewCheckBoxXColumn() { CellTemplate = new DataGridViewCheckBoxXCell(); }
        public bool Enabled { get; set; } = true;
        public event EventHandler<BeforeCellPaintEventArgs> BeforeCellPaint;
        void IBeforeCellPaint.RaiseBeforeCellPaint(int rowIndex, int columnIndex) { BeforeCellPaint?.Invoke(this, new BeforeCellPaintEventArgs(rowIndex, columnIndex)); }
        public override object Clone() { var c = (DataGridViewCheckBoxXColumn)base.Clone(); c.Enabled = Enabled; return c; }
        public object CheckValueChecked { get { return TrueValue; } set { TrueValue = value; } }
        public object CheckValueUnchecked { get { return FalseValue; } set { FalseValue = value; } }
        public object CheckValueIndeterminate { get { return IndeterminateValue; } set { IndeterminateValue = value; } }
    }

    // A check box cell of a disabled column is drawn greyed and does not toggle.
    public class DataGridViewCheckBoxXCell : DataGridViewCheckBoxCell
    {
        private bool Disabled { get { var c = OwningColumn as DataGridViewCheckBoxXColumn; return c != null && !c.Enabled; } }
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates elementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            CellPaint.Before(this, rowIndex);
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            if (Disabled)
                using (var b = new SolidBrush(Color.FromArgb(120, SystemColors.Control))) graphics.FillRectangle(b, cellBounds);
        }
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e) { if (!Disabled) base.OnMouseUp(e); }
        protected override void OnKeyUp(KeyEventArgs e, int rowIndex) { if (!Disabled) base.OnKeyUp(e, rowIndex); }
    }
}
