/*
 * Declares a single parameterless method, FocusForEnterStop, for enter-stop focusing.
 */
using System.Windows.Forms;

namespace RennoRio.MovableControls.Interfaces
{
    interface IControlWithFocusForEnterStop
    {
        #region methods

        void FocusForEnterStop();
        #endregion methods

    }
}
