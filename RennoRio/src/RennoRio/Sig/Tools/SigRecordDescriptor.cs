using System;

namespace RennoRio.Sig.Tools
{
    /// <summary>
    /// Identifies one record by its module and id, with optional default values for a new record.
    /// </summary>
    public class SigRecordDescriptor
    {
        /// <summary>
        /// Initialise d'une nouvelle instance de la classe <see cref="SigRecordDescriptor"/>.
        /// </summary>
        /// <param name="module">Module concerné.</param>
        /// <param name="id">Identifiant.</param>
        public SigRecordDescriptor(_SigEnum module, string id)
            : this(module, id, null)
        {
        }

        /// <summary>
        /// Initialise d'une nouvelle instance de la classe <see cref="SigRecordDescriptor"/>.
        /// </summary>
        /// <param name="module">Module concerné.</param>
        /// <param name="id">Identifiant.</param>
        /// <param name="defaultValues">Valeurs <c>Nom</c>/<c>Valeur</c> par défaut du nouvel enregistrement.</param>
        public SigRecordDescriptor(_SigEnum module, string id, Tuple<string, string>[] defaultValues)
        {
            Module = module;
            Id = id;
            // Stored by reference and may be null when the two-argument constructor is used.
            DefaultValues = defaultValues;
        }

        public _SigEnum Module { get; private set; }

        public string Id { get; private set; }

        public Tuple<string, string>[] DefaultValues { get; private set; }
    }
}
