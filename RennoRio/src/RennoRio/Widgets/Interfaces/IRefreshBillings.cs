/*
 * Billing marker with the shared parameterless RefreshContent signature used by every refresh
 * interface.
 */
namespace RennoRio.Widgets.Interfaces
{
    public interface IRefreshBillings
    {
        void RefreshContent();
    }
}
