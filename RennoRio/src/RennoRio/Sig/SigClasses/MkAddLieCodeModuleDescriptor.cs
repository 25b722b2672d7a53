/*
 * Bundles six strings into one descriptor record, filled by the constructor and read through
 * internal fields.
 */
using MercatorApi;

namespace RennoRio.Sig.SigClasses
{
    /// <summary>
    /// Because both the class and its fields are internal, code outside this assembly cannot create
    /// or read these descriptors.
    /// </summary>
    internal class MkAddLieCodeModuleDescriptor
    {
        internal string FieldId;
        internal string Libelle;
        internal string Order;
        internal string Source;
        internal string TableSource;
        internal string Filter;

        /// <summary>
        /// Stores the six values as given; none of them is checked here.
        /// </summary>
        public MkAddLieCodeModuleDescriptor(string fieldId, string libelle, string order, string source, string tableSource, string filter)
        {
            // The fields are not readonly, so code in this assembly can change them after
            // construction.
            FieldId = fieldId;
            Libelle = libelle;
            Order = order;
            Source = source;
            TableSource = tableSource;
            Filter = filter;
        }
    }
}
