/*
 * Checks a supplier or customer code before applying it. A blank code is rejected with a
 * language-specific errorMessage, but only when Data holds an MLTAB table; every other case
 * returns the result of ApplyCustomerSupplier2.
 */
namespace RennoRio.Engine.Cpta
{
    using RennoRio.Interfaces;
    using System;
    using System.Data;

    public partial class BookingEngine : IEngine, IDisposable
    {
        internal bool ValidateEntry(string code, bool silent, bool keepCurrency)
        {
            // TrimEnd with an empty array strips trailing whitespace, so "   " counts as blank.
            if (code.TrimEnd(new char[0]) == "")
            {
                // With no Data or no MLTAB table, a blank code falls through to
                // ApplyCustomerSupplier2 instead of failing here.
                if (this.Data != null)
                {
                    if (this.Data.Tables.Contains("MLTAB"))
                    {
                        // DOCKDIN picks the message: 1 asks for either code, 2 for a supplier
                        // code, and any other value for a customer code.
                        int num = Convert.ToInt32(this.SEQUENC["DOCKDIN"]);
                        if (num == 1)
                        {
                            this.errorMessage = _Divers.Iif_langue(Globals.Langue, "Vous devez entrer le code Frs/Clt", "You must enter a SUPPLIER or CUSTOMER code.", "Debe escribir el código de cliente/proveedor.");
                            return false;
                        }
                        if (num == 2)
                        {
                            this.errorMessage = _Divers.Iif_langue(Globals.Langue, "Vous devez entrer le code Frs", "You must enter a SUPPLIER code.", "Debe escribir el código de proveedor.");
                            return false;
                        }
                        this.errorMessage = "Vous devez entrer le code Clt";
                        return false;
                    }
                }
            }
            return this.ApplyCustomerSupplier2(code, silent, null, keepCurrency);
        }

        /// <summary>
        /// Skips the blank-code check and always passes keepCurrency as false.
        /// </summary>
        internal bool ValidateEntry(string code, bool silent, DataRow row)
        {
            return this.ApplyCustomerSupplier2(code, silent, row, false);
        }
    }
}
