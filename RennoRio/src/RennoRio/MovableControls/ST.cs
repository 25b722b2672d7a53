namespace RennoRio.MovableControls
{
    /// <summary>
    /// Font family name of the expression parameter control: its own name.
    /// </summary>
    internal static class ST
    {
        internal const string Standard_TextFont = nameof(Standard_TextFont);
    }
}
