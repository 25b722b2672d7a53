namespace PelnoVik
{
    /// <summary>
    /// Tax regime code stored as a number in C_REGIME and REGIME; no caller names a member, so the
    /// stored number is kept as is.
    /// </summary>
    public enum RegimesEnum
    {
    }
}
