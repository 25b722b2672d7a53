/*
 * Declares Release, a parameterless call, apart from any Dispose.
 */
namespace RennoRio.MovableControls.Interfaces
{
    interface IReleasableMovableControl
    {
        void Release();
    }
}
