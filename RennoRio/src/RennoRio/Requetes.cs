namespace RennoRio
{
    /// <summary>
    /// SQL of the titles form and the Sig grids: each comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Requetes
    {
        internal static string Requete_ParamTitresDelete => HolderTexts.Get(typeof(Requetes), nameof(Requete_ParamTitresDelete));
        internal static string Requete_ParamTitresInsUpd => HolderTexts.Get(typeof(Requetes), nameof(Requete_ParamTitresInsUpd));
        internal static string Requete_ParamTitresSelect => HolderTexts.Get(typeof(Requetes), nameof(Requete_ParamTitresSelect));
        internal static string tacts => HolderTexts.Get(typeof(Requetes), nameof(tacts));
    }
}
