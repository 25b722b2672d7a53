/*
 * Transfer marker declaring the same void RefreshContent as its sibling refresh interfaces.
 */
namespace RennoRio.Widgets.Interfaces
{
    public interface IRefreshTransfers
    {
        void RefreshContent();
    }
}
