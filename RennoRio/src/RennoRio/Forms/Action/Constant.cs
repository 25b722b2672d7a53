namespace RennoRio.Forms.Action
{
    /// <summary>
    /// Prefixes of the CRM calendar's filter values: each is its own name.
    /// </summary>
    internal static class Constant
    {
        internal const string Action = nameof(Action);
        internal const string Owner = nameof(Owner);
    }
}
