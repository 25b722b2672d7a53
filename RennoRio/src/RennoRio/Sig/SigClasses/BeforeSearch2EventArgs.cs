using RennoRio;
using MercatorExporter;
using System.Windows.Forms;

namespace RennoRio.Sig.SigClasses
{
    /// <summary>
    /// Provides data for the BeforeSearch2 event.
    /// </summary>
    public class BeforeSearch2EventArgs
    {
        /// <summary>
        /// May be replaced by handlers so that the search runs with the modified clause.
        /// </summary>
        private string _complWhere;
        private Form _formContext;

        /// <summary>
        /// Initializes a new instance of the BeforeSearch2EventArgs class.
        /// </summary>
        /// <param name="compl_where">The where clause passed to the event.</param>
        /// <param name="formContext">The form that launch the search.</param>
        public BeforeSearch2EventArgs(string compl_where, Form formContext)
        {
            _complWhere = compl_where;
            _formContext = formContext;
        }
        /// <summary>
        /// Gets or sets the complementary WHERE clause that will be added to the search query.
        /// </summary>
        public string ComplWhere
        {
            get { return _complWhere; }
            set { _complWhere = value; }
        }
        /// <summary>
        /// Gets the form that launch the search.
        /// </summary>
        public Form FormContext
        {
            get { return _formContext; }
        }
    }
}
