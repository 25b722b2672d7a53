namespace RennoRio.Sig
{
    /// <summary>Stock fields looked up by name in a sig's FieldList (the quantity fields take the V or A suffix).</summary>
    public enum _FieldEnum { QTESTO, QTEAFF, CODAUX }
}
