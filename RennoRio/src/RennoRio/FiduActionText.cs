namespace RennoRio
{
    /// <summary>
    /// Texts and delay codes of the fiduciary actions (MultiStatic): each comes from the holder's text
    /// resource (absent, so null).
    /// </summary>
    internal static class FiduActionText
    {
        internal static string FiduActionQuestion_DE => HolderTexts.Get(typeof(FiduActionText), nameof(FiduActionQuestion_DE));
        internal static string FiduActionQuestion_EN => HolderTexts.Get(typeof(FiduActionText), nameof(FiduActionQuestion_EN));
        internal static string FiduActionQuestion_FR => HolderTexts.Get(typeof(FiduActionText), nameof(FiduActionQuestion_FR));
        internal static string FiduNameAu_FR => HolderTexts.Get(typeof(FiduActionText), nameof(FiduNameAu_FR));
        internal static string FiduNameRappelle_FR => HolderTexts.Get(typeof(FiduActionText), nameof(FiduNameRappelle_FR));
        internal static string FiduName_DE => HolderTexts.Get(typeof(FiduActionText), nameof(FiduName_DE));
        internal static string FiduName_EN => HolderTexts.Get(typeof(FiduActionText), nameof(FiduName_EN));
        internal static string FiduName_FR => HolderTexts.Get(typeof(FiduActionText), nameof(FiduName_FR));
        internal static string ForceNoMonths => HolderTexts.Get(typeof(FiduActionText), nameof(ForceNoMonths));
        internal static string ForceOneMonth => HolderTexts.Get(typeof(FiduActionText), nameof(ForceOneMonth));
        internal static string ForceQtrMonths => HolderTexts.Get(typeof(FiduActionText), nameof(ForceQtrMonths));
    }
}
