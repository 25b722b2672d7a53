/*
 * Wraps a DataRow as a MercatorTunnel.Record; no typed accessors added.
 */
using System.Data;

namespace PelnoVik
{
    public class PIEDS_A : MercatorTunnel.Record
    {
        public PIEDS_A(DataRow dataRow) :
                base(dataRow)
        {
        }
    }
}
