/*
 * Exposes a read-only IsModified flag; IWritableMovableControl declares the same property on its
 * own.
 */
namespace RennoRio.MovableControls.Interfaces
{
    interface IMovableObjectWithIsModified
    {
        bool IsModified { get; }
    }
}
