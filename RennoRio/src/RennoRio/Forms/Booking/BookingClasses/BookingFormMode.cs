/*
 * Two modes a booking form can run in: Normal or Param.
 */
namespace RennoRio.Forms.Booking.BookingClasses {

	public enum BookingFormMode {Normal, Param}
}
