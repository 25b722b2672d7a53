/*
 * Carries image resize settings: whether to resize, the target width and height, and whether to
 * use a white background.
 */
namespace RennoRio.Sig.Tools
{
    public class ResizeImportedImagesDescriptor
    {
        public bool Resize { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public bool WhiteBackground { get; set; }
    }
}
