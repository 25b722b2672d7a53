namespace RennoRio.Forms.Billing
{
    /// <summary>
    /// Footer, sequence, parameter and user column names read when a billing document is deleted:
    /// each is the column the callers' comments name.
    /// </summary>
    internal static class SoucheBillingDesc
    {
        internal const string c_num_repe = "NUM_REPE";
        internal const string c_piece = "PIECE";
    }

    internal static class DisplayDescription
    {
        internal const string c_affregpe_out = "AFFREGPE_OUT";
        internal const string c_affregpe_in = "AFFREGPE_IN";
    }

    internal static class AddColComplementary
    {
        internal const string c_net_a_payer = "NET_A_PAYER";
        internal const string c_intgreg = "INTGREG";
    }

    internal static class UserDesc
    {
        internal const string c_aver_supp = "aver_supp";
    }
}
