namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// Preference name of the linked-articles grid: its own name.
    /// </summary>
    internal static class SigFormsResources
    {
        internal const string ArtsKitComplement = nameof(ArtsKitComplement);
    }
}
