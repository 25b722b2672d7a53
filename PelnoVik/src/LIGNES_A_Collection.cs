/*
 * Presents each row of a DataTable as a LIGNES_A, with enumeration and the indexer building a
 * fresh wrapper per access, so edits go straight to the row.
 */
using MercatorTunnel;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace PelnoVik
{
    public class LIGNES_A_Collection : RecordsCollection, IEnumerable<LIGNES_A>
    {
        public LIGNES_A_Collection(DataTable dataTable) : base(dataTable) { }
        IEnumerator<LIGNES_A> IEnumerable<LIGNES_A>.GetEnumerator() { foreach (DataRow dr in DataTable.Rows) yield return new LIGNES_A(dr); }
        IEnumerator IEnumerable.GetEnumerator() { foreach (DataRow dr in DataTable.Rows) yield return new LIGNES_A(dr); }
        public LIGNES_A this[int i] { get { return new LIGNES_A(DataTable.Rows[i]); } }
        public void Remove(Func<LIGNES_A, bool> predicate)
        {
            // ToArray gathers matches first, since removing rows while Where still walks Rows
            // would fail; removed rows leave the table entirely.
            foreach (LIGNES_A item in this.Where(predicate).ToArray()) { DataTable.Rows.Remove(item.DataRow); }
        }
    }
}
