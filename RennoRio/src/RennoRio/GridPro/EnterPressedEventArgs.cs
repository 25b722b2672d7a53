/*
 * Event data for an Enter key press. Its Handled flag is false until a handler sets it.
 */
namespace RennoRio.GridPro
{
    public class EnterPressedEventArgs : System.EventArgs
    {
        private bool _handled;

        public EnterPressedEventArgs()
        {
        }

        public bool Handled
        {
            get
            {
                return _handled;
            }
            set
            {
                _handled = value;
            }
        }
    }
}
