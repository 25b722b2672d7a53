/*
 * Event signature that hands listeners the sender and a TwainScanDoneEventArgs.
 */
namespace RennoRio.Twain
{
    public delegate void TwainScanDoneEventHandler(object sender, TwainScanDoneEventArgs e);
}
