using MercatorApi;
using MercatorTunnel;

namespace RennoRio.Engine.Gescom.Tools {
    /// <summary>
    /// Descripteur d'un document diverse contenant acces en lecture seule au Type, aux Id et à la piece du document à supprimer
    /// </summary>
    public class DiverseDocDescriptor {
        /// <summary>
        /// Accès en lecture seule au NatureEnum
        /// </summary>
        public NatureEnum Nature { get; internal set; }
        /// <summary>
        /// Accès en lecture seule au Type
        /// </summary>
        public System.Int32 Type { get; internal set; }
        /// <summary>
        /// Accès en lecture seule à l'Id doc du document à supprimer
        /// </summary>
        public string IdDoc { get; internal set; }
        /// <summary>
        /// Accès en lecture seule à la piece du document à supprimer
        /// </summary>
        public System.Int64 Piece { get; internal set; }
        /// <summary>
        /// Acces en lecture seule au Id (constitué de la concatenation Type/IdDoc/Piece) du document à supprimer
        /// </summary>
        public string Id { get; internal set; }
    }
    /// <summary>
    /// Descripteur d'élément d'un document
    /// </summary>
    public class EinvNodeAttribute {
        /// <summary>
        /// Nom de l'attribut
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Valeur de l'attribut
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Creer un attribut de document
        /// </summary>
        public EinvNodeAttribute(string name, string value) {
            // The name and value are stored exactly as passed, with no check.
            Name = name;
            Value = value;
        }
    }
}
