namespace Dialogs2
{
    /// <summary>
    /// Parameter key of the cash amount editor: its own name.
    /// </summary>
    internal static class Devises
    {
        internal static class Params
        {
            internal const string OeLbCogescomDevise = nameof(OeLbCogescomDevise);
        }
    }
}
