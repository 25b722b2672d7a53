/*
 * Forwards a DataRow to the Record base constructor and declares nothing else.
 */
using System.Data;

namespace PelnoVik
{
    public class YPREST : Record
    {
        public YPREST(DataRow dataRow) : base(dataRow) { }
    }
}
