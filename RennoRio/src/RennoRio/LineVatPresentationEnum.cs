namespace RennoRio
{
    /// <summary>
    /// Values of the line_vat_presentation POS parameter: VAT shown per line (none), as a total, or
    /// in detail.
    /// </summary>
    internal enum LineVatPresentationEnum
    {
        None = 0,
        Total = 1,
        Detail = 2
    }
}
