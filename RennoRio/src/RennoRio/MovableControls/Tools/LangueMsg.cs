namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Captions of the movable controls' context menu, in each language: each comes from the holder's text
    /// resource (absent, so null).
    /// </summary>
    internal static class LangueMsg
    {
        internal static string CMS_Copy => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_Copy));
        internal static string CMS_Cut => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_Cut));
        internal static string CMS_Delete => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_Delete));
        internal static string CMS_GroupHoriz => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_GroupHoriz));
        internal static string CMS_GroupVert => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_GroupVert));
        internal static string CMS_Paste => HolderTexts.Get(typeof(LangueMsg), nameof(CMS_Paste));
        internal static string de_CMS_Copy => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_Copy));
        internal static string de_CMS_Cut => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_Cut));
        internal static string de_CMS_Delete => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_Delete));
        internal static string de_CMS_GroupHoriz => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_GroupHoriz));
        internal static string de_CMS_GroupVert => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_GroupVert));
        internal static string de_CMS_Paste => HolderTexts.Get(typeof(LangueMsg), nameof(de_CMS_Paste));
        internal static string en_CMS_Copy => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_Copy));
        internal static string en_CMS_Cut => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_Cut));
        internal static string en_CMS_Delete => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_Delete));
        internal static string en_CMS_GroupHoriz => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_GroupHoriz));
        internal static string en_CMS_GroupVert => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_GroupVert));
        internal static string en_CMS_Paste => HolderTexts.Get(typeof(LangueMsg), nameof(en_CMS_Paste));
    }
}
