namespace RennoRio.MovableControls
{
    /// <summary>
    /// Field names that a masked text box can be bound to: each is its own name.
    /// </summary>
    internal static class Qarc
    {
        internal const string qMemD01 = nameof(qMemD01);
        internal const string qMemH01 = nameof(qMemH01);
        internal const string qMemH02 = nameof(qMemH02);
        internal const string qMemN01 = nameof(qMemN01);
    }
}
