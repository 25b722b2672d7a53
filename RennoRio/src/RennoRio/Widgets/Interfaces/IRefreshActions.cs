/*
 * Same RefreshContent signature as the other refresh interfaces, so one public method satisfies
 * them all.
 */
namespace RennoRio.Widgets.Interfaces
{
    public interface IRefreshActions
    {
        void RefreshContent();
    }
}
