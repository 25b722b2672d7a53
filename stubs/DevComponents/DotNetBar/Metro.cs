// Stand-in for DevComponents DotNetBar (outside library): Metro style form, colour tables and renderer. Colours are only kept.
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace DevComponents.DotNetBar.Metro.ColorTables
{
    /// <summary>A Metro theme, by its name.</summary>
    public class MetroColorGeneratorParameters
    {
        public MetroColorGeneratorParameters(string themeName) { ThemeName = themeName; }
        public string ThemeName { get; }
        public static readonly MetroColorGeneratorParameters Default = new MetroColorGeneratorParameters("Default");
        public static MetroColorGeneratorParameters[] GetAllPredefinedThemes() => new[] { Default };
    }

    public class MetroColorTable
    {
        public static Color FlatBaseColor { get; set; } = Color.FromArgb(0x2B, 0x57, 0x9A);
        public Color CanvasColor { get; set; } = Color.White;
        public Color BaseColor { get; set; } = Color.FromArgb(0x2B, 0x57, 0x9A);
        public Color CanvasColorShadeLight { get; set; } = Color.FromArgb(0xF0, 0xF0, 0xF0);
        public Color CanvasColorShadeLighter { get; set; } = Color.FromArgb(0xF8, 0xF8, 0xF8);
    }
}

namespace DevComponents.DotNetBar.Metro.Rendering
{
    public static class MetroRender
    {
        private static readonly ColorTables.MetroColorTable _table = new ColorTables.MetroColorTable();
        public static ColorTables.MetroColorTable GetColorTable() => _table;
    }
}

namespace DevComponents.DotNetBar.Metro
{
    /// <summary>Form in the Metro style: a plain form here.</summary>
    public class MetroForm : Form
    {
        public MetroForm() { }
        public MetroForm(bool drawLineBelowCaption, bool customStyle) { DrawLineBelowCaption = drawLineBelowCaption; }
        /// <summary>Name shown with the form (the user the program is registered to).</summary>
        public string LicenceName { get; set; }
        public bool CloseEnabled { get; set; } = true;
        public bool DrawLineBelowCaption { get; set; }
        public bool ForceLicenceTooltipIfModal { get; set; }
    }
}
