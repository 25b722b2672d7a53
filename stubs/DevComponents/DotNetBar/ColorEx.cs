// Stand-in for DevComponents DotNetBar (outside library): a colour given either directly or as a part of the colour scheme.
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ColorEx
    {
        public Color Color { get; set; } = Color.Empty;
        public eColorSchemePart ColorSchemePart { get; set; }
    }
}
