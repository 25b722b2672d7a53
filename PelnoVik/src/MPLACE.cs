/*
 * Hands a DataRow to the Record constructor and adds no accessors.
 */
using System.Data;

namespace PelnoVik
{
    public class MPLACE : Record
    {
        public MPLACE(DataRow dataRow) : base(dataRow) { }
    }
}
