namespace RennoRio.Sig
{
    /// <summary>
    /// Names, SQL, folders and messages of the item-sheet save and the booking engine: a column or key name is
    /// its own name; SQL, folder pieces and messages come from the holder's text resource (absent, so null).
    /// </summary>
    internal static class SIG
    {
        // The data-set key under which a booking engine stores itself: the one BookingEngine.RenewLineIdentifier reads.
        internal static string RennoRio_ENGINE => StringTable.StringPool.GetString(27655);
        internal const string CATEGORIE_C = nameof(CATEGORIE_C);
        internal const string MARQUEUR = nameof(MARQUEUR);
        internal const string MODEL_TYPE = nameof(MODEL_TYPE);
        internal const string ORLN = nameof(ORLN);
        internal const string SELECT = nameof(SELECT);
        internal static string CliLivInpiedsV => HolderTexts.Get(typeof(SIG), nameof(CliLivInpiedsV));
        internal static string ErrorTransfert => HolderTexts.Get(typeof(SIG), nameof(ErrorTransfert));
        internal static string GetPiece => HolderTexts.Get(typeof(SIG), nameof(GetPiece));
        internal static string MajAlertesCLI => HolderTexts.Get(typeof(SIG), nameof(MajAlertesCLI));
        internal static string MajAlertesCLI2 => HolderTexts.Get(typeof(SIG), nameof(MajAlertesCLI2));
        internal static string MajAlertesFOU => HolderTexts.Get(typeof(SIG), nameof(MajAlertesFOU));
        internal static string MajAlertesFOU2 => HolderTexts.Get(typeof(SIG), nameof(MajAlertesFOU2));
        internal static string MajAlertesFOU3 => HolderTexts.Get(typeof(SIG), nameof(MajAlertesFOU3));
        internal static string MajAlertesFOU4 => HolderTexts.Get(typeof(SIG), nameof(MajAlertesFOU4));
        internal static string MajReservations => HolderTexts.Get(typeof(SIG), nameof(MajReservations));
        internal static string MajReservationsFOU => HolderTexts.Get(typeof(SIG), nameof(MajReservationsFOU));
        internal static string MajRotations => HolderTexts.Get(typeof(SIG), nameof(MajRotations));
        internal static string RootData => HolderTexts.Get(typeof(SIG), nameof(RootData));
        internal static string Sig => HolderTexts.Get(typeof(SIG), nameof(Sig));
        internal static string SigMultiFolder => HolderTexts.Get(typeof(SIG), nameof(SigMultiFolder));
        internal static string Status5 => HolderTexts.Get(typeof(SIG), nameof(Status5));
        internal static string WriteError => HolderTexts.Get(typeof(SIG), nameof(WriteError));
        internal static string mip => HolderTexts.Get(typeof(SIG), nameof(mip));
        internal static string mipRoot => HolderTexts.Get(typeof(SIG), nameof(mipRoot));
        internal static string mop => HolderTexts.Get(typeof(SIG), nameof(mop));
        internal static string sto => HolderTexts.Get(typeof(SIG), nameof(sto));
        internal static string stoLeads => HolderTexts.Get(typeof(SIG), nameof(stoLeads));
        internal static string stoRoot => HolderTexts.Get(typeof(SIG), nameof(stoRoot));
        internal static string xLeads => HolderTexts.Get(typeof(SIG), nameof(xLeads));
        internal static string xLeadsCmd => HolderTexts.Get(typeof(SIG), nameof(xLeadsCmd));
        internal static string xLeadsCmd2 => HolderTexts.Get(typeof(SIG), nameof(xLeadsCmd2));
        internal static string xLeadsRoot => HolderTexts.Get(typeof(SIG), nameof(xLeadsRoot));

        internal static class SchemaEcheanceNames
        {
            internal const string RowGuid = nameof(RowGuid);
        }
    }
}
