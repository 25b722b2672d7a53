namespace RennoRio
{
    /// <summary>
    /// Column and parameter names read by the validators and the direct debit form: each is its own name.
    /// </summary>
    internal static class Const
    {
        internal const string _US_AutoStockQtyAlert = nameof(_US_AutoStockQtyAlert);
        internal const string c_mode_libre = nameof(c_mode_libre);
    }
}
