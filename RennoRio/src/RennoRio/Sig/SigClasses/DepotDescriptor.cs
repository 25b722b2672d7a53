/*
 * Holds a depot's identifier and name, plus an internal flag marking it as being removed.
 */
using MercatorApi;

namespace RennoRio.Sig.SigClasses
{
    /// <summary>
    /// Descripteur de dépôt.
    /// </summary>
    public class DepotDescriptor
    {
        public string Id { get; set; }
        public string Nom { get; set; }
        internal bool IsBeingRemoved;
    }
}
