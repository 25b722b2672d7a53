/*
 * Keeps one process-wide list of signature objects and finds them by module, account type or
 * caption. Only GetOrCreateSig with create set to true builds a signature through SignatureTables
 * and adds it to the list; every other lookup reads the list.
 */
namespace RennoRio.Sig
{
    using MercatorApi;
    using System.Collections.Generic;
    using Dialogs2;
    public static class _SigsStatic
    {
        /// <summary>
        /// Sigs returns this same list instance, so callers see and can change the shared registry.
        /// </summary>
        internal static List<SigBase> SigRegistry = new List<SigBase>();
        public static List<SigBase> Sigs
        {
            get
            {
                return SigRegistry;
            }
        }
        public static SigBase SigByModule(_SigEnum module)
        {
            // Never creates a signature, so the result is null if the module has not been
            // registered.
            return GetOrCreateSig(module, false, null);
        }
        internal static SigBase GetOrCreateSig(_SigEnum module, bool create, MercatorSqlConnection connection)
        {
            SigBase sig;
            // Returns the first signature with that module. A new one is added only after this
            // lookup fails, so this method never adds a duplicate.
            sig = SigRegistry.Find(s => s.Module == module);
            if (sig == null)
            {
                if (create)
                {
                    sig = SignatureTables.CreateSignature(module, connection, _Divers.LoadPeriodTable());
                    SigRegistry.Add(sig);
                }
            }
            return sig;
        }
        public static SigBase SigByAccountType(int accountType)
        {
            // Type 2 maps to CLI, type 3 to FOU, and any other value to GEN. Each lookup may
            // return null.
            if (accountType == 2)
            {
                return SigByModule(_SigEnum.CLI);
            }
            if (accountType == 3)
            {
                return SigByModule(_SigEnum.FOU);
            }
            return SigByModule(_SigEnum.GEN);
        }
        public static _SigEnum SigModuleBycaption(string caption, ApiLangues langue)
        {
            foreach (var Sig in SigRegistry)
            {
                // Compares against the caption for the given language; the dictionary indexer
                // throws if a signature lacks that language. Returns _none when nothing matches.
                if (Sig.Caption[langue] == caption)
                {
                    return Sig.Module;
                }
            }
            return _SigEnum._none;
        }
        public static string SigCaptionBySmodule(string sModule, ApiLangues langue)
        {
            foreach (var Sig in SigRegistry)
            {
                // Compares the enum member's name text, such as "CLI", and returns "" when nothing
                // matches.
                if (((object)Sig.Module).ToString() == sModule)
                {
                    return Sig.Caption[langue];
                }
            }
            return "";
        }
    }
}
