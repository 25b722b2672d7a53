namespace Dialogs2
{
    using RennoRio.GridPro;

    /// <summary>
    /// Gives the key of the row after or before the current one; columnNames name the key fields.
    /// </summary>
    public interface INextPrevProvider
    {
        string NextPrev(NextPrevDir dir, string[] columnNames);
    }
}
