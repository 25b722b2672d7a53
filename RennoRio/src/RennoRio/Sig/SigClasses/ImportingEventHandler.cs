/*
 * Sender-plus-arguments event signature that carries an ImportingEventArgs.
 */
namespace RennoRio.Sig.SigClasses
{
  public delegate void ImportingEventHandler(object sender, ImportingEventArgs e);
}
