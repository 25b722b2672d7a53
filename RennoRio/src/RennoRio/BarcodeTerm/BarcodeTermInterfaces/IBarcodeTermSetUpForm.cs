namespace RennoRio.BarcodeTerm.BarcodeTermInterfaces
{
    using System.Data;

    /// <summary>
    /// A barcode terminal setup dialog: ItemTable holds the settings being edited.
    /// </summary>
    public interface IBarcodeTermSetUpForm
    {
        DataTable ItemTable { get; }
    }
}
