/*
 * Sender-plus-arguments event signature that carries a BeforeSearchEventArgs.
 */
namespace RennoRio.Sig.SigClasses
{
    public delegate void BeforeSearchEventHandler(object sender, BeforeSearchEventArgs e);
}
