/*
 * Provides a DevComponents button cell that can be drawn as an empty cell (hidden) or as a greyed,
 * inactive button (disabled), and otherwise paints normally. Setting Hide or Disable repaints the
 * cell only when the value actually changes and the cell already belongs to a grid, so the next
 * Paint picks up the new state. Paint tests the hide flag first, so a cell that is both hidden and
 * disabled shows as hidden. Clone carries both flags across, so new rows built from the column's
 * template cell start in the template's state. MakeGrayscale supplies the grey icon for the
 * disabled drawing.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using DevComponents.DotNetBar.Controls;

namespace RennoRio.GridPro
{
    public class DataGridViewHidableButtonXCell : DataGridViewButtonXCell
    {
        private bool hide = false;
        private bool disable = false;

        public DataGridViewHidableButtonXCell()
        { }
        public DataGridViewHidableButtonXCell(bool defaultHide, bool defaultDisable)
        {
            hide = defaultHide;
            disable = defaultDisable;
        }

        public bool Hide
        {
            set
            {
                // The change is measured before assigning, so repeated sets to the same value
                // cause no repaint; InvalidateCell needs an owning grid, hence the null check.
                var changed = (hide != value);
                hide = value;

                if (changed)
                {
                    //Refresh the visual
                    if (DataGridView != null)
                    {
                        DataGridView.InvalidateCell(this);
                    }
                }
            }
            get
            {
                return hide;
            }
        }
        
        public bool Disable
        {
            set
            {
                var changed = (disable != value);
                disable = value;

                if (changed)
                {
                    //Refresh the visual
                    if (DataGridView != null)
                    {
                        DataGridView.InvalidateCell(this);
                    }
                }
            }
            get
            {
                return disable;
            }
        }

        public override object Clone()
        {
            var cell = (DataGridViewHidableButtonXCell)base.Clone();
            // The clone is not yet in a grid, so these setters only store the flags and trigger no
            // repaint.
            cell.Hide = Hide;
            cell.Disable = Disable;
            return cell;
        }
        protected override void Paint(Graphics graphics, Rectangle clipBounds,
            Rectangle cellBounds, int rowIndex,
            DataGridViewElementStates elementState, object value,
            object formattedValue, string errorText,
            DataGridViewCellStyle cellStyle,
            DataGridViewAdvancedBorderStyle advancedBorderStyle,
            DataGridViewPaintParts paintParts)
        {
            // A hidden cell draws only its background and borders, so no button face, text, image
            // or focus rectangle appears; without an owning grid the normal paint is used.
            if (hide && DataGridView != null)
            {
                // Paint the background
                if ((paintParts & DataGridViewPaintParts.Background) == DataGridViewPaintParts.Background)
                {
                    using (var cellBackground = new SolidBrush(cellStyle.BackColor))
                    {
                        graphics.FillRectangle(cellBackground, cellBounds);
                    }
                }
                // Paint the borders
                if ((paintParts & DataGridViewPaintParts.Border) == DataGridViewPaintParts.Border)
                {
                    PaintBorder(graphics, clipBounds, cellBounds, cellStyle, advancedBorderStyle);
                }
            }
            else if (disable && DataGridView != null)
            {
                //Paint the background
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
                // The image and text come from the owning column, not from the cell value, and the
                // cast assumes the owning column is a DataGridViewButtonXColumn.
                var column = (DataGridViewButtonXColumn)OwningColumn;

                //Paint the icon or text.
                if (column.Image != null)
                {
                    // Centres the image in the cell; for a 100x24 cell and a 16x16 image the icon
                    // starts 42 pixels right and 4 pixels down from the cell's corner.
                    Rectangle icon = new Rectangle(cellBounds.X + (cellBounds.Width - column.Image.Width) / 2,
                            cellBounds.Y + (cellBounds.Height - column.Image.Height) / 2,
                            column.Image.Width, column.Image.Height);

                    // The grey copy is a new bitmap, disposed as soon as the button has been
                    // drawn, so one bitmap is made per paint.
                    using (Image grayImage = MakeGrayscale(column.Image))
                    {
                        ButtonRenderer.DrawButton(graphics, cellBounds, grayImage, icon, false, PushButtonState.Disabled);
                    }
                }
                else
                {
                    // Uses the column's default font, so a per-cell font in the style does not
                    // apply to the disabled caption.
                    ButtonRenderer.DrawButton(graphics, cellBounds, column.Text, column.DefaultCellStyle.Font, false, PushButtonState.Disabled);
                }
            }
            else
            {
                //Usual paint
                base.Paint(graphics, clipBounds, cellBounds, rowIndex, elementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            }
        }

        /// <summary>
        /// Returns a new bitmap of the same size and pixel format (32bpp ARGB for indexed sources); the caller owns it and the
        /// source image is left unchanged.
        /// </summary>
        public Image MakeGrayscale(Image image)
        {
            //create a blank bitmap the same size as original
            Image newBitmap = new Bitmap(image.Width, image.Height,
                (image.PixelFormat & PixelFormat.Indexed) != 0 ? PixelFormat.Format32bppArgb : image.PixelFormat);

            //create the image attributes
            ImageAttributes attributes = new ImageAttributes();

            //create the grayscale ColorMatrix
            System.Drawing.Imaging.ColorMatrix colorMatrix = new System.Drawing.Imaging.ColorMatrix(new float[][]
			      {
			         new float[] {.299f, .299f, .299f, 0, 0},
			         new float[] {.587f, .587f, .587f, 0, 0},
			         new float[] {.114f, .114f, .114f, 0, 0},
			         new float[] {0, 0, 0, 1, 0},
			         new float[] {0, 0, 0, 0, 1}
			      });

            //set the color matrix attribute
            attributes.SetColorMatrix(colorMatrix);

            //draw the original image on the new image
            //using the grayscale color matrix
            using (Graphics g = Graphics.FromImage(newBitmap))
            {
                // Indexed sources get a 32bpp ARGB target because Graphics.FromImage cannot draw
                // on indexed formats. The matrix sets each output red, green and blue to 0.299R +
                // 0.587G + 0.114B and keeps alpha, so pure red (255,0,0) becomes about (76,76,76).
                g.DrawImage(image, new Rectangle(0, 0,
                                          newBitmap.Width, newBitmap.Height),
                            0, 0,
                            newBitmap.Width, newBitmap.Height,
                            GraphicsUnit.Pixel,
                            attributes);
            }
            // Only the attributes are released here; the bitmap goes back to the caller.
            attributes.Dispose();

            return newBitmap;
        }
    }
}
