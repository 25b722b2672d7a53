/*
 * Exposes a read-only FlowDirection, the same member that IMovableTabItem declares.
 */
using System.Windows.Forms;

namespace RennoRio.MovableControls.Interfaces
{
    public interface ITabItemExposer
    {
        #region properties

        FlowDirection FlowDirection { get; }
        #endregion properties
   }
}
