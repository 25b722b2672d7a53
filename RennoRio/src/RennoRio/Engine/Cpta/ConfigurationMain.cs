namespace RennoRio.Engine.Cpta
{
    /// <summary>
    /// Parameter key of the booking engine: its own name.
    /// </summary>
    internal static class ConfigurationMain
    {
        internal const string c_ConsultAccount = nameof(c_ConsultAccount);
    }
}
