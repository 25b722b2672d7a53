namespace RennoRio.Base
{
    /// <summary>
    /// Values stored in a booking line's sign column: "D" for a debit, "C" for a credit (the codes
    /// the booking search offers behind Globals.DebitSign and Globals.CreditSign).
    /// </summary>
    internal static class Constants
    {
        internal const string DebitSign = "D";
        internal const string CreditSign = "C";
    }
}

namespace RennoRio.Forms.Booking.BookingObjects
{
    /// <summary>
    /// Values of the "sens" column of booking lines.
    /// </summary>
    internal static class BookingLinesTable
    {
        internal const string SensCred = RennoRio.Base.Constants.CreditSign;
    }
}
