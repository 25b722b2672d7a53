namespace RennoRio.Sig
{
    public partial class SigStock
    {
        // Name of the item code field (the module letter and ID, as the Sig form's key field).
        internal string FLD_CODE { get { return Letter1 + "ID"; } }
    }
}
