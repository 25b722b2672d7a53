namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Messages of the VAT rates form: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class StringsMessages
    {
        internal static string ConfirmChangesOnCurrentFile => HolderTexts.Get(typeof(StringsMessages), nameof(ConfirmChangesOnCurrentFile));
    }
}
