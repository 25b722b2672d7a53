/*
 * Describes one XML file by path, account code and format, with journal, period and export/active
 * flags kept alongside.
 */
namespace RennoRio.Forms.Accounting.AccountingClasses{

    public class XmlFileDescriptor{

        public enum XmlFileFormat{ XMLCT, XMLDD }

        internal string FilePath, AccountCode;
        internal XmlFileFormat Format;
        internal string Journal,Period;
        internal bool IsExported;
        internal bool IsActive=true;

        /// <summary>
        /// Sets only path, account and format, so Journal and Period stay null and IsExported false
        /// until assigned elsewhere.
        /// </summary>
        public XmlFileDescriptor(string file,string account,XmlFileFormat fileFormat){
            FilePath=file; AccountCode=account; Format=fileFormat;}
    }
}
