using System;

namespace MercatorTunnel
{
    /// <summary>One payment of a document: journal, nature, piece, date, amount and currency (stored as JSON).</summary>
    public class PaymentTracingDescriptor
    {
        public string Id { get; set; }
        public string Journal { get; set; }
        public long Piece { get; set; }
        public DateTime Date { get; set; }
        /// <summary>Amount in the document's currency.</summary>
        public double TotDv { get; set; }
        public string IdDev { get; set; }
    }
}
