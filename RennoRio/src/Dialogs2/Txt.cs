using RennoRio;

namespace Dialogs2
{
    /// <summary>
    /// Names and values of the grid dialog: a table, column or parameter name is its own name; a value
    /// comes from the holder's text resource (absent, so null).
    /// </summary>
    internal static class Txt
    {
        internal const string Temp_historique = nameof(Temp_historique);
        internal const string c_ok = nameof(c_ok);
        internal const string table = nameof(table);
        internal const string userdbType = nameof(userdbType);
        internal static string DX => HolderTexts.Get(typeof(Txt), nameof(DX));
    }
}
