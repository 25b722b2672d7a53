namespace Serveur
{
    /// <summary>An accounting document.</summary>
    public class cPiece
    {
        /// <summary>The kinds of accounting document (the journal type of the footer): the general ledger kinds first, up to pieceDivers.</summary>
        public static class TypePieceComptable
        {
            public const int pieceDivers = 4;
            public const int pieceAnalytique = 5;
            public const int pieceSoc = 6;
        }
    }
}
