/*
 * Inventory marker; it needs an explicit implementation to refresh differently from the others.
 */
namespace RennoRio.Widgets.Interfaces
{
    public interface IRefreshInventories
    {
        void RefreshContent();
    }
}
