namespace RennoRio.Forms.Param
{
    /// <summary>
    /// Commands sent to the host by the titles form: each comes from the holder's text resource (absent, so
    /// null).
    /// </summary>
    internal static class Renvois
    {
        internal static string Renvoi_Divers_Recharger_Liste_Bulletins => HolderTexts.Get(typeof(Renvois), nameof(Renvoi_Divers_Recharger_Liste_Bulletins));
    }
}
