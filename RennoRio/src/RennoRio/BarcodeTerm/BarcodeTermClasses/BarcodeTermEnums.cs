namespace RennoRio.BarcodeTerm.BarcodeTermClasses
{
    /// <summary>
    /// Barcode terminal kinds; the names are the values of the XGun parameter.
    /// </summary>
    public enum BarcodeTermEnum { _none, PTFILE, PT600, PTPDA }

    /// <summary>
    /// How the setup dialog opens: None shows no dialog, Disconnected is the local-only mode.
    /// </summary>
    public enum BarcodeTermSetupEnum { None, Normal, Disconnected }
}
