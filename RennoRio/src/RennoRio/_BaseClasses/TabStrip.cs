namespace RennoRio._BaseClasses
{
    using System.ComponentModel;

    /// <summary>The tab strip of the record forms (Sig, Billing, Transfer, Action, Booking).</summary>
    [DesignerCategory(""), ToolboxItem(false)]
    public class TabStrip : DevComponents.DotNetBar.TabStrip
    {
    }
}
