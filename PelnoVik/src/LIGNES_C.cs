/*
 * Wraps a DataRow as a MercatorTunnel.Record, exposing no typed columns.
 */
using System.Data;

namespace PelnoVik
{
    public class LIGNES_C : MercatorTunnel.Record
    {
        public LIGNES_C(DataRow dataRow) :
                base(dataRow)
        {
        }
    }
}
