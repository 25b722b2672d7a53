/*
 * Turns binary image data held in a grid cell into a displayed image. A non-empty byte array is
 * decoded from a memory stream into a new Bitmap. DBNull, values that are not byte arrays and
 * empty arrays all show the no_image resource instead.
 */
using System;
using System.IO;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing.Design;

namespace RennoRio.GridPro
{
    public class DataGridViewBinaryImageCell : DataGridViewImageCell
    {
        public DataGridViewBinaryImageCell()
            : base()        {        }

        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            byte[] blob = null;
            if (value != DBNull.Value)
            {
                if (value is byte[])
                {
                    blob = value as byte[];
                    // An empty array counts as no data, so decoding is never attempted on zero
                    // bytes.
                    if (blob.Length == 0)
                    {
                        blob = null;
                    }
                }
            }
            if (blob != null)
            {
                // The Bitmap is copied while the stream is open, so it no longer needs the stream
                // after it is disposed on return.
                using (MemoryStream stream = new MemoryStream(blob))
                using (Bitmap source = new Bitmap(stream))
                {
                    return new Bitmap(source);
                }
            }
            // Reached whenever no usable bytes were found, so the cell always shows some image.
            return Dialogs2.Resources2.no_image;
        }
    }
}
