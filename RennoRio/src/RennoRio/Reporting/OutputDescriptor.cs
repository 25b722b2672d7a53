using System;
using System.IO;
using System.Drawing.Printing;
using MercatorApi;
using MercatorOutlook;

namespace RennoRio.Reporting
{
    /// <summary>
    /// Base for one report output; CopyNo is shared by export, preview and print.
    /// </summary>
    public abstract class OutputDescriptor
    {
        public int CopyNo;
    }

    /// <summary>
    /// Export output settings; OpenAfter defaults to Prompt and DeleteAfterSendMail to true.
    /// </summary>
    public class OutputDescriptorExport : OutputDescriptor
    {
        private ExportReportEnum _format;
        private String _fileName;
        private Boolean _showOptionsDialog;
        private Boolean _sendMail;
        private Boolean _noWaitWindow;
        private MercatorOutlook.SendMailDescriptor _sendMailDescriptor;
        private Boolean _deleteAfterSendMail = true;
        private ExportOpenAfterEnum _openAfter = ExportOpenAfterEnum.Prompt;
        /// <summary>
        /// Set only from inside the assembly; IsPdfDuplicate exposes it read-only.
        /// </summary>
        internal bool PdfDuplicate = false;

        public OutputDescriptorExport() { }
        public OutputDescriptorExport(ExportReportEnum format)
        {
            _format = format;
        }
        /// <summary>
        /// Detination Desscriptore for exported report
        /// Must be explicit on file extension in pathName
        /// OpenAfter = ExportOpenAfterEnum.prompt
        /// </summary>
        /// <param name="format">Format for export targeted file</param>
        /// <param name="fileName">Export Path targeted file (must be explicit on extension)</param>
        public OutputDescriptorExport(ExportReportEnum format, String fileName)
        {
            _format = format;
            _fileName = fileName;
        }
        /// <summary>
        /// Detination Desscriptore for exported report
        /// </summary>
        /// <param name="format">Format for export file</param>
        /// <param name="sendMail">true: display mail dialog, no action with mail sending</param>
        public OutputDescriptorExport(ExportReportEnum format,bool sendMail)
        {
            _format = format;
            _sendMail = sendMail;
            // When mailing, the exported file is not opened afterwards.
            if (_sendMail) { _openAfter = ExportOpenAfterEnum.No; }
        }
        /// <summary>
        /// Detination Desscriptore for exported report
        /// </summary>
        /// <param name="format">Format for export file</param>
        /// <param name="fileName">Export Path targeted file (must be explicit on extension)</param>
        /// <param name="openAfter">instruction enum to be use after exporting report</param>
        public OutputDescriptorExport(ExportReportEnum format, String fileName, ExportOpenAfterEnum openAfter)
        {
            _format = format;
            _fileName = fileName;
            _openAfter = openAfter;
        }
        /// <summary>
        /// Detination Desscriptore for exported report
        /// OpenAfter = ExportOpenAfterEnum.prompt
        /// </summary>
        /// <param name="format">Format for export file</param>
        /// <param name="fileName">Export Path targeted file (must be explicit on extension)</param>
        /// <param name="showOptionsDialog">true: display options dialog; false: no dialog</param>
        public OutputDescriptorExport(ExportReportEnum format, String fileName, Boolean showOptionsDialog)
        {
            _format = format;
            _fileName = fileName;
            _showOptionsDialog = showOptionsDialog;
        }

        /// <summary>
        /// Format for export file
        /// </summary>
        public ExportReportEnum Format
        {
            get { return _format; }
            set { _format = value; }
        }
        /// <summary>
        /// Export Path targeted file (must be explicit on extension)
        /// </summary>
        public String FileName
        {
            get { return _fileName; }
            set { _fileName = value; }
        }
        /// <summary>
        /// default: false > OpenAfter = {PROMPT}
        /// use true override OpenAfter = {No}
        /// true: display options dialog; false: no dialog
        /// </summary>
        public Boolean ShowOptionsDialog
        {
            get { return _showOptionsDialog; }
            set 
            {
                _showOptionsDialog = value; 
                // Setting false does not put OpenAfter back to Prompt; it keeps whatever it was.
                if (value) { _openAfter = ExportOpenAfterEnum.No; }
            }
        }
        /// <summary>
        /// default: false
        /// </summary>
        public Boolean SendMail
        {
            get { return _sendMail; }
            set { _sendMail = value; }
        }
        public Boolean NoWaitWindow
        {
            get { return _noWaitWindow; }
            set { _noWaitWindow = value; }
        }
        public MercatorOutlook.SendMailDescriptor SendMailDescriptor
        {
            get { return _sendMailDescriptor; }
            set { _sendMailDescriptor = value; }
        }
        /// <summary>
        /// default: true
        /// Indicate to deleting export file after sending mail
        /// </summary>
        public Boolean DeleteAfterSendMail
        {
            get { return _deleteAfterSendMail; }
            set { _deleteAfterSendMail = value; }
        }
        /// <summary>
        /// Default: PROMPT
        /// Instruction after exporting report
        /// </summary>
        public ExportOpenAfterEnum OpenAfter
        {
            get { return _openAfter; }
            set { _openAfter = value; }
        }
        public Boolean IsPdfDuplicate
        {
            get { return PdfDuplicate; }
        }
    }

    /// <summary>
    /// Preview output; the preview form is modal unless ModalForm is set to false.
    /// </summary>
    public class OutputDescriptorPreview : OutputDescriptor
    {
        /// <summary>
        /// default: true
        /// </summary>
        private Boolean _modalForm = true;
        public OutputDescriptorPreview() { }
        public Boolean ModalForm
        {
            get { return _modalForm; }
            set { _modalForm = value; }
        }
    }

    /// <summary>
    /// Print output; Settings may be null, and ShowDialog takes the enum's default when not given.
    /// </summary>
    public class OutputDescriptorPrint : OutputDescriptor
    {
        /// <summary>
        /// nullable
        /// </summary>
        private PrinterSettings _settings;
        private ShowDialogEnum _showDialog;
        public OutputDescriptorPrint() { }
        public OutputDescriptorPrint(PrinterSettings settings) 
        {
            _settings = settings; 
        }
        public OutputDescriptorPrint(ShowDialogEnum showDialog)
        {
            _showDialog = showDialog;
        }
        public OutputDescriptorPrint(PrinterSettings settings, ShowDialogEnum showDialog)
        {
            _settings = settings;
            _showDialog = showDialog;
        }
        public PrinterSettings Settings
        {
            get { return _settings; }
            set { _settings = value; }
        }
        public ShowDialogEnum ShowDialog
        {
            get { return _showDialog; }
            set { _showDialog = value; }
        }

    }
}
