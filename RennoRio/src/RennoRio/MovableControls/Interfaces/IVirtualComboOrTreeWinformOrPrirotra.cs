/*
 * Repeats the Source, ParentField, ValueMember, DisplayMember and DataSource members of
 * IMovableComboBoxOrTree. It adds Xtype and an SqlQuery string, and it has no control or binding
 * members.
 */
using System;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IVirtualComboOrTreeWinformOrPrirotra
    {
        #region members

        String Source { get; set; }
        string ParentField { get; set; }
        String ValueMember { get; set; }
        String DisplayMember { get; set; }

        int Xtype { get; set; }
        string SqlQuery { get; set; }
        object DataSource { get; set; }

        #endregion members
    }
}
