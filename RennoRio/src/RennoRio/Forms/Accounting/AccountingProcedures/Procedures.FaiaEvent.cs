/*
 * Keeps the FaiaCreating handler list in faiaCreatingHandler without locks, and picks a
 * LineRecipient from a DataSet's first table by the longest matching prefix of a company code.
 */
using System;
using System.Data;
using System.Threading;
using MercatorApi;

namespace RennoRio.Forms.Accounting.AccountingProcedures
{
    public static partial class Procedures
    {
        public static event FaiaCreatingEventHandler FaiaCreating
        {
            add
            {
                FaiaCreatingEventHandler current = faiaCreatingHandler;
                FaiaCreatingEventHandler previous;
                // Retries until no other thread has changed the field between reading it and
                // swapping in the new delegate, so concurrent add or remove calls are not lost.
                do
                {
                    previous = current;
                    FaiaCreatingEventHandler combined = (FaiaCreatingEventHandler)Delegate.Combine(previous, value);
                    current = Interlocked.CompareExchange(ref faiaCreatingHandler, combined, previous);
                } while (current != previous);
            }
            remove
            {
                FaiaCreatingEventHandler current = faiaCreatingHandler;
                FaiaCreatingEventHandler previous;
                do
                {
                    previous = current;
                    // Delegate.Remove yields null once the last handler is removed.
                    FaiaCreatingEventHandler reduced = (FaiaCreatingEventHandler)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref faiaCreatingHandler, reduced, previous);
                } while (current != previous);
            }
        }

        private static string FindBestPrefixMatch(DataSet dsar, string Empresa)
        {
            // Tries the longest prefix first: "ABCDE" checks "ABCDE", "ABCD", then "ABC"; codes
            // shorter than three characters are never looked up.
            for (int i = Empresa.Length; i >= 3; i--)
            {
                // Doubling single quotes keeps the prefix a literal inside the Select filter.
                DataRow[] r = dsar.Tables[0].Select(String.Format("Code = '{0}'", Api.Left(Empresa, i).Replace("'", "''")));
                if (r.Length > 0)
                {
                    return r[0]["LineRecipient"].ToString();
                }
            }
            // Null means no prefix of three or more characters matched.
            return null;
        }
    }
}
