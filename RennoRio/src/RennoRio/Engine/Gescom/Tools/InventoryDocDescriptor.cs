using System;

namespace RennoRio.Engine.Gescom.Tools {
    /// <summary>
    /// Descripteur d'un document d'inventaire
    /// </summary>
    public class InventoryDocDescriptor {
        /// <summary>
        /// The fields are read-only and set only by the constructor, so a descriptor never changes
        /// once built.
        /// </summary>
        private readonly int docType;
        private readonly string docId;
        private readonly long docPiece;
        /// <summary>
        /// Null when the short constructor was used, so readers of DefaultValues must handle null.
        /// </summary>
        private readonly Tuple<string, string>[] docDefaultValues;

        /// <summary>
        /// Accès en lecture seule au Type
        /// </summary>
        public int Type { get { return docType; } }
        /// <summary>
        /// Accès en lecture seule à l'Id doc du document d'inventaire
        /// </summary>
        public string Id_doc { get { return docId; } }
        /// <summary>
        /// Accès en lecture seule à la piece du document d'inventaire
        /// </summary>
        public long Piece { get { return docPiece; } }
        /// <summary>
        /// Valeur par défaut d'un document d'inventaire spécifié à la création (propriété d'impression par exemple)
        /// </summary>
        public Tuple<string, string>[] DefaultValues { get { return docDefaultValues; } }

        /// <summary>
        /// Créer un descripteur de document d'inventaire sans valeurs par défaut
        /// </summary>
        /// <param name="type">le numero de type du document</param>
        /// <param name="id_doc">l'id doc en base associé au document</param>
        /// <param name="piece">la piece du document</param>
        public InventoryDocDescriptor(int type, string id_doc, long piece) : this(type, id_doc, piece, null) { }
        /// <summary>
        /// Créer un descripteur de document d'inventaire
        /// </summary>
        /// <param name="type">le numero de type du document</param>
        /// <param name="id_doc">l'id doc en base associé au document</param> 
        /// <param name="piece">la piece du document</param> 
        /// <param name="defaultValues">Valeur par défaut d'un document d'inventaire spécifié à la création (propriété d'impression liée au document par exemple)</param>
        public InventoryDocDescriptor(int type, string id_doc, long piece, Tuple<string, string>[] defaultValues) {
            docType = type;
            docId = id_doc;
            docPiece = piece;
            // The array is stored by reference, so later changes the caller makes to it show
            // through DefaultValues.
            docDefaultValues = defaultValues;
        }
    }
}
