namespace RennoRio.Validators
{
    /// <summary>
    /// Column name read by the validators: its own name.
    /// </summary>
    internal static class AppParameters
    {
        internal const string _PIEDS_MERCATOR_BILLING_PAY_METHOD = nameof(_PIEDS_MERCATOR_BILLING_PAY_METHOD);
    }
}
