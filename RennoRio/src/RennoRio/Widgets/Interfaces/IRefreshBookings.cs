/*
 * Booking marker; a class implementing several refresh interfaces needs one RefreshContent.
 */
namespace RennoRio.Widgets.Interfaces
{
    public interface IRefreshBookings
    {
        void RefreshContent();
    }
}
