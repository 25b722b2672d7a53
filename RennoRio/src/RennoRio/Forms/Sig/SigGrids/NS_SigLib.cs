namespace RennoRio.Forms.Sig.SigGrids
{
    /// <summary>
    /// SQL of the insured contacts grid: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class NS_SigLib
    {
        internal static class Sig_qselect
        {
            internal static string CoordonneesAssuires => HolderTexts.Get(typeof(Sig_qselect), nameof(CoordonneesAssuires));
            internal static string CoordonneesAssuires_DelLine => HolderTexts.Get(typeof(Sig_qselect), nameof(CoordonneesAssuires_DelLine));
            internal static string CoordonneesAssuires_Upd => HolderTexts.Get(typeof(Sig_qselect), nameof(CoordonneesAssuires_Upd));
        }
    }
}
