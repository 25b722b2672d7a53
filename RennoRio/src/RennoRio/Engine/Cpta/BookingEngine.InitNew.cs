/*
 * Creates a booking engine for a type and journal. InitNew first checks Globals.MercatorOptions,
 * then either returns an engine already put in an error state or goes through Open to OpenBooking.
 */
using System;
using System.Data.SqlClient;
using System.Linq;
using RennoRio.Interfaces;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine:IEngine,IDisposable
    {
        public static BookingEngine InitNew(int type, string journal)
        {
            // Without this option the caller still gets an engine rather than null or an
            // exception, so callers must check its error state.
            if (!Globals.MercatorOptions.Contains("1009"))
            {
                BookingEngine engineErr = new BookingEngine("", false, ContextEnum.Other);
                engineErr.SetErrorAndStop("Empêchement de changement de contexte COA");
                return engineErr;
            }
            return Open(type, journal, false, "", ContextEnum.Other);
        }
        internal static BookingEngine Open(int type, string journal, bool cert_mess, string bc_ch, BookingEngine.ContextEnum context)
        {
            // Open only forwards its arguments, passing null as the final OpenBooking argument.
            return OpenBooking(type, journal, cert_mess, bc_ch, context, null);
        }
    }
}
