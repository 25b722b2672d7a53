/*
 * Wraps a DataRow as a MercatorTunnel.Record, adding no column properties.
 */
using System.Data;

namespace PelnoVik
{
    public class PIEDS_C : MercatorTunnel.Record
    {
        public PIEDS_C(DataRow dataRow) :
                base(dataRow)
        {
        }
    }
}
