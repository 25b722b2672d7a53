/*
 * Gives a DataRow the Record base behaviour and adds no fields.
 */
using System.Data;

namespace PelnoVik
{
    public class GEN : Record
    {
        public GEN(DataRow dataRow) : base(dataRow) { }
    }

}
