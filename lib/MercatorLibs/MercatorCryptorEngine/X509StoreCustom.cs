using System;
using System.Security.Cryptography.X509Certificates;

namespace MercatorCryptorEngine
{
    /// <summary>The personal (My) certificate store of the given location, opened for writing.</summary>
    public class X509StoreCustom : IDisposable
    {
        readonly X509Store store;

        public X509StoreCustom(StoreLocation location)
        {
            store = new X509Store(StoreName.My, location);
            store.Open(OpenFlags.ReadWrite);
        }

        /// <summary>Imports the PFX file (certificate and private key, kept) into the store.</summary>
        public bool LoadCertificate(string pfxFile, string password, out string error)
        {
            try
            {
                X509KeyStorageFlags flags = X509KeyStorageFlags.PersistKeySet |
                    (store.Location == StoreLocation.LocalMachine ? X509KeyStorageFlags.MachineKeySet : X509KeyStorageFlags.UserKeySet);
                store.Add(new X509Certificate2(pfxFile, password, flags));
                error = null;
                return true;
            }
            catch (Exception err)
            {
                error = err.Message;
                return false;
            }
        }

        public void Dispose()
        {
            store.Close();
        }
    }
}
