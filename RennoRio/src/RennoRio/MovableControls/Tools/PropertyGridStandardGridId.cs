/*
 * Turns a string property in a property grid into a drop-down list filled from
 * MovableStatic.ListStandardGridId.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using RennoRio.MovableControls;

namespace RennoRio.MovableControls.Tools

{
    internal class PropertyGridStandardGridId : StringConverter
    {
        public PropertyGridStandardGridId()
        {
        }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            // Returning true makes the list exclusive: the user must pick one of the standard
            // values and cannot type free text.
            return true;
        }

        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            // The list is read on each request, so changes to MovableStatic.ListStandardGridId
            // appear the next time the drop-down opens.
            return new TypeConverter.StandardValuesCollection(MovableStatic.ListStandardGridId);
        }
    }
}
