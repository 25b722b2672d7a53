/*
 * Wraps a DataRow as a MercatorTunnel.Record, with no typed column properties.
 */
using System.Data;

namespace PelnoVik
{
    public class LIGNES_C_ANA : MercatorTunnel.Record
    {
        public LIGNES_C_ANA(DataRow dataRow) :
                base(dataRow)
        {
        }
    }
}
