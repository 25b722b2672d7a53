/*
 * Sender-plus-arguments event signature that carries a BeforeSearch2EventArgs.
 */
namespace RennoRio.Sig.SigClasses
{
    public delegate void BeforeSearch2EventHandler(object sender, BeforeSearch2EventArgs e);
}
