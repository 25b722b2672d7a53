using System;
using System.Data;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Reflection;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine 
        : RennoRio.Interfaces.IEngine, System.IDisposable
    {
        #region Init

        /// <summary>
        /// Clears import state so the engine can be reused; the table named after the signature
        /// module is dropped and the account and the three Istat defaults go back to their
        /// unset values.
        /// </summary>
        private void ResetState()
        {
            // Checks before removing, so a reset with no imported table does nothing.
            if (this.Data.Tables.Contains(this.SignatureObject.Module.ToString()))
                this.Data.Tables.Remove(this.SignatureObject.Module.ToString());
            
            this.AccountCode = null;
            istatCodeDefault = null;
            istatLibDefault = null;
            istatQDefault = false;
        }

        public static BookingEngine InitExisting(int type, int num_ex, string journal, long piece)
        {
            // Without the option, no booking is loaded; the caller gets an empty engine carrying a
            // warning instead of null.
            if (!Globals.OptionsValue.Contains(StringTable.StringPool.GetString(33372)))
            {
                BookingEngine engine = new BookingEngine("", false, BookingEngine.ContextEnum.Other);
                engine.SetErrorAndStop(StringTable.StringPool.GetString(33381));
                return engine;
            }

            // The empty string and Undefined mode ask for no particular open mode.
            return LoadBooking(type, num_ex, journal, piece, OpenModeEnum.Undefined, ""
                , BookingEngine.ContextEnum.Other);
        }

        #endregion
    }
}
