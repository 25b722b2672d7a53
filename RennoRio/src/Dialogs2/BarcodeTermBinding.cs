/*
 * Holds a barcode terminal together with the callback to run on it. ConfigureBarcodeTermButton
 * stores one in a button's Tag, and the button's Execute handlers read it back to call
 * Callback(Term).
 */
using RennoRio;
using RennoRio.BarcodeTerm;

namespace Dialogs2
{
    internal sealed class BarcodeTermBinding
    {
        private readonly RennoRio.BarcodeTerm.BarcodeTerm _term;
        private readonly DelegateVoidBarcodeTerm _callback;

        public BarcodeTermBinding(RennoRio.BarcodeTerm.BarcodeTerm term, DelegateVoidBarcodeTerm callback)
        {
            _term = term;
            _callback = callback;
        }

        public RennoRio.BarcodeTerm.BarcodeTerm Term
        {
            get
            {
                return _term;
            }
        }

        public DelegateVoidBarcodeTerm Callback
        {
            get
            {
                return _callback;
            }
        }
    }
}
