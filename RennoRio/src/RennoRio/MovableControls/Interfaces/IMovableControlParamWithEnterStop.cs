/*
 * Adds a read-write EnterStop flag to parameter-side controls, in parallel with
 * IMovableControlWithEnterStop.
 */
namespace RennoRio.MovableControls.Interfaces
{
    interface IMovableControlParamWithEnterStop
    {
        #region properties

        bool EnterStop { get; set; }

        #endregion properties
    }
}
