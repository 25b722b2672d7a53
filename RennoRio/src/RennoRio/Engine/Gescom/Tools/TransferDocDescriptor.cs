/*
 * Carries a transferable document's integer type, string id and long piece number, stored once by
 * the constructor and only readable afterwards through properties.
 */
using System;

namespace RennoRio.Engine.Gescom.Tools
{
    /// <summary>
    /// Déscripteur d'un document transférable
    /// </summary>
    public class TransferDocDescriptor
    {
        int m_Type;
        string m_id_doc;
        long m_piece;

        /// <summary>
        /// Arguments are stored unchecked, so a null id_doc or any type or piece value is kept
        /// unchanged.
        /// </summary>
        public TransferDocDescriptor(int type, string id_doc, long piece)
        {
            m_Type = type;
            m_id_doc = id_doc;
            m_piece = piece;
        }

        public int Type
        {
            get
            {
                return m_Type;
            }
        }

        public string Id_doc
        {
            get
            {
                return m_id_doc;
            }
        }

        public long Piece
        {
            get
            {
                return m_piece;
            }
        }
    }
}
