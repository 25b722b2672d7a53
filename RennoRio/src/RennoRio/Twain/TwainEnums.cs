/*
 * Names two device kinds and six output formats, with Pdf and PdfMulti kept distinct.
 */
namespace RennoRio.Twain
{
    public enum DeviceEnum
    {
        SCAN,
        CAM
    }

    public enum FormatEnum
    {
        Pdf,
        PdfMulti,
        Jpg,
        Tiff,
        Bmp,
        Png
    }
}
