/*
 * Base contract for movable controls. It combines WinForms-shaped members (Name, Enabled, Parent,
 * Anchor, Focus) with a back reference to the hosting IFormForMovableControls, a UserMode flag, a
 * list of expressions to refresh, and three hooks named for after-read, before-write and
 * after-write.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RennoRio.MovableControls.Tools;

namespace RennoRio.MovableControls.Interfaces
{
    public interface IMovableControl : IDisposable
    {
        #region members

        String Name { get; set; }
        Boolean Enabled { get; set; }
        Boolean UserMode { get; set; }
        Boolean AfterDone { get; set; }
        List<MovableExpression> ExpressionsToRefresh { get; set; }

        Control Parent { get; set; }
        AnchorStyles Anchor { get; set; }

        IFormForMovableControls Form { get; set; }

        #endregion members

        #region methods

        bool Focus();

        void OnAfterRead(EventArgs e);
        void OnBeforeWrite(EventArgs e);
        void OnAfterWrite(EventArgs e);
 
        #endregion methods
    }
}
