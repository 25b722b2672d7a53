/*
 * Customizer hook that receives a Cpta BookingEngine once it is created.
 */
namespace RennoRio.ICustomizers {
	public interface IBookingEngineCreated {
	void BookingEngineCreated(Engine.Cpta.BookingEngine BookingEngine);
}
}
