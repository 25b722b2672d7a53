/*
 * Picture box data kinds, with None as the default, and four line orientations.
 */
namespace RennoRio._BaseClasses
{
    public enum TorlevikPictureBoxDataTypes
    {
        None,
        String,
        Binary
    }

    public enum LineOrientation
    {
        Diag1,
        Diag2,
        Vert,
        Horiz
    }
}
