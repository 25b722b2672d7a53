/*
 * Wraps a DataRow as a MercatorTunnel.Record without adding typed column accessors.
 */
using System.Data;

namespace PelnoVik
{
    public class LIGNES_A: MercatorTunnel.Record
    {
        public LIGNES_A(DataRow dataRow) :
                base(dataRow)
        {
        }
    }
}
