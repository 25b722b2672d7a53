/*
 * Lets a parameter-side control carry a TabIndexGrip that callers can read and replace.
 */
using RennoRio.MovableControls.Tools;
using System.Windows.Forms;
using RennoRio.Interfaces;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableControlParamWithTabIndexGrip
    {
        #region properties

        TabIndexGrip TabIndexGrip { get; set; }

        #endregion properties
    }
}
