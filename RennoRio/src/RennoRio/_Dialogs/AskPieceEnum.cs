/*
 * Three one-letter codes, V, A and C; V is 0 and so the default.
 */
namespace RennoRio._Dialogs
{
    public enum AskPieceEnum
    {
        V,
        A,
        C
    }
}
