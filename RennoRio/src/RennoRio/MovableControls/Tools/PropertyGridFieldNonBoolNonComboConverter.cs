/*
 * Gives a property-grid string property a drop-down list of allowed values. Both standard-value
 * overrides return true, so the user picks only from the list and cannot type free text. The list
 * is read from MovableStatic.ListFieldsNonBoolNonCombo on every request, so changes to it show up
 * the next time the list opens.
 */
using System.ComponentModel;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// a field which is neither bool nor MovableComboBox
    /// (comes from <see cref="FieldEditorInput"/>, <see cref="FieldEditorNonBoolNonCombo"/>).
    /// </summary>
    public class PropertyGridFieldNonBoolNonComboConverter :
        StringConverter
    {
        public PropertyGridFieldNonBoolNonComboConverter() : base() { }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection( MovableStatic.ListFieldsNonBoolNonCombo );
        }
    }
}
