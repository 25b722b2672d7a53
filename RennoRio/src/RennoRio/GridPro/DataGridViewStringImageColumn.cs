/*
 * An image column whose cells read a file path and show that file's image.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewStringImageColumn : System.Windows.Forms.DataGridViewImageColumn
    {
        /// <summary>
        /// Base folder that cells use to resolve relative paths. When it is null, only paths that
        /// exist as given are shown.
        /// </summary>
        private string _defaultDirectory;

        public DataGridViewStringImageColumn()
        {
            CellTemplate = new DataGridViewStringImageCell();
        }

        public string DefaultDirectory
        {
            get
            {
                return _defaultDirectory;
            }
            set
            {
                _defaultDirectory = value;
            }
        }
    }
}
