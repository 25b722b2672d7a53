/*
 * Event data that carries one read-only flag, fixed at construction, telling whether a scan
 * succeeded.
 */
using System;

namespace RennoRio.Twain
{
    public class TwainScanDoneEventArgs : EventArgs
    {
        private bool successful;
        public TwainScanDoneEventArgs(bool successful)
        {
            this.successful = successful;
        }

        public bool Successful
        {
            get { return successful; }
        }
    }
}
