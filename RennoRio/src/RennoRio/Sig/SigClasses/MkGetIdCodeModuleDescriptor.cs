/*
 * Pairs a module identifier with a suffix string; both fields stay null until assigned.
 */
using MercatorApi;

namespace RennoRio.Sig.SigClasses
{
    internal class MkGetIdCodeModuleDescriptor
    {
        internal string IdModule;
        internal string Suffixe;

        public MkGetIdCodeModuleDescriptor()
        {
        }
    }
}
