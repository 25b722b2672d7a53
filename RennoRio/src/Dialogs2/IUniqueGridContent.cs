namespace Dialogs2
{
    using RennoRio.GridPro;

    /// <summary>
    /// A list form found among the open forms by its UniqueId, to step through or refresh its rows.
    /// </summary>
    public interface IUniqueGridContent : INextPrevProvider, IRefreshContent
    {
        string UniqueId { get; }
    }
}
