/*
 * Three choices: Width, Height and Size; Width is 0 and so the default.
 */
namespace RennoRio.MovableControls.Tools
{
    enum Same
    {
        Width,
        Height,
        Size,
    }
}
