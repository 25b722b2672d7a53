/*
 * Shows an image for a cell whose value is a file path string. It resolves the path as given
 * first, then relative to the owning column's DefaultDirectory. Loaded images are cached per cell
 * and disposed with it. Any other value or failure yields the no_image resource.
 */
namespace RennoRio.GridPro
{
    public class DataGridViewStringImageCell : System.Windows.Forms.DataGridViewImageCell
    {
        public DataGridViewStringImageCell()
        {
        }

        /// <summary>
        /// Cache keyed by the exact path string. The cell owns these images and releases them in
        /// Dispose.
        /// </summary>
        private readonly System.Collections.Generic.Dictionary<string, System.Drawing.Image> images = new System.Collections.Generic.Dictionary<string, System.Drawing.Image>();

        /// <summary>
        /// Loads a path at most once per cell. Whatever LoadImageFile returns, null included, is
        /// stored and handed back on later calls.
        /// </summary>
        private System.Drawing.Image LoadCachedImage(string path)
        {
            System.Drawing.Image img;
            if (!images.TryGetValue(path, out img))
            {
                img = RennoRio._BaseClasses.MercatorPictureBox.LoadImageFile(path);
                images[path] = img;
            }
            return img;
        }

        /// <summary>
        /// Only cached images are disposed. The shared no_image resource is never placed in the
        /// cache.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                foreach (System.Drawing.Image img in images.Values)
                {
                    if (img != null)
                    {
                        img.Dispose();
                    }
                }
                images.Clear();
            }
            base.Dispose(disposing);
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, System.Windows.Forms.DataGridViewDataErrorContexts context)
        {
            System.Drawing.Image r = null;
            if (value != System.DBNull.Value)
            {
                if (value is string)
                {
                    // The cast requires the cell to sit in a DataGridViewStringImageColumn.
                    string dd = ((DataGridViewStringImageColumn)OwningColumn).DefaultDirectory;
                    string st = value.ToString();
                    // Any exception from the file checks or the load is swallowed, so r stays null
                    // and the placeholder is shown.
                    try
                    {
                        if (System.IO.File.Exists(st))
                        {
                            r = LoadCachedImage(st);
                        }
                        else if (dd != null)
                        {
                            // The relative path is built from MercatorApi.Api.AddBS(dd) followed
                            // by the cell text.
                            if (System.IO.File.Exists(MercatorApi.Api.AddBS(dd) + st))
                            {
                                r = LoadCachedImage(MercatorApi.Api.AddBS(dd) + st);
                            }
                        }
                    }
                    catch
                    {
                    }
                }
            }
            if (r != null)
            {
                return r;
            }
            else
            {
                // DBNull, non-string values, missing files and failed loads all end here.
                return Dialogs2.Resources2.no_image;
            }
        }
    }
}
