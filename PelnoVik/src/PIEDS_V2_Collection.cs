/*
 * Exposes a BindingList of DataRows as PIEDS_V records; nothing is cached, since each pass and
 * index access builds a new wrapper.
 */
using MercatorTunnel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace PelnoVik
{
    public class PIEDS_V2_Collection : RecordsCollection2, IEnumerable<PIEDS_V>
    {
        public PIEDS_V2_Collection(BindingList<DataRow> dataRows): base(dataRows) { }
        IEnumerator<PIEDS_V> IEnumerable<PIEDS_V>.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_V(dr); }
        IEnumerator IEnumerable.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_V(dr); }
        /// <summary>
        /// Index i counts positions in the supplied list, independent of any table ordering.
        /// </summary>
        public PIEDS_V this[int i] { get { return new PIEDS_V(DataRows[i]); } }
    }
}
