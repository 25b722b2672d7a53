/*
 * Wraps a single DataRow as a Record, adding no members of its own.
 */
using System.Data;

namespace PelnoVik
{
    public class ANA:Record
    {
        public ANA(DataRow dataRow):base(dataRow) { }
    }
}
