/*
 * Describes a read-only lines-editor column that pairs display data (Text, Name, cell style,
 * Index) with an SqlMember string, a depot-change refresh flag and a value Type. The value Type is
 * its only settable member.
 */
using System;
using System.Windows.Forms;

namespace RennoRio.MovableControls.Interfaces
{
    interface ILinesEditorReadOnlyColumn
    {
        #region members

        Column Column { get; }
        String SqlMember { get; }
        String Text { get; }
        bool RefreshWhenDepotChange { get; }
        String Name { get; }
        Type ValueType { set; get; }

        #endregion members
    
        #region methods

        DataGridViewCellStyle DefaultCellStyle { get; }

        int Index { get; }

        #endregion methods
    }
}
