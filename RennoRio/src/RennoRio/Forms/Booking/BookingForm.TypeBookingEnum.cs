namespace RennoRio.Forms.Booking
{
	public partial class BookingForm
	{
		/// <summary>
		/// Booking types (BookingEngine.Type) of the hotel documents, after the four journal types
		/// (1 customers, 2 suppliers, 3 and 4).
		/// </summary>
		internal enum TypeBookingEnum
		{
			FactureHotel = 5,
			DevisHotel = 6
		}
	}
}
