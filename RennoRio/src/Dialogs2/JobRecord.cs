namespace Dialogs2
{
    using System;

    /// <summary>
    /// Last accounting entry saved in a journal: document type (Id), journal (Name), fiscal year,
    /// the period it belongs to (CreatedAt to ModifiedAt), the date of the entry (ExpiresAt) and
    /// its piece number (Notes).
    /// </summary>
    public class JobRecord
    {
        public JobRecord(int documentType, string journal, string fiscalYear, DateTime periodStart, DateTime periodEnd, DateTime entryDate, string pieceNumber)
        {
            Id = documentType;
            Name = journal;
            FiscalYear = fiscalYear;
            CreatedAt = periodStart;
            ModifiedAt = periodEnd;
            ExpiresAt = entryDate;
            Notes = pieceNumber;
        }

        public int Id { get; }
        public string Name { get; }
        public string FiscalYear { get; }
        public DateTime CreatedAt { get; }
        public DateTime ModifiedAt { get; }
        public DateTime ExpiresAt { get; set; }
        public string Notes { get; set; }
    }
}
