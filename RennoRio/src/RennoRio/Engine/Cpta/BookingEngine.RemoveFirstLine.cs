/*
 * Deletes the first row of LIGNES_C that matches a pooled filter, then calls UpdateAmounts. It
 * acts only when Type is 4, a SEQUENC value equals 1 and a PIEDS_C value differs from a global
 * parameter.
 */
using System;
using System.Data;

namespace RennoRio.Engine.Cpta
{
    /* Methodes */
    public partial class BookingEngine
    {
        private void RemoveFirstLine()
        {
            if (LIGNES_C != null)
            {
                if (Type == 4)
                {
                    if (Convert.ToInt32(SEQUENC[StringTable.StringPool.GetString(27682)]) == 1)
                    {
                        if (PIEDS_C[StringTable.StringPool.GetString(33167)].ToString() != Globals.ParamsMap[StringTable.StringPool.GetString(67324)])
                        {
                            DataRow[] rows = LIGNES_C.Select(StringTable.StringPool.GetString(78637));
                            // With no match, nothing is removed and UpdateAmounts is not called.
                            if (rows.Length > 0)
                            {
                                LIGNES_C.Rows.Remove(rows[0]);
                                Boolean updated = UpdateAmounts();
                            }
                        }
                    }
                }
            }
        }
    }
}
