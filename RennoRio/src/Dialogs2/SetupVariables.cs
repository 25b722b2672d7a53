namespace Dialogs2
{
    /// <summary>
    /// Parameter key of the toast balloon: its own name.
    /// </summary>
    internal static class SetupVariables
    {
        internal const string DEBILANrDelaySecSavedMessagePrint = nameof(DEBILANrDelaySecSavedMessagePrint);
    }
}
