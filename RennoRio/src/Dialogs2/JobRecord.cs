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
        public JobRecord(int id, string name, string fiscalYear, DateTime createdAt, DateTime modifiedAt, DateTime expiresAt, string notes)
        {
            Id = id;
            Name = name;
            FiscalYear = fiscalYear;
            CreatedAt = createdAt;
            ModifiedAt = modifiedAt;
            ExpiresAt = expiresAt;
            Notes = notes;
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
