/*
 * Passes a grid a string newId through its single method, NewRecordSupport.
 */
namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableGridWithNewRecordSupport
    {
        #region methods

        void NewRecordSupport(string newId);

        #endregion methods
    }
}
