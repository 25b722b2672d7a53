/*
 * Turns a BindingList of DataRows into PIEDS_D records on demand, wrapping each row afresh on
 * every enumeration step or index lookup.
 */
using MercatorTunnel;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;

namespace PelnoVik
{
    public class PIEDS_D2_Collection : RecordsCollection2, IEnumerable<PIEDS_D>
    {
        public PIEDS_D2_Collection(BindingList<DataRow> dataRows): base(dataRows) { }
        IEnumerator<PIEDS_D> IEnumerable<PIEDS_D>.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_D(dr); }
        IEnumerator IEnumerable.GetEnumerator() { foreach (DataRow dr in DataRows) yield return new PIEDS_D(dr); }
        /// <summary>
        /// Position i is taken from the list passed in, so it follows that list's order.
        /// </summary>
        public PIEDS_D this[int i] { get { return new PIEDS_D(DataRows[i]); } }
    }
}
