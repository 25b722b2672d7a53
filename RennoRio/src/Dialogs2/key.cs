using RennoRio;

namespace Dialogs2
{
    /// <summary>
    /// Date format of the saved control states: it comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class key
    {
        internal static string DATE_FORMAT => HolderTexts.Get(typeof(key), nameof(DATE_FORMAT));
    }
}
