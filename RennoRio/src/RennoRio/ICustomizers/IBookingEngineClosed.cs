/*
 * Customizer hook that receives a Cpta BookingEngine when it is closed.
 */
namespace RennoRio.ICustomizers {
	public interface IBookingEngineClosed {
	void BookingEngineClosed(Engine.Cpta.BookingEngine BookingEngine);
}
}
