namespace RennoRio.Components.ValueEditors
{
    /// <summary>Names of the property grid categories of the movable controls.</summary>
    internal static class Category
    {
        internal const string Appearance = "Appearance";
        internal const string Behavior = "Behavior";
        internal const string Layout = "Layout";
    }
}
