// Stand-in for DevComponents DotNetBar (outside library): property grid. A Windows Forms PropertyGrid shows the selected
// objects through a wrapper that hides the ignored properties/categories, raises PropertyValueChanging before a value is
// set and lets the conversion events give the texts of a value.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public delegate void PropertyValueChangingEventHandler(object sender, PropertyValueChangingEventArgs e);
    public delegate void ConvertValueEventHandler(object sender, ConvertValueEventArgs e);
    public delegate void PropertyValueListEventHandler(object sender, PropertyValueListEventArgs e);

    public class PropertyValueChangingEventArgs : EventArgs
    {
        public PropertyValueChangingEventArgs(string propertyName, object newValue, PropertyDescriptor descriptor) { PropertyName = propertyName; NewValue = newValue; PropertyDescriptor = descriptor; }
        public string PropertyName { get; }
        public object NewValue { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public bool Handled { get; set; }
    }

    public class ConvertValueEventArgs : EventArgs
    {
        public ConvertValueEventArgs(string stringValue, object typedValue, string propertyName, object targetComponent, PropertyDescriptor descriptor)
        { StringValue = stringValue; TypedValue = typedValue; PropertyName = propertyName; TargetComponent = targetComponent; PropertyDescriptor = descriptor; }
        public string StringValue { get; set; }
        public object TypedValue { get; set; }
        public string PropertyName { get; }
        public object TargetComponent { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public bool IsConverted { get; set; }
    }

    public class PropertyValueListEventArgs : EventArgs
    {
        public PropertyValueListEventArgs(string propertyName, PropertyDescriptor descriptor) { PropertyName = propertyName; PropertyDescriptor = descriptor; }
        public string PropertyName { get; }
        public PropertyDescriptor PropertyDescriptor { get; }
        public IList ValueList { get; set; }
        public bool IsListValid { get; set; }
    }

    /// <summary>Range of an integer property edited in the property grid.</summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class PropertyIntegerEditorAttribute : Attribute
    {
        public PropertyIntegerEditorAttribute(int minValue, int maxValue) { MinValue = minValue; MaxValue = maxValue; }
        public int MinValue { get; }
        public int MaxValue { get; }
    }

    public class AdvPropertyGrid : UserControl
    {
        private readonly PropertyGrid _grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
        private object[] _selected = new object[0];

        public AdvPropertyGrid()
        {
            Toolbar = new Bar { Dock = DockStyle.Top, Height = 26 };
            PropertyTree = new AdvTree.AdvTree();
            PropertyTree.Columns.Add(new AdvTree.ColumnHeader("Property"));
            PropertyTree.Columns.Add(new AdvTree.ColumnHeader("Value"));
            Controls.Add(_grid);
            Controls.Add(Toolbar);
            _grid.PropertyValueChanged += (s, e) => OnPropertyValueChanged(e.ChangedItem?.PropertyDescriptor?.Name);
        }

        public Bar Toolbar { get; }
        /// <summary>The tree of the grid; its column widths are kept.</summary>
        public AdvTree.AdvTree PropertyTree { get; }
        public bool ToolbarVisible { get => Toolbar.Visible; set => Toolbar.Visible = value; }
        public bool SearchBoxVisible { get; set; }
        public Color GridLinesColor { get => _grid.LineColor; set => _grid.LineColor = value; }
        public string[] IgnoredProperties { get; set; }
        public string[] IgnoredCategories { get; set; }

        public object SelectedObject
        {
            get => _selected.Length > 0 ? _selected[0] : null;
            set => SelectedObjects = value == null ? new object[0] : new[] { value };
        }

        public object[] SelectedObjects
        {
            get => _selected;
            set { _selected = value ?? new object[0]; _grid.SelectedObjects = _selected.Select(o => (object)new Wrapper(this, o)).ToArray(); }
        }

        public event PropertyValueChangingEventHandler PropertyValueChanging;
        public event PropertyChangedEventHandler PropertyValueChanged;
        public event ConvertValueEventHandler ConvertPropertyValueToString;
        public event ConvertValueEventHandler ConvertFromStringToPropertyValue;
        public event PropertyValueListEventHandler ProvidePropertyValueList;

        public void RefreshPropertyValues() => _grid.Refresh();
        /// <summary>Rebuilds the list of properties (after a change of the ignored ones).</summary>
        public void RefreshProperties() => SelectedObjects = _selected;
        public void UpdatePropertyValue(string propertyName) => _grid.Refresh();

        protected virtual void OnPropertyValueChanging(PropertyValueChangingEventArgs e) => PropertyValueChanging?.Invoke(this, e);
        protected virtual void OnPropertyValueChanged(string propertyName) => PropertyValueChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        private bool Ignored(PropertyDescriptor p) => (IgnoredProperties?.Contains(p.Name) ?? false) || (IgnoredCategories?.Contains(p.Category) ?? false);

        /// <summary>Shows one selected object to the Windows Forms grid.</summary>
        private sealed class Wrapper : CustomTypeDescriptor
        {
            private readonly AdvPropertyGrid _owner;
            public readonly object Target;
            public Wrapper(AdvPropertyGrid owner, object target) : base(TypeDescriptor.GetProvider(target).GetTypeDescriptor(target)) { _owner = owner; Target = target; }
            public override PropertyDescriptorCollection GetProperties() => GetProperties(null);
            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                var all = attributes == null ? TypeDescriptor.GetProperties(Target) : TypeDescriptor.GetProperties(Target, attributes);
                return new PropertyDescriptorCollection(all.Cast<PropertyDescriptor>().Where(p => !_owner.Ignored(p)).Select(p => (PropertyDescriptor)new WrappedProperty(_owner, p)).ToArray());
            }
            public override object GetPropertyOwner(PropertyDescriptor pd) => Target;
        }

        private sealed class WrappedProperty : PropertyDescriptor
        {
            private readonly AdvPropertyGrid _owner;
            private readonly PropertyDescriptor _inner;
            public WrappedProperty(AdvPropertyGrid owner, PropertyDescriptor inner) : base(inner) { _owner = owner; _inner = inner; }
            private static object Unwrap(object c) => c is Wrapper w ? w.Target : c;
            public override Type ComponentType => _inner.ComponentType;
            public override bool IsReadOnly => _inner.IsReadOnly;
            public override Type PropertyType => _inner.PropertyType;
            public override bool CanResetValue(object component) => _inner.CanResetValue(Unwrap(component));
            public override object GetValue(object component) => _inner.GetValue(Unwrap(component));
            public override void ResetValue(object component) => _inner.ResetValue(Unwrap(component));
            public override bool ShouldSerializeValue(object component) => _inner.ShouldSerializeValue(Unwrap(component));
            public override TypeConverter Converter => new WrappedConverter(_owner, this, _inner.Converter);
            public override void SetValue(object component, object value)
            {
                var e = new PropertyValueChangingEventArgs(Name, value, _inner);
                _owner.OnPropertyValueChanging(e);
                if (!e.Handled) _inner.SetValue(Unwrap(component), value);
            }
        }

        /// <summary>Asks the conversion events first, then the property's own converter.</summary>
        private sealed class WrappedConverter : TypeConverter
        {
            private readonly AdvPropertyGrid _owner;
            private readonly PropertyDescriptor _property;
            private readonly TypeConverter _inner;
            public WrappedConverter(AdvPropertyGrid owner, PropertyDescriptor property, TypeConverter inner) { _owner = owner; _property = property; _inner = inner; }
            public override bool CanConvertFrom(ITypeDescriptorContext c, Type t) => t == typeof(string) || _inner.CanConvertFrom(c, t);
            public override bool CanConvertTo(ITypeDescriptorContext c, Type t) => t == typeof(string) || _inner.CanConvertTo(c, t);
            public override object ConvertTo(ITypeDescriptorContext c, CultureInfo culture, object value, Type t)
            {
                if (t == typeof(string) && _owner.ConvertPropertyValueToString != null)
                {
                    var e = new ConvertValueEventArgs(null, value, _property.Name, c?.Instance, _property);
                    _owner.ConvertPropertyValueToString(_owner, e);
                    if (e.IsConverted) return e.StringValue;
                }
                return _inner.ConvertTo(c, culture, value, t);
            }
            public override object ConvertFrom(ITypeDescriptorContext c, CultureInfo culture, object value)
            {
                if (value is string s && _owner.ConvertFromStringToPropertyValue != null)
                {
                    var e = new ConvertValueEventArgs(s, null, _property.Name, c?.Instance, _property);
                    _owner.ConvertFromStringToPropertyValue(_owner, e);
                    if (e.IsConverted) return e.TypedValue;
                }
                return _inner.ConvertFrom(c, culture, value);
            }
            public override bool GetStandardValuesSupported(ITypeDescriptorContext c) => List() != null || _inner.GetStandardValuesSupported(c);
            public override bool GetStandardValuesExclusive(ITypeDescriptorContext c) => List() != null || _inner.GetStandardValuesExclusive(c);
            public override StandardValuesCollection GetStandardValues(ITypeDescriptorContext c)
            {
                var l = List();
                return l != null ? new StandardValuesCollection(l.Cast<object>().Select(v => v is string s ? ConvertFrom(c, CultureInfo.CurrentCulture, s) : v).ToArray()) : _inner.GetStandardValues(c);
            }
            private IList List()
            {
                if (_owner.ProvidePropertyValueList == null) return null;
                var e = new PropertyValueListEventArgs(_property.Name, _property);
                _owner.ProvidePropertyValueList(_owner, e);
                return e.IsListValid ? e.ValueList : null;
            }
            public override bool GetPropertiesSupported(ITypeDescriptorContext c) => _inner.GetPropertiesSupported(c);
            public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext c, object value, Attribute[] a) => _inner.GetProperties(c, value, a);
        }
    }
}
