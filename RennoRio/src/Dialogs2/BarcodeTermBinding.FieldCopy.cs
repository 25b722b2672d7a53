/*
 * Pairs a barcode term with its callback delegate by copying both constructor arguments, unchecked
 * and possibly null, into internal fields.
 */
namespace Dialogs2 
{
    class BarcodeTermBinding
    {
        internal RennoRio.BarcodeTerm.BarcodeTerm Term;
        internal RennoRio.BarcodeTerm.DelegateVoidBarcodeTerm Callback;
        public BarcodeTermBinding(RennoRio.BarcodeTerm.BarcodeTerm term, RennoRio.BarcodeTerm.DelegateVoidBarcodeTerm callback)
        {
            Term = term;
            Callback = callback;
        }
    }
}
