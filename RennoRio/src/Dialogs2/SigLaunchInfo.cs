/*
 * Bundles what is needed to open a record in a SigForm: module, target form, record id, an untyped
 * payload and an after-save callback. The constructor only stores its arguments.
 */
using RennoRio;
using RennoRio.Forms.Sig;
using System.Windows.Forms;

namespace Dialogs2
{
    internal class SigLaunchInfo
    {
        #region variables
        internal RennoRio.Sig._SigEnum Module;
        internal RennoRio.Forms.Sig.SigForm Form;
        internal RennoRio.Delegates.GenericDelegateVoidNoParam AfterSave;
        /// <summary>
        /// The "" default is always overwritten by the constructor, so a null idSig leaves this
        /// null.
        /// </summary>
        internal string IdSig = "";
        internal object Payload;
        #endregion
        public SigLaunchInfo(RennoRio.Sig._SigEnum module, RennoRio.Forms.Sig.SigForm form, string idSig, object data, RennoRio.Delegates.GenericDelegateVoidNoParam afterSaveDelegate)
        {
            this.Module = module;
            this.Form = form;
            this.IdSig = idSig;
            this.Payload = data;
            this.AfterSave = afterSaveDelegate;
        }
    }

}
