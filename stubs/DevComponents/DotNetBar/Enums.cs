// Stand-in for DevComponents DotNetBar (outside library): its enumerations; only the members the project uses.
using System.Windows.Forms;

namespace DevComponents.DotNetBar
{
    public enum eStyle { Office2007, OfficeMobile2014 }
    public enum eDotNetBarStyle { OfficeXP = 0, Office2000 = 1, Office2003 = 3, Office2007 = 4, Office2010 = 6, StyleManagerControlled = 7, Metro = 8 }
    public enum eCornerType { Square, Rounded }
    /// <summary>Colour tables of the buttons; the ones before Flat have a gradient.</summary>
    public enum eButtonColor { Office2007WithBackground, OrangeWithBackground, BlueWithBackground, MagentaWithBackground, Orange, Magenta, BlueOrb, Flat, Mercator }
    public enum eColorSchemePart { None, BarBackground, BarBackground2, BarCaptionText, BarDockedBackground, BarDockedBackground2, BarDockedBorder, ButtonText, ItemPanelText, ItemPressedBackground, ItemPressedBackground2, ItemSeparator, ItemText, ItemTextHotBackground1, ItemTextNotSelected, PanelBackground, PanelBackground2, PanelBorder, PanelText, TabItemBackground, TabItemBackground2 }
    /// <summary>Keyboard shortcuts; the values are those of the keys.</summary>
    public enum eShortcut
    {
        None = 0, F2 = Keys.F2, CtrlA = Keys.Control | Keys.A, CtrlF = Keys.Control | Keys.F, CtrlEnter = Keys.Control | Keys.Enter,
        AltN = Keys.Alt | Keys.N, AltDown = Keys.Alt | Keys.Down
    }
    public enum eBorderType { None, SingleLine, Single, Raised, Sunken, Etched, Bump, BevelFlat }
    public enum eStyleBorderType { None, Solid }
    public enum eStyleTextAlignment { Near, Center, Far }
    public enum eBorderSide { None = 0, Bottom = 8 }
    public enum eTabStripStyle { Office2007Dock }
    public enum eTabStripAlignment { Top, Left }
    public enum eTabLayoutType { FixedWithNavigationBox }
    public enum eTabItemColor { Default, Blue, Yellow, Green, Red, Purple, Cyan, Orange, Magenta, BlueMist, PurpleMist, Tan, Lemon, Apple, Teal, Silver }
    public enum eImagePosition { Left, Right, Top, Bottom }
    public enum eButtonTextAlignment { Left, Center, Right }
    public enum eBallonStyle { Office2007Alert }
    public enum eButtonStyle { Default, ImageAndText }
    public enum ePopupAnimation { SystemDefault }
    public enum eItemAlignment { Near, Far }
    public enum eExplorerBarStockStyle { SystemColors }
    public enum eRibbonTabColor { Default }
    public enum eRibbonTabGroupColor { Default }
}
namespace DevComponents.DotNetBar.Rendering
{
    public enum eOffice2010ColorScheme { Silver }
}
