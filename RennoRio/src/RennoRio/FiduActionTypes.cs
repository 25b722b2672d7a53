namespace RennoRio
{
    /// <summary>
    /// Accountant reminder (fidu action) kinds; each name, padded to 10 characters, is the action code
    /// stored in the reminders table.
    /// </summary>
    public enum FiduActionTypes { _none, DECLAR_TVA, LISTIN_TVA, LISTIN_CEE, INTRASTATA, INTRASTATV, DTFECA, DTFECV, FICHES_281, REPORT }
}
