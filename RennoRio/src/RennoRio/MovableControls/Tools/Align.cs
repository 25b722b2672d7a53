/*
 * Names four edges, valued Left 0 through Bottom 3 by declaration order.
 */
namespace RennoRio.MovableControls.Tools
{
    enum Align
    {
        Left,
        Top,
        Right,
        Bottom,
    }
}
