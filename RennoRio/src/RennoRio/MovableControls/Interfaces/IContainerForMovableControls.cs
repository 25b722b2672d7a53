/*
 * Describes a surface that can host movable controls. Controls, Size, Name, Dock and PointToClient
 * copy WinForms Control signatures, so a Control subclass satisfies them without extra code.
 */
using System.Windows.Forms;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IContainerForMovableControls
    {
        #region members

        Control.ControlCollection Controls { get; }

        int MaxTabIndex { get; set; }
        int LastShowTabIndex { get; set; }

        System.Drawing.Size Size { get; set; }
        string Name { get; set; }
        DockStyle Dock { get; set; }

        #endregion members

        #region methods

        System.Drawing.Point PointToClient(System.Drawing.Point point);

        #endregion methods
    }
}
