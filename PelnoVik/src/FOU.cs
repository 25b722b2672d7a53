/*
 * Wraps a DataRow through Record without adding any typed column properties.
 */
using System.Data;

namespace PelnoVik
{
    public class FOU : Record
    {
        public
        FOU(DataRow dataRow)
            : base(dataRow)
        {
        }
    }
}
