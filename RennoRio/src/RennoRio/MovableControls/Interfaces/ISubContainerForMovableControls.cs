/*
 * Holds one read-write flag, DelIfOnlyLabels, for sub-containers of movable controls.
 */
namespace RennoRio.MovableControls.Interfaces
{
    public interface ISubContainerForMovableControls
    {
        #region member

        bool DelIfOnlyLabels { get; set; }

        #endregion members
    }
}
