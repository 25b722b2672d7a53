using System.ComponentModel;

namespace RennoRio._BaseClasses
{
    /// <summary>Bindable combo of the languages; the caller gives the list of languages.</summary>
    [DesignerCategory("")]
    [ToolboxItem(false)]
    public class BindableComboBoxLangue : BindableComboBox
    {
    }
}
