using RennoRio;

namespace Dialogs2
{
    /// <summary>
    /// Captions of the password wallet in the lookup dialog: each comes from the holder's text resource
    /// (absent, so null).
    /// </summary>
    internal static class Php
    {
        internal static string S_BACKUP => HolderTexts.Get(typeof(Php), nameof(S_BACKUP));
        internal static string S_BACKUP_PASSWORD => HolderTexts.Get(typeof(Php), nameof(S_BACKUP_PASSWORD));
        internal static string S_BACKUP_PASSWORD_LOAD => HolderTexts.Get(typeof(Php), nameof(S_BACKUP_PASSWORD_LOAD));
        internal static string S_BACKUP_PASSWORD_SAVE => HolderTexts.Get(typeof(Php), nameof(S_BACKUP_PASSWORD_SAVE));
        internal static string S_MASTERPASSWORD => HolderTexts.Get(typeof(Php), nameof(S_MASTERPASSWORD));
        internal static string S_WALLET => HolderTexts.Get(typeof(Php), nameof(S_WALLET));
    }
}
