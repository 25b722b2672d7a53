/*
 * Three grip placements; None is 0, so it is the default of any field of this type.
 */
namespace RennoRio.MovableControls.Tools
{
    public enum GripStyle
    {
        None,
        BottomRight,
        Right
    }
}
