namespace RennoRio.Validators
{
    /// <summary>
    /// Texts of the period validator: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Prod
    {
        internal static string EmptyPeriodText => HolderTexts.Get(typeof(Prod), nameof(EmptyPeriodText));
    }
}
