namespace RennoRio.Forms.Accounting.AccountingIsaGo
{
    using System;

    /// <summary>
    /// Session with the Isabel 6 banking software (signing and sending payment files). The Isabel
    /// SDK is not part of this product and is not installed here, so opening a session fails with
    /// a message that the caller shows.
    /// </summary>
    internal sealed class PluginProxy : IDisposable
    {
        private static Exception NotAvailable()
        {
            return new InvalidOperationException("Isabel 6 n'est pas installé sur ce poste / Isabel 6 is not installed on this computer.");
        }

        public IntPtr GetHandle() { throw NotAvailable(); }
        public string GetName(IntPtr session) { throw NotAvailable(); }
        public int GetSize(IntPtr session) { throw NotAvailable(); }
        public string GetStringAt(IntPtr session, int index) { throw NotAvailable(); }
        public string GetTitle(IntPtr session) { throw NotAvailable(); }
        public int GetCount(IntPtr session) { throw NotAvailable(); }
        public void FindIndex(IntPtr session, string scriptFile) { throw NotAvailable(); }
        public void InvokeWithText(IntPtr session, string file) { throw NotAvailable(); }
        public void GetIndex(IntPtr session) { throw NotAvailable(); }
        public string GetDescription(IntPtr session) { throw NotAvailable(); }
        public void Release(IntPtr session) { }
        public void Dispose() { }
    }
}
