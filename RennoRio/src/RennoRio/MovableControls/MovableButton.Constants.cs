namespace RennoRio.MovableControls
{
    public partial class MovableButton
    {
        internal const string ControlName = nameof(MovableButton);

        /// <summary>Colour codes of a button row's CTLUNICODE; the numbered ones are the code itself.</summary>
        internal enum enumUnicode
        {
            NONE, YELLOW, TRI_YELLOW, HIGHYELLOW3, HIGHYELLOW4, GREEN_UP, GREENLETTER2, DOWN_GREEN, RED_UP, GREYLETTER2,
            _56 = 56, _143 = 143, _175 = 175, _205 = 205, _221 = 221, _231 = 231, _237 = 237, _239 = 239, _253 = 253, _269 = 269
        }
    }
}
