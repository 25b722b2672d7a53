namespace Dialogs2
{
    /// <summary>
    /// A form that remembers the last accountant reminder (fidu action) already offered, so the same
    /// one is not asked about twice.
    /// </summary>
    public interface IPreviousFiduString
    {
        string PreviousFiduString { get; set; }
    }
}
