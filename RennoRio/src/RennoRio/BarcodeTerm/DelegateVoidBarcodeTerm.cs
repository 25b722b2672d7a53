namespace RennoRio.BarcodeTerm
{
    /// <summary>
    /// Called with the terminal whose data has been read.
    /// </summary>
    public delegate void DelegateVoidBarcodeTerm(BarcodeTerm barcodeTerm);
}
