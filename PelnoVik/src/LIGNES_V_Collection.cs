/*
 * Reads a DataTable as a sequence of LIGNES_V records; each enumeration step and index lookup
 * wraps the current row anew, so changes apply to the row itself.
 */
using MercatorTunnel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PelnoVik
{
    public class LIGNES_V_Collection : RecordsCollection, IEnumerable<LIGNES_V>
    {
        public LIGNES_V_Collection(DataTable dataTable) : base(dataTable) { }
        IEnumerator<LIGNES_V> IEnumerable<LIGNES_V>.GetEnumerator() { foreach (DataRow dr in DataTable.Rows) yield return new LIGNES_V(dr); }
        IEnumerator IEnumerable.GetEnumerator() { foreach (DataRow dr in DataTable.Rows) yield return new LIGNES_V(dr); }
        public LIGNES_V this[int i] { get { return new LIGNES_V(DataTable.Rows[i]); } }
        public void Remove(Func<LIGNES_V, bool> predicate)
        {
            // ToArray is needed because removing from Rows while Where is still enumerating it
            // would fail; each matched row leaves the table.
            foreach (LIGNES_V record in this.Where(predicate).ToArray()) { DataTable.Rows.Remove(record.DataRow); }
        }
    }
}
