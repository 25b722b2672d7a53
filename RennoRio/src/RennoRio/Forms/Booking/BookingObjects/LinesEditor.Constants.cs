namespace RennoRio.Forms.Booking.BookingObjects
{
    public partial class LinesEditor
    {
        // Start of the generic Sig button columns: "cacheXXX" opens the Sig of the line column "sigXXX".
        private const string SigGenericMask = "cache";
    }
}
