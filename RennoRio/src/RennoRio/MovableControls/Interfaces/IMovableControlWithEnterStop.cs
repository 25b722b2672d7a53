/*
 * Runtime EnterStop flag plus its EnterStopDescriptor; IMovableTabPage keeps the first such
 * control and its tab index.
 */
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableControlWithEnterStop
    {
        #region properties

        bool EnterStop { get; set; }
        EnterStopDescriptor EnterStopDescriptor { get; set; }
        #endregion properties
    }
}
