namespace RennoRio.ButtonsForVfp.Properties
{
    /// <summary>Captions of the VFP button bars, by language (French, English, German).</summary>
    internal sealed class Settings
    {
        public static Settings Default { get; } = new Settings();

        public string val_0_fra => "&Valider";
        public string val_0_eng => "&Validate";
        public string val_0_gbr => "&Bestätigen";
    }
}
