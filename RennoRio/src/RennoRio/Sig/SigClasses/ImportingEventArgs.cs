using RennoRio;
using RennoRio.Forms.Sig;
using System.Data;

namespace RennoRio.Sig.SigClasses
{
    /// <summary>
    /// Provides data for the <see cref="ImportForm.Importing" /> event.
    /// </summary>
    public class ImportingEventArgs
    {
        /// <summary>
        /// The field names are the columns and the values are the rows.
        /// </summary>
        DataTable dt_import;
        SigForm sigForm;
        bool forExternalFile;
        /// <summary>
        /// <para> If set to True, the import process will be canceled.</para>
        /// </summary>
        public bool CancelImport;
        /// <summary>
        /// Initializes a new instance of the ImportingEventArgs class.
        /// </summary>
        /// <param name="dt_import">The datatable that contains the names (in the columns) and values (in the DataTable's rows) of the fields to import.</param>
        /// <param name="sigForm">The SigForm from which to import.</param>
        /// <param name="forExternalFile">Indicates that the import concern an external file (cf. <see cref="SigForm.ImportDataTableExternalFile" />).</param>
        public ImportingEventArgs(DataTable dt_import, SigForm sigForm, bool forExternalFile)
        {
            this.dt_import = dt_import;
            this.sigForm = sigForm;
            this.forExternalFile = forExternalFile;
        }
        /// <summary>
        /// Gets the DataTable.
        /// </summary>
        public DataTable DataTableImport
        {
            get { return dt_import; }
        }
        /// <summary>
        /// Gets the sigForm.
        /// </summary>
        public SigForm SigForm
        {
            get { return sigForm; }
        }
        /// <summary>
        /// Gets the value indicating that the import concern an external file (cf. <see cref="SigForm.ImportDataTableExternalFile" />).
        /// </summary>
        public bool ForExternalFile
        {
            get { return forExternalFile; }
        }
    }
}
