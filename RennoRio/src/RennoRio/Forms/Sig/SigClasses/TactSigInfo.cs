/*
 * Holds a module, record id and optional after-save callback; the three constructors set none, two
 * or all three of them.
 */
using RennoRio.Forms.Sig;

namespace RennoRio.Forms.Sig.SigClasses
{
    public class TactSigInfo
    {
        internal RennoRio.Sig._SigEnum Module;
        internal string IdSig = "";
        internal RennoRio.Delegates.GenericDelegateVoidNoParam AfterSave;

        /// <summary>
        /// Leaves Module at its enum default, IdSig at "" and AfterSave null.
        /// </summary>
        public TactSigInfo()
        {
        }
        /// <summary>
        /// AfterSave stays null with this overload.
        /// </summary>
        public TactSigInfo(RennoRio.Sig._SigEnum module, string idSig)
        {
            this.Module = module;
            this.IdSig = idSig;
        }
        public TactSigInfo(RennoRio.Sig._SigEnum module, string idSig, RennoRio.Delegates.GenericDelegateVoidNoParam afterSaveDelegate)
        {
            this.Module = module;
            this.IdSig = idSig;
            this.AfterSave = afterSaveDelegate;
        }


    }
    

    
}
