namespace RennoRio.Forms.Gescom.GescomProcedures
{
    /// <summary>
    /// SQL of the services procedure: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class QUE
    {
        internal static class _QPrestat
        {
            internal static string GenPrest => HolderTexts.Get(typeof(_QPrestat), nameof(GenPrest));
            internal static string GenPrestConso => HolderTexts.Get(typeof(_QPrestat), nameof(GenPrestConso));
            internal static string GenPrestIDPrestat => HolderTexts.Get(typeof(_QPrestat), nameof(GenPrestIDPrestat));
            internal static string GenPrestOrderBy => HolderTexts.Get(typeof(_QPrestat), nameof(GenPrestOrderBy));
            internal static string GenPrestWhere => HolderTexts.Get(typeof(_QPrestat), nameof(GenPrestWhere));
            internal static string UpdIdPrestat => HolderTexts.Get(typeof(_QPrestat), nameof(UpdIdPrestat));
        }
    }
}
