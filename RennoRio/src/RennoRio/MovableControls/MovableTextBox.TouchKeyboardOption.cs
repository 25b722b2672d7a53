namespace RennoRio.MovableControls
{
    public partial class MovableTextBox
    {
        /// <summary>The option (in Globals.OptionsValue) that turns on the touch keyboard popup: its own name.</summary>
        internal const string NoBltTextBoxCheckValue = nameof(NoBltTextBoxCheckValue);
    }
}
