// Stand-in for DevComponents DotNetBar (outside library): renderers and their colour tables. Colours are only kept; the
// stand-in controls draw with the system colours.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace DevComponents.DotNetBar.Rendering
{
    public class BaseRenderer { }

    public class Office2007Renderer : BaseRenderer
    {
        public Office2007ColorTable ColorTable { get; set; } = new Office2007ColorTable();
    }

    /// <summary>Holds the renderer that all controls share.</summary>
    public static class GlobalManager
    {
        public static BaseRenderer Renderer { get; set; } = new Office2007Renderer();
    }

    public static class ColorScheme
    {
        /// <summary>Colour from its 0xRRGGBB value.</summary>
        public static Color GetColor(int rgb) => Color.FromArgb((rgb >> 16) & 0xFF, (rgb >> 8) & 0xFF, rgb & 0xFF);
    }

    public class LinearGradientColorTable
    {
        public LinearGradientColorTable(Color start, Color end) { Start = start; End = end; }
        public Color Start { get; set; }
        public Color End { get; set; }
    }

    /// <summary>One state (default, mouse over, pressed, ...) of a part of the colour table.</summary>
    public class Office2007StateColorTable
    {
        private static LinearGradientColorTable G(Color c) => new LinearGradientColorTable(c, c);
        public LinearGradientColorTable TopBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable BottomBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable TopBackgroundHighlight { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable BottomBackgroundHighlight { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable TitleBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable Background { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable BackgroundHighlight { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable CaptionTopBackground { get; set; } = G(SystemColors.ActiveCaption);
        public LinearGradientColorTable CaptionBottomBackground { get; set; } = G(SystemColors.ActiveCaption);
        public LinearGradientColorTable BottomHighlight { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable ExpandBackground { get; set; } = G(SystemColors.Control);
    }

    /// <summary>A part of the colour table with its states.</summary>
    public class Office2007PartColorTable
    {
        private static LinearGradientColorTable G(Color c) => new LinearGradientColorTable(c, c);
        public Office2007StateColorTable Default { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable DefaultStandalone { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable MouseOver { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable Pressed { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable Selected { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable SelectedMouseOver { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable DroppedDown { get; set; } = new Office2007StateColorTable();
        public Office2007StateColorTable Active { get; set; } = new Office2007StateColorTable();
        public LinearGradientColorTable Background { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable BackgroundHighlight { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable PanelTopBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable PanelBottomBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable TabsBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable TabBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable TabPanelBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable ToolbarTopBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable ToolbarBottomBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable RowMouseOverBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable RowNormalBackground { get; set; } = G(SystemColors.Window);
        public LinearGradientColorTable RowPressedBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable RowSelectedBackground { get; set; } = G(SystemColors.Highlight);
        public LinearGradientColorTable RowSelectedMouseOverBackground { get; set; } = G(SystemColors.Highlight);
        public LinearGradientColorTable SelectorBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable SelectorMouseOverBackground { get; set; } = G(SystemColors.Control);
        public LinearGradientColorTable SelectorSign { get; set; } = G(SystemColors.ControlText);
        public LinearGradientColorTable SelectionBackground { get; set; } = G(SystemColors.Highlight);
        public Color TextColor { get; set; } = SystemColors.ControlText;
    }

    /// <summary>Named parts (one per colour name); a name asked for the first time gets a default part.</summary>
    public class Office2007PartColorTableCollection<T> where T : new()
    {
        private readonly Dictionary<string, T> _items = new Dictionary<string, T>();
        public T this[string name]
        {
            get { if (!_items.TryGetValue(name, out var t)) _items[name] = t = new T(); return t; }
            set => _items[name] = value;
        }
        public void Clear() => _items.Clear();
    }

    public class Office2007ColorTable
    {
        public Office2007PartColorTable RibbonBar { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable RibbonControl { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable QuickAccessToolbar { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable Form { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable TabControl { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable SystemButton { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable ComboBox { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable DataGridView { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable Bar { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTable ListViewEx { get; set; } = new Office2007PartColorTable();
        public Office2007PartColorTableCollection<Office2007PartColorTable> ButtonItemColors { get; } = new Office2007PartColorTableCollection<Office2007PartColorTable>();
        public Office2007PartColorTableCollection<Office2007PartColorTable> RibbonButtonItemColors { get; } = new Office2007PartColorTableCollection<Office2007PartColorTable>();
        public Office2007PartColorTableCollection<Office2007PartColorTable> MenuButtonItemColors { get; } = new Office2007PartColorTableCollection<Office2007PartColorTable>();
        public Office2007PartColorTableCollection<Office2007PartColorTable> RibbonTabItemColors { get; } = new Office2007PartColorTableCollection<Office2007PartColorTable>();
        public Office2007PartColorTableCollection<Office2007PartColorTable> RibbonTabGroupColors { get; } = new Office2007PartColorTableCollection<Office2007PartColorTable>();
    }
}
