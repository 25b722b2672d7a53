namespace RennoRio.MovableControls.Tools
{
    /// <summary>
    /// Buttons that may be shown above a grid.
    /// </summary>
    public enum ButtonsForGrid
    {
        Add,    // (bouton +) ajoute une ligne en fin de grille
        Insert,	// (bouton |+) insère une ligne à la position courante (sélectionnée ?)
        Delete,	// (bouton bleu-) supprime la ligne courante
        /// <summary>
        /// Removes all lines, unlike Delete, which removes only the current one.
        /// </summary>
        DeleteAll//(bouton rouge-)
    }
}
