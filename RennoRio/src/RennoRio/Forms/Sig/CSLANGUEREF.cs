namespace RennoRio.Forms.Sig
{
    /// <summary>
    /// Titles of the loyalty form: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class CSLANGUEREF
    {
        internal static class SigTitreRef
        {
            internal static string SigFreedelity => HolderTexts.Get(typeof(SigTitreRef), nameof(SigFreedelity));
            internal static string SigFreedelityEn => HolderTexts.Get(typeof(SigTitreRef), nameof(SigFreedelityEn));
            internal static string SigFreedelityIt => HolderTexts.Get(typeof(SigTitreRef), nameof(SigFreedelityIt));
        }
    }
}
