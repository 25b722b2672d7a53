namespace RennoRio.MovableControls.Tools
{
    public enum GridVisibilityEnum
    {
        Always,     // La grille est TOUJOURS visible tout ce qu'il y a de + normal

        /// <summary>
        /// The grid is hidden or shown by hand.
        /// </summary>
        ManualHidden,
        ManualShown
    }
}
