namespace RennoRio
{
    /// <summary>
    /// Period of the accounting and of the fixed-asset depreciation: monthly, or quarterly (T).
    /// </summary>
    public enum PeriodicityEnum { Monthly, T }
}
