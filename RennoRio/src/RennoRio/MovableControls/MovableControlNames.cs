namespace RennoRio.MovableControls
{
    /// <summary>
    /// Control type names stored with the movable controls: each is its own name.
    /// </summary>
    internal static class MovableControlNames
    {
        internal const string MovableTextBoxParam = nameof(MovableTextBoxParam);
    }
}
