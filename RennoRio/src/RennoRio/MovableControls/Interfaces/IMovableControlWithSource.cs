/*
 * Joins IMovableControl and the ReadOnly/ReadOnlyOri pair to data binding. MakeDataBindings takes
 * a DataTable and a WinForms DataSourceUpdateMode. The control also carries a Source string, an
 * Xtype number, a ControlValidator and the inline browsers bound to it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.Validators;
using RennoRio.MovableControls.Tools;
using System.Data;
namespace RennoRio.MovableControls.Interfaces
{
    interface IMovableControlWithSource : IMovableControl, IDisposable, IMovableControlReadOnlyReadOnlyOri
    {
        #region properties

        ControlBindingsCollection DataBindings { get; }

        int Xtype { get; set; }

        string Source { get; set; }

        ControlValidator Validator { get; set; }

        List<MovableInlineBrowser> BoundInlineBrowsers { get; set; }

        #endregion properties
        
        void MakeDataBindings(DataTable dataSource, DataSourceUpdateMode updateMode);
    }
}
