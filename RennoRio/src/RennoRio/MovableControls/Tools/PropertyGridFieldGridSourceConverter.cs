using System.ComponentModel;

namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Displays the list of sources, so they can be set up
    /// (comes from <see cref="GridEditorSources"/>).
    /// </summary>
    public class PropertyGridFieldGridSourceConverter :
        StringConverter
    {
        public PropertyGridFieldGridSourceConverter() : base() { }

        public override bool GetStandardValuesSupported(ITypeDescriptorContext context)
        {
            return true;
        }

        public override bool GetStandardValuesExclusive(ITypeDescriptorContext context)
        {
            return true;
        }

        /// <summary>
        /// The list is exclusive, so the grid accepts only entries of
        /// MovableStatic.ListGridColumnsSource. The list is read on each call, so later changes to
        /// it show up.
        /// </summary>
        public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
        {
            return new TypeConverter.StandardValuesCollection( MovableStatic.ListGridColumnsSource );
        }
    }
}
