/*
 * Pairs an active flag with a host control; the constructor sets only the flag.
 */
namespace Dialogs2
{
    using System.Windows.Forms;

    internal class ControlState
    {
        internal bool isActive;
        internal System.Windows.Forms.Control hostControl;

		public ControlState(bool isActive)
        {
            this.isActive = isActive;
        }
    }
}
