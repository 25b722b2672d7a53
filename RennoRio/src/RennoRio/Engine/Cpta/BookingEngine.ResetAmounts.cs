/*
 * For a new entry, sets the column named by string-pool entry 26560 to zero on PIEDS_C, on each
 * LIGNES_C row and, when present, on each LIGNES_C_ANA row.
 */
using RennoRio.Interfaces;
using System;
using System.Data;

namespace RennoRio.Engine.Cpta
{
    public partial class BookingEngine : IEngine, IDisposable
    {
        private void ResetAmountColumns()
        {
            // For an entry that is not new the method changes nothing.
            if (isNew)
            {
                PIEDS_C[StringTable.StringPool.GetString(26560)] = 0;
                foreach (DataRow row in LIGNES_C.Rows) { row[StringTable.StringPool.GetString(26560)] = 0; }
                // LIGNES_C_ANA may be null, in which case it is skipped rather than zeroed.
                if (LIGNES_C_ANA != null) { foreach (DataRow row in LIGNES_C_ANA.Rows) { row[StringTable.StringPool.GetString(26560)] = 0; } }
            }
        }
    }
}
