/*
 * Lets callers treat a BindingList of DataRows as PIEDS_A records, creating a new wrapper for each
 * row whenever the list is enumerated or indexed.
 */
using MercatorTunnel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace PelnoVik
{
    public class PIEDS_A2_Collection : RecordsCollection2, IEnumerable<PIEDS_A>
    {
        public PIEDS_A2_Collection(BindingList<DataRow> dataRows): base(dataRows) { }
        IEnumerator<PIEDS_A> IEnumerable<PIEDS_A>.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_A(dr); }
        IEnumerator IEnumerable.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_A(dr); }
        /// <summary>
        /// Index i follows the order of the list given at construction, not the row order of any
        /// table.
        /// </summary>
        public PIEDS_A this[int i] { get { return new PIEDS_A(DataRows[i]); } }
    }
}
