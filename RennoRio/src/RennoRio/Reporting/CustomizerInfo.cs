/*
 * Carries a CustomizerInfoEnum value fixed at construction and exposed read-only, together with
 * two settable flags, IsLastSelectedReport and StopProcess, that whoever receives the object can
 * change and read back.
 */
namespace RennoRio.Reporting
{
    public class CustomizerInfo
    {
        internal bool LastSelectedReportFlag = false;
        private CustomizerInfoEnum _info;
        private bool _stopProcess;

        public CustomizerInfo( CustomizerInfoEnum info)
        {
            _info = info;
        }

        public bool IsLastSelectedReport
        {
            get { return LastSelectedReportFlag; }
            set { LastSelectedReportFlag = value; }
        }

        public CustomizerInfoEnum Info
        {
            get { return _info; }
        }

        public bool StopProcess
        {
            get { return _stopProcess; }
            set { _stopProcess = value; }
        }

    }
}
