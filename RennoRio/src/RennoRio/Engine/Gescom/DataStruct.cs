namespace RennoRio.Engine.Gescom
{
    /// <summary>
    /// Date format of the validation stamp: it comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class DataStruct
    {
        internal static string MODIFIED_DATE_FORMAT => HolderTexts.Get(typeof(DataStruct), nameof(MODIFIED_DATE_FORMAT));
    }
}
