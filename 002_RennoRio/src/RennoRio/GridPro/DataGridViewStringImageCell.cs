namespace RennoRio.GridPro
{
    public class DataGridViewStringImageCell : System.Windows.Forms.DataGridViewImageCell
    {
        public DataGridViewStringImageCell()
        {
        }

        protected override object GetFormattedValue(object value, int rowIndex, ref System.Windows.Forms.DataGridViewCellStyle cellStyle, System.ComponentModel.TypeConverter valueTypeConverter, System.ComponentModel.TypeConverter formattedValueTypeConverter, System.Windows.Forms.DataGridViewDataErrorContexts context)
        {
            System.Drawing.Image r = null;
            // A DBNull value skips the lookup and falls through to the placeholder image.
            if (value != System.DBNull.Value)
            {
                if (value is string)
                {
                    string dd = ((DataGridViewStringImageColumn)OwningColumn).DefaultDirectory;
                    string st = value.ToString();
                    // A file that cannot be read is swallowed here, so a bad file shows the
                    // placeholder instead of raising a grid error.
                    try
                    {
                        // The value is tried as given first (absolute, or relative to the working
                        // directory), and only then under DefaultDirectory.
                        if (System.IO.File.Exists(st))
                        {
                            r = RennoRio._BaseClasses.MercatorPictureBox.LoadImageFile(st);
                        }
                        else if (dd != null)
                        {
                            // AddBS is applied to the directory before the file name is appended
                            // to it.
                            if (System.IO.File.Exists(MercatorApi.Api.AddBS(dd) + st))
                            {
                                r = RennoRio._BaseClasses.MercatorPictureBox.LoadImageFile(MercatorApi.Api.AddBS(dd) + st);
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
                // Any value that resolves to no image shows this resource, so the cell is never
                // left empty.
                return Dialogs2.Resources2.no_image;
            }
        }
    }
}
