/*
 * Holds the results the OK handler leaves for the caller and the module the tree was filtered by.
 */
using System.Collections.Generic;
using System.Data;
using RennoRio.Sig;
using RennoRio.Forms.Sig;

namespace Dialogs2
{
    partial class SigSelectForm
    {
        #region variables

        internal bool IsFixed;
        internal DataRow[] SelectedRows;
        internal Dictionary<_SigEnum, SigForm> SigForms;

        private _SigEnum _module;

        #endregion variables

    }

}
