namespace RennoRio.ButtonsForVfp.Properties
{
    /// <summary>Captions of the VFP button bars, by language; their settings resource is not shipped, so each reads as null.</summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string val_0_fra => HolderTexts.Get(typeof(Settings), nameof(val_0_fra));
        public string val_0_eng => HolderTexts.Get(typeof(Settings), nameof(val_0_eng));
        public string val_0_gbr => HolderTexts.Get(typeof(Settings), nameof(val_0_gbr));
    }
}
