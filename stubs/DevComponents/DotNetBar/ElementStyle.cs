// Stand-in for DevComponents DotNetBar (outside library): style description of an item or control; styling values are only kept.
using System.ComponentModel;
using System.Drawing;

namespace DevComponents.DotNetBar
{
    public class ElementStyle : Component
    {
        public ElementStyle() { }
        public string Name { get; set; }
        public string Class { get; set; } = "";
        public eCornerType CornerType { get; set; }
        public eCornerType CornerTypeTopLeft { get; set; }
        public eCornerType CornerTypeTopRight { get; set; }
        public int CornerDiameter { get; set; }
        public Color BackColor { get; set; }
        public Color BackColor2 { get; set; }
        public eColorSchemePart BackColorSchemePart { get; set; }
        public eColorSchemePart BackColor2SchemePart { get; set; }
        public eColorSchemePart BorderTopColorSchemePart { get; set; }
        public int BackColorGradientAngle { get; set; }
        public Color TextColor { get; set; }
        public Font Font { get; set; }
        public eStyleTextAlignment TextAlignment { get; set; }
        public eStyleBorderType BorderBottom { get; set; }
        public eStyleBorderType BorderTop { get; set; }
        public eStyleBorderType BorderLeft { get; set; }
        public eStyleBorderType BorderRight { get; set; }
        public int BorderBottomWidth { get; set; }
        public int BorderTopWidth { get; set; }
        public int BorderLeftWidth { get; set; }
        public int BorderRightWidth { get; set; }
        public Color BorderColor { get; set; }
        public int PaddingTop { get; set; }
        public int PaddingBottom { get; set; }
    }

    /// <summary>Style of PanelEx and of the older items: colours given as <see cref="ColorEx"/>.</summary>
    public class ItemStyle
    {
        public ColorEx BackColor1 { get; set; } = new ColorEx();
        public ColorEx BackColor2 { get; set; } = new ColorEx();
        public ColorEx ForeColor { get; set; } = new ColorEx();
        public ColorEx BorderColor { get; set; } = new ColorEx();
        public eBorderType Border { get; set; }
        public int BorderWidth { get; set; } = 1;
        public int GradientAngle { get; set; }
        public StringAlignment Alignment { get; set; }
        public StringAlignment LineAlignment { get; set; }
        public bool WordWrap { get; set; }
        public Font Font { get; set; }
        public bool UseMnemonic { get; set; }
        public int MarginTop { get; set; }
        public int MarginBottom { get; set; }
        public int MarginLeft { get; set; }
        public int MarginRight { get; set; }
    }
}
